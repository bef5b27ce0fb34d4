// Stand-in for NGUI UIWidgetContainer: base of UIGrid.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
