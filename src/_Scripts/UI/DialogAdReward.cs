/*
 * Offers a free skin or ball in exchange for watching a video ad. Set stores the item index and
 * kind, titles the dialog and shows a preview texture from FakeManager. WatchAD plays the ad, and
 * AdDone, passed as its completion callback, grants the item and closes the dialog. Closing
 * destroys the preview model before the dialog itself closes.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogAdReward : UIDialog
    {
        public UITexture rewardTex;
        public UILabel labelName;
        public GameObject[] ballTex;

        private int _index;
        private int _type;

        /// <summary>
        /// Type 0 means a role skin and any other value means a ball. Set must run before WatchAD,
        /// because AdDone reads the stored index and type.
        /// </summary>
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

        public override void CloseAction()
        {
            FakeManager.Instance.DestoryReward();
            Close();
        }

        public void WatchAD()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            if (Platform.IsVideoAdsReady())
            {
                Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "show");
                Platform.ShowVideoAds(AdDone);
            }
            else
            {
                // With no ad ready, the dialog closes without granting anything.
                Platform.ToastLong("NO INTERNET CONNECTION");
                CloseAction();
            }
        }

        void AdDone()
        {
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoSum, "success");
            Platform.FlurryLogEventMap(FlurryTitle.AD_NEW, FlurryEvent.VideoAds2, "success");

            // For a role, the player skin id in GameManager is updated as well as the saved data.
            if (_type == 0)
            {
                LocalDataManager.SetInventoryId(E_InventoryType.Role, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Role, _index, false);
                ShellManager.Instance.StartUnlock(E_InventoryType.Role);

                GameManager.Instance.skinIdPlayer = _index;
            }
            else
            {
                LocalDataManager.SetInventoryId(E_InventoryType.Ball, _index);
                LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, _index, false);
                ShellManager.Instance.StartUnlock(E_InventoryType.Ball);
            }

            CloseAction();
        }
    }
}
