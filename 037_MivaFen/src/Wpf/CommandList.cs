/*
 * Reads a 32-bit image size, a metrics block and a list of glyph ids from the stream. ProcessFile
 * turns a glyph into a byte offset: the glyph's position in that list times the image size.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class CommandList : ResourceSet
    {
        uint imageSize;
        ActivatorList bigMetrics;
        ushort[] glyphIds;

        internal CommandList() { }

        internal static CommandList ViewProject(Stream stream)
        {
            CommandList header = new CommandList();
            header.imageSize = OtfTable.PrintFunction(stream, ref header.isValid);
            header.bigMetrics = ActivatorList.ViewProject(stream, 0);
            // The count is a 32-bit value read from the stream, and the glyph array is sized
            // directly from it.
            uint count = OtfTable.PrintFunction(stream, ref header.isValid);
            header.glyphIds = new ushort[count];
            OtfTable.SplitPath(stream, header.glyphIds, ref header.isValid);
            return header;
        }

        internal override uint ProcessFile(ushort glyphId, ushort value)
        {
            // A glyph at index 3 with imageSize 20 gives 60. An absent glyph gives 0, the same as
            // the glyph at index 0.
            int index = Array.IndexOf(glyphIds, glyphId);
            return (uint)(index != -1 ? index * imageSize : 0);
        }
    }
}
