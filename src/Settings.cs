/*
 * Keeps three audio mixer levels in PlayerData under SfxV, MusicV and DialogV, with defaults of
 * -5, -15 and 0. Each setter saves the value and writes it to the matching mixer parameter, sfx,
 * music or dialog.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    public AudioMixer MyMixer;
    void Start()
    {
        // Assigning each property to itself reads the saved value, or its default, and pushes it
        // into the mixer at startup.
        SfxV = SfxV;

        MusicV = MusicV;

        DialogV = DialogV;
    }

    public float SfxV
    {
        get
        {
            return PlayerData.GetFloat("SfxV", -5);
        }

        set
        {
            PlayerData.SetFloat("SfxV", value);
            MyMixer.SetFloat("sfx", value);
        }
    }
    public float MusicV
    {
        get
        {
            return PlayerData.GetFloat("MusicV", -15);
        }

        set
        {
            PlayerData.SetFloat("MusicV", value);
            MyMixer.SetFloat("music", value);
        }
    }

    public float DialogV
    {
        get
        {
            return PlayerData.GetFloat("DialogV", 0);
        }

        set
        {
            PlayerData.SetFloat("DialogV", value);
            MyMixer.SetFloat("dialog", value);
        }
    }
}
