/*
 * Tells who plays a match player: a person on this device (Manual) or the computer (AI).
 */
public enum PlayerType
{
	Manual,
	AI
}
