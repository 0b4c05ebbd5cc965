/*
 * Enlarged copy of a character icon. Active copies the icon's sprite and position and shows it,
 * Update keeps it on the icon as the icon moves, and Deactive detaches and hides it. Unity's
 * visibility callbacks also switch the image off and on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Menu_SelectCharacter_BigAvatar : MonoBehaviour
{
    public GameObject MyGameObject;
    public RectTransform MyRect;
    public Image MyImage;
    public UI_Menu_SelectCharacter_IconesPrefab target;
    /// <summary>
    /// cf counts frames and cm is the interval, so the follow step in Update runs every cm-th
    /// frame. With cm = 1 it runs each frame; with cm = 3 it would run every third frame.
    /// </summary>
    private int cf;
    private int cm = 1;

    private void OnBecameInvisible()
    {
        this.MyImage.enabled = false;
    }

    private void OnBecameVisible()
    {
        Debug.Log("OnBecameVisible-" + this.name);
        this.MyImage.enabled = true;
    }

    public void Active(UI_Menu_SelectCharacter_IconesPrefab _target)
    {
        this.target = _target;
        this.MyImage.sprite = _target.MyImage.sprite;
        this.MyRect.position = _target.MyRect.position;
        this.MyGameObject.SetActive(true);
    }

    private void Update()
    {
        ++this.cf;
        if (this.cm != this.cf)
            return;
        this.cf = 0;
        if (this.target == null)
            return;
        Vector3 position = this.target.MyRect.position;
        // Moves only when the icon has drifted more than 0.1 world units away.
        if (Vector3.Distance(position, this.MyRect.position) <= 0.1f)
            return;
        this.MyRect.position = position;
    }

    public void Deactive()
    {
        this.target = null;
        this.MyGameObject.SetActive(false);
    }
}
