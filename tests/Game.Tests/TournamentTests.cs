/*
 * Plays the tournament mode: the pop-up in the game scene that opens a match, the match scene "IO"
 * with a player and three numbered rivals, items that add to or multiply a number, fights where
 * the larger number wins, rival behaviour, the rank board and the reward paid back into the game
 * scene. StartMatch loads the scene on a chosen costume and clears the ground, so each case places
 * items with Item and brings rivals together with Meet. Prefs such as the tournament level and
 * score carry results between the two scenes.
 */
using System;
using System.IO;
using System.Linq;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using IOGame;
using IOGame.IOCosmetic;
using IxneNia.GenericSystems.EconomySystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class TournamentTests
    {
        private static IOPlayer Player => IOPlayer.Instance;
        /// <summary>
        /// GameObject.Find only returns active objects, so this fails for a rival that has been
        /// knocked out.
        /// </summary>
        private static IOEnemy Rival(string name) => GameObject.Find(name).GetComponent<IOEnemy>();
        private static IOGameManager Game => IOGameManager.Instance;

        /// <summary>The IO scene after its first frame with no items on the ground, or, with items, put away
        /// after their first spawn.</summary>
        private static void StartMatch(bool items = false, string costume = null)
        {
            Play.Start("IO");
            // The costume save is written before the first frame, and the match then wears it;
            // null gives the default.
            new CosmeticLocalDiskSaveManager().Save(new CosmeticSaveData { CurrentCostumeName = costume });
            var spawner = Play.Find<IOCollectableManager>();
            // The spawner runs only during the first frame, and only when items are wanted; every
            // item it made is then hidden.
            spawner.enabled = items;
            Play.Type("frames 1");
            spawner.enabled = false;
            foreach (var item in UnityEngine.Object.FindObjectsOfType<IOCollectable>()) item.gameObject.SetActive(false);
        }

        private static IOCollectable Item(IOCollectableType type, Vector3 position)
        {
            // Includes inactive objects and takes the first hidden item of the type; First throws
            // once none is left.
            var item = UnityEngine.Object.FindObjectsOfType<IOCollectable>(true).First(c => c.CollectableType == type && !c.gameObject.activeSelf);
            item.transform.position = position;
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>The player meets a rival: both stand at the same point for a frame.</summary>
        private static void Meet(NumberedCharacter rival)
        {
            // Half a unit apart is close enough that a two-frame step brings them into contact.
            rival.transform.position = Player.transform.position + Vector3.right * 0.5f;
            Play.Type("frames 2");
        }

        [Fact]
        public void ThePopUpOpensTheMatchWithMoneyTheBalanceCoversOrByAFinishedAd()
        {
            Play.Start();
            Play.Type("frames 1");
            // Winning at level 11 with tournament level 2 saved leads to a start where the button
            // is shown.
            _Game.Scripts.Managers.LevelManager.Instance.LevelNumber = 11;
            _Game.Scripts.Managers.UIManager.Instance.ShowWinCase();
            PlayerPrefs.SetInt(PrefConstants.IO_Level_Number, 2);
            Play.Start(keepSave: true);
            Play.Type("frames 2", "click TournamentButton", "frames 1", "show");
            // Tournament 2 costs 100 and pays 200.
            Assert.True(Play.Logged("TournamentCost: 100"));
            Assert.True(Play.Logged("TournamentLevel: TOURNAMENT 2"));
            Assert.True(Play.Logged("TournamentReward: 200"));
            // With 0 coins the money button fails, and so does a skipped ad, so the game scene
            // stays.
            Play.Type("click MoneyOpenButton", "ad skip", "click RewardedOpenButton", "frames 2");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);

            // With 120 coins the match opens and 20 are left: 120 minus the cost of 100.
            EconomyManager.Instance.AddSoftCurrency(120);
            Play.Type("click MoneyOpenButton", "frames 2");
            Assert.Equal("IO", SceneManager.GetActiveScene().name);
            Assert.Equal(20, PlayerPrefs.GetInt("SoftMoney"));
            Assert.Equal(0, Engine.ErrorCount);
            // Rivals may have grown on the items of the first frames: the player outgrows them all.
            Player.NumberLevel = 100;
            foreach (var name in new[] { "Bob", "Kim", "Max" }) Meet(Rival(name));
            Play.Type("show");
            // Winning tournament 2 shows its 200 reward.
            Assert.True(Play.Logged("RewardText: 200"));
        }

        [Fact]
        public void TheTournamentButtonWaitsForItsOpeningLevel()
        {
            Play.Start();
            Play.Type("frames 2");
            // After two frames on a fresh save the button is inactive; the true argument includes
            // inactive buttons in the search.
            Assert.False(Play.Find<_Game.Scripts.InGame.Tournament.TournamentUIManager>().transform.root.GetComponentsInChildren<UnityEngine.UI.Button>(true)
                .First(b => b.name == "TournamentButton").gameObject.activeSelf);
        }

        [Fact]
        public void TheMatchStartsNumberedAndDressedAndBeginsWithThePlayersFirstMove()
        {
            StartMatch(costume: "Ninja");
            Assert.Equal(IOGameState.Init, Game.CurrentGameState);
            // The player starts at 1 and the rivals at 2, 4 and 6.
            Assert.Equal(new[] { 1, 2, 4, 6 }, new NumberedCharacter[] { Player, Rival("Bob"), Rival("Kim"), Rival("Max") }.Select(c => c.Number));
            Assert.Equal("1", Player.transform.Find("Number").GetComponent<TMPro.TextMeshPro>().text);
            var model = Player.GetComponentInChildren<IOCosmetic>();
            Assert.StartsWith("IONinja", model.SelectedCostume.name);
            // The Ninja save selects the IONinja model and sets animator layer 3 to full weight.
            Assert.Equal(1f, model.GetComponentInParent<Animator>().GetLayerWeight(3));
            Assert.NotNull(Rival("Bob").transform.FindAnyChild<Transform>("Hair(Clone)"));
            // The first camera under Cameras is off while the match waits.
            Assert.False(GameObject.Find("Cameras").transform.GetChild(0).gameObject.activeSelf);

            // The first drag starts the match and removes the tap-to-move hint.
            Play.Type("touch 540 900", "frames 1", "drag 540 1000", "frames 2");
            Assert.Equal(IOGameState.InGame, Game.CurrentGameState);
            Assert.Null(GameObject.Find("TapToMove"));
        }

        [Fact]
        public void TheJoystickMovesThePlayerOnTheGroundAndReleasingStopsIt()
        {
            StartMatch();
            // The rivals stand still, so none wanders into the player's way.
            foreach (var name in new[] { "Bob", "Kim", "Max" }) Rival(name).enabled = false;
            var start = Player.transform.position;
            // A drag of 200 pixels to the right moves the player over 1 unit in x, while y and z
            // stay equal to 3 decimals.
            Play.Type("touch 540 900", "frames 1", "drag 740 900", "frames 30");
            var moved = Player.transform.position;
            Assert.True(moved.x - start.x > 1f);
            Assert.Equal(start.z, moved.z, 3);
            Assert.Equal(start.y, moved.y, 3);
            // Another 120 frames hold the player between x 11 and 12, so it stops there instead of
            // going on.
            Play.Type("frames 120");
            Assert.InRange(Player.transform.position.x, 11f, 12f);
            // Once released, the player does not move over 10 frames.
            Play.Type("release", "frames 1");
            moved = Player.transform.position;
            Play.Type("frames 10");
            Assert.Equal(moved, Player.transform.position);

            // Dropped beside a step's edge, the player lands facing the way it faced and walks on.
            var step = new GameObject("Step", typeof(BoxCollider)) { layer = 8 };
            step.GetComponent<BoxCollider>().size = new Vector3(1, 0.3f, 1);
            step.transform.position = new Vector3(0, 0.15f, 0.75f);
            Player.transform.position = new Vector3(0, 0.5f, 0);
            Player.transform.rotation = Quaternion.Euler(0, 90, 0);
            Play.Type("frames 1");
            // After one frame the player is grounded, still facing +x within 1 degree, and a
            // leftward drag takes it past x -1.
            Assert.True(Player.GetComponent<GroundChecker>().InGround);
            Assert.True(Vector3.Angle(Vector3.right, Player.transform.forward) < 1f);
            Play.Type("touch 540 900", "frames 1", "drag 340 900", "frames 30");
            Assert.True(Player.transform.position.x < -1f);
        }

        [Fact]
        public void ItemsAddToAndMultiplyTheNumberAndTheBodyGrowsAndSlows()
        {
            StartMatch(items: true);
            // The first spawn puts 50 items at 50 different ground points.
            Assert.Equal(50, UnityEngine.Object.FindObjectsOfType<IOCollectable>(true).Select(c => c.XZPos).Distinct().Count());
            var number = Player.Number;
            var scale = Player.transform.localScale.x;
            var speed = Player.GetComponent<IOPlayerMovement>().MoveSpeed;
            // An add item raises the number by 3 and a multiply item doubles it: from 1, 1 + 3 =
            // 4, then 4 × 2 = 8.
            Item(IOCollectableType.Add, Player.transform.position);
            Play.Type("frames 2");
            Assert.Equal(number + 3, Player.Number);
            Item(IOCollectableType.Multiply, Player.transform.position);
            Play.Type("frames 30");
            Assert.Equal((number + 3) * 2, Player.Number);
            // A bigger number makes the body bigger and slower, and both items are gone
            // afterwards.
            Assert.True(Player.transform.localScale.x > scale);
            Assert.True(Player.GetComponent<IOPlayerMovement>().MoveSpeed < speed);
            Assert.False(UnityEngine.Object.FindObjectsOfType<IOCollectable>().Any());
        }

        [Fact]
        public void BiggerEatsEqualsBounceAndTheLastOneStandingWins()
        {
            StartMatch();
            // At 4 the player equals Kim: both stay, pushed more than 1.5 apart, and Kim can still
            // be hit.
            Player.NumberLevel = 4;
            var kim = Rival("Kim");
            Meet(kim);
            Play.Type("frames 20");
            Assert.True(kim.gameObject.activeSelf);
            Assert.True(Vector3.Distance(kim.transform.position, Player.transform.position) > 1.5f);
            Assert.True(kim.CollectibleEntityCollider.enabled);

            // At 10 the player beats all three; Bob is gone, no rival is left in Characters, the
            // match has ended and it pays 150.
            Player.NumberLevel = 10;
            foreach (var name in new[] { "Bob", "Kim", "Max" }) Meet(Rival(name));
            Assert.Null(GameObject.Find("Bob"));
            Assert.Empty(Game.Characters.Values.OfType<IOEnemy>());
            Play.Type("show");
            Assert.True(Play.Logged("RewardText: 150"));
            Assert.Equal(IOGameState.Ended, Game.CurrentGameState);
        }

        [Fact]
        public void MeetingABiggerRivalKillsThePlayer()
        {
            StartMatch();
            // Max at 6 beats the player at 1: the player is deactivated, the fail image shows and
            // the reward is 0.
            Meet(Rival("Max"));
            Assert.False(Player.gameObject.activeSelf);
            Assert.True(GameObject.Find("FailImage").activeSelf);
            Play.Type("show");
            Assert.True(Play.Logged("RewardText: 0"));

            // Without regular levels the player dies as well, and the rival lives on.
            StartMatch();
            // Even with the regular level data cleared, the player loses the meeting and Max stays
            // active.
            IOLevelManager.Instance.RegularLevelData.Clear();
            var max = Rival("Max");
            Meet(max);
            Assert.False(Player.gameObject.activeSelf);
            Assert.True(max.gameObject.activeSelf);
        }

        [Fact]
        public void RivalsCollectChaseASmallerOneInSightIdleAndFleeABiggerOne()
        {
            StartMatch();
            var kim = Rival("Kim");
            Player.transform.position = new Vector3(-11, 0, -11);
            // A short drag starts the match from the far corner; with no one near, Kim collects.
            Play.Type("touch 540 900", "frames 1", "drag 540 910", "frames 3", "release");
            Assert.Equal("C", States(kim, 1));
            // A smaller one seen farther off than half the sensor radius leaves the rival collecting;
            // close by it is chased, and once it draws off again the chase gives way to idle.
            Player.transform.position = kim.transform.position + new Vector3(-6, 0, 0);
            Assert.Equal("C", States(kim, 1));
            Player.transform.position = kim.transform.position + new Vector3(-1.8f, 0, 0);
            Assert.Equal("H", States(kim, 1));
            Player.transform.position = kim.transform.position + new Vector3(-6, 0, 0);
            Assert.Equal("I", States(kim, 1));
            // A player at 10 is bigger than Kim, so Kim flees instead.
            Player.NumberLevel = 10;
            Assert.Equal("F", States(kim, 1));
            // Fleeing the bigger player that comes into sight, the rival stops at the wall.
            Player.transform.position = new Vector3(-11, 0, -11);
            Play.Type("frames 2");
            // Kim is placed 3 units from the player on x and flees toward +x until the wall holds
            // it between 11 and 12.
            kim.transform.position = new Vector3(9, 0, 6);
            Player.transform.position = new Vector3(6, 0, 6);
            Play.Type("frames 60");
            Assert.InRange(kim.transform.position.x, 11f, 12f);
            Assert.Equal(0, Engine.ErrorCount);
        }

        /// <summary>The rival's state after each frame: Idle, Collect, cHase or Flee.</summary>
        private static string States(IOEnemy rival, int frames)
        {
            var states = "";
            for (var i = 0; i < frames; i++)
            {
                Play.Type("frames 1");
                // The checks run in order, so Idle wins over any other flag that is also set; "?"
                // means none is set.
                states += rival.IsIdle ? "I" : rival.IsCollecting ? "C" : rival.IsChasing ? "H" : rival.IsFleeing ? "F" : "?";
            }
            return states;
        }

        [Fact]
        public void TheRankBoardOrdersEveryoneByNumberAndMarksThePlayer()
        {
            StartMatch(items: true);
            // The player is set to 1 and the rivals to 2, 4 and 6, so Max leads the board and the
            // player is fourth, shown as YOU.
            Player.NumberLevel = 1;
            Rival("Bob").NumberLevel = 2;
            Rival("Kim").NumberLevel = 4;
            Rival("Max").NumberLevel = 6;
            Play.Type("touch 540 900", "frames 1", "drag 540 1000", "frames 2", "release", "show");
            Assert.True(Play.Logged("1. Max 6"));
            Assert.True(Play.Logged("4. YOU 1"));
            // At 6 the multiply item gives 12, putting the player first and Max second.
            Player.NumberLevel = 6;
            Item(IOCollectableType.Multiply, Player.transform.position);
            Play.Type("frames 2", "show");
            Assert.True(Play.Logged("1. YOU 12"));
            Assert.True(Play.Logged("2. Max 6"));
        }

        [Fact]
        public void CollectingTheWinRewardPaysSavesAndReturnsToTheGame()
        {
            StartMatch();
            Player.NumberLevel = 10;
            foreach (var name in new[] { "Bob", "Kim", "Max" }) Meet(Rival(name));
            // Collecting the win returns to the game scene with 150 soft currency, saves 150 as
            // the tournament score and moves the tournament level to 2.
            Play.Type("click CollectButton", "frames 2");
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(150, EconomyManager.Instance.SoftCurrency);
            Assert.Equal(150, PlayerPrefs.GetInt(PrefConstants.IO_Score));
            Assert.Equal(2, PlayerPrefs.GetInt(PrefConstants.IO_Level_Number));
            Assert.Equal(0, Engine.ErrorCount);
        }
    }
}
