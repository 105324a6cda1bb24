/*
 * Token chosen for format 5. It reads a uint multiplier, a ClientResolver record, a uint count and
 * that many ushorts. DetachFunction finds its first argument in the array and returns the matching
 * index times the multiplier.
 */
using System;
using System.IO;

namespace MivaFen.Wpf
{
    internal class ToolbarStream : ActionToken
    {
        private uint variableHeader;

        private ClientResolver childSyncObject;

        private ushort[] activeAddress;

        internal ToolbarStream()
        {
        }

        internal static ToolbarStream UncheckOutline(Stream logPosition)
        {
            ToolbarStream toolbarStream = new ToolbarStream();
            toolbarStream.variableHeader = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref toolbarStream.isValid);
            toolbarStream.childSyncObject = ClientResolver.UncheckOutline(logPosition, 0u);
            uint managerInitialized = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref toolbarStream.isValid);
            // Each element takes 2 bytes. A count larger than half the remaining bytes marks the
            // token invalid and gives an empty array.
            if (managerInitialized > (logPosition.Length - logPosition.Position) / 2)
            {
                toolbarStream.isValid = false;
                managerInitialized = 0u;
            }
            toolbarStream.activeAddress = new ushort[managerInitialized];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(logPosition, toolbarStream.activeAddress, ref toolbarStream.isValid);
            return toolbarStream;
        }

        internal override uint DetachFunction(ushort logPosition, ushort managerInitialized)
        {
            // Only the first argument is used, and Array.IndexOf finds its first occurrence. For
            // example, with array {7, 9, 9}, input 9 and a multiplier of 4, index 1 gives 4. A
            // value that is absent returns 0, the same result as a match at index 0.
            int num = Array.IndexOf(activeAddress, logPosition);
            return (uint)((num == -1) ? 0 : num * variableHeader);
        }
    }
}
