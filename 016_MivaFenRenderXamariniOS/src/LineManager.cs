/*
 * Turns a compact byte-coded outline, fetched per character code from ReferenceSettings, into
 * calls on an ExtensibleGraphicPath, and wraps the result in a GlyphDefinition. NavigateProcess
 * fetches, draws and scales the outline; DisconnectForm walks the bytes and issues one path call
 * per command.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class LineManager
    {
        private ReferenceSettings nodeInitialized;

        internal LineManager(ReferenceSettings nodeInitialized)
        {
            this.nodeInitialized = nodeInitialized;
        }

        /// <summary>
        /// Codes of 256 or more, and codes with null or empty outline data, return a
        /// GlyphDefinition with nothing added.
        /// </summary>
        internal GlyphDefinition NavigateProcess(int nodeInitialized, ExtensibleGraphicPath nextData)
        {
            var childId = new GlyphDefinition();

            if (nodeInitialized >= 256)
            {
                return childId;
            }
            var outlineData = this.nodeInitialized.UncheckEmulator(nodeInitialized);
            if (outlineData != null && outlineData.Length > 0)
            {
                nextData.CloseMenuItem();
                DisconnectForm(outlineData, nextData);
                nextData.UpdateGroup();
                // Both axes are scaled by 1 / QuoteBuilder; with QuoteBuilder 1000, a point at
                // (500, -200) ends up at (0.5, -0.2).
                var pdfMatrix = new PdfMatrix(1.0 / this.nodeInitialized.QuoteBuilder, 0.0, 0.0, 1.0 / this.nodeInitialized.QuoteBuilder, 0.0, 0.0);
                nextData.ReplaceFile(pdfMatrix);
                childId.NavigateProcess.Add(nextData.SortContext());
            }
            return childId;
        }

        /// <summary>
        /// Each command is one opcode byte followed by its operands. Parsing stops at the first
        /// unknown opcode, or at a command whose operands run past the array end, and any commands
        /// already issued stay in the path.
        /// </summary>
        private void DisconnectForm(byte[] nodeInitialized, ExtensibleGraphicPath nextData)
        {
            int arg = 0;
            while (arg < nodeInitialized.Length)
            {
                switch (nodeInitialized[arg])
                {
                    case 109:
                        {
                            if (arg + 5 > nodeInitialized.Length)
                            {
                                return;
                            }
                            // Coordinates are big-endian signed 16-bit values: high byte times 256
                            // plus low byte, cast to short. Bytes 0xFF, 0x38 give 65336, which
                            // becomes -200.
                            double x = (short)(((nodeInitialized[arg + 1] * 256) + nodeInitialized[arg + 2]));
                            double y = (short)(((nodeInitialized[arg + 3] * 256) + nodeInitialized[arg + 4]));
                            nextData.OrderForm(x, y);
                            arg += 5;
                            break;
                        }
                    case 108:
                        {
                            if (arg + 5 > nodeInitialized.Length)
                            {
                                return;
                            }
                            double x = (short)(((nodeInitialized[arg + 1] * 256) + nodeInitialized[arg + 2]));
                            double y = (short)(((nodeInitialized[arg + 3] * 256) + nodeInitialized[arg + 4]));
                            nextData.ConnectDeployment(x, y);
                            arg += 5;
                            break;
                        }
                    case 99:
                        {
                            if (arg + 13 > nodeInitialized.Length)
                            {
                                return;
                            }
                            double x1 = (short)(((nodeInitialized[arg + 1] * 256) + nodeInitialized[arg + 2]));
                            double y1 = (short)(((nodeInitialized[arg + 3] * 256) + nodeInitialized[arg + 4]));
                            double x2 = (short)(((nodeInitialized[arg + 5] * 256) + nodeInitialized[arg + 6]));
                            double y2 = (short)(((nodeInitialized[arg + 7] * 256) + nodeInitialized[arg + 8]));
                            double x = (short)(((nodeInitialized[arg + 9] * 256) + nodeInitialized[arg + 10]));
                            double y = (short)(((nodeInitialized[arg + 11] * 256) + nodeInitialized[arg + 12]));
                            // Six coordinates, 12 operand bytes, so the command takes 13 bytes
                            // with its opcode.
                            nextData.InsertWindow(x1, y1, x2, y2, x, y);
                            arg += 13;
                            break;
                        }
                    case 104:
                        // A single-byte command with no operands.
                        nextData.BuildPage();
                        arg++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
