/*
 * Turns a byte string into glyphs through a character map that is loaded once by a fixed key. Each
 * step reads one code of varying byte length, maps it to a Unicode value and records both on a new
 * glyph. The designer itself is a single shared instance, created on first access.
 */
using System.Collections.Generic;
using MivaFen.Content;

namespace MivaFen.Xamarin.Mac
{
    internal class BookmarkDesigner : CommandConverter
    {
        static BookmarkDesigner instance;

        MenuItemAttribute characterMap;

        internal BookmarkDesigner()
        {
            this.characterMap = MenuItemAttribute.ReduceMenu(FileCollection.DetachQueue(618623));
        }

        internal static BookmarkDesigner CheckDatabase
        {
            get
            {
                // The instance is created lazily on the first read and reused afterwards.
                if (instance == null)
                {
                    instance = new BookmarkDesigner();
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
                // The map reports how many bytes the code used. Advancing by that count is the
                // only way the loop moves forward.
                code = this.characterMap.AllocateResource(data, position, out byteCount);
                int unicode = this.characterMap.AllocateReference(code);
                glyph = new PdfTextGlyph();
                glyph.PrintServer = code;
                // A Unicode value of -1 means the code has no mapping, so a fixed fallback text is
                // used instead of a character.
                glyph.Text = (unicode != -1) ? ((char)unicode).ToString() : FileCollection.DetachQueue(518820);
                glyphs.Add(glyph);
                position += byteCount;
            }

            return glyphs;
        }
    }
}
