// Stand-in for NGUI UIDrawCall: only the render callback type widgets expose.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public delegate void OnRenderCallback (Material mat);
}
