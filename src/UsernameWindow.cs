/*
 * Asks a new user for a name. Accepting refuses an empty or too short name with a message, as
 * ChangeNameScene does; a good name is kept, sent to the server and the window closes. When the
 * server can't be reached the name goes up with the next login.
 */
using UnityEngine;
using UnityEngine.UI;

public class UsernameWindow : WindowBase
{
    public InputField UserNameInputField;

    public void OnAcceptClick()
    {
        if (string.IsNullOrEmpty(UserNameInputField.text))
        {
            SubDialogueSystem.Instance.ShowMessage(".ﺪﯿﻨﻛ ﺩﺭﺍﻭ ﻭﺭ ﻢﺳﺍ ﺪﯾﺎﺑ ﺎﻤﺘﺣ", () => {
            });
        }
        else if (UserNameInputField.text.Length < 3)
        {
            SubDialogueSystem.Instance.ShowMessage(".ﻪﻫﺎﺗﻮﻛ ﯽﻠﯿﺧ ﺪﯾﺩﺮﻛ ﺩﺭﺍﻭ ﻪﻛ ﯽﻤﺳﺍ", () => {
            });
        }
        else
        {
            MainManager.Instance.UserManager.MyUserData.Name = UserNameInputField.text;
            MainManager.Instance.UserManager.SaveUserData(() => {
            }, (error) => {
            });
            Deactive();
        }
    }
}
