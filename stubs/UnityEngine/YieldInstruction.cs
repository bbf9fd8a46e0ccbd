// Stand-in for the Unity engine: YieldInstruction, the base of the waits a coroutine can yield.
namespace UnityEngine
{
    public class YieldInstruction { }
}
