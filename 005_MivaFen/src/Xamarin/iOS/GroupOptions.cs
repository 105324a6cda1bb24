/*
 * Turns a byte string into a list of PdfTextGlyph values through one shared instance that is
 * created on first use. The constructor builds an EditorEditor once. FindMenuItem then asks it for
 * the next code and that code's byte length, and maps each code to a character.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;


namespace MivaFen.Xamarin.iOS
{
    class GroupOptions : PartitionInvoker
    {
        private EditorEditor cancelHandle;

        private static GroupOptions managerCollection;
        internal GroupOptions()
        {
            cancelHandle = EditorEditor.DisposeTextFile(DiskService.ShowVector(618623));
        }

        internal static GroupOptions QuoteTextFile
        {
            get
            {

                // The first access creates the instance, and every later access returns that same
                // object.
                if (managerCollection == null)
                {
                    managerCollection = new GroupOptions();
                }

                return managerCollection;
            }
        }

        internal override List<PdfTextGlyph> FindMenuItem(byte[] previousMessage)
        {
            List<PdfTextGlyph> textGlyphs = new List<PdfTextGlyph>();

            PdfTextGlyph glyph;

            int index = 0;

            while (index < previousMessage.Length)
            {
                int searchClient;
                int numBytes;

                // Reads one code starting at index, and numBytes reports how many bytes it used.
                searchClient = cancelHandle.CleanQueue(previousMessage, index, out numBytes);

                int unicode = cancelHandle.RebuildSymbol(searchClient);

                glyph = new PdfTextGlyph();

                glyph.SearchClient = searchClient;
                // A result of -1 means the code has no character, so Text is an empty string while
                // SearchClient still keeps the code.
                glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();

                textGlyphs.Add(glyph);

                index += numBytes;
            }

            return textGlyphs;
        }
    }


}
