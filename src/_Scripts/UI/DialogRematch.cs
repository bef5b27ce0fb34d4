/*
 * Offers a rematch paid for by a video ad within a limited window. Update drains a fill texture
 * over GameManager.Instance.adTime seconds and hides it when the window ends. The continue button
 * appears three seconds after Set. A finished ad runs the retry and reset callbacks behind a black
 * transition and closes. Closing any other way runs the continue action.
 */
using _Scripts.UI._UIBase;
using System;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRematch : UIDialog
    {
        private Action _action;
        private Action _retry;
        private Action _reset;
        /// <summary>
        /// Set once an ad completes, so CloseAction no longer runs the continue action.
        /// </summary>
        private bool isReturn;
        private float fTime;
        private float sTime;

        public UITexture texRematch;
        public GameObject buttonContinue;

        public void Set(Action action, Action retryAction, Action resetAction)
        {
            Platform.ShowAdsBanner();
            _action = action;
            _retry = retryAction;
            _reset = resetAction;
            noBack = true;
            // fTime is the real-time deadline for the ad offer and sTime is when the offer
            // started. Real time is used, so a scaled timeScale does not stretch the window.
            fTime = GameManager.Instance.adTime + Time.realtimeSinceStartup;
            sTime = Time.realtimeSinceStartup;
            HideContinue();
        }

        public void HideContinue()
        {
            buttonContinue.SetActive(false);
            Invoke("ShowContinue", 3f);
        }

        public void ShowContinue()
        {
            buttonContinue.SetActive(true);
        }

        public override void CloseAction()
        {
            if (isReturn)
            {
                return;
            }
            if (_action != null)
            {
                _action();
            }
            Close();
        }

        public void RetryAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // After the deadline, or when no video is ready, the click only plays its sound.
            if (fTime > Time.realtimeSinceStartup)
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.ShowVideoAds(AdDone);
                }
            }
        }

        private float nowTime;
        private void Update()
        {
            if (fTime > Time.realtimeSinceStartup)
            {
                nowTime = GameManager.Instance.adTime - (Time.realtimeSinceStartup - sTime);
                // The fill is the fraction of the window left. For example, with adTime 5 and 2
                // seconds gone, nowTime is 3 and the fill is 0.6. Values under 1% snap to 0.
                if ((nowTime / GameManager.Instance.adTime) < 0.01f)
                {
                    this.texRematch.fillAmount = 0;
                }
                else
                {
                    this.texRematch.fillAmount = (nowTime / GameManager.Instance.adTime);
                }
            }
            else
            {
                if (texRematch.gameObject.activeSelf)
                {
                    texRematch.gameObject.SetActive(false);
                }
            }
        }

        private void AdDone()
        {
            isReturn = true;
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds0, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.AD, GameManager.Instance.modeManager.GetPreGameNum() + "-" + GameManager.Instance.modeManager.GetPreLevel());
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.AD, GameManager.Instance.rankData.id + "-" + GameManager.Instance.modeManager.GetPreGameNum());
            Platform.HideAdsBanner();
            // The retry is delayed until the black transition finishes, after one unit of delay.
            ShellManager.Instance.PlayBlackDelay(FianlAdDone, 1);
        }

        private void FianlAdDone()
        {
            ShellManager.Instance.UpdateGameMenu();
            if (_retry != null)
            {
                _retry();
            }
            // Time is set almost to a stop after the retry callback and before the reset callback
            // runs.
            Time.timeScale = 0.0001f;
            if (_reset != null)
            {
                _reset();
            }
            // Close is called directly, so the continue action in CloseAction does not run after a
            // retry.
            Close();
        }
    }
}
