/*
 * Base for a dialog that puts its object on the back-key stack on Awake. On close it leaves that
 * stack, runs OnClose and destroys its object. When a ControlStateController is present, either
 * assigned or found among the children, Close plays its dismiss. The cleanup then waits for the
 * controller's dismiss-complete event; without a controller, cleanup happens at once.
 */
using System;
using UnityEngine;
namespace _Scripts.UI._UIBase
{
	public class UIDialog : MonoBehaviour
	{
		[NonSerialized] public ControlStateController controller;
		public bool force = false;
		public Action OnClose;
		[NonSerialized] public bool noBack = false;
	
		private void Awake ()
		{
			BackKeyManager.Instance.AddToStack (gameObject);
			// The child lookup runs only when no controller was assigned before Awake.
			if (controller == null) 
			{
				controller = GetComponentInChildren<ControlStateController>();
				if(controller == null)
				{
					Debug.Log(transform.parent.name + " dont have ControlStateController");
				}
			}
			if (controller != null) 
			{
				controller.OnDismissComplete += OnDismissFinished;
			}
		}
	
		public void Close ()
		{
			// With a controller, OnClose runs later in OnDismissFinished; without one, it runs
			// here and the object leaves the back-key stack and is destroyed at once.
			if (controller != null) {
				controller.Dismiss ();
			} else {
				BackKeyManager.Instance.RemoveFromStack (gameObject);
				OnClose?.Invoke();
				Destroy (gameObject);
			}
		}
		/// <summary>
		/// Skips any dismiss animation, even when a controller exists.
		/// </summary>
		public void CloseImmediate()
		{
			BackKeyManager.Instance.RemoveFromStack (gameObject);
			OnClose?.Invoke();
			Destroy(gameObject);
		}
	
		/// <summary>
		/// Unsubscribes itself, so a later dismiss of the same controller cannot run this cleanup a
		/// second time.
		/// </summary>
		private void OnDismissFinished (ControlStateController control)
		{
			BackKeyManager.Instance.RemoveFromStack (gameObject);
			OnClose?.Invoke();
			controller.OnDismissComplete -= OnDismissFinished;
			Destroy (gameObject);
		}
	
		public static void SetButtonMessageWithParamTarget (GameObject original, GameObject target, object userParam, string functionName)
		{
		}
		/// <summary>
		/// Points every UIForwardEvents under original, inactive ones included, at target.
		/// </summary>
		protected void SetForwardEventsTarget (GameObject original, GameObject target)
		{
			UIForwardEvents[] events = original.GetComponentsInChildren<UIForwardEvents>(true);
			foreach (UIForwardEvents evt in events) {
				evt.target = target;
			}
		}
	
		public virtual void Show ()
		{
			if (controller != null) {
				controller.BringIn ();
			} else
				gameObject.SetActive (true);
		}
	
		public virtual void CloseAction ()
		{
			Close ();
		}
	}
}
