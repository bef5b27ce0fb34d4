/*
 * These tests run a league match from start to finish in the loaded scene. Helpers start the match
 * from the main menu, score each point by raising the event a finished dunk raises, and then run
 * the clock out with Engine.Step. Each test then checks saved LocalDataManager values and the
 * fields of whichever dialog is open. All helpers act on the shared singletons
 * (GameManager.Instance, ShellManager.Instance), so the order matters: load the scene, write saved
 * values, then play. Restart exists for values that are only read at boot.
 */
using System;
using System.Linq;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // After a league match: payouts, the result dialogs, their videos and the rate prompt (issue 10).
    public class ResultTests
    {
        /// <summary>
        /// Reads a saved int, falling back to value when nothing is stored. The tests pass 1 for
        /// TaskLevel so that a fresh save reads as level 1.
        /// </summary>
        static int Get(LocalDataType key, int value = 0) { return LocalDataManager.GetLocalData(key, value); }

        static void Set(LocalDataType key, int value) { LocalDataManager.SetLocalData(key, value); }

        // A start whose save was prepared on an earlier start (the arena schedule is built at boot).
        static void Restart(Action prepare)
        {
            // prepare runs after the first load and before the quit. The second load runs 60
            // frames and is given the string the first load returned.
            string save = TestScene.Load();
            prepare();
            Engine.Quit();
            TestScene.Load(60, save);
        }

        // A league match (tutorial done) from the main menu's play button.
        static void StartLeagueMatch()
        {
            // Both flags are set before the tap, so the play button starts a league match instead
            // of the guided start. The 200 frames let the match come up.
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            LocalDataManager.SetLocalData(LocalDataType.FirstGuide, true);
            // Calls StartAction by name on the active menu's GameObject, so the main menu must be
            // the active menu here.
            ShellManager.Instance.activeMenu.gameObject.SendMessage("StartAction");
            Engine.Step(200);
        }

        // Points in order ('P' player, 'E' enemy): the event a finished dunk raises, then Continue
        // on the score card; then the clock runs out and the 2 s banner hands on.
        static void PlayMatch(string points)
        {
            StartLeagueMatch();
            foreach (char p in points)
            {
                // Any character other than 'P' scores for Enemy 1. One frame lets the score card
                // open, and the 200 frames after Continue cover the restart that follows each
                // point.
                GameManager.Instance.OnExitDunkAction(GameObject.Find(p == 'P' ? "Player 1" : "Enemy 1").GetComponent<Actor>());
                Engine.Step();
                Tap<DialogScoreInGame>("CloseAction");
                Engine.Step(200);
            }
            // gameTime counts elapsed seconds, so 59.9 leaves the clock a tenth of a second from
            // its end. A resumed loss later reads 40–41, which is twenty seconds left. The 200
            // frames cover the expiry and the banner.
            GameManager.Instance.gameTime = 59.9f;
            Engine.Step(200);
        }

        // The player runs into the key on the court (the prefab carries the Key trigger).
        static void TakeKey()
        {
            // Calls the trigger handler directly with the player's collider instead of moving the
            // player. keyObj exists only once a match is running, so callers start a match first.
            GameManager.Instance.keyObj.SendMessage("OnTriggerEnter", GameObject.Find("Player 1").GetComponent<Collider>());
        }

        /// <summary>
        /// If no active T is open, Open returns null and the SendMessage call throws, which fails
        /// the test at that tap.
        /// </summary>
        static void Tap<T>(string handler, int frames = 1) where T : MonoBehaviour
        {
            TestScene.Open<T>().gameObject.SendMessage(handler);
            Engine.Step(frames);
        }

        // A video: the tap, then the stand-in's close callback a frame later.
        static void Video<T>(string handler) where T : MonoBehaviour
        {
            // Three frames instead of one, so the close callback that arrives a frame after the
            // tap has run before the asserts read the reward.
            Tap<T>(handler, 3);
        }

        /// <summary>
        /// Traced rows: league 1 "PPE" pays 5 diamonds, 1 star, task level 2 and arena 1. League 3
        /// "PPPE" pays 14 and 2 stars. The loss "PEE" pays nothing and leaves task level 1 and
        /// arena 0.
        /// </summary>
        [Theory]
        [InlineData(1, "PPE", 5, 1, 2, 1)]
        [InlineData(3, "PPPE", 14, 2, 2, 1)]
        [InlineData(1, "PEE", 0, 0, 1, 0)]
        public void J46_MatchPaysStarsDiamondsLevelAndArena(int league, string points, int money, int stars, int taskLevel, int arena)
        {
            TestScene.Load();
            Set(LocalDataType.LeagueLevel, league);
            // Score and Game are captured before the match because a fresh load need not start
            // them at zero.
            int score = Get(LocalDataType.Score), games = Get(LocalDataType.Game);
            PlayMatch(points);
            Assert.Equal(money, Get(LocalDataType.Money));
            Assert.Equal(stars, Get(LocalDataType.LeagueExp));
            Assert.Equal(taskLevel, Get(LocalDataType.TaskLevel, 1));
            Assert.Equal(arena, Get(LocalDataType.sceneProgress));
            Assert.Equal(points.Count(p => p == 'P'), Get(LocalDataType.Score) - score);
            // Game counts each GAME state: the start and the restart after every point.
            Assert.Equal(games + 1 + points.Length, Get(LocalDataType.Game));
            // TaskScore holds {player points, enemy points} only when stars were paid. For
            // example, "PPE" saves {2, 1], while a loss saves an empty array.
            int[] saved = LocalDataManager.GetIntArray(LocalDataType.TaskScore);
            Assert.Equal(stars > 0 ? new[] { points.Count(p => p == 'P'), points.Count(p => p == 'E') } : new int[0], saved);
        }

        // KeyNum cycles 1..2 after a level with no video reward, and only climbs to 2 after one with.
        [Theory]
        [InlineData(1, 2, 1)]
        [InlineData(1, 1, 2)]
        [InlineData(2, 1, 2)]
        [InlineData(2, 2, 2)]
        public void J46_WinMovesKeyCounterAndClearsTakenKey(int taskLevel, int keyNum, int after)
        {
            TestScene.Load();
            Set(LocalDataType.TaskLevel, taskLevel);
            Set(LocalDataType.KeyNum, keyNum);
            // Marks the key as already taken, so the win must clear GetKey.
            LocalDataManager.SetLocalData(LocalDataType.GetKey, true);
            PlayMatch("P");
            // Traced: level 1 with KeyNum 2 wraps to 1, and with 1 it goes to 2. Level 2 gives 2
            // from either 1 or 2.
            Assert.Equal(after, Get(LocalDataType.KeyNum));
            Assert.False(LocalDataManager.GetLocalData(LocalDataType.GetKey));
        }

        [Fact]
        public void J44_LossVideoResumesMatchWithTwentySecondsLeft()
        {
            // A single enemy point is a 0–1 loss, and it counts one result in FiveWin.
            TestScene.Load();
            PlayMatch("E");
            DialogResultEasy result = TestScene.Open<DialogResultEasy>();
            Assert.True(result.loseObj.activeSelf);
            Assert.Equal("0", result.labelScore0.text);
            Assert.Equal("1", result.labelScore1.text);
            Assert.True(result.buttonAd.activeSelf);
            Assert.Equal(1, Get(LocalDataType.FiveWin));
            Video<DialogResultEasy>("AdAction");
            // After the video the dialog is gone, the clock is set back to twenty seconds left,
            // the state is GAME again and the in-game menu is active.
            Assert.Null(TestScene.Open<DialogResultEasy>());
            Assert.InRange(GameManager.Instance.gameTime, 40f, 41f);
            Assert.Equal(GameManager.E_State.GAME, GameManager.Instance.State);
            Assert.IsType<GameMenu>(ShellManager.Instance.activeMenu);
        }

        // "No thanks" (after 3 s) goes to the chest game when a key made three cards, else to the menu.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void J44_LossCloseGoesToChestOrMenu(bool key)
        {
            TestScene.Load();
            // CardNum starts at 2 so that one key makes the third card, which sends the close to
            // the chest game.
            Set(LocalDataType.CardNum, 2);
            // The match is started here so that keyObj exists for TakeKey. PlayMatch then taps
            // play again.
            StartLeagueMatch();
            if (key)
            {
                TakeKey();
                Assert.Equal(3, Get(LocalDataType.CardNum));
            }
            PlayMatch("E");
            // The extra frames cover the 3 s before the "No thanks" button shows.
            Engine.Step(200);
            Assert.True(TestScene.Open<DialogResultEasy>().buttonNo.activeSelf);
            Tap<DialogResultEasy>("CloseAction", 200);
            Assert.Null(TestScene.Open<DialogResultEasy>());
            if (key)
                Assert.NotNull(TestScene.Open<DialogOpenCard>());
            else
                Assert.IsType<StartNewMenu>(ShellManager.Instance.activeMenu);
        }

        // J06 too: the reward comes once, when the stand-in reports the video closed.
        [Fact]
        public void J47_VideoLevelWinGivesAndEquipsTheSkin()
        {
            TestScene.Load();
            // Task level 2 is the level whose win offers the video skin.
            Set(LocalDataType.TaskLevel, 2);
            PlayMatch("P");
            DialogAdRewardNew reward = TestScene.Open<DialogAdRewardNew>();
            Assert.Equal("GET FREE SKIN", reward.labelName.text);
            Tap<DialogAdRewardNew>("WatchAD");
            // Right after the tap the skin is not yet owned. It is granted only when the close
            // callback runs two frames later.
            Assert.False(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 3));
            Engine.Step(2);
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 3));
            Assert.Equal(3, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.Equal(3, GameManager.Instance.skinIdPlayer);
            Assert.Equal("You get a new role!", reward.labelGet.GetComponent<UILabel>().text);
            Assert.Equal("CONGRATULATIONS", reward.labelName.text);
            // Platform._action is empty once the reward is paid, so a later callback has nothing
            // left to pay.
            Assert.Null(Platform._action);
            Tap<DialogAdRewardNew>("CloseAction");
            Assert.NotNull(TestScene.Open<DialogOpenBoxNew>());
        }

        // The win that fills the bar rolls the loop on; the video gives the next court, or diamonds
        // when every court is owned.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void J48_FullBoxVideoGivesCourtOrDiamonds(bool allOwned)
        {
            // Restart is used because these values feed the arena schedule built at boot. With
            // TaskLevel 3 and arena progress 2 of 3, one win fills the bar.
            Restart(() =>
            {
                Set(LocalDataType.TaskLevel, 3);
                Set(LocalDataType.sceneProgress, 2);
                if (allOwned)
                    for (int court = 2; court <= 4; court++) LocalDataManager.SetInventoryFlag(E_InventoryType.Scene, court, false);
            });
            PlayMatch("P");
            DialogOpenBoxNew box = TestScene.Open<DialogOpenBoxNew>();
            // The full bar wraps progress to 0 and counts one loop. sceneNum reads -1 when every
            // court is owned and 3 otherwise.
            Assert.Equal(0, Get(LocalDataType.sceneProgress));
            Assert.Equal(1, Get(LocalDataType.sceneLoopNum));
            Assert.Equal(allOwned ? -1 : 3, Get(LocalDataType.sceneNum));
            Engine.Step(300);
            Assert.Equal("100%", box.labelProgress.text);
            Assert.True(box.buttonAd.activeSelf);
            Assert.Equal(allOwned ? "GET DIAMONDS" : "", box.labelButton.text);
            Video<DialogOpenBoxNew>("AdAction");
            Assert.True(box.buttonContinue.activeSelf);
            if (allOwned)
                Assert.Equal(5 + 50, Get(LocalDataType.Money));
            else
            {
                // Without all courts owned, the video makes court 2 owned and equipped.
                Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Scene, 2));
                Assert.Equal(2, LocalDataManager.GetInventoryId(E_InventoryType.Scene));
            }
            Tap<DialogOpenBoxNew>("CloseAction");
            Assert.NotNull(TestScene.Open<DialogResultProgress>());
        }

        [Fact]
        public void J48_WinBelowFullFillsBarByOne()
        {
            // From a fresh save one win takes the bar from 0 to 1 of 3, which shows as "33%" with
            // the progress button instead of the video.
            TestScene.Load();
            PlayMatch("P");
            Engine.Step(300);
            DialogOpenBoxNew box = TestScene.Open<DialogOpenBoxNew>();
            Assert.Equal("33%", box.labelProgress.text);
            Assert.True(box.buttonProgress.activeSelf);
            Assert.Equal(1, Get(LocalDataType.sceneProgress));
        }

        // Session 1 is rigged: the big chest (the CardShow role) comes among the three free picks.
        [Fact]
        public void J49_ChestGameThreePicksThenThreeMorePerVideo()
        {
            TestScene.Load();
            // CardNum 2 plus the key makes three cards, so the win opens the chest game instead of
            // the box.
            Set(LocalDataType.CardNum, 2);
            StartLeagueMatch();
            TakeKey();
            PlayMatch("P");
            DialogOpenCard cards = TestScene.Open<DialogOpenCard>();
            CardItem[] chests = cards.cardRoot.GetComponentsInChildren<CardItem>();
            Assert.Equal(9, chests.Length);
            // Four clicks are sent. The asserts then check the rigged role 4, the diamonds on top
            // of the win's 5, and the counters: CardNum back to 0 and CardShow moved from its
            // default 1 to 2.
            for (int i = 0; i < 4; i++) chests[i].ClickAction();
            Engine.Step(120);
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Role, 4));
            Assert.Equal("GET A NEW ROLE!", cards.labelInfo.text);
            Assert.InRange(Get(LocalDataType.Money) - 5, 10, 40);
            Assert.Equal(0, Get(LocalDataType.CardNum));
            Assert.Equal(2, Get(LocalDataType.CardShow, 1));
            Assert.True(cards.buttonAd.activeSelf);
            Video<DialogOpenCard>("AdAction");
            // After the video the prompt asks for three more chests.
            Assert.Equal("CHOOSE 3 CHESTS", cards.labelChoose.text);
            Tap<DialogOpenCard>("CloseAction");
            Assert.NotNull(TestScene.Open<DialogOpenBoxNew>());
        }

        [Fact]
        public void J50_ResultShowsGainsAndVideoGivesFiveTimes()
        {
            TestScene.Load();
            // "PPE" in league 1 pays 1 star and 5 diamonds, as traced in the payout test.
            PlayMatch("PPE");
            Engine.Step(300);
            Tap<DialogOpenBoxNew>("CloseAction");
            DialogResultProgress result = TestScene.Open<DialogResultProgress>();
            Assert.Equal("1", result.labelReward0.text);
            Assert.Equal("5", result.labelReward1.text);
            Assert.Equal("Bronze League", result.labelLevelName.text);
            Assert.Equal("100", result.labelLevelReward.text);
            Engine.Step(200);
            Assert.Equal("33%", result.labelProgress.text);
            Assert.True(result.buttonAd.activeSelf);
            Video<DialogResultProgress>("AdAction");
            // The video multiplies both gains by five, to 5 stars and 25 diamonds, and the saved
            // values match the labels.
            Assert.Equal("5", result.labelReward0.text);
            Assert.Equal("25", result.labelReward1.text);
            Assert.Equal(5, Get(LocalDataType.LeagueExp));
            Assert.Equal(25, Get(LocalDataType.Money));
            Assert.False(result.buttonShop.activeSelf);
            Engine.Step(120);
            // 120 frames later labelReward1 reads "0".
            Assert.Equal("0", result.labelReward1.text);
            Tap<DialogResultProgress>("CloseAction", 200);
            Assert.IsType<StartNewMenu>(ShellManager.Instance.activeMenu);
        }

        // Rank 1 below the top league promotes and pays the level reward; the shop shortcut shows
        // once the diamonds reach the random-ball price (100 with one ball).
        [Fact]
        public void J50_RankOnePromotesPaysRewardAndOffersShop()
        {
            TestScene.Load();
            // 23 stars plus the win's star gives rank 1, which promotes from league 1 to 2 and
            // resets the stars to 0.
            Set(LocalDataType.LeagueExp, 23);
            PlayMatch("P");
            Engine.Step(300);
            Tap<DialogOpenBoxNew>("CloseAction", 200);
            Tap<DialogResultProgress>("NoAction", 180);
            DialogResultProgress result = TestScene.Open<DialogResultProgress>();
            Assert.Equal(2, Get(LocalDataType.LeagueLevel));
            Assert.Equal(0, Get(LocalDataType.LeagueExp));
            // 5 from the win plus the 100 level reward makes 105, which reaches the 100-diamond
            // ball price, so the shop button shows.
            Assert.Equal(5 + 100, Get(LocalDataType.Money));
            Assert.True(result.buttonShop.activeSelf);
            Tap<DialogResultProgress>("ShopAction", 200);
            Assert.IsType<ShopBallMenu>(ShellManager.Instance.activeMenu);
        }

        // The player's row slides to the new rank and the rows between move one place the other
        // way; every other row keeps its opponent and score. From third to second, and from second
        // to fourth when the others' scores grow five steps while the result screens are up.
        [Theory]
        [InlineData(19, 0, 2)]
        [InlineData(20, 10.1, 4)]
        public void J50_RankChangeMovesThePlayerRowAndKeepsTheOthers(int exp, double hours, int rank)
        {
            TestScene.Load();
            // "PPE" adds one star, giving 20 or 21. The ranks traced are third to second, and
            // second to fourth once the clock is moved back.
            Set(LocalDataType.LeagueExp, exp);
            PlayMatch("PPE");
            // LeagueTime is moved back by hours in ticks after the match and before the result
            // screens run, so the other rows' scores grow as the screens compute.
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, DateTime.Now.Ticks - (long)(hours * HelpUtil.hourTime));
            Engine.Step(300);
            Tap<DialogOpenBoxNew>("CloseAction", 200);
            RankLeagueResult[] rows = TestScene.Open<DialogResultProgress>().GetComponentsInChildren<RankLeagueResult>();
            RankLeagueResult player = rows.Single(r => r.labelName.text == "Player");
            // Positions are captured in hierarchy order before NoAction, so places[rank - 1] is
            // the row slot for that rank.
            Vector3[] places = rows.Select(r => r.transform.localPosition).ToArray();
            string[] others = rows.Where(r => r != player).Select(r => r.labelName.text + " " + r.labelStar.text).ToArray();
            Tap<DialogResultProgress>("NoAction", 120);
            Assert.Equal(rank.ToString(), player.labelNum.text);
            Assert.Equal(places[rank - 1], player.transform.localPosition);
            // The labels must still be a permutation of 1 to 6, and the set of positions must be
            // unchanged; only which row sits where may differ.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, rows.Select(r => r.labelNum.text).OrderBy(n => n));
            Assert.Equal(places.OrderBy(p => -p.y), rows.Select(r => r.transform.localPosition).OrderBy(p => -p.y));
            Assert.Equal(others, rows.Where(r => r != player).Select(r => r.labelName.text + " " + r.labelStar.text).ToArray());
        }

        // The rate prompt: once, when the result opens with three or more counted results.
        [Theory]
        [InlineData(1, false, false)]
        [InlineData(2, false, true)]
        [InlineData(2, true, false)]
        public void J54_RatePromptOnceAfterThreeResults(int fiveWin, bool asked, bool prompt)
        {
            // FiveWin 1 plus this result makes 2, which is below three, so no prompt. 2 makes 3
            // and prompts, unless WinRateFlag was already set.
            TestScene.Load();
            Set(LocalDataType.FiveWin, fiveWin);
            LocalDataManager.SetLocalData(LocalDataType.WinRateFlag, asked);
            PlayMatch("P");
            Engine.Step(300);
            Tap<DialogOpenBoxNew>("CloseAction");
            DialogQuery rate = TestScene.Open<DialogQuery>();
            Assert.Equal(prompt, rate != null);
            // The flag ends true if the prompt showed or had already been asked.
            Assert.Equal(prompt || asked, LocalDataManager.GetLocalData(LocalDataType.WinRateFlag, false));
            if (!prompt) return;
            // Yes logs the internal rating call and saves Rate as true.
            Assert.Contains("[plugin] internalRating", TestScene.Captured(() => Tap<DialogQuery>("YesAction")));
            Assert.True(LocalDataManager.GetLocalData(LocalDataType.Rate, false));
        }
    }
}
