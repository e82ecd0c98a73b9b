using UnityEngine;

namespace IOGame
{
    /// <summary>
    /// Plays the IO game's one-shot particles where a character is eaten or dies.
    /// </summary>
    public class IOParticleManager : MonoBehaviour
    {
        [SerializeField] private ParticleSystem pickEffectPrefab;

        public static IOParticleManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        public void PlayPickEffect(NumberedCharacter character)
        {
            AddParticleToPoolPass(pickEffectPrefab, character.transform.position);
        }

        public void AddParticleToPoolPass(ParticleSystem particlePrefab, Vector3 position)
        {
            Instantiate(particlePrefab, position, Quaternion.identity, transform).Play();
        }
    }
}
