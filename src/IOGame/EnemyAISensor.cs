/*
 * Tracks the rival characters inside a trigger sphere on a child of a character, and keeps the
 * nearest rival with a higher number and the nearest with a lower number than the owner. Trigger
 * enter and exit map a collider to its NumberedCharacter and look it up by instance id through
 * IOGameManager. The character is then added to or removed from the detected list. Each real
 * change recomputes the nearest rivals and then raises an event. Update drops destroyed or
 * deactivated rivals, since they leave without an exit callback. Awake must run first, because it
 * creates the list and caches the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IOGame
{
	public class EnemyAISensor : MonoBehaviour
	{
		/// <summary>
		/// Rivals now inside the sphere, held without duplicates.
		/// </summary>
		private List<NumberedCharacter> _detectedEnemies;

		private readonly List<IOCollectable> _detectedCollectables;

		private IOPlayer _player;

		private Transform _parent;

		private int parentID;

		/// <summary>
		/// Recomputed by EnemyDetectionSetter after every change to the list, and null when no
		/// rival qualifies.
		/// </summary>
		private NumberedCharacter _nearestHighLevelEnemy;

		private NumberedCharacter _nearestLowLevelEnemy;

		private IOCollectable _nearestCollectable;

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

		/// <summary>
		/// Refreshed from the parent's Number only when the nearest rivals are recomputed, so it
		/// reflects the last change rather than the live value.
		/// </summary>
		public int CurrentNumberLevel { get; set; }

		public float BodyScale { get; set; }

		/// <summary>
		/// Raised after the list and the nearest rivals are updated, so handlers already see the
		/// new values.
		/// </summary>
		public event Action OnNewDetectionAdded;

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

		public bool ShowGizmoWires { get; set; }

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

		/// <summary>
		/// Needs a parent object, which is the owning character, and a SphereCollider on this same
		/// object.
		/// </summary>
		private void Awake()
		{
			_detectedEnemies = new List<NumberedCharacter>();
			_parent = transform.parent;
			parentID = _parent.GetInstanceID();
			sensorCollider = GetComponent<SphereCollider>();
		}

		public bool HasCollectableDetected { get; private set; }

		/// <summary>
		/// A character that died leaves the sensor without an exit.
		/// </summary>
		private void Update()
		{
			// Unity's overloaded null check also catches destroyed objects; the nearest rivals are
			// recomputed only if something was removed, and no OnDetectionRemoved event fires on
			// this path.
			if (_detectedEnemies.RemoveAll(e => e == null || !e.gameObject.activeInHierarchy) > 0) EnemyDetectionSetter();
		}

		/// <summary>
		/// The nearest detected rivals with a higher and a lower number than the sensor's owner.
		/// </summary>
		private void EnemyDetectionSetter()
		{
			// Rivals with the same number as the owner fall into neither group; for example, with
			// an owner of 5 and rivals of 3, 5 and 8, the high rival is 8, the low rival is 3 and
			// the 5 is ignored.
			CurrentNumberLevel = _parent.GetComponent<NumberedCharacter>().Number;
			_nearestHighLevelEnemy = Nearest(_detectedEnemies.Where(e => e.Number > CurrentNumberLevel));
			_nearestLowLevelEnemy = Nearest(_detectedEnemies.Where(e => e.Number < CurrentNumberLevel));
			_hasDetectedHighLevelEnemy = _nearestHighLevelEnemy != null;
			_hasDetectedLowLevelEnemy = _nearestLowLevelEnemy != null;
		}

		private NumberedCharacter Nearest(IEnumerable<NumberedCharacter> characters)
		{
			// Measures distance to the owner, not to the sensor; FirstOrDefault gives null on an
			// empty set, and ties keep list order because OrderBy is stable.
			return characters.OrderBy(e => Vector3.Distance(e.transform.position, _parent.position)).FirstOrDefault();
		}

		public bool TryToGetRandomCollectable(out IOCollectable collectable)
		{
			collectable = null;
			return false;
		}

		private void OnTriggerEnter(Collider other)
		{
			// Only a rival's body counts, not its sensor or pickup range.
			var character = other.GetComponentInParent<NumberedCharacter>();
			// Ignores any collider that is not the character's CollectibleEntityCollider, such as
			// its sensor, and also ignores the owner itself.
			if (character == null || character.CollectibleEntityCollider != other || character.transform == _parent) return;
			if (character.IsPlayer) PlayerTriggerEnterCheck(character.InstanceID);
			else OtherEnemyTriggerEnterCheck(character.InstanceID);
		}

		private void OnTriggerExit(Collider other)
		{
			var character = other.GetComponentInParent<NumberedCharacter>();
			// Uses the same filter as enter, so every exit matches an accepted enter.
			if (character == null || character.CollectibleEntityCollider != other || character.transform == _parent) return;
			if (character.IsPlayer) PlayerTriggerExitCheck(character.InstanceID);
			else OtherEnemyTriggerExitCheck(character.InstanceID);
		}

		private void OtherEnemyTriggerEnterCheck(int id)
		{
			// An id the game manager cannot resolve is ignored.
			var enemy = IOGameManager.Instance.GetCharacterByID(id);
			if (enemy != null) AddEnemy(enemy);
		}

		private void CollectableTriggerEnterCheck(int id)
		{
		}

		private void PlayerTriggerEnterCheck(int id)
		{
			// The cast gives null if the registered character is not an IOPlayer, and the call
			// then does nothing.
			var player = IOGameManager.Instance.GetCharacterByID(id) as IOPlayer;
			if (player == null) return;
			// The player is stored as Player and also joins the list, so it competes for nearest
			// rival like any other.
			SetPlayer(player);
			AddEnemy(player);
		}

		private void OtherEnemyTriggerExitCheck(int id)
		{
			var enemy = IOGameManager.Instance.GetCharacterByID(id);
			if (enemy != null) RemoveEnemy(enemy);
		}

		private void CollectableTriggerExitCheck(int id)
		{
		}

		private void PlayerTriggerExitCheck(int id)
		{
			var player = IOGameManager.Instance.GetCharacterByID(id) as IOPlayer;
			if (player == null) return;
			ForgetPlayer(player);
			RemoveEnemy(player);
		}

		private void AddEnemy(NumberedCharacter enemy)
		{
			// The duplicate check makes a repeated enter a no-op, so events fire only on real
			// changes.
			if (_detectedEnemies.Contains(enemy)) return;
			_detectedEnemies.Add(enemy);
			EnemyDetectionSetter();
			FireOnNewDetectionAdded();
		}

		private void RemoveEnemy(NumberedCharacter enemy)
		{
			// Remove returns false for an unknown rival, which skips both the recompute and the
			// event.
			if (!_detectedEnemies.Remove(enemy)) return;
			EnemyDetectionSetter();
			FireOnDetectionRemoved();
		}

		private void AddCollectable(IOCollectable collectable)
		{
		}

		private void RemoveCollectable(IOCollectable collectable)
		{
		}

		private void SetPlayer(IOPlayer player)
		{
			_player = player;
			_isPlayerDetected = true;
		}

		private void ForgetPlayer(IOPlayer player)
		{
			// Clears the player whatever argument is passed.
			_player = null;
			_isPlayerDetected = false;
		}

		public void SetRadius(float radius)
		{
			// Rivals already inside stay listed until Unity reports their exit.
			sensorCollider.radius = radius;
		}
	}
}
