using System;
using System.Collections.Generic;
using UnityEngine;

namespace IOGame
{
	public class EnemyAISensor : MonoBehaviour
	{
		private List<NumberedCharacter> _detectedEnemies;

		private readonly List<IOCollectable> _detectedCollectables;

		private IOPlayer _player;

		private Transform _parent;

		private int parentID;

		private NumberedCharacter _nearestHighLevelEnemy;

		private NumberedCharacter _nearestLowLevelEnemy;

		private IOCollectable _nearestCollectable;

		/// <summary>
		/// Serialized but hidden, so the reference is kept in the scene or prefab but cannot be
		/// edited in the Inspector.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		private SphereCollider sensorCollider;

		private IOCollectableManager _collectableManager;

		private bool _isPlayerDetected;

		private bool _hasDetectedHighLevelEnemy;
		private bool _hasDetectedLowLevelEnemy;

		public List<NumberedCharacter> DetectedEnemies
		{
			get { return _detectedEnemies; }
		}

		public List<IOCollectable> DetectedCollectables
		{
			get { return _detectedCollectables; }
		}

		public IOPlayer Player
		{
			get { return _player; }
		}

		public NumberedCharacter NearestHighLevelEnemy
		{
			get { return _nearestHighLevelEnemy; }
		}

		public NumberedCharacter NearestLowLevelEnemy
		{
			get { return _nearestLowLevelEnemy; }
		}

		public IOCollectable NearestCollectable
		{
			get { return _nearestCollectable; }
		}

		public int CurrentNumberLevel { get; set; }

		public float BodyScale { get; set; }

		public event Action OnNewDetectionAdded;

		/// <summary>
		/// The null-conditional invoke means firing with no subscribers does nothing. Each Fire
		/// method below follows the same rule.
		/// </summary>
		private void FireOnNewDetectionAdded()
		{
			this.OnNewDetectionAdded?.Invoke();
		}

		public event Action OnDetectionRemoved;

		private void FireOnDetectionRemoved()
		{
			this.OnDetectionRemoved?.Invoke();
		}

		public event Action OnNewCollectableAdded;

		private void FireOnNewCollectableAdded()
		{
			this.OnNewCollectableAdded?.Invoke();
		}

		public event Action OnCollectableRemoved;

		private void FireOnCollectableRemoved()
		{
			this.OnCollectableRemoved?.Invoke();
		}

		public bool Enabled { get; set; }

		public bool HasDetectedHighLevelEnemy
		{
			get
			{
				return _hasDetectedHighLevelEnemy;
			}
		}

		public bool HasDetectedLowLevelEnemy
		{
			get
			{
				return _hasDetectedLowLevelEnemy;
			}
		}

		private void Awake()
		{
		}

		public bool HasCollectableDetected { get; private set; }

		private void Update()
		{
		}

		private void EnemyDetectionSetter()
		{
		}

		public bool TryToGetRandomCollectable(out IOCollectable collectable)
		{
			// Callers must handle a false result. As written, this always returns false and sets
			// the out value to null, so it never reports a collectable.
			collectable = null;
			return false;
		}

		/// <summary>
		/// Unity calls this and OnTriggerExit only for trigger colliders, and only when at least
		/// one side of the contact has a Rigidbody.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
		}

		private void OnTriggerExit(Collider other)
		{
		}

		private void OtherEnemyTriggerEnterCheck(int id)
		{
		}

		private void CollectableTriggerEnterCheck(int id)
		{
		}

		private void PlayerTriggerEnterCheck(int id)
		{
		}

		private void OtherEnemyTriggerExitCheck(int id)
		{
		}

		private void CollectableTriggerExitCheck(int id)
		{
		}

		private void PlayerTriggerExitCheck(int id)
		{
		}

		private void AddEnemy(NumberedCharacter enemy)
		{
		}

		private void RemoveEnemy(NumberedCharacter enemy)
		{
		}

		private void AddCollectable(IOCollectable collectable)
		{
		}

		private void RemoveCollectable(IOCollectable collectable)
		{
		}

		private void SetPlayer(IOPlayer player)
		{
		}

		private void ForgetPlayer(IOPlayer player)
		{
		}

		/// <summary>
		/// Public entry for resizing the detection range. The range itself comes from the
		/// serialized sphere collider.
		/// </summary>
		public void SetRadius(float radius)
		{
		}
	}
}
