/*
 * Drives the single game ball, reachable through the static Instance set in Awake. While a Catcher
 * holds it, the ball is parented to that actor's basketballBone with a kinematic rigidbody. When
 * nobody holds it, it is unparented and left to physics. Update runs the per-frame work in order:
 * the dunk pin, the bounds check, following the holder, the shadow and foot markers, dunk-zone
 * detection, blinking and the timed auto-shot. A shot starts in Shot, is launched by ShotAction
 * and flown by the ShotBallMove coroutine along a precomputed trajectory; its index decides how
 * physics takes over at the end. Reset, ResetDunk and ResetResult return the ball to a free or
 * parked state between rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using Object = UnityEngine.Object;
public class Ball : MonoBehaviour
{
    public static Ball Instance;
    Rigidbody cacheRigidbody;
    public E_TeamType teamType;

    GameObject fxObj;
    TrailRenderer[] trail;
    /// <summary>
    /// Blink fade rate per second: bLight falls from 1 to 0 in 0.5 s at 2, then wraps back to 1.
    /// </summary>
    private float lSpeed = 2f;
    int m_ballId;

    //篮球闪烁
    bool isBlink = false;
    /// <summary>
    /// Cached by StartBlink; UpdateBlink and StopBlink only touch it while isBlink is set.
    /// </summary>
    Renderer rd;
    float bLight;
    /// <summary>
    /// Value of _LightFlash read before blinking started, restored by StopBlink.
    /// </summary>
    float initLight;

    private Actor catcher;

    /// <summary>
    /// Seconds until the next auto-shot check in UpdateShot, re-rolled to 5–10 after each one.
    /// </summary>
    private float shotTime = 5;
    /// <summary>
    /// Sample points filled by TrajectoryManager for the current shot; also drawn by OnDrawGizmos.
    /// </summary>
    private List<Vector3> positions = new List<Vector3>();
    /// <summary>
    /// Launch speed handed to the trajectory calculations.
    /// </summary>
    private float speed = 170;

    private Vector3 parentDir;
    /// <summary>
    /// Set for a dunk or a shot in flight; while true, collisions can't give the ball a new holder
    /// and UpdateDunk does nothing.
    /// </summary>
    public bool isDunk = false;
    private Vector3 shadowPos;
    private float ballY;

    //抢篮板时时间放慢
    private float shotAimTime = 0;
    /// <summary>
    /// Makes the tutorial slow-down happen once; Reset clears it.
    /// </summary>
    private bool isTimeChange = false;
    private Vector3 aimPoint;
    private Actor shotPlayer;
    /// <summary>
    /// Shot variant picked at random for an AI shot and read later by AIShot.
    /// </summary>
    private int _index;

    void Awake()
    {
        Instance = this;
        cacheRigidbody = this.gameObject.GetComponent<Rigidbody>();
    }

    public void UpdateBlink()
    {
        if (isBlink)
        {
            // Example: at lSpeed 2 and 60 fps each frame lowers bLight by about 0.033, so one fade
            // cycle takes 0.5 s.
            bLight -= Time.deltaTime * lSpeed;
            if (bLight < 0)
            {
                bLight = 1;
            }
             rd.material.SetFloat("_LightFlash", bLight);
        }
    }
    public void StopBlink()
    {
        if (isBlink)
        {
            isBlink = false;
             rd.material.SetFloat("_LightFlash", initLight);
        }
    }
    public void StartBlink()
    {
        if (isBlink)
        {
            return;
        }
        // Only ball id 1 blinks; other ids leave isBlink false, so UpdateBlink and StopBlink do
        // nothing for them.
        if (m_ballId == 1)
        {
            isBlink = true;
            rd = GetComponentInChildren<MeshRenderer>();
            bLight = 1;
            // Saved before any change so StopBlink can put the material back as it was.
            initLight = rd.material.GetFloat("_LightFlash");
        }
    }
    public void Init(int ballId)
    {
        m_ballId = ballId;
        // The effect object and its trails exist only when effects are enabled; HideTrail and
        // SetTrail check the same condition before using them.
        if (QualityManager.isShowFx())
        {
            fxObj = Instantiate(Resources.Load(CsvUtils.GetBallFxName(ballId))) as GameObject;
            fxObj.transform.parent = this.transform;
            fxObj.transform.localPosition = Vector3.zero;
            fxObj.transform.localScale = Vector3.one;
            trail = fxObj.GetComponentsInChildren<TrailRenderer>();
        }
        ShellManager.Instance.ballLightScene.SetActive(true);
        this.gameObject.layer = HelpUtil.ballLayer;
        // Puts the ball and its child mesh renderers on the ball layer.
        NGUITools.SetChildLayerOnlyMeshRender(transform, HelpUtil.ballLayer);
    }

    public Actor Catcher
    {
        get { return catcher; }
        set
        {
            // Setting the same holder again returns early, so the highlight and sounds don't
            // repeat.
            if (catcher == value)
            {
                return;
            }
            catcher = value;
            if (catcher != null)
            {
                // Only the new holder is highlighted; DropBall, UpdateSize and Shot call StopWhite
                // on the old holder themselves.
                catcher.StartWhite();
            }
            // A free ball counts as Neutral; the team of the holder picks which crowd sound plays.
            teamType = Catcher == null ? E_TeamType.Neutral : Catcher.teamType;
            if (teamType == E_TeamType.Player)
            {
                AudioManager.Instance.PlaySound(SoundIds.Game_cheer);
            }
            else if (teamType == E_TeamType.Enmey)
            {
                AudioManager.Instance.PlaySound(SoundIds.Game_humming);
            }
            if (Catcher != null && Catcher.actorType == E_ActorType.MyPlayer)
            {
                GameManager.Instance.fxManager.HideFire();
            }
        }
    }
    public void DropBall(Actor _Player)
    {
        // Only the current holder can drop the ball; calls for any other actor are ignored.
        if (Catcher == null)
            return;
        if (_Player == catcher)
        {
            _Player.StopWhite();
            Catcher = null;
            if (transform.parent != null)
            {
                parentDir = _Player.transform.forward;
                transform.parent = null;
                // Lifts the ball 15 units and pushes it 5 units along the holder's facing, then
                // hands it back to physics with no motion.
                transform.position += 15 * Vector3.up + parentDir * 5;
                cacheRigidbody.isKinematic = false;
                cacheRigidbody.velocity = Vector3.zero;
                cacheRigidbody.angularVelocity = Vector3.zero;
            }
        }
    }
    void OnCollisionEnter(Collision _Collision)
    {
        // During a dunk or a shot in flight, touching an actor doesn't make it the holder.
        if (isDunk)
            return;
        var tmp = _Collision.transform.GetComponent<Actor>();
        if (tmp && Catcher == null)
        {
            // Actors that are being bumped or are flying can't catch the ball.
            if (tmp.MoveType == E_MoveType.Bump || tmp.MoveType == E_MoveType.Fly)
            {
                return;
            }
            Catcher = tmp;
            tmp.MoveType = E_MoveType.Hold;
        }
    }
    void UpdateSize()
    {
        // Out of play means beyond ±sizeX on x, beyond ±sizeY on z, or below y -10.
        if (transform.position.x > HelpUtil.sizeX ||
            transform.position.x < -HelpUtil.sizeX ||
            transform.position.z > HelpUtil.sizeY ||
            transform.position.z < -HelpUtil.sizeY || transform.position.y < -10)
        {
            if (Catcher)
            {
                var tmpCatch = Catcher;
                Catcher = null;
                // A holder who carried the ball out of bounds loses it and is set to Idle.
                tmpCatch.MoveType = E_MoveType.Idle;
                tmpCatch.StopWhite();
            }
            else
            {
                // A free ball is moved 20 units toward the world origin and given speed 20 in that
                // direction, so it comes back into play.
                Vector3 dir = -transform.position.normalized;
                transform.position += dir * 20;
                cacheRigidbody.velocity = dir * 20;
            }
        }
    }

    private void UpdateDunk()
    {
        // Only a held ball can start a dunk, and isDunk is set before the call, so
        // OnEnterDunkAction fires once per dunk.
        if (Catcher == null || isDunk) return;
        //传球进框也算
        if (transform.position.x > -HelpUtil.AimX)
        {
            if (transform.position.x < HelpUtil.AimX)
            {
                // The dunk zone is the strip |x| < AimX. Player-team holders trigger it beyond
                // +AimY on z and Enemy-team holders beyond -AimY.
                if (transform.position.z > HelpUtil.AimY && Catcher.teamType == E_TeamType.Player)
                {
                    isDunk = true;
                    GameManager.Instance.OnEnterDunkAction(Catcher);
                }
                if (transform.position.z < -HelpUtil.AimY && Catcher.teamType == E_TeamType.Enmey)
                {
                    isDunk = true;
                    GameManager.Instance.OnEnterDunkAction(Catcher);
                }
            }
        }
    }
    public bool IsBallCatcher(Actor actor)
    {
        return actor == Catcher;
    }
    /// <summary>
    /// With isFree true the shadow stays visible and only the two foot markers are hidden.
    /// </summary>
    void HideFoot(bool isFree = false)
    {
        if ((!isFree) && GameManager.Instance.ballShadow.activeSelf)
        {
            GameManager.Instance.ballShadow.SetActive(false);
        }
        if (GameManager.Instance.footObj0.activeSelf)
        {
            GameManager.Instance.footObj0.SetActive(false);
        }
        if (GameManager.Instance.footObj1.activeSelf)
        {
            GameManager.Instance.footObj1.SetActive(false);
        }
    }

    void UpdateShadow()
    {
        // Below y -4 the shadow is hidden; ResetResult parks the ball at y -9 for this reason.
        if (transform.position.y < -4)
        {
            if (GameManager.Instance.ballShadow.activeSelf)
            {
                GameManager.Instance.ballShadow.SetActive(false);
            }
            return;
        }
        if (!GameManager.Instance.ballShadow.activeSelf)
        {
            GameManager.Instance.ballShadow.SetActive(true);
        }
        shadowPos = transform.position;
        ballY = shadowPos.y;
        // The shadow's size follows the ball's height, clamped: a ball at y 35 gives scale 20, and
        // a ball at y 3 gives 10.
        ballY = Mathf.Clamp(ballY, 10, 20);
        GameManager.Instance.ballShadow.transform.localScale = ballY * Vector3.one;
        shadowPos.y = 1.5f;
        GameManager.Instance.ballShadow.transform.position = shadowPos;
    }

    void Update()
    {
        // During a dunk animation the ball stays pinned to its bone and every other per-frame
        // update is skipped.
        if (Catcher && Catcher.MoveType == E_MoveType.Dunk)
        {
            transform.localPosition = Vector3.zero;
            HideFoot();
            return;
        }
        // Runs before the hold check, so a holder released here for leaving bounds is unparented
        // later in the same frame.
        UpdateSize();
        if (Catcher)
        {
            if (transform.parent != Catcher.basketballBone)
            {
                // Velocity is zeroed before the body becomes kinematic, so it carries no leftover
                // motion.
                if (!cacheRigidbody.isKinematic)
                {
                    cacheRigidbody.velocity = Vector3.zero;
                    cacheRigidbody.isKinematic = true;
                }
                this.transform.parent = Catcher.basketballBone;
                this.transform.localPosition = Vector3.zero;
            }
            else if (transform.localPosition != Vector3.zero)
            {
                transform.localPosition = Vector3.zero;
            }
            // footObj0 marks a Player-team holder and footObj1 marks any other team; only one is
            // shown at a time.
            if (Catcher.teamType == E_TeamType.Player)
            {
                if (!GameManager.Instance.footObj0.activeSelf)
                {
                    GameManager.Instance.footObj0.SetActive(true);
                }
                if (GameManager.Instance.footObj1.activeSelf)
                {
                    GameManager.Instance.footObj1.SetActive(false);
                }
                GameManager.Instance.footObj0.transform.position = Catcher.transform.position;
            }
            else
            {
                if (GameManager.Instance.footObj0.activeSelf)
                {
                    GameManager.Instance.footObj0.SetActive(false);
                }
                if (!GameManager.Instance.footObj1.activeSelf)
                {
                    GameManager.Instance.footObj1.SetActive(true);
                }
                GameManager.Instance.footObj1.transform.position = Catcher.transform.position;
            }
        }
        else
        {
            HideFoot(true);
            // The first frame without a holder unparents the ball and gives it back to physics
            // with zero velocity.
            if (transform.parent != null)
            {
                transform.parent = null;
                cacheRigidbody.isKinematic = false;
                cacheRigidbody.velocity = Vector3.zero;
                cacheRigidbody.angularVelocity = Vector3.zero;
            }
        }
        UpdateShadow();
        UpdateDunk();
        UpdateBlink();
        UpdateShot();
    }

    void UpdateShot()
    {
        // The timed auto-shot and the tutorial slow-down run only when Platform.GetVersion32()
        // returns 1.
        if (Platform.GetVersion32() == 1)
        {
            shotAimTime += Time.deltaTime;
            if (shotAimTime > shotTime)
            {
                shotAimTime = 0;
                shotTime = Random.Range(5f, 10f);
                //设置投，默认扣篮
                if (catcher != null && catcher.actorType == E_ActorType.MyPlayer)
                {
                    // Only the user's own player is made to shoot when the timer runs out; other
                    // holders are left alone.
                    catcher.moveController.ShotAction();
                }
            }

            //抢篮板时时间放慢
            if (isTimeChange == false && GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial
            && GameManager.Instance.modeManager.tutorNum == 1)
            {
                //这里就是抢篮板时间变慢
                if (catcher != null && HelpUtil.IsCanShot(catcher))
                {
                    isTimeChange = true;
                    // In tutorial step 1, once the holder is able to shoot, time nearly stops.
                    // isTimeChange keeps this from happening again.
                    Time.timeScale = 0.0001f;
                }
            }
        }
    }
    public void Reset()
    {
        //扣篮后重置，隐藏拖尾
        HideTrail();
        isTimeChange = false;
        // The ball reappears 10 units above the origin, free and motionless. The trail comes back
        // one second later through Invoke.
        this.transform.position = Vector3.up * 10;
        Catcher = null;
        isDunk = false;
        this.transform.parent = null;
        cacheRigidbody.isKinematic = false;
        cacheRigidbody.velocity = Vector3.zero;
        cacheRigidbody.angularVelocity = Vector3.zero;
        Invoke(nameof(SetTrail), 1f);
    }

    private void HideTrail()
    {
        if (QualityManager.isShowFx())
        {
            // trail and fxObj exist only if Init ran with effects on, which is the same check used
            // here.
            for (int i = 0; i < trail.Length; i++)
            {
                trail[i].enabled = false;
            }
            fxObj.SetActive(false);
        }
    }

    private void SetTrail()
    {
        if (QualityManager.isShowFx())
        {
            fxObj.SetActive(true);
            for (int i = 0; i < trail.Length; i++)
            {
                trail[i].enabled = true;
            }
        }
    }

    public void ResetDunk(E_TeamType type)
    {
        Catcher = null;
        this.transform.parent = null;
        cacheRigidbody.isKinematic = false;
        // Releases the ball and throws it straight down at speed 250.
        cacheRigidbody.velocity = Vector3.down * 250;
    }
    public void ResetResult()
    {
        HideTrail();
        // Parks the ball out of play as a kinematic body. At y -9 it stays above the -10 bounds
        // limit, so UpdateSize does not pull it back.
        this.transform.position = new Vector3(0, -9, 100);
        Catcher = null;
        this.transform.parent = null;
        cacheRigidbody.isKinematic = true;
    }

    public void Shot(Actor _actor)
    {
        shotPlayer = _actor;
        shotPlayer.StopWhite();
        shotPlayer.ResetSpeed();
        // Set before the throw, so collisions and UpdateDunk can't interfere while the ball flies.
        isDunk = true;

        // For the user's player this only starts the animation and the shot-timing UI; ShotAction
        // is not called on this path.
        if (_actor.actorType == E_ActorType.MyPlayer)
        {
            //主角与扣篮回合不一样，需要设置参数转身
            shotPlayer.animatorController.StartShot();
            ShellManager.Instance.ShowShotTime();
        }
        else
        {
            //定义index 进还是出球
            if (Random.Range(0, 100) < 50)
            {
                _index = 0;
            }
            else
            {
                _index = 1;
            }
            shotPlayer.animatorController.StartShot();
            Invoke(nameof(AIShot), 0.9f);
        }
    }
    private void AIShot()
    {
        //AI投篮逻辑
        ShotAction(_index);
    }
    public void ShotAction(int index)
    {
        if (shotPlayer.actorType == E_ActorType.MyPlayer)
        {
            // The camera switches to the shot view only for the user's own player.
            GameCamera.Instance.CameraBehaviour.SwitchShot();
        }
        StartCoroutine(ShotBallMove(index));
    }

    private IEnumerator ShotBallMove(int index)
    {
        float len = 0;
        float time = 0;
        //把y轴归0 投射进筐器
        Vector3 stPos = this.transform.position;
        // The start point is flattened to y 0, so dir mostly follows the ground direction toward
        // the target position.
        stPos.y = 0;
        Vector3 dir = Vector3.zero;

        if (shotPlayer.teamType == E_TeamType.Player)
        {
            aimPoint = HelpUtil.defPlayerPos;
            dir = (HelpUtil.defPlayerPos - stPos).normalized;
        }
        else
        {
            aimPoint = HelpUtil.defEnemyPos;
            dir = (HelpUtil.defEnemyPos - stPos).normalized;
        }

        // Every variant sets the aim height to 48. Index 0 pulls back by radius along dir and
        // shifts 10 left or right; 1 aims at the center; 2 pulls back by radius; 3 pulls back by
        // radius minus 2.
        if (index == 0)
        {
            //钉点
            aimPoint -= HelpUtil.radius * dir;
            //随机左右
            if (Random.Range(0, 2) == 0)
            {
                aimPoint.x -= 10;
            }
            else
            {
                aimPoint.x += 10;
            }
            aimPoint.y = 48;
        }
        else if (index == 1)
        {
            //篮板中心点
            aimPoint.y = 48;
        }
        else if (index == 2)
        {
            //弹飞 出球
            aimPoint -= HelpUtil.radius * dir;
            aimPoint.y = 48;
        }
        else if (index == 3)
        {
            //不进的球
            aimPoint -= (HelpUtil.radius - 2f) * dir;
            aimPoint.y = 48;
        }

        // The holder is cleared and the ball is made kinematic, so only the trajectory loop below
        // moves it.
        Catcher = null;
        if (transform.parent != null)
        {
            this.transform.parent = null;
            cacheRigidbody.isKinematic = true;
        }

        //计算飞行轨迹
        TrajectoryManager.CalculateTrajectory(positions, this.transform.position, aimPoint, speed);
        //计算总飞行时间
        len = TrajectoryManager.CalculateTotalTime(this.transform.position, aimPoint, speed);
        time = 0;

        // Each frame samples the precomputed path at the elapsed time until the total flight time
        // len is reached.
        while (time < len)
        {
            time += Time.deltaTime;
            this.transform.position = TrajectoryManager.CalculateTrajectoryPosition(positions, len, time);
            yield return null;
        }

        // Indexes 0 and 2 clear isDunk so the ball can be caught again. Indexes 1 and 3 keep it
        // set and end the round through OnExitDunkAction.
        if (index == 0)
        {
            // 进篮
            cacheRigidbody.isKinematic = false;
            cacheRigidbody.velocity = (-dir) * UnityEngine.Random.Range(10f, 40f);
            cacheRigidbody.angularVelocity = Vector3.zero;
            isDunk = false;
            //播放切换动作慢动作
            yield return new WaitForSeconds(0.5f);
            GameCamera.Instance.CameraBehaviour.Switch3RDSlow();
        }
        else if (index == 1)
        {
            //擦板出球
            cacheRigidbody.isKinematic = false;
            cacheRigidbody.velocity = Vector3.down;
            cacheRigidbody.angularVelocity = Vector3.zero;
            GameManager.Instance.fxManager.ShotAction(shotPlayer);
            yield return new WaitForSeconds(1);
            GameManager.Instance.OnExitDunkAction(shotPlayer);
        }
        else if (index == 2)
        {
            //弹出
            cacheRigidbody.isKinematic = false;
            // The rebound goes up at 50 and back from the target at 50–70, turned by up to 5
            // degrees either way.
            cacheRigidbody.velocity = Vector3.up * 50 - Quaternion.Euler(0f, Random.Range(-5f, 5f), 0f) * dir * Random.Range(50f, 70f);
            cacheRigidbody.angularVelocity = Vector3.zero;
            isDunk = false;
            yield return new WaitForSeconds(0.5f);
            GameCamera.Instance.CameraBehaviour.Switch3RDSlow();
        }
        else if (index == 3)
        {
            cacheRigidbody.isKinematic = false;
            cacheRigidbody.velocity = Vector3.up * 50;
            cacheRigidbody.angularVelocity = Vector3.zero;
            // Index 3 goes straight up; the effect plays after 1 s and the round ends 1 s after
            // that.
            yield return new WaitForSeconds(1);
            GameManager.Instance.fxManager.ShotAction(shotPlayer);
            yield return new WaitForSeconds(1);
            GameManager.Instance.OnExitDunkAction(shotPlayer);
        }

    }

    public void OnDrawGizmos()
    {
        // In play mode, draws the most recent trajectory as spheres joined by lines.
        if (Application.isPlaying)
        { // 设置Gizmos绘制颜色
            Gizmos.color = Color.cyan;
            if (positions != null && positions.Count > 1)
            {
                // 绘制轨迹球体
                for (int i = 0; i < positions.Count - 1; i++)
                {
                    Gizmos.DrawSphere(positions[i], 0.2f);
                    Gizmos.DrawLine(positions[i], positions[i + 1]);
                }
                Gizmos.DrawSphere(positions[positions.Count - 1], 0.2f);
            }
        }
    }


}
