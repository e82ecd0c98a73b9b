// The Game scene: GameManager and its managers, the UI canvas, the level list. Other parts add theirs through the hooks.
using System.Collections.Generic;
using _Game.Scripts.InGame;
using _Game.Scripts.InGame.Bonus;
using _Game.Scripts.InGame.Utils;
using _Game.Scripts.Managers;
using _Game.Scripts.Zones;
using _IxneNia.GenericSystems.UpgradeSystem;
using _IxneNia.Scripts.Input;
using _IxneNia.Scripts.Managers;
using Cinemachine;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.Scripts;
using IxneNia.Scripts.AI;
using IxneNia.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Loader;

namespace Host
{
    /// <summary>What the Game scene holds, for the parts that add to it.</summary>
    public class GameScene
    {
        /// <summary>
        /// These fields hold the objects that BuildGame makes, so that the Add hooks can find and
        /// fill them.
        /// </summary>
        public GameObject GameManager, Canvas, InGameUI, WinPanel, FailPanel, Settings;
        public LevelManager LevelManager;
        /// <summary>The one resource container and its manager lists, made by the runner part.</summary>
        public _Game.Scripts.Data.ResourceContainer Resources;
        public _Game.Scripts.Data.ManagerDataContainer Managers;
        public UIManager UIManager;
        /// <summary>
        /// BuildGame adds three level prefabs here, and AddRunner builds a course into each one.
        /// </summary>
        public List<Level> LevelPrefabs = new List<Level>();
        /// <summary>
        /// A shared placeholder sprite; AddRunner uses it as the rewarded button's sprite.
        /// </summary>
        public Sprite Blank = new Sprite { name = "blank" };
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Set at the start of BuildGame, so it refers to the most recently built Game scene.
        /// </summary>
        public static GameScene Game { get; private set; }

        /// <summary>
        /// Under C# rules, a partial method with no implementing part is dropped together with its
        /// calls. A part can therefore be left out without touching BuildGame.
        /// </summary>
        static partial void AddRunner(GameScene scene);
        static partial void AddStore(GameScene scene);
        static partial void AddUpgrades(GameScene s);
        static partial void AddTournament(GameScene scene);

