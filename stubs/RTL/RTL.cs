/*
 * Stands in for the RTL text plug-in's RTLService.RTL: Persian text made ready for a renderer with no
 * right-to-left support. Each Arabic-script letter becomes its joined presentation form (isolated,
 * final, initial or medial), lam and alef become one ligature, every line is turned around for display
 * with Latin words and numbers kept in reading order, and digits are written as the NumberFormat asks.
 * A text without Arabic-script letters comes back as it was (digits aside). The output follows the
 * game's own pre-shaped literals: kaf in the Arabic kaf forms, yeh in the Farsi yeh forms with the
 * isolated one written as U+0649.
 */
using System.Collections.Generic;
using System.Text;

namespace RTLService
{
    public static class RTL
    {
        public enum NumberFormat
        {
            NormalNumbers, English, Persian, EnglishToPersian, English2Persian = EnglishToPersian
        }

        /// <summary>
        /// The forms of each letter: isolated, final, initial, medial. Two forms: the letter joins only
        /// the one before it; one form: it joins neither.
        /// </summary>
        static readonly Dictionary<char, string> forms = new Dictionary<char, string>
        {
            { '\u0621', "\uFE80" },                         // hamza
            { '\u0622', "\uFE81\uFE82" },                   // alef madda
            { '\u0623', "\uFE83\uFE84" },                   // alef hamza above
            { '\u0624', "\uFE85\uFE86" },                   // waw hamza
            { '\u0625', "\uFE87\uFE88" },                   // alef hamza below
            { '\u0626', "\uFE89\uFE8A\uFE8B\uFE8C" },       // yeh hamza
            { '\u0627', "\uFE8D\uFE8E" },                   // alef
            { '\u0628', "\uFE8F\uFE90\uFE91\uFE92" },       // beh
            { '\u0629', "\uFE93\uFE94" },                   // teh marbuta
            { '\u062A', "\uFE95\uFE96\uFE97\uFE98" },       // teh
            { '\u062B', "\uFE99\uFE9A\uFE9B\uFE9C" },       // theh
            { '\u062C', "\uFE9D\uFE9E\uFE9F\uFEA0" },       // jeem
            { '\u062D', "\uFEA1\uFEA2\uFEA3\uFEA4" },       // hah
            { '\u062E', "\uFEA5\uFEA6\uFEA7\uFEA8" },       // khah
            { '\u062F', "\uFEA9\uFEAA" },                   // dal
            { '\u0630', "\uFEAB\uFEAC" },                   // thal
            { '\u0631', "\uFEAD\uFEAE" },                   // reh
            { '\u0632', "\uFEAF\uFEB0" },                   // zain
            { '\u0633', "\uFEB1\uFEB2\uFEB3\uFEB4" },       // seen
            { '\u0634', "\uFEB5\uFEB6\uFEB7\uFEB8" },       // sheen
            { '\u0635', "\uFEB9\uFEBA\uFEBB\uFEBC" },       // sad
            { '\u0636', "\uFEBD\uFEBE\uFEBF\uFEC0" },       // dad
            { '\u0637', "\uFEC1\uFEC2\uFEC3\uFEC4" },       // tah
            { '\u0638', "\uFEC5\uFEC6\uFEC7\uFEC8" },       // zah
            { '\u0639', "\uFEC9\uFECA\uFECB\uFECC" },       // ain
            { '\u063A', "\uFECD\uFECE\uFECF\uFED0" },       // ghain
            { '\u0640', "\u0640\u0640\u0640\u0640" },       // tatweel
            { '\u0641', "\uFED1\uFED2\uFED3\uFED4" },       // feh
            { '\u0642', "\uFED5\uFED6\uFED7\uFED8" },       // qaf
            { '\u0643', "\uFED9\uFEDA\uFEDB\uFEDC" },       // arabic kaf
            { '\u0644', "\uFEDD\uFEDE\uFEDF\uFEE0" },       // lam
            { '\u0645', "\uFEE1\uFEE2\uFEE3\uFEE4" },       // meem
            { '\u0646', "\uFEE5\uFEE6\uFEE7\uFEE8" },       // noon
            { '\u0647', "\uFEE9\uFEEA\uFEEB\uFEEC" },       // heh
            { '\u0648', "\uFEED\uFEEE" },                   // waw
            { '\u0649', "\uFEEF\uFEF0" },                   // alef maksura
            { '\u064A', "\uFEF1\uFEF2\uFEF3\uFEF4" },       // arabic yeh
            { '\u067E', "\uFB56\uFB57\uFB58\uFB59" },       // peh
            { '\u0686', "\uFB7A\uFB7B\uFB7C\uFB7D" },       // tcheh
            { '\u0698', "\uFB8A\uFB8B" },                   // jeh
            { '\u06A9', "\uFED9\uFEDA\uFEDB\uFEDC" },       // keheh, in the arabic kaf forms as the game's text has it
            { '\u06AF', "\uFB92\uFB93\uFB94\uFB95" },       // gaf
            { '\u06CC', "\u0649\uFBFD\uFBFE\uFBFF" },       // farsi yeh, isolated as the game's text has it
        };

