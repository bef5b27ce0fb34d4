/*
 * Caches the UILabel of the assigned object in Awake. SetLabel writes text to it and does nothing
 * while no label is cached.
 */
using UnityEngine;

public class TargetLabelPicPos : MonoBehaviour {

    public GameObject label;

    private UILabel labelInfo;

    private int[] arry0 = { 180, 0, -90, 90, 0};
    private int[] arry1 = { 180, 0, 90, -90, 0 };


    private Vector3 rot;


    private Vector3 pos;

    private int id;

    void Awake()
    {
        labelInfo = label.GetComponent<UILabel>();
    }

    void Update()
    {
    }

    public void SetLabel(string str)
    {
        if (labelInfo != null)
            labelInfo.text = str;
    }

}
