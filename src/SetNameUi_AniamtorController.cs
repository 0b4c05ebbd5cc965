/*
 * Forwards EndAnimation calls unchanged to the EndA method of the assigned Parent.
 */
using UnityEngine;

public class SetNameUi_AniamtorController : MonoBehaviour
{
    public ChangeNameScene Parent;

    public void EndAnimation()
    {
        Parent.EndA();
    }
}
