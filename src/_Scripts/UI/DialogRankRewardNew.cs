/*
 * Shows a reward dialog and adds the reward to the saved money as soon as Set runs, so each call
 * to Set credits rewardNum once. Closing it opens the next dialog. A day reward pauses the shell's
 * money display and shows the info label; a league reward shows the league name, logo and logo
 * scale for the given level.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRankRewardNew : UIDialog
    {
        public GameObject labelInfo;
        public UISprite spriteLogo;
        public UILabel labelNum;
        public GameObject advObj;
        public UILabel labelLevel;

        private int _rewardNum;
        private bool m_isDay;

        public void Set(bool isDay, int level, int rewardNum)
        {
            m_isDay = isDay;
            if (isDay)
            {
                ShellManager.Instance.stopUpdateMoney = true;
            }
            // The money is credited here, before the player closes the dialog, not in CloseAction.
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalData(LocalDataType.Money, money + rewardNum);
            _rewardNum = rewardNum;
            labelNum.text = "+" + rewardNum;
            if (isDay)
            {
                labelInfo.gameObject.SetActive(true);
                advObj.SetActive(false);
            }
            else
            {
                LeagueConfigNew leagueInfo = CsvUtils.GetLeagueConfigNew(level);
                string levelType = leagueInfo.stepName;
                labelInfo.gameObject.SetActive(false);
                advObj.SetActive(true);
                labelLevel.text = "[" + levelType + " League]";
                // The logo lookups take a zero-based index, so level 1 maps to 0. The scale gets
                // an extra 0.2 on top of the table value.
                HelpUtil.GetRankLogoName(spriteLogo, level - 1);
                spriteLogo.MakePixelPerfect();
                spriteLogo.transform.localScale = (HelpUtil.GetRankLogoScale(level - 1) + 0.2f) * Vector3.one;
            }
        }

        public override void CloseAction()
        {
            Close();
            // A day reward goes on to the money dialog. A league reward opens league mode only
            // while the shell's isShowLeagueMode flag is set, which DialogRankShowNew.CloseAction
            // sets.
            if (m_isDay)
            {
                ShellManager.Instance.ShowDialogGetMoney(_rewardNum);
            }
            else if (ShellManager.Instance.isShowLeagueMode)
            {
                ShellManager.Instance.ShowDialogLeagueMode(_rewardNum);
            }
        }
    }
}
