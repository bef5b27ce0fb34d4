/// <summary>
///  开始界面 
/// </summary>
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;

namespace _Scripts.UI
{
	/// <summary>
	/// This alternate main menu has no role model. It hides all backgrounds while open and restores
	/// the equipped scene background on exit.
	/// </summary>
	public class StartNewMenu : ShellMenu
	{
		private bool isInit = false;
		public NewRoadBgItem roadBgItem;
        public GameObject newShopRedPoint;

        public void InitLeague()
        {
            GameManager.Instance.fakeRankManager.InitLeague();
        }


        public override void OnEnter()
        {
            base.OnEnter();


            // OnExit shows the equipped scene again, so HideAll here and Show there form a pair.
            BgManager.Instance.HideAll();


            roadBgItem.Init();
            if (HaveNewInventory())
            {
                newShopRedPoint.SetActive(true);
            }
            else
            {
                newShopRedPoint.SetActive(false);
            }

            // League data is prepared 0.1 s after entry through Invoke.
            Invoke("InitLeague", 0.1f);

            GameManager.Instance.State = GameManager.E_State.UI;

            // The first entry leaves the camera alone. Every later entry snaps it to the ready
            // view with SwitchReadyNow, whether or not a game just ended, and clears isEndGame.
            if (!isInit)
            {
                isInit = true;
            }
            else
            {
                GameCamera.Instance.CameraBehaviour.SwitchReadyNow();
                if (ShellManager.Instance.isEndGame)
                {
                    ShellManager.Instance.isEndGame = false;
                }
            }

            if (!GameManager.isFirst)
            {
                Platform.ShowAdsBanner();
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            // Restores the background hidden in OnEnter, using the equipped scene id for both the
            // background and the basket alpha.
            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), false);
				
        }



        public void StartAction()
        {
            GameManager.Instance.modeManager.InitTimeMode(-1);
            // The flow matches StartMenu, except that the tutor path also hides the banner before
            // the fade, with ShowGame as the PlayBlack callback.
            if (LocalDataManager.GetLocalData(LocalDataType.Tutor, false))
            {
                GameManager.Instance.isStop = true;
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer =
                        LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();


                Platform.HideAdsBanner();
                ShellManager.Instance.PlayBlack(ShowGame, 1);
            }
            else
            {
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer =
                        LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();
                ShowGame();
            }
        }

        void ShowGame()
        {


            ShellManager.Instance.SetActiveMenu(E_MenuType.GameMenu);




        }


        public void ShopAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "shop");

            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.SetActiveMenu(E_MenuType.ShopRoleMenu);




        }



        public void RankAction()
        {
            Platform.FlurryLogEventMap(FlurryTitle.Button, FlurryEvent.Button, "rank");

            AudioManager.Instance.PlaySound(SoundIds.Ui_open);
            ShellManager.Instance.ShowDialogRankLeague();
        }


        /// <summary>
        /// True whenever CsvUtils.CanBuyInShop returns true; OnEnter uses it to show the shop red
        /// point.
        /// </summary>
        public bool HaveNewInventory()
        {
            if (CsvUtils.CanBuyInShop())
            {
                return true;
            }

            return false;
        }

    }

}
