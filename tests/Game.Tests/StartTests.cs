/*
 * Drives the game scene end to end through the Play host and checks what the engine logs and
 * saves. Play.Start boots a fresh run, and Play.Start(keepSave: true) boots again on the save the
 * last run wrote. Play.Type steps frames and feeds clicks, touches and "show", which logs HUD
 * texts such as "LevelText: Level 1" for Play.Logged to find. Manager singletons are read through
 * Instance after every start, because a reload or restart puts new objects in their place.
 */
using System.IO;
using System.Linq;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        /// <summary>
        /// A property, so each read fetches the live GameManager; the restart and next-level cases
        /// compare an old reference against it to prove the scene was rebuilt.
        /// </summary>
        private static GameManager Gm => GameManager.Instance;
        /// <summary>
        /// The current level is an instantiated copy, so Unity adds "(Clone)" to its name and the
        /// expected value is "Level 1(Clone)".
        /// </summary>
        private static string LevelName => LevelManager.Instance.CurrentLevel.name;

        /// <summary>
        /// Goes through the UI win case, which is the path that writes the level number and score
        /// into the save, as AWonLevelIsSavedAndTheNextStartPlaysOn reads back.
        /// </summary>
        private static void Win()
        {
            UIManager.Instance.ShowWinCase();
        }

        [Fact]
        public void BootStartsEveryManagerAndTheFirstLevel()
        {
            Play.Start();
            var ended = false;
            Play.Type("frames 1");
            // After one frame the touch arguments already exist even though nothing has touched
            // the screen.
            Assert.NotNull(InputManager.Instance.TouchEventArgs);
            Assert.Equal("Level 1(Clone)", LevelName);
            Play.Type("show");
            Assert.True(Play.Logged("LevelText: Level 1"));
            Assert.Equal(0, Engine.ErrorCount);
            // The handler is added before Initialize is called again, so ended turning true shows
            // that Initialize raises OnInitializeEnd before it returns.
            Gm.OnInitializeEnd += (s, e) => ended = true;
            Gm.Initialize();
            Assert.True(ended);
        }

        [Fact]
        public void AWonLevelIsSavedAndTheNextStartPlaysOn()
        {
            Play.Start();
            Play.Type("frames 1");
            EconomyManager.Instance.AddSoftCurrency(40);
            ScoreManager.Instance.IncreaseScore(7);
            Win();
            // The save is JSON on disk; after the first win it records levelNumber 1 and the score
            // of 7 from the line above.
            var save = File.ReadAllText(Gm.SaveManager.GetInGameSaveDataPath());
            Assert.Contains("\"levelNumber\":1", save);
            Assert.Contains("\"score\":7", save);

            // Starting on the kept save plays on from the saved number: level 1 won gives "Level
            // 2(Clone)", and the score and the 40 soft currency come back too.
            Play.Start(keepSave: true);
            Play.Type("frames 1", "show");
            Assert.Equal("Level 2(Clone)", LevelName);
            Assert.True(Play.Logged("LevelText: Level 2"));
            Assert.True(Play.Logged("GameScore: 7"));
            Assert.Equal(40, EconomyManager.Instance.SoftCurrency);

            Win();
            // A second win and restart reach the third level, whose skybox, named "Sky B", is in
            // place after its first frame.
            Play.Start(keepSave: true);
            Play.Type("frames 1");
            Assert.Equal("Sky B", RenderSettings.skybox.name);
        }

        [Fact]
        public void ASaveBeforeTheFirstWinStillStartsAtTheFirstLevel()
        {
            Play.Start();
            Play.Type("frames 1");
            // A save with no win behind it still starts at level 1, not at the level after it.
            Gm.SaveManager.Save();
            Play.Start(keepSave: true);
            Play.Type("frames 1", "show");
            Assert.Equal("Level 1(Clone)", LevelName);
            Assert.True(Play.Logged("LevelText: Level 1"));
        }

        [Fact]
        public void AfterTheListRandomLevelsSkipTheTutorialAndTheLastOne()
        {
            Play.Start();
            Play.Type("frames 1");
            var lm = LevelManager.Instance;
            // With index 2 loaded and LevelToPlay set to 2, every following LoadNextLevel reports
            // IsRandom.
            lm.LoadLevel(2);
            lm.LevelToPlay = 2;
            var picks = Enumerable.Range(0, 6).Select(_ =>
            {
                lm.LoadNextLevel();
                Assert.True(lm.IsRandom);
                return lm.CurrentLevelIndex;
            }).ToList();
            // Across six random picks index 0 never comes up, and no pick repeats the one just
            // before it.
            Assert.DoesNotContain(0, picks);
            for (var i = 1; i < picks.Count; i++) Assert.NotEqual(picks[i - 1], picks[i]);
        }

        [Fact]
        public void LoadNextLevelFadesSavesAndLoadsTheNextLevel()
        {
            Play.Start();
            Play.Type("frames 1");
            // The win save actions run first, so a save file exists once the level change ends.
            Gm.ExecuteWinCaseSaveActions();
            Gm.LoadNextLevel();
            // Thirty frames in, the fader is more than half opaque and input is blocked; forty
            // frames later level 2 is loaded and input is back.
            Play.Type("frames 30");
            Assert.True(Gm.fader.GetComponent<CanvasGroup>().alpha > 0.5f);
            Assert.True(InputManager.Instance.DisableInput);
            Play.Type("frames 40", "show");
            Assert.Equal("Level 2(Clone)", LevelName);
            Assert.True(Play.Logged("LevelText: Level 2"));
            Assert.False(InputManager.Instance.DisableInput);
            Assert.True(File.Exists(Gm.SaveManager.GetInGameSaveDataPath()));

            // Auto mode loads the next level too and gives input back.
            var played = LevelManager.Instance.CurrentLevel;
            // With IsAuto set, LoadNextLevel still swaps in a new level within 70 frames and input
            // ends up enabled.
            Gm.IsAuto = true;
            Gm.LoadNextLevel();
            Play.Type("frames 70");
            Assert.NotSame(played, LevelManager.Instance.CurrentLevel);
            Assert.False(InputManager.Instance.DisableInput);
        }

        [Fact]
        public void RestartButtonReloadsTheGameScene()
        {
            Play.Start();
            Play.Type("frames 1");
            var before = Gm;
            // Within 30 frames of the click a new GameManager is in place and it is flagged as a
            // restart.
            Play.Type("click RestartButton", "frames 30");
            Assert.NotSame(before, Gm);
            Assert.True(Gm.IsLevelRestart);
        }

        [Fact]
        public void WinAndFailPanelsShowAndNextReloadsAfterTheFade()
        {
            Play.Start();
            Play.Type("frames 1");
            UIManager.Instance.ShowFailCase();
            // The fail case turns the game over panel on; the win case that follows can still run.
            Assert.True(UIManager.Instance.GameOverPanel.activeSelf);
            Win();
            var before = Gm;
            // The next button needs about 90 frames for its fade and reload; the new manager is
            // not a restart, and one more frame shows level 2.
            Play.Type("click NextButton", "frames 90");
            Assert.NotSame(before, Gm);
            Assert.False(Gm.IsLevelRestart);
            Play.Type("frames 1");
            Assert.Equal("Level 2(Clone)", LevelName);
        }

        [Fact]
        public void ScoreNeverGoesBelowZeroAndShowsOnTheHud()
        {
            Play.Start();
            Play.Type("frames 1");
            // The score floors at zero: 5 minus 8 gives 0, not -3, and adding 3 then shows 3 for
            // both the game and the level score.
            ScoreManager.Instance.IncreaseScore(5);
            ScoreManager.Instance.DecreaseScore(8);
            Assert.Equal(0, ScoreManager.Instance.GameScore);
            ScoreManager.Instance.IncreaseScore(3);
            Play.Type("show");
            Assert.True(Play.Logged("GameScore: 3"));
            Assert.True(Play.Logged("LevelScore: 3"));
        }

        [Fact]
        public void SettingsTogglesPersistAcrossARestart()
        {
            Play.Start();
            // The settings panel needs a frame to open before its buttons can be clicked; the
            // close click then hides it.
            Play.Type("frames 1", "click SettingsButton", "frames 1", "click SendSaveButton", "click SoundButton", "click VibrationButton", "click CloseButton", "frames 1");
            // The send save button logs a share line that holds the save file's name.
            Assert.True(Play.Logged("[share] " + Path.GetFileName(Gm.SaveManager.GetInGameSaveDataPath())));
            // A new PlayerPrefsData reads the stored toggles, so both flags are already written
            // before any restart.
            Assert.True(new PlayerPrefsData().SoundDisabled);
            Assert.True(new PlayerPrefsData().HapticDisabled);
            // Turning sound off sets the global listener volume to 0.
            Assert.Equal(0f, AudioListener.volume);
            Assert.False(Scenes().Settings.activeSelf);

            // After a restart the settings manager reads sound off, the volume stays 0 and both
            // toggle labels show OFF.
            Play.Start(keepSave: true);
            Play.Type("frames 1", "click SettingsButton", "frames 1", "show");
            Assert.True(Gm.SettingsManager.SoundDisabled);
            Assert.Equal(0f, AudioListener.volume);
            Assert.True(Play.Logged("SoundText: OFF") && Play.Logged("VibrationText: OFF"));
        }

        /// <summary>
        /// Gives the game scene's objects from the host, such as the settings panel.
        /// </summary>
        private static Host.GameScene Scenes() => Host.Scenes.Game;

        [Fact]
        public void HapticsAreThrottledAndOffInTheEarlyLevels()
        {
            Play.Start();
            Play.Type("frames 1");
            var haptics = HapticManager.Instance;
            // Haptics start disabled in the first level, and a soft haptic then logs nothing.
            Assert.True(haptics.IsDisable);
            haptics.GiveSoftHaptic();
            Assert.False(Play.Logged("[haptic]"));
            // With haptics on, a medium and a success haptic in the same frame log only one line;
            // after 7 frames a failure haptic gets through.
            haptics.EnableHaptics();
            haptics.GiveMediumHaptic();
            haptics.GiveSuccessHaptic();
            Assert.Single(Engine.Log, l => l.Contains("[haptic]"));
            Play.Type("frames 7");
            haptics.GiveFailureHaptic();
            Assert.True(Play.Logged("[haptic] Failure"));

            // At level 21 the level rule turns haptics on; the switch turned off still wins.
            Play.Type("click SettingsButton", "frames 1", "click VibrationButton");
            Gm.SaveManager.ActiveData.SetLevelNumber(20);
            Gm.SaveManager.Save();
            Play.Start(keepSave: true);
            Play.Type("frames 1");
            // Both the manager's flag and the library's global switch stay off after the restart.
            Assert.True(HapticManager.Instance.IsDisable);
            Assert.False(MoreMountains.NiceVibrations.HapticController.hapticsEnabled);
        }

        [Fact]
        public void CameraStatesFollowTheirConditionsAndTimedChanges()
        {
            Play.Start();
            // Two frames give the camera manager time to set its first state, BeforeBonus, along
            // with the matching animator bool.
            Play.Type("frames 2");
            var cameras = Object.FindObjectOfType<CameraManager>();
            Assert.Equal(_IxneNia.Scripts.CameraSystem.CameraStateHelper.BeforeBonus, cameras.CurrentCameraState);
            Assert.True(cameras.CameraAnimator.GetBool("IsBeforeBonus"));

            var target = new GameObject("Target").transform;
            // Switches to Start now and to Game after 0.5 seconds, with the Start camera following
            // the new target.
            cameras.ChangeCameraStateInTime(_IxneNia.Scripts.CameraSystem.CameraStateHelper.Start, _IxneNia.Scripts.CameraSystem.CameraStateHelper.Game, 0.5f, target);
            // Ten frames are within the 0.5 seconds, so the state is still Start; forty more
            // frames pass it, so the state is Game and IsStart is cleared.
            Play.Type("frames 10");
            Assert.Equal(_IxneNia.Scripts.CameraSystem.CameraStateHelper.Start, cameras.CurrentCameraState);
            Assert.Same(target, cameras.FindCamera("Start_Cam").Follow);
            Play.Type("frames 40");
            Assert.Equal(_IxneNia.Scripts.CameraSystem.CameraStateHelper.Game, cameras.CurrentCameraState);
            Assert.False(cameras.CameraAnimator.GetBool("IsStart"));
            // Going to Startup and then to Game clears IsStartup again, without logging an error.
            cameras.ChangeCameraState(_IxneNia.Scripts.CameraSystem.CameraStateHelper.Startup);
            cameras.ChangeCameraState(_IxneNia.Scripts.CameraSystem.CameraStateHelper.Game);
            Assert.False(cameras.CameraAnimator.GetBool("IsStartup"));
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void TouchesRaiseStartMoveAndEndUntilInputIsDisabled()
        {
            Play.Start();
            Play.Type("frames 1");
            var input = InputManager.Instance;
            // Counts each touch event through the handlers added below.
            int starts = 0, moves = 0, ends = 0;
            input.OnStartTouch += (s, e) => starts++;
            input.OnPerformingTouch += (s, e) => moves++;
            input.OnEndTouch += (s, e) => ends++;
            // A tap on the player: the end's world position is the point it hit.
            Play.Type("touch 540 720", "frames 1");
            var tapped = input.TouchEventArgs.WorldPosition;
            Play.Type("release", "frames 1");
            // The release leaves the world position that the touch start hit unchanged.
            Assert.Equal(tapped, input.TouchEventArgs.WorldPosition);

            // A held drag ends once.
            Play.Type("touch 500 900", "frames 20", "drag 560 900", "release", "frames 3");
            // Two touches so far give two starts and two ends; the drag moves at least once and
            // leaves the last drag point, 560 by 900, as the position.
            Assert.Equal(2, starts);
            Assert.True(moves >= 1);
            Assert.Equal(2, ends);
            Assert.Equal(new Vector2(560, 900), input.TouchEventArgs.Position);

            Play.Type("touch 500 900", "frames 20");
            // Input is disabled while the third touch is held: its release adds no end, and the
            // next touch adds no start, so the counts stay 3 and 2.
            input.DisableInput = true;
            Play.Type("release", "frames 2", "touch 500 900", "release", "frames 2");
            Assert.Equal(3, starts);
            Assert.Equal(2, ends);
        }

        [Fact]
        public void PublisherEventsFollowTheRemoteValues()
        {
            // The remote values come from a temporary JSON file whose path is passed in
            // GAME_REMOTE_CONFIG.
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "{\"adjust_inter_ad_on_level_complete\": 1, \"iad_start_level_number\": 1, \"rate_us_level2\": 7}");
            System.Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", config);
            try
            {
                Play.Start();
                Play.Type("frames 1");
                Win();
                // Winning level 1 logs the complete_level event and an interstitial ad, but no
                // review prompt.
                Assert.True(Play.Logged("[analytics] complete_level 1"));
                Assert.True(Play.Logged("[ads] interstitial"));
                Assert.False(Play.Logged("[review]"));
                // Completing level 7, the value under rate_us_level2, shows the review prompt.
                PublisherEvents.LevelCompleted(7);
                Assert.True(Play.Logged("[review] prompt shown"));
                // A key that is not in the config gives back the fallback that was passed in.
                Assert.Equal("fallback", PublisherExtension.GetRemoteString("missing_key", "fallback"));
            }
            finally
            {
                // The variable is cleared even when an assert fails, so later starts do not read
                // this file.
                System.Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", null);
            }
        }
    }
}
