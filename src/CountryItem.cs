/*
 * Shows one country flag. Set stores the id and picks sprite "UI_main_country_" + id, and
 * SelectAction passes that stored id to the nearest DialogCountry among the object's parents.
 */
using UnityEngine;

using _Scripts.UI;

/// <summary>
/// 国旗UI的国旗项
/// </summary>
public class CountryItem : MonoBehaviour {
    private int _id;

    public void Set(int id)
    {
        _id = id;
        GetComponent<UISprite>().spriteName = "UI_main_country_" + id;
    }

    public void SelectAction()
    {
        this.GetComponentInParent<DialogCountry>().Select(_id);
    }
}
