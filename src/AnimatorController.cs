/*
 * Chooses and plays the actor's animation each frame from its MoveType, speed and ball possession,
 * and writes the resulting MoveType back to the Actor. Dunks start from
 * GameManager.OnEnterDunkAction. Every instance receives the event, and only the matching actor
 * drives its transform along an AnimationPos curve, with timings taken from dunk table frame
 * counts. StartShot runs a coroutine that turns the actor toward its basket and moves it along a
 * ShotAnimationPos curve while the state is Shot, which UpdateState leaves alone. During the Half
 * state, winners cheer and losers play the lose animation once.
 */
using System;
using System.Collections;
using UnityEngine;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;

public class AnimatorController : MonoBehaviour
{
    /// <summary>
    /// Indexed by skin id. The entry times 3, plus 0 for right, 1 for left or 2 for down, gives the
    /// shot curve index. For skin 1, the entry 3 gives 9, 10 or 11. A skin id outside 0 to 12 would
    /// fall outside the array.
    /// </summary>
    private readonly int[] shotArry = new int[] { 0, 3, 2, 3, 2, 0, 1, 3, 3, 3, 3, 1, 3 };

    private Actor actor;

    private SphereCollider spCollider;

    public Animator animator;

    private float dunkTime;

    private Vector3 stPos;

    private Vector3 endPos;

    private int dunkId;

    private bool isHightest;

    private bool isBasketStart;

    private Vector3 nowPos;

    private float highPointTime;

    private float basketPointTime;

    private float dunkLen;

    private float idleAnimTime = 0f;

    private int showNum = -1;

    private float runAnimSpeed = 1.3f;

    private float idleDuration;

    private int idleNum;

    public bool isPlayLose;

    private float leftTime;

    private bool leftFlag;

    private int shotNum;

    private void Awake()
    {
        this.actor = base.gameObject.GetComponent<Actor>();
        this.animator = base.gameObject.GetComponentInChildren<Animator>();
        GameManager.Instance.OnEnterDunkAction += new Action<Actor>(this.StartDunk);
        this.spCollider = base.GetComponent<SphereCollider>();
    }

    public void PlayAnimation(string animName, float _AnimationSpeed = 1f)
    {
        if (this.animator == null)
        {
            return;
        }
        this.animator.speed = _AnimationSpeed;
        this.animator.Play(animName);
    }

    /// <summary>
    /// Each instance gets every dunk event, so the actor check keeps the others still. The sphere
    /// collider is disabled for the whole dunk and re-enabled when UpdateState finishes it.
    /// </summary>
    private void StartDunk(Actor actor)
    {
        if (actor == this.actor)
        {
            actor.StopWhite();
            GameCamera.Instance.StopShake();
            GameManager.Instance.SetSkinInDunk(false);
            this.spCollider.enabled = false;
            this.actor.MoveType = E_MoveType.Dunk;
            actor.HideAllFx();
            this.dunkTime = 0f;
            this.isHightest = false;
            this.isBasketStart = false;
            int skinId = this.GetSkinId();
            // A dunk animation is picked at random from the role's dunkAct list for the current
            // team skin.
            int index = UnityEngine.Random.Range(0, CsvUtils.GetRole(skinId).dunkAct.Length);
            this.dunkId = CsvUtils.GetRole(skinId).dunkAct[index];
            AnimationPos.Instance.InitDunk(this.dunkId);
            actor.dunkId = this.dunkId;
            actor.basketId = CsvUtils.GetDunk(this.dunkId).basketActID;
            // Table frame counts are converted at 30 frames per second. A touch frame of 45
            // becomes 1.5 s.
            this.highPointTime = CsvUtils.GetDunk(this.dunkId).touchFrame[0] / 30f;
            this.basketPointTime = CsvUtils.GetDunk(this.dunkId).basketActFrame / 30f;
            this.dunkLen = CsvUtils.GetDunk(this.dunkId).dunkActFrame / 30f;
            this.stPos = base.transform.position;
            this.stPos.y = 0f;
            Vector3 targetPos;
            Vector3 dir = Vector3.zero;
            if (actor.teamType == E_TeamType.Player)
            {
                // The landing point stops HelpUtil.radius short of the basket on the flattened
                // line from the start. dir is also used to face the actor at the basket.
                dir = (HelpUtil.defPlayerPos - this.stPos).normalized;
                targetPos = HelpUtil.defPlayerPos - HelpUtil.radius * dir;
            }
            else
            {
                dir = (HelpUtil.defEnemyPos - this.stPos).normalized;
                targetPos = HelpUtil.defEnemyPos - HelpUtil.radius * dir;
            }
            // AnimationPos curves are zero-based, so dunk id n uses curve n - 1.
            AnimationPos.Instance.SetScaleAndDir(this.dunkId - 1, this.highPointTime, this.stPos, targetPos);
            this.actor.transform.rotation = Quaternion.LookRotation(dir);
            GameCamera.Instance.CameraBehaviour.StartDunk(this.actor);
            // Global time scale is changed for the dunk's slow motion. dunkTime advances by
            // Time.deltaTime, which already includes that scale.
            Time.timeScale = CsvUtils.GetDunk(this.dunkId).dunkLensSpeed[0];
            BgManager.Instance.SetBasketAlpha(LocalDataManager.GetInventoryId(E_InventoryType.Scene), false);
            ShellManager.Instance.HideHand();
        }
    }

