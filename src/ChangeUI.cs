/*
 * Plays a transition overlay in one of two forms, chosen by an index. Index 0 slides two
 * background panels in and back out. Any other index first fills a versus card for the current
 * mode, then slides two more panels and fades a third. InitAnima stores the index and starts
 * playAnima, which resets the tweens, plays the appear animation and schedules ShowDisAppearAnima.
 * That method calls doneAction, reverses the tweens and sets a real-time deadline that Update
 * polls; when the deadline passes, Hide closes the overlay and puts Time.timeScale back to 1.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;

/// <summary>
/// 换角色的过程
/// </summary>
public class ChangeUI : MonoBehaviour {
    /// <summary>
    /// bg01Tween and bg02Tween are the panel pair used when index is 0.
    /// </summary>
    [SerializeField]
    private TweenPosition bg01Tween;
    [SerializeField]
    private TweenPosition bg02Tween;

    /// <summary>
    /// bg03Tween, bg04Tween and the alpha tween bg05Tween drive the versus-card form used for any
    /// nonzero index.
    /// </summary>
    [SerializeField]
    private TweenPosition bg03Tween;
    [SerializeField]
    private TweenPosition bg04Tween;
    [SerializeField]
    private TweenAlpha bg05Tween;

    /// <summary>
    /// Supplies the model textures shown in the league and tutorial card, and the role objects that
    /// Hide switches off.
    /// </summary>
    public FakeManager fakeManager;
    /// <summary>
    /// In the setup methods below, element 1 of these two-element arrays is the player's side and
    /// element 0 is the opponent's.
    /// </summary>
    [SerializeField]
    private UISprite[] spriteIcon;
    [SerializeField]
    private UILabel[] labelName;
    [SerializeField]
    private UISprite[] spriteBg;
    [SerializeField]
    private UISprite[] spriteRank;
    [SerializeField]
    private GameObject vsObj;
    [SerializeField]
    private FitScaleBg fitScale;
    [SerializeField]
    private UITexture[] modeTex;
    [SerializeField]
    private UILabel[] leagueName;
    [SerializeField]
    private UISprite[] leagueFlag;

    /// <summary>
    /// Called once when the disappear step starts; Hide clears it, so a caller must set it again
    /// for every run.
    /// </summary>
    public System.Action doneAction;

    /// <summary>
    /// 0 selects the plain background pair; any other value selects the versus card.
    /// </summary>
    private int index = 0;

    private Color[] colorArry = new Color[]{
        new Color(57 / 255f, 54 / 255f, 64 / 255f),
        new Color(60 / 255f, 53 / 255f, 51 / 255f),
        new Color(52 / 255f, 57 / 255f, 64 / 255f),
        new Color(46 / 255f, 56 / 255f, 53 / 255f)
    };

    /// <summary>
    /// Deadline in seconds since startup, set by ShowDisAppearAnima; isHide arms the check in
    /// Update.
    /// </summary>
    float fTime = 0;
    bool isHide = false;
    void Update()
    {
        // Update does nothing until it is armed, and it disarms before calling Hide so Hide runs
        // once per deadline. Time.realtimeSinceStartup is not scaled by Time.timeScale.
        if (!isHide) return;
        if (fTime < Time.realtimeSinceStartup)
        {
            isHide = false;
            Hide();
        }
    }

    /// <summary>
    /// With isDelay the start is deferred 0.2 s through Invoke, which looks the method up by its
    /// name string.
    /// </summary>
    public void InitAnima(bool isDelay, int _index)
    {
        index = _index;
        if (isDelay)
        {            
            Invoke("playAnima", 0.2f);
        }
        else
        {            
            playAnima();
        }
    }

    private void playAnima()
    {
        // The object must be active for its tweens to run.
        gameObject.SetActive(true);

        // Tweens are stopped and snapped to their start values so each run begins from the same
        // place, even if an earlier run ended partway.
        bg01Tween.enabled = false;
        bg02Tween.enabled = false;

        bg01Tween.transform.localPosition = bg01Tween.from;
        bg02Tween.transform.localPosition = bg02Tween.from;

        int colorId = LocalDataManager.GetInventoryId(E_InventoryType.Scene) - 1;
        // Panel children are tinted white on every run.
        for (int i = 0; i < bg01Tween.transform.childCount; i++)
        {
            bg01Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }
        for (int i = 0; i < bg02Tween.transform.childCount; i++)
        {
            bg02Tween.transform.GetChild(i).GetComponent<UISprite>().color = Color.white;
        }

        bg03Tween.enabled = false;
        bg04Tween.enabled = false;
        bg05Tween.enabled = false;

        bg03Tween.transform.localPosition = bg03Tween.from;
        bg04Tween.transform.localPosition = bg04Tween.from;
        // bg05 is reset through its widget's alpha rather than its position.
        bg05Tween.GetComponent<UIWidget>().alpha = bg05Tween.from;

        ShowAppearAnima();
        // Index 0 starts leaving as soon as bg01's tween ends. The card waits one second longer
        // than bg03's duration, so with a 0.5 s tween it starts leaving at 1.5 s.
        if (index == 0)
        {
            Invoke("ShowDisAppearAnima", bg01Tween.duration);
        }
        else
        {
            Invoke("ShowDisAppearAnima", bg03Tween.duration + 1f);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Only roleObj0 is checked for null before both role objects are hidden.
        if(fakeManager.roleObj0 != null)
        {
            fakeManager.roleObj0.SetActive(false);
            fakeManager.roleObj1.SetActive(false);
        }        
        doneAction = null;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Fills the card for Game mode. The opponent gets a random name and the player's name label is
    /// left as it is. Rank ids are grouped three to a logo tier by (id - 1) / 3: ids 1 to 3 give
    /// tier 0, and id 7 gives tier 2.
    /// </summary>
    private void GameSet()
    {
        int playerId = GameManager.Instance.skinIdPlayer;
        int enemyId = GameManager.Instance.skinIdEnemy;

        labelName[0].text = GameManager.Instance.fakeRankManager.GetRandomName();
        Vector3 scale = fitScale.GetScale();
        spriteIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(playerId);
        spriteIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(enemyId);
        spriteIcon[1].gameObject.SetActive(true);
        spriteIcon[0].gameObject.SetActive(true);

        spriteIcon[1].transform.localScale = scale;
        spriteIcon[0].transform.localScale = scale;

        vsObj.transform.localScale = scale;

        spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(playerId).colorValue);
        spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(enemyId).colorValue);

        float logoScale = 0.25f;
        int oldRankId = 1;
        // The player's tier comes from rankData when it is set; otherwise it comes from the rank
        // that matches the stored Exp, which defaults to 0.
        if (GameManager.Instance.rankData == null)
        {
            int iExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            Rank rank = CsvUtils.GetRankByScore(iExp);
            oldRankId = (rank.id - 1) / 3;
        }
        else
        {
            oldRankId = (GameManager.Instance.rankData.id - 1) / 3;
        }

        HelpUtil.GetRankLogoName(spriteRank[1], oldRankId);
        spriteRank[1].MakePixelPerfect();
        logoScale = HelpUtil.GetRankLogoScale(oldRankId);
        spriteRank[1].transform.localScale = new Vector3(logoScale, logoScale, logoScale);


        // The opponent's tier comes from fakeRankManager's current rankId.
        int newRankId = GameManager.Instance.fakeRankManager.rankId;
        int newRank = (newRankId - 1) / 3;
        HelpUtil.GetRankLogoName(spriteRank[0], newRank);
        spriteRank[0].MakePixelPerfect();
        logoScale = HelpUtil.GetRankLogoScale(newRank);
        spriteRank[0].transform.localScale = new Vector3(logoScale, logoScale, logoScale);
    }

    /// <summary>
    /// Same layout as GameSet for Time mode. The opponent's role, name and rank come from
    /// modeManager, and the player's name comes from local data, defaulting to "Player". It hides
    /// the model textures that LeagueSet shows.
    /// </summary>
    private void TimeSet()
    {
        modeTex[0].gameObject.SetActive(false);
        modeTex[1].gameObject.SetActive(false);

        int playerId = GameManager.Instance.skinIdPlayer;
        int enemyId = GameManager.Instance.modeManager.GetTimeModeRole();

        labelName[0].text = GameManager.Instance.modeManager.GetTimeModeName();
        labelName[1].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");

        Vector3 scale = fitScale.GetScale();
        spriteIcon[1].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(playerId);
        spriteIcon[0].spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(enemyId);
        spriteIcon[1].gameObject.SetActive(true);
        spriteIcon[0].gameObject.SetActive(true);

        spriteIcon[1].transform.localScale = scale;
        spriteIcon[0].transform.localScale = scale;

        vsObj.transform.localScale = scale;

        spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(playerId).colorValue);
        spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(enemyId).colorValue);

        float logoScale = 0.25f;
        int oldRankId = 1;
        if (GameManager.Instance.rankData == null)
        {
            int iExp = LocalDataManager.GetLocalData(LocalDataType.Exp, 0);
            Rank rank = CsvUtils.GetRankByScore(iExp);
            oldRankId = (rank.id - 1) / 3;
        }
        else
        {
            oldRankId = (GameManager.Instance.rankData.id - 1) / 3;
        }

        HelpUtil.GetRankLogoName(spriteRank[1], oldRankId);
        spriteRank[1].MakePixelPerfect();
        logoScale = HelpUtil.GetRankLogoScale(oldRankId);
        spriteRank[1].transform.localScale = new Vector3(logoScale, logoScale, logoScale);


        int newRankId = GameManager.Instance.modeManager.GetTimeModeRank();
        int newRank = (newRankId - 1) / 3;
        HelpUtil.GetRankLogoName(spriteRank[0], newRank);
        spriteRank[0].MakePixelPerfect();
        logoScale = HelpUtil.GetRankLogoScale(newRank);
        spriteRank[0].transform.localScale = new Vector3(logoScale, logoScale, logoScale);
    }

    /// <summary>
    /// Shows rendered models in place of icon sprites. fakeManager.Create receives the opponent
    /// first, then the player. Names go to leagueName and flags to leagueFlag. The opponent's role
    /// is read from GetTimeModeRole, as in TimeSet.
    /// </summary>
    private void LeagueSet()
    {
        spriteIcon[0].gameObject.SetActive(false);
        spriteIcon[1].gameObject.SetActive(false);

        int playerId = GameManager.Instance.skinIdPlayer;
        int enemyId = GameManager.Instance.modeManager.GetTimeModeRole();

        Vector3 scale = fitScale.GetScale();
        vsObj.transform.localScale = scale;

        spriteBg[1].color = HelpUtil.GetColor(CsvUtils.GetRole(playerId).colorValue);
        spriteBg[0].color = HelpUtil.GetColor(CsvUtils.GetRole(enemyId).colorValue);

        fakeManager.Create(enemyId, playerId);

        // ModelArry is read only after Create has run.
        modeTex[0].mainTexture = fakeManager.ModelArry[0];
        modeTex[1].mainTexture = fakeManager.ModelArry[1];
        modeTex[0].gameObject.SetActive(true);
        modeTex[1].gameObject.SetActive(true);

        modeTex[0].transform.localScale = scale;
        modeTex[1].transform.localScale = scale;

        leagueName[0].text = GameManager.Instance.modeManager.GetTimeModeName();
        leagueName[1].text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");

        // Flag sprite names are a prefix plus the country number, so country 12 becomes
        // "UI_main_country_12". The player's flag defaults to 0.
        leagueFlag[0].spriteName = "UI_main_country_" + GameManager.Instance.modeManager.enemyflagNum;
        leagueFlag[1].spriteName = "UI_main_country_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
    }

    private void ShowAppearAnima()
    {
        if(index == 0)
        {            
            bg01Tween.PlayForward();
            bg02Tween.PlayForward();
        }
        else
        {
            // Tutorial and League both use LeagueSet. For any other mode type the card keeps
            // whatever the last run put in it.
            if(GameManager.Instance.modeManager.type == E_ModeStateType.Game)
            {
                GameSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Time)
            {
                TimeSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
            {
                LeagueSet();
            }
            else if (GameManager.Instance.modeManager.type == E_ModeStateType.League)
            {
                LeagueSet();
            }
            bg03Tween.PlayForward();
            bg04Tween.PlayForward();
            bg05Tween.PlayForward();
        }
    }

    private void ShowDisAppearAnima()
    {
        // The callback runs at the moment the panels begin to retreat, before any reverse tween
        // starts.
        if(doneAction != null)
        {
            doneAction();
        }
        if (index == 0)
        {           
            bg01Tween.PlayReverse();
            bg02Tween.PlayReverse();
            // The deadline equals the reverse duration, so Hide runs in real time when the
            // slide-out ends.
            fTime = Time.realtimeSinceStartup + bg01Tween.duration;
        }
        else
        {
            bg03Tween.PlayReverse();
            bg04Tween.PlayReverse();
            bg05Tween.PlayReverse();
            fTime = Time.realtimeSinceStartup + bg03Tween.duration;
        }
        isHide = true;
    }
}
