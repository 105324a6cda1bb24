/*
 * Reads a fixed header of two ushorts and a uint in that order. ActionToken reads one first and
 * dispatches on SortSymbol, the first ushort, to choose which token body follows. The three values
 * are exposed read-only.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class StubCollection : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private ushort timerCount;

        private ushort keywordsCollection;

        private uint lineAvailable;

        internal StubCollection()
        {
        }

        internal ushort SortSymbol => timerCount;

        internal ushort RemoveSelection => keywordsCollection;

        internal uint CleanConfig => lineAvailable;

        internal static StubCollection UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            // Start position captured before reading, so a positive size is compared with the
            // bytes from here to the end; a size of 0 skips the check.
            long position = logPosition.Position;
            StubCollection stubCollection = new StubCollection();
            if (managerInitialized > 0)
            {
                stubCollection.IsValid = position + managerInitialized <= logPosition.Length;
            }
            // Read order is the field order of the header; swapping these lines would swap the
            // values.
            stubCollection.timerCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref stubCollection.isValid);
            stubCollection.keywordsCollection = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(logPosition, ref stubCollection.isValid);
            stubCollection.lineAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref stubCollection.isValid);
            return stubCollection;
        }
    }
}
