/*
 * Defines the items that can be handed out in a match, the color of each item category, and the
 * min/max ranges for each item's effect. GetItem picks uniformly among items that are enabled and
 * allowed in the current game mode. Offline games skip items marked OnlyOnline. OnValidate and the
 * two context-menu commands keep the inspector labels in step with each item's flags.
 */
using System;
using UnityEngine;

/// <summary>
/// 
/// Item DataBase
/// 
/// </summary>
[CreateAssetMenu(menuName = "Item DataBase")]
public class ItemDB : ScriptableObject
{
    static ItemDB instance;

    public ItemClass[] Items;

    public ItemTypeClass[] Typess;

    [Header("Items Settings")]
    public int MotorMinDistance;
    public int MotorMaxDistance;

    public int BaloonMinDistance;
    public int BaloonMaxDistance;

    public float EnergyMinTime;
    public float EnergyMaxTime;

    public int CoinMinValue;
    public int CoinMaxValue;

    public DiceDB.DiceInfo GiftDice;

    public int TeleportMinDistance;
    public int TeleportMaxDistance;
    public Sprite TeleportBlueSprtie;
    public Sprite TeleportRedSprite;

    public float IceMinTime;
    public float IceMaxTime;

    public int DogMinDistance;
    public int DogMaxDistance;

    public float ElectricMinTime;
    public float ElectricMaxTime;

    [ContextMenu("Set All Active")]
    private void SetActiveAllItems()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].IsAvailble = true;
        }
        // Rebuilds the labels right after the flags change, so the inspector shows the new
        // availability.
        OnValidate();
    }

    [ContextMenu("Set All Deactive")]
    private void SetDeactiveAllItems()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].IsAvailble = false;
        }

        OnValidate();
    }

    public static ItemDB Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ItemDB>("DataBases/ItemDB");
            }
            return instance;
        }
    }

    /// <summary>
    /// 
    /// Get Get Item With Type
    /// 
    /// </summary>
    /// <param name="type">ITem Type</param>
    /// <returns></returns>
    public ItemClass GetItemWithType(ItemType type)
    {
        for (int i = 0; i < Items.Length; i++)
        {
            // First match in array order; null when no item has the type.
            if (Items[i].Type == type)
            {
                return Items[i];
            }
        }
        return null;
    }

    public ItemTypeClass GetItemClass(ItemCategory type)
    {
        for (int i = 0; i < Typess.Length; i++)
        {
            // First match wins; null when no entry has the category.
            if (type == Typess[i].Type)
            {
                return Typess[i];
            }
        }
        return null;
    }

    private void OnValidate()
  {
        for (int i = 0; i < Typess.Length; i++)
        {
            // The hidden Name always mirrors the Type enum, giving each array element a readable
            // label.
            Typess[i].Name = Typess[i].Type.ToString();
        }

        for (int i = 0; i < Items.Length; i++)
        {
            string availbleString = Items[i].IsAvailble == true ? "____________ Availble" : string.Empty;
            availbleString += Items[i].OnlyOnline == true ? " ______ Only Online" : string.Empty;
            // The label has the form "Type - Category", followed by the availability marker and
            // then the online-only marker when those flags are set.
            Items[i]._ShowName = Items[i].Type + " - " + Items[i].Category + availbleString;
        }
    }

    public ItemClass GetItem()
    {
        // This check guarantees at least one eligible item, without which the retry loop below
        // would never end; with none, null is returned.
        if (!Array.Exists(Items, (i) => i.IsAvailble && i.IsAvaillbleInThisGame()))
            return null;
        // The int overload of Random.Range excludes its upper bound, so the index is 0 to
        // Length-1. Each redraw is uniform, so every eligible item is equally likely, and there
        // are more redraws when few items qualify.
        ItemClass item = Items[UnityEngine.Random.Range(0, Items.Length)];
        while (!item.IsAvailble || !item.IsAvaillbleInThisGame())
        {
            item = Items[UnityEngine.Random.Range(0, Items.Length)];
        }
        return item;
    }

    /// <summary>
    /// 
    /// Every Item
    /// 
    /// </summary>
    [Serializable]
    public class ItemClass
    {
        [HideInInspector] public string _ShowName;
        public string Name;
        public string FarsiName;
        public bool IsAvailble;
        public bool OnlyOnline;
        public ItemCategory Category;
        public ItemType Type;
        public Sprite Sprite;

        public bool IsAvaillbleInThisGame()
        {
            // Offline games exclude OnlyOnline items; in every other mode all items are allowed.
            // MainManager.Instance must exist when this runs.
            if (MainManager.Instance.CurrentGameMode == GameMode.Offline)
            {
                return !OnlyOnline;
            }
            else
            {
                return true;
            }
        }
    }

    [Serializable]
    public class ItemTypeClass
    {
        [HideInInspector]
        public string Name;
        public ItemCategory Type;
        public Color Color;
    }
}
