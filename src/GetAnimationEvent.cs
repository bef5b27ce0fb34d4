/*
 * Receives the HandleClip animation event and plays the dribble sound.
 */
using UnityEngine;

public class GetAnimationEvent : MonoBehaviour {
	public void HandleClip()
	{
		AudioManager.Instance.PlaySound (SoundIds.Game_dribble);
	}
}
