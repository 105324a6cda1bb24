/*
 * Extends PdfFontMetrics with an int lookup table. All eleven constructor arguments pass unchanged
 * to the base, and FormatMemory is overridden to read from the table.
 */
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    internal class WindowAttribute : MivaFen.Graphics.PdfFontMetrics
    {
        private int[] firstLine;

        internal WindowAttribute(
   string keywordsToken,
   double idInitialized,
   double pathAvailable,
   double handler,
   double nodeMap,
   double wrapperAvailable,
   double childGenerator,
   double filterCollection,
   double optionsList,
   double rootCategory,
   double[] messageEnabled
   ) : base(
      keywordsToken,
      idInitialized,
      pathAvailable,
      handler,
      nodeMap,
      wrapperAvailable,
      childGenerator,
      filterCollection,
      optionsList,
      rootCategory,
      messageEnabled

   )
        {
            // The table has one slot per byte value, all starting at 0, and ConnectOptions can
            // replace it with an array of another length.
            firstLine = new int[0x100];
        }

        internal int[] ConnectOptions
        {
            get
            {
                return firstLine;
            }

            set
            {
                firstLine = value;
            }
        }

        /// <summary>
        /// Returns the entry at the index, or 0 when the index is negative or past the end. With
        /// the default table, 300 yields 0.
        /// </summary>
        override internal int FormatMemory(int keywordsToken)
        {
            int mappings = 0;

            if (keywordsToken >= 0)
            {
                if (keywordsToken < firstLine.Length)
                {
                    mappings = firstLine[keywordsToken];
                }
            }

            return mappings;
        }
    }
}
