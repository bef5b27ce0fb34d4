/*
 * Drives the in-match HUD for four modes taken from GameManager.Instance.modeManager: Score, Time,
 * League and Tutorial. OnEnter builds the match world and hides every panel and prompt. It then
 * fills the current mode's top bar through UpdateUpItem and shows its panel through UpdateItem,
 * which is also where the mode manager is cached in manager. Until the stored Tutor flag is true,
 * and always in Tutorial, the match waits on a prompt box with tutorStepStart set. Pressing the
 * box runs StepStart, which clears that flag and releases the stop flag the mode uses. Each frame,
 * Update writes the clock labels, and in the tutorial's opponent step it releases the player once
 * the ball is caught; ShowKey and KeyAnim fly a newly gained key icon into its slot on a tweened
 * bar.
 */
using UnityEngine;
using System.Collections;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

namespace _Scripts.UI
{
    public class GameMenu : ShellMenu
    {
        /// <summary>
        /// The three mode panels are fiveObj for Score, timeObj for Time and leagueObj for League;
        /// UpdateItem shows only the one for the current mode, and HideAll hides all three.
        /// </summary>
        public GameObject fiveObj;

        public GameObject timeObj;

        public GameObject leagueObj;

        /// <summary>
        /// HideHand fades this widget's alpha toward 0, so OnEnter and StartShowHand set alpha back
        /// to 1 when they turn it on.
        /// </summary>
        public GameObject handObj;

        //Time Score label
        public UILabel[] timeLabelScore;
        /// <summary>
        /// In the time, five and league arrays, index 0 holds the player and index 1 the opponent,
        /// in the order UpdateUpItem fills them.
        /// </summary>
        public UILabel[] timeLabelName;
        public UILabel timeLabelTime;
        public UISprite[] timeLogo;
        public UILabel[] timeLabelLevel;
        public UISprite[] timeBg;
        public UISprite[] timePlayerIcon;

        //Five item
        public UILabel fiveLabelName;
        public UISprite fiveSpriteIcon;
        public UISprite[] fiveLogo;
        public UILabel[] fiveLabelLevel;

        //tutor
        public UILabel tutorLabel;
        public GameObject tutorObjNew;
        /// <summary>
        /// Prompt box shown while a tutorial or first-match prompt waits; Init wires its press to
        /// StepStart.
        /// </summary>
        public GameObject stepBox;
        public UILabel tutorStepLabel;

        //player icon
        public UISprite playerIcon;

        //league
        public UILabel[] leagueLabelScore;
        public UILabel[] leagueLabelName;
        public UILabel leagueLabelTime;
        public UISprite[] leagueBg;
        public UISprite[] leagueCountry;

        public GameObject keyRoot;
        /// <summary>
        /// ShowKey reads keyArry and keyBg at indices 0 to 2, so each needs at least three entries;
        /// keyBg supplies the slot positions the key icons settle at.
        /// </summary>
        public GameObject[] keyArry;
        public GameObject[] keyBg;
        public ArrowItem arrowItem;


        /// <summary>
        /// Assigned in UpdateItem; the mode branches throughout the class read its type.
        /// </summary>
        private ModeStateManager manager;
        /// <summary>
        /// Latch so the tutorial's ball-caught handling in Update runs once per OnEnter.
        /// </summary>
        private bool isEnemyCatchBall = false;
        /// <summary>
        /// OnEnter calls Init on every entry, so this flag keeps StepStart from being subscribed
        /// more than once.
        /// </summary>
        private bool IsInit = false;
        /// <summary>
        /// Set by UpdateItem and cleared by HideAll; Update writes the clock labels only while it
        /// is true.
        /// </summary>
        private bool isShow = false;

        /// <summary>
        /// viewPos is the key's source point from ArrowItem.ConvertObjToViewPos, and nowPos is that
        /// point passed through keyRoot's TransformPoint, used by KeyAnim as the start position.
        /// </summary>
        private Vector3 viewPos;
        private Vector3 nowPos;

        /// <summary>
        /// Tween that shows and hides the key bar; keys parented under its transform move with it.
        /// </summary>
        public UITweener keyTweener;

        public override void Init()
        {
            base.Init();
            // base.Init runs on every call, the subscription only on the first.
            if (!IsInit)
            {
                IsInit = true;
                UIEventListener.Get(stepBox).onPress += StepStart;
            }
        }

