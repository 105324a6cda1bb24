/*
 * Turns Type 1 font charstrings into glyph outlines. ClosePartition fetches a glyph's bytes from
 * the font program and resets the per-glyph state. It then runs ExecuteCharString, which decodes
 * numbers onto an operand stack and sends each operator byte to a handler that reads its operands
 * and adds moves, lines and curves to a GraphicPath. Subroutine calls and accented characters
 * re-enter ExecuteCharString with the same operand stack, other-subroutine result stack and
 * active-subroutine set. Flex points are gathered in instance fields across several operators
 * before they become two curves, and the finished path is scaled by the reciprocal of the font
 * program's AllocateQueue.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds interpreter state in fields that are reused from one glyph to the next, so one
    /// instance should not interpret two glyphs at the same time.
    /// </summary>
    internal class ClientResolver
    {
        /// <summary>
        /// Counts nested accented-character operators; AccentedCharacter only builds the accent
        /// while this stays below 8, which bounds how deep accents can nest.
        /// </summary>
        private int accentDepth;

        private byte[] scratchBuffer;

        /// <summary>
        /// Supplies glyph charstrings (EditPackage), accent component charstrings
        /// (BatchBuildCondition), subroutine bytes (CloneMethod) and the AllocateQueue divisor used
        /// to scale the finished outline.
        /// </summary>
        private OptionsSerializer fontProgram;

        /// <summary>
        /// Subroutine numbers on the current call chain. CallSubroutine skips a number that is
        /// already present, so a subroutine that calls itself directly or through others cannot
        /// recurse without end.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;

        /// <summary>
        /// Sixty-four slots written by Put and read by Get. ClosePartition does not clear them, so
        /// values survive from one glyph to the next.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// Set by other-subroutine 1 and cleared by other-subroutine 0. While it is set, the move
        /// operators record their offsets in flexPoints instead of moving the path.
        /// </summary>
        private bool inFlex;

        /// <summary>
        /// Seven offsets collected during flex. Slot 0 is a reference offset that is added to slot
        /// 1; slots 1 to 6 become the control and end points of the two flex curves.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Slot that the next flex move fills. Other-subroutine 2 advances it, and the curves are
        /// only built when it has reached exactly 7.
        /// </summary>
        private int flexPointIndex;

        /// <summary>
        /// Allocates the working arrays once, so each glyph reuses them instead of allocating new
        /// ones.
        /// </summary>
        internal ClientResolver(OptionsSerializer fontProgram)
        {
            this.fontProgram = fontProgram;
            scratchBuffer = new byte[32];
            transientArray = new double[64];
            flexPoints = new PdfPoint[7];
            this.activeSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline for one glyph code. Codes of 256 and above, and codes whose
        /// EditPackage result is null, give a GlyphDefinition with no path added.
        /// </summary>
        internal GlyphDefinition ClosePartition(int glyphCode)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            if (glyphCode >= 256)
            {
                return glyphDefinition;
            }
            byte[] charString = fontProgram.EditPackage(glyphCode);
            if (charString != null)
            {
                // Resets the subroutine set, accent depth and flex state so that nothing left from
                // the previous glyph changes this one. The transient array is deliberately left as
                // it is.
                this.activeSubroutines.Clear();
                accentDepth = 0;
                inFlex = false;
                flexPointIndex = 0;
                // Seeds the path with an item whose command is 1 and whose two coordinates are
                // zero, before any charstring operator runs.
                GraphicPathItem graphicPathItem = new GraphicPathItem();
                graphicPathItem.ItemCommand = 1;
                graphicPathItem.Points = new double[2];
                GraphicPath graphicPath = new GraphicPath(graphicPathItem);
                // Each glyph gets a fresh operand stack and a fresh other-subroutine result stack;
                // subroutine and accent calls later share these same two objects.
                RegistrySettings operands = new RegistrySettings();
                RegistrySettings otherStack = new RegistrySettings();
                ExecuteCharString(charString, 0, operands, otherStack, graphicPath, this.activeSubroutines);
                // Charstring coordinates are in font units, so the path is scaled by
                // 1/AllocateQueue on both axes; for example, with AllocateQueue 1000 a point at
                // 500 ends up at 0.5.
                PdfMatrix graphicsMatrix = new PdfMatrix(1.0 / (double)this.fontProgram.AllocateQueue, 0.0, 0.0, 1.0 / (double)this.fontProgram.AllocateQueue, 0.0, 0.0);
                graphicPath.DisposeBookmark(graphicsMatrix);
                glyphDefinition.ListAssembly.Add(graphicPath);
            }
            return glyphDefinition;
        }

        /// <summary>
        /// Walks the bytes once from left to right. Bytes 32 to 255 and 28 push numbers; the
        /// remaining codes either call a handler or are passed over. Handlers read from the shared
        /// operands, so values pushed by one call can be used by operators in a subroutine or
        /// accent call.
        /// </summary>
        private void ExecuteCharString(byte[] charString, int callDepth, RegistrySettings operands, RegistrySettings otherStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
        {
            // Passed by reference to the move handlers, which accept it without reading or
            // changing it.
            bool firstMove = true;
            int code = 0;
            double value = 0.0;
            for (int i = 0; i < charString.Length; i++)
            {
                code = charString[i];
                // Single-byte number: the value is the byte minus 139, giving -107 to 107. Byte 32
                // gives -107 and byte 139 gives 0.
                if (code >= 32 && code <= 246)
                {
                    value = code - 139;
                    operands.DetachPackage(value);
                    continue;
                }
                // Two-byte positive number covering 108 to 1131. For example, byte 248 followed by
                // 10 gives (1 * 256) + 10 + 108 = 374.
                if (code >= 247 && code <= 250)
                {
                    // If the second byte is missing, the operand stack is cleared and the rest of
                    // the charstring is ignored.
                    if (i + 1 >= charString.Length)
                    {
                        operands.AllocateTextFile();
                        break;
                    }
                    int nextByte = charString[i + 1];
                    value = (code - 247) * 256 + nextByte + 108;
                    operands.DetachPackage(value);
                    i++;
                    continue;
                }
                // Two-byte negative number covering -108 to -1131. For example, byte 251 followed
                // by 0 gives -108, and byte 254 followed by 255 gives -(3 * 256) - 255 - 108 =
                // -1131.
                if (code >= 251 && code <= 254)
                {
                    if (i + 1 >= charString.Length)
                    {
                        operands.AllocateTextFile();
                        break;
                    }
                    int nextByte = charString[i + 1];
                    value = -(code - 251) * 256 - nextByte - 108;
                    operands.DetachPackage(value);
                    i++;
                    continue;
                }
                switch (code)
                {
                    // These codes are passed over without touching the operand stack, so any
                    // numbers pushed before them remain for the next operator that reads operands.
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
                        break;
                    // Four-byte big-endian signed integer. Because the top byte is shifted into
                    // the sign bit of an int, the bytes FF FF FF FE give -2, not a large positive
                    // value.
                    case 255:
                        if (i + 4 < charString.Length)
                        {
                            value = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                        }
                        else
                        {
                            operands.AllocateTextFile();
                            break;
                        }
                        operands.DetachPackage(value);
                        i += 4;
                        break;
                    // Two-byte signed value: the short cast makes 0x80 0x00 become -32768 and 0x00
                    // 0x64 become 100.
                    case 28:
                        if (i + 2 < charString.Length)
                        {
                            value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            operands.DetachPackage(value);
                            i += 2;
                        }
                        else
                        {
                            operands.AllocateTextFile();
                        }
                        break;
                    // Hint operators only read and discard their operands; hints do not affect the
                    // outline that is produced.
                    case 1:
                        HorizontalStem(operands);
                        break;
                    case 3:
                        VerticalStem(operands);
                        break;
                    case 4:
                        VerticalMoveTo(operands, path, ref firstMove);
                        break;
                    case 5:
                        RelativeLineTo(operands, path);
                        break;
                    case 6:
                        HorizontalLineTo(operands, path);
                        break;
                    case 7:
                        VerticalLineTo(operands, path);
                        break;
                    case 8:
                        RelativeCurveTo(operands, path);
                        break;
                    case 9:
                        ClosePath(operands, path);
                        break;
                    case 10:
                        CallSubroutine(callDepth, operands, otherStack, path, subroutinesInUse);
                        break;
                    case 11:
                        Return();
                        break;
                    // Escape code: the following byte selects the operator and is consumed even
                    // when no case matches it, so an unknown escape operator is skipped together
                    // with its selector byte.
                    case 12:
                        if (i + 1 < charString.Length)
                        {
                            switch (charString[i + 1])
                            {
                                case 1:
                                    VerticalStem3(operands);
                                    break;
                                case 2:
                                    HorizontalStem3(operands);
                                    break;
                                case 6:
                                    AccentedCharacter(operands, otherStack, path, subroutinesInUse);
                                    break;
                                case 7:
                                    SideBearingWidth(operands, path);
                                    break;
                                case 12:
                                    Divide(operands);
                                    break;
                                case 16:
                                    CallOtherSubroutine(operands, otherStack, path);
                                    break;
                                case 17:
                                    Pop(operands, otherStack);
                                    break;
                                case 33:
                                    SetCurrentPoint(operands, path);
                                    break;
                            }
                            i++;
                        }
                        else
                        {
                            operands.AllocateTextFile();
                        }
                        break;
                    case 13:
                        HorizontalSideBearingWidth(operands, path);
                        break;
                    case 14:
                        EndCharacter(operands, path);
                        break;
                    // Code 18 shares the handler used for code 1.
                    case 18:
                        HorizontalStem(operands);
                        break;
                    case 21:
                        RelativeMoveTo(operands, path, ref firstMove);
                        break;
                    case 22:
                        HorizontalMoveTo(operands, path, ref firstMove);
                        break;
                    case 30:
                        VerticalHorizontalCurveTo(operands, path);
                        break;
                    case 31:
                        HorizontalVerticalCurveTo(operands, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads two values and then clears the stack; the values are not used.
        /// </summary>
        private void HorizontalStem(RegistrySettings operands)
        {
            double y = operands.HideCommand();
            double height = operands.HideCommand();
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads the six values of three stems and then clears the stack; the values are not used.
        /// </summary>
        private void HorizontalStem3(RegistrySettings operands)
        {
            double y0 = operands.HideCommand();
            double height0 = operands.HideCommand();
            double y1 = operands.HideCommand();
            double height1 = operands.HideCommand();
            double y2 = operands.HideCommand();
            double height2 = operands.HideCommand();
            operands.AllocateTextFile();
        }

        private void VerticalStem(RegistrySettings operands)
        {
            double x = operands.HideCommand();
            double width = operands.HideCommand();
            operands.AllocateTextFile();
        }

        private void VerticalStem3(RegistrySettings operands)
        {
            double x0 = operands.HideCommand();
            double width0 = operands.HideCommand();
            double x1 = operands.HideCommand();
            double width1 = operands.HideCommand();
            double x2 = operands.HideCommand();
            double width2 = operands.HideCommand();
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Returns how many mask bytes follow for stemCount stems, rounding up to whole bytes. For
        /// example, 9 stems give (9 - 1) / 8 + 1 = 2 and 8 stems give 1; a stemCount of 0 gives 0.
        /// Any operands still present are first read as a vertical stem, and the stack is then
        /// cleared.
        /// </summary>
        private int HintMask(RegistrySettings operands, ref int stemCount, ref bool hintsDeclared)
        {
            int maskLength = 0;
            if (operands.CopyNetwork > 0)
            {
                VerticalStem(operands);
            }
            if (stemCount > 0)
            {
                maskLength = (stemCount - 1) / 8 + 1;
            }
            operands.AllocateTextFile();
            return maskLength;
        }

        /// <summary>
        /// Works the same way as HintMask: the byte length is ceil(stemCount / 8), and remaining
        /// operands are read as a stem before the stack is cleared.
        /// </summary>
        private int CounterMask(RegistrySettings operands, ref int stemCount, ref bool hintsDeclared)
        {
            int maskLength = 0;
            if (operands.CopyNetwork > 0)
            {
                VerticalStem(operands);
            }
            if (stemCount > 0)
            {
                maskLength = (stemCount - 1) / 8 + 1;
            }
            operands.AllocateTextFile();
            return maskLength;
        }

        /// <summary>
        /// Reads y and then x and clears the stack; the path's current point is not changed.
        /// </summary>
        private void SetCurrentPoint(RegistrySettings operands, GraphicPath path)
        {
            double y = operands.HideCommand();
            double x = operands.HideCommand();
            operands.AllocateTextFile();
        }

        /// <summary>
        /// The first value read is the width and is discarded; the second is the x side bearing,
        /// which is passed to FreeWindow with y 0 to set where the outline starts.
        /// </summary>
        private void HorizontalSideBearingWidth(RegistrySettings operands, GraphicPath path)
        {
            operands.HideCommand();
            double sideBearingX = operands.HideCommand();
            path.FreeWindow(sideBearingX, 0.0);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Of the four values read, the first is discarded and widthX is not used; the last two are
        /// the side bearings passed to FreeWindow as (x, y).
        /// </summary>
        private void SideBearingWidth(RegistrySettings operands, GraphicPath path)
        {
            operands.HideCommand();
            double widthX = operands.HideCommand();
            double sideBearingY = operands.HideCommand();
            double sideBearingX = operands.HideCommand();
            path.FreeWindow(sideBearingX, sideBearingY);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// The first value read is dy and the second is dx. During flex, the offset goes into the
        /// current flex slot instead of the path, and out-of-range slots fall through to a normal
        /// move.
        /// </summary>
        private void RelativeMoveTo(RegistrySettings operands, GraphicPath path, ref bool firstMove)
        {
            double dy = operands.HideCommand();
            double dx = operands.HideCommand();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = dx;
                flexPoints[flexPointIndex].Y = dy;
            }
            else
            {
                path.ExtractResource(dx, dy);
            }
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Horizontal move with dy fixed at 0; during flex it fills the current flex slot in the
        /// same way as RelativeMoveTo.
        /// </summary>
        private void HorizontalMoveTo(RegistrySettings operands, GraphicPath path, ref bool firstMove)
        {
            double dx = operands.HideCommand();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = (float)dx;
                flexPoints[flexPointIndex].Y = 0.0;
            }
            else
            {
                path.ExtractResource(dx, 0.0);
            }
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Vertical move with dx fixed at 0; during flex it fills the current flex slot in the same
        /// way as RelativeMoveTo.
        /// </summary>
        private void VerticalMoveTo(RegistrySettings operands, GraphicPath path, ref bool firstMove)
        {
            double dy = operands.HideCommand();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = 0.0;
                flexPoints[flexPointIndex].Y = dy;
            }
            else
            {
                path.ExtractResource(0.0, dy);
            }
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads dy first and then dx, and passes them to ClearDialog as a relative line.
        /// </summary>
        private void RelativeLineTo(RegistrySettings operands, GraphicPath path)
        {
            double dy = operands.HideCommand();
            double dx = operands.HideCommand();
            path.ClearDialog(dx, dy);
            operands.AllocateTextFile();
        }

        private void HorizontalLineTo(RegistrySettings operands, GraphicPath path)
        {
            double dx = operands.HideCommand();
            path.ClearDialog(dx, 0.0);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Passes a vertical offset to ClearDialog as a line with dx 0. The operand stack is not
        /// cleared here, so any values left below dy remain for the next operator.
        /// </summary>
        private void VerticalLineTo(RegistrySettings operands, GraphicPath path)
        {
            double dy = operands.HideCommand();
            path.ClearDialog(0.0, dy);
        }

        /// <summary>
        /// Reads six values, last coordinate first, so the curve receives them in the order they
        /// were pushed: first control point, second control point, end point.
        /// </summary>
        private void RelativeCurveTo(RegistrySettings operands, GraphicPath path)
        {
            double dy3 = operands.HideCommand();
            double dx3 = operands.HideCommand();
            double dy2 = operands.HideCommand();
            double dx2 = operands.HideCommand();
            double dy1 = operands.HideCommand();
            double dx1 = operands.HideCommand();
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Takes values from operands with ClosePartition, six at a time, while at least eight
        /// remain, building one curve each time; the last two values form a line. With eight values
        /// this gives one curve followed by one line.
        /// </summary>
        private void CurveLine(RegistrySettings operands, GraphicPath path)
        {
            while (operands.CopyNetwork >= 8)
            {
                double dx1 = operands.ClosePartition();
                double dy1 = operands.ClosePartition();
                double dx2 = operands.ClosePartition();
                double dy2 = operands.ClosePartition();
                double dx3 = operands.ClosePartition();
                double dy3 = operands.ClosePartition();
                path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double lineDx = operands.ClosePartition();
            double lineDy = operands.ClosePartition();
            path.ClearDialog(lineDx, lineDy);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Takes pairs as lines while at least eight values remain, then one curve from the next
        /// six. With ten values this gives two lines and then one curve.
        /// </summary>
        private void LineCurve(RegistrySettings operands, GraphicPath path)
        {
            while (operands.CopyNetwork >= 8)
            {
                double lineDx = operands.ClosePartition();
                double lineDy = operands.ClosePartition();
                path.ClearDialog(lineDx, lineDy);
            }
            double dx1 = operands.ClosePartition();
            double dy1 = operands.ClosePartition();
            double dx2 = operands.ClosePartition();
            double dy2 = operands.ClosePartition();
            double dx3 = operands.ClosePartition();
            double dy3 = operands.ClosePartition();
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// An odd count means the first value is the starting dx of the first curve only. Each
        /// following group of four gives a curve that starts vertically with an end dx of 0. Fewer
        /// than four values left over are discarded when the stack is cleared.
        /// </summary>
        private void VerticalVerticalCurveTo(RegistrySettings operands, GraphicPath path)
        {
            double dx1 = 0.0;
            if (operands.CopyNetwork % 2 == 1)
            {
                dx1 = operands.ClosePartition();
            }
            while (operands.CopyNetwork >= 4)
            {
                double dya = operands.ClosePartition();
                double dxb = operands.ClosePartition();
                double dyb = operands.ClosePartition();
                double dyc = operands.ClosePartition();
                path.RebuildSymbol(dx1, dya, dxb, dyb, 0.0, dyc);
                dx1 = 0.0;
            }
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Mirror image of VerticalVerticalCurveTo: an odd leading value is the first curve's
        /// starting dy, and each group of four gives a curve that ends with an end dy of 0.
        /// </summary>
        private void HorizontalHorizontalCurveTo(RegistrySettings operands, GraphicPath path)
        {
            double dy1 = 0.0;
            if (operands.CopyNetwork % 2 == 1)
            {
                dy1 = operands.ClosePartition();
            }
            while (operands.CopyNetwork >= 4)
            {
                double dxa = operands.ClosePartition();
                double dxb = operands.ClosePartition();
                double dyb = operands.ClosePartition();
                double dxc = operands.ClosePartition();
                path.RebuildSymbol(dxa, dy1, dxb, dyb, dxc, 0.0);
                dy1 = 0.0;
            }
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads four values, last first. The curve starts vertically (first control offset 0, dy1)
        /// and ends horizontally (end offset dx3, 0).
        /// </summary>
        private void VerticalHorizontalCurveTo(RegistrySettings operands, GraphicPath path)
        {
            double dx3 = operands.HideCommand();
            double dy2 = operands.HideCommand();
            double dx2 = operands.HideCommand();
            double dy1 = operands.HideCommand();
            path.RebuildSymbol(0.0, dy1, dx2, dy2, dx3, 0.0);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads four values, last first. The curve starts horizontally (dx1, 0) and ends
        /// vertically (0, dy3).
        /// </summary>
        private void HorizontalVerticalCurveTo(RegistrySettings operands, GraphicPath path)
        {
            double dy3 = operands.HideCommand();
            double dy2 = operands.HideCommand();
            double dx2 = operands.HideCommand();
            double dx1 = operands.HideCommand();
            path.RebuildSymbol(dx1, 0.0, dx2, dy2, 0.0, dy3);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads twelve values from operands with ClosePartition and turns them into two
        /// consecutive curves of six values each.
        /// </summary>
        private void Flex(RegistrySettings operands, GraphicPath path)
        {
            double dx1 = operands.ClosePartition();
            double dy1 = operands.ClosePartition();
            double dx2 = operands.ClosePartition();
            double dy2 = operands.ClosePartition();
            double dx3 = operands.ClosePartition();
            double dy3 = operands.ClosePartition();
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = operands.ClosePartition();
            dy1 = operands.ClosePartition();
            dx2 = operands.ClosePartition();
            dy2 = operands.ClosePartition();
            dx3 = operands.ClosePartition();
            dy3 = operands.ClosePartition();
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads seven values to make two curves. In the first curve only the second control point
        /// has a y offset (dy2); in the second curve every y offset is 0.
        /// </summary>
        private void HorizontalFlex(RegistrySettings operands, GraphicPath path)
        {
            double dx1 = operands.ClosePartition();
            double dx2 = operands.ClosePartition();
            double dy2 = operands.ClosePartition();
            double dx3 = operands.ClosePartition();
            double dx4 = operands.ClosePartition();
            double dx5 = operands.ClosePartition();
            double dx6 = operands.ClosePartition();
            path.RebuildSymbol(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.RebuildSymbol(dx4, 0.0, dx5, 0.0, dx6, 0.0);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Ten values make five offsets, and an eleventh is the last delta. It goes to x when
        /// |sumX| &gt; |sumY| and to y otherwise, so ties go to y. For example, sums of 100 and 20
        /// give dx6 = lastDelta and dy6 = 0.
        /// </summary>
        private void Flex1(RegistrySettings operands, GraphicPath path)
        {
            double dx1 = operands.ClosePartition();
            double dy1 = operands.ClosePartition();
            double dx2 = operands.ClosePartition();
            double dy2 = operands.ClosePartition();
            double dx3 = operands.ClosePartition();
            double dy3 = operands.ClosePartition();
            double dx4 = operands.ClosePartition();
            double dy4 = operands.ClosePartition();
            double dx5 = operands.ClosePartition();
            double dy5 = operands.ClosePartition();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double lastDelta = operands.ClosePartition();
            double dx6 = 0.0;
            double dy6 = 0.0;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = lastDelta;
            }
            else
            {
                dy6 = lastDelta;
            }
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            path.RebuildSymbol(dx4, dy4, dx5, dy5, dx6, dy6);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Reads nine values to make two curves. The first curve ends with a y offset of 0, and the
        /// second starts and ends with a y offset of 0.
        /// </summary>
        private void HorizontalFlex1(RegistrySettings operands, GraphicPath path)
        {
            double dx1 = operands.ClosePartition();
            double dy1 = operands.ClosePartition();
            double dx2 = operands.ClosePartition();
            double dy2 = operands.ClosePartition();
            double dx3 = operands.ClosePartition();
            double dx4 = operands.ClosePartition();
            double dx5 = operands.ClosePartition();
            double dy5 = operands.ClosePartition();
            double dx6 = operands.ClosePartition();
            path.RebuildSymbol(dx1, dy1, dx2, dy2, dx3, 0.0);
            path.RebuildSymbol(dx4, 0.0, dx5, dy5, dx6, 0.0);
            operands.AllocateTextFile();
        }

        /// <summary>
        /// Closes the current subpath through PrintView. The operand stack is left as it is.
        /// </summary>
        private void ClosePath(RegistrySettings operands, GraphicPath path)
        {
            path.PrintView();
        }

        /// <summary>
        /// Calls the same PrintView as ClosePath. ExecuteCharString keeps reading any bytes that
        /// follow.
        /// </summary>
        private void EndCharacter(RegistrySettings operands, GraphicPath path)
        {
            path.PrintView();
        }

        /// <summary>
        /// Draws the base charstring, then calls DisposeNetwork with the accent offset, then draws
        /// the accent charstring, all into the same path. Both run with call depth 0 and share the
        /// operand stack and subroutine set. Nothing is drawn if either component is missing.
        /// </summary>
        private void AccentedCharacter(RegistrySettings operands, RegistrySettings otherStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
        {
            this.accentDepth++;
            if (this.accentDepth < 8)
            {
                ReadAccentComponents(operands, out var accentCharString, out var baseCharString, out var accentX, out var accentY);
                if (accentCharString != null && baseCharString != null)
                {
                    ExecuteCharString(baseCharString, 0, operands, otherStack, path, subroutinesInUse);
                    path.DisposeNetwork(accentX, accentY);
                    ExecuteCharString(accentCharString, 0, operands, otherStack, path, subroutinesInUse);
                }
                this.accentDepth--;
            }
        }

        /// <summary>
        /// Needs at least four values. Values are removed from the front with ClosePartition until
        /// four remain, and those four are read in order as accentX, accentY, base code and accent
        /// code. With five values a, b, c, d and e, a is dropped and b becomes accentX. With fewer
        /// than four, both charstrings stay null.
        /// </summary>
        private void ReadAccentComponents(RegistrySettings operands, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentX = (accentY = 0.0);
            accentCharString = (baseCharString = null);
            if (operands.CopyNetwork >= 4)
            {
                while (operands.CopyNetwork >= 5)
                {
                    double skipped = operands.ClosePartition();
                }
                accentX = operands.ClosePartition();
                accentY = operands.ClosePartition();
                baseCode = (int)operands.ClosePartition();
                accentCode = (int)operands.ClosePartition();
                baseCharString = this.fontProgram.BatchBuildCondition(baseCode);
                accentCharString = this.fontProgram.BatchBuildCondition(accentCode);
            }
        }

        /// <summary>
        /// Has no effect; a subroutine's execution ends when ExecuteCharString reaches the end of
        /// its bytes.
        /// </summary>
        private void Return()
        {
        }

        /// <summary>
        /// Takes the subroutine number from the operands and runs that subroutine's bytes against
        /// the same operand stack and path. The number is added to the in-use set before the call
        /// and removed afterwards. A number already on the chain is skipped, and a null subroutine
        /// runs nothing but still consumes its number.
        /// </summary>
        private void CallSubroutine(int callDepth, RegistrySettings operands, RegistrySettings otherStack, GraphicPath path, Dictionary<int, int> subroutinesInUse)
        {
            int subroutineNumber = (int)operands.HideCommand();
            if (!subroutinesInUse.ContainsKey(subroutineNumber))
            {
                subroutinesInUse[subroutineNumber] = subroutineNumber;
                byte[] subroutine = this.fontProgram.CloneMethod(subroutineNumber);
                if (subroutine != null)
                {
                    ExecuteCharString(subroutine, callDepth, operands, otherStack, path, subroutinesInUse);
                }
                // Removing the number once the call returns lets the same subroutine be called
                // again later, either in sequence or from a different branch.
                bool removed = subroutinesInUse.Remove(subroutineNumber);
            }
        }

        /// <summary>
        /// The first value read selects the other-subroutine and the second is its argument count,
        /// which is not used to remove arguments. For numbers other than 0 to 3, any arguments stay
        /// on the operand stack.
        /// </summary>
        private void CallOtherSubroutine(RegistrySettings operands, RegistrySettings otherStack, GraphicPath path)
        {
            int otherSubroutine = (int)operands.HideCommand();
            double argumentCount = operands.HideCommand();
            switch (otherSubroutine)
            {
                // Ends flex. Three more values are read as endX, endY and flexHeight. When all
                // seven flex slots are filled, two curves are built; the first curve's first
                // control point is slot 0 plus slot 1. endX and endY are then pushed on
                // otherStack, so the Pop operators that follow can return them.
                case 0:
                    {
                        int endX = (int)operands.HideCommand();
                        int endY = (int)operands.HideCommand();
                        double flexHeight = operands.HideCommand();
                        // If fewer than seven points were collected, no curves are added, but flex
                        // mode is still reset and the end point is still pushed.
                        if (flexPointIndex == 7)
                        {
                            double referenceX = flexPoints[0].X;
                            double referenceY = flexPoints[0].Y;
                            double x = referenceX + flexPoints[1].X;
                            double y = referenceY + flexPoints[1].Y;
                            double x2 = flexPoints[2].X;
                            double y2 = flexPoints[2].Y;
                            double x3 = flexPoints[3].X;
                            double y3 = flexPoints[3].Y;
                            path.RebuildSymbol(x, y, x2, y2, x3, y3);
                            x = flexPoints[4].X;
                            y = flexPoints[4].Y;
                            x2 = flexPoints[5].X;
                            y2 = flexPoints[5].Y;
                            x3 = flexPoints[6].X;
                            y3 = flexPoints[6].Y;
                            path.RebuildSymbol(x, y, x2, y2, x3, y3);
                        }
                        inFlex = false;
                        flexPointIndex = 0;
                        otherStack.DetachPackage(endX);
                        otherStack.DetachPackage(endY);
                        break;
                    }
                // Starts flex: the move operators that follow fill flexPoints from slot 0 instead
                // of moving the path.
                case 1:
                    inFlex = true;
                    flexPointIndex = 0;
                    break;
                // Advances to the next flex slot; each move in a flex sequence is followed by this
                // call.
                case 2:
                    flexPointIndex++;
                    break;
                // Pushes 3 so that the Pop which follows returns 3 to the charstring.
                case 3:
                    otherStack.DetachPackage(3.0);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the other-subroutine results onto the operand stack. When no result
        /// is available it pushes 0, so the charstring always receives a value.
        /// </summary>
        private void Pop(RegistrySettings operands, RegistrySettings otherStack)
        {
            if (otherStack.CopyNetwork > 0)
            {
                double value = otherStack.HideCommand();
                operands.DetachPackage(value);
            }
            else
            {
                operands.DetachPackage(0.0);
            }
        }

        /// <summary>
        /// Pushes 1 when both values are non-zero and 0 otherwise; for example, 3 and 0 give 0.
        /// </summary>
        private void And(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            if (first != 0.0 && second != 0.0)
            {
                operands.DetachPackage(1.0);
            }
            else
            {
                operands.DetachPackage(0.0);
            }
        }

        /// <summary>
        /// Pushes 1 when either value is non-zero; only 0 and 0 give 0.
        /// </summary>
        private void Or(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            if (first != 0.0 || second != 0.0)
            {
                operands.DetachPackage(1.0);
            }
            else
            {
                operands.DetachPackage(0.0);
            }
        }

        /// <summary>
        /// Logical inversion: any non-zero value gives 0, and 0 gives 1.
        /// </summary>
        private void Not(RegistrySettings operands)
        {
            double value = operands.HideCommand();
            if (value != 0.0)
            {
                operands.DetachPackage(0.0);
            }
            else
            {
                operands.DetachPackage(1.0);
            }
        }

        /// <summary>
        /// Exact floating-point comparison; pushes 1 when the values are equal and 0 otherwise.
        /// </summary>
        private void Equal(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            if (first == second)
            {
                operands.DetachPackage(1.0);
            }
            else
            {
                operands.DetachPackage(0.0);
            }
        }

        /// <summary>
        /// Reads four values, top first. For example, with 7, 9, 3 and 5 pushed in that order:
        /// second = 5, first = 3, whenGreater = 9 and whenNotGreater = 7. Since 3 &lt;= 5, it
        /// pushes 7.
        /// </summary>
        private void IfElse(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            double whenGreater = operands.HideCommand();
            double whenNotGreater = operands.HideCommand();
            if (first <= second)
            {
                operands.DetachPackage(whenNotGreater);
            }
            else
            {
                operands.DetachPackage(whenGreater);
            }
        }

        /// <summary>
        /// Reads the index first and then the value. An index outside 0 to 63 discards the value
        /// and leaves the array unchanged.
        /// </summary>
        private void Put(RegistrySettings operands)
        {
            int index = (int)operands.HideCommand();
            double value = operands.HideCommand();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        /// <summary>
        /// Pushes the stored slot value. For an index outside 0 to 63 nothing is pushed, so the
        /// stack ends up one value shorter.
        /// </summary>
        private void Get(RegistrySettings operands)
        {
            int index = (int)operands.HideCommand();
            if (index >= 0 && index < transientArray.Length)
            {
                operands.DetachPackage(transientArray[index]);
            }
        }

        private void Abs(RegistrySettings operands)
        {
            double value = operands.HideCommand();
            operands.DetachPackage(Math.Abs(value));
        }

        private void Add(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            operands.DetachPackage(first + second);
        }

        /// <summary>
        /// Subtracts the top value from the one beneath it; for example, with 10 and 4 pushed, it
        /// pushes 6.
        /// </summary>
        private void Subtract(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            operands.DetachPackage(first - second);
        }

        /// <summary>
        /// The top value is the divisor: with 10 and 4 pushed, it pushes 2.5. A divisor of 0 pushes
        /// 0 instead of an infinity.
        /// </summary>
        private void Divide(RegistrySettings operands)
        {
            double divisor = operands.HideCommand();
            double dividend = operands.HideCommand();
            if (divisor == 0.0)
            {
                operands.DetachPackage(0.0);
            }
            else
            {
                operands.DetachPackage(dividend / divisor);
            }
        }

        private void Negate(RegistrySettings operands)
        {
            double value = operands.HideCommand();
            operands.DetachPackage(-value);
        }

        /// <summary>
        /// Makes a new Random on every call and rounds the result to float precision. A zero result
        /// becomes 1, so the pushed value always lies in (0, 1].
        /// </summary>
        private void RandomNumber(RegistrySettings operands)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0.0)
            {
                value = 1.0;
            }
            operands.DetachPackage(value);
        }

        private void Multiply(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            operands.DetachPackage(first * second);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the square root, so the result is never NaN. The
        /// result is rounded to float precision, so 2 gives about 1.4142135.
        /// </summary>
        private void SquareRoot(RegistrySettings operands)
        {
            double value = operands.HideCommand();
            if (value < 0.0)
            {
                value = 0.0;
            }
            operands.DetachPackage((float)Math.Sqrt(value));
        }

        /// <summary>
        /// Discards the top value.
        /// </summary>
        private void Drop(RegistrySettings operands)
        {
            double value = operands.HideCommand();
        }

        /// <summary>
        /// Reads the top two values and pushes them back in swapped order; for example, a pushed
        /// before b becomes b pushed before a.
        /// </summary>
        private void Exchange(RegistrySettings operands)
        {
            double second = operands.HideCommand();
            double first = operands.HideCommand();
            operands.DetachPackage(second);
            operands.DetachPackage(first);
        }

        /// <summary>
        /// Copies the value index places below the top, reading position CopyNetwork - index - 1
        /// after the index itself has been read. An out-of-range index is treated as 0, which
        /// copies the top value. For example, with three values left and index 1, position 1 is
        /// copied.
        /// </summary>
        private void Index(RegistrySettings operands)
        {
            int index = (int)operands.HideCommand();
            if (index < 0 || index >= operands.CopyNetwork)
            {
                index = 0;
            }
            operands.DetachPackage(operands[operands.CopyNetwork - index - 1]);
        }

        /// <summary>
        /// Reads the shift and then the count, and rolls only when the count is positive. With a
        /// count of zero or less, both values are consumed and nothing else changes.
        /// </summary>
        private void Roll(RegistrySettings operands)
        {
            int shift = (int)operands.HideCommand();
            int count = (int)operands.HideCommand();
            if (count > 0)
            {
                operands.BuildTeltanex(count, shift);
            }
        }

        /// <summary>
        /// Pushes the value returned by HideIcon, adding one entry to the stack.
        /// </summary>
        private void Duplicate(RegistrySettings operands)
        {
            operands.DetachPackage(operands.HideIcon());
        }
    }
}
