/*
 * Runs the shot timing bar: a thumb moves along a 554-unit bar, and its x when ClickAction fires
 * is graded against the CSV perfect (green) and good (blue) zones. The grade goes to
 * Ball.ShotAction. When Platform.GetVersion33() is 0, the thumb moves right once at a fixed speed.
 * Otherwise it swings back and forth along an animation curve in unscaled time and fires by itself
 * after a set number of sweeps. In tutorial step 1, the thumb pauses mid-zone and the result is
 * forced to perfect.
 */
using UnityEngine;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;


public class ShotItem : MonoBehaviour {

    public GameObject thumb;
    public GameObject green;
    public GameObject blue;

    private float allH = 554f;
    private bool isLeft;
    private float leftX;
    private float rightX;
    private Dial data;
    private int level;

    private float waitTime;
    private float realDeltaTime;
  
    public AnimationCurve[] curve;


    /// <summary>
    /// 关键点的坐标
    /// </summary>
    private int pL, pR, gL, gR;
   
    /// <summary>
    /// 时间0时的点
    /// </summary>
    private float finshPointX;

    /// <summary>
    /// 正在显示的标尺
    /// </summary>
    private int nowShowIndex;

    private float shotAimTime;

    /// <summary>
    /// The sweep after which the swing fires by itself, per curve index. All three values are odd,
    /// so each falls on a return sweep.
    /// </summary>
    private int[] shotAimNum = { 5, 3, 1 };

    private bool isInTutorial;

    private float speed; //每秒走多远

    private Vector3 pos;

    private float clickTime = 1f;
    private float realTime = 1f;

    private float shotTime = 0.9f;

    private bool isTutorial;  //是否在教程中
    public bool isStop;       //停止移动

    private bool isClick;     //是否被点击了


    private void Awake()
    {
        // The bar spans -277 to 277 around its centre.
        leftX = -allH / 2;
        rightX = allH / 2;
    }


