/*
 * Places actors and markers on the court. Awake sets the static Instance, caches ten spawn
 * transforms found under point1, hangs two hidden marker objects at each spawn, and records the
 * world positions of every child of keyRoot. Show picks which of the two marker sets is visible,
 * and getPos turns an actor id into a spawn position through GetCurrentId, which shifts ids during
 * certain tutorial steps. GetKeyPos picks a random recorded key position, and GetInitKeyPos
 * returns one of three key positions chosen by child name. Callers must run after Awake, because
 * the arrays and Instance are only filled there.
 */
using UnityEngine;

public class PointManager : MonoBehaviour
{
    public static PointManager Instance;
    public GameObject point0;
    public GameObject point1;
    [System.NonSerialized]
    public Transform[] point;
    [System.NonSerialized]
    public GameObject[] born0;
    [System.NonSerialized]
    public GameObject[] born1;
    public GameObject keyRoot;
    Vector3[] keyArry;
    Vector3[] initKeyArry;
    private void Awake()
    {
        Instance = this;
        // point1 needs children named Point0 to Point9; a missing one leaves a null entry, and
        // getPos then throws for that index.
        point = new Transform[10];
        born0 = new GameObject[10];
        born1 = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            point[i] = point1.transform.Find("Point" + i);
        }
        for (int i = 0; i < 10; i++)
        {
            // Each marker is parented to its spawn point, raised 0.8 in local space with its scale
            // reset, and left hidden until Show is called.
            born0[i] = Instantiate(Resources.Load("Misc/born")) as GameObject;
            born0[i].transform.parent = point[i];
            born0[i].transform.localPosition = new Vector3(0, 0.8f, 0);
            born0[i].transform.localScale = Vector3.one;
            born0[i].SetActive(false);
        }
        for (int i = 0; i < 10; i++)
        {
            born1[i] = Instantiate(Resources.Load("Misc/born1")) as GameObject;
            born1[i].transform.parent = point[i];
            born1[i].transform.localPosition = new Vector3(0, 0.8f, 0);
            born1[i].transform.localScale = Vector3.one;
            born1[i].SetActive(false);
        }
        // These are world positions taken once at Awake, so moving keyRoot's children later does
        // not change what GetKeyPos returns.
        keyArry = new Vector3[keyRoot.transform.childCount];
        // The three slots are filled by child name; if a named child is absent, its slot keeps the
        // default Vector3.zero.
        initKeyArry = new Vector3[3];
        for (int i = 0; i < keyRoot.transform.childCount; i++)
        {
            keyArry[i] = keyRoot.transform.GetChild(i).position;
            if (keyRoot.transform.GetChild(i).name == "Point8")
            {
                initKeyArry[0] = keyRoot.transform.GetChild(i).position;
            }
            if (keyRoot.transform.GetChild(i).name == "Point13")
            {
                initKeyArry[1] = keyRoot.transform.GetChild(i).position;
            }
            if (keyRoot.transform.GetChild(i).name == "Point11")
            {
                initKeyArry[2] = keyRoot.transform.GetChild(i).position;
            }
        }
    }
    public void Show(int id)
    {
        // Id 3 shows the born1 set and any other id shows the born0 set, so after each call
        // exactly one set is visible.
        if (id == 3)
        {
            for (int i = 0; i < 10; i++)
            {
                born1[i].SetActive(true);
                born0[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 10; i++)
            {
                born1[i].SetActive(false);
                born0[i].SetActive(true);
            }
        }
    }
    public Vector3 getPos(int actorId)
    {
        // Example: in the tutorial with GetVersion32() == 0 and tutorNum 1, actor 1 becomes 7 and
        // uses point[7], while actor 0 stays at point[0]. The result must stay below 10.
        actorId = GetCurrentId(actorId);
        return point[actorId].position;
    }

    public int GetCurrentId(int actorId)
    {
        if (GameManager.Instance.modeManager.type == E_ModeStateType.Tutorial)
        {
            // 0 1 / 2 3 / 4 5 / 6 7 / 8 9
            int tutorLevel = GameManager.Instance.modeManager.tutorNum;
            if (Platform.GetVersion32() == 0)
            {
                if (tutorLevel == 1 && actorId >= 1)
                {
                    actorId += 6;
                }
            }
            else
            {
                if (tutorLevel == 2 && actorId >= 1)
                {
                    actorId += 6;
                }
            }
            return actorId;
        }
        else
        {
            return actorId;
        }
    }
    public Vector3 GetKeyPos()
    {
        // The integer Random.Range excludes its upper bound, so every index from 0 to Length - 1
        // can be picked; keyRoot needs at least one child.
        return keyArry[Random.Range(0, keyArry.Length)];
    }
    public Vector3 GetInitKeyPos(int index)
    {
        // The index is 1-based: 1 gives Point8, 2 gives Point13 and 3 gives Point11; 0 or anything
        // above 3 throws.
        return initKeyArry[index - 1];
    }
}
