/*
 * Walks a byte array with a ReferenceService created once per instance, producing a PdfTextGlyph
 * for each code it reads, holding the code and its mapped character. RebuildSelection constructs
 * the single shared instance on first access and returns it afterwards.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
    internal class ProcessOptions : MenuOptions
    {
        private ReferenceService logToken;

        internal ProcessOptions()
        {
            logToken = ReferenceService.ViewDrive(PaneToken.SplitClient(618623));
        }

        private static ProcessOptions parentFilter;

        internal static ProcessOptions RebuildSelection
        {
            get
            {
                if (parentFilter == null)
                {
                    parentFilter = new ProcessOptions();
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
                code = logToken.ResolveReference(sessionCount, offset, out length);
                // The value from DetachQueue is either a Unicode value or -1, and -1 becomes empty
                // text below.
                int unicode = logToken.DetachQueue(code);
                glyph = new PdfTextGlyph();
                glyph.BatchBuildAction = code;
                glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();
                glyphs.Add(glyph);
                // The loop only advances when the reported length is positive; a zero length would
                // keep reading the same offset.
                offset += length;
            }
            return glyphs;
        }

        #endregion

    }
}
