/*
 * Plays the Game scene end to end. Each test starts the run with a touch, optionally drags to
 * steer, advances until the player passes a z mark from Track, and checks the crowd value, stacks,
 * score, UI, logged analytics and saved data. The value chains along the track: a starting 2, plus
 * stacks 3 and 4 gives 9, +5 gives 14, ×3 gives 42, /2 gives 21, −4 gives 17, the obstacle takes 4
 * to leave 13, the enemy takes 10 to leave 3, and the door adds 10 and 20 for 33. Win runs the
 * whole level through the bonus walls.
 */
using System.IO;
using System.Linq;
using _Game.Scripts.InGame.Bonus;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.InGame.Obstacles;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using Host;
using IxneNia.GenericSystems.EconomySystem;
using LevelEndRewardSystem;
using UnityEngine;
using Xunit;
using obveza.UI.UIPanelControl.Structs;
using Track = Host.Scenes.Track;

namespace Game.Tests
{
    public class RunnerTests
    {
        /// <summary>
        /// These shorthands look up the singletons at each use, so they follow every scene reload.
        /// </summary>
        private static Player Player => Player.Instance;
        private static long Value => Player.MainCollectable.Value;
        private static UIManager Ui => UIManager.Instance;

        /// <summary>Starts the Game scene and the run with a first touch (and a drag to x when given).</summary>
        private static void StartRun(float? dragTo = null)
        {
            Play.Start();
            // Five frames let the scene load before the touch at screen centre starts the run.
            Play.Type("frames 5", "touch 540 900", "frames 2");
            if (dragTo.HasValue) Play.Type($"drag {dragTo} 900", "frames 3");
            Play.Type("release", "frames 1");
        }

        /// <summary>Runs frames until the player passes z (or stops).</summary>
        private static void RunTo(float z)
        {
            // The 1500-frame cap ends the loop if the player stops short of z. The 10 extra frames
            // let triggers at that point finish.
            for (var i = 0; i < 1500 && Player.transform.position.z < z; i++) Play.Type("frames 1");
            Play.Type("frames 10");
        }

        private static bool Exists(string name) => Object.FindObjectsOfType<Transform>().Any(t => t.name == name);

        private static void Win()
        {
            StartRun();
            RunTo(Track.Wall2);
            Play.Type("frames 300");
        }

