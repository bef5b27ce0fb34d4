/*
 * A league result row that works like RankLeague without a reward column. A "Player" row takes the
 * stored name, flag and role icon. UpdateRank sets the shown number and refreshes the player's
 * stars from LeagueExp. AddDepth lifts the whole row in draw order.
 */
using UnityEngine;

public class RankLeagueResult : MonoBehaviour {
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;

    public UITexture bg;
    public Texture tex0;
    public Texture tex1;
    private int _rank = 0;
    private bool isPlayer = false;

    public void Set(int rank, string name, int flagNum, int roleNum, int starNum)
    {
        _rank = rank;
        labelNum.text = rank.ToString();
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();

        if (name == "Player")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            spriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
            isPlayer = true;
            bg.mainTexture = tex0;
        }
        else
        {
            bg.mainTexture = tex1;
        }
    }

    public void UpdateRank(int newRank)
    {
        labelNum.text = newRank.ToString();
        if(isPlayer)
        {
            labelStar.text = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0).ToString();
        }
    }

    public void AddDepth()
    {
        UIWidget[] arry = GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < arry.Length; i++)
        {
            // Every call adds another 100 to each widget in the row, so the row draws above
            // widgets with lower depth.
            arry[i].depth += 100;
        }
    }
}
