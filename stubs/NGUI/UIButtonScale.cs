// Stand-in for NGUI UIButtonScale: holds the transform it would scale on press; nothing is animated.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
}
