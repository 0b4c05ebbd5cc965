/*
 * The items a chest can hold, one value each.
 */
public enum ItemType
{
	Motor,
	Baloon,
	Energy,
	Coin,
	Dice,
	Teleport,
	Ice,
	Dog,
	Electric,
	Gun,
	Cage,
	Trap
}
