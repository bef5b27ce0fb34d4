/*
 * Editor helper: ticking flag, even outside play mode, fills the RoadMarkPoint's markPoint,
 * lineObjYellow and lineObjBlue arrays from the first 12 children of pointRoot, lineRootYellow and
 * lineRootBlue, each sorted by local z. The flag clears itself, so one tick gives one fill.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GenMark : MonoBehaviour {

    public bool flag = false;

    void Update()
    {
        if (flag)
        {
            flag = false;
            Func();
        }
    }

    int len = 12;
    void Func()
    {
        // Each root needs at least 12 children, or GetChild throws partway through.
        RoadMarkPoint mark = GetComponent<RoadMarkPoint>();
        mark.markPoint = new GameObject[len];
        for (int i = 0; i < len; i++)
        {
            mark.markPoint[i] = transform.Find("pointRoot").GetChild(i).gameObject;
        }
        SwapObj(mark.markPoint);

        mark.lineObjYellow = new GameObject[len];
        for (int i = 0; i < len; i++)
        {
            mark.lineObjYellow[i] = transform.Find("lineRootYellow").GetChild(i).gameObject;
        }
        SwapObj(mark.lineObjYellow);

        mark.lineObjBlue = new GameObject[len];
        for (int i = 0; i < len; i++)
        {
            mark.lineObjBlue[i] = transform.Find("lineRootBlue").GetChild(i).gameObject;
        }
        SwapObj(mark.lineObjBlue);
    }

    /// <summary>
    /// Bubble sort over the first len entries by ascending local z; equal z values keep hierarchy
    /// order.
    /// </summary>
    void SwapObj(GameObject[] arry)
    {
        for (int i = 0; i < len - 1; i++)
        {
            for (int j = 0; j < len - i - 1; j++)
            {
                if (arry[j].transform.localPosition.z > arry[j + 1].transform.localPosition.z)
                {
                    GameObject tempObj = arry[j];
                    arry[j] = arry[j + 1];
                    arry[j + 1] = tempObj;
                }
            }
        }
    }
}
