/*
 * Runs the shell UI of a Unity scene and is reached by other code through the static Instance set
 * in Awake. At Start it builds the header and menu prefabs from Resources, stores them in maps
 * keyed by enum, and then swaps the single active menu, entering and exiting headers alongside it.
 * Every popup dialog is made the same way: its prefab is instantiated under the "popup" child,
 * reset to that parent's origin, then configured with Set and opened with Show. It also throttles
 * clicks, starts screen transitions through tran, and flies coin sprites to a counter whose label
 * then counts up frame by frame in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace _Scripts.UI._UIBase
{
    /// <summary>
    /// Keeps one shared instance in Instance. Menus, headers and dialogs are all parented under
    /// this object's transform.
    /// </summary>
    public class ShellManager : MonoBehaviour
    {
        /// <summary>
        /// The menu last passed to showActiveMenu. It stays null until Init selects the start menu,
        /// which is why most helpers below check it first.
        /// </summary>
        [NonSerialized] public ShellMenu activeMenu;

        /// <summary>
        /// Set in Awake, so the last shell to wake becomes the one that other code reaches.
        /// </summary>
        [NonSerialized] public static ShellManager Instance;
        /// <summary>
        /// Every ShowDialog method parents its dialog here. If no child is named "popup", Find
        /// returns null and dialogs are placed at the scene root.
        /// </summary>
        protected Transform popupsRoot;
        public UIAtlas newAtlas;
        public GameObject ballLight;
        public GameObject ballLightScene;
        public UILabel labelLevel;
        /// <summary>
        /// Transition component. PlayBlack and PlayBlackDelay store their callback on it before
        /// starting its animation.
        /// </summary>
        public ChangeUI tran;
        public GameObject boxObj;
        public ShotItem shotItem;
        public GameObject bannerBg;
        [NonSerialized] public bool isEndGame;
        [NonSerialized] public bool stopUpdateMoney = false;
        [NonSerialized] public bool isBallPress = false;

        /// <summary>
        /// Cleared by ShowDialogLeagueMode(int) each time it runs.
        /// </summary>
        [NonSerialized] public bool isShowLeagueMode;
        /// <summary>
        /// Read with score1, isWin and showAction by ShowDialogLeagueMode(int). Both scores at -1
        /// mean there is no match result to show.
        /// </summary>
        [NonSerialized] public int score0;
        [NonSerialized] public int score1;
        [NonSerialized] public bool isWin;
        /// <summary>
        /// Callback handed to the league dialog that ShowDialogLeagueMode(int) opens.
        /// </summary>
        public Action showAction;

        /// <summary>
        /// Last collider whose click was accepted. A repeat click on the same non-null collider
        /// skips the delay in ProposeClick.
        /// </summary>
        private Collider lastClickCollider = null;


        public GameObject adObj;

        /// <summary>
        /// Dialog whose money and star labels ShowDialogLeagueMode(int) refreshes when there is no
        /// score to show.
        /// </summary>
        public DialogLeagueMode leagueMode;

        private int h = 220;

        /// <summary>
        /// Filled by Init with one menu for each E_MenuType value from 0 to 6.
        /// </summary>
        public Dictionary<E_MenuType, ShellMenu> menuMap;
        /// <summary>
        /// Filled by Init. Only key 1 is built, because 0 means "no header".
        /// </summary>
        public Dictionary<E_HeaderType, ShellHeader> headerMap;

        public UnlockItem unlock;

        /// <summary>
        /// Realtime of the last accepted click. The value -1 means no click has been accepted yet.
        /// </summary>
        private float lastClickTime = -1;
        /// <summary>
        /// Minimum gap in seconds of real time between accepted clicks, used by
        /// ProposeClick(Collider).
        /// </summary>
        [NonSerialized] public float MinumumClickDelay = 0.2f;

        /// <summary>
        /// Set by ShowProgress: true only when the old-style path opens the box dialog.
        /// </summary>
        public bool isShowBox = false;

        /// <summary>
        /// Instance is assigned first so that code run later in this frame can already reach the
        /// shell.
        /// </summary>
        protected virtual void Awake()
        {
            Instance = this;
            popupsRoot = transform.Find("popup");
            // Empties the back-key stack when this shell wakes, so entries from an earlier screen
            // do not carry over.
            BackKeyManager.Instance.PopAllFromStack();
        }

        /// <summary>
        /// Assigning transform.parent keeps the world pose, so the local position, rotation and
        /// scale are reset afterwards. This puts the prefab at the parent's origin at unit scale
        /// instead of at whatever local values would keep its old world placement.
        /// </summary>
        protected void InitPopupObj(GameObject obj, Transform ts)
        {
            obj.transform.parent = ts;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Init runs in Start, after the Awake of every object in the scene, and it reads
        /// GameManager.Instance.
        /// </summary>
        void Start()
        {
            Init();
        }

        /// <summary>
        /// Shows adObj for one second, calls the interstitial ad, then runs the delayed black
        /// transition with the same callback and index.
        /// </summary>
        public void PlayBlackDelayNew(Action action, int index = 1)
        {
            StartCoroutine(StartShowAdAnim(action, index));
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so the one-second overlay stretches or stalls with
        /// Time.timeScale.
        /// </summary>
        IEnumerator StartShowAdAnim(Action action, int index)
        {
            adObj.SetActive(true);
            yield return new WaitForSeconds(1f);
            adObj.SetActive(false);
            // Called after the overlay hides. The transition starts as soon as this call returns.
            Platform.ShowInterAds();

            PlayBlackDelay(action, index);
        }

        /// <summary>
        /// Differs from PlayBlack only in passing true as the first argument to InitAnima. tran
        /// holds a single doneAction, so a second call before the first transition finishes
        /// replaces the pending callback.
        /// </summary>
        public void PlayBlackDelay(Action action, int index = 1)
        {
            tran.doneAction = action;
            tran.InitAnima(true, index);
        }

        public void PlayBlack(Action action, int index = 1)
        {
            tran.doneAction = action;
            tran.InitAnima(false, index);
        }

        /// <summary>
        /// Each frame: polls the back key, rewrites the level label, and steps the coin count-up
        /// animation.
        /// </summary>
        void Update()
        {
            if (BackKeyManager.Instance != null)
            {
                BackKeyManager.Instance.CheckBackKey();
            }
            // Rebuilt every frame from the mode manager, so the label follows level changes
            // without an explicit refresh.
            labelLevel.text = "Lv." + GameManager.Instance.modeManager.GetLevel();
            // In the Windows editor each press of A opens another card dialog. Nothing checks
            // whether one is already open.
            if (Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.A))
            {
                ShowDialogOpenCard();
            }

            // Must run each frame for queued coin amounts to count up on coinLabel.
            UpdateMoney();

        }

        /// <summary>
        /// Click debounce. A click is accepted if none has been accepted yet, if at least
        /// MinumumClickDelay seconds have passed, or if it hits the same non-null collider as the
        /// last accepted click. With a delay of 0.2 and a last accepted click at 10.0, a click on
        /// another collider at 10.1 is refused, one at 10.2 is accepted (the test uses &lt;=), and
        /// a click on the same collider at 10.05 is accepted and restarts the window. A refused
        /// click does not move lastClickTime.
        /// </summary>
        public bool ProposeClick(Collider collider)
        {
            bool allowClick = false;
            float clickTime = Time.realtimeSinceStartup;
            if (lastClickTime == -1 || lastClickTime + MinumumClickDelay <= clickTime||(collider==lastClickCollider &&collider!=null))
            {
                allowClick = true;
                lastClickTime = clickTime;
                lastClickCollider = collider;
                return allowClick;
            }

            Debug.Log("This click was too fast, skipping...");
            return allowClick;
        }

        /// <summary>
        /// Passing null turns off the same-collider bypass, so only the time rule applies.
        /// </summary>
        public bool ProposeClick()
        {
            return ProposeClick(null);
        }

        /// <summary>
        /// Same debounce with a custom window in seconds. It clears lastClickCollider, so the next
        /// collider click cannot use the same-collider bypass and must wait out the window.
        /// </summary>
        public bool ProposeClick(float time)
        {
            bool allowClick = false;
            float clickTime = Time.realtimeSinceStartup;
            if (lastClickTime == -1 || lastClickTime + time <= clickTime)
            {
                allowClick = true;
                lastClickTime = clickTime;
                lastClickCollider = null;
                return allowClick;
            }

            Debug.Log("This click was too fast, skipping...");
            return allowClick;
        }

        /// <summary>
        /// Every dialog opener follows this pattern: load the prefab by path, instantiate it,
        /// parent and reset it under popupsRoot, then Set and Show. If the prefab lacks the
        /// expected component, the instance stays under popupsRoot unconfigured and is never shown.
        /// </summary>
        public void ShowDialogOpenBoxNew(int id, int progress,int maxNum)
        {
            // Resources.Load returns null for a path with no asset, and Instantiate then throws.
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogOpenBoxNew"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogOpenBoxNew dialog = dialogObj.GetComponent<DialogOpenBoxNew>();
            if (dialog != null)
            {
                dialog.Set(id, progress,maxNum);
                dialog.Show();
            }
        }
        
        /// <summary>
        /// Old-style box dialog. ShowProgress opens it with the scene reward id once progress
        /// reaches its maximum.
        /// </summary>
        public void ShowDialogOpenBox(int id)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogOpenBox"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogOpenBox dialog = dialogObj.GetComponent<DialogOpenBox>();
            if (dialog != null)
            {
                dialog.Set(id);
                dialog.Show();
            }
        }

        /// <summary>
        /// Platform.GetVersion29 picks the prefab. Both are read through DialogResultProgress, so
        /// the "New" prefab needs that component or a subclass of it for Set and Show to run.
        /// </summary>
        public void ShowDialogResultProgress()
        {
            GameObject dialogObj;
            if (Platform.GetVersion29() == 0)
            {
                dialogObj = (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogResultProgress"));
            }
            else
            {
                dialogObj = (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogResultProgressNew"));
            }

            InitPopupObj(dialogObj, popupsRoot);
            DialogResultProgress dialog = dialogObj.GetComponent<DialogResultProgress>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        public void ShowDialogResultEasy(System.Action action, bool isWin, int sc0, int sc1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogResultEasy"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogResultEasy dialog = dialogObj.GetComponent<DialogResultEasy>();
            if (dialog != null)
            {
                dialog.Set(action, isWin, sc0, sc1);
                dialog.Show();
            }
        }

        /// <summary>
        /// isWin defaults to true, which is what the editor A-key shortcut in Update uses.
        /// </summary>
        public void ShowDialogOpenCard(bool isWin = true)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogOpenCard"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogOpenCard dialog = dialogObj.GetComponent<DialogOpenCard>();
            if (dialog != null)
            {
                dialog.Set(isWin);
                dialog.Show();
            }
        }

        public void ShowDialogAdRewardNew(int id, int type)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogAdRewardNew"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogAdRewardNew dialog = dialogObj.GetComponent<DialogAdRewardNew>();
            if (dialog != null)
            {
                dialog.Set(id, type);
                dialog.Show();
            }
        }
        
        public void ShowDialogCountry()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogCountry"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogCountry dialog = dialogObj.GetComponent<DialogCountry>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        /// <summary>
        /// type defaults to 0 and is passed through to Set unchanged.
        /// </summary>
        public void ShowDialogAdReward(int id,int type=0)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogAdReward"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogAdReward dialog = dialogObj.GetComponent<DialogAdReward>();
            if (dialog != null)
            {
                dialog.Set(id,type);
                dialog.Show();
            }
        }

        public void ShowDialogRankReward(int oldLevel, int newLevel, int rankNum, int rewardNum)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRankReward"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRankReward dialog = dialogObj.GetComponent<DialogRankReward>();
            if (dialog != null)
            {
                dialog.Set(oldLevel, newLevel, rankNum, rewardNum);
                dialog.Show();
            }
        }

        public void ShowDialogRankRewardNew(bool isDay,int level, int rewardNum)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRankRewardNew"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRankRewardNew dialog = dialogObj.GetComponent<DialogRankRewardNew>();
            if (dialog != null)
            {
                dialog.Set(isDay,level, rewardNum);
                dialog.Show();
            }
        }
        
        public void ShowDialogInfo1()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogInfo1"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogInfo1 dialog = dialogObj.GetComponent<DialogInfo1>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        public void ShowDialogTimeWay(Action action)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogTimeWay"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogTimeWay dialog = dialogObj.GetComponent<DialogTimeWay>();
            if (dialog != null)
            {
                dialog.Set(action);
                dialog.Show();
            }
        }

        public void ShowDialogInfo()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogInfo"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogInfo dialog = dialogObj.GetComponent<DialogInfo>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        /// <summary>
        /// num defaults to -1 and is handed to the dialog as is; how -1 is read is up to
        /// DialogGetMoney.
        /// </summary>
        public void ShowDialogGetMoney(int num=-1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogGetMoney"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogGetMoney dialog = dialogObj.GetComponent<DialogGetMoney>();
            if (dialog != null)
            {
                dialog.Set(num);
                dialog.Show();
            }
        }

        public void ShowDialogScoreInGame(Action action, int sc0, int sc1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogScoreInGame"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogScoreInGame dialog = dialogObj.GetComponent<DialogScoreInGame>();
            if (dialog != null)
            {
                dialog.Set(action, sc0, sc1);
                dialog.Show();
            }
        }
        public void ShowDialogTimeMode(Action action,bool isWin ,int _score0, int _score1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogTimeMode"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogTimeMode dialog = dialogObj.GetComponent<DialogTimeMode>();
            if (dialog != null)
            {
                dialog.Set(action,isWin,_score0,_score1);
                dialog.Show();
            }
        }
        
     
        
        /// <summary>
        /// Reads the score0, score1, isWin and showAction fields, which callers set beforehand; it
        /// does not take them as parameters. When both scores are -1 it opens no dialog and only
        /// refreshes leagueMode's labels from local data, with 0 as the default. Otherwise it adds
        /// rewardNum to GameManager.leagueMoney and opens a fresh league dialog. For example, with
        /// scores 3 and 1 and a rewardNum of 50, leagueMoney grows by 50 and the dialog shows 3 to
        /// 1.
        /// </summary>
        public void ShowDialogLeagueMode(int rewardNum)
        {
            isShowLeagueMode = false;
            if (score0 == -1 && score1 == -1)
            {
                // leagueMode is an optional reference; when it is unset this branch does nothing.
                if (leagueMode != null)
                {
                    leagueMode.labelMoeny.text = LocalDataManager.GetLocalData(LocalDataType.Money, 0).ToString();
                    leagueMode.labelStar.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();
                }
            }
            else
            {
                // The reward is added before the dialog is built, so it is counted even if the
                // prefab lacks DialogLeagueMode.
                GameManager.Instance.leagueMoney += rewardNum;

                GameObject dialogObj =
                    (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogLeagueMode"));
                InitPopupObj(dialogObj, popupsRoot);
                DialogLeagueMode dialog = dialogObj.GetComponent<DialogLeagueMode>();
                if (dialog != null)
                {
                    dialog.Set(showAction, isWin, score0, score1);
                    dialog.Show();
                }
            }
        }
        
        /// <summary>
        /// Takes the result directly. Unlike the int overload, it adds no money and leaves
        /// isShowLeagueMode alone.
        /// </summary>
        public void ShowDialogLeagueMode(System.Action action,bool isWin,int _score0,int _score1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogLeagueMode"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogLeagueMode dialog = dialogObj.GetComponent<DialogLeagueMode>();
            if (dialog != null)
            {
                dialog.Set(action,isWin,_score0,_score1);
                dialog.Show();
            }
        }

        public void ShowDialogResult(bool isWin)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogResult"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogResult dialog = dialogObj.GetComponent<DialogResult>();
            if (dialog != null)
            {
                dialog.Set(isWin);
                dialog.Show();
            }
        }

        /// <summary>
        /// isDrawMode defaults to false and is passed on with the other values.
        /// </summary>
        public void ShowDialogScore(bool isWin, bool isFinal, System.Action action, int score0, int score1,
            bool isDrawMode = false)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogScore"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogScore dialog = dialogObj.GetComponent<DialogScore>();
            if (dialog != null)
            {
                dialog.Set(isWin, isFinal, action, score0, score1, isDrawMode);
                dialog.Show();
            }
        }


        public void ShowDialogScore1(bool isWin, System.Action action, int score0, int score1,
            bool isDrawMode = false)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogScore1"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogScore1 dialog = dialogObj.GetComponent<DialogScore1>();
            if (dialog != null)
            {
                dialog.Set(isWin, action, score0, score1, isDrawMode);
                dialog.Show();
            }
        }

        /// <summary>
        /// DialogExit, DialogRate and DialogQuitGame all use the DialogQuery component; the
        /// E_QuertyType passed to Set selects the behaviour. Only QuitGame also gets a callback.
        /// </summary>
        public void ShowDialogExit()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogExit"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogQuery dialog = dialogObj.GetComponent<DialogQuery>();
            if (dialog != null)
            {
                dialog.Set(E_QuertyType.Exit);
                dialog.Show();
            }
        }
        
        public void ShowDialogRate()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRate"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogQuery dialog = dialogObj.GetComponent<DialogQuery>();
            if (dialog != null)
            {
                dialog.Set(E_QuertyType.Rate);
                dialog.Show();
            }
        }

        public void ShowDialogQuitGame(System.Action action)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogQuitGame"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogQuery dialog = dialogObj.GetComponent<DialogQuery>();
            if (dialog != null)
            {
                dialog.Set(E_QuertyType.QuitGame, action);
                dialog.Show();
            }
        }

        /// <summary>
        /// Passes the three callbacks to DialogRematch in the order given.
        /// </summary>
        public void ShowDialogRematch(System.Action action, System.Action rty, System.Action res)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRematch"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRematch dialog = dialogObj.GetComponent<DialogRematch>();
            if (dialog != null)
            {
                dialog.Set(action, rty, res);
                dialog.Show();
            }
        }

        /// <summary>
        /// Passes the id, the two callbacks and maxWinNum to DialogFiveGame unchanged.
        /// </summary>
        public void ShowDialogFiveGame(int id, System.Action retryAction, System.Action resetAction, int maxWinNum)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogFiveGame"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogFiveGame dialog = dialogObj.GetComponent<DialogFiveGame>();
            if (dialog != null)
            {
                dialog.Set(id, retryAction, resetAction, maxWinNum);
                dialog.Show();
            }
        }

        /// <summary>
        /// Opens DialogQuery with no query type, calling the parameterless Set.
        /// </summary>
        public void ShowDialogQuery()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogQuery"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogQuery dialog = dialogObj.GetComponent<DialogQuery>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        public void ShowDialogRank()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRank"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRank dialog = dialogObj.GetComponent<DialogRank>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        public void ShowDialogSetting()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogSetting"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogSetting dialog = dialogObj.GetComponent<DialogSetting>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }

        /// <summary>
        /// The rank table with no match result (scores -1).
        /// </summary>
        public void ShowDialogRankShow()
        {
            ShowDialogRankShow(null, true, -1, -1);
        }

        /// <summary>
        /// Opens DialogRankShowNew with an optional callback and match result. Scores of -1 come
        /// from the parameterless overload above.
        /// </summary>
        public void ShowDialogRankShow(Action action, bool isWin, int _score0, int _score1)
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRankShowNew"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRankShowNew dialog = dialogObj.GetComponent<DialogRankShowNew>();
            if (dialog != null)
            {
                dialog.Set(action, isWin, _score0, _score1);
                dialog.Show();
            }
        }

        public void ShowDialogRankLeague()
        {
            GameObject dialogObj =
                (GameObject) Instantiate(Resources.Load("UI/Dialog/DialogRankLeagueNewNew"));
            InitPopupObj(dialogObj, popupsRoot);
            DialogRankLeagueNewNew dialog = dialogObj.GetComponent<DialogRankLeagueNewNew>();
            if (dialog != null)
            {
                dialog.Set();
                dialog.Show();
            }
        }


        /// <summary>
        /// The index is cast to E_MenuType, and that member's name is both the prefab path under
        /// UI/Menu and the new object's name, so enum names must match prefab names exactly. Menus
        /// are parented to this transform, not to popupsRoot.
        /// </summary>
        private ShellMenu GenMenu(int index)
        {
            E_MenuType _menuType = (E_MenuType) index;
            string name = _menuType.ToString();
            GameObject menu = Instantiate(Resources.Load("UI/Menu/" + name)) as GameObject;
            InitPopupObj(menu, this.transform);
            menu.name = _menuType.ToString();

            return menu.GetComponent<ShellMenu>();
        }

        /// <summary>
        /// Same naming rule as GenMenu, with prefabs under UI/Header.
        /// </summary>
        private ShellHeader GenHeader(int index)
        {
            string name = ((E_HeaderType) index).ToString();
            GameObject header = Instantiate(Resources.Load("UI/Header/" + name)) as GameObject;
            InitPopupObj(header, this.transform);
            return header.GetComponent<ShellHeader>();
        }

        /// <summary>
        /// Builds the headers first, because each menu's header references are resolved from
        /// headerMap while menus are built.
        /// </summary>
        private void Init()
        {
            menuMap = new Dictionary<E_MenuType, ShellMenu>();
            headerMap = new Dictionary<E_HeaderType, ShellHeader>();

            int num = 0;

            num = 2;
            // Starts at 1 because 0 means "no header". With num 2, only E_HeaderType value 1 is
            // built.
            for (int i = 1; i < num; i++)
            {
                headerMap.Add((E_HeaderType) i, GenHeader(i));
            }

            // Builds E_MenuType values 0 to 6; each needs a prefab and a ShellMenu component.
            num = 7;
            for (int i = 0; i < num; i++)
            {
                ShellMenu menu = GenMenu(i);
                menuMap.Add((E_MenuType) i, menu);

                // A nonzero headerType or subHeaderType must be 1, the only key in headerMap, or
                // the lookup throws KeyNotFoundException.
                if (menu.headerType != 0)
                {
                    menu.header = headerMap[menu.headerType];
                }

                if (menu.subHeaderType != 0)
                {
                    menu.subHeader = headerMap[menu.subHeaderType];
                }
            }

            // Runs after all menus exist, because showActiveMenu looks up TopMenu in menuMap.
            SetActiveMenu(E_MenuType.StartMenu);

            // From here on, entering a dunk hides the game menu and its hand through StartDunk.
            GameManager.Instance.OnEnterDunkAction += StartDunk;
        }

        /// <summary>
        /// Menu switch requested by UI input, throttled through the click debounce.
        /// </summary>
        public void MenuPassed(E_MenuType type)
        {
            if (ProposeClick(null))
            {
                SetActiveMenu(type);
            }
        }

        /// <summary>
        /// When Platform.GetVersion30 is nonzero, StartMenu is redirected to StartNewMenu; every
        /// other type is used as given. The menuMap indexer throws for a type Init did not build,
        /// and the null check covers a prefab whose ShellMenu component was missing.
        /// </summary>
        public void SetActiveMenu(E_MenuType type)
        {
            if (Platform.GetVersion30() == 0)
            {
                ShellMenu menu = menuMap[type];
                if (menu != null)
                {
                    showActiveMenu(menu);
                }
            }
            else
            {
                if (type == E_MenuType.StartMenu)
                {
                    type = E_MenuType.StartNewMenu;
                }

                ShellMenu menu = menuMap[type];
                if (menu != null)
                {
                    showActiveMenu(menu);
                }
            }
        }

        /// <summary>
        /// Swaps menus and headers, then toggles TopMenu: it exits when a GameMenu becomes active
        /// and enters otherwise. This toggle runs on every switch, even when its state does not
        /// change.
        /// </summary>
        private void showActiveMenu(ShellMenu curMenu)
        {
            ShellMenu preMenu = activeMenu;
            // activeMenu is updated before any OnEnter runs, so code inside OnEnter that reads
            // activeMenu already sees the new menu.
            activeMenu = curMenu;

            // Headers are resolved by type from headerMap, so two menus with the same headerType
            // share one header object.
            ShellHeader oldHeader = preMenu != null && preMenu.headerType != 0 ? headerMap[preMenu.headerType] : null;
            ShellHeader oldSubHeader = preMenu != null && preMenu.subHeaderType != 0
                ? headerMap[preMenu.subHeaderType]
                : null;

            ShellHeader newHeader = curMenu.headerType != 0 ? headerMap[curMenu.headerType] : null;
            ShellHeader newSubHeader = curMenu.subHeaderType != 0 ? headerMap[curMenu.subHeaderType] : null;

            showMenu(preMenu, curMenu);
            showHeader(oldHeader, newHeader, curMenu.headerIndex);
            showHeader(oldSubHeader, newSubHeader, curMenu.subHeaderIndex);
            if (curMenu is GameMenu)
            {
                menuMap[E_MenuType.TopMenu].OnExit();
            }
            else
            {
                menuMap[E_MenuType.TopMenu].OnEnter();
            }
        }


        /// <summary>
        /// Re-selecting the current menu calls OnEnter again without OnExit, so OnEnter must
        /// tolerate repeated calls.
        /// </summary>
        private void showMenu(ShellMenu preMenu, ShellMenu curMenu)
        {
            if (curMenu != preMenu)
            {
                if (preMenu != null)
                {
                    preMenu.OnExit();
                }

                if (curMenu != null)
                {
                    curMenu.OnEnter();
                }
            }
            else
            {
                curMenu.OnEnter();
            }
        }


        /// <summary>
        /// A header shared by the old and new menu is neither exited nor re-entered. The tab index
        /// is still applied to the new header on every switch.
        /// </summary>
        private void showHeader(ShellHeader preHeader, ShellHeader curHeader, int index)
        {
            if (preHeader != curHeader)
            {
                if (preHeader != null)
                {
                    preHeader.OnExit();
                }

                if (curHeader != null)
                {
                    curHeader.OnEnter();
                }
            }

            if (curHeader != null)
            {
                curHeader.SetActiveTabIndex(index);
            }
        }

        /// <summary>
        /// In a GameMenu, back does nothing. On either start menu it opens the exit dialog. On any
        /// other menu it returns to StartMenu, which SetActiveMenu may redirect to StartNewMenu.
        /// </summary>
        public void BackPressed()
        {
            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                }
                else if (activeMenu is StartMenu||activeMenu is StartNewMenu)
                {
                    AudioManager.Instance.PlaySound(SoundIds.Ui_open);
                    ShowDialogExit();
                }
                else
                {
                    AudioManager.Instance.PlaySound(SoundIds.Ui_click);
                    SetActiveMenu(E_MenuType.StartMenu);
                }
            }
        }

        /// <summary>
        /// Goes through the header that Init attached to the active menu; that is assigned only for
        /// menus with a nonzero headerType.
        /// </summary>
        public void UpdateRedPoint()
        {
            if (activeMenu != null)
            {
                activeMenu.header.RefreshRedPoint();
            }
        }

        /// <summary>
        /// Callers must use this only while a GameMenu is active, because the result of the as cast
        /// is used without a check.
        /// </summary>
        public void UpdateGameMenu()
        {
            if (activeMenu != null)
            {
                (activeMenu as GameMenu).UpdateItem();
            }
        }

        /// <summary>
        /// Same precondition as UpdateGameMenu: the active menu must be a GameMenu.
        /// </summary>
        public void RefreshGameMenu()
        {
            if (activeMenu != null)
            {
                (activeMenu as GameMenu).UpdateUpItem();
            }
        }

        /// <summary>
        /// Does nothing unless the active menu is a GameMenu.
        /// </summary>
        public void HideGameMenu()
        {
            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                    (activeMenu as GameMenu).HideAll();
                }
            }
        }

        public void StartHideHand()
        {
            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                    (activeMenu as GameMenu).StartHideHand();
                }
            }
        }

        public void HideHand()
        {
            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                    (activeMenu as GameMenu).HideHandNow();
                }
            }
        }

        /// <summary>
        /// Returns early during a dunk, so the hand stays hidden until the dunk ends.
        /// </summary>
        public void StartShowHand()
        {
            if (Ball.Instance.isDunk)
            {
                return;
            }

            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                    (activeMenu as GameMenu).StartShowHand();
                }
            }
        }

        /// <summary>
        /// Handler for GameManager.OnEnterDunkAction, subscribed in Init; the actor argument is not
        /// used. It hides the game menu and also switches off the hand object directly.
        /// </summary>
        void StartDunk(Actor actor)
        {
            HideGameMenu();

            if (activeMenu != null)
            {
                if (activeMenu is GameMenu)
                {
                    (activeMenu as GameMenu).handObj.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Hands the inventory type straight to the unlock item's Show.
        /// </summary>
        public void StartUnlock(E_InventoryType type)
        {
            unlock.Show(type);
        }

        /// <summary>
        /// TaskLevel defaults to 1 and is shifted down by one before the reward lookup. On the
        /// GetVersion29 == 0 path, progress at or above the maximum opens the box, and anything
        /// lower opens the progress dialog. On the other path DialogOpenBoxNew always opens, with
        /// the closest scene reward while progress is at most the maximum, or id 0 once progress
        /// exceeds it. For example, with TaskLevel 3 (level 2), progress 10 and maximum 10, the old
        /// path opens the box with GetSceneReward(2) and the new path uses GetCloestSceneReward(2);
        /// with progress 11, the new path passes id 0.
        /// </summary>
        public void ShowProgress()
        {
            int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1)-1;
            int rewardId = GameManager.Instance.GetSceneReward(level);
            int progress = LocalDataManager.GetLocalData((LocalDataType.sceneProgress), 0);
            int loop = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
            // The maximum depends on how many loops have been completed, read from the CSV data.
            int maxNum = _Scripts.CsvDataUtil.CsvUtils.GetProgressMax(loop);
            if (Platform.GetVersion29() == 0)
            {
                if (progress >= maxNum)
                {
                    isShowBox = true;
                    ShowDialogOpenBox(rewardId);
                }
                else
                {
                    isShowBox = false;
                    ShowDialogResultProgress();
                }
            }
            else
            {
                if (progress <= maxNum)
                {
                    rewardId = GameManager.Instance.GetCloestSceneReward(level);
                }
                else
                {
                    rewardId = 0;
                }

                isShowBox = false;
                ShowDialogOpenBoxNew(rewardId,progress,maxNum);
            }
        }

        public void ShowShotTime()
        {
            shotItem.Show();
        }

        public void ShowBannerBg()
        {
            bannerBg.SetActive(true);
        }

        public void HideBannerBg()
        {
            bannerBg.SetActive(false);
        }

        /// <summary>
        /// Sprites of the batch started by the latest ShowCoin; each call replaces the array.
        /// </summary>
        private UISprite[] coins;

        private Vector3 initPos;


        /// <summary>
        /// Target icon and label from the latest ShowCoin. Every queued count-up writes into this
        /// label, even nodes queued by earlier calls.
        /// </summary>
        private UISprite coinSprite;

        private UILabel coinLabel;

        /// <summary>
        /// Seconds left in the count-up for the node at the head of the queue; each node gets 0.5.
        /// </summary>
        private float coin_change_time;

        /// <summary>
        /// Pending count-ups. Only the head node animates, and the rest wait their turn.
        /// </summary>
        Queue<CoinNode> queue = new Queue<CoinNode>();

        /// <summary>
        /// Uses unscaled time, so the count-up keeps running while Time.timeScale is 0. Progress is
        /// p = 1 - remaining / 0.5, capped at 1. For base 100 and delta 40, 0.25 s remaining gives
        /// p = 0.5 and a label of 120. The node is dequeued on the first frame after the time runs
        /// out, and the timer resets only if another node is waiting.
        /// </summary>
        void UpdateMoney()
        {
            if (queue.Count != 0)
            {
                CoinNode curNode = queue.Peek();

                coin_change_time -= Time.unscaledDeltaTime;
                // The 0.5 divisor must match the 0.5 s the timer is reset to here and in
                // ShowCoin's landing callback.
                float p = 1f - coin_change_time / 0.5f;
                p = Mathf.Min(1f, p);
                coinLabel.text =
                    "" + (int) DOVirtual.EasedValue(curNode.coinBase, curNode.coinBase + curNode.coinDelta, p,
                        Ease.Linear);

                // On this final frame p is capped at 1, so the label shows the full base plus
                // delta before the node is dequeued.
                if (coin_change_time < 0)
                {
                    queue.Dequeue();
                    if (queue.Count != 0)
                    {
                        coin_change_time = 0.5f;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a coin fly-in and queues a count-up on label from oldNum to oldNum + coin_num.
        /// The number of coins comes from a piecewise formula on a quarter of the amount, and Low
        /// quality caps it at 3. Each coin grows from zero scale, jumps to a random offset, then
        /// flies to sprite's world position. When the first coin lands, the count-up is queued.
        /// isSp halves both flight legs from 1 s to 0.5 s.
        /// </summary>
        public void ShowCoin(Transform ts, int oldNum, int coin_num, UILabel label, UISprite sprite, bool isSp = false)
        {
            CoinNode node;
            coinSprite = sprite;
            coinLabel = label;
            node.coinBase = oldNum;
            node.coinDelta = coin_num;

            // Integer division truncates, so an amount of 7 gives 1, and anything below 4 gives 0.
            coin_num /= 4;

            int count = 0;
            // For example, 0 gives ceil(1) = 1 coin; 40 becomes 10 and gives ceil(6.5) = 7; 200
            // becomes 50 and gives ceil(15) = 15.
            if (coin_num < 5)
            {
                count = Mathf.CeilToInt(2 * coin_num / 5f + 1);
            }
            else if (coin_num < 15)
            {
                count = Mathf.CeilToInt(7 * coin_num / 10f - 0.5f);
            }
            else if (coin_num < 30)
            {
                count = Mathf.CeilToInt(4 * coin_num / 15f + 6);
            }
            else
            {
                count = Mathf.CeilToInt(coin_num / 20f + 12.5f);
            }

            // Low quality never spawns more than 3 coins, whatever the amount.
            if (QualityManager.CurrentQuality == Quality.Low && count > 3)
            {
                count = 3;
            }

            initPos = Vector3.zero;
            coins = new UISprite[count];
            for (int i = 0; i < coins.Length; i++)
            {
                // Each coin is a new object on the "UI" layer, parented under ts at the local
                // origin.
                GameObject coinObject = new GameObject();
                coinObject.transform.parent = ts.transform;
                coinObject.layer = LayerMask.NameToLayer("UI");
                coinObject.transform.localPosition = initPos;
                // Starts invisible. The DOScale at the end of the loop grows it to 0.885 over 0.5
                // s while the path tween runs.
                coinObject.transform.localScale = new Vector3(0, 0, 0);
                coins[i] = coinObject.AddComponent<UISprite>();
                coins[i].atlas = coinSprite.atlas;
                coins[i].spriteName = sprite.spriteName;
                coins[i].depth = 600;
                coins[i].width = 70;
                coins[i].height = 70;
                // A C# for loop shares one i across its closures, so the per-iteration copy keeps
                // each callback bound to its own coin index.
                int temp = i;
                float time = 1f;
                if (isSp)
                {
                    time = 0.5f;
                }

                // First leg: move to an integer offset in [-100, 100) by [-150, 150), since
                // Random.Range with int arguments excludes the upper bound. Then a pause of 0.1 *
                // (temp / 3) in integer division, so coins 0-2 wait 0 s and coins 3-5 wait 0.1 s.
                // Last leg: fly to the target icon's world position.
                DOTween.Sequence()
                    .Append(coins[temp].transform
                        .DOLocalMove(initPos + new Vector3(UnityEngine.Random.Range(-100, 100), UnityEngine.Random.Range(-150, 150), 0), time,
                            false))
                    .AppendInterval(0.1f * (temp / 3))
                    .Append(coins[temp].transform.DOMove(coinSprite.transform.position, time, false))
                    .AppendCallback(() =>
                    {
                        // coinObject is declared inside the loop, so each callback destroys only
                        // its own coin.
                        if (coinObject != null)
                        {
                            DestroyImmediate(coinObject);
                            // A destroyed component compares equal to null in Unity, so the array
                            // is dropped once the coin at the last index is gone.
                            if (coins != null && coins[coins.Length - 1] == null)
                            {
                                coins = null;
                            }

                            // Every landing pops the icon to 1.2 scale; the next callback eases it
                            // back to 0.885 over 0.2 s.
                            if (coinSprite != null)
                            {
                                coinSprite.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                            }

                            // Only the first coin queues the count-up, so the label starts
                            // counting when that coin lands.
                            if (temp == 0)
                            {
                                // The timer is reset only when nothing is counting. Otherwise the
                                // running node keeps its remaining time, and UpdateMoney gives
                                // this node its 0.5 s after dequeuing.
                                if (queue.Count == 0)
                                {
                                    coin_change_time = 0.5f;
                                }

                                queue.Enqueue(node);
                            }
                        }
                    })
                    .AppendCallback(() =>
                    {
                        if (coinSprite != null)
                        {
                            coinSprite.transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.2f);
                        }
                    });

                coins[i].transform.DOScale(new Vector3(0.885f, 0.885f, 0.885f), 0.5f);
            }

            coin_num = 0;
        }
    }
}
