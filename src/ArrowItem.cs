/*
 * Drives in-match on-screen guidance: a ball indicator pinned to the screen edge while the ball is
 * off-screen, and tutorial prompts that point at the ball, the ball holder or a shooting spot,
 * with a text hint. Each frame Update runs UpdateArrow and then UpdateTutor, which read the game
 * mode, ball possession and stored progress flags to choose a guide. Both rely on
 * ConvertObjToViewPos, which turns a world position into virtual UI coordinates and also writes
 * pos, isInScreen and screenIndex, so callers read those fields only after calling it. Start must
 * run first, because the conversion scales by uiWidth and uiHeight.
 */
using UnityEngine;

public class ArrowItem : MonoBehaviour {
    public GameObject ballArrow;
    public GameObject tutorArrow;
    public GameObject tutorBoundArrow;
    public UITexture tutorTex0;
    public UITexture tutorTex1;
    public UILabel bundLabel0;
    public UILabel bundLabel1;

    public Texture2D dunkBg;
    public Texture2D pickBg;
    public Texture2D strikeBg;
    public Texture2D protectBg;
    public Texture2D shootBg;
    public Texture2D pickUpTex;
    public Texture2D strikeTex;
    public Texture2D protectTex;
    public Texture2D dunkTex;
    public Texture2D shootTex;

    public UILabel labelNew;
    public UILabel labelOld;
    public UISprite labelOldSprite0;
    public UISprite labelOldSprite1;

    /// <summary>
    /// Virtual UI size, overwritten in Start from the screen's aspect ratio; ConvertObjToViewPos
    /// scales viewport coordinates by these two values.
    /// </summary>
    public float uiHeight;
    public float uiWidth;

    UISprite sprite;

    /// <summary>
    /// Index of the hint last shown by ShowInfo; -1 means none, so the next hint appears without a
    /// struck-through previous line.
    /// </summary>
    int preIndex = -1;
    /// <summary>
    /// Latch that lets the dunk result show once per dunk; UpdateTutor clears it on any frame
    /// without a dunk.
    /// </summary>
    bool isDunk;
    /// <summary>
    /// Written by ConvertObjToViewPos: isInScreen is false when the point was clamped, and
    /// screenIndex is 0 left, 1 right, 2 below, 3 above or 5 behind the camera, keeping its last
    /// off-screen value otherwise.
    /// </summary>
    bool isInScreen;
    int screenIndex;
    float inScreenTime;
    Vector3 pos;

    float arrowTime;

    float xPos;
    float yPos;

    void Start() {
        // value1 is the screen aspect relative to 9:16 portrait and value2 is its inverse; a
        // 1080x1920 screen gives 1080/(0.5625*1920) = 1 for both.
        float value1 = Screen.width / (0.5625f * Screen.height);
        float value2 = 1 / (Screen.width / (0.5625f * Screen.height));

        // Screens taller than 16:9 keep the width at 720 and grow the height: 1080x2340 gives
        // value2 = 0.5625*2340/1080 = 1.21875 and uiHeight = 1560. Otherwise the height stays 1280
        // and the width scales: 1200x1920 gives uiWidth = 720*1.111 = 800.
        if (Screen.height * 1.0f / Screen.width > 16.0f / 9) {
            uiHeight = value2 * 1280;
            uiWidth = 720;
        }
        else {
            uiHeight = 1280;
            uiWidth = 720 * value1;
        }
        
        // Offsets the arrows' parent by minus half the virtual size, so child positions in the
        // 0..uiWidth by 0..uiHeight range that ConvertObjToViewPos returns are measured from that
        // shifted corner.
        ballArrow.transform.parent.localPosition = new Vector3(-uiWidth/2, -uiHeight/2,0);

        sprite = ballArrow.GetComponent<UISprite>();
    }

    void Update() {
        // The edge arrow is updated before the tutorial guides, and each one recomputes the shared
        // conversion fields before it uses them.
        UpdateArrow();
        UpdateTutor();
    }

    void HideTutor() {
        if (tutorArrow.activeSelf) {
            tutorArrow.SetActive(false);
        }
    }

