/*
 * Shows and hides an NGUI element by playing tween groups and tracking a state that runs Inactive,
 * BringIn, Active, Dismiss and back to Inactive. Awake gathers the UITweeners on this object and
 * its children, and BringIn and Dismiss reset and play one group. Update moves BringIn to Active,
 * or Dismiss to Inactive, once no Once-style tween is still enabled, firing OnBringInComplete or
 * OnDismissComplete. The Immediate variants sample the group at its end instead. LateUpdate
 * deactivates an Inactive object and disables this component, so each public entry point
 * re-enables it first.
 */
using System;
using UnityEngine;


namespace _Scripts.UI._UIBase
{
	[UnityEngine.AddComponentMenu("Scripts/UI/ControlStateController")]
	public class ControlStateController : MonoBehaviour
	{
		public enum ControlState
		{
			Inactive = 0,
			BringIn = 1,
			Active = 2,
			Dismiss = 3,
		}

		/// <summary>
		/// These are compared against UITweener.tweenGroup: by default group 2 plays on bring-in
		/// and group 1 on dismiss.
		/// </summary>
		public int bringInTweenGroup = 2;
		public int dismissTweenGroup = 1;

		public bool findTweenersInChildren = true;
		/// <summary>
		/// When true, the GameObject is activated on bring-in and deactivated by LateUpdate once
		/// Inactive.
		/// </summary>
		public bool modifyActiveStateOfTweeners = true;
		/// <summary>
		/// Colliders are collected in Awake only when this is true; otherwise SetCollidersActive
		/// does nothing.
		/// </summary>
		public bool modifyActiveStateOfColliders = false;


		public Action<ControlStateController> OnBringInComplete;
		public Action<ControlStateController> OnDismissComplete;

		private ControlState state = ControlState.Inactive;

		public ControlState State
		{
			get { return state; }
			set { state = value; }
		}

		private UITweener[] tweens = null;
		private UIAnchor[] anchors = null;
		private Collider[] colliders;


		private void Awake()
		{
			UITweener[] tweenersOnThisGameObject = GetComponents<UITweener>();
			


			UITweener[] tweenersOnChildren = null;

			if (findTweenersInChildren == true)
				tweenersOnChildren = GetComponentsInChildren<UITweener>(true);
			
			// The size is the sum of both arrays, counting zero for a missing one. Own tweeners
			// fill the front and child tweeners follow.
			tweens = new UITweener[((tweenersOnThisGameObject == null) ? 0 : tweenersOnThisGameObject.Length) +
				((tweenersOnChildren == null) ? 0 : tweenersOnChildren.Length)];


			int count = 0;
			
			if (tweenersOnThisGameObject != null)
			{
				for (int i = 0; i < tweenersOnThisGameObject.Length; i++)
				{
					tweens[count] = tweenersOnThisGameObject[i];
					count++;
				}
			}
			if (tweenersOnChildren != null)
			{
				for (int i = 0; i < tweenersOnChildren.Length; i++)
				{
					tweens[count] = tweenersOnChildren[i];
					count++;
				}

			}
			


			
			// In the Inactive state, the bring-in and dismiss tweens are disabled so that
			// activating the object does not start them on its own.
			if(tweens != null &&
				state == ControlState.Inactive)
			{

				foreach (UITweener tween in tweens)
				{
					if (tween != null && 
						tween.tweenGroup == bringInTweenGroup || 
							tween.tweenGroup == dismissTweenGroup)
					{
						tween.enabled = false;
					}
				}
			}
			foreach (UITweener tween in tweens)
			{
				if (tween != null && 
					tween.tweenGroup == bringInTweenGroup || 
						tween.tweenGroup == dismissTweenGroup)
				{
						// Update only waits on Once-style tweens, so a group tween of another
						// style never holds back the state change.
						if(tween.style != UITweener.Style.Once)
						{
							Debug.LogError(" UI TWEEN Style is not set to ONCE. \n Tweener Object name =  " + tween.gameObject.name + " \n Root Game object name" +this.gameObject.name );

						}
					

				}
			}
			if (modifyActiveStateOfColliders == true)
			{
				colliders = GetComponentsInChildren<Collider>(true);
			}


		}


		
		public void BringIn()
		{
			if(Dismissed())
			{
				// LateUpdate disables this component after reaching Inactive, so it must be
				// enabled again for Update to see the tweens finish.
				this.enabled = true;
				
				if (modifyActiveStateOfTweeners == true)
				{
					gameObject.SetActive(true);
				}

				// Covers a call made before Unity ran Awake on this component.
				if(tweens == null)
				{
					Awake();
				}
				
				// A dismiss still running is reset first so both groups do not drive the same
				// properties.
				if (state == ControlState.Dismiss)
				{
					DisableTweenGroup(dismissTweenGroup);
				}
				
				// Update moves the state to Active once every Once tween has stopped.
				StartTweenGroup(bringInTweenGroup);
				
				SetCollidersActive(true);
				
				state = ControlState.BringIn;
			}
		}
		
		public void BringInImmediate()
		{
			BringInImmediate(false);
		}
		
		public void BringInImmediate(bool refreshAnchors)
		{
			this.enabled = true;
            
            if (modifyActiveStateOfTweeners == true)
            {
                gameObject.SetActive(true);
            }

			
			if(tweens == null)
			{
				Awake();
			}
			
			// The state is set to BringIn, not Active. Because the snap disables the group, the
			// next Update sets Active and fires OnBringInComplete when no other Once tween is
			// running.
			SnapTweenGroup(bringInTweenGroup);
			
			SetCollidersActive(true);
			
			state = ControlState.BringIn;
		}
		
