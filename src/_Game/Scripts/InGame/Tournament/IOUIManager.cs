using _Game.Scripts.Data;
using _Game.Scripts.InGame.ManagerSystem;
using _Game.Scripts.Managers;
using _Game.Scripts.Spawn;
using IxneNia.Scripts.Helpers;
using IxneNia.Scripts.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace _Game.Scripts.InGame.Tournament;

/// <summary>
/// It implements both IManager and IMarkerObject, so changing either interface affects this class.
/// </summary>
public class IOUIManager : MonoBehaviour, IManager, IMarkerObject
{
    [SerializeField] private Button exitButton;
    [SerializeField] private TournamentIOPopUp popUpBlueprint;
    [SerializeField] private Sprite winSprite;
    [SerializeField] private Sprite loseSprite;
    [SerializeField] private Button settingButton;
    private IOGame.IOLevelData _ioLevelData;
    /// <summary>
    /// Only this class can set the init flag. Other code can read it but not reset it.
    /// </summary>
    public bool IsInit { get; private set; }
    public int InstanceID { get; private set; }
    public void Init(ResourceContainer resourceContainer)
    {
    }
    private void ReturnToTheGame()
    {
    }
    /// <summary>
    /// Takes a NumberedCharacter, so its signature can match an event that passes one.
    /// </summary>
    private void ShowLevelLoseCase(IOGame.NumberedCharacter obj)
    {
    }
    public void ShowLevelWinCase()
    {
    }
    private void GetTournamentExtras()
    {
    }
    /// <summary>
    /// Static, so it cannot read or write instance fields such as _ioLevelData.
    /// </summary>
    private static void SaveLevelValuesToPrefs()
    {
    }
}
