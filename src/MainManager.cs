/*
 * Singleton carrying game-flow state between scene loads: mode, local player count, names, chosen
 * characters and the selected environment. Its handlers pick the next scene. Offline goes from
 * names to character selection, once per player, then level selection and gameplay. Online goes
 * from character selection to level selection, matchmaking and gameplay. Stored counters and flags
 * are read from and written to PlayerData keys on every access.
 */
using System;
using UnityEngine;

public enum ConnectionState {Offline, Online}
public enum GameMode {Offline, Online}
public class MainManager : MonoBehaviour {

	static MainManager _refrence = null;


	[HideInInspector]
	public int EnvSelectedNumber;
	public AdadPlugin AdadPlugin;
	public UserManager UserManager;
	public UIWindowsController UiController;
	public Settings Settings;

	public ConnectionState CurrentConnection = ConnectionState.Offline;
	public GameMode CurrentGameMode = GameMode.Offline;

	public int SelectedEnv = -1;

    #region Offline

    public int LocalPlayerCount;
	public int[] LocalPlayerCharacter;
	public string[] LocalPlayersName;

	/// <summary>
	/// Index of the player being configured, into both LocalPlayersName and LocalPlayerCharacter;
	/// it runs from 0 to LocalPlayerCount - 1.
	/// </summary>
	public int _currentLocalPlayerSetting;

	#endregion

	#region TurnBase

	public bool ServerStatus_TurnBase;

	#endregion



	#region Online

	public CoreManager.MatchPlayer[] OnlinePlayers;

	#endregion

	public static MainManager Instance{
		get{
			return _refrence;
		}
	}

	void Awake(){
		_refrence = this;
	}

	// Use this for initialization
	void Start () {
		// Each Start adds one to the stored play total: the property reads PlayerData, adds one
		// and writes the result back.
		AllPlayGameCount++;
		CoinSystem.Instance.ChangeCoinState (CoinSystem.CoinSystemState.Availble);
		// The banner state is applied two seconds after start through Invoke, which finds
		// RefreshAdadBanner by its name string.
		Invoke ("RefreshAdadBanner", 2);
	}

	#region AdadPurchase

	/// <summary>
	/// Kept as an int flag where 1 means purchased; a missing key reads as 0, so banners stay
	/// enabled by default.
	/// </summary>
	public bool AdadPurchased {
		get {
			return PlayerData.GetInt ("AdadPurchased", 0) == 1;
		}
		set {
			PlayerData.SetInt ("AdadPurchased", 1);
		}
	}

	/// <summary>
	/// Reapplies the banner state at once, so ads switch off without waiting for the next start.
	/// </summary>
	public void DeactiveAdad(){
		AdadPurchased = true;
		RefreshAdadBanner ();
    }

    void RefreshAdadBanner()
    {
		Debug.Log ("Hi");
        if (AdadPurchased)
        {
            AdadPlugin.DisableBannerAds();
        }
        else
        {
            AdadPlugin.EnableBannerAds();
        }
    }

    #endregion

	#region AllPlayGameCount

	public int AllPlayGameCount{
		get{
			return PlayerData.GetInt ("AllPlayGameCount", 0);
		}
		set{ 
			PlayerData.SetInt ("AllPlayGameCount", value);
		}
	}
    #endregion
    #region MatchMaking

    public int MatchMakingPlayerCount
    {
        get
        {
            return PlayerData.GetInt("MatchMakingPlayerCount", 250);
        }
        set
        {
            PlayerData.SetInt("MatchMakingPlayerCount", value);
        }
    }

    #endregion
    
	#region Online
	public string LastOnlinePlayerUserId {
		get {
			return PlayerData.GetString ("LastOnlinePlayerUserId", string.Empty);
		}
		set {
			PlayerData.SetString ("LastOnlinePlayerUserId", value);
		}
	}

	/// <summary>
	/// Online play always has exactly one local player, named from the user's saved data, whose
	/// character is chosen next in SelectCharacter.
	/// </summary>
	public void StartOnlineProcesses(){
		CurrentGameMode = GameMode.Online;
		LocalPlayerCount = 1;

		LocalPlayerCharacter = new int[LocalPlayerCount];
		LocalPlayersName = new string[LocalPlayerCount];
		LocalPlayersName [0] = UserManager.MyUserData.Name;


		_currentLocalPlayerSetting = 0;
		Scene.Load (Scenes.SelectCharacter, true);
	}

    #endregion

    public void RefreshMainMenu(){
		MainMenuBase.Instance.RfershMenu ();

	}

	#region Levels

