/*
 * Base for controllers that keep one cosmetic model under a target parent: Start marks the
 * controller as started and runs the overridable Init, which caches the manager, and CreateCurrent
 * destroys the held model before it instantiates a blueprint under the parent.
 */
namespace _Game.Scripts.InGame.Cosmetic.Controllers {
    using UnityEngine;

    public class CosmeticController : MonoBehaviour {
        [SerializeField] protected Transform targetParent;
        protected CosmeticManager CosmeticManager;
        protected bool IsStarted;
        protected GameObject CurrentGameObject;

        protected virtual void Start() {
            IsStarted = true;
            Init();
        }

        protected virtual void Init() {
            CosmeticManager = CosmeticManager.Instance;
        }

        protected virtual GameObject CreateCurrent(GameObject blueprint) {
            // Callers must store the returned object in CurrentGameObject, or the next call has
            // nothing to destroy.
            if (CurrentGameObject != null) Destroy(CurrentGameObject);
            return Instantiate(blueprint, targetParent);
        }
    }
}
