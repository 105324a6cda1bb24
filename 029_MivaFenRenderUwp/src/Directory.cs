namespace MivaFen.Render.Uwp
{
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class Directory
    {
        private StandardFont logCollection;

        internal Directory(StandardFont logCollection)
        {
            this.logCollection = logCollection;
        }

        /// <summary>
        /// Codes of 256 or more, and codes with no data, return an empty definition and leave
        /// childUrl untouched. Negative codes are not filtered here.
        /// </summary>
        internal GlyphDefinition RegisterContext(int logCollection, ExtensibleGraphicPath childUrl)
        {
            var glyphDefinition = new GlyphDefinition();

            if (logCollection >= 256)
            {
                return glyphDefinition;
            }

            var glyphDefinitionData = this.logCollection.GetGlyphProgram(logCollection);

            if (glyphDefinitionData == null || glyphDefinitionData.Length == 0)
            {
                return glyphDefinition;
            }

            // The order is fixed: Clear, replay commands, RemoveFirstOperator, scale, then
            // ToGraphicPath reads the result.
            childUrl.Clear();

            this.UpdateImage(glyphDefinitionData, childUrl);

            childUrl.RemoveFirstOperator();

            // With ReplaceDockingPane 1000, point (500, -250) becomes (0.5, -0.25). A value of 0 gives
            // infinity, with no exception.
            var fontScaleMatrix = new Graphics.PdfMatrix(1d / this.logCollection.ReplaceDockingPane, 0, 0, 1d / this.logCollection.ReplaceDockingPane, 0, 0);

            childUrl.Transform(fontScaleMatrix);

            glyphDefinition.Paths.Add(childUrl.ToGraphicPath());

            return glyphDefinition;
        }

        /// <summary>
        /// Each command is one opcode byte followed by big-endian 16-bit coordinates.
        /// </summary>
        private void UpdateImage(byte[] logCollection, ExtensibleGraphicPath childUrl)
        {
            var index = 0;

            while (index < logCollection.Length)
            {
                switch (logCollection[index])
                {
                    case 109:
                        {
                            // Truncated data ends decoding silently, and the commands already
                            // added remain.
                            if (index + 5 > logCollection.Length)
                            {
                                return;
                            }

                            // The short cast makes the value signed: bytes 0x01,0xF4 give 500, and
                            // bytes 0xFF,0x38 give 65336, which becomes -200.
                            var previousPointX = (short)(((logCollection[index + 1]) * 256) + logCollection[index + 2]);
                            var previousPointY = (short)(((logCollection[index + 3]) * 256) + logCollection[index + 4]);

                            childUrl.MoveTo(previousPointX, previousPointY);

                            index = index + 5;
                            break;
                        }
                    case 108:
                        {
                            if (index + 5 > logCollection.Length)
                            {
                                return;
                            }

                            var previousPointX = (short)((logCollection[index + 1] * 256) + logCollection[index + 2]);
                            var previousPointY = (short)((logCollection[index + 3] * 256) + logCollection[index + 4]);

                            childUrl.LineTo(previousPointX, previousPointY);

                            index = index + 5;
                            break;
                        }
                    case 99:
                        {
                            if (index + 13 > logCollection.Length)
                            {
                                return;
                            }

                            var x1 = (short)((logCollection[index + 1] * 256) + logCollection[index + 2]);
                            var y1 = (short)((logCollection[index + 3] * 256) + logCollection[index + 4]);
                            var x2 = (short)((logCollection[index + 5] * 256) + logCollection[index + 6]);
                            var y2 = (short)((logCollection[index + 7] * 256) + logCollection[index + 8]);
                            var x = (short)((logCollection[index + 9] * 256) + logCollection[index + 10]);
                            var y = (short)((logCollection[index + 11] * 256) + logCollection[index + 12]);

                            childUrl.CurveTo(x1, y1, x2, y2, x, y);

                            index = index + 13;
                            break;
                        }
                    case 104:
                        {
                            childUrl.ClosePath();

                            index++;
                            break;
                        }
                    // An unknown byte stops decoding, and the remaining bytes are ignored.
                    default:
                        {
                            return;
                        }
                }
            }
        }
    }
}
