/*
 * Runs a two-stage unlock popup. Show sets the title for the item type, shows only the texObj
 * whose index equals the enum value, plays the tween and shows the locked state. Update then
 * switches to the unlocked state after one second and hides the popup one second later. Both steps
 * use Time.realtimeSinceStartup, so they do not depend on Time.timeScale.
 */
using UnityEngine;

public class UnlockItem : MonoBehaviour {

    public GameObject lockObj;
    public GameObject unlockObj;

    public UILabel labelName;


    public GameObject[] texObj; 

    public void Show(E_InventoryType type)
    {
        if (type == E_InventoryType.Ball)
        {
            labelName.text = "NEW BALL";
        }
        else if (type == E_InventoryType.Scene)
        {
            labelName.text = "NEW SCENE";
        }
        else if (type == E_InventoryType.Role)
        {
            labelName.text = "NEW CHARACTER";
        }

        int id = (int)type;
        // Only the first three texObj entries are switched; an enum value outside 0 to 2 hides all
        // three.
        for (int i = 0; i < 3; i++)
        {
            if (id == i)
            {
                texObj[i].SetActive(true);
            }
            else
            {
                texObj[i].SetActive(false);
            }
        }

        gameObject.SetActive(true);

        UITweener tween = GetComponent<UITweener>();
        tween.ResetToBeginning();
        tween.PlayForward();

        lockObj.SetActive(true);
        unlockObj.SetActive(false);

        isShow = true;

        fTime = Time.realtimeSinceStartup + 1f;
    }

    public void Update()
    {

        // isShow and isHide run in turn, each step waiting for fTime, which is moved one second
        // ahead.
        if (isShow&&fTime<Time.realtimeSinceStartup)
        {
            isShow = false;
            isHide = true;
            lockObj.SetActive(false);
            unlockObj.SetActive(true);

            fTime = Time.realtimeSinceStartup + 1f;
        }

        if (isHide&&fTime<Time.realtimeSinceStartup)
        {
            isHide = false;
            gameObject.SetActive(false);
           
        }
    }

    private bool isShow;
    private bool isHide;

    private float fTime;



}
