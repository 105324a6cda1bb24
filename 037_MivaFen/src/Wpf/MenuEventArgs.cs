/*
 * Parses a table header followed by a list of size records. EditBuilder searches those records,
 * and then their subtable ranges, to find where a glyph's image is stored and in what format.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
    internal class MenuEventArgs
        : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        private BuilderSettings[] bitmapSizes;

        internal MenuEventArgs()
        {
            // Tag values are written in hex with the four characters beside them.
            this.tag = 0x43424C43;		// "CBLC"
        }

        internal static MenuEventArgs ReplaceProcess(Stream stream, uint length)
        {
            long offset = stream.Position;
            MenuEventArgs arma = new MenuEventArgs();

            if (length > 0)
                arma.IsValid = offset + length <= stream.Length;

            arma.majorVersion = OtfTable.SelectForm(stream, ref arma.isValid);
            arma.minorVersion = OtfTable.SelectForm(stream, ref arma.isValid);

            uint size = OtfTable.InsertDirectory(stream, ref arma.isValid);
            // The record count is checked against the bytes left before allocating. An oversized
            // count marks the table invalid and reads no records.
            if (size > stream.Length - stream.Position)
            {
                arma.isValid = false;
                size = 0;
            }
            arma.bitmapSizes = new BuilderSettings[size];
            for (int i = 0; i < size; i++)
                arma.bitmapSizes[i] = BuilderSettings.ReplaceProcess(stream, 0, (uint)offset);

            return arma;
        }

        /// <summary>
        /// The first size record whose glyph range covers glyphId is searched, then the first
        /// subtable range inside it. The result offset is the subtable header's CleanSymbol plus
        /// the per-glyph offset from OpenEmulator. For example, a range starting at 10 gives glyph
        /// 13 index 3. Both outputs stay 0 if no range matches.
        /// </summary>
        internal void EditBuilder(ushort glyphId, out uint offset, out ushort imageFormat)
        {
            offset = 0;
            imageFormat = 0;

            for (int i = 0; i < this.bitmapSizes.Length; i++)
            {
                if ((this.bitmapSizes[i].Publish <= glyphId) && (glyphId <= this.bitmapSizes[i].SearchTextFile))
                {
                    SelectionSettings[] cmsub = this.bitmapSizes[i].ConnectMethod;
                    for (int j = 0; j < cmsub.Length; j++)
                    {
                        if (cmsub[j].PrintDirectory <= glyphId)
                        {
                            if (glyphId <= cmsub[j].BuildMethod)
                            {
                                offset = cmsub[j].DetachActivity.ViewTeltanex.CleanSymbol +
                                    cmsub[j].DetachActivity.OpenEmulator(glyphId, cmsub[j].PrintDirectory);
                                imageFormat = cmsub[j].DetachActivity.ViewTeltanex.SortProcess;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