		/// <summary>
		/// Puts each tween of the group back at its start and stops it, skipping missing entries.
		/// </summary>
		public void DisableTweenGroup(int tweenGroup)
		{
			for (int i = 0; i < tweens.Length; i++)
			{
				if (tweens[i] != null && tweens[i].tweenGroup == tweenGroup)
				{
					if (tweens[i] != null)
						tweens[i].ResetToBeginning();
					
					if (tweens[i] != null)
						tweens[i].enabled = false;
				}
			}
		}
		
		public void Dismiss()
		{
			// Ignored while already dismissing or inactive.
			if(!Dismissed())
			{
				
				this.enabled = true;
				
				if(tweens == null)
				{
					Awake();
				}
				
				// Stops an unfinished bring-in before the dismiss group starts.
				if (state == ControlState.BringIn)
				{
					DisableTweenGroup(bringInTweenGroup);
				}
				
				StartTweenGroup(dismissTweenGroup);
				
				SetCollidersActive(false);
				
				state = ControlState.Dismiss;
			}
		}
		
		public bool Dismissed()
		{
			// A dismissal in progress already counts as dismissed, so BringIn may interrupt it and
			// Dismiss ignores a repeat.
			bool result = state == ControlState.Dismiss || state == ControlState.Inactive;
			
			return result;
		}
		
		public void DismissImmediate()
		{
			this.enabled = true;
			
			if(tweens == null)
			{
				Awake();
			}
			
			SnapTweenGroup(dismissTweenGroup);
			
			SetCollidersActive(false);
			
			// Goes straight to Inactive and fires OnDismissComplete at once, so the next
			// LateUpdate deactivates the object.
			state = ControlState.Inactive;

			if (OnDismissComplete != null)
				OnDismissComplete(this);

		}
		
		public void Init()
		{
			this.enabled = true;
            
            if (modifyActiveStateOfTweeners == true)
            {
                gameObject.SetActive(true);
            }
			
			if(tweens == null)
			{
				Awake();
			}
			
			// Runs the completion check in Update right away instead of waiting for the next
			// frame.
			this.SendMessage("Update", SendMessageOptions.DontRequireReceiver);
		}
		
		private void LateUpdate()
		{
			if (state == ControlState.Inactive)
			{
				if (modifyActiveStateOfTweeners == true)
				{
					gameObject.SetActive(false);
                    // A widget or panel left at alpha 0 is reset to 1, so it is visible when
                    // activated again.
                    if (gameObject.GetComponent<UIWidget>() != null)
                    {
                        gameObject.GetComponent<UIWidget>().SetDirty();
                        if(gameObject.GetComponent<UIWidget>().alpha==0 )
                        {
                            gameObject.GetComponent<UIWidget>().alpha = 1;
                        }
                    }
                    if (gameObject.GetComponent<UIPanel>() != null)
                    {
                        if (gameObject.GetComponent<UIPanel>().alpha == 0)
                        {
                            gameObject.GetComponent<UIPanel>().alpha = 1;
                        }
                        gameObject.GetComponent<UIPanel>().SetDirty();
                    }
				}
				
                // No further per-frame work happens until a public method re-enables the
                // component.
                this.enabled = false;
            }

		}
		private void SetCollidersActive(bool active)
		{
			if (colliders != null)
			{
				for (int i = 0; i < colliders.Length; i++)
				{
					if (colliders[i] != null)
					{
						colliders[i].enabled = active;
					}
				}
			}
		}
		
		private void SnapTweenGroup(int group)
		{
			foreach(UITweener tween in tweens)
			{
				if(tween != null && tween.tweenGroup == group)
				{
					// Each tween of the group is sampled at factor 1 and then disabled, so its
					// properties jump to their final values.
					tween.Play(false);
					tween.Sample(1f,true);

					tween.enabled = false;
				}
			}
		}
		
		private void StartTweenGroup(int group)
		{
			foreach(UITweener tween in tweens)
			{
				if (tween != null && tween.tweenGroup == group)
				{
					// Resetting first makes a group that has played before start again from its
					// beginning.
					tween.ResetToBeginning();
					tween.Play(true);
				}
			}
		}
		
		private void Update()
		{
			if(tweens != null)
			{
				bool tweenerIsPlaying = false;
				foreach(UITweener tween in tweens)
				{
					// A tween counts as playing only if it is Once-style, enabled and its object
					// is active on its own. Any match delays the state change.
					if (tween != null && 
						tween.style == UITweener.Style.Once && 
						tween.enabled == true &&
						tween.gameObject.activeSelf == true)
					{
						tweenerIsPlaying = true;
						break;
					}
				}
				
				if (tweenerIsPlaying == false)
				{
					if(state == ControlState.Dismiss)
					{
						state = ControlState.Inactive;
						
						if (OnDismissComplete != null)
							OnDismissComplete(this);
						
					}
					else if(state == ControlState.BringIn)
					{
						state = ControlState.Active;

						// When bring-in completes, colliders are switched off and on again, which
						// leaves them enabled.
						if (modifyActiveStateOfColliders == true)
						{
							SetCollidersActive(false);
							SetCollidersActive(true);
						}

						if (OnBringInComplete != null)
							OnBringInComplete (this);
					}
					
                    
				}
			}
		}

        
	}

}
