/*
 * Builds a glyph outline for a character code below 256. The outline provider supplies a byte
 * string of drawing commands, which is replayed onto the caller's path. The path is then finished,
 * scaled down by the provider's EnableFunction value and added to the returned glyph.
 */
namespace MivaFen.Render.Win {
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class BookmarkQueue
    {
        private OutlineProvider activeMessage;

        internal BookmarkQueue(OutlineProvider activeMessage)
        {
            this.activeMessage = activeMessage;
        }

        internal GlyphDefinition HideConnection(int activeMessage, ExtensibleGraphicPath nextReason)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 and above return an empty glyph, and the provider is not queried.
            if (activeMessage >= 256)
            {
                return glyph;
            }

            byte[] pathData = this.activeMessage.HideXmlFile(activeMessage);

            // Null or empty data also leaves the glyph without paths, so callers must accept an
            // empty glyph.
            if (pathData != null)
            {
                if (pathData.Length > 0)
                {
                    // ProcessTeltanex runs before the commands are replayed and PrintOutline after
                    // them. The scale is applied only once the outline is complete.
                    nextReason.ProcessTeltanex();
                    CloseView(pathData, nextReason);
                    nextReason.PrintOutline();
                    // Divides both axes by EnableFunction with no translation: with a value of
                    // 1000, a stored coordinate of 500 becomes 0.5.
                    MivaFen.Graphics.PdfMatrix scale = new MivaFen.Graphics.PdfMatrix(1.0 / this.activeMessage.EnableFunction, 0, 0, 1.0 / this.activeMessage.EnableFunction, 0, 0);
                    nextReason.ConnectToolbox(scale);
                    glyph.HideConnection.Add(nextReason.BatchBuildAction());
                }
            }

            return glyph;
        }

        /// <summary>
        /// Walks the command bytes. Each command is one letter followed by big-endian signed 16-bit
        /// coordinate pairs: m and l take one pair (5 bytes), c takes three pairs (13 bytes), and h
        /// takes none.
        /// </summary>
        private void CloseView(byte[] activeMessage, ExtensibleGraphicPath nextReason)
        {
            int position = 0;

            while (position < activeMessage.Length)
            {
                switch (activeMessage[position])
                {
                    case (byte)'m':
                        // High byte times 256 plus low byte, cast to short to restore the sign:
                        // bytes 0xFF 0x38 give 65336, which becomes -200.
                        double moveX = (short)(activeMessage[position + 1] * 256 + activeMessage[position + 2]);
                        double moveY = (short)(activeMessage[position + 3] * 256 + activeMessage[position + 4]);
                        nextReason.DisposeAddin(moveX, moveY);
                        position += 5;
                        break;

                    case (byte)'l':
                        double lineX = (short)(activeMessage[position + 1] * 256 + activeMessage[position + 2]);
                        double lineY = (short)(activeMessage[position + 3] * 256 + activeMessage[position + 4]);
                        nextReason.ListMethod(lineX, lineY);
                        position += 5;
                        break;

                    case (byte)'c':
                        double x1 = (short)(activeMessage[position + 1] * 256 + activeMessage[position + 2]);
                        double y1 = (short)(activeMessage[position + 3] * 256 + activeMessage[position + 4]);
                        double x2 = (short)(activeMessage[position + 5] * 256 + activeMessage[position + 6]);
                        double y2 = (short)(activeMessage[position + 7] * 256 + activeMessage[position + 8]);
                        double x3 = (short)(activeMessage[position + 9] * 256 + activeMessage[position + 10]);
                        double y3 = (short)(activeMessage[position + 11] * 256 + activeMessage[position + 12]);
                        nextReason.SaveSolution(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;

                    case (byte)'h':
                        nextReason.FindFunction();
                        position += 1;
                        break;
                }
            }
        }
    }
}
