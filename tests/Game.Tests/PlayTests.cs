/*
 * Plays a league match through the running scene and checks what the game code does with touch
 * input and reported contacts. StartLeague loads a save with the tutorial done, taps Start and
 * steps frames until the match menu is active with ten actors; every test except the tutorial one
 * begins there. The helpers then stand in for the player and the engine: Drag and Release press,
 * move and lift a touch at mid-screen, Catch sends the ball the collision it would get from an
 * actor, and Pose places an actor with a chosen state and speed. Tests step frames with
 * Engine.Step and compare move types, positions against the Spawn and KeyPos tables, the ball's
 * holder, and save counters.
 */
using System;
using System.Linq;
using _Scripts.CsvDataUtil;
using _Scripts.FSM;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The play inside a league match: the player's touch, the contacts the engine reports, and what the game's code changes.
    public class PlayTests
    {
        // Spawn points point1/Point0..Point9: the player team (actors 0-4) in its own half, facing the
        // hoop it dunks on (+z, past AimY 405); the opponents (5-9) mirrored through the centre.
        static readonly Vector3[] Spawn =
        {
            new Vector3(0, 0, -60), new Vector3(-70, 0, -120), new Vector3(70, 0, -120), new Vector3(-130, 0, -200), new Vector3(130, 0, -200),
            new Vector3(0, 0, 60), new Vector3(70, 0, 120), new Vector3(-70, 0, 120), new Vector3(130, 0, 200), new Vector3(-130, 0, 200),
        };
        // keyRoot children Point8, Point13, Point11: the fixed key spots of levels 1, 2, 3.
        static readonly Vector3[] KeyPos = { new Vector3(-90, 0, 150), new Vector3(90, 0, 250), new Vector3(-90, 0, 300) };

        // A save whose tutorial is done: Start opens a league match.
        static GameMenu StartLeague()
        {
            TestScene.Load();
            // Marking the tutorial done makes Start open a league match instead of the tutorial.
            LocalDataManager.SetLocalData(LocalDataType.Tutor, true);
            // Taps the handler through the host's script by menu and handler name.
            Host.Script.Run("tap:StartNewMenu.StartAction");
            // Waits at most 300 frames and stops early once the match menu is active and all ten
            // actors exist; if that never happens, the cast below throws.
            for (int i = 0; i < 300 && !(ShellManager.Instance.activeMenu is GameMenu && GameManager.Instance.actorList.Count == 10); i++)
                Engine.Step();
            // Ten more frames let the match settle after the actors appear.
            Engine.Step(10);
            return (GameMenu)ShellManager.Instance.activeMenu;
        }

        /// <summary>
        /// Indices follow actorList: 0 is the player, 0-4 his team, 5-9 the opponents.
        /// </summary>
        static Actor At(int i) { return GameManager.Instance.actorList[i]; }

        static void Catch(Actor actor)
        {
            // The ball's own collision handler runs, so its rules on who may take the ball apply.
            Ball.Instance.SendMessage("OnCollisionEnter", new Collision(actor.gameObject));
        }

        static void Drag(float dx, float dy, int frames)
        {
            // The touch goes down at (360, 640) for one frame, then moves by dx, dy and stays down
            // for frames more; positive dy is up the screen.
            Input.SetTouch(new Vector3(360, 640, 0), true);
            Engine.Step();
            Input.SetTouch(new Vector3(360 + dx, 640 + dy, 0), true);
            Engine.Step(frames);
        }

        static void Release()
        {
            // The touch is lifted where the drag left it, so the lift-off does not count as a
            // move.
            Input.SetTouch(Input.mousePosition, false);
            Engine.Step();
        }

        // Puts an actor fresh (as after a point) at pos, facing dir, in the given state and speed.
        static void Pose(Actor actor, Vector3 pos, Vector3 dir, E_MoveType type, float speed)
        {
            // ResetHalf runs before the assignments, so the pose written after it is what the next
            // frame sees.
            actor.ResetHalf();
            actor.transform.position = pos;
            actor.transform.rotation = Quaternion.LookRotation(dir);
            // desiredDir is set too, so steering does not turn the actor away from dir.
            actor.bumpController.desiredDir = dir;
            actor.MoveType = type;
            actor.bumpController.speed = speed;
        }

        [Fact]
        public void J30_MatchStartBuildsBothTeamsFromTheTablesOnTheirSpawnPoints()
        {
            StartLeague();
            Assert.Equal(10, GameManager.Instance.actorList.Count);
            Assert.Equal(E_ActorType.MyPlayer, At(0).actorType);
            for (int i = 0; i < 10; i++)
            {
                Actor a = At(i);
                // The first five actors are the player team, the rest Enmey.
                Assert.Equal(i < 5 ? E_TeamType.Player : E_TeamType.Enmey, a.teamType);
                _Scripts.CsvData.Team team = CsvUtils.GetTeam(a.teamId, a.teamPlayerId);
                // An actor keeps only the first four entries of its table aiGroup.
                Assert.Equal(team.aiGroup.Take(4), a.aiGroup);
                // Assert.Same: the actor holds the table's own attribute objects, not copies.
                Assert.Same(CsvUtils.GetRoleAttri(team.attriID), a.roleAttri);
                Assert.Same(CsvUtils.GetRoleActionAttri(team.actionAttriID), a.roleActionAttri);
            }
            Assert.Equal(Spawn[0], At(0).transform.position); // the player waits for the touch
            Assert.Equal(new Vector3(0, 10, 0), Ball.Instance.transform.position);
        }

        [Fact]
        public void J31_DragRunsThePlayerThatWayAndReleaseStopsHim()
        {
            StartLeague();
            Actor player = At(0);
            Pose(player, new Vector3(-150, 0, -400), Vector3.forward, E_MoveType.Idle, 0);
            Drag(0, 200, 30); // up the screen: towards the opponents' hoop
            // The drag moved him at least 20 units up the court from -400.
            Assert.True(player.transform.position.z > -380);
            // A straight-up drag leaves x at -150 within one decimal place.
            Assert.Equal(-150, player.transform.position.x, 1);
            // While the touch is held he aims for his top speed.
            Assert.Equal(player.bumpController.maxSpeed, player.bumpController.desiredSpeed);
            Assert.True(GameManager.Instance.dirObj.activeSelf);
            Release();
            // 180 frames let him slow down; standing still over the next 10 frames shows he
            // stopped.
            Engine.Step(180);
            Vector3 stopped = player.transform.position;
            Engine.Step(10);
            Assert.Equal(stopped, player.transform.position);
            Assert.False(GameManager.Instance.dirObj.activeSelf);
        }

        [Fact]
        public void J31_PlayerWhoHeldTheBallTurnsAtTheRunningRateAgain()
        {
            StartLeague();
            Actor player = At(0);
            Func<float> turn = () =>
            {
                // Each measurement starts from the same spot and speed 150, so only his state
                // since the first run can change the turn rate.
                player.transform.position = new Vector3(-150, 0, -400);
                player.bumpController.speed = 150;
                Drag(200, 0, 10); // at full speed, a turn to the right
                // Read while the touch is still down, before Release ends the turn.
                float rate = player.bumpController.GetAngularSpeed(); // what UpdateRot turns him by
                Release();
                return rate;
            };
            // The first rate comes from a runner who has never held the ball.
            Pose(player, Vector3.zero, Vector3.forward, E_MoveType.Runing, 0);
            float before = turn();
            // He carries the ball into the side wall, drops it, and runs on after the knock.
            Pose(player, new Vector3(-HelpUtil.sizeX - 2, 0, 0), -Vector3.right, E_MoveType.Idle, 0);
            Catch(player);
            Engine.Step();
            // Single picks the one wall at x = -sizeX and throws if there are none or more than
            // one.
            Wall wall = UnityEngine.Object.FindObjectsOfType(typeof(Wall)).Cast<Wall>().Single(w => w.transform.position.x == -HelpUtil.sizeX);
            wall.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            // The ball goes back loose so he runs on without it.
            Ball.Instance.Reset();
            // The knock time in frames plus two: an m_HitTime of 0.5 gives 30 + 2 = 32 frames.
            Engine.Step((int)(player.roleAttri.m_HitTime * 60) + 2);
            // The turn rate after the knock must match the first to three decimal places.
            Assert.Equal(before, turn(), 3);
        }

        [Fact]
        public void J31_PlayerReachingASideWallIsPushedBackInsideAndBumped()
        {
            StartLeague();
            Actor player = At(0);
            Pose(player, new Vector3(-HelpUtil.sizeX - 2, 0, 0), -Vector3.right, E_MoveType.Runing, 50);
            Wall wall = UnityEngine.Object.FindObjectsOfType(typeof(Wall)).Cast<Wall>().Single(w => w.transform.position.x == -HelpUtil.sizeX);
            wall.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
            // Placed 2 units outside the wall line, he ends 8 units inside it.
            Assert.Equal(-HelpUtil.sizeX + 8, player.transform.position.x, 1);
            Assert.Equal(E_MoveType.Bump, player.MoveType);
        }

        [Fact]
        public void J31_PlayerCannotRunWhileTheTutorialStepIsShown()
        {
            // Without the Tutor flag, Start opens the tutorial.
            TestScene.Load(); // a new save: Start opens the tutorial with its step box
            Host.Script.Run("tap:StartNewMenu.StartAction");
            // 30 frames let the tutorial's step box show before the drag.
            Engine.Step(30);
            Actor player = At(0);
            Vector3 start = player.transform.position;
            Drag(0, 200, 30);
            // The same 30-frame drag that moves him in a league match leaves him where he stood.
            Assert.Equal(start, player.transform.position);
            Release();
        }

        [Fact]
        public void J32_AiRunsForTheLooseBallAsItsAiGroupSays()
        {
            StartLeague();
            Ball.Instance.Reset(); // loose at the centre
            Actor enemy = At(5); // Team row 1/1: aiGroup[3] = ToBall
            // Checked first so the test fails plainly if the table row changes.
            Assert.Equal(StateID.ToBall, (StateID)enemy.aiGroup[3]);
            // Placed away from the centre, idle, facing the loose ball.
            Pose(enemy, new Vector3(100, 0, 300), -Vector3.forward, E_MoveType.Idle, 0);
            float before = Vector3.Distance(enemy.transform.position, Ball.Instance.transform.position);
            Engine.Step(60);
            // After 60 frames he must be more than 50 units closer to the ball.
            Assert.True(Vector3.Distance(enemy.transform.position, Ball.Instance.transform.position) < before - 50);
        }

        [Theory]
        [InlineData(E_TeamType.None, false, 3)]    // loose ball
        [InlineData(E_TeamType.Player, false, 2)]  // the other team holds it
        [InlineData(E_TeamType.Enmey, true, 0)]    // this actor holds it
        [InlineData(E_TeamType.Enmey, false, 1)]   // a team mate holds it
        public void J32_StateComesFromTheAiGroupEntryForWhoHoldsTheBall(E_TeamType ballTeam, bool isCatch, int entry)
        {
            StartLeague();
            Actor enemy = At(5);
            // Distinct values make each entry's index visible: a loose ball (None) picks entry 3,
            // so state 4.
            int[] aiGroup = { 1, 2, 3, 4 };
            // GetStateID is called directly with the opponent's team and the ball's holder team.
            Assert.Equal((StateID)aiGroup[entry], new ToBall(enemy).GetStateID(enemy.teamType, ballTeam, isCatch, aiGroup));
        }

        [Fact]
        public void J33_LooseBallTouchingThePlayerBecomesHisAndTravelsWithHim()
        {
            StartLeague();
            Actor player = At(0);
            Pose(player, new Vector3(-150, 0, -400), Vector3.forward, E_MoveType.Idle, 0);
            // The catch and one frame are logged so the cheer sound is captured.
            string log = TestScene.Captured(() => { Catch(player); Engine.Step(); });
            Assert.Same(player, Ball.Instance.Catcher);
            Assert.Equal(E_TeamType.Player, Ball.Instance.teamType);
            Assert.Contains("play Game_cheer", log);
            Drag(0, 200, 20);
            // While he runs the ball stays on his basketball bone and has moved up the court with
            // him.
            Assert.Equal(player.basketballBone.position, Ball.Instance.transform.position);
            Assert.True(Ball.Instance.transform.position.z > -390);
            Release();
        }

        [Theory]
        [InlineData(E_MoveType.Bump)]
        [InlineData(E_MoveType.Fly)]
        public void J33_KnockedActorDoesNotTakeTheBall(E_MoveType state)
        {
            StartLeague();
            // The ball is loose before the knocked actor touches it.
            Ball.Instance.Reset();
            Actor enemy = At(6);
            // A Bump or Fly state is set directly, with no real knock before it.
            enemy.MoveType = state;
            Catch(enemy);
            Assert.Null(Ball.Instance.Catcher);
        }

        [Fact]
        public void J33_HolderLosesTheBallOutOfBounds()
        {
            StartLeague();
            Actor player = At(0);
            Pose(player, new Vector3(-150, 0, -400), Vector3.forward, E_MoveType.Idle, 0);
            Catch(player);
            Engine.Step();
            // Five units past the left side line with the ball.
            player.transform.position = new Vector3(-HelpUtil.sizeX - 5, 0, -400);
            Engine.Step(2);
            Assert.Null(Ball.Instance.Catcher);
            // After two frames the ball has no holder and belongs to Neutral.
            Assert.Equal(E_TeamType.Neutral, Ball.Instance.teamType);
        }

        // Player 1 and opponent Enemy 2 meet head-on (or the player runs into the opponent's back)
        // far from everyone else; what each ends in, and the Bump/Steal counters.
        [Theory]
        [InlineData(E_MoveType.Runing, 100f, E_MoveType.Idle, 0f, false, false, E_MoveType.Sprinting, E_MoveType.Fly, 1, 0)]  // higher state wins
        [InlineData(E_MoveType.Idle, 0f, E_MoveType.Runing, 100f, false, false, E_MoveType.Bump, E_MoveType.Bump, 0, 0)]      // lower state loses (a winning AI is slowed and pushed back too)
        [InlineData(E_MoveType.Runing, 100f, E_MoveType.Hold, 50f, false, true, E_MoveType.Hold, E_MoveType.Fly, 1, 1)]       // the runner steals from the holder
        [InlineData(E_MoveType.Runing, 100f, E_MoveType.Runing, 50f, true, false, E_MoveType.Bump, E_MoveType.Fly, 1, 0)]     // from behind: the one hit flies
        [InlineData(E_MoveType.Runing, 100f, E_MoveType.Runing, 100f, false, false, E_MoveType.Bump, E_MoveType.Bump, 0, 0)] // run against run: both knocked back
        public void J34_BumpOutcome(E_MoveType playerState, float playerSpeed, E_MoveType enemyState, float enemySpeed,
            bool fromBehind, bool enemyHolds, E_MoveType playerAfter, E_MoveType enemyAfter, int bumps, int steals)
        {
            StartLeague();
            // Opponent 6 is used so the bump is one-on-one, away from the others.
            Actor player = At(0), enemy = At(6);
            Ball.Instance.Reset();
            Pose(player, new Vector3(0, 0, 300), Vector3.forward, playerState, playerSpeed);
            // Two units apart, so they touch in the next frames; facing forward puts the player
            // into the opponent's back.
            Pose(enemy, new Vector3(0, 0, 302), fromBehind ? Vector3.forward : -Vector3.forward, enemyState, enemySpeed);
            if (enemyHolds) Catch(enemy);
            // Counters are read before contact so only this bump's increments are checked.
            int bump0 = LocalDataManager.GetLocalData(LocalDataType.Bump, 0), steal0 = LocalDataManager.GetLocalData(LocalDataType.Steal, 0);
            // Two frames resolve the contact: in the first row the runner ends Sprinting, the idle
            // opponent flies, and Bump rises by 1.
            Engine.Step(2);
            Assert.Equal(playerAfter, player.MoveType);
            Assert.Equal(enemyAfter, enemy.MoveType);
            Assert.Equal(bump0 + bumps, LocalDataManager.GetLocalData(LocalDataType.Bump, 0));
            Assert.Equal(steal0 + steals, LocalDataManager.GetLocalData(LocalDataType.Steal, 0));
            // A steal moves the ball from the opponent to the player.
            if (enemyHolds) Assert.Same(player, Ball.Instance.Catcher);
        }

        [Fact]
        public void J35_KnockedOutActorIsSwappedForARagdollAndComesBackOnItsSpot()
        {
            StartLeague();
            Actor player = At(0), enemy = At(6);
            Pose(player, new Vector3(0, 0, 300), Vector3.forward, E_MoveType.Runing, 100);
            Pose(enemy, new Vector3(0, 0, 302), -Vector3.forward, E_MoveType.Idle, 0);
            // A runner at 100 against an idle opponent makes the opponent fly.
            Engine.Step(2);
            Assert.Equal(E_MoveType.Fly, enemy.MoveType);
            // Exactly one ragdoll must be active, and Single throws otherwise.
            RagdollController ragdoll = UnityEngine.Object.FindObjectsOfType(typeof(RagdollController)).Cast<RagdollController>()
                .Single(r => r.gameObject.activeInHierarchy);
            Assert.Equal(GameManager.Instance.skinIdEnemy, ragdoll.Id);
            // While the ragdoll flies, the actor himself waits on his spawn point with his
            // collider off.
            Assert.Equal(Spawn[6], enemy.transform.position);
            Assert.False(enemy.GetComponent<Collider>().enabled);
            // The hit-fly time in frames plus two; after it he is back in play with his collider
            // on.
            Engine.Step((int)(enemy.roleAttri.m_HitFlyTime * 60) + 2);
            Assert.NotEqual(E_MoveType.Fly, enemy.MoveType);
            Assert.True(enemy.GetComponent<Collider>().enabled);
            Engine.Step(60);
            // 60 more frames let the ragdoll be turned off again.
            Assert.False(ragdoll.gameObject.activeSelf); // back in the pool
        }

        [Fact]
        public void J36_CarryingTheBallIntoTheHoopZoneDunksAndScoresOnePoint()
        {
            GameMenu menu = StartLeague();
            Actor player = At(0);
            int score0 = LocalDataManager.GetLocalData(LocalDataType.Score, 0);
            // Twenty units short of AimY, facing the hoop he dunks on.
            Pose(player, new Vector3(0, 0, HelpUtil.AimY - 20), Vector3.forward, E_MoveType.Idle, 0);
            Catch(player);
            // A one-frame drag starts him running; the loop steps up to 120 frames until the dunk
            // begins.
            Drag(0, 200, 1);
            for (int i = 0; i < 120 && player.MoveType != E_MoveType.Dunk; i++)
                Engine.Step();
            Assert.Equal(E_MoveType.Dunk, player.MoveType);
            // The dunk plays in slow motion with the dunk camera.
            Assert.True(Time.timeScale < 1);
            Assert.IsType<CameraStateDunk>(GameCamera.Instance.CameraBehaviour.State);
            Release();
            // 600 frames let the dunk and scoring finish; time scale is back to 1 and the score
            // dialog is open.
            Engine.Step(600);
            Assert.Equal(score0 + 1, LocalDataManager.GetLocalData(LocalDataType.Score, 0));
            Assert.Equal("1", menu.leagueLabelScore[0].text);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Host.Script.Find("DialogScoreInGame") != null);
            // Continue: everyone goes back to his spawn point.
            GameManager.Instance.ResetGame();
            for (int i = 0; i < 10; i++)
                Assert.Equal(Spawn[i], At(i).transform.position);
        }

        [Fact]
        public void J36_DunkFromTheSideStaysOnTheLineToTheHoop()
        {
            StartLeague();
            Actor player = At(0);
            // Thirty units to the side, so the dunk line is not straight up the court.
            Pose(player, new Vector3(30, 0, HelpUtil.AimY - 20), Vector3.forward, E_MoveType.Idle, 0);
            Catch(player);
            Drag(0, 200, 1);
            for (int i = 0; i < 120 && player.MoveType != E_MoveType.Dunk; i++)
                Engine.Step();
            Release();
            // The line runs from where the dunk began towards the hoop at defPlayerPos.
            Vector3 hoop = HelpUtil.defPlayerPos, dir = (hoop - player.transform.position).normalized;
            // A sideways share above 0.2 keeps the check from passing on a line straight up the
            // court.
            Assert.True(Math.Abs(dir.x) > 0.2f);
            for (int i = 0; i < 600 && player.MoveType == E_MoveType.Dunk; i++)
            {
                Vector3 p = player.transform.position - hoop;
                // The 2D cross product of the offset from the hoop with dir is zero only on the
                // line through the hoop along dir.
                Assert.Equal(0, p.x * dir.z - p.z * dir.x, 2); // off the line by nothing
                Engine.Step();
            }
        }

        [Fact]
        public void J37_ReleasingInRangeOpensTheDialAndAPerfectStopScores()
        {
            GameMenu menu = StartLeague();
            Actor player = At(0);
            // At z = 300 with the ball; a short drag and release there is within shooting range.
            Pose(player, new Vector3(0, 0, 300), Vector3.forward, E_MoveType.Idle, 0);
            Catch(player);
            Engine.Step();
            Drag(0, 100, 2);
            Release();
            ShotItem dial = ShellManager.Instance.shotItem;
            Assert.True(dial.gameObject.activeSelf);
            Assert.Equal(E_MoveType.Shot, player.MoveType);
            // The thumb sweeps the bar in tableTime[ring] seconds: stop it in the middle (perfect).
            Engine.Step((int)(GlobalCsv.Get().tableTime[HelpUtil.shotIndex] * 60 / 2));
            dial.ClickAction();
            // 400 frames let the shot finish before the score is read.
            Engine.Step(400);
            Assert.Equal("1", menu.leagueLabelScore[0].text);
        }

        // Stop time as a share of one sweep -> answer: 1 perfect, 3/2 good (by the Shoot table's hit rate), 0 miss.
        [Theory]
        [InlineData(0.5f, 100, 1)]
        [InlineData(0.3f, 100, 3)]
        [InlineData(0.3f, 0, 2)]
        [InlineData(0.1f, 100, 0)]
        public void J37_DialAnswerByWhereTheThumbStops(float share, int hitRate, int answer)
        {
            StartLeague();
            // The Shoot row for the level being played.
            _Scripts.CsvData.Shoot shoot = CsvUtils.GetShoot(GameManager.Instance.modeManager.GetLevel());
            int rate = shoot.frame_hit_rate;
            // The row is changed in place, so the finally puts the old rate back for later tests.
            shoot.frame_hit_rate = hitRate; // the roll always hits (100) or always misses (0)
            try
            {
                // shotIndex 0 makes tableTime[0] the sweep time.
                HelpUtil.shotIndex = 0;
                ShotItem dial = ShellManager.Instance.shotItem;
                dial.Show();
                // share of one sweep in frames: a 1-second sweep at share 0.3 gives 18 frames.
                Engine.Step((int)Math.Round(GlobalCsv.Get().tableTime[0] * 60 * share));
                Assert.Equal(answer, dial.GetAns());
                dial.Hide();
            }
            finally
            {
                shoot.frame_hit_rate = rate;
            }
        }

        [Fact]
        public void J39_FirstMatchHintsPointToTheBallThenToTheHoop()
        {
            GameMenu menu = StartLeague();
            Ball.Instance.Reset();
            // At x = 1500 the ball is off the screen, so the hint arrow shows.
            Ball.Instance.transform.position = new Vector3(1500, 10, 0); // off the screen
            Engine.Step(2);
            Assert.Equal("Pick Up", menu.arrowItem.bundLabel0.text);
            Actor player = At(0);
            Pose(player, new Vector3(0, 0, 100), Vector3.forward, E_MoveType.Idle, 0);
            Catch(player);
            Engine.Step(2);
            // After the catch, one or more path markers to the hoop are shown.
            Assert.Contains(TutorMananger.Instance.ts.Cast<Transform>(), t => t.gameObject.activeSelf); // path markers to the hoop
        }

        [Fact]
        public void J40_PlayerPicksUpTheKeyItIsSavedAndShown()
        {
            GameMenu menu = StartLeague(); // level 1: the key lies on the level-1 spot
            GameObject key = GameManager.Instance.keyObj;
            Assert.True(key.activeSelf);
            Assert.Equal(KeyPos[0], key.transform.position);
            // An opponent touching the key leaves it in place.
            key.SendMessage("OnTriggerEnter", At(5).GetComponent<Collider>()); // an opponent does not take it
            Assert.True(key.activeSelf);
            key.SendMessage("OnTriggerEnter", At(0).GetComponent<Collider>());
            Assert.False(key.activeSelf);
            // The player takes it: the key hides, GetKey is saved and CardNum becomes 1.
            Assert.True(LocalDataManager.GetLocalData(LocalDataType.GetKey));
            Assert.Equal(1, LocalDataManager.GetLocalData(LocalDataType.CardNum, 0));
            Assert.True(menu.keyRoot.activeSelf);
        }

        // Key placement by level: fixed spots for 1-3, none at 4, from 5 a keyRoot spot when the key counter is full.
        [Theory]
        [InlineData(1, 2, 0)]
        [InlineData(2, 2, 1)]
        [InlineData(3, 2, 2)]
        [InlineData(4, 2, -1)]
        [InlineData(5, 2, 9)]
        [InlineData(5, 1, -1)]
        public void J40_KeyPlacementByLevel(int level, int keyNum, int spot)
        {
            StartLeague();
            // The level and key counter are set, then GenKey places the key anew from them.
            LocalDataManager.SetLocalData(LocalDataType.TaskLevel, level);
            LocalDataManager.SetLocalData(LocalDataType.KeyNum, keyNum);
            GameManager.Instance.GenKey();
            GameObject key = GameManager.Instance.keyObj;
            // Spot -1 means no key; 9 means any one of the three KeyPos spots.
            Assert.Equal(spot != -1, key.activeSelf);
            if (spot == 9) Assert.Contains(key.transform.position, KeyPos);
            else if (spot >= 0) Assert.Equal(KeyPos[spot], key.transform.position);
        }

        [Fact]
        public void J45_J12_CameraFollowsTheMatchAndBumpsShakeAndVibrate()
        {
            StartLeague();
            CameraBehaviour camera = GameCamera.Instance.CameraBehaviour;
            // The match camera starts in its third-person state.
            Assert.IsType<CameraState3RD>(camera.State);
            Actor player = At(0), enemy = At(6);
            // The same one-on-one bump as in the outcome tests, which the player wins.
            Pose(player, new Vector3(0, 0, 300), Vector3.forward, E_MoveType.Runing, 100);
            Pose(enemy, new Vector3(0, 0, 302), -Vector3.forward, E_MoveType.Idle, 0);
            string log = TestScene.Captured(() => Engine.Step(2));
            Assert.Contains("internalVibrateBig", log); // the player won the bump
            LocalDataManager.SetLocalData(LocalDataType.Vibrating, false);
            Pose(player, new Vector3(0, 0, 300), Vector3.forward, E_MoveType.Runing, 100);
            Pose(enemy, new Vector3(0, 0, 302), -Vector3.forward, E_MoveType.Idle, 0);
            // The same bump with vibration off: the opponent still flies, and the substring check
            // finds no vibrate line of any kind.
            log = TestScene.Captured(() => Engine.Step(2));
            Assert.Equal(E_MoveType.Fly, enemy.MoveType);
            Assert.DoesNotContain("internalVibrate", log);
        }
    }
}
