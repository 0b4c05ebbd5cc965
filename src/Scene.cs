using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 
/// in this class we can manager our scenes !
/// 
/// </summary>
public static class Scene
{

    /// <summary>
    /// 
    /// current scene
    /// 
    /// </summary>
	static Scenes currentScene;
    static Scenes prevScene;
    public static Environments currentEnvironment;

    static Action hb;


    public static Scenes PrevScene
    {
        get
        {
            return prevScene;
        }
    }

    public static Scenes CurrentScene
    {
        get
        {
            return currentScene;
        }
    }

   
    /// <summary>
    /// 
    /// using this function for loading scenes. Its working with showing black screen ect
    /// 
    /// </summary>
    public static void Load(Scenes scene,bool withoutBlackScreen = false)
    {
        prevScene = currentScene;
        currentScene = scene;
        if(scene == Scenes.GamePlay)
        {
            Loader.Instance.MenuAudio.Stop();
        }
        if (withoutBlackScreen)
        {
            SceneManager.LoadScene(scene.ToString());
        }
        else
        {
            Loader.Instance.MyBlackScreen.Show(() =>
            {
                SceneManager.LoadScene(scene.ToString());
            });
        }
    }

    public static void Load(Scenes scene,Environments env, bool withoutBlackScreen = false)
    {
        prevScene = currentScene;
        currentScene = scene;
        if (scene == Scenes.GamePlay)
        {
            Loader.Instance.MusicFadeToOff();
        }
        MainManager.Instance.EnvSelectedNumber = (int)env;
        if (withoutBlackScreen)
        {
            SceneManager.LoadScene(scene.ToString());
        }
        else
        {
            Loader.Instance.MyBlackScreen.Show(() =>
            {
                SceneManager.LoadScene(scene.ToString());
            });
        }
    }

    public static void LoadGamePlayUI()
    {
        if(MainManager.Instance.CurrentGameMode == GameMode.Online)
        {
            SceneManager.LoadScene("OnlineUI", LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadScene("OfflineUI", LoadSceneMode.Additive);
        }
    }

    public static void LoadEnvironment()
    {
        SceneManager.LoadScene(EnvironmentDB.Instance.Envs[MainManager.Instance.EnvSelectedNumber].SceneName,LoadSceneMode.Additive);
    }

    /// <summary>
    /// this will call in scenes when a scene start
    /// for ending the black screen that we show in loader scene.
    /// </summary>
    /// <param name="scene">current scene</param>
    public static void SceneLoaded(Scenes scene)
    {
        if(scene == Scenes.MainMenu)
        {
            Loader.Instance.MusicFadeToOn();
        }
        Loader.Instance.MyBlackScreen.Hide(()=>
        {});
    }
}
