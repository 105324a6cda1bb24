/*
 * Turns a glyph code into an outline by replaying a byte command stream from the held
 * ServerInvoker into the caller's reusable ExtensibleGraphicPath. The path is then scaled by the
 * reciprocal of AttachCondition, and the saved path is added to a new GlyphDefinition.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class TemplateInvoker
    {
        private ServerInvoker activeOptions;
        internal TemplateInvoker(ServerInvoker activeOptions)
        {
            this.activeOptions = activeOptions;
        }
        internal GlyphDefinition ClearVector(int glyphCode, ExtensibleGraphicPath path)
        {
            var glyph = new GlyphDefinition();
            // Codes of 256 and above return a definition with nothing added, without querying the
            // invoker.
            if (glyphCode >= 256)
            {
                return glyph;
            }
            byte[] commands = this.activeOptions.DisposeFile(glyphCode);
            // A null or empty stream also returns the empty definition and leaves the path
            // untouched.
            if (commands != null && commands.Length != 0)
            {
                path.PrintXmlFile();
                UpdateSelection(commands, path);
                path.OrderProcess();
                // Dividing by AttachCondition maps stream coordinates down; with 1000, a
                // coordinate of 500 becomes 0.5. The 1.0 keeps the division in floating point.
                MivaFen.Graphics.PdfMatrix scale = new MivaFen.Graphics.PdfMatrix(1.0 / this.activeOptions.AttachCondition, 0, 0, 1.0 / this.activeOptions.AttachCondition, 0, 0);
                path.NavigateGroup(scale);
                glyph.ClearVector.Add(path.SavePane());
            }

            return glyph;
        }
        /// <summary>
        /// Walks the stream opcode by opcode; each opcode fixes how many operand bytes follow, and
        /// the position skips exactly that many.
        /// </summary>
        private void UpdateSelection(byte[] commands, ExtensibleGraphicPath path)
        {
            int position = 0;
            while (position < commands.Length)
            {
                switch (commands[position])
                {
                    case 109:
                        // Each coordinate is two bytes, high byte first, read as signed 16-bit:
                        // bytes 0xFF, 0x38 give 65336, which the cast turns into -200.
                        double moveX = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double moveY = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.AddStub(moveX, moveY);
                        position = position + 5;
                        break;
                    case 108:
                        double lineX = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double lineY = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.ExtractFile(lineX, lineY);
                        position = position + 5;
                        break;
                    // Three points take six coordinates in twelve bytes, hence the 13-byte step.
                    case 99:
                        double x1 = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        double y1 = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        double x2 = (short)(commands[position + 5] * 256 + commands[position + 6]);
                        double y2 = (short)(commands[position + 7] * 256 + commands[position + 8]);
                        double x3 = (short)(commands[position + 9] * 256 + commands[position + 10]);
                        double y3 = (short)(commands[position + 11] * 256 + commands[position + 12]);
                        path.UnregisterAddin(x1, y1, x2, y2, x3, y3);
                        position = position + 13;
                        break;
                    // Carries no operands, so only the opcode byte is consumed.
                    case 104:
                        path.BuildAspect();
                        position = position + 1;
                        break;
                }
            }
        }
    }
}
