using System;
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame;
using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Runs one IO match: its state, the registries of characters and collectables (keyed by the
    /// ids their colliders report), the current level index and the helpers the enemies think with.
    /// The match is set up at Start and begins with the player's first move.
    /// </summary>
    public class IOGameManager : MonoBehaviour
    {
        [SerializeField] private GameObject ioModelGameObject;
        public IOCameraChanger cameraManager;
        public IOInputManager inputManager;

        public static IOGameManager Instance { get; private set; }
        public event Action<IOGameState> OnStateUpdated;
        public bool gameIsFinished;
        public IOGameState CurrentGameState { get; private set; }
        public int CurrentLevelIndex => PrefConstants.CurrentIOLevelIndex;
        public GameObject IoModelGameObject => ioModelGameObject;
        public IOUtilsController UtilsController { get; private set; }
        public Dictionary<int, NumberedCharacter> Characters { get; } = new Dictionary<int, NumberedCharacter>();
        public Dictionary<int, IOCollectable> Collectables { get; } = new Dictionary<int, IOCollectable>();

        private void Awake()
        {
            Instance = this;
            UtilsController = new IOUtilsController(this);
            PrefConstants.CurrentIOLevelIndex = PlayerPrefs.GetInt(PrefConstants.IO_Level_Index, PrefConstants.IO_Level_Index_Default);
        }

        private void Start()
        {
            SetState(IOGameState.Init);
            foreach (var enemy in FindObjectsOfType<IOEnemy>()) enemy.Init();
            EventManager.Emit(InGameEventType.OnLevelWillBeStarted.ToString());
        }

        public void StartGame() => SetState(IOGameState.InGame);

        public void SetState(IOGameState state)
        {
            CurrentGameState = state;
            gameIsFinished = state == IOGameState.Ended;
            OnStateUpdated?.Invoke(state);
        }

        /// <summary>
        /// A character stays in the registry while it lives.
        /// </summary>
        public void AddCharacter(NumberedCharacter character)
        {
            Characters[character.InstanceID] = character;
            character.OnDie += dead => Characters.Remove(dead.InstanceID);
        }

        public NumberedCharacter GetCharacterByID(int id) => Characters.TryGetValue(id, out var character) ? character : null;

        public IOCollectable GetCollectableByID(int id) => Collectables[id];
    }

    /// <summary>
    /// The input the IO characters are steered with: the on-screen joystick.
    /// </summary>
    [Serializable]
    public class IOInputManager
    {
        public global::Joystick inputBase;
        public Type Joystick => typeof(global::Joystick);
    }

    public class IOUtilsController
    {
        public IOUtilsController(IOGameManager manager)
        {
            VelocityCalculator = new IOVelocityCalculator(manager);
            CollectableController = new IOCollectableController(manager);
        }

        public IOVelocityCalculator VelocityCalculator { get; }
        public IOCollectableController CollectableController { get; }
    }

    /// <summary>
    /// Rates what an enemy's sensor sees: 1 nothing to fear or hunt (collect), 2 a smaller rival
    /// close by (chase) and 3 one farther off, 4 a bigger rival (flee), 6 no rival left (immortal).
    /// </summary>
    public class IOVelocityCalculator
    {
        private readonly IOGameManager _manager;

        public IOVelocityCalculator(IOGameManager manager) => _manager = manager;

        public int GetVelocityLevel(IOEnemy enemy)
        {
            if (_manager.Characters.Values.All(c => c == enemy)) return 6;
            var detected = enemy.DetectedOnes.Where(c => c != null && c.gameObject.activeInHierarchy).ToList();
            if (detected.Any(c => c.Number > enemy.Number)) return 4;
            var prey = detected.Where(c => c.Number < enemy.Number).ToList();
            if (prey.Count == 0) return 1;
            return prey.Min(c => Vector3.Distance(c.transform.position, enemy.transform.position)) <= enemy.SensorRadius / 2 ? 2 : 3;
        }
    }

    /// <summary>
    /// Finds collectables and smaller rivals for the enemies.
    /// </summary>
    public class IOCollectableController
    {
        private readonly IOGameManager _manager;

        public IOCollectableController(IOGameManager manager) => _manager = manager;

        public IOCollectable FindCollectable(int numberLevel, Vector3 position) => Nearest(Existing(), position);

        /// <summary>
        /// The nearest collectable on the rival's side of the position (toward) or away from it.
        /// </summary>
        public IOCollectable FindCollectableByInterval(NumberedCharacter rival, Vector3 position, bool toward)
        {
            if (rival == null) return FindCollectable(0, position);
            var rivalPosition = rival.transform.position;
            var rivalDistance = Vector3.Distance(position, rivalPosition);
            return Nearest(Existing().Where(c => Vector3.Distance(c.transform.position, rivalPosition) < rivalDistance == toward), position);
        }

        /// <summary>
        /// How many living rivals the character can eat.
        /// </summary>
        public int GetEnemiesCollectableCount(NumberedCharacter lowEnemy, NumberedCharacter character) =>
            _manager.Characters.Values.Count(c => c != character && c.Number < character.Number);

        public bool HaveEnemyCollectableByCount(NumberedCharacter lowEnemy, NumberedCharacter character) =>
            GetEnemiesCollectableCount(lowEnemy, character) > 0;

        /// <summary>
        /// The nearest living rival whose number is at most numberLevel.
        /// </summary>
        public NumberedCharacter FindEnemyByLevel(int numberLevel, GameObject self) =>
            Nearest(_manager.Characters.Values.Where(c => c.gameObject != self && c.Number <= numberLevel), self.transform.position);

        private IEnumerable<IOCollectable> Existing() =>
            _manager.Collectables.Values.Where(c => c.GetCollectableStatus() == CollectableStatus.Exist);

        private static T Nearest<T>(IEnumerable<T> candidates, Vector3 position) where T : Component =>
            candidates.OrderBy(c => Vector3.Distance(c.transform.position, position)).FirstOrDefault();
    }
}
