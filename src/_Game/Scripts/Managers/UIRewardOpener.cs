using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace _Game.Scripts.Managers
{
    /// <summary>
    /// A reward panel that the player closes with its button; OnClose tells whoever waits on it.
    /// </summary>
    public class UIRewardOpener : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private Button closeButton;

        public UnityEvent OnClose = new UnityEvent();

        private void Awake()
        {
            closeButton.onClick.AddListener(Close);
        }

        public void Open() => panel.SetActive(true);

        private void Close()
        {
            panel.SetActive(false);
            OnClose.Invoke();
        }
    }
}
