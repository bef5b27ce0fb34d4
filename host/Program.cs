// The start: does the part of Unity that loads the game's one scene and runs its frame loop, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using _Scripts.CsvData;
using _Scripts.UI;
using _Scripts.UI._UIBase;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = 600;
            string save = Path.Combine(AppContext.BaseDirectory, "save");
            List<string> steps = new List<string>();
            foreach (string arg in args)
            {
                int n;
                if (int.TryParse(arg, out n)) frames = n;
                else if (arg.Contains(":") || arg == "show" || arg == "play") steps.Add(arg);
                else save = Path.GetFullPath(arg);
            }
            Console.WriteLine("save folder: " + save);
            LoadScene(save);
            new GameObject("Physics").AddComponent<Contacts>();
            Engine.Step(frames);
            foreach (string step in steps)
            {
                if (Engine.quitRequested) break;
                Script.Run(step);
            }
            Engine.Quit();
            Console.WriteLine("ran " + Engine.frameCount + " frames");
            return 0;
        }

        // Loads the scene: its objects in the order their Awake and Start must run (GameManager first),
        // and the data fields the scene sets on them.
        public static void LoadScene(string persistentDataPath)
        {
            Engine.NewScene(persistentDataPath);

            // What the prefabs hold that the jobs read: the shop menus' header tab, the four court
            // models of the court shop, the key's pickup trigger, the global leaderboard's row height, the league standings' panel height and the newer league result's layout.
            string[] shops = { "ShopRoleMenu", "ShopBallMenu", "ShopSceneMenu" };
            for (int i = 0; i < shops.Length; i++)
            {
                ShellMenu shop = Resources.Load<ShellMenu>("UI/Menu/" + shops[i]);
                shop.headerType = E_HeaderType.ShopHeader;
                shop.headerIndex = i;
            }
            ShopSceneMenu courts = Resources.Load<ShopSceneMenu>("UI/Menu/ShopSceneMenu");
            courts.sceneList = new List<GameObject>();
            for (int i = 1; i <= 4; i++)
                courts.sceneList.Add(courts.transform.Find("court0" + i).gameObject);
            Resources.Load<Key>("Misc/keyObj");
            Resources.Load<DialogRank>("UI/Dialog/DialogRank").wrapContent.itemSize = 110;
            Resources.Load<DialogRankLeagueNewNew>("UI/Dialog/DialogRankLeagueNewNew").wrapContent.itemSize = 950;
            Resources.Load<DialogResultProgress>("UI/Dialog/DialogResultProgressNew").isNewDialog = true;
            // Each role's model (child 0 of its prefab) has the ball bone and the head the dunk camera follows.
            Csv csv = new Csv();
            foreach (int role in csv.KeysOfBasicRole())
            {
                Transform model = Resources.Load<GameObject>("Actor/" + csv.GetBasicRole(role).resource).transform.GetChild(0);
                model.Find("Basketball");
                model.Find("Bip001 Head");
            }

            // All six components are on the object before their Awake runs, as in the scene.
            GameObject gm = Engine.CreateSceneObject("GameManager");
            gm.SetActive(false);
            GameManager manager = gm.AddComponent<GameManager>();
            // The shadow projectors cast the actors' layer; the shop's one sits on "ShopRoot".
            manager.shopRoot.name = "ShopRoot";
            manager.shadow.shadowCasterLayer = 1 << HelpUtil.actorLayer;
            manager.shopRoot.gameObject.AddComponent<CharacterShadowTest>().shadowCasterLayer = 1 << HelpUtil.actorLayer;
            gm.AddComponent<FxManager>();
            gm.AddComponent<ModeStateManager>();
            gm.AddComponent<StatusManager>();
            gm.AddComponent<FakeRankManager>().asset = Resources.Load<TextAsset>("data/FakeName");
            gm.AddComponent<RagdollManager>();
            gm.SetActive(true);

            Engine.CreateSceneObject("Platform").AddComponent<Platform>();

            AudioManager audio = Engine.CreateSceneObject("AudioManager").AddComponent<AudioManager>();
            audio.soundIds = (SoundIds[])Enum.GetValues(typeof(SoundIds));
            audio.audioSources = new AudioSource[audio.soundIds.Length];
            for (int i = 0; i < audio.soundIds.Length; i++)
            {
                GameObject source = Engine.CreateSceneObject(audio.soundIds[i].ToString(), audio.transform);
                audio.audioSources[i] = source.AddComponent<AudioSource>();
                // The two music sources loop; the sound effects end with their clip.
                audio.audioSources[i].loop = audio.soundIds[i] == SoundIds.Bgm_ui || audio.soundIds[i] == SoundIds.Bgm_game;
            }

            GameObject camera = Engine.CreateSceneObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameCamera gameCamera = camera.AddComponent<GameCamera>();
            // The camera's rig stands apart from the camera, which follows its points: the match
            // camera 200 above and 250 behind the player.
            GameObject rig = Engine.CreateSceneObject("CameraRig");
            gameCamera.CameraBehaviour = rig.AddComponent<CameraBehaviour>();
            rig.transform.Find("3RDCamera/3RDPos").localPosition = new Vector3(0, 200, -250);
            rig.transform.Find("3RDCamera/3RDDir").localPosition = new Vector3(0, 0, 100);

            ShellManager shell = Engine.CreateSceneObject("UI Root").AddComponent<ShellManager>();
            // Overlays the scene keeps hidden until the game shows them.
            shell.shotItem.gameObject.SetActive(false);
            shell.shotItem.curve = Curves(3);
            shell.bannerBg.SetActive(false);
            shell.adObj.SetActive(false);
            shell.boxObj.SetActive(false);
            shell.unlock.gameObject.SetActive(false);

            // The court: the player team's spawn points in its own half (it dunks past z 405), the
            // opponents' mirrored, and the key spots; all in place before PointManager wakes.
            GameObject points = Engine.CreateSceneObject("PointManager");
            points.SetActive(false);
            PointManager pointManager = points.AddComponent<PointManager>();
            Vector3[] spawns = { new Vector3(0, 0, -60), new Vector3(-70, 0, -120), new Vector3(70, 0, -120), new Vector3(-130, 0, -200), new Vector3(130, 0, -200) };
            for (int i = 0; i < 10; i++)
                pointManager.point1.transform.Find("Point" + i).position = i < 5 ? spawns[i] : -spawns[i - 5];
            pointManager.keyRoot.transform.Find("Point8").position = new Vector3(-90, 0, 150);
            pointManager.keyRoot.transform.Find("Point13").position = new Vector3(90, 0, 250);
            pointManager.keyRoot.transform.Find("Point11").position = new Vector3(-90, 0, 300);
            points.SetActive(true);
            // The side walls at the court's edges, x = -sizeX and +sizeX, the bounds the ball keeps to.
            foreach (float x in new[] { -HelpUtil.sizeX, HelpUtil.sizeX })
                Engine.CreateSceneObject("Wall").AddComponent<Wall>().transform.position = new Vector3(x, 0, 0);
            AnimationPos dunkCurves = Engine.CreateSceneObject("AnimationPos").AddComponent<AnimationPos>();
            dunkCurves.threeArry = Curves(6);
            dunkCurves.fiveArry = Curves(10);
            dunkCurves.threeGirlArry = Curves(2);
            dunkCurves.fiveGirlArry = Curves(2);
            ShotAnimationPos shotCurves = Engine.CreateSceneObject("ShotAnimationPos").AddComponent<ShotAnimationPos>();
            shotCurves.ArryX = Curves(12);
            shotCurves.ArryZ = Curves(12);
            Engine.CreateSceneObject("TutorMananger").AddComponent<TutorMananger>();
            Engine.CreateSceneObject("FakeManager").AddComponent<FakeManager>();
            Engine.CreateSceneObject("UnlockManager").AddComponent<UnlockManager>();
            Engine.CreateSceneObject("BgManager").AddComponent<BgManager>();
        }

        // The motion curves the scene holds: a straight run of one unit a second.
        static AnimationCurve[] Curves(int count)
        {
            AnimationCurve[] curves = new AnimationCurve[count];
            for (int i = 0; i < count; i++)
            {
                curves[i] = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            }
            return curves;
        }
    }
}
