/*
 * Reads a glyph's Type 1 charstring bytes and turns them into moves, lines and curves on an
 * ExtensibleGraphicPath. OpenContext fetches the bytes from the SelectionSite, resets the
 * per-glyph fields, runs Execute, then scales the path by 1 / TogglePackage and adds
 * InsertOutline's result to a GlyphDefinition. Execute decodes operand bytes into numbers handed
 * to the operand CommandList and dispatches operator bytes to the methods below, which read their
 * arguments from that list and mostly finish with RemoveDirectory. Subroutine calls and accented
 * composites re-enter Execute with the same lists, path and active-subroutine dictionary. The flex
 * fields carry state across a run of othersubroutine calls and moves.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class DeviceLayout
    {
        /// <summary>
        /// Slot in flexPoints that the next move writes while a flex is active; advanced by
        /// othersubroutine 2 and reset to 0 by othersubroutines 0 and 1.
        /// </summary>
        private int flexPointIndex;

        /// <summary>
        /// Indices of subroutines currently executing, used by CallSubroutine to refuse re-entry;
        /// cleared at the start of each glyph.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;

        /// <summary>
        /// Nesting counter for accent composition, reset to zero at the start of each glyph.
        /// </summary>
        private int accentDepth;

        private byte[] scratchBuffer;

        /// <summary>
        /// Source of the glyph, subroutine and accent charstrings and of the TogglePackage divisor
        /// used for the final scale.
        /// </summary>
        private SelectionSite font;

        /// <summary>
        /// Sixty-four slots written by Put and read by Get; indices outside 0..63 are ignored by
        /// both.
        /// </summary>
        private double[] storage;

        /// <summary>
        /// Seven relative points recorded by moves during a flex; othersubroutine 0 turns them into
        /// two curves.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// True between othersubroutine 1 and othersubroutine 0; while set, moves record a point
        /// instead of moving the path.
        /// </summary>
        private bool inFlex;

        internal DeviceLayout(SelectionSite font)
        {
            this.font = font;
            scratchBuffer = new byte[32];
            storage = new double[64];
            flexPoints = new PdfPoint[7];
            activeSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// The returned GlyphDefinition stays empty when glyphIndex is 256 or more or when HideStub
        /// gives null; otherwise TestLine gets the single result of InsertOutline.
        /// </summary>
        internal GlyphDefinition OpenContext(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (glyphIndex >= 256)
            {
                return glyph;
            }

            byte[] charString = font.HideStub(glyphIndex);
            if (charString != null)
            {
                // These fields live on the instance and survive between glyphs, so a leftover flex
                // flag or active-subroutine entry from the previous glyph would redirect moves or
                // skip subroutine calls here.
                activeSubroutines.Clear();
                accentDepth = 0;
                inFlex = false;
                flexPointIndex = 0;
                path.JoinVector();
                // The second list carries values from othersubroutines back to the operand list
                // through pop (escape 17).
                CommandList operandStack = new CommandList();
                CommandList postScriptStack = new CommandList();
                Execute(charString, 0, operandStack, postScriptStack, path, activeSubroutines);
                // No translation, only a uniform scale: with TogglePackage 1000 the factor is
                // 0.001, so a point at 500 units ends at 0.5.
                PdfMatrix transform = new PdfMatrix(1.0 / font.TogglePackage, 0.0, 0.0, 1.0 / font.TogglePackage, 0.0, 0.0);
                path.OpenContext(transform);
                glyph.TestLine.Add(path.InsertOutline());
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once from the start; depth is passed unchanged to subroutine calls and
        /// is not tested here.
        /// </summary>
        private void Execute(byte[] charString, int depth, CommandList operandStack, CommandList postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            bool firstMove = true;
            int op = 0;
            double operand = 0.0;
            for (int i = 0; i < charString.Length; i++)
            {
                op = charString[i];
                // Single-byte operand: byte 139 gives 0, byte 32 gives -107 and byte 246 gives
                // 107.
                if (op >= 32 && op <= 246)
                {
                    operand = op - 139;
                    operandStack.TestIcon(operand);
                    continue;
                }

                // Two-byte positive operand from 108 to 1131: bytes 247, 0 give 108 and bytes 250,
                // 255 give 3 * 256 + 255 + 108 = 1131.
                if (op >= 247 && op <= 250)
                {
                    if (i + 1 < charString.Length)
                    {
                        int next = charString[i + 1];
                        operand = (op - 247) * 256 + next + 108;
                        operandStack.TestIcon(operand);
                        i++;
                        continue;
                    }

                    // A lead byte with no second byte ends decoding of this charstring after
                    // RemoveDirectory.
                    operandStack.RemoveDirectory();
                    break;
                }

                // Two-byte negative operand mirroring the range above: bytes 251, 0 give -108 and
                // bytes 254, 255 give -1131.
                if (op >= 251 && op <= 254)
                {
                    if (i + 1 < charString.Length)
                    {
                        int next = charString[i + 1];
                        operand = (0 - (op - 251)) * 256 - next - 108;
                        operandStack.TestIcon(operand);
                        i++;
                        continue;
                    }

                    operandStack.RemoveDirectory();
                    break;
                }

                switch (op)
                {
                    // These operator bytes are skipped with no effect on the list or the path.
                    case 2:
                    case 15:
                    case 16:
                    case 17:
                    case 19:
                    case 20:
                    case 23:
                    case 24:
                    case 25:
                    case 26:
                    case 27:
                    case 29:
                        continue;
                    default:
                        // Every byte below 32 except 0 has its own case, so only 0 and 255 arrive
                        // here, and 0 is ignored.
                        if (op != 255)
                        {
                            continue;
                        }

                        // Byte 255 is followed by a big-endian 32-bit value; the shifts run in
                        // int, so bytes FF FF FF FF give -1 and 00 00 01 00 give 256.
                        if (i + 4 < charString.Length)
                        {
                            operand = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                        }
                        else
                        {
                            operandStack.RemoveDirectory();
                            continue;
                        }

                        operandStack.TestIcon(operand);
                        i += 4;
                        continue;
                    case 28:
                        if (i + 2 < charString.Length)
                        {
                            // Byte 28 is followed by a big-endian 16-bit value cast to short, so
                            // FF 38 gives -200 and 01 00 gives 256.
                            operand = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            operandStack.TestIcon(operand);
                            i += 2;
                            continue;
                        }

                        operandStack.RemoveDirectory();
                        continue;
                    case 1:
                        HorizontalStem(operandStack);
                        continue;
                    case 3:
                        VerticalStem(operandStack);
                        continue;
                    case 4:
                        VerticalMoveTo(operandStack, path, ref firstMove);
                        continue;
                    case 5:
                        RelativeLineTo(operandStack, path);
                        continue;
                    case 6:
                        HorizontalLineTo(operandStack, path);
                        continue;
                    case 7:
                        VerticalLineTo(operandStack, path);
                        continue;
                    case 8:
                        RelativeCurveTo(operandStack, path);
                        continue;
                    case 9:
                        ClosePath(operandStack, path);
                        continue;
                    case 10:
                        CallSubroutine(depth, operandStack, postScriptStack, path, subroutines);
                        continue;
                    case 11:
                        ReturnFromSubroutine();
                        continue;
                    case 12:
                        // Byte 12 is an escape: the next byte selects the operator and i++ skips
                        // it, and an unrecognised second byte is consumed with no effect.
                        if (i + 1 < charString.Length)
                        {
                            switch (charString[i + 1])
                            {
                                case 1:
                                    VerticalStem3(operandStack);
                                    break;
                                case 2:
                                    HorizontalStem3(operandStack);
                                    break;
                                case 6:
                                    StandardEncodingAccent(operandStack, postScriptStack, path, subroutines);
                                    break;
                                case 7:
                                    SideBearingWidth(operandStack, path);
                                    break;
                                case 12:
                                    Divide(operandStack);
                                    break;
                                case 16:
                                    CallOtherSubroutine(operandStack, postScriptStack, path);
                                    break;
                                case 17:
                                    PopFromPostScript(operandStack, postScriptStack);
                                    break;
                                case 33:
                                    SetCurrentPoint(operandStack, path);
                                    break;
                            }

                            i++;
                            continue;
                        }

                        // An escape at the very end of the bytes only triggers RemoveDirectory.
                        operandStack.RemoveDirectory();
                        continue;
                    case 13:
                        HorizontalSideBearingWidth(operandStack, path);
                        continue;
                    case 14:
                        EndChar(operandStack, path);
                        continue;
                    case 18:
                        HorizontalStem(operandStack);
                        continue;
                    case 21:
                        RelativeMoveTo(operandStack, path, ref firstMove);
                        continue;
                    case 22:
                        HorizontalMoveTo(operandStack, path, ref firstMove);
                        continue;
                    case 30:
                        VerticalHorizontalCurveTo(operandStack, path);
                        continue;
                    case 31:
                        break;
                }

                // Every case in the switch continues the loop except 31, so this call is reached
                // only for byte 31.
                HorizontalVerticalCurveTo(operandStack, path);
            }
        }

        /// <summary>
        /// Stem hint values are read and dropped before RemoveDirectory; hints never reach the
        /// path.
        /// </summary>
        private void HorizontalStem(CommandList stack)
        {
            double y = stack.ReplaceToolbar();
            double dy = stack.ReplaceToolbar();
            stack.RemoveDirectory();
        }

        /// <summary>
        /// The three-stem forms read and drop six values in the same way.
        /// </summary>
        private void HorizontalStem3(CommandList stack)
        {
            double y0 = stack.ReplaceToolbar();
            double dy0 = stack.ReplaceToolbar();
            double y1 = stack.ReplaceToolbar();
            double dy1 = stack.ReplaceToolbar();
            double y2 = stack.ReplaceToolbar();
            double dy2 = stack.ReplaceToolbar();
            stack.RemoveDirectory();
        }

        private void VerticalStem(CommandList stack)
        {
            double x = stack.ReplaceToolbar();
            double dx = stack.ReplaceToolbar();
            stack.RemoveDirectory();
        }

        private void VerticalStem3(CommandList stack)
        {
            double x0 = stack.ReplaceToolbar();
            double dx0 = stack.ReplaceToolbar();
            double x1 = stack.ReplaceToolbar();
            double dx1 = stack.ReplaceToolbar();
            double x2 = stack.ReplaceToolbar();
            double dx2 = stack.ReplaceToolbar();
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Gives the number of mask bytes for hintCount hints at one byte per eight: 8 hints give
        /// 1, 9 give 2 and 0 give 0. When DisconnectWindow is above 0, those values are first read
        /// as a vertical stem.
        /// </summary>
        private int HintMask(CommandList stack, ref int hintCount, ref bool firstMove)
        {
            int result = 0;
            if (stack.DisconnectWindow > 0)
            {
                VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                result = (hintCount - 1) / 8 + 1;
            }

            stack.RemoveDirectory();
            return result;
        }

        /// <summary>
        /// Same calculation and steps as HintMask.
        /// </summary>
        private int CounterMask(CommandList stack, ref int hintCount, ref bool firstMove)
        {
            int result = 0;
            if (stack.DisconnectWindow > 0)
            {
                VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                result = (hintCount - 1) / 8 + 1;
            }

            stack.RemoveDirectory();
            return result;
        }

        /// <summary>
        /// Reads the two coordinates and calls RemoveDirectory without moving the path.
        /// </summary>
        private void SetCurrentPoint(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = stack.ReplaceToolbar();
            double x = stack.ReplaceToolbar();
            stack.RemoveDirectory();
        }

        /// <summary>
        /// The first value read is the advance width and is dropped; the second is the x side
        /// bearing, passed to CheckTextFile with y 0.
        /// </summary>
        private void HorizontalSideBearingWidth(CommandList stack, ExtensibleGraphicPath path)
        {
            double width = stack.ReplaceToolbar();
            double sideBearingX = stack.ReplaceToolbar();
            path.CheckTextFile(sideBearingX, 0.0);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Four-value form: the first two values read are the width pair and are dropped, the last
        /// two give the side bearing point.
        /// </summary>
        private void SideBearingWidth(CommandList stack, ExtensibleGraphicPath path)
        {
            double widthY = stack.ReplaceToolbar();
            double widthX = stack.ReplaceToolbar();
            double sideBearingY = stack.ReplaceToolbar();
            double sideBearingX = stack.ReplaceToolbar();
            path.CheckTextFile(sideBearingX, sideBearingY);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// The first value read is y, the second x. During a flex the offset fills the current
        /// flexPoints slot instead of reaching the path; once flexPointIndex is outside 0..6 the
        /// range test sends the move to SaveProcess.
        /// </summary>
        private void RelativeMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double y = stack.ReplaceToolbar();
            double x = stack.ReplaceToolbar();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = x;
                flexPoints[flexPointIndex].Y = y;
            }
            else
            {
                path.SaveProcess(x, y);
            }

            stack.RemoveDirectory();
        }

        /// <summary>
        /// One-value move along x, recorded as (x, 0) during a flex.
        /// </summary>
        private void HorizontalMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double x = stack.ReplaceToolbar();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = (float)x;
                flexPoints[flexPointIndex].Y = 0.0;
            }
            else
            {
                path.SaveProcess(x, 0.0);
            }

            stack.RemoveDirectory();
        }

        /// <summary>
        /// One-value move along y, recorded as (0, y) during a flex.
        /// </summary>
        private void VerticalMoveTo(CommandList stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double y = stack.ReplaceToolbar();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = 0.0;
                flexPoints[flexPointIndex].Y = y;
            }
            else
            {
                path.SaveProcess(0.0, y);
            }

            stack.RemoveDirectory();
        }

        /// <summary>
        /// y is read first and x second, and JoinLine receives them as (x, y).
        /// </summary>
        private void RelativeLineTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = stack.ReplaceToolbar();
            double x = stack.ReplaceToolbar();
            path.JoinLine(x, y);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// One-axis line with the y offset fixed at 0.
        /// </summary>
        private void HorizontalLineTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.ReplaceToolbar();
            path.JoinLine(x, 0.0);
            stack.RemoveDirectory();
        }

        private void VerticalLineTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = stack.ReplaceToolbar();
            path.JoinLine(0.0, y);
        }

        /// <summary>
        /// Six values are read and handed to RemoveTemplate in the opposite order, so the last
        /// value read becomes the first argument and the first read the last.
        /// </summary>
        private void RelativeCurveTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.ReplaceToolbar();
            double y = stack.ReplaceToolbar();
            double x2 = stack.ReplaceToolbar();
            double y2 = stack.ReplaceToolbar();
            double x3 = stack.ReplaceToolbar();
            double y3 = stack.ReplaceToolbar();
            path.RemoveTemplate(y3, x3, y2, x2, y, x);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Six values make a curve while DisconnectWindow is at least 8, then the last two make a
        /// line: 8 values give one curve and a line, 14 give two curves and a line.
        /// </summary>
        private void CurveLine(CommandList stack, ExtensibleGraphicPath path)
        {
            while (stack.DisconnectWindow >= 8)
            {
                double x = stack.OpenContext();
                double y = stack.OpenContext();
                double x2 = stack.OpenContext();
                double y2 = stack.OpenContext();
                double x3 = stack.OpenContext();
                double y3 = stack.OpenContext();
                path.RemoveTemplate(x, y, x2, y2, x3, y3);
            }

            double x4 = stack.OpenContext();
            double y4 = stack.OpenContext();
            path.JoinLine(x4, y4);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Two values make a line while DisconnectWindow is at least 8, then six make the final
        /// curve: 8 values give one line and a curve, 10 give two lines and a curve.
        /// </summary>
        private void LineCurve(CommandList stack, ExtensibleGraphicPath path)
        {
            while (stack.DisconnectWindow >= 8)
            {
                double x = stack.OpenContext();
                double y = stack.OpenContext();
                path.JoinLine(x, y);
            }

            double y2 = stack.OpenContext();
            double x2 = stack.OpenContext();
            double y3 = stack.OpenContext();
            double x3 = stack.OpenContext();
            double y4 = stack.OpenContext();
            double x4 = stack.OpenContext();
            path.RemoveTemplate(y2, x2, y3, x3, y4, x4);
            stack.RemoveDirectory();
        }

        private void VerticalVerticalCurveTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = 0.0;
            // An odd DisconnectWindow means one leading value that applies only to the first
            // curve; it is set back to 0 after each curve.
            if (stack.DisconnectWindow % 2 == 1)
            {
                y = stack.OpenContext();
            }

            while (stack.DisconnectWindow >= 4)
            {
                double x = stack.OpenContext();
                double y2 = stack.OpenContext();
                double x2 = stack.OpenContext();
                double y3 = stack.OpenContext();
                path.RemoveTemplate(y, x, y2, x2, 0.0, y3);
                y = 0.0;
            }

            stack.RemoveDirectory();
        }

        private void HorizontalHorizontalCurveTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = 0.0;
            // An odd DisconnectWindow means one leading value that applies only to the first
            // curve; it is set back to 0 after each curve.
            if (stack.DisconnectWindow % 2 == 1)
            {
                x = stack.OpenContext();
            }

            while (stack.DisconnectWindow >= 4)
            {
                double y = stack.OpenContext();
                double x2 = stack.OpenContext();
                double y2 = stack.OpenContext();
                double x3 = stack.OpenContext();
                path.RemoveTemplate(y, x, x2, y2, x3, 0.0);
                x = 0.0;
            }

            stack.RemoveDirectory();
        }

        /// <summary>
        /// The fourth value read becomes the first offset's y with its x fixed at 0, and the first
        /// value read becomes the end offset's x with its y fixed at 0, so the curve starts
        /// vertical and ends horizontal.
        /// </summary>
        private void VerticalHorizontalCurveTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = stack.ReplaceToolbar();
            double x = stack.ReplaceToolbar();
            double y2 = stack.ReplaceToolbar();
            double x2 = stack.ReplaceToolbar();
            path.RemoveTemplate(0.0, x2, y2, x, y, 0.0);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Mirror of VerticalHorizontalCurveTo: the fourth value read is the first offset's x with
        /// y 0, and the first value read is the end offset's y with x 0, so the curve starts
        /// horizontal and ends vertical.
        /// </summary>
        private void HorizontalVerticalCurveTo(CommandList stack, ExtensibleGraphicPath path)
        {
            double y = stack.ReplaceToolbar();
            double x = stack.ReplaceToolbar();
            double y2 = stack.ReplaceToolbar();
            double x2 = stack.ReplaceToolbar();
            path.RemoveTemplate(x2, 0.0, y2, x, 0.0, y);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// Twelve values drawn as two consecutive six-value curves.
        /// </summary>
        private void Flex(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.OpenContext();
            double y = stack.OpenContext();
            double x2 = stack.OpenContext();
            double y2 = stack.OpenContext();
            double x3 = stack.OpenContext();
            double y3 = stack.OpenContext();
            path.RemoveTemplate(x, y, x2, y2, x3, y3);
            x = stack.OpenContext();
            y = stack.OpenContext();
            x2 = stack.OpenContext();
            y2 = stack.OpenContext();
            x3 = stack.OpenContext();
            y3 = stack.OpenContext();
            path.RemoveTemplate(x, y, x2, y2, x3, y3);
            stack.RemoveDirectory();
        }

        private void HorizontalFlex(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.OpenContext();
            double y = stack.OpenContext();
            double x2 = stack.OpenContext();
            double y2 = stack.OpenContext();
            double x3 = stack.OpenContext();
            double y3 = stack.OpenContext();
            double x4 = stack.OpenContext();
            path.RemoveTemplate(x, 0.0, y, x2, y2, 0.0);
            path.RemoveTemplate(x3, 0.0, y3, -x2, x4, 0.0);
            stack.RemoveDirectory();
        }

        /// <summary>
        /// The five offset pairs are summed to decide how the eleventh value is used. When the x
        /// total outweighs the y total it becomes the final x offset and the final y offset is
        /// -sumY, bringing the end back to the starting height; otherwise the roles swap. Example:
        /// x offsets totalling 40 and y totalling 10 make last the x offset and y6 = -10.
        /// </summary>
        private void Flex1(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.OpenContext();
            double y = stack.OpenContext();
            double x2 = stack.OpenContext();
            double y2 = stack.OpenContext();
            double x3 = stack.OpenContext();
            double y3 = stack.OpenContext();
            double x4 = stack.OpenContext();
            double y4 = stack.OpenContext();
            double x5 = stack.OpenContext();
            double y5 = stack.OpenContext();
            double sumX = x + x2 + x3 + x4 + x5;
            double sumY = y + y2 + y3 + y4 + y5;
            double last = stack.OpenContext();
            double y6 = -sumY;
            double x6 = -sumX;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                x6 = last;
            }
            else
            {
                y6 = last;
            }

            path.RemoveTemplate(x, y, x2, y2, x3, y3);
            path.RemoveTemplate(x4, y4, x5, y5, x6, y6);
            stack.RemoveDirectory();
        }

        private void HorizontalFlex1(CommandList stack, ExtensibleGraphicPath path)
        {
            double x = stack.OpenContext();
            double y = stack.OpenContext();
            double x2 = stack.OpenContext();
            double y2 = stack.OpenContext();
            double x3 = stack.OpenContext();
            double y3 = stack.OpenContext();
            double x4 = stack.OpenContext();
            double y4 = stack.OpenContext();
            double x5 = stack.OpenContext();
            path.RemoveTemplate(x, y, x2, y2, x3, 0.0);
            path.RemoveTemplate(y3, 0.0, x4, y4, x5, -(y + y2 + y4));
            stack.RemoveDirectory();
        }

        /// <summary>
        /// ClosePath and EndChar both come down to the same OpenPlugin call on the path.
        /// </summary>
        private void ClosePath(CommandList stack, ExtensibleGraphicPath path)
        {
            path.OpenPlugin();
        }

        private void EndChar(CommandList stack, ExtensibleGraphicPath path)
        {
            path.OpenPlugin();
        }

        /// <summary>
        /// Draws a composite: the base charstring runs first, then SearchActivity is called with
        /// the accent offset, then the accent charstring runs. Both run from depth 0 with the
        /// shared lists and subroutine dictionary, and nothing is drawn when either charstring is
        /// null.
        /// </summary>
        private void StandardEncodingAccent(CommandList operandStack, CommandList postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            accentDepth++;
            // When the incremented counter reaches 8 the call returns without drawing.
            if (accentDepth >= 8)
            {
                return;
            }

            ReadAccentComponents(operandStack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY);
            if (accentCharString != null && baseCharString != null)
            {
                Execute(baseCharString, 0, operandStack, postScriptStack, path, subroutines);
                path.SearchActivity(accentX, accentY);
                Execute(accentCharString, 0, operandStack, postScriptStack, path, subroutines);
            }

            accentDepth--;
        }

        /// <summary>
        /// All outputs start as zero or null, and with DisconnectWindow below 4 they stay so, which
        /// makes the caller draw nothing. Above 4, values are dropped through OpenContext until
        /// four remain; those are read as accent x, accent y, base code and accent code, and both
        /// codes are cast to int and looked up with TestConfig.
        /// </summary>
        private void ReadAccentComponents(CommandList stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentX = (accentY = 0.0);
            accentCharString = (baseCharString = null);
            if (stack.DisconnectWindow < 4)
            {
                return;
            }

            while (stack.DisconnectWindow >= 5)
            {
                stack.OpenContext();
            }

            accentX = stack.OpenContext();
            accentY = stack.OpenContext();
            baseCode = (int)stack.OpenContext();
            accentCode = (int)stack.OpenContext();
            baseCharString = font.TestConfig(baseCode);
            accentCharString = font.TestConfig(accentCode);
        }

        /// <summary>
        /// Nothing to do: the nested Execute for a subroutine ends when its bytes run out, and
        /// control returns to the caller's loop.
        /// </summary>
        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// Takes the index from the operand list and runs that subroutine's bytes through Execute
        /// with the same lists and path. The dictionary acts as a set of indices in progress: an
        /// index already active returns at once, so a subroutine that reaches itself directly or
        /// through others is cut off instead of recursing without end. Removing the entry
        /// afterwards lets later, non-nested calls to the same index run.
        /// </summary>
        private void CallSubroutine(int depth, CommandList operandStack, CommandList postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> subroutines)
        {
            int subroutineIndex = (int)operandStack.ReplaceToolbar();
            if (subroutines.ContainsKey(subroutineIndex))
            {
                return;
            }

            subroutines[subroutineIndex] = subroutineIndex;
            byte[] subroutine = font.ViewOptions(subroutineIndex);
            if (subroutine != null)
            {
                Execute(subroutine, depth, operandStack, postScriptStack, path, subroutines);
            }

            subroutines.Remove(subroutineIndex);
        }

        /// <summary>
        /// The first value read selects the othersubroutine and the second is read as
        /// argumentCount; each case then reads only the values it needs, and an unknown number
        /// returns with nothing else read.
        /// </summary>
        private void CallOtherSubroutine(CommandList operandStack, CommandList postScriptStack, ExtensibleGraphicPath path)
        {
            int otherSubroutine = (int)operandStack.ReplaceToolbar();
            double argumentCount = operandStack.ReplaceToolbar();
            switch (otherSubroutine)
            {
                default:
                    return;
                case 0:
                    {
                        int endX = (int)operandStack.ReplaceToolbar();
                        int endY = (int)operandStack.ReplaceToolbar();
                        double flexHeight = operandStack.ReplaceToolbar();
                        if (flexPointIndex == 7)
                        {
                            // flexPoints[0] is the reference offset, added to the next point to
                            // give the first curve's opening offset; for example reference (-10,
                            // 5) and point (20, 0) give (10, 5). The other points are used as
                            // stored.
                            double referenceX = flexPoints[0].X;
                            double referenceY = flexPoints[0].Y;
                            double x = referenceX + flexPoints[1].X;
                            double y = referenceY + flexPoints[1].Y;
                            double x2 = flexPoints[2].X;
                            double y2 = flexPoints[2].Y;
                            double x3 = flexPoints[3].X;
                            double y3 = flexPoints[3].Y;
                            path.RemoveTemplate(x, y, x2, y2, x3, y3);
                            x = flexPoints[4].X;
                            y = flexPoints[4].Y;
                            x2 = flexPoints[5].X;
                            y2 = flexPoints[5].Y;
                            x3 = flexPoints[6].X;
                            y3 = flexPoints[6].Y;
                            path.RemoveTemplate(x, y, x2, y2, x3, y3);
                        }

                        inFlex = false;
                        flexPointIndex = 0;
                        postScriptStack.TestIcon(endX);
                        postScriptStack.TestIcon(endY);
                        break;
                    }
                // Starts collecting flex points at slot 0.
                case 1:
                    inFlex = true;
                    flexPointIndex = 0;
                    break;
                // Moves to the next slot after a move has filled the current one; seven of these
                // bring flexPointIndex to 7, which case 0 requires before drawing.
                case 2:
                    flexPointIndex++;
                    break;
                // Hands 3 to postScriptStack so the following pop delivers it to the operand list.
                case 3:
                    postScriptStack.TestIcon(3.0);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from postScriptStack to the operand list; when postScriptStack's
        /// DisconnectWindow is 0, TestIcon receives 0.0 instead, so the operand list always gets
        /// exactly one value.
        /// </summary>
        private void PopFromPostScript(CommandList operandStack, CommandList postScriptStack)
        {
            if (postScriptStack.DisconnectWindow > 0)
            {
                double value = postScriptStack.ReplaceToolbar();
                operandStack.TestIcon(value);
            }
            else
            {
                operandStack.TestIcon(0.0);
            }
        }

        /// <summary>
        /// The logical operators treat any nonzero value as true and hand 1.0 or 0.0 to TestIcon.
        /// </summary>
        private void And(CommandList stack)
        {
            double first = stack.ReplaceToolbar();
            if (stack.ReplaceToolbar() != 0.0 && first != 0.0)
            {
                stack.TestIcon(1.0);
            }
            else
            {
                stack.TestIcon(0.0);
            }
        }

        private void Or(CommandList stack)
        {
            double first = stack.ReplaceToolbar();
            if (stack.ReplaceToolbar() != 0.0 || first != 0.0)
            {
                stack.TestIcon(1.0);
            }
            else
            {
                stack.TestIcon(0.0);
            }
        }

        private void Not(CommandList stack)
        {
            if (stack.ReplaceToolbar() != 0.0)
            {
                stack.TestIcon(0.0);
            }
            else
            {
                stack.TestIcon(1.0);
            }
        }

        private void Equal(CommandList stack)
        {
            double first = stack.ReplaceToolbar();
            if (stack.ReplaceToolbar() == first)
            {
                stack.TestIcon(1.0);
            }
            else
            {
                stack.TestIcon(0.0);
            }
        }

        /// <summary>
        /// Values are read as second, first, valueIfGreater, valueIfNotGreater; with first 3 and
        /// second 5, valueIfNotGreater is the one handed back.
        /// </summary>
        private void IfElse(CommandList stack)
        {
            double second = stack.ReplaceToolbar();
            double first = stack.ReplaceToolbar();
            double valueIfGreater = stack.ReplaceToolbar();
            double valueIfNotGreater = stack.ReplaceToolbar();
            if (first <= second)
            {
                stack.TestIcon(valueIfNotGreater);
            }
            else
            {
                stack.TestIcon(valueIfGreater);
            }
        }

        /// <summary>
        /// The index is read before the value, and an index outside 0..63 drops the value.
        /// </summary>
        private void Put(CommandList stack)
        {
            int index = (int)stack.ReplaceToolbar();
            double value = stack.ReplaceToolbar();
            if (index >= 0 && index < storage.Length)
            {
                storage[index] = value;
            }
        }

        /// <summary>
        /// An index outside 0..63 leads to no TestIcon call, so the list gains nothing in place of
        /// the index it lost.
        /// </summary>
        private void Get(CommandList stack)
        {
            int index = (int)stack.ReplaceToolbar();
            if (index >= 0 && index < storage.Length)
            {
                stack.TestIcon(storage[index]);
            }
        }

        private void Abs(CommandList stack)
        {
            double value = stack.ReplaceToolbar();
            stack.TestIcon(Math.Abs(value));
        }

        private void Add(CommandList stack)
        {
            double second = stack.ReplaceToolbar();
            double first = stack.ReplaceToolbar();
            stack.TestIcon(first + second);
        }

        private void Subtract(CommandList stack)
        {
            double second = stack.ReplaceToolbar();
            double first = stack.ReplaceToolbar();
            stack.TestIcon(first - second);
        }

        /// <summary>
        /// The divisor is read first; a zero divisor yields 0 rather than an infinity, so 10 and 0
        /// give 0 while 10 and 4 give 2.5.
        /// </summary>
        private void Divide(CommandList stack)
        {
            double divisor = stack.ReplaceToolbar();
            double dividend = stack.ReplaceToolbar();
            if (divisor == 0.0)
            {
                stack.TestIcon(0.0);
            }
            else
            {
                stack.TestIcon(dividend / divisor);
            }
        }

        private void Negate(CommandList stack)
        {
            double value = stack.ReplaceToolbar();
            stack.TestIcon(-value);
        }

        /// <summary>
        /// The result lies in (0, 1]: a zero draw is replaced by 1. A new Random is created on each
        /// call.
        /// </summary>
        private void PushRandom(CommandList stack)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0.0)
            {
                value = 1.0;
            }

            stack.TestIcon(value);
        }

        private void Multiply(CommandList stack)
        {
            double second = stack.ReplaceToolbar();
            double first = stack.ReplaceToolbar();
            stack.TestIcon(first * second);
        }

        /// <summary>
        /// A negative input is clamped to 0, so the result is 0 rather than NaN.
        /// </summary>
        private void Sqrt(CommandList stack)
        {
            double value = stack.ReplaceToolbar();
            if (value < 0.0)
            {
                value = 0.0;
            }

            stack.TestIcon((float)Math.Sqrt(value));
        }

        private void Drop(CommandList stack)
        {
            double value = stack.ReplaceToolbar();
        }

        private void Exchange(CommandList stack)
        {
            double second = stack.ReplaceToolbar();
            double first = stack.ReplaceToolbar();
            stack.TestIcon(second);
            stack.TestIcon(first);
        }

        /// <summary>
        /// Copies the element at DisconnectWindow - index - 1; an index outside
        /// 0..DisconnectWindow-1 is treated as 0. With three values left and index 1, element 1 is
        /// copied.
        /// </summary>
        private void Index(CommandList stack)
        {
            int index = (int)stack.ReplaceToolbar();
            if (index < 0 || index >= stack.DisconnectWindow)
            {
                index = 0;
            }

            stack.TestIcon(stack[stack.DisconnectWindow - index - 1]);
        }

        /// <summary>
        /// Shift is read before count, and a count of zero or less leaves the list untouched.
        /// </summary>
        private void Roll(CommandList stack)
        {
            int shift = (int)stack.ReplaceToolbar();
            int count = (int)stack.ReplaceToolbar();
            if (count > 0)
            {
                stack.FindXmlFile(count, shift);
            }
        }

        private void Duplicate(CommandList stack)
        {
            stack.TestIcon(stack.OpenPlugin());
        }
    }
}
