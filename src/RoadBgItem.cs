/*
 * Shows a vertically scrolling level map built from three background panels, each carrying six
 * road markers, so one full cycle covers 18 levels. Init reads the saved level and scores, places
 * the panels, fills every marker through ItemChange and scrolls the pivot to the current level,
 * optionally through a level-up animation. Dragging moves the pivot and releasing springs it to a
 * clamped target. Each LateUpdate, UpdateItem shifts any panel that scrolled too far by three
 * panel heights and refills it with the next or previous cycle, so the three panels repeat without
 * end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadBgItem : MonoBehaviour
{
    public Transform pivot;
    float speedX;
    float speedY;
    Vector2 lastTouch;
    float fy;
    /// <summary>
    /// Starting y of the three panels; each sits one panel height h above the previous (950 + 1572
    /// = 2522).
    /// </summary>
    int[] initHight = { 950, 2522, 4094 };
    float speedCoeff = 20f;
    /// <summary>
    /// Height of one panel; three panels span 3 * h = 4716, the distance a panel jumps when
    /// recycled.
    /// </summary>
    int h = 1572;
    public GameObject[] bgArry;
    public Transform[] markPoint;
    public LineItem[] lineArry;

    [System.NonSerialized]
    public RoadItem[] roadItem;

    public GameObject lockObj;
    public UIWidget widget;

    public GameObject fxObj;
    int nowRecyNum;
    int aimRecyNum;
    int level;
    int nowPart;
    int aimPart;
    float nowHight;

    /// <summary>
    /// Runs once and creates 18 markers, six per panel at the markPoint positions, so marker i * 6
    /// + j belongs to panel i, slot j.
    /// </summary>
    void FirstInit()
    {
        initArry = new int[3];
        GameObject itemObj = Resources.Load("UI/Item/RoadItem") as GameObject;
        roadItem = new RoadItem[18];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                GameObject obj = Instantiate(itemObj) as GameObject;
                obj.transform.parent = bgArry[i].transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = markPoint[j].transform.localPosition;
                roadItem[i * 6 + j] = obj.GetComponent<RoadItem>();
            }
        }
    }

    bool isInit = false;
    List<int> scoreList;
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;
            FirstInit();
        }

        for (int i = 0; i < 3; i++)
        {
            bgArry[i].transform.localPosition = new Vector3(0, initHight[i], 0);
        }
        scoreList = new List<int>(LocalDataManager.GetIntArray(LocalDataType.TaskScore));
        level = LocalDataManager.GetLocalData(LocalDataType.TaskLevel, 1);

        // For level 25: 25 % 18 = 7 and 7 / 6 = 1, so nowPart is 1, aimPart is 2 and nowRecyNum is
        // 1.
        nowPart = (level % 18) / 6;
        aimPart = (nowPart + 1) % 3;
        nowRecyNum = level / 18;

        // The lock sits on the panel after the one holding the current level.
        lockObj.transform.parent = bgArry[aimPart].transform;
        lockObj.transform.localPosition = new Vector3(0, 600, 0);

        // When the current panel is the last one (2), the next panel wraps to 0 in the following
        // cycle, so the lock belongs to cycle nowRecyNum + 1.
        if (nowPart == 2)
        {
            aimRecyNum = nowRecyNum + 1;
        }
        else
        {
            aimRecyNum = nowRecyNum;
        }

        // initArry holds the cycle each panel currently shows; all three start on the current
        // cycle.
        initArry[0] = nowRecyNum;
        initArry[1] = nowRecyNum;
        initArry[2] = nowRecyNum;

        // ItemChange also sets nowHight, which is used below, and it runs before isShowTaskLevel
        // is cleared so the newest road segment can play its animation.
        for (int i = 0; i < 3; i++)
        {
            ItemChange(i);
        }
        if (GameManager.Instance.isShowTaskLevel)
        {
            GameManager.Instance.isShowTaskLevel = false;
            StartCoroutine(ShowLevelUp());
        }
        else
        {
            // Levels 1 to 3 keep the map at its origin instead of scrolling to the marker.
            if (level > 3)
            {
                pivot.transform.localPosition = new Vector3(0, -nowHight, 0);

            }
            else
            {
                pivot.transform.localPosition = Vector3.zero;
            }
        }
        UpdateItem();
    }
    bool isInChange;
    /// <summary>
    /// Starts 200 above the target, blocks dragging and panel recycling for two seconds while the
    /// effect goes off and back on, then springs to the current level.
    /// </summary>
    private IEnumerator ShowLevelUp()
    {
        if(level > 3 )
        {
            pivot.transform.localPosition = new Vector3(0, -nowHight + 200, 0);
        }
        else
        {
            pivot.transform.localPosition = Vector3.zero;
        }
        isInChange = true;
        GetComponent<BoxCollider>().enabled = false;


        fxObj.SetActive(false);
        yield return new WaitForSeconds(1f);
        fxObj.SetActive(true);
        yield return new WaitForSeconds(1f);
        GetComponent<BoxCollider>().enabled = true;
        isInChange = false;

        if(level > 3)
        {
            SpringPosition.Begin(pivot.gameObject, new Vector3(0, -nowHight, 0), 5f);
        }

    }

    public void OnDrag(Vector2 delta)
    {
        Vector2 touchPos = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        Vector2 distance = touchPos - lastTouch;
        lastTouch = touchPos;

        speedX = Mathf.Lerp(speedX, distance.x / Time.fixedDeltaTime, 1f);
        speedY = Mathf.Lerp(speedY, distance.y / Time.fixedDeltaTime, 1f);
        speedX = delta.x;

        speedY = delta.y;


        // Moves the pivot by the drag's y delta, clamps it, and stops any running spring so it
        // does not pull against the finger.
        Vector3 position = pivot.localPosition;
        position.y += speedY;

        fy = position.y;
        ClampScrollY(ref fy);
        position.y = fy;
        pivot.localPosition = position;

        SpringPosition sp = pivot.GetComponent<SpringPosition>();
        if (sp != null)
            sp.enabled = false;



    }

    public void OnPress(bool pressed)
    {
        if (pressed == true)
        {
            // Cleared on press so a tap with no drag does not fling on release.
            speedY = 0;
            lastTouch = (Vector2)UICamera.currentCamera.ScreenToWorldPoint(UICamera.lastEventPosition);
        }
        else
        {
            Vector3 aim = pivot.transform.localPosition;
            // The fling target is the last drag step times speedCoeff: a last delta of 15 sends
            // the pivot 300 further before clamping.
            fy = pivot.transform.localPosition.y + speedY * speedCoeff;
            ClampScrollY(ref fy);
            aim.y = fy;
            SpringPosition sp = SpringPosition.Begin(pivot.gameObject, aim, 13);
            sp.ignoreTimeScale = true;
        }
    }

    int[] initArry;
    int nowLineId;
    int nowLineIndex;
    /// <summary>
    /// Refreshes panel i for the cycle in initArry[i]: slot j shows level i * 6 + j + cycle * 18,
    /// and its score, effect, lock and road lines follow from comparing that level with the current
    /// one.
    /// </summary>
    private void ItemChange(int i)
    {
        if (i == 0)
        {

            // Only the first cycle shows the fourth background object and hides panel 0's root
            // line.
            if (initArry[i] == 0)
            {
                bgArry[3].SetActive(true);
                lineArry[0].HideRoot(0);
            }
            else
            {
                bgArry[3].SetActive(false);
                lineArry[0].ShowRoot(0);
            }
        }
        if (i == aimPart)
        {
            // The lock shows only while this panel holds the cycle of the next section.
            if (initArry[i] == aimRecyNum)
            {
                lockObj.SetActive(true);
            }
            else
            {
                lockObj.SetActive(false);
            }
        }

        if (initArry[i] >= 0)
        {
            for (int j = 0; j < 6; j++)
            {
                if (i * 6 + j + initArry[i] * 18 == level)
                {
                    // Scroll distance to the current level's marker: panel offset i * h plus the
                    // marker's local y plus 240.
                    nowHight = i * h + roadItem[i * 6 + j].transform.localPosition.y + 240;
                }
                int index = i * 6 + j + initArry[i] * 18;

                // scoreList stores two numbers per level, level n at positions 2n - 2 and 2n - 1;
                // with 10 entries, levels 1 to 5 get saved scores and level 6 gets 1 and 0.
                if (index > scoreList.Count / 2 || index == 0)
                {
                    roadItem[i * 6 + j].SetIndex(index, level, 1, 0);
                }
                else
                {
                    roadItem[i * 6 + j].SetIndex(index, level, scoreList[(index - 1) * 2], scoreList[(index - 1) * 2 + 1]);
                }
                // The effect attaches only to the exact current level; a panel showing the same
                // slot in another cycle turns it off.
                if (index % 18 == level % 18)
                {
                    if (index == level)
                    {
                        fxObj.SetActive(true);
                        fxObj.transform.parent = roadItem[i * 6 + j].transform;
                        fxObj.transform.localPosition = new Vector3(0, 5, 0);
                    }
                    else
                    {
                        fxObj.SetActive(false);
                    }
                }
                // Segments below the current level are lit; during a level-up the one just behind
                // it animates.
                if (index < level)
                {
                    if (GameManager.Instance.isShowTaskLevel)
                    {
                        if (index == level - 1)
                        {
                            lineArry[i].ShowYellowAnim(j);
                        }
                        else
                        {
                            lineArry[i].ShowYellow(j);
                        }
                    }
                    else
                    {
                        lineArry[i].ShowYellow(j);
                    }

                }
                else
                {
                    lineArry[i].HideYellow(j);
                }
            }
        }

    }
    float bgHight;
    /// <summary>
    /// A panel's screen y is its local y plus the pivot's. Below -h it moves up 3h and shows the
    /// next cycle; above 2h + 20 it moves down and shows the previous. Example: pivot at -2600 puts
    /// panel 0 at 950 - 2600 = -1650 &lt; -1572, so it moves to 5666 and its cycle rises by one.
    /// </summary>
    private void UpdateItem()
    {
        for (int i = 0; i < 3; i++)
        {
            bgHight = bgArry[i].transform.localPosition.y + pivot.transform.localPosition.y;
            if (bgHight < -h)
            {
                bgArry[i].transform.localPosition = new Vector3(0, bgArry[i].transform.localPosition.y + 3 * h, 0);
                initArry[i] += 1;
                ItemChange(i);
            }
            else if (bgHight > 2 * h + 20)
            {
                bgArry[i].transform.localPosition = new Vector3(0, bgArry[i].transform.localPosition.y - 3 * h, 0);
                initArry[i] -= 1;
                ItemChange(i);
            }

        }
    }
    void LateUpdate()
    {
        // Skipped during the level-up show so panels are not moved mid-animation.
        if (isInChange)
        {
            return;
        }
        UpdateItem();
    }
    private void ClampScrollY(ref float y)
    {
        // The upper bound grows with the cycle count: cycle 1 allows up to 4716.
        int max = nowRecyNum * 3 * h;
        if (y > max)
        {
            y = max;
        }

        // The lower bound depends on the current panel and the visible widget height: nowPart 1
        // with height 1280 gives -3144 + (1280 - 1572 - 120) = -3556.
        int min = -h * (nowPart + 1) + (widget.height - h - 120);
        if (y < min)
        {
            y = min;
        }
    }
}
