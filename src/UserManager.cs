/*
 * The user: the data kept on this device (PlayerData, so the game works offline) and its copy on
 * the game's server, a guest account found by the server id kept in PlayerData. The server's
 * answers come on the next frame, as over the network; HasConnection is a check answered at once. Data changed on this device and not yet
 * saved to the server (offline play, a failed save) goes up at the next login; otherwise login
 * takes the server's copy. The offline purchase stays on this device only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Backtory.Core;
using Backtory.Core.Exceptions;

public class UserManager : MonoBehaviour
{
    public enum CoinChangeState
    {
        Loaded, Added, Spent
    }

    public class UserData
    {
        public string Name
        {
            get { return PlayerData.GetString("UserName", "none"); }
            set { PlayerData.SetString("UserName", value); Saved = false; }
        }

        public int Level
        {
            get { return PlayerData.GetInt("UserLevel", 1); }
            set { PlayerData.SetInt("UserLevel", value); Saved = false; }
        }

        public int Xp
        {
            get { return PlayerData.GetInt("UserXp", 0); }
            set { PlayerData.SetInt("UserXp", value); Saved = false; }
        }

        public int LastChracterUsed
        {
            get { return PlayerData.GetInt("UserLastCharacter", 0); }
            set { PlayerData.SetInt("UserLastCharacter", value); Saved = false; }
        }

        public int Coin
        {
            get { return PlayerData.GetInt("UserCoin", StartCoin); }
            set { PlayerData.SetInt("UserCoin", value); Saved = false; }
        }

        public bool OfflinePurchase
        {
            get { return PlayerData.GetInt("OfflinePurchase", 0) == 1; }
            set { PlayerData.SetInt("OfflinePurchase", value ? 1 : 0); }
        }
    }

    /// <summary>
    /// The coins of a new user.
    /// </summary>
    public const int StartCoin = 300;

    public UserData MyUserData = new UserData();

    public event Action<int, CoinChangeState> OnChangeCoinEvent;

    float lastCalculateTime;

    /// <summary>
    /// True when the server has the data kept on this device.
    /// </summary>
    static bool Saved
    {
        get { return PlayerData.GetInt("UserDataSaved", 0) == 1; }
        set { PlayerData.SetInt("UserDataSaved", value ? 1 : 0); }
    }

    static string UserId
    {
        get { return PlayerData.GetString("UserId", string.Empty); }
        set { PlayerData.SetString("UserId", value); }
    }

    #region Server
    void Call<T>(Func<T> request, Action<T> done, Action<BacktoryException> error)
    {
        StartCoroutine(answer(request, done, error));
    }

    IEnumerator answer<T>(Func<T> request, Action<T> done, Action<BacktoryException> error)
    {
        yield return null;
        T result = default(T);
        BacktoryException failure = null;
        try
        {
            result = request();
        }
        catch (BacktoryException e)
        {
            failure = e;
        }
        if (failure != null)
            error(failure);
        else
            done(result);
    }

    BacktoryObject loginAsGuest()
    {
        BacktoryObject user = BacktoryClient.LoginAsGuest(UserId);
        UserId = user.ObjectId;
        return user;
    }

    BacktoryObject save()
    {
        BacktoryObject user = loginAsGuest();
        user["name"] = MyUserData.Name;
        user["level"] = MyUserData.Level;
        user["xp"] = MyUserData.Xp;
        user["lastCharacterUsed"] = MyUserData.LastChracterUsed;
        user["coin"] = MyUserData.Coin;
        BacktoryClient.Save(user);
        return user;
    }

    public void Login(Action success, Action<BacktoryException> error)
    {
        Call(() => Saved ? loginAsGuest() : save(), (user) =>
        {
            MyUserData.Name = user.Get<string>("name");
            MyUserData.Level = user.Get<int>("level");
            MyUserData.Xp = user.Get<int>("xp");
            MyUserData.LastChracterUsed = user.Get<int>("lastCharacterUsed");
            MyUserData.Coin = user.Get<int>("coin");
            Saved = true;
            changeCoin(CoinChangeState.Loaded);
            success();
        }, error);
    }

    public void SaveUserData(Action done, Action<BacktoryException> error)
    {
        Call(save, (user) =>
        {
            Saved = true;
            done();
        }, error);
    }

    public bool HasConnection()
    {
        try
        {
            BacktoryClient.GetServerTime();
            return true;
        }
        catch (BacktoryException)
        {
            return false;
        }
    }

    /// <summary>
    /// Asks for the update page when the server no longer accepts this version of the game.
    /// </summary>
    public void GetAppStatus()
    {
        Call(BacktoryClient.GetLowestVersion, (version) =>
        {
            if (new Version(version) > new Version(Application.version))
                Loader.Instance.ForceUpdate();
        }, (error) => { });
    }

    public void GetTime(Action<DateTime> result, Action<string> error)
    {
        Call(BacktoryClient.GetServerTime, result, (e) => error(e.Message));
    }

    /// <summary>
    /// The server's other users, each with name, level and lastCharacterUsed; fewer than three not
    /// met last time (as MatchMakePage.canUseThisUser tests them) are not enough.
    /// </summary>
    public void MatchMake(Action<IList<BacktoryObject>> result, Action<string> error)
    {
        Call(() => BacktoryClient.FindOtherUsers(UserId), (users) =>
        {
            string[] lastUsersId = MainManager.Instance.LastOnlinePlayerUserId.Split(',');
            int notMet = 0;
            foreach (BacktoryObject user in users)
                if (Array.TrueForAll(lastUsersId, (id) => id.IndexOf(user.ObjectId) == -1))
                    notMet++;
            if (notMet < 3)
                error("Not find enough user");
            else
                result(users);
        }, (e) => error(e.Message));
    }

    public string GetPersianError(string message)
    {
        if (message.ToLower().IndexOf("connection") != -1)
            return Farsi.Fix("ارتباط با سرور برقرار نشد.") + System.Environment.NewLine + Farsi.Fix("اینترنت خود را چک کنید و دوباره سعی کنید.");
        return Farsi.Fix("خطایی در سرور رخ داد.") + System.Environment.NewLine + Farsi.Fix("لطفا دوباره تلاش کنید.");
    }
    #endregion

    #region Coin
    public void AddCoin(int coin)
    {
        MyUserData.Coin += coin;
        changeCoin(CoinChangeState.Added);
    }

    public bool HaveEnoughCoin(int price)
    {
        return MyUserData.Coin >= price;
    }

    public void SpendCoin(int price, Action done, Action notEnough)
    {
        if (!HaveEnoughCoin(price))
        {
            notEnough();
            return;
        }
        MyUserData.Coin -= price;
        changeCoin(CoinChangeState.Spent);
        done();
    }

    void changeCoin(CoinChangeState state)
    {
        if (OnChangeCoinEvent != null)
            OnChangeCoinEvent(MyUserData.Coin, state);
    }
    #endregion

    #region Play
    /// <summary>
    /// Offline games played.
    /// </summary>
    public int FreeOfflineCount
    {
        get { return PlayerData.GetInt("FreeOfflineCount", 0); }
        set { PlayerData.SetInt("FreeOfflineCount", value); }
    }

    /// <summary>
    /// Seconds of play, added by CalculateGameTime.
    /// </summary>
    public float TotalPlayingTime
    {
        get { return PlayerData.GetFloat("TotalPlayingTime", 0); }
        set { PlayerData.SetFloat("TotalPlayingTime", value); }
    }

    /// <summary>
    /// Adds the time since the last call, or since the game started.
    /// </summary>
    public void CalculateGameTime()
    {
        TotalPlayingTime += Time.time - lastCalculateTime;
        lastCalculateTime = Time.time;
    }
    #endregion
}
