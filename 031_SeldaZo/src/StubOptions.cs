/*
 * Turns a per-code byte program of drawing commands, fetched from an ActivityTable, into a glyph
 * outline. SelectPage looks up the bytes and opens the path. BuildDockingPane then replays the
 * moves, lines, curves and closes onto it. SelectPage finishes the path, scales it by the table's
 * ClonePartition and adds the result to a new GlyphDefinition. The caller supplies the
 * ExtensibleGraphicPath and it is changed in place, so ReduceServer, the replayed commands and
 * DisposeMemory must run in that order.
 */
using System.Windows;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class StubOptions
    {
        /// <summary>
        /// Source of the command bytes and of the ClonePartition divisor used for scaling; set once
        /// by the constructor.
        /// </summary>
        private ActivityTable rootUserData;

        internal StubOptions(ActivityTable rootUserData)
        {
            this.rootUserData = rootUserData;
        }

        /// <summary>
        /// Codes of 256 or more, and codes whose byte array is null or empty, give a
        /// GlyphDefinition with nothing added to SelectPage.
        /// </summary>
        internal GlyphDefinition SelectPage(int rootUserData, ExtensibleGraphicPath nodeCount)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            if (rootUserData >= 256)
            {
                return glyph;
            }

            byte[] path = this.rootUserData.PrintPane(rootUserData);

            if (path != null && path.Length != 0)
            {
                nodeCount.ReduceServer();
                BuildDockingPane(path, nodeCount);
                nodeCount.DisposeMemory();

                // Divides both axes by ClonePartition with no translation; with a value of 1000, a
                // point at (500, -200) ends at (0.5, -0.2).
                MivaFen.Graphics.PdfMatrix matrix1 = new MivaFen.Graphics.PdfMatrix(1d / this.rootUserData.ClonePartition, 0d, 0d, 1d / this.rootUserData.ClonePartition, 0d, 0d);
                nodeCount.IncreasePackage(matrix1);

                glyph.SelectPage.Add(nodeCount.ClearControl());
            }
            return glyph;
        }

        /// <summary>
        /// Reads one command byte, then its big-endian operands. Parsing stops silently at an
        /// unknown byte, or when the operands would run past the end, and keeps whatever was
        /// already added to the path.
        /// </summary>
        private void BuildDockingPane(byte[] rootUserData, ExtensibleGraphicPath nodeCount)
        {
            int i = 0;

            while (i < rootUserData.Length)
            {
                byte command = rootUserData[i];

                switch (command)
                {
                    case (byte)'m':
                        {
                            if (i + 4 >= rootUserData.Length)
                            {
                                return;
                            }

                            // The two bytes form an unsigned value that the short cast makes
                            // signed: bytes 0xFF 0x38 give 65336, which becomes -200.
                            double x = (short)((rootUserData[i + 1] * 256) + rootUserData[i + 2]);
                            double y = (short)((rootUserData[i + 3] * 256) + rootUserData[i + 4]);

                            nodeCount.NavigateConnection(x, y);
                            i = i + 5;
                            break;
                        }
                    case (byte)'l':
                        {
                            if (i + 4 >= rootUserData.Length)
                            {
                                return;
                            }

                            double x = (short)((rootUserData[i + 1] * 256) + rootUserData[i + 2]);
                            double y = (short)((rootUserData[i + 3] * 256) + rootUserData[i + 4]);

                            nodeCount.ReplaceBitmap(x, y);
                            i = i + 5;
                            break;
                        }
                    case (byte)'c':
                        {
                            // The curve needs six coordinates in twelve operand bytes, so the last
                            // byte read is at i + 12.
                            if (i + 12 >= rootUserData.Length)
                            {
                                return;
                            }

                            double x1 = (short)((rootUserData[i + 1] * 256) + rootUserData[i + 2]);
                            double y1 = (short)((rootUserData[i + 3] * 256) + rootUserData[i + 4]);
                            double x2 = (short)((rootUserData[i + 5] * 256) + rootUserData[i + 6]);
                            double y2 = (short)((rootUserData[i + 7] * 256) + rootUserData[i + 8]);
                            double x3 = (short)((rootUserData[i + 9] * 256) + rootUserData[i + 10]);
                            double y3 = (short)((rootUserData[i + 11] * 256) + rootUserData[i + 12]);

                            nodeCount.AddImage(x1, y1, x2, y2, x3, y3);
                            i = i + 13;
                            break;
                        }
                    case (byte)'h':
                        {
                            // This command has no operands, so only the command byte is skipped.
                            nodeCount.HideStub();
                            i = i + 1;
                            break;
                        }
                    default:
                        return;
                }
            }
        }
    }
}
