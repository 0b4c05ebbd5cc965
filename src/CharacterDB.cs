/*
 * Holds the character list and player colors in an asset loaded lazily from Resources, and answers
 * lookups by character type. Purchase state is not stored in the asset. IsPurchased reads and
 * writes it through PlayerData under a key built from the character's Name, so the stored flag
 * follows that Name string.
 */
using UnityEngine;
using System;

/// <summary>
/// 
/// Singleton For Character DataBase
/// 
/// </summary>
[CreateAssetMenu(menuName = "Character DataBase")]
public class CharacterDB : ScriptableObject
{
    static CharacterDB instance;

    public CharacterClass[] Characters;
    public Color[] PlayersColor;

    public static CharacterDB Instance
    {
        get
        {
            // Loaded on first access and cached in the static field; if no asset exists at that
            // path the field stays null and each later access tries the load again.
            if (instance == null)
            {
                instance = Resources.Load<CharacterDB>("DataBases/CharacterDB");
            }
            return instance;
        }
    }

    [ContextMenu("Set RTL")]
    private void SetRTL()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            // Only entries flagged in the inspector are converted, and clearing the flag keeps a
            // second run of the menu command from passing already converted text through again.
            if (Characters[i].EditorFarisNameChange)
            {
                Characters[i].EditorFarisNameChange = false;
                Characters[i].FarsiName = RTLService.RTL.GetText(Characters[i].FarsiName, RTLService.RTL.NumberFormat.EnglishToPersian, false, 0);
            }
        }

    }

    private void OnValidate()
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            // Id is rewritten on every inspector edit, so it always equals the entry's array
            // position and reordering Characters renumbers them.
            Characters[i].Id = i;
        }
    }

    public CharacterClass GetCharacterWithType(CharacterType type)
    {
        CharacterClass character = null;
        for (int i = 0; i < Characters.Length; i++)
        {
            // Returns the first match in array order; when no entry has the type the result is
            // null.
            if (Characters[i].Type == type)
            {
                return Characters[i];
            }
        }
        return character;
    }

    /// <summary>
    /// 
    /// Charcter Class
    /// 
    /// </summary>
    [Serializable]
    public class CharacterClass
    {
        public string Name;
        public string FarsiName;
        public bool EditorFarisNameChange;
        public int Id;
        public CharacterType Type;
        public GameObject GamePrefab;

        public bool IsAvailbe;

        public Sprite HeadSprite;

        public string CafeBazaarKey;

        public bool Cash;
        public int Price;

        public int Priority;

        public bool IsPurchased
        {
            get
            {
                // Stored as 1 or 0; any other stored value, including the default 0 for a missing
                // key, reads as not purchased.
                return PlayerData.GetInt("chct" + Name + "isper", 0) == 1 ? true : false;
            }

            set
            {
                int value2 = value ? 1 : 0;
                PlayerData.SetInt("chct" + Name + "isper", value2);
            }
        }

        public void Purchase()
        {
            IsPurchased = true;
        }

    }
}
