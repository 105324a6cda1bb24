/*
 * Works out text widths from two static per-character maps. SaveResource returns a numeric width,
 * and UpdateXmlFile builds a string that starts with the unit and font size and then adds one
 * entry per character from both maps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
    internal class TreeNodeType
	{
        internal const Double FontUnit = 0.000488;

        /// <summary>
        /// Both maps are static and shared by every instance and subclass. A character missing from
        /// a map makes the indexer throw KeyNotFoundException.
        /// </summary>
        protected static Dictionary<Char, int> MapWidths;

        protected static Dictionary<Char, string> MapSymbols;

        /// <summary>
        /// The base returns 0; subclasses can override it.
        /// </summary>
        internal virtual double DetachXmlFile
        {
            get {
                return 0;
            }
        }

        internal string UpdateXmlFile(string strWord, double dblFontSize, string strFont)
        {
            StringBuilder calculation = new StringBuilder();
            // InvariantCulture keeps '.' as the decimal separator on every device culture, so the
            // unit and a size of 12.5 start the string as 0.000488*12.5.
            calculation.AppendFormat(CultureInfo.InvariantCulture, "{0}", (TreeNodeType.FontUnit));
            calculation.AppendFormat(CultureInfo.InvariantCulture, "*{0}", (dblFontSize));

            for (int i = 0; i < strWord.Length; ++i)
            {
                calculation.Append(TreeNodeType.MapSymbols[strWord[i]] + SolutionQueue.TestLine(25235));
                calculation.Append(strFont + SolutionQueue.TestLine(25235));
                calculation.AppendFormat(CultureInfo.InvariantCulture, "+{0}*", (TreeNodeType.MapWidths[strWord[i]]));
            }

            return calculation.ToString();
        }

        internal double SaveResource(string strWord, double dblFontSize)
        {
            double dblTextWidth = 0;
            for (int i = 0; i < strWord.Length; ++i)
            {
                dblTextWidth += TreeNodeType.MapWidths[strWord[i]];
            }

            // Widths are summed before scaling. Widths 500 and 500 at size 10 give 1000 × 10 ×
            // 0.000488 = 4.88, and an empty string returns 0.
            return dblTextWidth * dblFontSize * TreeNodeType.FontUnit;
        }
    }
}
