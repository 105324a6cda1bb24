/*
 * Parses a table tagged with the characters S, V, G and 0x20 that holds a list of records, each
 * covering an inclusive range of ushort ids. ProcessView returns the bytes of the first record
 * whose range holds an id. Bytes that carry the gzip signature are run through
 * Filter.EnableEmulator once, and the result is kept in the record.
 */
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class DialogInfo : OtfTable
    {
        private ReferenceInvoker[] nextFont;

        internal DialogInfo()
        {
            tag = 'S' << 24 | 'V' << 16 | 'G' << 8 | 0x20;
        }

        internal static DialogInfo SelectMenu(Stream namesList, uint nextUri)
        {
            long startPosition = namesList.Position;

            DialogInfo table = new DialogInfo();

            if (nextUri != 0)
            {
                // The check runs only when a length is given: the table is marked invalid if it
                // would run past the end of the stream.
                table.IsValid = startPosition + nextUri <= namesList.Length;
            }

            ushort version = CloneProject(namesList, ref table.isValid);
            uint svgDocumentListOffset = OrderToolbox(namesList, ref table.isValid);
            // The list offset counts from the table start, so the seek adds startPosition, and
            // each record parser is given the list's absolute position.
            long endPosition = namesList.Seek((startPosition + svgDocumentListOffset), SeekOrigin.Begin);
            ushort svgDocumentEntryCount = CloneProject(namesList, ref table.isValid);

            table.nextFont = new ReferenceInvoker[svgDocumentEntryCount];
            for (int i = 0; i < svgDocumentEntryCount; i++)
            {
                table.nextFont[i] = ReferenceInvoker.SelectMenu(namesList, 0, (uint)(startPosition + svgDocumentListOffset));
            }

            return table;
        }

        internal byte[] ProcessView(ushort namesList)
        {
            for(int i = 0; i < nextFont.Length; i++)
            {
                if(nextFont[i].DetachOutline <= namesList && namesList <= nextFont[i].CheckWindow)
                {
                    byte[] bytes = nextFont[i].SelectAspect;
                    // 1F 8B 08 is the gzip signature with the deflate method; requiring more than
                    // three bytes keeps the three index reads inside the array.
                    if (bytes != null && bytes.Length > 3 && bytes[0] == 0x1F && bytes[1] == 0x8B && bytes[2] == 0x08)
                    {
                        bytes = Filter.EnableEmulator(new MemoryStream(bytes)).ToArray();
                        // Stores the processed bytes back, so the next call for this range finds
                        // no signature and returns them directly.
                        nextFont[i].SelectAspect = bytes;
                    }
                    return bytes;
                }
            }

            return null;
        }
    }
}
