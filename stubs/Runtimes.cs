// Stand-ins for the runtimes that the converted scripts name: Boo's RuntimeServices (string
// addition), UnityScript's Array, and Spine's SkeletonAnimation (a field type only).
using UnityEngine;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;
    }
}

namespace UnityScript.Lang
{
    public class Array : System.Collections.ArrayList { }
}

public class SkeletonAnimation : MonoBehaviour { }