        public void StepStart(GameObject obj, bool Press)
        {
            // Acts on press only; the release event is ignored.
            if (Press)
            {
                GameManager.Instance.tutorStepStart = false;
                handObj.SetActive(true);
                stepBox.SetActive(false);
                // Score has no further flag to release, because OnEnter already cleared isStop for
                // it.
                if (manager.type == E_ModeStateType.Score)
                {
                }
                else if (manager.type == E_ModeStateType.Time)
                {
                    GameManager.Instance.isTimeStop = false;
                }
                else if (manager.type == E_ModeStateType.League)
                {
                    GameManager.Instance.isTimeStop = false;
                }
                else
                {
                    // Any other mode, in practice Tutorial: the player is released only on steps
                    // before the opponent step, which is step 1 when Platform.GetVersion32()
                    // returns 0 and step 2 otherwise. On that step isPlayerTutorStop stays set
                    // until Update sees the ball caught.
                    if (Platform.GetVersion32() == 0)
                    {
                        if (GameManager.Instance.modeManager.tutorNum == 0)
                        {
                            GameManager.Instance.isPlayerTutorStop = false;
                        }
                    }
                    else
                    {
                        if (GameManager.Instance.modeManager.tutorNum == 0 || GameManager.Instance.modeManager.tutorNum == 1)
                        {
                            GameManager.Instance.isPlayerTutorStop = false;
                        }
                    }
                }
            }
        }
        public override void Refresh()
        {
            base.Refresh();
        }


        void GameStart()
        {
            GameManager.Instance.isStop = false;
        }

