/*
 * Wraps a font's Type 1 outline data as a glyph definition. The constructor stores a
 * ControlConverter. For a char code below 256, ExtractGlyphDefinitionFromOtfType1Type0 gets a byte
 * buffer from it through ConnectView and replays that buffer onto the caller's
 * ExtensibleGraphicPath. It then scales the path by the converter's UncheckPartition and adds a
 * clone to the returned definition.
 */
using System.Linq;
using System.Security.Cryptography;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// extract glyph definition container from used font
    /// </summary>
    class GlyphDefinitionExtractor
    {
        /// <summary>
        /// Source of both the per-character byte buffers and the UncheckPartition divisor used for
        /// scaling.
        /// </summary>
        private ControlConverter _instance;

        internal GlyphDefinitionExtractor(ControlConverter renderer)
        {
            _instance = renderer;
        }


        /// <summary>
        /// Returns an empty definition, with nothing added to FreeControl, for char codes of 256 or
        /// more and for missing or empty buffers. Otherwise it adds exactly one path clone.
        /// </summary>
        internal GlyphDefinition ExtractGlyphDefinitionFromOtfType1Type0(int charCode, ExtensibleGraphicPath graphicPath)
        {
            var definition = new GlyphDefinition();

            if (charCode >= 256)
            {
                return definition;
            }

            // The buffer comes back already decoded; RenderType1CharString only replays the
            // commands in it.
            var charStringBuffer = _instance.ConnectView(charCode);

            if (charStringBuffer == null || charStringBuffer.Length == 0)
            {
                return definition;
            }

            // SortDevice runs before the commands are replayed and ClearTextFile after, so the
            // replayed path sits between the two calls.
            graphicPath.SortDevice();
            RenderType1CharString(charStringBuffer, graphicPath);
            graphicPath.ClearTextFile();

            // Pure scale with no translation, so coordinates are divided by UncheckPartition. For
            // example, with UncheckPartition 1000 the point (500, -200) becomes (0.5, -0.2).
            var transformMatrix = new PdfMatrix(1.0 / this._instance.UncheckPartition, 0, 0,
                                                1.0 / this._instance.UncheckPartition, 0.0, 0.0);

            graphicPath.ToggleToolbox(transformMatrix);
            definition.FreeControl.Add(graphicPath.CloneStub());
            return definition;
        }

        /// <summary>
        /// Reads a stream of one-byte opcodes. Three of them are followed by big-endian 16-bit
        /// signed operands: 109 takes one point, 108 takes one point and 99 takes three points.
        /// Opcode 104 takes no operands. Any other byte, or an operand run cut short by the end of
        /// the buffer, stops the replay and keeps whatever was already added.
        /// </summary>
        private void RenderType1CharString(byte[] buffer, ExtensibleGraphicPath graphicPath)
        {
            // decoding is finished, create path

            int i = 0;
            while (i < buffer.Length)
            {
                switch (buffer[i])
                {
                    case 109:
                    {
                        // The last operand byte sits at i + 4, so it must be inside the buffer.
                        if (i + 4 >= buffer.Length)
                        {
                            return;
                        }
                        // The short cast restores the sign. For example, bytes 0xFF 0x38 give
                        // 65336, which becomes -200.
                        double x = (short)((buffer[i + 1] * 256) + buffer[i + 2]);
                        double y = (short)((buffer[i + 3] * 256) + buffer[i + 4]);
                        graphicPath.FindQueue(x, y);
                        i += 5;
                        break;
                    }
                    case 108:
                    {
                        if (i + 4 >= buffer.Length)
                        {
                            return;
                        }
                        double x = (short)((buffer[i + 1] * 256) + buffer[i + 2]);
                        double y = (short)((buffer[i + 3] * 256) + buffer[i + 4]);
                        graphicPath.UpdateIcon(x, y);
                        i += 5;
                        break;
                    }
                    case 99:
                    {
                        // A curve has six operands, so bytes i + 1 through i + 12 must all exist.
                        if (i + 12 >= buffer.Length)
                        {
                            return;
                        }
                        double x1 = (short)((buffer[i + 1] * 256) + buffer[i + 2]);
                        double y1 = (short)((buffer[i + 3] * 256) + buffer[i + 4]);
                        double x2 = (short)((buffer[i + 5] * 256) + buffer[i + 6]);
                        double y2 = (short)((buffer[i + 7] * 256) + buffer[i + 8]);
                        double x3 = (short)((buffer[i + 9] * 256) + buffer[i + 10]);
                        double y3 = (short)((buffer[i + 11] * 256) + buffer[i + 12]);
                        graphicPath.HideReference(x1, y1, x2, y2, x3, y3);
                        i += 13;
                        break;
                    }
                    case 104:
                        graphicPath.AddIcon();
                        i++;
                        break;
                    default:
                        return;
                }
            }
        }
    }
}
