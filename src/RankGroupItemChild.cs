/*
 * Fills one league table row. A name of exactly "Player" marks the player's row: its name, role
 * icon and flag are replaced with the stored player values and it gets highlight texture tex[0].
 * Other rows get tex[1] on even ranks and tex[2] on odd ranks. Flag sprites are "UI_flag_" plus
 * the number.
 */
using UnityEngine;

public class RankGroupItemChild : MonoBehaviour {
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;
    public UILabel labelMoney;
    public UITexture bg;
    public Texture[] tex;
    private int _rank = 0;
    private bool isPlayer = false;

    public void Set(int rank, string name, int flagNum, int roleNum, int starNum, int rewardNum)
    {
        _rank = rank;
        labelNum.text = rank.ToString();
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();
        labelMoney.text = rewardNum.ToString();

        // The caller passes the literal "Player" to mark this row, and any values it passed for
        // name, icon and flag are overwritten here.
        if (name == "Player")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");
            spriteIcon.spriteName = GameManager.Instance.fakeRankManager.GetRoleIcon(LocalDataManager.GetInventoryId(E_InventoryType.Role));
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            isPlayer = true;
            bg.mainTexture = tex[0];
        }
        else
        {
            if (rank % 2 == 0)
            {
                bg.mainTexture = tex[1];
            }
            else
            {
                bg.mainTexture = tex[2];
            }
        }
    }
}
