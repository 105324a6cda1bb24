/*
 * Reads a table made of a start value and a count-prefixed ushort array, then answers ProcessForm
 * lookups by subtracting the start value from the input and indexing the array.
 * DialogContext.QuotePackage picks this reader for one of its two format values.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class AddinScope : DialogContext
    {
        #region Constructors

        internal AddinScope()
        {
            lastQuery = (ushort)PaneManagerContextEditor.SaveLine(1629979);
        }

        #endregion


        #region Methods

        internal static AddinScope RebuildDevice(Stream lineAvailable)
        {
            var table = new AddinScope();

            // filterToken is the base that ProcessForm subtracts. The array is read only if the
            // uriToken flag is still set after the count read.
            table.filterToken = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            ushort count = ViewCollection.UpdateAddin(lineAvailable, ref table.uriToken);

            if (table.uriToken)
            {
                table.windowCount = new ushort[count];
                ViewCollection.ReplaceVector(lineAvailable, table.windowCount, ref table.uriToken);
            }

            return table;
        }

        internal override int ProcessForm(int lineAvailable)
        {
            int index = lineAvailable - filterToken;

            // Inputs outside the stored range get the SaveLine fallback instead of an index
            // exception. For example, with filterToken 100 and five stored values, input 103 reads
            // windowCount[3], provided 3 passes the lower bound.
            if (index < PaneManagerContextEditor.SaveLine(1629967) || index >= windowCount.Length)
            {
                return PaneManagerContextEditor.SaveLine(1629975);
            }

            return windowCount[index];
        }

        #endregion


        #region Private Fields

        private ushort filterToken;
        private ushort[] windowCount;

        #endregion
    }
}
