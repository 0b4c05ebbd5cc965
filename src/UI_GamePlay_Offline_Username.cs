/*
 * Shows a name by setting the animator's Show flag and hides it again by clearing it; Hide only
 * clears the flag when it is set.
 */
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class UI_GamePlay_Offline_Username : MonoBehaviour
{
    public Animator MyAnimator;
    public Text TitleText;

    public void Show(string name)
    {
        this.TitleText.text = name.GetText();
        this.MyAnimator.SetBool("Show", true);
    }

    public void Hide()
    {
        if (!this.MyAnimator.GetBool("Show"))
            return;
        this.MyAnimator.SetBool("Show", false);
    }
}
