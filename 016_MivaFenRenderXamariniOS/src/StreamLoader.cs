/*
 * Interprets Type 1 charstrings into outline paths for character codes below 256. AddConnection
 * fetches the charstring for a code from the font, resets the per-glyph state, runs Interpret with
 * a main and an auxiliary operand stack, scales the path by 1 / font.FreeStream and adds it to a
 * GlyphDefinition. Interpret decodes numbers and dispatches operators to small methods that read
 * operands and call drawing methods on the ExtensibleGraphicPath. Callsubr and seac recurse back
 * into Interpret. The flex points, the seac counter and the 64-slot storage array are instance
 * state, so one instance must not decode two glyphs at the same time.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class StreamLoader
    {
        /// <summary>
        /// Subroutine indexes currently on the call chain. CallSubr adds one before recursing and
        /// removes it afterwards, so a subroutine that reaches itself directly or through others is
        /// skipped instead of looping.
        /// </summary>
        Dictionary<int, int> visitedSubrs;

        /// <summary>
        /// Seac depth counter, reset for each glyph in AddConnection.
        /// </summary>
        int nestingLevel;
        byte[] buffer;
        DatabaseDesigner font;
        /// <summary>
        /// Slots for Put and Get; indexes outside 0..63 are ignored.
        /// </summary>
        double[] storage;
        bool inFlex;
        /// <summary>
        /// Up to seven relative points gathered between othersubr 1 and othersubr 0; flexPointIndex
        /// selects the slot that the next move fills.
        /// </summary>
        PdfPoint[] flexPoints;
        int flexPointIndex;

        internal StreamLoader(DatabaseDesigner font)
        {
            this.font = font;
            buffer = new byte[32];

            storage = new double[64];
            flexPoints = new PdfPoint[7];

            this.visitedSubrs = new Dictionary<int, int>();
        }

        internal GlyphDefinition AddConnection(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition result = new GlyphDefinition();
            // A code of 0x100 or more returns an empty GlyphDefinition, and so does a code for
            // which TogglePackage returns null.
            if (charCode >= 0x100)
            {
                return result;
            }

            byte[] charString = font.TogglePackage(charCode);
            if (charString != null)
            {
                // State left over from a previous glyph must be cleared, otherwise a stale flex
                // run or subroutine entry would change this glyph.
                this.visitedSubrs.Clear();
                this.nestingLevel = 0;

                inFlex = false;
                flexPointIndex = 0;

                path.EditMethod();
                ActivityTree firstStack = new ActivityTree();
                ActivityTree secondStack = new ActivityTree();

                Interpret(charString, 0, firstStack, secondStack, path, this.visitedSubrs);

                // The matrix scales both axes by 1 / font.FreeStream. For a value of 1000 that is
                // 0.001, so a coordinate of 500 ends up at 0.5.
                PdfMatrix matrix = new PdfMatrix(1d / font.FreeStream, 0, 0, 1d / font.FreeStream, 0, 0);
                path.AddConnection(matrix);

                result.ShowVector.Add(path.RegisterWindow());
            }
            return result;
        }

        /// <summary>
        /// Walks the bytes once, handing each number to stack.ProcessAction and each operator byte
        /// to its handler. When a number or escape would need bytes past the end, PrintCondition is
        /// called, and the one- and two-byte number cases then stop decoding this string. depth is
        /// only passed on to CallSubr.
        /// </summary>
        void Interpret(byte[] charString, int depth, ActivityTree stack, ActivityTree auxStack, ExtensibleGraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            bool decoding = true;
            int b0 = 0;
            double num1 = 0;

            for (int i = 0; i < charString.Length; i++)
            {
                b0 = charString[i];
                // One-byte number b0 - 139: 32 gives -107, 139 gives 0 and 246 gives 107.
                if (b0 >= 32 && b0 <= 246)
                {
                    num1 = b0 - 139;
                    stack.ProcessAction(num1);
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    if ((i + 1) < charString.Length)
                    {
                        int b1 = charString[i + 1];
                        num1 = ((b0 - 247) * 256) + b1 + 108;
                        stack.ProcessAction(num1);
                        i++;
                    }
                    else
                    {
                        stack.PrintCondition();
                        return;
                    }
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    if ((i + 1) < charString.Length)
                    {
                        int b1 = charString[i + 1];
                        num1 = (-(b0 - 251) * 256) - b1 - 108;
                        stack.ProcessAction(num1);
                        i++;
                    }
                    else
                    {
                        stack.PrintCondition();
                        return;
                    }
                }
                else
                {
                    switch (b0)
                    {
                        // These operator codes are consumed and nothing is called for them.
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
                            {
                                // Five-byte number: the next four bytes are combined big-endian in
                                // int arithmetic, so 00 01 00 00 gives 65536. A first byte of 0x80
                                // or more gives a negative value.
                                if ((i + 4) < charString.Length)
                                {
                                    num1 = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                                }
                                else
                                {
                                    stack.PrintCondition();
                                    break;
                                }
                                stack.ProcessAction(num1);
                                i += 4;
                                break;
                            }
                        case 28:
                            // Shortint: two bytes read big-endian and cast to short, so FF 38
                            // gives -200 and 01 00 gives 256.
                            if ((i + 2) < charString.Length)
                            {
                                num1 = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                stack.ProcessAction(num1);
                                i += 2;
                            }
                            else
                            {
                                stack.PrintCondition();
                            }
                            break;
                        case 1:
                            HStem(stack);
                            break;
                        case 3:
                            VStem(stack);
                            break;
                        case 4:
                            VMoveTo(stack, path, ref decoding);
                            break;
                        case 5:
                            RLineTo(stack, path);
                            break;
                        case 6:
                            HLineTo(stack, path);
                            break;
                        case 7:
                            VLineTo(stack, path);
                            break;
                        case 8:
                            RRCurveTo(stack, path);
                            break;
                        case 9:
                            ClosePath(stack, path);
                            break;
                        case 10:
                            CallSubr(depth, stack, auxStack, path, visitedSubrs);
                            break;
                        case 11:
                            Return();
                            break;
                        case 12:
                            // Escape: the next byte selects the operator and is skipped with i +=
                            // 1. An unknown second byte is consumed without any action.
                            if ((i + 1) < charString.Length)
                            {
                                switch (charString[i + 1])
                                {
                                    case 1:
                                        VStem3(stack);
                                        break;
                                    case 2:
                                        HStem3(stack);
                                        break;
                                    case 6:
                                        Seac(stack, auxStack, path, visitedSubrs);
                                        break;
                                    case 7:
                                        Sbw(stack, path);
                                        break;
                                    case 12:
                                        Div(stack);
                                        break;
                                    case 16:
                                        CallOtherSubr(stack, auxStack, path);
                                        break;
                                    case 17:
                                        Pop(stack, auxStack);
                                        break;
                                    case 33:
                                        SetCurrentPoint(stack, path);
                                        break;
                                }
                                i += 1;
                            }
                            else
                            {
                                stack.PrintCondition();
                            }
                            break;
                        case 13:
                            Hsbw(stack, path);
                            break;
                        case 14:
                            EndChar(stack, path);
                            break;
                        // Code 18 is handled the same way as code 1.
                        case 18:
                            HStem(stack);
                            break;
                        case 21:
                            RMoveTo(stack, path, ref decoding);
                            break;
                        case 22:
                            HMoveTo(stack, path, ref decoding);
                            break;
                        case 30:
                            VHCurveTo(stack, path);
                            break;
                        case 31:
                            HVCurveTo(stack, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Both operands are read and dropped, so stem hints have no effect on the outline.
        /// </summary>
        void HStem(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.PrintCondition();
        }

        /// <summary>
        /// All six operands for the three stems are read and dropped.
        /// </summary>
        void HStem3(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.SortQueue();
            double num4 = stack.SortQueue();
            double num3 = stack.SortQueue();
            stack.SortQueue();
            stack.PrintCondition();
        }

        void VStem(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.PrintCondition();
        }

        /// <summary>
        /// Six operands are read for the three vertical stems and dropped, like HStem3.
        /// </summary>
        void VStem3(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            stack.SortQueue();
            stack.SortQueue();
            double num4 = stack.SortQueue();
            double num3 = stack.SortQueue();
            stack.SortQueue();
            stack.PrintCondition();
        }

        /// <summary>
        /// Any operands still on the stack are first handled as a vstem. The result is the number
        /// of mask bytes for hintCount hints, (hintCount - 1) / 8 + 1: 9 hints need 2 bytes, 8 need
        /// 1 and 0 need none.
        /// </summary>
        int HintMask(ActivityTree stack, ref int hintCount, ref bool decoding)
        {
            int result = 0;
            if (stack.AttachNode > 0)
            {
                VStem(stack);
            }
            if (hintCount > 0)
            {
                result = ((hintCount - 1) / 8) + 1;
            }
            stack.PrintCondition();
            return result;
        }

        /// <summary>
        /// Uses the same mask-length rule as HintMask.
        /// </summary>
        int CntrMask(ActivityTree stack, ref int hintCount, ref bool decoding)
        {
            int result = 0;
            if (stack.AttachNode > 0)
            {
                VStem(stack);
            }

            if (hintCount > 0)
            {
                result = ((hintCount - 1) / 8) + 1;
            }

            stack.PrintCondition();
            return result;
        }

        /// <summary>
        /// Reads the two coordinates and drops them; the path is not touched.
        /// </summary>
        void SetCurrentPoint(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.PrintCondition();
        }

        /// <summary>
        /// RebuildSymbol gets the second value read, with 0 as its other argument; the first value
        /// read is dropped.
        /// </summary>
        void Hsbw(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            path.RebuildSymbol(num2, 0);
            stack.PrintCondition();
        }

        /// <summary>
        /// Of the four operands, the first two read are dropped. RebuildSymbol gets the fourth
        /// value read and then the third.
        /// </summary>
        void Sbw(ActivityTree stack, ExtensibleGraphicPath path)
        {
            stack.SortQueue();
            stack.SortQueue();
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            path.RebuildSymbol(num2, num1);
            stack.PrintCondition();
        }

        /// <summary>
        /// The second value read is passed as the x offset and the first as the y offset. Inside a
        /// flex run the offset is stored in flexPoints instead of moving the path; an index outside
        /// 0..6 falls through to an ordinary move.
        /// </summary>
        void RMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool decoding)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();

            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = num2;
                flexPoints[flexPointIndex].Y = num1;
            }
            else
            {
                path.DisposePane(num2, num1);
            }

            stack.PrintCondition();
        }

        /// <summary>
        /// Horizontal move with y 0. The x stored in a flex slot is narrowed through float.
        /// </summary>
        void HMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool decoding)
        {
            double num1 = stack.SortQueue();
            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = (float)num1;
                flexPoints[flexPointIndex].Y = 0;
            }
            else
            {
                path.DisposePane(num1, 0);
            }
            stack.PrintCondition();
        }

        /// <summary>
        /// Vertical move with x 0, with the same flex handling as RMoveTo.
        /// </summary>
        void VMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool decoding)
        {
            double num1 = stack.SortQueue();

            if (inFlex && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new PdfPoint();
                flexPoints[flexPointIndex].X = 0;
                flexPoints[flexPointIndex].Y = num1;
            }
            else
            {
                path.DisposePane(0, num1);
            }

            stack.PrintCondition();
        }

        /// <summary>
        /// The second value read is passed as dx and the first as dy, as in RMoveTo.
        /// </summary>
        void RLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            path.ExitOutline(num2, num1);
            stack.PrintCondition();
        }

        void HLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            path.ExitOutline(num1, 0);
            stack.PrintCondition();
        }

        /// <summary>
        /// Vertical line with dx 0.
        /// </summary>
        void VLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            path.ExitOutline(0, num1);
        }

        /// <summary>
        /// The six values read are passed to HideMethod in reverse order, so the last value read
        /// becomes the first argument.
        /// </summary>
        void RRCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            double num3 = stack.SortQueue();
            double num4 = stack.SortQueue();
            double num5 = stack.SortQueue();
            double num6 = stack.SortQueue();

            path.HideMethod(num6, num5, num4, num3, num2, num1);
            stack.PrintCondition();
        }

        /// <summary>
        /// Draws one curve of six values per loop while at least eight remain, then uses the next
        /// two values as a line. With 14 values that is two curves, leaving 2 for the line.
        /// </summary>
        void RCurveLine(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 8)
            {
                double num1 = stack.AddConnection();
                double num2 = stack.AddConnection();
                double num3 = stack.AddConnection();
                double num4 = stack.AddConnection();
                double num5 = stack.AddConnection();
                double num6 = stack.AddConnection();

                path.HideMethod(num1, num2, num3, num4, num5, num6);
            }

            double dx = stack.AddConnection();
            double dy = stack.AddConnection();
            path.ExitOutline(dx, dy);

            stack.PrintCondition();
        }

        /// <summary>
        /// Draws lines two values at a time until fewer than eight remain, then one curve of six.
        /// With 10 values that is two lines, leaving 6 for the curve.
        /// </summary>
        void RLineCurve(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 8)
            {
                double num1 = stack.AddConnection();
                double num2 = stack.AddConnection();
                path.ExitOutline(num1, num2);
            }

            double num5 = stack.AddConnection();
            double num6 = stack.AddConnection();
            double num3 = stack.AddConnection();
            double num4 = stack.AddConnection();
            double num7 = stack.AddConnection();
            double num8 = stack.AddConnection();
            path.HideMethod(num5, num6, num3, num4, num7, num8);

            stack.PrintCondition();
        }

        /// <summary>
        /// With an odd count, the extra first value is the first argument of the first curve only;
        /// num1 is reset to 0 after it. Each group of four then forms a curve whose fifth argument
        /// is 0. Five values give one curve that starts with the extra value, and four give one
        /// that starts with 0.
        /// </summary>
        void VVCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = 0;
            if (stack.AttachNode % 2 == 1)
            {
                num1 = stack.AddConnection();
            }
            while (stack.AttachNode >= 4)
            {
                double num2 = stack.AddConnection();
                double num3 = stack.AddConnection();
                double num4 = stack.AddConnection();
                double num5 = stack.AddConnection();

                path.HideMethod(num1, num2, num3, num4, 0, num5);
                num1 = 0;
            }
            stack.PrintCondition();
        }

        /// <summary>
        /// Works like VVCurveTo, but the odd leading value goes in as the second argument of the
        /// first curve, and each curve's last argument is 0.
        /// </summary>
        void HHCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = 0;
            if (stack.AttachNode % 2 == 1)
            {
                num1 = stack.AddConnection();
            }
            while (stack.AttachNode >= 4)
            {
                double num2 = stack.AddConnection();
                double num3 = stack.AddConnection();
                double num4 = stack.AddConnection();
                double num5 = stack.AddConnection();

                path.HideMethod(num2, num1, num3, num4, num5, 0);
                num1 = 0;
            }
            stack.PrintCondition();
        }

        /// <summary>
        /// HideMethod gets 0, then the fourth, third, second and first values read, then 0, so the
        /// first and last of its six arguments are 0.
        /// </summary>
        void VHCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            double num3 = stack.SortQueue();
            double num4 = stack.SortQueue();
            path.HideMethod(0, num4, num3, num2, num1, 0);
            stack.PrintCondition();
        }

        /// <summary>
        /// HideMethod gets the fourth value read, 0, the third, the second, 0 and the first.
        /// </summary>
        void HVCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            double num3 = stack.SortQueue();
            double num4 = stack.SortQueue();
            path.HideMethod(num4, 0, num3, num2, 0, num1);
            stack.PrintCondition();
        }

        /// <summary>
        /// Twelve values make two curves of six values each; a thirteenth value, if present, is not
        /// read here.
        /// </summary>
        void Flex(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.AddConnection();
            double num2 = stack.AddConnection();
            double num3 = stack.AddConnection();
            double num4 = stack.AddConnection();
            double num5 = stack.AddConnection();
            double num6 = stack.AddConnection();
            path.HideMethod(num1, num2, num3, num4, num5, num6);

            num1 = stack.AddConnection();
            num2 = stack.AddConnection();
            num3 = stack.AddConnection();
            num4 = stack.AddConnection();
            num5 = stack.AddConnection();
            num6 = stack.AddConnection();
            path.HideMethod(num1, num2, num3, num4, num5, num6);

            stack.PrintCondition();
        }

        /// <summary>
        /// Seven values make two curves. The first curve's first and last y arguments are 0, and
        /// the second curve's middle y is -num3, so the y arguments of the two curves sum to 0.
        /// </summary>
        void HFlex(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.AddConnection();
            double num2 = stack.AddConnection();
            double num3 = stack.AddConnection();
            double num4 = stack.AddConnection();
            double num5 = stack.AddConnection();
            double num6 = stack.AddConnection();
            double num7 = stack.AddConnection();

            path.HideMethod(num1, 0, num2, num3, num4, 0);
            path.HideMethod(num5, 0, num6, -num3, num7, 0);

            stack.PrintCondition();
        }

        /// <summary>
        /// The five dx and five dy values are summed into w and h. If |w| &gt; |h|, the last value
        /// becomes the end dx and the end dy is -h; otherwise the last value becomes the end dy and
        /// the end dx is -w. For example, w = 100 and h = 10 give an end offset of (num11, -10).
        /// </summary>
        void Flex1(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.AddConnection();
            double num2 = stack.AddConnection();
            double num3 = stack.AddConnection();
            double num4 = stack.AddConnection();
            double num5 = stack.AddConnection();
            double num6 = stack.AddConnection();
            double num7 = stack.AddConnection();
            double num8 = stack.AddConnection();
            double num9 = stack.AddConnection();
            double num10 = stack.AddConnection();

            double w = num1 + num3 + num5 + num7 + num9;
            double h = num2 + num4 + num6 + num8 + num10;
            double num11 = stack.AddConnection();

            double dxRelative = -w;
            double dyRelative = -h;
            if (Math.Abs(w) > Math.Abs(h))
            {
                dxRelative = num11;
            }
            else
            {
                dyRelative = num11;
            }

            path.HideMethod(num1, num2, num3, num4, num5, num6);
            path.HideMethod(num7, num8, num9, num10, dxRelative, dyRelative);

            stack.PrintCondition();
        }

        /// <summary>
        /// Nine values make two curves. The final y is -(num2 + num4 + num8), so the y arguments of
        /// both curves total 0.
        /// </summary>
        void HFlex1(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double num1 = stack.AddConnection();
            double num2 = stack.AddConnection();
            double num3 = stack.AddConnection();
            double num4 = stack.AddConnection();
            double num5 = stack.AddConnection();

            double num6 = stack.AddConnection();
            double num7 = stack.AddConnection();
            double num8 = stack.AddConnection();
            double num9 = stack.AddConnection();

            path.HideMethod(num1, num2, num3, num4, num5, 0);
            path.HideMethod(num6, 0, num7, num8, num9, -(num2 + num4 + num8));

            stack.PrintCondition();
        }

        void ClosePath(ActivityTree stack, ExtensibleGraphicPath path)
        {
            path.SearchClient();
        }

        /// <summary>
        /// Interpret keeps looping after this returns, so any bytes after endchar are still
        /// decoded.
        /// </summary>
        void EndChar(ActivityTree stack, ExtensibleGraphicPath path)
        {
            path.SearchClient();
        }

        /// <summary>
        /// The counter caps accent composition at eight nested levels; from that level on the call
        /// draws nothing. The glyph at the second index read is interpreted first, DisconnectDialog
        /// receives the two offsets, and then the other glyph is interpreted on the same stacks and
        /// path. If either lookup returns null, nothing is drawn.
        /// </summary>
        void Seac(ActivityTree stack, ActivityTree auxStack, ExtensibleGraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            this.nestingLevel++;
            if (this.nestingLevel >= 8)
            {
                return;
            }

            byte[] data1;
            byte[] data2;
            double arg1, arg2;

            ReadSeacArguments(stack, out data1, out data2, out arg1, out arg2);
            if (data1 != null && data2 != null)
            {
                Interpret(data2, 0, stack, auxStack, path, visitedSubrs);
                path.DisconnectDialog(arg1, arg2);
                Interpret(data1, 0, stack, auxStack, path, visitedSubrs);
            }
            this.nestingLevel--;
        }

        /// <summary>
        /// Needs at least four values. Any values beyond four are read with AddConnection and
        /// dropped; then come arg1, arg2 and the two glyph indexes, and the later index read
        /// becomes subrIndex1. With fewer than four values both byte arrays stay null.
        /// </summary>
        void ReadSeacArguments(
                    ActivityTree stack,
                    out byte[] data1,
                    out byte[] data2,
                    out double arg1,
                    out double arg2)
        {
            int subrIndex1 = 0;
            int subrIndex2 = 0;
            arg2 = arg1 = 0;
            data1 = data2 = null;

            if (stack.AttachNode >= 4)
            {
                while (stack.AttachNode >= 5)
                {
                    // clean stack
                    double num = stack.AddConnection();
                }

                arg1 = stack.AddConnection();
                arg2 = stack.AddConnection();

                subrIndex2 = (int)stack.AddConnection();
                subrIndex1 = (int)stack.AddConnection();

                data2 = font.BuildProject(subrIndex2);
                data1 = font.BuildProject(subrIndex1);
            }
        }

        /// <summary>
        /// Nothing to do here: Interpret returns when it reaches the end of a subroutine's bytes,
        /// and that is how control goes back to the caller.
        /// </summary>
        void Return()
        {
        }

        /// <summary>
        /// The index is taken from the stack and looked up with ReduceAction. An index already on
        /// the call chain is skipped; it is removed after the call so that later sequential calls
        /// to the same subroutine still run.
        /// </summary>
        void CallSubr(int depth, ActivityTree stack, ActivityTree auxStack, ExtensibleGraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            int glyphIndex = (int)stack.SortQueue();
            if (visitedSubrs.ContainsKey(glyphIndex))
            {
                return;
            }

            visitedSubrs[glyphIndex] = glyphIndex;
            byte[] data = this.font.ReduceAction(glyphIndex);
            if (data != null)
            {
                Interpret(data, depth, stack, auxStack, path, visitedSubrs);
            }
            visitedSubrs.Remove(glyphIndex);
        }

        /// <summary>
        /// num1 selects the othersubr. 1 starts collecting flex points, 2 moves to the next slot
        /// after each move, 0 draws the collected flex, and 3 pushes 3 onto auxStack for a later
        /// Pop. Any other number does nothing beyond the two reads.
        /// </summary>
        void CallOtherSubr(ActivityTree stack, ActivityTree auxStack, ExtensibleGraphicPath path)
        {
            int num1 = (int)stack.SortQueue();
            double num2 = stack.SortQueue();

            switch (num1)
            {
                case 0:
                    {
                        // Three more values are read. The two integers go onto auxStack so that
                        // two following Pop calls can bring them back to the main stack.
                        int d1 = (int)stack.SortQueue();
                        int d2 = (int)stack.SortQueue();
                        double d0 = stack.SortQueue();

                        // Only a full set of seven points is drawn. With fewer points, they are
                        // dropped and flex mode still ends.
                        if (flexPointIndex == 7)
                        {
                            // Point 0 is added into point 1 to give the first control offset: (10,
                            // 0) and (5, 20) give (15, 20). Points 2 and 3 complete the first
                            // curve, and points 4 to 6 form the second.
                            double dx1 = flexPoints[0].X;
                            double dy1 = flexPoints[0].Y;
                            double dx2 = dx1 + flexPoints[1].X;
                            double dy2 = dy1 + flexPoints[1].Y;
                            double dx3 = flexPoints[2].X;
                            double dy3 = flexPoints[2].Y;
                            double dx4 = flexPoints[3].X;
                            double dy4 = flexPoints[3].Y;

                            path.HideMethod(dx2, dy2, dx3, dy3, dx4, dy4);

                            dx2 = flexPoints[4].X;
                            dy2 = flexPoints[4].Y;
                            dx3 = flexPoints[5].X;
                            dy3 = flexPoints[5].Y;
                            dx4 = flexPoints[6].X;
                            dy4 = flexPoints[6].Y;

                            path.HideMethod(dx2, dy2, dx3, dy3, dx4, dy4);
                        }

                        inFlex = false;
                        flexPointIndex = 0;

                        auxStack.ProcessAction(d1);
                        auxStack.ProcessAction(d2);
                    }
                    break;
                case 1:
                    inFlex = true;
                    flexPointIndex = 0;
                    break;
                case 2:
                    flexPointIndex += 1;
                    break;
                case 3:
                    auxStack.ProcessAction(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from auxStack to the main stack, or pushes 0 when auxStack is empty, so
        /// a charstring that pops more than othersubr left still gets a number.
        /// </summary>
        void Pop(ActivityTree stack, ActivityTree auxStack)
        {
            if (auxStack.AttachNode > 0)
            {
                double num = auxStack.SortQueue();
                stack.ProcessAction(num);
            }
            else
            {
                stack.ProcessAction(0);
            }
        }

        /// <summary>
        /// Pushes 1 only when both values read are nonzero, otherwise 0.
        /// </summary>
        void And(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            if (stack.SortQueue() != 0 && num1 != 0)
            {
                stack.ProcessAction(1);
            }
            else
            {
                stack.ProcessAction(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either value read is nonzero, otherwise 0.
        /// </summary>
        void Or(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            if (stack.SortQueue() != 0 || num1 != 0)
            {
                stack.ProcessAction(1);
            }
            else
            {
                stack.ProcessAction(0);
            }
        }

        void Not(ActivityTree stack)
        {
            if (stack.SortQueue() != 0)
            {
                stack.ProcessAction(0);
            }
            else
            {
                stack.ProcessAction(1);
            }
        }

        /// <summary>
        /// Compares the two values exactly as doubles.
        /// </summary>
        void Eq(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            if (stack.SortQueue() == num1)
            {
                stack.ProcessAction(1);
            }
            else
            {
                stack.ProcessAction(0);
            }
        }

        /// <summary>
        /// Reads four values. Pushes the fourth value read when the second is at most the first,
        /// otherwise the third.
        /// </summary>
        void IfElse(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            double num3 = stack.SortQueue();
            double num4 = stack.SortQueue();
            if (num2 <= num1)
            {
                stack.ProcessAction(num4);
            }
            else
            {
                stack.ProcessAction(num3);
            }
        }

        /// <summary>
        /// The first value read is the slot index, truncated to int; an out-of-range index drops
        /// the value.
        /// </summary>
        void Put(ActivityTree stack)
        {
            int i = (int)stack.SortQueue();
            double num1 = stack.SortQueue();
            if (i >= 0 && i < storage.Length)
            {
                storage[i] = num1;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one entry shorter than after a
        /// valid get.
        /// </summary>
        void Get(ActivityTree stack)
        {
            int i = (int)stack.SortQueue();
            if (i >= 0 && i < storage.Length)
            {
                stack.ProcessAction(storage[i]);
            }
        }

        void Abs(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            stack.ProcessAction(Math.Abs(num1));
        }

        void Add(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.ProcessAction(num2 + num1);
        }

        void Sub(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.ProcessAction(num2 - num1);
        }

        /// <summary>
        /// The first value read is the divisor; a zero divisor pushes 0 instead of infinity or NaN.
        /// </summary>
        void Div(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();

            if (num1 == 0)
            {
                stack.ProcessAction(0);
            }
            else
            {
                stack.ProcessAction(num2 / num1);
            }
        }

        void Neg(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            stack.ProcessAction(-num1);
        }

        /// <summary>
        /// A new Random is created on each call. The value is narrowed through float, and 0 is
        /// replaced by 1 so that 0 is never pushed.
        /// </summary>
        void PushRandom(ActivityTree stack)
        {
            Random random = new Random();

            double num1 = (float)random.NextDouble();
            if (num1 == 0)
            {
                num1 = 1;
            }
            stack.ProcessAction(num1);
        }

        void Mul(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.ProcessAction(num2 * num1);
        }

        /// <summary>
        /// Negative input is clamped to 0 so the result is never NaN; the root is narrowed to
        /// float.
        /// </summary>
        void Sqrt(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            if (num1 < 0)
            {
                num1 = 0;
            }
            stack.ProcessAction((float)Math.Sqrt(num1));
        }

        void Drop(ActivityTree stack)
        {
            stack.SortQueue();
        }

        /// <summary>
        /// Pushes the two values back in the order they were read, which swaps them.
        /// </summary>
        void Exch(ActivityTree stack)
        {
            double num1 = stack.SortQueue();
            double num2 = stack.SortQueue();
            stack.ProcessAction(num1);
            stack.ProcessAction(num2);
        }

        /// <summary>
        /// An index outside 0..AttachNode-1 becomes 0. The entry copied is at AttachNode - j - 1:
        /// with 5 entries and j = 1, that is entry 3.
        /// </summary>
        void Index(ActivityTree stack)
        {
            int j = (int)stack.SortQueue();
            if (j < 0 || j >= stack.AttachNode)
            {
                j = 0;
            }

            stack.ProcessAction(stack[stack.AttachNode - j - 1]);
        }

        /// <summary>
        /// The first value read is passed to UncheckPlugin as its second argument and the second
        /// value as its first; a count of 0 or less does nothing.
        /// </summary>
        void Roll(ActivityTree stack)
        {
            int j = (int)stack.SortQueue();
            int num1 = (int)stack.SortQueue();

            if (num1 > 0)
            {
                stack.UncheckPlugin(num1, j);
            }
        }

        /// <summary>
        /// Pushes the value returned by stack.SearchClient; no value is read from the stack first.
        /// </summary>
        void Dup(ActivityTree stack)
        {
            stack.ProcessAction(stack.SearchClient());
        }
    }
}
