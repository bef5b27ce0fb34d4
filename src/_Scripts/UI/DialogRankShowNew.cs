/*
 * Shows the league ladder as one scrolling table: short headers for the higher levels, a long
 * header for the current level with its ranked rows, then short headers for the lower levels. When
 * the player has finished first below level 7, it first moves them into the next league. It shows
 * the new league's rows, then the previous level's header and the player's old row at the bottom,
 * which StartAnim springs up to the player's new rank. indexArry records each rank's table row for
 * the scroll position and the animation. Closing either opens the league reward dialog for a
 * promotion or returns to league mode.
 */
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI._UIBase;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace _Scripts.UI
{
    public class DialogRankShowNew : UIDialog
    {
        public UIVTable table;

        private GameObject prefab0;
        private GameObject prefabLong;
        private GameObject prefabShort;

        private List<RankLeague> itemList = new List<RankLeague>();

        private int leagueLevel;
        private int oldRank;
        private int nowRank;

        private int[] flag;
        private int[] icon;
        private int[] aiName;

        private int[] indexArry;

        private GameObject[] objArry;

        private LeagueConfig config;

        private Action _action;
        private bool _isWin;
        private int _score0;
        private int _score1;

        /// <summary>
        /// Set to true only on the promotion path. It changes how rows are built, animated and what
        /// closing opens.
        /// </summary>
        private bool isUpgradeLevel;
        private int oldStarNum;
        private int oldRewardNum;

        private int playerIndex;
        private int animIndex;

        public void Set(Action action, bool isWin, int score0, int score1)
        {
            Platform.ShowAdsBanner();

            _action = action;
            _isWin = isWin;
            _score0 = score0;
            _score1 = score1;
            prefab0 = Resources.Load("UI/Item/RankLeague") as GameObject;
            prefabLong = Resources.Load("UI/Item/RankLeagueLevelLong") as GameObject;
            prefabShort = Resources.Load("UI/Item/RankLeagueLevelShort") as GameObject;
            //现在等级
            leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
            //之前，现在排名
            nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
            oldRank = GameManager.Instance.fakeRankManager.oldRank;
            int index = 0;
            // Level 7 is the top level handled here, so finishing first there, or finishing below
            // first, keeps the player in the current league.
            if (leagueLevel == 7 || nowRank != 1)
            {
                isUpgradeLevel = false;
                aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
                flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
                icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);

                // Headers go from level 7 down to the current level, so higher levels appear above
                // the ranking. Only the current level gets the long header.
                for (int i = 7; i >= leagueLevel; i--)
                {
                    if (i == leagueLevel)
                    {
                        AddLong(i, index);
                    }
                    else
                    {
                        AddShort(i, index);
                    }
                    index++;
                }
                // leagueNumNew+1 rows with the player at oldRank. The header rows already counted
                // shift every stored row index.
                indexArry = new int[HelpUtil.leagueNumNew + 1];
                for (int i = 1; i <= HelpUtil.leagueNumNew + 1; i++)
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
                }
                // Levels below the current one follow the ranking as short headers.
                for (int i = leagueLevel - 1; i >= 1; i--)
                {
                    AddShort(i, index);
                    index++;
                }
            }
            else
            {
                isUpgradeLevel = true;
                // The old stars and the first-place reward are captured before InitNewLeague,
                // because the code reads level and rank again afterwards.
                oldStarNum = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 1);
                oldRewardNum = CsvUtils.GetLeagueReward(leagueLevel, 1);
                GameManager.Instance.fakeRankManager.InitNewLeague();
                leagueLevel = LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1);
                nowRank = GameManager.Instance.fakeRankManager.GetLeagueRank();
                // The player's starting slot is put past every AI rank and the previous-level
                // header, so the animation can carry them from the bottom up to their rank in the
                // new league.
                oldRank = HelpUtil.leagueNumNew + 2;

                aiName = LocalDataManager.GetIntArray(LocalDataType.LeagueName);
                flag = LocalDataManager.GetIntArray(LocalDataType.LeagueFlag);
                icon = LocalDataManager.GetIntArray(LocalDataType.LeagueIcon);

                for (int i = 7; i >= leagueLevel; i--)
                {
                    if (i == leagueLevel)
                    {
                        AddLong(i, index);
                    }
                    else
                    {
                        AddShort(i, index);
                    }
                    index++;
                }
                // Entries 0 to leagueNumNew-1 are AI rows. Entry leagueNumNew is the previous
                // level's header, treated as rank leagueNumNew+1. The last entry is the player,
                // matching oldRank.
                indexArry = new int[HelpUtil.leagueNumNew + 2];
                for (int i = 1; i <= HelpUtil.leagueNumNew; i++)
                {
                    indexArry[i - 1] = index;
                    AddItem(i, index);
                    index++;
                }
                indexArry[HelpUtil.leagueNumNew] = index;
                // The previous level's header is created with StickToTop turned off and comes
                // after the new league's rows.
                AddLong(leagueLevel - 1, index, true);
                index++;
                indexArry[HelpUtil.leagueNumNew + 1] = index;
                AddPlayer(index);
                index++;
            }
            // indexArry already includes the header rows, so the new rank maps straight to its
            // table row.
            playerIndex = indexArry[nowRank - 1];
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

        private void AddPlayer(int playerId)
        {
            GameObject newObj = (GameObject)Instantiate(prefab0);
            if (newObj != null)
            {
                RankLeague get = newObj.GetComponent<RankLeague>();
                itemList.Add(get);
                int role = LocalDataManager.GetInventoryId(E_InventoryType.Role);
                int score = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
                // After a promotion, the player's row shows the stars and reward earned in the
                // league they just left. Otherwise it shows current stars and the reward for the
                // new rank.
                if (isUpgradeLevel)
                {
                    get.Set(oldRank, "Player", 0, 6 + role, oldStarNum, oldRewardNum, isUpgradeLevel);
                }
                else
                {
                    get.Set(oldRank, "Player", 0, 6 + role, score, CsvUtils.GetLeagueReward(leagueLevel, nowRank), isUpgradeLevel);
                }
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

                // On the promotion path oldRank exceeds every AI rank, so this only makes the rank
                // zero-based.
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
            int firstRank = Mathf.Min(nowRank, oldRank);
            int length = Mathf.Abs(oldRank - nowRank) + 1;
            GameObject[] objArry = new GameObject[length];
            Vector3[] posArry = new Vector3[length];
            for (int i = firstRank; i < firstRank + length; i++)
            {
                int index = i - firstRank;
                objArry[index] = table.GetItemInstance(indexArry[i - 1]);
                if (isUpgradeLevel)
                {
                    posArry[index] = objArry[index].transform.localPosition;
                    // On a promotion, the positions read from the player's row and the header
                    // above it are raised by 49. The rows that rotate into those two slots
                    // therefore land 49 units higher than where those rows began.
                    if (i == oldRank || i == oldRank - 1)
                    {
                        posArry[index].y += 49f;
                    }
                }
                else
                {
                    posArry[index] = objArry[index].transform.localPosition;
                }
            }
            for (int i = 0; i < length; i++)
            {
                // On a rise, each row takes the next row's position and the last row (the player)
                // takes the first. On a fall, the player's row goes last and the others move up
                // one.
                SpringPosition sp = SpringPosition.Begin(objArry[i], posArry[(i + (nowRank <= oldRank ? 1 : length - 1)) % length], 5f);
            }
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
        /// isSp is only passed on the promotion path, for the previous level's header.
        /// </summary>
        private void AddLong(int index, int playerId, bool isSp = false)
        {
            GameObject newObj = (GameObject)Instantiate(prefabLong);
            if (newObj != null)
            {
                if (isSp)
                {
                    newObj.GetComponent<UIVTableItem>().StickToTop = false;
                }
                // Level numbers are one-based; RankLeagueLevel gets the zero-based level.
                newObj.GetComponent<RankLeagueLevel>().Set(index - 1 );
                table.AddItem(newObj, playerId);
            }
        }

        private void AddShort(int index, int playerId)
        {
            GameObject newObj = (GameObject)Instantiate(prefabShort);
            if (newObj != null)
            {
                newObj.GetComponent<RankLeagueLevel>().Set(index - 1);
                table.AddItem(newObj, playerId);
            }
        }

        public override void CloseAction()
        {
            // On a promotion, the match state is stored on the shell and the reward dialog opens
            // as a league reward for the old first-place reward. Its CloseAction then opens league
            // mode because isShowLeagueMode is now true.
            if (isUpgradeLevel)
            {
                //播放升级动画
                ShellManager.Instance.isShowLeagueMode = true;
                ShellManager.Instance.isWin = _isWin;
                ShellManager.Instance.showAction = _action;
                ShellManager.Instance.score0 = _score0;
                ShellManager.Instance.score1 = _score1;
                ShellManager.Instance.ShowDialogRankRewardNew(false, leagueLevel, oldRewardNum);
            }
            else
            {
                //打开UI
                if (_score0 == -1 && _score1 == -1)
                {

                }
                else
                {
                    ShellManager.Instance.ShowDialogLeagueMode(_action, _isWin, _score0, _score1);
                }
            }
            base.CloseAction();
        }
    }
}
