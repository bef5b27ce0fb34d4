/*
 * Shows one tournament round badge: sName[num] gives its title, and index chooses the mark. Index
 * 0 shows yes, 2 shows no, 1 hides both and the check object, and any other index leaves the marks
 * as they were.
 */
using UnityEngine;

/// <summary>
/// 比赛赛场Logo
/// </summary>
public class TimeLogo : MonoBehaviour {

    public GameObject yesObj;
    public GameObject noObj;
    public UILabel labelInfo;

    public GameObject checkObj;

    private string[] sName = { "EIGHT-FIANL", "QUARTER-FINAL", "SEMI-FINAL", "FIANL" };

    public void Set(int num, int index)
    {
        if (index == 0)
        {
            yesObj.SetActive(true);
            noObj.SetActive(false);
        }
        else if (index == 1)
        {
            yesObj.SetActive(false);
            noObj.SetActive(false);
            checkObj.SetActive(false);
        }
        else if (index == 2)
        {
            yesObj.SetActive(false);
            noObj.SetActive(true);
        }

        // num must be 0 to 3, or the array access throws.
        labelInfo.text = sName[num];
    }
}
