/*
 * Offers a free skin or ball for a video ad and stays open after granting it, switching to a
 * congratulations state. Set stores index and kind and shows the preview texture. WatchAD grants
 * at once in the Windows editor and otherwise waits for the ad callback. AdDone saves the item,
 * hides the ad button and reveals the effect and a message. Closing destroys the preview, closes
 * the dialog and asks the shell to show progress.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogAdRewardNew : UIDialog
    {
        public UITexture rewardTex;
        public UILabel labelName;

        public GameObject fxObj;
        public GameObject buttonAd;
        public GameObject labelGet;

        private int _index;
        private int _type;

        public void Set(int index, int type)
        {
            _index = index;
            _type = type;
            if (type == 0)
            {
                labelName.text = "GET FREE SKIN";
            }
            else
            {
                labelName.text = "GET FREE BALL";
            }

            FakeManager.Instance.CreateReward(index, type);
            rewardTex.mainTexture = FakeManager.Instance.ModelTex;
        }

        /// <summary>
        /// This runs on the no-ad path as well as when the player dismisses the dialog, so
        /// ShowProgress is called in both cases.
        /// </summary>
        public override void CloseAction()
        {
            FakeManager.Instance.DestoryReward();
            Close();

            ShellManager.Instance.ShowProgress();
        }

        public void WatchAD()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            // In the Windows editor no ad is requested, so the reward path runs directly.
            if (RuntimePlatform.WindowsEditor == Application.platform)
            {
                AdDone();
            }
            else
            {
                if (Platform.IsVideoAdsReady())
                {
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "show");
                    Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "show");
                    Platform.ShowVideoAds(AdDone);
                }
                else
                {
                    Platform.ToastLong("NO INTERNET CONNECTION");
                    CloseAction();
                }
            }

        }

        void AdDone()
        {
            // Hiding the button stops a second claim while the dialog stays open.
            buttonAd.SetActive(false);

            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "success");

            if (_type == 0)
            {
                // The item is saved and selected here, but this path does not start the shell's
                // unlock display.
                LocalDataManager.SetInventoryId(E_InventoryType.Role, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Role, _index, false);

                GameManager.Instance.skinIdPlayer = _index;
                labelGet.GetComponent<UILabel>().text = "You get a new role!";
            }
            else
            {
                LocalDataManager.SetInventoryId(E_InventoryType.Ball, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, _index, false);

                labelGet.GetComponent<UILabel>().text = "You get a new ball!";
            }

            fxObj.SetActive(true);
            // Only the role preview plays its reward animation.
            if (_type == 0)
            {
                FakeManager.Instance.RewardPlay();
            }

            labelGet.SetActive(true);
            labelName.text = "CONGRATULATIONS";
        }
    }
}
