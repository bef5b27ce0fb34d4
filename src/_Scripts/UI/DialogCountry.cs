/*
 * Lets the player pick a flag from a grid and saves the choice when the dialog closes. Set builds
 * one item per flag, keeps their transforms and highlights the saved flag. Select moves one shared
 * marker onto the chosen item. CloseAction stores the selected index and refreshes the active
 * menu.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogCountry : UIDialog
    {
        public Transform root;
        public GameObject selectObj;

        private Transform[] ts;
        private int now;

        /// <summary>
        /// Must run before Select, which indexes the transform array filled here.
        /// </summary>
        public void Set()
        {
            GameObject go = Resources.Load("UI/Item/CountryItem") as GameObject;

            int h = 110;
            int w = 110;

            ts = new Transform[HelpUtil.flagNum];
            for (int i = 0; i < HelpUtil.flagNum; i++)
            {
                // The grid has four columns and rows count down from 4. Item 0 sits at (0, 440),
                // and item 5 falls in row 3, column 1, at (110, 330).
                int r = 4 - i / 4;
                int l = i % 4;

                GameObject g = Instantiate(go) as GameObject;
                g.transform.parent = root;
                g.transform.localPosition = new Vector3(l * w, r * h, 0);
                g.transform.localScale = Vector3.one;
                g.GetComponent<CountryItem>().Set(i);

                ts[i] = g.transform;
            }

            now = LocalDataManager.GetLocalData(LocalDataType.PlayerFlag,0);
            Select(now);
        }

        public void Select(int index)
        {
            now = index;
            // index must be below HelpUtil.flagNum. Reparenting makes the marker move with the
            // chosen item.
            selectObj.transform.parent = ts[index];
            selectObj.transform.localPosition = new Vector3(0, 2, 0);
        }

        public override void CloseAction()
        {
            base.CloseAction();
            LocalDataManager.SetLocalData(LocalDataType.PlayerFlag, now);
            ShellManager.Instance.activeMenu.Refresh();
        }
    }
}