        [Fact]
        public void TheFirstTouchStartsTheRun()
        {
            Play.Start();
            Play.Type("frames 30");
            // Until the first touch the player stays at z 0 and no start_level event is logged.
            Assert.Equal(0, Player.transform.position.z);
            Assert.False(Play.Logged("start_level"));
            Play.Type("touch 540 900", "frames 30");
            Assert.True(Player.IsGameStarted);
            Assert.True(Player.transform.position.z > 10);
            Assert.True(Play.Logged("[analytics] start_level 1"));
            Assert.True(Player.MainCollectable.TrailRenderer.emitting);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void DraggingSteersWithinTheBoundAndReachesTheSideStack()
        {
            StartRun(dragTo: 1080);
            // Dragging to the right edge clamps x at Track.SideX, and the side stack there adds 10
            // to the starting 2.
            Assert.Equal(Track.SideX, Player.transform.position.x);
            RunTo(Track.SideStack);
            Assert.Equal(2 + 10, Value);
            Play.Type("touch 540 900", "frames 1", "drag 0 900", "frames 3", "drag 0 900", "frames 3");
            Assert.Equal(Track.SideX - 10, Player.transform.position.x, 3);

            // A touch that begins on the UI neither steers nor leaves its drag to the next touch.
            Play.Type("release", "frames 1");
            // The static flag is set only while the touch begins. The later drag, and a fresh
            // touch at the same point, must leave x unchanged.
            GameStateController.IsTouchOnUIObject = true;
            Play.Type("touch 540 900", "frames 3");
            GameStateController.IsTouchOnUIObject = false;
            Play.Type("drag 1080 900", "frames 3", "release", "frames 1", "touch 1080 900", "frames 3", "release", "frames 1");
            Assert.Equal(Track.SideX - 10, Player.transform.position.x, 3);
        }

        [Fact]
        public void TouchedStacksJoinTheCrowdAndAddTheirValue()
        {
            StartRun();
            RunTo(Track.StackB);
            Assert.Equal(2 + 3 + 4, Value);
            // Two stacks joined the crowd, and the level score counts only their values: 3 + 4 =
            // 7.
            Assert.Equal(2, Player.StackCount);
            Assert.Equal(7, ScoreManager.Instance.LevelScore.Value);
            Assert.Equal(Player.FrontCollectableHolderPointsList[1].transform, Object.FindObjectsOfType<CollectableStack>().First(s => s.name == "StackA").transform.parent);
        }

        [Fact]
        public void EachGateChangesTheValueAsItsNameSays()
        {
            StartRun();
            RunTo(Track.Add);
            Assert.Equal(9 + 5, Value);
            // The indicator particle is expected to start only once the multiply gate is passed.
            var indicator = LevelManager.Instance.CurrentLevel.SlotMachineManager.IndicatorNetParticle;
            Assert.False(indicator.isPlaying);
            RunTo(Track.Multiply);
            Assert.Equal(14 * 3, Value);
            Assert.True(indicator.isPlaying);
            RunTo(Track.Divide);
            Assert.Equal(42 / 2, Value);
            RunTo(Track.Remove);
            Assert.Equal(21 - 4, Value);
        }

        [Fact]
        public void TheObstacleCostsTheLastStackWhichFallsIntoTheHole()
        {
            StartRun();
            RunTo(Track.Obstacle);
            // The obstacle removes the last stack (StackB, worth 4), leaving 13 and one stack.
            // StackB stays in the scene until it has fallen into the hole.
            Assert.Equal(17 - 4, Value);
            Assert.Equal(1, Player.StackCount);
            Assert.True(Exists("StackB"));
            Play.Type("frames 200");
            Assert.False(Exists("StackB"));
        }

        [Fact]
        public void AnObstacleHiddenOnHitLetsTraysPass()
        {
            StartRun();
            // Set turns off downOnDisable and turns on canThrow on the obstacle before the run
            // reaches it. The tray moved onto the obstacle must not cost DoorStack.
            var obstacle = Object.FindObjectOfType<SolidObstacle>().Set("downOnDisable", false).Set("canThrow", true);
            RunTo(Track.Obstacle);
            var tray = Loader.Make("Tray", GameObject.Find("DoorStack").transform);
            tray.tag = "CollectableTray";
            tray.AddComponent<BoxCollider>().isTrigger = true;
            tray.transform.parent.position = obstacle.transform.position;
            Play.Type("frames 120");
            Assert.True(Exists("DoorStack"));
        }

        [Fact]
        public void TheEnemyCrowdTradesValueAndDies()
        {
            StartRun();
            var count = Object.FindObjectOfType<EnemyCollectable>().CountText;
            RunTo(Track.Enemy - 30);
            // The enemy trades 10 of the crowd's 13, leaving 3, and its own count falls to "0". It
            // is gone 40 frames later.
            Assert.Equal(13 - 10, Value);
            Assert.Equal("0", count.text);
            Play.Type("frames 40");
            Assert.False(Exists("Enemy"));
        }

        [Fact]
        public void TheAddDoorCollectsTheStacksLeftOnTheTrack()
        {
            StartRun();
            RunTo(Track.Door);
            Assert.Equal(3 + 10 + 20, Value);
        }

        [Fact]
        public void TheFinishStartsTheBonusRunAndWallsPayCoins()
        {
            StartRun();
            RunTo(Track.Finish);
            Assert.True(Player.IsBonusStarted);
            RunTo(Track.Wall1);
            var coins = EconomyManager.Instance.SoftCurrency;
            Assert.True(coins > 0);
            Play.Type("show");
            // "show" logs the UI texts. The player is expected to stop before Wall2 + 5 even when
            // told to run to Wall2 + 50, which RunTo allows through its frame cap.
            Assert.True(Play.Logged("Wall1Count: -28"));
            RunTo(Track.Wall2 + 50);
            Assert.True(Player.transform.position.z < Track.Wall2 + 5);
            Assert.True(EconomyManager.Instance.SoftCurrency > coins);
        }

        [Fact]
        public void TheSpinWheelMultipliesTheLevelScoreThenTheWinScreenShows()
        {
            Win();
            Assert.True(Ui.SpinController.gameObject.activeSelf);
            // The spin wheel doubles the level score of 37, giving 74.
            Assert.Equal(37 * 2, ScoreManager.Instance.LevelScore.Value);
            Assert.False(Ui.GameOverPanel.activeSelf);
            Play.Type("click SpinButton", "frames 150");
            Assert.False(Ui.SpinController.gameObject.activeSelf);
            Assert.True(Play.Logged("[analytics] complete_level 1"));
            // Completing the level writes the level number into the save file on disk.
            Assert.Contains("\"levelNumber\":1", File.ReadAllText(GameManager.Instance.SaveManager.GetInGameSaveDataPath()));

            Win();
            // Finishing the ad and then skipping the spin marks the level as skipped, which still
            // logs complete_level.
            Play.Type("ad finish", "click SkipSpinButton", "frames 150");
            Assert.True(LevelManager.Instance.CurrentLevel.Skipped);
            Assert.True(Play.Logged("[analytics] complete_level 1"));

            StartRun();
            LevelManager.Instance.CurrentLevel.Set("spinMultiplier", 1.5f);
            RunTo(Track.Wall2);
            Play.Type("frames 300");
            // With spinMultiplier at 1.5 the score is 37 × 3 / 2 = 111 / 2, which C# integer
            // division turns into 55.
            Assert.Equal(37 * 3 / 2, ScoreManager.Instance.LevelScore.Value);
        }

        [Fact]
        public void LosingEveryStackShowsTheLoseScreenAndReviveRestoresTheRun()
        {
            // Steering to the left edge is expected to lose every stack before the enemy, which
            // still shows a count of 8.
            StartRun(dragTo: 0);
            RunTo(Track.Enemy - 40);
            Assert.Equal(0, Value);
            Play.Type("show");
            Assert.True(Play.Logged("EnemyCount: 8"));
            Play.Type("frames 100");
            Assert.True(Ui.GameOverPanel.activeSelf);
            Assert.True(Play.Logged("[analytics] fail_level 1"));
            var stoppedAt = Player.transform.position.z;

            Play.Type("frames 30");
            // While the lose screen shows, the player does not move.
            Assert.Equal(stoppedAt, Player.transform.position.z);

            // Revive hides the panel, restores the starting value of 2 and lets the run continue.
            Player.Revive();
            Assert.False(Ui.GameOverPanel.activeSelf);
            Assert.Equal(2, Value);
            Play.Type("frames 30");
            Assert.True(Player.transform.position.z > stoppedAt + 5);
        }

        [Fact]
        public void TheLevelEndRewardShowsItsProgressAndItsButtonsClaimIt()
        {
            // A new LocalDiskSaveManager reads the progress back from disk, so the check covers
            // what was written rather than what is held in memory.
            int Saved() { var save = new LocalDiskSaveManager(); save.FindActiveSaveData(); return save.ActiveData.levelEndRewardProgress; }
            Win();
            LevelManager.Instance.LevelNumber = 2;
            Play.Type("click SpinButton", "frames 150", "show");
            Assert.True(Play.Logged("RewardProgress: 0/3"));
            Assert.True(Play.Logged("RewardPercent: % 100"));
            Assert.Equal(1, GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress);
            Assert.Equal(1, Saved());
            var container = Object.FindObjectOfType<LevelEndRewardContainer>();
            var failed = false;
            container.OnRewardFail += () => failed = true;
            // A failed ad raises OnRewardFail and keeps the reward on screen. A finished ad claims
            // it: progress resets to 0 in memory and on disk, and the next end-reward cosmetic is
            // unlocked.
            Play.Type("ad fail", "click RewardedButton", "frames 90");
            Assert.True(failed);
            Assert.True(Exists("LevelEndReward"));
            var cosmetics = _Game.Scripts.InGame.Cosmetic.CosmeticManager.Instance;
            var target = cosmetics.GetCostumeDataList().Find(c => c.Name == cosmetics.GetNextEndRewardedCosmeticData(out _).Name);
            Assert.False(target.CosmeticFlags.IsUnlocked);
            Play.Type("ad finish", "click RewardedButton", "frames 90");
            Assert.False(Exists("LevelEndReward"));
            Assert.Equal(0, GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress);
            Assert.Equal(0, Saved());
            Assert.True(target.CosmeticFlags.IsUnlocked);

            Win();
            Play.Type("click SpinButton", "frames 150", "click NoThanksButton", "frames 90");
            Assert.False(Exists("LevelEndReward"));
            Assert.Equal(1, Saved());
            // Win reloaded the scene, so the cosmetic manager is fetched again. The refusal keeps
            // the costume locked and saves progress 1.
            cosmetics = _Game.Scripts.InGame.Cosmetic.CosmeticManager.Instance;
            Assert.False(cosmetics.GetCostumeDataList().Find(c => c.Name == target.Name).CosmeticFlags.IsUnlocked);
        }

        [Fact]
        public void ARewardLeftUncollectedAtItsLastLevelOffersCollectAtTheNextStart()
        {
            Play.Start();
            Play.Type("frames 1");
            // Progress is saved at 3, and the scene restarts on the same save folder so the reward
            // screen reads it.
            GameManager.Instance.SaveManager.ActiveData.levelEndRewardProgress = 3;
            GameManager.Instance.SaveManager.Save();
            Play.Start(keepSave: true);
            Play.Type("frames 2");
            Assert.Equal(0, Engine.ErrorCount);
            Assert.Equal("Collect", Object.FindObjectsOfType<TMPro.TextMeshProUGUI>(true).First(t => t.name == "RewardedText").text);
            Assert.Equal("3/3", Object.FindObjectsOfType<TMPro.TextMeshProUGUI>(true).First(t => t.name == "RewardProgress").text);
        }

        [Fact]
        public void TheManagerHandlerCreatesAndInitialisesItsManagers()
        {
            Play.Start();
            Play.Type("frames 2");
            // Passing true lets the search include inactive objects. The manager must sit under
            // the ManagerHandler and report that it is initialised.
            var manager = Object.FindObjectOfType<LevelEndRewardManager>(true);
            Assert.Equal(Object.FindObjectOfType<ManagerHandler>().transform, manager.transform.parent);
            Assert.True(manager.IsInit);
            Assert.True(Play.Logged("LevelEndRewardManager Initialized"));
        }
    }
}
