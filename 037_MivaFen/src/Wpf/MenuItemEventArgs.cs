/*
 * Lists the glyphs that have images, all of one fixed image size. A glyph's offset is its position
 * in the id list times that size.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class MenuItemEventArgs
        : DriveDesigner
    {
        private uint imageSize;
        private ConfigDictionary bigMetrics;
        private ushort[] glyphIds;

        internal MenuItemEventArgs()
        { }

        internal static MenuItemEventArgs ReplaceProcess(Stream stream)
        {
            MenuItemEventArgs ltsub = new MenuItemEventArgs();

            ltsub.imageSize = OtfTable.InsertDirectory(stream, ref ltsub.isValid);
            // The metrics block sits inline between the image size and the glyph count.
            ltsub.bigMetrics = ConfigDictionary.ReplaceProcess(stream, 0);
            uint count = OtfTable.InsertDirectory(stream, ref ltsub.isValid);
            // Each id takes two bytes, so a count above half the remaining bytes marks the
            // subtable invalid and reads no ids.
            if (count > (stream.Length - stream.Position) / 2)
            {
                ltsub.isValid = false;
                count = 0;
            }
            ltsub.glyphIds = new ushort[count];
            OtfTable.QuoteForm(stream, ltsub.glyphIds, ref ltsub.isValid);
            return ltsub;
        }

        /// <summary>
        /// firstGlyphId is ignored here. For example, a glyph at index 2 with imageSize 100 gives
        /// 200. A missing glyph gives 0, the same as index 0.
        /// </summary>
        internal override uint OpenEmulator(ushort glyphId, ushort firstGlyphId)
        {
            int index = System.Array.IndexOf(this.glyphIds, glyphId);
            return (uint)(index != -1 ? index * this.imageSize : 0);
        }
    }
}
