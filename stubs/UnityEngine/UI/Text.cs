// Stand-in for the Unity engine: UnityEngine.UI (UIMissions imports the namespace; Text keeps its string).
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
