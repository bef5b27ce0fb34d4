/*
 * Builds a scrolling league table from saved AI names, flags and icons, with the player's row at
 * its old rank and separator rows after the promotion and relegation zones. It then scrolls near
 * the player's new position. Set records the table row of each rank in indexArry; StartAnim uses
 * those rows to spring the rows between the old and new rank into their new order. One second
 * later Finish tells every row to update its rank text. Closing reopens league mode unless both
 * scores are -1.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRankShow : UIDialog
    {
        public UILabel labelTime;
        public UIVTable table;

        private GameObject prefab0;
        private GameObject prefab1;
        private GameObject prefab2;

        private List<RankLeague> itemList = new List<RankLeague>();

        private int leagueLevel;
        private int oldRank;
        private int nowRank;

        /// <summary>
        /// These arrays are read from saved data and indexed by AI slot (zero-based), not by rank.
        /// AddItem converts between the two.
        /// </summary>
        private int[] flag;
        private int[] icon;
        private int[] aiName;

        /// <summary>
        /// Maps rank-1 to that rank's table row as first built. Zone rows take table indices too,
        /// so these values can be larger than rank-1.
        /// </summary>
        private int[] indexArry;

        private GameObject[] objArry;

        private LeagueConfig config;

        private Action _action;
        private bool _isWin;
        private int _score0;
        private int _score1;

        public void Set(Action action, bool isWin, int score0, int score1)
        {
            Platform.ShowAdsBanner();
            long leagueTime = LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime);
            // If the saved league time falls in a different refresh period than now, the period
            // has already rolled over, so the countdown shows zero.
            if ((leagueTime / HelpUtil.leagueRefreshTime) != (DateTime.Now.Ticks / HelpUtil.leagueRefreshTime))
            {
                labelTime.text = "00h00m";
            }
            else
            {
                // Both values use integer division and truncate. Hours count the whole hourTime
                // units left until the end of the current refresh period; minutes count the
                // minTime units left until the next multiple of hourTime.
                int hourTime = (int)((HelpUtil.leagueRefreshTime - DateTime.Now.Ticks % HelpUtil.leagueRefreshTime) / HelpUtil.hourTime);
                int minTime = (int)((HelpUtil.hourTime - DateTime.Now.Ticks % HelpUtil.hourTime) / HelpUtil.minTime);
                labelTime.text = hourTime.ToString("00") + "h" + minTime.ToString("00m");
            }

            _action = action;
            _isWin = isWin;
            _score0 = score0;
            _score1 = score1;
            aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
            flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
            icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);
            prefab0 = Resources.Load("UI/Item/RankLeague") as GameObject;
            prefab1 = Resources.Load("UI/Item/RankZone") as GameObject;
            prefab2 = Resources.Load("UI/Item/RankLeague1") as GameObject;
            //现在等级
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            //之前，现在排名
            config = CsvUtils.GetLeagueConfig(leagueLevel);
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            oldRank = GameManager.Instance.fakeRankManager.oldRank;
            int index = 0;
            indexArry = new int[HelpUtil.leagueNum + 1];
            // One row per rank from 1 to leagueNum+1. The extra rank is the player's slot, placed
            // at oldRank while AI rows fill the others.
            for (int i = 1; i <= HelpUtil.leagueNum + 1; i++)
            {
                if (oldRank == i)
                {
                    indexArry[i - 1] = index;
                    AddPlayer(index);
                    index++;
                }
                else
                {
                    indexArry[i - 1] = index;
                    AddItem(i, index);
                    index++;
                }
                // A promotion separator follows rank promotionZone. A relegation separator follows
                // rank promotionZone+relegationZone, but never after the last rank. For example,
                // with zones of 3 and 5, separators sit after ranks 3 and 8, so rank 4 is at table
                // index 4.
                if (i == config.promotionZone)
                {
                    AddZone(true, index);
                    index++;
                }
                else if (i != (HelpUtil.leagueNum + 1))
                {
                    if (i == (config.promotionZone + config.relegationZone))
                    {
                        AddZone(false, index);
                        index++;
                    }
                }

            }
            // The player's final row is where nowRank sits in this layout, counting the separators
            // before it.
            playerIndex = GetFinalIndex();
            // If the player is within four rows of the end, scroll to the bottom. If they are in
            // the first four rows, stay at the top. Otherwise start four rows above them.
            if ((index - playerIndex) <= 4)
            {
                table.ScrollToBottom();
            }
            else if (playerIndex <= 4)
            {
                table.SetScrollY(0);
            }
            else
            {
                table.SetScrollY(playerIndex - 4);
            }
            StartAnim();
        }

        private void AddZone(bool isUp, int playerId)
        {
            GameObject newObj = (GameObject)Instantiate(prefab1);
            if (newObj != null)
            {
                RankZone get = newObj.GetComponent<RankZone>();
                get.Set(isUp);
                table.AddItem(newObj, playerId);
            }
        }

        private void AddPlayer(int playerId)
        {
            GameObject newObj = (GameObject)Instantiate(prefab2);
            if (newObj != null)
            {
                RankLeague get = newObj.GetComponent<RankLeague>();
                itemList.Add(get);
                int role = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                int score = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                // The player's row shows the old rank, so the spring animation can move it. Its
                // reward, however, is already the one for the new rank.
                get.Set(oldRank, "Player", 0, 6 + role, score, CsvUtils.GetLeagueReward(leagueLevel, nowRank));
                table.AddItem(newObj, playerId);
            }
        }

        private void AddItem(int rank, int playerId)
        {
            GameObject newObj = (GameObject)Instantiate(prefab0);
            if (newObj != null)
            {
                RankLeague get = newObj.GetComponent<RankLeague>();
                itemList.Add(get);

                // Ranks below the player's old slot move back one AI slot, then the value becomes
                // zero-based. For example, with oldRank 4, rank 6 uses AI slot 4 and rank 2 uses
                // slot 1.
                int tRank = rank;
                if (rank > oldRank)
                {
                    tRank--;
                }
                tRank--;
                string aiNameStr = GameManager.Instance.fakeRankManager.GetNameById(aiName[tRank]);
                int score = GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(tRank + 1);
                
                get.Set(rank, aiNameStr, flag[tRank], icon[tRank], score, CsvUtils.GetLeagueReward(leagueLevel, rank));
                table.AddItem(newObj, playerId);
            }
        }

        private void StartAnim()
        {
            // The rows between the new rank and the old rank rotate by one place. On a rise each
            // spring moves to the next row's position and the last one (the player) wraps to the
            // first; on a fall the player's row moves to the last place and the others move up.
            int firstRank = Mathf.Min(nowRank, oldRank);
            // For example, with oldRank 5 and nowRank 3, length is 3. Rows 3 and 4 move down one
            // place, and the player's row takes rank 3's old position. When the ranks are equal,
            // length is 1 and the offset 1 % 1 leaves the row in place.
            int length = Mathf.Abs(oldRank - nowRank) + 1;
            GameObject[] objArry = new GameObject[length];
            Vector3[] posArry = new Vector3[length];
            for (int i = firstRank; i < firstRank + length; i++)
            {
                int index = i - firstRank;
                // Positions are read from the actual rows, so a separator lying inside the range
                // stays put while rows move across it.
                objArry[index] = table.GetItemInstance(indexArry[i - 1]);
                posArry[index] = objArry[index].transform.localPosition;
            }
            for (int i = 0; i < length; i++)
            {
                SpringPosition sp = SpringPosition.Begin(objArry[i], posArry[(i + (nowRank <= oldRank ? 1 : length - 1)) % length], 5f);
            }
            // Finish must run after the springs have settled, because it relabels rows using
            // oldRank and nowRank.
            Invoke("Finish", 1f);
        }

        private void Finish()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].UpdateRank(oldRank, nowRank);
            }
        }

        /// <summary>
        /// Repeats Set's layout counting (one index per rank plus one per separator) without
        /// creating rows, stopping at nowRank. If nowRank is leagueNum+1, the loop ends and the
        /// count after rank leagueNum is returned, which is that rank's row.
        /// </summary>
        private int GetFinalIndex()
        {
            int index = 0;
            for (int i = 1; i < HelpUtil.leagueNum + 1; i++)
            {
                if (nowRank == i)
                {
                    return index;
                }
                index++;
                if (i == config.promotionZone)
                {
                    index++;
                }
                else if (i != HelpUtil.leagueNum + 1)
                {
                    if (i == config.promotionZone + config.relegationZone)
                    {
                        index++;
                    }
                }
            }
            return index;
        }

        private int playerIndex;
        private int animIndex;
        public override void CloseAction()
        {
            //打开UI
            if (_score0 == -1 && _score1 == -1)
            {

            }
            else
            {
                ShellManager.Instance.ShowDialogLeagueMode(_action, _isWin, _score0, _score1);
            }
            base.CloseAction();
        }
    }
}
