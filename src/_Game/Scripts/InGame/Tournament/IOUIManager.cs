/*
 * Shows the IO level's result popup and can return to the Game scene. Awake publishes the
 * instance; Init, called afterwards with the level's ResourceContainer, caches the level data and
 * subscribes the exit button, player death and the level finished and failed events. Both results
 * end in ShowPopUp, which gives a new popup a sprite and a reward.
 */
using System;
using _Game.Scripts.Data;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.Managers;
using _IxneNia.Scripts.Helpers;
using _IxneNia.Scripts.Managers;
using IOGame;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.Tournament;

public class IOUIManager : MonoBehaviour, IManager, IMarkerObject
{
    [SerializeField] private Button exitButton;
    [SerializeField] private TournamentIOPopUp popUpBlueprint;
    [SerializeField] private Sprite winSprite;
    [SerializeField] private Sprite loseSprite;
    [SerializeField] private Button settingButton;
    [SerializeField] private Image failImage;
    private IOGame.IOLevelData _ioLevelData;
    /// <summary>
    /// Reassigned by each Awake, so the last manager to wake is the one reached.
    /// </summary>
    public static IOUIManager Instance { get; private set; }
    public Image FailImage => failImage;
    public bool IsInit { get; private set; }
    public int InstanceID { get; private set; }
    private void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// A finished level shows the win popup; a failed one kills the player, whose death shows
    /// the lose popup.
    /// </summary>
    public void Init(ResourceContainer resourceContainer)
    {
        // Must be set before a win, since ShowLevelWinCase reads its Reward.
        _ioLevelData = resourceContainer.GetCurrentIOLevelData();
        exitButton.onClick.AddListener(ReturnToTheGame);
        IOPlayer.Instance.OnDie += ShowLevelLoseCase;
        // Keys are the enum names as strings; OnDestroy removes the listeners with the same keys.
        EventManager.AddListener(InGameEventType.OnLevelFinished.ToString(), (Action)ShowLevelWinCase);
        // Bound to the current IOPlayer.Instance; the removal in OnDestroy matches only if that
        // player is the same object then.
        EventManager.AddListener(InGameEventType.OnLevelFailed.ToString(), (Action)IOPlayer.Instance.OnDead);
        IsInit = true;
    }
    private void OnDestroy()
    {
        EventManager.RemoveListener(InGameEventType.OnLevelFinished.ToString(), (Action)ShowLevelWinCase);
        EventManager.RemoveListener(InGameEventType.OnLevelFailed.ToString(), (Action)IOPlayer.Instance.OnDead);
    }
    private void ReturnToTheGame()
    {
        SceneManager.LoadScene("Game");
    }
    private void ShowLevelLoseCase(IOGame.NumberedCharacter obj)
    {
        // A loss pays nothing, so the popup gets a reward of 0.
        ShowPopUp(loseSprite, 0);
    }
    public void ShowLevelWinCase()
    {
        // Checked before saving, so a win after the match ended does not advance the stored level.
        if (IOGameManager.Instance.gameIsFinished) return;
        SaveLevelValuesToPrefs();
        ShowPopUp(winSprite, _ioLevelData.Reward);
    }
    /// <summary>
    /// The first result ends the match; a later one shows nothing.
    /// </summary>
    private void ShowPopUp(Sprite background, int reward)
    {
        if (IOGameManager.Instance.gameIsFinished) return;
        IOGameManager.Instance.SetState(IOGameState.Ended);
        Instantiate(popUpBlueprint, transform).Initialize(background, reward);
    }
    private void GetTournamentExtras()
    {
    }
    private static void SaveLevelValuesToPrefs()
    {
        // A missing key starts from the default; a stored 7 becomes 8.
        PlayerPrefs.SetInt(PrefConstants.IO_Level_Number, PlayerPrefs.GetInt(PrefConstants.IO_Level_Number, PrefConstants.IO_Level_Number_Default) + 1);
        // Wraps round the regular levels: with 5 of them, index 4 becomes 0.
        PlayerPrefs.SetInt(PrefConstants.IO_Level_Index, (PrefConstants.CurrentIOLevelIndex + 1) % IOLevelManager.Instance.RegularLevelData.Count);
    }
}
