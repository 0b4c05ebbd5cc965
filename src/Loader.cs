/*
 * Runs login at startup and handles the result. On success it requests app status, logs the server
 * time, marks the connection online and either loads the main menu or starts online processes; on
 * failure it shows the error page with a Persian message from the user manager. The object
 * persists across scenes and also fades the menu music in Update.
 */
using System;
using Backtory.Core;
using UnityEngine;
using System.Collections;
using Backtory.Core.Exceptions;
using UnityEngine.UI;

public class Loader : MonoBehaviour
{
    public BlackScreen MyBlackScreen;
    public GameObject ForceUpdateGameObject;
    public string CafeBazarURl;

    public GameObject ConnectionPage;
    public GameObject ErroPage;
    public Text ErrorText;
    public ForceVideoAd ForceAD;
    public AudioSource MenuAudio;
    #region singleton
    private static Loader _refrence = null;

    public static Loader Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    void Awake()
    {
        _refrence = this;
    }
    // Use this for initialization
    private void Start()
    {
        DontDestroyOnLoad(this);
        MyBlackScreen.gameObject.SetActive(true);

        ForceUpdateGameObject.SetActive(false);
        Login(true);
    }

	/// <summary>
	/// first picks the success path: true loads the main menu, false only starts online processes;
	/// RetryToConnect passes the default true.
	/// </summary>
	public void Login(bool first=true)
    {
        ErroPage.SetActive(false);
        ConnectionPage.SetActive(true);
        MainManager.Instance.UserManager.Login(() =>
        {
            MainManager.Instance.UserManager.GetAppStatus();
            StartCoroutine(
            	waitForEndLoginSuccessful(1f,first)
        	);
        }, (error) =>
        {
            ConnectionPage.SetActive(false);
            ErrorText.text = MainManager.Instance.UserManager.GetPersianError(error.Message);
            ErroPage.SetActive(true);
            Debug.Log(MainManager.Instance.UserManager.GetPersianError(error.Message));

        });
    }

    public void ForceUpdate()
    {
        ForceUpdateGameObject.SetActive(true);
    }

    public void OnClickForceUpdate()
    {
        Application.OpenURL(CafeBazarURl);
    }

	/// <summary>
	/// The time request only logs its result; the wait that follows does not depend on its
	/// callbacks.
	/// </summary>
	private IEnumerator waitForEndLoginSuccessful(float s,bool first){
		yield return new WaitForSeconds(.1f);
		//Check Time
		MainManager.Instance.UserManager.GetTime(
			(DateTime result)=>{
				Debug.Log("Time Service:"+result);
			},
			(string error)=>{
				Debug.Log("Time Service Error:"+error);
			});

		yield return new WaitForSeconds(s);
		ConnectionPage.SetActive (false);
		MainManager.Instance.CurrentConnection = ConnectionState.Online;
		if (first)
			Scene.Load (Scenes.MainMenu, false);
		else
			MainManager.Instance.StartOnlineProcesses ();
	}

    public void RetryToConnect()
    {
        Login();
    }

    /// <summary>
    /// Offline entry point: loads the main menu unless it is already showing, in which case it is
    /// only refreshed.
    /// </summary>
    public void GotogameOffline()
    {
        ConnectionPage.SetActive(false);
        ErroPage.SetActive(false);
        MainManager.Instance.CurrentConnection = ConnectionState.Offline;
        if (Scene.CurrentScene != Scenes.MainMenu)
            Scene.Load(Scenes.MainMenu, false);
        else
            MainManager.Instance.RefreshMainMenu();
    }

    #region Music Manager
    public void MusicFadeToOn()
    {
		// A fade-in only starts from a stopped source, beginning at whatever volume it has.
		if (!MenuAudio.isPlaying) {
			MenuAudio.Play ();
			startVolume = MenuAudio.volume;
			targetVolume = .5f;
			t = 0;
			isLerping = true;
		}
    }

    public void MusicFadeToOff()
    {
        startVolume = MenuAudio.volume;
        targetVolume = 0;
        t = 0;
        isLerping = true;
    }

    float startVolume;
    float targetVolume;
    float t;
    bool isLerping;

    void Update()
    {
        if (isLerping)
        {
            t += Time.deltaTime;
            // t*2 makes a fade take about 0.5 s, ending once within 0.1 of the target, so a fade
            // to 0.5 stops just above 0.4. Fading 0.5 to 0 reaches 0.05 at t=0.45, which is below
            // 0.1, so playback stops.
            MenuAudio.volume = Mathf.Lerp(startVolume, targetVolume, t * 2f);
            if (Mathf.Abs(MenuAudio.volume - targetVolume) < 0.1f)
            {
                isLerping = false;
                if (MenuAudio.volume < 0.1f)
                    MenuAudio.Stop();
            }
        }
    }

    #endregion
}
