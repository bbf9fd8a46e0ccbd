// Stand-in for the Unity engine: WaitForEndOfFrame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
