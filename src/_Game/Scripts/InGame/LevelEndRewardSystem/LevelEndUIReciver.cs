/*
 * Each time the object is enabled, fills a silhouette image from nearly empty to full over two
 * seconds with a fast-then-slow ease, and writes the matching percent to a label. Disabling kills
 * the tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.LevelEndRewardSystem
{
    public class LevelEndUIReciver : MonoBehaviour
    {
        [SerializeField] private Image siluetImage;
        
        [SerializeField] private Image cosmeticImage;

        [SerializeField] private TMPro.TMP_Text percentText;
        
        private Tween _fillTween;
        
        private void OnEnable()
        {
            _fillTween = DOVirtual.Float(0.05f, 4.85f, 2f, x =>
                {
                    // Dividing by the end value maps the tween to 0–1: the start 0.05 becomes
                    // about 0.01 (shown as 1%), and the end 4.85 becomes 1 (100%).
                    var value01 = Mathf.Clamp01(x / 4.85f);
                    siluetImage.fillAmount = value01;
                    WritePercent((int)(value01 * 100));
                })
                .SetEase(Ease.OutQuart);
        }
        
        private void OnDisable()
        {
            _fillTween?.Kill();
        }
        
        private void WritePercent(int percent)
        {
            percentText.text = "% " + percent;
        }
    }
}
