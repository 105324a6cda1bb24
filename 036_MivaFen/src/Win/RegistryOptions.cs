/*
 * Class table of the first format: a start glyph followed by one class value per consecutive
 * glyph, looked up by the glyph's offset from the start.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class RegistryOptions : TextFile
    {

        /// <summary>
        /// First glyph id covered by wrapperPosition.
        /// </summary>
        private ushort sessionAvailable;
        private ushort[] wrapperPosition;

        /// <summary>
        /// Records format 1 in the inherited field.
        /// </summary>
        internal RegistryOptions()
        {
            lastSyncObject = 1;
        }

        /// <summary>
        /// Reads what follows the format number, which TextFile.EnableConfig has already consumed.
        /// The values array is read only while the header read stays valid.
        /// </summary>
        internal static RegistryOptions ReducePackage(Stream reasonSet)
        {
            RegistryOptions format1Index = new RegistryOptions();
            format1Index.sessionAvailable = OtfTable.SortAspect(reasonSet, ref format1Index.isValid); // gets the new Glyph index to start from.glyphIndex
            // gets the number of unique Glyphs this format1 entry is providing new indicies for.
            ushort numberOfIndicies = OtfTable.SortAspect(reasonSet, ref format1Index.isValid);
            if (format1Index.isValid)
            {
                format1Index.wrapperPosition = new ushort[numberOfIndicies];

                // gets the newGlyphIndicies This array doesn't list the new glyph indicies sequentually as thier implied
                // order may not match up with the ordering of the glyphs
                // to find a glyphs index you must use the list of offsets from the cmap lookup table.
                // the idea is that you want the indecies as a sequential list to reduce the file size.
                OtfTable.FreePane(reasonSet, format1Index.wrapperPosition, ref format1Index.isValid);//newGlyphIndicies
            }
            return format1Index;
        }

        /// <summary>
        /// Get the GlyphIndex of a given glyph character.
        /// </summary>
        /// <param name="reasonSet">The character of the glyph you need the index of.</param>
        /// <returns>The GlyphIndex of the specified character.</returns>
        internal override int OrderEditor(int reasonSet)
        {
            // Example: start 50 with values [3, 0, 2] gives glyph 52 offset 2 and class 2. Glyph
            // 49 or 53 falls outside the range and yields -1.
            int index = (int)reasonSet - this.sessionAvailable;
            if (index >= 0 && index < this.wrapperPosition.Length)
                return this.wrapperPosition[index];
            else
                return -1;
        }

    }
}
