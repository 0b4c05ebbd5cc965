/*
 * Holds the coin pack definitions in an asset loaded lazily from Resources. Value is an
 * ObscuredInt from the Anti-Cheat Toolkit library, and GET_VALUE and GET_PRICE hand callers plain
 * ints.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 
/// Coin DataBase For Coin Packs
/// 
/// </summary>
[CreateAssetMenu(menuName = "Coin DataBase")]
public class CoinDB : ScriptableObject
{

    static CoinDB instance;

    public CoinClass[] Coins;

    public static CoinDB Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<CoinDB>("DataBases/CoinDB");
            }
            return instance;
        }
    }

    private void OnValidate()
    {
        for (int i = 0; i < Coins.Length; i++)
        {
            // Name is regenerated on every inspector edit, so typed changes to it are overwritten;
            // the entry at index 1 becomes "CoinPack 2 - ", then its Value and Price, each passed
            // through MathHelper.GetStringWithComma.
            Coins[i].Name = "CoinPack " + (i + 1).ToString() + " - " + MathHelper.GetStringWithComma((int)Coins[i].Value) + " coin - " + MathHelper.GetStringWithComma(Coins[i].Price) + " toman";
        }
    }

    /// <summary>
    /// 
    /// Coin Class
    /// 
    /// </summary>
    [Serializable]
    public class CoinClass
    {
        public string Name;

        public string FarsiName;

        public int Price;

        public ObscuredInt Value;

        public int GET_PRICE
        {
            get
            {
                return Price;
            }
        }

        public int GET_VALUE
        {
            get
            {
                // The cast turns the obscured value back into an ordinary int.
                return (int)Value;
            }
        }

        public string CafeBazaarKey;

        public Sprite StoreSprite;

        public bool PorForoshTicket;

        public bool BesarfeTicket;
    }
}