    /// <summary>
    /// The position is applied only when the arrow becomes active, and MoveTutorArrow eases it
    /// after that. index picks the icon: 0 pick up, 1 strike, 2 protect, 3 dunk, anything else
    /// shoot.
    /// </summary>
    public void ShowTutor(Vector3 pos, int index) {
        if (!tutorArrow.activeSelf) {
            tutorArrow.transform.localPosition = pos;
            tutorArrow.SetActive(true);
        }
        if (index == 0) {
            tutorTex0.mainTexture = pickUpTex;
        }
        else if (index == 1) {
            tutorTex0.mainTexture = strikeTex;
        }
        else if (index == 2) {
            tutorTex0.mainTexture = protectTex;
        }
        else if (index == 3) {
            tutorTex0.mainTexture = dunkTex;
        }
        else {
            tutorTex0.mainTexture = shootTex;
        }

    }

    void HideBunder() {
        if (tutorBoundArrow.activeSelf) {
            tutorBoundArrow.SetActive(false);
        }
    }

    /// <summary>
    /// Same activation rule as ShowTutor, but the background order differs: 0 pick, 1 dunk, 2
    /// strike, 3 protect, others shoot. That is why TutorDunk passes 3 to ShowTutor but 1 here.
    /// </summary>
    public void ShowBunder(Vector3 pos, int index) {
        if (!tutorBoundArrow.activeSelf) {
            tutorBoundArrow.transform.localPosition = pos;
            tutorBoundArrow.SetActive(true);
        }
        if (index == 0) {
            tutorTex1.mainTexture = pickBg;
        }
        else if (index == 1) {
            tutorTex1.mainTexture = dunkBg;
        }
        else if (index == 2) {
            tutorTex1.mainTexture = strikeBg;
        }
        else if (index == 3) {
            tutorTex1.mainTexture = protectBg;
        }
        else {
            tutorTex1.mainTexture = shootBg;
        }
    }

    /// <summary>
    /// Eases the edge indicator toward pos by deltaTime*10 per frame; at 60 fps that closes about a
    /// sixth of the gap each frame.
    /// </summary>
    void SetArrowBounder(Vector3 pos, string str) {
        tutorBoundArrow.transform.localPosition = Vector3.Lerp(tutorBoundArrow.transform.localPosition, pos, Time.deltaTime * 10);

        bundLabel0.gameObject.SetActive(false);
        bundLabel1.gameObject.SetActive(false);

        // On the left edge the text goes to bundLabel1 and on every other side to bundLabel0; the
        // other label stays hidden from the lines above.
        if (screenIndex == 0) {
            bundLabel1.gameObject.SetActive(true);
            bundLabel1.text = str;
        }
        else {
            bundLabel0.gameObject.SetActive(true);
            bundLabel0.text = str;
        }
        // Rotation follows the side recorded by ConvertObjToViewPos: left turns -180 degrees,
        // right none, below or behind the camera -90, and above 90.
        if (screenIndex == 0) {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
        }
        else if (screenIndex == 1) {
            tutorBoundArrow.transform.localRotation = Quaternion.identity;
        }
        else if (screenIndex == 2 || screenIndex == 5) {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
        }
        else {
            tutorBoundArrow.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }
    }

