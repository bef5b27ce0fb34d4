/*
 * Shows and toggles the sound, vibration and notification settings. Each setting has a pair of
 * objects: the one ending in 0 is active when the setting is on, and the one ending in 1 is active
 * when it is off. Set copies the stored state into the pairs. Each button handler plays a click,
 * stores the new value and flips its own pair directly, without calling Set again. Sound and
 * vibration are kept through LocalDataManager, and notifications through Platform.
 */
using UnityEngine;
using _Scripts;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogSetting : UIDialog
    {
        /// <summary>
        /// Active while sound is on; sound1 is its off counterpart, and the vibrate and
        /// notification pairs follow the same rule.
        /// </summary>
        public GameObject sound0;
        public GameObject sound1;
        public GameObject vibrate0;
        public GameObject vibrate1;
        public GameObject notification0;
        public GameObject notification1;

        /// <summary>
        /// Must be called when the dialog is shown so the pairs match the stored values; nothing
        /// else in this class reads those values back.
        /// </summary>
        public void Set()
        {
            if (LocalDataManager.isSound())
            {
                sound0.SetActive(true);
                sound1.SetActive(false);
            }
            else
            {
                sound0.SetActive(false);
                sound1.SetActive(true);
            }
            
            if (LocalDataManager.isVibrating())
            {
                vibrate0.SetActive(true);
                vibrate1.SetActive(false);
            }
            else
            {
                vibrate0.SetActive(false);
                vibrate1.SetActive(true);
            }
            
            if (Platform.IsNotificationOn())
            {
                notification0.SetActive(true);
                notification1.SetActive(false);
            }
            else
            {
                notification0.SetActive(false);
                notification1.SetActive(true);
            }
        }
        
        
        /// <summary>
        /// Sound is stored as off after the click plays, and the UI background music is stopped at
        /// once rather than waiting for a later check.
        /// </summary>
        public void UnSoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Sound, false);
            sound0.SetActive(false);
            sound1.SetActive(true);
            
            AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
        }
        
        public void UnVibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, false);
            vibrate0.SetActive(false);
            vibrate1.SetActive(true);
        }
        
        /// <summary>
        /// Sound is stored as on before the UI background music is started again.
        /// </summary>
        public void SoundAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Sound, true);
            sound0.SetActive(true);
            sound1.SetActive(false);
            
            AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
        }
        
        public void VibrateAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, true);
            vibrate0.SetActive(true);
            vibrate1.SetActive(false);
        }
        
        public void NotiAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Platform.SetNotificationStatus(true);
            notification0.SetActive(true);
            notification1.SetActive(false);
        }
        
        public void UnNotiAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            Platform.SetNotificationStatus(false);
            notification0.SetActive(false);
            notification1.SetActive(true);
        }
        
        /// <summary>
        /// Plays the close sound instead of the click that the toggles use.
        /// </summary>
        public override void CloseAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_close);
            Close();
        }
    }
}
