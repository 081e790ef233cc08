using UnityEngine;

/// <summary>
/// Holds the store's product ids, set on its object in AppStorePayManager.ProductType order.
/// </summary>
public class iOSSystemManager : MonoBehaviour
{
    public static iOSSystemManager instance;

    public string[] productIds;

    void Awake()
    {
        instance = this;
    }

    public string GetProductId(int index)
    {
        return productIds[index];
    }
}
