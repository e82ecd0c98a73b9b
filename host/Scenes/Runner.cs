// The runner's part of the Game scene: the player, its crowd and a short course, in every level of the list, that meets each track element once.
using System.Collections.Generic;
using _Game.Scripts.InGame;
using _Game.Scripts.InGame.Bonus;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.Data;
using _Game.Scripts.InGame.EnvironmentScripts;
using _Game.Scripts.InGame.Features;
using _Game.Scripts.InGame.LevelEndRewardSystem;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.InGame.Obstacles;
using _Game.Scripts.InGame.OperatorSystem;
using _Game.Scripts.InGame.PlayerScripts;
using _Game.Scripts.InGame.Utils;
using _Game.Scripts.Managers;
using _Game.Scripts.Pools;
using _Game.Scripts.Utils;
using InGame;
using LevelEndRewardSystem;
using IxneNia.Scripts.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Loader;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Layer 9 is registered under the name "Hole" and used as the mask 1 &lt;&lt; 9 = 512.
        /// Layer 12 marks the last link under the main collectable.
        /// </summary>
        private const int HoleLayer = 9, WallHitLayer = 12;

        /// <summary>Where the first level's elements stand along the track (z).</summary>
        public static class Track
        {
            /// <summary>
            /// Positions are z offsets along each level, in increasing order from the stacks to the
            /// second wall. SideX is both the swerve bound and the x of the side stacks (+6 and
            /// -6).
            /// </summary>
            public const float StackA = 15, StackB = 25, SideStack = 35, Add = 80, Multiply = 160, Divide = 240, Remove = 320,
                Obstacle = 400, Enemy = 520, Door = 620, DoorStack = 650, Finish = 700, Wall1 = 760, Wall2 = 820, SideX = 6;
        }

        /// <summary>
        /// Requires BuildGame to have run, since it reads GameManager, LevelPrefabs and UIManager.
        /// It builds shared prefabs and assets first, then a course in each level, then the reward
        /// manager and the spin wiring.
        /// </summary>
        static partial void AddRunner(GameScene scene)
        {
            var s = scene;
            // The name is registered before any mask that uses the layer is built.
            Physics.UserLayers["Hole"] = HoleLayer;
            s.GameManager.GetComponent<GameManager>().Set("holeLayer", (LayerMask)(1 << HoleLayer));
            Make("BasicInputManager", null, typeof(BasicInputManager));
            var effects = Make("EffectsPool", null, typeof(Pool));
            var effectList = new List<ParticleSystem>();
            // The pool holds four ParticleSystems, Effect0 to Effect3.
            for (var i = 0; i < 4; i++) effectList.Add(Fx("Effect" + i, effects.transform));
            effects.GetComponent<Pool>().Set("particles", effectList);

            // One gradient asset is passed to every stack, gate operand and level.
            var gradient = ScriptableObject.CreateInstance<GradientData>();
            gradient.mat = new Material { name = "Collectable" };

            // The main collectable: the crowd's head and its total, with the pile it pays walls with.
            var main = Stack<CollectablePlayer>("Main", null, 2, Vector3.zero, gradient);
            main.Set("isPlayer", true).Set("trailRenderer", main.gameObject.AddComponent<TrailRenderer>())
                .Set("costumeRoot", Make("CostumeRoot", main.transform).transform).Set("accessoryParent", Make("AccessoryRoot", main.transform).transform);
            // Each effect field gets its own ParticleSystem child named after the field.
            foreach (var fx in new[] { "deathFx", "deathSmokeFx", "rushFx", "boingFx", "stepColoringParticle" }) main.Set(fx, Fx(fx, main.transform));
            var pile = main.ExternalRoot;
            // Ten items are stacked 0.2 apart, from y 0 to 1.8, under the main collectable's
            // external root.
            for (var i = 0; i < 10; i++) Make("Item" + i, pile).transform.localPosition = new Vector3(0, 0.2f * i, 0);
            var link = main.transform;
            // The loop nests seven links, each inside the last. Only the deepest, Link7, gets the
            // wall-hit layer and a unit trigger.
            for (var i = 1; i <= 7; i++) link = Make("Link" + i, link).transform;
            link.gameObject.layer = WallHitLayer;
            Trigger(link.gameObject, Vector3.one);

            // The crowd member is a value-1 prefab with no trigger collider; it becomes
            // CollectablePlayerManager's playerPrefab.
            var member = Stack<CollectableStack>("CrowdMember", null, 1, Vector3.zero, gradient, collider: false);
            var projectile = Engine.Prefab("TrailProjectile", typeof(TrailProjectile)).GetComponent<TrailProjectile>();
            var texts = ScriptableObject.CreateInstance<CollectTextParticles>();
            texts.Set("textPrefab", Engine.Prefab("CollectText", typeof(TextMeshPro)).GetComponent<TextMeshPro>());
            var particles = ScriptableObject.CreateInstance<ParticleManager>();
            particles.Set("collectableTrailProjectile", projectile).Set("collectTextParticlesSo", texts);
            var players = ScriptableObject.CreateInstance<CollectablePlayerManager>();
            players.Set("playerPrefab", member);
            var database = ScriptableObject.CreateInstance<ScriptableObjectDatabase>();
            database.Set("collectablePlayerManagerSo", players).Set("particleManagerSo", particles);
            // The database and a fresh ReferenceSO are added to Resources under their type names.
            Resources.Add(nameof(ScriptableObjectDatabase), database);
            Resources.Add(nameof(ReferenceSO), ScriptableObject.CreateInstance<ReferenceSO>());

            // Every level prefab gets the same course, and all of them share the one main prefab
            // and gradient.
            foreach (var level in s.LevelPrefabs) BuildLevel(level, main, gradient);

            // The manager prefabs: the level-end reward panel, shown at a win.
            var rewardManager = Engine.Prefab("LevelEndRewardManager", typeof(LevelEndRewardManager));
            var panel = MakeUI("LevelEndReward", rewardManager.transform, typeof(LevelEndRewardContainer));
            var rewarded = Scenes.Button("RewardedButton", panel.transform, 540, 700);
            Scenes.Text("RewardedText", rewarded.transform, "Get it now");
            var noThanks = Scenes.Button("NoThanksButton", panel.transform, 540, 500);
            var fill = MakeUI("Fill", panel.transform, typeof(Image)).GetComponent<Image>();
            panel.GetComponent<LevelEndRewardContainer>().Set("fillImage", fill).Set("shadowImage", MakeUI("Shadow", panel.transform, typeof(Image)).GetComponent<Image>())
                .Set("progressText", Scenes.Text("RewardProgress", panel.transform)).Set("rewardedButton", rewarded).Set("noThanksButton", noThanks)
                .Set("rewardedButtonImage", rewarded.GetComponent<Image>()).Set("noThanksButtonImage", noThanks.GetComponent<Image>())
                .Set("rewardedButtonSprite", s.Blank).Set("collectButtonSprite", new Sprite { name = "collect" }).Set("levelCountForReward", 3);
            var silhouette = MakeUI("Silhouette", panel.transform, typeof(LevelEndUIReciver));
            // The silhouette image is the same Image as the panel's fill.
            silhouette.GetComponent<LevelEndUIReciver>().Set("siluetImage", fill).Set("cosmeticImage", MakeUI("Cosmetic", silhouette.transform, typeof(Image)).GetComponent<Image>())
                .Set("percentText", Scenes.Text("RewardPercent", silhouette.transform));
            panel.SetActive(false);
            rewardManager.GetComponent<LevelEndRewardManager>().Set("levelEndRewardContainer", panel.GetComponent<LevelEndRewardContainer>())
                .Set("color", new Sprite { name = "reward" }).Set("shadow", new Sprite { name = "reward shadow" });
            var managers = s.Managers = ScriptableObject.CreateInstance<ManagerDataContainer>();
            // Only the reward manager is in the awake list; the start list is empty.
            managers.Set("awakeManagerList", new List<GameObject> { rewardManager }).Set("startManagerList", new List<GameObject>());
            var resources = s.Resources = ScriptableObject.CreateInstance<ResourceContainer>();
            resources.Set("managerContainer", managers).Set("levelNumberDataForScenes", ScriptableObject.CreateInstance<LevelNumberDataForScenes>());
            // The ManagerHandler scene object holds the resource container, which in turn holds
            // the manager lists.
            Make("ManagerHandler", null, typeof(ManagerHandler)).GetComponent<ManagerHandler>().Set("resourceContainer", resources);

            var spin = s.UIManager.SpinController;
            // Find looks up the names given in BuildGame and returns null if they change.
            spin.transform.Find("SpinButton").GetComponent<Button>().onClick.AddListener(spin.OnSpinButtonPressed);
            spin.transform.Find("SkipSpinButton").GetComponent<Button>().onClick.AddListener(spin.OnSkipButtonPressed);
            var opener = MakeUI("RewardOpener", spin.transform);
            // The reward opener is added onto the spin wheel object, with its own panel and close
            // button.
            spin.gameObject.AddComponent<UIRewardOpener>().Set("panel", opener).Set("closeButton", Scenes.Button("RewardCloseButton", opener.transform, 540, 300));
        }

        /// <summary>
        /// Everything is placed with localPosition under the level's transform, so each level
        /// prefab gets its own copy of the course.
        /// </summary>
        private static void BuildLevel(Level level, CollectablePlayer main, GradientData gradient)
        {
            var root = level.transform;

            // The player: forward movement, swerve, crowd and its points; the carpet meets the finish line.
            var player = Make("Player", root, typeof(Player), typeof(Rigidbody)).GetComponent<Player>();
            player.tag = "Player";
            player.transform.localPosition = new Vector3(0, 0.5f, 0);
            Trigger(player.gameObject, new Vector3(1.5f, 1, 1.5f));
            var holder = Make("Holder", player.transform, typeof(PlayerHolder), typeof(PlayerForwardMovement), typeof(HighLightCrowd),
                typeof(SpeedController), typeof(HorizontalSwerveInputController), typeof(Animator), typeof(MeshRenderer), typeof(TrailRenderer), typeof(SkeletonRoot));
            // Forward speed is 52. Swerve speed is 20 with a minimum move of 2, and the swerve is
            // bounded by SideX (6), the x of the side stack.
            var movement = holder.GetComponent<PlayerForwardMovement>().Set("forwardSpeed", 52f);
            holder.GetComponent<HighLightCrowd>().Set("player", player);
            holder.GetComponent<SpeedController>().Set("forwardMovement", movement);
            var swerve = holder.GetComponent<HorizontalSwerveInputController>().Set("swerveSpeed", 20f).Set("minDistanceToMove", 2f)
                .Set("xBound", Track.SideX).Set("targetTransform", player.transform);
            // Holder fields point at the holder's own components and at new children, except
            // followThis, which is made under the level root.
            holder.GetComponent<PlayerHolder>().Set("cameraFollow", Make("CameraFollow", player.transform).transform)
                .Set("forwardMovement", movement).Set("player", player).Set("highLightCrowd", holder.GetComponent<HighLightCrowd>())
                .Set("meshRenderer", holder.GetComponent<MeshRenderer>()).Set("animatorController", holder.GetComponent<Animator>()).Set("skeletonRoot", holder.GetComponent<SkeletonRoot>())
                .Set("stunColor", Make("StunColor", holder.transform).transform).Set("trailRenderer", holder.GetComponent<TrailRenderer>())
                .Set("characterArmor", Make("Armor", holder.transform).transform).Set("followThis", Make("FollowThis", root).transform)
                .Set("smokePs", Fx("Smoke", holder.transform)).Set("reviveParticle", Fx("Revive", holder.transform))
                .Set("startParticle", Fx("Start", holder.transform)).Set("dustParticle", Fx("Dust", holder.transform));
            Trigger(Make("Carpet", player.transform, typeof(FinishCarpet)), Vector3.one);
            // The first and last points sit 1.5 ahead of and behind the player.
            var first = Make("FirstPoint", player.transform).transform;
            first.localPosition = new Vector3(0, 0, 1.5f);
            var last = Make("LastPoint", player.transform).transform;
            last.localPosition = new Vector3(0, 0, -1.5f);

            // The crowd's nodes: the first holds the main collectable, the others the stacks.
            var nodesRoot = Make("Nodes", root).transform;
            var nodes = new List<CollectableHolderPoint>();
            // There are four holder points, and only Node0 is marked isFirst.
            for (var i = 0; i < 4; i++)
                nodes.Add(Make("Node" + i, nodesRoot, typeof(CollectableHolderPoint)).GetComponent<CollectableHolderPoint>()
                    .Set("followSpeed", 60f).Set("isFirst", i == 0));
            // The player gets the node list, the swerve controller, the main prefab as its
            // collectable, and a bonus speed of 1.5.
            player.Set("frontCollectableHolderPointsList", nodes).Set("horizontalSwerveInputController", swerve)
                .Set("playerHolder", holder.GetComponent<PlayerHolder>()).Set("collectablePlayerPrefab", main)
                .Set("bonusSpeed", 1.5f).Set("firstPoint", first).Set("lastPoint", last).Set("rb", player.GetComponent<Rigidbody>());

            // The pool manager parents its players list to its own transform.
            var pool = Make("CollectablePool", root, typeof(CollectablePoolManager));
            pool.GetComponent<CollectablePoolManager>().Set("playersListParent", pool.transform);
            Make("SlotMachine", root, typeof(SlotMachineManager)).GetComponent<SlotMachineManager>()
                .Set("slotPointer", Make("SlotPointer", root).transform).Set("indicatorNetParticle", Fx("IndicatorNet", root));

            // Stacks on the path, one to the side that only a swerve reaches.
            Stack<CollectableStack>("StackA", root, 3, new Vector3(0, 0.5f, Track.StackA), gradient);
            Stack<CollectableStack>("StackB", root, 4, new Vector3(0, 0.5f, Track.StackB), gradient);
            Stack<CollectableStack>("SideStack", root, 10, new Vector3(Track.SideX, 0.5f, Track.SideStack), gradient);

            // The gates read +5 at z 80, x3 at z 160, /2 at z 240 and -4 at z 320.
            Gate<AddOperator>(root, "AddGate", OperatorBase.OperatorType.Plus, 5, Track.Add, gradient);
            Gate<MultiplyOperator>(root, "MultiplyGate", OperatorBase.OperatorType.X, 3, Track.Multiply, gradient);
            Gate<DivideOperator>(root, "DivideGate", OperatorBase.OperatorType.Division, 2, Track.Divide, gradient);
            Gate<RemoveOperator>(root, "RemoveGate", OperatorBase.OperatorType.Minus, 4, Track.Remove, gradient);

            // An obstacle on the path with a hole under it for what it knocks off.
            var obstacle = Make("Obstacle", root, typeof(SolidObstacle), typeof(Animator));
            obstacle.transform.localPosition = new Vector3(0, 0.5f, Track.Obstacle);
            // The obstacle's trigger is 4 wide, 2 high and 1 deep, and it stuns with a value of
            // 0.5.
            Trigger(obstacle, new Vector3(4, 2, 1));
            obstacle.GetComponent<SolidObstacle>().Set("canStun", true).Set("stunValue", 0.5f).Set("disableOnHit", true).Set("downOnDisable", true)
                .Set("animator", obstacle.GetComponent<Animator>()).Set("meshRoot", Make("Mesh", obstacle.transform).transform);
            // The hole sits one unit below the obstacle at the same z, tagged and layered "Hole",
            // with a 12 by 1 by 12 trigger.
            var hole = Make("Hole", root, typeof(Hole));
            hole.tag = "Hole";
            hole.layer = HoleLayer;
            hole.transform.localPosition = new Vector3(0, -1, Track.Obstacle);
            Trigger(hole, new Vector3(12, 1, 12));

            // The enemy crowd walks at the player across the whole track width.
            var enemy = Make("Enemy", root, typeof(EnemyCollectable), typeof(Rigidbody), typeof(Animator));
            enemy.transform.localPosition = new Vector3(0, 0.5f, Track.Enemy);
            // The 20-wide trigger spans x -10 to 10, past the swerve bound of 6. The value is
            // passed as 10L because the field is a long.
            Trigger(enemy, new Vector3(20, 1, 1.5f));
            enemy.GetComponent<EnemyCollectable>().Set("value", 10L).Set("speed", 0.1f).Set("collectable", main)
                .Set("countText", Scenes.Text("EnemyCount", enemy.transform, "10")).Set("mainAnimator", enemy.GetComponent<Animator>())
                .Set("rb", enemy.GetComponent<Rigidbody>());

            var door = Make("CollectDoor", root, typeof(CollectDoor));
            door.transform.localPosition = new Vector3(0, 0.5f, Track.Door);
            Trigger(door, new Vector3(20, 2, 1));
            // The door is an add door at z 620, followed at z 650 by a value-20 stack at x -6, on
            // the opposite side from the first side stack.
            door.GetComponent<CollectDoor>().Set("isAddDoor", true);
            Stack<CollectableStack>("DoorStack", root, 20, new Vector3(-Track.SideX, 0.5f, Track.DoorStack), gradient);

            var finish = Make("FinishLine", root, typeof(FinishLine));
            finish.transform.localPosition = new Vector3(0, 0.5f, Track.Finish);
            // The finish trigger is 20 wide at z 700.
            Trigger(finish, new Vector3(20, 2, 2));

            // Bonus walls: the first breaks, the second stops the run.
            Wall(root, "Wall1", 5, Track.Wall1);
            Wall(root, "Wall2", 10000, Track.Wall2);
        }

        /// <summary>
        /// With a null parent it makes a prefab, otherwise a child object. It adds T to the object,
        /// builds the Model and Costume hierarchy, and uses value as collectPoint.
        /// </summary>
        private static T Stack<T>(string name, Transform parent, long value, Vector3 position, GradientData gradient, bool collider = true) where T : CollectableStack
        {
            var go = parent == null ? Engine.Prefab(name) : Make(name, parent);
            go.tag = "Collectable";
            // Every stack goes on layer 8 with the "Collectable" tag.
            go.layer = 8;
            // For a prefab with no parent, the local position is also the world position.
            go.transform.localPosition = position;
            var stack = go.AddComponent<T>();
            var model = Make("Model", go.transform);
            var costume = Make("Costume", model.transform, typeof(CostumeBase), typeof(MeshRenderer), typeof(SkeletonRoot), typeof(Animator));
            var renderer = costume.GetComponent<MeshRenderer>();
            costume.GetComponent<CostumeBase>().Set("textField", Scenes.Text(name + "Value", costume.transform))
                .Set("skeletonRoot", costume.GetComponent<SkeletonRoot>()).Set("mainAnimator", costume.GetComponent<Animator>())
                .Set("modelRenderer", renderer).Set("rendererList", new List<Renderer> { renderer });
            stack.Set("collectPoint", value).Set("rb", go.AddComponent<Rigidbody>()).Set("modelRoot", model)
                .Set("currentCostumeBase", costume.GetComponent<CostumeBase>()).Set("rotateRoot", Make("Rotate", go.transform).transform)
                .Set("positionRoot", Make("Position", go.transform).transform).Set("externalRoot", Make("Pile", go.transform).transform)
                .Set("boingRoot", model.transform).Set("defaultGradientData", gradient).Set("ignoreRandomMultiplier", true)
                .Set("holeLayer", (LayerMask)(1 << HoleLayer));
            // The 1.5-unit trigger is stored as triggerCollider only when collider is true; the
            // main prefab keeps it, while crowd members and gate operands have none.
            if (collider) stack.Set("triggerCollider", Trigger(go, Vector3.one * 1.5f));
            return stack;
        }

        /// <summary>
        /// Builds a kinematic gate with a 4 by 2 by 2 trigger. Its number is a collider-less stack
        /// at the gate's origin, held in mergeCollectable.
        /// </summary>
        private static void Gate<T>(Transform root, string name, OperatorBase.OperatorType type, long value, float z, GradientData gradient) where T : OperatorBase
        {
            var go = Make(name, root, typeof(T), typeof(Rigidbody));
            go.transform.localPosition = new Vector3(0, 0.5f, z);
            go.GetComponent<Rigidbody>().isKinematic = true;
            Trigger(go, new Vector3(4, 2, 2));
            var operand = Stack<CollectableStack>(name + "Number", go.transform, value, Vector3.zero, gradient, collider: false);
            go.GetComponent<T>().Set("rotateRoot", Make("Rotate", go.transform).transform).Set("positionRoot", Make("Position", go.transform).transform)
                .Set("textRoot", Make("Text", go.transform).transform).Set("operatorType", type).Set("baseOperatorSpeed", 20f)
                .Set("_sizeVariation", 0.25f).Set("mergeCollectable", operand);
        }

        /// <summary>
        /// Builds a wall with a 20-wide trigger, a coin spawn point 3 units in front of it (local z
        /// -3), 3 spawn particles and a perValue of 5.
        /// </summary>
        private static void Wall(Transform root, string name, long value, float z)
        {
            var go = Make(name, root, typeof(WallBase));
            go.transform.localPosition = new Vector3(0, 0.5f, z);
            Trigger(go, new Vector3(20, 2, 2));
            var coins = Make("CoinSpawn", go.transform).transform;
            coins.localPosition = new Vector3(0, 0, -3);
            go.GetComponent<WallBase>().Set("value", value).Set("countTextField", Scenes.Text(name + "Count", go.transform))
                .Set("pinRoot", Make("Pin", go.transform).transform).Set("coinSpawnRoot", coins).Set("spawnParticleCount", 3).Set("perValue", 5);
        }

        /// <summary>
        /// Returns the collider so Stack can store it in triggerCollider.
        /// </summary>
        private static BoxCollider Trigger(GameObject go, Vector3 size)
        {
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = size;
            return box;
        }

        /// <summary>
        /// Each call makes a new named child holding a ParticleSystem and returns that system.
        /// </summary>
        private static ParticleSystem Fx(string name, Transform parent) => Make(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }
}
