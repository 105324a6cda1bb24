/*
 * Turns a per-character byte program from a DockingPaneSite into a glyph outline. CleanServer
 * fetches the program with ReplaceMethod and brackets the drawing between path.UnregisterPackage
 * and path.DetachActivator. It then scales the result by 1 / DisconnectDialog on both axes and
 * adds the path's DisposeBuilder result to the glyph. DrawCommands decodes the bytes into path
 * calls. Codes of 256 or more, and null or empty programs, yield a glyph with nothing added.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    internal class ProcessManager
    {
        private DockingPaneSite glyphSource;

        internal ProcessManager(DockingPaneSite glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        internal GlyphDefinition CleanServer(
            int charCode, 
            ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (charCode >= 256)
            {
                return glyph;
            }

            byte[] commands = this.glyphSource.ReplaceMethod(charCode);
            if (commands == null || commands.Length == 0)
            {
                return glyph;
            }

            path.UnregisterPackage();
            this.DrawCommands(commands, path);
            path.DetachActivator();
            // For example, with DisconnectDialog at 1000 a stored coordinate of 500 becomes 0.5.
            MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1d / this.glyphSource.DisconnectDialog, 0d, 0d, 1d / this.glyphSource.DisconnectDialog, 0d, 0d);
            path.UncheckQueue(matrix);
            glyph.CleanServer.Add(path.DisposeBuilder());
            return glyph;
        }

        private void DrawCommands(
            byte[] commands, 
            ExtensibleGraphicPath path)
        {
            // Each command is one opcode byte followed by big-endian signed 16-bit operands: 109
            // and 108 take one x,y pair (5 bytes in all), 99 takes three pairs (13 bytes), and 104
            // takes none. Any other byte, or a command whose operands run past the end, stops
            // decoding and keeps what was drawn so far.
            int position = 0;
            while (position < commands.Length)
            {
                byte command = commands[position];
                switch (command)
                {
                    case 109:
                        // position + 4 must index the last operand byte; with 5 bytes and position
                        // 0, 4 is not >= 5, so the command is read.
                        if (position + 4 >= commands.Length)
                        {
                            return;
                        }

                        // The cast to short makes the value signed: bytes 255 and 56 give 65336,
                        // which becomes -200.
                        double moveX = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double moveY = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.QuoteMethod(moveX, moveY);
                        position += 5;
                        break;
                    case 108:
                        if (position + 4 >= commands.Length)
                        {
                            return;
                        }

                        double lineX = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double lineY = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.HideResource(lineX, lineY);
                        position += 5;
                        break;
                    case 99:
                        if (position + 12 >= commands.Length)
                        {
                            return;
                        }

                        double x1 = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double y1 = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        double x2 = (short)(commands[position + 5] * 256 + commands[position + 6]);
                        double y2 = (short)(commands[position + 7] * 256 + commands[position + 8]);
                        double x3 = (short)(commands[position + 9] * 256 + commands[position + 10]);
                        double y3 = (short)(commands[position + 11] * 256 + commands[position + 12]);
                        path.DeleteContext(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    case 104:
                        path.EnableXmlFile();
                        position++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
