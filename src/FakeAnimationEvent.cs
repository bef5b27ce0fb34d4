/*
 * Receives the HandleClip animation event and does nothing with it.
 */
using UnityEngine;

public class FakeAnimationEvent : MonoBehaviour {
	public void HandleClip()
	{
	}
}
