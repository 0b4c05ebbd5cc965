/*
 * Downloads a line-based list of other games, drops those already installed, and loads each
 * remaining poster from a local cache or else from its URL, caching the download. Start runs
 * ReadInfoFile when autoCheckForGames is set; it fills games and seenGames, then _FetchGamePosters
 * adds each index whose poster loads to loadedGames and marks the component ready. ShowProduct
 * picks the least-shown loaded game, hands it and the callback to OtherGamesSceneController
 * through static fields and instantiates prefab to show it; with no game to offer it runs the
 * callback at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

namespace SytaVel
{
	public class SytaVelProduct : MonoBehaviour
	{
		public delegate void ready();

		/// <summary>
		/// Static handle for ShowProduct and IsLoaded; Awake keeps the first instance and destroys
		/// any later copy's GameObject.
		/// </summary>
		private static SytaVelProduct _instance;
		public bool autoCheckForGames = true;
		public bool isDebugEnabled = false;
		public GameObject prefab;
		public string bundleID;

		public string fileUrl = "http://games.example/Products/games.xml";

		List<GameInfo> games = new List<GameInfo> ();

		/// <summary>
		/// Show counts indexed like games; recreated as zeros whenever the list is read, so they
		/// last only while that list stays loaded.
		/// </summary>
		int[] seenGames;

		private bool isReady = false;

		public bool IsReady {
			get {
				return isReady;
			}
			// OnReady fires only while isReady is still false, so the first poster to load raises
			// it once.
			private set {
				if (!isReady && OnReady != null) {
					OnReady ();
				}
				isReady = value;
			}
		}

		public List<GameInfo> Games {
			get {
				return games;
			}
		}

		void Awake ()
		{
			if (_instance != null) {
				Destroy (gameObject);
			} else {
				_instance = this;
			}
		}

		void Start ()
		{
			if (string.IsNullOrEmpty (bundleID)) {
				Debug.LogWarning ("Sytavel BundleID is not set", this);
			} else {
				bundleID = bundleID.ToLower ();
			}

			if (autoCheckForGames) {
				CheckForGames ();
			}
		}

		/// <summary>
		/// This method should be called when we are sure that user has internet connection
		/// </summary>
		public void CheckForGames ()
		{
			StartCoroutine (ReadInfoFile ());
		}

		IEnumerator ReadInfoFile ()
		{
			WWW www = new WWW (fileUrl);
			yield return www;
			if (string.IsNullOrEmpty (www.error)) {
				games.Clear ();
				loadedGames.Clear ();
				StringReader reader = new StringReader (www.text);
				string label;
				// Entries are title, bundle id, poster URL and store URL, one per line, then an
				// availability line.
				while ((label = reader.ReadLine ()) != null) {
					GameInfo g = new GameInfo ();
					g.gameTitle = label;
					g.id = reader.ReadLine ();
					g.imageUrl = reader.ReadLine ();
					g.url = reader.ReadLine ();
					string line = reader.ReadLine ();
					// Text ending right after the URL line adds the entry as unavailable, skipping
					// the install check, and stops parsing.
					if (line == null) {
						g.isAvailable = false;
						games.Add (g);
						break;
					}
					// A line starting with * marks the game unavailable and ends its entry;
					// otherwise it is the button text, and one following separator line is read
					// and discarded.
					if (line.StartsWith ("*")) {
						g.isAvailable = false;
					} else {
						g.isAvailable = true;
						g.buttonText = line;
						string emptyLine = reader.ReadLine (); //read empty line
					}
						
					if (!IsAppInstalled (g.id)) {
						games.Add (g);
					}
				}
				if (isDebugEnabled) {
					DebugText ("SytaVel games fetched.");
				}
				seenGames = new int[games.Count];
				FetchGamePosters ();

			} else {
				if (isDebugEnabled) {
					DebugText ("Reading file error:" + www.error);
				}
			}
		}

		List<int> loadedGames = new List<int> ();

		public void FetchGamePosters ()
		{
			StartCoroutine (_FetchGamePosters ());
		}

		IEnumerator _FetchGamePosters ()
		{
			for (int i = 0; i < games.Count; i++) {
				// The running game is never fetched or offered; ids are lowercased to match
				// bundleID.
				if (games [i].id.ToLower () == bundleID) {
					continue;
				}
				// Posters are cached by file name in a folder of the game's id, so two games whose
				// poster URLs both end in poster.png keep their own.
				string fileUrl = Application.persistentDataPath + "/SytaVel/" + games [i].id + "/" + Path.GetFileName (games [i].imageUrl);
				string directory = System.IO.Path.GetDirectoryName (fileUrl);
				if (!Directory.Exists (directory)) {
					Directory.CreateDirectory (directory);
				}
				WWW www;
				if (File.Exists (fileUrl)) {
					//load file from disk
					www = new WWW ("file:///" + fileUrl);
					yield return www;
					// A failed load leaves image null and keeps the index out of loadedGames, so
					// that game is never offered.
					if (string.IsNullOrEmpty (www.error)) {
						games [i].image = Sprite.Create (www.texture, new Rect (0f, 0f, www.texture.width, www.texture.height), new Vector2 (0, 0));
						IsReady = true;
						loadedGames.Add (i);
						if (isDebugEnabled) {
							DebugText ("Poster of game " + games [i].gameTitle + " fetched from local disk");
						}
					} else {
						if (isDebugEnabled) {
							DebugText ("Error fetching file from local disk, game " + games [i].gameTitle + ", image url=" + fileUrl + " , error=" + www.error);
						}
					}
				} else {
					www = new WWW (games [i].imageUrl);
					yield return www;
					if (string.IsNullOrEmpty (www.error)) {
						SaveTextureToFile (www.texture, fileUrl);
						games [i].image = Sprite.Create (www.texture, new Rect (0f, 0f, www.texture.width, www.texture.height), new Vector2 (0, 0));
						IsReady = true;
						loadedGames.Add (i);
						if (isDebugEnabled) {
							DebugText ("Poster of game " + games [i].gameTitle + " fetched from internet");
						}
					} else {
						if (isDebugEnabled) {
							DebugText ("Error fetching file from local disk, game " + games [i].gameTitle + ", image url=" + fileUrl + " , error=" + www.error);
						}
					}
				}
			}
		}

		void SaveTextureToFile (Texture2D texture, string fileName)
		{
			var bytes = texture.EncodeToPNG ();
			var file = File.Open (fileName, FileMode.Create);
			var binary = new BinaryWriter (file);
			binary.Write (bytes);
			file.Close ();
		}

		Action doneAction;

		private void _ShowProduct (Action doneAction = null)
		{
			this.doneAction = doneAction;
			int min = int.MaxValue;
			bundleID = bundleID.ToLower ();
			List<int> minIndices = new List<int> ();
			// Collects the loaded, uninstalled games with the lowest show count. Example:
			// loadedGames [0,2,3] and seenGames [1,0,0,0] give min 0 and minIndices [2,3]; if 2 is
			// picked its count becomes 1, so the next call offers only 3.
			for (int i = 0; i < loadedGames.Count; i++) {
				if (games [loadedGames [i]].id.ToLower () != bundleID && !IsAppInstalled (games [loadedGames [i]].id)) {
					if (seenGames [loadedGames [i]] == min) {
						minIndices.Add (loadedGames [i]);
					}
					if (seenGames [loadedGames [i]] < min) {
						min = seenGames [loadedGames [i]];
						minIndices.Clear ();
						minIndices.Add (loadedGames [i]);
					}
				}
			}

			if (minIndices.Count == 0) {
				if (doneAction != null)
					doneAction ();
				return;
			}
			//Randomly select from minIndices
			int index = minIndices [UnityEngine.Random.Range (0, minIndices.Count)];
			seenGames [index]++;

			// The scene controller reads these in its Start, so they are set before Instantiate.
			OtherGamesSceneController.game = games [index];
			OtherGamesSceneController.doneAction = doneAction;
			if (OnShow != null)
				OnShow ();
			Instantiate (prefab);
		}

		public void DebugText (string text)
		{
			Debug.Log (text);
		}

		public static event ready OnReady;
		public static event ready OnShow;

		public static void ShowProduct (Action doneAction = null)
		{
			_instance._ShowProduct (doneAction);
		}

		/// <summary>
		///This property denotes that Sytavel is ready to be shown or not
		/// </summary>
		public static bool IsLoaded {
			get {
				return _instance.isReady;
			}
		}

		/// <summary>
		/// This method check whether the game is installed on device or not
		/// </summary>
		/// <param name="bundleID"></param>
		/// <returns></returns>
		public static bool IsAppInstalled (string bundleID)
		{
			// A non-null launch intent from the Android package manager means installed; a null
			// intent or a caught exception gives false, as does any other platform.
			if (Application.platform == RuntimePlatform.Android) {
				AndroidJavaClass up = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject ca = up.GetStatic<AndroidJavaObject> ("currentActivity");
				AndroidJavaObject packageManager = ca.Call<AndroidJavaObject> ("getPackageManager");
				AndroidJavaObject launchIntent = null;
						
				try {
					launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", bundleID);  //if it doesn't find the intent, it will generate exception
				} catch (System.Exception e) {
					Debug.Log ("exception" + e.Message);
				}
				up.Dispose ();
				ca.Dispose ();
				packageManager.Dispose ();
						
				if (launchIntent == null) {
					return false;
				} else {
					launchIntent.Dispose ();
					return true;
				}

			} else {
				return false;
			}
		}
	}
}
