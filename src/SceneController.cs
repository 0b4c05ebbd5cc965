using UnityEngine;

/// <summary>
/// 
/// this class will controll the current scene
/// this will called when every scene on loader !
/// 
/// </summary>
public class SceneController : MonoBehaviour
{
    /// <summary>
    /// we choose our current scene
    /// </summary>
    public Scenes MyScene;

    /// <summary>
    /// this will call scene loader when the scene is loaded !
    /// </summary>
	private void Start ()
    {
        Scene.SceneLoaded(MyScene);
	}
}
