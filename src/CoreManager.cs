/*
 * Runs one match from loading to game over. Start subscribes to the dice controller's result event
 * and loads the board and the gameplay UI scenes. The board calls OnEnvironmentLoaded, which makes
 * the players, and the UI calls OnLoadedOnlineUI, which replays any start requests queued before
 * it existed. Once every player has reported ready, rounds begin. NextRound hands the turn to the
 * next player who hasn't won, and the player's callbacks (start round, throw, reach cell, end
 * round) move the round on; the _round flags make late or foreign callbacks do nothing. Reaching
 * the end cell gives the player a rank and, depending on the mode, may end the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 
/// The game core of the GamePlay scene: loads the board and the gameplay UI, makes the players,
/// runs the rounds one player after another, opens the chests and gives their items, and ends
/// the game
/// 
/// </summary>
public class CoreManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and read through Instance by the players, the board and the UI.
	/// </summary>
	static CoreManager _refrence = null;

	public static CoreManager Instance
	{
		get
		{
			return _refrence;
		}
	}

	#region Match Player

	[System.Serializable]
	public class MatchPlayer
	{
		public string Name;
		public string BacktoryId;
		/// <summary>
		/// Manual players get a LocalPlayerController and count as local for IsLocal; AI players
		/// get an AIPlayerController.
		/// </summary>
		public PlayerType PlayerType;
		public int Level;
		public int BackToryChracterId;
		public CharacterType Type;
		public PlayerControllerBase Controller;
		public bool InGame;
		public bool IsWin;
		/// <summary>
		/// finishing order, 1-based; -1 while the player plays
		/// </summary>
		public int Rank = -1;
	}

	/// <summary>
	/// Index i holds the player whose Id is i + 1, because Activate is given i + 1 and IsLocal and
	/// PlayerWin look players up by Id - 1.
	/// </summary>
	public List<MatchPlayer> Players = new List<MatchPlayer>();

	#endregion

	#region Scene

	public ChestPool MyChestPool;
	public ItemBoxCloudPool ItemBoxCloudPool;
	public BulletPool BulletPool;
	public DogPool DogPool;
	public MotorPool MotorPool;
	public PlayerTeleportPool MyTeleportPool;
	public PlayerLightItemPool PlayerLightItemPool;

	public CameraSystem MyCameraSystem;

	/// <summary>
	/// emoji shown on the radar, one for each CharacterAudioState in its order
	/// </summary>
	public Sprite[] EmojiSprites;

	/// <summary>
	/// online: seconds of the dice shop before the game and of a throw
	/// </summary>
	public int DiceShopTime = 15;
	/// <summary>
	/// Passed to the dice system only online (offline it gets 0), and used as the time of the shop
	/// opened during a throw.
	/// </summary>
	public int DiceExpireTime = 10;

	#endregion

	#region States

	public bool GameOver = false;
	public bool OptionMenuIsActive = false;
	/// <summary>
	/// Cleared whenever a dice number is taken in OnDiceNumber.
	/// </summary>
	public bool CameraDicingFrozen = false;
	/// <summary>
	/// Recomputed on every NextRound: true only online during a Manual player's round.
	/// </summary>
	public bool CanShopDice = false;

	public bool PlayerMustHaveSixLicence
	{
		get
		{
			return _currentPlayer != null && (_currentPlayer.InTrap || _currentPlayer.InCage);
		}
	}

	OnlineGamePlayUIManager _ui;
	UI_GamePlay_Offline_Username _offlineUsername;
	UI_GamePlay_OfflineGameOver _offlineGameOver;

	/// <summary>
	/// Start requests that arrive before the UI scene has registered; OnLoadedOnlineUI replays them
	/// and then clears the list.
	/// </summary>
	List<LocalPlayerController> _playersWantStart = new List<LocalPlayerController>();
	/// <summary>
	/// The player whose pre-game shop is open, or null. Nulling it makes only the first of the
	/// close button and the timeout take effect.
	/// </summary>
	LocalPlayerController _shoppingPlayer;
	bool _pleaseWaitShown;
	/// <summary>
	/// Every OnPlayerReady call adds one; CheckAllReady compares it with Players.Count.
	/// </summary>
	int _readyCount;
	/// <summary>
	/// Keeps CheckAllReady from starting the rounds twice, and keeps the radar calls idle before
	/// the rounds.
	/// </summary>
	bool _roundsBegun;

	/// <summary>
	/// Starting at -1 makes the first scan in NextRound begin at (-1 + 1) % count = 0, so
	/// Players[0] plays first.
	/// </summary>
	int _currentIndex = -1;
	PlayerControllerBase _currentPlayer;
	/// <summary>
	/// Running lasts from NextRound until an end is accepted. Started is set once the start is
	/// accepted, and diced once a number is taken. Waiting holds only while a local throw is on the
	/// dice system.
	/// </summary>
	bool _roundRunning;
	bool _roundStarted;
	bool _roundDiced;
	bool _waitingDiceResult;
	/// <summary>
	/// Kept so that ActiveDiceSystem can throw the same theme and sides again after a -1 result.
	/// </summary>
	DiceDB.DiceInfo _throwingDice;

	/// <summary>
	/// Count of players ranked so far; the next one to finish gets this count plus one.
	/// </summary>
	int _finishedCount;
	float _startTime;

	/// <summary>
	/// Passed where a Vector3 is expected, so it becomes (0, 7, 0), the camera's offset from its
	/// target.
	/// </summary>
	static readonly Vector2 cameraOffset = new Vector2(0, 7);

	bool isOnline
	{
		get
		{
			return MainManager.Instance.CurrentGameMode == GameMode.Online;
		}
	}

	bool IsLocal(PlayerControllerBase player)
	{
		return Players[player.Id - 1].PlayerType == PlayerType.Manual;
	}

	/// <summary>
	/// Returns the first Manual player. Online this is the user, who is added first; offline every
	/// player is Manual, so it returns the first one.
	/// </summary>
	PlayerControllerBase LocalPlayer
	{
		get
		{
			for (int i = 0; i < Players.Count; i++)
			{
				if (Players[i].PlayerType == PlayerType.Manual)
					return Players[i].Controller;
			}
			return null;
		}
	}

	#endregion

	void Awake()
	{
		_refrence = this;
	}

	void Start()
	{
		// Kept for the online game-over window, which is shown the match length in whole seconds.
		_startTime = Time.time;
		DiceController.Instance.OnEndDicing += DiceController_OnEndDicing;
		Scene.LoadEnvironment();
		Scene.LoadGamePlayUI();
	}

	#region Loading

	/// <summary>
	/// Called by the board when it starts: makes the players and puts them at the board's start
	/// </summary>
	public void OnEnvironmentLoaded()
	{
		MainManager main = MainManager.Instance;
		if (main.CurrentGameMode == GameMode.Offline)
		{
			// Offline, each local name becomes a Manual player with the character at the same
			// index.
			for (int i = 0; i < main.LocalPlayersName.Length; i++)
			{
				AddPlayer(new MatchPlayer()
				{
					Name = main.LocalPlayersName[i],
					PlayerType = PlayerType.Manual,
					BackToryChracterId = main.LocalPlayerCharacter[i],
					Type = CharacterDB.Instance.Characters[main.LocalPlayerCharacter[i]].Type
				});
			}
		}
		else
		{
			// Online, the user is added first and so gets Id 1; the online players follow in their
			// given order.
			AddPlayer(new MatchPlayer()
			{
				Name = main.UserManager.MyUserData.Name,
				PlayerType = PlayerType.Manual,
				Level = main.UserManager.MyUserData.Level,
				BackToryChracterId = main.LocalPlayerCharacter[0],
				Type = CharacterDB.Instance.Characters[main.LocalPlayerCharacter[0]].Type
			});
			for (int i = 0; i < main.OnlinePlayers.Length; i++)
			{
				AddPlayer(main.OnlinePlayers[i]);
			}
		}

		// every player is in the list before any is activated, as the controllers read Players[Id - 1]
		Vector3 startPos = Environment.Instance.Floors[0].DownPos.position;
		for (int i = 0; i < Players.Count; i++)
		{
			// Gives Id i + 1, which matches the list index used by IsLocal and PlayerWin.
			Players[i].Controller.Activate(startPos, i + 1);
		}
		ChangeTargetCamera(Players[0].Controller.MyPlayerSettings.MyTransform, cameraOffset);
	}

	void AddPlayer(MatchPlayer player)
	{
		// The prefab is picked by BackToryChracterId. The name uses the count before the add, so
		// the first player is named "Player 1".
		GameObject playerObject = Instantiate(CharacterDB.Instance.Characters[player.BackToryChracterId].GamePrefab);
		playerObject.name = "Player " + (Players.Count + 1);
		if (player.PlayerType == PlayerType.AI)
			player.Controller = playerObject.AddComponent<AIPlayerController>();
		else
			player.Controller = playerObject.AddComponent<LocalPlayerController>();
		Players.Add(player);
	}

	/// <summary>
	/// Called by the gameplay UI scene (OnlineUI or OfflineUI) when it starts
	/// </summary>
	public void OnLoadedOnlineUI(OnlineGamePlayUIManager ui)
	{
		_ui = ui;
		if (!isOnline)
		{
			// Only the offline UI has these pieces; online they stay null and are never used.
			_offlineUsername = FindObjectOfType<UI_GamePlay_Offline_Username>();
			_offlineGameOver = FindObjectOfType<UI_GamePlay_OfflineGameOver>();
		}
		for (int i = 0; i < _playersWantStart.Count; i++)
		{
			StartStaff(_playersWantStart[i]);
		}
		_playersWantStart.Clear();
		// Players may have reported ready before the UI registered, so the check runs here as
		// well.
		CheckAllReady();
	}

	#endregion

	#region Before The First Round

	public void LocalPlayerWantStartStaff(LocalPlayerController player)
	{
		if (_ui == null)
		{
			_playersWantStart.Add(player);
			return;
		}
		StartStaff(player);
	}

	void StartStaff(LocalPlayerController player)
	{
		if (isOnline)
		{
			_shoppingPlayer = player;
			_ui.ActiveDiceShoping(player, player.Id - 1, DiceShopTime);
			// When the time ends, the coroutine calls EndTimeDiceShopping with the then-current
			// _shoppingPlayer. If the shop was closed earlier, that value is null and the call
			// returns.
			StartCoroutine(WaitForEndDiceShopping(DiceShopTime));
		}
		else
		{
			ShowPleaseWait();
			player.OnReadyPlayerAction();
		}
	}

	IEnumerator WaitForEndDiceShopping(float s)
	{
		yield return new WaitForSeconds(s);
		EndTimeDiceShopping(_shoppingPlayer);
	}

	/// <summary>
	/// The dice shop before the game closes (its close button or its time): the player walks in
	/// </summary>
	public void EndTimeDiceShopping(LocalPlayerController player)
	{
		// Ignores a second close and a close for a player who isn't shopping.
		if (_shoppingPlayer == null || player != _shoppingPlayer)
			return;
		_shoppingPlayer = null;
		_ui.DeactiveDiceShoping();
		ShowPleaseWait();
		player.OnReadyPlayerAction();
	}

	void ShowPleaseWait()
	{
		if (_pleaseWaitShown)
			return;
		_pleaseWaitShown = true;
		_ui.ShowPleaseWaitUsers();
	}

	public void OnPlayerReady(PlayerControllerBase player)
	{
		_readyCount++;
		CheckAllReady();
	}

	void CheckAllReady()
	{
		// Example: with 4 players and the UI present, the 4th ready call starts the rounds, and
		// the first round begins after 0.5 s.
		if (_roundsBegun || _ui == null || Players.Count == 0 || _readyCount < Players.Count)
			return;
		_roundsBegun = true;
		_ui.HidePleaseWaitUsers();
		_ui.RadarWindow.Active();
		RefreshRadar();
		StartCoroutine(WaitForNextRound(0.5f));
	}

	#endregion

	#region Rounds

	IEnumerator WaitForNextRound(float s)
	{
		yield return new WaitForSeconds(s);
		NextRound();
	}

	/// <summary>
	/// The next player who hasn't won plays a round
	/// </summary>
	void NextRound()
	{
		if (GameOver)
			return;

		// Scans forward from the last player and wraps. Example: 3 players, last index 2, player 0
		// has won: n = 0 is skipped and n = 1 plays.
		for (int i = 1; i <= Players.Count; i++)
		{
			int n = (_currentIndex + i) % Players.Count;
			if (!Players[n].IsWin)
			{
				_currentIndex = n;
				break;
			}
		}

		MatchPlayer player = Players[_currentIndex];
		_currentPlayer = player.Controller;
		_roundRunning = true;
		_roundStarted = false;
		_roundDiced = false;
		CanShopDice = isOnline && player.PlayerType == PlayerType.Manual;

		ChangeTargetCamera(_currentPlayer.MyPlayerSettings.MyTransform, cameraOffset);
		if (!isOnline)
		{
			_offlineUsername.Show(player.Name);
		}
		else if (player.PlayerType == PlayerType.AI)
		{
			_ui.ShowWaitingTextForOtherPlayer(player.Name);
		}
		else
		{
			_ui.HideWaitingTextOhterPlayer();
		}

		_currentPlayer.PlayRound();
	}

	/// <summary>
	/// The player's round starts: a local player chooses a dice, an AI throws its first one
	/// </summary>
	public void OnPlayerStartRound(PlayerControllerBase player)
	{
		// Accepts only the first start of the current running round.
		if (GameOver || player != _currentPlayer || !_roundRunning || _roundStarted)
			return;
		_roundStarted = true;

		// An AI always throws the first dice in its list.
		if (IsLocal(player))
			_ui.DiceSelection.Activate(player);
		else
			player.ThrowDice(player.PlayerDices[0]);
	}

	/// <summary>
	/// The player's round ends; an end from a player whose round it isn't, or a late one, is ignored.
	/// A round ends before its throw only when an AI that can't play passes it.
	/// </summary>
	public void OnPlayerEndRound(PlayerControllerBase player)
	{
		if (GameOver || player != _currentPlayer || !_roundRunning)
			return;
		// Example: an AI that ends before its start is accepted passes its turn, and the next
		// round comes after 1 s. After its start, or for a local player, an end without a number
		// is ignored.
		if (!_roundDiced && (_roundStarted || IsLocal(player)))
			return;

		_roundRunning = false;
		if (!isOnline)
		{
			_offlineUsername.Hide();
		}
		StartCoroutine(WaitForNextRound(1f));
	}

	#endregion

	#region Dice

	public void DiceSelectionPage_OnSelectPage(DiceDB.DiceInfo dice)
	{
		// Takes a picked dice only while a started local round waits for its throw.
		if (GameOver || !_roundRunning || !_roundStarted || _roundDiced || _waitingDiceResult || !IsLocal(_currentPlayer))
			return;
		_currentPlayer.ThrowDice(dice);
	}

	/// <summary>
	/// Throws the dice of the player whose round it is: a local player on the dice system, an AI a random side
	/// </summary>
	public void ThrowDice(DiceDB.DiceInfo dice)
	{
		_throwingDice = dice;
		// The chosen side goes straight to OnDiceNumber; the dice system isn't used and
		// _waitingDiceResult stays false.
		if (IsLocal(_currentPlayer) && dice.Selectable)
		{
			// a dice whose number the player chooses among its sides
			_ui.DiceCustom.Activate(OnDiceNumber, dice.SidesNumber);
		}
		else if (IsLocal(_currentPlayer))
		{
			_waitingDiceResult = true;
			ActiveDiceSystem();
		}
		else
		{
			StartCoroutine(AIThrowDice(_currentPlayer, dice));
		}
	}

	void ActiveDiceSystem()
	{
		// Online, a throw expires after DiceExpireTime seconds; offline 0 is passed.
		DiceController.Instance.Active(_throwingDice.Theme, isOnline ? DiceExpireTime : 0, _throwingDice.SidesNumber);
	}

	IEnumerator AIThrowDice(PlayerControllerBase player, DiceDB.DiceInfo dice)
	{
		// Waits 1 to 2 s, then checks that the game and the round still belong to this player
		// before giving the result.
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		if (!GameOver && player == _currentPlayer && _roundRunning)
		{
			// The integer Random.Range excludes its upper bound, so each entry of SidesNumber is
			// equally likely.
			OnDiceNumber(dice.SidesNumber[Random.Range(0, dice.SidesNumber.Length)]);
		}
	}

	/// <summary>
	/// The dice system's result, taken once a throw; -1 (a mirror) is shown and thrown again
	/// </summary>
	void DiceController_OnEndDicing(int numberOfSide)
	{
		// Results that aren't awaited are dropped, such as those that come after the shop took the
		// throw or after game over.
		if (!_waitingDiceResult)
			return;

		if (numberOfSide == -1)
		{
			_ui.ShowDiceResult(-1);
			ActiveDiceSystem();
			return;
		}

		_waitingDiceResult = false;
		DeactiveDiceSystem();
		OnDiceNumber(numberOfSide);
	}

	void OnDiceNumber(int number)
	{
		_roundDiced = true;
		CameraDicingFrozen = false;
		_ui.ShowDiceResult(number);
		_currentPlayer.DiceResult(number);
	}

	public void DeactiveDiceSystem()
	{
		DiceController.Instance.Deactive();
		DiceController.Instance.WithExpireTime = false;
	}

	/// <summary>
	/// The shop inside a throw: the throw waits, and the bought dice (or the default one when the
	/// shop closes) is thrown instead
	/// </summary>
	public void GoToDiceShop()
	{
		if (!_waitingDiceResult)
			return;
		// Cleared first, so that a dice result arriving while the shop is open is dropped.
		_waitingDiceResult = false;
		DeactiveDiceSystem();

		PlayerControllerBase player = _currentPlayer;
		// The player is captured, so a purchase that returns after the round has moved on throws
		// nothing.
		_ui.DiceShopWindow2.ActiveGameShop(DiceExpireTime, (DiceDB.DiceInfo dice) =>
		{
			if (!GameOver && player == _currentPlayer && _roundRunning && !_roundDiced)
				player.ThrowDice(dice);
		});
	}

	public bool HaveEnoughFreeCellDice()
	{
		// Example: with MaxDice 5, holding 3 gives 4 < 5 and allows one more, while holding 4
		// gives 5 < 5 and does not.
		return LocalPlayer.PlayerDices.Count + 1 < DiceDB.Instance.MaxDice;
	}

	public void Online_LocalPlayer_AddDice(DiceDB.DiceInfo dice, System.Action done, System.Action fail)
	{
		if (HaveEnoughFreeCellDice())
		{
			LocalPlayer.GetDice(dice);
			done();
		}
		else
		{
			fail();
		}
	}

	#endregion

	#region Cells And Items

	public void OnPlayerReachedCell(PlayerControllerBase player, bool isAI)
	{
		// Arrivals outside the current running round are ignored.
		if (GameOver || player != _currentPlayer || !_roundRunning)
			return;

		ChangeTargetCamera(player.MyPlayerSettings.MyTransform, cameraOffset);

		if (player.CellNumber == Environment.Instance.GetEndCellNumber())
		{
			PlayerWin(player);
			return;
		}

		Cell cell = Environment.Instance.GetCell(player.CellNumber);
		if (cell != null && cell.Chest != null && cell.Chest.IsActive && player.IsAvailbleForGetCell())
		{
			ChestBase chest = cell.Chest;
			// The chest is taken off the cell before it opens, so a later arrival on the cell
			// finds no chest.
			cell.Chest = null;
			player.MyPlayerMovement.OpenChest();
			chest.Open((ItemDB.ItemClass item) =>
			{
				// The chest stays visible for 1 s after giving its item.
				StartCoroutine(WaitForDeactiveChest(chest, 1f));
				UseItem(player, item);
			});
		}
		else
		{
			player.OnNullChest();
		}
	}

	IEnumerator WaitForDeactiveChest(ChestBase chest, float s)
	{
		yield return new WaitForSeconds(s);
		chest.Deactivate();
	}

	void UseItem(PlayerControllerBase player, ItemDB.ItemClass item)
	{
		ItemDB db = ItemDB.Instance;
		switch (item.Type)
		{
			case ItemType.Motor:
				// The upper bound plus one makes the maximum reachable. Example: min 2 and max 4
				// give 2, 3 or 4. Baloon, coin, teleport and dog use the same rule.
				player.GoOnMotor(Random.Range(db.MotorMinDistance, db.MotorMaxDistance + 1));
				break;
			case ItemType.Baloon:
				player.FlyOnBaloonTo(Random.Range(db.BaloonMinDistance, db.BaloonMaxDistance + 1));
				break;
			case ItemType.Energy:
				player.DrinkEnergy(Random.Range(db.EnergyMinTime, db.EnergyMaxTime));
				break;
			case ItemType.Coin:
				int coin = Random.Range(db.CoinMinValue, db.CoinMaxValue + 1);
				player.GetCoin(coin);
				// AI players handle the end of their own round here; only local players need the
				// OnNullChest call.
				if (IsLocal(player))
				{
					// LocalPlayerController.GetCoin does nothing: the user gets the coins here and the round ends as on an empty cell
					MainManager.Instance.UserManager.AddCoin(coin);
					player.OnNullChest();
				}
				break;
			case ItemType.Dice:
				player.GetDice(db.GiftDice);
				if (IsLocal(player))
					player.OnNullChest();
				break;
			case ItemType.Teleport:
				int distance = Random.Range(db.TeleportMinDistance, db.TeleportMaxDistance + 1);
				// Half the time the teleport goes forward (blue), otherwise back by the same
				// distance (red).
				if (Random.value < 0.5f)
					player.GoWithTeleport(distance, db.TeleportBlueSprtie, OnTeleportHide);
				else
					player.GoWithTeleport(-distance, db.TeleportRedSprite, OnTeleportHide);
				break;
			case ItemType.Ice:
				player.Freeze(Random.Range(db.IceMinTime, db.IceMaxTime));
				break;
			case ItemType.Dog:
				// The negated distance moves the player back.
				player.ChaseByDog(-Random.Range(db.DogMinDistance, db.DogMaxDistance + 1), null);
				break;
			case ItemType.Trap:
				player.Trap();
				break;
			case ItemType.Electric:
			case ItemType.Gun:
			case ItemType.Cage:
				SelectTarget(player, item.Type);
				break;
		}
	}

	void OnTeleportHide(Transform target)
	{
		ChangeTargetCamera(target, cameraOffset);
	}

	/// <summary>
	/// An attack item: a local player picks its target, an AI takes one at random; with no target the round ends
	/// </summary>
	void SelectTarget(PlayerControllerBase player, ItemType type)
	{
		// Targets are all other players who haven't won, and the local player picks among them.
		// Availble keeps those who can be attacked; it decides whether any attack happens and is
		// the AI's pool.
		List<MatchPlayer> targets = new List<MatchPlayer>();
		List<MatchPlayer> availble = new List<MatchPlayer>();
		for (int i = 0; i < Players.Count; i++)
		{
			if (Players[i].Controller == player || Players[i].IsWin)
				continue;
			targets.Add(Players[i]);
			if (Players[i].Controller.IsAavailbleForAttack())
				availble.Add(Players[i]);
		}

		if (availble.Count == 0)
		{
			player.OnNullChest();
			return;
		}

		if (IsLocal(player))
		{
			player.InSelectingEnemyTarget = true;
			_ui.AttackWidnow.Activate((MatchPlayer target) =>
			{
				player.InSelectingEnemyTarget = false;
				// A null target from the window means no attack, and the round ends as on an empty
				// cell.
				if (target == null)
					player.OnNullChest();
				else
					Attack(player, type, target.Controller);
			}, targets.ToArray());
		}
		else
		{
			Attack(player, type, availble[Random.Range(0, availble.Count)].Controller);
		}
	}

	void Attack(PlayerControllerBase player, ItemType type, PlayerControllerBase target)
	{
		ItemDB db = ItemDB.Instance;
		switch (type)
		{
			case ItemType.Electric:
				player.SendElectricityTo(target, Random.Range(db.ElectricMinTime, db.ElectricMaxTime), () => { });
				break;
			case ItemType.Gun:
				// The camera moves to the target when the shot arrives, and the shooter's round
				// ends after the target's hit ends.
				player.ShootPlayer(target, () =>
				{
					ChangeTargetCamera(target.MyPlayerSettings.MyTransform, cameraOffset);
					target.GetHitByBullet(() =>
					{
						player.OnNullChest();
					});
				});
				break;
			case ItemType.Cage:
				player.SendCageTo(target);
				// Only a local caging player ends its round here.
				if (IsLocal(player))
					player.OnNullChest();
				break;
		}
	}

	#endregion

	#region Game Over

	void PlayerWin(PlayerControllerBase player)
	{
		MatchPlayer winner = Players[player.Id - 1];
		winner.IsWin = true;
		_finishedCount++;
		// Ranks follow the finishing order: the first winner gets 1.
		winner.Rank = _finishedCount;
		player.MyPlayerMovement.Celebrate();
		RefreshRadar();

		if (isOnline)
		{
			// Online, only the user's finish ends the game; an AI winner just ends its round.
			if (winner.PlayerType == PlayerType.Manual)
			{
				SetGameOver();
				_ui.GameOverWindow.Active(winner.Rank, EnvironmentDB.Instance.Envs[MainManager.Instance.SelectedEnv], (int)(Time.time - _startTime));
				return;
			}
		}
		else
		{
			List<MatchPlayer> left = new List<MatchPlayer>();
			for (int i = 0; i < Players.Count; i++)
			{
				if (!Players[i].IsWin)
					left.Add(Players[i]);
			}
			// Offline, the game ends when at most one player is left. Example with 3 players: A
			// finishes (rank 1) with 2 left, so play goes on; B finishes (rank 2) with 1 left, so
			// C gets rank 3 and the names are A, B, C.
			if (left.Count <= 1)
			{
				for (int i = 0; i < left.Count; i++)
				{
					_finishedCount++;
					left[i].Rank = _finishedCount;
				}
				SetGameOver();
				RefreshRadar();

				string[] names = new string[Players.Count];
				for (int i = 0; i < Players.Count; i++)
				{
					// Every player has a rank at this point, so each name lands at its rank's
					// index.
					names[Players[i].Rank - 1] = Players[i].Name;
				}
				_offlineGameOver.Active(names);
				return;
			}
		}

		// The game goes on, and the winner's round ends as on an empty cell.
		player.OnNullChest();
	}

	void SetGameOver()
	{
		GameOver = true;
		_roundRunning = false;
		_waitingDiceResult = false;
		// Stops any throw in progress, so no result arrives after the end.
		DeactiveDiceSystem();
		if (isOnline)
			_ui.HideWaitingTextOhterPlayer();
		else
			_offlineUsername.Hide();
	}

	public void Online_EndGameGoToMainMenu()
	{
		Scene.Load(Scenes.AdScene, false);
	}

	#endregion

	#region UI

	public void RefreshRadar()
	{
		// Before the rounds begin the radar isn't active, so refreshes are skipped.
		if (_roundsBegun)
			_ui.RefreshRadarPlayerList();
	}

	public void ChangeTargetCamera(Transform target, Vector3 pos)
	{
		MyCameraSystem.SetTarget(target, pos);
	}

	public void ShowUiCanvas()
	{
		_ui.MyCanvas.enabled = true;
	}

	public void HideUiCanvas()
	{
		_ui.MyCanvas.enabled = false;
	}

	public void ShowTimer(float time, Sprite sprite)
	{
		_ui.ShowTimer(time, sprite);
	}

	public void ShowPlayerEmoji(int index, CharacterAudioState state)
	{
		// The sprite is picked by the state's enum value, so EmojiSprites follows the enum's
		// order.
		_ui.ShowEmojiOnRadar(index, EmojiSprites[(int)state]);
	}

	/// <summary>
	/// A voice emoji chosen by the user: the local player says it
	/// </summary>
	public void OnlinePlayLocalVoice(CharacterAudioState state)
	{
		LocalPlayer.PlayDialogue(state);
	}

	public void ShowPlayerToEndNumber(int number)
	{
		_ui.ShowMustHaveNumber(number);
	}

	public void HidePlayerToEndNumber()
	{
		_ui.HideMustHaveNumber();
	}

	public void OnPlayerNotHaveSixToEnterGame()
	{
		_ui.MustHaveSixPage.SetActive(true);
	}

	public void OnHidePlayerNotHaveSixToEnterGame()
	{
		_ui.MustHaveSixPage.SetActive(false);
	}

	public void ShowCoinStore()
	{
		CoinSystem.Instance.OnClickStore();
	}

	public void OnMenuActive()
	{
		if (_roundsBegun)
			_ui.RadarWindow.Hide();
	}

	public void OnMenuDeactive()
	{
		if (_roundsBegun)
			_ui.RadarWindow.Show();
	}

	#endregion
}
