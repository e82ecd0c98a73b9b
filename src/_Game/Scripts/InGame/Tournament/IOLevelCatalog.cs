using System.Collections.Generic;
using _Game.Scripts.Data;
using Marker.Variable;
using UnityEngine;

namespace _Game.Scripts.InGame.Tournament;

/// <summary>
/// Lets designers create catalogue assets from the Data menu.
/// </summary>
[CreateAssetMenu(fileName = "IOLevelCatalog", menuName = "Data/IOLevelCatalog", order = 0)]
public class IOLevelCatalog : ScriptableObject
{
    [SerializeField] private List<IOGame.IOLevelData> ioLevelDataList;
    [SerializeField] private List<IOGame.IOLevelData> ioLevelRandomDataList;
    /// <summary>
    /// Not serialized, so this value is lost whenever the asset reloads.
    /// </summary>
    private int _oldIoLevel;
    [SerializeField] private SerializedDictionary<int, IOGame.IOLevelData> ioLevelDataDict;
    /// <summary>
    /// Unity calls this in the editor when the asset loads or a value changes in the inspector.
    /// </summary>
    private void OnValidate()
    {
    }
    public IOGame.IOLevelData GetRandomIoLevelData()
    {
        return null;
    }
    public IOGame.IOLevelData GetSpecificIoLevelData()
    {
        return null;
    }
    /// <summary>
    /// This overload takes a ResourceContainer. The parameterless one above does not.
    /// The level of the container's scene level number; the levels repeat once the list is played
    /// through: with 3 levels, level 4 plays the first.
    /// </summary>
    public IOGame.IOLevelData GetSpecificIoLevelData(ResourceContainer resourceContainer)
    {
        return ioLevelDataList[(resourceContainer.GetLevelNumberForScenes() - 1) % ioLevelDataList.Count];
    }
    private void SetDictionary()
    {
    }
}
