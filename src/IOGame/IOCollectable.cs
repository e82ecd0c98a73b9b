/*
 * A base for a pickup that shows a count, takes a color each time it is enabled and, once
 * collected, flies to a target and switches itself off. Collecting passes the item to the
 * collector's CollectNumber. GetCollect then marks it Collected, raises OnCollected and starts a
 * 0.3-second tween. When the tween ends it clears the subscribers and deactivates the object, and
 * OnEnable later restores the Exist status and active state.
 */
using System;
using System.Collections;
using _IxneNia.Scripts.Helpers;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace IOGame
{
	public abstract class IOCollectable : MonoBehaviour, IMarkerObject
	{
		public event Action<IOCollectable> OnCollected;

		public int CollectableCount
		{
			get
			{
				return this.collectableCount;
			}
		}

		public int InstanceID { get; set; }

		public virtual IOCollectableType CollectableType { get; }

		public ValueTuple<int, int> XZPos { get; private set; }

		public bool IsActive
		{
			get
			{
				return this._isActive;
			}
		}

		public CollectableStatus GetCollectableStatus()
		{
			return this._status;
		}

		public bool GetIsStrategic()
		{
			return this.isStrategic;
		}

		/// <summary>
		/// The player collects it.
		/// </summary>
		public void Collect()
		{
			this.CollectBehaviour(IOPlayer.Instance, IOPlayer.Instance.CollectableTarget);
		}

		/// <summary>
		/// The collector's number takes this item's value, then the item flies to the target, the
		/// collector itself when no target is given.
		/// </summary>
		public void CollectBehaviour(NumberedCharacter collector, Transform collectTarget)
		{
			collector.CollectNumber(this);
			this.GetCollect(collectTarget != null ? collectTarget : collector.transform);
		}

		public void IncreaseCollectableCount(int countToIncrease)
		{
			// There is no bounds check, so a negative argument lowers the count; the label is
			// refreshed either way.
			this.collectableCount += countToIncrease;
			this.SetCollectableText();
		}

		private void Awake()
		{
			// Awake runs before the first OnEnable, so the cached transform is ready when OnEnable
			// reads it.
			this._mTransform = base.transform;
			this.SetCollectableText();
		}

		protected virtual void OnEnable()
		{
			this.SetCollectableColor();
			// Takes the grid cell by flooring, so (3.7, y, -1.2) gives (3, -2). It is set only
			// here, on enable.
			this.XZPos = new ValueTuple<int, int>(Mathf.FloorToInt(this._mTransform.position.x), Mathf.FloorToInt(this._mTransform.position.z));
			this._isActive = true;
			this._status = CollectableStatus.Exist;
		}

		private void SetCollectableColor()
		{
			this.meshRenderer.material.color = this.collectableGradient.GetNextColor();
		}

		private void DestroyCollectable()
		{
			this.GetCollect(IOPlayer.Instance.CollectableTarget);
		}

		private void OnTriggerEnter(Collider other)
		{
			Debug.Log("Collided with collectable but not used");
		}

		private void SetCollectableText()
		{
			this.collectableText.text = this.collectableCount.ToString();
		}

		protected virtual void OnDisable()
		{
			this._isActive = false;
			if (this._collectTween != null)
			{
				// The tween is killed without completing, so a tween cut short never reaches the
				// OnComplete that clears subscribers and deactivates the object.
				this._collectTween.Kill(false);
			}
		}

		public virtual void GetCollect(Transform collectTarget)
		{
			this._status = CollectableStatus.Collected;
			this.OnCollected?.Invoke(this);
			this.PlayActiveMovement(collectTarget);
		}

		private void PlayActiveMovement(Transform collectTarget)
		{
			base.StartCoroutine(this.ActiveMovementCoroutine(collectTarget));
		}

		private IEnumerator ActiveMovementCoroutine(Transform collectTarget)
		{
			this._collectTween = DOTween.To(delegate(float val)
			{
				// Each update moves a fraction val of the remaining way to the target's current
				// position, so a moving target is followed and val 1 lands on it.
				this._mTransform.position = Vector3.Lerp(this._mTransform.position, collectTarget.position, val);
			}, 0f, 1f, 0.3f).OnComplete(delegate
			{
				this.OnCollected = null;
				base.gameObject.SetActive(false);
			});
			// The coroutine ends at once, while the tween keeps running on its own.
			yield break;
		}

		[SerializeField]
		private int collectableCount;

		[SerializeField]
		private TextMeshPro collectableText;

		[SerializeField]
		private CollectableGradient collectableGradient;

		[SerializeField]
		private MeshRenderer meshRenderer;

		[SerializeField]
		private bool isStrategic;

		private CollectableStatus _status;

		private bool _isActive;

		private Transform _mTransform;

		private Tween _collectTween;
	}
}
