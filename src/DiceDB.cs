/*
 * Holds the dice definitions, with ItemChances as a parallel array of weights in which
 * ItemChances[i] is the weight of Dices[i]. GetRandomDice makes a weighted pick. OnValidate writes
 * each weight as a percentage into ChancesLog for the inspector. Both methods index Dices by the
 * positions in ItemChances, so Dices needs at least as many entries, in the same order.
 */
using UnityEngine;
using System;

/// <summary>
/// 
/// Dice DataBase For Dices
/// 
/// </summary>
[CreateAssetMenu(menuName = "Dice DataBase")]
public class DiceDB : ScriptableObject
{

    static DiceDB instance;

    public DiceInfo[] Dices;
    public float[] ItemChances;
    [Multiline]
    public string ChancesLog;
    public int MaxDice = 3;

    public static DiceDB Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<DiceDB>("DataBases/DiceDB");
            }
            return instance;
        }
    }

    private void OnValidate()
    {
        ChancesLog = string.Empty;
        float sum = 0;
        for (int i = 0; i < ItemChances.Length; i++)
        {
            sum += ItemChances[i];
        }
        float[] itemsChance = new float[ItemChances.Length];
        for (int i = 0; i < ItemChances.Length; i++)
        {
            // Example: weights 1, 1, 2 sum to 4 and log as 25%, 25% and 50%; if every weight is
            // zero the sum is 0 and each percentage comes out as NaN.
            itemsChance[i] = (ItemChances[i] / sum) * 100;
            ChancesLog += " " + Dices[i].Name + " : " + itemsChance[i].ToString() + "%" + System.Environment.NewLine;
        }
    }

    /// <summary>
    /// Same total as GetRandomDice uses, so a weight divided by it gives that dice's probability.
    /// </summary>
    public float GetSumChances()
    {
        float sum = 0;
        for (int i = 0; i < ItemChances.Length; i++)
        {
            sum += ItemChances[i];
        }
        return sum;
    }

    /// <summary>
    /// 
    /// Get Random Dice Weyghted
    /// 
    /// </summary>
    /// <returns></returns>
    public DiceInfo GetRandomDice()
    {
        float r = 0;
        for (int i = 0; i < ItemChances.Length; i++)
        {
            r += ItemChances[i];
        }
        // Draws a point on a line of length r on which each dice owns a stretch as long as its
        // weight.
        float random = UnityEngine.Random.Range(0, r);
        float offset = 0;
        for (int i = 0; i < ItemChances.Length; i++)
        {
            // Example: weights 1, 1, 2 and draw 2.5: 2.5 < 1 fails, offset becomes 1; 2.5 < 2
            // fails, offset becomes 2; 2.5 < 4 succeeds and Dices[2] is returned.
            if (random < offset + ItemChances[i])
            {
                return Dices[i];
            }
            offset += ItemChances[i];
        }
        // Reached when no stretch contains the draw, for example when every weight is zero.
        return null;
    }

    /// <summary>
    /// 
    /// Dice info
    /// 
    /// </summary>
    [Serializable]
    public class DiceInfo
    {
        public string Name;
        public string FarsiName;
        public bool IsDeafault;
        public bool Selectable;
        public DiceController.DiceTheme Theme;

        public int[] SidesNumber;
        public int Price;
        public Sprite ShowSprite;

    }
}
