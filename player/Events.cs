/*
 * The animation events: what the game's animation clips would call at their end, run a short
 * while after the code sets the animator parameter (Animator.Hook) or shows the window (Shown),
 * on the component the clip's event would reach (DESIGN's animation-event table); and the lists'
 * pointer triggers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Events
{
    public const float Delay = 0.25f;

    /// <summary>
    /// Owner type (on the animator's object or above it), its animator field, parameter, value (null: any),
    /// whom the event reaches (null: the owner; a type: that component beside the animator; a name: the
    /// owner's field), method.
    /// </summary>
    static readonly (Type owner, string field, string param, object value, object target, string method)[] table = {
        (typeof(BlackScreen), "MyAnimator", "Show", true, null, "EndShow"),
        (typeof(BlackScreen), "MyAnimator", "Show", false, null, "EndHide"),
        (typeof(ChangeNameScene), "MyAnimator", "Hide", null, typeof(SetNameUi_AniamtorController), "EndAnimation"),
        (typeof(MainMenuBase), "MyAnimator", "Hide", null, typeof(MainMenuAnimatorBase), "OnEndHiding"),
        (typeof(UI_Menu_SelectCharacter), "MyAnimator", "Hide", null, null, "OnEndHideAnimation"),
        (typeof(UI_Menu_SelectLevel), "MyAnimator", "Hide", null, null, "OnEndHideAniamtion"),
        (typeof(Ui_Menu_SelectLevel_Button), "MyAnimator", "GoBig", null, null, "OnEndAnimation"),
        (typeof(Ui_Menu_SelectLevel_Button), "MyAnimator", "GoSmall", null, null, "OnEndAnimation"),
        (typeof(ShowUserInfoWindow), "MyAnimator", "Hide", null, null, "EndHiding"),
        (typeof(CoinSystem), "StoreAnimator", "Hide", true, null, "OnEndAnimationHide"),
        (typeof(PlayerSettings), "CharcterAniamtor", "Drink", null, "MyGhoti", "EndDrinkAnimation"),
        (typeof(PlayerItemPlungerDetonator), "PlungerDetonatorAnimator", "Put", null, null, "EndPutAnimation"),
        (typeof(PlayerSettings), "IceAnimator", "Hide", null, typeof(DeactiveMe), "Deactive"),
        (typeof(PlayerSettings), "CageAnimator", "Hide", null, typeof(DeactiveMe), "Deactive"),
    };

    public static void Hook(Animator animator, string param, object value)
    {
        foreach (var row in table)
        {
            if (row.param != param || (row.value != null && !row.value.Equals(value)))
                continue;
            Component owner = null;
            for (var up = animator.transform; up != null && owner == null; up = up.parent)
                owner = Build.Get(up.gameObject, row.owner);
            if (owner == null || !ReferenceEquals(row.owner.GetField(row.field).GetValue(owner), animator))
                continue;
            object target = owner;
            if (row.target is Type t)
                target = Build.Get(animator.gameObject, t);
            else if (row.target is string f)
                target = row.owner.GetField(f).GetValue(owner);
            // a clip plays once: an end event still pending is not scheduled again
            if (target is MonoBehaviour m && m != null && !m.IsInvoking(row.method))
                m.Invoke(row.method, Delay);
        }
    }
}

/// <summary>
/// Put on a window's object: each time it is shown, the shown-animation's events reach the window.
/// </summary>
public class Shown : MonoBehaviour
{
    public MonoBehaviour Target;
    public string[] Calls;

    public static void On(GameObject g, MonoBehaviour target, params string[] calls)
    {
        var s = g.AddComponent<Shown>();
        s.Target = target;
        s.Calls = calls;
    }

    void OnEnable()
    {
        for (int i = 0; i < Calls.Length; i++)
            Target.Invoke(Calls[i], Events.Delay * (i + 1));
    }
}

/// <summary>
/// The scene's event trigger on a list: a press over the list's rect calls Down, and its release Up.
/// </summary>
public class ListTrigger : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public Action Down;
    public Action<BaseEventData> Up;
    bool pressed;

    public void OnBeginDrag(PointerEventData data)
    {
        pressed = RectTransformUtility.RectangleContainsScreenPoint((RectTransform)transform, data.position);
        if (pressed)
            Down();
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (pressed)
            Up(data);
        pressed = false;
    }
}
