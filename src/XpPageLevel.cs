/*
 * Runs a level-up popup: Active stores the levels and points, shows the old level and empties the
 * bar. OnShowDice then shows the new level, OnShowSlider makes Update fill the bar toward the
 * stored points, and OnClick hides it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// seve nemoodari ke level up kadam
/// </summary>
public class XpPageLevel : MonoBehaviour
{
    public GameObject MyGAMEobject;//felan faghat baraie namayesh va nemoodar active mishe
    public Text DiceText;
    public Slider XpSlider;

    private int LastLevel;
    private int NextLevel;
    private int CurrentXp;
    private int MaxXp;

    private bool lerp;
    private float EndLerpValue;
    private float t;

    public void Active(int lastLevel, int nextLevel, int currentXp, int maxXp)
    {
        LastLevel = lastLevel;
        NextLevel = nextLevel;
        CurrentXp = currentXp;
        MaxXp = maxXp;

        DiceText.text = lastLevel.ToString();
        XpSlider.maxValue = maxXp;
        XpSlider.value = 0;
        MyGAMEobject.SetActive(true);
    }

    public void OnShowDice()
    {
        DiceText.text = NextLevel.ToString();
    }

    public void OnShowSlider()
    {
        lerp = true;
        EndLerpValue = CurrentXp;
        t = 0f;
    }

    private void Update()
    {
        if (lerp)
        {
            t += Time.deltaTime;
            // Lerp clamps t to 0..1, so filling takes one second: with 80 points, the bar shows 40
            // after half a second.
            XpSlider.value = Mathf.Lerp(0f, EndLerpValue, t);
            if(Mathf.Abs(XpSlider.value-EndLerpValue)<0.1f)
            {
                lerp = false;
            }
        }
    }

    public void OnClick()
    {
        MyGAMEobject.SetActive(false);
    }
}
