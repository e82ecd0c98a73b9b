/*
 * A collectable that reports the Add type and holds a TextMeshPro number label.
 */
using TMPro;
using UnityEngine;

namespace IOGame
{
    public class AddCollectable : IOCollectable
    {
        [SerializeField] private TextMeshPro numberText;

        public override IOCollectableType CollectableType => IOCollectableType.Add;
    }
}
