// Stand-in for NGUI UIScrollView: holds its movement; ResetPosition does nothing (nothing is drawn).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	// Every scroll view of this game's prefabs scrolls vertically (the rank lists count down with negative indices).
	public Movement movement = Movement.Vertical;

	public void ResetPosition () { }
}