        /// <summary>
        /// Lam followed by one of these alefs: the ligature's isolated and final forms.
        /// </summary>
        static readonly Dictionary<char, string> lamAlef = new Dictionary<char, string>
        {
            { '\u0622', "\uFEF5\uFEF6" }, { '\u0623', "\uFEF7\uFEF8" }, { '\u0625', "\uFEF9\uFEFA" }, { '\u0627', "\uFEFB\uFEFC" },
        };

        /// <summary>
        /// The text for display. Callers pass wordWrap false and lineWidth 0; the stand-in never wraps.
        /// </summary>
        public static string GetText(this string text, NumberFormat format = NumberFormat.NormalNumbers, bool wordWrap = false, int lineWidth = 0)
        {
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = Line(lines[i], format);
            }
            return string.Join("\n", lines);
        }

        static string Line(string line, NumberFormat format)
        {
            bool rtl = false;
            foreach (char c in line)
            {
                rtl |= IsArabic(c);
            }
            if (!rtl)
            {
                return Digits(line, format);
            }

            // Shape in reading order.
            StringBuilder shaped = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                string f;
                if (c == '\u200C')
                {
                    continue; // the non-joiner has done its part by standing between the letters
                }
                if (c == '\u0644' && i + 1 < line.Length && lamAlef.TryGetValue(line[i + 1], out f))
                {
                    shaped.Append(f[JoinsBefore(line, i) ? 1 : 0]);
                    i++;
                }
                else if (forms.TryGetValue(c, out f))
                {
                    bool before = JoinsBefore(line, i);
                    bool after = f.Length == 4 && Form(line, Neighbour(line, i, 1)).Length >= 2;
                    shaped.Append(f[before ? (after ? 3 : 1) : (after ? 2 : 0)]);
                }
                else
                {
                    shaped.Append(Digits(c.ToString(), format));
                }
            }

            // Turn the line around: a Latin word or number (with the spaces and signs inside it) stays
            // one piece, a letter keeps its marks after it, brackets are mirrored.
            string s = shaped.ToString();
            List<string> pieces = new List<string>();
            for (int i = 0; i < s.Length; i++)
            {
                if (IsLtr(s[i]))
                {
                    int end = i;
                    for (int j = i; j < s.Length && !IsArabic(s[j]); j++)
                    {
                        if (IsLtr(s[j]))
                            end = j;
                    }
                    pieces.Add(s.Substring(i, end - i + 1));
                    i = end;
                }
                else
                {
                    int end = i;
                    while (end + 1 < s.Length && IsMark(s[end + 1]))
                        end++;
                    int bracket = "()[]{}<>«»".IndexOf(s[i]);
                    pieces.Add(bracket < 0 ? s.Substring(i, end - i + 1) : ")(][}{><»«"[bracket].ToString());
                    i = end;
                }
            }
            pieces.Reverse();
            return string.Concat(pieces);
        }

        /// <summary>
        /// Whether the letter before position i (marks skipped) joins on to it.
        /// </summary>
        static bool JoinsBefore(string text, int i)
        {
            return Form(text, Neighbour(text, i, -1)).Length == 4;
        }

        static int Neighbour(string text, int i, int step)
        {
            i += step;
            while (i >= 0 && i < text.Length && IsMark(text[i]))
                i += step;
            return i;
        }

        static string Form(string text, int i)
        {
            string f;
            if (i < 0 || i >= text.Length || !forms.TryGetValue(text[i], out f))
                return string.Empty;
            return f;
        }

        static bool IsMark(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        static bool IsArabic(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c)) || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        static bool IsLtr(char c)
        {
            return char.IsDigit(c) || (char.IsLetter(c) && !IsArabic(c));
        }

        /// <summary>
        /// Digits as the format asks: English gives 0-9, Persian gives Persian digits for every digit,
        /// EnglishToPersian only for 0-9, NormalNumbers leaves them.
        /// </summary>
        internal static string Digits(string text, NumberFormat format)
        {
            if (format == NumberFormat.NormalNumbers)
                return text;
            char[] chars = text.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                bool latin = c >= '0' && c <= '9';
                int d = latin ? c - '0' : (c >= '\u06F0' && c <= '\u06F9') ? c - '\u06F0' : (c >= '\u0660' && c <= '\u0669') ? c - '\u0660' : -1;
                if (d < 0 || (format == NumberFormat.EnglishToPersian && !latin))
                    continue;
                chars[i] = (char)((format == NumberFormat.English ? '0' : '\u06F0') + d);
            }
            return new string(chars);
        }
    }
}
