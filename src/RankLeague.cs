/*
 * A league table row that can animate a rank change. Set fills the row and marks the player's row
 * by the name "Player". UpdateRank renumbers the row for a move from oldRank to newRank. While the
 * row belongs to the player, Update mirrors GameManager.isTop into topBg every frame.
 */
using UnityEngine;

using _Scripts.CsvDataUtil;

public class RankLeague : MonoBehaviour {
    public UILabel labelNum;
    public UILabel labelName;
    public UISprite spriteIcon;
    public UISprite spriteFlag;
    public UILabel labelStar;
    public UILabel labelMoney;

    public UITexture bg;
    public Texture tex0;
    public Texture tex1;
    public GameObject topBg;

    private int _rank = 0;
    private bool isPlayer = false;
    private bool _isShowNew = false;

    public void Set(int rank, string name, int flagNum, int roleNum, int starNum, int rewardNum, bool isShowNew = false)
    {
        _rank = rank;
        // With isShowNew the row first shows rank "1"; its real number arrives through UpdateRank.
        _isShowNew = isShowNew;
        if (!isShowNew)
        {
            labelNum.text = rank.ToString();
        }
        else
        {
            //新玩家界面需要slider弹出后才会改变，提前设置1
            labelNum.text = "1";
        }
        labelName.text = name.ToString();
        spriteIcon.spriteName = GameManager.Instance.fakeRankManager.getIconById(roleNum);
        spriteFlag.spriteName = "UI_flag_" + flagNum;
        labelStar.text = starNum.ToString();
        labelMoney.text = rewardNum.ToString();

        if (name == "Player")
        {
            labelName.text = LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player");
            spriteFlag.spriteName = "UI_flag_" + LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0);
            isPlayer = true;
            bg.mainTexture = tex0;
        }
        else
        {
            bg.mainTexture = tex1;
        }
    }

    public void UpdateRank(int oldRank, int newRank)
    {
        // Rows outside the range between newRank and oldRank keep their number. The row at oldRank
        // moves to newRank, and every row between them moves one place to make room.
        if(_rank < Mathf.Min(newRank, oldRank) || _rank > Mathf.Max(newRank, oldRank))
        {
        }
        else if(_rank == oldRank)
        {
            labelNum.text = newRank.ToString();
        }
        else
        {
            // With oldRank 5 and newRank 2, rows 2 to 4 become 3 to 5, row 5 becomes 2, and row 6
            // is left unchanged.
            labelNum.text = (newRank < oldRank ? _rank + 1 : _rank - 1).ToString();
        }

        // A row marked as new also resets its stars to 0 and shows the reward for the stored
        // league level at newRank.
        if(_isShowNew)
        {
            labelStar.text = "0";
            int iLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            labelMoney.text = CsvUtils.GetLeagueReward(iLevel, newRank).ToString();
        }
    }

	// Update is called once per frame
	void Update () {
        if(isPlayer)
        {
            SetTop(GameManager.Instance.isTop);
        }
	}

    public void SetTop(bool flag)
    {
        // SetActive is called only when the state differs, and a row without topBg is skipped.
        if(topBg != null && topBg.activeSelf != flag)
        {
            topBg.SetActive(flag);
        }
    }
}
