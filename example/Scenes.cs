using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>Each scene's objects, built in code as a scene file would hold them.</summary>
    public static class Scenes
    {
        public static readonly string[] Names = { "logo" };

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "logo":
                    new GameObject("Logo").AddComponent<LogoManage>();
                    break;
            }
        }
    }
}
