// Stand-in for NGUI SpringPosition: springs its object to target (local or world position) on the clock,
// then disables itself and calls onFinished. BeginLocalPosition is the project's own addition.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished ();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public OnFinished onFinished;

	float mThreshold = 0f;

	public static SpringPosition Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}

	// Project addition: Begin in local space.
	public static SpringPosition BeginLocalPosition (GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = Begin(go, pos, strength);
		sp.worldSpace = false;
		return sp;
	}

	// Share of the remaining distance a spring of this strength covers in delta seconds.
	internal static float SpringFactor (float strength, float delta)
	{
		float perMs = Mathf.Clamp01(0.001f * strength);
		return 1f - Mathf.Pow(1f - perMs, Mathf.Min(delta, 1f) * 1000f);
	}

	void Update ()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		if (mThreshold == 0f) mThreshold = (target - pos).sqrMagnitude * 0.001f;
		pos = Vector3.Lerp(pos, target, SpringFactor(strength, delta));
		bool done = mThreshold >= (target - pos).sqrMagnitude;
		if (done) pos = target;
		if (worldSpace) transform.position = pos; else transform.localPosition = pos;
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
