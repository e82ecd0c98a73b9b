using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.Tournament;

public class TournamentIOPopUp : MonoBehaviour
{
    [SerializeField] private Image panelImage;
    [SerializeField] private TextMeshProUGUI rewardText;
    [SerializeField] private Button collectButton;
    /// <summary>
    /// Initialize keeps the reward here so it is available when the reward is collected.
    /// </summary>
    private int _reward;
    public void Initialize(Sprite background, int reward)
    {
    }
    private void CollectReward()
    {
    }
    private void SaveScore()
    {
    }
}
