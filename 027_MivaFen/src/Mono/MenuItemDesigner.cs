/*
 * Reads an optional 16-bit value and up to two FileLoader records, purely sequentially with no
 * seeking. The caller decides what is present: generatorHandle controls the leading value, and
 * filterList and optionsToken each enable a FileLoader when nonzero and are passed to it.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
    internal class MenuItemDesigner : OtfTable
    {
        private ushort timerSet;
        private FileLoader generatorList;
        private FileLoader messageList;

        public MenuItemDesigner()
        {
        }

        internal ushort FormatPackage
        {
            get { return this.timerSet; }
        }
        internal FileLoader SaveBitmap
        {
            get { return this.generatorList; }
        }
        internal FileLoader ClearQueue
        {
            get { return this.messageList; }
        }

        internal static MenuItemDesigner LoadGroup(Stream activeUserData, bool generatorHandle, short filterList, short optionsToken)
        {
            MenuItemDesigner hStyle = new MenuItemDesigner();

            if (generatorHandle)
            {
                hStyle.timerSet = ExitBitmap(activeUserData, ref hStyle.isValid);
            }
            // Because reads are sequential, the first FileLoader must be fully consumed before the
            // second begins. A zero value leaves the matching property null.
            if (filterList != 0)
            {
                hStyle.generatorList = FileLoader.UnregisterAddin(activeUserData, filterList);
            }
            if (optionsToken != 0)
            {
                hStyle.messageList = FileLoader.UnregisterAddin(activeUserData, optionsToken);
            }

            return hStyle;
        }
    }
}
