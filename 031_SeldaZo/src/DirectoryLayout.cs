/*
 * Turns a compact byte-coded outline, fetched per character code from the ToolboxLoader, into a
 * glyph path scaled to unit size. ShowStub checks the code and pulls the bytes. It runs
 * ConnectPath's decoding between ResolveProject and HideSolution on the caller's path, applies the
 * scaling matrix and stores the cleaned path in a new GlyphDefinition. ConnectPath reads the bytes
 * as one-byte opcodes, each followed by big-endian signed 16-bit coordinates.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace SeldaZo
{
    internal class DirectoryLayout
    {
        private ToolboxLoader generator;

        internal DirectoryLayout(ToolboxLoader generator)
        {
            this.generator = generator;
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for codes of 256 or more and for codes whose byte data
        /// is null or empty; in those cases currentManager is never touched.
        /// </summary>
        internal GlyphDefinition ShowStub(int generator, ExtensibleGraphicPath currentManager)
        {
            var returnNode = new GlyphDefinition();

            if (generator >= 256)
            {
                return returnNode;
            }

            var bytes = this.generator.ReplaceStore(generator);

            if (bytes == null || bytes.Length == 0)
            {
                return returnNode;
            }

            currentManager.ResolveProject();

            this.ConnectPath(bytes, currentManager);

            currentManager.HideSolution();

            // Dividing by UncheckDialog maps font units to unit scale: with UncheckDialog 1000, a
            // decoded point (500, -250) ends at (0.5, -0.25).
            var matrix = new PdfMatrix(1d / (double)(this.generator.UncheckDialog), 0, 0, 1d / (double)(this.generator.UncheckDialog), 0, 0);

            currentManager.SearchGroup(matrix);

            returnNode.ShowStub.Add(currentManager.CleanPath());

            return returnNode;
        }

        private void ConnectPath(byte[] generator, ExtensibleGraphicPath currentManager)
        {
            int currentPosition = 0;

            // Each opcode uses a fixed number of bytes, so the position always lands on the next
            // opcode. Any unknown byte ends decoding and keeps the commands already issued.
            while (currentPosition < generator.Length)
            {
                switch (generator[currentPosition])
                {
                    case 109:
                        {
                            // A coordinate command needs four more bytes after the opcode; a
                            // truncated command ends decoding without error.
                            if (currentPosition + 4 >= generator.Length)
                            {
                                return;
                            }

                            // The high byte times 256 plus the low byte, cast to short, gives a
                            // signed value: bytes 0xFF, 0x38 make 65336, which becomes -200.
                            double x = (double)(short)(generator[currentPosition + 1] * 256 + generator[currentPosition + 2]);
                            double y = (double)(short)(generator[currentPosition + 3] * 256 + generator[currentPosition + 4]);
                            currentManager.HideWindow(x, y);
                            currentPosition += 5;
                            break;
                        }

                    case 108:
                        {
                            if (currentPosition + 4 >= generator.Length)
                            {
                                return;
                            }

                            double x = (double)(short)(generator[currentPosition + 1] * 256 + generator[currentPosition + 2]);
                            double y = (double)(short)(generator[currentPosition + 3] * 256 + generator[currentPosition + 4]);
                            currentManager.ClosePage(x, y);
                            currentPosition += 5;
                            break;
                        }

                    // Opcode 99 carries three coordinate pairs in twelve bytes, thirteen with the
                    // opcode, and passes them in order to RebuildActivity.
                    case 99:
                        {
                            if (currentPosition + 12 >= generator.Length)
                            {
                                return;
                            }

                            double x1 = (double)(short)(generator[currentPosition + 1] * 256 + generator[currentPosition + 2]);
                            double y1 = (double)(short)(generator[currentPosition + 3] * 256 + generator[currentPosition + 4]);
                            double x2 = (double)(short)(generator[currentPosition + 5] * 256 + generator[currentPosition + 6]);
                            double y2 = (double)(short)(generator[currentPosition + 7] * 256 + generator[currentPosition + 8]);
                            double x = (double)(short)(generator[currentPosition + 9] * 256 + generator[currentPosition + 10]);
                            double y = (double)(short)(generator[currentPosition + 11] * 256 + generator[currentPosition + 12]);
                            currentManager.RebuildActivity(x1, y1, x2, y2, x, y);
                            currentPosition += 13;
                            break;
                        }

                    // Opcode 104 has no operands and only calls RegisterSymbol.
                    case 104:
                        {
                            currentManager.RegisterSymbol();
                            currentPosition++;
                            break;
                        }

                    default:
                        return;
                }
            }
        }
    }
}
