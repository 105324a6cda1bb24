/*
 * Builds a glyph outline for a code below 256 by fetching its encoded byte data from the resolver,
 * decoding it into path commands, scaling the path down by the resolver's InsertAction value and
 * adding the finished path to a new GlyphDefinition. ListDevice prepares the path before decoding
 * and finishes and transforms it afterwards, while LoadCommand only appends commands.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StreamProvider
    {
        /// <summary>
        /// Supplies both the glyph byte data and the scale divisor, and is set once in the
        /// constructor.
        /// </summary>
        private ViewResolver keywordsInstance;
        internal StreamProvider(ViewResolver keywordsInstance)
        {
            this.keywordsInstance = keywordsInstance;
        }
        internal GlyphDefinition ListDevice(int keywordsInstance, ExtensibleGraphicPath valuesID)
        {
            var glyph = new GlyphDefinition();
            // Codes of 256 and up skip the lookup and yield a glyph with no paths, as null or
            // empty data does.
            if (keywordsInstance >= 256)
                return glyph;

            var glyphData = this.keywordsInstance.SortStream(keywordsInstance);
            if (glyphData != null && glyphData.Length != 0)
            {
                // RemoveCommand runs before decoding and ReplaceTeltanex after it, around the path
                // object the caller passes in.
                valuesID.RemoveCommand();
                LoadCommand(glyphData, valuesID);
                valuesID.ReplaceTeltanex();
                // Divides both axes by InsertAction with no offset, so with InsertAction 1000 a
                // decoded point (500, -250) becomes (0.5, -0.25).
                var scaleMatrix = new PdfMatrix(1.0 / this.keywordsInstance.InsertAction, 0, 0, 1.0 / this.keywordsInstance.InsertAction, 0, 0);
                valuesID.RemoveAssistant(scaleMatrix);

                glyph.ListDevice.Add(valuesID.JoinDirectory());
            }

            return glyph;
        }

        /// <summary>
        /// Walks the data as a run of records, each a one-byte tag followed by zero or more signed
        /// 16-bit coordinates.
        /// </summary>
        private void LoadCommand(byte[] keywordsInstance, ExtensibleGraphicPath valuesID)
        {
            var position = 0;
            while (position < keywordsInstance.Length)
            {
                switch (keywordsInstance[position])
                {
                    case 109:
                        // Reads big-endian as high byte times 256 plus low byte, and the Int16
                        // cast turns values above 32767 negative, so bytes 255 and 254 give 65534
                        // and then -2.
                        var moveX = (double)(((Int16)(keywordsInstance[position + 1] * 256 + keywordsInstance[position + 2])));
                        var moveY = (double)(((Int16)(keywordsInstance[position + 3] * 256 + keywordsInstance[position + 4])));

                        valuesID.EnableBuilder(moveX, moveY);

                        // Skips the tag byte plus four coordinate bytes.
                        position += 5;
                        break;

                    case 108:
                        var lineX = (double)(((Int16)(keywordsInstance[position + 1] * 256 + keywordsInstance[position + 2])));
                        var lineY = (double)(((Int16)(keywordsInstance[position + 3] * 256 + keywordsInstance[position + 4])));

                        valuesID.SaveTextFile(lineX, lineY);

                        position += 5;
                        break;

                    // Reads three coordinate pairs and passes them to ViewAction in order, making
                    // a 13-byte record.
                    case 99:
                        var x1 = (double)(((Int16)(keywordsInstance[position + 1] * 256 + keywordsInstance[position + 2])));
                        var y1 = (double)(((Int16)(keywordsInstance[position + 3] * 256 + keywordsInstance[position + 4])));
                        var x2 = (double)(((Int16)(keywordsInstance[position + 5] * 256 + keywordsInstance[position + 6])));
                        var y2 = (double)(((Int16)(keywordsInstance[position + 7] * 256 + keywordsInstance[position + 8])));
                        var x3 = (double)(((Int16)(keywordsInstance[position + 9] * 256 + keywordsInstance[position + 10])));
                        var y3 = (double)(((Int16)(keywordsInstance[position + 11] * 256 + keywordsInstance[position + 12])));

                        valuesID.ViewAction(x1, y1, x2, y2, x3, y3);

                        position += 13;
                        break;

                    case 104:
                        // Takes no operands, so only the tag byte is consumed.
                        valuesID.DisableBitmap();
                        position += 1;
                        break;
                }
            }
        }
    }
}
