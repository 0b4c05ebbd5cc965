/*
 * A countdown indicator. Active starts the tick sound and the show animation. Update then adds
 * frame time until timeMax is reached, shrinking the fill image from full to empty, and at the end
 * it stops the sound and hides the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Gameplay_TimerSystem : WindowBase
{
    public Animator TimerAnimator;
    public Image MyAvatarIMG;
    public Image FillImage;
    public AudioSource TickTockAudio;
    private float timeUpdate;
    private float timeMax;
    private bool IsTiming;

    public void Active(float time, Sprite avatarSprite)
    {
        this.TickTockAudio.Play();
        this.TimerAnimator.SetBool("Show", true);
        this.MyAvatarIMG.sprite = avatarSprite;
        this.timeMax = time;
        this.timeUpdate = 0.0f;
        this.IsTiming = true;
        this.FillImage.fillAmount = this.GetAmount();
    }

    private void Update()
    {
        if (!this.IsTiming)
            return;
        // The last frame can push timeUpdate past timeMax, so the final amount may fall just below
        // 0.
        if (this.timeUpdate < this.timeMax)
        {
            this.timeUpdate += Time.deltaTime;
        }
        else
        {
            this.TickTockAudio.Stop();
            this.IsTiming = false;
            this.TimerAnimator.SetBool("Show", false);
        }
        this.FillImage.fillAmount = this.GetAmount();
    }

    private float GetAmount()
    {
        // Fraction of time left: 2.5 s into a 10 s timer gives 1 - 0.25 = 0.75.
        return 1f - this.timeUpdate / this.timeMax;
    }
}
