/*
 * Base for popup buttons. It wires the serialized Unity Button's click to the overridable
 * OnButtonPressed and keeps the card a press acts on. It also toggles two lists of objects when
 * the button's action finishes or is undone. SetTargetButton has to run before a press that a
 * subclass routes to TargetCard, while the base press does nothing.
 */
using System.Collections.Generic;
using _IxneNia.GenericSystems.PopupSystem.Cards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IxneNia.GenericSystems.PopupSystem.Buttons
{
    [RequireComponent(typeof(Button))]
    public abstract class PopupButtonBase : MonoBehaviour
    {
        public Button Button => button;
        public TextMeshProUGUI ButtonText => buttonText;

        [Header("References")] 
        [SerializeField] protected Button button;
        [SerializeField] protected TextMeshProUGUI buttonText;

        [SerializeField] protected List<GameObject> openOnFinished;
        [SerializeField] protected List<GameObject> closeOnFinished;

        protected Color DefaultDisableColor;

        /// <summary>
        /// The card whose purchase this button runs.
        /// </summary>
        protected CardBase TargetCard { get; private set; }

        /// <summary>
        /// Registers the press handler once, so a subclass that overrides Awake must call the base
        /// or its button stops reacting.
        /// </summary>
        protected virtual void Awake()
        {
            button.onClick.AddListener(OnButtonPressed);
        }

        public virtual void ChangeButtonText(string t) => buttonText.SetText(t);
        public virtual void OnButtonPressed() {}
        public virtual void SetTargetButton(CardBase targetCard) => TargetCard = targetCard;

        public virtual void OnFinished()
        {
            openOnFinished.ForEach((x) => x.SetActive(true));
            closeOnFinished.ForEach((x) => x.SetActive(false));
        }

        /// <summary>
        /// With sustainColor false, the button's current disabled color is stored first; with true,
        /// the color kept from an earlier call is reapplied. The whole ColorBlock is rebuilt and
        /// reassigned because Button.colors returns a struct copy, so editing a field of that copy
        /// would not reach the button.
        /// </summary>
        protected void SetDisableColor(bool sustainColor)
        {
            if (!sustainColor) DefaultDisableColor = button.colors.disabledColor;

            var oldColorBlock = button.colors;
            button.colors = new ColorBlock()
            {
                colorMultiplier = oldColorBlock.colorMultiplier,
                fadeDuration = oldColorBlock.fadeDuration,
                disabledColor = DefaultDisableColor,
                highlightedColor = oldColorBlock.highlightedColor,
                selectedColor = oldColorBlock.selectedColor,
                normalColor = oldColorBlock.normalColor,
                pressedColor = oldColorBlock.pressedColor,
            };
        }

        /// <summary>
        /// Mirror of OnFinished: objects it opened are closed again and objects it closed are
        /// reopened.
        /// </summary>
        public virtual void OnFinishedRevert()
        {
            openOnFinished.ForEach((x) => x.SetActive(false));
            closeOnFinished.ForEach((x) => x.SetActive(true));
        }
    }
}
