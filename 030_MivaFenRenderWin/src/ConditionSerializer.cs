using System;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Turns a compact byte stream of glyph outline commands for one char code into a drawable
    /// path, scaled into glyph space.
    /// </summary>
    internal class ConditionSerializer
    {
        #region  Variables
        private ConnectionType glyphSource;
        #endregion Variables

        #region Internal
        internal ConditionSerializer(ConnectionType glyphSource)
        {
            this.glyphSource = glyphSource;
        }

        /// <summary>
        /// Builds the glyph outline for the char code specified.
        /// </summary>
        /// <param name="charCode">Char code to draw.</param>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition DeleteControl(int charCode, ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new GlyphDefinition();
            // Only single-byte codes 0..255 can have outlines here; larger codes get an empty
            // glyph with no path.
            if (charCode >= 256)
            {
                return glyph;
            }
            byte[] byteGlyph = this.glyphSource.ExitDisk(charCode);
            // A null or empty command array leaves the glyph empty and the path untouched.
            if (byteGlyph != null && byteGlyph.Length != 0)
            {
                path.EnableWindow();
                SelectConnection(byteGlyph, path);
                path.InsertStream();
                // The outline coordinates are in font units, so scaling by 1/UncheckSelection in
                // both axes brings them to unit size; with 1000 units, x = 500 becomes 0.5.
                PdfMatrix glyphMatrix = new PdfMatrix(1d / this.glyphSource.UncheckSelection, 0, 0, 1d / this.glyphSource.UncheckSelection, 0, 0);
                path.EnableEmulator(glyphMatrix);
                glyph.DeleteControl.Add(path.FindProcess());
            }
            return glyph;
        }

        /// <summary>
        /// Reads one-byte opcodes followed by big-endian signed 16-bit coordinates and feeds them
        /// to the path in order.
        /// </summary>
        private void SelectConnection(byte[] commands, ExtensibleGraphicPath path)
        {
            // now parse char
            int position = 0;
            var x1 = 0.0;
            var y1 = 0.0;
            var x2 = 0.0;
            var y2 = 0.0;
            var x3 = 0.0;
            var y3 = 0.0;
            // Unknown bytes advance by one, so stray data is skipped rather than stopping the
            // parse.
            while (position < commands.Length)
            {
                switch (commands[position])
                {
                    case 109://m
                        // The move_to command takes two signed 16-bit parameters x and y
                        if (commands.Length - position < 5)
                        {
                            return;
                        }
                        // The cast to short makes the high bit a sign bit: bytes 0xFF 0xFE give
                        // 65534, which becomes -2.
                        x1 = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y1 = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.UpdateTreeNode(x1, y1);
                        position += 5;
                        break;
                    case 108://l
                        // The line_to command takes a point parameter
                        if (commands.Length - position < 5)
                        {
                            return;
                        }
                        x2 = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y2 = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        path.AttachResource(x2, y2);
                        position += 5;
                        break;
                    case 99://c
                        // The curve_to command takes three points (two control points and one
                        // end point) as (short x1, short y1, short x2, short y2, short x3, short y3)
                        if (commands.Length - position < 13)
                        {
                            return;
                        }
                        x1 = (short)(commands[position + 1] * 256 + commands[position + 2]);
                        y1 = (short)(commands[position + 3] * 256 + commands[position + 4]);
                        x2 = (short)(commands[position + 5] * 256 + commands[position + 6]);
                        y2 = (short)(commands[position + 7] * 256 + commands[position + 8]);
                        x3 = (short)(commands[position + 9] * 256 + commands[position + 10]);
                        y3 = (short)(commands[position + 11] * 256 + commands[position + 12]);
                        path.LoadPath(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    case 104://h
                        // The close_glyph command requires no parameter but tells the rasterizer to
                        // close the current contour by joining it to the starting point
                        path.SearchContext();
                        position++;
                        break;
                    default:
                        position++;
                        break;
                }
            }
        }
        #endregion Internal
    }
}
