/*
 * Stands in for the Cafe Bazaar billing plug-in's InAppPurchases component: the products (their ids
 * set in the scene) and Buy, which always answers unpaid, as there is no store to pay in.
 */
using UnityEngine;

public class InAppPurchases : MonoBehaviour
{
    public delegate void inAppPurchaseDoneDelegate(int index, bool successful, string desc);

    [System.Serializable]
    public class Item
    {
        public string id;
    }

    public Item[] items;

    #region singleton
    static InAppPurchases _refrence = null;

    public static InAppPurchases Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    void Awake()
    {
        _refrence = this;
    }

    /// <summary>
    /// Buys items[index] and tells done how it went: here always unpaid.
    /// </summary>
    public virtual void Buy(int index, inAppPurchaseDoneDelegate done)
    {
        done(index, false, "billing is not available");
    }
}
