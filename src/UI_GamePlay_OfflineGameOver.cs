/*
 * Shows the offline results. Every rank row is hidden first, then the first names.Length rows are
 * shown with the given names in order; closing loads the ad scene.
 */
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class UI_GamePlay_OfflineGameOver : WindowBase
{
    public GameObject[] Ranks;
    public Text[] Names;
    
    public void Active(params string[] names)
    {
        for (int i = 0; i < this.Ranks.Length; i++)
            this.Ranks[i].SetActive(false);
        // names must not be longer than Ranks or Names.
        for (int i = 0; i < names.Length; i++)
        {
            this.Ranks[i].SetActive(true);
            this.Names[i].text = names[i].GetText();
        }
        base.Activate();
    }

    public void OnClickClose()
    {
        Scene.Load(Scenes.AdScene, false);
    }
}
