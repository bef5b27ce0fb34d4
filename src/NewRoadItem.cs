/*
 * Keeps a UI label on top of one 3D level node and shows that node's state. Each LateUpdate
 * projects the node's marker through the main camera into UI coordinates and scales the label down
 * as it rises on screen. SetIndex picks what to show for a future, current or passed level, and
 * only the current level's label reacts to clicks.
 */
using UnityEngine;
using _Scripts.UI._UIBase;

/// <summary>
/// 路面上的一大组
/// </summary>
public class NewRoadItem : MonoBehaviour {

    public UILabel labelNum;
    public UILabel labelScore;

    public UISprite spriteBall;
    public UISprite spriteRole;
    public UISprite spriteScene;

    public GameObject rewardObj;

    [System.NonSerialized]
    public Transform markPoint;

    public UITweener tweener;

    private float uiHeight;
    private float uiWidth;

    private GameObject roadObj;

    private bool isNow;


    /// <summary>
    /// Called once by NewRoadBgItem. The button press-scale effect is aimed at the 3D node rather
    /// than the label.
    /// </summary>
    public void SetMarkPoint(Transform point,float h,float w,GameObject obj)
    {
        uiHeight = h;
        uiWidth = w;
        markPoint = point;
        roadObj = obj;

        GetComponent<UIButtonScale>().tweenTarget = obj.transform;
    }

    /// <summary>
    /// A future level hides its number and score and shows a reward preview. The current level
    /// shows its number and turns on the press effect. A passed level shows its number and the
    /// score as "score0:score1".
    /// </summary>
    public void SetIndex(int index,int nowLevel,int score0,int score1)
    {
        isNow = false;
        labelNum.text = index.ToString();

        if (index > nowLevel)
        {
            labelNum.gameObject.SetActive(false);
            UpdateItem(index);
            labelScore.transform.parent.gameObject.SetActive(false);
        }
        else if (index == nowLevel)
        {
            isNow = true;
            labelNum.gameObject.SetActive(true);
            rewardObj.SetActive(false);
            labelScore.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            labelNum.gameObject.SetActive(true);
            labelScore.transform.parent.gameObject.SetActive(true);
            rewardObj.SetActive(false);
            labelScore.text = score0 + ":" + score1;
        }

        if (isNow)
        {
            GetComponent<UIButtonScale>().enabled = true;
        }
        else
        {
            GetComponent<UIButtonScale>().enabled = false;
        }
    }


    /// <summary>
    /// Reward order is scene, then role, then ball. Each is shown only if its id is nonzero and the
    /// player does not own it yet, and the first match wins; with no match, the reward object is
    /// hidden.
    /// </summary>
    void UpdateItem(int index)
    {
        int roleId = _Scripts.CsvDataUtil.CsvUtils.GetLevelVideoRole(index);
        int sceneId = GameManager.Instance.GetSceneReward(index);
        int ballId = _Scripts.CsvDataUtil.CsvUtils.GetLevelVideoBall(index);

        if ((sceneId != 0) && (!LocalDataManager.IsHaveInventory(E_InventoryType.Scene, sceneId)))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleId);

            rewardObj.SetActive(true);

            spriteScene.spriteName = "UI_main_level_award_changjing"+sceneId;
            spriteScene.gameObject.SetActive(true);
            spriteBall.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(false);
        }
        else if ((roleId != 0) && (!LocalDataManager.IsHaveInventory(E_InventoryType.Role, roleId)))
        {
            spriteRole.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(roleId);

            rewardObj.SetActive(true);
            
            spriteBall.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
            spriteRole.gameObject.SetActive(true);
        }
        else if ((ballId != 0) && (!LocalDataManager.IsHaveInventory(E_InventoryType.Ball, ballId)))
        {
            rewardObj.SetActive(true);


            spriteBall.gameObject.SetActive(true);
            spriteRole.gameObject.SetActive(false);
            spriteScene.gameObject.SetActive(false);
        }
        else
        {
            rewardObj.SetActive(false);
        }
    }


    private float nowProgress;
    private float scale;

    private float downDis = 400f;

    private void LateUpdate()
    {
        Vector3 v3 = ConvertObjToViewPos(markPoint.position);
        transform.localPosition = v3;

        // For y at or below 400 the progress is 1; at or above 1280 it is 0. For example, y = 840
        // gives 1-(440/880) = 0.5 and a scale of 0.85, so labels range from full size at the
        // bottom to 0.7 at the top.
        nowProgress = 1-(Mathf.Clamp(transform.localPosition.y, downDis, 1280f) - downDis) / (1280f - downDis);

        scale = 0.7f + nowProgress * 0.3f;

        transform.localScale = new Vector3(scale, scale, scale);
    }

    private float xPos;
    private float yPos;

    /// <summary>
    /// Viewport coordinates run from 0 to 1 and are multiplied by the UI width and height from
    /// SetMarkPoint. The parent's offset then maps them onto the screen.
    /// </summary>
    public Vector3 ConvertObjToViewPos(Vector3 obj)
    {

        float h = uiHeight;
        float w = uiWidth;

        Vector3 pos = GameCamera.Instance.MainCamera.WorldToViewportPoint(obj);

        xPos = pos.x * w ;
        yPos = pos.y * h;

        return new Vector3(xPos, yPos, 0);
    }


    public void ClickAction()
    {
        // Clicks start the level only on the current-level node.
        if (isNow)
        {
            (ShellManager.Instance.menuMap[E_MenuType.StartNewMenu] as _Scripts.UI.StartNewMenu).StartAction();
        }
    }

}
