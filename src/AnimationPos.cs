/*
 * Moves a dunking player along one of four sets of animation curves so that a chosen move reaches
 * a given aim point, with interpolated touch offsets layered on top. GetType splits a global move
 * index into a set and a local curve index, and the dunk table id is that global index plus one.
 * Init caches each curve's full distance, InitDunk loads one move's touch frames and offsets,
 * SetScaleAndDir derives the scale, direction and a virtual origin, and GetDunkPos then returns
 * the position for a given time. Frames become seconds by dividing by 30.
 */
using DG.Tweening;
using _Scripts.CsvDataUtil;
using UnityEngine;

public class AnimationPos : MonoBehaviour
{
    public AnimationCurve[] threeArry = null;//三分球动作数组
    public AnimationCurve[] fiveArry = null;//五分球动作数组
    public AnimationCurve[] threeGirlArry = null;//三分球动作数组
    public AnimationCurve[] fiveGirlArry = null;//五分球动作数组
    private float[] threeDis = null;//三分球每个动作长度数组
    private float[] fiveDis = null;//五分球每个动作长度数组
    private float[] threeGirlDis = null;//三分球每个动作长度数组
    private float[] fiveGirlDis = null;//五分球每个动作长度数组
    private int[] touchPoint;//触球时间
    private Vector3[] touchOffset;//触球偏移
    private float dunkLen;//动作时间
    private Vector3 stPos;//出手点位置
    private Vector3 aimPos;//目标点位置
    private float scale;//动作缩放倍数
    private Vector3 speedDir;//动作的Y轴方向
    private Vector3 pos;//动作矫正后我的位置
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one callers reach.
    /// </summary>
    public static AnimationPos Instance = null;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // Each cached value is the curve at the move's full length, dunkActFrame / 30 seconds, and
        // later divides curve values into fractions of the whole move. It must run after the four
        // curve arrays are assigned and before any ratio is taken.
        threeDis = new float[threeArry.Length];
        fiveDis = new float[fiveArry.Length];
        threeGirlDis = new float[threeGirlArry.Length];
        fiveGirlDis = new float[fiveGirlArry.Length];
        for (int i = 0; i < threeArry.Length; i++)
        {
            threeDis[i] = threeArry[i].Evaluate(CsvUtils.GetDunk(i + 1).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < fiveArry.Length; i++)
        {
            // The offsets 7, 17 and 19 match GetType's starts of 6, 16 and 18, so each local index
            // maps back to its global index plus one.
            fiveDis[i] = fiveArry[i].Evaluate(CsvUtils.GetDunk(i + 7).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < threeGirlArry.Length; i++)
        {
            threeGirlDis[i] = threeGirlArry[i].Evaluate(CsvUtils.GetDunk(i + 17).dunkActFrame / 30.0f);
        }
        for (int i = 0; i < fiveGirlArry.Length; i++)
        {
            fiveGirlDis[i] = fiveGirlArry[i].Evaluate(CsvUtils.GetDunk(i + 19).dunkActFrame / 30.0f);
        }
    }

    /// <summary>
    /// 测试代码,直接放在篮筐处触球
    /// </summary>

    public void TestAction(int tnum)
    {
        GetType(tnum);
        // Backs off by the curve distance up to the first touch frame, so the first touch lands at
        // defPlayerPos.z minus 6. InitDunk must have run first, because touchPoint is read here.
        float targetPos = HelpUtil.defPlayerPos.z - 6.0f;
        if (type == 1)
        {
            targetPos -= threeArry[num].Evaluate(touchPoint[0] / 30.0f);
        }
        else if (type == 2)
        {
            targetPos -= fiveArry[num].Evaluate(touchPoint[0] / 30.0f);
        }
        else if (type == 3)
        {
            targetPos -= threeGirlArry[num].Evaluate(touchPoint[0] / 30.0f);
        }
        else
        {
            targetPos -= fiveGirlArry[num].Evaluate(touchPoint[0] / 30.0f);
        }
        GameManager.Instance.actorList[0].transform.position = new Vector3(0, 0, targetPos);
    }

    /// <summary>
    /// 获取当前力度下的出手点位置
    /// </summary>
    public Vector3 GetDunkPos(int tnum, float currentTime)
    {
        GetType(tnum);
        float ratio = 0.0f;
        float disNum = 0;
        if (type == 1)
        {
            disNum = threeArry[num].Evaluate(currentTime);
            // This is the fraction of the full distance covered at currentTime: a curve value of
            // 1.5 against a full distance of 3.0 gives 0.5.
            ratio = disNum / threeDis[num];
        }
        else if (type == 2)
        {
            disNum = fiveArry[num].Evaluate(currentTime);
            ratio = disNum / fiveDis[num];
        }
        else if (type == 3)
        {
            disNum = threeGirlArry[num].Evaluate(currentTime);
            ratio = disNum / threeGirlDis[num];
        }
        else
        {
            disNum = fiveGirlArry[num].Evaluate(currentTime);
            ratio = disNum / fiveGirlDis[num];
        }
        // Used when currentTime falls in no segment, that is at or past dunkLen or below zero. A
        // move with no touch frames throws here.
        offsetPos = touchOffset[touchOffset.Length - 1]; ;//默认位置,防止没有一个动作
        preTime = 0;//前个时间
        preOffset = Vector3.zero;//前一个偏移
        // Walks a piecewise-linear path from (0, zero) through each touch frame's offset to
        // (dunkLen, zero), and i runs one past the last touch to build the closing segment. For
        // touch frames {15, 30} with y offsets 0.2 and 0.4, t = 0.25 lies in [0, 0.5) and gives y
        // 0.1.
        for (int i = 0; i <= touchPoint.Length; i++)
        {
            float aimTime = 0.0f;//获取的时间
            Vector3 aimOffset;//下一个补偿的值
            if (i < touchPoint.Length)
            {
                aimTime = touchPoint[i] / 30.0f;
                aimOffset = touchOffset[i];
            }
            else//不存在，插值所需另一个点
            {

                aimTime = dunkLen;
                aimOffset = Vector3.zero;
            }
            // A segment holds its start time, so time zero and a time exactly on a touch frame
            // are interpolated too.
            if (currentTime >= preTime && currentTime < aimTime)
            {
                // The half-open test guarantees aimTime > preTime here, so a touch frame of 0 or a
                // repeated frame never divides by zero.
                float ratioTime = (currentTime - preTime) / (aimTime - preTime);
                offsetPos = preOffset + ratioTime * (aimOffset - preOffset);
                break;
            }

            preOffset = aimOffset;
            preTime = aimTime;
        }
        // Before the first touch the path is scaled from stPos by lenX and lenZ, so when ratio
        // equals the ratio stored by SetScaleAndDir, x and z reach aimPos. The z offset times 3 is
        // pushed along speedDir, and the y offset times 3 becomes the height.
        if (currentTime < touchPoint[0] / 30.0f)
        {
            pos.x = stPos.x + lenX * ratio + offsetPos.z * 3 * speedDir.x;
            pos.y = offsetPos.y * 3;
            pos.z = stPos.z + lenZ * ratio + offsetPos.z * 3 * speedDir.z;
        }
        else if (currentTime > touchPoint[touchPoint.Length - 1] / 30.0f)
        {
            pos.x = fakeX + disNum * speedDir.x;
            pos.y = 0.5f;
            pos.z = fakeZ + disNum * speedDir.z;
        }
        else
        {
            pos.x = fakeX + disNum * speedDir.x + offsetPos.z * 3 * speedDir.x;
            pos.y = offsetPos.y * 3;
            pos.z = fakeZ + disNum * speedDir.z + offsetPos.z * 3 * speedDir.z;
        }
        return pos;
    }

    /// <summary>
    /// 获得当前力度下的长度和方向
    /// </summary>
    public void SetScaleAndDir(int num, float progress, Vector3 stPos, Vector3 aimPos)
    {
        ratio = GetRatio(num, progress);//存储上来避免太多GetRatio
        // Stretches the whole move so the given progress covers exactly stPos to aimPos: an x gap
        // of 2 with a ratio of 0.5 gives lenX 4.
        lenX = (aimPos.x - stPos.x) / ratio;
        lenZ = (aimPos.z - stPos.z) / ratio;
        this.stPos = stPos;
        this.aimPos = aimPos;
        speedDir = (aimPos - stPos).normalized;
        // Reads touchPoint[0], so InitDunk must come first, and it also needs speedDir, which is
        // set just above.
        GetAimPos(num);
    }

    /// <summary>
    /// 得到目标点离中心的模拟目标点
    /// </summary>
    float lenX = 0;//每个人脚的长度是固定的，防止浮点数精度问题咋就想到这种最蠢的方法QAQ
    float lenZ = 0;
    float fakeX = 0;
    float fakeZ = 0;
    float ratio;
    /// <summary>
    /// Puts the virtual origin fakeX/fakeZ behind aimPos by the curve distance at the first touch,
    /// so GetDunkPos's unscaled path reaches aimPos exactly at that touch. A distance of 1.2 along
    /// (0, 0, 1) gives fakeZ = aimPos.z - 1.2.
    /// </summary>
    private void GetAimPos(int tnum)
    {
        GetType(tnum);
        if (type == 1)
        {
            float tempLen = threeArry[num].Evaluate(touchPoint[0] / 30.0f);
            fakeX = aimPos.x - tempLen * speedDir.x;
            fakeZ = aimPos.z - tempLen * speedDir.z;
        }
        else if (type == 2)
        {
            float tempLen = fiveArry[num].Evaluate(touchPoint[0] / 30.0f);
            fakeX = aimPos.x - tempLen * speedDir.x;
            fakeZ = aimPos.z - tempLen * speedDir.z;
        }
        else if (type == 3)
        {
            float tempLen = threeGirlArry[num].Evaluate(touchPoint[0] / 30.0f);
            fakeX = aimPos.x - tempLen * speedDir.x;
            fakeZ = aimPos.z - tempLen * speedDir.z;
        }
        else
        {
            float tempLen = fiveGirlArry[num].Evaluate(touchPoint[0] / 30.0f);
            fakeX = aimPos.x - tempLen * speedDir.x;
            fakeZ = aimPos.z - tempLen * speedDir.z;
        }
    }

    /// <summary>
    /// 获取当前力度下的比例 与cvs无关固定过去即可
    /// </summary>
    private float GetRatio(int tnum, float progress)
    {
        GetType(tnum);
        if (type == 1)
        {
            return threeArry[num].Evaluate(progress) / threeDis[num];
        }
        else if (type == 2)
        {
            return fiveArry[num].Evaluate(progress) / fiveDis[num];
        }
        else if (type == 3)
        {
            return threeGirlArry[num].Evaluate(progress) / threeGirlDis[num];
        }
        else
        {
            return fiveGirlArry[num].Evaluate(progress) / fiveGirlDis[num];
        }

    }

    /// <summary>
    /// 初始化当前动作的长度 帧数 与偏移
    /// </summary>
    /// <param name="dunkId"></param>
    public void InitDunk(int dunkId)
    {
        // Replaces the current move's state. Each offsetNum pair becomes (0, y, z) divided by 100,
        // giving one offset for each touch frame.
        dunkLen = CsvUtils.GetDunk(dunkId).dunkActFrame / 30.0f;
        touchPoint = CsvUtils.GetDunk(dunkId).touchFrame;
        touchOffset = new Vector3[touchPoint.Length];
        for (int i = 0; i < touchOffset.Length; i++)
        {
            touchOffset[i] = new Vector3(0, CsvUtils.GetDunk(dunkId).offsetNum[i][0] / 100f, CsvUtils.GetDunk(dunkId).offsetNum[i][1] / 100f);
        }
    }

    private int num = 0;
    private int type = 1;
    /// <summary>
    /// Maps 0–5 to set 1, 6–15 to set 2 minus 6, 16–17 to set 3 minus 16, and 18 and up to set 4
    /// minus 18, so 17 gives type 3, num 1. The results stay in shared fields that the caller reads
    /// straight after.
    /// </summary>
    private void GetType(int tnum)
    {
        type = 1;
        num = tnum;
        if (num >= 18)
        {
            type = 4;
            num = num - 18;
        }
        else if (num >= 16)
        {
            type = 3;
            num = num - 16;
        }
        else if (num >= 6)
        {
            type = 2;
            num = num - 6;
        }
    }

    /// <summary>
    /// 补偿获取变量
    /// </summary>
    private Vector3 offsetPos = new Vector3(0, 0, 0);//最后使用的补偿
    private float preTime = 0.0f;
    private Vector3 preOffset = new Vector3(0, 0, 0);
}
