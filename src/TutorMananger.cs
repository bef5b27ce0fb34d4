/*
 * Shows tutorial guidance on the court. Start creates a pool of 30 hidden step markers and four
 * effect objects under ts, but only while the FirstWholeMatch flag is unset. ShowStep chooses
 * which effects are visible and records a start and end point. While isShow is true, LateUpdate
 * lays the markers every 20 units along that line each frame. HideStep turns it off. When the flag
 * is already set, nothing is created, ShowStep returns early and HideStep only clears isShow.
 * Instance is set in Awake.
 */
using UnityEngine;

public class TutorMananger : MonoBehaviour
{
    public static TutorMananger Instance;
    public Transform ts;
    GameObject tutorFx;
    GameObject tutorFx1;
    GameObject tutorFx2;
    GameObject tutorFx3;
    GameObject[] step;
    float fTime;
    bool isShow;
    Vector3 st;
    Vector3 end;
    Vector3 dir;
    int num = 30;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        if (LocalDataManager.GetLocalData(LocalDataType.FirstWholeMatch, false) == false)
        {
            // The pool exists only before the first full match has been completed.
            step = new GameObject[num];
            GameObject stepShow = Resources.Load("Misc/tutorStep") as GameObject;
            for (int i = 0; i < num; i++)
            {
                step[i] = Instantiate(stepShow) as GameObject;
                step[i].transform.parent = ts;
                step[i].SetActive(false);
            }
            tutorFx = Instantiate(Resources.Load("Misc/tutorFx")) as GameObject;
            tutorFx.transform.parent = ts;
            tutorFx.SetActive(false);
            tutorFx1 = Instantiate(Resources.Load("Misc/tutorFx1")) as GameObject;
            tutorFx1.transform.parent = ts;
            tutorFx1.SetActive(false);
            tutorFx2 = Instantiate(Resources.Load("Misc/tutorFx2")) as GameObject;
            tutorFx2.transform.parent = ts;
            tutorFx2.SetActive(false);
            tutorFx3 = Instantiate(Resources.Load("Misc/tutorFx3")) as GameObject;
            tutorFx3.transform.parent = ts;
            tutorFx3.SetActive(false);
        }
    }
    private void LateUpdate()
    {
        if (isShow)
        {
            UpdateItem();
        }
        else
        {
            // A null check is needed because the effects are never created once the first full
            // match is done.
            if (tutorFx != null)
            {
                if (tutorFx.activeSelf)
                {
                    tutorFx.SetActive(false);
                }
            }
        }
    }
    void UpdateItem()
    {
        // Example: a distance of 65 shows markers at 20, 40 and 60 and hides the rest. With 30
        // markers, only the first 600 units of a line are marked.
        float ff = 20;
        // The direction is rebuilt every frame from st and end, so a new ShowStep call takes
        // effect on the next LateUpdate.
        dir = (end - st).normalized * (ff);
        float dis = Vector3.Distance(end, st);
        for (int i = 0; i < num; i++)
        {
            if (ff * (i + 1) > dis)
            {
                step[i].SetActive(false);
            }
            else
            {
                step[i].SetActive(true);
                step[i].transform.position = st + dir * (i + 1);
                step[i].transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }
    }
    public void ShowStep(Vector3 v30, Vector3 v31, bool isDunk)
    {
        // The target is flattened to height 0 while the start keeps its height.
        v31.y = 0;
        if (step == null)
        {
            return;
        }
        // On version 0 the two checks together keep tutorFx active exactly while isDunk is true.
        if (Platform.GetVersion32() == 0)
        {
            if (tutorFx.activeSelf == false)
            {
                if (isDunk)
                {
                    tutorFx.SetActive(true);
                }
            }
            if (tutorFx.activeSelf == true)
            {
                if (isDunk == false)
                {
                    tutorFx.SetActive(false);
                }
            }
        }
        else
        {
            if (GameManager.Instance.modeManager.tutorNum == 1)
            {
                // Tutorial step 1 shows one of three effects based on the first actor's x. Above
                // 100 shows tutorFx3, above -100 shows tutorFx1, and -100 or below shows tutorFx2.
                // Example: x 50 shows tutorFx1.
                if (isDunk)
                {
                    var x = GameManager.Instance.actorList[0].transform.position.x;
                    if (x > 100f)
                    {
                        if (tutorFx3.activeSelf == false)
                        {
                            tutorFx3.SetActive(true);
                        }
                        tutorFx1.SetActive(false);
                        tutorFx2.SetActive(false);
                    }
                    else if (x > -100f)
                    {
                        if (tutorFx1.activeSelf == false)
                        {
                            tutorFx1.SetActive(true);
                        }
                        tutorFx2.SetActive(false);
                        tutorFx3.SetActive(false);
                    }
                    else
                    {
                        if (tutorFx2.activeSelf == false)
                        {
                            tutorFx2.SetActive(true);
                        }
                        tutorFx1.SetActive(false);
                        tutorFx3.SetActive(false);
                    }
                }else
                {
                    tutorFx1.SetActive(false);
                    tutorFx2.SetActive(false);
                    tutorFx3.SetActive(false);
                }
                // In this step the general effect is always off.
                tutorFx.SetActive(false);
            }
            else
            {
                // Other steps use only tutorFx, matched to isDunk, and hide the three positional
                // effects.
                if (tutorFx.activeSelf == false)
                {
                    if (isDunk)
                    {
                        tutorFx.SetActive(true);
                    }
                }
                if (tutorFx.activeSelf == true)
                {
                    if (isDunk == false)
                    {
                        tutorFx.SetActive(false);
                    }
                }
                tutorFx1.SetActive(false);
                tutorFx2.SetActive(false);
                tutorFx3.SetActive(false);
            }
        }
        
        // The endpoints are stored for LateUpdate to draw from.
        isShow = true;
        st = v30;
        end = v31;
    }
    public void HideStep()
    {
        isShow = false;
        if (step != null)
        {
            for (int i = 0; i < num; i++)
            {
                step[i].SetActive(false);
            }
            // tutorFx is left as it is here; LateUpdate hides it on the next frame because isShow
            // is now false.
            tutorFx1.SetActive(false);
            tutorFx2.SetActive(false);
            tutorFx3.SetActive(false);
        }
    }
}