	public void SelectLevelResult(int numberOfEnv){
		if (CurrentGameMode == GameMode.Offline) {
			// -1 means the user backed out of level selection, in both modes.
			if (numberOfEnv == -1) {
				Scene.Load (Scenes.SelectCharacter, true);
			}
			else {
                // Each offline level start increments the user's FreeOfflineCount before gameplay
                // loads.
                this.UserManager.FreeOfflineCount++;
				SelectedEnv = numberOfEnv;
				Scene.Load (Scenes.GamePlay, EnvironmentDB.Instance.Envs [SelectedEnv].Type, false);
			}
		} else {
            if(numberOfEnv == -1)
            {
                Scene.Load(Scenes.SelectCharacter, true);
            }
            else
            {

                // SelectedEnv set here is indexed into EnvironmentDB later by the back handlers
                // and EndMatchMaking, so it must stay valid through matchmaking.
                SelectedEnv = numberOfEnv;
                GoToMatchMaking();
            }
		}
	}
	public void GoToMatchMaking(){
		// Refuses to enter matchmaking from gameplay and only logs.
		if (Scene.CurrentScene == Scenes.GamePlay) {
			Debug.Log ("GoToMatchMaking");
			return;
		}
		// The save gets empty success and error callbacks, so the scene loads without waiting for
		// or checking the save result.
		UserManager.SaveUserData (()=>{
			
		},(eror)=>{
			
		});
		Scene.Load (Scenes.MatchMakingRoom, true);
	}
	public void OnBackClickInMatchMaking(){
		// Leaving matchmaking refunds the chosen environment's EntryCoin; both back handlers do so
		// before loading their scene.
		UserManager.AddCoin (EnvironmentDB.Instance.Envs [SelectedEnv].EntryCoin);
		Scene.Load (Scenes.SelectLevel, true);
	}
	public void OnBackToMainMenuFromMatchMaking(){
		UserManager.AddCoin (EnvironmentDB.Instance.Envs [SelectedEnv].EntryCoin);
		Scene.Load (Scenes.MainMenu, false);
	}
	public void EndMatchMaking(){
		Scene.Load(Scenes.GamePlay, EnvironmentDB.Instance.Envs [SelectedEnv].Type, false);
	}

	#endregion

	#region Characters

	/// <summary>
	/// Sets up offline play: sizes the name and character arrays to the player count, puts the
	/// user's own name in slot 0, empties OnlinePlayers and starts with player 0.
	/// </summary>
	public void OfflineGame_ChoosePlayerCount(int number){
		LocalPlayerCount = number;

		LocalPlayersName = new string[LocalPlayerCount];
		LocalPlayerCharacter = new int[LocalPlayerCount];

		LocalPlayersName [0] = UserManager.MyUserData.Name;
		OnlinePlayers = new CoreManager.MatchPlayer[0];

		_currentLocalPlayerSetting = 0;
		Scene.Load (Scenes.SetUserNames, true);
	}

	public void SelectCharacterResult(int numberOfCharacter){
		// Any mode other than Offline takes this branch, which also saves the character as the
		// user's last used one.
		if (CurrentGameMode != GameMode.Offline) {
			if (numberOfCharacter == -1) {
				Scene.Load (Scenes.MainMenu, true);
			}
			else {
				UserManager.MyUserData.LastChracterUsed = numberOfCharacter;
				LocalPlayerCharacter [_currentLocalPlayerSetting] = numberOfCharacter;

				Scene.Load (Scenes.SelectLevel, true);
			}
		} else {
			if (numberOfCharacter == -1) {
				Scene.Load (Scenes.SetUserNames, true);
			} else {
				LocalPlayerCharacter [_currentLocalPlayerSetting] = numberOfCharacter;

				CheckOfflineNextPlayers ();
			}

		}
	}

	public void CheckOfflineNextPlayers(){
		// Moves to the next player's name entry until the last index, then to level selection.
		// With 3 players, indices 0, 1 and 2 each pass through SetUserNames and SelectCharacter.
		if (_currentLocalPlayerSetting < LocalPlayerCount - 1) {
			_currentLocalPlayerSetting++;

			Scene.Load (Scenes.SetUserNames, true);
		} else {
			Scene.Load (Scenes.SelectLevel, true);
		}
	}

	public void CheckOfflinePrevPlayer(){
		// Steps back one player and reopens character selection, or goes to the main menu from
		// player 0.
		if (_currentLocalPlayerSetting > 0) {
			_currentLocalPlayerSetting--;

			Scene.Load (Scenes.SelectCharacter, true);
		} else {
			Scene.Load (Scenes.MainMenu, true);
		}
	}

	public void Offline_ChangeName_OnClick(string name){
        // A null or empty name works as a back action and steps to the previous player.
        if (!string.IsNullOrEmpty(name))
        {
            LocalPlayersName[_currentLocalPlayerSetting] = name;
            if (_currentLocalPlayerSetting <= LocalPlayerCount - 1)
            {
                Scene.Load(Scenes.SelectCharacter, true);
            }
           
        }
        else
        {
            CheckOfflinePrevPlayer();
        }
	}

	#endregion


}
