using TMPro;
using UnityEngine;

namespace IOGame
{
    public class ObjectCloserByState : MonoBehaviour
    {
        [SerializeField] private IOGameState openState;

        private void Awake()
        {
           // The handler is never removed, and Awake needs IOGameManager.Instance to already exist.
           IOGameManager.Instance.OnStateUpdated += state =>
           {
               // Shows the object only in openState and hides it in every other state, including
               // while the object is inactive.
               gameObject.SetActive(state == openState);
           };
        }
    }
}
