/*
 * Number helpers: numbers written with thousands commas, and the shortest turn between two angles.
 */
using System.Globalization;

public static class MathHelper
{
    /// <summary>
    /// 12500 gives "12,500".
    /// </summary>
    public static string GetStringWithComma(int number)
    {
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The signed shortest turn in degrees, -180 to 180, from one angle to another: from 350 to
    /// 10 gives 20, from 10 to 350 gives -20.
    /// </summary>
    public static float GetNearestDegreeDiffrence(float from, float to)
    {
        float diffrence = (to - from) % 360;
        if (diffrence > 180)
            diffrence -= 360;
        else if (diffrence < -180)
            diffrence += 360;
        return diffrence;
    }
}