    /// <summary>
    /// Scales the arrow with the world distance from player to target. The distance is clamped to
    /// 100..300, flipped to 500 minus that (200..400), then mapped by 0.5 + 0.5*(d-100)/400, so
    /// nearer targets draw larger: 0.625 at 300 or more, up to 0.875 at 100 or less. For 150:
    /// 500-150 = 350, and 0.5 + 0.5*250/400 = 0.8125.
    /// </summary>
    void MoveTutorArrow(Vector3 pos, float distance) {
        const float MIN_DIST = 100;
        const float MAX_DIST = 500;
        const float MIN_SCALE = 0.5f;
        distance = MAX_DIST - Mathf.Clamp(distance, 100, 300);
        float value = MIN_SCALE + (1 - MIN_SCALE) * (distance - MIN_DIST) / (MAX_DIST - MIN_DIST);
        tutorArrow.transform.localScale = new Vector3(value, value, value);
        // When the time scale is not 1, Vector3.Lerp clamps the factor 10 to 1, so the arrow jumps
        // straight to the target; otherwise it eases at deltaTime*10 per frame.
        if (Time.timeScale != 1) {
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, 10);
        }
        else {
            tutorArrow.transform.localPosition = Vector3.Lerp(tutorArrow.transform.localPosition, pos, Time.deltaTime * 10);
        }
    }

    /// <summary>
    /// Guides toward the loose ball with hint 0, a step marker and the ball's blink. On screen it
    /// shows the pick-up arrow scaled by distance; off screen it shows the edge indicator labelled
    /// Pick Up.
    /// </summary>
    void TutorBallInAir() {
        ShowInfo(0);
        ShowStep(Ball.Instance.transform.position);
        // The conversion must come before the isInScreen test below, which reads the value it
        // wrote.
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (Ball.Instance != null) {
            Ball.Instance.StartBlink();
        }
        if (isInScreen) {
            ShowTutor(pos, 0);
            HideBunder();
            float distance = Vector3.Distance(Ball.Instance.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, distance);
        }
        else {
            ShowBunder(pos, 0);
            HideTutor();
            SetArrowBounder(pos, "Pick Up");
        }
    }

    /// <summary>
    /// Shot guidance toward a fixed spot 150 units back along z from HelpUtil.defPlayerPos. index
    /// only selects the hint text (1 or 4 from UpdateTutor); the arrow always uses the shoot icon
    /// and background.
    /// </summary>
    void TutorShot(int index) {
        ShowInfo(index);
        if (Ball.Instance != null) {
            Ball.Instance.StopBlink();
        }
        Vector3 shootPos = HelpUtil.defPlayerPos;
        shootPos.z -= 150;
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, shootPos, false);
        pos = ConvertObjToViewPos(shootPos);

        if (isInScreen) {
            HideBunder();
            ShowTutor(pos, 4);

            float distance = Vector3.Distance(shootPos,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, distance);
        }
        else {
            HideTutor();
            ShowBunder(pos, 4);
            SetArrowBounder(pos, "Shoot");
        }
    }

    /// <summary>
    /// Like TutorShot, but the target is 40 units back and ShowStep gets true. The text of hint 1
    /// depends on mode and tutorial number in GetInfo.
    /// </summary>
    void TutorDunk() {
        ShowInfo(1);
        if (Ball.Instance != null) {
            Ball.Instance.StopBlink();
        }
        Vector3 shootPos = HelpUtil.defPlayerPos;
        shootPos.z -= 40;
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, shootPos, true);
        pos = ConvertObjToViewPos(shootPos);

        if (isInScreen) {
            HideBunder();
            ShowTutor(pos, 3);

            float distance = Vector3.Distance(shootPos,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, distance);
        }
        else {
            HideTutor();
            ShowBunder(pos, 1);
            SetArrowBounder(pos, "Dunk");
        }   
    }

    /// <summary>
    /// Points at the opponent holding the ball with hint 2; icon 1 and background 2 both select the
    /// strike images.
    /// </summary>
    void TutorStrike() {      
        ShowInfo(2);
        ShowStep(Ball.Instance.Catcher.transform.position);
        pos = ConvertObjToViewPos(Ball.Instance.Catcher.transform.position);
        if (Ball.Instance != null) {
            Ball.Instance.StopBlink();
        }
        if (isInScreen) {
            ShowTutor(pos, 1);
            HideBunder();

            float distance = Vector3.Distance(Ball.Instance.Catcher.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, distance);
        }
        else {
            ShowBunder(pos, 2);
            HideTutor();
            SetArrowBounder(pos, "Strike");
        }
    }

    /// <summary>
    /// Same as TutorStrike, but with the protect hint and images (icon 2, background 3).
    /// UpdateTutor reaches it when a player-team catcher has the default actor type.
    /// </summary>
    void TutorProtect() {
        ShowInfo(3);
        ShowStep(Ball.Instance.Catcher.transform.position);
        pos = ConvertObjToViewPos(Ball.Instance.Catcher.transform.position);
        if (Ball.Instance != null) {
            Ball.Instance.StopBlink();
        }
        if (isInScreen) {
            ShowTutor(pos, 2);
            HideBunder();

            float distance = Vector3.Distance(Ball.Instance.Catcher.transform.position,
                GameManager.Instance.actorList[0].transform.position);
            MoveTutorArrow(pos, distance);
        }
        else {
            ShowBunder(pos, 3);
            HideTutor();
            SetArrowBounder(pos, "Protect");
        }
    }

    /// <summary>
    /// Step marker from the first actor in actorList to pos, with the false flag that TutorDunk
    /// passes as true.
    /// </summary>
    void ShowStep(Vector3 pos) {
        TutorMananger.Instance.ShowStep(GameManager.Instance.actorList[0].transform.position, pos,false);
    }

    /// <summary>
    /// Maps a hint index to its text; index 5 and any unlisted index fall through to the default.
    /// </summary>
    string GetInfo(int index) {
        switch (index) {
            case 0:
                return "Pick up the ball";

            case 1:
                // Index 1 varies only in Tutorial mode. Tutorial 0 always asks for a dunk. When
                // Platform.GetVersion32() is not 0, tutorial 1 asks for a shot instead, which is
                // what TutorShot(1) shows while the holder cannot shoot yet.
                if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial) {
                    if (Platform.GetVersion32() == 0) {
                        if (GameManager.Instance.modeManager.tutorNum == 0) {
                            return "Go on, dunk!";
                        }
                        else {
                            return "Avoid opponents, dunk!";
                        }
                    }
                    else {
                        if (GameManager.Instance.modeManager.tutorNum == 0) {
                            return "Go on, dunk!";
                        }
                        else if (GameManager.Instance.modeManager.tutorNum == 1) {
                            return "Go to Shoot!";
                        }
                        else {
                            return "Avoid opponents, dunk!";
                        }
                    }                    
                }
                else {
                    return "Avoid opponents, dunk!";
                }
            case 2:
                return "Strike to steal the ball!";

            case 3:
                return "Strike opponents to protect!";

            case 4:
                return "Raise Finger!";
            default:
                return "Tap to Shoot!";
        }
    }


    /// <summary>
    /// Hints show only in Tutorial mode, or in Normal mode while the stored Exp value is still 0;
    /// every other case returns without touching the labels.
    /// </summary>
    void ShowInfo(int index) {
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Normal) {
            if (LocalDataManager.GetLocalData(LocalDataType.Exp, 0) != 0) {
                return;
            }            
        } else if(GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial) {
            
        }
        else {
            return;
        }

        if (!labelNew.gameObject.activeSelf) {
            labelNew.gameObject.SetActive(true);
        }
        // The text is refreshed on every call, but the transition below runs only when the index
        // changes.
        labelNew.text = GetInfo(index);
        if (preIndex != index) {
            if (preIndex != -1) {
                // The previous hint reappears struck through with NGUI's [s] markup. Moving from
                // pick-up to dunk, moving away from strike, or moving to index 4 or 5 marks it
                // done; any other change marks it with the other sprite.
                labelOld.text = "[s]" + GetInfo(preIndex) + "[-]";
                if (preIndex == 0 && index == 1) {
                    PlayLabelOldAnim(true);
                }
                else if (preIndex == 2) {
                    PlayLabelOldAnim(true);
                }
                else if (index == 4) {
                    PlayLabelOldAnim(true);
                }
                else if (index == 5) {
                    PlayLabelOldAnim(true);
                }
                else {
                    PlayLabelOldAnim(false);
                }
            }
            
            // The alpha fade restarts on every change. The scale pulse plays only for 4 and 5;
            // otherwise it is reset and disabled so it holds its start state.
            labelNew.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();            
            labelNew.gameObject.GetComponent<TweenAlpha>().PlayForward();
            if (index == 4 || index == 5) {
                labelNew.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                labelNew.gameObject.GetComponent<TweenScale>().PlayForward();
            }
            else {
                labelNew.gameObject.GetComponent<TweenScale>().ResetToBeginning();
                labelNew.gameObject.GetComponent<TweenScale>().enabled = false;
            }

            preIndex = index;
        }
    }

    /// <summary>
    /// isDone picks which of the two marker sprites goes with the old label, and its slide and fade
    /// tweens restart from the beginning.
    /// </summary>
    void PlayLabelOldAnim(bool isDone) {
        labelOld.gameObject.SetActive(true);
        if (isDone) {
            labelOldSprite0.gameObject.SetActive(true);
            labelOldSprite1.gameObject.SetActive(false);
        }
        else {
            labelOldSprite0.gameObject.SetActive(false);
            labelOldSprite1.gameObject.SetActive(true);
        }
        labelOld.gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        labelOld.gameObject.GetComponent<TweenPosition>().PlayForward();

        labelOld.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        labelOld.gameObject.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Clears the step marker, hint label and both arrows, and resets preIndex so the next hint
    /// starts without an old line.
    /// </summary>
    void HideTutorAll() {
        TutorMananger.Instance.HideStep();
        if (labelNew.gameObject.activeSelf) {
            labelNew.gameObject.SetActive(false);
        }
        HideBunder();
        HideTutor();
        preIndex = -1;
    }

    /// <summary>
    /// Chooses this frame's tutorial guide; everything is hidden outside the GAME state or while a
    /// tutorial step is starting.
    /// </summary>
    void UpdateTutor() {
        if (GameManager.Instance.tutorStepStart ||
            GameManager.Instance.State != GameManager.E_State.GAME) {
            HideTutorAll();
            return;
        }

        // During a dunk in tutorial 1 with Platform.GetVersion32() equal to 1 and a holder
        // present, hint 5 is shown and the guides hidden. It returns before HideTutorAll, so that
        // label stays visible.
        if (Ball.Instance != null && Ball.Instance.isDunk) {
            if ((GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)) {
                if (Platform.GetVersion32() == 1) {
                    if (GameManager.Instance.modeManager.tutorNum == 1) {
                        if (Ball.Instance.Catcher != null) {
                            HideArrow();
                            ShowInfo(5);
                            TutorMananger.Instance.HideStep();
                            HideBunder();
                            HideTutor();
                            return;
                        }
                    }
                }
            }

            // show old ++
            if ((LocalDataManager.GetLocalData(LocalDataType.Exp, 0) == 0) &&
                (GameManager.Instance.modeManager.type == E_ModeStateType.Normal) ||
                (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)) {
                // By operator precedence the condition reads (Exp is 0 and Normal mode) or
                // Tutorial mode. The latch runs this once per dunk: the current hint moves to
                // labelOld, marked done when the player's team holds the ball and with the other
                // marker otherwise, before HideTutorAll clears the rest.
                if (!isDunk) {
                    isDunk = true;
                    if (Ball.Instance.Catcher != null) {
                        labelOld.text = labelNew.text;
                        if (Ball.Instance.Catcher.teamType == E_TeamType.Player) {
                            PlayLabelOldAnim(true);
                        }
                        else {
                            PlayLabelOldAnim(false);
                        }
                    }
                }
            }            
            // show old --

            HideTutorAll();
            return;
        }
        else {
            // Any frame without a dunk re-arms the latch.
            isDunk = false;
        }

        // tutor
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial) {
            if (Ball.Instance == null) {
                HideTutorAll();
            }
            else if (Platform.GetVersion32() == 0) {
                if (GameManager.Instance.modeManager.tutorNum == 0) {
                    if (Ball.Instance.Catcher == null) {
                        TutorBallInAir();
                    }
                    else {
                        TutorDunk();
                    }
                }
                else if (Ball.Instance.Catcher == null) {
                    TutorBallInAir();
                }
                else if (Ball.Instance.Catcher.teamType == E_TeamType.Player) {
                    TutorDunk();
                }
                else {
                    TutorStrike();
                }
            }
            else {
                // Otherwise tutorial 1 teaches shooting: while HelpUtil.IsCanShot rejects the
                // holder, hint 1 (Go to Shoot! in this case) is shown, then hint 4 once a shot is
                // allowed.
                if (GameManager.Instance.modeManager.tutorNum == 0) {
                    if (Ball.Instance.Catcher == null) {
                        TutorBallInAir();
                    }
                    else {
                        TutorDunk();
                    }
                }
                else if (GameManager.Instance.modeManager.tutorNum == 1) {
                    if (Ball.Instance.Catcher == null) {
                        TutorBallInAir();
                    }
                    else if (!HelpUtil.IsCanShot(Ball.Instance.Catcher)) {
                        TutorShot(1);
                    }
                    else {
                        TutorShot(4);
                    }
                }
                else if (Ball.Instance.Catcher == null) {
                    TutorBallInAir();
                }
                else if (Ball.Instance.Catcher.teamType == E_TeamType.Player) {
                    TutorDunk();
                }
                else {
                    TutorStrike();
                }
            }            
        }
        // normal
        else {
            // Outside Tutorial mode these guides show only until FirstWholeMatch is stored as
            // true. A player-team holder with the default actor type gets protect guidance; other
            // player holders get dunk guidance.
            if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false)) {
                if (Ball.Instance != null) {
                    if (Ball.Instance.Catcher == null) {
                        TutorBallInAir();
                    }
                    else {
                        if (Ball.Instance.Catcher.teamType == E_TeamType.Player) {
                            if (Ball.Instance.Catcher.actorType == default(E_ActorType)) {
                                TutorProtect();
                            }
                            else {
                                TutorDunk();
                            }
                        }
                        else {
                            TutorStrike();
                        }
                    }
                }
                else {
                    HideTutorAll();
                }
            }
            else {
                HideTutorAll();
            }
        }  
    }

    /// <summary>
    /// The off-screen ball indicator is active only after FirstWholeMatch is set, in the GAME
    /// state, outside Tutorial mode, with a ball present and no dunk in progress. That is the
    /// opposite FirstWholeMatch condition from the Normal-mode guides.
    /// </summary>
    void UpdateArrow() {
        if (!LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false) ||
            Ball.Instance == null ||
            Ball.Instance.isDunk ||
            GameManager.Instance.State != GameManager.E_State.GAME||
            GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial) {
            HideArrow();
            return;
        }
        pos = ConvertObjToViewPos(Ball.Instance.transform.position);
        if (isInScreen) {
            HideArrow();
        }
        else {
            ShowArrow(pos);
            // Eases toward the clamped edge point; the sprite then shows who has the ball: the
            // player team, an opponent, or nobody.
            ballArrow.transform.localPosition = Vector3.Lerp(ballArrow.transform.localPosition, pos, Time.deltaTime * 10);
            if (Ball.Instance.Catcher != null) {
                if (Ball.Instance.Catcher.teamType == E_TeamType.Player) {
                    sprite.spriteName = "lvqiu";
                }
                else {
                    sprite.spriteName = "hongqiu";
                }
            }
            else {
                sprite.spriteName = "zhandou qiu";
            }
        }
    }
    


    void HideArrow() {
        if (ballArrow.activeSelf) {
            ballArrow.SetActive(false);
        }
        arrowTime = 0;
    }

    /// <summary>
    /// Places the arrow directly only on activation, so it does not slide in from an old position.
    /// </summary>
    void ShowArrow(Vector3 pos) {
        if (!ballArrow.activeSelf) {
            ballArrow.transform.localPosition = pos;
            ballArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Converts a world point to virtual UI coordinates with 0,0 at the lower-left corner, clamped
    /// to the screen edges. It records in isInScreen and screenIndex whether clamping happened and
    /// on which side.
    /// </summary>
    public Vector3 ConvertObjToViewPos(Vector3 obj) {
        float height = uiHeight;
        float width = uiWidth;
        isInScreen = true;
        Vector3 viewPos = GameCamera.Instance.MainCamera.WorldToViewportPoint(obj);
        int leftGap = 52;
        int topGap = 52;
        // In front of the camera, x is kept 52 units from either side: with uiWidth 720, viewport
        // x 0.05 gives 36, which is clamped to 52 and flagged left. y is clamped only once fully
        // past the bottom or top, then set 52 units inside. A vertical clamp overrides the side
        // index set from x.
        if (viewPos.z > 0) {
            if (viewPos.x * width < leftGap) {//left
                xPos = leftGap;
                screenIndex = 0;
                isInScreen = false;
            }
            else if (width - viewPos.x * width < leftGap) {//right
                xPos = width - leftGap;
                screenIndex = 1;
                isInScreen = false;
            }
            else {
                xPos = viewPos.x * width;
            }

            if (viewPos.y * height < 0) {
                yPos = topGap;
                screenIndex = 2;
                isInScreen = false;
            }
            else if (height * (1 - viewPos.y) < 0) {
                yPos = height - topGap;
                screenIndex = 3;
                isInScreen = false;
            }
            else {
                yPos = viewPos.y * height;
            }

            // A point exactly on the bottom edge (yPos 0) is pushed to the nearer side gap.
            if (yPos <= 0) {
                if (xPos < (width / 2)) {
                    xPos = leftGap;
                }
                else {
                    xPos = width - leftGap;
                }
            }           
            return new Vector3(xPos, yPos, 0);
        }
        else {
            // Behind the camera the projected x is mirrored and the indicator is pinned to the
            // bottom. Viewport x -0.3 with width 720 gives 216; x above 0 clamps to the left gap,
            // and x below -1 to the right.
            screenIndex = 5;
            isInScreen = false;
            if (-viewPos.x * width < 0) {//left
                xPos = leftGap;
            }
            else if (width + viewPos.x * width < 0) {//right
                xPos = width - leftGap;
            }
            else {
                xPos = -viewPos.x * width;
            }
            yPos = topGap;            
            return new Vector3(xPos, yPos, 0);
        }
    }
}
