using UnityEngine;

namespace _Game.Scripts.Helpers
{
    /// <summary>
    /// Ids of the shader properties the costume renderers write: the fill progress and the colour.
    /// They read 0 until Initialize looks them up.
    /// </summary>
    public static class ShaderPropertyReferences
    {
        public static int Progress { get; private set; }
        public static int Color { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            Progress = Shader.PropertyToID("_Progress");
            Color = Shader.PropertyToID("_Color");
            IsInitialized = true;
        }
    }
}
