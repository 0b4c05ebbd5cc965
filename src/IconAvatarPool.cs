/*
 * Names a concrete Pool type over UI_Menu_SelectCharacter_IconesPrefab; it adds no members.
 */
using RTLService;
using UnityEngine;
using UnityEngine.UI;

public class IconAvatarPool : Pool<UI_Menu_SelectCharacter_IconesPrefab>
{
}
