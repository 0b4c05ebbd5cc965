/*
 * Abstract chest contract: subclasses place themselves for an item and report it through
 * OnChestOpen when opened.
 */
using UnityEngine;

public abstract class ChestBase : Fish
{

    public ItemDB.ItemClass MyItem;
    public abstract void Initialize(ItemDB.ItemClass item, Vector3 pos);

    public delegate void OnChestOpen(ItemDB.ItemClass item);
    public abstract void Open(OnChestOpen onOpen);
}
