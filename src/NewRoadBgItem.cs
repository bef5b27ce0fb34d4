/*
 * Builds and scrolls an endless level map made of four road segments, each carrying twelve level
 * nodes. Every node has a 3D NewRoadObj placed on a segment marker and a UI NewRoadItem label that
 * follows that marker. Init lays out the segments, reads the saved level and scores, and labels
 * every node. Dragging or pressing any label moves the shared pivot along z, within the limits set
 * by ClampScrollZ. Each LateUpdate, UpdateItem moves a segment that has scrolled too far to the
 * other end and relabels it through ItemChange, so the same 48 nodes can show any range of levels.
 * ShowLevelUp animates the step from the previous level to the current one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _Scripts.UI._UIBase;

/// <summary>
/// 路面的脚本
/// </summary>
public class NewRoadBgItem : MonoBehaviour {

    /// <summary>
    /// The four segment objects from BgManager.roadBg; recycling moves them by changing their local
    /// z.
    /// </summary>
    [System.NonSerialized]
    private GameObject[] bgArry;

    /// <summary>
    /// Parent of every NewRoadItem label. FirstInit moves it by minus half the UI size, so label
    /// positions in the range 0..width and 0..height sit relative to the bottom-left corner.
    /// </summary>
    public Transform infoRoot;
    [System.NonSerialized]
    private Transform pivot;

    /// <summary>
    /// One RoadMarkPoint per segment; its markPoint, lineObjYellow and lineObjBlue arrays are
    /// indexed by the node number j, from 0 to 11.
    /// </summary>
    [System.NonSerialized]
    private RoadMarkPoint[] markPointArry;
    /// <summary>
    /// The node arrays are flat, with 48 entries; segment i, node j is stored at i*itemNum+j.
    /// </summary>
    [System.NonSerialized]
    public NewRoadItem[] roadItem;

    [System.NonSerialized]
    public NewRoadObj[] roadObj;

    [System.NonSerialized]
    public GameObject fxObj;


    private int bgNum = 4;  //路面总数
    private int itemNum = 12;  //大组里面小组的数
    /// <summary>
    /// nowItemNum splits each 12-node cycle into parts of 6. FirstInit turns this into nowItemH =
    /// 6*57/12 = 28.5, the z span ClampScrollZ allows for each part.
    /// </summary>
    private int nowItemNum = 6; //一组的大小
    private float nowItemH;

    /// <summary>
    /// Holds, per segment, how many 48-level cycles it has been moved forward. Segment i, node j
    /// shows level i*12+j+initArry[i]*48+1.
    /// </summary>
    private int[] initArry; //每次回收的编号

    /// <summary>
    /// Set to level/48 in Init; ClampScrollZ derives its upper z limit from it.
    /// </summary>
    private int nowRecyNum; //当前回收的组数
    private int aimRecyNum;  //目标回收的组数

    private int level; //当前的关卡

    /// <summary>
    /// Set to (level%48)/6 in Init; ClampScrollZ derives its lower z limit from it.
    /// </summary>
    private int nowPart; //当前的组数

    /// <summary>
    /// Lets ItemChange set nowHight only from the first node that matches level-1.
    /// </summary>
    private bool isInitHight;
    private float nowHight;

    /// <summary>
    /// A drag moves the pivot by delta.y*0.035 directly. On release, the last delta times 0.06 is
    /// added as a fling before the spring takes over.
    /// </summary>
    private float speedCoeffDrag = 0.035f;
    private float speedCoeffPress = 0.06f;

    /// <summary>
    /// The z length of one segment. Init places segments at 0, 57, 114 and 171, and recycling moves
    /// a segment by 4*57 = 228.
    /// </summary>
    private float itemH = 57;

    private List<int> scoreList;

    private bool isInit = false;

    /// <summary>
    /// 每段预设点的位置
    /// </summary>
    private float[] initHight;


    /// <summary>
    /// Runs only once, from the first Init. If itemNum is not a multiple of nowItemNum, it only
    /// logs, and nowItemH stays 0.
    /// </summary>
    private void FirstInit()
    {
        if (itemNum % nowItemNum == 0)
        {
            nowItemH = nowItemNum * itemH / itemNum;
        }
        else
        {
            Debug.Log("This is bug! "+itemNum+" "+ nowItemNum);
        }

        fxObj = BgManager.Instance.fxObj;

        initHight = new float[bgNum];
        for (int i = 0; i < bgNum; i++)
        {
            initHight[i] = i * itemH;
        }

        pivot = BgManager.Instance.bgRoot.transform;


        initArry = new int[bgNum];

        bgArry = new GameObject[bgNum];
        markPointArry = new RoadMarkPoint[bgNum];

        for (int i = 0; i < bgNum; i++)
        {
            bgArry[i] = BgManager.Instance.roadBg[i];
            markPointArry[i] = bgArry[i].GetComponent<RoadMarkPoint>();
        }

        GameObject roadItemObj = (GameObject)Resources.Load("UI/Item/NewRoadItem");

        GameObject roadObjObj = (GameObject)Resources.Load("Misc/roadObj");

        roadItem = new NewRoadItem[bgNum * itemNum];
        roadObj = new NewRoadObj[bgNum * itemNum];

        float uiHeight;
        float uiWidth;

        // Fits the UI to a 720x1280 reference size (0.5625 is 9/16). On screens taller than 16:9
        // the width stays 720 and the height grows; for example, 1080x2340 gives scale0 =
        // 1316.25/1080 = 1.21875 and uiHeight = 1560. Otherwise the height stays 1280 and the
        // width scales.
        float scale = (float)Screen.width / ((float)Screen.height * 0.5625f);
        float scale0 = 1 / ((float)Screen.width / ((float)Screen.height * 0.5625f));

        if ((float)Screen.height / (float)Screen.width > 1.7777778f)
        {
            uiHeight = scale0 * 1280f;
            uiWidth = 720f;
        }
        else
        {
            uiHeight = 1280f;
            uiWidth = 720f * scale;
        }

        infoRoot.localPosition = new Vector3(-uiWidth / 2, -uiHeight / 2, 0);

        // For each of the 48 nodes, a 3D object is parented to the segment marker and a label is
        // tied to that marker and object. Both drag and press on a label are routed to OnDrag and
        // OnPress, so dragging any label scrolls the map.
        for (int i = 0; i < bgNum; i++)
        {
            for (int j = 0; j < itemNum; j++)
            {
                GameObject obj = Instantiate(roadObjObj) as GameObject;
                obj.transform.parent = markPointArry[i].markPoint[j].transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                roadObj[i * itemNum + j] = obj.GetComponent<NewRoadObj>();

                GameObject go = Instantiate(roadItemObj) as GameObject;
                go.transform.parent = infoRoot;
                go.transform.localScale = Vector3.one;
                roadItem[i * itemNum + j] = go.GetComponent<NewRoadItem>();
                roadItem[i * itemNum + j].SetMarkPoint(markPointArry[i].markPoint[j].transform, uiHeight, uiWidth, obj);
                UIEventListener.Get(go).onDrag += onDragItem;
                UIEventListener.Get(go).onPress += onPressItem;
            }
        }
    }

    void onDragItem(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    void onPressItem(GameObject go, bool flag)
    {
        OnPress(flag);
    }

    /// <summary>
    /// Can be called again. Each call resets segment positions, the level, the cycle counters and
    /// the pivot, but skips the one-time setup.
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            FirstInit();
        }

        for (int i = 0; i < bgNum; i++)
        {
            bgArry[i].transform.localPosition = new Vector3(0, 0, initHight[i]);
        }

        scoreList = new List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));

        level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);
        // For example, level 20 gives nowPart (20%48)/6 = 3 and cycle 0, while level 50 gives part
        // 0 and cycle 1. All four segments start on that cycle.
        nowPart = (level % (bgNum * itemNum)) / (nowItemNum);

        nowRecyNum = level / (bgNum * itemNum);

        initArry[0] = nowRecyNum;
        initArry[1] = nowRecyNum;
        initArry[2] = nowRecyNum;
        initArry[3] = nowRecyNum;

        isInitHight = false;

        // ItemChange also records nowHight from the node that shows level-1.
        for (int i = 0; i < bgNum; i++)
        {
            ItemChange(i);
        }


        // When level is a multiple of 48, level-1 belongs to the previous cycle, so no node
        // matched it. nowHight then falls back to -10.
        if (level % (itemNum * bgNum) == 0)
        {
            isInitHight = true;
            nowHight = -10f;
        }

        // For levels 1 to 3 the pivot stays at 0. Otherwise it moves to -nowHight so the current
        // node comes into view.
        if (level > 3)
        {
            pivot.localPosition = new Vector3(0, 0, -nowHight);
        }
        else
        {
            pivot.localPosition = Vector3.zero;
        }

        UpdateItem();

        // The flag is cleared before the coroutine starts, so the level-up animation plays once
        // per flag.
        if (GameManager.Instance.isShowTaskLevel)
        {
            GameManager.Instance.isShowTaskLevel = false;
            StartCoroutine(ShowLevelUp());
        }
    }

    private int flagX;
    private int flagY;

    private bool isInChange;

    /// <summary>
    /// Indices wrap around the 48 nodes: level 1 gives previous index 47 and current index 0; level
    /// 13 gives 11 and 12.
    /// </summary>
    IEnumerator ShowLevelUp()
    {
        ShellManager.Instance.boxObj.SetActive(true);

        int preLevelIndex = ((level - 2) + bgNum * itemNum) % (bgNum * itemNum);
        int nowLevelIndex = ((level - 1) + bgNum * itemNum) % (bgNum * itemNum);

        // Blocks input with boxObj and this object's collider. isInChange also pauses recycling in
        // LateUpdate, so the two indices stay on the same nodes for the whole animation.
        isInChange = true;
        GetComponent<BoxCollider>().enabled = false;

        fxObj.transform.parent = roadObj[preLevelIndex].transform;
        fxObj.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(1f);

        GameCamera.Instance.nowPoint = roadObj[preLevelIndex].transform.position;
        GameCamera.Instance.CameraBehaviour.SwitchReadySp();
        
        yield return new WaitForSeconds(1f);

        roadObj[preLevelIndex].Set(level - 1,level);

        // scoreList holds two entries per finished level, so the scores for level-1 are at
        // (level-2)*2 and the next index. If the list is too short, the node shows 1 and 0.
        if ((level-1) * 2 <= scoreList.Count)
        {
            roadItem[preLevelIndex].SetIndex(level - 1, level, scoreList[(level - 2) * 2], scoreList[(level - 2) * 2 + 1]);
        }
        else
        {
            roadItem[preLevelIndex].SetIndex(level-1, level, 1, 0);
        }

        GameCamera.Instance.nowPoint = roadObj[nowLevelIndex].transform.position;
        GameCamera.Instance.CameraBehaviour.SwitchReadySp();

        yield return new WaitForSeconds(0.5f);

        // flagX and flagY were recorded by ItemChange for the node of level-1; its line turns from
        // yellow to blue here.
        markPointArry[flagX].lineObjYellow[flagY].SetActive(false);
        markPointArry[flagX].lineObjBlue[flagY].SetActive(true);

        roadObj[nowLevelIndex].Set(level, level);
        roadItem[nowLevelIndex].SetIndex(level, level, 1, 0);

        fxObj.transform.parent = roadObj[nowLevelIndex].transform;
        fxObj.transform.localPosition = Vector3.zero;

        yield return new WaitForSeconds(1.5f);

        GameCamera.Instance.CameraBehaviour.SwitchReady();

        GetComponent<BoxCollider>().enabled = true;
        ShellManager.Instance.boxObj.SetActive(false);
        isInChange = false;
    }



    private Vector2 lastTouch;

    private float speedX;
    private float speedZ;


    private float fz;
    /// <summary>
    /// Only delta is used to move the pivot; for example, a 100-unit vertical drag moves it 3.5 on
    /// z. The clamp allows a small overshoot, and any running SpringPosition is disabled so it does
    /// not pull against the drag.
    /// </summary>
    public void OnDrag(Vector2 delta)
    {
        Vector2 pos = (Vector2)UICamera.currentCamera.ScreenToWorldPoint((Vector3)UICamera.lastEventPosition);
        Vector2 change = pos - lastTouch;
        lastTouch = pos;

        speedX = Mathf.Lerp(speedX, change.x / Time.fixedDeltaTime, 1);
        speedZ = Mathf.Lerp(speedZ, change.y / Time.fixedDeltaTime, 1);


        speedX = delta.x;
        speedZ= delta.y;

        Vector3 pp = pivot.localPosition;

        pp.z += (speedZ * speedCoeffDrag);
        fz = pp.z;
        ClampScrollZ(ref fz, true);
        pp.z = fz;
        pivot.localPosition = pp;

        SpringPosition spring = pivot.GetComponent<SpringPosition>();
        if (spring != null)
        {
            spring.enabled = false;
        }
    }

    /// <summary>
    /// Pressing clears speedZ, so a tap without a drag adds no fling. Releasing adds the last drag
    /// delta times 0.06 and clamps the result to the strict limits. A spring of strength 4, which
    /// ignores Time.timeScale, then carries the pivot there.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            speedZ = 0;
            lastTouch = (Vector2)UICamera.currentCamera.ScreenToWorldPoint((Vector3)UICamera.lastEventPosition);
        }
        else
        {
            Vector3 pp = pivot.transform.localPosition;
            fz = pivot.transform.localPosition.z + (speedZ * speedCoeffPress);
            ClampScrollZ(ref fz);
            pp.z = fz;
            var spring = SpringPosition.Begin(pivot.gameObject, pp, 4);
            spring.ignoreTimeScale = true;
        }
    }

    /// <summary>
    /// 检查路的纹理
    /// </summary>
    /// <param name="i"></param>
    private void ItemChange(int i)
    {
        // The start object is shown only while segment 0 is on cycle 0.
        if (i == 0)
        {
            if (initArry[i] == 0)
            {
                BgManager.Instance.startObj.SetActive(true);
            }
            else
            {
                BgManager.Instance.startObj.SetActive(false);
            }
        }

        // A segment with a negative counter keeps the labels it already has.
        if (initArry[i] >= 0)
        {
            for (int j = 0; j < itemNum; j++)
            {
                if (i * itemNum + j + initArry[i] * (itemNum * bgNum) == level - 1 && !isInitHight)
                {
                    isInitHight = true;
                    // nowHight is the segment's base z plus the marker's z inside the segment,
                    // minus 11.
                    nowHight = i * itemH + roadObj[i * itemNum + j].transform.parent.localPosition.z - 11f;
                }

                // nowNum is the 1-based level this node shows. Scores for level n are at 2n-2 and
                // 2n-1 in scoreList, so levels above Count/2 get the default 1 and 0. While a
                // level-up is pending, nodes are drawn against level-1, and ShowLevelUp moves them
                // forward later.
                int nowNum = i * itemNum + j + initArry[i] * (itemNum * bgNum) + 1;

                if (GameManager.Instance.isShowTaskLevel)
                {
                    roadObj[i * itemNum + j].Set(nowNum, level-1);
                }
                else
                {
                    roadObj[i * itemNum + j].Set(nowNum, level);
                }


                //关卡和奖励##########
                if (nowNum > scoreList.Count / 2 || nowNum == 0)
                {
                    roadItem[i * itemNum + j].SetIndex(nowNum, level, 1, 0);
                }
                else
                {
                    if (GameManager.Instance.isShowTaskLevel)
                    {
                        roadItem[i * itemNum + j].SetIndex(nowNum, level-1, scoreList[(nowNum - 1) * 2], scoreList[(nowNum - 1) * 2 + 1]);
                    }
                    else
                    {
                        roadItem[i * itemNum + j].SetIndex(nowNum, level, scoreList[(nowNum - 1) * 2], scoreList[(nowNum - 1) * 2 + 1]);
                    }
                    
                }
                //###################

                if (nowNum % (bgNum * itemNum) == level % (bgNum * itemNum))
                {
                    // Only the node matching level (mod 48) can hold the effect. It is shown there
                    // when the cycle matches and hidden when this segment shows another cycle.
                    if (nowNum == level)
                    {
                        fxObj.SetActive(true);
                        fxObj.transform.parent = roadObj[i * itemNum + j].transform;
                        fxObj.transform.localPosition = Vector3.zero;
                    }
                    else
                    {
                        fxObj.SetActive(false);
                    }
                }

                // Passed levels get the blue line and later ones the yellow line. While a level-up
                // is pending, the node of level-1 stays yellow and its position is kept for
                // ShowLevelUp.
                if (nowNum < level)
                {
                    if (GameManager.Instance.isShowTaskLevel&&nowNum==level-1)
                    {
                        flagX = i;
                        flagY = j;

                        markPointArry[i].lineObjYellow[j].SetActive(true);
                        markPointArry[i].lineObjBlue[j].SetActive(false);

                    }
                    else
                    {
                        markPointArry[i].lineObjYellow[j].SetActive(false);
                        markPointArry[i].lineObjBlue[j].SetActive(true);
                    }


                }
                else
                {
                    markPointArry[i].lineObjYellow[j].SetActive(true);
                    markPointArry[i].lineObjBlue[j].SetActive(false);
                }

            }


        }
    }



    private float bgHight;

    /// <summary>
    /// 更新节点位置
    /// </summary>
    private void UpdateItem()
    {

        // bgHight is the segment's z after the pivot offset. Below -171, the segment jumps 228
        // forward and shows the next 48 levels. For example, a segment at 0 with the pivot at -172
        // moves to 228 and then shows levels 49 to 60. Above 77, the counter is decremented, and
        // the segment moves back only while the counter is still 0 or more.
        for (int i = 0; i < bgNum; i++)
        {
            bgHight = bgArry[i].transform.localPosition.z + pivot.transform.localPosition.z;
            if (bgHight < -3 * itemH)
            {
                bgArry[i].transform.localPosition = new Vector3(0, 0, bgArry[i].transform.localPosition.z + bgNum * itemH);
                initArry[i]++;
                ItemChange(i);
            }
            else if (bgHight > itemH + 20)
            {
                initArry[i]--;
                if (initArry[i] >= 0)
                {
                    bgArry[i].transform.localPosition = new Vector3(0, 0, bgArry[i].transform.localPosition.z - bgNum * itemH);
                    ItemChange(i);
                }
            }
        }



    }

    void LateUpdate()
    {
        // Recycling is paused during ShowLevelUp; the label tween keeps running.
        if (!isInChange)
        {
            UpdateItem();
        }

        UpdateItemTween();
    }

    private int tweenNum;
    float tweenTime=0f;

    /// <summary>
    /// Every 0.2 s this replays the tween of node column tweenNum on all four segments, then steps
    /// to the next column. One pass over the 12 columns takes 2.4 s.
    /// </summary>
    private void UpdateItemTween()
    {
        tweenTime += Time.deltaTime;
        if (tweenTime > 0.2f)
        {
            tweenTime = 0;
            for (int i = 0; i < bgNum; i++)
            {
                roadItem[tweenNum+i* itemNum].tweener.ResetToBeginning();
                roadItem[tweenNum+i* itemNum].tweener.PlayForward();
            }
            tweenNum++;
            if (tweenNum == itemNum)
                tweenNum = 0;
        }
        
    }


    private void ClampScrollZ(ref float y, bool isDrag=false)
    {
        // minZ is -(28.5*(nowPart+1))-3, cut to an int; for level 20 (part 3) that is -117. maxZ
        // is nowRecyNum*228, so it is 0 on cycle 0. While dragging, the pivot can go 5 past maxZ
        // and 10 past minZ. On release, it is held to the strict range.
        int minZ = (int)(-nowItemH * (nowPart + 1) - 3f);
        int maxZ = nowRecyNum * bgNum * (int)itemH;

        if (isDrag)
        {
            if (y > maxZ + 5)
                y = maxZ + 5;

            if (y < minZ - 10)
                y = minZ - 10;
        }
        else
        {
            if (y > maxZ)
                y = maxZ;

            if (y < minZ)
                y = minZ;

        }

    }



}
