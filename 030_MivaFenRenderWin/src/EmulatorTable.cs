/*
 * Builds a glyph outline from a compact byte command stream. AllocateConnection asks the
 * ComponentContext given at construction for the bytes of one glyph index. It opens a path section
 * with AddRegistry and lets NavigateDomain replay each command into the path. It then closes the
 * section with OpenTextFile, scales the result by 1/SearchBitmap with BatchBuild and appends what
 * EditAssistant returns. Indices of 256 or more and missing or empty byte arrays give an empty
 * GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class EmulatorTable
    {
        /// <summary>
        /// Supplies both the command bytes (ListMemory) and the SearchBitmap divisor used for
        /// scaling; it is fixed at construction.
        /// </summary>
        private ComponentContext previousWindow;

        internal EmulatorTable(ComponentContext previousWindow)
        {
            this.previousWindow = previousWindow;
        }

        internal GlyphDefinition AllocateConnection(int previousWindow, ExtensibleGraphicPath childManager)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            // Indices of 256 or more are never looked up, but the caller still gets a non-null
            // GlyphDefinition with nothing in it.
            if (previousWindow >= 256)
            {
                return glyphDefinition;
            }
            byte[] array = this.previousWindow.ListMemory(previousWindow);
            if (array != null && array.Length != 0)
            {
                childManager.AddRegistry();
                NavigateDomain(array, childManager);
                childManager.OpenTextFile();
                // Uniform scale with no offset: with SearchBitmap 1000, a coordinate of 500
                // becomes 0.5.
                PdfMatrix matrix = new PdfMatrix(1d / this.previousWindow.SearchBitmap, 0.0, 0.0, 1d / this.previousWindow.SearchBitmap, 0.0, 0.0);
                childManager.BatchBuild(matrix);
                glyphDefinition.AllocateConnection.Add(childManager.EditAssistant());
            }
            return glyphDefinition;
        }

        /// <summary>
        /// Reads a one-byte opcode, then its operands as big-endian 16-bit values. Opcode 109 sends
        /// one point to ClearMenuItem, 108 sends one point to ResolvePartition, 99 sends three
        /// points to QuoteOptions and 104 has no operands and calls QuoteVector.
        /// </summary>
        private void NavigateDomain(byte[] previousWindow, ExtensibleGraphicPath childManager)
        {
            int i = 0;
            while (i < previousWindow.Length)
            {
                switch (previousWindow[i])
                {
                    case 109:
                        {
                            // High byte first, then cast to short so that values above 32767 turn
                            // negative: bytes 0xFF 0x38 give 65336, which becomes -200.
                            double pointX = (short)(((int)previousWindow[i + 1] << 8) + (int)previousWindow[i + 2]);
                            double pointY = (short)(((int)previousWindow[i + 3] << 8) + (int)previousWindow[i + 4]);
                            childManager.ClearMenuItem(pointX, pointY);
                            i += 5;
                            break;
                        }
                    case 108:
                        {
                            double pointX2 = (short)(((int)previousWindow[i + 1] << 8) + (int)previousWindow[i + 2]);
                            double pointY2 = (short)(((int)previousWindow[i + 3] << 8) + (int)previousWindow[i + 4]);
                            childManager.ResolvePartition(pointX2, pointY2);
                            i += 5;
                            break;
                        }
                    case 99:
                        {
                            double pointX3 = (short)(((int)previousWindow[i + 1] << 8) + (int)previousWindow[i + 2]);
                            double pointY3 = (short)(((int)previousWindow[i + 3] << 8) + (int)previousWindow[i + 4]);
                            double x = (short)(((int)previousWindow[i + 5] << 8) + (int)previousWindow[i + 6]);
                            double y = (short)(((int)previousWindow[i + 7] << 8) + (int)previousWindow[i + 8]);
                            double pointX4 = (short)(((int)previousWindow[i + 9] << 8) + (int)previousWindow[i + 10]);
                            double pointY4 = (short)(((int)previousWindow[i + 11] << 8) + (int)previousWindow[i + 12]);
                            childManager.QuoteOptions(pointX3, pointY3, x, y, pointX4, pointY4);
                            // Skips the opcode plus six two-byte operands: 1 + 12 = 13.
                            i += 13;
                            break;
                        }
                    case 104:
                        childManager.QuoteVector();
                        i++;
                        break;
                    // Any other byte ends parsing at once; commands already replayed stay in the
                    // path and the bytes after it are ignored.
                    default:
                        return;
                }
            }
        }
    }
}
