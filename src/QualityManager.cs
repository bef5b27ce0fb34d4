using UnityEngine;

/// <summary>
/// the Quality Manager to made the Quality
/// Using detect graphic memory
/// </summary>
public class QualityManager  {

	public static bool hasInit =  false;
		
	private static Quality currentQuality  =  Quality.Low;

    /// <summary>
    /// Detection runs on the first read and is cached. Setting the public hasInit to false forces
    /// another detection.
    /// </summary>
    public static Quality CurrentQuality{
        get
        {
            if (!hasInit)
            {
                DetectQuality();
            }
            return currentQuality;
        }
        
    }

	/**
	 * Detect the device's graphic memory
	 * attention the big device has the big graphic memory
	 * some suck o card have the little one
	 */
	static void DetectQuality()
	{
		hasInit =true;
		// One weak value is enough for Worst. Checks run in order: 4000 MB graphics with 1000 MB
		// system gives Low. High needs both limits, so 1200 MB graphics with 2000 MB system gives
		// Medium.
		if (SystemInfo.graphicsMemorySize <110    || SystemInfo.systemMemorySize<850 || Screen.width<=480 )
		{
			currentQuality = Quality.Worst;
		}
		else if (SystemInfo.graphicsMemorySize <350   || SystemInfo.systemMemorySize<1500)
		{
			currentQuality=Quality.Low;
		}
		else if(SystemInfo.graphicsMemorySize >=1000  && SystemInfo.systemMemorySize >= 3000)
		{
			currentQuality=Quality.High;
		}
		else
		{
			currentQuality=Quality.Medium;
		}
		Debug.Log(currentQuality.ToString());
		
		Debug.Log("Quality :"+ currentQuality);
		Debug.Log("Mem: "+SystemInfo.systemMemorySize);
		Debug.Log("Graphic Mem :"+SystemInfo.graphicsMemorySize);
	}

    public static bool isShowFx()
    {
        // These comparisons rely on Quality's underlying values rising from worst to best.
        return (CurrentQuality >= Quality.Medium);
    }

    public static bool isShowSceneExtraSamll()
    {
        return (CurrentQuality >= Quality.Medium);
    }

    public static bool isShowSceneExtraBig()
    {
        return (CurrentQuality >= Quality.High);
    }


    public static bool isShowShadowAndOutline()
    {
        return (CurrentQuality >= Quality.High);
    }
}
