/*
 * Exposes the most recently awakened UIManager through Instance; null before Awake.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager _refrence = null;
    public static UIManager Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }
}
