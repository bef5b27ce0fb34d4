/*
 * Plays league matches through the real menus, from the start button to the result. Load sets the
 * tutorial flag when asked, and Play taps StartAction and steps until GameMenu is active and the
 * versus card has gone. PlayLeague then stops the court through isStop, so only the points the
 * test feeds through OnExitDunkAction count. Continue closes the half-time card and waits for play
 * to resume. RunOutClock steps until the end banner DialogScore1 appears. Assertions read
 * GameMenu's HUD labels and the values LocalDataManager saved.
 */
using System.Linq;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A match from the main menu's Play to its result (issue 8): start, tutorial, league match, half time, quit, end banner.
    public class MatchTests
    {
        static GameManager GM { get { return GameManager.Instance; } }
        static ShellManager SM { get { return ShellManager.Instance; } }
        /// <summary>
        /// The cast throws if the GameMenu entry holds another menu type.
        /// </summary>
        static GameMenu Menu { get { return (GameMenu)SM.menuMap[E_MenuType.GameMenu]; } }

        static void Load(bool tutorDone)
        {
            TestScene.Load();
            if (tutorDone) LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
        }

        // The Play button, then frames until the match menu is in and the VS card (if any) is gone.
        static void Play(bool tap = true)
        {
            if (tap) TestScene.Open<StartNewMenu>().gameObject.SendMessage("StartAction");
            // The 600-frame cap stops a start that never finishes; callers then fail on their own
            // checks.
            for (int i = 0; i < 600 && !(SM.activeMenu is GameMenu && !SM.tran.gameObject.activeSelf); i++) Engine.Step();
        }

        // The league court held still (as the game does behind the VS card), so only the test's points count.
        static void PlayLeague()
        {
            Play();
            // isStop is set only after Play, once the versus card has ended.
            GM.isStop = true;
        }

        static void Press()
        {
            // The press both moves the tutorial on and, on the first league prompt, starts the
            // match clock.
            Menu.stepBox.SendMessage("OnPress", true);
            Engine.Step();
        }

        // The point a dunk or made shot ends in (AnimatorController / Ball call it at the end of the dunk or shot).
        static void Point(int actor)
        {
            // Actor 0 scores for the player's side and actor 5 for the opponent's, as the 2-1
            // score from scorers 0, 5, 0 shows.
            GM.OnExitDunkAction(GM.actorList[actor]);
            Engine.Step();
        }

        static void Continue()
        {
            TestScene.Open<DialogScoreInGame>().gameObject.SendMessage("CloseAction");
            // 150 frames let the card close and the game return to the GAME state.
            Engine.Step(150);
        }

        static void RunOutClock()
        {
            // The 5000-frame cap ends the wait if the banner never appears, for example once
            // overtime has begun.
            for (int i = 0; i < 5000 && TestScene.Open<DialogScore1>() == null; i++) Engine.Step();
        }

        static int Get(LocalDataType key, int def = 0)
        {
            return LocalDataManager.GetLocalData(key, def);
        }

        [Fact]
        public void J19_PlayWithTutorialDoneRollsOpponentsAndShowsVsCardFirst()
        {
            Load(true);
            TestScene.Open<StartNewMenu>().gameObject.SendMessage("StartAction");
            // After one frame the start menu is still active and the transition card is showing:
            // the versus card plays before the switch.
            Engine.Step();
            Assert.IsType<StartNewMenu>(SM.activeMenu);
            Assert.True(SM.tran.gameObject.activeSelf);
            Play(false);
            Assert.IsType<GameMenu>(SM.activeMenu);
            ModeStateManager mm = GM.modeManager;
            Assert.Equal(E_ModeStateType.League, mm.type);
            Assert.Equal(4, mm.timeModeRole.Length);
            // Each of the four rolled opponents has a rank from 1 to 21.
            Assert.All(mm.timeModeRank, r => Assert.InRange(r, 1, 21));
            Assert.Equal(LocalDataManager.GetInventoryId(E_InventoryType.Role), GM.skinIdPlayer);
            Assert.Equal(mm.GetTimeModeFirstRole(), GM.skinIdEnemy);
            Assert.Equal(10, GM.actorList.Count);
            Assert.False(SM.tran.gameObject.activeSelf);
        }

        [Fact]
        public void J24_NewSaveTutorialThreeStepsThenFirstLeagueMatchPrompt()
        {
            Load(false);
            Play();
            string[] prompts = { "Welcome to the playground!\nPick up the ball and dunk to score.", "Pick up the ball and shoot to score.",
                "The opponent appeared!\nSteal the ball from the opponent and dunk to score." };
            for (int step = 0; step < 3; step++)
            {
                Assert.Equal(E_ModeStateType.Tutorial, GM.modeManager.type);
                Assert.Equal(prompts[step], Menu.tutorStepLabel.text);
                // The first two steps have only the player on court; the third adds the opponent.
                Assert.Equal(step < 2 ? 1 : 2, GM.actorList.Count);
                Assert.True(GM.isPlayerTutorStop);
                Press();
                if (step < 2) Assert.False(GM.isPlayerTutorStop);
                else { Point(1); Assert.Equal(2, GM.modeManager.tutorNum); Press(); }
                Point(0);
            }
            Engine.Step(200);
            Assert.Equal(E_ModeStateType.League, GM.modeManager.type);
            Assert.Equal("All right! Let's try your first match now!", Menu.tutorStepLabel.text);
            Assert.Equal(10, GM.actorList.Count);
            Engine.Step(60);
            // The first match's clock stays at 0, showing 01:30, until a press starts it.
            Assert.Equal(0f, GM.gameTime);
            Assert.Equal("01:30", Menu.leagueLabelTime.text);
            Press();
            Engine.Step(60);
            Assert.True(GM.gameTime > 0.9f);
            // The Tutor flag is still unset once the first match is under way.
            Assert.False(LocalDataManager.GetLocalData(LocalDataType.Tutor, false));
        }

        [Fact]
        public void J25_J41_LeagueMatchHalfTimesAndWinSaved()
        {
            Load(true);
            // Values are read before the match so that the win's increments can be checked.
            int money = Get(LocalDataType.Money), exp = Get(LocalDataType.LeagueExp), score = Get(LocalDataType.Score);
            PlayLeague();
            while (GM.gameTime < 1.9f) Engine.Step();
            Assert.Equal("01:27", Menu.leagueLabelTime.text);
            int[] scorers = { 0, 5, 0 };
            foreach (int actor in scorers)
            {
                Point(actor);
                DialogScoreInGame half = TestScene.Open<DialogScoreInGame>();
                Assert.Equal(GameManager.E_State.Half, GM.State);
                float t = GM.gameTime;
                Engine.Step(60);
                // gameTime is unchanged after 60 frames, so the clock is held while the half-time
                // card is open.
                Assert.Equal(t, GM.gameTime);
                Assert.Equal(Menu.leagueLabelScore[0].text + "-" + Menu.leagueLabelScore[1].text, half.labelScore0.text + "-" + half.labelScore1.text);
                Continue();
                Assert.Null(TestScene.Open<DialogScoreInGame>());
                Assert.Equal(GameManager.E_State.GAME, GM.State);
                Assert.True(Menu.leagueObj.activeSelf);
            }
            Assert.Equal("2", Menu.leagueLabelScore[0].text);
            Assert.Equal("1", Menu.leagueLabelScore[1].text);
            RunOutClock();
            Assert.Equal("00:00", Menu.leagueLabelTime.text);
            // bg1 is the banner shown when the clock runs out with a leader.
            Assert.True(TestScene.Open<DialogScore1>().bg1.activeSelf);
            Assert.Equal(2, Get(LocalDataType.TaskLevel, 1));
            Assert.Equal(exp + 1, Get(LocalDataType.LeagueExp));
            // The money gained is league config 1's winreward, and the score gain is 2.
            Assert.Equal(money + CsvUtils.GetLeagueConfigNew(1).winreward, Get(LocalDataType.Money));
            Assert.Equal(score + 2, Get(LocalDataType.Score));
            // TaskScore saves the final score as player, then opponent.
            Assert.Equal(new[] { 2, 1 }, LocalDataManager.GetIntArray(LocalDataType.TaskScore));
        }

        // Level 1 on a new save; task level 1 raises at a lead above 3 (levels 1, 2) or 4 (level 3), and every opponent point
        // within the gradient lowers it, never below 1.
        [Theory]
        [InlineData("PPPP", 2)]
        [InlineData("PPPPP", 3)]
        [InlineData("PPPPPE", 2)]
        [InlineData("E", 1)]
        public void LevelAdaptsAfterEachPoint(string points, int level)
        {
            Load(true);
            PlayLeague();
            foreach (char p in points)
            {
                // P feeds a point for actor 0 and E one for actor 5.
                Point(p == 'P' ? 0 : 5);
                Continue();
            }
            // The HUD label and modeManager.leagueLevel are checked together, so they are known to
            // agree.
            Assert.Equal("Lv." + level, SM.labelLevel.text);
            Assert.Equal(level, GM.modeManager.leagueLevel);
        }

        [Fact]
        public void J43_DrawGoesToOvertimeAndTheNextPointEndsIt()
        {
            Load(true);
            PlayLeague();
            RunOutClock();
            DialogScore1 banner = TestScene.Open<DialogScore1>();
            // bg0 is the banner for a draw when the clock runs out; play resumes after it.
            Assert.True(banner.bg0.activeSelf);
            Engine.Step(300);
            Assert.Null(TestScene.Open<DialogScore1>());
            Assert.Equal(GameManager.E_State.GAME, GM.State);
            Engine.Step(120);
            // Overtime counts up from zero with a leading plus sign.
            Assert.StartsWith("+00:0", Menu.leagueLabelTime.text);
            Engine.Step(3600);
            // An hour of overtime frames passes with no banner, so only a point can end it.
            Assert.Null(TestScene.Open<DialogScore1>());
            Point(0);
            // The overtime point skips the half-time card and goes straight to the bg2 banner.
            Assert.Null(TestScene.Open<DialogScoreInGame>());
            Assert.True(TestScene.Open<DialogScore1>().bg2.activeSelf);
            Assert.Equal(2, Get(LocalDataType.TaskLevel, 1));
        }

        [Theory]
        [InlineData(0, "DialogOpenBoxNew", 2)]
        [InlineData(5, "DialogResultEasy", 1)]
        public void J43_BannerThenWinOrLossFollowUp(int scorer, string followUp, int taskLevel)
        {
            Load(true);
            PlayLeague();
            Point(scorer);
            Continue();
            RunOutClock();
            // bg1 shows for both outcomes, so it marks the end of the clock rather than the
            // winner.
            Assert.True(TestScene.Open<DialogScore1>().bg1.activeSelf);
            Engine.Step(119);
            // The banner is still up after 119 frames and gone 30 frames later.
            Assert.NotNull(TestScene.Open<DialogScore1>());
            Engine.Step(30);
            Assert.Null(TestScene.Open<DialogScore1>());
            // The follow-up is found among all active UIDialog objects by type name, because the
            // two outcomes open different dialog classes.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(UIDialog)).Cast<UIDialog>(), d => d.gameObject.activeInHierarchy && d.GetType().Name == followUp);
            Assert.Equal(taskLevel, Get(LocalDataType.TaskLevel, 1));
            // A win leaves leagueLevel at 1, and a loss sets it to -1.
            Assert.Equal(scorer == 0 ? 1 : -1, GM.modeManager.leagueLevel);
        }

        [Fact]
        public void J42_QuitAtHalfTimeReturnsToMenuWithNoResult()
        {
            Load(true);
            PlayLeague();
            int money = Get(LocalDataType.Money);
            Point(0);
            // BackAction asks for confirmation through DialogQuery before leaving the match.
            TestScene.Open<DialogScoreInGame>().gameObject.SendMessage("BackAction");
            Engine.Step();
            TestScene.Open<DialogQuery>().gameObject.SendMessage("YesAction");
            Engine.Step(150);
            Assert.IsType<StartNewMenu>(SM.activeMenu);
            Assert.Null(TestScene.Open<DialogScoreInGame>());
            Assert.False(GM.actorList[0].gameObject.activeSelf);
            // 4000 more frames with no banner show that the quit match's clock does not keep
            // running to a result.
            Engine.Step(4000);
            Assert.Null(TestScene.Open<DialogScore1>());
            // After a quit, TaskLevel and money are both unchanged.
            Assert.Equal(1, Get(LocalDataType.TaskLevel, 1));
            Assert.Equal(money, Get(LocalDataType.Money));
        }

        [Fact]
        public void J38_HudShowsNamesFlagsLevelAndTimeOutSoundInLastThreeSeconds()
        {
            Load(true);
            PlayLeague();
            Engine.Step();
            Assert.Equal("Player", Menu.leagueLabelName[0].text);
            Assert.NotEqual("", Menu.leagueLabelName[1].text);
            Assert.Equal(GM.modeManager.GetTimeModeName(), Menu.leagueLabelName[1].text);
            // A new save's player flag is 0; the opponent's flag comes from
            // modeManager.enemyflagNum.
            Assert.Equal("UI_flag_0", Menu.leagueCountry[0].spriteName);
            Assert.Equal("UI_flag_" + GM.modeManager.enemyflagNum, Menu.leagueCountry[1].spriteName);
            // The score backing's sprite name is built from the player role's resource name with
            // its BM_ prefix removed.
            Assert.Equal("UI_zhanDou_deFen_di_" + CsvUtils.GetRole(GM.skinIdPlayer).resource.Replace("BM_", ""), Menu.leagueBg[0].spriteName);
            Assert.Equal("Lv.1", SM.labelLevel.text);
            AudioSource timeOut = GameObject.Find(SoundIds.Game_timeOut.ToString()).GetComponent<AudioSource>();
            while (GM.gameTime < 56.9f) Engine.Step();
            Assert.False(timeOut.isPlaying);
            Engine.Step(12);
            Assert.True(timeOut.isPlaying);
            Assert.Equal("00:04", Menu.leagueLabelTime.text);
        }

        [Fact]
        public void J05_InterstitialAtHalfTimeAtMostOncePer45Seconds()
        {
            Load(true);
            PlayLeague();
            Point(0);
            TestScene.Open<DialogScoreInGame>().gameObject.SendMessage("CloseAction");
            Engine.Step();
            // The first half-time card shows no interstitial.
            Assert.False(SM.adObj.activeSelf);
            Engine.Step(150);
            while (Time.realtimeSinceStartup < 46) Engine.Step();
            Point(0);
            TestScene.Open<DialogScoreInGame>().gameObject.SendMessage("CloseAction");
            Engine.Step();
            Assert.True(SM.adObj.activeSelf);
            Engine.Step(70);
            // The ad overlay hides itself within 70 frames.
            Assert.False(SM.adObj.activeSelf);
            // Waits for play to resume so the next point opens a half-time card; the ad just shown
            // keeps this third card ad-free.
            for (int i = 0; i < 300 && GM.State != GameManager.E_State.GAME; i++) Engine.Step();
            Point(0);
            TestScene.Open<DialogScoreInGame>().gameObject.SendMessage("CloseAction");
            Engine.Step();
            Assert.False(SM.adObj.activeSelf);
        }
    }
}
