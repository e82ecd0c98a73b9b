/*
 * Base for a popup MonoBehaviour, configured in the Inspector with its type, opening type,
 * priority and optional close button. Open activates the object, builds it once, marks it open,
 * then runs SetButtons, the OnPopupOpened hook and the OnOpened callback. CloseImmediately
 * reverses that without animation: it clears IsOpen, deactivates the object, then runs the
 * OnPopupClosed hook and OnClosed. The close button is hooked up during the build and closes
 * through OnCloseButtonClicked.
 */
using System;
using System.Collections;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.Core
{
	public abstract class PopupBase : MonoBehaviour
	{
		[SerializeField]
		private bool isPersistent;
		[SerializeField]
		protected float openingDuration;
		[SerializeField]
		protected float fillBackgroundImageAlphaDuration;
		[SerializeField]
		protected bool hasCloseButton;
		[SerializeField]
		private PopupType popupType;
		[SerializeField]
		private OpeningType openingType;
		[SerializeField]
		private PopupPriority priority;
		[SerializeField]
		protected Button closeButton;
		[SerializeField]
		protected Image backgroundImage;
		[SerializeField]
		protected Transform midGroundImage;
		[SerializeField]
		protected AnimationCurve scaleCurveX;
		[SerializeField]
		protected AnimationCurve scaleCurveY;
		[SerializeField]
		protected AnimationCurve scaleCurveZ;
		[SerializeField]
		protected AnimationCurve offsetCurveX;
		[SerializeField]
		protected AnimationCurve offsetCurveY;
		[SerializeField]
		protected AnimationCurve offsetCurveZ;
		protected const string PopupLayerKey = "PopupItem";
		protected bool IsLoading;
		/// <summary>
		/// Built, opened and closed callbacks fire last in their methods, after the matching
		/// virtual hook has run.
		/// </summary>
		public System.Action OnBuilt;
		public System.Action OnOpened;
		public System.Action OnClosed;

		public Button CloseButton => closeButton;

		public OpeningType OpeningType => openingType;

		public PopupType PopupType => popupType;

		public bool IsPersistent => isPersistent;

		protected bool HasCloseButton => hasCloseButton;

		protected GameManager GameManager => GameManager.Instance;

		/// <summary>
		/// A High priority popup closes the others and skips the queue.
		/// </summary>
		public PopupPriority Priority => priority;

		/// <summary>
		/// Changed only by Open and CloseImmediately.
		/// </summary>
		public bool IsOpen { get; private set; }

		/// <summary>
		/// A locked popup has nothing to offer now, so the queue passes it by.
		/// </summary>
		public virtual bool IsLocked => false;

		/// <summary>
		/// A subclass that overrides BuildPopup without calling the base must set this itself, or
		/// Open will rebuild on every opening.
		/// </summary>
		public bool IsBuilt { get; protected set; }

		protected virtual void RegisterEvents()
		{
		}

		protected virtual void UnregisterEvents()
		{
		}

		protected AudioManager AudioManager { get; private set; }

		/// <summary>
		/// Runs once, on the first opening: hooks the buttons and the events.
		/// </summary>
		public virtual void BuildPopup()
		{
			RegisterEvents();
			// Open calls BuildPopup only while IsBuilt is false, so reopening does not add this
			// listener a second time.
			if (HasCloseButton) closeButton.onClick.AddListener(OnCloseButtonClicked);
			// Set before OnBuilt fires, so its handlers already see the popup as built.
			IsBuilt = true;
			OnBuilt?.Invoke();
		}

		public void Open()
		{
			// Activated first, so building and the opening hooks run on an active object.
			gameObject.SetActive(true);
			if (!IsBuilt) BuildPopup();
			// Set before SetButtons and OnPopupOpened, so overrides read the popup as open.
			IsOpen = true;
			SetButtons();
			OnPopupOpened();
			OnOpened?.Invoke();
		}

		public void CloseImmediately()
		{
			// Calling this on a popup that is already closed still runs OnPopupClosed and fires
			// OnClosed again.
			IsOpen = false;
			gameObject.SetActive(false);
			OnPopupClosed();
			OnClosed?.Invoke();
		}

		public virtual void OnPopupOpened()
		{
		}

		protected virtual IEnumerator OpeningRoutineMain()
		{
			return null;
		}

		protected virtual IEnumerator ScaleOpening()
		{
			return null;
		}

		protected virtual IEnumerator PositionAndScaleSyncOpening()
		{
			return null;
		}

		protected virtual IEnumerator PositionOpening()
		{
			return null;
		}

		protected virtual void OnPopupLoadingEnd()
		{
		}

		/// <summary>
		/// Runs on every Open, unlike BuildPopup, which runs only on the first.
		/// </summary>
		protected virtual void SetButtons()
		{
		}

		public virtual void OnPopupClosed()
		{
		}

		/// <summary>
		/// Subclasses may override this to change how the close button reacts; the base version
		/// closes at once with no closing animation.
		/// </summary>
		protected virtual void OnCloseButtonClicked()
		{
			CloseImmediately();
		}

		protected IEnumerator FillImageAlpha(Image targetImage, float duration)
		{
			return null;
		}

		protected IEnumerator DelayOpen(GameObject targetObject, float delayTime)
		{
			return null;
		}

		protected IEnumerator ScaleOpen(GameObject targetObject, float duration, bool isReverse = false)
		{
			return null;
		}

		protected IEnumerator PositionOpen(GameObject targetObject, float duration)
		{
			return null;
		}
	}
}
