/*
 * Turns a glyph's charstring bytes into outline calls on an ExtensibleGraphicPath. FormatBookmark
 * fetches the glyph's bytes from the StubCollection, resets the per-glyph state and hands them to
 * Interpret. Interpret pushes decoded numbers onto an operand stack and sends each operator byte
 * to a helper that takes its operands and draws lines, curves or moves into the path. Subroutine
 * calls and accented characters (seac) re-enter Interpret with the same stacks, path and
 * visited-subroutine dictionary. The flex fields are state shared between callothersubr cases 1, 2
 * and 0 and the moveto helpers. When decoding ends, the path is scaled by 1/SelectDevice and added
 * to the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Converts set of byte data to charstring calls.
    /// </summary>
    /// <exclude/>
    internal class StreamSet
    {
        /// <summary>Recursion count</summary>
        private int recursionDepth;

        /// <summary>Collected flex points.</summary>
        private PdfPoint[] flexPoints;

        /// <summary>Index of the current flex point.</summary>
        private int flexIndex;

        /// <summary>Subroutines currently being called.</summary>
        private Dictionary<int, int> visitedSubroutines;

        /// <summary>Transient array used by put and get.</summary>
        private double[] transientArray;
        private StubCollection subroutines;

        /// <summary>Whether flex points are being collected.</summary>
        private bool flexActive;
        private byte[] buffer;

        /// <summary>
        /// Initializes new instance of the StreamSet class.
        /// </summary>
        /// <param name="subrs">List of subroutines of current charstring and globals subroutines.</param>
        internal StreamSet(StubCollection subrs)
        {
            // All charstring, subroutine and accent lookups of this instance go through this
            // collection, and SelectDevice later sets the output scale.
            subroutines = subrs;
            buffer = new byte[32];
            transientArray = new double[64];
            // Seven slots match the seven points a flex collects; callothersubr 0 draws only when
            // flexIndex has reached exactly 7.
            flexPoints = new PdfPoint[7];
            // Holds the indexes of the subroutines on the current call chain, so CallSubroutine
            // can skip one that is already running.
            visitedSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Decodes data to charstring calls.
        /// </summary>
        /// <param name="glyphIndex">Index of the glyph to decode.</param>
        /// <param name="glyphPath">The path that receives the glyph outline.</param>
        internal GlyphDefinition FormatBookmark(int glyphIndex, ExtensibleGraphicPath glyphPath)
        {
            GlyphDefinition cFFType2ComputedGlyph = new GlyphDefinition();

            // Codes from 256 up get an empty GlyphDefinition with no outline, and the bytes are
            // never fetched.
            if (glyphIndex >= 256)
            {
                return cFFType2ComputedGlyph;
            }

            byte[] bytes = this.subroutines.ReduceDatabase(glyphIndex);
            if (bytes != null)
            {
                // The fields are shared by every glyph decoded on this instance, so they are reset
                // here; a stale flexActive would make the next glyph's moves be stored as flex
                // points and never reach the path.
                this.visitedSubroutines.Clear();
                this.recursionDepth = 0;
                this.flexActive = false;
                flexIndex = 0;
                glyphPath.ClearEditor();
                // New stacks for each glyph; the same two instances then serve every nested
                // subroutine and accent call during this decode.
                VectorToken operandStack = new VectorToken();
                VectorToken transientOperandStack = new VectorToken();

                Interpret(bytes,
                        0,
                        operandStack,
                        transientOperandStack,
                        glyphPath,
                        this.visitedSubroutines);

                // Divides every coordinate by SelectDevice; for example, with SelectDevice 1000 a
                // point at (500, 250) becomes (0.5, 0.25).
                PdfMatrix pdfMatrix = new PdfMatrix(1d / this.subroutines.SelectDevice, 0, 0, 1d / this.subroutines.SelectDevice, 0, 0);
                glyphPath.ListProject(pdfMatrix);
                // The finished path's FormatConfig result is the glyph's only outline entry; a
                // null byte array leaves the glyph empty.
                cFFType2ComputedGlyph.DeployAspect.Add(glyphPath.FormatConfig());
            }
            return cFFType2ComputedGlyph;
        }

        /// <summary>
        /// Calls methods to correspond charstring calls.
        /// </summary>
        /// <param name="data">The data to decode.</param>
        /// <param name="recursionCount">The number of times this method recursively calls itself plus 1.</param>
        /// <param name="operandStack">A Stack of values on which operators operate.</param>
        /// <param name="transientOperandStack">transientOperandStack</param>
        /// <param name="glyphGraphicPath">The path that receives the glyph outline.</param>
        /// <param name="visitedSubroutines">Subroutines currently being called.</param>
        private void Interpret(
            byte[] data,
            int recursionCount,
            VectorToken operandStack,
            VectorToken transientOperandStack,
            ExtensibleGraphicPath glyphGraphicPath,
            Dictionary<int, int> visitedSubroutines)
        {
            bool reset = true;

            int multiByte = 0, decode = 0;
            double value = 0;

            // The loop stops only at the end of data or when a one-byte-follower number is cut
            // short; operator 11 does not end it.
            for (int i = 0; i < data.Length; i++)
            {
                decode = data[i];
                // One-byte numbers: the byte minus 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if ((decode >= 32) && (decode <= 246))
                {
                    value = decode - 139;
                    operandStack.GenerateTreeNode(value);
                }
                else if ((decode >= 247) && (decode <= 250))
                {
                    // The second byte must exist; if it is missing, FormatBookmark is called on
                    // the operand stack and this Interpret call returns.
                    if (i + 1 < data.Length)
                    {
                        multiByte = data[i + 1];
                        // Two-byte positive numbers from 108 to 1131; for example, bytes 248, 10
                        // give (1 * 256) + 10 + 108 = 374.
                        value = ((decode - 247) * 256) + multiByte + 108;
                        operandStack.GenerateTreeNode(value);
                        i++;
                    }
                    else
                    {
                        operandStack.FormatBookmark();

                        return;
                    }
                }
                else if ((decode >= 251) && (decode <= 254))
                {
                    if (i + 1 < data.Length)
                    {
                        multiByte = data[i + 1];
                        // Mirror of the positive form, from -108 to -1131; for example, bytes 252,
                        // 10 give -256 - 10 - 108 = -374.
                        value = -((decode - 251) * 256) - multiByte - 108;
                        operandStack.GenerateTreeNode(value);
                        i++;
                    }
                    else
                    {
                        operandStack.FormatBookmark();

                        return;
                    }
                }
                else
                {
                    switch (decode)
                    {
                        // Codes 0, 2, 15, 16, 17, 19, 20, 23 to 27 and 29 are skipped, and their
                        // operands stay on the stack.
                        case 0: // Reserved.
                            break;

                        case 2: // Reserved.
                            break;

                        default:
                            if (decode == 15)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 16)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 17)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 19)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 20)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 23)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 24)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 25)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 26)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 27)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 29)
                            {
                                // Reserved.
                                break;
                            }

                            if (decode == 255)
                            {
                                // Code 255 is followed by a four-byte big-endian integer; for
                                // example, 0, 1, 0, 0 gives 65536. Because the top byte is shifted
                                // into an int, a first byte of 128 or more gives a negative value.
                                if (i + 4 < data.Length)
                                {
                                    value =
                                        (data[i + 1] << 24) +
                                        (data[i + 2] << 16) +
                                        (data[i + 3] << 8) +
                                        data[i + 4];
                                }
                                else
                                {
                                    // If fewer than four bytes remain, the switch is left without
                                    // returning, so the leftover bytes are read as further numbers
                                    // or operators.
                                    operandStack.FormatBookmark();

                                    break;
                                }

                                operandStack.GenerateTreeNode(value);
                                i += 4;
                            }
                            else if (decode == 28)
                            {
                                if (i + 2 < data.Length)
                                {
                                    // The cast to short makes the two bytes signed; for example,
                                    // 0xFF, 0xFE gives -2, not 65534.
                                    value = (short)((data[i + 1] << 8) + data[i + 2]);
                                    operandStack.GenerateTreeNode(value);
                                    i += 2;
                                }
                                else
                                {
                                    // A truncated 28 does not return, so decoding goes on with the
                                    // next byte.
                                    operandStack.FormatBookmark();
                                }
                            }
                            else if (decode == 1)
                            {
                                HorizontalStem(operandStack);
                            }
                            else if (decode == 3)
                            {
                                VerticalStem(operandStack);
                            }
                            else if (decode == 4)
                            {
                                VerticalMoveTo(operandStack, glyphGraphicPath, ref reset);
                            }
                            else if (decode == 5)
                            {
                                RelativeLineTo(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 6)
                            {
                                HorizontalLineTo(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 7)
                            {
                                VerticalLineTo(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 8)
                            {
                                RelativeCurveTo(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 9)
                            {
                                ClosePath(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 10)
                            {
                                // The same operand stack, transient stack, path and visited
                                // dictionary are passed down, so a subroutine's results and
                                // drawing continue straight on in the caller.
                                CallSubroutine(recursionCount, operandStack, transientOperandStack, glyphGraphicPath, visitedSubroutines);
                            }
                            else if (decode == 11)
                            {
                                ReturnFromSubroutine();
                            }
                            else if (decode == 12)
                            {
                                // Escape code: the next byte selects the operator and is always
                                // consumed by the i++ below, even when that byte is not one of the
                                // handled cases.
                                if (i + 1 < data.Length)
                                {
                                    switch (data[i + 1])
                                    {
                                        case 1: // vstem3.
                                            VerticalStem3(operandStack);

                                            break;

                                        case 2: // hstem3.
                                            HorizontalStem3(operandStack);

                                            break;

                                        case 6: // seac.
                                            StandardEncodingAccentedCharacter(operandStack,
                                                        transientOperandStack,
                                                        glyphGraphicPath,
                                                        visitedSubroutines);

                                            break;

                                        case 7: // sbw.
                                            SidebearingWidth(operandStack, glyphGraphicPath);

                                            break;

                                        case 12: // div.
                                            Divide(operandStack);

                                            break;

                                        case 16: // callothersubr.
                                            CallOtherSubroutine(operandStack, transientOperandStack, glyphGraphicPath);

                                            break;

                                        case 17: // pop.
                                            PopTransient(operandStack, transientOperandStack);

                                            break;

                                        case 33: // setcurrentpoint.
                                            SetCurrentPoint(operandStack, glyphGraphicPath);

                                            break;
                                    }

                                    i++;
                                }
                                else
                                {
                                    operandStack.FormatBookmark();
                                }
                            }
                            else if (decode == 13)
                            {
                                HorizontalSidebearingWidth(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 14)
                            {
                                EndChar(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 18)
                            {
                                // Code 18 is handled the same way as code 1.
                                HorizontalStem(operandStack);
                            }
                            else if (decode == 21)
                            {
                                RelativeMoveTo(operandStack, glyphGraphicPath, ref reset);
                            }
                            else if (decode == 22)
                            {
                                HorizontalMoveTo(operandStack, glyphGraphicPath, ref reset);
                            }
                            else if (decode == 30)
                            {
                                VerticalHorizontalCurveTo(operandStack, glyphGraphicPath);
                            }
                            else if (decode == 31)
                            {
                                HorizontalVerticalCurveTo(operandStack, glyphGraphicPath);
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// call hstem.
        /// </summary>
        /// <param name="operandStack">A Stack of values on which operators operate.</param>
        private void HorizontalStem(VectorToken operandStack)
        {
            // Stem hints are not used for drawing: the two operands are taken and thrown away.
            double num1 = operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// call hstem3.
        /// </summary>
        /// <param name="operandStack">A Stack of values on which operators operate.</param>
        private void HorizontalStem3(VectorToken operandStack)
        {
            // Six values are taken for hstem3 and none reach the path.
            double num1 = operandStack.HideBuilder();
            operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            double num3 = operandStack.HideBuilder();
            double num4 = operandStack.HideBuilder();
            double num5 = operandStack.HideBuilder();
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// call vstem.
        /// </summary>
        /// <param name="operandStack">A Stack of values on which operators operate.</param>
        private void VerticalStem(VectorToken operandStack)
        {
            double num1 = operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Like HorizontalStem3, takes six values without drawing anything.
        /// </summary>
        private void VerticalStem3(VectorToken operandStack)
        {
            double num1 = operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            double num3 = operandStack.HideBuilder();
            double num4 = operandStack.HideBuilder();
            operandStack.HideBuilder();
            double num5 = operandStack.HideBuilder();
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Consumes any pending operands as a vstem, then returns how many bytes a mask of
        /// recursionCount bits needs: 8 gives ((8-1)/8)+1 = 1, 9 gives 2, and 0 or less gives 0.
        /// </summary>
        private int HintMaskByteCount(VectorToken operandStack, ref int recursionCount, ref bool resetStack)
        {
            int numStems = 0;
            if (operandStack.NavigateSelection > 0)
            {
                VerticalStem(operandStack);
            }

            if (recursionCount > 0)
            {
                numStems = (((recursionCount - 1) / 8) + 1);
            }
            operandStack.FormatBookmark();

            return numStems;
        }

        /// <summary>
        /// Same calculation as HintMaskByteCount, applied to a counter mask.
        /// </summary>
        private int CounterMaskByteCount(VectorToken operandStack, ref int recursionCount, ref bool resetStack)
        {
            int numStems = 0;
            if (operandStack.NavigateSelection > 0)
            {
                VerticalStem(operandStack);
            }

            if (recursionCount > 0)
            {
                numStems = (((recursionCount - 1) / 8) + 1);
            }
            operandStack.FormatBookmark();

            return numStems;
        }

        /// <summary>
        /// The two coordinates are taken off the stack but the path's current point is left as it
        /// is.
        /// </summary>
        private void SetCurrentPoint(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double num1 = operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// The second value taken, named ycoord, becomes the first argument of OrderView and 0 the
        /// second; xcoord is dropped.
        /// </summary>
        private void HorizontalSidebearingWidth(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double xcoord = operandStack.HideBuilder();
            double ycoord = operandStack.HideBuilder();

            glyphGraphicPath.OrderView(ycoord, 0);

            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Of the four values taken, the fourth (dy5) and the third (dx5) are passed to OrderView
        /// in that order; the first two are dropped.
        /// </summary>
        private void SidebearingWidth(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx6 = operandStack.HideBuilder();
            double dy6 = operandStack.HideBuilder();
            double dx5 = operandStack.HideBuilder();
            double dy5 = operandStack.HideBuilder();

            glyphGraphicPath.OrderView(dy5, dx5);

            operandStack.FormatBookmark();
        }

        /// <summary>
        /// While a flex is active, the move is stored as a flex point and not drawn; the index is
        /// not advanced here, since callothersubr 2 does that. The range check keeps a longer flex
        /// from writing past the seven slots.
        /// </summary>
        private void RelativeMoveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath, ref bool resetStack)
        {
            double y1 = operandStack.HideBuilder();
            double x1 = operandStack.HideBuilder();

            // Flush Bezier.
            if ((flexActive) &&
                (flexIndex >= 0) &&
                (flexIndex < 7))
            {
                flexPoints[flexIndex] =
                    new PdfPoint();


                flexPoints[flexIndex].X = x1;
                flexPoints[flexIndex].Y = y1;
            }
            else
            {
                // With no active flex, the relative move goes straight into the path.
                glyphGraphicPath.OrderImage(x1, y1);
            }

            operandStack.FormatBookmark();
        }

        private void HorizontalMoveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath, ref bool resetStack)
        {
            double dx1 = operandStack.HideBuilder();

            // Flush Bezier.
            if ((flexActive) &&
                (flexIndex >= 0) &&
                (flexIndex < 7))
            {
                flexPoints[flexIndex] =
                    new PdfPoint();


                // The offset is narrowed to float before storing, unlike the vertical and relative
                // forms.
                flexPoints[flexIndex].X = (float)dx1;
                flexPoints[flexIndex].Y = 0;
            }
            else
            {
                glyphGraphicPath.OrderImage(dx1, 0);
            }

            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Vertical form of RelativeMoveTo: the point stored during flex is (0, dy1), and otherwise
        /// the path moves by (0, dy1).
        /// </summary>
        private void VerticalMoveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath, ref bool resetStack)
        {
            double dy1 = operandStack.HideBuilder();

            // Flush Bezier.
            if ((flexActive) &&
                (flexIndex >= 0) &&
                (flexIndex < 7))
            {
                flexPoints[flexIndex] =
                    new PdfPoint();


                flexPoints[flexIndex].X = 0;
                flexPoints[flexIndex].Y = dy1;
            }
            else
            {
                glyphGraphicPath.OrderImage(0, dy1);
            }

            operandStack.FormatBookmark();
        }

        private void RelativeLineTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            // The values are taken last name first, so dy comes off before dx, yet the path
            // receives them as (dx, dy).
            double dy = operandStack.HideBuilder();
            double dx = operandStack.HideBuilder();
            glyphGraphicPath.ViewView(dx, dy);
            operandStack.FormatBookmark();
        }

        private void HorizontalLineTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx = operandStack.HideBuilder();
            glyphGraphicPath.ViewView(dx, 0);
            operandStack.FormatBookmark();
        }

        private void VerticalLineTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dy = operandStack.HideBuilder();
            glyphGraphicPath.ViewView(0, dy);
        }

        /// <summary>
        /// Six values are taken from dy3 back to dx1 and passed in written order as one relative
        /// Bezier.
        /// </summary>
        private void RelativeCurveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dy3 = operandStack.HideBuilder();
            double dx3 = operandStack.HideBuilder();
            double dy2 = operandStack.HideBuilder();
            double dx2 = operandStack.HideBuilder();
            double dy1 = operandStack.HideBuilder();
            double dx1 = operandStack.HideBuilder();

            glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, dy3);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Reads operands with ListProject in first-to-last name order. If each call consumes one
        /// value, 14 operands give two curves (14, 8, 2) and then one line from the final pair.
        /// </summary>
        private void RelativeCurveLine(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            while (operandStack.NavigateSelection >= 8)
            {
                double dx1 = operandStack.ListProject();
                double dy1 = operandStack.ListProject();
                double dx2 = operandStack.ListProject();
                double dy2 = operandStack.ListProject();
                double dx3 = operandStack.ListProject();
                double dy3 = operandStack.ListProject();
                glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = operandStack.ListProject();
            double dy = operandStack.ListProject();
            glyphGraphicPath.ViewView(dx, dy);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// With 10 operands and one value consumed per ListProject, the loop draws two lines (10,
        /// 8, 6), then the last six form the closing curve.
        /// </summary>
        private void RelativeLineCurve(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            while (operandStack.NavigateSelection >= 8)
            {
                double dx1 = operandStack.ListProject();
                double dy1 = operandStack.ListProject();
                glyphGraphicPath.ViewView(dx1, dy1);
            }

            double dx = operandStack.ListProject();
            double dy = operandStack.ListProject();
            double dxb = operandStack.ListProject();
            double dyb = operandStack.ListProject();
            double dx6 = operandStack.ListProject();
            double dy6 = operandStack.ListProject();
            glyphGraphicPath.CheckTeltanex(dx, dy, dxb, dyb, dx6, dy6);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// An odd count means a leading dx1 that applies only to the first curve; it is zeroed
        /// after each curve. Each group of four gives a curve whose end has no x offset, so 5
        /// operands give one curve starting with that dx1.
        /// </summary>
        private void VerticalVerticalCurveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx1 = 0;
            if (operandStack.NavigateSelection % 2 == 1)
            {
                dx1 = operandStack.ListProject();
            }

            while (operandStack.NavigateSelection >= 4)
            {
                double dy1 = operandStack.ListProject();
                double dx2 = operandStack.ListProject();
                double dy2 = operandStack.ListProject();
                double dy3 = operandStack.ListProject();
                glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Horizontal twin of VerticalVerticalCurveTo: an odd leading value is the first curve's
        /// dy1, and each curve of four values ends with no y offset.
        /// </summary>
        private void HorizontalHorizontalCurveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dy1 = 0;
            if (operandStack.NavigateSelection % 2 == 1)
            {
                dy1 = operandStack.ListProject();
            }

            while (operandStack.NavigateSelection >= 4)
            {
                double dx1 = operandStack.ListProject();
                double dx2 = operandStack.ListProject();
                double dy2 = operandStack.ListProject();
                double dx3 = operandStack.ListProject();
                glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// The last value taken becomes the first control point's y offset, with x 0. The third and
        /// second taken form the second control point, and the first taken is the end's x offset,
        /// with y 0.
        /// </summary>
        private void VerticalHorizontalCurveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dy6 = operandStack.HideBuilder();
            double dx5 = operandStack.HideBuilder();
            double dy4 = operandStack.HideBuilder();
            double dx4 = operandStack.HideBuilder();

            glyphGraphicPath.CheckTeltanex(0, dx4, dy4, dx5, dy6, 0);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// The last value taken is the first control point's x offset, with y 0. The third and
        /// second taken form the second control point, and the first taken is the end's y offset,
        /// with x 0.
        /// </summary>
        private void HorizontalVerticalCurveTo(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dyF = operandStack.HideBuilder();
            double dx5 = operandStack.HideBuilder();
            double dx4 = operandStack.HideBuilder();
            double dy4 = operandStack.HideBuilder();

            glyphGraphicPath.CheckTeltanex(dy4, 0, dx4, dx5, 0, dyF);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Twelve values in written order make two consecutive relative curves.
        /// </summary>
        private void Flex(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx1 = operandStack.ListProject();
            double dy1 = operandStack.ListProject();
            double dx2 = operandStack.ListProject();
            double dy2 = operandStack.ListProject();
            double dx3 = operandStack.ListProject();
            double dy3 = operandStack.ListProject();
            glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = operandStack.ListProject();
            dy1 = operandStack.ListProject();
            dx2 = operandStack.ListProject();
            dy2 = operandStack.ListProject();
            dx3 = operandStack.ListProject();
            dy3 = operandStack.ListProject();
            glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, dy3);

            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Seven values make two curves; only dx2/dy2 has a y part, and every other point keeps y
        /// at 0.
        /// </summary>
        private void HorizontalFlex(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx1 = operandStack.ListProject();
            double dx2 = operandStack.ListProject();
            double dy2 = operandStack.ListProject();
            double dx3 = operandStack.ListProject();
            double dx4 = operandStack.ListProject();
            double dx5 = operandStack.ListProject();
            double dx6 = operandStack.ListProject();

            glyphGraphicPath.CheckTeltanex(dx1, 0, dx2, dy2, dx3, 0);
            glyphGraphicPath.CheckTeltanex(dx4, 0, dx5, 0, dx6, 0);
            operandStack.FormatBookmark();
        }

        /// <summary>
        /// The final value goes to x or y depending on which total is larger. For example, dx sum
        /// 100 and dy sum 20 gives (d6, 0); a tie, or a larger |dy| sum, gives (0, d6).
        /// </summary>
        private void Flex1(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx1 = operandStack.ListProject();
            double dy1 = operandStack.ListProject();
            double dx2 = operandStack.ListProject();
            double dy2 = operandStack.ListProject();
            double dx3 = operandStack.ListProject();
            double dy3 = operandStack.ListProject();
            double dx4 = operandStack.ListProject();
            double dy4 = operandStack.ListProject();
            double dx5 = operandStack.ListProject();
            double dy5 = operandStack.ListProject();
            double xa = dx1 + dx2 + dx3 + dx4 + dx5;
            double ya = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = operandStack.ListProject();
            double d6X = 0;
            double d6Y = 0;
            if (Math.Abs(xa) > Math.Abs(ya))
            {
                d6X = d6;
            }
            else
            {
                d6Y = d6;
            }

            glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, dy3);
            glyphGraphicPath.CheckTeltanex(dx4, dy4, dx5, dy5, d6X, d6Y);

            operandStack.FormatBookmark();
        }

        /// <summary>
        /// Nine values: the first curve ends with no y offset. In the second, dy4 is passed as the
        /// second control point's x offset, and dx5 and dy5 become its y offset and the end's x
        /// offset.
        /// </summary>
        private void HorizontalFlex1(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            double dx1 = operandStack.ListProject();
            double dy1 = operandStack.ListProject();
            double dx2 = operandStack.ListProject();
            double dy2 = operandStack.ListProject();
            double dx3 = operandStack.ListProject();
            double dx4 = operandStack.ListProject();
            double dy4 = operandStack.ListProject();
            double dx5 = operandStack.ListProject();
            double dy5 = operandStack.ListProject();
            glyphGraphicPath.CheckTeltanex(dx1, dy1, dx2, dy2, dx3, 0);
            glyphGraphicPath.CheckTeltanex(dx4, 0, dy4, dx5, dy5, 0);
            operandStack.FormatBookmark();
        }

        private void ClosePath(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            // Closes the current subpath through OrderStub; operands are left on the stack.
            glyphGraphicPath.OrderStub();
        }

        /// <summary>
        /// Ends the glyph the same way ClosePath does. The loop in Interpret still runs on over any
        /// bytes that follow.
        /// </summary>
        private void EndChar(VectorToken operandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            glyphGraphicPath.OrderStub();
        }

        private void StandardEncodingAccentedCharacter(VectorToken operandStack,
                                VectorToken transientOperandStack,
                                ExtensibleGraphicPath glyphGraphicPath,
                                Dictionary<int, int> defaultValues)
        {
            // Counts nested seac calls; from the eighth on, the call returns before drawing. That
            // early return does not decrement, so later seac calls in the same glyph also stop
            // until FormatBookmark resets the counter.
            recursionDepth++;

            // Prevent cycling causing endless recursion.
            if (recursionDepth >= 8)
            {
                return;
            }

            byte[] data1;
            byte[] data2;

            double value1, value2;

            ReadAccentedCharacter(operandStack, out data1, out data2, out value1, out value2);

            // If either component's bytes are missing, nothing is drawn for the accent or the
            // base.
            if (data1 != null &&
               data2 != null)
            {
                // data2 is drawn first, then QuoteNode is given the two offsets, then data1. Both
                // run on the same stacks, path and visited dictionary, so a subroutine active in
                // the outer chain is skipped inside them.
                Interpret(data2,
                        0,
                        operandStack,
                        transientOperandStack,
                        glyphGraphicPath,
                        defaultValues);

                glyphGraphicPath.QuoteNode(value1, value2);

                Interpret(data1,
                        0,
                        operandStack,
                        transientOperandStack,
                        glyphGraphicPath,
                        defaultValues);
            }

            recursionDepth--;
        }

        private void ReadAccentedCharacter(VectorToken operandStack,
                            out byte[] data1, out byte[] data2,
                            out double value1, out double value2)
        {
            int int1 = 0;
            int int2 = 0;

            value1 = value2 = 0;
            data1 = data2 = null;
            // Fewer than four operands leave both arrays null and both offsets 0, so the seac
            // draws nothing. Extra values are discarded until four remain; with five, the first is
            // dropped and the next four are value1, value2, int2 and int1.
            if (operandStack.NavigateSelection >= 4)
            {
                while (operandStack.NavigateSelection >= 5)
                {
                    double v = operandStack.ListProject();
                }

                value1 = operandStack.ListProject();
                value2 = operandStack.ListProject();

                int2 = (int)operandStack.ListProject();
                int1 = (int)operandStack.ListProject();
                // The last two values are truncated to int before lookup, so 65.7 selects entry
                // 65.
                data2 = subroutines.ViewDeployment(int2);
                data1 = subroutines.ViewDeployment(int1);
            }
        }

        /// <summary>
        /// The subroutine's bytes end when Interpret reaches the end of its array, so this operator
        /// does nothing.
        /// </summary>
        private void ReturnFromSubroutine()
        {
        }

        private void CallSubroutine(int recursionCount, VectorToken operandStack, VectorToken transientOperandStack, ExtensibleGraphicPath glyphGraphicPath, Dictionary<int, int> defaultValues)
        {
            // The index is taken off the stack even when the call is then skipped.
            int index = (int)operandStack.HideBuilder();

            // Skips any subroutine already on the current call chain, so subroutine 5 calling 7,
            // which calls 5 again, does not loop; the inner call to 5 simply does nothing.
            if (defaultValues.ContainsKey(index))
            {
                return;
            }

            defaultValues[index] = index;

            // A null result from PublishDockingPane draws nothing, and the index is still removed
            // afterwards.
            byte[] data = subroutines.PublishDockingPane(index);
            if (data != null)
            {
                Interpret(data, recursionCount, operandStack, transientOperandStack, glyphGraphicPath, defaultValues);
            }

            // Removing the index after the call returns lets the same subroutine be called again
            // later in sequence; only nested repeats are blocked.
            bool removed = defaultValues.Remove(index);
        }


        /// <summary>
        /// call callothersubr.
        /// </summary>
        /// <param name="operandStack">A Stack of values on which operators operate.</param>
        private void CallOtherSubroutine(VectorToken operandStack, VectorToken transientOperandStack, ExtensibleGraphicPath glyphGraphicPath)
        {
            // The subroutine number and argument count are taken first; only cases 0 and 0... 3
            // use further stack values.
            int subrNumber = (int)operandStack.HideBuilder();
            double numArgs = operandStack.HideBuilder();

            switch (subrNumber)
            {
                case 0:
                    // Flex end.
                    int endY = (int)operandStack.HideBuilder();
                    int endX = (int)operandStack.HideBuilder();
                    double flexHeight = operandStack.HideBuilder();

                    // Exactly seven collected points are needed. Point 0 is the reference offset
                    // and is added to point 1 to give the first curve's first control point;
                    // points 2 and 3 finish that curve, and points 4 to 6 make the second.
                    if (flexIndex == 7)
                    {
                        double dxa = flexPoints[0].X;
                        double dya = flexPoints[0].Y;
                        double dxb = dxa + flexPoints[1].X;
                        double dyb = dya + flexPoints[1].Y;
                        double dx3 = flexPoints[2].X;
                        double dy3 = flexPoints[2].Y;
                        double dx4 = flexPoints[3].X;
                        double dy4 = flexPoints[3].Y;
                        glyphGraphicPath.CheckTeltanex(dxb, dyb, dx3, dy3, dx4, dy4);
                        dxb = flexPoints[4].X;
                        dyb = flexPoints[4].Y;
                        dx3 = flexPoints[5].X;
                        dy3 = flexPoints[5].Y;
                        dx4 = flexPoints[6].X;
                        dy4 = flexPoints[6].Y;
                        glyphGraphicPath.CheckTeltanex(dxb, dyb, dx3, dy3, dx4, dy4);
                    }

                    // The flex state is cleared whether or not the curves were drawn, so an
                    // incomplete flex is dropped.
                    flexActive = false;
                    flexIndex = 0;
                    // The end coordinates go onto the transient stack, where the following pop
                    // operators move them back onto the operand stack.
                    transientOperandStack.GenerateTreeNode(endY);
                    transientOperandStack.GenerateTreeNode(endX);

                    break;


                case 1:
                    // Flex start.
                    flexActive = true;
                    // Moves from now on are stored in flexPoints and not drawn, starting at slot
                    // 0.
                    flexIndex = 0;

                    break;

                case 2:
                    // Next flex point.
                    flexIndex++;

                    break;

                case 3:
                    // Hint replacement: the following pop yields subroutine 3.
                    transientOperandStack.GenerateTreeNode(3);
                    break;
            }
        }

        private void PopTransient(VectorToken operandStack, VectorToken transientOperandStack)
        {
            // Always pushes exactly one value: the next transient value, or 0 when the transient
            // stack is empty.
            if (transientOperandStack.NavigateSelection > 0)
            {
                double val = transientOperandStack.HideBuilder();
                operandStack.GenerateTreeNode(val);
            }
            else
            {
                // No value on transient stack return 0.
                operandStack.GenerateTreeNode(0);
            }
        }

        /// <summary>
        /// Logical results are the numbers 0 and 1, and any non-zero operand counts as true.
        /// </summary>
        private void And(VectorToken operandStack)
        {
            var val2 = operandStack.HideBuilder();
            var val1 = operandStack.HideBuilder();

            if (val1 == 0 || val2 == 0)
            {
                operandStack.GenerateTreeNode(0);
            }
            else
            {
                operandStack.GenerateTreeNode(1);
            }
        }

        private void Or(VectorToken operandStack)
        {
            var val2 = operandStack.HideBuilder();
            var val1 = operandStack.HideBuilder();

            if (val1 == 0 && val2 == 0)
            {
                operandStack.GenerateTreeNode(0);
            }
            else
            {
                operandStack.GenerateTreeNode(1);
            }
        }

        private void Not(VectorToken operandStack)
        {
            var val = operandStack.HideBuilder();

            if (val == 0)
            {
                operandStack.GenerateTreeNode(1);
            }
            else
            {
                operandStack.GenerateTreeNode(0);
            }
        }

        private void Equal(VectorToken operandStack)
        {
            var val1 = operandStack.HideBuilder();
            var val2 = operandStack.HideBuilder();
            if (val1 == val2)
            {
                operandStack.GenerateTreeNode(1);
            }
            else
            {
                operandStack.GenerateTreeNode(0);
            }
        }

        /// <summary>
        /// The first two values taken are compared: if the second taken is greater, the third is
        /// pushed, otherwise the fourth. For example, 2, 4, 20, 10 taken in order pushes 20.
        /// </summary>
        private void IfElse(VectorToken operandStack)
        {
            var val4 = operandStack.HideBuilder();
            var val3 = operandStack.HideBuilder();
            var val2 = operandStack.HideBuilder();
            var val1 = operandStack.HideBuilder();

            if (val3 > val4)
            {
                operandStack.GenerateTreeNode(val2);
            }
            else
            {
                operandStack.GenerateTreeNode(val1);
            }
        }

        private void Put(VectorToken operandStack)
        {
            int target = (int)operandStack.HideBuilder();
            double value = operandStack.HideBuilder();

            // Only slots 0 to 63 can be written; other targets are ignored, and both values are
            // taken either way.
            if ((target >= 0) &&
                (target < transientArray.Length))
            {
                transientArray[target] = value;
            }
        }

        private void Get(VectorToken operandStack)
        {
            int target = (int)operandStack.HideBuilder();

            // An out-of-range index pushes nothing, so the stack ends up one value shorter.
            if ((target >= 0) &&
                (target < transientArray.Length))
            {
                operandStack.GenerateTreeNode(transientArray[target]);
            }
        }

        private void Abs(VectorToken operandStack)
        {
            double value1 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(Math.Abs(value1));
        }

        private void Add(VectorToken operandStack)
        {
            double value2 = operandStack.HideBuilder();
            double value1 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(value1 + value2);
        }

        private void Subtract(VectorToken operandStack)
        {
            // The value taken second minus the one taken first; for example, taking 3 then 10
            // pushes 7.
            double value2 = operandStack.HideBuilder();
            double value1 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(value1 - value2);
        }

        private void Divide(VectorToken operandStack)
        {
            double divisor = operandStack.HideBuilder();
            double dividend = operandStack.HideBuilder();
            // Division by zero pushes 0 and throws no exception; otherwise, for example, taking 4
            // then 10 pushes 2.5.
            if (divisor == 0)
            {
                operandStack.GenerateTreeNode(0);
            }
            else
            {
                operandStack.GenerateTreeNode(dividend / divisor);
            }
        }

        private void Negate(VectorToken operandStack)
        {
            double value1 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(-value1);
        }

        private void PushRandom(VectorToken operandStack)
        {
            double random;
            // A new Random is made on each call; a 0 result is replaced by 1, so the pushed value
            // is always above 0 and at most 1.
            Random random1 = new Random();
            random = (float)random1.NextDouble();
            if (random == 0)
            {
                random = 1;
            }
            operandStack.GenerateTreeNode(random);
        }

        private void Multiply(VectorToken operandStack)
        {
            double factor1 = operandStack.HideBuilder();
            double factor2 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(factor2 * factor1);
        }

        private void SquareRoot(VectorToken operandStack)
        {
            double value = operandStack.HideBuilder();

            // Negative inputs are clamped to 0, so the result is never NaN, and it is narrowed to
            // float before being pushed.
            if (value < 0)
            {
                value = 0;
            }

            operandStack.GenerateTreeNode((float)Math.Sqrt(value));
        }

        private void Drop(VectorToken operandStack)
        {
            double number = operandStack.HideBuilder();
        }

        private void Exchange(VectorToken operandStack)
        {
            // Takes two values and pushes them back in the order they were taken.
            double num1 = operandStack.HideBuilder();
            double num2 = operandStack.HideBuilder();
            operandStack.GenerateTreeNode(num1);
            operandStack.GenerateTreeNode(num2);
        }

        private void Index(VectorToken operandStack)
        {
            int index = (int)operandStack.HideBuilder();
            double value;
            // Measured after the index itself is taken; a negative or too-large index becomes 0.
            // For example, with 5 values left, index 2 reads element 5 - 2 - 1 = 2, and index 0
            // reads the last element.
            if ((index < 0) || (index >= operandStack.NavigateSelection))
            {
                index = 0;
            }

            value = operandStack[operandStack.NavigateSelection - index - 1];
            operandStack.GenerateTreeNode(value);
        }

        private void Roll(VectorToken operandStack)
        {
            int index = (int)operandStack.HideBuilder();
            int numPop = (int)operandStack.HideBuilder();

            // The first value taken is the index and the second the count; a count of 0 or less
            // leaves the stack as it is.
            if (numPop > 0)
            {
                operandStack.DeployAction(numPop, index);
            }
        }

        private void Duplicate(VectorToken operandStack)
        {
            // The value OrderStub returns is pushed back onto the same stack.
            operandStack.GenerateTreeNode(operandStack.OrderStub());
        }
    }
}
