/*
 * Splits raw bytes into PdfTextGlyph entries using a lazily created singleton. Its EditorEditor,
 * built once in the constructor, supplies two steps for each glyph. CleanQueue reads a code and
 * its width in bytes, and RebuildSymbol maps that code to a character value, where -1 means there
 * is none.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Content;


namespace MivaFen.Xamarin.iOS
{
    class SelectionQueue : PartitionInvoker
    {
        private EditorEditor nextCategory;

        private static SelectionQueue managerCollection;
        internal SelectionQueue()
        {


            nextCategory = EditorEditor.DisposeTextFile(DiskService.ShowVector(618592));
        }

        internal static SelectionQueue QuoteTextFile
        {
            get
            {

                // No instance exists until the first read of QuoteTextFile, and later reads reuse
                // it.
                if (managerCollection == null)
                {
                    managerCollection = new SelectionQueue();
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

                // The code read here may span several bytes, and numBytes gives that count.
                searchClient = nextCategory.CleanQueue(previousMessage, index, out numBytes);


                int unicode = nextCategory.RebuildSymbol(searchClient);

                glyph = new PdfTextGlyph();

                glyph.SearchClient = searchClient;
                // When there is no mapping, Text is an empty string and the glyph is still added.
                glyph.Text = unicode == -1 ? "" : ((char)unicode).ToString();

                textGlyphs.Add(glyph);

                // Advancing by the reported width starts the next read at the following code.
                index += numBytes;
            }

            return textGlyphs;
        }
    }


}
