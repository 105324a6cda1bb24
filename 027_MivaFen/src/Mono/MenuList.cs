/*
 * Reads a 16-bit value and an offset. When the offset is nonzero, it parses a Toolbox at that
 * offset from a base supplied by the caller. It then restores the stream position so the caller
 * can keep reading after these two values.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class MenuList : OtfTable
    {
        private int firstSession;
        private Toolbox currentValues;

        internal int HideDialog
        {
            get
            {
                return firstSession;
            }
        }

        internal Toolbox SplitTeltanex
        {
            get
            {
                return currentValues;
            }
        }

        internal static MenuList RebuildGroup(Stream wrapper, uint pathEnabled)
        {
            MenuList
                nextManager = new MenuList();

            nextManager.firstSession = OtfTable.AddContext(wrapper, ref nextManager.isValid);

            ushort
                pathImage = OtfTable.AddContext(wrapper, ref nextManager.isValid);

            if (pathImage != 0)
            {
                long
                    pathSource = wrapper.Position;

                // The offset is measured from pathEnabled, the caller's base, not from this
                // record's own start.
                wrapper.Seek(pathEnabled + pathImage, SeekOrigin.Begin);

                nextManager.currentValues = Toolbox.RebuildGroup(wrapper);

                // Without this reset the caller would continue reading inside the Toolbox data.
                wrapper.Position = pathSource;
            }

            return nextManager;
        }
    }
}
