// Stand-in for NGUI SpringPanel: springs a panel's local position to target on the clock, moving its clip
// offset the opposite way so the content scrolls, then disables itself and calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, SpringPosition.SpringFactor(strength, Time.deltaTime));
		bool done = (target - after).sqrMagnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector3 offset = after - before;
			Vector2 clip = mPanel.clipOffset;
			clip.x -= offset.x;
			clip.y -= offset.y;
			mPanel.clipOffset = clip;
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
