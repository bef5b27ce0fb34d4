/*
 * In Awake, stretches the object to fill screens whose aspect differs from 9:16: taller screens
 * scale y by 0.5625·height/width (1080×2400 gives 1.25), others scale x by its reciprocal.
 */
using UnityEngine;

public class FitScaleBg : MonoBehaviour
{
    void Awake()
    {
        float scaleX = (float)Screen.width / (0.5625f * (float)Screen.height);
        float scaleY = 1.0f / ((float)Screen.width / (0.5625f * (float)Screen.height));

        if ((float)Screen.height * 1.0f / Screen.width > 16.0f / 9)
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * scaleY, 1);
        else
            transform.localScale = new Vector3(transform.localScale.x * scaleX, transform.localScale.y, 1);
    }

    /// <summary>
    /// Reciprocal of each axis with z fixed at 1; a y scale of 1.25 gives 0.8.
    /// </summary>
    public Vector3 GetScale()
    {
        return new Vector3(1.0f / transform.localScale.x, 1.0f / transform.localScale.y, 1);
    }
}