    /// <summary>
    /// The id is padded to two digits, so 7 becomes "07".
    /// </summary>
    private string getDunkName(int id)
    {
        return MyAnimationName.Dunk + id.ToString("00");
    }

    private void UpdateState()
    {
        E_MoveType moveType = this.actor.MoveType;
        // Shot state belongs to the ChangeRot coroutine, so neither animation nor MoveType is
        // touched here.
        if (moveType == E_MoveType.Shot)
        {
            return;
        }
        if (moveType == E_MoveType.Dunk)
        {
            this.PlayAnimation(this.getDunkName(this.dunkId), 1f);
            // Position is read from the dunk curve at the elapsed time every frame and replaces
            // any other movement.
            this.nowPos = AnimationPos.Instance.GetDunkPos(this.dunkId - 1, this.dunkTime);
            base.transform.position = this.nowPos;
            this.nowPos.y = 0f;
            this.dunkTime += Time.deltaTime;
            // The highest-point and basket events each fire only once per dunk, guarded by their
            // flags, which StartDunk clears.
            if (!this.isHightest && this.dunkTime > this.highPointTime)
            {
                this.isHightest = true;
                GameManager.Instance.OnHighestAction(this.actor);
            }
            if (!this.isBasketStart && this.dunkTime > this.basketPointTime)
            {
                this.isBasketStart = true;
                BgManager.Instance.PlayAnim(this.actor.basketId, LocalDataManager.GetInventoryId(E_InventoryType.Scene), this.actor.teamType == E_TeamType.Player);
            }
            // The 0.01 s margin ends the dunk just before the clip length, in case the frame steps
            // would otherwise overshoot it. Ending re-enables the collider, resets the ball,
            // raises the exit event and returns to Idle.
            if (this.dunkTime > this.dunkLen - 0.01f)
            {
                this.stPos = base.transform.position;
                Ball.Instance.ResetDunk(this.actor.teamType);
                this.spCollider.enabled = true;
                GameManager.Instance.OnExitDunkAction(this.actor);
                this.dunkTime = 0f;
                this.actor.MoveType = E_MoveType.Idle;
                if (this.actor.gameObject.activeSelf)
                {
                    base.StartCoroutine(this.InitActorLook());
                }
                this.actor.ShowShadow();
            }
            else
            {
                this.actor.HideAllFx();
                this.actor.HideShadow();
                this.idleDuration = 0f;
            }
        }
        else
        {
            if (moveType == E_MoveType.Bump)
            {
                this.PlayAnimation(MyAnimationName.Hit, 1f);
                this.idleDuration = 0f;
                return;
            }
            if (moveType == E_MoveType.Fly)
            {
                this.PlayAnimation(MyAnimationName.Run, 0.5f);
                this.actor.HideAllFx();
                this.idleDuration = 0f;
                return;
            }
            // Sprinting needs more than the role's sprint speed and no ball. A ball carrier at
            // that speed takes the run-with-ball branch and stays in Hold. At or below m_IdleSpeed
            // the actor counts as standing.
            bool hasBall = Ball.Instance.IsBallCatcher(this.actor);
            float speed = this.actor.bumpController.speed;
            bool isMoving = speed > this.actor.roleAttri.m_IdleSpeed;
            bool isSprinting = speed > this.actor.roleAttri.m_SprintSpeed && !hasBall;
            E_MoveType newType = E_MoveType.Idle;
            if (isSprinting)
            {
                this.PlayAnimation(MyAnimationName.Sprint, this.runAnimSpeed);
                newType = E_MoveType.Sprinting;
                this.actor.SetLineFx();
                this.actor.SetRunFx();
            }
            else if (!isMoving)
            {
                if (hasBall)
                {
                    newType = E_MoveType.Hold;
                    if (this.isLeft())
                    {
                        this.PlayAnimation(MyAnimationName.IdleWithBallL, 1f);
                    }
                    else
                    {
                        this.PlayAnimation(MyAnimationName.IdleWithBallR, 1f);
                    }
                }
                else
                {
                    // After 2.5 s of standing without the ball, a cheer animation replaces the
                    // plain idle. For the local player this also calls StartShowHand.
                    this.idleDuration += Time.deltaTime;
                    newType = E_MoveType.Idle;
                    if (this.idleDuration < 2.5f)
                    {
                        this.PlayAnimation(MyAnimationName.Idle, 1f);
                    }
                    else
                    {
                        if (this.actor.actorType == E_ActorType.MyPlayer)
                        {
                            ShellManager.Instance.StartShowHand();
                        }
                        this.PlayAnimation(this.getIdleName(), 1f);
                    }
                }
                this.actor.HideAllFx();
            }
            else
            {
                if (hasBall)
                {
                    if (this.isLeft())
                    {
                        this.PlayAnimation(MyAnimationName.RunWithBallL, this.runAnimSpeed);
                    }
                    else
                    {
                        this.PlayAnimation(MyAnimationName.RunWithBallR, this.runAnimSpeed);
                    }
                }
                else
                {
                    // Without the ball, run playback scales from 0.5 at rest to runAnimSpeed at
                    // sprint speed. At half the sprint speed t is 0.5, giving 0.9.
                    float t = Mathf.InverseLerp(0f, this.actor.roleAttri.m_SprintSpeed, speed);
                    float animSpeed = Mathf.Lerp(0.5f, this.runAnimSpeed, t);
                    this.PlayAnimation(MyAnimationName.Run, animSpeed);
                }
                newType = (hasBall ? E_MoveType.Hold : E_MoveType.Runing);
                if (newType == E_MoveType.Hold)
                {
                    this.actor.SetLineFx();
                }
                else
                {
                    this.actor.HideLineFx();
                }
                this.actor.SetRunFx();
            }
            // Written every frame, so OnStateChange fires every frame. A Sprinting or Runing
            // result is dropped by the setter while the actor is in Hold.
            this.actor.MoveType = newType;
            if (newType != E_MoveType.Idle)
            {
                this.idleDuration = 0f;
            }
        }
    }

