/*
 * Instantiates manager prefabs as children in two rounds, Awake then Start, and passes this
 * handler to any instance that accepts injection. It then initialises the managers with the shared
 * resource container.
 */
using System.Collections.Generic;
using _Game.Scripts.Data;
using UnityEngine;

namespace _Game.Scripts.InGame.ManagerSystem
{
    public class ManagerHandler : MonoBehaviour
    {
        [SerializeField] private ResourceContainer resourceContainer;

        private void Awake()
        {
            CreateManagers(resourceContainer.GetAwakeManagers());
        }

        private void Start()
        {
            CreateManagers(resourceContainer.GetStartManagers());
            // Searches all children, so managers made in the Awake round are initialised here too,
            // after both rounds have been created.
            var managers = GetComponentsInChildren<IManager>();
            foreach (var manager in managers)
            {
                manager.Init(resourceContainer);
            }
        }

        private void CreateManagers(List<GameObject> managerList)
        {
            foreach (var manager in managerList)
            {
                var instantiatedManager = Instantiate(manager, transform);

                if (instantiatedManager.GetComponent<IInjectable>() is var injectable && injectable != null)
                    injectable.Inject(this);
            }
        }
    }
}
