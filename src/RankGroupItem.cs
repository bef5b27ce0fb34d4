/*
 * Shows one league tier panel: its name, its logo and a ten-row table. Awake builds the ten
 * RankGroupItemChild rows once. Set maps the panel index to a league level. For the player's own
 * league it fills the rows from stored name, flag and icon arrays and puts the player at their
 * rank. For any other league every row comes from fakeRankManager.
 */
using UnityEngine;

using _Scripts.CsvDataUtil;
using _Scripts.CsvData;

public class RankGroupItem : MonoBehaviour {
    public UISprite spriteIcon;
    public UILabel labelName;

    private RankGroupItemChild[] arry;

    /// <summary>
    /// Vertical spacing between rows, in local units.
    /// </summary>
    private int h = 80;

	// Use this for initialization
    void Awake()
    {
        //UI图片问题，只能Childe的锚点在Bottom，所以没有办法从顶部的开始画，只能从底部开始
        GameObject obj = Resources.Load("UI/Item/RankGroupItemChild") as GameObject;
        arry = new RankGroupItemChild[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject temp = Instantiate(obj) as GameObject;
            temp.transform.parent = this.transform;
            temp.transform.localScale = Vector3.one;
            // Rows are laid out top down at y = (5 - i) * 80 - 80: row 0 sits at 320 and row 9 at
            // -400.
            temp.transform.localPosition = new Vector3(0, (5 - i) * h - 80, 0);
            arry[i] = temp.GetComponent<RankGroupItemChild>();
        }
    }

    public void Set(int index)
    {
        int rank = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
        int rankPlayer = GameManager.Instance.fakeRankManager.GetLeagueRank();

        // The league level is 7 minus the panel index: panel 0 shows level 7 and panel 6 shows
        // level 1.
        index = 7 - index; //Index反了，游戏里面的为主


        labelName.text = CsvUtils.GetLeagueConfigNew(index).stepName;

        // The dialog logo is indexed by level minus one.
        spriteIcon.spriteName = HelpUtil.GetRankLogoNameInDialog(index - 1);

        spriteIcon.MakePixelPerfect();

        // Only the league that matches the stored LeagueLevel (default 1) includes the player.
        if (index == rank)
        {
            int[] nameArry = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            int[] flagArry = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            int[] iconArry = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);

            for (int k = 0; k < 10; k++)
            {
                string name = string.Empty;
                int flagNum = 0;
                if (k + 1 == rankPlayer)
                {
                    name = "Player";
                    int iconId = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                    int starNum = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                    // The player's row uses icon 6 plus the role inventory id, and stars from
                    // LeagueExp.
                    arry[k].Set(rankPlayer, "Player", 0, 6 + iconId, starNum, CsvUtils.GetLeagueReward(rank, rankPlayer));
                }
                else
                {
                    // The stored arrays hold only the other entrants, in order. Rows below the
                    // player step back one slot. With the player at rank 4, ranks 1 to 3 read
                    // slots 0 to 2 and ranks 5 to 10 read slots 3 to 8.
                    int rankZone = k + 1;
                    int nameId = rankZone;
                    if (k + 1 > rankPlayer)
                    {
                        nameId -= 1;
                    }

                    nameId -= 1;

                    name = GameManager.Instance.fakeRankManager.GetNameById(nameArry[nameId]);
                    flagNum = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(nameId + 1);

                    arry[k].Set(rankZone, name, flagArry[nameId], iconArry[nameId], flagNum, CsvUtils.GetLeagueReward(rank, rankZone));
                }
            }
        }
        else
        {
            // For other leagues, name, flag, icon and score come from fakeRankManager by level and
            // row, and the reward uses that league's level.
            for(int k = 0; k < 10; k++)
            {
                int rankZone = k + 1;

                int num = GameManager.Instance.fakeRankManager.GetOtherLeagueScore(index, rankZone);
                string name = GameManager.Instance.fakeRankManager.GetFakeName(index, k);
                int flagNum = GameManager.Instance.fakeRankManager.GetFakeFlag(index, k);
                int iconNum = GameManager.Instance.fakeRankManager.GetFakeIcon(index, k);
                arry[k].Set(rankZone, name, flagNum, iconNum, num, CsvUtils.GetLeagueReward(index, rankZone));
            }
        }
    }
}
