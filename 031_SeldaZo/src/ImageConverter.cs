/*
 * Builds glyph outlines from a compact byte-coded drawing program supplied by an IconConverter.
 * TestPartition fetches the bytes for codes below 256 and replays them onto the caller's path
 * through DrawCommands. The result is scaled by 1 / ViewStream and the detached path is added to
 * the returned GlyphDefinition. Codes of 256 and above, or missing or empty data, give a
 * definition with no paths.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System.Windows;
namespace SeldaZo
{
    internal class ImageConverter
    {
        private IconConverter glyphSource;

        internal ImageConverter(IconConverter glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        internal GlyphDefinition TestPartition(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition value = new GlyphDefinition();

            // Only the upper bound is checked, so negative codes also reach CleanAddin.
            if (charCode < 256)
            {
                byte[] glyphBytes = glyphSource.CleanAddin(charCode);
                if (glyphBytes != null && glyphBytes.Length > 0)
                {
                    // DrawCommands must run between EditRegistry and EnablePath. The transform is
                    // applied after EnablePath and before DetachDevice hands over the finished
                    // path.
                    path.EditRegistry();
                    DrawCommands(glyphBytes, path);
                    path.EnablePath();

                    // Maps font units to a unit scale. For example, with ViewStream 1000 a
                    // coordinate of 500 becomes 0.5.
                    PdfMatrix transform = new PdfMatrix(1.0 / glyphSource.ViewStream, 0, 0, 1.0 / glyphSource.ViewStream, 0, 0);
                    path.AllocateStub(transform);

                    value.TestPartition.Add(path.DetachDevice());
                }
            }

            return value;
        }

        /// <summary>
        /// Each opcode is one byte: 'm' (109) and 'l' (108) take two operands, 'c' (99) takes six,
        /// and 'h' (104) takes none. Every operand is two bytes. Any other byte ends drawing, and
        /// the segments added so far are kept.
        /// </summary>
        private void DrawCommands(byte[] commands, ExtensibleGraphicPath path)
        {
            int i = 0;
            while (i < commands.Length)
            {
                switch (commands[i])
                {
                    case 109:
                        // The four operand bytes must lie after the opcode; a truncated command
                        // silently ends drawing.
                        if (i + 4 >= commands.Length)
                        {
                            return;
                        }
                        // Operands are big-endian signed 16-bit values. For example, bytes 0xFF
                        // 0x38 give 65336, which the short cast turns into -200.
                        double x = (short)((commands[i + 1] * 256) + commands[i + 2]);
                        double y = (short)((commands[i + 3] * 256) + commands[i + 4]);
                        path.PrintDeployment(x, y);
                        i += 5;
                        break;
                    case 108:
                        if (i + 4 >= commands.Length)
                        {
                            return;
                        }
                        double dx = (short)((commands[i + 1] * 256) + commands[i + 2]);
                        double dy = (short)((commands[i + 3] * 256) + commands[i + 4]);
                        path.JoinConfig(dx, dy);
                        i += 5;
                        break;
                    case 99:
                        // Needs twelve operand bytes, for three coordinate pairs, after the
                        // opcode.
                        if (i + 12 >= commands.Length)
                        {
                            return;
                        }
                        double dx1 = (short)((commands[i + 1] * 256) + commands[i + 2]);
                        double dy1 = (short)((commands[i + 3] * 256) + commands[i + 4]);
                        double dx2 = (short)((commands[i + 5] * 256) + commands[i + 6]);
                        double dy2 = (short)((commands[i + 7] * 256) + commands[i + 8]);
                        double dx3 = (short)((commands[i + 9] * 256) + commands[i + 10]);
                        double dy3 = (short)((commands[i + 11] * 256) + commands[i + 12]);
                        path.ResolveMemory(dx1, dy1, dx2, dy2, dx3, dy3);
                        i += 13;
                        break;
                    case 104:
                        path.SearchAspect();
                        i++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
