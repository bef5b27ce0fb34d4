// Stand-in for NGUI UIAnchor: anchoring does nothing here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
