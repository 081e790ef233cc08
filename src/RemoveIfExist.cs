/*
 * Keeps one object per GameObject name across the app: on Start, an object whose name is already
 * registered to another object destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class RemoveIfExist : MonoBehaviour
{

    static Dictionary<string, GameObject> dicts = new Dictionary<string, GameObject>();

    void Start()
    {
		string key = gameObject.name;
        if (dicts.ContainsKey(key) && dicts[key] != gameObject)
        {
            Destroy(gameObject);
            return;
        }
        dicts.Add(key, gameObject);
    }

    
}
