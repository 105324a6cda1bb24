/*
 * Builds a glyph outline for a character code by reading a byte-encoded path from the font data
 * and replaying it onto a path builder. ListMethod fetches the bytes and wraps the replay between
 * BatchBuildAssembly and FormatToolbox. It then scales the path by the reciprocal of
 * SearchEmulator and adds the SelectMemory result to the glyph. BuildOutline walks the bytes as
 * one-byte opcodes, each followed by big-endian signed 16-bit coordinates.
 */
namespace MivaFen.Render.Win
{
    using System;
    using Graphics;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Rendering.Core;
    class CommandAttribute
    {
        ClientSet fontData;
        internal CommandAttribute(ClientSet fontData)
        {
            this.fontData = fontData;
        }

        internal GlyphDefinition ListMethod(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Codes of 256 or more return an empty glyph without consulting the font data.
            if (charCode >= 256)
            {
                return glyph;
            }
            byte[] outline = this.fontData.CopyActivity(charCode);
            // A null or empty outline also leaves the glyph with no path entries.
            if (outline != null && outline.Length != 0)
            {
                path.BatchBuildAssembly();
                BuildOutline(outline, path);
                path.FormatToolbox();
                // Both axes are divided by SearchEmulator, so with a value of 1000 a coordinate of
                // 500 becomes 0.5.
                PdfMatrix scale = new PdfMatrix(1d / this.fontData.SearchEmulator, 0, 0, 1d / this.fontData.SearchEmulator, 0, 0);
                path.CopyTextFile(scale);
                glyph.ListMethod.Add(path.SelectMemory());
            }
            return glyph;
        }
        void BuildOutline(byte[] outline, ExtensibleGraphicPath path)
        {
            int offset = 0;
            while (offset < outline.Length)
            {
                switch (outline[offset])
                {
                    case (byte)'m':
                        // The high byte comes first, and the Int16 cast makes values above 0x7FFF
                        // negative: bytes 0xFF 0x38 give -200.
                        double moveX = (Int16)((outline[offset + 1] << 8) + outline[offset + 2]);
                        double moveY = (Int16)((outline[offset + 3] << 8) + outline[offset + 4]);
                        path.DetachControl(moveX, moveY);
                        offset += 5;
                        break;
                    case (byte)'l':
                        double lineX = (Int16)((outline[offset + 1] << 8) + outline[offset + 2]);
                        double lineY = (Int16)((outline[offset + 3] << 8) + outline[offset + 4]);
                        path.ProcessOutline(lineX, lineY);
                        offset += 5;
                        break;
                    case (byte)'c':
                        double x1 = (Int16)((outline[offset + 1] << 8) + outline[offset + 2]);
                        double y1 = (Int16)((outline[offset + 3] << 8) + outline[offset + 4]);
                        double x2 = (Int16)((outline[offset + 5] << 8) + outline[offset + 6]);
                        double y2 = (Int16)((outline[offset + 7] << 8) + outline[offset + 8]);
                        double x3 = (Int16)((outline[offset + 9] << 8) + outline[offset + 10]);
                        double y3 = (Int16)((outline[offset + 11] << 8) + outline[offset + 12]);
                        path.SortClient(x1, y1, x2, y2, x3, y3);
                        // A curve record is the opcode plus six coordinates of two bytes each, 13
                        // bytes in all.
                        offset += 13;
                        break;
                    case (byte)'h':
                        path.FreeSelection();
                        // The close record carries no operands, so only the opcode byte is
                        // consumed.
                        offset++;
                        break;
                }
            }
        }
    }
}
