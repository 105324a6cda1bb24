/*
 * Interprets Type 1 charstrings into glyph outlines on an ExtensibleGraphicPath. PublishOptions
 * fetches a glyph's charstring from the font designer, resets the per-glyph state and runs
 * InterpretCharString. That method decodes operand bytes onto the operands stack and hands each
 * operator byte to a helper, which reads its arguments and draws moves, lines and curves.
 * Subroutine calls and seac reenter InterpretCharString with the same stacks, path and
 * active-subroutine table. Flex hints are gathered through fields shared by CallOtherSubr and the
 * move helpers. The finished path is scaled by 1/SearchOptions before it is added to the glyph.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class RegistryToken
    {
        #region Private Fields

        /// <summary>
        /// Holds the subroutine numbers currently being interpreted; CallSubr skips any number
        /// already here, which stops a subroutine from reentering itself, whether directly or
        /// through a chain of calls.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Nesting count of seac calls; Seac stops at 8, and PublishOptions resets the count for
        /// each glyph.
        /// </summary>
        private int seacDepth;
        private byte[] buffer;
        private ReferenceDesigner fontDesigner;
        /// <summary>
        /// Backing store for Put and Get; indices outside 0 to 63 are ignored.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Set by othersubr 1 and cleared by othersubr 0; while it is set, the move helpers record
        /// their offsets in flexPoints instead of moving the path.
        /// </summary>
        private bool flexActive;
        /// <summary>
        /// Seven points: CallOtherSubr adds point 0 into point 1, then draws points 1 to 3 and 4 to
        /// 6 as two curves.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// The slot the next recorded move fills; only othersubr 2 advances it, and othersubr 0 or
        /// 1 resets it to 0.
        /// </summary>
        private int flexPointCount;

        #endregion Private Fields

        #region Internal Constructors

        /// <summary>
        /// Initializes a new instance of the RegistryToken class.
        /// </summary>
        /// <param name="fontDesigner">Source of the glyph charstrings and subroutines.</param>
        internal RegistryToken(ReferenceDesigner fontDesigner)
        {
            this.fontDesigner = fontDesigner;
            buffer = new byte[32];
            transientArray = new double[64];
            flexPoints = new PdfPoint[7];
            activeSubroutines = new Dictionary<int, int>();
        }

        #endregion Internal Constructors

        #region Internal Methods

        /// <summary>
        /// Convert Type 1 charstring to path
        /// </summary>
        /// <param name="glyphIndex">The glyph code.</param>
        /// <param name="path">The path that receives the glyph outline.</param>
        /// <returns>The glyph definition.</returns>
        internal GlyphDefinition PublishOptions(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // Codes 256 and above return an empty glyph at once, without asking the font designer
            // for a charstring.
            if (glyphIndex >= 256)
            {
                return glyph;
            }
            byte[] charString = fontDesigner.ProcessProject(glyphIndex);
            // A null charstring also yields an empty glyph, and the path is left untouched.
            if (charString != null)
            {
                // These fields outlive a single call, so they are reset here; otherwise a glyph
                // that ended mid-flex or inside a subroutine would carry its state into the next
                // glyph.
                activeSubroutines.Clear();
                seacDepth = 0;
                flexActive = false;
                flexPointCount = 0;
                path.OrderActivity();
                // Two separate stacks: operands holds the charstring arguments, and
                // otherSubrResults holds values from CallOtherSubr until Pop moves them across.
                MethodDictionary operands = new MethodDictionary();
                MethodDictionary otherSubrResults = new MethodDictionary();
                InterpretCharString(charString, 0, operands, otherSubrResults, path, activeSubroutines);
                // Scales both axes by 1/SearchOptions with no translation; with SearchOptions
                // 1000, a point at (500, 700) ends up at (0.5, 0.7).
                PdfMatrix fontMatrix = new PdfMatrix(1d / (double)fontDesigner.SearchOptions, 0d, 0d, 1d / (double)fontDesigner.SearchOptions, 0d, 0d);
                // The scale is applied only after the whole charstring has run, subroutines and
                // seac parts included, so every piece shares one transform.
                path.PublishOptions(fontMatrix);
                glyph.FreeNetwork.Add(path.DisconnectMemory());
            }
            return glyph;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// The loop always starts at byte 0; startIndex is only handed on to CallSubr. A truncated
        /// two-byte operand calls operands.CopyClient and ends the interpretation of this array. A
        /// truncated code 255 or 28 calls CopyClient and lets the loop go on with the next byte.
        /// </summary>
        private void InterpretCharString(byte[] charString, int startIndex, MethodDictionary operands, MethodDictionary otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            bool searchWidth = true;
            int code = 0;
            double number = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                code = charString[i];
                // Single-byte operand: the value is code - 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (code >= 32 && code <= 246)
                {
                    number = code - 139;
                    operands.QuoteClient(number);
                } // if ((code >= 32) && (code <= 246))
                else
                {
                    // Two-byte positive operand: (code - 247) * 256 + next + 108, so 247 0 gives
                    // 108 and 250 255 gives 1131. The i++ and the loop's own increment together
                    // step past both bytes.
                    if (code >= 247 && code <= 250)
                    {
                        if (i + 1 <= charString.Length - 1)
                        {
                            int nextByte = charString[i + 1];
                            number = ((code - 247) * 256 + nextByte) + 108;
                            operands.QuoteClient(number);
                            i++;
                            continue;
                        }
                        else
                        {
                            operands.CopyClient();
                            return;
                        }
                    } // if ((code >= 247) && (code <= 250))
                    else
                        if (code >= 251 && code <= 254)
                        {
                            // Two-byte negative operand, the mirror of the positive form: 251 0
                            // gives -108 and 254 255 gives -1131.
                            if (i + 1 <= charString.Length - 1)
                            {
                                int nextByte = charString[i + 1];
                                number = (-(code - 251) * 256 - nextByte) - 108;
                                operands.QuoteClient(number);
                                i++;
                                continue;
                            }
                            else
                            {
                                operands.CopyClient();
                                return;
                            }
                        } // if ((code >= 251) && (code <= 254))
                        else
                            switch (code)
                            {
                                // Operator codes with a bare break are skipped, and their operands
                                // stay on the stack for the next operator.
                                case 2:
                                    break;
                                case 15:
                                    break;
                                case 16:
                                    break;
                                case 17:
                                    break;
                                case 19:
                                    break;
                                case 20:
                                    break;
                                case 23:
                                    break;
                                case 24:
                                    break;
                                case 25:
                                    break;
                                case 26:
                                    break;
                                case 27:
                                    break;
                                case 29:
                                    break;
                                default:
                                    // Only codes 0 and 255 reach default: 32 to 254 are handled
                                    // above and every other code below 32 has its own case. Code 0
                                    // is ignored.
                                    if (code == 255)
                                    {
                                        // Code 255 takes the next four bytes as a big-endian
                                        // 32-bit integer, so 255 0 0 1 0 gives 256. With fewer
                                        // than four bytes left, CopyClient is called and the loop
                                        // goes on from the next byte.
                                        if (i + 4 <= charString.Length - 1)
                                        {
                                            number = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                                        }
                                        else
                                        {
                                            operands.CopyClient();
                                            break;
                                        }
                                        operands.QuoteClient(number);
                                        i += 4;
                                    }
                                    break;
                                case 28:
                                    // Code 28 reads a 16-bit value and casts it to short so that
                                    // it is signed: 28 255 254 gives 65534 before the cast and -2
                                    // after it.
                                    if (i + 2 <= charString.Length - 1)
                                    {
                                        number = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                        operands.QuoteClient(number);
                                        i += 2;
                                    } // if (i + 2 <= charString.Length - 1)
                                    else
                                    {
                                        operands.CopyClient();
                                    } // else
                                    break;
                                case 1:
                                    HStem(operands);
                                    break;
                                case 3:
                                    VStem(operands);
                                    break;
                                case 4:
                                    VMoveTo(operands, path, ref searchWidth);
                                    break;
                                case 5:
                                    RLineTo(operands, path);
                                    break;
                                case 6:
                                    HLineTo(operands, path);
                                    break;
                                case 7:
                                    VLineTo(operands, path);
                                    break;
                                case 8:
                                    RRCurveTo(operands, path);
                                    break;
                                case 9:
                                    ClosePath(operands, path);
                                    break;
                                case 10:
                                    // The subroutine is interpreted inline with the same stacks
                                    // and path, so its drawing and any values it leaves on
                                    // operands carry straight on into this charstring.
                                    CallSubr(startIndex, operands, otherSubrResults, path, subroutines);
                                    break;
                                case 11:
                                    Return();
                                    break;
                                case 12:
                                    {
                                        // Escape: the following byte selects the operator (12 12
                                        // is Div). The i++ consumes that byte whether or not it
                                        // names a known operator, so unknown second bytes are
                                        // skipped.
                                        if (i + 1 <= charString.Length - 1)
                                        {
                                            switch (charString[i + 1])
                                            {
                                                case 1:
                                                    VStem3(operands);
                                                    break;
                                                case 2:
                                                    HStem3(operands);
                                                    break;
                                                case 6:
                                                    Seac(operands, otherSubrResults, path, subroutines);
                                                    break;
                                                case 7:
                                                    Sbw(operands, path);
                                                    break;
                                                case 12:
                                                    Div(operands);
                                                    break;
                                                case 16:
                                                    CallOtherSubr(operands, otherSubrResults, path);
                                                    break;
                                                case 17:
                                                    Pop(operands, otherSubrResults);
                                                    break;
                                                case 33:
                                                    SetCurrentPoint(operands, path);
                                                    break;
                                            }
                                            i++;
                                            break;
                                        }
                                        // Reached only when the escape byte is the last byte of
                                        // the array.
                                        operands.CopyClient();
                                        break;
                                    }
                                case 13:
                                    HSbw(operands, path);
                                    break;
                                case 14:
                                    EndChar(operands, path);
                                    break;
                                case 18:
                                    HStem(operands);
                                    break;
                                case 21:
                                    RMoveTo(operands, path, ref searchWidth);
                                    break;
                                case 22:
                                    HMoveTo(operands, path, ref searchWidth);
                                    break;
                                case 30:
                                    VHCurveTo(operands, path);
                                    break;
                                case 31:
                                    HVCurveTo(operands, path);
                                    break;
                            }
                }

            } // for (int i = 0; i < charString.Length; i++)
        }

        /// <summary>
        /// Hint operators read their stem values and discard them; hints have no effect on the
        /// outline built here.
        /// </summary>
        private void HStem(MethodDictionary operands)
        {
            double y = operands.HideStream();
            double dy = operands.HideStream();
            operands.CopyClient();
        }

        private void HStem3(MethodDictionary operands)
        {
            double y0 = operands.HideStream();
            double dy0 = operands.HideStream();
            double y1 = operands.HideStream();
            double dy1 = operands.HideStream();
            double y2 = operands.HideStream();
            double dy2 = operands.HideStream();
            operands.CopyClient();
        }

        private void VStem(MethodDictionary operands)
        {
            double x = operands.HideStream();
            double dx = operands.HideStream();
            operands.CopyClient();
        }

        private void VStem3(MethodDictionary operands)
        {
            double x0 = operands.HideStream();
            double dx0 = operands.HideStream();
            double x1 = operands.HideStream();
            double dx1 = operands.HideStream();
            double x2 = operands.HideStream();
            double dx2 = operands.HideStream();
            operands.CopyClient();
        }

        /// <summary>
        /// Any operands still on the stack go to VStem first. The return value is the mask size,
        /// one byte per eight stems rounded up: 8 stems need 1 byte, 9 need 2, and 0 need none.
        /// stemCount is read here, not changed.
        /// </summary>
        private int HintMask(MethodDictionary operands, ref int stemCount, ref bool searchWidth)
        {
            int byteCount = 0;
            if (operands.CopyQueue > 0)
            {
                VStem(operands);
            }
            if (stemCount > 0)
            {
                byteCount = (stemCount - 1) / 8 + 1;
            }
            operands.CopyClient();
            return byteCount;
        }

        /// <summary>
        /// Same byte count as HintMask: (stemCount - 1) / 8 + 1 in integer division, so 17 stems
        /// give 3 bytes.
        /// </summary>
        private int CounterMask(MethodDictionary operands, ref int stemCount, ref bool searchWidth)
        {
            int byteCount = 0;
            if (operands.CopyQueue > 0)
            {
                VStem(operands);
            }
            if (stemCount > 0)
            {
                byteCount = (stemCount - 1) / 8 + 1;
            }
            operands.CopyClient();
            return byteCount;
        }

        /// <summary>
        /// x and y are read and dropped; the path keeps the position the earlier operators gave it.
        /// </summary>
        private void SetCurrentPoint(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double y = operands.HideStream();
            double x = operands.HideStream();
            operands.CopyClient();
        }

        /// <summary>
        /// Only the x side bearing reaches the path, with a y of 0; the width does not affect the
        /// outline.
        /// </summary>
        private void HSbw(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double width = operands.HideStream();
            double sideBearingX = operands.HideStream();
            path.RebuildEmulator(sideBearingX, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// The four values come off in reverse of their charstring order, widthY first, and only
        /// the side bearing pair reaches path.RebuildEmulator.
        /// </summary>
        private void Sbw(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double widthY = operands.HideStream();
            double widthX = operands.HideStream();
            double sideBearingY = operands.HideStream();
            double sideBearingX = operands.HideStream();
            path.RebuildEmulator(sideBearingX, sideBearingY);
            operands.CopyClient();
        }

        /// <summary>
        /// While a flex is being gathered and fewer than seven slots are filled, the offset goes
        /// into flexPoints[flexPointCount] and the path stays where it is. Otherwise
        /// path.LoadBookmark gets the relative move. The slot is not advanced here; othersubr 2
        /// does that between moves.
        /// </summary>
        private void RMoveTo(MethodDictionary operands, ExtensibleGraphicPath path, ref bool searchWidth)
        {
            double dy = operands.HideStream();
            double dx = operands.HideStream();
            if (flexActive && flexPointCount >= 0)
            {
                if (flexPointCount < 7)
                {
                    flexPoints[flexPointCount] = new PdfPoint();
                    flexPoints[flexPointCount].X = dx;
                    flexPoints[flexPointCount].Y = dy;
                    operands.CopyClient();
                    return;
                }
            }
            path.LoadBookmark(dx, dy);
            operands.CopyClient();
        }

        /// <summary>
        /// Horizontal move: a flex entry stores (dx, 0), and an ordinary move passes a y of 0.
        /// </summary>
        private void HMoveTo(MethodDictionary operands, ExtensibleGraphicPath path, ref bool searchWidth)
        {
            double dx = operands.HideStream();
            if (flexActive)
            {
                if (flexPointCount >= 0 && flexPointCount < 7)
                {
                    flexPoints[flexPointCount] = new PdfPoint();
                    flexPoints[flexPointCount].X = (float)dx;
                    flexPoints[flexPointCount].Y = 0;
                    operands.CopyClient();
                    return;
                }
            }
            path.LoadBookmark(dx, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// Vertical move: a flex entry stores (0, dy), and an ordinary move passes an x of 0.
        /// </summary>
        private void VMoveTo(MethodDictionary operands, ExtensibleGraphicPath path, ref bool searchWidth)
        {
            double dy = operands.HideStream();
            if (flexActive && flexPointCount >= 0 && flexPointCount < 7)
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = 0;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                path.LoadBookmark(0, dy);
            }
            operands.CopyClient();
        }

        private void RLineTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dy = operands.HideStream();
            double dx = operands.HideStream();
            path.DisableBuilder(dx, dy);
            operands.CopyClient();
        }

        /// <summary>
        /// Horizontal line: the y offset is 0.
        /// </summary>
        private void HLineTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx = operands.HideStream();
            path.DisableBuilder(dx, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// Vertical line: the x offset is 0.
        /// </summary>
        private void VLineTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dy = operands.HideStream();
            path.DisableBuilder(0, dy);
        }

        /// <summary>
        /// The six values are read last first and then passed to GenerateOptions in charstring
        /// order: first control, second control, end.
        /// </summary>
        private void RRCurveTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dy3 = operands.HideStream();
            double dx3 = operands.HideStream();
            double dy2 = operands.HideStream();
            double dx2 = operands.HideStream();
            double dy1 = operands.HideStream();
            double dx1 = operands.HideStream();
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.CopyClient();
        }

        /// <summary>
        /// Reads from the front with PublishOptions. While at least eight values remain, each pass
        /// draws a curve from six of them, and the last two form a line. Eight values give one
        /// curve and a line; fourteen give two curves and a line. The loop depends on each
        /// PublishOptions call lowering CopyQueue.
        /// </summary>
        private void RCurveLine(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            while (operands.CopyQueue >= 8)
            {
                double dx1 = operands.PublishOptions();
                double dy1 = operands.PublishOptions();
                double dx2 = operands.PublishOptions();
                double dy2 = operands.PublishOptions();
                double dx3 = operands.PublishOptions();
                double dy3 = operands.PublishOptions();
                path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx = operands.PublishOptions();
            double dy = operands.PublishOptions();
            path.DisableBuilder(dx, dy);
            operands.CopyClient();
            return;
        }

        /// <summary>
        /// The mirror of RCurveLine: pairs become lines while eight or more values remain, and the
        /// last six make one curve. Ten values give one line, then one curve.
        /// </summary>
        private void RLineCurve(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            while (operands.CopyQueue >= 8)
            {
                double dx = operands.PublishOptions();
                double dy = operands.PublishOptions();
                path.DisableBuilder(dx, dy);
            }
            double dx1 = operands.PublishOptions();
            double dy1 = operands.PublishOptions();
            double dx2 = operands.PublishOptions();
            double dy2 = operands.PublishOptions();
            double dx3 = operands.PublishOptions();
            double dy3 = operands.PublishOptions();
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.CopyClient();
        }

        /// <summary>
        /// An odd count means the first value is dx1, used for the first curve only. The rest go in
        /// groups of four, each curve ending with an x offset of 0. Five values give dx1 plus one
        /// curve; four values give one curve with dx1 = 0.
        /// </summary>
        private void VVCurveTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            if (operands.CopyQueue % 2 == 1)
            {
                dx1 = operands.PublishOptions();
            }
            while (operands.CopyQueue >= 4)
            {
                double dy1 = operands.PublishOptions();
                double dx2 = operands.PublishOptions();
                double dy2 = operands.PublishOptions();
                double dy3 = operands.PublishOptions();
                path.GenerateOptions(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            operands.CopyClient();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo: an odd leading value is dy1 for the first curve,
        /// and every curve ends with a y offset of 0.
        /// </summary>
        private void HHCurveTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            if (operands.CopyQueue % 2 == 1)
            {
                dy1 = operands.PublishOptions();
            }
            while (operands.CopyQueue >= 4)
            {
                double dx1 = operands.PublishOptions();
                double dx2 = operands.PublishOptions();
                double dy2 = operands.PublishOptions();
                double dx3 = operands.PublishOptions();
                path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            operands.CopyClient();
        }

        /// <summary>
        /// dx1 and dy3 are fixed at 0, and the four values are read last first.
        /// </summary>
        private void VHCurveTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx3 = operands.HideStream();
            double dy2 = operands.HideStream();
            double dx2 = operands.HideStream();
            double dy1 = operands.HideStream();
            path.GenerateOptions(0, dy1, dx2, dy2, dx3, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// dy1 and dx3 are fixed at 0, and the four values are read last first.
        /// </summary>
        private void HVCurveTo(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dy3 = operands.HideStream();
            double dy2 = operands.HideStream();
            double dx2 = operands.HideStream();
            double dx1 = operands.HideStream();
            path.GenerateOptions(dx1, 0, dx2, dy2, 0, dy3);
            operands.CopyClient();
            return;
        }

        /// <summary>
        /// Twelve values read from the front become two consecutive curves of six offsets each.
        /// </summary>
        private void Flex(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.PublishOptions();
            double dy1 = operands.PublishOptions();
            double dx2 = operands.PublishOptions();
            double dy2 = operands.PublishOptions();
            double dx3 = operands.PublishOptions();
            double dy3 = operands.PublishOptions();
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = operands.PublishOptions();
            dy1 = operands.PublishOptions();
            dx2 = operands.PublishOptions();
            dy2 = operands.PublishOptions();
            dx3 = operands.PublishOptions();
            dy3 = operands.PublishOptions();
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.CopyClient();
        }

        /// <summary>
        /// Seven values make two curves whose only vertical movement is dy2 in the first; every
        /// other y offset is 0.
        /// </summary>
        private void HFlex(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.PublishOptions();
            double dx2 = operands.PublishOptions();
            double dy2 = operands.PublishOptions();
            double dx3 = operands.PublishOptions();
            double dx4 = operands.PublishOptions();
            double dx5 = operands.PublishOptions();
            double dx6 = operands.PublishOptions();
            path.GenerateOptions(dx1, 0, dx2, dy2, dx3, 0);
            path.GenerateOptions(dx4, 0, dx5, 0, dx6, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// The final offset d6 goes on whichever axis moved more over the first five points. With
        /// sumX 30 and sumY 5, dx6 = d6 and dy6 = 0. A tie sends it to y.
        /// </summary>
        private void Flex1(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.PublishOptions();
            double dy1 = operands.PublishOptions();
            double dx2 = operands.PublishOptions();
            double dy2 = operands.PublishOptions();
            double dx3 = operands.PublishOptions();
            double dy3 = operands.PublishOptions();
            double dx4 = operands.PublishOptions();
            double dy4 = operands.PublishOptions();
            double dx5 = operands.PublishOptions();
            double dy5 = operands.PublishOptions();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = operands.PublishOptions();
            double dx6 = 0;
            double dy6 = 0;
            if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
            {
                dx6 = d6;
            }
            else
            {
                dy6 = d6;
            }
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            path.GenerateOptions(dx4, dy4, dx5, dy5, dx6, dy6);
            operands.CopyClient();
        }

        /// <summary>
        /// Nine values: the first curve ends with a y offset of 0, and the second curve's only
        /// vertical movement is dy5.
        /// </summary>
        private void HFlex1(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.PublishOptions();
            double dy1 = operands.PublishOptions();
            double dx2 = operands.PublishOptions();
            double dy2 = operands.PublishOptions();
            double dx3 = operands.PublishOptions();
            double dx4 = operands.PublishOptions();
            double dx5 = operands.PublishOptions();
            double dy5 = operands.PublishOptions();
            double dx6 = operands.PublishOptions();
            path.GenerateOptions(dx1, dy1, dx2, dy2, dx3, 0);
            path.GenerateOptions(dx4, 0, dx5, dy5, dx6, 0);
            operands.CopyClient();
        }

        /// <summary>
        /// ClosePath and EndChar both call path.ConnectConnection. EndChar does not stop the byte
        /// loop, so any bytes after it are still interpreted.
        /// </summary>
        private void ClosePath(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            path.ConnectConnection();
        }

        private void EndChar(MethodDictionary operands, ExtensibleGraphicPath path)
        {
            path.ConnectConnection();
        }

        /// <summary>
        /// Draws the base charstring, passes the accent offset to path.CopyPartition, then draws
        /// the accent charstring, all on the same path and stacks. At a nesting depth of 8 the call
        /// returns at once without drawing.
        /// </summary>
        private void Seac(MethodDictionary operands, MethodDictionary otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            seacDepth++;
            if (seacDepth >= 8)
            {
                return;
            }
            byte[] accentCharString = null;
            byte[] baseCharString = null;
            double accentX = 0;
            double accentY = 0;
            ReadSeacArguments(operands, out accentCharString, out baseCharString, out accentX, out accentY);
            // Both glyphs must resolve; if either charstring is null, nothing is drawn.
            if (accentCharString != null && baseCharString != null)
            {
                InterpretCharString(baseCharString, 0, operands, otherSubrResults, path, subroutines);
                path.CopyPartition(accentX, accentY);
                InterpretCharString(accentCharString, 0, operands, otherSubrResults, path, subroutines);
            }
            seacDepth = seacDepth - 1;
        }

        /// <summary>
        /// Fewer than four operands leave both charstrings null. Extra values are dropped from the
        /// front until four remain. With the five values 0, 200, 150, 65, 66, the 0 is discarded,
        /// the accent offset is (200, 150), and codes 65 and 66 go to CheckTemplate as base and
        /// accent.
        /// </summary>
        private void ReadSeacArguments(MethodDictionary operands, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentX = accentY = 0;
            accentCharString = baseCharString = null;
            if (operands.CopyQueue >= 4)
            {
                while (operands.CopyQueue >= 5)
                {
                    double skipped = operands.PublishOptions();
                }
                accentX = operands.PublishOptions();
                accentY = operands.PublishOptions();
                baseCode = (int)operands.PublishOptions();
                accentCode = (int)operands.PublishOptions();
                baseCharString = fontDesigner.CheckTemplate(baseCode);
                accentCharString = fontDesigner.CheckTemplate(accentCode);
            } // if (operands.CopyQueue >= 4)
        }

        /// <summary>
        /// Does nothing: a subroutine ends when InterpretCharString runs out of its bytes, and
        /// control then returns through CallSubr.
        /// </summary>
        private void Return()
        {
        }

        /// <summary>
        /// The number is marked active before the subroutine runs and unmarked after, so a call to
        /// a number already in progress returns at once; if subroutine 5 calls 5, the inner call
        /// draws nothing. A null charstring from ReplaceTemplate still goes through the mark and
        /// unmark.
        /// </summary>
        private void CallSubr(int startIndex, MethodDictionary operands, MethodDictionary otherSubrResults, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            int subrNumber = (int)operands.HideStream();
            if (subroutines.ContainsKey(subrNumber))
            {
                return;
            }
            subroutines[subrNumber] = subrNumber;
            byte[] charString = fontDesigner.ReplaceTemplate(subrNumber);
            if (charString != null)
            {
                InterpretCharString(charString, startIndex, operands, otherSubrResults, path, subroutines);
            } // if (charString != null)
            bool removed = subroutines.Remove(subrNumber);
        }

        /// <summary>
        /// The othersubr number comes off first, then the argument count; each case then takes its
        /// own fixed set of values. Case 0 ends a flex, 1 starts one, 2 advances to the next flex
        /// slot, and 3 pushes 3 onto otherSubrResults. Any other number consumes only those two
        /// values.
        /// </summary>
        private void CallOtherSubr(MethodDictionary operands, MethodDictionary otherSubrResults, ExtensibleGraphicPath path)
        {
            int otherSubrNumber = (int)operands.HideStream();
            double argumentCount = operands.HideStream();
            switch (otherSubrNumber)
            {
                case 0:
                    int endY = (int)operands.HideStream();
                    int endX = (int)operands.HideStream();
                    double flexHeight = operands.HideStream();
                    // Drawn only when all seven points were gathered. With fewer points, nothing
                    // is drawn, but the state is still reset and endY and endX still go onto
                    // otherSubrResults for later Pop operators.
                    if (flexPointCount == 7)
                    {
                        double startX = flexPoints[0].X;
                        double startY = flexPoints[0].Y;
                        double px1 = startX + flexPoints[1].X;
                        double py1 = startY + flexPoints[1].Y;
                        double px2 = flexPoints[2].X;
                        double py2 = flexPoints[2].Y;
                        double px3 = flexPoints[3].X;
                        double py3 = flexPoints[3].Y;
                        path.GenerateOptions(px1, py1, px2, py2, px3, py3);
                        px1 = flexPoints[4].X;
                        py1 = flexPoints[4].Y;
                        px2 = flexPoints[5].X;
                        py2 = flexPoints[5].Y;
                        px3 = flexPoints[6].X;
                        py3 = flexPoints[6].Y;
                        path.GenerateOptions(px1, py1, px2, py2, px3, py3);
                    }
                    flexActive = false;
                    flexPointCount = 0;
                    otherSubrResults.QuoteClient(endY);
                    otherSubrResults.QuoteClient(endX);
                    break;
                case 1:
                    flexActive = true;
                    flexPointCount = 0;
                    break;
                case 2:
                    flexPointCount++;
                    break;
                case 3:
                    otherSubrResults.QuoteClient(3);
                    break;
            }
        }

        /// <summary>
        /// An empty otherSubrResults yields 0, so a charstring that pops more values than
        /// CallOtherSubr produced still receives one.
        /// </summary>
        private void Pop(MethodDictionary operands, MethodDictionary otherSubrResults)
        {
            if (otherSubrResults.CopyQueue > 0)
            {
                double value = otherSubrResults.HideStream();
                operands.QuoteClient(value);
            } // if (otherSubrResults.CopyQueue > 0)
            else
            {
                operands.QuoteClient(0);
            } // else
        }

        /// <summary>
        /// The logical operators push 1 for true and 0 for false, and any nonzero operand counts as
        /// true.
        /// </summary>
        private void And(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            if (num1 != 0 && num2 != 0)
            {
                operands.QuoteClient(1.0f);
            }
            else
            {
                operands.QuoteClient(0);
            }
        }

        private void Or(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            if (num1 != 0 || num2 != 0)
            {
                operands.QuoteClient(1.0f);
            }
            else
            {
                operands.QuoteClient(0);
            }
        }

        private void Not(MethodDictionary operands)
        {
            double num = operands.HideStream();
            if (num != 0)
            {
                operands.QuoteClient(0);
            }
            else
            {
                operands.QuoteClient(1.0f);
            }
        }

        /// <summary>
        /// Compares the two doubles for exact equality.
        /// </summary>
        private void Eq(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            if (num1 == num2)
            {
                operands.QuoteClient(1.0f);
            }
            else
            {
                operands.QuoteClient(0);
            }
        }

        /// <summary>
        /// Pushes s1 when v1 &lt;= v2 and s2 otherwise; with s1 10, s2 20, v1 3 and v2 5 it pushes
        /// 10.
        /// </summary>
        private void IfElse(MethodDictionary operands)
        {
            double v2 = operands.HideStream();
            double v1 = operands.HideStream();
            double s2 = operands.HideStream();
            double s1 = operands.HideStream();
            if (v1 <= v2)
            {
                operands.QuoteClient(s1);
            }
            else
            {
                operands.QuoteClient(s2);
            }
        }

        /// <summary>
        /// The index is on top, with the value below it; an index outside 0 to 63 discards the
        /// value.
        /// </summary>
        private void Put(MethodDictionary operands)
        {
            int index = (int)operands.HideStream();
            double value = operands.HideStream();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one value shorter than it would
        /// for a valid index.
        /// </summary>
        private void Get(MethodDictionary operands)
        {
            int index = (int)operands.HideStream();
            if (index >= 0)
            {
                if (index < transientArray.Length)
                {
                    operands.QuoteClient(transientArray[index]);
                }
            }
        }

        private void Abs(MethodDictionary operands)
        {
            double num = operands.HideStream();
            operands.QuoteClient(System.Math.Abs(num));
        }

        private void Add(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            operands.QuoteClient(num1 + num2);
        }

        /// <summary>
        /// num1 is the deeper value, so the operands 10 and 3 push 7.
        /// </summary>
        private void Sub(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            operands.QuoteClient(num1 - num2);
        }

        /// <summary>
        /// Dividing by zero pushes 0 rather than infinity; 7 and 2 push 3.5.
        /// </summary>
        private void Div(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            if (num2 == 0)
            {
                operands.QuoteClient(0);
            }
            else
            {
                operands.QuoteClient(num1 / num2);
            }
        }

        private void Neg(MethodDictionary operands)
        {
            double num = operands.HideStream();
            operands.QuoteClient(-num);
        }

        /// <summary>
        /// Each call creates a new System.Random; a draw of exactly 0 becomes 1, so zero is never
        /// pushed.
        /// </summary>
        private void RandomNumber(MethodDictionary operands)
        {
            System.Random rnd = new System.Random();
            float number = (float)rnd.NextDouble();
            if (number == 0)
            {
                number = 1;
            }
            operands.QuoteClient(number);
        }

        private void Mul(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            operands.QuoteClient(num1 * num2);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, and the root is rounded to float precision before it
        /// is pushed.
        /// </summary>
        private void Sqrt(MethodDictionary operands)
        {
            double num = operands.HideStream();
            if (num < 0)
            {
                num = 0;
            }
            System.Double root = (float)System.Math.Sqrt(num);
            operands.QuoteClient(root);
        }

        private void Drop(MethodDictionary operands)
        {
            double num = operands.HideStream();
        }

        /// <summary>
        /// Swaps the top two values.
        /// </summary>
        private void Exch(MethodDictionary operands)
        {
            double num2 = operands.HideStream();
            double num1 = operands.HideStream();
            operands.QuoteClient(num2);
            operands.QuoteClient(num1);
        }

        /// <summary>
        /// Copies the value index places below the top, counting the top as 0. A negative index, or
        /// one not below the stack size, becomes 0 and so duplicates the top. With 10, 20 and 30
        /// left once the index is removed, an index of 1 pushes 20.
        /// </summary>
        private void Index(MethodDictionary operands)
        {
            int index = (int)operands.HideStream();
            if (index < 0 || index >= operands.CopyQueue)
            {
                index = 0;
            }
            operands.QuoteClient(operands[operands.CopyQueue - index - 1]);
        }

        /// <summary>
        /// shift is on top, with count below it; CloneVector receives them only when count is
        /// positive.
        /// </summary>
        private void Roll(MethodDictionary operands)
        {
            int shift = (int)operands.HideStream();
            int count = (int)operands.HideStream();
            if (count > 0)
            {
                operands.CloneVector(count, shift);
            }
        }

        /// <summary>
        /// Pushes a second copy of the value that ConnectConnection returns.
        /// </summary>
        private void Dup(MethodDictionary operands)
        {
            double num = operands.ConnectConnection();
            operands.QuoteClient(num);
        }
        #endregion Private Methods
    } // RegistryToken
}
