/*
 * Keeps a count per product id in a dictionary, reachable through the static Instance set on
 * Awake; redeem codes and successful payments both add to it, a payment adding one unit of the SDK
 * manager's currentProductId.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's stock of items, keyed by product id.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public static ItemManager Instance;

    public readonly Dictionary<string, int> items = new Dictionary<string, int>();

    private void Awake()
    {
        Instance = this;
    }

    public void RedeemCodeAddItem(string productId, int count)
    {
        // A missing id reads as zero, so the first grant creates the entry.
        items.TryGetValue(productId, out int have);
        items[productId] = have + count;
        Debug.Log("物品 " + productId + " 数量: " + items[productId]);
    }

    public void PayCallback(string msg)
    {
        // Only the first comma-separated field of the message is compared with the success code.
        if (msg.Split(',')[0] == Yodo1SDKManager.PAY_SUCCESS)
        {
            RedeemCodeAddItem(Yodo1SDKManager.Instance.currentProductId, 1);
        }
    }
}
