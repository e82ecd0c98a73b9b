/*
 * Keeps an arena stocked with add and multiply collectables inside the XZ bounds of a box
 * collider. Awake reads those bounds, Start places an initial batch, and Update then tops the
 * arena up on a timer. Every item made is kept in a pool list for reuse once inactive, while a
 * dictionary keyed by grid cell holds only uncollected items, so its count is what the cap is
 * checked against. Each item is also registered with the game manager under its collider's
 * instance id.
 */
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
		/// <summary>
		/// Every item made here, active or not; Spawn searches it for inactive ones to reuse.
		/// </summary>
		private System.Collections.Generic.List<IOCollectable> _spawnedCollectables;
		/// <summary>
		/// Uncollected items by integer XZ cell; RemoveSpawnedCollectable drops entries, so Count
		/// is the live total.
		/// </summary>
		private System.Collections.Generic.Dictionary<System.ValueTuple<int, int>, IOCollectable> _spawnedCollectablePossesDict;
		private const int MaxSpawnCollectables = 100;
		private float _spawnTimer;
		private const float SpawnTimeLimit = 0.1f;
		private bool _spawnRoutineStarted;
		private UnityEngine.Transform _mTransform;

		public float XMaxBound { get; private set; }
		public float XMinBound { get; private set; }
		public float ZMaxBound { get; private set; }
		public float ZMinBound { get; private set; }

		private void Awake()
		{
			this._mTransform = base.transform;
			this._spawnedCollectables = new System.Collections.Generic.List<IOCollectable>();
			this._spawnedCollectablePossesDict = new System.Collections.Generic.Dictionary<System.ValueTuple<int, int>, IOCollectable>();
			// The bounds are read once, so later changes to the collider do not move the spawn
			// area.
			UnityEngine.Bounds area = this.spawnAreaCollider.bounds;
			this.XMaxBound = area.max.x;
			this.XMinBound = area.min.x;
			this.ZMaxBound = area.max.z;
			this.ZMinBound = area.min.z;
		}

		private void Start()
		{
			this.SpawnInitCollectables();
			this._spawnRoutineStarted = true;
		}

		private void Update()
		{
			this.SpawnCollectables();
		}

		private void OnDisable()
		{
			this._spawnRoutineStarted = false;
		}

		/// <summary>
		/// The arena starts with half of the cap; the rest comes one item every SpawnTimeLimit.
		/// </summary>
		private void SpawnInitCollectables()
		{
			// With a cap of 100 this places 50 items.
			for (int i = 0; i < MaxSpawnCollectables / 2; i++)
			{
				this.SpawnRandomCollectable();
			}
		}

		private void SpawnCollectables()
		{
			if (!this._spawnRoutineStarted) return;
			this._spawnTimer += UnityEngine.Time.deltaTime;
			// Resetting to zero rather than subtracting allows at most one spawn per frame: at 60
			// fps about six frames pass 0.1 s, so roughly ten items a second until 100 are live.
			if (this._spawnTimer < SpawnTimeLimit) return;
			this._spawnTimer = 0f;
			if (this._spawnedCollectablePossesDict.Count < MaxSpawnCollectables)
			{
				this.SpawnRandomCollectable();
			}
		}

		/// <summary>
		/// One item in five multiplies.
		/// </summary>
		private void SpawnRandomCollectable()
		{
			// Random.value below 0.8 picks the add prefab.
			IOCollectable collectable = UnityEngine.Random.value < 0.8f ? this.SpawnAddCollectable() : this.SpawnMultiplyCollectable();
			this.AddCollectable(collectable);
		}

		private IOCollectable SpawnAddCollectable()
		{
			return this.Spawn(this.addCollectablePrefab);
		}

		private IOCollectable SpawnMultiplyCollectable()
		{
			return this.Spawn(this.multiplyCollectablePrefab);
		}

		/// <summary>
		/// A collected item of the same type goes back to the arena before a new one is made.
		/// </summary>
		private IOCollectable Spawn(IOCollectable prefab)
		{
			// The 0.5 inset keeps items half a unit inside each edge.
			UnityEngine.Vector3 position = this.GetRandomSpawnPosition(0.5f);
			IOCollectable collectable = this._spawnedCollectables.Find(c => !c.gameObject.activeSelf && c.CollectableType == prefab.CollectableType);
			if (collectable == null)
			{
				return UnityEngine.Object.Instantiate(prefab, position, UnityEngine.Quaternion.identity, this._mTransform);
			}
			collectable.transform.position = position;
			collectable.gameObject.SetActive(true);
			return collectable;
		}

		/// <summary>
		/// A free cell of the XZ grid inside the spawn area, offsetVal away from its edges.
		/// </summary>
		public UnityEngine.Vector3 GetRandomSpawnPosition(float offsetVal = 0f)
		{
			UnityEngine.Vector3 position;
			// Rerolls until the floored x and z name a cell with no uncollected item; a point at
			// (3.7, y, -0.2) tests cell (3, -1).
			do
			{
				position = new UnityEngine.Vector3(UnityEngine.Random.Range(this.XMinBound + offsetVal, this.XMaxBound - offsetVal), this._mTransform.position.y,
					UnityEngine.Random.Range(this.ZMinBound + offsetVal, this.ZMaxBound - offsetVal));
			}
			while (this._spawnedCollectablePossesDict.ContainsKey(new System.ValueTuple<int, int>(UnityEngine.Mathf.FloorToInt(position.x), UnityEngine.Mathf.FloorToInt(position.z))));
			return position;
		}

		/// <summary>
		/// Registers the item under its collider's id until it is collected.
		/// </summary>
		public void AddCollectable(IOCollectable collectable)
		{
			if (!this._spawnedCollectables.Contains(collectable))
			{
				this._spawnedCollectables.Add(collectable);
			}
			collectable.InstanceID = collectable.GetComponent<UnityEngine.Collider>().GetInstanceID();
			IOGameManager.Instance.Collectables[collectable.InstanceID] = collectable;
			// Only items with status Exist take a grid cell and listen for collection; others are
			// just registered with the game manager.
			if (collectable.GetCollectableStatus() == CollectableStatus.Exist)
			{
				this._spawnedCollectablePossesDict[collectable.XZPos] = collectable;
				collectable.OnCollected += this.RemoveSpawnedCollectable;
			}
		}

		private void RemoveSpawnedCollectable(IOCollectable collectable)
		{
			// Frees the cell for GetRandomSpawnPosition and lowers the count SpawnCollectables
			// compares with the cap; the object stays in the pool list.
			this._spawnedCollectablePossesDict.Remove(collectable.XZPos);
		}
	}
}
