/*
 * Shows a "+amount" label that tweens toward the top menu's money display and closes itself after
 * 1.7 seconds, clearing the shell's stopUpdateMoney flag on close.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogGetMoney : UIDialog
    {
        public UILabel labelInfo;
        public void Set(int num)
        {
            labelInfo.text = "+" + num;

            TweenPosition t = labelInfo.transform.parent.GetComponent<TweenPosition>();
            t.to = (ShellManager.Instance.menuMap[E_MenuType.TopMenu] as TopMenu).GetMoneyLocalPosition();

            // Invoke finds the method by name, so renaming CloseAction would stop the automatic
            // close.
            Invoke("CloseAction", 1.7f);
        }

        public override void CloseAction()
        {
            ShellManager.Instance.stopUpdateMoney = false;
            Close();
        }
    }
}
