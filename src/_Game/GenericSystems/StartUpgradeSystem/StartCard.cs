/*
 * Declares StartCard as a CardBase with no members of its own.
 */
using _IxneNia.GenericSystems.PopupSystem.Cards;

namespace _Game.GenericSystems.StartUpgradeSystem
{
    public class StartCard : CardBase
    {
    }
}
