// Stand-in for the Unity engine: Material (a named asset with its shader; nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }
}
