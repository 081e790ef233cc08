using System.Collections.Generic;
using UnityEngine;

namespace Oblador.Template
{
    /// <summary>
    /// Keeps every live instance of T in All, in the order they came.
    /// </summary>
    public class ListedMonoBehaviour<T> : MonoBehaviour where T : ListedMonoBehaviour<T>
    {
        public static List<T> All = new List<T>();

        void Awake()
        {
            All.Add((T)this);
        }

        void OnDestroy()
        {
            All.Remove((T)this);
        }
    }
}
