/*
 * Reads five one-byte fields in fixed order, two of them reinterpreted as sbyte, and exposes them
 * read-only. The layout matches the first five fields of ClientResolver, and the constructor sets
 * the same tag.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class MenuInvoker : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private byte namesCache;

        private byte propStoreToken;

        private sbyte nextSyncObject;

        private sbyte generatorAvailable;

        private byte currentLock;

        internal MenuInvoker()
        {
            // Same fixed tag constant as ClientResolver's constructor.
            tag = 1128418371;
        }

        internal byte ToggleDisk => namesCache;

        internal byte SaveToolbox => propStoreToken;

        internal sbyte DisableBitmap => nextSyncObject;

        internal sbyte DeployDevice => generatorAvailable;

        internal byte ShowLine => currentLock;

        internal static MenuInvoker UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            // Start position captured before reading, so the optional size check measures from the
            // record's first byte.
            long position = logPosition.Position;
            MenuInvoker menuInvoker = new MenuInvoker();
            if (managerInitialized > 0u)
            {
                // For example, starting at 10 with size 5 in a 14-byte stream, 15 is greater than
                // 14, so the record is marked invalid.
                menuInvoker.IsValid = position + managerInitialized <= logPosition.Length;
            }
            menuInvoker.namesCache = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref menuInvoker.isValid);
            menuInvoker.propStoreToken = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref menuInvoker.isValid);
            // Unchecked cast: 200 becomes -56, and values up to 127 are unchanged.
            menuInvoker.nextSyncObject = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref menuInvoker.isValid);
            menuInvoker.generatorAvailable = (sbyte)MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref menuInvoker.isValid);
            menuInvoker.currentLock = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearDatabase(logPosition, ref menuInvoker.isValid);
            return menuInvoker;
        }
    }
}
