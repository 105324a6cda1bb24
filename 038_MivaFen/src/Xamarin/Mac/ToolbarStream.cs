/*
 * Decodes a byte string into glyphs through a character map loaded once by its own key. Each code
 * of varying length is read and mapped to Unicode, and unmapped codes get a fixed fallback text.
 * The object is a single instance that is built lazily on first access.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.Mac
{
    internal class ToolbarStream : CommandConverter
    {
        static ToolbarStream instance;

        MenuItemAttribute characterMap;

        internal ToolbarStream()
        {
            this.characterMap = MenuItemAttribute.ReduceMenu(FileCollection.DetachQueue(618592));
        }

        internal static ToolbarStream CheckDatabase
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToolbarStream();
                }

                return instance;
            }
        }

        internal override List<PdfTextGlyph> BatchBuildTemplate(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
            PdfTextGlyph glyph;
            int position = 0;

            while (position < data.Length)
            {
                int code, byteCount;
                // The byte count returned here moves position forward. The loop ends only when the
                // position reaches the end of the data.
                code = this.characterMap.AllocateResource(data, position, out byteCount);
                int unicode = this.characterMap.AllocateReference(code);
                glyph = new PdfTextGlyph();
                glyph.PrintServer = code;
                // A mapping result of -1 selects the fallback text.
                glyph.Text = (unicode != -1) ? ((char)unicode).ToString() : FileCollection.DetachQueue(518820);
                glyphs.Add(glyph);
                position += byteCount;
            }

            return glyphs;
        }
    }
}
