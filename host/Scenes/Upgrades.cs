// The Game scene's upgrades, popups and progress: upgrade assets, the popup manager and its popup prefabs, start upgrades, revive, progress bar, floating texts and coins.
using System;
using System.Collections.Generic;
using _Game.GenericSystems.FloatingUISystem;
using _Game.GenericSystems.ProgressSystem;
using _Game.GenericSystems.StartUpgradeSystem;
using _IxneNia.GenericSystems.CoinSpawner;
using _IxneNia.GenericSystems.PopupSystem.Cards;
using _IxneNia.GenericSystems.PopupSystem.ClaimPopup;
using _IxneNia.GenericSystems.PopupSystem.CooldownPopup;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _IxneNia.GenericSystems.PopupSystem.OfferPopup;
using _IxneNia.GenericSystems.PopupSystem.PopupMenus;
using _IxneNia.GenericSystems.PopupSystem.ReminderPopup;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabButtons;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabPages;
using _IxneNia.GenericSystems.UpgradeSystem;
using _IxneNia.GenericSystems.UpgradeSystem.Upgrades;
using _IxneNia.Scripts.Managers;
using _IxneNia.Scripts.PoolSystem;
using IxneNia.GenericSystems.PopupSystem.Buttons;
using IxneNia.GenericSystems.PopupSystem.Cards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Loader;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each Set call names a member by string and returns its target, so the chains below wire
        /// whole objects in one expression; nothing here checks those names at compile time.
        /// </summary>
        static partial void AddUpgrades(GameScene s)
        {
            // The three upgrades each use a different requirement kind: a price, a 60 second timer
            // that a rewarded ad can speed up, and a count with AdRequirement 2. Speed's curve
            // runs linearly from (0,0) to (10,10), which spans the 10 levels that Upgrade sets as
            // maxReachableLevel.
            var upgrades = new List<UpgradeBase>
            {
                Upgrade<UpgradeSpeed>("Speed", UpgradeType.Player, 100, 50, new PriceRequirement())
                    .Set("speedCurve", AnimationCurve.Linear(0, 0, 10, 10)),
                Upgrade<UpgradeTest>("Workers", UpgradeType.Department, 200, 100, new TimeRequirement().Set("RewardedSpeedUp", true).Set("targetTimerSeconds", 60f)),
                Upgrade<UpgradeTest>("Truck", UpgradeType.Vehicle, 300, 100, new CountRequirement { AdRequirement = 2 }),
            };
            // Passing true to FindObjectOfType also finds an UpgradeManager on an inactive object.
            // The keys given above, "Truck" in particular, are the ones the HUD buttons below look
            // up.
            UnityEngine.Object.FindObjectOfType<UpgradeManager>(true).Set("allUpgradesList", upgrades);

            // Every popup, the HUD container and the spawn spots hang under the scene canvas.
            var c = s.Canvas.transform;
            // One card prefab is built here and shared by all three upgrade menus, including the
            // tabbed one.
            var card = UpgradeCardPrefab(s);
            var popups = MakeUI("PopupManager", c, typeof(PopupManager)).GetComponent<PopupManager>();
            // The cooldown and mini offer popups get their own spawn spots on the canvas, apart
            // from the manager's object.
            popups.Set("cooldownSpawnTransform", MakeUI("CooldownSpot", c).transform).Set("miniOfferSpawnTransform", MakeUI("MiniOfferSpot", c).transform);
            // One popup per PopupType: three upgrade menus, three offer popups built the same way,
            // a cooldown popup and a claim popup. The last two fill their own fields through
            // Popup's callback.
            popups.Set("popupBaseList", new List<PopupBase>
            {
                Menu<UpgradePopupMenuBase>("UpgradeSingle", PopupType.PopupUpgradeSingle, card),
                Tabs(card),
                Menu<UpgradeReminderPopup>("UpgradeReminder", PopupType.ReminderMenu, card),
                OfferPopup<SpecialOfferPopup>("OfferCentered", PopupType.OfferCentered, s),
                OfferPopup<MiniOfferPopup>("MiniOffer", PopupType.MiniOffer, s),
                OfferPopup<UpgradeOfferPopup>("UpgradeOffer", PopupType.UpgradeOffer, s),
                Popup<CooldownPopupBase>("Cooldown", PopupType.CooldownPopup, p => p.Set("counterTextField", Text("Counter", p.transform))
                    .Set("cooldownName", Text("CooldownName", p.transform)).Set("cooldownImage", MakeUI("CooldownImage", p.transform, typeof(Image)).GetComponent<Image>())),
                Popup<PopupClaimBase>("Claim", PopupType.PopupClaim, p => p.Set("normalClaimButton", Button("ClaimButton", p.transform))
                    .Set("rewardedClaimButton", Button("RewardedClaimButton", p.transform)).Set("skipButton", Button("SkipButton", p.transform))),
            });

            // The HUD buttons that open the popups.
            var hud = MakeUI("UpgradeButtons", s.InGameUI.transform).transform;
            // Every HUD button calls through the static Instance properties, so these lambdas
            // resolve the managers at click time rather than when the scene is built.
            On("UpgradesButton", hud, () => PopupManager.Instance.OpenUpgradePopup());
            // Opens the single popup for Player upgrades only, with "Player" as its title.
            On("UpgradeSingleButton", hud, () => PopupManager.Instance.OpenUpgradePopupSingle(UpgradeType.Player, "Player"));
            // The reminder receives whatever upgrades the manager reports as inactive at the
            // moment of the click.
            On("ReminderButton", hud, () => PopupManager.Instance.OpenUpgradeReminder(UpgradeManager.Instance.GetInActiveUpgrades()));
            // "Truck" must match the key passed to Upgrade above, or the lookup has nothing to
            // find.
            On("UpgradeOfferButton", hud, () => PopupManager.Instance.OpenUpgradeOffer(UpgradeManager.Instance.GetUpgradeClone("Truck")));
            // The mini offer uses the same Truck upgrade, but wrapped in an UpgradePopupOffer.
            On("MiniOfferButton", hud, () => PopupManager.Instance.OpenMiniOfferPopup(new UpgradePopupOffer(UpgradeManager.Instance.GetUpgradeClone("Truck"))));
            On("CooldownButton", hud, () =>
            {
                // The lambda looks for the first card on screen whose timer button has a
                // chronometer. TimerButton comes from the "timerButton" field set in
                // UpgradeCardPrefab. Array.Find gives null when no card matches, and Unity's bool
                // conversion then skips opening the popup.
                var timerCard = Array.Find(UnityEngine.Object.FindObjectsOfType<UpgradeCard>(), u => u.TimerButton.Chronometer != null);
                if (timerCard) PopupManager.Instance.OpenCooldownPopup(timerCard, timerCard.TimerButton.Chronometer);
            });
            // This button only queues the claim popup; opening happens through a separate call,
            // such as the parameterless OpenPopup on the next button.
            On("ClaimPopupButton", hud, () => PopupManager.Instance.QueuePopup(PopupType.PopupClaim));
            On("NextPopupButton", hud, () => PopupManager.Instance.OpenPopup());

            // Start upgrades are placed straight under InGameUI, while the progress buttons join
            // the same HUD container as the buttons above.
            AddStartUpgrades(s);
            AddProgress(s, hud);

            // Floating texts and coins fly to the game score.
            var floating = MakeUI("FloatingTexts", c, typeof(FloatingTextManager)).GetComponent<FloatingTextManager>();
            // The floating canvas prefab gets its own "FloatingText" child. A second text of that
            // name is made at 85 under a "Texts" prefab and used as textPrefab.
            var floatingCanvas = Engine.Prefab("FloatingCanvas", typeof(RectTransform), typeof(FloatingCanvas));
            floatingCanvas.GetComponent<FloatingCanvas>().Set("textField", Text("FloatingText", floatingCanvas.transform));
            floating.Set("floatingCanvasPrefab", floatingCanvas.GetComponent<FloatingCanvas>()).Set("textPrefab", Text("FloatingText", Engine.Prefab("Texts").transform));
            // Find returns a Transform, so the cast throws if GameScore lacks a RectTransform. The
            // score is both the combo text's target and the place coins fly to.
            var score = (RectTransform)s.InGameUI.transform.Find("GameScore");
            // Plays "+5" at the origin, under the HUD container.
            On("FloatingTextButton", hud, () => FloatingTextManager.Instance.PlayFloatingText("+5", 1, Vector3.zero, (RectTransform)hud));
            // Shows a combo of 3, which travels from the HUD container toward the score.
            On("ComboTextButton", hud, () => FloatingTextManager.Instance.PlayComboText(3, "Combo", 1, (RectTransform)hud, score));

            var coin = Engine.Prefab("Coin", typeof(RectTransform), typeof(Image), typeof(Coin)).GetComponent<Coin>();
            var pool = UnityEngine.Object.FindObjectOfType<PoolManager>(true);
            // The pool holds five coins, the same number that the Coins button spawns at 97.
            var pools = new List<PoolObject> { new PoolObject().Set("prefab", coin).Set("count", 5) };
            pool.Set("poolObjectList", pools);
            // The sprite is registered under "Coin", the same string that the spawner data gives
            // as coinSpriteDirectory on the next line.
            Resources.Add("Coin", new Sprite { name = "coin" });
            // Each coin is worth 5.
            var coinData = ScriptableObject.CreateInstance<CoinSpawnerData>().Set("coinSpriteDirectory", "Coin").Set("valuePerCoin", 5);
            // coinText is the score's transform, so the coins are sent to the game score.
            MakeUI("CoinSpawner", c, typeof(CoinSpawner)).GetComponent<CoinSpawner>().Set("coinText", score.transform).Set("coinSpawnerData", coinData);
            On("CoinsButton", hud, () => CoinSpawner.Instance.SpawnCoins(new Vector3(540, 960), 5));
        }

        /// <summary>
        /// Creates the upgrade as a ScriptableObject instance and uses the key as its asset name,
        /// key name and display text. Every upgrade built here gets a maxReachableLevel of 10; only
        /// the type, start cost, multiplier and requirement vary.
        /// </summary>
        private static T Upgrade<T>(string key, UpgradeType type, float startCost, int costMultiplier, UpgradeRequirement requirement) where T : UpgradeBase
        {
            var upgrade = ScriptableObject.CreateInstance<T>();
            upgrade.name = key;
            return upgrade.Set("upgradeKeyName", key).Set("upgradeText", key).Set("upgradeType", type).Set("startCost", startCost)
                .Set("costMultiplier", costMultiplier).Set("maxReachableLevel", 10).Set("upgradeRequirement", requirement);
        }

        /// <summary>A HUD button whose click runs the action, as the scene's button wiring would.</summary>
        private static void On(string name, Transform parent, UnityEngine.Events.UnityAction action) => Button(name, parent).onClick.AddListener(action);

        /// <summary>
        /// Builds a prefab holding the popup component T, gives it a close button named after the
        /// popup, then runs fill. Because fill runs last, it can add fields or override the base
        /// ones; a null fill is skipped.
        /// </summary>
        private static T Popup<T>(string name, PopupType type, Action<T> fill = null) where T : PopupBase
        {
            var popup = Engine.Prefab(name, typeof(RectTransform), typeof(T)).GetComponent<T>();
            popup.Set("popupType", type).Set("hasCloseButton", true).Set("closeButton", Button(name + "Close", popup.transform));
            fill?.Invoke(popup);
            return popup;
        }

        /// <summary>
        /// An upgrade menu is a popup with a title text, the shared card prefab and a "Cards" root
        /// where the cards are spawned.
        /// </summary>
        private static T Menu<T>(string name, PopupType type, UpgradeCard card) where T : UpgradePopupMenuBase =>
            Popup<T>(name, type, p => p.Set("titleTextField", Text(name + "Title", p.transform)).Set("upgradeCardPrefab", card)
                .Set("cardSpawnRoot", MakeUI("Cards", p.transform).transform));

        /// <summary>The upgrade popup with a tab for the player's upgrades and one for the vehicles'.</summary>
        private static UpgradePopupMenuBase Tabs(UpgradeCard card)
        {
            // The tabbed menu builds on the same menu, using the PopupUpgrade type.
            var popup = Menu<UpgradePopupMenuBase>("UpgradeTabs", PopupType.PopupUpgrade, card);
            var group = MakeUI("Tabs", popup.transform, typeof(TabGroupBase)).GetComponent<TabGroupBase>();
            var buttons = new List<TabButtonBase>();
            // Creates one page and one tab button per listed type; each page's upgradeTypeList
            // holds only that type.
            foreach (var type in new[] { UpgradeType.Player, UpgradeType.Department })
            {
                var page = MakeUI(type + "Page", popup.transform, typeof(UpgradeTabPage)).GetComponent<UpgradeTabPage>();
                page.Set("upgradeTypeList", new List<UpgradeType> { type }).Set("upgradeCardSpawnRoot", MakeUI(type + "Cards", page.transform).transform);
                // Each tab component is added to a Button under the tab group, while its page is a
                // child of the popup.
                var tab = Button(type + "Tab", group.transform).gameObject.AddComponent<UpgradeTabButton>();
                buttons.Add(tab.Set("tabPage", page).Set("activeSprite", new Sprite { name = "tab on" }).Set("deActiveSprite", new Sprite { name = "tab off" }));
            }
            // The button list is assigned after the loop, so the group receives both tabs at once.
            group.Set("tabButtonList", buttons);
            popup.Set("tabGroup", group);
            return popup;
        }

        /// <summary>
        /// The constraint means MiniOfferPopup and UpgradeOfferPopup, used with this at 54 and 55,
        /// derive from SpecialOfferPopup, so all three share the same offer card layout.
        /// </summary>
        private static T OfferPopup<T>(string name, PopupType type, GameScene s) where T : SpecialOfferPopup =>
            Popup<T>(name, type, p =>
            {
                var card = MakeUI("OfferCard", p.transform, typeof(OfferCard)).GetComponent<OfferCard>();
                card.Set("offerImage", MakeUI("OfferImage", card.transform, typeof(Image)).GetComponent<Image>())
                    .Set("offerNameTextField", Text("OfferName", card.transform)).Set("offerDurationTextField", Text("OfferDuration", card.transform))
                    .Set("descriptionTextField", Text("OfferDescription", card.transform));
                // The offer card gets the same four purchase buttons as the upgrade card; the
                // prefix keeps the object names apart.
                CardButtons(card, "Offer");
                p.Set("offerCard", card);
            });

        /// <summary>
        /// Sets the four purchase buttons shared by offer and upgrade cards. Only the price button
        /// is left with an empty label.
        /// </summary>
        private static void CardButtons(CardBase card, string prefix)
        {
            card.Set("rewardedButton", PopupButton<RewardedButtonBase>(prefix + "RewardedButton", card.transform, "Watch ad"))
                .Set("unlockRewardButton", PopupButton<UnlockRewardButton>(prefix + "UnlockButton", card.transform, "Watch ad to unlock"))
                .Set("priceButton", PopupButton<PricePopupButton>(prefix + "PriceButton", card.transform))
                .Set("directButton", PopupButton<DirectPopupButton>(prefix + "DirectButton", card.transform, "Free"));
        }

        /// <summary>
        /// The button component is added onto the Button's own object and linked to it, and a child
        /// text named after the button shows the label.
        /// </summary>
        private static T PopupButton<T>(string name, Transform parent, string label = "") where T : PopupButtonBase
        {
            var button = Button(name, parent);
            return button.gameObject.AddComponent<T>().Set("button", button).Set("buttonText", Text(name + "Text", button.transform, label));
        }

        /// <summary>
        /// Builds the upgrade card prefab: the four card buttons, a timer button, five images and
        /// three texts.
        /// </summary>
        private static UpgradeCard UpgradeCardPrefab(GameScene s)
        {
            var card = Engine.Prefab("UpgradeCard", typeof(RectTransform), typeof(UpgradeCard)).GetComponent<UpgradeCard>();
            var t = card.transform;
            CardButtons(card, "Upgrade");
            card.Set("timerButton", PopupButton<DefaultTimerButton>("TimerButton", t));
            // Each string here is used both as the field name and as the name of the image object.
            foreach (var image in new[] { "upgradeImage", "finishProgressImage", "fillImage", "highlightImage", "sliderRootImage" })
                card.Set(image, MakeUI(image, t, typeof(Image)).GetComponent<Image>());
            card.Set("upgradeNameTextField", Text("UpgradeName", t)).Set("upgradeLevelTextField", Text("UpgradeLevel", t))
                .Set("durationTextField", Text("UpgradeDuration", t));
            return card;
        }

        /// <summary>The start upgrades panel and the lose screen's revive button.</summary>
        private static void AddStartUpgrades(GameScene s)
        {
            // The StartUpgradeManager sits on the panel itself and is later set as its own
            // mainRoot.
            var panel = MakeUI("StartUpgrades", s.InGameUI.transform, typeof(StartUpgradeManager)).GetComponent<StartUpgradeManager>();
            var list = new List<StartUpgradeButton>();
            foreach (var type in new[] { StartUpgradeButton.StartTypes.Income, StartUpgradeButton.StartTypes.Level })
            {
                var root = MakeUI(type + "Upgrade", panel.transform, typeof(StartUpgradeButton));
                // The price text is a child of this object, so hiding disableRoot also hides the
                // price.
                var disable = MakeUI(type + "Price", root.transform);
                // Both curves are linear over levels 0 to 10. At level 5, for example, priceCurve
                // gives 50 (from 0 to 100) and valueCurve gives 6 (from 1 to 11). The "Watch an
                // ad" text is the object listed in openOnRewarded.
                list.Add(root.GetComponent<StartUpgradeButton>().Set("startTypes", type).Set("targetButton", Button(type + "Button", root.transform))
                    .Set("upgradeLevelTextField", Text(type + "LevelText", root.transform)).Set("upgradePriceTextField", Text(type + "PriceText", disable.transform))
                    .Set("disableRoot", disable).Set("openOnRewarded", new List<GameObject> { Text(type + "AdText", root.transform, "Watch an ad").gameObject })
                    .Set("priceCurve", AnimationCurve.Linear(0, 0, 10, 100)).Set("valueCurve", AnimationCurve.Linear(0, 1, 10, 11)));
            }
            panel.Set("startUpgradeButtonList", list).Set("mainRoot", panel.transform);
            // Passes panel.Open as a method group, so the button calls the panel's Open directly.
            On("StartUpgradesButton", s.InGameUI.transform, panel.Open);

            // The revive controller is placed on the fail panel, not on the in-game UI.
            var revive = MakeUI("Revive", s.FailPanel.transform, typeof(ReviveController)).GetComponent<ReviveController>();
            revive.Set("reviveButton", Button("ReviveButton", revive.transform));
        }

        /// <summary>The progress bar, driven by TestProgress through buttons as its scene wires them.</summary>
        private static void AddProgress(GameScene s, Transform hud)
        {
            // The root holds both the ProgressManager and the TestProgress that drives it.
            var root = MakeUI("Progress", s.InGameUI.transform, typeof(ProgressManager), typeof(TestProgress));
            var progress = root.GetComponent<ProgressManager>();
            // The part toggle prefab links its own Toggle and a child "Check" image; the manager
            // spawns partCount (3) of these.
            var toggle = Engine.Prefab("PartToggle", typeof(RectTransform), typeof(Image), typeof(Toggle), typeof(ProgressToggle)).GetComponent<ProgressToggle>();
            toggle.Set("toggle", toggle.GetComponent<Toggle>()).Set("toggleCheckImage", MakeUI("Check", toggle.transform, typeof(Image)).GetComponent<Image>());
            // Creates one pool per text kind, keyed by the same name as the prefab and its text
            // child. This happens before the manager is configured.
            foreach (var pooled in new[] { "MotivationText", "ComboText" })
            {
                var prefab = Engine.Prefab(pooled, typeof(RectTransform));
                Text(pooled, prefab.transform);
                FastPoolManager.CreatePool(pooled, prefab);
            }
            progress.Set("progressImage", MakeUI("ProgressBar", root.transform, typeof(Image)).GetComponent<Image>()).Set("fillSpeed", 2f)
                .Set("textSpawnRoot", (RectTransform)MakeUI("ProgressTexts", root.transform).transform).Set("motivationTexts", new List<string> { "Great!", "Awesome!" })
                .Set("partTogglePrefab", toggle).Set("partCount", 3).Set("highlightScaleRate", 1.2f).Set("scaleSpeed", 4f)
                .Set("partToggleSpawnRoot", MakeUI("Parts", root.transform).transform).Set("completedPartToggleSprite", new Sprite { name = "part done" })
                .Set("currentPartToggleSprite", new Sprite { name = "part current" }).Set("timerTextField", Text("ProgressTimer", root.transform, "00:30"))
                .Set("timerWarningText", new List<string> { "Hurry!" }).Set("timerComboTextStartParent", (RectTransform)MakeUI("ComboTexts", root.transform).transform)
                .Set("boingScaleCurve", AnimationCurve.Linear(0, 0, 1, 0.2f)).Set("retryButton", Button("ProgressRetryButton", root.transform));
            // The test starts at 25 of a maximum of 100, on part 0.
            var test = root.GetComponent<TestProgress>().Set("progressValue", 25f).Set("maxProgressValue", 100f).Set("progressPart", 0);
            On("ProgressPartButton", hud, () => test.SetProgressPart(progress));
            On("ProgressUpButton", hud, () => test.IncreaseProgress(progress));
            // Lowering by 10 calls the manager directly, while the part, increase and reset
            // buttons go through TestProgress.
            On("ProgressDownButton", hud, () => progress.DecreaseProgress(10));
            On("ProgressComboButton", hud, () => progress.SpawnComboText(5));
            // PlayBoingTimer is passed as a method group, like panel.Open.
            On("ProgressTimerButton", hud, progress.PlayBoingTimer);
            On("ProgressResetButton", hud, () => test.ResetAll(progress));
        }
    }
}
