/*
 * Holds an alpha, red, green, blue color as doubles in a packed struct that native calls take
 * directly, and can pack it into a 32-bit ARGB integer.
 */
using System.Runtime.InteropServices;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    internal class SymbolSet
    {
        /// <summary>
        /// Pack = 1 with sequential layout fixes the field order as alpha, red, green, blue, which
        /// native code reads in that order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct FileInvoker
        {
            internal double valuesCount;
            internal double handlerCollection;
            internal double userDataLength;
            internal double keywordsID;
        }
        internal FileInvoker valuesCount;

        internal SymbolSet(double alpha, double red, double green, double blue)
        {
            this.valuesCount = default(FileInvoker);
            this.valuesCount.valuesCount = alpha;
            this.valuesCount.handlerCollection = red;
            this.valuesCount.userDataLength = green;
            this.valuesCount.keywordsID = blue;
        }
        /// <summary>
        /// Each component maps 0 to 1 onto 0 to 255 with rounding, alpha in the top byte: red 0.5
        /// gives (uint)(127.5 + 0.5) = 128.
        /// </summary>
        internal uint RebuildFunction()
        {
            return ((uint)(valuesCount.valuesCount * 255 + 0.5) << 24) + ((uint)(valuesCount.handlerCollection * 255 + 0.5) << 16) + ((uint)(valuesCount.userDataLength * 255 + 0.5) << 8) + (uint)(valuesCount.keywordsID * 255 + 0.5);
        }

    }
}
