/*
 * Turns a glyph's charstring bytes into an outline path, following the Type 1 and Type 2
 * charstring byte encoding. DeleteProcess fetches the bytes for a code below 256, resets the
 * per-glyph state and hands them to ExecuteContext. ExecuteContext decodes number operands and
 * dispatches each operator byte to a helper that reads values from a ContextInvoker and draws onto
 * the ExtensibleGraphicPath. Subroutine calls, accented-character composition and flex point
 * collection re-enter ExecuteContext and share the instance fields, so one glyph must finish
 * before the next starts on the same instance. The finished path is scaled by 1 / UpdateDrive and
 * added to the returned GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using Math = System.Math;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds per-glyph decoding state in instance fields, so each instance decodes one glyph at a
    /// time.
    /// </summary>
    internal class FileSerializer
    {
        /// <summary>
        /// Only stores the provider and allocates fixed-size buffers; no glyph data is read until
        /// DeleteProcess runs.
        /// </summary>
        internal FileSerializer(DomainProvider generator)
        {
            _generator = generator;
            _stack = new byte[32];
            // Storage for Put and Get: 64 slots, indexed 0 to 63.
            _transient = new double[64];
            // Seven slots, one for each flex point gathered between the flex start and flex end
            // calls in CallOtherSubroutine.
            _points = new PdfPoint[7];
            // Keys of the subroutines currently being executed, used by CallSubroutine to refuse
            // re-entry.
            _globalSubr = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the code is 256 or above, or when GenerateDrive
        /// gives no bytes; otherwise the definition holds exactly one outline.
        /// </summary>
        internal GlyphDefinition DeleteProcess(int serializer, ExtensibleGraphicPath path)
        {
            GlyphDefinition ret = new GlyphDefinition();

            // Codes from 256 upward are rejected before the provider is asked for any bytes.
            if (serializer >= 256)
            {
                return ret;
            }

            byte[] a = _generator.GenerateDrive(serializer);

            if (a != null)
            {
                // These fields survive between calls, so they are reset here; without this, a flex
                // left open or a subroutine key left in the set by the previous glyph would change
                // how this one decodes.
                _globalSubr.Clear();
                _recurse = 0;
                _seenWidth = false;
                _spaceWidth = 0;

                // Called before decoding starts, so the charstring operators draw onto freshly
                // prepared path state.
                path.LoadDevice();

                // The local named sequence is passed in the ExecuteContext parameter named context
                // and the other way round, so operators read their operands from this first
                // instance.
                ContextInvoker sequence = new ContextInvoker();
                ContextInvoker context = new ContextInvoker();

                // Create glyph path
                ExecuteContext(a, 0, sequence, context, path, _globalSubr);

                // Transform and add to paths
                PdfMatrix matrix = new PdfMatrix(1d / _generator.UpdateDrive, 0, 0, 1d / _generator.UpdateDrive, 0, 0);

                // The matrix scales both axes by 1 / UpdateDrive: with UpdateDrive 1000, a
                // coordinate of 500 becomes 0.5.
                path.DeleteProcess(matrix);

                ret.RegisterOutline.Add(path.AddDockingPane());
            }

            return ret;
        }

        /// <summary>
        /// Walks the bytes once, left to right; multi-byte operands and escape operators advance j
        /// past their extra bytes, so every byte is consumed exactly once as either data or an
        /// operator.
        /// </summary>
        private void ExecuteContext(byte[] buffer, int serializer, ContextInvoker context, ContextInvoker sequence, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            bool flag = true;

            int i = 0;
            double b = 0;

            for (int j = 0; j < buffer.Length; j++)
            {
                // Byte values 32 to 255 encode numbers; 0 to 31 are operators, except 28, which
                // introduces a 16-bit number.
                i = buffer[j];

                // 5.2 : Type 2 Character String Byte Encoding

                if (i >= 32 && i <= 246)
                {
                    // One-byte number: the value minus 139, so 32 gives -107, 139 gives 0 and 246
                    // gives 107.
                    b = i - 139;

                    context.RemoveEditor(b);
                    continue;
                }

                if (i >= 247 && i <= 250)
                {
                    // A two-byte number needs one more byte; when the buffer ends here, ToggleNode
                    // is called and decoding of this buffer stops entirely.
                    if (j + 1 < buffer.Length)
                    {
                        int b1 = buffer[j + 1];

                        // Positive two-byte form, range 108 to 1131: bytes 247,0 give 108, and
                        // 250,255 give 3*256 + 255 + 108 = 1131.
                        b = ((i - 247) * 256) + b1 + 108;

                        context.RemoveEditor(b);
                        j++;

                        continue;
                    }
                    else
                    {
                        context.ToggleNode();
                        return;
                    }
                }

                if (i >= 251 && i <= 254)
                {
                    if (j + 1 < buffer.Length)
                    {
                        int b1 = buffer[j + 1];

                        // Negative two-byte form, range -108 to -1131: bytes 251,0 give -108, and
                        // 254,255 give -(3*256) - 255 - 108 = -1131.
                        b = -((i - 251) * 256) - b1 - 108;

                        context.RemoveEditor(b);
                        j++;

                        continue;
                    }
                    else
                    {
                        context.ToggleNode();
                        return;
                    }
                }

                switch (i)
                {
                    default:
                        // Operator bytes below 32 that have no case here, such as 0 or 19, are
                        // skipped without touching any operands.
                        if (i != 255)
                        {
                            // reserved operators
                            continue;
                        }

                        if (j + 4 < buffer.Length)
                        {
                            // Four big-endian bytes assembled into an int: 255 followed by 0,1,0,0
                            // gives 65536; a first byte of 128 or more makes the result negative.
                            b = (buffer[j + 1] << 24) + (buffer[j + 2] << 16) + (buffer[j + 3] << 8) + buffer[j + 4];
                        }
                        else
                        {
                            context.ToggleNode();
                            continue;
                        }

                        context.RemoveEditor(b);
                        j += 4;
                        continue;
                    case 28:
                        if (j + 2 < buffer.Length)
                        {
                            // The short cast makes this a signed 16-bit value: bytes 0xFF,0xFE
                            // give -2, and 0x01,0x00 give 256.
                            b = (short)((buffer[j + 1] << 8) + buffer[j + 2]);
                            context.RemoveEditor(b);
                            j += 2;
                            continue;
                        }
                        else
                        {
                            context.ToggleNode();
                            continue;
                        }
                    case 1: // hstem
                        HorizontalStem(context);
                        continue;
                    case 3: // vstem
                        VerticalStem(context);
                        continue;
                    case 4: // vmoveto
                        VerticalMoveTo(context, path, ref flag);
                        continue;
                    case 5: // rlineto
                        RelativeLineTo(context, path);
                        continue;
                    case 6: // hlineto
                        HorizontalLineTo(context, path);
                        continue;
                    case 7: // vlineto
                        VerticalLineTo(context, path);
                        continue;
                    case 8: // rrcurveto
                        RelativeCurveTo(context, path);
                        continue;
                    case 9: // closepath
                        ClosePath(context, path);
                        continue;
                    case 10: // callsubr
                        CallSubroutine(serializer, context, sequence, path, subrs);
                        continue;
                    case 11: // return
                        ReturnFromSubroutine();
                        continue;
                    case 12: // escape
                        // An escape operator is two bytes; the second byte chooses the operation,
                        // and an unlisted second byte is consumed with no effect.
                        if (j + 1 < buffer.Length)
                        {
                            switch (buffer[j + 1])
                            {
                                case 1:     // ESC_VSTEM3
                                    VerticalStem3(context);
                                    break;
                                case 2:     // ESC_HSTEM3
                                    HorizontalStem3(context);
                                    break;
                                case 6:     // ESC_SEAC
                                    AccentedCharacter(context, sequence, path, subrs);
                                    break;
                                case 7:     // ESC_SBW
                                    SideBearingWidth(context, path);
                                    break;
                                case 12:    // ESC_DIV
                                    Divide(context);
                                    break;
                                case 16:    // ESC_CALLOTHERSUBR
                                    CallOtherSubroutine(context, sequence, path);
                                    break;
                                case 17:    // ESC_POP
                                    PopFromOtherSubroutine(context, sequence);
                                    break;
                                case 33:    // ESC_SETCURRENTPOINT
                                    SetCurrentPoint(context, path);
                                    break;
                            }
                            // Skips the escape's second byte so it is not read again as an
                            // operator.
                            j++;
                            continue;
                        }
                        else
                        {
                            context.ToggleNode();
                            continue;
                        }
                    case 13: // hsbw
                        HorizontalSideBearingWidth(context, path);
                        continue;
                    case 14: // endchar
                        EndCharacter(context, path);
                        continue;
                    case 18: // hstemhm
                        HorizontalStem(context);
                        continue;
                    case 21: // rmoveto
                        RelativeMoveTo(context, path, ref flag);
                        continue;
                    case 22: // hmoveto
                        HorizontalMoveTo(context, path, ref flag);
                        continue;
                    case 30: // vhcurveto
                        VerticalHorizontalCurveTo(context, path);
                        continue;
                    case 31: // hvcurveto
                        HorizontalVerticalCurveTo(context, path);
                        continue;
                }
            }
        }

        /// <summary>
        /// Takes two values and passes 1 to RemoveEditor only when both are non-zero, otherwise 0.
        /// </summary>
        private void And(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();
            double b = sequence.OrderBuilder();

            if (b != 0 && a != 0)
            {
                sequence.RemoveEditor(1);
            }
            else
            {
                sequence.RemoveEditor(0);
            }
        }

        /// <summary>
        /// Passes 1 when either of the two values taken is non-zero, otherwise 0.
        /// </summary>
        private void Or(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();
            double b = sequence.OrderBuilder();

            if (b != 0 || a != 0)
            {
                sequence.RemoveEditor(1);
            }
            else
            {
                sequence.RemoveEditor(0);
            }
        }

        /// <summary>
        /// Passes 1 for a zero value and 0 for anything else.
        /// </summary>
        private void Not(ContextInvoker sequence)
        {
            if (sequence.OrderBuilder() != 0)
            {
                sequence.RemoveEditor(0);
            }
            else
            {
                sequence.RemoveEditor(1);
            }
        }

        /// <summary>
        /// Passes 1 when the two values taken are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void Equal(ContextInvoker sequence)
        {
            double firstCh = sequence.OrderBuilder();

            if (sequence.OrderBuilder() == firstCh)
            {
                sequence.RemoveEditor(1);
            }
            else
            {
                sequence.RemoveEditor(0);
            }
        }

        /// <summary>
        /// Takes four values and picks one of the last two: with a = 5 and b = 3, b &lt;= a holds,
        /// so d is passed on; with a = 3 and b = 5, c is passed on.
        /// </summary>
        private void IfElse(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();
            double b = sequence.OrderBuilder();
            double c = sequence.OrderBuilder();
            double d = sequence.OrderBuilder();

            if (b <= a)
            {
                sequence.RemoveEditor(d);
            }
            else
            {
                sequence.RemoveEditor(c);
            }
        }

        /// <summary>
        /// The index is read first and the value second; an index outside 0 to 63 drops the value
        /// without storing it.
        /// </summary>
        private void Put(ContextInvoker sequence)
        {
            int i = (int)sequence.OrderBuilder();
            double a = sequence.OrderBuilder();

            if (i >= 0)
            {
                if (i < _transient.Length)
                {
                    _transient[i] = a;
                }
            }
        }

        /// <summary>
        /// An index outside 0 to 63 passes nothing on, so the number of values shrinks by one
        /// instead of staying the same.
        /// </summary>
        private void Get(ContextInvoker sequence)
        {
            int i = (int)sequence.OrderBuilder();

            if (i >= 0)
            {
                if (i < _transient.Length)
                {
                    sequence.RemoveEditor(_transient[i]);
                }
            }
        }

        private void Absolute(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();

            sequence.RemoveEditor(Math.Abs(a));
        }

        /// <summary>
        /// Takes x first and y second and passes y + x.
        /// </summary>
        private void Add(ContextInvoker sequence)
        {
            double x = sequence.OrderBuilder();
            double y = sequence.OrderBuilder();

            sequence.RemoveEditor(y + x);
        }

        /// <summary>
        /// The order matters: if OrderBuilder yields 3 and then 10, the value passed on is 10 - 3 =
        /// 7.
        /// </summary>
        private void Subtract(ContextInvoker sequence)
        {
            double x = sequence.OrderBuilder();
            double y = sequence.OrderBuilder();

            sequence.RemoveEditor(y - x);
        }

        /// <summary>
        /// A zero divisor yields 0 instead of an infinity or NaN; with 3 taken first and 12 second,
        /// the result is 12 / 3 = 4.
        /// </summary>
        private void Divide(ContextInvoker sequence)
        {
            double x = sequence.OrderBuilder();
            double y = sequence.OrderBuilder();

            if (x == 0)
            {
                sequence.RemoveEditor(0);
            }
            else
            {
                sequence.RemoveEditor(y/x);
            }
        }

        private void Negate(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();

            sequence.RemoveEditor(-a);
        }

        /// <summary>
        /// NextDouble returns a value in [0, 1); narrowing to float and mapping 0 to 1 gives a
        /// result in (0, 1].
        /// </summary>
        private void RandomNumber(ContextInvoker sequence)
        {
            double a = (float)new Random().NextDouble();
            if (a == 0)
            {
                a = 1;
            }

            sequence.RemoveEditor(a);
        }

        /// <summary>
        /// Passes y * x, where y is the second value taken.
        /// </summary>
        private void Multiply(ContextInvoker sequence)
        {
            double x = sequence.OrderBuilder();
            double y = sequence.OrderBuilder();

            sequence.RemoveEditor(y * x);
        }

        /// <summary>
        /// A negative input is clamped to 0, so the square root never yields NaN; the result is
        /// narrowed to float precision.
        /// </summary>
        private void SquareRoot(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();

            if (a < 0)
            {
                a = 0;
            }

            sequence.RemoveEditor((float)Math.Sqrt(a));
        }

        private void Drop(ContextInvoker sequence)
        {
            sequence.OrderBuilder();
        }

        /// <summary>
        /// Takes a then b and passes them back in the same order, a first and b second.
        /// </summary>
        private void Exchange(ContextInvoker sequence)
        {
            double a = sequence.OrderBuilder();
            double b = sequence.OrderBuilder();

            sequence.RemoveEditor(a);
            sequence.RemoveEditor(b);
        }

        /// <summary>
        /// The index counts back from the last element: 0 picks element RebuildRegistry - 1; an
        /// index out of range falls back to 0.
        /// </summary>
        private void Index(ContextInvoker sequence)
        {
            int i = (int)sequence.OrderBuilder();

            if (i < 0 || i >= sequence.RebuildRegistry)
            {
                i = 0;
            }

            sequence.RemoveEditor(sequence[sequence.RebuildRegistry - 1 - i]);
        }

        /// <summary>
        /// The first value taken is passed as EditDomain's second argument and the second as its
        /// first; when the second value is zero or negative, nothing happens.
        /// </summary>
        private void Roll(ContextInvoker sequence)
        {
            int i = (int)sequence.OrderBuilder();
            int j = (int)sequence.OrderBuilder();

            if (j > 0)
            {
                sequence.EditDomain(j, i);
            }
        }

        private void Duplicate(ContextInvoker sequence)
        {
            sequence.RemoveEditor(sequence.ReplaceDockingPane());
        }

        /// <summary>
        /// Stem hints take their values and call ToggleNode but add nothing to the path, so hinting
        /// has no effect on the outline.
        /// </summary>
        private void HorizontalStem(ContextInvoker context)
        {
            double dx = context.OrderBuilder();
            double dy = context.OrderBuilder();

            context.ToggleNode();
        }

        private void HorizontalStem3(ContextInvoker context)
        {
            double dy3 = context.OrderBuilder();
            double dx1 = context.OrderBuilder();
            double dy1 = context.OrderBuilder();
            double dx2 = context.OrderBuilder();
            double dy2 = context.OrderBuilder();
            double dx3 = context.OrderBuilder();

            context.ToggleNode();
        }

        private void VerticalStem(ContextInvoker context)
        {
            double dx1 = context.OrderBuilder();
            double dx2 = context.OrderBuilder();

            context.ToggleNode();
        }

        private void VerticalStem3(ContextInvoker context)
        {
            double dx1 = context.OrderBuilder();
            double dx2 = context.OrderBuilder();
            double dy2 = context.OrderBuilder();
            double dy3 = context.OrderBuilder();
            double dx3 = context.OrderBuilder();
            double dy4 = context.OrderBuilder();

            context.ToggleNode();
        }

        /// <summary>
        /// With no hint bytes following here, the byte count is the number of bytes needed for one
        /// bit per hint: 1 to 8 hints give 1, 9 give 2, and 0 gives 0.
        /// </summary>
        private int HintMask(ContextInvoker context, ref int activeHints, ref bool lcStyle)
        {
            int maskBytes = 0;

            if (context.RebuildRegistry > 0)
            {
                VerticalStem(context);
            }

            if (activeHints > 0)
            {
                // Any values still waiting are treated as vertical stems before the byte count is
                // worked out.
                maskBytes = ((activeHints - 1)/8) + 1;
            }

            context.ToggleNode();

            return maskBytes;
        }

        /// <summary>
        /// Same byte count as HintMask: for 17 active hints, (17 - 1) / 8 + 1 = 3.
        /// </summary>
        private int CounterMask(ContextInvoker context, ref int activeHints, ref bool lcStyle)
        {
            int maskBytes = 0;

            if (context.RebuildRegistry > 0)
            {
                VerticalStem(context);
            }

            if (activeHints > 0)
            {
                maskBytes = ((activeHints - 1)/8) + 1;
            }

            context.ToggleNode();

            return maskBytes;
        }

        /// <summary>
        /// The two values are taken and dropped; the current point of the path is not changed.
        /// </summary>
        private void SetCurrentPoint(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx = context.OrderBuilder();
            double dy = context.OrderBuilder();

            context.ToggleNode();
        }

        /// <summary>
        /// Of the two values taken, only the second reaches ListTemplate, paired with 0.
        /// </summary>
        private void HorizontalSideBearingWidth(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy = context.OrderBuilder();
            double dx = context.OrderBuilder();

            path.ListTemplate(dx, 0);

            context.ToggleNode();
        }

        /// <summary>
        /// Of four values taken, the fourth and the third are passed to ListTemplate in that order;
        /// the first two are dropped.
        /// </summary>
        private void SideBearingWidth(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double a = context.OrderBuilder();
            double b = context.OrderBuilder();
            double c = context.OrderBuilder();
            double d = context.OrderBuilder();

            path.ListTemplate(d, c);

            context.ToggleNode();
        }

        /// <summary>
        /// Inside a flex sequence, the move is stored in _points at the current flex index instead
        /// of moving the path; the final curves are drawn later by CallOtherSubroutine when the
        /// flex ends.
        /// </summary>
        private void RelativeMoveTo(ContextInvoker context, ExtensibleGraphicPath path, ref bool flag)
        {
            double dy = context.OrderBuilder();
            double dx = context.OrderBuilder();

            // The bounds check keeps writes inside the seven slots of _points even if more flex
            // point calls arrive than expected.
            if (_seenWidth && (_spaceWidth >= 0) && (_spaceWidth < 7))
            {
                _points[_spaceWidth] = new PdfPoint();
                _points[_spaceWidth].X = dx;
                _points[_spaceWidth].Y = dy;
            }
            else
            {
                path.DisableMethod(dx, dy);
            }

            context.ToggleNode();
        }

        /// <summary>
        /// Same flex handling as RelativeMoveTo, with the vertical part fixed at 0; the stored X
        /// passes through float first.
        /// </summary>
        private void HorizontalMoveTo(ContextInvoker context, ExtensibleGraphicPath path, ref bool flag)
        {
            double dx = context.OrderBuilder();

            if (_seenWidth && (_spaceWidth >= 0) && (_spaceWidth < 7))
            {
                _points[_spaceWidth] = new PdfPoint();
                _points[_spaceWidth].X = (float)dx;
                _points[_spaceWidth].Y = 0;
            }
            else
            {
                path.DisableMethod(dx, 0);
            }

            context.ToggleNode();
        }

        /// <summary>
        /// Same flex handling as RelativeMoveTo, with the horizontal part fixed at 0.
        /// </summary>
        private void VerticalMoveTo(ContextInvoker context, ExtensibleGraphicPath path, ref bool flag)
        {
            double dy = context.OrderBuilder();

            if (_seenWidth && (_spaceWidth >= 0) && (_spaceWidth < 7))
            {
                _points[_spaceWidth] = new PdfPoint();
                _points[_spaceWidth].X = 0;
                _points[_spaceWidth].Y = dy;
            }
            else
            {
                path.DisableMethod(0, dy);
            }

            context.ToggleNode();
        }

        /// <summary>
        /// TestCondition receives the two values in reverse of the order they were taken.
        /// </summary>
        private void RelativeLineTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx = context.OrderBuilder();
            double dy = context.OrderBuilder();

            path.TestCondition(dy, dx);

            context.ToggleNode();
        }

        private void HorizontalLineTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx = context.OrderBuilder();

            path.TestCondition(dx, 0);

            context.ToggleNode();
        }

        private void VerticalLineTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy = context.OrderBuilder();

            path.TestCondition(0, dy);
        }

        /// <summary>
        /// Six values are taken from last to first, so dx1 comes out last and ToggleTreeNode gets
        /// them in first-to-last order.
        /// </summary>
        private void RelativeCurveTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy3 = context.OrderBuilder();
            double dx3 = context.OrderBuilder();
            double dy2 = context.OrderBuilder();
            double dx2 = context.OrderBuilder();
            double dy1 = context.OrderBuilder();
            double dx1 = context.OrderBuilder();

            path.ToggleTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);

            context.ToggleNode();
        }

        /// <summary>
        /// Each pass while at least eight values remain draws one curve from six values; the last
        /// two then form a line. With 14 values: 14 to 8 to 2, so two curves and then one line.
        /// </summary>
        private void RelativeCurveLine(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy1;
            double dx1;

            while (context.RebuildRegistry >= 8)
            {
                double dx1x = context.DeleteProcess();
                double dy1x = context.DeleteProcess();
                double dx2 = context.DeleteProcess();
                double dy2 = context.DeleteProcess();
                double dx3 = context.DeleteProcess();
                double dy3 = context.DeleteProcess();

                path.ToggleTreeNode(dx1x, dy1x, dx2, dy2, dx3, dy3);
            }

            dx1 = context.DeleteProcess();
            dy1 = context.DeleteProcess();

            path.TestCondition(dx1, dy1);

            context.ToggleNode();
        }

        /// <summary>
        /// Each pass while at least eight values remain draws one line from two values, leaving six
        /// for the closing curve. With 8 values: one line, then one curve.
        /// </summary>
        private void RelativeLineCurve(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1;
            double dy1;
            double dx2;
            double dy2;
            double dx3;
            double dy3;

            while (context.RebuildRegistry >= 8)
            {
                double dy1x = context.DeleteProcess();
                double dx1x = context.DeleteProcess();

                path.TestCondition(dy1x, dx1x);
            }

            dy1 = context.DeleteProcess();
            dx1 = context.DeleteProcess();
            dy2 = context.DeleteProcess();
            dx2 = context.DeleteProcess();
            dy3 = context.DeleteProcess();
            dx3 = context.DeleteProcess();

            path.ToggleTreeNode(dy1, dx1, dy2, dx2, dy3, dx3);

            context.ToggleNode();
        }

        /// <summary>
        /// An odd count means a leading extra value, used only by the first curve and reset to 0
        /// afterwards; each later group of four draws one curve. With 9 values: one extra value and
        /// two curves.
        /// </summary>
        private void VerticalVerticalCurveTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1 = 0;

            if (context.RebuildRegistry%2 == 1)
            {
                dx1 = context.DeleteProcess();
            }

            while (context.RebuildRegistry >= 4)
            {
                double dx2 = context.DeleteProcess();
                double dy2 = context.DeleteProcess();
                double dx3 = context.DeleteProcess();
                double dy3 = context.DeleteProcess();

                path.ToggleTreeNode(dx1, dx2, dy2, dx3, 0, dy3);

                dx1 = 0;
            }

            context.ToggleNode();
        }

        /// <summary>
        /// As in VerticalVerticalCurveTo, an odd count supplies a value for the first curve only;
        /// each group of four draws a curve whose last ToggleTreeNode argument is 0.
        /// </summary>
        private void HorizontalHorizontalCurveTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy1 = 0;

            if (context.RebuildRegistry%2 == 1)
            {
                dy1 = context.DeleteProcess();
            }

            while (context.RebuildRegistry >= 4)
            {
                double dx1 = context.DeleteProcess();
                double dx2 = context.DeleteProcess();
                double dy2 = context.DeleteProcess();
                double dx3 = context.DeleteProcess();

                path.ToggleTreeNode(dx1, dy1, dx2, dy2, dx3, 0);

                dy1 = 0;
            }

            context.ToggleNode();
        }

        /// <summary>
        /// Four values make one curve; ToggleTreeNode gets fixed zeros in its first and last slots.
        /// </summary>
        private void VerticalHorizontalCurveTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy1 = context.OrderBuilder();
            double dx1 = context.OrderBuilder();
            double dy2 = context.OrderBuilder();
            double dy3 = context.OrderBuilder();

            path.ToggleTreeNode(0, dy3, dy2, dx1, dy1, 0);

            context.ToggleNode();
        }

        /// <summary>
        /// Four values make one curve, with zeros in the second and fifth ToggleTreeNode slots.
        /// </summary>
        private void HorizontalVerticalCurveTo(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1 = context.OrderBuilder();
            double dy1 = context.OrderBuilder();
            double dy2 = context.OrderBuilder();
            double dy3 = context.OrderBuilder();

            path.ToggleTreeNode(dy3, 0, dy2, dy1, 0, dx1);

            context.ToggleNode();
        }

        /// <summary>
        /// Twelve values draw two curves in a row, six values each.
        /// </summary>
        private void Flex(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1 = context.DeleteProcess();
            double dx2 = context.DeleteProcess();
            double dx3 = context.DeleteProcess();
            double dy1 = context.DeleteProcess();
            double dy2 = context.DeleteProcess();
            double dy3 = context.DeleteProcess();

            path.ToggleTreeNode(dx1, dx2, dx3, dy1, dy2, dy3);

            dx1 = context.DeleteProcess();
            dx2 = context.DeleteProcess();
            dx3 = context.DeleteProcess();
            dy1 = context.DeleteProcess();
            dy2 = context.DeleteProcess();
            dy3 = context.DeleteProcess();

            path.ToggleTreeNode(dx1, dx2, dx3, dy1, dy2, dy3);

            context.ToggleNode();
        }

        /// <summary>
        /// Seven values draw two curves; the zeros keep several points of both curves on a fixed
        /// vertical level.
        /// </summary>
        private void HorizontalFlex(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1 = context.DeleteProcess();
            double dx2 = context.DeleteProcess();
            double dx3 = context.DeleteProcess();
            double dy1 = context.DeleteProcess();
            double dy2 = context.DeleteProcess();
            double dy3 = context.DeleteProcess();
            double dy4 = context.DeleteProcess();

            path.ToggleTreeNode(dx1, 0, dx2, dx3, dy1, 0);
            path.ToggleTreeNode(dy2, 0, dy3, 0, dy4, 0);

            context.ToggleNode();
        }

        /// <summary>
        /// The eleventh value supplies only one coordinate of the end point: when the x distances
        /// summed over the first five points are larger than the y distances, it becomes dx,
        /// otherwise dy. With dx sums 100 and dy sums 10, the end point gets dx = d6 and dy = 0.
        /// </summary>
        private void Flex1(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dx1 = context.DeleteProcess();
            double dy1 = context.DeleteProcess();
            double dx2 = context.DeleteProcess();
            double dy2 = context.DeleteProcess();
            double dx3 = context.DeleteProcess();
            double dy3 = context.DeleteProcess();
            double dx4 = context.DeleteProcess();
            double dy4 = context.DeleteProcess();
            double dx5 = context.DeleteProcess();
            double dy5 = context.DeleteProcess();
            double dx6 = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy6 = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = context.DeleteProcess();
            double dx = 0;
            double dy = 0;

            if (Math.Abs(dx6) > Math.Abs(dy6))
            {
                dx = d6;
            }
            else
            {
                dy = d6;
            }

            path.ToggleTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ToggleTreeNode(dx4, dy4, dx5, dy5, dx, dy);

            context.ToggleNode();
        }

        private void HorizontalFlex1(ContextInvoker context, ExtensibleGraphicPath path)
        {
            double dy1 = context.DeleteProcess();
            double dx1 = context.DeleteProcess();
            double dx2 = context.DeleteProcess();
            double dy2 = context.DeleteProcess();
            double dx3 = context.DeleteProcess();
            double dy3 = context.DeleteProcess();
            double dx4 = context.DeleteProcess();
            double dy4 = context.DeleteProcess();
            double dx5 = context.DeleteProcess();

            path.ToggleTreeNode(dy1, dx1, dx2, dy2, dx3, 0);
            path.ToggleTreeNode(dy3, 0, dx4, dy4, dx5, 0);

            context.ToggleNode();
        }

        /// <summary>
        /// Both closepath and endchar end in ReplaceDockingPane on the path; the operand values are
        /// not touched.
        /// </summary>
        private void ClosePath(ContextInvoker context, ExtensibleGraphicPath path)
        {
            path.ReplaceDockingPane();
        }

        private void EndCharacter(ContextInvoker context, ExtensibleGraphicPath path)
        {
            path.ReplaceDockingPane();
        }

        /// <summary>
        /// Draws a base glyph, applies an offset and then draws the accent glyph, both through
        /// ExecuteContext; _recurse limits nesting, and once it reaches 8 the call returns without
        /// drawing.
        /// </summary>
        private void AccentedCharacter(ContextInvoker context, ContextInvoker sequence, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            _recurse++;

            if (_recurse >= 8)
            {
                return;
            }

            byte[] ba;
            byte[] bb;
            double x;
            double y;

            ReadAccentedCharacter(context, out ba, out bb, out x, out y);

            // Both glyphs must be found; when either lookup returns null nothing is drawn.
            if (ba != null && bb != null)
            {
                // The glyph looked up from the third value read is drawn first, then PublishVector
                // applies the offset before the glyph from the fourth value is drawn.
                ExecuteContext(bb, 0, context, sequence, path, subrs);
                path.PublishVector(x, y);
                ExecuteContext(ba, 0, context, sequence, path, subrs);
            }

            _recurse--;
        }

        /// <summary>
        /// With fewer than four values, the outputs stay null and 0 and the caller draws nothing.
        /// </summary>
        private void ReadAccentedCharacter(ContextInvoker context, out byte[] a, out byte[] b, out double x, out double y)
        {
            int iSubrBias = 0;
            int subrIndex = 0;

            x = y = 0;
            a = b = null;

            if (context.RebuildRegistry >= 4)
            {
                // Extra values are taken and discarded until four remain: with five waiting, one
                // is dropped first.
                while (context.RebuildRegistry >= 5)
                {
                    context.DeleteProcess();
                }

                x = context.DeleteProcess();
                y = context.DeleteProcess();
                subrIndex = (int)context.DeleteProcess();
                iSubrBias = (int)context.DeleteProcess();

                b = _generator.SelectServer(subrIndex);
                a = _generator.SelectServer(iSubrBias);
            }
        }

        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// A key already in subrs is on the current call chain, so running it again is refused; the
        /// key is added before the body runs and removed after, so the same subroutine may still
        /// run again later in sequence.
        /// </summary>
        private void CallSubroutine(int serializer, ContextInvoker context, ContextInvoker sequence, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            int key = (int)context.OrderBuilder();

            if (subrs.ContainsKey(key))
            {
                return;
            }

            subrs[key] = key;

            // When the provider has no bytes for the key, nothing runs, but the key is still
            // removed afterwards.
            byte[] a = _generator.DeployWindow(key);

            if (a != null)
            {
                ExecuteContext(a, serializer, context, sequence, path, subrs);
            }

            bool done = subrs.Remove(key);
        }

        /// <summary>
        /// Called with the ExecuteContext arguments swapped, so values are read from the first
        /// ContextInvoker and results are passed to the second.
        /// </summary>
        private void CallOtherSubroutine(ContextInvoker sequence, ContextInvoker context, ExtensibleGraphicPath path)
        {
            int function = (int)sequence.OrderBuilder();
            double argumentCount = sequence.OrderBuilder();

            switch (function)
            {
                // The flex curves are drawn only when exactly seven points were gathered; any
                // other count discards them, and the flex state is reset in both cases.
                case 0: // flex end
                    int type = (int)sequence.OrderBuilder();
                    int value = (int)sequence.OrderBuilder();
                    sequence.OrderBuilder();

                    if (_spaceWidth == 7)
                    {
                        double x1 = _points[0].X;
                        double y1 = _points[0].Y;
                        // The second point is offset by the first stored point; the remaining
                        // points are passed as stored.
                        double x2 = x1 + _points[1].X;
                        double y2 = y1 + _points[1].Y;
                        double x3 = _points[2].X;
                        double y3 = _points[2].Y;
                        double x4 = _points[3].X;
                        double y4 = _points[3].Y;

                        path.ToggleTreeNode(x2, y2, x3, y3, x4, y4);

                        x2 = _points[4].X;
                        y2 = _points[4].Y;
                        x3 = _points[5].X;
                        y3 = _points[5].Y;
                        x4 = _points[6].X;
                        y4 = _points[6].Y;

                        path.ToggleTreeNode(x2, y2, x3, y3, x4, y4);
                    }

                    _seenWidth = false;
                    _spaceWidth = 0;

                    // Hands two of the three values read back to the other ContextInvoker; the
                    // third is dropped.
                    context.RemoveEditor(type);
                    context.RemoveEditor(value);   
                    break;
                case 1: // flex start
                    // Opens flex collection: from here the move operators store points instead of
                    // moving the path.
                    _seenWidth = true;
                    _spaceWidth = 0;
                    break;
                case 2: // flex point
                    // Moves to the next _points slot; the seventh call brings the index to 7, the
                    // count checked at flex end.
                    _spaceWidth++;
                    break;
                case 3: // hint replacement
                    // Hint replacement only passes the number 3 on; no hints are changed.
                    context.RemoveEditor(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second ContextInvoker to the first, or passes 0 when the second
        /// has none.
        /// </summary>
        private void PopFromOtherSubroutine(ContextInvoker sequence, ContextInvoker context)
        {
            if (context.RebuildRegistry > 0)
            {
                double dx = context.OrderBuilder();
                sequence.RemoveEditor(dx);
            }
            else
            {
                sequence.RemoveEditor(0);
            }
        }

        // private
        private DomainProvider _generator;

        /// <summary>
        /// Holds only the keys of subroutines currently running; the key and value are the same
        /// number.
        /// </summary>
        private Dictionary<int, int> _globalSubr;
        /// <summary>
        /// Nesting counter for accented characters, checked against 8.
        /// </summary>
        private int _recurse;
        private byte[] _stack;
        /// <summary>
        /// Put and Get slots; values persist across subroutine calls within one glyph.
        /// </summary>
        private double[] _transient;
        /// <summary>
        /// Flex points gathered by the move operators between flex start and flex end.
        /// </summary>
        private PdfPoint[] _points;
        /// <summary>
        /// Index of the next flex point; 7 at flex end means all slots are filled.
        /// </summary>
        private int _spaceWidth;
        /// <summary>
        /// True between flex start and flex end, while moves are being gathered instead of drawn.
        /// </summary>
        private bool _seenWidth;
    }
}