    public void Show()
    {
        waitTime = 0f;

        realDeltaTime = 0f;

        gameObject.SetActive(true);
        level = GameManager.Instance.modeManager.GetLevel();
        // With clickTime 1 and realTime 1, the time scale is 1 and the thumb crosses 554 units in
        // one second.
        if (Platform.GetVersion33() == 0)
        {
            Time.timeScale = realTime / clickTime;
            //一秒走几下
            speed = allH / clickTime;         
        }
        else
        {
            // After 0.5 s, SetTime almost freezes game time unless a click or the tutorial
            // prevents it. finshPointX is a CSV percentage placed on the bar; for example, 50 maps
            // to x = 0.
            nowShowIndex = HelpUtil.shotIndex;
            shotAimTime = GlobalCsv.Get().tableTime[nowShowIndex];
            Invoke("SetTime", 0.5f);
            speed = allH;
            finshPointX = CsvUtils.GetFinalPoint(level).final_point* allH/100+leftX;
        }

        thumb.transform.localPosition = new Vector3(leftX, 0, 0);

        pos.x = leftX;

        isLeft = true;

        data = CsvUtils.GetDial(level);
        // Zone starts are percentages of the bar; for example, perfect_begin 40 maps to
        // 40*5.54-277 = -55.4. The widths are (end-begin) percent of 554, with heights 70 and 50.
        green.transform.localPosition = new Vector3(data.perfect_begin * allH/100+ leftX, 0, 0);
        blue.transform.localPosition = new Vector3(data.good_begin*allH/100 + leftX, 0, 0);

        green.GetComponent<UISprite>().SetDimensions((int)((data.perfect_end - data.perfect_begin) * allH / 100), 70);
        blue.GetComponent<UISprite>().SetDimensions((int)((data.good_end - data.good_begin) * allH / 100), 50);

        // The zone edges are cut to ints; GetAns and the tutorial midpoint compare against them.
        pL = (int)(data.perfect_begin * allH / 100 + leftX);
        pR = (int)(data.perfect_end * allH / 100 + leftX);
        gL = (int)(data.good_begin * allH / 100 + leftX);
        gR = (int)(data.good_end * allH / 100 + leftX);

        isTutorial = false;
        isStop = false;
        isClick = false;

        isInTutorial = false;
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            if (GameManager.Instance.modeManager.tutorNum == 1)
            {
                isInTutorial = true;
                isTutorial = true;
            }
        }

    }


    private void SetTime()
    {
        if (!isInTutorial)
        {
            if (!isClick)
                Time.timeScale = 0.0001f;
        }

    }



    void Update()
    {
        // waitTime uses scaled time and realDeltaTime uses unscaled time. The swing follows
        // realDeltaTime, so it keeps moving while the time scale is 0.0001.
        waitTime += Time.deltaTime;
        realDeltaTime += Time.unscaledDeltaTime;

        if (isStop)
        {
            return;
        }

        if (Platform.GetVersion33() == 0)
        {
            // In this mode the thumb only moves right and fires by itself once it passes the right
            // end.
            if (isLeft)
            {
                pos.x += Time.unscaledDeltaTime * speed;
                if (isTutorial && pos.x > (pL + pR) / 2f)
                {
                    Time.timeScale = 0.0001f;
                    isTutorial = false;
                    isStop = true;
                }
                if (pos.x > rightX)
                {
                    ClickAction();
                }
            }

            thumb.transform.localPosition = pos;
        }
        else
        {
            // first counts the sweeps already finished, and the second value is progress in the
            // current sweep in steps of 1/10000. For example, shotAimTime 0.8 and 2.0 s give first
            // = 2 and progress 5000, so the curve is read at 0.5. Even sweeps go left to right;
            // odd sweeps read the curve backwards.
            int sencond = GetSecondNum(realDeltaTime);
            int first = GetFirstNum(realDeltaTime);

            if (first % 2 == 0)
            {
                pos.x = curve[nowShowIndex].Evaluate(sencond * 1.0f / baseNum) * allH + leftX;
                if (isTutorial && pos.x > (pL + pR) / 2f)
                {
                    Time.timeScale = 0.0001f;
                    isTutorial = false;
                    isStop = true;
                }
            }
            else
            {
                pos.x = curve[nowShowIndex].Evaluate(1 - sencond * 1.0f / baseNum) * allH + leftX;

                // On the target sweep the shot fires once the thumb passes left of finshPointX; on
                // any later sweep it fires at once.
                if (pos.x < finshPointX && first == shotAimNum[nowShowIndex])
                {
                    ClickAction();
                }
                else if (first > shotAimNum[nowShowIndex])
                {
                    ClickAction();
                }
            }

            thumb.transform.localPosition = pos;
        }


    }

    /// <summary>
    /// Restores normal time. In the swing mode the bar stays visible, stopped, until Shot hides it.
    /// </summary>
    public void Hide()
    {
        Time.timeScale = 1f;
        if (Platform.GetVersion33() == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            isStop = true;
        }

    }

    /// <summary>
    /// Ignored during the tutorial pause and after the first accepted call. The shot waits until at
    /// least 0.9 s of waitTime has passed; for example, a click at 0.3 s shoots 0.6 s later.
    /// </summary>
    public void ClickAction()
    {
        if (isTutorial)
        {
            return;
        }

        if (isClick)
        {
            return;
        }

        isClick = true;

        Hide();


        if (waitTime > shotTime)
        {
            Shot();
        }
        else
        {
            Invoke("Shot", shotTime - waitTime);
        }

    }


    void Shot()
    {
        // The swing-mode bar is hidden here because Hide only stopped it.
        if (Platform.GetVersion33() == 1)
        {
            gameObject.SetActive(false);
        }

        int res = GetAns();

        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            if (GameManager.Instance.modeManager.tutorNum == 1)
            {
                res = 1;
            }
        }

        Ball.Instance.ShotAction(res);
    }


    /// <summary>
    /// Returns 1 for perfect, 3 or 2 inside the good zone, and 0 outside. The perfect zone is
    /// checked first, so any overlap counts as perfect. Random.Range(0, 100) gives 0 to 99, so a
    /// frame_hit_rate of 30 gives 3 about 30% of the time.
    /// </summary>
    public int GetAns()
    {
        int res;
        //Perfect
        if (pos.x >= pL && pos.x <= pR)
        {
            res= 1;
        }
        else
        {
            if (pos.x >= gL && pos.x <= gR)
            {
                Shoot shootData = CsvUtils.GetShoot(level);
                int ran = Random.Range(0, 100);
                if (ran < shootData.frame_hit_rate)
                {
                    res= 3;
                }
                else
                {
                    res= 2;
                }
            }
            else
            {
                res= 0;
            }
        }
        return res;
    }

    /// <summary>
    /// 获取秒级别
    /// </summary>
    private int GetSecondNum(float num)
    {
        // This is the fraction of the current sweep, scaled by baseNum and cut to an int.
        int firstNum = GetFirstNum(num);
        int secList = (int)((num - (firstNum * shotAimTime)) / shotAimTime * baseNum);
        return secList;
    }

    private int GetFirstNum(float num)
    {
        return Mathf.FloorToInt(num / shotAimTime);
    }

    private int baseNum = 10000;


}
