/*
 * Splits a byte array into codes with a ReferenceService obtained in the constructor, maps each
 * code to a Unicode value and returns one PdfTextGlyph per code. RebuildSelection creates one
 * instance on first use and hands out that same instance afterwards.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
    internal class PaneConverter : MenuOptions
    {
        private ReferenceService optionsCollection;

        internal PaneConverter()
        {
            optionsCollection = ReferenceService.ViewDrive(PaneToken.SplitClient(618592));
        }

        private static PaneConverter parentFilter;

        internal static PaneConverter RebuildSelection
        {
            get
            {
                if (parentFilter == null)
                {
                    parentFilter = new PaneConverter();
                }

                return parentFilter;
            }
        }


        #region Overriden methods from MenuOptions

        internal override List<PdfTextGlyph> BatchBuildReference(byte[] sessionCount)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            PdfTextGlyph glyph;
            int offset = 0;
            while (offset < sessionCount.Length)
            {
                int code, length;
                code = optionsCollection.ResolveReference(sessionCount, offset, out length);
                int unicode = optionsCollection.DetachQueue(code);
                glyph = new PdfTextGlyph();
                glyph.BatchBuildAction = code;
                // A mapped value of -1 yields empty text, so an unmapped code still produces a
                // glyph that carries its code.
                glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();
                glyphs.Add(glyph);
                // Stepping by the length ResolveReference reports lets codes of different byte
                // widths follow each other; empty input returns an empty list.
                offset += length;
            }
            return glyphs;
        }

        #endregion

    }
}
