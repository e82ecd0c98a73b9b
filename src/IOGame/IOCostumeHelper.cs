using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IOGame
{
    public static class IOCostumeHelper
    {
        /// <summary>
        /// The model's mesh and skinned mesh renderers, inactive ones included, that carry a
        /// DynamicUVGenerator.
        /// </summary>
        public static List<Renderer> CollectDynamicUVMeshRenderer(GameObject model) =>
            model.GetComponentsInChildren<Renderer>(true)
                .Where(r => (r is MeshRenderer || r is SkinnedMeshRenderer) && r.GetComponent<DynamicUVGenerator>() != null).ToList();

        /// <summary>
        /// The first component T on a descendant with that name, searched depth first.
        /// </summary>
        public static T FindAnyChild<T>(this Transform parent, string name) where T : Component =>
            parent.GetComponentsInChildren<Transform>(true).Where(t => t != parent && t.name == name)
                .Select(t => t.GetComponent<T>()).FirstOrDefault(c => c != null);
    }
}
