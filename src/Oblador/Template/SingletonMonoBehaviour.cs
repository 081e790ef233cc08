using UnityEngine;

namespace Oblador.Template
{
    /// <summary>
    /// One manager of a kind, reached through Instance. Kept across scene loads, so the game scene's
    /// buttons still find the managers that the loading scene made.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        public static T Instance { get; private set; }

        void Awake()
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
