/*
 * Checks the cosmetic store: what is worn at start from the cosmetic save, equipping and its saved
 * tint, paying in soft or premium currency, the end-level reward track, the store panel's tabs and
 * buttons, a costume's special power text, swapping accessories on a costume, and the encoded
 * variation flags. The helpers find scene objects by name, read their TextMeshPro text and list
 * the names of their direct children; the player's main collectable mirrors the model shown in the
 * store. Play.Start(keepSave: true) shows which choices and unlocks last across a restart.
 */
using System.IO;
using System.Linq;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.SaveLoad;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.Managers;
using Host;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        private static CosmeticManager Cosmetics => CosmeticManager.Instance;
        private static EconomyManager Economy => EconomyManager.Instance;
        /// <summary>
        /// Takes the first scene object with that name; First throws when there is none.
        /// </summary>
        private static GameObject Obj(string name) => Engine.SceneObjects().First(g => g.name == name);
        private static string Text(string name) => Obj(name).GetComponent<TextMeshProUGUI>().text;
        /// <summary>
        /// Lists the names of the direct children in sibling order, so both content and order are
        /// asserted.
        /// </summary>
        private static string[] Children(string name) => Enumerable.Range(0, Obj(name).transform.childCount).Select(i => Obj(name).transform.GetChild(i).name).ToArray();
        /// <summary>
        /// Finds the transform with the given name under the player's main collectable and lists
        /// the names of its direct children.
        /// </summary>
        private static string[] MainRoot(string root) =>
            Play.Find<_Game.Scripts.InGame.PlayerScripts.Player>().MainCollectable.GetComponentsInChildren<Transform>().First(t => t.name == root).Cast<Transform>().Select(t => t.name).ToArray();
        /// <summary>
        /// Looks through costumes and accessories together; a name in neither list throws.
        /// </summary>
        private static bool Unlocked(string name) =>
            Cosmetics.GetCostumeDataList().Concat<CosmeticData>(Cosmetics.GetAccessoryDataList()).First(x => x.Name == name).IsUnlocked;

        /// <summary>The store cannot reopen within a second of closing, and it closes itself at start.</summary>
        private static void OpenStore() => Play.Type("frames 70", "click StoreButton", "frames 1");

        [Fact]
        public void TheSavedCostumeAndAccessoryAreWornAtStart()
        {
            Play.Start();
            Play.Type("frames 1");
            // By default the store model and the player's costume root each hold one default
            // costume clone, and the two accessory roots hold the same children.
            Assert.Equal(new[] { "DefaultCostume Model(Clone)" }, Children("CostumeModel"));
            Assert.Equal(new[] { "DefaultCostume Model(Clone)" }, MainRoot("CostumeRoot"));
            Assert.Equal(Children("AccessoryModel"), MainRoot("AccessoryRoot"));
            // Only the choice is made here; the keepSave restart shows Ninja and Crown are
            // restored on both the store models and the player.
            Cosmetics.ChangeCurrentCostume("Ninja");
            Cosmetics.ChangeCurrentAccessory("Crown");

            Play.Start(keepSave: true);
            Play.Type("frames 1");
            Assert.Equal("Ninja", Cosmetics.GetCurrentCostumeData().Name);
            Assert.Equal(new[] { "Ninja Model(Clone)" }, Children("CostumeModel"));
            Assert.Equal(new[] { "Crown Model(Clone)" }, Children("AccessoryModel"));
            Assert.Equal(new[] { "Ninja Model(Clone)" }, MainRoot("CostumeRoot"));
            Assert.Equal(new[] { "Crown Model(Clone)" }, MainRoot("AccessoryRoot"));
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void EquippingSwapsTheModelAndSavesTheChoiceWithItsTints()
        {
            Play.Start();
            Play.Type("frames 1");
            // The red tint goes on Knight's data before it is equipped, and the save then holds it
            // as CurrentTintColor with r 1, g 0 and b 0.
            Cosmetics.GetSpecificCostumeData("Knight").Set("TintColor", Color.red);
            Cosmetics.ChangeCurrentCostume("Knight");
            // Crown is unlocked before it is equipped.
            Cosmetics.UnlockAccessory(Cosmetics.GetSpesificAccessoryData("Crown"));
            Cosmetics.ChangeCurrentAccessory("Crown");
            Play.Type("frames 1");
            Assert.Equal(new[] { "Knight Model(Clone)" }, Children("CostumeModel"));
            Assert.Equal(new[] { "Crown Model(Clone)" }, Children("AccessoryRoot"));
            Assert.Equal(0, Engine.ErrorCount);
            // A new disk save manager gives the same cosmetic save path as the one the manager
            // writes.
            var save = File.ReadAllText(new CosmeticLocalDiskSaveManager().GetInGameSaveDataPath());
            Assert.Contains("\"CurrentCostumeName\":\"Knight\"", save);
            Assert.Contains("\"CurrentTintColor\":{\"r\":1.0,\"g\":0.0,\"b\":0.0", save);
        }

        [Fact]
        public void BuyingSpendsItsCurrencyOnlyWhenTheBalanceCoversItAndTheUnlockLasts()
        {
            Play.Start();
            OpenStore();
            Economy.AddSoftCurrency(250);
            // Ninja costs 300 and the balance is 250, so buying changes nothing: still locked,
            // still 250, still showing 300.
            Play.Type("click Ninja", "click BuyButton");
            Assert.False(Unlocked("Ninja"));
            Assert.Equal(250, Economy.SoftCurrency);
            Assert.Equal("300", Text("StoreCost"));

            // At exactly 300 soft the Ninja buy goes through, and Knight takes the 50 premium,
            // leaving both balances at 0.
            Economy.AddSoftCurrency(50);
            Economy.AddPremiumCurrency(50);
            Play.Type("click BuyButton", "click Knight", "click BuyButton");
            Assert.True(Unlocked("Ninja"));
            Assert.True(Unlocked("Knight"));
            Assert.Equal(0, Economy.SoftCurrency);
            Assert.Equal(0, Economy.PremiumCurrency);
            Assert.Equal("UNLOCKED!", Text("StoreCost"));

            // The unlocks outlast a restart while Crown stays locked; clicking buy on the owned
            // Ninja spends none of the 300.
            Play.Start(keepSave: true);
            OpenStore();
            Assert.Equal("UNLOCKED!", Text("StoreCost"));
            Assert.True(Unlocked("Ninja"));
            Assert.True(Unlocked("Knight"));
            Assert.False(Unlocked("Crown"));
            Economy.AddSoftCurrency(300);
            Play.Type("click Ninja", "click BuyButton");
            Assert.Equal(300, Economy.SoftCurrency);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void TheEndLevelRewardProgressesByLevelAlongTheTrack()
        {
            Play.Start();
            Play.Type("frames 1");
            // At level 2 the next reward is Ninja at 0.5 progress.
            LevelManager.Instance.LevelNumber = 2;
            Assert.Equal("Ninja", Cosmetics.GetNextEndRewardedCosmeticData(out var percent).Name);
            Assert.Equal(0.5f, percent);

            // With Ninja owned, the track moves on to Crown, again at 0.5 by level 4.
            Cosmetics.UnlockCostume(Cosmetics.GetSpecificCostumeData("Ninja"));
            LevelManager.Instance.LevelNumber = 4;
            Assert.Equal("Crown", Cosmetics.GetNextEndRewardedCosmeticData(out percent).Name);
            Assert.Equal(0.5f, percent);

            // With Crown and Knight both owned, level 9 still gives back Knight, with progress of
            // at least 1.
            Cosmetics.UnlockAccessory(Cosmetics.GetSpesificAccessoryData("Crown"));
            Cosmetics.UnlockCostume(Cosmetics.GetSpecificCostumeData("Knight"));
            LevelManager.Instance.LevelNumber = 9;
            Assert.Equal("Knight", Cosmetics.GetNextEndRewardedCosmeticData(out percent).Name);
            Assert.True(percent >= 1);
        }

        [Fact]
        public void TheStoreOpensListsSelectsUnlocksWearsAndCloses()
        {
            Play.Start();
            OpenStore();
            // Opening the store hides the in-game UI and lists items in a fixed order: three
            // costumes and two accessories.
            Assert.True(Obj("StorePanel").activeSelf);
            Assert.False(Obj("InGameUI").activeSelf);
            Assert.Equal(new[] { "DefaultCostume", "Ninja", "Knight" }, Children("CostumesItems"));
            Assert.Equal(new[] { "DefaultAccessory", "Crown" }, Children("AccessoriesItems"));

            // Clicking an item shows its name and cost; the free button unlocks Ninja and the cost
            // label changes to UNLOCKED!.
            Play.Type("click Ninja");
            Assert.Equal("Ninja", Text("StoreTitle"));
            Assert.Equal("300", Text("StoreCost"));
            Play.Type("click FreeButton");
            Assert.True(Unlocked("Ninja"));
            Assert.Equal("UNLOCKED!", Text("StoreCost"));

            // A tab pick shows the actions of the tab's item, the worn accessory.
            Play.Type("click Ninja", "click AccessoriesTabButton");
            Assert.False(Obj("SelectButton").activeSelf);
            Assert.True(Obj("SelectedButton").activeSelf);

            // Three unlocked items end the free offer; a skipped ad unlocks nothing.
            Play.Type("click AccessoriesTabButton", "click Crown", "ad skip", "click RewardedButton");
            // The accessories tab hides the costume page.
            Assert.False(Obj("CostumesPage").activeSelf);
            Assert.False(Obj("FreeButton").activeSelf);
            Assert.False(Unlocked("Crown"));
            Play.Type("click DefaultAccessory");
            // With DefaultAccessory picked, the rewarded button cannot be clicked.
            Assert.False(Obj("RewardedButton").GetComponent<UnityEngine.UI.Button>().interactable);
            // A finished ad, unlike the skipped one, unlocks Crown.
            Play.Type("click Crown", "ad finish", "click RewardedButton");
            Assert.True(Unlocked("Crown"));

            // Selecting Ninja swaps both the costume model and the podium's shop model after a
            // frame.
            Play.Type("click CostumesTabButton", "click Ninja", "click SelectButton", "frames 1");
            Assert.Equal(new[] { "Ninja Model(Clone)" }, Children("CostumeModel"));
            Assert.Equal(new[] { "Ninja Shop(Clone)" }, Children("Podium"));
            // A click on the panel itself closes the store and brings the in-game UI back.
            Play.Type("click StorePanel");
            Assert.False(Obj("StorePanel").activeSelf);
            Assert.True(Obj("InGameUI").activeSelf);
            Assert.Equal(0, Engine.ErrorCount);
        }

        [Fact]
        public void ACostumeShowsItsSpecialPower()
        {
            Play.Start();
            OpenStore();
            Play.Type("click Ninja");
            // Each costume has its own description, which changes with the selection.
            Assert.Equal("Special power: a bigger bonus at the finish.", Text("StoreDescription"));
            Play.Type("click Knight");
            Assert.Equal("Special power: one free revive each level.", Text("StoreDescription"));
        }

        [Fact]
        public void ACostumeKeepsOnlyTheNewAccessoryAfterAChangeAndWearsEachPartOfASplitOne()
        {
            Play.Start();
            Play.Type("frames 1");
            // A bare costume is built by hand: an inactive object with CostumeBase and Animator
            // and an AccRoot child.
            var costume = Loader.Make("Costume", null, typeof(CostumeBase), typeof(Animator));
            costume.SetActive(false);
            var root = Loader.Make("AccRoot", costume.transform, typeof(AccRoot)).GetComponent<AccRoot>();
            // Set fills the costume's accRoot and mainAnimator fields by name.
            var costumeBase = costume.GetComponent<CostumeBase>().Set("accRoot", root).Set("mainAnimator", costume.GetComponent<Animator>());
            // Each accessory prefab shares Crown's accessory data.
            AccessoryBase Accessory(string name) => Engine.Prefab(name, typeof(AccessoryBase)).GetComponent<AccessoryBase>().Set("accData", Cosmetics.GetSpesificAccessoryData("Crown"));
            var old = costumeBase.CurrentAcc = Object.Instantiate(Accessory("Old"), root.transform);
            // After the change and 60 frames the old accessory is destroyed, so Unity's overloaded
            // == reports it as null, and only the new clone is under the root.
            costumeBase.ChangeAcc(Accessory("New"));
            Play.Type("frames 60");
            Assert.True(old == null);
            Assert.Equal(new[] { "New(Clone)" }, root.transform.Cast<Transform>().Select(t => t.name));

            // A split accessory carries AccessoryMultiple and a child part.
            var split = Accessory("Split");
            split.gameObject.AddComponent<AccessoryMultiple>();
            Accessory("Part").transform.SetParent(split.transform);
            // SetMultiple puts a clone of the part directly under the costume.
            split.SetMultiple(costumeBase);
            Assert.Contains("Part(Clone)", costume.transform.Cast<Transform>().Select(t => t.name));
        }

        [Fact]
        public void SavedFlagsReadBackAsWrittenAndAnEmptyKeyHoldsNone()
        {
            // Five flags are encoded per name, and two keys are joined with "/" into one string.
            var flags = new CosmeticFlags(true, false, true, false, true);
            var key = CosmeticEncoder.GetVariationKey("A", flags) + "/" + CosmeticEncoder.GetVariationKey("B", CosmeticFlags.DefaultCosmetic);
            var read = CosmeticEncoder.GetCosmeticFlags(key);
            // Decoding gives a map by name that returns each set of flags as written, the default
            // set included.
            Assert.Equal(flags, read["A"]);
            Assert.Equal(CosmeticFlags.DefaultCosmetic, read["B"]);
            // The name can be read back from a single key.
            Assert.Equal("A", CosmeticEncoder.GetVaritionName(CosmeticEncoder.GetVariationKey("A", flags)));
            // A null or empty key gives an empty map, not an error.
            Assert.Empty(CosmeticEncoder.GetCosmeticFlags(null));
            Assert.Empty(CosmeticEncoder.GetCosmeticFlags(""));
        }
    }
}
