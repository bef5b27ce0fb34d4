// Stand-in for NGUI UIRect: base of widgets and panels; only the alpha they share.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}
