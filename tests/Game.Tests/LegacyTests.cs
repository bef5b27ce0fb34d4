/*
 * Drives modes and result dialogs that normal play no longer reaches, by starting a real league
 * match and then swapping in another mode through reflection. StartMatch loads the scene and waits
 * out the versus card. UseMode then writes ModeStateManager's private modeMap and current fields
 * and calls Init. Points come in through GameManager.OnExitDunkAction, and frames advance through
 * Engine.Step. Until and Closed poll for up to 900 frames for a dialog to go and for the
 * transition card (ShellManager.tran) to turn off. Most tests need StartMatch first, so that the
 * actors exist and GameMenu is active before a mode is swapped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The modes and result screens the fixed switches route away from (issue 12): each is opened
    // by the call the other switch value would make, and its handlers are tapped.
    public class LegacyTests
    {
        /// <summary>
        /// Used to read ModeStateManager's and ChangeUI's non-public fields and ShellManager's
        /// non-public showActiveMenu.
        /// </summary>
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // A league match in play (tutorial done), as StartNewMenu's start button opens it.
        static void StartMatch()
        {
            TestScene.Load();
            // Without the Tutor flag, StartAction opens the tutorial instead of a league match.
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            ShellManager.Instance.menuMap[E_MenuType.StartNewMenu].SendMessage("StartAction");
            // The transition card going inactive marks the end of the versus card, so the match
            // menu is in place.
            Until(() => !ShellManager.Instance.tran.gameObject.activeSelf);
            Assert.IsType<GameMenu>(ShellManager.Instance.activeMenu);
        }

        // What ModeStateManager.Init does in its branch for the given mode: makes it current.
        static T UseMode<T>(E_ModeStateType type, int num, int time) where T : ModeState
        {
            ModeStateManager manager = GameManager.Instance.modeManager;
            // Throws KeyNotFoundException if the requested mode was never registered in the map.
            var map = (Dictionary<E_ModeStateType, ModeState>)typeof(ModeStateManager).GetField("modeMap", Private).GetValue(manager);
            ModeState mode = map[type];
            // type, gameTypeNum and gameTypeTime are all in place before Init runs; current has to
            // be set by reflection because it is private.
            manager.type = type;
            mode.gameTypeNum = num;
            mode.gameTypeTime = time;
            typeof(ModeStateManager).GetField("current", Private).SetValue(manager, mode);
            mode.Init();
            // The cast throws if T does not match the mode stored under that key.
            return (T)mode;
        }

        // The end of a dunk as the game delivers it.
        static void EndDunk(Actor actor)
        {
            GameManager.Instance.OnExitDunkAction(actor);
        }

        // A time-mode round of one point by scorer: the dunk, its score card closed, then the clock runs out.
        static void TimeRound(Actor scorer)
        {
            EndDunk(scorer);
            // Two frames let the score card open before it is closed.
            Engine.Step(2);
            TestScene.Open<DialogScoreInGame>().CloseAction();
            Closed<DialogScoreInGame>();
            // 61 is one past the 60 the tests pass as gameTypeTime, so the round ends within the
            // next two frames.
            GameManager.Instance.gameTime = 61;
            Engine.Step(2);
        }

        // Steps frames until done holds (a fade, a dismiss or a count-up has ended), so the match
        // behind the dialogs runs no longer than the screens need.
        static void Until(System.Func<bool> done)
        {
            // The 900-frame cap keeps a condition that never holds from hanging the run; the
            // assert below then fails the test.
            for (int i = 0; i < 900 && !done(); i++) Engine.Step(1);
            Assert.True(done());
        }

        // Until the dialog has gone and the screen transition it started has ended.
        static void Closed<T>() where T : UIDialog
        {
            // Both parts are needed: a dialog can be gone while the transition it started is still
            // playing.
            Until(() => TestScene.Open<T>() == null && !ShellManager.Instance.tran.gameObject.activeSelf);
        }

        static Actor Player()
        {
            // First throws if no actor of that team is in actorList.
            return GameManager.Instance.actorList.First(a => a.teamType == E_TeamType.Player);
        }

        static Actor Enemy()
        {
            return GameManager.Instance.actorList.First(a => a.teamType != E_TeamType.Player);
        }

        // The player's score as the save and the match start hold it.
        static void UseExp(int exp)
        {
            LocalDataManager.SetLocalData(LocalDataType.Exp, exp);
            // Writing only the save would leave GameManager's cached exp and rankData at their
            // match-start values.
            GameManager.Instance.exp = exp;
            GameManager.Instance.rankData = _Scripts.CsvDataUtil.CsvUtils.GetRankByScore(exp);
        }

        [Fact]
        public void TimeModeRoundWinGoesThroughScoreAndTimeModeToTheNextRound()
        {
            StartMatch();
            UseExp(8);
            // The values 4 and 60 are the round count and round length this test's clock logic
            // relies on, as in TimeRound.
            TimeMode mode = UseMode<TimeMode>(E_ModeStateType.Time, 4, 60);
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            TimeRound(Player());

            DialogScore score = TestScene.Open<DialogScore>();
            Assert.Equal("1", score.labelScore0.text);
            Assert.Equal("0", score.labelScore1.text);
            Assert.Equal("CONTINUE", score.labelButton.text);
            // Exp 8 plus the 3 for the round win gives 11, saved before CONTINUE is pressed.
            Assert.Equal(11, LocalDataManager.GetLocalData(LocalDataType.Exp, 0));

            score.ContinueAction();
            Engine.Step(2);
            DialogTimeMode result = TestScene.Open<DialogTimeMode>();
            Assert.Equal("+3", result.labelNum.text);
            // 400 frames let the count-up finish before the tier, progress and money labels are
            // read.
            Engine.Step(400);
            Assert.Equal("Bronze", result.labelLevel.text);
            // Exp 11 shows as 1/10 here, and 14 as 4/10 after the double, so the progress moves by
            // the same 3.
            Assert.Equal("1/10", result.labelInfo.text);
            Assert.Equal(money + 10, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
            Assert.Equal((money + 10).ToString(), result.upLabelMoney.text);

            result.DoubleAction();
            Engine.Step(200);
            // DoubleAction adds the round's 3 again: 11 becomes 14, and the shown gain goes from
            // +3 to +6.
            Assert.Equal(14, LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
            Assert.Equal("4/10", result.labelInfo.text);
            Assert.Equal("+6", result.labelNum.text);

            result.CloseAction();
            Engine.Step(2);
            DialogTimeWay way = TestScene.Open<DialogTimeWay>();
            Assert.Equal("1 : 0", way.player[0].labelScore.text);
            way.CloseAction();
            Closed<DialogTimeWay>();
            // Closing the round summary moves on to quarter 1, and the enemy skin follows that
            // quarter's role.
            Assert.Equal(1, mode.quarter);
            Assert.Equal(GameManager.Instance.modeManager.timeModeRole[1], GameManager.Instance.skinIdEnemy);
            // Checks that the time scale is back to normal after the dialogs.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TimeModeLossOffersTheRematchByVideoWithTwentySecondsLeft()
        {
            StartMatch();
            UseMode<TimeMode>(E_ModeStateType.Time, 4, 60);
            TimeRound(Enemy());

            DialogScore score = TestScene.Open<DialogScore>();
            // On a loss the continue button is hidden and replaced by the retry offer; its decline
            // label reads NO THANKS.
            Assert.Equal("NO THANKS", score.labelButton.text);
            Assert.True(score.retryObj.activeSelf);
            Assert.False(score.buttonContinue.activeSelf);
            score.RetryAction();
            Closed<DialogScore>();
            Assert.True(GameManager.Instance.watchAdInTimeMode);
            // gameTime counts up, so 40 to 45 of the 60 means about twenty seconds are left; the
            // range allows for the frames Closed steps.
            Assert.InRange(GameManager.Instance.gameTime, 40f, 45f);
        }

        [Fact]
        public void SeriesRunsThroughRematchAndFiveGameToTheResultAndFreeSkin()
        {
            StartMatch();
            // Starting from Exp 0 makes the first win's +3 read directly as 3.
            LocalDataManager.SetLocalData(LocalDataType.Exp, 0);
            GameMode mode = UseMode<GameMode>(E_ModeStateType.Game, 5, 60);
            ModeStateManager manager = GameManager.Instance.modeManager;

            EndDunk(Player());
            Engine.Step(2);
            DialogFiveGame five = TestScene.Open<DialogFiveGame>();
            Assert.True(five.winObj.activeSelf);
            Assert.Equal("+3", five.labelStar.text);
            Assert.Equal(3, LocalDataManager.GetLocalData(LocalDataType.Exp, 0));
            // Lets the star count-up finish before closing, so isFive is already cleared.
            Engine.Step(200);
            five.CloseAction();
            Closed<DialogFiveGame>();
            Assert.False(GameManager.Instance.isFive);

            EndDunk(Enemy());
            Engine.Step(2);
            // The enemy point opens the rematch offer while still in game 1; RetryAction moves on
            // to game 2.
            Assert.Equal(1, manager.GetGameNum());
            DialogRematch rematch = TestScene.Open<DialogRematch>();
            rematch.RetryAction();
            Closed<DialogRematch>();
            Assert.Equal(2, manager.GetGameNum());

            // Three more wins here and the one after the loop give the player five wins, the last
            // of which ends the series.
            for (int i = 0; i < 3; i++)
            {
                EndDunk(Player());
                Engine.Step(2);
                TestScene.Open<DialogFiveGame>().CloseAction();
                Closed<DialogFiveGame>();
            }
            EndDunk(Player());
            // The result dialog opens after a delay, so it is polled for rather than read after a
            // fixed step.
            Until(() => TestScene.Open<DialogResult>() != null);
            DialogResult result = TestScene.Open<DialogResult>();
            Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.FiveWin, 0));
            Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.WinNumForAd, 0));
            Assert.True(LocalDataManager.GetLocalData(LocalDataType.AdFlag0, false));
            DialogAdReward reward = TestScene.Open<DialogAdReward>();
            Assert.Equal("GET FREE SKIN", reward.labelName.text);
            reward.WatchAD();
            Engine.Step(5);
            // Watching the ad grants the fixed reward role and equips it.
            Assert.Equal(HelpUtil.RoleAdId, LocalDataManager.GetInventoryId(E_InventoryType.Role));
        }

        // J04: a time-mode versus card after the league one shows the role icons the league card
        // hid, and a league card after it shows the role models the time card hid.
        [Fact]
        public void VersusCardShowsIconsAfterALeagueCardAndModelsAfterATimeCard()
        {
            StartMatch();
            ChangeUI card = ShellManager.Instance.tran;
            // ChangeUI keeps its icon and model arrays private, so they are read by reflection and
            // checked after each card plays.
            UISprite[] icons = (UISprite[])typeof(ChangeUI).GetField("spriteIcon", Private).GetValue(card);
            UITexture[] models = (UITexture[])typeof(ChangeUI).GetField("modeTex", Private).GetValue(card);
            UseMode<TimeMode>(E_ModeStateType.Time, 4, 60);
            // The next round's card, as DialogTimeWay's close plays it.
            ShellManager.Instance.PlayBlack(null, 1);
            Engine.Step(2);
            // Two frames are enough for the card to switch on the icons.
            Assert.True(icons[0].gameObject.activeSelf && icons[1].gameObject.activeSelf);
            Until(() => !card.gameObject.activeSelf);

            UseMode<LeagueMode>(E_ModeStateType.League, 0, 60);
            // The league card is played by the real start button, after the mode has been set back
            // to League.
            ShellManager.Instance.menuMap[E_MenuType.StartNewMenu].SendMessage("StartAction");
            Engine.Step(2);
            Assert.True(models[0].gameObject.activeSelf && models[1].gameObject.activeSelf);
            Until(() => !card.gameObject.activeSelf);
        }

        // J66: a win that lifts the player to the top of the board: the rows above first place stay
        // hidden, and the pushed-down rows are relabelled 2 to 4 under the player's 1.
        [Fact]
        public void ResultBoardSlideWhenThePlayerClimbsToFirstPlace()
        {
            StartMatch();
            // Exp 3100 is the score that puts the player at the top of the fake board in this
            // test.
            UseExp(3100);
            ShellManager.Instance.ShowDialogResult(true);
            DialogResult result = TestScene.Open<DialogResult>();
            // 160 frames let the slide animation finish before the rows are read.
            Engine.Step(160);
            Assert.True(result.fakeRankObj.activeSelf);
            Assert.False(result.fakeRankItem[0].activeSelf);
            Assert.False(result.fakeRankItem[1].activeSelf);
            // Index 5 holds the player's row, now labelled 1, while indices 2 to 4 hold the rows
            // it pushed down.
            Assert.Equal("1", result.fakeRankItem[5].GetComponent<RankItem>().labelRank.text);
            for (int i = 2; i <= 4; i++)
                Assert.Equal(i.ToString(), result.fakeRankItem[i].GetComponent<RankItem>().labelRank.text);
        }

        // The card model (FakeManager.CreateCardObj, which no code calls) takes its role's offset on
        // the reward anchor it hangs under, and the menu anchor keeps its own.
        [Fact]
        public void CardModelTakesItsRoleOffsetOnTheRewardAnchor()
        {
            TestScene.Load();
            FakeManager fake = FakeManager.Instance;
            // The menu anchor's position is read before the call, so the test can show that
            // CreateCardObj leaves it unchanged.
            Vector3 menu = fake.tsRoot[0].localPosition;
            fake.CreateCardObj(2);
            Assert.Equal(new Vector3(0, -9, 17), fake.tsRoot[2].localPosition);
            Assert.Equal(menu, fake.tsRoot[0].localPosition);
        }

        // The older dialogs no code opens: made as ShellManager makes the others (prefab under the
        // popup root, then Set and Show by the caller).
        static T Open<T>() where T : UIDialog
        {
            // Loads the prefab by the class name, so each dialog's prefab has to carry its class's
            // name under UI/Dialog.
            GameObject obj = (GameObject)Object.Instantiate(Resources.Load("UI/Dialog/" + typeof(T).Name));
            // Parenting under popup puts the dialog where ShellManager's own dialogs go; nothing
            // here calls Set or Show.
            obj.transform.parent = ShellManager.Instance.transform.Find("popup");
            return obj.GetComponent<T>();
        }

        [Fact]
        public void LeagueModeResultGivesTheLevelSkinAndTimesFiveByVideo()
        {
            StartMatch();
            // TaskLevel 3 sets the level whose skin the ad reward grants, as the role check
            // further down shows.
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 3);
            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            int stars = LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0);
            ShellManager.Instance.ShowDialogLeagueMode(null, true, 3, 1);
            Engine.Step(2);

            DialogLeagueMode league = TestScene.Open<DialogLeagueMode>();
            Assert.Equal("3", league.labelScore0.text);
            Assert.Equal("+ 2", league.labelRewardNum[0].text);
            Assert.Equal("+ 10", league.labelRewardNum[1].text);
            DialogAdReward reward = TestScene.Open<DialogAdReward>();
            Assert.Equal("GET FREE SKIN", reward.labelName.text);
            reward.WatchAD();
            Engine.Step(5);
            // The reward skin is role 3, matching TaskLevel 3, and it is both owned and equipped.
            Assert.Equal(3, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 3));

            league.AdAction();
            Engine.Step(20);
            Assert.NotNull(TestScene.Open<DialogRankShowNew>());
            // The fivefold offer turns +2 and +10 into +10 and +50.
            Assert.Equal("+ 10", league.labelRewardNum[0].text);
            Assert.Equal("+ 50", league.labelRewardNum[1].text);
            // The saves rise by 40 and 8, the differences between the fivefold and single amounts
            // (50 minus 10, 10 minus 2), measured from before the dialog opened.
            Assert.Equal(money + 40, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
            Assert.Equal(stars + 8, LocalDataManager.GetLocalData(LocalDataType.LeagueExp, 0));

            league.CloseAction();
            Closed<DialogLeagueMode>();
            // Closing the result leaves the match and returns to the start menu.
            Assert.IsType<StartNewMenu>(ShellManager.Instance.activeMenu);
        }

        [Fact]
        public void RankShowPromotesFirstPlaceAndTheRankScreensOpen()
        {
            StartMatch();
            // A LeagueExp of 999 outscores every fake opponent, so the show promotes the player
            // from level 1 to 2.
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 999);
            ShellManager.Instance.ShowDialogRankShow();
            Engine.Step(90);
            DialogRankShowNew show = TestScene.Open<DialogRankShowNew>();
            Assert.Equal(2, LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 1));
            // The table holds HelpUtil.leagueNumNew + 8 children.
            Assert.Equal(HelpUtil.leagueNumNew + 8, show.table.transform.childCount);
            show.CloseAction();
            Engine.Step(2);
            Assert.NotNull(TestScene.Open<DialogRankRewardNew>());

            int money = LocalDataManager.GetLocalData(LocalDataType.Money, 0);
            // The reward is paid as soon as the dialog is shown, before any tap.
            ShellManager.Instance.ShowDialogRankReward(1, 2, 1, 100);
            DialogRankReward reward = TestScene.Open<DialogRankReward>();
            Assert.Equal(money + 100, LocalDataManager.GetLocalData(LocalDataType.Money, 0));
            Assert.Equal("+100", reward.labelNum.text);
            Assert.StartsWith("Advance to the [Silver league] as the 1st", reward.labelInfo.text);
            reward.CloseAction();
            Engine.Step(2);
            Assert.NotNull(TestScene.Open<DialogGetMoney>());

            // This older table dialog is not opened by any shown caller, so it is made by the
            // local Open and set up by hand.
            DialogRankLeagueNew table = Open<DialogRankLeagueNew>();
            table.Set();
            table.Show();
            Engine.Step(2);
            Assert.Equal(HelpUtil.leagueNumNew + 8, table.table.transform.childCount);
        }

        // The others' scores grow while the match runs (five score steps), so the player falls from
        // first to third: the two rows below move up one place and the player's row takes the third.
        [Fact]
        public void RankShowMovesThePlayerDownWhenPassedDuringTheMatch()
        {
            TestScene.Load();
            // Built by hand instead of StartMatch because LeagueExp has to be 24 before the match
            // starts.
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 24);
            ShellManager.Instance.menuMap[E_MenuType.StartNewMenu].SendMessage("StartAction");
            Until(() => !ShellManager.Instance.tran.gameObject.activeSelf);
            // LeagueTime is set after the start; 10.1 hours puts it just past the fifth step, so
            // frame timing cannot leave it one step short.
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, System.DateTime.Now.Ticks - (long)(10.1 * HelpUtil.hourTime));

            ShellManager.Instance.ShowDialogRankShow();
            RankLeague[] rows = TestScene.Open<DialogRankShowNew>().table.GetComponentsInChildren<RankLeague>();
            // The three rows are picked before the animation: the player's row, then the rows
            // ranked 2 and 3.
            RankLeague[] top = { rows.Single(r => r.labelName.text == "Player"), rows.Single(r => r.labelNum.text == "2"), rows.Single(r => r.labelNum.text == "3") };
            Vector3[] places = top.Select(r => r.transform.localPosition).ToArray();
            Engine.Step(90);
            Assert.Equal(new[] { "3", "1", "2" }, top.Select(r => r.labelNum.text));
            // The player takes the old third place's position, and the other two take the
            // positions one place up.
            Assert.Equal(new[] { places[2], places[0], places[1] }, top.Select(r => r.transform.localPosition));
        }

        [Fact]
        public void StartMenuSavesTheNameAndOpensInfoAndCountry()
        {
            TestScene.Load();
            ShellManager shell = ShellManager.Instance;
            // SetActiveMenu(StartMenu) as it runs when Platform.GetVersion30() is 0.
            typeof(ShellManager).GetMethod("showActiveMenu", Private).Invoke(shell, new object[] { shell.menuMap[E_MenuType.StartMenu] });
            Engine.Step(2);
            StartMenu menu = Assert.IsType<StartMenu>(shell.activeMenu);

            menu.labelPlayerName.text = "Ann";
            // SendMessage calls the handler by name whatever its access, so non-public handlers
            // can be tapped.
            menu.SendMessage("OnChangeName");
            // OnChangeName saves the label's text as the player name; Player is only the fallback
            // passed to the read.
            Assert.Equal("Ann", LocalDataManager.GetLocalData(LocalDataType.PlayerName, "Player"));
            menu.SendMessage("InfoAction");
            Engine.Step(2);
            Assert.NotNull(TestScene.Open<DialogInfo>());
            menu.SendMessage("CountryAction");
            Engine.Step(2);
            Assert.NotNull(TestScene.Open<DialogCountry>());
        }
    }
}
