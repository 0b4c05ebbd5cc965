/*
 * Stands in for the Farsi text helper's Farsi.Fix: plain Persian made ready for a renderer with no
 * right-to-left support, the same way as RTLService.RTL.GetText with the digits left as they are.
 */
public static class Farsi
{
    public static string Fix(string text)
    {
        return RTLService.RTL.GetText(text);
    }
}
