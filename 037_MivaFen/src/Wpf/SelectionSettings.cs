/*
 * Reads a glyph range and an offset to its subtable. It then parses that subtable at once, sized
 * to the range.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class SelectionSettings
        : OtfTable
    {
        private ushort firstGlyphIndex;
        private ushort lastGlyphIndex;
        private DriveDesigner subTable;

        internal SelectionSettings()
        { }

        internal ushort PrintDirectory
        {
            get { return this.firstGlyphIndex; }
        }

        internal ushort BuildMethod
        {
            get { return this.lastGlyphIndex; }
        }

        internal DriveDesigner DetachActivity
        {
            get { return this.subTable; }
        }

        internal static SelectionSettings ReplaceProcess(Stream stream, uint length, uint tableOffset)
        {
            long offset = stream.Position;
            SelectionSettings cmsub = new SelectionSettings();

            if (length > 0)
                cmsub.IsValid = offset + length <= stream.Length;

            cmsub.firstGlyphIndex = OtfTable.SelectForm(stream, ref cmsub.isValid);                 // start
            cmsub.lastGlyphIndex = OtfTable.SelectForm(stream, ref cmsub.isValid);                   // end
            uint subOffset = OtfTable.InsertDirectory(stream, ref cmsub.isValid);
            // The subtable offset is measured from the tableOffset the caller passes in, not from
            // this record. Afterwards the stream is left after the subtable, not after this
            // record.
            long position = stream.Seek(tableOffset + subOffset, SeekOrigin.Begin);
            // The count is computed in uint: first 5 and last 9 give 5 glyphs.
            cmsub.subTable = DriveDesigner.ReplaceProcess(stream, (uint)cmsub.lastGlyphIndex - (uint)cmsub.firstGlyphIndex + 1);

            return cmsub;
        }
    }
}
