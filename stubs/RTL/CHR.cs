/*
 * Stands in for the RTL plug-in's string extension CHR() in _RTL: a text already shaped for display
 * (the game's pre-shaped literals, with numbers put in) gets its digits written in Persian.
 */
namespace _RTL
{
    public static class StringExtensions
    {
        public static string CHR(this string text)
        {
            return RTLService.RTL.Digits(text, RTLService.RTL.NumberFormat.Persian);
        }
    }
}
