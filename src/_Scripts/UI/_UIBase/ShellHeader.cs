/*
 * Shows or hides the header through an optional controller and marks one tab as selected by
 * toggling paired foreground and inactive-state objects; Init and RefreshRedPoint are empty hooks
 * for subclasses.
 */
using DG.Tweening;
using UnityEngine;


namespace _Scripts.UI._UIBase {
    public class ShellHeader : MonoBehaviour{
        public ControlStateController mainController;

        public GameObject[] TabForegrounds;
        public GameObject[] TabInactiveStates;

        public virtual void Init() {
        }

        public virtual void OnEnter() {
            // With no controller assigned, entering does nothing.
            if (mainController != null) {
                mainController.BringIn();
            }
        }

        public virtual void RefreshRedPoint() {
        }

        public virtual void OnExit() {
            // With no controller assigned, exiting does nothing.
            if (mainController != null) {
                mainController.Dismiss();
            }
        }

        /// <summary>
        /// With three tabs and index 1, foreground 1 turns on and 0 and 2 off, while inactive state
        /// 1 turns off and the others on; an out-of-range index turns every foreground off and
        /// every inactive state on.
        /// </summary>
        public virtual void SetActiveTabIndex(int index) {
            if (TabForegrounds != null) {
                for (int i = 0; i < TabForegrounds.Length; i++) {
                    if (index == i) {
                        TabForegrounds[index].SetActive(true);
                    } else {
                        TabForegrounds[i].SetActive(false);
                    }
                }
            }

            if (TabInactiveStates != null) {
                for (int i = 0; i < TabInactiveStates.Length; i++) {
                    if (index == i) {
                        TabInactiveStates[index].SetActive(false);
                    } else {
                        TabInactiveStates[i].SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Gives read-only access to the controller that OnEnter and OnExit drive.
        /// </summary>
        public ControlStateController Controller => mainController;
    }
}
