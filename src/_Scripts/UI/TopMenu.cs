/// <summary>
///  顶部条Menu
/// </summary>
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

namespace _Scripts.UI
{
	/// <summary>
	/// Top bar that shows money and league experience from local storage, kept current by polling.
	/// </summary>
	public class TopMenu : ShellMenu
	{

		public UILabel label;
        public UILabel labelStarNum;
        public GameObject back;
        public GameObject settting;
        public Transform money;

        /// <summary>
        /// Adds the parent's local offset, giving the money position in the parent's parent space
        /// as long as the parent is only translated.
        /// </summary>
        public Vector3 GetMoneyLocalPosition()
        {
            return money.localPosition + money.transform.parent.localPosition;
        }

        private void Start()
		{
			label.text=LocalDataManager.GetLocalData(LocalDataType.Money,0).ToString();
            SetStarNum();
		}

		public void BackAction()
		{
			ShellManager.Instance.BackPressed();


		}


		private float  time;

		public  void PurchaseAction()
		{
            AudioManager.Instance.PlaySound (SoundIds.Ui_open);


       
		}

        public void SettingAction()
        {
            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            ShellManager.Instance.ShowDialogSetting();
        }
		// Update is called once per frame
		void Update () {

            // While ShellManager.stopUpdateMoney is false, both labels are re-read every 0.5 s,
            // and the timer restarts at 0 after each refresh.
            if (!ShellManager.Instance.stopUpdateMoney)
            {
                time += Time.deltaTime;

                if (time > 0.5f)
                {
                    time = 0;
                    label.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
                    SetStarNum();
                }
            }



		}

        void SetStarNum()
        {
            // The star count label shows the stored league experience.
            labelStarNum.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();

        }

        public override void OnEnter()
        {
            base.OnEnter();

            // On the start menu the bar shows settings instead of back, and every other menu gets
            // back. The test reads whatever ShellManager reports as active when this runs.
            if (ShellManager.Instance.activeMenu is StartMenu)
            {
                back.SetActive(false);
                settting.SetActive(true);
            }
            else
            {
                back.SetActive(true);
                settting.SetActive(false);

            }
        }
    }

}
