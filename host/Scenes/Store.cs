// The store's part of the Game scene: the cosmetic catalogue, the cosmetic manager, the worn model and the store screen.
using System.Collections.Generic;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Controllers;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.CosmeticSpecialPower;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.InGame.StoreSystem;
using _Game.Scripts.InGame.Utils;
using _IxneNia.Scripts.Managers;
using Marker.Variable;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Loader;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The store's resources, for the parts that add managers or read the catalogue.</summary>
        public static ResourceContainer StoreResources { get; private set; }

        /// <summary>
        /// Builds the store half of the Game scene in a fixed order. It makes the catalogue assets,
        /// registers the cosmetic manager and fills the shared resource container. It then makes
        /// the worn model and the showroom, and last the store screen. The screen reads the
        /// container and the showroom, so both must exist before the store screen is wired.
        /// </summary>
        static partial void AddStore(GameScene scene)
        {
            var s = scene;
            // Catalogue: two costumes and one accessory besides the defaults; the three are the
            // end-of-level rewards at levels 3, 5 and 8.
            var defaultCostume = Costume("DefaultCostume", "Classic", 1, 0, EStoreType.Soft, true, 0, SpecialPower.Revive);
            // Ninja unlocks at level 3 for 300 soft currency and is reward 1; it carries the Bonus
            // power. Every other item here carries Revive.
            var ninja = Costume("Ninja", "Ninja", 3, 300, EStoreType.Soft, false, 1, SpecialPower.Bonus);
            // Knight is the one premium item: 50 premium currency, unlocked at level 8, reward
            // order 2. It is the only entry flagged as the last theme level.
            var knight = Costume("Knight", "Knight", 8, 50, EStoreType.Premium, false, 2, SpecialPower.Revive).Set("lastThemeLevel", true);
            // Accessories pass "accessory" as the shop child name, while costumes get "trex_mini"
            // through Costume. Both defaults are created already unlocked, with reward order 0.
            var defaultAccessory = Cosmetic<AccessoryData>("DefaultAccessory", "Cap", 1, 0, EStoreType.Soft, true, 0, "accessory");
            var crown = Cosmetic<AccessoryData>("Crown", "Crown", 5, 200, EStoreType.Soft, false, 1, "accessory");
            // Only the accessory blueprints get an AccessoryBase, and each one points back at its
            // own data asset. Costume blueprints stay without a component.
            foreach (var accessory in new[] { defaultAccessory, crown }) accessory.CosmeticBlueprint.AddComponent<AccessoryBase>().Set("accData", accessory);

            // The default costume is kept out of the list and stored in its own field, so the list
            // holds only the two buyable costumes; the accessory container repeats this pattern.
            var costumes = Asset<CostumeContainer>().Set("costumeDataList", new List<CostumeData> { ninja, knight }).Set("defaultCostumeData", defaultCostume);
            var accessories = Asset<AccessoryContainer>().Set("accessoryDataList", new List<AccessoryData> { crown }).Set("defaultAccessoryData", defaultAccessory);
            // The reward list runs Ninja, Crown, Knight, which matches the unlock levels 3, 5 and
            // 8. The default costume is stored separately as the reward fallback.
            var rewards = new CosmeticResources.RewardCosmetics()
                .Set("rewardCosmeticDataCollection", new List<CosmeticData> { ninja, crown, knight }).Set("defaultCosmeticData", defaultCostume);
            var cosmetics = Asset<CosmeticResources>().Set("costumeContainer", costumes).Set("accessoryContainerContainer", accessories).Set("rewardCollection", rewards);
            // The special power texts are registered in the loader's Resources under the type's
            // name, one line per SpecialPower value used in the catalogue.
            Resources.Add(nameof(SpecialPowerDescription), Asset<SpecialPowerDescription>().Set("descriptionDict", new SerializedDictionary<SpecialPower, string>
            {
                [SpecialPower.Revive] = "Special power: one free revive each level.",
                [SpecialPower.Bonus] = "Special power: a bigger bonus at the finish.",
            }));

            // The cosmetic manager goes into the awake list, so it sits with the managers that are
            // started first.
            s.Managers.GetAwakeManagers().Add(Engine.Prefab("CosmeticManager", typeof(CosmeticManager)));
            // The same container is published through StoreResources, and the UI manager and store
            // screen below share it. The two currency sprites carry only a name.
            var rc = StoreResources = s.Resources.Set("cosmeticResources", cosmetics)
                .Set("currencyIcon", new Sprite { name = "coin" }).Set("premiumCurrencyIcon", new Sprite { name = "gem" });
            s.UIManager.resourceContainer = rc;
            // Every level prefab has its improved options enabled here.
            foreach (var level in s.LevelPrefabs) level.improvedOptions.getEnabled = true;

            // The worn model: the controllers swap it when the cosmetic manager equips an item.
            var model = Make("CosmeticModel", null, typeof(CostumeController), typeof(AccessoryController));
            // Each controller gets its own child of the model as the parent for the item it swaps
            // in.
            model.GetComponent<CostumeController>().Set("targetParent", Make("CostumeModel", model.transform).transform);
            model.GetComponent<AccessoryController>().Set("targetParent", Make("AccessoryModel", model.transform).transform);

            // Showroom: the picked item on a turning podium.
            var showroom = Make("Showroom", null, typeof(StoreCosmeticController), typeof(Rotator));
            // The podium child holds the shown item, and the Rotator on the same object turns the
            // showroom.
            showroom.GetComponent<StoreCosmeticController>().Set("targetParent", Make("Podium", showroom.transform).transform)
                .Set("rotator", showroom.GetComponent<Rotator>());

            // Store screen: the panel is a full-screen backdrop that closes the store when tapped.
            var store = MakeUI("Store", s.Canvas.transform, typeof(StoreUIManager)).GetComponent<StoreUIManager>();
            // The panel is itself a button, so its Button component doubles as the close button
            // further down.
            var panel = Button("StorePanel", store.transform).transform;
            // The currency image is attached to the container only after the container exists, and
            // it lives on the panel.
            rc.currencyImage = MakeUI("CurrencyIcon", panel, typeof(Image)).GetComponent<Image>();
            // GameObject.Find looks up an object that is already in the scene. If no
            // "CameraManager" exists by now, Find returns null and GetComponent throws, so the
            // camera must be built before the store. The select and selected buttons share the
            // position (540, 380), while buy, rewarded and free sit in a row at y 500.
            store.Set("cameraManager", GameObject.Find("CameraManager").GetComponent<CameraManager>())
                .Set("uiManager", s.UIManager).Set("levelManager", s.LevelManager).Set("resourceContainer", rc)
                .Set("titleText", Text("StoreTitle", panel)).Set("descriptionText", Text("StoreDescription", panel)).Set("costText", Text("StoreCost", panel))
                .Set("buyButton", Button("BuyButton", panel, 300, 500)).Set("rewardedButton", Button("RewardedButton", panel, 540, 500))
                .Set("freeButton", Button("FreeButton", panel, 780, 500)).Set("selectButton", Button("SelectButton", panel, 540, 380))
                .Set("selectedButton", Button("SelectedButton", panel, 540, 380))
                .Set("openButton", Button("StoreButton", s.InGameUI.transform, 100, 1700)).Set("closeButton", panel.GetComponent<Button>())
                .Set("storeObjectList", new List<GameObject> { showroom })
                .Set("storeTabCostumeList", new List<StoreTabCostume> { Tab<StoreTabCostume, StoreItemButtonCostume>("Costumes", panel, CosmeticType.Costume, 300) })
                .Set("storeTabAccessoryList", new List<StoreTabAccessory> { Tab<StoreTabAccessory, StoreItemButtonAccessory>("Accessories", panel, CosmeticType.Accessory, 780) });
        }

        /// <summary>
        /// Each asset is named after its type, so Cosmetic renames its assets afterwards to tell
        /// them apart.
        /// </summary>
        private static T Asset<T>() where T : ScriptableObject
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = typeof(T).Name;
            return asset;
        }

        /// <summary>
        /// A costume is a cosmetic whose shop model holds a "trex_mini" child, with its special
        /// power set on top.
        /// </summary>
        private static CostumeData Costume(string name, string title, int level, int cost, EStoreType storeType, bool unlocked, int rewardOrder, SpecialPower power) =>
            Cosmetic<CostumeData>(name, title, level, cost, storeType, unlocked, rewardOrder, "trex_mini").Set("specialPower", power);

        /// <summary>A cosmetic asset with a blank model and a shop model holding the child the showroom centres.</summary>
        private static T Cosmetic<T>(string name, string title, int level, int cost, EStoreType storeType, bool unlocked, int rewardOrder, string shopChild) where T : CosmeticData
        {
            // The shop prefab gets the named child, and the showroom centres that child.
            var shop = Engine.Prefab(name + " Shop");
            Make(shopChild, shop.transform);
            // Only the last CosmeticFlags argument varies here, carrying the unlocked state. Each
            // cosmetic gets its own LevelNumberDataForScenes that holds its unlock level.
            var data = Asset<T>().Set("cosmeticName", name).Set("storeName", title).Set("cost", cost).Set("storeType", storeType)
                .Set("flags", new CosmeticFlags(true, false, false, false, unlocked)).Set("endGameRewardOrder", rewardOrder)
                .Set("levelNumberDataForScenes", Asset<LevelNumberDataForScenes>().Set("levelNumber", level))
                .Set("cosmeticBlueprint", Engine.Prefab(name + " Model")).Set("shopBlueprint", shop);
            // The data asset is renamed from the type name to the cosmetic name, for example
            // "Ninja".
            data.name = name;
            return data;
        }

        /// <summary>A tab: its button, and a page with a scrolling list that the tab fills with item buttons.</summary>
        private static TTab Tab<TTab, TItem>(string name, Transform panel, CosmeticType type, float x) where TTab : StoreTabBase where TItem : StoreItemButtonBase
        {
            // The tab object holds the tab component, the page holds the scroll view, and the tab
            // button is placed at (x, 1500). The two tabs use x 300 and 780.
            var tab = MakeUI(name + "Tab", panel, typeof(TTab)).GetComponent<TTab>();
            var page = MakeUI(name + "Page", tab.transform, typeof(ScrollRect));
            page.GetComponent<ScrollRect>().verticalScrollbar = MakeUI("Scrollbar", page.transform, typeof(Scrollbar)).GetComponent<Scrollbar>();
            var tabButton = Button(name + "TabButton", tab.transform, x, 1500);
            // One item button prefab per tab serves as the template, and its own components are
            // wired into the item's fields.
            var item = Engine.Prefab("Item", typeof(RectTransform), typeof(Image), typeof(Button), typeof(Animator), typeof(TItem)).GetComponent<TItem>();
            item.Set("myAnimator", item.GetComponent<Animator>()).Set("itemButton", item.GetComponent<Button>()).Set("backgroundImage", item.GetComponent<Image>())
                .Set("itemImageSprite", Make("Icon", item.transform, typeof(Image)).GetComponent<Image>())
                .Set("lockImage", Make("Lock", item.transform, typeof(Image)).GetComponent<Image>())
                .Set("unlockLevelText", Make("UnlockLevel", Make("UnlockLevelLabel", item.transform).transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("cosmeticNameText", Make("ItemName", Make("ItemNameLabel", item.transform).transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            // Each state sprite is a new Sprite named after the field it fills.
            foreach (var sprite in new[] { "unlockedSprite", "useSprite", "selectedSprite", "purchasedSprite" })
                item.Set(sprite, new Sprite { name = sprite });
            // The item is stored under a key picked by the cosmetic type. Costume selects the
            // costume item field and any other type selects the accessory one, so the type
            // argument and TItem must agree.
            return tab.Set("tabCosmeticType", type).Set("showRoomParent", page).Set("scrollRect", page.GetComponent<ScrollRect>())
                .Set("tabButton", tabButton).Set("buttonImage", tabButton.GetComponent<Image>())
                .Set("itemButtonParent", MakeUI(name + "Items", page.transform).transform).Set("itemButtonSprite", new Sprite { name = "item" })
                .Set(type == CosmeticType.Costume ? "storeItemButtonCostume" : "storeItemButtonAccessory", item);
        }
    }
}