    private IEnumerator InitActorLook()
    {
        yield return new WaitForSeconds(0.1f);
        yield break;
    }

    /// <summary>
    /// The cheer is picked once per break and reused until the GAME state resets showNum to -1.
    /// </summary>
    private string getShowName()
    {
        if (this.showNum == -1)
        {
            int index = UnityEngine.Random.Range(0, CsvUtils.GetRole(this.GetSkinId()).cheerAct.Length);
            this.showNum = CsvUtils.GetRole(this.GetSkinId()).cheerAct[index];
        }
        return MyAnimationName.Win + this.showNum.ToString("00");
    }

    /// <summary>
    /// Re-rolls the cheer at most every 5 s of real time. realtimeSinceStartup ignores the dunk
    /// time scale.
    /// </summary>
    private string getIdleName()
    {
        if (this.idleAnimTime < Time.realtimeSinceStartup)
        {
            this.idleAnimTime = Time.realtimeSinceStartup + 5f;
            int index = UnityEngine.Random.Range(0, CsvUtils.GetRole(this.GetSkinId()).cheerAct.Length);
            this.idleNum = CsvUtils.GetRole(this.GetSkinId()).cheerAct[index];
        }
        return MyAnimationName.Win + this.idleNum.ToString("00");
    }

    private void Update()
    {
        if (GameManager.Instance.isStop)
        {
            this.PlayAnimation(MyAnimationName.Idle, 1f);
            return;
        }
        // During play, showNum and isPlayLose are cleared so the next break picks a new cheer and
        // plays the lose clip again.
        if (GameManager.Instance.State == GameManager.E_State.GAME)
        {
            this.UpdateState();
            if (this.showNum != -1)
            {
                this.showNum = -1;
            }
            this.isPlayLose = false;
            return;
        }
        if (GameManager.Instance.State == GameManager.E_State.Half)
        {
            this.idleDuration = 0f;
            E_MoveType moveType = this.actor.MoveType;
            // Actors still flying or dunking keep their state and animation. Others become Win or
            // Lose by comparing their team with the last winner.
            if (moveType != E_MoveType.Fly && moveType != E_MoveType.Dunk)
            {
                if (this.actor.teamType == GameManager.Instance.lastWinTeamType)
                {
                    moveType = E_MoveType.Win;
                    this.PlayAnimation(this.getShowName(), 1f);
                }
                else
                {
                    moveType = E_MoveType.Lose;
                    // The lose clip starts only once per break, so it is not restarted every
                    // frame.
                    if (!this.isPlayLose)
                    {
                        this.isPlayLose = true;
                        this.PlayAnimation(MyAnimationName.Lose, 1f);
                    }
                }
                this.actor.HideAllFx();
            }
            this.actor.MoveType = moveType;
        }
    }

