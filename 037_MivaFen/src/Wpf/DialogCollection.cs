/*
 * Reads a record of two 16-bit values, a glyph id and a palette index, and exposes them through
 * ViewAspect and CloseDirectory.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class DialogCollection : OtfTable
    {
        private ushort glyphId;
        private ushort paletteIndex;

        internal DialogCollection() { }

        internal ushort ViewAspect
        {
            get { return glyphId; }
        }

        internal ushort CloseDirectory
        {
            get { return paletteIndex; }
        }

        internal static DialogCollection ViewProject(Stream stream, uint length)
        {
            DialogCollection record = new DialogCollection();
            // A length of 0 skips the bounds test. Otherwise the record is marked invalid when it
            // would run past the end of the stream. Each read then updates isValid by ref.
            if (length > 0) record.IsValid = (stream.Position + length) <= stream.Length;
            record.glyphId = OtfTable.ProcessDisk(stream, ref record.isValid);
            record.paletteIndex = OtfTable.ProcessDisk(stream, ref record.isValid);
            return record;
        }
    }
}
