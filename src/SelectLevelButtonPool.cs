/*
 * Fixes the generic Pool to Ui_Menu_SelectLevel_Button, with no added members.
 */
using UnityEngine;

public class SelectLevelButtonPool : Pool<Ui_Menu_SelectLevel_Button>
{
}
