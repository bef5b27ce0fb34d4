/*
 * Shows progress through the four quarters of a timed match, then resumes play. Set reads the
 * current quarter index from the mode manager and marks earlier quarters as done, the current one
 * as active and later ones as pending. It also fills the connecting lines and animates the line
 * leading into the current quarter. CloseAction runs only once; after the black transition,
 * FinalClose shows the actors and runs the stored action.
 */
using System;
using System.Collections;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogTimeWay : UIDialog
    {
        public TimePlayer[] player;
        public TimeLogo[] logo;
        public UISprite[] line;
        private Action _action;

        private bool isClose;
        public void Set(Action action)
        {
            _action = action;
            int num = GameManager.Instance.modeManager.GetTimeModeQuarter();
            GameManager.Instance.HideAllActor();

            for (int i = 0; i < 4; i++)
            {
                if (i < num)
                {
                    logo[i].Set(i, 0);
                    player[i].Set(i,false,false);
                }
                else if (i==num)
                {
                    logo[i].Set(i, 1);
                    player[i].Set(i, false, true);
                }
                else
                {
                    logo[i].Set(i, 2);
                    player[i].Set(i, true, false);
                }
            }

            for (int i = 0; i < 3; i++)
            {
                if (i<num-1)
                {
                    line[i].fillAmount = 1;
                }
                else
                {
                    line[i].fillAmount = 0;
                }
            }
            
            StartCoroutine(AddLineAnim(num-1));
        }

        private IEnumerator AddLineAnim(int num)
        {
            float time = 0;
            while (time<1)
            {
                time += Time.deltaTime;
                line[num].fillAmount = time;
                yield return null;
            }
        }
        
        public override void CloseAction()
        {
            if (isClose) return;
            isClose = true;
            Platform.HideAdsBanner();
            

            if (Platform.ShowAdsInterstitialCustom())
            {
                ShellManager.Instance.PlayBlackDelay(FinalClose, 1);
            }
            else
            {
                ShellManager.Instance.PlayBlack(FinalClose, 1);
            }
        }
        
        /// <summary>
        /// timeScale is set to 0.0001 before the action runs, so play resumes almost frozen until
        /// other code changes it.
        /// </summary>
        private void FinalClose()
        {
            Time.timeScale = 0.0001f;
            GameManager.Instance.ShowAllActor();
            if (_action!=null)
            {
                _action();    
            }
            Close();
        }

    }
}
