/*
 * An asset holding two inspector-assigned object lists, one for awake time and one for start time.
 * The getters return the stored lists themselves, so changes made by a caller persist in the
 * asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _Game.Scripts.Data
{
    /// <summary>
    /// Created from the Assets menu under Scriptable Objects/Game.
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Objects/Game/Manager Data Container", fileName = "ManagerDataContainer")]
    public class ManagerDataContainer : ScriptableObject
    {
        [SerializeField] private List<GameObject> awakeManagerList;
        [SerializeField] private List<GameObject> startManagerList;
        public List<GameObject> GetStartManagers() => startManagerList;
        public List<GameObject> GetAwakeManagers() => awakeManagerList;
    }
}
