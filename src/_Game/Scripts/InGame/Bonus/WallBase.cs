/*
 * Runs a bonus wall that starts with a value, shown in a text field, and is worn down by
 * collectable stacks entering its trigger on layer 12. Each hit subtracts the stack's value and
 * moves up to spawnParticleCount stack items to the pin plane, queueing a Cost for each. The
 * remaining items are hidden. An instant wall then pays its remaining value and opens. Otherwise
 * the queued amounts are paid, and the wall either opens or triggers the player's win. In the
 * editor, OnValidate rewrites child stacks' values against the level's running wall sum.
 */
using System.Collections.Generic;
using System.Linq;
using _Game.Scripts.InGame.CollectableScripts;
using _Game.Scripts.InGame.PlayerScripts;
using DG.Tweening;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;
using UnityEngine;

namespace _Game.Scripts.InGame.Bonus
{
    public class WallBase : MonoBehaviour
    {
        [SerializeField] private long value;
        [SerializeField] private TextMeshProUGUI countTextField;
        [SerializeField] private Transform pinRoot;
        [SerializeField] private Transform coinSpawnRoot;
        [SerializeField] private int spawnParticleCount;
        [SerializeField] private int perValue;
        [SerializeField] private bool instantWall;
        [SerializeField] private Ease openEase;
        private Player Player => Player.Instance;

        private void Start()
        {
            SetText();
        }

        private void SetText()
        {
            countTextField.SetText(value.ToString());
        }

        private void OnCollectableHit(CollectableStack collectable)
        {
            var collectableValue = collectable.GetValue();

            var stack = collectable.GetStack();

            value -= collectableValue;

            SetText();

            var index = 0;

            var stackCoinInfos = new Queue<Cost>();

            var count = 0;

            // Takes one item per perValue units of the hit, up to spawnParticleCount items. For
            // example, a hit of 25 with perValue 10 passes at counts 0, 1 and 2 (0, 10 and 20 are
            // below 25), so three items are taken.
            while (count * perValue < collectableValue)
            {
                var coinItem = stack[index];

                var t = coinItem.transform;

                var currentPos = t.position;

                var localPosition = coinSpawnRoot.position;

                // The item moves to the pin's z and keeps its x and y. The Cost below uses the
                // position captured before this move.
                t.position = new Vector3(currentPos.x, currentPos.y, pinRoot.position.z);

                // The distance is cast to long before multiplying by 50, so 2.7 units gives 2 × 50
                // = 100. The Cost position keeps the item's x and takes the spawn root's y and z.
                stackCoinInfos.Enqueue(new Cost((long)(currentPos.z - localPosition.z) * 50,
                    new Vector3(currentPos.x, localPosition.y, localPosition.z)));


                index += 1;
                count += 1;

                if (count == spawnParticleCount)
                    break;
            }

            // Items past those taken are reparented under the collectable, moved onto it and
            // hidden.
            if (index < stack.Count)
            {
                for (var i = index; i < stack.Count; i++)
                {
                    var item = stack[i];
                    item.parent = collectable.transform;
                    item.transform.position = collectable.transform.position;

                    item.gameObject.SetActive(false);
                }
            }

            if (instantWall)
            {
                // An instant wall pays the value left after this hit, so a wall of 100 hit for 30
                // pays 70. It then zeroes the value and opens. The queued Cost amounts are not
                // paid on this path.
                EconomyManager.Instance.AddSoftCurrency((int)value);

                value = 0;

                SetText();

                OpenPin();
            }
            else
            {
                // Pays the sum of the queued Cost amounts, cast to int.
                EconomyManager.Instance.AddSoftCurrency((int)stackCoinInfos.Sum(c => c.Amount));

                // A wall left standing ends the bonus run; a broken one opens.
                if (value > 0) Player.OnWin();
                else OpenPin();
            }

            // Plays on both branches, whether the wall opened or not.
            Player.PlayCollectAnim();
        }

        private Level CurrentLevel => Level.Instance;

        /// <summary>
        /// Runs in the editor. Each child stack gets at most the level's remaining currentWallSum,
        /// and that amount is deducted. For example, a sum of 50 with children of 30 and 40 gives
        /// 30 and 20 and leaves the sum at 0. Every child's level is then set to 19.
        /// </summary>
        private void OnValidate()
        {
            foreach (var c in GetComponentsInChildren<CollectableStack>())
            {
                var col = c.value;


                if (col > CurrentLevel.currentWallSum)
                {
                    col = CurrentLevel.currentWallSum;

                    CurrentLevel.currentWallSum = 0;
                }
                else
                {
                    CurrentLevel.currentWallSum -= col;
                }

                var lvl = c.Level;

                if (lvl != 1)
                {
                    // For a stack whose Level is not 1, the value becomes this ratio with a floor
                    // of 1, replacing the sum-based value; the sum has still been deducted. For
                    // example, Level 20 with perValue 5 gives 20 / 10 = 2.
                    var ratio = lvl / (perValue * 2);

                    col = Mathf.Max(ratio, 1);
                }


                c.value = col;

                c.level = 19;
            }
        }

        /// <summary>
        /// The wall's pin drops out of the way.
        /// </summary>
        private void OpenPin()
        {
            // Tweens the pin to local y -5 over 0.3 seconds using the ease set in the inspector.
            pinRoot.DOLocalMoveY(-5f, 0.3f).SetEase(openEase);
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders on any layer other than 12 are ignored.
            if (!other.gameObject.layer.Equals(12)) return;

            // The CollectableStack is looked up seven parents above the collider, so the stack's
            // hierarchy must keep exactly that depth.
            var collectableStack =
                other.transform.parent.parent.parent.parent.parent.parent.parent.GetComponent<CollectableStack>();

            OnCollectableHit(collectableStack);
        }
    }
}
