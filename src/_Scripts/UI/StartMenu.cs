/// <summary>
///  开始界面 
/// </summary>
using System;
using UnityEngine;
using _Scripts.UI._UIBase;
using _Scripts.CsvDataUtil;
using DG.Tweening;

namespace _Scripts.UI
{
	/// <summary>
	/// Each OnEnter builds this menu from locally stored data and spawns the equipped role model
	/// under GameManager.Instance.shopRoot. OnExit destroys that model, so every enter must be
	/// matched by an exit. Update plays random idle clips only while the menu is shown.
	/// </summary>
	public class StartMenu : ShellMenu
	{
		public UISprite[] star;
		public UILabel labelInfo;
		public UILabel labelName;
        public GameObject[] levelObj;
        public GameObject redPoint;
        public UISprite rankLogo;

        public GameObject adWhite;
        public GameObject fxObj;
        public GameObject adGray;
        public UILabel labelAdTime;

        public GameObject handObj;
        public Texture[] textureArry;

        public UILabel labelExp;
        public UITexture texExp;

        public GameObject rankObj;
        public Transform newPos;
        public UITexture rankTex;
        public Texture2D[] texArry;

        public UILabel labelPlayerName;
        public UISprite spriteFlag;

        public  override void Refresh()
        {
            base.Refresh();
            // The stored flag index is appended to the sprite prefix, so flag 0 selects
            // "UI_main_country_0".
            spriteFlag.spriteName = "UI_main_country_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);

        }

        private bool isInit = false;
		private GameObject roleObj;
		private Animator animator;
		private int standNum;

		private Vector3 defPos = new Vector3(5.0f, 0.5f, -360.0f);

		private  CharacterShadowTest shadow;
		private bool isShow = false;
		private float adTime;
		private int roleNum = -1;
		private int ballNum = -1;

		void GetAdTime()
		{
			// The stored value is a deadline in units of DateTime ticks divided by
			// HelpUtil.secTime. The default "0" means no deadline was ever recorded.
			long date0=long.Parse(LocalDataManager.GetLocalData(LocalDataType.VideoTime, "0"));
			
            
            long currentDate=System.DateTime.Now.Ticks/HelpUtil.secTime;
			if (date0==0)
			{
				// -1 marks that no ad wait is pending.
				adTime=-1;
				
			}
			else
			{
                // This is the remaining wait in the same units. A stored 1000 and a current 940
                // give 60, and the value turns negative once the deadline has passed.
                adTime = date0-currentDate;
                
			}


		}

		public GameObject root0;
		public GameObject root1;

		public RoadBgItem roadBgItem;
       
        public GameObject newShopRedPoint;

        /// <summary>
        /// OnEnter runs this through Invoke with a 0.1 s delay, after fakeRankManager has
        /// initialised the league.
        /// </summary>
        public void InitLeague()
        {
            GameManager.Instance.fakeRankManager.InitLeague();

            // League levels start at 1, so level 1 selects texArry[0]. The array needs one texture
            // per level.
            int index = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel,1);
            rankTex.mainTexture = texArry[index - 1];
            rankTex.MakePixelPerfect();
        }


