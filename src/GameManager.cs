/*
 * Coordinates a match: on Start it loads the CSV tables, converts any old stored experience into a
 * league level, builds the scene-unlock schedule and spawns hidden helper markers, while GenTeams
 * and GenBall rebuild the actors and the ball. Setting State to GAME starts game audio and
 * re-reads rank data, and ResetGame then rearms actors, ball, camera and analytics. Dunk callbacks
 * go through the OnHighestAction and OnExitDunkAction delegates, which launch nearby actors and
 * record the scoring team. The static isFirst flag holds back the game timer until the startup
 * loading screen is hidden, and it also gates the one-time animation event setup. sceneRewardMap
 * links task levels to scenes and backs the scene query methods.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using UnityEngine;

/// <summary>
/// 游戏管理器
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Only GAME and UI trigger work in the State setter; Half is stored without side effects.
    /// </summary>
    public enum E_State
    {
        UI, GAME, Half,
    }
    /// <summary>
    /// Assigned in Awake, so code that runs in other objects' Start can already read it.
    /// </summary>
    public static GameManager Instance;
    public CharacterShadowTest shadow;
    public Transform actorRoot;
    public Transform shopRoot;

    /// <summary>
    /// Static, so it keeps its value when the scene reloads within the same run; it becomes false
    /// once Update sees the loading countdown finish.
    /// </summary>
    public static bool isFirst = true;

    private E_State state;
    public E_State State
    {
        get { return state; }
        // The side effects run on every assignment, even if the value does not change, so
        // assigning GAME twice restarts the sounds and calls InitExp and modeManager.Init again.
        set
        {
            state = value;
            if (state == E_State.GAME)
            {
                AudioManager.Instance.StopSound(SoundIds.Bgm_ui);
                AudioManager.Instance.PlaySound(SoundIds.Game_strat);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_game);

                // Rank data is refreshed here, before modeManager.Init and the status update, so
                // both see the current experience.
                InitExp();
                modeManager.Init();

                statusManager.StatusGame();

                _Scripts.UI._UIBase.ShellManager.Instance.UpdateGameMenu();
            }
            else if (state == E_State.UI)
            {
                AudioManager.Instance.StopSound(SoundIds.Bgm_game);
                AudioManager.Instance.PlaySound(SoundIds.Bgm_ui);
            }
        }
    }
    /// <summary>
    /// 刚上场巡防用
    /// </summary>
    [NonSerialized]
    public E_TeamType lastWinTeamType;

    [NonSerialized]
    public List<Actor> actorList = new List<Actor>();
    /// <summary>
    /// These defaults of 5 are overwritten in InitTeam by the counts that modeManager reports.
    /// </summary>
    private int actorNum = 5;
    private int enemyNum = 5;

    [NonSerialized]
    public Rank rankData;
    [NonSerialized]
    public int loseGameAddExp = 2;
    [NonSerialized]
    public int exp;

    [NonSerialized]
    public int skinIdPlayer;
    [NonSerialized]
    public int skinIdEnemy;
    
    [NonSerialized]
    public int currentRank;

    [NonSerialized]
    public FxManager fxManager;
    [NonSerialized]
    public ModeStateManager modeManager;
    [NonSerialized]
    public StatusManager statusManager;
    [NonSerialized]
    public RagdollManager ragdollManager;
    [NonSerialized]
    public FakeRankManager fakeRankManager;

    /// <summary>
    /// Shader property IDs are cached once in Awake so SetFloat does not have to look up the name
    /// on every call.
    /// </summary>
    private int rangeShaderNum;
    private int mainTexShaderNum;

    /// <summary>
    /// These are multicast delegates: Awake subscribes OnHighest and Start subscribes EndDunk, so
    /// whatever invokes them also reaches any other subscribers.
    /// </summary>
    public Action<Actor> OnExitDunkAction;
    public Action<Actor> OnEnterDunkAction;
    public Action<Actor> OnHighestAction;

    [NonSerialized]
    public int adTime = 10;
    public int dunkId;

    [NonSerialized]
    public bool isStop;
    [NonSerialized]
    public bool isTimeStop;
    [NonSerialized]
    public bool isFive;
    [NonSerialized]
    public bool isPlayerTutorStop;
    [NonSerialized]
    public bool tutorStepStart;
    [NonSerialized]
    public bool isStopUpdateTime;

    /// <summary>
    /// 联赛历史最佳额外奖励
    /// </summary>
    [NonSerialized]
    public int leagueExp;
    [NonSerialized]
    public int leagueMoney;
    /// <summary>
    /// 显示力量
    /// </summary>
    [NonSerialized]
    public bool isShowRate;
    [NonSerialized]
    public bool isShowTaskLevel;
    [NonSerialized]
    public GameObject dirObj0;
    [NonSerialized]
    public GameObject dirObj1;
    [NonSerialized]
    public GameObject dirObj;

    [NonSerialized]
    public GameObject footObj0;
    [NonSerialized]
    public GameObject footObj1;
    [NonSerialized]
    public GameObject ballShadow;

    [NonSerialized]
    public GameObject keyObj;
    /// <summary>
    /// 看视频穿上假人皮肤后的扣篮状态
    /// </summary>
    [NonSerialized]
    public bool watchAdInTimeMode;
    /// <summary>
    /// 联赛技能奖励参数
    /// </summary>
    [NonSerialized]
    public bool isTop;
    [NonSerialized]
    public int leagueRewardNum;
    [NonSerialized]
    public int leagueStarNum; //每三场重置。看每3场比赛拿的星星数量
    [NonSerialized]
    public int leagueSceneNum;
    [NonSerialized]
    public int leagueScore0;
    [NonSerialized]
    public int leagueScore1;


    /// <summary>
    /// 皮肤特殊处理
    /// </summary>
    /// <param name="isGame"></param>
    public void SetSkinInDunk(bool isGame) {
        // Each actor's renderer is updated through SetActorSkin, so the outline width or unlit
        // fallback follows the current quality setting.
        for (int i = 0; i < actorList.Count; i++) {
            SetActorSkin(actorList[i].gameObject, isGame);
        }
    }

    [NonSerialized]
    public float gameTime;

    /// <summary>
    /// Caches the sibling manager components, which must sit on this same GameObject, or later
    /// calls on them will fail.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        fxManager = GetComponent<FxManager>();
        modeManager = GetComponent<ModeStateManager>();
        statusManager = GetComponent<StatusManager>();
        fakeRankManager = GetComponent<FakeRankManager>();
        ragdollManager = GetComponent<RagdollManager>();

        rangeShaderNum = Shader.PropertyToID("_OutLineRange");
        mainTexShaderNum = Shader.PropertyToID("_MainTex");

        OnHighestAction += OnHighest;
    }

    private void InitBall()
    {
        // The equipped ball id picks the CSV row, and its resource name is loaded from the
        // Resources "Ball/" folder.
        int ballId = LocalDataManager.GetInventoryId(E_InventoryType.Ball);
        string ballResource = CsvUtils.GetBall(ballId).resource;
        GameObject obj = Resources.Load("Ball/" + ballResource) as GameObject;
        GameObject ballObj = Instantiate(obj) as GameObject;
        ballObj.transform.parent = actorRoot;
        // The ball is spawned 10 units above the origin under actorRoot before Ball.Init sets it
        // up.
        ballObj.transform.position = Vector3.up * 10;

        var ball = ballObj.AddComponent<Ball>();
        ball.Init(ballId);
    }

    /// <summary>
    /// The rank id is scaled by a quarter and clamped to 1–5. For example, id 13 gives floor(3.25)
    /// = 3, id 2 gives 0 and is raised to 1, and id 30 gives 7 and is lowered to 5.
    /// </summary>
    public int GetInitLevel() {
        int level = Mathf.FloorToInt(rankData.id * 5 / 20.0f);
        level = Mathf.Clamp(level, 1, 5);
        return level;
    }

    private void Start()
    {
        // Init runs before the helper objects are created, so the CSV data and the scene schedule
        // are ready first.
        Init();
        OnExitDunkAction += EndDunk;
        // The loading screen is hidden after one second here, and Update may hide it again when
        // the countdown ends.
        Invoke("HideFake", 1);
        dirObj0 = Instantiate(Resources.Load("Misc/playerDir")) as GameObject;
        dirObj0.SetActive(false);
        // dirObj starts out pointing at the first direction marker; every marker is created
        // inactive.
        dirObj = dirObj0;
        dirObj1 = Instantiate(Resources.Load("Misc/playerDir1")) as GameObject;
        dirObj1.SetActive(false);
        footObj0 = Instantiate(Resources.Load("Misc/ballShape0")) as GameObject;
        footObj0.SetActive(false);
        footObj1 = Instantiate(Resources.Load("Misc/ballShape1")) as GameObject;
        footObj1.SetActive(false);
        ballShadow = Instantiate(Resources.Load("Misc/BallShadow")) as GameObject;
        ballShadow.SetActive(false);
        keyObj = Instantiate(Resources.Load("Misc/keyObj")) as GameObject;
        keyObj.SetActive(false);
    }

    void HideFake() {
        Platform.HideFakeLoading();
    }

    /// <summary>
    /// Counts frames while isFirst holds, so the loading screen stays for at least 30 frames.
    /// </summary>
    private int hideFakeNum;

    void Update() {
        if (isFirst) {
            hideFakeNum++;
            // Both the platform countdown and the 30-frame minimum must be met before the loading
            // screen is hidden and the banner is shown.
            if (Platform.GetTimeLeft() <= 0 && hideFakeNum >= 30) {
                isFirst = false;
                Platform.HideFakeLoading();
                Platform.ShowAdsBanner();
            }
            // The early return keeps gameTime from advancing while the startup loading screen is
            // up.
            return;
        }

        if (State == E_State.GAME) {
            // The match clock stops while a dunk plays, while there is no ball, and while
            // isTimeStop is set.
            if (Ball.Instance != null && !Ball.Instance.isDunk) {
                if (!isTimeStop) {
                    gameTime += Time.deltaTime;
                }
            }
        }
    }

    private void DestoryBall()
    {
        if (Ball.Instance != null)
        {
            Destroy(Ball.Instance.gameObject);
            // The static reference is cleared here so checks against null elsewhere in this class
            // skip the destroyed ball.
            Ball.Instance = null;
        }
    }

    private void DestoryTeam()
    {
        if (actorList.Count != 0)
        {
            // Fire effects are cleared before the actors they belong to are destroyed.
            fxManager.RemoveFire();

            // Unity's Destroy takes effect at the end of the frame, and the list itself is only
            // emptied in InitTeam.
            for (int i = 0; i < actorList.Count; i++)
                Destroy(actorList[i].gameObject);
        }
    }

    void InitExp()
    {
        exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        currentRank = fakeRankManager.GetPlayerRank();
        rankData = CsvUtils.GetRankByScore(exp);
    }

    private void InitTeam()
    {
        // Players are added first and enemies after them, so enemies sit at indices actorNum
        // onward; ResetGame relies on this layout.
        actorList.Clear();

        string playerRes = CsvUtils.GetRole(skinIdPlayer).resource;
        string enemyRes = CsvUtils.GetRole(skinIdEnemy).resource;

        ragdollManager.Init(skinIdPlayer, skinIdEnemy);

        GameObject player = Resources.Load("Actor/" + playerRes) as GameObject;
        GameObject enemey = Resources.Load("Actor/" + enemyRes) as GameObject;

        // The mode decides the team sizes, so the defaults of 5 apply only if this is never
        // reached.
        actorNum = modeManager.GetPlayerNum();
        enemyNum = modeManager.GetEnemyNum();

        for (int i = 0; i < actorNum; i++)
        {
            GameObject actorObj = Instantiate(player) as GameObject;
            actorObj.transform.parent = this.actorRoot;
            actorObj.transform.position = Vector3.zero;
            SetActorSkin(actorObj, true);

            Actor actor = actorObj.AddComponent<Actor>();
            actor.teamType = E_TeamType.Player;
            // Only the first player slot is user-controlled; every other actor is AI.
            actor.actorType = i == 0 ? E_ActorType.MyPlayer : E_ActorType.Ai;
            actor.name = "Player " + (i + 1);
            actor.teamId = 0;
            actor.teamPlayerId = i + 1;
            actor.actorId = i;
            actorList.Add(actor);

            // Experience and rank are re-read on each loop pass, so after the loop rankData
            // matches the stored experience.
            exp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            currentRank = fakeRankManager.GetPlayerRank();
            rankData = CsvUtils.GetRankByScore(exp);

            // When quality disables shadows and outlines, each actor gets a simple shadow prefab
            // 0.2 units above its feet in their place.
            if (!QualityManager.isShowShadowAndOutline()) {
                GameObject obj = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                obj.transform.parent = actorObj.transform;
                obj.transform.localPosition = new Vector3(0, 0.2f, 0);
                actor.shadowObj = obj;
            }
        }

        int level = GetInitLevel();
        // A league level other than -1 overrides the rank-based level as the enemy team id.
        if (Instance.modeManager.leagueLevel != -1) {
            level = modeManager.leagueLevel;
        }
        for (int i = 0; i < enemyNum; i++)
        {
            GameObject actorObj = Instantiate(enemey) as GameObject;
            actorObj.transform.parent = this.actorRoot;
            actorObj.transform.position = Vector3.zero;
            SetActorSkin(actorObj, true);

            Actor actor = actorObj.AddComponent<Actor>();
            actor.name = "Enemy " + (i + 1);
            actor.teamType = E_TeamType.Enmey;
            actor.actorType = E_ActorType.Ai;

            actor.teamId = level;
            actor.teamPlayerId = i + 1;
            // Enemy actor ids continue after the players, so with 5 players the first enemy gets
            // id 5.
            actor.actorId = actorNum + i;
            actorList.Add(actor);
            if (!QualityManager.isShowShadowAndOutline()) {
                GameObject obj = Instantiate(Resources.Load("Misc/RoleShadow")) as GameObject;
                obj.transform.parent = actorObj.transform;
                obj.transform.localPosition = new Vector3(0, 0.2f, 0);
                actor.shadowObj = obj;
            }
        }

        // Actors are initialised only after the whole list is filled, then every actor's position
        // is reset.
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].Init();
        }

        RessetPos();
    }

    private Texture skinTexture;
    public void SetActorSkin(GameObject obj, bool isGame = false)
    {
        // Unity's renderer.material gives this renderer its own material instance, so the changes
        // below affect only this actor.
        SkinnedMeshRenderer smr = obj.GetComponentInChildren<SkinnedMeshRenderer>();


        if (QualityManager.isShowShadowAndOutline()) {
            if (isGame) {
                // With outlines on, the outline range is 0.2 in a match and 0.1 elsewhere, such as
                // menus.
                smr.material.SetFloat(rangeShaderNum, 0.2f);
            }
            else {
                smr.material.SetFloat(rangeShaderNum, 0.1f);
            }
        }
        else {
            // With outlines off, the texture is taken from the "_MinTex" property, the shader
            // becomes Unlit/Texture, and the texture is set as "_MainTex" so the skin stays
            // visible.
            skinTexture = smr.material.GetTexture("_MinTex");
            smr.material.shader = Shader.Find("Unlit/Texture");
            smr.material.SetTexture("_MainTex",skinTexture);
        }

    }

    /// <summary>
    /// 通过队友和敌人获取队员信息
    /// </summary>
    /// <param name="isMate"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<Actor> GetActor(bool isMate, E_TeamType type) {
        List<Actor> tempActorList = new List<Actor>();

        for (int i = 0; i < actorList.Count; i++) {
            // When isMate is true this returns actors of the given team, and when it is false it
            // returns everyone else. Actors are matched by team only, with no distance test.
            if ((actorList[i].teamType == type) == isMate) {
                tempActorList.Add(actorList[i]);
            }
        }
        return tempActorList;
    }

    /// <summary>
    /// 通过 队友或敌人  地位和 距离 获取队员信息
    /// </summary>
    /// <param name="actor"></param>
    /// <param name="isMate"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    public List<Actor> GetActorByDistance(Actor actor, bool isMate, float distance)
    {
        List<Actor> tempActorList = new List<Actor>();

        for (int i = 0; i < actorList.Count; i++)
        {
            // The querying actor is always left out of the result.
            if (actor == actorList[i])
                continue;

            if ((actorList[i].teamType == actor.teamType) == isMate)
            {
                tempDis = actor.transform.position - actorList[i].transform.position;
                // Squared length is compared directly with distance, so a reach of 3 units needs
                // distance set to 9.
                if (tempDis.sqrMagnitude < distance){
                    tempActorList.Add(actorList[i]);
                }
            }
        }
        return tempActorList;
    }
    //棒子挥上去的瞬间
    private void OnHighest(Actor actor) {
        //飞起圈内所有的敌人  设置以特定速度弹出去的状态
        for (int i = 0; i < actorList.Count; i++) {
            // Every other actor within 100 units is launched, teammates included, at its own
            // heavy-hit strength.
            if (actorList[i] == actor) {
                continue;
            }
            if (Vector3.Distance(actorList[i].transform.position,actor.transform.position) < 100) {
                actorList[i].bumpController.bumpSpeed = actorList[i].roleAttri.m_HeavyHitStr;
                actorList[i].MoveType = E_MoveType.Fly;
            }
        }

        AudioManager.Instance.PlaySound(SoundIds.Game_dunk);

        //播放音效
        if (actor.teamType == E_TeamType.Player) {
            isPlayerDunk = true;
        }
        else {
            isPlayerDunk = false;
        }

        // The crowd reaction plays 0.2 seconds after the dunk sound and depends on isPlayerDunk,
        // which is set just above.
        Invoke("PlayDunkAudio",0.2f);
    }

    /// <summary>
    /// Shared between OnHighest and the delayed PlayDunkAudio, so a second dunk within 0.2 seconds
    /// changes which sound the first one plays.
    /// </summary>
    private bool isPlayerDunk;

    private void PlayDunkAudio() {
        if (isPlayerDunk) {
            AudioManager.Instance.PlaySound(SoundIds.dunkCheer);
        }
        else {
            AudioManager.Instance.PlaySound(SoundIds.jeerNew);
        }
    }

    /// <summary>
    /// A reused buffer for the offset vector in GetActorByDistance.
    /// </summary>
    Vector3 tempDis = new Vector3();

    public void RessetPos()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].ResetPos();
        }
    }

    public void HideAllActor()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].gameObject.SetActive(false);
        }
        if (Ball.Instance != null)
        {
            Ball.Instance.gameObject.SetActive(false);
        }
        // The shadow component is disabled here and turned back on through its Show method in
        // ShowAllActor.
        shadow.enabled = false;
    }

    public void ShowAllActor()
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].gameObject.SetActive(true);
        }
        if (Ball.Instance != null)
        {
            Ball.Instance.gameObject.SetActive(true);
        }
        shadow.Show();
    }

    public void ResetGame()
    {
        // Setting State runs its GAME side effects, including rank refresh and mode init, before
        // the effects and actors below are reset.
        State = E_State.GAME;
        fxManager.Reset();

        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].ResetHalf();
        }

        // Enemies start at index actorNum, so the loop raises the first actorNum enemies to the
        // mode's current level and reapplies their team.
        int initLevel = modeManager.GetLevel();
        for (int i = 0; i < actorNum; i++)
        {
            actorList[i + actorNum].teamId = initLevel;
            actorList[i + actorNum].SetTeam();
        }

        // Ball.Instance must exist at this point, because it is not checked for null as it is in
        // Hide and Show.
        Ball.Instance.Reset();
        GameCamera.Instance.CameraBehaviour.Switch3RD();
        Instance.SetSkinInDunk(true);
        BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene),true);
        // Match analytics are sent only in the GAMEING mode, and the round-start event only until
        // the FirstWholeMatch flag is set.
        if (modeManager.type == E_ModeStateType.GAMEING) {
            Platform.FlurryLogEventMap(FlurryTitle.EachMatchResult, FlurryEvent.Start, rankData.id + "-" + modeManager.GetGameNum());
            Platform.FlurryLogEventMap(FlurryTitle.DifficultResult, FlurryEvent.Start, modeManager.GetGameNum() + "-" + modeManager.GetLevel());
            bool isFirstWhole = LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch);
            if (!isFirstWhole) {
                Platform.FlurryLogEventMap(FlurryTitle.Match, FlurryEvent.Round, "Round" + modeManager.GetGameNum() + "_Start");
            }
        }
    }

    private void EndDunk(Actor actor)
    {
        // Time scale is restored to normal when any dunk ends.
        Time.timeScale = 1;
        lastWinTeamType = actor.teamType;

        // Only player-team dunks update the score status, with a further update when the user's
        // own actor scored.
        if (actor.teamType == E_TeamType.Player)
        {
            statusManager.StatusScore();
            if(actor.actorType == E_ActorType.MyPlayer)
            statusManager.StatusScorePlayer();
        }
    }

    public void GenBall()
    {
        // The old ball is removed before a new one is created, so a single ball exists after the
        // call.
        DestoryBall();
        InitBall();
    }

    public void GenTeams()
    {
        DestoryTeam();
        InitTeam();
    }

    [NonSerialized]
    public bool isGetKey;
    public void GenKey() {
        // The key is hidden and reset first, so it shows only if one of the branches below turns
        // it on again.
        isGetKey = false;
        keyObj.SetActive(false);
        int level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        // Once the key has been collected it is never shown again.
        if (LocalDataManager.GetLocalData(LocalDataType.GetKey)) return;
        // The key appears at a level-specific spot on task levels 1–3 outside the tutorial, never
        // on level 4, and from level 5 on only when that level has no video role and the stored
        // key count equals the recycle default.
        if (level <= 3 && Instance.modeManager.type != E_ModeStateType.Tutorial) {
            keyObj.SetActive(true);
            keyObj.transform.position = PointManager.Instance.GetInitKeyPos(level);
        }
        else if (level >= 5) {
            int recyleNum = LocalDataManager.GetLocalData(LocalDataType.KeyNum, HelpUtil.keyRecyleNum);
            int roleId = CsvUtils.GetLevelVideoRole(level);
            if (roleId == 0 && recyleNum == HelpUtil.keyRecyleNum) {
                keyObj.SetActive(true);
                keyObj.transform.position = PointManager.Instance.GetKeyPos();
            }
        }
    }

    public void GenTeamReward() {
       
    }

    public void Init()
    {
        // CSV loading must come first, because everything below reads CsvUtils or GlobalCsv.
        InitCsv();
        FirstInit();
        
        fxManager.InitFx();
        fakeRankManager.Init();
        statusManager.FlurryRank();
        AnimationPos.Instance.Init();
        HelpUtil.AimX = GlobalCsv.Get().dunkAreaNum[0];
        HelpUtil.AimY = GlobalCsv.Get().dunkAreaNum[1];

        BgManager.Instance.InitColor();

        /* 赋值*/
        int oldExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
        // Stored experience is converted once into a league level and then zeroed. For example,
        // rank id 8 gives (7 / 3) + 1 = 3, and results are clamped to 1–7.
        if (oldExp > 0) {
            Rank rankData = CsvUtils.GetRankByScore(oldExp);
            LocalDataManager.SetLocalData(LocalDataType.Exp, 0);
            int oldLevel = (rankData.id - 1) / 3 + 1;
            oldLevel = Mathf.Clamp(oldLevel, 1, 7);
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, oldLevel);
        }

        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        // If no scene is stored, or the stored scene is already owned, a fresh scene is picked
        // from the CSV and saved.
        if (sceneNum == -1 || LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneNum)) {
            sceneNum = CsvUtils.GetInitAdScene();
            LocalDataManager.SetLocalData(LocalDataType.sceneNum, sceneNum);
        }

        // The reward schedule is rebuilt from the saved progress only after the scene number has
        // been settled.
        UpdateScene();

    }

    /// <summary>
    /// Maps a task level to the id of the scene unlocked at that level; UpdateScene fills it.
    /// </summary>
    public Dictionary<int, int> sceneRewardMap = new Dictionary<int, int>();

    public void InitCsv()
    {
        // One parsed Csv instance feeds both CsvUtils and GlobalCsv.
        Csv csv = new Csv();
        CsvUtils.Load(csv);
        GlobalCsv.Load(csv);
    }

    void FirstInit()
    {
        // First-login setup and the device and guide analytics run once per install, as SetLogin
        // records the login.
        if (LocalDataManager.IsFirstLogin())
        {
            CsvUtils.InitFirst();
            LocalDataManager.SetLogin();

            Platform.FlurryLogEventMap(FlurryTitle.Device, FlurryEvent.Device, QualityManager.CurrentQuality.ToString());
            Platform.FlurryLogEventMap(FlurryTitle.Guide, FlurryEvent.Step, "OpenGameNum");
        }

        // Animation events are added only while isFirst holds, so later reloads in the same run do
        // not add them again.
        if (isFirst)
        {
            List<int> skinAll = CsvUtils.GetInventoryKey(E_InventoryType.Role);
            hash = new HashSet<string>();
            for (int i = 0; i < skinAll.Count; i++) {
                GameObject obj = Resources.Load("Actor/" + CsvUtils.GetRole(skinAll[i]).resource) as GameObject;
                addAnimationEvent(obj);
            }
            
        }
    }

    /// <summary>
    /// Holds the names of controllers that already have events added, so no controller is processed
    /// twice in one pass.
    /// </summary>
    private HashSet<string> hash;

    void addAnimationEvent(GameObject go) {
        // Role prefabs are expected to hold their Animator on their first child.
        Animator animator = go.transform.GetChild(0).GetComponent<Animator>();
        if (hash.Contains(animator.runtimeAnimatorController.name)) {
            return;
        }
        hash.Add(animator.runtimeAnimatorController.name);

        // The override controller is used only to list the controller's clips; the events are
        // added to the original clips themselves.
        AnimatorOverrideController aoc = new AnimatorOverrideController {
            runtimeAnimatorController = animator.runtimeAnimatorController
        };

        for (int i = 0; i < aoc.clips.Length; i++) {
            AnimationClip animationClip = aoc.clips[i].originalClip;
            // Idle-with-ball clips call HandleClip at 45% of their length, and run-with-ball clips
            // at 50%.
            if (animationClip.name == MyAnimationName.IdleWithBallL || animationClip.name == MyAnimationName.IdleWithBallR) {
                AnimationEvent ballEvent = new AnimationEvent {
                    time = animationClip.length * 0.45f,
                    functionName = "HandleClip",
                };
                animationClip.AddEvent(ballEvent);
            }
            else if (animationClip.name == MyAnimationName.RunWithBallL || animationClip.name == MyAnimationName.RunWithBallR) {
                AnimationEvent ballEvent = new AnimationEvent {
                    time = animationClip.length * 0.5f,
                    functionName = "HandleClip",
                };
                animationClip.AddEvent(ballEvent);
            }
        }
    }

    public void UpdateScene() {
        // The map is cleared first, so each call rebuilds the schedule from the saved progress
        // alone.
        sceneRewardMap.Clear();
        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        int bigProgress = LocalDataManager.GetLocalData(LocalDataType.sceneLoopNum, 0);
        int litProgress = LocalDataManager.GetLocalData(LocalDataType.sceneProgress, 0);
        int levelMax = CsvUtils.GetProgressMax(bigProgress);
        int taskLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        List<int> allScene = CsvUtils.GetInventoryKey(E_InventoryType.Scene);
        if (sceneNum != -1) {
            List<int> allUnLock = new List<int>();
            for (int i = 0; i < allScene.Count; i++) {
                // Only scenes the player does not yet own are kept.
                if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, allScene[i])) {
                    allUnLock.Add(allScene[i]);
                }
            }

            List<int> newUnLock = new List<int>();
            for (int i = 0; i < allUnLock.Count; i++) {
                if (allUnLock[i] == sceneNum) {
                    // The unowned list is rotated to start at the current scene: with [3, 5, 8]
                    // and scene 5 this gives [5, 8, 3]. If the current scene is not in the list,
                    // nothing is added.
                    for (int j = 0; j < allUnLock.Count; j++) {
                        newUnLock.Add(allUnLock[(i + j)% allUnLock.Count]);
                    }
                    break;
                }
            }

            for (int i = 0; i < newUnLock.Count; i++) {
                
                // The first scene lands at the end of the current progress block. For example,
                // with task level 4, max 5 and progress 2 it gets 4 + 5 − 2 − 1 = 6. With progress
                // then set to −1, each later scene lands a full block further on, such as 6 + 5 =
                // 11.
                int temp = taskLevel + levelMax - litProgress - 1;
                // Keys must stay distinct, because Dictionary.Add throws on a repeated key.
                sceneRewardMap.Add(temp,newUnLock[i]);
                taskLevel = temp;
                levelMax = CsvUtils.GetProgressMax(bigProgress + i + 1);
                litProgress = -1;
            }
        }

    }

    public int GetNextScene(int level) {
        int min = 1000000;
        int sceneId = -1;
        foreach (var key in sceneRewardMap.Keys) {
            // Returns the scene at the smallest key above level that the player does not own, or
            // −1 if there is none.
            if (key > level) {
                if (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene,sceneRewardMap[key])) {
                    if (min > key) {
                        min = key;
                        sceneId = sceneRewardMap[key];
                    }
                }
            }
        }
        return sceneId;
    }

    public int GetSceneReward(int level) {
        // An exact match on the level is needed; any other level gives 0.
        if (sceneRewardMap.ContainsKey(level)) {
            return sceneRewardMap[level];
        }
        return 0;
    }

    public int GetCloestSceneReward(int level) {
        int minTemp = 100000;
        foreach (var key in sceneRewardMap.Keys) {
            // Picks the smallest key at or above level and returns its scene, or 0 when no key
            // qualifies, since the sentinel 100000 stands for "none found".
            if (level <= key) {
                if (minTemp > key) {
                    minTemp = key;
                }
            }
        }
        if (minTemp == 100000) {
            return 0;
        }
        return sceneRewardMap[minTemp];
    }

    public int GetSceneNum() {
        int sceneNum = LocalDataManager.GetLocalData(LocalDataType.sceneNum, -1);
        int taskLevel = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        // The stored scene is returned only if it is scheduled at or after the current task level;
        // otherwise the result is −1.
        if (sceneNum != -1) {
            
            foreach (var num in sceneRewardMap.Keys) {
                if (sceneRewardMap[num] == sceneNum) {
                    if (num >= taskLevel) {
                        //可以播放
                        return sceneNum;
                    }
                }
            }
        }
        return -1;
    }
}
