/*
 * Drives the game through the loader's `Play` and `Engine` helpers and asserts on singleton
 * managers and active scene objects. `Play.Start` boots a run, optionally keeping the save.
 * `Play.Type` sends scripted commands such as clicks, frame steps, touches and ad outcomes. The
 * cases cover upgrade buying, cost and saving, remote price overrides, popup queueing and
 * priority, offers, start upgrades, revive, the progress bar, floating texts, coins and the
 * chronometer. Several cases end by requiring `Engine.ErrorCount` to be zero, so any error logged
 * during the scenario fails them.
 */
using System.IO;
using System.Linq;
using _Game.GenericSystems.FloatingUISystem;
using _Game.GenericSystems.ProgressSystem;
using _Game.GenericSystems.StartUpgradeSystem;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.Managers;
using _IxneNia.GenericSystems.CoinSpawner;
using _IxneNia.GenericSystems.GenericHelpers;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _IxneNia.GenericSystems.PopupSystem.OfferPopup;
using _IxneNia.GenericSystems.UpgradeSystem;
using _IxneNia.Scripts.Managers;
using IxneNia.GenericSystems.EconomySystem;
using IxneNia.Scripts;
using IxneNia.GenericSystems.PopupSystem.Cards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host.Loader;

namespace Game.Tests
{
    public class UpgradeTests
    {
        private static UpgradeManager Upgrades => UpgradeManager.Instance;
        private static PopupManager Popups => PopupManager.Instance;
        /// <summary>
        /// Fetches the manager's upgrade clone by key, such as "Speed", "Workers" or "Truck". It is
        /// called again after each step rather than kept, so every assertion reads what the manager
        /// returns at that moment.
        /// </summary>
        private static UpgradeBase Clone(string key) => Upgrades.GetUpgradeClone(key);
        /// <summary>
        /// Matches the exact object name and requires the object to be active in the hierarchy, so
        /// null means absent or hidden. Instantiated popups carry Unity's "(Clone)" suffix, which
        /// is why tests ask for names like "Claim(Clone)".
        /// </summary>
        private static GameObject Active(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// No null check is made here: if no active object has the name, the call throws, so
        /// reading a text also requires that object to be shown.
        /// </summary>
        private static string TextOf(string name) => Active(name).GetComponent<TextMeshProUGUI>().text;
        /// <summary>
        /// Looks for an exact text match on any `TextMeshProUGUI` found, whatever the object is
        /// named.
        /// </summary>
        private static bool Shows(string text) => Object.FindObjectsOfType<TextMeshProUGUI>().Any(t => t.text == text);

        /// <summary>
        /// Every run begins fresh without the saved state. One frame is stepped before the currency
        /// is granted, so the money is added after the scene's first update.
        /// </summary>
        private static void StartWithMoney(int money)
        {
            Play.Start();
            Play.Type("frames 1");
            EconomyManager.Instance.AddSoftCurrency(money);
        }

        [Fact]
        public void UpgradesAreBoughtWhenTheMoneyAllowsSavedAndLoadedBack()
        {
            // Buying Speed leaves 20 of the 120, so the first level cost 100. The next level then
            // costs 150. The second click has only 20 against 150 and changes neither the level
            // nor the money.
            StartWithMoney(120);
            Play.Type("click UpgradeSingleButton", "click UpgradePriceButton", "frames 1");
            Assert.Equal(1, Clone("Speed").CurrentUpgradeLevel);
            Assert.Equal(20, EconomyManager.Instance.SoftCurrency);
            Assert.Equal(150, Clone("Speed").CurrentCostInt);
            Assert.Equal(1, Player.Instance.PlayerHolder.ForwardMovement.ExtraPlayerSpeed);
            Play.Type("click UpgradePriceButton", "frames 1");
            Assert.Equal(1, Clone("Speed").CurrentUpgradeLevel);
            Assert.Equal(20, EconomyManager.Instance.SoftCurrency);

            // A restart that keeps the save must restore Speed's level, active state and raised
            // cost. Workers was never bought and stays at level 0.
            Play.Start(keepSave: true);
            Play.Type("frames 1");
            Assert.Equal(1, Clone("Speed").CurrentUpgradeLevel);
            Assert.True(Clone("Speed").IsActive);
            Assert.Equal(150, Clone("Speed").CurrentCostInt);
            Assert.Equal(0, Clone("Workers").CurrentUpgradeLevel);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void RemotePricesOverrideTheStartPriceAndTheCostPerLevel()
        {
            var config = Path.GetTempFileName();
            // Start prices are "key,price" pairs separated by "/", and the per-level data uses the
            // same pair form. Speed starts at 40 instead of 100, and Truck starts at 7.
            File.WriteAllText(config, "{\"UpgradeOverrideStartPriceData\": \"Speed,40/Truck,7\", \"UpgradeOverrideCostPerLevelPriceData\": \"Speed,5\"}");
            System.Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", config);
            // Remote strings are kept for the life of the process; earlier games read these keys.
            ((System.Collections.IDictionary)typeof(PublisherExtension).GetField("_remoteStringDict",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            // The finally block clears the environment variable even when an assertion fails, so
            // later runs in the same process do not pick up this config file.
            try
            {
                StartWithMoney(100);
                Assert.Equal(40, Clone("Speed").CurrentCostInt);
                Assert.Equal(7, Clone("Truck").CurrentCostInt);
                Upgrades.LevelUpAndSave("Speed");
                // One level adds the overridden step of 5, so 40 + 5 = 45.
                Assert.Equal(45, Clone("Speed").CurrentCostInt);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", null);
            }
        }

        [Fact]
        public void CostGrowsByLevelAndHalfTheBossPercentage()
        {
            StartWithMoney(0);
            // This sets the manager's boss percentage value to 20 before the cost is recalculated.
            Upgrades.Set("bossUpgradeCostIncreasePercentage", 20f);
            var speed = Clone("Speed");
            speed.SetUpgradeLevel(3);
            speed.CalculateCost();
            // The expected value is consistent with the default pricing seen when buying Speed:
            // 100 + 3 × 50 = 250, and half of 20 % adds 10 %, giving 275.
            Assert.Equal(275, speed.CurrentCostInt);
        }

        [Fact]
        public void ThePopupManagerOpensQueuesAndPrioritisesPopups()
        {
            StartWithMoney(0);
            // The claim popup opens first. The upgrade popup requested while it is open does not
            // appear but waits, and it shows only after the next-popup button is clicked.
            Play.Type("click ClaimPopupButton", "click UpgradeSingleButton");
            Assert.True(Active("Claim(Clone)") != null);
            Assert.Null(Active("UpgradeSingle(Clone)"));
            Play.Type("click NextPopupButton");
            Assert.NotNull(Active("UpgradeSingle(Clone)"));
            Assert.Equal("Player", TextOf("UpgradeSingleTitle"));

            // A locked offer is passed by; an upgrade offer needs an upgrade not yet active.
            Popups.QueuePopup(PopupType.OfferCentered);
            Popups.QueuePopup(PopupType.MiniOffer);
            Popups.OpenPopup();
            Assert.Null(Active("OfferCentered(Clone)"));
            Assert.Null(Active("MiniOffer(Clone)"));
            // Once every upgrade is active, no upgrade is left that is not yet active, so the
            // queued upgrade offer is not shown.
            Upgrades.AllUpgradesListClones.ForEach(u => u.SetActiveStatus(true));
            Popups.QueuePopup(PopupType.UpgradeOffer);
            Popups.OpenPopup();
            Assert.Null(Active("UpgradeOffer(Clone)"));

            var reminder = Popups.GetComponentsInChildren<PopupBase>(true).First(p => p.PopupType == PopupType.ReminderMenu);
            // The reminder's priority is raised to High so that it takes the screen ahead of the
            // queued claim popup and the earlier upgrade popup. The reminder then builds one card
            // for each upgrade in the list passed to it, and three are expected.
            reminder.Set("priority", PopupPriority.High);
            Popups.QueuePopup(PopupType.PopupClaim);
            Popups.OpenUpgradeReminder(Upgrades.AllUpgradesListClones);
            Assert.NotNull(Active("UpgradeReminder(Clone)"));
            Assert.Null(Active("UpgradeSingle(Clone)"));
            Assert.Equal(3, reminder.GetComponentsInChildren<UpgradeCard>().Length);
        }

        [Fact]
        public void TheTabsPopupShowsTheCardsOfTheOpenTab()
        {
            StartWithMoney(0);
            Play.Type("click UpgradesButton");
            // Opening the upgrades panel shows only the open tab's cards: Speed at first, then
            // Workers after switching to the department tab.
            Assert.Equal(new[] { "Speed" }, Object.FindObjectsOfType<UpgradeCard>().Select(c => c.name));
            Play.Type("click DepartmentTab", "frames 1");
            Assert.Equal(new[] { "Workers" }, Object.FindObjectsOfType<UpgradeCard>().Select(c => c.name));
            // The label reads "Lv 1" while Workers is still at level 0.
            Assert.Equal("Lv 1", TextOf("UpgradeLevel"));
            Assert.Equal("200", TextOf("UpgradePriceButtonText"));
            // At 60 frames per second, 3601 frames is a little over the 60 s unlock timer, so the
            // level is applied by the time of the check.
            Play.Type("click UpgradeUnlockButton", "frames 3601");
            Assert.Equal(1, Clone("Workers").CurrentUpgradeLevel);
        }

        [Fact]
        public void AnOfferIsBoughtWithMoneyOrUnlockedByAds()
        {
            // With 299 against a price of 300, the purchase is refused. One more coin allows it
            // and spends the balance exactly to 0.
            StartWithMoney(299);
            Play.Type("click UpgradeOfferButton");
            Assert.Equal("Truck", TextOf("OfferName"));
            Assert.Equal("300", TextOf("OfferPriceButtonText"));
            Play.Type("click OfferPriceButton");
            Assert.Equal(0, Clone("Truck").CurrentUpgradeLevel);
            EconomyManager.Instance.AddSoftCurrency(1);
            Play.Type("click OfferPriceButton");
            Assert.Equal(1, Clone("Truck").CurrentUpgradeLevel);
            Assert.Equal(0, EconomyManager.Instance.SoftCurrency);

            // A skipped ad does not reveal the unlock button, and only a finished one does. Using
            // the unlock raises Truck to level 2 and leaves the offer popup locked.
            Play.Type("ad skip", "click OfferRewardedButton");
            Assert.Null(Active("OfferUnlockButton"));
            Play.Type("ad finish", "click OfferRewardedButton");
            Assert.NotNull(Active("OfferUnlockButton"));
            Play.Type("click OfferUnlockButton");
            Assert.Equal(2, Clone("Truck").CurrentUpgradeLevel);
            Assert.Null(Active("OfferUnlockButton"));
            Assert.True(Popups.GetComponentInChildren<UpgradeOfferPopup>(true).IsLocked);

            // The watched ads stay counted for the offer, so it comes back free.
            Play.Type("click MiniOfferButton", "click OfferDirectButton");
            Assert.Equal(3, Clone("Truck").CurrentUpgradeLevel);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void AnUpgradeCardRunsItsTimerAndAnAdSpeedsItUp()
        {
            StartWithMoney(800);
            Play.Type("click UpgradesButton", "click DepartmentTab", "click UpgradeDirectButton");
            // The direct button only opens the card and spends nothing.
            Assert.Equal(800, EconomyManager.Instance.SoftCurrency);
            // Even the first level waits out the requirement's 60 s timer.
            Play.Type("click UpgradePriceButton", "frames 1");
            Assert.Equal(0, Clone("Workers").CurrentUpgradeLevel);
            Play.Type("frames 3601");
            Assert.Equal(1, Clone("Workers").CurrentUpgradeLevel);
            // Sixty frames is one second of the new 60 s timer, so the button is disabled and the
            // label shows 0:00:59 in monospaced digits.
            Play.Type("click UpgradePriceButton", "frames 60");
            Assert.Equal(1, Clone("Workers").CurrentUpgradeLevel);
            Assert.False(Active("UpgradePriceButton").GetComponent<Button>().interactable);
            Assert.Equal("<mspace=1em>0</mspace>:<mspace=1em>00</mspace>:<mspace=1em>59</mspace>", TextOf("TimerButtonText"));

            Play.Type("click CooldownButton", "frames 600");
            Assert.Equal("Workers", TextOf("CooldownName"));
            Assert.Equal("48", TextOf("Counter"));
            // A failed ad leaves the timer running. A finished ad completes it at once and gives
            // level 2.
            Play.Type("ad fail", "click UpgradeRewardedButton");
            Assert.Equal(1, Clone("Workers").CurrentUpgradeLevel);
            Play.Type("ad finish", "click UpgradeRewardedButton");
            Assert.Equal(2, Clone("Workers").CurrentUpgradeLevel);
            // The remaining 300 fits the 200 first-level price shown in the tab plus a 300 second
            // level: 800 − 200 − 300 = 300.
            Assert.Equal(300, EconomyManager.Instance.SoftCurrency);

            // At its end the cooldown counter turns red and falls away.
            var chronometer = new Chronometer();
            // The cooldown popup is fed a separate one-second chronometer. After 150 frames, or
            // 2.5 s, it has long passed its end, and the counter reads "...".
            Popups.OpenCooldownPopup(Object.FindObjectOfType<UpgradeCard>(), chronometer);
            GameManager.Instance.StartCoroutine(chronometer.StartTicking(1));
            Play.Type("frames 150");
            Assert.Equal("...", TextOf("Counter"));
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void StartUpgradesBuyWithPointsOrByAdAndAreSaved()
        {
            StartWithMoney(0);
            var income = Object.FindObjectsOfType<StartUpgradeButton>().First(b => b.StartType == StartUpgradeButton.StartTypes.Income);
            Play.Type("click StartUpgradesButton");
            // The first income level is bought without an ad. The level text shows the level plus
            // one, and the player's main collectable takes the value 2.
            Assert.False(income.IsRewarded);
            Play.Type("click IncomeButton");
            Assert.Equal(1, income.GetLevel());
            Assert.Equal("2", TextOf("IncomeLevelText"));
            Assert.Equal(2, Player.Instance.MainCollectable.Value);

            ScoreManager.Instance.IncreaseScore(25);
            // With the ad failed, the second level is paid from the score: 25 − 20 = 5.
            // `IsRewarded` stays false, and the new level is written to the active save data.
            Play.Type("click StartUpgradesButton", "ad fail", "click IncomeButton");
            Assert.Equal(2, income.GetLevel());
            Assert.Equal(5, ScoreManager.Instance.GameScore);
            Assert.False(income.IsRewarded);
            Assert.Equal(2, GameManager.Instance.SaveManager.ActiveData.incomeLevel);

            // Close hides the panel and the HUD button opens it again.
            Object.FindObjectOfType<StartUpgradeManager>().Close();
            Assert.Null(Active("StartUpgrades"));
            Play.Type("click StartUpgradesButton");
            Assert.NotNull(Active("StartUpgrades"));

            // After a restart that keeps the save, the start-upgrade save data still holds income
            // level 2, and the level upgrade, never bought, stays at 0.
            Play.Start(keepSave: true);
            Play.Type("frames 1");
            Assert.Equal(2, StartUpgradeSaveController.StartData.incomeUpgradeLevel);
            Assert.Equal(0, StartUpgradeSaveController.StartData.levelUpgradeLevel);
        }

        [Fact]
        public void TheLevelStartUpgradeSetsTheCrowdsStacksToItsValue()
        {
            Play.Start();
            // A touch and release starts the run, and after 60 frames StackA holds 3. The level
            // start upgrade then sets that stack to the upgrade's value, 2.
            Play.Type("frames 5", "touch 540 900", "frames 2", "release", "frames 60");
            var stackA = Object.FindObjectsOfType<CollectableStack>().First(s => s.name == "StackA");
            Assert.Equal(3, stackA.Value);
            Play.Type("click StartUpgradesButton", "click LevelButton");
            Assert.Equal(2, stackA.Value);

            Play.Type("click LevelButton");
            // After a second level purchase and a restart that keeps the save, the player's main
            // collectable starts at 3.
            Play.Start(keepSave: true);
            Play.Type("frames 5", "touch 540 900", "frames 2");
            Assert.Equal(3, Player.Instance.MainCollectable.Value);
        }

        [Fact]
        public void ReviveByAdRevivesThePlayer()
        {
            StartWithMoney(0);
            UIManager.Instance.ShowFailCase();
            // A skipped ad leaves the game-over panel up. A finished ad sets the revived flag and
            // hides the panel.
            Play.Type("ad skip", "click ReviveButton");
            Assert.True(UIManager.Instance.GameOverPanel.activeSelf);
            Play.Type("ad finish", "click ReviveButton");
            Assert.True(UIManager.Instance.IsRevived);
            Assert.False(UIManager.Instance.GameOverPanel.activeSelf);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void TheProgressBarFillsByPartsWithTextsComboAndTimer()
        {
            StartWithMoney(0);
            var progress = ProgressManager.Instance;
            Assert.Equal(3, progress.GetComponentsInChildren<ProgressToggle>().Length);
            // One step up fills a quarter of the bar, and the fill image follows the stored
            // percent. A step down then takes it to 0.15, and a "Hurry!" text appears.
            Play.Type("click ProgressPartButton", "click ProgressUpButton", "frames 30");
            Assert.Equal(0.25f, progress.CurrentProgressPercent);
            Assert.Equal(0.25f, progress.GetComponentInChildren<Image>().fillAmount, 3);
            Assert.True(Shows("Great!") || Shows("Awesome!"));
            Play.Type("click ProgressDownButton", "frames 20");
            Assert.Equal(0.15f, progress.CurrentProgressPercent, 3);
            Assert.Equal(0.15f, progress.GetComponentInChildren<Image>().fillAmount, 3);
            Assert.True(Shows("Hurry!"));
            // The combo shows "+5" and the timer object grows above scale 1. Reset returns its
            // scale to 1 and empties the fill.
            Play.Type("click ProgressComboButton", "click ProgressTimerButton", "frames 20");
            Assert.True(Shows("+5"));
            Assert.True(Active("ProgressTimer").transform.localScale.x > 1);
            Play.Type("frames 60", "click ProgressResetButton", "frames 1");
            Assert.Equal(1, Active("ProgressTimer").transform.localScale.x);
            Assert.Equal(0, progress.GetComponentInChildren<Image>().fillAmount);
            Play.Type("frames 20", "click ProgressUpButton", "frames 30");
            // After a reset, a new step up adds another motivation text, so two exist at once.
            Assert.Equal(2, Object.FindObjectsOfType<TextMeshProUGUI>().Count(t => t.name == "MotivationText"));

            // The next part's toggle stays enlarged, and once its scaling ends nothing keeps setting its scale.
            var next = progress.GetComponentsInChildren<ProgressToggle>()[1].transform;
            Assert.Equal(1.2f, next.localScale.x, 3);
            next.localScale = Vector3.one;
            Play.Type("frames 1");
            Assert.Equal(1, next.localScale.x);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void FloatingTextsPopAndComboTextsFlyToTheirTarget()
        {
            StartWithMoney(0);
            // The floating text reads "+5" and the combo text "+3 Combo". After 200 more frames no
            // floating canvas is left in the scene.
            Play.Type("click FloatingTextButton", "click ComboTextButton", "frames 20");
            Assert.Equal("+5", TextOf("FloatingText"));
            Assert.True(Shows("+3 Combo"));
            Play.Type("frames 200");
            Assert.Empty(Object.FindObjectsOfType<FloatingCanvas>());
        }

        [Fact]
        public void CoinsFlyToTheScoreAddToItAndGoBackToThePool()
        {
            StartWithMoney(0);
            // After 30 frames, five coins are in flight and the score is still 0. They add to it
            // only on arrival, 5 × 5 = 25, and then none are left in the scene.
            Play.Type("click CoinsButton", "frames 30");
            Assert.Equal(5, Object.FindObjectsOfType<Coin>().Length);
            Assert.Equal(0, ScoreManager.Instance.GameScore);
            Play.Type("frames 40");
            Assert.Equal(25, ScoreManager.Instance.GameScore);
            Assert.Empty(Object.FindObjectsOfType<Coin>());

            // A caller's own score callback hears the coin land.
            var scored = 0;
            var pool = GameManager.Instance.PoolManager;
            // A coin built with value 7 and its own callback reports those 7 to the callback when
            // it lands.
            pool.GetObject<Coin>().Build(Vector3.zero, Vector3.one, 7, false, pool, onScoreAction: amount => scored += amount);
            Play.Type("frames 70");
            Assert.Equal(7, scored);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void TheChronometerTicksToItsTargetAndTheTimeHelpersFormat()
        {
            StartWithMoney(0);
            var chronometer = new Chronometer();
            float last = -1;
            var ended = 0;
            chronometer.OnChangeTime += (s, t) => last = t;
            chronometer.OnTickingEnd += (s, e) => ended++;
            GameManager.Instance.StartCoroutine(chronometer.StartTicking(1));
            Play.Type("frames 30");
            // With a 1 s target, 30 frames is about half a second. Mapping that fraction onto 0–50
            // gives about 25.
            Assert.InRange(last, 0.4f, 0.6f);
            Assert.Equal(25, chronometer.GetMappedTime(0, 50), 0);
            Play.Type("frames 40");
            // After 70 frames in total, the last reported time equals the 1 s target and the end
            // event has fired exactly once.
            Assert.Equal(1, last);
            Assert.Equal(1, ended);

            // A paused span is not counted: the time goes on from where it stopped.
            var paused = new Chronometer();
            GameManager.Instance.StartCoroutine(paused.StartTicking(1));
            Play.Type("frames 30");
            paused.Pause(true);
            Play.Type("frames 60");
            paused.Pause(false);
            Play.Type("frames 1");
            // The 60 paused frames are not counted, so after resuming the time is still about 0.5
            // s.
            Assert.InRange(paused.CurrentTime, 0.4f, 0.6f);

            // 125 s is 2 min 5 s, giving "02:05". 3725.4 s is 1 h 2 min 5 s: the fraction is
            // dropped, and each part is wrapped in monospace tags.
            Assert.Equal("02:05", _Game.GenericSystems.ProgressSystem.TimeHelper.ConvertSecondsToTimerString(125));
            Assert.Equal("<mspace=1em>1</mspace>:<mspace=1em>02</mspace>:<mspace=1em>05</mspace>", 3725.4f.GetTimeAsString());
        }
    }
}
