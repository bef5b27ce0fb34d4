// Stand-in for NGUI UIForwardEvents: forwards the OnClick message of its object to target.
using UnityEngine;

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	void OnClick () { if (target != null) target.transform.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver); }
}
