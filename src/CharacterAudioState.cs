/*
 * Lists the sound moods a character can play, one value each.
 */
using UnityEngine;

public enum CharacterAudioState
{
	Oops,
	Laugh,
	Angry,
	Cry,
	Like,
	Mock
}
