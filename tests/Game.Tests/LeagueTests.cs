using System;
using System.IO;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LeagueTests
    {
        static string Load(string save = null)
        {
            return TestScene.Load(60, save);
        }

        static long HoursAgo(double hours)
        {
            return DateTime.Now.Ticks - (long)(hours * HelpUtil.hourTime);
        }

        static string[] Names()
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/data/FakeName.txt")).Split(',');
        }

        // J61: the standings scroll to the player's league (Diamond, level 5): time left, opponents with names, scores and rewards per rank.
        [Fact]
        public void RankActionShowsOwnLeagueStandings()
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 5);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 61);
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, HoursAgo(0.5));
            TestScene.Open<StartNewMenu>().SendMessage("RankAction");
            Engine.Step(60);

            DialogRankLeagueNewNew dialog = TestScene.Open<DialogRankLeagueNewNew>();
            Assert.Matches(@"^\d\dh\d\dm$", dialog.labelTime.text);
            RankGroupItem diamond = dialog.GetComponentsInChildren<RankGroupItem>().Single(g => g.labelName.text == "Diamond");
            RankGroupItemChild[] rows = diamond.GetComponentsInChildren<RankGroupItemChild>();
            Assert.Equal(10, rows.Length);
            Assert.Equal("2", rows[1].labelNum.text);
            Assert.Equal("Player", rows[1].labelName.text);
            Assert.Equal("61", rows[1].labelStar.text);
            Assert.Equal("320", rows[1].labelMoney.text);
            Assert.Contains(rows[0].labelName.text, Names());
            Assert.Equal("72", rows[0].labelStar.text);
            Assert.Equal("400", rows[0].labelMoney.text);
            Assert.Equal("60", rows[2].labelStar.text);
        }

        // J62: an opponent's score is its base plus integral per growCycle hours since LeagueTime, capped (Gold: 2 h, 2, 20).
        [Theory]
        [InlineData(0, 48)]
        [InlineData(5, 52)]
        [InlineData(15, 62)]
        [InlineData(100, 68)]
        public void LeagueScoreGrowsWithHoursUpToTheCap(int hours, int score)
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 3);
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, HoursAgo(hours + 0.1));
            Assert.Equal(score, GameManager.Instance.fakeRankManager.GetCurrentLeagueScore(1));
        }

        // J62: the player's rank is the first slot whose score LeagueExp reaches, else 10 (Bronze 24,20,..,2; +2 after 5 h).
        [Theory]
        [InlineData(0, 24, 1)]
        [InlineData(0, 23, 2)]
        [InlineData(0, 2, 9)]
        [InlineData(0, 1, 10)]
        [InlineData(5, 24, 2)]
        public void LeagueRankFollowsLeagueExp(int hours, int exp, int rank)
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 1);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, exp);
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, HoursAgo(hours + 0.1));
            Assert.Equal(rank, GameManager.Instance.fakeRankManager.GetLeagueRank());
        }

        // J51: a start more than 3 days after LeagueTime pays the final rank's reward, shows it, and starts league 1 anew.
        [Fact]
        public void SeasonEndPaysRewardAndResetsLeague()
        {
            string save = Load();
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 3);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 70);
            LocalDataManager.SetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, HoursAgo(4 * 24));
            Engine.Quit();

            Load(save);
            Assert.Equal("+200", TestScene.Open<DialogRankRewardNew>().labelNum.text);
            Assert.Equal(200, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
            Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 0));
            Assert.Equal(0, LocalDataManager.GetLocalData(LocalDataType.LeagueExp, -1));
            Assert.Equal(DateTime.Now.Ticks / HelpUtil.leagueRefreshTime, LocalDataManager.GetLocalDataLong(LocalDataType.LeagueTime) / HelpUtil.leagueRefreshTime);
            Assert.Equal(9, LocalDataManager.GetIntArray(LocalDataType.LeagueName).Length);

            TestScene.Open<DialogRankRewardNew>().CloseAction();
            Engine.Step(5);
            Assert.Equal("+200", TestScene.Open<DialogGetMoney>().labelInfo.text);
            Assert.Equal(200, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
        }

        // J51: within the same period nothing changes; the very first season (LeagueTime 0) starts league 1 with no reward.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SeasonDoesNotChangeOrPayWithoutAPastSeason(bool first)
        {
            Load();
            long time = first ? 0 : DateTime.Now.Ticks;
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 3);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 70);
            LocalDataManager.SetLocalData(LocalDataType.Money, 0);
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, time);
            GameManager.Instance.fakeRankManager.InitLeague();
            Engine.Step(5);

            Assert.Null(TestScene.Open<DialogRankRewardNew>());
            Assert.Equal(0, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
            Assert.Equal(first ? 1 : 3, LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 0));
            Assert.Equal(first ? 0 : 70, LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0));
        }

        // J63: the global board lists the top rows and, scrolled to the player, the player's own row;
        // near the end of the list (own id 9999, no Exp) the rows past the last ranked one go on
        // with guests whose ids follow the ranks.
        [Fact]
        public void GlobalBoardShowsTopAndPlayerRow()
        {
            string save = Load();
            LocalDataManager.SetLocalData(LocalDataType.RankFirst, 9999);
            Engine.Quit();
            Load(save);
            // The prefab's row height (the scroll offsets in DialogRank assume 110).
            ((GameObject)Resources.Load("UI/Dialog/DialogRank")).GetComponent<DialogRank>().wrapContent.itemSize = 110;
            ShellManager.Instance.ShowDialogRank();
            Engine.Step(1);
            DialogRank dialog = TestScene.Open<DialogRank>();
            RankItem top = dialog.GetComponentsInChildren<RankItem>().First(r => r.labelRank.text == "1");
            Assert.Contains(top.labelName.text, Names());

            Engine.Step(120);
            int rank = GameManager.Instance.fakeRankManager.GetPlayerRank();
            Assert.True(rank > 125);
            RankItem own = dialog.GetComponentsInChildren<RankItem>().Single(r => r.labelRank.text == rank.ToString());
            Assert.Equal("Player", own.labelName.text);
            Assert.Equal(LocalDataManager.GetLocalData(LocalDataType.Exp, 0).ToString(), own.labelScore.text);
            RankItem past = dialog.GetComponentsInChildren<RankItem>().Single(r => r.labelRank.text == "10001");
            Assert.Equal(GameManager.Instance.fakeRankManager.GetNameById(10001), past.labelName.text);
        }

        // J21: the country dialog lists 20 flags; the chosen one is saved on Close and shown in the player's league row.
        [Fact]
        public void CountryChoiceIsSavedOnClose()
        {
            Load();
            ShellManager.Instance.ShowDialogCountry();
            Engine.Step(5);
            DialogCountry dialog = TestScene.Open<DialogCountry>();
            CountryItem[] items = dialog.GetComponentsInChildren<CountryItem>();
            Assert.Equal(20, items.Length);
            CountryItem seven = items.Single(i => i.GetComponent<UISprite>().spriteName == "UI_main_country_7");
            seven.SelectAction();
            dialog.CloseAction();
            Engine.Step(60);

            Assert.Null(TestScene.Open<DialogCountry>());
            Assert.Equal(7, LocalDataManager.GetLocalData(LocalDataType.PlayerFlag, 0));
            ShellManager.Instance.ShowDialogRankLeague();
            Engine.Step(60);
            RankGroupItemChild own = TestScene.Open<DialogRankLeagueNewNew>().GetComponentsInChildren<RankGroupItemChild>().First(r => r.labelName.text == "Player");
            Assert.Equal("UI_flag_7", own.spriteFlag.spriteName);
        }

        // J23: the rank info shows Exp's tier with its roman step; the league info highlights the player's league.
        [Fact]
        public void InfoPopupsShowRankAndLeague()
        {
            Load();
            LocalDataManager.SetLocalData(LocalDataType.Exp, 110);
            LocalDataManager.SetLocalData(LocalDataType.LeagueLevel, 6);
            ShellManager.Instance.ShowDialogInfo();
            Engine.Step(5);
            DialogInfo info = TestScene.Open<DialogInfo>();
            Assert.Equal("110", info.labelNum.text);
            Assert.Equal("Gold II", info.labelLevel.text);

            ShellManager.Instance.ShowDialogInfo1();
            Engine.Step(5);
            DialogInfo1 info1 = TestScene.Open<DialogInfo1>();
            Assert.Equal(240f, info1.bg.transform.localPosition.y);
            Assert.Equal(195f, info1.fxObj.transform.localPosition.y);
        }
    }
}
