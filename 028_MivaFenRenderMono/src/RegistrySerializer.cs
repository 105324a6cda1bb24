/*
 * Converts a character's byte-coded outline from the font object into a saved path. ShowConfig
 * fetches the outline bytes for a code, and DecodeOutline walks them as opcode bytes followed by
 * big-endian signed 16-bit coordinates, replaying each as a path call. ShowConfig then finishes
 * the path, scales it by 1/ExitPackage and appends the result to a new GlyphDefinition.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class RegistrySerializer
    {
        /// <summary>
        /// Opcode bytes: move and line carry one coordinate pair (4 bytes), curve carries three
        /// pairs (12 bytes), close carries none.
        /// </summary>
        private const byte MoveToOperator = 109;
        private const byte LineToOperator = 108;
        private const byte CurveToOperator = 99;
        private const byte ClosePathOperator = 104;

        private MenuEditor font;
        internal RegistrySerializer(MenuEditor font)
        {
            this.font = font;
        }
        /// <summary>
        /// Always returns a new GlyphDefinition, which holds one saved path only when the outline
        /// is non-empty; the path calls then run in a fixed order: PublishFunction, decode,
        /// SortServer, RebuildTextFile, SavePath.
        /// </summary>
        internal GlyphDefinition ShowConfig(int code, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Codes 256 and above yield an empty glyph without reading the font or touching the
            // path.
            if (code >= 256) return glyph;
            byte[] outline = this.font.PrintDockingPane(code);
            if (outline != null && outline.Length != 0)
            {
                path.PublishFunction();
                DecodeOutline(outline, path);
                path.SortServer();
                // Divides font units by ExitPackage, e.g. ExitPackage 1000 turns 500 into 0.5; an
                // ExitPackage of zero gives an infinite double scale rather than an exception.
                PdfMatrix scale = new PdfMatrix(1d / this.font.ExitPackage, 0, 0, 1d / this.font.ExitPackage, 0, 0);
                path.RebuildTextFile(scale);
                glyph.ShowConfig.Add(path.SavePath());
            }
            return glyph;
        }
        /// <summary>
        /// Stops silently at an unknown opcode or a truncated operand, and segments already sent to
        /// the path stay there.
        /// </summary>
        void DecodeOutline(byte[] outline, ExtensibleGraphicPath path)
        {
            int position = 0;
            while (position < outline.Length)
            {
                switch (outline[position])
                {
                    case MoveToOperator:
                        if (position + 5 > outline.Length) return;
                        double moveX, moveY;
                        // Builds a big-endian 16-bit value and reinterprets it as signed: bytes
                        // 0xFF 0x38 give 65336, which the cast turns into -200.
                        moveX = (short)(outline[position + 1] * 256 + outline[position + 2]);
                        moveY = (short)(outline[position + 3] * 256 + outline[position + 4]);
                        path.DeployNetwork(moveX, moveY);
                        position += 5;
                        break;
                    case LineToOperator:
                        if (position + 5 > outline.Length) return;
                        double lineX, lineY;
                        lineX = (short)(outline[position + 1] * 256 + outline[position + 2]);
                        lineY = (short)(outline[position + 3] * 256 + outline[position + 4]);
                        path.ExitSolution(lineX, lineY);
                        position += 5;
                        break;
                    case CurveToOperator:
                        if (position + 13 > outline.Length) return;
                        double x1, y1, x2, y2, x3, y3;
                        x1 = (short)(outline[position + 1] * 256 + outline[position + 2]);
                        y1 = (short)(outline[position + 3] * 256 + outline[position + 4]);
                        x2 = (short)(outline[position + 5] * 256 + outline[position + 6]);
                        y2 = (short)(outline[position + 7] * 256 + outline[position + 8]);
                        x3 = (short)(outline[position + 9] * 256 + outline[position + 10]);
                        y3 = (short)(outline[position + 11] * 256 + outline[position + 12]);
                        path.EnablePackage(x1, y1, x2, y2, x3, y3);
                        position += 13;
                        break;
                    case ClosePathOperator:
                        path.RegisterMethod();
                        position++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
