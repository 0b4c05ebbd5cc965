/*
 * Lets the player edit the name of the local player slot selected in MainManager, and checks the
 * name before handing it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeNameScene : MonoBehaviour {

    public Animator MyAnimator;

    public InputField UserNameInputField;

    public Text TitleText;

    

    // Use this for initialization
    void Start() {
        UserNameInputField.text = MainManager.Instance.LocalPlayersName[MainManager.Instance._currentLocalPlayerSetting];
        // The slot index is zero-based, so slot 0 shows as 1 in the title.
        TitleText.text = (MainManager.Instance._currentLocalPlayerSetting + 1) + " ﻩﺭﺎﻤﺷ ﻦﻜﯾﺯﺎﺑ";
    }

    public void OnBackClick() {
        // Back reports an empty string instead of the typed text.
        MainManager.Instance.Offline_ChangeName_OnClick(string.Empty);
    }

    public void OnAcceptClick() {
        // Names need at least three characters; shorter input only shows a message and keeps the
        // window open.
        if (string.IsNullOrEmpty(UserNameInputField.text)) {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﯿﻨﻛ ﺩﺭﺍﻭ ﻭﺭ ﻢﺳﺍ ﺪﯾﺎﺑ ﺎﻤﺘﺣ", () => {
            });
        } else if (UserNameInputField.text.Length < 3) {
            SubDialogueSystem.Instance.ShowMessage(".ﻪﻫﺎﺗﻮﻛ ﯽﻠﯿﺧ ﺪﯾﺩﺮﻛ ﺩﺭﺍﻭ ﻪﻛ ﯽﻤﺳﺍ", () => {
            });
        } else {
            MyAnimator.SetTrigger("Hide");
        }
    }

    /// <summary>
    /// OnAcceptClick never submits the name itself and only fires the Hide trigger; the typed name
    /// reaches MainManager only when this method is called.
    /// </summary>
    public void EndA() {
        MainManager.Instance.Offline_ChangeName_OnClick(UserNameInputField.text);

    }
}
