/*
 * Builds a character-to-integer table from values returned by
 * PaneScopeAspectDesigner.HideSolution, and picks one of fourteen such tables by integer index.
 * QuoteView fills lastColor, which DisposeActivator returns for index 13.
 */
using MivaFen;
namespace MivaFen.Inspector
{
    internal partial class DriveContext
    {
        static void QuoteView()
        {
            // A new dictionary replaces any earlier table, so calling again rebuilds the table
            // instead of adding to it.
            lastColor = new System.Collections.Generic.Dictionary<char, int>();
            // Each step of 8 reads one pair, with the key at entryId and the value at entryId + 4,
            // giving (1373693 - 1372085) / 8 + 1 = 202 pairs.
            for (int entryId = 1372085; entryId <= 1373693; entryId += 8)
            {
                // Indexer assignment keeps the last value for a repeated character, where Add
                // would throw.
                lastColor[(char)PaneScopeAspectDesigner.HideSolution(entryId)] = PaneScopeAspectDesigner.HideSolution(entryId + 4);
            }
        }

        internal static System.Collections.Generic.Dictionary<char, int> DisposeActivator(int firstContainer)
        {
            System.Collections.Generic.Dictionary<char, int> table = null;
            // Indices 0 through 13 each select one table. Any other value, negatives included,
            // leaves table null.
            switch (firstContainer)
            {
                case 0:
                    table = activeAddress;
                    break;
                case 1:
                    table = userDataDisposed;
                    break;
                case 2:
                    table = currentNode;
                    break;
                case 3:
                    table = addressSet;
                    break;
                case 4:
                    table = queryHeader;
                    break;
                case 5:
                    table = addressMap;
                    break;
                case 6:
                    table = timer;
                    break;
                case 7:
                    table = managerInstance;
                    break;
                case 8:
                    table = previousContainer;
                    break;
                case 9:
                    table = generatorCache;
                    break;
                case 10:
                    table = userDataID;
                    break;
                case 11:
                    table = handler;
                    break;
                case 12:
                    table = lockAvailable;
                    break;
                case 13:
                    table = lastColor;
                    break;
            }
            // The shared field is returned, so changes a caller makes are seen by every later
            // lookup of that index.
            return table;
        }
    }
}
