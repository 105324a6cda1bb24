/*
 * Turns a string into formatted text and into a scaled number, using two static tables keyed by
 * character. ListConfig appends a formatted header and the given number, then, for each visited
 * character, its string from currentFont, the caller's separator text and its integer from
 * cancelCache. UpdateIcon adds up the cancelCache values of the characters and scales the total.
 * Both tables are static and are filled outside this class. Because the Dictionary indexer is
 * used, a character missing from a table throws KeyNotFoundException.
 */
using System.Globalization;

using System.Collections.Generic;
using System.Text;

namespace MivaFen.Inspector
{
    internal class PathSet
    {
        internal const double currentLog = 0.000488;
        /// <summary>
        /// Character-to-integer table read by both ListConfig and UpdateIcon.
        /// </summary>
        protected static Dictionary<char, int> cancelCache;
        /// <summary>
        /// Character-to-string table whose entries ListConfig emits, one per character.
        /// </summary>
        protected static Dictionary<char, string> currentFont;

        public PathSet()
        {
        }
        #region Properties.Internal
        /// <summary>
        /// Virtual, so a subclass can replace the constant that ReduceAspect returns here.
        /// </summary>
        internal virtual double EditStub
        {
            get
            {
                return PaneScopeAspectDesigner.ReduceAspect(1621493);
            }
        }
        #endregion

        #region Methods.Internal
        internal string ListConfig(string firstContainer, double activeAddress, string userDataDisposed)
        {
            StringBuilder builder = new StringBuilder();

            object[] headerArgs = new object[PaneScopeAspectDesigner.HideSolution(1621501)];
            headerArgs[PaneScopeAspectDesigner.HideSolution(1621505)] = PaneScopeAspectDesigner.ReduceAspect(1621509);
            // All formatting uses the invariant culture, so the decimal separator in the output
            // does not depend on the machine's locale.
            builder.AppendFormat(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(141808), headerArgs);

            object[] sizeArgs = new object[PaneScopeAspectDesigner.HideSolution(1621517)];
            sizeArgs[PaneScopeAspectDesigner.HideSolution(1621521)] = activeAddress;
            builder.AppendFormat(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(141883), sizeArgs);

            for (int i = PaneScopeAspectDesigner.HideSolution(1621525); i < firstContainer.Length; i = i + PaneScopeAspectDesigner.HideSolution(1621537))
            {
                // The same BuildDomain text ends both the table string and the caller's separator
                // text, for each character.
                builder.Append(currentFont[firstContainer[i]] + ImageOptionsAspectDesigner.BuildDomain(31011));
                builder.Append(userDataDisposed + ImageOptionsAspectDesigner.BuildDomain(31011));

                object[] widthArgs = new object[PaneScopeAspectDesigner.HideSolution(1621529)];
                widthArgs[PaneScopeAspectDesigner.HideSolution(1621533)] = cancelCache[firstContainer[i]];
                builder.AppendFormat(CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(141922), widthArgs);
            }

            return builder.ToString();
        }

        internal double UpdateIcon(string firstContainer, double activeAddress)
        {
            double total = PaneScopeAspectDesigner.ReduceAspect(1621541);

            for (int i = PaneScopeAspectDesigner.HideSolution(1621549); i < firstContainer.Length; i = i + PaneScopeAspectDesigner.HideSolution(1621553))
            {
                // Every visited character must be present in cancelCache, or the lookup throws.
                total = total + cancelCache[firstContainer[i]];
            }

            // Example: if the loop visits two characters mapped to 500 and 250 and activeAddress
            // is 12, then 750 plus the seed is multiplied by 12 and by the ReduceAspect factor.
            return total * activeAddress * PaneScopeAspectDesigner.ReduceAspect(1621557);
        }
        #endregion

    }
}
