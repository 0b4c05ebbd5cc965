/*
 * The voice emoji window of an online game. Parent is the game's UI, which sets it at start; the
 * emoji buttons call its PlayVoiceEmoji, which closes this window again through OnClick.
 */
using UnityEngine;

public class EmojiSenderWindow : WindowBase
{
    public OnlineGamePlayUIManager Parent;

    public void OnClick()
    {
        if (MyGameObject.activeSelf)
            Deactive();
        else
            Activate();
    }
}
