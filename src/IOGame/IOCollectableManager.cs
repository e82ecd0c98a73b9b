namespace IOGame
{
	public class IOCollectableManager : UnityEngine.MonoBehaviour
	{
		[UnityEngine.SerializeField]
		private IOCollectable addCollectablePrefab;
		[UnityEngine.SerializeField]
		private IOCollectable multiplyCollectablePrefab;
		[UnityEngine.SerializeField]
		private UnityEngine.BoxCollider spawnAreaCollider;
		private System.Collections.Generic.List<IOCollectable> _spawnedCollectables;
		/// <summary>
		/// Dictionary keys are unique, so each (int, int) pair can map to at most one collectable
		/// at a time.
		/// </summary>
		private System.Collections.Generic.Dictionary<System.ValueTuple<int, int>, IOCollectable> _spawnedCollectablePossesDict;
		/// <summary>
		/// A compile-time constant, so changing the cap of 100 means rebuilding every assembly that
		/// reads it.
		/// </summary>
		private const int MaxSpawnCollectables = 100;
		private float _spawnTimer;
		/// <summary>
		/// A compile-time constant of 0.1, compared against the float _spawnTimer.
		/// </summary>
		private const float SpawnTimeLimit = 0.1f;
		private bool _spawnRoutineStarted;
		private UnityEngine.Transform _mTransform;

		/// <summary>
		/// The bounds are public to read, but only this class can set them.
		/// </summary>
		public float XMaxBound { get; private set; }
		public float XMinBound { get; private set; }
		public float ZMaxBound { get; private set; }
		public float ZMinBound { get; private set; }

		private void Awake()
		{
		}

		private void Start()
		{
		}

		private void OnDisable()
		{
		}

		private void SpawnInitCollectables()
		{
		}

		private void SpawnCollectables()
		{
		}

		private void SpawnRandomCollectable()
		{
		}

		private IOCollectable SpawnAddCollectable()
		{
			return null;
		}

		private IOCollectable SpawnMultiplyCollectable()
		{
			return null;
		}

		public UnityEngine.Vector3 GetRandomSpawnPosition(float offsetVal = 0f)
		{
			return default(UnityEngine.Vector3);
		}

		private void AddSpawnedCollectable(IOCollectable collectable)
		{
		}

		private void RemoveSpawnedCollectable(IOCollectable collectable)
		{
		}
	}
}
