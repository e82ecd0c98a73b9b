using System;
using System.Collections;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Managers;
using _IxneNia.Scripts.Tween;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _IxneNia.GenericSystems.PopupSystem.Core
{
	/// <summary>
	/// Shared base for popups: serialized timing and animation curves drive the opening, and
	/// OnBuilt, OnOpened and OnClosed report lifecycle steps.
	/// </summary>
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
		/// <summary>
		/// Layer key used for popup items; renaming it must match the name configured in the
		/// project.
		/// </summary>
		protected const string PopupLayerKey = "PopupItem";
		protected bool IsLoading;
		public System.Action OnBuilt;
		public System.Action OnOpened;
		public System.Action OnClosed;

		/// <summary>
		/// Returns null even though closeButton is serialized, so callers must null-check before
		/// adding listeners.
		/// </summary>
		public Button CloseButton => null;

		/// <summary>
		/// This getter and PopupType, IsPersistent and HasCloseButton return defaults and ignore
		/// their serialized fields.
		/// </summary>
		public OpeningType OpeningType
		{
			get
			{
				OpeningType result = default(OpeningType);
				return result;
			}
		}

		public PopupType PopupType
		{
			get
			{
				PopupType result = default(PopupType);
				return result;
			}
		}

		public bool IsPersistent
		{
			get
			{
				bool result = default(bool);
				return result;
			}
		}

		protected bool HasCloseButton
		{
			get
			{
				bool result = default(bool);
				return result;
			}
		}

		/// <summary>
		/// Always null here; subclasses dereferencing it would throw.
		/// </summary>
		protected GameManager GameManager => null;

		public bool IsBuilt { get; protected set; }

		protected virtual void RegisterEvents()
		{
		}

		protected virtual void UnregisterEvents()
		{
		}

		protected AudioManager AudioManager { get; private set; }

		public virtual void BuildPopup()
		{
		}

		public virtual void OnPopupOpened()
		{
		}

		/// <summary>
		/// Returns null, so starting it with StartCoroutine gets no enumerator to run.
		/// </summary>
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

		protected virtual void SetButtons()
		{
		}

		public virtual void OnPopupClosed()
		{
		}

		protected virtual void OnCloseButtonClicked()
		{
		}

		/// <summary>
		/// Returns null; the alpha fade over duration never runs through this method.
		/// </summary>
		protected IEnumerator FillImageAlpha(Image targetImage, float duration)
		{
			return null;
		}

		protected IEnumerator DelayOpen(GameObject targetObject, float delayTime)
		{
			return null;
		}

		/// <summary>
		/// isReverse defaults to false, so the opening direction is used unless a caller passes
		/// true.
		/// </summary>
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
