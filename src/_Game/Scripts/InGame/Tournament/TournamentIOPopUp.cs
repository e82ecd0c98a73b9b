/*
 * A result panel that IOUIManager creates. Initialize sets the background and reward text, keeps
 * the reward and hooks the collect button, so it must run before the button is used. Collecting
 * credits soft currency, adds the reward to the stored tournament score and loads the Game scene.
 */
using DG.Tweening;
using IOGame;
using IxneNia.GenericSystems.EconomySystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.Tournament;

public class TournamentIOPopUp : MonoBehaviour
{
    [SerializeField] private Image panelImage;
    [SerializeField] private TextMeshProUGUI rewardText;
    [SerializeField] private Button collectButton;
    private int _reward;
    public void Initialize(Sprite background, int reward)
    {
        panelImage.sprite = background;
        _reward = reward;
        rewardText.text = reward.ToString();
        collectButton.onClick.AddListener(CollectReward);
    }
    /// <summary>
    /// The reward goes to the wallet and the tournament score, then the Game scene comes back.
    /// </summary>
    private void CollectReward()
    {
        // Disabled first so a repeat tap before the scene changes cannot pay out again.
        collectButton.interactable = false;
        EconomyManager.Instance.AddSoftCurrency(_reward);
        SaveScore();
        SceneManager.LoadScene("Game");
    }
    private void SaveScore()
    {
        // A score of 30 and a reward of 20 store 50.
        PlayerPrefs.SetInt(PrefConstants.IO_Score, PlayerPrefs.GetInt(PrefConstants.IO_Score, PrefConstants.IO_Score_Default) + _reward);
    }
}
