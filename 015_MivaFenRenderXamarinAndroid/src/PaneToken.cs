/*
 * Builds glyph outlines from compact byte command strings held by a PackageFactory.
 * AttachSelection fetches the commands for an index below 256, and ParseCommands replays them onto
 * the path as move, line, cubic and close calls. The finished path is then scaled by
 * 1/RemoveDevice and added to the glyph as a single icon. All operands are big-endian signed
 * 16-bit values.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class PaneToken
    {
        private PackageFactory glyphSource;

        internal PaneToken(PackageFactory glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        internal GlyphDefinition AttachSelection(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Indexes of 256 and above return an empty glyph, which matches the 256-entry name
            // table set up by ComponentSerializer.
            if (glyphIndex >= 256)
            {
                return glyph;
            }

            byte[] commands = glyphSource.FreeDevice(glyphIndex);
            // Null or empty commands give an empty glyph without touching the path.
            if (commands == null || commands.Length == 0)
            {
                return glyph;
            }

            path.DisableForm();
            ParseCommands(commands, path);

            path.CloneTeltanex();

            // With RemoveDevice at 1000, for example, a coordinate of 250 becomes 0.25.
            PdfMatrix scale = new PdfMatrix(1.0 / glyphSource.RemoveDevice, 0, 0, 1.0 / glyphSource.RemoveDevice, 0, 0);
            path.UpdateStream(scale);
            glyph.AttachSelection.Add(path.AllocateIcon());

            return glyph;
        }

        private void ParseCommands(byte[] commands, ExtensibleGraphicPath path)
        {
            int position = 0;
            // An unknown command byte stops parsing; a truncated command reads past the array and
            // throws.
            while (position < commands.Length)
            {
                double x, y;

                switch (commands[position])
                {
                    case (byte)'m':
                        // Each operand is two bytes, high byte first, cast to short for its sign:
                        // bytes 0xFF and 0x38 give 65336, which casts to -200.
                        x = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.CheckStore(x, y);
                        position += 5;
                        break;

                    case (byte)'l':
                        x = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.ClearDevice(x, y);
                        position += 5;
                        break;

                    // Carries two control points and an end point: 12 operand bytes plus the
                    // command byte.
                    case (byte)'c':
                        x = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        double x2 = (short)(commands[position + 5] * 256 + commands[position + 6]);
                        double y2 = (short)(commands[position + 7] * 256 + commands[position + 8]);
                        double x3 = (short)(commands[position + 9] * 256 + commands[position + 10]);
                        double y3 = (short)(commands[position + 11] * 256 + commands[position + 12]);
                        path.DisposeDevice(x, y, x2, y2, x3, y3);
                        position += 13;
                        break;

                    // Takes no operands, so only the command byte is consumed.
                    case (byte)'h':
                        path.SaveReference();
                        position += 1;
                        break;

                    default:
                        return;
                }
            }
        }
    }
}
