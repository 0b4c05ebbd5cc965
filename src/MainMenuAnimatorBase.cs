/*
 * Starts MainManager's online processes when OnEndHiding is called; it holds no state.
 */
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuAnimatorBase : MonoBehaviour
{
    public void OnEndHiding()
    {
        MainManager.Instance.StartOnlineProcesses();
    }
}
