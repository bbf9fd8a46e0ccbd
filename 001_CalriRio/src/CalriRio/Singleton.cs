using UnityEngine;

namespace CalriRio
{
    /// <summary>
    /// A scene behaviour with one live instance, reached by its subclass through s_Instance.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T s_Instance;

        public static bool s_InstanceExists {
            get { return s_Instance != null; }
        }

        protected virtual void Awake ()
        {
            s_Instance = (T)this;
        }

        protected virtual void OnDestroy ()
        {
            if (s_Instance == this) {
                s_Instance = null;
            }
        }
    }
}
