/*
 * Runs the match-making screen. Start requests a match from the user manager and cycles the
 * waiting text; the success callback draws three distinct opponents from the returned objects,
 * skipping those met last time. The picks are stored in MainManager, their ids saved as the new
 * exclusion list, and the four player cards appear one by one with random delays before a
 * connection check either ends match making or opens the no-internet dialog. Request or connection
 * errors hide the page and show a retry dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Backtory.Core;
using UnityEngine.UI;

public class MatchMakePage : MonoBehaviour
{
	public MatchMakingPlayerCart[]  PlayerCarts;
	public GameObject ConnectionPage;
	public GameObject PleaseWaitObject;
	public Text PleaseWaitText;
	public GameObject BackButtonObject;
	public GameObject EarthObject;

	string[] lastUsersId;

	public float minWaitTime=0.5f;
	public float maxWaitTime = 4f;

	// Use this for initialization
	void Start ()
	{
		CoinSystem.Instance.ChangeCoinState (CoinSystem.CoinSystemState.Hidden);
		BackButtonObject.SetActive (true);
		PleaseWaitObject.SetActive (true);
		ConnectionPage.SetActive (false);
		for (int i = 0; i < PlayerCarts.Length; i++) {
			PlayerCarts[i].MyGameObejct.SetActive(false);
		}
		StartMatching();
		StartCoroutine (plaeseWaitText (.8f));
        // Debug builds shorten the card delays; holdingArrangePlayers reads them only after the
        // match result arrives.
        if(Debug.isDebugBuild)
        {
            minWaitTime =0.1f;
            maxWaitTime =0.2f;
        }
    }

    /// <summary>
    /// Shows one, two, then three dots s seconds apart and starts a fresh copy of itself, so it
    /// cycles until the object is destroyed or disabled.
    /// </summary>
    IEnumerator plaeseWaitText(float s)
    {
        yield return new WaitForSeconds(s);
        PleaseWaitText.text = ". ﻦﻜﯾﺯﺎﺑ ﻥﺩﺮﻛ ﺍﺪﯿﭘ ﻝﺎﺣ ﺭﺩ";
        yield return new WaitForSeconds(s);
		PleaseWaitText.text = ". . ﻦﻜﯾﺯﺎﺑ ﻥﺩﺮﻛ ﺍﺪﯿﭘ ﻝﺎﺣ ﺭﺩ";
        yield return new WaitForSeconds(s);
		PleaseWaitText.text = ". . . ﻦﻜﯾﺯﺎﺑ ﻥﺩﺮﻛ ﺍﺪﯿﭘ ﻝﺎﺣ ﺭﺩ";
        StartCoroutine(plaeseWaitText(s));
    }

    void StartMatching()
    {
		MainManager.Instance.UserManager.MatchMake(OnResultMatchMake, OnErrorMatchMake);
    }
        

	/// <summary>
	/// The stored comma-separated ids are split once and cached. An id is rejected when it appears
	/// as a substring of any stored id, not only when equal.
	/// </summary>
	bool canUseThisUser(string userId)
	{
		if (lastUsersId == null) {
			lastUsersId = MainManager.Instance.LastOnlinePlayerUserId.Split (',');
		}

		for (int i = 0; i < lastUsersId.Length; i++) {
			if (lastUsersId [i].IndexOf (userId) != -1)
				return false;
		}
		return true;
	}

    void OnResultMatchMake(IList<BacktoryObject> users)
    {
		// usedIndex starts at -1 so no real index matches it before a pick is made.
		int[] usedIndex= new int[3];
		CoreManager.MatchPlayer[] players =new CoreManager.MatchPlayer[3];
		for (int i = 0; i < players.Length; i++) {
			usedIndex [i] = -1;
			players [i] = new CoreManager.MatchPlayer ();
		}


		for (int i = 0; i < players.Length; i++) {
			int index = UnityEngine.Random.Range(0, users.Count);

			// Draws indices until one is neither a previous opponent nor already picked in this
			// call.
			while(true){
				index = UnityEngine.Random.Range(0, users.Count);
				bool use=true;
				if(!canUseThisUser(users[index].ObjectId)){
					use=false;
				}
				for (int j = 0; j < usedIndex.Length; j++)
				{
					if(usedIndex[j]==index)
						use=false;
				}
				if(use){
					usedIndex[i]=index;
					break;
				}
			}
			players[i].Name=users[index].Get<string>("name");
			players[i].BacktoryId=users[index].ObjectId;
			players[i].PlayerType=PlayerType.AI;
			players[i].Level=users[index].Get<int>("level");
			int characterId=users[index].Get<int>("lastCharacterUsed");
			// A character id past the end of CharacterDB is replaced by a random valid one; with 5
			// characters, 7 becomes 0 to 4.
			if(characterId>CharacterDB.Instance.Characters.Length-1){
				characterId=UnityEngine.Random.Range(0,CharacterDB.Instance.Characters.Length);
			}
			players[i].BackToryChracterId=characterId;
			players[i].Type=CharacterDB.Instance.Characters[characterId].Type;
		}

		ArrangePlayers (players);
    }

	void ArrangePlayers(CoreManager.MatchPlayer[] players)
	{
		MainManager.Instance.OnlinePlayers = players;
		//set lastuserId to not uses
		string userIds = string.Empty;
		for (int i = 0; i < players.Length; i++) {
			userIds += players [i].BacktoryId + ",";
		}
		userIds = userIds.Substring(0,userIds.Length-1);
		MainManager.Instance.LastOnlinePlayerUserId = userIds;
		StartCoroutine (holdingArrangePlayers (players));
	}

	private IEnumerator holdingArrangePlayers(CoreManager.MatchPlayer[] players)
	{
		//Show 3 Players
		if (UnityEngine.Random.value < 0.5f) {
			PlayerCarts [0].Active (MainManager.Instance.UserManager.MyUserData.Name, MainManager.Instance.UserManager.MyUserData.Level, CharacterDB.Instance.Characters [MainManager.Instance.LocalPlayerCharacter [0]].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
			PlayerCarts [1].Active (players [1].Name, players [1].Level, CharacterDB.Instance.Characters [players [1].BackToryChracterId].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
			PlayerCarts [2].Active (players [2].Name, players [2].Level, CharacterDB.Instance.Characters [players [2].BackToryChracterId].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
			PlayerCarts [3].Active (players [0].Name, players [0].Level, CharacterDB.Instance.Characters [players [0].BackToryChracterId].HeadSprite);
		} else {
			PlayerCarts [3].Active (players [0].Name, players [0].Level, CharacterDB.Instance.Characters [players [0].BackToryChracterId].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (0.2f, 0.3f));
			PlayerCarts [0].Active (MainManager.Instance.UserManager.MyUserData.Name, MainManager.Instance.UserManager.MyUserData.Level, CharacterDB.Instance.Characters [MainManager.Instance.LocalPlayerCharacter [0]].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
			PlayerCarts [1].Active (players [1].Name, players [1].Level, CharacterDB.Instance.Characters [players [1].BackToryChracterId].HeadSprite);
			yield return new WaitForSeconds (UnityEngine.Random.Range (minWaitTime, maxWaitTime));
			PlayerCarts [2].Active (players [2].Name, players [2].Level, CharacterDB.Instance.Characters [players [2].BackToryChracterId].HeadSprite);
		}
		ConnectionPage.SetActive (true);
		PleaseWaitObject.SetActive(false);
		BackButtonObject.SetActive (false);
		yield return new WaitForSeconds (UnityEngine.Random.Range (.2f,.5f));
		if (MainManager.Instance.UserManager.HasConnection ()) {
			//End match Making
			yield return new WaitForSeconds(UnityEngine.Random.Range(1,5));
			ConnectionPage.SetActive (false);
			MainManager.Instance.EndMatchMaking ();
		} else {
			ErrorInMatchMaking(MatchMakePage.matchMakingError.NoInternet);
		}
	}

	public enum matchMakingError{
		NoInternet,
		NotRespnse,
		NoUser
	}

	void ErrorInMatchMaking(matchMakingError error)
	{
		Debug.Log ("Errorrrrrrr:" + Scene.CurrentScene);

		ConnectionPage.SetActive (false);
		PleaseWaitObject.SetActive (false);
		BackButtonObject.SetActive (false);

		switch (error) {
		case matchMakingError.NoInternet:
			// Only the no-internet case offers a choice, retry or return to the main menu; the
			// other messages retry match making when dismissed.
			SubDialogueSystem.Instance.Ask(".ﺖﺴﯿﻧ ﺭﺍﺮﻗﺮﺑ ﺖﻧﺮﺘﻨﯾﺍ ﻁﺎﺒﺗﺭﺍ" + System.Environment.NewLine +  "؟ﻩﺭﺎﺑﻭﺩ ﺵﻼﺗ", () => {
				MainManager.Instance.GoToMatchMaking();
			},()=> {
				MainManager.Instance.OnBackToMainMenuFromMatchMaking();
			});
			break;
		case matchMakingError.NotRespnse:
			SubDialogueSystem.Instance.ShowMessage(".ﺪﺸﻧ ﺍﺮﻗﺮﺑ ﺭﻭﺮﺳ ﺎﺑ ﻁﺎﺒﺗﺭﺍ" + System.Environment.NewLine +  ".ﺪﯿﻨﻛ ﯽﻌﺳ ﻩﺭﺎﺑﻭﺩ ﻭ ﺪﯿﻨﻛ ﻚﭼ ﺍﺭ ﺩﻮﺧ ﺖﻧﺮﺘﻨﯾﺍ", () => {
				MainManager.Instance.GoToMatchMaking();
			});
			break;
		case matchMakingError.NoUser:
			SubDialogueSystem.Instance.ShowMessage(".ﺪﺸﻧ ﺍﺪﯿﭘ ىﺮﺑﺭﺎﻛ" + System.Environment.NewLine +  ".ﺪﯿﻨﻛ ﯽﻌﺳ ﻩﺭﺎﺑﻭﺩ ﻭ ﺪﯿﻨﻛ ﻚﭼ ﺍﺭ ﺩﻮﺧ ﺖﻧﺮﺘﻨﯾﺍ", () => {
				MainManager.Instance.GoToMatchMaking();
			});
			break;
		}
	}

    void OnErrorMatchMake(string message)
    {
		// Case-insensitive substring match on the error text; any other error counts as no
		// response.
		if (message.ToLower ().IndexOf ("not find enough user") != -1)
			ErrorInMatchMaking (matchMakingError.NoUser);
		else
			ErrorInMatchMaking (matchMakingError.NotRespnse);
    }

    public void OnBackClick()
    {
        MainManager.Instance.OnBackClickInMatchMaking();
    }
}
