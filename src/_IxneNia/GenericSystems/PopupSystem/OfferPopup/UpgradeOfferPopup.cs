using _IxneNia.GenericSystems.UpgradeSystem;

namespace _IxneNia.GenericSystems.PopupSystem.OfferPopup
{
    /// <summary>
    /// Offers the next level of an upgrade on its offer card; opened from the queue, it offers the
    /// first upgrade not yet active.
    /// </summary>
    public class UpgradeOfferPopup : SpecialOfferPopup
    {
        private UpgradeBase _upgradeBase;

        public UpgradeBase UpgradeBase
        {
            get => _upgradeBase;
            set
            {
                _upgradeBase = value;
                SetCard(new UpgradePopupOffer(value));
            }
        }

        public override void OnPopupOpened()
        {
            if (UpgradeBase == null) UpgradeBase = GameManager.UpgradeManager.GetInActiveUpgrades()[0];
        }
    }
}
