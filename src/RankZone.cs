/*
 * Set turns on the up marker or the down marker; neither is turned off here.
 */
using UnityEngine;

public class RankZone : MonoBehaviour {
    public GameObject upObj;
    public GameObject downObj;
    public void Set(bool isUp)
    {
        if(isUp)
        {
            upObj.SetActive(true);
        }
        else
        {
            downObj.SetActive(true);
        }
    }
}
