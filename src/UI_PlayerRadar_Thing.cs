/*
 * Fills one player's entry in the radar panel from CoreManager.Instance.Players[id]. The name goes
 * through RTL.GetText with Persian number formatting, and the head sprite is looked up by the
 * player's character type. Manually controlled players in online mode get a yellow panel and
 * circle, and everyone else gets white. SetState, ShowTick and ShowEmoji change the entry after
 * Init.
 */
using UnityEngine;
using RTLService;
using UnityEngine.UI;

public class UI_PlayerRadar_Thing : MonoBehaviour {

    public int ID;
    public Text NameText;
    public Image AvatarImage;
    public RectTransform MyRect;
    public Animator StateAnimator;
    public Animator SwitchAnimator;
    public int StateNumber;
    public GameObject TickImage;
    public Image PanelImage;
    public Image CircleImage;
    public GameObject EmojiObj;
    public Image EmojiImage;

    public void Init(int id, RectTransform parent)
    {
        MyRect.parent = parent;
        ID = id;
        NameText.text = RTL.GetText(CoreManager.Instance.Players[id].Name, RTL.NumberFormat.Persian);
        AvatarImage.sprite = CharacterDB.Instance.GetCharacterWithType(CoreManager.Instance.Players[id].Type).HeadSprite;

        if (CoreManager.Instance.Players[id].PlayerType == PlayerType.Manual && MainManager.Instance.CurrentGameMode == GameMode.Online)
        {
            PanelImage.color = Color.yellow;
            CircleImage.color = Color.yellow;
        }
        else
        {
            PanelImage.color = Color.white;
            CircleImage.color = Color.white;
        }
        SwitchAnimator.SetBool("Off", false);
        // The starting state is id + 1, so player 0 starts in state 1.
        SetState(id + 1);
    }

    public void SetState(int n)
    {
        // StateNumber keeps a copy of the value sent to the animator's State parameter.
        StateNumber = n;
        StateAnimator.SetInteger("State", n);
    }

    public void ShowTick(bool b)
    {
        TickImage.SetActive(b);
    }

    public void ShowEmoji(Sprite emoji)
    {
        EmojiImage.sprite = emoji;
        EmojiObj.SetActive(true);
    }
}
