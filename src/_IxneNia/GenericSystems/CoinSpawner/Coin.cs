/*
 * Animates one pooled UI coin from a spawn point to a target over one second, then reports its
 * value and returns itself to the pool. Build sets the sprite, picks a drift velocity and start
 * delay, and starts a spin tween and a timer tween running from 0 to 1. Update reads that timer
 * each frame to place the coin while _startPosSet is true. When the timer finishes, the coin
 * clears _startPosSet, pays out through both callbacks and hides itself through the PoolManager.
 * Build relies on the Image fetched in Awake.
 */
using UnityEngine;
using System;
using _IxneNia.Scripts.PoolSystem;
using DG.Tweening;
using UnityEngine.UI;
using _IxneNia.Scripts.Managers;

namespace _IxneNia.GenericSystems.CoinSpawner
{
    public class Coin : MonoBehaviour, IPoolable
    {
        private int _addAmount;

        private Vector3 _targetPos;
        private Vector3 _startPos;

        private Vector2 _vel;
        private float _animTimer;

        /// <summary>
        /// Persistent subscriber list, kept across pool reuse, unlike _onScoreAction, which each
        /// Build replaces.
        /// </summary>
        public Action<int> OnCoinScored;

        private PoolManager _poolManager;
        private Action<int> _onScoreAction;

        private Image _image;

        private Vector3 _localScale;

        private float _delay;

        private bool _startPosSet;

        private void Awake()
        {
            _image = GetComponent<Image>();
        }

        public void Build(Vector3 pos, Vector3 target, int addAmount, bool spread,
            PoolManager poolManager, bool useGravity = true, Action<int> onScoreAction = null,Sprite coinSprite = null)
        {
            if(coinSprite != null)
            {
                _image.sprite = coinSprite;
            }

            _localScale = new Vector3(1, 1, 1);
            if (spread)
            {
                if (useGravity)
                {
                    // The stagger applies only to spread coins that use gravity.
                    _delay = UnityEngine.Random.Range(0, 0.075f);
                }
                _vel = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(3f, 5f);
                // The int overload of Random.Range excludes its maximum, so y is always 1 or 2.
                _vel.y = UnityEngine.Random.Range(1, 3);
            }
            else
            {
                _delay = 0;
                // A coin that is not spread gets only a slight sideways drift between -0.5 and
                // 0.5, and no vertical drift.
                _vel = new Vector2(UnityEngine.Random.Range(-0.5f,0.5f), 0);
            }

            _targetPos = target;
            _startPos = pos;
            transform.position = pos;
            _addAmount = addAmount;
            _startPosSet = true;
            _poolManager = poolManager;
            _onScoreAction = onScoreAction;

            // 1800 degrees is five full turns in half a second; FastBeyond360 makes it spin the
            // whole amount instead of taking the shortest path.
            transform.DORotate(new Vector3(0, 0, 1800), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.Linear);

            // Scoring and pooling happen only in this tween's completion. Scores first, then
            // goes back to the pool. The pooled object must not be used after this.
            _animTimer = 0;
            DOTween.To(() => 0f, t => _animTimer = t, 1, 1f).OnComplete(() =>
            {
                _startPosSet = false;
                OnCoinScored?.Invoke(_addAmount);
                _onScoreAction?.Invoke(_addAmount);
                _poolManager.HideObject(this);
            }).SetEase(Ease.InOutSine).SetDelay(_delay);
            if (useGravity)
            {
                // With gravity, the coin grows from nothing to full size over the same one second
                // as the flight.
                transform.localScale = new Vector3(0, 0, 0);
                transform.DOScale(new Vector3(1, 1, 1), 1f);
            }

            
        }

        private void Update()
        {
            // Flies from the start to the target as the tween runs, drifting along its velocity
            // on the way.
            if(_startPosSet)
            {
                // The term t*(1-t) is 0 at both ends and 0.25 at t=0.5. With _vel (0,2), the coin
                // rides 0.5 units above the straight line midway and still lands exactly on the
                // target.
                transform.position = Vector3.Lerp(_startPos, _targetPos, _animTimer) + (Vector3)_vel * (_animTimer * (1 - _animTimer));
            }
        }

        public void Pool()
        {
        }

        public void Drop()
        {
        }
    }
}
