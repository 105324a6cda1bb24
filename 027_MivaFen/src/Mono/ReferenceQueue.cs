/*
 * Measures text and builds a glyph script from two static per-character tables, firstNode holding
 * integer widths and nodeInstance holding strings. Neither table is filled here; both methods look
 * up every character, so a character missing from a table throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MivaFen.Mono
{
    internal class ReferenceQueue
    {
        /// <summary>
        /// Scale that turns a summed table width into a size; ConnectIcon multiplies it by the font
        /// size, and ConnectSymbol writes it first.
        /// </summary>
        internal const double syncObjectHandle = 0.000488;

        protected static Dictionary<char, int> firstNode;
        protected static Dictionary<char, string> nodeInstance;

        public ReferenceQueue()
        {
        }

        /// <summary>
        /// Returns 0 here; derived classes can override it.
        /// </summary>
        internal virtual double SortTemplate
        {
            get { return 0; }
        }

        /// <summary>
        /// Writes the scale and font size through two format strings, then for each character its
        /// mapped string, the suffix and its table width, each name followed by the same separator
        /// string.
        /// </summary>
        internal string ConnectSymbol(string text, double fontSize, string glyphSuffix)
        {
            StringBuilder script = new StringBuilder();
            script.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(89755), ReferenceQueue.syncObjectHandle);
            script.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(89830), fontSize);

            for (int i = 0; i < text.Length; i++)
            {
                script.Append(ReferenceQueue.nodeInstance[text[i]] + ClientSettings.CloneDirectory(25093));
                script.Append(glyphSuffix + ClientSettings.CloneDirectory(25093));

                script.AppendFormat(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(89869), ReferenceQueue.firstNode[text[i]]);
            }

            return script.ToString();
        }

        /// <summary>
        /// Example: table widths summing to 2000 at fontSize 10 give 2000 * 10 * 0.000488 = 9.76;
        /// empty text gives 0.
        /// </summary>
        internal double ConnectIcon(string text, double fontSize)
        {
            double length = 0;

            for (int i = 0; i < text.Length; i++)
            {
                length += ReferenceQueue.firstNode[text[i]];
            }

            return length * fontSize * ReferenceQueue.syncObjectHandle;
        }
    }
}
