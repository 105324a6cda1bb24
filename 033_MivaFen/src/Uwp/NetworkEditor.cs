/*
 * Reads a CPAL table into two arrays and resolves a uint from them. pathPosition holds a start
 * index for each entry and urlDisposed holds the uint values. UpdateNetwork adds an index to a
 * start index to pick a value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class NetworkEditor : OtfTable
    {
        private ushort managerHandle;
        private ushort userDataID;

        private uint[] urlDisposed;
        private ushort[] pathPosition;

        internal NetworkEditor()
        {
            tag = 0x4350414C; // 'CPAL'
        }

        internal uint[] SelectFile { get { return urlDisposed; } }

        internal static NetworkEditor FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            // This is the table start, needed later because the uint values sit at an offset
            // counted from here.
            long post = keywordsSet.Position;

            NetworkEditor glyph = new NetworkEditor();

            if (handlerInstance > 0)
            { glyph.IsValid = post + handlerInstance <= keywordsSet.Length; }

            glyph.managerHandle = TestTextFile(keywordsSet, ref glyph.isValid);
            glyph.userDataID = TestTextFile(keywordsSet, ref glyph.isValid);

            ushort glyphCount = TestTextFile(keywordsSet, ref glyph.isValid);

            // Both array sizes come from header values read before the offset. The arrays are
            // allocated here and filled after the offset is known.
            glyph.pathPosition = new ushort[glyphCount];

            ushort w = TestTextFile(keywordsSet, ref glyph.isValid);

            glyph.urlDisposed = new uint[w];

            uint locationHandle = IncreaseAction(keywordsSet, ref glyph.isValid);

            EditActivity(keywordsSet, glyph.pathPosition, ref glyph.isValid);

            // Jumps to the uint values by their offset from the table start, wherever the stream
            // stood after the ushort array.
            long pos = keywordsSet.Seek(post + locationHandle, SeekOrigin.Begin);

            DisconnectWindow(keywordsSet, glyph.urlDisposed, ref glyph.isValid);

            return glyph;
        }

        internal uint UpdateNetwork(int keywordsSet, int handlerInstance)
        {
            // Example: pathPosition[2] = 8 and a second argument of 3 select urlDisposed[11].
            int i = pathPosition[keywordsSet] + handlerInstance;
            return urlDisposed[i];
        }
    }
}
