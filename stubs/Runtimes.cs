// Stand-ins for the runtimes that the converted scripts name: UnityScript's Array, and Spine's
// SkeletonAnimation (a field type only).
using UnityEngine;

namespace UnityScript.Lang
{
    public class Array : System.Collections.ArrayList { }
}

public class SkeletonAnimation : MonoBehaviour { }
