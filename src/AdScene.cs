/*
 * Shows a forced ad at start, then loads the main menu once done.
 */
using UnityEngine;

public class AdScene : MonoBehaviour {

    private void Start() {

        Loader.Instance.ForceAD.ShowForceAd(() => {
            Debug.Log("Done");

            Scene.Load(Scenes.MainMenu, false);

        });
    }
    
}
