/*
 * Drives the menu shell, save data, settings, back key, sound, quality tier and analytics through
 * the running game scene. Each test loads a fresh scene with TestScene.Load, acts on it by calling
 * button handlers by name, tapping keys or stepping frames with Engine.Step, then checks the
 * shell's active menu, saved values read through LocalDataManager or PlayerPrefs, audio sources,
 * or captured log lines. Restart quits and reopens the same save so the boot path runs again on
 * data a test has just changed, and Log listens to Engine.log only while one action runs.
 */
using System;
using System.Collections.Generic;
using _Scripts.CsvData;
using _Scripts.CsvDataUtil;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Issue 6: boot and save, main menu and road, top bar, settings, back key, sound, quality, analytics.
    public class MenuTests
    {
        /// <summary>
        /// Read on every access, so after Restart it returns whatever ShellManager.Instance holds
        /// in the reopened scene.
        /// </summary>
        static ShellManager Shell { get { return ShellManager.Instance; } }

        /// <summary>
        /// The cast throws if the stored menu is of another type than T.
        /// </summary>
        static T Menu<T>(E_MenuType type) where T : ShellMenu { return (T)Shell.menuMap[type]; }

        /// <summary>
        /// FindObjectOfType gives null when no such object is found, which the dialog tests use to
        /// check that a dialog has closed.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

        // A button tap: the handler the button targets, called by name.
        static void Tap(Component target, string handler)
        {
            // SendMessage calls the named method on every component of the object, so a misspelled
            // handler name is not caught at compile time.
            target.gameObject.SendMessage(handler);
            // One frame is stepped so work the handler leaves for the next update has run before
            // the caller asserts.
            Engine.Step();
        }

        static void Key(KeyCode key)
        {
            // The tapped key is only seen by code that reads input during the frame stepped next.
            Input.TapKey(key);
            Engine.Step();
        }

        static AudioSource Source(SoundIds id)
        {
            // soundIds and audioSources are parallel arrays: the index of id in the first picks
            // the source in the second; an id not in soundIds gives -1 and the indexer throws.
            return AudioManager.Instance.audioSources[Array.IndexOf(AudioManager.Instance.soundIds, id)];
        }

        // The app is closed and started again on the same save.
        static void Restart(string save)
        {
            // Quitting first runs the app's shutdown before the save is reopened.
            Engine.Quit();
            Host.Program.LoadScene(save);
            // 60 frames, one second at the 60-per-second rate the play tests convert times with,
            // so boot work on the reopened save has run before the test reads it.
            Engine.Step(60);
        }

        static List<string> Log(Action run)
        {
            List<string> lines = new List<string>();
            // The delegate is kept in a local so the same instance is added and later removed.
            Action<string> add = lines.Add;
            Engine.log += add;
            // The finally unsubscribes even when run throws, so later tests do not keep appending
            // to this list.
            try { run(); }
            finally { Engine.log -= add; }
            return lines;
        }

        [Fact] // J01, J02
        public void NewPlayerGetsBaseItemsAndOldExpMovesToLeagueLevelOnNextStart()
        {
            // The returned save is kept so Restart can reopen exactly this data.
            string save = TestScene.Load();
            Global global = GlobalCsv.Get();
            // A fresh save holds the base role equipped, owns the base ball and court, and has no
            // key.
            Assert.Equal(global.baseRoleID, LocalDataManager.GetInventoryId(E_InventoryType.Role));
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Ball, global.baseBallID));
            Assert.True(LocalDataManager.IsHaveInventory(E_InventoryType.Scene, global.baseSceneID));
            Assert.False(LocalDataManager.GetLocalData(LocalDataType.GetKey));
            // Read before the restart to show the boot step on the old exp leaves this value
            // alone.
            int rankFirst = LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0);
            LocalDataManager.SetLocalData(LocalDataType.Exp, 90); // an old version's save: rank 7

            Restart(save);

            // Boot turns the stored exp of 90 into league level 3 and stores exp as 0.
            Assert.Equal(rankFirst, LocalDataManager.GetLocalData(LocalDataType.RankFirst, 0));
            Assert.Equal(3, LocalDataManager.GetLocalData(LocalDataType.LeagueLevel, 0));
            // The default -1 means a missing key fails here, so exp must be stored as 0, not
            // deleted.
            Assert.Equal(0, LocalDataManager.GetLocalData(LocalDataType.Exp, -1));
        }

        [Fact] // J03
        public void SplashHandOffShowsBanner()
        {
            TestScene.Load();
            Assert.False(GameManager.isFirst);
            Assert.True(Shell.bannerBg.activeSelf);
        }

        [Fact] // J07
        public void ShopTabTapInsideClickDelayIsRefused()
        {
            TestScene.Load();
            Tap(Menu<StartNewMenu>(E_MenuType.StartNewMenu), "ShopAction");
            ShopHeader header = (ShopHeader)Shell.headerMap[E_HeaderType.ShopHeader];
            Tap(header, "BallAction");
            // This second tap falls one frame after the first, inside the click delay, so the ball
            // menu stays active.
            Tap(header, "SceneAction");
            Assert.IsType<ShopBallMenu>(Shell.activeMenu);
            // 12 frames outlast the delay, so the next tap is accepted.
            Engine.Step(12);
            Tap(header, "SceneAction");
            Assert.IsType<ShopSceneMenu>(Shell.activeMenu);
            // A direct shell call right after an accepted tap is refused too: the delay covers
            // MenuPassed as well as header taps.
            Shell.MenuPassed(E_MenuType.StartMenu);
            Assert.IsType<ShopSceneMenu>(Shell.activeMenu);
            Engine.Step(12);
            Shell.MenuPassed(E_MenuType.StartMenu);
            Assert.IsType<StartNewMenu>(Shell.activeMenu);
        }

        [Fact] // J07: a tab opened again while its one-second fade-out still runs ends shown
        public void TabReopenedDuringItsFadeOutEndsShown()
        {
            TestScene.Load();
            // Opening the shop starts the click delay, cleared by the 12 frames stepped after the
            // fade is set up.
            Tap(Menu<StartNewMenu>(E_MenuType.StartNewMenu), "ShopAction");
            ShopHeader header = (ShopHeader)Shell.headerMap[E_HeaderType.ShopHeader];
            ControlStateController ball = Menu<ShopBallMenu>(E_MenuType.ShopBallMenu).mainController;
            // The menu's fade-out, as the prefab's dismiss group holds it.
            TweenAlpha fade = ball.GetComponent<TweenAlpha>();
            // The fade is set to run from fully shown to hidden in the controller's dismiss group.
            fade.tweenGroup = ball.dismissTweenGroup;
            fade.from = 1f;
            fade.to = 0f;
            Engine.Step(12);
            Tap(header, "BallAction");
            Engine.Step(12);
            // Leaving the ball tab starts its fade-out; the next tap, 12 frames later, reopens it
            // while that fade still runs.
            Tap(header, "SceneAction");
            Engine.Step(12);
            Tap(header, "BallAction");
            // 90 frames let any fade in flight finish before the end state is read.
            Engine.Step(90);
            Assert.IsType<ShopBallMenu>(Shell.activeMenu);
            Assert.Equal(ControlStateController.ControlState.Active, ball.State);
            // Alpha must be back at 1, not left at a faded value.
            Assert.Equal(1f, ball.GetComponent<UIWidget>().alpha);
        }

        [Fact] // J08
        public void BackKeyClosesTopDialogBeforeOpeningExitPrompt()
        {
            TestScene.Load();
            // The settings dialog is open when the back key is first pressed.
            Tap(Menu<TopMenu>(E_MenuType.TopMenu), "SettingAction");
            Key(KeyCode.Escape);
            // 70 frames let the dialog's close finish before the checks.
            Engine.Step(70);
            Assert.Null(Find<DialogSetting>());
            Assert.Null(Find<DialogQuery>());
            Assert.False(BackKeyManager.Instance.isHasDialog());
            // With no dialog left, the same key now opens the exit prompt.
            Key(KeyCode.Escape);
            Assert.NotNull(Find<DialogQuery>());
        }

        [Fact] // J09
        public void ExitPromptNoClosesAndYesEndsFrameLoop()
        {
            TestScene.Load();
            Key(KeyCode.Escape);
            Tap(Find<DialogQuery>(), "NoAction");
            Engine.Step(70);
            Assert.Null(Find<DialogQuery>());
            // Answering No closes the prompt without asking the engine to quit.
            Assert.False(Engine.quitRequested);
            Key(KeyCode.Escape);
            Tap(Find<DialogQuery>(), "YesAction");
            // Read after Yes has been handled; if the loop has stopped, the 10 frames stepped next
            // add nothing to this count.
            int frame = Engine.frameCount;
            Engine.Step(10);
            Assert.True(Engine.quitRequested);
            Assert.Equal(frame, Engine.frameCount);
        }

        [Theory] // J10, and TopMenu hidden in the match (J07)
        [InlineData(true)]
        [InlineData(false)]
        public void MatchMusicReplacesMenuMusicOnlyWithSoundOn(bool sound)
        {
            TestScene.Load();
            // Menu music plays as soon as the scene has loaded.
            Assert.True(Source(SoundIds.Bgm_ui).isPlaying);
            // Set before Start so the match reads the new sound setting.
            LocalDataManager.SetLocalData(LocalDataType.Sound, sound);
            Tap(Menu<StartNewMenu>(E_MenuType.StartNewMenu), "StartAction");
            Assert.IsType<GameMenu>(Shell.activeMenu);
            // Menu music stops in both cases; match music then follows the setting.
            Assert.False(Source(SoundIds.Bgm_ui).isPlaying);
            Assert.Equal(sound, Source(SoundIds.Bgm_game).isPlaying);
            Assert.True(Menu<TopMenu>(E_MenuType.TopMenu).Controller.Dismissed());
        }

        [Fact] // J10: a sound effect plays again each time, once its clip is over
        public void EachOpeningOfTheSettingsPlaysItsSound()
        {
            TestScene.Load();
            // Captured returns what was logged while the action ran as one string.
            string log = TestScene.Captured(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    Tap(Menu<TopMenu>(E_MenuType.TopMenu), "SettingAction");
                    Engine.Step(30);
                    // Closes through the dialog that is open at the time, with 30 frames around
                    // each step so each open sound's clip can end.
                    Tap(TestScene.Open<DialogSetting>(), "CloseAction");
                    Engine.Step(30);
                }
            });
            // Split gives one more piece than there are matches: two plays give three pieces,
            // minus one is 2.
            Assert.Equal(2, log.Split("[audio] play Ui_open").Length - 1);
        }

        [Fact] // J11
        public void SettingsShowSavedStatesAndToggleSaveThem()
        {
            TestScene.Load();
            // Set before the dialog opens so it shows the saved off state.
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, false);
            Tap(Menu<TopMenu>(E_MenuType.TopMenu), "SettingAction");
            DialogSetting dialog = Find<DialogSetting>();
            // In each pair exactly one object is shown: the 0 object when the setting is on, the 1
            // object when off.
            Assert.True(dialog.sound0.activeSelf && !dialog.sound1.activeSelf);
            Assert.True(dialog.vibrate1.activeSelf && !dialog.vibrate0.activeSelf);
            Assert.True(dialog.notification0.activeSelf && !dialog.notification1.activeSelf);

            // Turning sound off saves it and stops the menu music at once; turning it back on
            // restarts the music.
            Tap(dialog, "UnSoundAction");
            Assert.False(LocalDataManager.isSound());
            Assert.False(Source(SoundIds.Bgm_ui).isPlaying);
            Assert.True(dialog.sound1.activeSelf);
            Tap(dialog, "SoundAction");
            Assert.True(Source(SoundIds.Bgm_ui).isPlaying);
            Tap(dialog, "VibrateAction");
            Assert.True(LocalDataManager.isVibrating());
            Assert.True(dialog.vibrate0.activeSelf);
            Tap(dialog, "UnNotiAction");
            // Notifications are read back from Platform, not from LocalDataManager.
            Assert.False(Platform.IsNotificationOn());
            Assert.True(dialog.notification1.activeSelf);
            Tap(dialog, "NotiAction");
            Assert.True(Platform.IsNotificationOn());
        }

        [Theory] // J12
        [InlineData(true)]
        [InlineData(false)]
        public void BumpVibratesOnlyWhenVibrationIsOn(bool vibrate)
        {
            TestScene.Load();
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, vibrate);
            // StartShake(true) is the bump shake; only its log lines are kept.
            List<string> log = Log(() => GameCamera.Instance.StartShake(true));
            Assert.Equal(vibrate, log.Contains("[plugin] internalVibrateBig"));
        }

        [Fact] // J13
        public void QuitSchedulesReturnReminder()
        {
            TestScene.Load();
            List<string> log = Log(Engine.Quit);
            // The expected line ends in True from 19:00 on, as the test reads the hour itself: at
            // 20:00 it ends in True, at 09:00 in False.
            string alarm = "[plugin] setNotificationAlarm " + (DateTime.Now.Hour >= 19);
            Assert.Equal(2, log.FindAll(line => line == alarm).Count); // focus lost, then quit
        }

        [Fact] // J14
        public void FirstStartSendsAnalyticsToPlugin()
        {
            // The scene load itself is logged so analytics sent during boot are captured.
            List<string> log = Log(() => TestScene.Load());
            // The device event is sent with the value High.
            Assert.Contains("[plugin] flurry " + FlurryTitle.Device + " {" + FlurryEvent.Device + "=High}", log);
        }

        [Fact] // J15
        public void HighTierGivesBigShadowMapAndMatchOutline()
        {
            TestScene.Load();
            Assert.Equal(Quality.High, QualityManager.CurrentQuality);
            // At the High tier the shared shadow map is 2048 texels wide.
            Assert.Equal(2048, GameManager.Instance.shadow.textureSize);
            Tap(Menu<StartNewMenu>(E_MenuType.StartNewMenu), "StartAction");
            Actor actor = GameManager.Instance.actorList[0];
            // Starting a match gives actors an outline width of 0.2 on their skinned mesh
            // material.
            Assert.Equal(0.2f, actor.GetComponentInChildren<SkinnedMeshRenderer>().material.GetFloat("_OutLineRange"));
            // No per-actor shadow object is made at this tier.
            Assert.Null(actor.shadowObj);
        }

        [Fact] // J16
        public void SaveDataUsesEnumNamesAndTextFormats()
        {
            TestScene.Load();
            // The two reads disagree, so on a fresh save the one-argument read supplies true and
            // the read with default false supplies false.
            Assert.True(LocalDataManager.GetLocalData(LocalDataType.AdFlag0));
            Assert.False(LocalDataManager.GetLocalData(LocalDataType.AdFlag0, false));
            // PlayerPrefs has no long type, so the value is stored as a decimal string.
            LocalDataManager.SetLocalDataLong(LocalDataType.LeagueTime, 1234567890123L);
            // Int arrays are stored as their values joined by '|'.
            LocalDataManager.SetIntArray(LocalDataType.TaskScore, 3, 1, 5);
            LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, 3);
            // The same flag is set twice before one removal of the new mark.
            LocalDataManager.SetInventoryFlag(E_InventoryType.Ball, 3);
            LocalDataManager.RemoveNewInventory(E_InventoryType.Ball, 3);
            Assert.Equal("1234567890123", PlayerPrefs.GetString("LeagueTime"));
            Assert.Equal("3|1|5", PlayerPrefs.GetString("TaskScore"));
            // The flag key is the type's name, then Flag, then the id.
            Assert.Equal(1, PlayerPrefs.GetInt("BallFlag3"));
            // After two sets and one removal the new list still holds "3".
            Assert.Equal("3", PlayerPrefs.GetString("NewBall"));
            LocalDataManager.RemoveNewInventory(E_InventoryType.Ball, 3);
            // A second removal deletes the key rather than storing an empty string, and the array
            // then reads as empty.
            Assert.False(PlayerPrefs.HasKey("NewBall"));
            Assert.Empty(LocalDataManager.GetIntArray(LocalDataType.NewBall));
        }

        [Theory] // J17
        [InlineData(100000, true)]
        [InlineData(0, false)]
        public void MainMenuRoadShowsSavedLevelScoresRewardsAndShopDot(int money, bool dot)
        {
            string save = TestScene.Load();
            // The current level is 2, so level 1 is the one with a score.
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, 2); // level 1 won 5:2
            LocalDataManager.SetIntArray(LocalDataType.TaskScore, 5, 2);
            LocalDataManager.SetLocalData(LocalDataType.sceneProgress, 1);
            LocalDataManager.SetLocalData(LocalDataType.Money, money);
            // Restart makes the main menu build its road from these saved values.
            Restart(save);
            StartNewMenu menu = Menu<StartNewMenu>(E_MenuType.StartNewMenu);
            NewRoadItem[] road = menu.roadBgItem.roadItem;
            Assert.Equal("5:2", road[0].labelScore.text);
            // The current level shows its number and no reward.
            Assert.Equal("2", road[1].labelNum.text);
            Assert.True(road[1].labelNum.gameObject.activeSelf);
            Assert.False(road[1].rewardObj.activeSelf);
            Assert.True(road[2].spriteScene.gameObject.activeSelf); // level 3: court 2
            Assert.Equal("UI_main_level_award_changjing2", road[2].spriteScene.spriteName);
            Assert.True(road[3].spriteBall.gameObject.activeSelf); // level 4: ball 3
            // Level 4 shows its ball reward instead of its number.
            Assert.False(road[3].labelNum.gameObject.activeSelf);
            // The shop dot shows with 100000 money and not with 0.
            Assert.Equal(dot, menu.newShopRedPoint.activeSelf);
        }

        [Fact] // J18
        public void WonLevelPlaysLevelUpOnTheRoad()
        {
            TestScene.Load();
            // Records a 5:2 win before the return to the main menu, so the road plays its
            // level-up.
            GameManager.Instance.statusManager.StatusTaskScore(5, 2);
            Shell.SetActiveMenu(E_MenuType.StartMenu);
            Engine.Step();
            NewRoadItem[] road = Menu<StartNewMenu>(E_MenuType.StartNewMenu).roadBgItem.roadItem;
            // boxObj is shown while the level-up plays.
            Assert.True(Shell.boxObj.activeSelf);
            Assert.True(road[0].labelNum.gameObject.activeSelf); // still shown as the current level
            // 300 frames let the level-up finish; level 1 then shows the score and level 2 its
            // number.
            Engine.Step(300);
            Assert.False(Shell.boxObj.activeSelf);
            Assert.Equal("5:2", road[0].labelScore.text);
            Assert.True(road[1].labelNum.gameObject.activeSelf);
        }

        [Fact] // J18
        public void RoadDragScrollsAndSpringsBackInsideItsEnd()
        {
            TestScene.Load();
            NewRoadBgItem road = Menu<StartNewMenu>(E_MenuType.StartNewMenu).roadBgItem;
            Transform pivot = BgManager.Instance.bgRoot.transform;
            // Set because the road's drag handling reads UICamera.currentCamera.
            UICamera.currentCamera = GameCamera.Instance.MainCamera;
            road.gameObject.SendMessage("OnPress", true);
            // A drag of 1000 down the screen pulls the pivot past the road's end to -35.
            road.gameObject.SendMessage("OnDrag", new Vector2(0, -1000));
            Assert.Equal(-35f, pivot.localPosition.z, 3);
            road.gameObject.SendMessage("OnPress", false);
            // After release, 120 frames let the road spring back inside its end.
            Engine.Step(120);
            Assert.Equal(-31f, pivot.localPosition.z, 1); // level 1: the end of the first six stages
        }

        [Fact] // J20
        public void TopBarShowsSavedStarsAndBackReturnsToMainMenu()
        {
            TestScene.Load();
            TopMenu top = Menu<TopMenu>(E_MenuType.TopMenu);
            LocalDataManager.SetLocalData(LocalDataType.LeagueExp, 7);
            // The label is read only after 31 frames, so an update within that span passes.
            Engine.Step(31);
            Assert.Equal("7", top.labelStarNum.text);
            Tap(Menu<StartNewMenu>(E_MenuType.StartNewMenu), "ShopAction");
            // Back from the shop returns to the main menu without a prompt; back on the main menu
            // opens the exit prompt.
            Tap(top, "BackAction");
            Assert.IsType<StartNewMenu>(Shell.activeMenu);
            Assert.Null(Find<DialogQuery>());
            Tap(top, "BackAction");
            Assert.NotNull(Find<DialogQuery>());
        }
    }
}
