/*
 * Reads a fixed sequence of integer arrays from a stream. DisconnectPackage returns a count that
 * sizes the next array, and DisableDrive then fills it. Both take isValid by ref, so either can
 * change the validity flag. The reads must stay in this order to match the stream layout.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Uwp
{
    internal class SymbolProvider : OtfTable
    {
        /// <summary>
        /// Constructs object.
        /// </summary>
        public SymbolProvider()
        { }

        private int[] previousFont;
        /// <summary>
        /// Keeps the raw count, while categoryHeader holds one fewer entry.
        /// </summary>
        private ushort syncObjectCount;
        private int[] categoryHeader;
        private int[] activeColor;
        private int[] addressAvailable;

        internal static SymbolProvider UnregisterPath(Stream childSession)
        {
            SymbolProvider themeProvider = new SymbolProvider();
            ushort max = DisconnectPackage(childSession, ref themeProvider.isValid);
            themeProvider.previousFont = new int[max];
            DisableDrive(childSession, themeProvider.previousFont, ref themeProvider.isValid);
            themeProvider.syncObjectCount = DisconnectPackage(childSession, ref themeProvider.isValid);
            // A count of 5 gives 4 entries; a count of 0 gives an empty array instead of a
            // negative size.
            themeProvider.categoryHeader = new int[themeProvider.syncObjectCount > 0 ? themeProvider.syncObjectCount - 1 : 0];
            DisableDrive(childSession, themeProvider.categoryHeader, ref themeProvider.isValid);
            max = DisconnectPackage(childSession, ref themeProvider.isValid);
            themeProvider.activeColor = new int[max];
            DisableDrive(childSession, themeProvider.activeColor, ref themeProvider.isValid);
            max = DisconnectPackage(childSession, ref themeProvider.isValid);
            // Each counted item takes two ints, so a count of 3 reads 6 values.
            themeProvider.addressAvailable = new int[max * 2];
            DisableDrive(childSession, themeProvider.addressAvailable, ref themeProvider.isValid);

            return themeProvider;
        }

        /// <summary>
        /// These properties return the stored arrays themselves, so callers share them with this
        /// object.
        /// </summary>
        internal int[] DeploySymbol => previousFont;

        internal int[] SavePath => categoryHeader;

        internal int[] TestEmulator => activeColor;

        internal int[] SplitControl => addressAvailable;
    }


 
}
