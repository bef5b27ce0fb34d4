/*
 * Holds inspector-set arrays of mark points and of yellow and blue line objects.
 */
using UnityEngine;

public class RoadMarkPoint : MonoBehaviour
{
    public GameObject[] markPoint;
    public GameObject[] lineObjYellow;
    public GameObject[] lineObjBlue;
}
