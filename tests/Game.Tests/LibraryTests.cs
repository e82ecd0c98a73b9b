/*
 * Tests the shared helper code, most of it in the "Library" scene. The helpers covered are the
 * Singleton lookup cache, list and random extensions, clone handling switched by the static
 * CloneManager.CacheSystem flag, the pool and instantiate managers, tutorials, SpawnRate,
 * formations, formula and dictionary utilities, transform direction checks, effect scripts, JSON
 * data classes, debug logging, session reporting, a log view, swipe input and the banner.
 * CacheSystem is process-wide state, so every test that turns it on restores it in a finally
 * block. Private fields are filled with Set before an object is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Game.Banner;
using _IxneNia.GenericSystems.InteractionSystem.Example;
using _IxneNia.GenericSystems.InteractionSystem.Scripts.DetectionSystem;
using _IxneNia.GenericSystems.UnlistedSystems;
using _IxneNia.Scripts.Extensions;
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.IdleTutorialSystem;
using _IxneNia.Scripts.InstantiateSystem;
using _IxneNia.Scripts.InstantiateSystem.Samples;
using _IxneNia.Scripts.Interfaces;
using _IxneNia.Scripts.Managers;
using ElephantSDK;
using EpicToonFX;
using Formations.Scripts;
using Host;
using IxneNia.Scripts.Extensions;
using LinearAlgebraHelper;
using Marker.Formula;
using Marker.Variable;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The framework helpers and small libraries.</summary>
    public interface IProbe { }
    /// <summary>
    /// Probe gives Singleton a MonoBehaviour reachable through its concrete type, an abstract base
    /// and an interface. It counts Initialize calls for the EnsureInitialize test.
    /// </summary>
    public abstract class ProbeBase : MonoBehaviour, IProbe { }
    public class Probe : ProbeBase, IInitializable { public int Count; public void Initialize() => Count++; }
    /// <summary>
    /// A plain class with a static Create method; the test expects Singleton to return one shared
    /// instance of it.
    /// </summary>
    public class Counter { public static Counter Create() => new Counter(); }

    public class LibraryTests
    {
        /// <summary>
        /// A minimal formation with a single point at the origin, enough to test GetNoise and the
        /// gizmo renderer.
        /// </summary>
        private class Line : FormationBase
        {
            public override IEnumerable<Vector3> EvaluatePoints() { yield return Vector3.zero; }
        }

        [Fact]
        public void SingletonFindsCachesAndForgets()
        {
            Play.Start("Library");
            // Clears the cache so objects found by earlier tests cannot satisfy these lookups.
            Singleton.RemoveAll();
            var first = new GameObject("Probe").AddComponent<Probe>();
            Assert.Same(first, Singleton.Get<Probe>());
            Assert.Same(first, Singleton.GetImplementationsOf<IProbe>().Single());
            Assert.Same(Singleton.Get<Counter>(), Singleton.Get<Counter>());
            // LibraryTests is neither a scene object nor a class with a Create method, and Get
            // throws for it.
            Assert.Throws<ApplicationException>(() => Singleton.Get<LibraryTests>());
            UnityEngine.Object.DestroyImmediate(first.gameObject);
            var second = new GameObject("Probe").AddComponent<Probe>();
            // The cache still holds the destroyed first probe, which compares equal to null only
            // through Unity's overloaded ==, so Assert.Null would not pass here. Remove drops the
            // entry so the next lookup finds the second probe.
            Assert.True(Singleton.Get<Probe>() == null);
            Singleton.Remove<Probe>();
            Assert.Same(second, Singleton.Get<Probe>());
            Assert.Same(second, Singleton.Get<ProbeBase>());
            Assert.Same(second, Singleton.GetImplementationsOf<IProbe>().Single());
            Assert.Equal(new[] { typeof(Probe) }, ReflectionHelper.GetImplementationTypesOf<IProbe>());
            // For a component type with no instance in the scene, Get returns null and logs the
            // "Can't find" message checked next.
            Assert.Null(Singleton.Get<ExampleActor>());
            Assert.True(Play.Logged("Can't find unity object for _IxneNia.GenericSystems.InteractionSystem.Example.ExampleActor"));
        }

        [Fact]
        public void ListExtensionsAndEnsureInitialize()
        {
            Play.Start("Library");
            var list = new List<int> { 1, 2, 3 };
            // Trace of the list edits. [1,2,3] becomes [0,1,2,3] after adding to the front.
            // Inserting 9 before 2 gives [0,1,9,2,3]. 42 is not in the list, and the expected
            // result shows 7 placed at the front: [7,0,1,9,2,3].
            list.MrAddToFront(0);
            list.MrAddBeforeOf(2, 9);
            list.MrAddAfterOf(42, 7);
            Assert.Equal(new[] { 7, 0, 1, 9, 2, 3 }, list);
            var taken = list.MrRandomItemRemove();
            Assert.DoesNotContain(taken, list);
            Assert.Contains(list.MrRandomItem(), list);
            list.MrShuffle();
            // Shuffle must keep the same items, so sorted copies are compared after dropping the
            // removed one.
            Assert.Equal(new[] { 7, 0, 1, 9, 2, 3 }.Where(i => i != taken).OrderBy(i => i), list.OrderBy(i => i));
            new List<string> { "a", "b" }.MrPrintList("names");
            // The logged line is "List Count", the label, the count, then each item followed by a
            // comma.
            Assert.True(Play.Logged("List Count names:2 a,b,"));

            var probe = new GameObject("Probe").AddComponent<Probe>();
            probe.EnsureInitialize();
            probe.EnsureInitialize();
            // EnsureInitialize calls Initialize on every call, not only the first, so two calls
            // give 2.
            Assert.Equal(2, probe.Count);
        }

        [Fact]
        public void RandomExtensionWritesIntoTheVariable()
        {
            var i = 0; var f = 0f;
            // The extensions write their result into the receiver variable. A range of 3 to 3
            // gives 3. With the third argument false, the range 5 to 6 can only give 5, so the
            // upper bound is excluded.
            i.MrGetRandomInt(3, 3);
            Assert.Equal(3, i);
            i.MrGetRandomInt(5, 6, false);
            Assert.Equal(5, i);
            f.MrGetRandomFloat(2f, 2.5f);
            Assert.InRange(f, 2f, 2.5f);
            Assert.True(Enum.IsDefined(RandomExtension.MrGetRandomEnum<DetectionType>()));
        }

        [Fact]
        public void InstantiateTesterReleasesItsClonesIntoTheCache()
        {
            Play.Start("Library");
            CloneManager.CacheSystem = true;
            // The finally block restores the static flag even if the frames throw, so later tests
            // start with caching off.
            try { Play.Type("frames 2"); }
            finally { CloneManager.CacheSystem = false; }
            Assert.Equal(0, Engine.ErrorCount);
            // With caching on, the tester's "Enemy(Clone)" objects are expected to have left the
            // scene after two frames.
            Assert.DoesNotContain(Engine.SceneObjects(), g => g.name == "Enemy(Clone)");
        }

        [Fact]
        public void CachedTimeCloneHidesThenComesBack()
        {
            Play.Start("Library");
            Play.Type("frames 1");
            CloneManager.CacheSystem = true;
            try
            {
                var clones = new SampleCloneObject2();
                var first = clones.GetTimeDependentClone(new Vector3(1, 0, 0), 0.5f);
                // Forty frames let the 0.5 lifetime run out, and the clone is expected to be
                // deactivated rather than destroyed.
                Play.Type("frames 40");
                Assert.False(first.activeSelf);
                // The next request reuses the same object, reactivates it and moves it to the new
                // position.
                var second = clones.GetTimeDependentClone(new Vector3(2, 0, 0), 0.5f);
                Assert.Same(first, second);
                Assert.True(second.activeSelf);
                Assert.Equal(2, second.transform.position.x);
                // An id of 0 matches no clone and changes nothing; the clone's own instance ID
                // hides it.
                clones.DestroyClone(this, 0);
                Assert.True(second.activeSelf);
                clones.DestroyClone(this, second.GetInstanceID());
                Assert.False(second.activeSelf);
                Assert.Same(second, clones.GetTimeDependentClone(new Vector3(3, 0, 0), 0.5f));
                // The EventArgs form of DestroyClone frees the clone again, so GetFreeClone hands
                // back and reactivates the same object.
                clones.DestroyClone(this, EventArgs.Empty);
                Assert.Same(second, clones.GetFreeClone());
                Assert.True(second.activeSelf);
            }
            finally { CloneManager.CacheSystem = false; }
        }

        [Fact]
        public void FreeAndEventClonesGoUnderTheGivenParent()
        {
            Play.Start("Library");
            var parent = new GameObject("Parent").transform;
            // The same parent checks run with caching off and then on, so both modes must honour
            // the parent argument.
            foreach (var cache in new[] { false, true })
            {
                CloneManager.CacheSystem = cache;
                try
                {
                    var clones = new SampleCloneObject();
                    Assert.Same(parent, clones.GetFreeClone(parent).transform.parent);
                    Assert.Null(clones.GetFreeClone().transform.parent);
                    // A clone requested without a parent and then again with one must be placed
                    // under the parent again, even if the cache reuses an object.
                    Assert.Same(parent, clones.GetFreeClone(parent).transform.parent);
                    Assert.Null(clones.GetEventDependentClone().transform.parent);
                    Assert.Same(parent, clones.GetEventDependentClone(parent).transform.parent);
                    Assert.Same(parent, new SampleCloneObject().GetEventDependentClone(parent).transform.parent);
                }
                finally { CloneManager.CacheSystem = false; }
            }
        }

        [Fact]
        public void PoolManagerHandsOutAndTakesBack()
        {
            Play.Start("Library");
            // A pool of count 1 built from a Probe prefab. A second GetObject while the first
            // object is still out yields a different object.
            var pool = new _IxneNia.Scripts.PoolSystem.PoolObject().Set("prefab", Engine.Prefab("Bullet", typeof(Probe)).GetComponent<Probe>()).Set("count", 1);
            var manager = new GameObject("Pools").AddComponent<PoolManager>().Set("poolObjectList", new List<_IxneNia.Scripts.PoolSystem.PoolObject> { pool });
            manager.Initialize();
            var first = manager.GetObject<Probe>();
            Assert.True(first.gameObject.activeSelf);
            Assert.NotSame(first, manager.GetObject<Probe>());
            // HideObject deactivates the object, and the next request hands that same object back.
            // A type with no pool yields null.
            manager.HideObject(first);
            Assert.False(first.gameObject.activeSelf);
            Assert.Same(first, manager.GetObject<Probe>());
            Assert.Null(manager.GetObject<ExampleActor>());
        }

        [Fact]
        public void InstantiateManagerClonesByPrefabName()
        {
            Play.Start("Library");
            var spawner = new GameObject("Spawner");
            // Unity delays Awake and OnEnable for components added to an inactive object until it
            // is activated, so the private prefabs list is set before the manager's startup runs.
            spawner.SetActive(false);
            var manager = spawner.AddComponent<InstantiateManager>().Set("prefabs", new List<GameObject> { Engine.Prefab("Coin") });
            spawner.SetActive(true);
            var kept = manager.GetClone("Coin", manager.transform);
            // The true, 0.5 form is expected to destroy its clone within the following 40 frames.
            // An unknown prefab name yields null and exactly one logged error.
            var shrunk = manager.GetClone("Coin", true, 0.5f);
            Assert.Null(manager.GetClone("Gem", null));
            Assert.Equal(1, Engine.ErrorCount);
            Play.Type("frames 40");
            Assert.True(shrunk == null);
            Assert.Same(manager.transform, kept.transform.parent);
            // Unity destroys objects at the end of the frame, so one frame runs before checking.
            manager.DestroyClone(kept.GetInstanceID());
            Play.Type("frames 1");
            Assert.True(kept == null);
        }

        [Fact]
        public void CompletingATutorialOpensAndClosesItsObjects()
        {
            Play.Start("Library");
            var tutorial = new GameObject("Tutorial").AddComponent<IdleTutorial>();
            GameObject reveal = new GameObject("Reveal"), hint = new GameObject("Hint");
            var fired = 0;
            var item = new IdleTutorialItem { tutorial = tutorial, objectsToOpen = new List<GameObject> { reveal }, objectsToClose = new List<GameObject> { hint }, OnTutorialComplete = new UnityEngine.Events.UnityEvent() };
            item.OnTutorialComplete.AddListener(() => fired++);
            var manager = new GameObject("Tutorials").AddComponent<IdleTutorialManager>().Set("tutorialItemList", new List<IdleTutorialItem> { item });
            // Initialize is expected to leave the objects to open inactive until the tutorial
            // completes.
            manager.Initialize();
            Assert.False(reveal.activeSelf);
            // TutorialComplete is invoked by name. It opens reveal, closes hint and fires the
            // event exactly once.
            Engine.Call(tutorial, "TutorialComplete");
            Assert.True(reveal.activeSelf);
            Assert.False(hint.activeSelf);
            Assert.Equal(1, fired);
        }

        [Fact]
        public void SpawnRateTestDrawsEachCycleInItsRatio()
        {
            Play.Start("Library");
            Play.Type("frames 20");
            // Twenty frames of the scene's SpawnRate test are expected to log that count line
            // exactly twice.
            Assert.Equal(2, Engine.Log.Count(l => l.Contains("SpawnRate counts 5, 3, 2 of 10")));
        }

        [Fact]
        public void SpawnRateTakesAndGivesBackWithinTheShare()
        {
            // A total of 10 with index 0 holding a 0.5 share allows 5. A request for 8 is capped
            // at 5, and a further request for 1 fails because the share is used up.
            var rate = new SpawnRate(10, 0.5f, 0.5f);
            Assert.True(rate.TryGetSpecificCount(0, 8, out var taken));
            Assert.Equal(5, taken);
            Assert.False(rate.TryGetSpecificCount(0, 1, out _));
            // Only 5 were taken, so giving back 6 fails and giving back 2 succeeds.
            Assert.False(rate.TryGiveBack(0, 6));
            Assert.True(rate.TryGiveBack(0, 2));
            // Seven draws must each be index 0 or 1.
            Assert.All(Enumerable.Range(0, 7).Select(_ => rate.Get()), i => Assert.Contains(i, new[] { 0, 1 }));
            Assert.Equal(1, rate.Get(0, 100, 0));
            rate.SetNewRatio(0, 0, 100);
            Assert.Equal(2, rate.GetWithRatio());
            // A SpawnRate built with a single share rejects a request for index 1.
            Assert.False(new SpawnRate(3, 1f).TryGetSpecificCount(1, 1, out _));
        }

        [Fact]
        public void ExampleActorHandlesCoinsAndObstacles()
        {
            Play.Start("Library");
            var actor = new GameObject("Actor").AddComponent<ExampleActor>();
            actor.OnInteractionEnter(DetectionType.Coin, new GameObject("Coin"));
            actor.OnInteractionEnter(DetectionType.Obstacle, new GameObject("Wall"));
            Assert.True(Play.Logged("Actor collected coin Coin"));
            Assert.True(Play.Logged("Actor hit obstacle Wall"));
        }

        [Fact]
        public void FormationNoiseAndTargetsFollowingTheirSlot()
        {
            Play.Start("Library");
            var formation = new GameObject("Formation").AddComponent<Line>();
            // Twenty samples check that noise stays within ±0.4 on x and z and is zero on y.
            for (var i = 0; i < 20; i++)
            {
                var n = formation.GetNoise(Vector3.one);
                Assert.InRange(n.x, -0.4f, 0.4f);
                Assert.InRange(n.z, -0.4f, 0.4f);
                Assert.Equal(0, n.y);
            }
            // The renderer gets a MainCamera-tagged camera and a formation moved to (10, 0, 5)
            // with hasChanged set. After OnDrawGizmos, the Gizmos matrix is expected to map the
            // origin to that position.
            new GameObject("Camera").AddComponent<Camera>().tag = "MainCamera";
            var gizmos = formation.gameObject.AddComponent<FormationRenderer>();
            gizmos.Formation = formation;
            formation.transform.position = new Vector3(10, 0, 5);
            formation.transform.hasChanged = true;
            Engine.Call(gizmos, "OnDrawGizmos");
            Assert.Equal(10, Gizmos.matrix.MultiplyPoint3x4(Vector3.zero).x, 3);
            Assert.Equal(5, Gizmos.matrix.MultiplyPoint3x4(Vector3.zero).z, 3);
            var target = new GameObject("Soldier").AddComponent<FormationTarget>();
            target.MoveSpeed = 5;
            target.FollowPos = new Vector3(10, 0, 0);
            target.UpdateFormationPosition = true;
            // At MoveSpeed 5, the target is expected to close to between 9.9 and 10 on x within
            // 120 frames. Kill destroys it after one more frame.
            Play.Type("frames 120");
            Assert.InRange(target.transform.position.x, 9.9f, 10f);
            target.Kill();
            Play.Type("frames 1");
            Assert.True(target == null);
        }

        [Fact]
        public void MarkerFormulasDictionaryAndDotChecks()
        {
            // Map scales 5 from the range 0 to 10 into 0 to 100, giving 50.
            Assert.Equal(50, Formula.Map(5, 0, 10, 0, 100));
            Assert.Equal(101.52f, Formula.SquareRoot(100, 1), 1);
            var top = Formula.SmoothCurve(new Vector2(0, 0), new Vector2(10, 0), 4, 0.5f);
            Assert.Equal(6, top.x, 3);
            Assert.Equal(0, top.y, 3);

            var dict = new SerializedDictionary<string, int> { ["a"] = 1, ["b"] = 2 };
            // Serializing, removing "a", serializing again and then deserializing must leave only
            // "b". The second serialize therefore rewrites the stored entries rather than keeping
            // the removed one.
            dict.OnBeforeSerialize();
            dict.Remove("a");
            dict.OnBeforeSerialize();
            dict.OnAfterDeserialize();
            Assert.Equal(new Dictionary<string, int> { ["b"] = 2 }, dict);

            Play.Start("Library");
            var you = new GameObject("You").transform;
            var target = new GameObject("Target").transform;
            target.position = new Vector3(-1, 0, 1);
            // The first target position counts as both in front and on the left. The second has
            // positive z yet is counted as neither.
            Assert.True(you.CheckInFront(target));
            Assert.True(you.CheckInLeft(target));
            target.position = new Vector3(2, 0, 0.5f);
            Assert.False(you.CheckInFront(target));
            Assert.False(you.CheckInLeft(target));
        }

        [Fact]
        public void EpicToonFxFadesRandomizesAndRotates()
        {
            Play.Start("Library");
            Play.Type("frames 30");
            // After 30 frames the light is expected at about half intensity, the pitch within 0.9
            // to 1.1, and the rotation at y 45. After 32 more frames the explosion light is gone.
            Assert.InRange(Play.Find<Light>().intensity, 0.45f, 0.55f);
            Assert.InRange(Play.Find<ETFXPitchRandomizer>().GetComponent<AudioSource>().pitch, 0.9f, 1.1f);
            Assert.Equal(45, Play.Find<ETFXRotation>().transform.eulerAngles.y, 0);
            Play.Type("frames 32");
            Assert.Null(GameObject.Find("Explosion Light"));
        }

        [Fact]
        public void ElephantDataReadsFromJson()
        {
            // JsonUtility fills public fields by name, including nested objects and arrays.
            var compliance = JsonUtility.FromJson<Compliance>("{\"blocked\":{\"is_blocked\":true,\"title\":\"Blocked\"}}");
            Assert.True(compliance.blocked.is_blocked);
            Assert.Equal("Blocked", compliance.blocked.title);
            var queue = JsonUtility.FromJson<QueueData>("{\"queue\":[{\"url\":\"u\",\"tryCount\":2}]}");
            Assert.Equal(2, queue.queue.Single().tryCount);
        }

        [Fact]
        public void DebugToolLogsByTypeAndColour()
        {
            Play.Start("Library");
            "plain".Debug();
            "careful".Debug(LogType.Warning);
            42.Debug(Color.red, LogType.Error);
            // A plain log line ends in "] " before the text. Warnings and errors carry a type
            // prefix, and a colour wraps the text in a rich-text color tag, red giving #FF0000.
            Assert.True(Play.Logged("] plain"));
            Assert.True(Play.Logged("warning: careful"));
            Assert.True(Play.Logged("error: <color=#FF0000>42</color>"));
        }

        [Fact]
        public void PlatformAddsComManagerThatReportsTheSession()
        {
            Play.Start("Library");
            // One frame is enough for the platform to add the ComManager. Losing application focus
            // makes it log its session data as JSON.
            Play.Type("frames 1");
            Assert.NotNull(ComManager.Instance);
            Engine.Call(ComManager.Instance, "OnApplicationFocus", false);
            Assert.True(Play.Logged("ComManager session {\"app_id\":\"library-app\",\"player_id\":\"stand-in-device\""));
            Assert.True(Play.Logged("\"os_type\":\"android\",\"version\":\"1.0\"}"));
        }

        [Fact]
        public void FacebookLogViewKeepsTheNewestFirst()
        {
            // The log view type is found through reflection in ComManager's assembly. Its static
            // AddLog puts each new entry first in the private static events list.
            var logView = typeof(ComManager).Assembly.GetType("Facebook.Unity.Example.LogView");
            logView.GetMethod("AddLog").Invoke(null, new object[] { "first" });
            logView.GetMethod("AddLog").Invoke(null, new object[] { "second" });
            var events = (IList<string>)logView.GetField("events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Equal(new[] { "second", "first" }, events.Take(2));
        }

        [Fact]
        public void SwipeReportsItsDirectionAndTestInputLogsClicks()
        {
            Play.Start("Game");
            Play.Type("frames 5");
            var input = new GameObject("Swipe");
            var swipe = input.AddComponent<_IxneNia.Scripts.Input.SwipeInputController>();
            input.AddComponent<_IxneNia.Scripts.Input.TestInput>();
            // A drag from y 900 to y 1400 at the same x is read as an upward swipe. After a
            // disable and enable cycle, a drag toward a smaller x reads as left. TestInput logs
            // "Click".
            Play.Type("frames 1", "touch 540 900", "drag 540 1400", "release", "frames 3");
            Assert.Equal(_IxneNia.Scripts.Input.SwipeInputController.SwipeType.Up, swipe.Swipe);
            swipe.enabled = false;
            swipe.enabled = true;
            Play.Type("touch 540 900", "drag 100 900", "release", "frames 3");
            Assert.Equal(_IxneNia.Scripts.Input.SwipeInputController.SwipeType.Left, swipe.Swipe);
            Assert.True(Play.Logged("] Click"));
        }

        [Fact]
        public void BannerShowsItsRoot()
        {
            Play.Start("Library");
            Play.Type("frames 1");
            Assert.True(GameObject.Find("Banner Root").activeSelf);
            // Under this host, the banner reports Android and not iOS.
            Assert.True(Banner.Android());
            Assert.False(Banner.iOS());
        }
    }
}
