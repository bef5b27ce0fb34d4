// Stand-in for NGUI UICamera: the camera and screen position of the last touch event (set by whoever delivers it).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastEventPosition;
}
