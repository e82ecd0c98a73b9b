/*
 * LoadUpgradeList filters the manager's upgrade clones by type. LoadUpgrades destroys the old
 * cards, makes one card for each upgrade under the given root or the default one, then refreshes
 * every card's level and price. OpenNextCard shows hidden cards one at a time in creation order.
 */
using System.Collections.Generic;
using System.Linq;
using _IxneNia.GenericSystems.PopupSystem.Core;
using _IxneNia.GenericSystems.PopupSystem.TabSystem.TabGroups;
using _IxneNia.GenericSystems.UpgradeSystem;
using IxneNia.GenericSystems.PopupSystem.Cards;
using TMPro;
using UnityEngine;

namespace _IxneNia.GenericSystems.PopupSystem.PopupMenus
{
    /// <summary>
    /// Upgrade popup: one card for each upgrade it lists, under its card root or the open tab's
    /// page; with tabs, opening shows the first tab.
    /// </summary>
    public class UpgradePopupMenuBase : PopupBase
    {
        [SerializeField] private TextMeshProUGUI titleTextField;
        [SerializeField] private UpgradeCard upgradeCardPrefab;
        [SerializeField] private Transform cardSpawnRoot;
        [SerializeField] private TabGroupBase tabGroup;

        private readonly List<UpgradeCard> _cards = new List<UpgradeCard>();

        public string Title
        {
            get => titleTextField.text;
            set => titleTextField.text = value;
        }

        public override void OnPopupOpened()
        {
            // With a tab group set, the group needs at least one tab button, or opening throws.
            if (tabGroup) tabGroup.OnTabClicked(tabGroup.TabButtonList[0]);
        }

        public void LoadUpgradeList(List<UpgradeType> upgradeTypeList, Transform spawnRoot = null)
        {
            // Cards follow the manager's list order, not upgradeTypeList's, and a type listed
            // twice still yields one card for each matching upgrade.
            LoadUpgrades(UpgradeManager.Instance.AllUpgradesListClones.Where(u => upgradeTypeList.Contains(u.UpgradeType)), spawnRoot);
        }

        protected void LoadUpgrades(IEnumerable<UpgradeBase> upgrades, Transform spawnRoot = null)
        {
            ResetUpgrades();
            foreach (var upgrade in upgrades)
            {
                // Unity's bool check sends a null or destroyed spawnRoot to cardSpawnRoot.
                var card = Instantiate(upgradeCardPrefab, spawnRoot ? spawnRoot : cardSpawnRoot);
                card.name = upgrade.UpgradeKeyName;
                card.ChangeUpgradeNameText(upgrade.GetNameText());
                card.ChangeUpgradeImage(upgrade.UpgradeSprite);
                card.SetUpgradeCard(upgrade);
                _cards.Add(card);
            }
            OnUpgradeFinished();
        }

        public void ResetUpgrades()
        {
            // Destroy waits until the end of the frame, so the old cards exist this frame but are
            // no longer tracked.
            _cards.ForEach(c => Destroy(c.gameObject));
            _cards.Clear();
        }

        /// <summary>
        /// Shows the first card still hidden.
        /// </summary>
        public void OpenNextCard()
        {
            // Find returns null when every card is already active, and then nothing happens.
            var next = _cards.Find(c => !c.gameObject.activeSelf);
            if (next) next.gameObject.SetActive(true);
        }

        /// <summary>
        /// Every card shows its upgrade's level and price again and takes its buttons anew.
        /// </summary>
        public void OnUpgradeFinished()
        {
            foreach (var card in _cards)
            {
                // Levels are shown counting from one: CurrentUpgradeLevel 0 reads "Lv 1".
                card.ChangeLevelText("Lv " + (card.MyUpgradeBase.CurrentUpgradeLevel + 1));
                card.UpdateCard();
                card.PriceButton.ChangeButtonText(card.CurrentUpgradePrice.ToString());
            }
        }
    }
}