        /// <summary>
        /// Fills the top bar for the current mode: rank logos and level text for Score and Time,
        /// icons and names for Time, flags and names for League, and role-based backgrounds for
        /// Time and League.
        /// </summary>
        public void UpdateUpItem()
        {
            if (manager.type == E_ModeStateType.Score)
            {
                float currentScale = 0.25f;
                // Rank ids start at 1 and come in groups of three: levelIndex picks the logo tier
                // and score the step within it. For id 8, (8-1)/3 = 2 and (8-1)%3 = 1.
                int levelIndex = (GameManager.Instance.rankData.id - 1) / 3;
                int score = (GameManager.Instance.rankData.id - 1) % 3;
                fiveLabelLevel[0].text = HelpUtil.GetLevel(score, GameManager.Instance.rankData.stepName);
                HelpUtil.GetRankLogoName(fiveLogo[0], levelIndex);
                // The sprite is first set to its native pixel size, then the tier's uniform scale
                // is applied on top.
                fiveLogo[0].MakePixelPerfect();
                currentScale = HelpUtil.GetRankLogoScale(levelIndex);
                fiveLogo[0].transform.localScale = new Vector3(currentScale, currentScale, currentScale);

                // In Score mode the opponent's rank comes from fakeRankManager.rankId, and its
                // step name is looked up in the rank table.
                int idEnemy = GameManager.Instance.fakeRankManager.rankId;
                int levelIndex1 = (idEnemy - 1) / 3;
                int score1 = (idEnemy - 1) % 3;
                fiveLabelLevel[1].text = HelpUtil.GetLevel(score1, CsvUtils.GetRank(idEnemy).stepName);
                HelpUtil.GetRankLogoName(fiveLogo[1], levelIndex1);
                fiveLogo[1].MakePixelPerfect();
                currentScale = HelpUtil.GetRankLogoScale(levelIndex1);
                fiveLogo[1].transform.localScale = new Vector3(currentScale, currentScale, currentScale);
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                timePlayerIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
                timePlayerIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdEnemy);

                timeLabelName[0].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");
                // The opponent name comes from the mode manager, not from rank data.
                timeLabelName[1].text = GameManager.Instance.modeManager.GetTimeModeName();

                float currentScale = 0.25f;
                int levelIndex = (GameManager.Instance.rankData.id - 1) / 3;
                int score = (GameManager.Instance.rankData.id - 1) % 3;
                timeLabelLevel[0].text = HelpUtil.GetLevel(score, GameManager.Instance.rankData.stepName);
                HelpUtil.GetRankLogoName(timeLogo[0], levelIndex);
                timeLogo[0].MakePixelPerfect();
                currentScale = HelpUtil.GetRankLogoScale(levelIndex);
                timeLogo[0].transform.localScale = new Vector3(currentScale, currentScale, currentScale);

                // Time mode takes the opponent rank from the mode manager instead of
                // fakeRankManager.
                int enemyId = GameManager.Instance.modeManager.GetTimeModeRank();
                int levelIndex1 = (enemyId - 1) / 3;
                int score1 = (enemyId - 1) % 3;
                timeLabelLevel[1].text = HelpUtil.GetLevel(score1, CsvUtils.GetRank(enemyId).stepName);
                HelpUtil.GetRankLogoName(timeLogo[1], levelIndex1);
                timeLogo[1].MakePixelPerfect();
                currentScale = HelpUtil.GetRankLogoScale(levelIndex1);
                timeLogo[1].transform.localScale = new Vector3(currentScale, currentScale, currentScale);

                var playerResource = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
                var enemyResource = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;

                // The background sprite name is a fixed prefix plus the role's resource name with
                // every "BM_" removed, so it follows each side's role skin.
                timeBg[0].spriteName = "UI_zhanDou_deFen_di_" + playerResource.Replace("BM_", string.Empty);
                timeBg[1].spriteName = "UI_zhanDou_deFen_di_" + enemyResource.Replace("BM_", string.Empty);
            }
            else if (manager.type == E_ModeStateType.League)
            {
                // The flag sprite is a fixed prefix plus a stored flag number, which defaults to 0
                // for the player when none is saved.
                leagueCountry[0].spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
                leagueLabelName[0].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");

                leagueCountry[1].spriteName = "UI_flag_" + GameManager.Instance.modeManager.enemyflagNum;
                // League reuses the Time-mode opponent name and sets no rank logos or level text.
                leagueLabelName[1].text = GameManager.Instance.modeManager.GetTimeModeName();

                var playerResource = CsvUtils.GetRole(GameManager.Instance.skinIdPlayer).resource;
                var enemyResource = CsvUtils.GetRole(GameManager.Instance.skinIdEnemy).resource;

                leagueBg[0].spriteName = "UI_zhanDou_deFen_di_" + playerResource.Replace("BM_", string.Empty);
                leagueBg[1].spriteName = "UI_zhanDou_deFen_di_" + enemyResource.Replace("BM_", string.Empty);            
            }
        }
        public override void OnEnter()
        {
            // Init runs before any mode branch, so stepBox is already wired to StepStart when a
            // prompt is shown.
            Init();
            base.OnEnter();
            Platform.HideAdsBanner();
            GameManager.Instance.isShowTaskLevel = false;
            // Marks the mode manager uninitialised, switches to GAME and spawns the ball, teams
            // and key before the camera and background are set up.
            GameManager.Instance.modeManager.isInit = false;
            GameManager.Instance.State = GameManager.E_State.GAME;          
            GameManager.Instance.GenBall();
            GameManager.Instance.GenTeams();
            GameManager.Instance.GenKey();
            GameManager.Instance.shadow.Show();
            GameCamera.Instance.CameraBehaviour.Switch3RD();
            // Background colour and basket alpha follow the stored scene id and both players'
            // skins.
            BgManager.Instance.ChangeColor(LocalDataManager.GetInventoryId(E_InventoryType.Scene), GameManager.Instance.skinIdPlayer, GameManager.Instance.skinIdEnemy);
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), true);
            handObj.SetActive(true);
            // Alpha is restored because HideHand fades it toward 0. HideAll then deactivates the
            // hand, so it stays hidden until StepStart, StartShowHand or the tutorial check in
            // Update turns it on.
            handObj.GetComponent<UIWidget>().alpha = 1;
            // Records that a match has been entered.
            LocalDataManager.SetLocalData(LocalDataType.FirstGame, true);
            // Every panel starts hidden; UpdateItem at the end shows the one for this mode.
            HideAll();
            tutorObjNew.SetActive(false);
            if (manager.type == E_ModeStateType.Score)
            {
                // The Score opponent gets a new random name from fakeRankManager on each entry.
                fiveLabelName.text = GameManager.Instance.fakeRankManager.GetRandomName();
                playerIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdPlayer);
                fiveSpriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(GameManager.Instance.skinIdEnemy);
                UpdateUpItem();
                GameManager.Instance.isStop = false;
                // Until the stored Tutor flag is true, the match opens on the prompt box with the
                // hand hidden; in Score only tutorStepStart marks the wait.
                if (!LocalDataManager.GetLocalData(LocalDataType.Tutor,false))
                {
                    handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "All right! Let's try your first match now!";
                }
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                GameManager.Instance.isStop = false;
                // Scores start at 0 to 0; SetTimeScore writes them to the Time or League labels.
                SetTimeScore(0, 0);
                UpdateUpItem();
                if (!LocalDataManager.GetLocalData(LocalDataType.Tutor,false))
                {
                    // Unlike Score, the timed modes also set isTimeStop, and StepStart clears it.
                    GameManager.Instance.isTimeStop = true;
                    handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "All right! Let's try your first match now!";
                }
            }
            else if (manager.type == E_ModeStateType.Tutorial)
            {
                // Tutorial always waits on the prompt box with the player stopped, whatever the
                // Tutor flag says.
                GameManager.Instance.tutorStepStart = true;
                GameManager.Instance.isPlayerTutorStop = true;
                // Re-arms the one-time ball-caught check in Update.
                isEnemyCatchBall = false;
                stepBox.SetActive(true);
                handObj.SetActive(false);
                // Platform.GetVersion32() decides which prompt each tutorNum gets: when it returns
                // 0 the opponent step is 1, and otherwise a shooting step comes at 1 and the
                // opponent step at 2.
                if (Platform.GetVersion32() == 0)
                {
                    if (GameManager.Instance.modeManager.tutorNum == 0)
                    {
                        tutorStepLabel.text = "Welcome to the playground!\nPick up the ball and dunk to score.";
                    }
                    else if (GameManager.Instance.modeManager.tutorNum == 1)
                    {
                        tutorStepLabel.text = "The opponent appeared!\nSteal the ball from the opponent and dunk to score.";
                        // The opponent is placed at (0, 0, 30) for the steal step.
                        GameManager.Instance.actorList[1].transform.position = new Vector3(0, 0, 30);
                    }
                }
                else
                {
                    if (GameManager.Instance.modeManager.tutorNum == 0)
                    {
                        tutorStepLabel.text = "Welcome to the playground!\nPick up the ball and dunk to score.";
                    }
                    else if (GameManager.Instance.modeManager.tutorNum == 1)
                    {
                        tutorStepLabel.text = "Pick up the ball and shoot to score.";
                    }
                    else if (GameManager.Instance.modeManager.tutorNum == 2)
                    {
                        tutorStepLabel.text = "The opponent appeared!\nSteal the ball from the opponent and dunk to score.";
                        GameManager.Instance.actorList[1].transform.position = new Vector3(0, 0, 30);
                    }
                }

            }
            else if (manager.type == E_ModeStateType.League)
            {
                GameManager.Instance.isStop = false;
                SetTimeScore(0, 0);
                UpdateUpItem();
                if (!LocalDataManager.GetLocalData(LocalDataType.Tutor,false))
                {
                    GameManager.Instance.isTimeStop = true;
                    handObj.SetActive(false);
                    GameManager.Instance.tutorStepStart = true;
                    stepBox.SetActive(true);
                    tutorStepLabel.text = "All right! Let's try your first match now!";
                }
            }
            // Shows this mode's panel and assigns manager; Tutorial has no panel, so none is
            // shown.
            UpdateItem();
        }

        /// <summary>
        /// Fades the hand out over about one second: time starts at 1, drops by each frame's
        /// deltaTime and is copied into alpha, so after 0.5 s alpha is about 0.5. The hand is
        /// deactivated once time reaches 0.
        /// </summary>
        IEnumerator HideHand()
        {
            float dis = 1; float time = dis;
            while (time > 0)
            {
                time -= Time.deltaTime;
                if (time < 1f)
                {
                    handObj.GetComponent<UIWidget>().alpha = time;
                }
                yield return null;
            }
            handObj.SetActive(false);
        }

        public void StartHideHand()
        {
            StartCoroutine(HideHand());
        }

        public void HideHandNow()
        {
            handObj.SetActive(false);
        }

        public void StartShowHand()
        {
            // Acts only when the hand is inactive; while a HideHand fade is still running the hand
            // is active, so the fade goes on and ends by hiding it.
            if (!handObj.activeSelf)
            {
                handObj.SetActive(true);
                handObj.GetComponent<UIWidget>().alpha = 1;
            }
        }

        public void UpdateItem()
        {
            // Called at the end of OnEnter; this is where manager is assigned.
            manager = GameManager.Instance.modeManager;
            isShow = true;
            if (manager.type == E_ModeStateType.Score)
            {
                fiveObj.SetActive(true);
            }
            else if (manager.type == E_ModeStateType.Time)
            {
                timeObj.SetActive(true);
            }
            else if (manager.type == E_ModeStateType.League)
            {
                leagueObj.SetActive(true);
            }
        }

        public void HideAll()
        {
            // Clearing isShow stops Update from writing the clock labels.
            isShow = false;
            fiveObj.SetActive(false);
            timeObj.SetActive(false);
            leagueObj.SetActive(false);
            tutorObjNew.SetActive(false);
            handObj.SetActive(false);
        }

        void Update()
        {
            // isShow becomes true only in UpdateItem, after manager is assigned, so manager is set
            // whenever this block runs.
            if (isShow)
            {
                if (manager.type == E_ModeStateType.Score)
                {
                }
                else if (manager.type == E_ModeStateType.Time)
                {
                    timeLabelTime.text = manager.GetTime();
                }
                else if (manager.type == E_ModeStateType.League)
                {
                    // While isStopUpdateTime is set, the League clock label keeps its last value.
                    if (!GameManager.Instance.isStopUpdateTime)
                    {
                        leagueLabelTime.text = manager.GetTime();
                    }
                }
            }

            // Tutorial opponent step: the same step StepStart leaves stopped, 1 or 2 depending on
            // Platform.GetVersion32().
            if (manager != null && manager.type == E_ModeStateType.Tutorial)
            {
                int num = 0;
                if (Platform.GetVersion32() == 0)
                {
                    num = 1;
                }
                else
                {
                    num = 2;
                }

                // On the first frame the ball has any catcher, the player is released and the hand
                // shown; isEnemyCatchBall stops this from repeating until the next OnEnter.
                if (GameManager.Instance.modeManager.tutorNum == num && !isEnemyCatchBall && Ball.Instance != null && Ball.Instance.Catcher != null)
                {
                    GameManager.Instance.isPlayerTutorStop = false;
                    isEnemyCatchBall = true;
                    handObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// a goes to label 0 and b to label 1, in the same order as the player and opponent names;
        /// Score and Tutorial modes write nothing.
        /// </summary>
        public void SetTimeScore(int a, int b)
        {
            if (manager.type == E_ModeStateType.Time)
            {
                timeLabelScore[0].text = a.ToString();
                timeLabelScore[1].text = b.ToString();
            }
            else if (manager.type == E_ModeStateType.League)
            {
                leagueLabelScore[0].text = a.ToString();
                leagueLabelScore[1].text = b.ToString();
            }
        }

        public override void OnExit()
        {
            // Turns off the ball shadow and the scene ball light when leaving the match menu.
            base.OnExit();
            GameManager.Instance.ballShadow.SetActive(false);
            ShellManager.Instance.ballLightScene.SetActive(false);
        }

        /// <summary>
        /// num is the 1-based number of the key just gained and must be at least 1, because KeyAnim
        /// uses index num-1. Keys before it go straight into their slots, key num-1 flies in, and
        /// later slots are hidden; for num 2, key 0 sits in slot 0, key 1 animates and key 2 is
        /// hidden.
        /// </summary>
        public void ShowKey(Vector3 pos, int num)
        {
            keyRoot.SetActive(true);
            viewPos = arrowItem.ConvertObjToViewPos(pos);
            nowPos = keyRoot.transform.TransformPoint(viewPos);
            for (int i = 0; i < 3; i++)
            {
                if (i < num - 1)
                {
                    // Placed keys become children of keyTweener so they move with the bar's tween.
                    keyArry[i].transform.parent = keyTweener.transform;
                    keyArry[i].transform.localPosition = keyBg[i].transform.localPosition;
                    keyArry[i].transform.localScale = Vector3.one;
                    keyArry[i].SetActive(true);
                }
                else
                {
                    keyArry[i].SetActive(false);
                }
            }

            StartCoroutine(KeyAnim(num - 1));
        }

        IEnumerator KeyAnim(int index)
        {
            // The animated key is moved under keyRoot so the bar's tween does not carry it while
            // it springs from nowPos to its slot with strength 5.
            keyArry[index].transform.parent = keyRoot.transform;
            keyArry[index].SetActive(true);
            keyArry[index].transform.localPosition = nowPos;
            keyArry[index].transform.localScale = Vector3.one;
            SpringPosition.BeginLocalPosition(keyArry[index], keyBg[index].transform.localPosition, 5f);
            // The bar tweens in while the key springs.
            keyTweener.PlayForward();

            yield return new WaitForSeconds(3);
            // After 3 seconds the key rejoins the bar, so the reverse tween takes it away with the
            // others.
            keyArry[index].transform.parent = keyTweener.transform;
            keyTweener.PlayReverse();
        }

    }
}
