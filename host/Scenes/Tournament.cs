// The tournament: its button and popup in the Game scene, and the IO scene (the match: player, rivals, items, rank board and UI).
using System;
using System.Collections.Generic;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Cosmetic;
using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.InGame.StoreSystem;
using _Game.Scripts.InGame.Tournament;
using IOGame;
using IOGame.IOCosmetic;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Loader;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The IO scene builder is registered alongside three user layers: Ground 8, TShirt 9 and
        /// Cap 10. BuildIO sets the ground object to layer 8 and uses the mask 1 &lt;&lt; 8, so the
        /// three numbers must stay in step.
        /// </summary>
        static partial void RegisterTournament()
        {
            Engine.Scenes["IO"] = BuildIO;
            Physics.UserLayers["Ground"] = 8;
            Physics.UserLayers[nameof(IOItemType.TShirt)] = 9;
            Physics.UserLayers[nameof(IOItemType.Cap)] = 10;
        }

        /// <summary>
        /// Adds the tournament button and popup to the Game scene. It also gives the Game scene's
        /// resource container its own IO level catalogue, starting at level 1.
        /// </summary>
        static partial void AddTournament(GameScene scene)
        {
            var ui = MakeUI("Tournament", scene.Canvas.transform, typeof(TournamentUIManager));
            var popUp = MakeUI("TournamentPopUp", ui.transform, typeof(TournamentPopUp));
            popUp.GetComponent<TournamentPopUp>()
                .Set("closeButton", Button("TournamentCloseButton", popUp.transform, 900, 1500))
                .Set("rewardText", Text("TournamentReward", popUp.transform))
                .Set("costText", Text("TournamentCost", popUp.transform))
                .Set("levelText", Text("TournamentLevel", popUp.transform))
                .Set("freeOpenButton", Button("FreeOpenButton", popUp.transform, 540, 900))
                .Set("moneyOpenButton", Button("MoneyOpenButton", popUp.transform, 340, 900))
                .Set("rewardedOpenButton", Button("RewardedOpenButton", popUp.transform, 740, 900));
            // The popup is built while active so its children can be made, then it is hidden.
            popUp.SetActive(false);
            // The tournament manager gets the scene's own resource container, to which IOLevels
            // has just added the catalogue and a LevelNumberDataForScenes holding 1.
            ui.GetComponent<TournamentUIManager>()
                .Set("tournamentButton", Button("TournamentButton", scene.InGameUI.transform, 100, 1500))
                .Set("tournamentPopUp", popUp.GetComponent<TournamentPopUp>())
                .Set("isTournamentOpen", true)
                .Set("uiManager", scene.UIManager)
                .Set("levelManager", scene.LevelManager)
                .Set("resourceContainer", IOLevels(scene.Resources, IOLevelList()));
        }

        /// <summary>The tournament's two levels, played in turn; the second pays more.</summary>
        private static List<IOLevelData> IOLevelList() => new List<IOLevelData> { IOLevel(150), IOLevel(200) };

        /// <summary>
        /// Every IO level has 3 enemies and costs 100, and only the reward differs: 150, then 200.
        /// Each call makes new instances, so the Game scene and the IO scene hold separate level
        /// lists.
        /// </summary>
        private static IOLevelData IOLevel(int reward) =>
            ScriptableObject.CreateInstance<IOLevelData>().Set("levelEnemyCount", 3).Set("reward", reward).Set("cost", 100);

        /// <summary>The IO levels, and the asset that carries the tournament level between scenes.</summary>
        private static ResourceContainer IOLevels(ResourceContainer resources, List<IOLevelData> levels) => resources
            .Set("ioLevelCatalog", ScriptableObject.CreateInstance<IOLevelCatalog>().Set("ioLevelDataList", levels))
            .Set("levelNumberDataForScenes", ScriptableObject.CreateInstance<LevelNumberDataForScenes>().Set("levelNumber", 1));

        /// <summary>The match's managers, its levels and the cosmetics the characters wear.</summary>
        private static ResourceContainer IOResources(List<IOLevelData> levels)
        {
            // The awake list holds the IO cosmetic manager, and the start list holds the match UI
            // and the rank board prefabs.
            var managers = ScriptableObject.CreateInstance<ManagerDataContainer>()
                .Set("awakeManagerList", new List<GameObject> { Engine.Prefab("IOCosmeticManager", typeof(IOCosmeticManager)) })
                .Set("startManagerList", new List<GameObject> { IOUIPrefab(), RankBoardPrefab() });
            // The match starts from a fresh container rather than the Game scene's, carrying its
            // own levels and its own cosmetics.
            return IOLevels(ScriptableObject.CreateInstance<ResourceContainer>(), levels)
                .Set("managerContainer", managers)
                .Set("cosmeticResources", Cosmetics());
        }

        /// <summary>The store's catalogue names, each with its IO costume or accessory, a rival's body and hand model.</summary>
        private static CosmeticResources Cosmetics()
        {
            // One body prefab is shared by every costume below. Its skeleton follows the mixamorig
            // names, with the head and the right hand under the hips.
            var body = Engine.Prefab("Body");
            Make("Skin", body.transform, typeof(SkinnedMeshRenderer), typeof(DynamicUVGenerator));
            var hips = Make("mixamorig:Hips", body.transform);
            Make("mixamorig:Head", hips.transform);
            Make("mixamorig:RightHand", hips.transform);
            // This local Costume hides the static Costume within this method and builds the IO
            // version. Set returns the costume, so the TShirt item type lands on it.
            CostumeData Costume(string name)
            {
                var costume = Engine.Prefab("IO" + name, typeof(IOCostume)).GetComponent<IOCostume>();
                costume.Set("accessoryRoot", Make("AccessoryRoot", costume.transform).transform).itemType = IOItemType.TShirt;
                // Every IO cosmetic is level 1, free, locked and has a "model" shop child, and
                // each costume makes its own "Hair" head prefab.
                return Cosmetic<CostumeData>(name, name, 1, 0, EStoreType.Soft, false, 0, "model")
                    .Set("ioCostume", costume).Set("bodyPrefab", body).Set("headPrefab", Engine.Prefab("Hair"));
            }
            AccessoryData Accessory(string name, IOItemType type)
            {
                var accessory = Engine.Prefab("IO" + name, typeof(IOAccessory)).GetComponent<IOAccessory>();
                // The item type and the layer name are given the same value. Crown uses Glasses
                // and the default accessory uses Cap.
                accessory.itemType = accessory.layerName = type;
                var data = Cosmetic<AccessoryData>(name, name, 1, 0, EStoreType.Soft, false, 0, "model")
                    .Set("ioAccessory", accessory).Set("accessoryPrefab", Engine.Prefab(name + " Hand")).Set("material", new Material { name = name });
                // Here the AccessoryBase gets no accData, unlike in the store catalogue.
                data.CosmeticBlueprint.AddComponent<AccessoryBase>();
                return data;
            }
            // The names Ninja, Knight and Crown match the store's catalogue, and the defaults come
            // from DefaultCosmeticNames.
            return Asset<CosmeticResources>()
                .Set("costumeContainer", Asset<CostumeContainer>().Set("costumeDataList", new List<CostumeData> { Costume("Ninja"), Costume("Knight") })
                    .Set("defaultCostumeData", Costume(DefaultCosmeticNames.Costume)))
                .Set("accessoryContainerContainer", Asset<AccessoryContainer>().Set("accessoryDataList", new List<AccessoryData> { Accessory("Crown", IOItemType.Glasses) })
                    .Set("defaultAccessoryData", Accessory(DefaultCosmeticNames.Accessory, IOItemType.Cap)));
        }

        /// <summary>The match UI: exit and settings buttons, the fail image and the result popup.</summary>
        private static GameObject IOUIPrefab()
        {
            var ui = Engine.Prefab("IOUI", typeof(Canvas), typeof(IOUIManager));
            // The result popup is kept as a prefab and handed to the UI manager as its blueprint.
            var popUp = Engine.Prefab("ResultPopUp", typeof(RectTransform), typeof(TournamentIOPopUp));
            popUp.GetComponent<TournamentIOPopUp>()
                .Set("panelImage", MakeUI("Panel", popUp.transform, typeof(Image)).GetComponent<Image>())
                .Set("rewardText", Text("RewardText", popUp.transform))
                .Set("collectButton", Button("CollectButton", popUp.transform, 540, 600));
            var failImage = MakeUI("FailImage", ui.transform, typeof(Image));
            // The fail image starts hidden.
            failImage.SetActive(false);
            // The exit button sits at the top left (100, 1820) and the settings button at the top
            // right (980, 1820).
            ui.GetComponent<IOUIManager>()
                .Set("exitButton", Button("ExitButton", ui.transform, 100, 1820))
                .Set("settingButton", Button("SettingButton", ui.transform, 980, 1820))
                .Set("failImage", failImage.GetComponent<Image>())
                .Set("popUpBlueprint", popUp.GetComponent<TournamentIOPopUp>())
                .Set("winSprite", new Sprite { name = "win" })
                .Set("loseSprite", new Sprite { name = "lose" });
            return ui;
        }

        /// <summary>The rank board: four rows, one line of text per character.</summary>
        private static GameObject RankBoardPrefab()
        {
            // Four rows fit the player and the three rivals.
            var board = Engine.Prefab("RankBoard", typeof(Canvas), typeof(TournamentRankBoard));
            var rows = new List<RectTransform>();
            for (var i = 0; i < 4; i++)
            {
                // Rows are numbered from 1, at x 160, and each sits 60 lower than the one before:
                // y 1700, 1640, 1580 and 1520.
                var row = MakeUI("Row" + (i + 1), board.transform);
                row.transform.position = new Vector3(160, 1700 - 60 * i);
                rows.Add((RectTransform)row.transform);
            }
            // The entry template is one text object. Its colour list holds yellow first, then
            // white.
            var entry = Engine.Prefab("Rank", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(TournamentRankContainer));
            entry.GetComponent<TournamentRankContainer>()
                .Set("nameText", entry.GetComponent<TextMeshProUGUI>())
                .Set("rankColorList", new List<Color> { Color.yellow, Color.white });
            board.GetComponent<TournamentRankBoard>()
                .Set("rankBoardList", rows)
                .Set("parent", MakeUI("Ranks", board.transform).transform)
                .Set("containerBlueprint", entry.GetComponent<TournamentRankContainer>());
            return board;
        }

        /// <summary>
        /// Builds the match. The managers and the camera come first, then the floor and walls, the
        /// game manager, the items, the player and the three rivals. The enemy animator resources
        /// come last.
        /// </summary>
        private static void BuildIO()
        {
            // The managers start first: the rivals dress from the cosmetics the manager handler sets up.
            var levels = IOLevelList();
            // The manager handler is created before anything that dresses from the cosmetics.
            Make("Managers", null, typeof(ManagerHandler)).GetComponent<ManagerHandler>().Set("resourceContainer", IOResources(levels));
            var camera = Make("Main Camera", null, typeof(Camera));
            // The MainCamera tag lets Camera.main find this camera.
            camera.tag = "MainCamera";
            // The camera sits 20 up and 14 back, pitched 55 degrees down at the floor.
            camera.transform.position = new Vector3(0, 20, -14);
            camera.transform.rotation = Quaternion.Euler(55, 0, 0);
            Make("EventSystem", null, typeof(EventSystem));
            Make("Economy", null, typeof(EconomyManager));

            var ground = Make("Ground", null, typeof(BoxCollider));
            // Layer 8 matches the Ground layer registered in RegisterTournament and the player's
            // ground mask.
            ground.layer = 8;
            // The box is 24 by 24 with its centre at y -0.5. With a height of 1 it spans -1 to 0,
            // so its top surface lies at y 0.
            ground.GetComponent<BoxCollider>().Set("size", new Vector3(24, 1, 24)).Set("center", new Vector3(0, -0.5f, 0));
            // The walls around the floor, tagged as the rivals' wall triggers expect.
            foreach (var (x, z) in new[] { (12.5f, 0f), (-12.5f, 0f), (0f, 12.5f), (0f, -12.5f) })
            {
                // Each wall centre is 12.5 out and the wall is 1 thick, so its inner face lies at
                // 12, on the floor's edge. Each wall is 26 long to cover the 24-wide floor at the
                // corners, and spans y 0 to 2.
                var wall = Make("Wall", null, typeof(BoxCollider));
                wall.tag = "WallColl";
                wall.transform.position = new Vector3(x, 1, z);
                // Walls at x 0 are the north and south ones, so they run along x; the others run
                // along z.
                wall.GetComponent<BoxCollider>().size = x == 0 ? new Vector3(26, 2, 1) : new Vector3(1, 2, 26);
            }

            // One object carries the game manager, the number controller, the particles and the
            // level manager.
            var game = Make("IOGameManager", null, typeof(IOGameManager), typeof(IONumberController), typeof(IOParticleManager), typeof(IOLevelManager));
            // The match gets its own level list from IOLevelList.
            game.GetComponent<IOLevelManager>().Set("regularLevelData", levels);
            // The scale curve has the value 1 at time 0 and 4 at time 1.
            game.GetComponent<IONumberController>().Set("levelItemScaleByLevelNumberCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 4)));
            game.GetComponent<IOParticleManager>().Set("pickEffectPrefab", Engine.Prefab("PickEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
            var cameras = Make("Cameras", null, typeof(IOCameraChanger));
            cameras.GetComponent<IOCameraChanger>()
                .Set("startCamera", Make("StartCamera", cameras.transform))
                .Set("gameCamera", Make("GameCamera", cameras.transform))
                .Set("bounds", ground.GetComponent<BoxCollider>());
            var canvas = MakeUI("Canvas", null, typeof(Canvas));
            var joystick = MakeUI("Joystick", canvas.transform, typeof(Joystick)).GetComponent<Joystick>();
            var manager = game.GetComponent<IOGameManager>();
            manager.Set("ioModelGameObject", Engine.Prefab("IOModel", typeof(IOCosmetic)));
            manager.cameraManager = cameras.GetComponent<IOCameraChanger>();
            // The joystick is the match's input.
            manager.inputManager.inputBase = joystick;

            // The hint is tied to the Init state.
            Text("TapToMove", canvas.transform, "Drag to move").gameObject.AddComponent<ObjectCloserByState>().Set("openState", IOGameState.Init);

            var collectables = Make("Collectables", null, typeof(IOCollectableManager));
            // The collectable manager sits 0.5 above the floor's top surface, and items spawn over
            // the floor's collider.
            collectables.transform.position = new Vector3(0, 0.5f, 0);
            collectables.GetComponent<IOCollectableManager>()
                .Set("addCollectablePrefab", CollectablePrefab<AddCollectable>("AddItem", 3))
                .Set("multiplyCollectablePrefab", CollectablePrefab<MultiplyCollectable>("MultiplyItem", 2))
                .Set("spawnAreaCollider", ground.GetComponent<BoxCollider>());

            // The player starts at the centre with the label "You".
            var player = Character<IOPlayer>("Player", Vector3.zero, "You", typeof(IOPlayerMovement), typeof(IOPlayerCosmetic), typeof(GroundChecker));
            player.GetComponent<IOPlayerMovement>().Set("moveSpeed", 6f).Set("turnSpeed", 10f).Set("playerCollider", player.GetComponent<SphereCollider>());
            // The mask 1 << 8 is 256, which selects only layer 8, the ground. The check casts a
            // 0.3 radius sphere up to 5 down, with a minimum distance of 1.
            player.GetComponent<GroundChecker>().Set("minDistanceFromGround", 1f).Set("groundLayer", (LayerMask)(1 << 8))
                .Set("sphereRadius", 0.3f).Set("maxSphereDistance", 5f);
            var playerModel = Make("ModelRoot", player.transform, typeof(Animator), typeof(IOPlayerAnimation));
            player.GetComponent<IOPlayerCosmetic>().Set("modelRootTransform", playerModel.transform);

            // The rivals start at 2, 4 and 6. Bob and Kim stand at (±7, 0, 6) and Max at (0, 0,
            // -8), all inside the walls at ±12.
            var rivals = new[] { ("Bob", new Vector3(-7, 0, 6), 2), ("Kim", new Vector3(7, 0, 6), 4), ("Max", new Vector3(0, 0, -8), 6) };
            foreach (var (name, position, number) in rivals)
            {
                var enemy = Character<IOEnemy>(name, position, name, typeof(EnemyAICosmetic));
                // Only the rival's body collider is tagged Enemy, not its sensor or funnel.
                enemy.GetComponent<SphereCollider>().tag = "Enemy";
                // The sensor is a trigger with a kinematic Rigidbody, so it reports trigger
                // contacts without being pushed around by physics.
                var sensor = Make("Sensor", enemy.transform, typeof(SphereCollider), typeof(Rigidbody), typeof(EnemyAISensor));
                sensor.GetComponent<SphereCollider>().isTrigger = true;
                sensor.GetComponent<Rigidbody>().isKinematic = true;
                var model = Make("ModelRoot", enemy.transform, typeof(Animator), typeof(EnemyAIAnimation));
                enemy.GetComponent<EnemyAICosmetic>().Set("modelRootTransform", model.transform);
                enemy.GetComponent<IOEnemy>().Set("startValue", number).Set("sensorRadius", 4f).Set("turnSpeed", 10f)
                    .Set("sensor", sensor.GetComponent<EnemyAISensor>())
                    .Set("attackDetectRadiusSlider", MakeUI("AttackRadius", enemy.transform, typeof(Slider)).GetComponent<Slider>());
            }

            // The enemy animator controller is registered under GameResources' type name.
            Resources.Add(nameof(GameResources), ScriptableObject.CreateInstance<GameResources>()
                .Set("defaultEnemyAnimatorController", new RuntimeAnimatorController { name = "Enemy" }));
        }

        /// <summary>A character: body sphere, pickup funnel, number and name labels, particles.</summary>
        private static GameObject Character<T>(string name, Vector3 position, string label, params Type[] components) where T : NumberedCharacter
        {
            // Characters float with gravity off, and the body sphere is raised to y 0.6. The extra
            // components are added after the base three.
            var go = Make(name, null, typeof(Rigidbody), typeof(SphereCollider), typeof(T));
            foreach (var c in components) go.AddComponent(c);
            go.transform.position = position;
            go.GetComponent<Rigidbody>().useGravity = false;
            go.GetComponent<SphereCollider>().Set("center", new Vector3(0, 0.6f, 0));
            // The funnel is a trigger of radius 0.8, the same as the funnelRadius set below, so
            // the two values should change together.
            var funnel = Make("Funnel", go.transform, typeof(SphereCollider));
            funnel.GetComponent<SphereCollider>().isTrigger = true;
            funnel.GetComponent<SphereCollider>().radius = 0.8f;
            // The name text sits two levels down, holder then self, and both transforms are handed
            // to the character.
            var holder = Make("NameHolder", go.transform);
            var self = Make("NameSelf", holder.transform);
            var nameText = Make("Name", self.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
            nameText.text = label;
            go.GetComponent<T>()
                .Set("numberText", Make("Number", go.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>())
                .Set("nameText", nameText)
                .Set("nameTextHolder", holder.transform)
                .Set("nameTextLocalSelf", self.transform)
                .Set("collectableParticleChild", Make("CollectParticle", go.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>())
                .Set("enemyEatParticleChild", Make("EatParticle", go.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>())
                .Set("dieParticlePrefab", Engine.Prefab("DieEffect", typeof(ParticleSystem)).GetComponent<ParticleSystem>())
                .Set("collectibleEntityCollider", go.GetComponent<SphereCollider>())
                .Set("funnelCollider", funnel.GetComponent<SphereCollider>())
                .Set("funnelRadius", 0.8f);
            return go;
        }

        /// <summary>An item: a trigger box tagged Collectable with its count on a label.</summary>
        private static T CollectablePrefab<T>(string name, int count) where T : IOCollectable
        {
            // Items are trigger boxes tagged with IOConstant.Collectable. Each gets a count label
            // and a new gradient asset.
            var prefab = Engine.Prefab(name, typeof(BoxCollider), typeof(MeshRenderer), typeof(T));
            prefab.tag = IOConstant.Collectable;
            prefab.GetComponent<BoxCollider>().isTrigger = true;
            prefab.GetComponent<T>()
                .Set("collectableCount", count)
                .Set("collectableText", Make("Count", prefab.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>())
                .Set("collectableGradient", ScriptableObject.CreateInstance<CollectableGradient>())
                .Set("meshRenderer", prefab.GetComponent<MeshRenderer>());
            return prefab.GetComponent<T>();
        }
    }
}
