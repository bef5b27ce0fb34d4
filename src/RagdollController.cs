/*
 * Pooled ragdoll. Show activates it and, on first use only, applies the skin and records each
 * rigidbody's local pose. About 2.5 seconds of real time later, Update restores those poses,
 * zeroes the velocities, hides the ragdoll and returns it to the manager under Id.
 */
using UnityEngine;

public class RagdollController : MonoBehaviour {
	public int Id;
	float time = 0;
	bool isInit = false;
	Rigidbody[] rigidboys;
	Vector3[] pos;
	Quaternion[] rot;

	public void Show()
	{
		gameObject.SetActive(true);
		if(!isInit)
		{
			isInit = true;
			GameManager.Instance.SetActorSkin(gameObject, true);

			rigidboys = GetComponentsInChildren<Rigidbody>();
			pos = new Vector3[rigidboys.Length];
			rot = new Quaternion[rigidboys.Length];
			for (int i = 0; i < rigidboys.Length; i++) 
			{
				pos[i] = rigidboys[i].transform.localPosition;
				rot[i] = rigidboys[i].transform.localRotation;
			}
		}
		// Real time is used, so the lifetime is unaffected by time scale, and calling Show again
		// restarts it.
		time = Time.realtimeSinceStartup + 2.5f;
	}

	void Update () {
		if(time < Time.realtimeSinceStartup)
		{
			gameObject.SetActive(false);
			for (int i = 0; i < rigidboys.Length; i++) {
				rigidboys[i].transform.localPosition = pos[i];
				rigidboys[i].transform.localRotation = rot[i];
				rigidboys[i].velocity = Vector3.zero;
				rigidboys[i].angularVelocity = Vector3.zero;
			}
			GameManager.Instance.ragdollManager.Return(Id, gameObject);
		}
	}
}
