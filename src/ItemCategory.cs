/*
 * The groups of the chest items; each group's colour (ItemDB.Typess) tints the chests and clouds.
 */
public enum ItemCategory
{
	Good,
	Bad,
	Attack
}