        /// <summary>
        /// With raycastTarget off, a label does not take taps meant for a button under it.
        /// </summary>
        public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
        {
            var t = MakeUI(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            t.text = text;
            t.raycastTarget = false;
            return t;
        }

        /// <summary>A button at a screen point; Breakable marks it as UI that takes the touch.</summary>
        public static Button Button(string name, Transform parent, float x = 540, float y = 960)
        {
            // Each button gets an Image to draw, a Button and the Breakable marker.
            var go = MakeUI(name, parent, typeof(Image), typeof(Button), typeof(Breakable));
            // The x and y values become the object's world position.
            go.transform.position = new Vector3(x, y);
            var b = go.GetComponent<Button>();
            // The button's transitions act on its own Image.
            b.targetGraphic = go.GetComponent<Image>();
            return b;
        }

        private static void BuildGame()
        {
            // Game is assigned before anything is built, so the hooks at the end can reach the
            // scene through it as well as through their parameter.
            var s = Game = new GameScene();
            var camera = Make("Main Camera", null, typeof(Camera));
            // The MainCamera tag is what Camera.main looks for.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 12, -12);
            camera.transform.rotation = Quaternion.Euler(35, 0, 0);
            // Click builds its event data from EventSystem.current.
            Make("EventSystem", null, typeof(EventSystem));

            // Managers
            s.GameManager = Make("GameManager", null, typeof(GameManager), typeof(EconomyManager), typeof(ZoneManager), typeof(RemoteMaterialChanger), typeof(PixRateUs));
            var gm = s.GameManager.GetComponent<GameManager>();
            // remoteMaterialChanger is set by name through Loader.Set, while pixRateUs is assigned
            // directly; both point at components on the same object.
            gm.Set("remoteMaterialChanger", s.GameManager.GetComponent<RemoteMaterialChanger>());
            gm.pixRateUs = s.GameManager.GetComponent<PixRateUs>();
            s.GameManager.GetComponent<RemoteMaterialChanger>().Set("skyboxMaterials", new List<Material> { new Material { name = "Sky A" }, new Material { name = "Sky B" } });

            s.LevelManager = Make("LevelManager", null, typeof(LevelManager)).GetComponent<LevelManager>();
            // Prefabs "Level 1" to "Level 3" get levelIndex values 0 to 2.
            for (var i = 0; i < 3; i++)
            {
                var level = Engine.Prefab("Level " + (i + 1), typeof(Level)).GetComponent<Level>();
                level.Set("levelIndex", i);
                s.LevelPrefabs.Add(level);
            }
            // levelList is declared as List<LevelMono>, so the Level list is copied into a new
            // list of that type.
            s.LevelManager.Set("levelList", new List<LevelMono>(s.LevelPrefabs));
            s.LevelManager.Set("tutorialLevelCount", 1);
            // This scene instance named "Level" is a child of LevelManager and is separate from
            // the three prefabs.
            Make("Level", s.LevelManager.transform, typeof(Level));

            Make("UpgradeManager", null, typeof(UpgradeManager));
            Make("InputManager", null, typeof(InputManager));
            Make("ScoreManager", null, typeof(ScoreManager));
            Make("HapticManager", null, typeof(HapticManager));
            Make("PoolManager", null, typeof(PoolManager));

            // The state-driven camera follows the CameraManager's Animator. It has one virtual
            // camera child per state name, such as "Game_Cam".
            var cameraManager = Make("CameraManager", null, typeof(CameraManager), typeof(Animator));
            Make("CameraStates", cameraManager.transform, typeof(AIController));
            var rig = Make("StateDrivenCamera", cameraManager.transform, typeof(CinemachineStateDrivenCamera));
            rig.GetComponent<CinemachineStateDrivenCamera>().Set("m_AnimatedTarget", cameraManager.GetComponent<Animator>());
            foreach (var state in new[] { "Preparing", "Start", "Game", "Finish", "BeforeBonus", "Bonus" })
                Make(state + "_Cam", rig.transform, typeof(CinemachineVirtualCamera));

            // UI
            s.Canvas = MakeUI("Canvas", null, typeof(Canvas), typeof(UIManager));
            var ui = s.UIManager = s.Canvas.GetComponent<UIManager>();
            var c = s.Canvas.transform;
            s.InGameUI = MakeUI("InGameUI", c);
            // The prefix keeps its trailing space.
            ui.Set("prefixLevelText", "Level ");
            ui.Set("levelNumberText", Text("LevelText", s.InGameUI.transform));
            ui.Set("gameScoreText", Text("GameScore", s.InGameUI.transform, "0"));
            ui.Set("levelScoreText", Text("LevelScore", s.InGameUI.transform, "0"));
            ui.Set("InGameUI", s.InGameUI);
            // The tutorial text hangs from the canvas, not from InGameUI, so showing or hiding
            // InGameUI does not affect it.
            ui.Set("tutorialObj", Text("Tutorial", c, "Hold and drag to run").gameObject);
            // Restart sits at the left and settings at the right, both at y 1820; the haptic
            // button is below settings at y 1700.
            ui.Set("restartButton", Button("RestartButton", s.InGameUI.transform, 100, 1820));
            ui.Set("settingsButton", Button("SettingsButton", s.InGameUI.transform, 980, 1820));
            ui.Set("hapticButton", Button("HapticButton", s.InGameUI.transform, 980, 1700));

            s.WinPanel = MakeUI("WinPanel", c);
            Text("WinText", s.WinPanel.transform, "Level complete!");
            ui.Set("nextLevelButton", Button("NextButton", s.WinPanel.transform, 540, 400));
            ui.Set("winPanel", s.WinPanel);
            // The panel is deactivated only after it and its children are built and wired.
            s.WinPanel.SetActive(false);

            s.FailPanel = MakeUI("FailPanel", c);
            Text("FailText", s.FailPanel.transform, "Level failed");
            ui.Set("gameOverPanel", s.FailPanel);
            s.FailPanel.SetActive(false);

            // The fader starts at alpha 0 and does not take raycasts, so the overlay neither shows
            // nor blocks taps until it changes. Its timings are 0.3 in, 0.4 wait and 0.3 out.
            var faderObject = MakeUI("Fader", c, typeof(CanvasGroup), typeof(Image), typeof(Fader));
            faderObject.GetComponent<CanvasGroup>().alpha = 0;
            faderObject.GetComponent<Image>().raycastTarget = false;
            var fader = faderObject.GetComponent<Fader>();
            fader.Set("fadeInDuration", 0.3f).Set("waitDuration", 0.4f).Set("fadeOutDuration", 0.3f);
            ui.Set("fader", fader);
            // UIManager and GameManager hold the same Fader.
            gm.fader = fader;

            s.Settings = MakeUI("SettingsPanel", c, typeof(SettingsManager));
            var settings = s.Settings.GetComponent<SettingsManager>();
            // The two sprites are the open and closed images.
            settings.Set("openImg", new Sprite { name = "open" }).Set("closeImg", new Sprite { name = "closed" });
            settings.Set("soundButton", Button("SoundButton", s.Settings.transform, 540, 1200));
            settings.Set("soundButtonText", Text("SoundText", s.Settings.transform));
            settings.Set("hapticButton", Button("VibrationButton", s.Settings.transform, 540, 1000));
            settings.Set("hapticButtonText", Text("VibrationText", s.Settings.transform));
            settings.Set("exitButton", Button("CloseButton", s.Settings.transform, 900, 1500));
            // Settings has two close buttons, CloseButton at the top right and BackButton lower
            // down.
            settings.Set("exitButton2", Button("BackButton", s.Settings.transform, 540, 500));
            settings.Set("sendSaveButton", Button("SendSaveButton", s.Settings.transform, 540, 800));
            ui.Set("settings", s.Settings);
            s.Settings.SetActive(false);

            var spin = MakeUI("SpinWheel", c, typeof(SpinController));
            var spinRoot = MakeUI("Multipliers", spin.transform);
            // Three empty multiplier labels sit under the Multipliers root. The Wheel object made
            // next is the separate rotateRoot.
            for (var i = 0; i < 3; i++) Text("Multiplier" + i, spinRoot.transform);
            spin.GetComponent<SpinController>().Set("root", spinRoot.transform)
                .Set("rotateRoot", MakeUI("Wheel", spin.transform).transform)
                .Set("spinButton", Button("SpinButton", spin.transform, 540, 600))
                .Set("skipButton", Button("SkipSpinButton", spin.transform, 540, 450))
                .Set("claimTextField", Text("ClaimText", spin.transform));
            ui.Set("spinController", spin.GetComponent<SpinController>());
            // The spin wheel starts hidden. AddRunner finds SpinButton and SkipSpinButton by these
            // names, so renaming them breaks that wiring.
            spin.SetActive(false);

            // The hooks run last because they depend on what is built above; AddRunner reads
            // UIManager's SpinController and the LevelPrefabs list.
            AddRunner(s);
            AddStore(s);
            AddUpgrades(s);
            AddTournament(s);
        }
    }
}
