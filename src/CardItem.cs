/*
 * Controls one face-down reward card inside a DialogOpenCard dialog. Set fills it with either a
 * coin amount (type 0, id used as the amount) or a role (id used as the role) and schedules an
 * idle tween. ClickAction opens it once when the dialog allows, then timers show the reward and
 * grant it to the stored money or the role inventory.
 */
using UnityEngine;

public class CardItem : MonoBehaviour {
	 
    UITweener tweener;


    public Animation m_animation;
    public GameObject rewardObj;

    public GameObject moneyObj;
    public GameObject roleObj;
    public UILabel labelNum;

    int _type;
    int _id;
    int _index;

    _Scripts.UI.DialogOpenCard dialog;

    bool isShow;

    public void Set(int type,int id,int index) {
        _type = type;
        _id = id;
        _index = index;
        dialog=GetComponentInParent<_Scripts.UI.DialogOpenCard>();
        tweener = GetComponent<UITweener>();

        // The idle tween starts after a random 2.6 to 3.0 second delay, which staggers cards set
        // up together.
        Invoke("PlayAnim", Random.Range(2.6f,3.0f));
        
        if (type == 0) {
            moneyObj.SetActive(true);        
            labelNum.text = id.ToString();
        }
        else {            
            roleObj.GetComponent<UISprite>().spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(id);
            roleObj.SetActive(true);
        }
    }

    /// <summary>
    /// Changes the content without rescheduling anything; unlike Set, it also hides the other
    /// content object because the card may switch between coin and role.
    /// </summary>
    public void ReSet(int type,int id) {
        _type = type;
        _id = id;
        if (type == 0) {
            moneyObj.SetActive(true);           
            roleObj.SetActive(false);
            labelNum.text = id.ToString();
        }
        else {
            roleObj.GetComponent<UISprite>().spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(id);
            roleObj.SetActive(true);          
            moneyObj.SetActive(false);
        }
    }
    void PlayAnim() {
        tweener.PlayForward();
    }

    public void ClickAction() {
        // isShow and dialog.CanShow gate the opening. CancelInvoke runs before the new Invokes, so
        // only the pending PlayAnim is dropped.
        if (!isShow)
        {
            if (dialog.CanShow()) {
                isShow = true;
                CancelInvoke();
                dialog.CardShow(_index);
                m_animation.Play("open");
                tweener.ResetToBeginning();

                tweener.enabled = false;

                // The reward appears at 0.6 s; at 1 s the box hides and the reward is granted.
                Invoke("ShowReward", 0.6f);
                Invoke("HideBox", 1);
            }
        }
    }


    void HideBox() {
        m_animation.gameObject.SetActive(false);
        // The old balance is captured before _id is added so ShowCoin can count from it; the
        // amount goes to both leagueMoney and the stored Money value.
        int oldMoney = GameManager.Instance.leagueMoney;
		if(_type == 0) {
            dialog.ShowCoin(oldMoney, _id,transform);
			GameManager.Instance.leagueMoney += _id;
			LocalDataManager.SetLocalData(LocalDataType.Money,LocalDataManager.GetLocalData(LocalDataType.Money,0)+_id);  
		}
		else {
            dialog.labelInfo.text = "GET A NEW ROLE!";
			LocalDataManager.SetInventoryId(E_InventoryType.Role,_id);
			LocalDataManager.SetInventoryFlag(E_InventoryType.Role,_id,true);
		}
    }
    void ShowReward() {
        rewardObj.SetActive(true);
    }
}
