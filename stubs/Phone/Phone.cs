/*
 * Stands in for the publisher's gift plug-in: Activate opens it, which here only prints that it
 * opened. OnCollected is the plug-in's gift callback (category, item); the stand-in never calls it,
 * since every gift is a paid item.
 */
using UnityEngine;

public static class Phone
{
    public static System.Action<int, int> OnCollected;

    public static void Activate()
    {
        Debug.Log("Phone: opened");
    }
}
