/*
 * Turns a glyph's compact byte-coded outline into a scaled graphic path. OpenNode fetches the
 * command bytes for a glyph id from the AddinProvider given to the constructor. It runs them
 * through NavigateMenuItem, which decodes one-byte opcodes with big-endian signed 16-bit operands
 * into path calls on the shared ExtensibleGraphicPath. It then scales the result by
 * 1/ResolveStream and adds it to a new GlyphDefinition. Unknown or truncated commands end decoding
 * but keep what was already drawn.
 */
using System;

using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Wraps one AddinProvider. TextFileSettings creates a new instance for every glyph it draws.
    /// </summary>
    class AssistantLoader
    {
        /// <summary>
        /// Source of both the command bytes (UncheckCondition) and the scale divisor
        /// (ResolveStream). It is assigned once in the constructor and never checked for null.
        /// </summary>
        private AddinProvider enumVersionCache { get; set; }

        internal AssistantLoader(AddinProvider otfFontService)
        {
            enumVersionCache = otfFontService;
        }

        /// <summary>
        /// Returns a GlyphDefinition holding at most one path. rootContainer is only touched when
        /// the provider returns a non-empty command array.
        /// </summary>
        internal GlyphDefinition OpenNode(int glyphId, ExtensibleGraphicPath rootContainer)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Ids of 256 and above return the empty definition without asking the provider.
            if (glyphId >= 256)
            {
                return glyph;
            }

            byte[] commands = enumVersionCache.UncheckCondition(glyphId);

            // A null or empty command array returns before OpenTreeNode, so rootContainer is left
            // exactly as the caller passed it.
            if (commands == null || commands.Length == 0)
            {
                return glyph;
            }

            rootContainer.OpenTreeNode();

            NavigateMenuItem(commands, rootContainer);

            rootContainer.SortContext();

            // Scales both axes by the reciprocal of ResolveStream with no offset. For example, a
            // ResolveStream of 1000 maps a coordinate of 500 to 0.5.
            PdfMatrix matrix = new PdfMatrix(1.0d / enumVersionCache.ResolveStream, 0, 0, 1.0d / enumVersionCache.ResolveStream, 0, 0);
            rootContainer.NavigateRegistry(matrix);

            // TestOptions is called only after SortContext and NavigateRegistry, so the stored
            // path already carries the scale.
            glyph.OpenNode.Add(rootContainer.TestOptions());

            return glyph;
        }

        /// <summary>
        /// Reads commands sequentially from index 0. Each case advances index by exactly the size
        /// of its opcode plus its operands, so the next byte read is always the next opcode.
        /// </summary>
        private void NavigateMenuItem(byte[] commands, ExtensibleGraphicPath rootContainer)
        {
            int index = 0;

            while (index < commands.Length)
            {
                switch (commands[index])
                {
                    case 0x6d: // moveto
                        {
                            // A moveto needs the opcode plus four operand bytes. For bytes 0xFF
                            // 0x38 the X value is 255*256+56 = 65336, which the Int16 cast turns
                            // into -200.
                            if (commands.Length - index < 5)
                            {
                                return;
                            }

                            // Signed 16-bit integers (Big Endian)
                            Double pointX = (Int16)(commands[index + 1] * 256 + commands[index + 2]);
                            Double pointY = (Int16)(commands[index + 3] * 256 + commands[index + 4]);

                            rootContainer.SplitTeltanex(pointX, pointY);

                            index += 5;
                            break;
                        }

                    case 0x6c: // lineto
                        {
                            if (commands.Length - index < 5)
                            {
                                return;
                            }

                            Double pointX = (Int16)(commands[index + 1] * 256 + commands[index + 2]);
                            Double pointY = (Int16)(commands[index + 3] * 256 + commands[index + 4]);

                            rootContainer.EditFunction(pointX, pointY);

                            index += 5;
                            break;
                        }

                    case 0x63: // curveto
                        {
                            // A curveto carries three points, 12 operand bytes plus the opcode.
                            // Fewer remaining bytes end decoding without drawing the partial
                            // curve.
                            if (commands.Length - index < 13)
                            {
                                return;
                            }

                            Double pointX1 = (Int16)(commands[index + 1] * 256 + commands[index + 2]);
                            Double pointY1 = (Int16)(commands[index + 3] * 256 + commands[index + 4]);

                            Double pointX2 = (Int16)(commands[index + 5] * 256 + commands[index + 6]);
                            Double pointY2 = (Int16)(commands[index + 7] * 256 + commands[index + 8]);

                            Double pointX3 = (Int16)(commands[index + 9] * 256 + commands[index + 10]);
                            Double pointY3 = (Int16)(commands[index + 11] * 256 + commands[index + 12]);

                            rootContainer.NavigateDrive(pointX1, pointY1, pointX2, pointY2, pointX3, pointY3);

                            index += 13;
                            break;
                        }

                    // Closepath has no operands, so only the opcode byte is consumed.
                    case 0x68: // closepath
                        {
                            rootContainer.EnableMenu();
                            index++;
                            break;
                        }

                    // Any unrecognised byte stops decoding. OpenNode still finishes the path with
                    // SortContext and keeps the segments drawn so far.
                    default:
                        return;
                }
            }
        }
    }
}
