// Stand-in for the Unity engine: Shader (a named handle).
namespace UnityEngine
{
    public sealed class Shader : Object { }
}