		public override void  OnEnter()
		{
			base.OnEnter();


			root0.SetActive(false);
			root1.SetActive(true);

            if (HaveNewInventory())
            {
                newShopRedPoint.SetActive(true);
            }
            else
            {
                newShopRedPoint.SetActive(false);
            }
            roadBgItem.Init();
            // The rank block is reset and hidden each time the menu opens.
            newPos.localPosition = new Vector3(0.0f, 70.0f, 0.0f);
            rankObj.SetActive(false);
            Invoke("InitLeague", 0.1f);
			// Falls back to "Player" when no name has been saved.
			labelPlayerName.text= LocalDataManager.GetLocalData (LocalDataType.PlayerName, "Player");

            spriteFlag.spriteName = "UI_main_country_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);

            // Lets Update start counting toward idle animations.
            isShow = true;
            GetAdTime();


            // The CharacterShadowTest field is stored here so OnExit can disable it again.
            shadow = GameManager.Instance.shopRoot.GetComponent<CharacterShadowTest>();

			GameManager.Instance.State = GameManager.E_State.UI;	

			int inventoryId=LocalDataManager.GetInventoryId(E_InventoryType.Role);

            
            // Loads the prefab from Resources at "Actor/" plus the resource column of the equipped
            // role's row.
            roleObj = Instantiate(Resources.Load("Actor/" + CsvUtils.GetRole(inventoryId).resource)) as GameObject;

            roleObj.transform.parent = GameManager.Instance.shopRoot;
            roleObj.transform.localPosition = defPos;
            // The model sits at defPos in shopRoot space, turned 10 degrees about Y and scaled for
            // the role's model type.
            roleObj.transform.localRotation = Quaternion.Euler(0, -10, 0);
            roleObj.transform.localScale = HelpUtil.GetActorScale(CsvUtils.GetRole(inventoryId).modelType);


            animator = roleObj.GetComponentInChildren<Animator>();

			standNum=CsvUtils.GetRole(inventoryId).standAct;

			// Starting at 100 makes the first Update play an idle clip at once whenever the random
			// interval drawn below is under 100 seconds.
			standTime=100;
			standTimeDis=UnityEngine.Random.Range(HelpUtil.standRdTime0,HelpUtil.standRdTime1);

			if(!QualityManager.isShowShadowAndOutline())
			{
				// Without the quality shadow, a simple RoleShadow prefab is parented at the
				// model's origin. This local hides the shadow field only inside this block; the
				// Show call below uses the CharacterShadowTest field.
				GameObject shadow=Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;

				shadow.transform.parent=roleObj.transform;
				shadow.transform.localPosition=Vector3.zero;
			}

			GameManager.Instance.SetActorSkin(roleObj,false);
	

			shadow.Show();


            BgManager.Instance.Show(LocalDataManager.GetInventoryId(E_InventoryType.Scene));


            // Both calls use the equipped scene id, the same one loaded for the background.
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), false);

            


            // On the first entry the camera is left as it is, and later entries return it to the
            // ready view.
            if (!isInit)
            {
                isInit = true;
            }
            else
            {
               // After a game ends, SwitchReadyNow is used and isEndGame is cleared, so the next
               // entry takes the SwitchReady path.
               if (ShellManager.Instance.isEndGame)
                {
                    ShellManager.Instance.isEndGame = false;
                    GameCamera.Instance.CameraBehaviour.SwitchReadyNow();
                }
                else
                {

                    GameCamera.Instance.CameraBehaviour.SwitchReady();
                }
        }

            UpdateInfo();

			// No banner is shown while GameManager.isFirst is set.
			if(!GameManager.isFirst)
			{
				Platform.ShowAdsBanner();
			}
            if (HaveNewInventory())
            {
                redPoint.SetActive(true);
            }
            else
            {
                redPoint.SetActive(false);
            }

			
			
			// The hand pointer is hidden once the FirstGame flag is stored as true.
			if(LocalDataManager.GetLocalData(LocalDataType.FirstGame,false)==true)
			{
				handObj.SetActive(false);
			}


            int exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            // Rank ids come in groups of three per texture: ids 1 to 3 use textureArry[0], and ids
            // 4 to 6 use textureArry[1].
            CsvData.Rank rankData = CsvUtils.GetRankByScore(exp);

            // No next rank means the top rank, so the bar is full and the label shows total
            // experience.
            if (CsvUtils.GetRank(rankData.id + 1) == null)
            {
                texExp.mainTexture = textureArry[(rankData.id - 1) / 3];
                texExp.fillAmount = 1.0f;
                labelExp.text = exp.ToString() ;
            }
            else
            {
                // This is the span between this rank and the next. With rankExp 100, a next
                // rankExp of 250 and exp 160, expLen is 150, the fill is 60/150 = 0.4 and the
                // label reads "60/150".
                int expLen = CsvUtils.GetRank(rankData.id + 1).rankExp - rankData.rankExp;
                
                texExp.mainTexture = textureArry[(rankData.id - 1) / 3];
                texExp.fillAmount = (exp - rankData.rankExp)*1.0f / expLen;
                labelExp.text = (exp - rankData.rankExp) .ToString() + "/" + expLen;
            }

        }

        /// <summary>
        /// Fills the rank panel from the stored experience, splitting the rank id into a step
        /// within its league and a league number.
        /// </summary>
        private void UpdateInfo()
        {
            int score = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            CsvData.Rank rankData = CsvUtils.GetRankByScore(score);

            // For rank id 5, index is 1 and leagueId is 1. Stars 0 and 1 get the lit sprite, star
            // 2 gets the dark one, and only levelObj[1] is shown.
            int index = (rankData.id - 1) % 3;
            int leagueId = (rankData.id - 1) / 3;

            for (int i = 0; i < 3; i++)
            {
                if (i <= index)
                {
                    star[i].spriteName = "xingxing";

                }
                else
                {
                    star[i].spriteName = "xingxingan";

                }
                // Every star object ends up inactive, whatever sprite it got.
                star[i].gameObject.SetActive(false);
            }

            // Same progress label rule as the experience bar in OnEnter.
            if (CsvUtils.GetRank(rankData.id + 1) == null)
            {
                labelInfo.text = score .ToString();
            }
            else
            {
                labelInfo.text = (score - rankData.rankExp).ToString()+"/"+(CsvUtils.GetRank(rankData.id + 1).rankExp- rankData.rankExp);
            }

            labelName.text = rankData.stepName;

            // The logo's height depends on the league, so the position is set after the sprite is
            // resized.
            HelpUtil.GetRankLogoName(rankLogo, leagueId);
            rankLogo.MakePixelPerfect();
            rankLogo.transform.localPosition = new Vector3(0, HelpUtil.GetRankLogoHight(leagueId), 0);


            for (int i = 0; i < 3; i++)
            {
                if (i == index)
                {
                    levelObj[i].SetActive(true);
                }
                else
                {
                    levelObj[i].SetActive(false);
                }


            }

        }


        public override void OnExit()
		{
			base.OnExit();
			// Stops the idle timer in Update before the model is destroyed, so Update no longer
			// drives its animator.
			isShow=false;

			shadow.enabled=false;

            // Destroys the model created in OnEnter; the next OnEnter creates a new one.
            Destroy(roleObj);


		}


		public void StartAction()
		{         
            // The time mode is set up before the skins are chosen, because GetTimeModeFirstRole is
            // read after this call.
            GameManager.Instance.modeManager.InitTimeMode(-1);

            // With the Tutor flag set, GameManager.Instance.isStop is raised and the GameMenu
            // opens after PlayBlack; otherwise it opens at once. Both paths take the player skin
            // from the equipped role and the enemy skin from the time mode.
            if (LocalDataManager.GetLocalData(LocalDataType.Tutor,false))
            {
                GameManager.Instance.isStop = true;
                GameManager.Instance.fakeRankManager.isInitName = false;
                GameManager.Instance.skinIdPlayer =
                        LocalDataManager.GetInventoryId(E_InventoryType.Role);
                GameManager.Instance.skinIdEnemy = GameManager.Instance.modeManager.GetTimeModeFirstRole();


                // ShowGame is passed as the callback that PlayBlack runs.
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
		public void InfoAction()
		{
			ShellManager.Instance.ShowDialogInfo();
		}

		public  void ShopAction()
		{
			Platform.FlurryLogEventMap(FlurryTitle.Button,FlurryEvent.Button,"shop");

            AudioManager.Instance.PlaySound(SoundIds.Ui_click);
            ShellManager.Instance.SetActiveMenu(E_MenuType.ShopRoleMenu);
      
		}




		public  void RankAction()
		{
			Platform.FlurryLogEventMap(FlurryTitle.Button,FlurryEvent.Button,"rank");


            AudioManager.Instance.PlaySound(SoundIds.Ui_open);

            ShellManager.Instance.ShowDialogRankLeague();
        }

        /// <summary>
        /// OnEnter uses this for both red points; it is true whenever CsvUtils.CanBuyInShop returns
        /// true.
        /// </summary>
        public bool HaveNewInventory()
        {
            if (CsvUtils.CanBuyInShop())
            {
                return true;
            }

            return false;
        }

		float standTime=0;
		float standTimeDis=0;
		// Update is called once per frame
		void Update () {

            // The timer only counts while isShow is set, which OnEnter sets and OnExit clears.
            if (!isShow) return;


			standTime+=Time.deltaTime;
			
			
			
			// When the timer passes the random interval, it restarts, draws a new interval and
			// plays the role's idle clip. The clip name is MyAnimationName.Free plus standNum as
			// two digits, so standNum 3 gives the suffix "03".
			if(standTime>standTimeDis)
			{
				standTime=0;
				standTimeDis=UnityEngine.Random.Range(HelpUtil.standRdTime0,HelpUtil.standRdTime1);
				animator.Play(MyAnimationName.Free+standNum.ToString("00"));
				
			}
		}

		public void OnChangeName()
		{
			// Saves whatever the name label currently shows.
			LocalDataManager.SetLocalData(LocalDataType.PlayerName,labelPlayerName.text);

        }
		public void CountryAction()
		{
			ShellManager.Instance.ShowDialogCountry ();
		}
	}

}
