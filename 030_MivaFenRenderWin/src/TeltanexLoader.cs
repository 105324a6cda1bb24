/*
 * Turns a glyph's byte-coded drawing program into a path outline. BuildSelection fetches the
 * program bytes for a glyph, resets the per-glyph state, and creates two value stacks. It then
 * runs ParseCharString and scales the finished path by the font's unit size. ParseCharString
 * decodes inline numbers and dispatches operator bytes to handlers, which take their operands and
 * call path methods. The subroutine and accented-character handlers re-enter ParseCharString with
 * the same stacks, path and call dictionary, and the flex fields carry state between the move
 * handlers and the CallOtherSubroutine codes that open and close a flex run.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// One loader serves one font and keeps mutable per-glyph state in fields, so a glyph must
    /// finish BuildSelection before the next one starts on the same instance.
    /// </summary>
    internal class TeltanexLoader
    {
        /// <summary>
        /// Holds the subroutine numbers on the current call chain, as both key and value, so
        /// CallSubroutine can refuse to re-enter a subroutine that is already running.
        /// </summary>
        private Dictionary<int, int> calledSubroutines;
        /// <summary>
        /// Nesting level of accented-character composition; AccentedCharacter does nothing once it
        /// reaches 8, and only BuildSelection sets it back to 0.
        /// </summary>
        private int accentDepth;
        private byte[] scratchBuffer;
        private ClientOptions font;
        /// <summary>
        /// Sixty-four slots written by Put and read by Get; an index outside 0..63 is ignored on
        /// write and yields nothing on read.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Set by other-subroutine code 1 and cleared by code 0; while it is set, the move handlers
        /// record points in flexPoints instead of moving the path.
        /// </summary>
        private bool isInFlex;
        /// <summary>
        /// Seven slots for the points of one flex run; code 0 turns them into two curves only when
        /// exactly seven have been collected.
        /// </summary>
        private MivaFen.Graphics.PdfPoint[] flexPoints;
        /// <summary>
        /// Slot that the next flex move writes; only other-subroutine code 2 advances it, so a move
        /// without a following code 2 overwrites the same slot.
        /// </summary>
        private int flexPointIndex;
        /// <summary>
        /// Initializes a new instance of the <see cref="TeltanexLoader"/> class.
        /// </summary>
        /// <param name="font">The font that supplies the glyph programs.</param>
        internal TeltanexLoader(ClientOptions font)
        {
            // The font supplies the glyph programs, subroutines, accent parts and the scale
            // divisor used after parsing.
            this.font = font;
            this.scratchBuffer = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new PdfPoint[7];

            this.calledSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline of a glyph.
        /// </summary>
        /// <param name="glyphIndex">The glyph index.</param>
        /// <param name="path">The path that receives the outline.</param>
        /// <returns></returns>
        internal GlyphDefinition BuildSelection(int glyphIndex, ExtensibleGraphicPath path)
        {
            // An empty definition is returned whenever there is nothing to draw, so callers never
            // receive null.
            var g = new GlyphDefinition();
            // Indexes of 256 and above are rejected before the font is asked for any program.
            if (glyphIndex >= 256)
            {
                return g;
            }
            byte[] fontData = this.font.UnregisterResource(glyphIndex);
            if (fontData != null)
            {
                // All flex, accent and subroutine state is reset per glyph so that a glyph which
                // stopped mid-flex or hit the accent cap cannot affect the next one.
                this.calledSubroutines.Clear();
                this.accentDepth = 0;
                this.isInFlex = false;
                this.flexPointIndex = 0;
                path.ClearStub();
                byte[] buffer = fontData;

                // Fresh stacks for each glyph: the first holds operands, and the second holds
                // values that other-subroutine calls leave for PopOtherSubroutineResult.
                var stack1 = new XmlFileService();
                var stack2 = new XmlFileService();

                ParseCharString(buffer, 0,
                    stack1, stack2,
                    path,
                    this.calledSubroutines);

                // Program coordinates are divided by OpenDockingPane on both axes; with a divisor
                // of 1000, a point at 500,250 becomes 0.5,0.25.
                var matrix = new PdfMatrix(1d / this.font.OpenDockingPane, 0, 0, 1d / this.font.OpenDockingPane, 0, 0);
                path.BuildSelection(matrix);
                g.RebuildEmulator.Add(path.DisposeMethod());
            }
            return g;
        }

        /// <summary>
        /// Interprets a glyph program.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <param name="pos">The pos.</param>
        /// <param name="stack1">The operand stack.</param>
        /// <param name="stack2">The stack of values returned by other subroutines.</param>
        /// <param name="path">The path.</param>
        /// <param name="calledSubroutines">The subroutines currently being executed.</param>
        private void ParseCharString(byte[] buffer,
                            int pos,
                            XmlFileService stack1, XmlFileService stack2,
                            ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // Each byte is either part of a number or an operator; numbers are decoded here and
            // operators are sent to handlers that consume what they need.
            bool clear = true;
            int c = 0;
            double v = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                c = buffer[i];
                // A one-byte number is stored offset by 139, so 32 decodes to -107, 139 to 0 and
                // 246 to 107.
                if (c >= 32 && c <= 246)
                {
                    v = c - 139;
                    stack1.UnregisterPartition(v);
                }
                else if (c >= 247 && c <= 250)
                {
                    // Two-byte positive form: bytes 247,0 give 108, and 250,255 give 3*256+255+108
                    // = 1131. If the second byte is missing, the stack is handed to QuoteRegistry
                    // and parsing of this program stops.
                    if (i + 1 < buffer.Length)
                    {
                        int b1 = buffer[i + 1];
                        v = (c - 247) * 256 + b1 + 108;
                        stack1.UnregisterPartition(v);
                        i += 1;
                    }
                    else
                    {
                        stack1.QuoteRegistry();
                        return;
                    }
                }
                else if (c >= 251 && c <= 254)
                {
                    // Two-byte negative form mirrors the positive one: 251,0 give -108, and
                    // 254,255 give -1131.
                    if (i + 1 < buffer.Length)
                    {
                        int b1 = buffer[i + 1];
                        v = -(c - 251) * 256 - b1 - 108;
                        stack1.UnregisterPartition(v);
                        i += 1;
                    }
                    else
                    {
                        stack1.QuoteRegistry();
                        return;
                    }
                }
                else switch (c)
                    {
                        // These operator codes take no action and consume no operands, so anything
                        // already on the stack stays there for the next operator.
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
                        case 255:
                            // Four following bytes form a big-endian 32-bit integer; the int
                            // shifts wrap, so FF FF FF FF gives -1. If fewer than four bytes
                            // follow, nothing is pushed and i is not advanced, so the remaining
                            // bytes are parsed as ordinary codes.
                            if (i + 4 < buffer.Length)
                            {
                                v = (buffer[i + 1] << 24) + (buffer[i + 2] << 16) + (buffer[i + 3] << 8) + buffer[i + 4];
                            }
                            else
                            {
                                stack1.QuoteRegistry();
                                break;
                            }

                            stack1.UnregisterPartition(v);
                            i += 4;
                            break;

                        case 28:
                            if (i + 2 < buffer.Length)
                            {
                                // Two bytes are read as a signed 16-bit value, so FF FE gives -2
                                // rather than 65534.
                                v = (short)((buffer[i + 1] << 8) + buffer[i + 2]);
                                stack1.UnregisterPartition(v);
                                i += 2;
                            }
                            else
                            {
                                stack1.QuoteRegistry();
                            }
                            break;

                        case 1:
                        case 18:
                            HorizontalStem(stack1);
                            break;
                        case 3:
                            VerticalStem(stack1);
                            break;
                        case 4:
                            VerticalMoveTo(stack1, path, ref clear);
                            break;
                        case 5:
                            RelativeLineTo(stack1, path);
                            break;
                        case 6:
                            HorizontalLineTo(stack1, path);
                            break;
                        case 7:
                            VerticalLineTo(stack1, path);
                            break;
                        case 8:
                            RelativeCurveTo(stack1, path);
                            break;
                        case 9:
                            ClosePath(stack1, path);
                            break;
                        case 10:
                            CallSubroutine(pos, stack1, stack2, path, calledSubroutines);
                            break;
                        case 11:
                            Return();
                            break;
                        case 12:
                            // Byte 12 is an escape: the next byte chooses the operator and is
                            // skipped by the i++ below, even when no case matches.
                            if (i + 1 < buffer.Length)
                            {
                                switch (buffer[i + 1])
                                {
                                    case 1:
                                        VerticalStem3(stack1);
                                        break;
                                    case 2:
                                        HorizontalStem3(stack1);
                                        break;
                                    case 6:
                                        AccentedCharacter(stack1, stack2, path, calledSubroutines);
                                        break;
                                    case 7:
                                        SidebearingWidth(stack1, path);
                                        break;
                                    case 12:
                                        Divide(stack1);
                                        break;
                                    case 16:
                                        CallOtherSubroutine(stack1, stack2, path);
                                        break;
                                    case 17:
                                        PopOtherSubroutineResult(stack1, stack2);
                                        break;
                                    case 33:
                                        SetCurrentPoint(stack1, path);
                                        break;
                                    default:
                                        break;
                                }
                                i++;
                            }
                            else
                            {
                                stack1.QuoteRegistry();
                            }
                            break;
                        case 13:
                            HorizontalSidebearingWidth(stack1, path);
                            break;
                        case 14:
                            EndChar(stack1, path);
                            break;
                        case 21:
                            RelativeMoveTo(stack1, path, ref clear);
                            break;
                        case 22:
                            HorizontalMoveTo(stack1, path, ref clear);
                            break;

                        case 30:
                            VerticalHorizontalCurveTo(stack1, path);
                            break;
                        case 31:
                            HorizontalVerticalCurveTo(stack1, path);
                            break;
                        default:
                            break;
                    }
            }
        }

        /// <summary>
        /// Stem hints are not applied to the outline; their two operands are taken and dropped,
        /// then the stack goes to QuoteRegistry.
        /// </summary>
        private void HorizontalStem(XmlFileService stack)
        {
            stack.RemoveContext();
            double dx = stack.RemoveContext();
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Takes and drops six operands, which is the whole argument list of the three-stem hint.
        /// </summary>
        private void HorizontalStem3(XmlFileService stack)
        {
            stack.RemoveContext();
            stack.RemoveContext();
            stack.RemoveContext();
            double x3 = stack.RemoveContext();
            double y3 = stack.RemoveContext();
            double x2 = stack.RemoveContext();
            stack.QuoteRegistry();
        }

        private void VerticalStem(XmlFileService stack)
        {
            double dy = stack.RemoveContext();
            double dx = stack.RemoveContext();
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Six operands are taken and none reach the path, so the three-stem hint only empties its
        /// arguments.
        /// </summary>
        private void VerticalStem3(XmlFileService stack)
        {
            double y3 = stack.RemoveContext();
            stack.RemoveContext();
            double x2 = stack.RemoveContext();
            stack.RemoveContext();
            double y2 = stack.RemoveContext();
            double x1 = stack.RemoveContext();

            stack.QuoteRegistry();
        }

        /// <summary>
        /// The returned count is the number of mask bytes that hintCount bits need: 8 hints give 1
        /// byte and 9 give 2. With no hints the result is 0. Any pending operands are first treated
        /// as implied vertical stems.
        /// </summary>
        private int HintMask(XmlFileService stack, ref int hintCount, ref bool clear)
        {
            int ret = 0;
            if (stack.FormatReference > 0)
            {
                VerticalStem(stack);
            }
            if (hintCount > 0)
            {
                ret = ((hintCount - 1) / 8) + 1;
            }
            stack.QuoteRegistry();
            return ret;
        }

        /// <summary>
        /// Computes the same byte count as HintMask: ((hintCount - 1) / 8) + 1 for a positive
        /// count, else 0.
        /// </summary>
        private int CounterMask(XmlFileService stack, ref int hintCount, ref bool clear)
        {
            int ret = 0;
            if (stack.FormatReference > 0)
            {
                VerticalStem(stack);
            }
            if (hintCount > 0)
            {
                ret = ((hintCount - 1) / 8) + 1;
            }
            stack.QuoteRegistry();
            return ret;
        }

        /// <summary>
        /// The two operands are taken and discarded; the path's current point is not changed.
        /// </summary>
        private void SetCurrentPoint(XmlFileService stack, ExtensibleGraphicPath path)
        {
            stack.RemoveContext();
            double angle = stack.RemoveContext();
            stack.QuoteRegistry();
        }

        /// <summary>
        /// The top operand is discarded, and the one beneath it becomes the x passed to
        /// GenerateDeployment with y fixed at 0.
        /// </summary>
        private void HorizontalSidebearingWidth(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double dy = stack.RemoveContext();
            double dx = stack.RemoveContext();
            path.GenerateDeployment(dx, 0);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// The top two operands are discarded; the next two, taken as y and then x, are passed to
        /// GenerateDeployment.
        /// </summary>
        private void SidebearingWidth(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double e = stack.RemoveContext();
            double f = stack.RemoveContext();
            double y = stack.RemoveContext();
            double x = stack.RemoveContext();
            path.GenerateDeployment(x, y);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Operands come off in reverse, so for pushed 10,20 the move is x 10, y 20. During a flex
        /// the point is stored instead, and it stays relative, as pushed.
        /// </summary>
        private void RelativeMoveTo(XmlFileService stack, ExtensibleGraphicPath path, ref bool clear)
        {
            double y = stack.RemoveContext();
            double x = stack.RemoveContext();
            if (this.isInFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = x;
                this.flexPoints[this.flexPointIndex].Y = y;
            }
            else
            {
                path.EditDialog(x, y);
            }
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Only the x offset is taken; during a flex it is stored with y 0, otherwise the path
        /// moves by x3,0.
        /// </summary>
        private void HorizontalMoveTo(XmlFileService stack, ExtensibleGraphicPath path, ref bool clear)
        {
            double x3 = stack.RemoveContext();
            if (this.isInFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = (float)x3;
                this.flexPoints[this.flexPointIndex].Y = 0;
            }
            else
            {
                path.EditDialog(x3, 0);
            }
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Only the y offset is taken; during a flex it is stored with x 0, otherwise the path
        /// moves by 0,y3.
        /// </summary>
        private void VerticalMoveTo(XmlFileService stack, ExtensibleGraphicPath path, ref bool clear)
        {
            double y3 = stack.RemoveContext();
            if (this.isInFlex && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = 0;
                this.flexPoints[this.flexPointIndex].Y = y3;
            }
            else
            {
                path.EditDialog(0, y3);
            }
            stack.QuoteRegistry();
        }

        /// <summary>
        /// The relative line takes y from the top and x beneath it, then passes them in x,y order.
        /// </summary>
        private void RelativeLineTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double y = stack.RemoveContext();
            double x = stack.RemoveContext();
            path.UnregisterEmulator(x, y);
            stack.QuoteRegistry();
        }

        private void HorizontalLineTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double x = stack.RemoveContext();
            path.UnregisterEmulator(x, 0);
            stack.QuoteRegistry();
        }

        private void VerticalLineTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double y = stack.RemoveContext();
            path.UnregisterEmulator(0, y);
        }

        /// <summary>
        /// The six operands come off in reverse and are passed to HideMethod in the order they were
        /// pushed: three relative offset pairs.
        /// </summary>
        private void RelativeCurveTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double y3 = stack.RemoveContext();
            double x3 = stack.RemoveContext();
            double y2 = stack.RemoveContext();
            double x2 = stack.RemoveContext();
            double y1 = stack.RemoveContext();
            double x1 = stack.RemoveContext();
            path.HideMethod(x1, y1, x2, y2, x3, y3);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Reads groups of six values, each drawn as a curve, while eight or more are counted, then
        /// draws one line from the last two values read.
        /// </summary>
        private void RelativeCurveLine(XmlFileService stack, ExtensibleGraphicPath path)
        {
            while (stack.FormatReference >= 8)
            {
                double x36 = stack.BuildSelection();
                double y36 = stack.BuildSelection();
                double x3 = stack.BuildSelection();
                double y3 = stack.BuildSelection();
                double x2 = stack.BuildSelection();
                double y2 = stack.BuildSelection();
                path.HideMethod(x36, y36, x3, y3, x2, y2);
            }
            double dx = stack.BuildSelection();
            double dy = stack.BuildSelection();
            path.UnregisterEmulator(dx, dy);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Reads line offsets in pairs while eight or more values are counted, then draws one curve
        /// from the next six values.
        /// </summary>
        private void RelativeLineCurve(XmlFileService stack, ExtensibleGraphicPath path)
        {
            while (stack.FormatReference >= 8)
            {
                double dx = stack.BuildSelection();
                double dy = stack.BuildSelection();
                path.UnregisterEmulator(dx, dy);
            }
            double x36 = stack.BuildSelection();
            double y36 = stack.BuildSelection();
            double x3 = stack.BuildSelection();
            double y3 = stack.BuildSelection();
            double x2 = stack.BuildSelection();
            double y2 = stack.BuildSelection();
            path.HideMethod(x36, y36, x3, y3, x2, y2);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// An odd count means one leading value, which becomes the x offset of the first curve
        /// only; x is reset to 0 after each curve. With five values, one becomes x and the
        /// remaining four form one curve.
        /// </summary>
        private void VerticalVerticalCurveTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double x = 0;
            while (stack.FormatReference % 2 == 1)
            {
                x = stack.BuildSelection();
            }
            while (stack.FormatReference >= 4)
            {
                double y1 = stack.BuildSelection();
                double x2 = stack.BuildSelection();
                double y2 = stack.BuildSelection();
                double y3 = stack.BuildSelection();
                path.HideMethod(x, y1, x2, y2, 0, y3);
                x = 0;
            }
            stack.QuoteRegistry();
        }

        /// <summary>
        /// As in the vertical form, one leading value applies only to the first curve, and each
        /// further group of four values forms one curve.
        /// </summary>
        private void HorizontalHorizontalCurveTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double x = 0;
            while (stack.FormatReference % 2 == 1)
            {
                x = stack.BuildSelection();
            }
            while (stack.FormatReference >= 4)
            {
                double x2 = stack.BuildSelection();
                double y1 = stack.BuildSelection();
                double y2 = stack.BuildSelection();
                double x3 = stack.BuildSelection();
                path.HideMethod(x2, x, y1, y2, x3, 0);
                x = 0;
            }
            stack.QuoteRegistry();
        }

        /// <summary>
        /// For operands pushed a,b,c,d, the curve receives 0,a,b,c,d,0, so its first offset has no
        /// x part and its end offset has no y part.
        /// </summary>
        private void VerticalHorizontalCurveTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double y3 = stack.RemoveContext();
            double x3 = stack.RemoveContext();
            double y2 = stack.RemoveContext();
            double x2 = stack.RemoveContext();
            path.HideMethod(0, x2, y2, x3, y3, 0);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// For operands pushed a,b,c,d, the curve receives a,0,b,c,0,d, so its first offset has no
        /// y part and its end offset has no x part.
        /// </summary>
        private void HorizontalVerticalCurveTo(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double y3 = stack.RemoveContext();
            double x3 = stack.RemoveContext();
            double y2 = stack.RemoveContext();
            double x2 = stack.RemoveContext();
            path.HideMethod(x2, 0, y2, x3, 0, y3);
            stack.QuoteRegistry();
        }

        /// <summary>
        /// Twelve values become two consecutive curves, six values each, in the order read.
        /// </summary>
        private void Flex(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double xa = stack.BuildSelection();
            double ya = stack.BuildSelection();
            double xb = stack.BuildSelection();
            double yb = stack.BuildSelection();
            double xc = stack.BuildSelection();
            double yc = stack.BuildSelection();
            path.HideMethod(xa, ya, xb, yb, xc, yc);
            xa = stack.BuildSelection();
            ya = stack.BuildSelection();
            xb = stack.BuildSelection();
            yb = stack.BuildSelection();
            xc = stack.BuildSelection();
            yc = stack.BuildSelection();
            path.HideMethod(xa, ya, xb, yb, xc, yc);

            stack.QuoteRegistry();
        }

        /// <summary>
        /// Seven values feed two curves; zeros fill the y parts except the two middle values of the
        /// first curve.
        /// </summary>
        private void HorizontalFlex(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double e = stack.BuildSelection();
            double d = stack.BuildSelection();
            double a = stack.BuildSelection();
            double b = stack.BuildSelection();
            double c = stack.BuildSelection();
            double f = stack.BuildSelection();
            double g = stack.BuildSelection();
            path.HideMethod(e, 0, d, a, b, 0);
            path.HideMethod(c, 0, f, 0, g, 0);

            stack.QuoteRegistry();
        }

        /// <summary>
        /// The last value goes to x when the summed x offsets outweigh the summed y offsets, and
        /// otherwise to y. For example, sums of 100 and 10 put it in xb with yb 0, and a tie puts
        /// it in y.
        /// </summary>
        private void Flex1(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double a = stack.BuildSelection();
            double b = stack.BuildSelection();
            double c = stack.BuildSelection();
            double d = stack.BuildSelection();
            double e = stack.BuildSelection();
            double f = stack.BuildSelection();
            double g = stack.BuildSelection();
            double h = stack.BuildSelection();
            double i = stack.BuildSelection();
            double j = stack.BuildSelection();
            double w = a + c + e + g + i;
            double w2 = b + d + f + h + j;
            double C_34 = stack.BuildSelection();
            double xb = 0;
            double yb = 0;
            if (System.Math.Abs(w) > System.Math.Abs(w2))
            {
                xb = C_34;
            }
            else
            {
                yb = C_34;
            }
            path.HideMethod(a, b, c, d, e, f);
            path.HideMethod(g, h, i, j, xb, yb);

            stack.QuoteRegistry();
        }

        /// <summary>
        /// Nine values feed two curves, with zero y for the first curve's end and for the second
        /// curve's first offset and end.
        /// </summary>
        private void HorizontalFlex1(XmlFileService stack, ExtensibleGraphicPath path)
        {
            double a = stack.BuildSelection();
            double b = stack.BuildSelection();
            double c = stack.BuildSelection();
            double d = stack.BuildSelection();
            double e = stack.BuildSelection();
            double f = stack.BuildSelection();
            double g = stack.BuildSelection();
            double h = stack.BuildSelection();
            double i = stack.BuildSelection();
            path.HideMethod(a, b, c, d, e, 0);
            path.HideMethod(f, 0, g, h, i, 0);

            stack.QuoteRegistry();
        }

        /// <summary>
        /// Only path.RebuildXmlFile is called; the operand stack is left as it is.
        /// </summary>
        private void ClosePath(XmlFileService stack, ExtensibleGraphicPath path)
        {
            path.RebuildXmlFile();
        }

        /// <summary>
        /// Ends the glyph the same way ClosePath ends a contour, and the loop in ParseCharString
        /// still continues over any later bytes.
        /// </summary>
        private void EndChar(XmlFileService stack, ExtensibleGraphicPath path)
        {
            path.RebuildXmlFile();
        }

        /// <summary>
        /// The base program is parsed first, then the path is offset by dx,dy through
        /// IncreaseSymbol, then the accent program is parsed. Both reuse the same stacks, path and
        /// call dictionary.
        /// </summary>
        private void AccentedCharacter(XmlFileService stack, XmlFileService stack2, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            this.accentDepth++;
            // The early return skips the decrement, so once the depth reaches 8, this and every
            // later accent call in the same glyph does nothing.
            if (this.accentDepth >= 8)
            {
                return;
            }
            byte[] a2;
            byte[] b2;
            double dy, dx;
            ReadAccentedCharacter(stack, out a2, out b2, out dx, out dy);
            // If either part is missing, neither is drawn and no offset is applied.
            if (a2 != null && b2 != null)
            {
                ParseCharString(b2, 0, stack, stack2, path, calledSubroutines);
                path.IncreaseSymbol(dx, dy);
                ParseCharString(a2, 0, stack, stack2, path, calledSubroutines);
            }
            this.accentDepth--;
        }

        /// <summary>
        /// Needs at least four operands, else both programs stay null. Values are read off while
        /// five or more are counted, then read in order: dx, dy, the base code and the accent code,
        /// and each code is resolved by font.ExtractView.
        /// </summary>
        private void ReadAccentedCharacter(XmlFileService stack, out byte[] a, out byte[] b, out double dx, out double dy)
        {
            int a_length = 0;
            int bf_length = 0;
            dx = dy = 0;
            a = b = null;
            if (stack.FormatReference >= 4)
            {
                while (stack.FormatReference >= 5)
                {
                    double cmd = stack.BuildSelection();
                }
                dx = stack.BuildSelection();
                dy = stack.BuildSelection();
                bf_length = (int)stack.BuildSelection();
                a_length = (int)stack.BuildSelection();
                b = this.font.ExtractView(bf_length);
                a = this.font.ExtractView(a_length);
            }
        }

        /// <summary>
        /// Subroutine return needs no work, because each call runs the whole callee buffer and
        /// returns from ParseCharString at its end.
        /// </summary>
        private void Return()
        {
        }

        private void CallSubroutine(int position, XmlFileService stack, XmlFileService stack2, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // The subroutine number is taken from the operand stack, and any arguments the callee
            // needs stay on the shared stack.
            int gid = (int)stack.RemoveContext();
            // A subroutine already on the call chain is skipped, which stops self-calls or call
            // cycles from recursing without end.
            if (calledSubroutines.ContainsKey(gid))
            {
                return;
            }
            calledSubroutines[gid] = gid;
            byte[] a = this.font.SplitAssistant(gid);
            if (a != null)
            {
                ParseCharString(a, position, stack, stack2, path, calledSubroutines);
            }
            // The number is removed after the call, so the same subroutine can be called again
            // later in sequence, just not while it is still running.
            var removed = calledSubroutines.Remove(gid);
        }

        private void CallOtherSubroutine(XmlFileService stack, XmlFileService stack2, ExtensibleGraphicPath path)
        {
            // The top operand picks the action, and the next one, an argument count, is taken and
            // ignored. Only code 0 takes more operands; other codes leave their arguments on the
            // stack.
            int op = (int)stack.RemoveContext();
            double h = stack.RemoveContext();
            switch (op)
            {
                case 0:
                    {
                        // Flex end: three more operands are taken, and the first two are later
                        // placed on stack2 for PopOtherSubroutineResult to return.
                        int offset = (int)stack.RemoveContext();
                        int sbc = (int)stack.RemoveContext();
                        double h_sbc = stack.RemoveContext();
                        // Seven recorded points give two curves. The first control of the first
                        // curve adds point 1 to point 0, while the other offsets are used as
                        // stored. With any other count no curve is drawn, but the flex state is
                        // still reset.
                        if (this.flexPointIndex == 7)
                        {
                            double x3 = this.flexPoints[0].X;
                            double y3 = this.flexPoints[0].Y;
                            double x2 = x3 + this.flexPoints[1].X;
                            double y2 = y3 + this.flexPoints[1].Y;
                            double x1 = this.flexPoints[2].X;
                            double y1 = this.flexPoints[2].Y;
                            double dx = this.flexPoints[3].X;
                            double dy = this.flexPoints[3].Y;

                            path.HideMethod(x2, y2, x1, y1, dx, dy);

                            x2 = this.flexPoints[4].X;
                            y2 = this.flexPoints[4].Y;
                            x1 = this.flexPoints[5].X;
                            y1 = this.flexPoints[5].Y;
                            dx = this.flexPoints[6].X;
                            dy = this.flexPoints[6].Y;

                            path.HideMethod(x2, y2, x1, y1, dx, dy);
                        }
                        this.isInFlex = false;
                        this.flexPointIndex = 0;
                        stack2.UnregisterPartition(offset);
                        stack2.UnregisterPartition(sbc);
                        break;
                    }
                case 1:
                    // Flex start: later moves are recorded instead of drawn, from slot 0.
                    this.isInFlex = true;
                    this.flexPointIndex = 0;
                    break;
                case 2:
                    // Each code 2 closes one recorded flex point, so seven moves each followed by
                    // code 2 leave the index at 7 for code 0.
                    this.flexPointIndex++;
                    break;

                case 3:
                    // Leaves 3 on stack2, so a following PopOtherSubroutineResult moves 3 onto the
                    // operand stack.
                    stack2.UnregisterPartition(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from stack2 onto the operand stack, or pushes 0 when stack2 is empty, so
        /// the program always gets a value.
        /// </summary>
        private void PopOtherSubroutineResult(XmlFileService stack, XmlFileService stack2)
        {
            if (stack2.FormatReference > 0)
            {
                double r = stack2.RemoveContext();
                stack.UnregisterPartition(r);
            }
            else
            {
                stack.UnregisterPartition(0);
            }
        }

        /// <summary>
        /// Any nonzero value counts as true; the result is 1 only when both operands are nonzero,
        /// else 0.
        /// </summary>
        private void And(XmlFileService stack)
        {
            double s = stack.RemoveContext();
            double r = stack.RemoveContext();
            if (r != 0)
            {
                if (s != 0)
                {
                    stack.UnregisterPartition(1);
                }
                else
                {
                    stack.UnregisterPartition(0);
                }
            }
            else
            {
                stack.UnregisterPartition(0);
            }

        }

        /// <summary>
        /// Pushes 1 if either operand is nonzero, and 0 only when both are zero.
        /// </summary>
        private void Or(XmlFileService stack)
        {
            double d2 = stack.RemoveContext();
            double d1 = stack.RemoveContext();

            if (d1 != 0 || d2 != 0)
            {
                stack.UnregisterPartition(1);
            }
            else
            {
                stack.UnregisterPartition(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero operand and 0 for any other value.
        /// </summary>
        private void Not(XmlFileService stack)
        {
            double d = stack.RemoveContext();
            if (d != 0)
            {
                stack.UnregisterPartition(0);
            }
            else
            {
                stack.UnregisterPartition(1);
            }
        }

        /// <summary>
        /// Exact floating-point comparison: pushes 1 when the two values are equal, else 0.
        /// </summary>
        private void Equal(XmlFileService stack)
        {
            double q = stack.RemoveContext();
            double r = stack.RemoveContext();
            if (r != q)
            {
                stack.UnregisterPartition(0);
            }
            else
            {
                stack.UnregisterPartition(1);
            }
        }

        /// <summary>
        /// For pushed s1,s2,v1,v2, the result is s1 when v1 &lt;= v2, else s2. For example,
        /// 10,20,3,5 leaves 10.
        /// </summary>
        private void IfElse(XmlFileService stack)
        {
            double b = stack.RemoveContext();
            double a = stack.RemoveContext();
            double qn = stack.RemoveContext();
            double q2 = stack.RemoveContext();
            if (a <= b)
            {
                stack.UnregisterPartition(q2);
            }
            else
            {
                stack.UnregisterPartition(qn);
            }
        }

        /// <summary>
        /// The value is consumed even when the index is out of range, in which case nothing is
        /// stored.
        /// </summary>
        private void Put(XmlFileService stack)
        {
            int i = (int)stack.RemoveContext();
            double val = stack.RemoveContext();
            if (i >= 0 && i < this.transientArray.Length)
            {
                this.transientArray[i] = val;
            }
        }

        /// <summary>
        /// An index outside 0..63 consumes the index and pushes nothing, so the stack ends one
        /// value shorter.
        /// </summary>
        private void Get(XmlFileService stack)
        {
            int i = (int)stack.RemoveContext();
            if ((i >= 0))
            {
                if (i < this.transientArray.Length)
                {
                    stack.UnregisterPartition(this.transientArray[i]);
                }
            }
        }

        private void Abs(XmlFileService stack)
        {
            double a = stack.RemoveContext();
            stack.UnregisterPartition(System.Math.Abs(a));
        }

        private void Add(XmlFileService stack)
        {
            double b2 = stack.RemoveContext();
            double b1 = stack.RemoveContext();
            stack.UnregisterPartition(b1 + b2);

        }

        private void Subtract(XmlFileService stack)
        {
            double b2 = stack.RemoveContext();
            double b1 = stack.RemoveContext();
            stack.UnregisterPartition(b1 - b2);
        }

        /// <summary>
        /// The divisor is the top operand; 7,2 gives 3.5, and a zero divisor gives 0 instead of
        /// infinity.
        /// </summary>
        private void Divide(XmlFileService stack)
        {
            double num2 = stack.RemoveContext();
            double num1 = stack.RemoveContext();
            if (num2 == 0)
            {
                stack.UnregisterPartition(0);
            }
            else
            {
                stack.UnregisterPartition(num1 / num2);
            }
        }

        private void Negate(XmlFileService stack)
        {
            double a = stack.RemoveContext();
            stack.UnregisterPartition(-a);
        }

        /// <summary>
        /// A new Random is made per call. The value is narrowed to float, and 0 is replaced by 1,
        /// so the result lies above 0 and at most 1.
        /// </summary>
        private void PushRandom(XmlFileService stack)
        {
            Random r = new Random();
            double retVal = (float)r.NextDouble();
            if (retVal == 0)
            {
                retVal = 1;
            }
            stack.UnregisterPartition(retVal);
        }

        private void Multiply(XmlFileService stack)
        {
            double b2 = stack.RemoveContext();
            double b1 = stack.RemoveContext();
            stack.UnregisterPartition(b1 * b2);

        }
        /// <summary>
        /// Negative inputs are clamped to 0 before the root is taken, and the result is narrowed to
        /// float.
        /// </summary>
        private void SquareRoot(XmlFileService stack)
        {
            double d1 = stack.RemoveContext();
            if (d1 < 0)
            {
                d1 = 0;
            }
            stack.UnregisterPartition((float)System.Math.Sqrt(d1));
        }

        private void Drop(XmlFileService stack)
        {
            double d1 = stack.RemoveContext();
        }

        /// <summary>
        /// The top two values trade places: d1, taken first, goes back first, so the old second
        /// value ends up last.
        /// </summary>
        private void Exchange(XmlFileService stack)
        {
            double d1 = stack.RemoveContext();
            double d2 = stack.RemoveContext();
            stack.UnregisterPartition(d1);
            stack.UnregisterPartition(d2);
        }

        /// <summary>
        /// After the index is taken, index 0 reads position FormatReference - 1. For three values
        /// 5,6,7, index 1 reads position 1, value 6. An out-of-range index falls back to 0.
        /// </summary>
        private void Index(XmlFileService stack)
        {
            int index = (int)stack.RemoveContext();
            if (index < 0 || index >= stack.FormatReference)
            {
                index = 0;
            }
            stack.UnregisterPartition(stack[stack.FormatReference - index - 1]);
        }

        /// <summary>
        /// The index is taken before the count, and a count of zero or less leaves the stack
        /// unchanged.
        /// </summary>
        private void Roll(XmlFileService stack)
        {
            int index = (int)stack.RemoveContext();
            int count = (int)stack.RemoveContext();
            if (count > 0)
            {
                stack.TestEditor(count, index);
            }
        }
        /// <summary>
        /// Whatever RebuildXmlFile returns on the operand stack is pushed straight back.
        /// </summary>
        private void Duplicate(XmlFileService stack)
        {
            stack.UnregisterPartition(stack.RebuildXmlFile());
        }
    }
}
