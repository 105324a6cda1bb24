/*
 * Draws glyph outlines stored as compact byte programs. RegisterOutline fetches a program from an
 * EditorAttribute, replays its m, l, c and h operators onto the path, then scales the result by 1
 * / UpdateDrive. Each call adds at most one outline entry, and FunctionInfo creates a new instance
 * for every glyph.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    // Helper class that builds glyph outlines from path operators.
    internal class WindowQueue
    {
        private EditorAttribute glyphSource;
        internal WindowQueue(EditorAttribute glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for codes 256 and above, or when the source has no
        /// program or an empty one.
        /// </summary>
        internal GlyphDefinition RegisterOutline(int glyphCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (glyphCode < 256)
            {
                byte[] operators = this.glyphSource.GenerateDrive(glyphCode);
                if (null != operators)
                {
                    if (operators.Length > 0)
                    {
                        path.LoadDevice();
                        RunPathOperators(operators, path);
                        path.DeleteFile();
                        // Scales source units to unit size: UpdateDrive 1000 turns a coordinate of
                        // 500 into 0.5.
                        PdfMatrix matrix = new PdfMatrix(1.0 / this.glyphSource.UpdateDrive, 0.0f, 0.0f, 1.0 / this.glyphSource.UpdateDrive, 0.0f, 0.0f);
                        path.DeleteProcess(matrix);
                        glyph.RegisterOutline.Add(path.AddDockingPane());
                    }
                }
            }

            return glyph;
        }

        /// <summary>
        /// Each operator byte is followed by big-endian 16-bit signed operands. 'm' and 'l' take X
        /// and Y (5 bytes in all), 'c' takes two controls and an end point (13 bytes), and 'h'
        /// takes none. Unknown bytes are skipped one at a time. Operand bytes must be present;
        /// reading past the end throws from the array indexer.
        /// </summary>
        private void RunPathOperators(byte[] operators, ExtensibleGraphicPath path)
        {
            int position = 0;
            while (position < operators.Length)
            {
                switch (operators[position])
                {
                    case (byte)'m':
                        {
                            // High byte times 256 plus low byte, cast to short for the sign: 0xFF,
                            // 0x38 gives 65336, which becomes -200.
                            double x = (short)((operators[position + 1] * 256) + operators[position + 2]);
                            double y = (short)((operators[position + 3] * 256) + operators[position + 4]);
                            path.PublishVector(x, y);
                            position += 5;
                            break;
                        }

                    case (byte)'l':
                        {
                            double x = (short)((operators[position + 1] * 256) + operators[position + 2]);
                            double y = (short)((operators[position + 3] * 256) + operators[position + 4]);
                            path.BatchBuildDatabase(x, y);
                            position += 5;
                            break;
                        }

                    case (byte)'c':
                        {
                            double x1 = (short)((operators[position + 1] * 256) + operators[position + 2]);
                            double y1 = (short)((operators[position + 3] * 256) + operators[position + 4]);
                            double x2 = (short)((operators[position + 5] * 256) + operators[position + 6]);
                            double y2 = (short)((operators[position + 7] * 256) + operators[position + 8]);
                            double x3 = (short)((operators[position + 9] * 256) + operators[position + 10]);
                            double y3 = (short)((operators[position + 11] * 256) + operators[position + 12]);
                            path.PrintMemory(x1, y1, x2, y2, x3, y3);
                            position += 13;
                            break;
                        }

                    case (byte)'h':
                        path.ReplaceDockingPane();
                        position++;
                        break;

                    default:
                        position++;
                        break;
                }
            }
        }
    }
}
