/*
 * Places a background and an effect marker according to the saved league level, which defaults to
 * 1.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class DialogInfo1 : UIDialog
    {
        public GameObject bg;
        public GameObject fxObj;
        int h = 120;
        public void Set()
        {
            int now = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);

            // Each level moves the background 120 higher: level 4 sits at 0 and level 1 at -360,
            // with the effect 45 below.
            bg.transform.localPosition = new Vector3(0, (now - 4) * h, 0);

            Vector3 v = bg.transform.localPosition;
            v.y -= 45;
            fxObj.transform.localPosition = v;
        }

        public override void CloseAction()
        {
            Close();
        }
    }
}