    public void PlayDelayLose()
    {
        base.Invoke("PlayLose", 0.1f);
    }

    private void PlayLose()
    {
        this.PlayAnimation(MyAnimationName.Lose, 1f);
    }

    /// <summary>
    /// The choice is cached for 0.5 s so the held-ball hand does not flicker near quadrant edges.
    /// After normalising the yaw to 0 to 359, the ranges 90 to 179 and 270 to 359 count as left. A
    /// yaw of 100 is left and 200 is right.
    /// </summary>
    private bool isLeft()
    {
        if (this.leftTime < Time.time)
        {
            this.leftTime = Time.time + 0.5f;
            int angle = (int)this.actor.transform.localEulerAngles.y;
            angle = (angle % 360 + 360) % 360;
            if (angle < 90)
            {
                this.leftFlag = false;
            }
            else if (angle < 180)
            {
                this.leftFlag = true;
            }
            else if (angle < 270)
            {
                this.leftFlag = false;
            }
            else
            {
                this.leftFlag = true;
            }
        }
        return this.leftFlag;
    }

    /// <summary>
    /// Player team actors use the player skin. Any other team type uses the enemy skin.
    /// </summary>
    public int GetSkinId()
    {
        int result;
        if (this.actor.teamType == E_TeamType.Player)
        {
            result = GameManager.Instance.skinIdPlayer;
        }
        else
        {
            result = GameManager.Instance.skinIdEnemy;
        }
        return result;
    }

    public void StartShot()
    {
        base.StartCoroutine(this.ChangeRot());
    }

    /// <summary>
    /// The angle between the current facing and the basket direction chooses the shot. Below 70
    /// degrees the actor shoots up in place. From 70 to under 140 it moves along the left or right
    /// curve, depending on HelpUtil.isRight. From 140 up it uses the down curve.
    /// </summary>
    private IEnumerator ChangeRot()
    {
        this.actor.MoveType = E_MoveType.Shot;
        int skinId = this.GetSkinId();
        Vector3 dir = Vector3.zero;
        this.stPos = base.transform.position;
        this.stPos.y = 0f;
        if (this.actor.teamType == E_TeamType.Player)
        {
            dir = (HelpUtil.defPlayerPos - this.stPos).normalized;
        }
        else
        {
            dir = (HelpUtil.defEnemyPos - this.stPos).normalized;
        }
        Quaternion stRot = this.actor.transform.rotation;
        Quaternion aimRot = Quaternion.LookRotation(dir);
        float angle = Quaternion.Angle(stRot, aimRot);
        bool isCanMove = true;
        if (angle < 70f)
        {
            this.PlayAnimation(MyAnimationName.ShotUp, 1f);
            isCanMove = false;
        }
        else
        {
            if (angle < 140f)
            {
                if (!HelpUtil.isRight(this.actor.transform.forward, dir))
                {
                    this.shotNum = this.shotArry[skinId] * 3 + 1;
                    this.PlayAnimation(MyAnimationName.ShotLeft, 1f);
                    // The third argument is the basket direction turned 90 degrees about the
                    // vertical axis.
                    ShotAnimationPos.Instance.Init(this.stPos, dir, Quaternion.Euler(0f, 90f, 0f) * dir);
                }
                else
                {
                    this.shotNum = this.shotArry[skinId] * 3;
                    this.PlayAnimation(MyAnimationName.ShotRight, 1f);
                    ShotAnimationPos.Instance.Init(this.stPos, dir, Quaternion.Euler(0f, 90f, 0f) * dir);
                }
            }
            else
            {
                this.shotNum = this.shotArry[skinId] * 3 + 2;
                this.PlayAnimation(MyAnimationName.ShotDown, 1f);
                ShotAnimationPos.Instance.Init(this.stPos, dir, Quaternion.Euler(0f, 90f, 0f) * dir);
            }
        }
        float time = 0f;
        float len = 0.5f;
        float posLen = 2f;
        // Rotation blends to the basket over the first 0.5 s, while position follows the curve for
        // 2 s. The final snap, the 1 s wait and the return to Idle keep the actor in Shot for
        // about 3 s.
        while (time < posLen)
        {
            time += Time.deltaTime;
            if (time < len)
            {
                this.actor.transform.rotation = Quaternion.Lerp(stRot, aimRot, time / len);
            }
            if (isCanMove)
            {
                this.actor.transform.position = ShotAnimationPos.Instance.GetShotPos(this.shotNum, time);
            }
            yield return null;
        }
        this.actor.transform.rotation = aimRot;
        yield return new WaitForSeconds(1f);
        this.actor.MoveType = E_MoveType.Idle;
        yield break;
    }
}
