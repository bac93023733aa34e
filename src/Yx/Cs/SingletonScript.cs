using UnityEngine;

namespace Yx.Cs
{
    /// <summary>
    /// The scene's T, or a new GameObject with a T when the scene has none.
    /// </summary>
    public class SingletonScript<T> : MonoBehaviour where T : MonoBehaviour, new()
    {
        private static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
