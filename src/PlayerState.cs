/*
 * The states a player's controller can be in.
 */
public enum PlayerState
{
	Idle
}
