/*
 * The dialogue window kept across scenes: ShowMessage shows a text with an OK button, Ask a
 * question with yes and no buttons. A button closes the window and then runs its callback once;
 * ForceDeactive closes it without any callback. A new message replaces one still showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SubDialogueSystem : MonoBehaviour
{
    public GameObject MyGameObject;
    public Text MessageText;
    public GameObject OkButtonObject;
    public GameObject YesNoButtonsObject;

    Action okAction, yesAction, noAction;

    #region singleton
    static SubDialogueSystem _refrence = null;

    public static SubDialogueSystem Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion

    void Awake()
    {
        _refrence = this;
        DontDestroyOnLoad(gameObject);
        MyGameObject.SetActive(false);
    }

    public void ShowMessage(string text, Action ok)
    {
        Show(text, false);
        okAction = ok;
    }

    public void Ask(string text, Action yes, Action no)
    {
        Show(text, true);
        yesAction = yes;
        noAction = no;
    }

    void Show(string text, bool ask)
    {
        ForceDeactive();
        MessageText.text = text;
        OkButtonObject.SetActive(!ask);
        YesNoButtonsObject.SetActive(ask);
        MyGameObject.SetActive(true);
    }

    #region buttons
    public void OnClickOk()
    {
        Close(okAction);
    }

    public void OnClickYes()
    {
        Close(yesAction);
    }

    public void OnClickNo()
    {
        Close(noAction);
    }
    #endregion

    /// <summary>
    /// The callbacks are cleared before the chosen one runs, so it can open a new dialogue.
    /// </summary>
    void Close(Action chosen)
    {
        ForceDeactive();
        if (chosen != null)
            chosen();
    }

    public void ForceDeactive()
    {
        okAction = yesAction = noAction = null;
        MyGameObject.SetActive(false);
    }
}
