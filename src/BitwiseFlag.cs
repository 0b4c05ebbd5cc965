/*
 * A set of flags kept as the bits of an int; flag i is bit i.
 */
public class BitwiseFlag
{
    int value;

    public static BitwiseFlag FromInt(int number)
    {
        BitwiseFlag flags = new BitwiseFlag();
        flags.value = number;
        return flags;
    }

    public bool this[int i]
    {
        get
        {
            return ((value >> i) & 1) == 1;
        }
    }
}
