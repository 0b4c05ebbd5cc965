/*
 * Base for popup windows: Activate shows MyGameObject, and Deactive raises OnCloseWindowEvent with
 * this window before hiding it, so listeners run while the window is still visible.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public GameObject MyGameObject;

    public delegate void OnCloseWindow(WindowBase mine);
    #region Events
    public event OnCloseWindow OnCloseWindowEvent;
    #endregion

    public virtual void Activate()
    {
        MyGameObject.SetActive(true);
    }

    public virtual void Deactive()
    {
        if (OnCloseWindowEvent != null)
        {
            OnCloseWindowEvent(this);
        }


        MyGameObject.SetActive(false);
    }
}
