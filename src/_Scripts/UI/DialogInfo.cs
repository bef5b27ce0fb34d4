/*
 * Shows the saved experience total, the rank name with a tier numeral and the rank logo, and moves
 * an effect onto the matching entry of texArry.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogInfo : UIDialog
    {
        public UILabel labelNum;
        public UILabel labelLevel;
        public UISprite rankLogo;
        public Transform[] texArry;
        public GameObject fxObj;
        public void Set()
        {
            int now = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            Rank r = CsvUtils.GetRankByScore(now);

            // Example: rank id 8 gives tier 1, shown as II, and group 2, which selects the logo
            // and texArry[2]. texArry needs an entry for every group.
            int level = (r.id - 1) % 3;
            int mainLevel = (r.id - 1) / 3;

            labelNum.text = now.ToString();

            if (level == 0)
            {
                labelLevel.text = r.stepName + " I";
            }
            else if (level == 1)
            {
                labelLevel.text = r.stepName + " II";
            }
            else
            {
                labelLevel.text = r.stepName + " III";
            }

            HelpUtil.GetRankLogoName(rankLogo, mainLevel);
            rankLogo.MakePixelPerfect();
            fxObj.transform.position = texArry[mainLevel].transform.position;
        }

        public override void CloseAction()
        {
            Close();
        }
    }
}
