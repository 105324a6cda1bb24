/*
 * Defines a text transform that replaces characters with two-character codes from a fixed lookup
 * table. RegisterProcess fills the table after the base setup runs, and ChangeMemory then reads it
 * to encode an input string. ChangeMemory depends on RegisterProcess having run first, since the
 * table field is only assigned there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing.Imaging;

using System.Windows.Forms;


namespace MivaFen.Inspector
{
    /// <summary>
    /// TreeNodeSet
    /// </summary>
    public class TreeNodeSet : MenuItemOptions
    {
        #region fields

        /// <summary>
        /// Maps each supported input character to the two characters written in its place; it is
        /// null until RegisterProcess assigns it.
        /// </summary>
        Dictionary<char, char[]> parentSession;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public TreeNodeSet()
            : base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lineAvailable"></param>
        public TreeNodeSet(string lineAvailable)
            : base(lineAvailable)
        {
        }

        #region base methods

        protected override void RegisterProcess()
        {
            // Runs the base setup before this class adds its own state.
            base.RegisterProcess();

            this.activeLog = IconConverterContextEditor.NavigateXmlFile(54480);

            // A new dictionary is built on each call, so calling RegisterProcess again replaces
            // any earlier table.
            parentSession = new Dictionary<char, char[]>();
            parentSession['B'] = new char[2] { 'C', 'H' };
            parentSession['C'] = new char[2] { 'D', 'I' };
            parentSession['X'] = new char[2] { 'Y', 'R' };
            parentSession['1'] = new char[2] { '9', '5' };
            parentSession['2'] = new char[2] { '9', '6' };
            // Distinct keys can share a pair; for example, '5' and '7' both map to "99", so the
            // output does not always show which input character produced it.
            parentSession['3'] = new char[2] { '8', '7' };
            parentSession['4'] = new char[2] { '8', '8' };
            parentSession['5'] = new char[2] { '9', '9' };
            parentSession['6'] = new char[2] { '9', '8' };
            parentSession['7'] = new char[2] { '9', '9' };
            parentSession['8'] = new char[2] { '0', '0' };
            parentSession['9'] = new char[2] { '0', '1' };
            parentSession['0'] = new char[2] { '2', '1' };
            parentSession['*'] = new char[2] { '/', ';' };
            parentSession['#'] = new char[2] { '"', '&' };
            parentSession['A'] = new char[2] { 'B', 'G' };
            parentSession['D'] = new char[2] { 'E', 'J' };
            parentSession['G'] = new char[2] { 'H', 'K' };

            parentSession['J'] = new char[2] { 'K', 'N' };

            parentSession['M'] = new char[2] { 'N', 'Q' };
            parentSession['P'] = new char[2] { 'Q', 'T' };
            parentSession['S'] = new char[2] { 'T', 'W' };
            parentSession['V'] = new char[2] { 'W', 'Z' };
            parentSession[','] = new char[2] { '=', '<' };
            parentSession['W'] = new char[2] { 'X', 'A' };
            parentSession['Z'] = new char[2] { 'A', 'D' };
            parentSession['E'] = new char[2] { 'F', 'K' };
            parentSession['H'] = new char[2] { 'I', 'L' };
            parentSession['O'] = new char[2] { 'P', 'R' };
            parentSession['R'] = new char[2] { 'S', 'U' };

            parentSession['U'] = new char[2] { 'V', 'X' };
            parentSession['Y'] = new char[2] { 'Z', 'B' };
            parentSession[' '] = new char[2] { '>', '!' };
            parentSession['I'] = new char[2] { 'J', 'M' };
            parentSession['F'] = new char[2] { 'G', 'L' };
            parentSession['Q'] = new char[2] { 'R', 'S' };
            parentSession['L'] = new char[2] { 'M', 'O' };
            parentSession['N'] = new char[2] { 'O', 'P' };
            parentSession['T'] = new char[2] { 'U', 'V' };
        }

        /// <param name="lineAvailable"></param>
        protected override string ChangeMemory(string lineAvailable)
        {
            StringBuilder parentLog = new StringBuilder();
            // Only characters at even indices (0, 2, 4, …) are read; for example, "AXB" reads 'A'
            // and 'B' and returns "BGCH". An empty string returns an empty result.
            for (int traceVal = 0; traceVal < lineAvailable.Length; traceVal += 2)
            {
                // The Dictionary indexer throws KeyNotFoundException for any character not in the
                // table, such as a lowercase letter.
                char[] valueSide = parentSession[lineAvailable[traceVal]];
                if (valueSide != null)
                {
                    // Appends both mapped characters in order, so each character read adds exactly
                    // two to the output.
                    for (int logAvailable = 0; logAvailable < valueSide.Length; logAvailable += 1)
                    {
                        parentLog.Append(valueSide[logAvailable]);
                    }
                }
            }
            // The result is twice as long as the number of characters read.
            return parentLog.ToString();
        }

        #endregion
    }
}
