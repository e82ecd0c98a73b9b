using _Game.Scripts.InGame.Cosmetic.Data;
using _Game.Scripts.InGame.Cosmetic.Inventory;
using _Game.Scripts.InGame.Cosmetic.Manager;
using _Game.Scripts.InGame.Enums;
using _Game.Scripts.InGame.Utils;
using _Game.Scripts.Zones;
using IxneNia.GenericSystems.UpgradeSystem.UpgradeData;
using IxneNia.GenericSystems.ZoneSystems.ZoneScripts;
using IxneNia.Scripts;
using IxneNia.Scripts.Controllers.GameModeController;
using IxneNia.Scripts.Controllers.LevelSystem;
using IxneNia.Scripts.Level;
using IxneNia.Scripts.Managers;
using IxneNia.Scripts.Poolings;
using DG.Tweening;
using Game.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using FailController = _Game.Scripts.InGame.Controllers.FailController;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// This adds nothing of its own. Its concrete type exists for GameManager's generic base.
    /// </summary>
    public class LevelManager : BaseLevelManager
    {
    }
}
