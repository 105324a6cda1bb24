/*
 * Reads a header of version, base glyph count, two 32-bit offsets and a layer count. It then loads
 * the base glyph records at the first offset into a dictionary keyed by each record's ViewAspect.
 * Finally it loads the DialogCollection layers at the second offset. Both offsets are counted from
 * the header start.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class StubStack : OtfTable
    {
        private ushort version;
        private Dictionary<ushort, PluginTable> baseGlyphs;
        private DialogCollection[] layers;

        internal StubStack()
        {
            tag = 0x434F4C52;
            // The dictionary is created here, so SaveOutline is never null, even for an empty
            // table.
            baseGlyphs = new Dictionary<ushort, PluginTable>();
        }

        internal Dictionary<ushort, PluginTable> SaveOutline
        {
            get { return baseGlyphs; }
        }

        internal DialogCollection[] AddRegistry
        {
            get { return layers; }
        }

        internal static StubStack ViewProject(Stream stream, uint length)
        {
            long start = stream.Position;
            StubStack header = new StubStack();
            if (length > 0) header.IsValid = start + length <= stream.Length;
            header.version = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort baseGlyphCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            uint baseGlyphsOffset = OtfTable.PrintFunction(stream, ref header.isValid);
            uint layersOffset = OtfTable.PrintFunction(stream, ref header.isValid);
            ushort layerCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            stream.Seek(start + baseGlyphsOffset, SeekOrigin.Begin);
            for (int i = 0; i < baseGlyphCount; i++)
            {
                PluginTable record = PluginTable.ViewProject(stream, 0);
                // A duplicate ViewAspect replaces the earlier record, so the dictionary can hold
                // fewer entries than the count.
                header.baseGlyphs[record.ViewAspect] = record;
            }
            header.layers = new DialogCollection[layerCount];
            long layersPosition = stream.Seek(start + layersOffset, SeekOrigin.Begin);
            for (int i = 0; i < layerCount; i++)
                header.layers[i] = DialogCollection.ViewProject(stream, 0);
            return header;
        }
    }
}
