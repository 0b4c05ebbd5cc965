/*
 * Holds a pool of character audio sources and picks the first one not currently playing, logging
 * an error and returning null when every source is busy.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

    public AudioSource[] CharacterAudioPlayer;

    AudioSource GetCharacterAvailbleAudioSource() {
        for (int i = 0; i < CharacterAudioPlayer.Length; i++) {
            if (!CharacterAudioPlayer[i].isPlaying)
                return CharacterAudioPlayer[i];
        }
        for (int i = 0; i < CharacterAudioPlayer.Length; i++) {
            if (!CharacterAudioPlayer[i].isPlaying)
                return CharacterAudioPlayer[i];
        }
        Debug.LogError(this.name + ":audio source not found");
        return null;
    }

}
