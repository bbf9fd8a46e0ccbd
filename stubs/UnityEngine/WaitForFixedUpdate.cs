// Stand-in for the Unity engine: WaitForFixedUpdate.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
