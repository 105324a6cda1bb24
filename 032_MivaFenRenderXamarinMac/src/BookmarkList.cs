/*
 * Interprets one glyph's charstring byte program and turns it into path commands on an
 * ExtensibleGraphicPath. ProcessLine resets per-glyph state, fetches the bytes from the
 * ConditionToken and runs BuildActivity. BuildActivity decodes numeric operands, hands them to an
 * IconProvider, and sends operator bytes to handler methods. Each handler takes its operands from
 * that holder with ConnectActivity or ProcessLine and then calls graphics methods. Subroutine
 * calls and two-charstring composites call BuildActivity again on the same holders, guarded by the
 * _instance set and a depth counter. A small hint-mode state, switched by callothersubr, makes the
 * move operators store points that are later drawn as two curves.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Instances keep state between glyphs, so ProcessLine must reset the hint fields and the
    /// subroutine set before each glyph.
    /// </summary>
    internal class BookmarkList
    {
        /// <summary>
        /// Subroutine indices now running on the current call chain; DisposeXmlFile adds an index
        /// before running it and removes it after, and skips any index already present.
        /// </summary>
        private Dictionary<int, int> _instance;
        /// <summary>
        /// Nesting depth of EnablePartition composites, capped at 8; also used by TestStub and
        /// ToggleForm to size a hint mask.
        /// </summary>
        private int _instanceStackTile;

        private byte[] _operatorCategory;

        /// <summary>
        /// Source of glyph charstrings (Show), subroutines (RebuildSolution), composite parts
        /// (ExtractFile) and the divisor for the final scale (TestImage).
        /// </summary>
        private ConditionToken _operatorCode;
        /// <summary>
        /// 64 numbered slots written by LoadToolbox and read by ShowAspect; indices outside 0..63
        /// are ignored by both.
        /// </summary>
        private double[] _operatorCustom;
        /// <summary>
        /// While true, the move handlers record their deltas in _operatorLastPosition instead of
        /// moving the path.
        /// </summary>
        private bool _operatorHint;
        /// <summary>
        /// Seven recorded points, slots 0 to 6, matching the range checks in the move handlers;
        /// UpdateDisk case 0 draws them only when _operatorOffset is 7.
        /// </summary>
        private Graphics.PdfPoint[] _operatorLastPosition;
        /// <summary>
        /// Slot the next recorded move fills; UpdateDisk sets it to 0 and advances it one step at a
        /// time.
        /// </summary>
        private int _operatorOffset;

        internal BookmarkList(ConditionToken code)
        {
            _operatorCode = code;
            _operatorCategory = new byte[32];
            _operatorCustom = new double[64];
            _operatorLastPosition = new Graphics.PdfPoint[7];
            _instance = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for indices of 256 or more, or when no charstring
        /// exists; otherwise its DetachQueue receives one path built from the glyph's program.
        /// </summary>
        internal Rendering.Core.Fonts.GlyphDefinition ProcessLine(int index,
            Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var result = new Rendering.Core.Fonts.GlyphDefinition();

            // Negative indices are not rejected here; they go on to Show.
            if (index >= 256)
            {
                return result;
            }

            var charstring = _operatorCode.Show(index);

            if (charstring != null)
            {
                // Without this reset, a glyph that left hint mode on or stopped mid-subroutine
                // would redirect or block the next glyph's moves.
                _instance.Clear();
                _instanceStackTile = 0;
                _operatorHint = false;
                _operatorOffset = 0;

                graphics.PrintActivity();

                // Both holders are new per glyph: the first carries operands, the second holds
                // values that UpdateDisk stores and SortWindow later hands back.
                var t2StackHandler = new IconProvider();
                var t2StemHandler = new IconProvider();

                BuildActivity(charstring, 0, t2StackHandler, t2StemHandler, graphics, _instance);

                // Scales both axes by the reciprocal of TestImage; with TestImage 1000, a
                // charstring coordinate of 500 ends up as 0.5.
                var matrix = new Graphics.PdfMatrix(
                    1.0 / _operatorCode.TestImage,
                    0.0,
                    0.0,
                    1.0 / _operatorCode.TestImage,
                    0.0,
                    0.0);

                // Applied only after the whole program has run, so every segment, including those
                // from subroutines and composites, gets the same scale.
                graphics.ProcessLine(matrix);

                result.DetachQueue.Add(graphics.OpenStream());
            }

            return result;
        }

        /// <summary>
        /// Walks the bytes once, left to right, keeping a running index i that multi-byte operands
        /// advance past their extra bytes. operatorName is passed unchanged into subroutine calls,
        /// and instance is the same set for the whole glyph.
        /// </summary>
        private void BuildActivity(byte[] operatorValue, int operatorName,
            IconProvider operatorAnchor, IconProvider operatorMenu,
            Rendering.Core.ExtensibleGraphicPath graphics,
            Dictionary<int, int> instance)
        {
            // Passed by reference to the three move handlers.
            var endSent = true;
            var b = 0;
            var valueT2 = 0.0;

            for (var i = 0; i < operatorValue.Length; i++)
            {
                b = operatorValue[i];

                // Single-byte operand: value is b minus 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (b >= 32 && b <= 246)
                {
                    valueT2 = b - 139;
                    operatorAnchor.ChangeNode(valueT2);
                }
                else if (b >= 247 && b <= 250)
                {
                    if (i + 1 < operatorValue.Length)
                    {
                        var b1 = operatorValue[i + 1];

                        // Positive two-byte operand covering 108 to 1131: bytes 247,0 give 108 and
                        // 250,255 give 3*256+255+108 = 1131.
                        valueT2 = (b - 247) * 256 + b1 + 108;

                        operatorAnchor.ChangeNode(valueT2);

                        // Skips the second byte so it is not read again as an operator or operand.
                        i++;
                    }
                    else
                    {
                        // A lead byte with no follower ends this run of BuildActivity only; when
                        // it happens inside a subroutine, the caller's loop goes on after the
                        // callsubr byte.
                        operatorAnchor.BuildActivity();
                        return;
                    }
                }
                else if (b >= 251 && b <= 254)
                {
                    if (i + 1 < operatorValue.Length)
                    {
                        var b1 = operatorValue[i + 1];

                        // Negative mirror of the range above: 251,0 give -108 and 254,255 give
                        // -1131.
                        valueT2 = -(b - 251) * 256 - b1 - 108;

                        operatorAnchor.ChangeNode(valueT2);

                        i++;
                    }
                    else
                    {
                        operatorAnchor.BuildActivity();
                        return;
                    }
                }
                else
                {
                    // Bytes 0 to 31 and 255 are operators or longer operands; any byte not listed
                    // falls to default and is skipped.
                    switch (b)
                    {
                        // The bytes in this group only advance the loop; no operands are taken and
                        // the path is unchanged.
                        case 2: // reserved value
                            continue;

                        case 15:
                            continue;

                        case 16: // blend
                            continue;

                        case 17:
                            continue;

                        case 19: // hintmask
                            continue;

                        case 20: // cntrmask
                            continue;

                        case 23: // vstemhm
                            continue;

                        case 24: // curveline
                            continue;

                        case 25: // linecurve
                            continue;

                        case 26: // vvcurveto
                            continue;

                        case 27: // hhcurveto
                            continue;

                        case 29: // callgsubr
                            continue;

                        case 255: // 32-bit integer operand
                            if (i + 4 < operatorValue.Length)
                            {
                                // Big-endian 32-bit integer: bytes 0,0,1,0 give 256. The shifts
                                // are done in int, so a first byte of 0x80 or more yields a
                                // negative value.
                                valueT2 = (operatorValue[i + 1] << 24)
                                          + (operatorValue[i + 2] << 16)
                                          + (operatorValue[i + 3] << 8)
                                          + operatorValue[i + 4];
                            }
                            else
                            {
                                // Fewer than four following bytes: the holder gets BuildActivity,
                                // no value is added, and the remaining bytes are read as ordinary
                                // input.
                                operatorAnchor.BuildActivity();
                                continue;
                            }

                            operatorAnchor.ChangeNode(valueT2);
                            i += 4;

                            continue;

                        case 28: // shortint
                            if (i + 2 < operatorValue.Length)
                            {
                                // The short cast sign-extends: 0x01,0x00 give 256 while 0xFF,0xFE
                                // give -2.
                                valueT2 = (short) ((operatorValue[i + 1] << 8) + operatorValue[i + 2]);
                                operatorAnchor.ChangeNode(valueT2);
                                i += 2;
                            }
                            else
                            {
                                operatorAnchor.BuildActivity();
                            }

                            continue;

                        case 1: // hstem
                            // hstem and hstemhm both go to DisconnectCommand; stem hints do not
                            // change the drawn path.
                            DisconnectCommand(operatorAnchor);
                            continue;

                        case 3: // vstem
                            ListDatabase(operatorAnchor);
                            continue;

                        case 4: // vmoveto
                            CloseResource(operatorAnchor, graphics, ref endSent);
                            continue;

                        case 5: // rlineto
                            ProcessMenu(operatorAnchor, graphics);
                            continue;

                        case 6: // hlineto
                            BuildConnection(operatorAnchor, graphics);
                            continue;

                        case 7: // vlineto
                            ReduceMenu(operatorAnchor, graphics);
                            continue;

                        case 8: // rrcurveto
                            ReplaceMenuItem(operatorAnchor, graphics);
                            continue;

                        case 9: // closepath
                            UnregisterXmlFile(operatorAnchor, graphics);
                            continue;

                        case 10: // callsubr
                            // Passes the current operatorName and the shared instance set so the
                            // recursion guard spans all nesting levels.
                            DisposeXmlFile(operatorName, operatorAnchor, operatorMenu, graphics, instance);
                            continue;

                        case 11: // return
                            ViewMemory();
                            continue;

                        // Escape byte: the next byte chooses the sub-operator. A sub-operator not
                        // listed does nothing, but its byte is still consumed by the i++ below.
                        case 12:
                            if (i + 1 < operatorValue.Length)
                            {
                                var operatorCommand = operatorValue[i + 1];

                                switch (operatorCommand)
                                {
                                    case 1: // vstem3
                                        PrintActivity(operatorAnchor);
                                        break;
                                    case 2: // hstem3
                                        DisconnectPlugin(operatorAnchor);
                                        break;
                                    case 6: // seac
                                        EnablePartition(operatorAnchor, operatorMenu, graphics, instance);
                                        break;
                                    case 7: // sbw
                                        EnableMemory(operatorAnchor, graphics);
                                        break;
                                    case 12: // div
                                        DeployActivity(operatorAnchor);
                                        break;
                                    case 16: // callothersubr
                                        UpdateDisk(operatorAnchor, operatorMenu, graphics);
                                        break;
                                    case 17: // pop
                                        SortWindow(operatorAnchor, operatorMenu);
                                        break;
                                    case 33: // setcurrentpoint
                                        AllocateResource(operatorAnchor, graphics);
                                        break;
                                }

                                i++;
                            }
                            else
                            {
                                // An escape as the very last byte has no sub-operator to read.
                                operatorAnchor.BuildActivity();
                                continue;
                            }

                            continue;

                        case 13: // hsbw
                            AllocateReference(operatorAnchor, graphics);
                            continue;

                        case 14: // endchar
                            RebuildIcon(operatorAnchor, graphics);
                            continue;

                        case 18: // hstemhm
                            DisconnectCommand(operatorAnchor);
                            continue;

                        case 21: // rmoveto
                            BatchBuildTemplate(operatorAnchor, graphics, ref endSent);
                            continue;

                        case 22: // hmoveto
                            NavigateConnection(operatorAnchor, graphics, ref endSent);
                            continue;

                        case 30: // vhcurveto
                            QuoteImage(operatorAnchor, graphics);
                            continue;

                        // Only hvcurveto leaves the switch with break; it reaches the
                        // ListSelection call below, while every other case continues the loop.
                        case 31: // hvcurveto
                            break;

                        default:
                            continue;
                    }

                    ListSelection(operatorAnchor, graphics);
                }
            }
        }

        /// <summary>
        /// Takes two values and discards both; nothing is drawn for this hint.
        /// </summary>
        private void DisconnectCommand(IconProvider t2StackHandler)
        {
            t2StackHandler.ConnectActivity();
            var h0 = t2StackHandler.ConnectActivity();
            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes six values and draws nothing.
        /// </summary>
        private void DisconnectPlugin(IconProvider t2StackHandler)
        {
            var a0 = t2StackHandler.ConnectActivity();
            var a1 = t2StackHandler.ConnectActivity();
            t2StackHandler.ConnectActivity();
            var a2 = t2StackHandler.ConnectActivity();
            t2StackHandler.ConnectActivity();
            t2StackHandler.ConnectActivity();
            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes two values without drawing; also used by TestStub and ToggleForm to drop a
        /// leftover pair.
        /// </summary>
        private void ListDatabase(IconProvider t2StackHandler)
        {
            t2StackHandler.ConnectActivity();
            var v0 = t2StackHandler.ConnectActivity();
            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes six values and draws nothing.
        /// </summary>
        private void PrintActivity(IconProvider t2StackHandler)
        {
            var h0 = t2StackHandler.ConnectActivity();
            var h1 = t2StackHandler.ConnectActivity();
            var h2 = t2StackHandler.ConnectActivity();
            t2StackHandler.ConnectActivity();
            var h3 = t2StackHandler.ConnectActivity();
            var h4 = t2StackHandler.ConnectActivity();

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Returns how many bytes a hint mask needs: one per eight counted stems, rounded up. For
        /// instanceStackTile 0, 1, 8 and 9 it gives 0, 1, 1 and 2. If values remain, ListDatabase
        /// takes two first.
        /// </summary>
        private int TestStub(IconProvider t2StackHandler, ref int instanceStackTile, ref bool endSent)
        {
            var hintMaskBytes = 0;

            if (t2StackHandler.PrintDockingPane > 0)
            {
                ListDatabase(t2StackHandler);
            }

            if (instanceStackTile > 0)
            {
                hintMaskBytes = (instanceStackTile - 1) / 8 + 1;
            }

            t2StackHandler.BuildActivity();
            return hintMaskBytes;
        }

        /// <summary>
        /// Same steps and result as TestStub, including the byte count rule.
        /// </summary>
        private int ToggleForm(IconProvider t2StackHandler, ref int instanceStackTile, ref bool endSent)
        {
            var hintMaskBytes = 0;

            if (t2StackHandler.PrintDockingPane > 0)
            {
                ListDatabase(t2StackHandler);
            }

            if (instanceStackTile > 0)
            {
                hintMaskBytes = (instanceStackTile - 1) / 8 + 1;
            }

            t2StackHandler.BuildActivity();
            return hintMaskBytes;
        }

        /// <summary>
        /// Takes two values and leaves the path unchanged.
        /// </summary>
        private void AllocateResource(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx1 = t2StackHandler.ConnectActivity();
            var dy1 = t2StackHandler.ConnectActivity();
            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// The first value taken is bound to dy1 and the second to dx1; only dx1 reaches the
        /// graphics, with 0 as the second argument.
        /// </summary>
        private void AllocateReference(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy1 = t2StackHandler.ConnectActivity();
            var dx1 = t2StackHandler.ConnectActivity();

            graphics.AllocateReference(dx1, 0);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes four values; only the third and fourth are passed on, with the fourth first.
        /// </summary>
        private void EnableMemory(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var rcx = t2StackHandler.ConnectActivity();
            var rcy = t2StackHandler.ConnectActivity();
            var rx = t2StackHandler.ConnectActivity();
            var ry = t2StackHandler.ConnectActivity();

            graphics.AllocateReference(ry, rx);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// The first value taken is dy, the second dx. In hint mode with a slot 0..6 it records the
        /// pair; in every other case, including hint mode with the offset at 7 or beyond, it moves
        /// the path.
        /// </summary>
        private void BatchBuildTemplate(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics,
            ref bool endSent)
        {
            var dy = t2StackHandler.ConnectActivity();
            var dx = t2StackHandler.ConnectActivity();

            if (_operatorHint && (_operatorOffset >= 0) && (_operatorOffset < 7))
            {
                // A fresh point each time, so a slot keeps only the last move recorded at that
                // offset.
                _operatorLastPosition[_operatorOffset] = new Graphics.PdfPoint();
                _operatorLastPosition[_operatorOffset].X = dx;
                _operatorLastPosition[_operatorOffset].Y = dy;
            }
            else
            {
                graphics.NavigateConnection(dx, dy);
            }

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Horizontal move: one value for x and 0 for y. In hint mode the point is stored only for
        /// slots 0..6; otherwise nothing happens for that move.
        /// </summary>
        private void NavigateConnection(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics,
            ref bool endSent)
        {
            var dx = t2StackHandler.ConnectActivity();

            if (_operatorHint)
            {
                if ((_operatorOffset >= 0) && (_operatorOffset < 7))
                {
                    _operatorLastPosition[_operatorOffset] = new Graphics.PdfPoint();
                    _operatorLastPosition[_operatorOffset].X = (float) dx;
                    _operatorLastPosition[_operatorOffset].Y = 0.0;
                }
            }
            else
            {
                graphics.NavigateConnection(dx, 0);
            }

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Vertical move: one value for y and 0 for x, with the same hint-mode rules as
        /// NavigateConnection.
        /// </summary>
        private void CloseResource(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics,
            ref bool endSent)
        {
            var dy = t2StackHandler.ConnectActivity();

            if (_operatorHint)
            {
                if ((_operatorOffset >= 0) && (_operatorOffset < 7))
                {
                    _operatorLastPosition[_operatorOffset] = new Graphics.PdfPoint();
                    _operatorLastPosition[_operatorOffset].X = 0.0;
                    _operatorLastPosition[_operatorOffset].Y = dy;
                }
            }
            else
            {
                graphics.NavigateConnection(0, dy);
            }

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Relative line: the first value taken is dy and the second dx, so the operand written
        /// first in the program becomes dx.
        /// </summary>
        private void ProcessMenu(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy = t2StackHandler.ConnectActivity();
            var dx = t2StackHandler.ConnectActivity();

            graphics.ProcessMenu(dx, dy);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Horizontal line using one value, with 0 for dy.
        /// </summary>
        private void BuildConnection(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx = t2StackHandler.ConnectActivity();
            graphics.ProcessMenu(dx, 0);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Vertical line using one value, with 0 for dx.
        /// </summary>
        private void ReduceMenu(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy = t2StackHandler.ConnectActivity();
            graphics.ProcessMenu(0, dy);
        }

        /// <summary>
        /// Six values taken in reverse order, dy3 first, then passed to the curve call in dx1..dy3
        /// order.
        /// </summary>
        private void ReplaceMenuItem(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy3 = t2StackHandler.ConnectActivity();
            var dx3 = t2StackHandler.ConnectActivity();
            var dy2 = t2StackHandler.ConnectActivity();
            var dx2 = t2StackHandler.ConnectActivity();
            var dy1 = t2StackHandler.ConnectActivity();
            var dx1 = t2StackHandler.ConnectActivity();

            graphics.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes values with ProcessLine, not ConnectActivity. Each loop pass draws one curve from
        /// six values while at least eight remain, and the last two values draw a line. The loop
        /// ends only if each ProcessLine lowers PrintDockingPane; then 8 values give one curve and
        /// a line, and 14 give two curves and a line.
        /// </summary>
        private void LoadImage(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            while (t2StackHandler.PrintDockingPane >= 8)
            {
                var dx1 = t2StackHandler.ProcessLine();
                var dy1 = t2StackHandler.ProcessLine();
                var dx2 = t2StackHandler.ProcessLine();
                var dy2 = t2StackHandler.ProcessLine();
                var dx3 = t2StackHandler.ProcessLine();
                var dy3 = t2StackHandler.ProcessLine();
                graphics.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            var dx = t2StackHandler.ProcessLine();
            var dy = t2StackHandler.ProcessLine();
            graphics.ProcessMenu(dx, dy);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Reverse of LoadImage: pairs draw lines while eight or more remain, then six values draw
        /// one curve; with 10 values that gives two lines and then a curve.
        /// </summary>
        private void CheckDatabase(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            while (t2StackHandler.PrintDockingPane >= 8)
            {
                var dx1 = t2StackHandler.ProcessLine();
                var dy1 = t2StackHandler.ProcessLine();
                graphics.ProcessMenu(dx1, dy1);
            }

            var dx = t2StackHandler.ProcessLine();
            var dy2 = t2StackHandler.ProcessLine();
            var dx3 = t2StackHandler.ProcessLine();
            var dy3 = t2StackHandler.ProcessLine();
            var dx4 = t2StackHandler.ProcessLine();
            var dy4 = t2StackHandler.ProcessLine();
            graphics.LoadImage(dx, dy2, dx3, dy3, dx4, dy4);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// An odd count supplies a leading dx1 used only by the first curve; after that each group
        /// of four draws a curve whose end has dx3 of 0. With 5 values: dx1, then one curve.
        /// </summary>
        private void OpenStream(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx1 = 0.0;

            if (t2StackHandler.PrintDockingPane % 2 == 1)
            {
                dx1 = t2StackHandler.ProcessLine();
            }

            while (t2StackHandler.PrintDockingPane >= 4)
            {
                var dy1 = t2StackHandler.ProcessLine();
                var dx2 = t2StackHandler.ProcessLine();
                var dy2 = t2StackHandler.ProcessLine();
                var dy3 = t2StackHandler.ProcessLine();
                graphics.LoadImage(dx1, dy1, dx2, dy2, 0.0, dy3);

                dx1 = 0.0;
            }

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Mirror of OpenStream: an odd count supplies a leading dy1 for the first curve only, and
        /// each curve ends with dy3 of 0.
        /// </summary>
        private void CheckAssistant(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy1 = 0.0;

            if (t2StackHandler.PrintDockingPane % 2 == 1)
            {
                dy1 = t2StackHandler.ProcessLine();
            }

            while (t2StackHandler.PrintDockingPane >= 4)
            {
                var dx1 = t2StackHandler.ProcessLine();
                var dx2 = t2StackHandler.ProcessLine();
                var dy2 = t2StackHandler.ProcessLine();
                var dx3 = t2StackHandler.ProcessLine();
                graphics.LoadImage(dx1, dy1, dx2, dy2, dx3, 0.0);

                dy1 = 0.0;
            }

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes four values; the first taken becomes the end x offset, and the curve starts with 0
        /// x and ends with 0 y.
        /// </summary>
        private void QuoteImage(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dy3 = t2StackHandler.ConnectActivity();
            var dy2 = t2StackHandler.ConnectActivity();
            var dx2 = t2StackHandler.ConnectActivity();
            var dy1 = t2StackHandler.ConnectActivity();

            graphics.LoadImage(0, dy1, dx2, dy2, dy3, 0);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Takes four values and draws a curve that starts with 0 y and ends with 0 x; the first
        /// value taken is the final y offset.
        /// </summary>
        private void ListSelection(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var coordinate1 = t2StackHandler.ConnectActivity();
            var coordinate2 = t2StackHandler.ConnectActivity();
            var coordinate3 = t2StackHandler.ConnectActivity();
            var coordinate4 = t2StackHandler.ConnectActivity();

            graphics.LoadImage(coordinate4, 0, coordinate3, coordinate2, 0, coordinate1);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Reads twelve values with ProcessLine and draws two curves of six values each, in the
        /// order read.
        /// </summary>
        private void ToggleXmlFile(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var x1 = t2StackHandler.ProcessLine();
            var y1 = t2StackHandler.ProcessLine();
            var x2 = t2StackHandler.ProcessLine();
            var y2 = t2StackHandler.ProcessLine();
            var x3 = t2StackHandler.ProcessLine();
            var y3 = t2StackHandler.ProcessLine();

            graphics.LoadImage(x1, y1, x2, y2, x3, y3);

            x1 = t2StackHandler.ProcessLine();
            y1 = t2StackHandler.ProcessLine();
            x2 = t2StackHandler.ProcessLine();
            y2 = t2StackHandler.ProcessLine();
            x3 = t2StackHandler.ProcessLine();
            y3 = t2StackHandler.ProcessLine();

            graphics.LoadImage(x1, y1, x2, y2, x3, y3);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Reads seven values into two curves that fill the rest with zeros; the seventh value goes
        /// in the fifth argument of the second curve.
        /// </summary>
        private void RegisterCondition(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx1 = t2StackHandler.ProcessLine();
            var dx2 = t2StackHandler.ProcessLine();
            var dy2 = t2StackHandler.ProcessLine();
            var dx3 = t2StackHandler.ProcessLine();
            var dx4 = t2StackHandler.ProcessLine();
            var dx5 = t2StackHandler.ProcessLine();
            var dy5 = t2StackHandler.ProcessLine();

            graphics.LoadImage(dx1, 0, dx2, dy2, dx3, 0);
            graphics.LoadImage(dx4, 0, dx5, 0, dy5, 0);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Reads eleven values into two curves. The last value goes on the axis with the larger
        /// total movement over the first five pairs. If the dx values sum to 100 and the dy values
        /// to 20, it becomes dx7. Equal sums pick dy7.
        /// </summary>
        private void CopyToolbar(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx1 = t2StackHandler.ProcessLine();
            var dy1 = t2StackHandler.ProcessLine();
            var dx2 = t2StackHandler.ProcessLine();
            var dy2 = t2StackHandler.ProcessLine();
            var dx3 = t2StackHandler.ProcessLine();
            var dy3 = t2StackHandler.ProcessLine();
            var dx4 = t2StackHandler.ProcessLine();
            var dy4 = t2StackHandler.ProcessLine();
            var dx5 = t2StackHandler.ProcessLine();
            var dy5 = t2StackHandler.ProcessLine();
            var dx6 = dx1 + dx2 + dx3 + dx4 + dx5;
            var dy6 = dy1 + dy2 + dy3 + dy4 + dy5;
            var d6 = t2StackHandler.ProcessLine();
            var dx7 = 0.0;
            var dy7 = 0.0;

            if (Math.Abs(dx6) > Math.Abs(dy6))
            {
                dx7 = d6;
            }
            else
            {
                dy7 = d6;
            }

            graphics.LoadImage(dx1, dy1, dx2, dy2, dx3, dy3);
            graphics.LoadImage(dx4, dy4, dx5, dy5, dx7, dy7);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// Reads nine values into two curves; the zeros fill the y offsets not read.
        /// </summary>
        private void OpenView(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var dx1 = t2StackHandler.ProcessLine();
            var dy1 = t2StackHandler.ProcessLine();
            var dx2 = t2StackHandler.ProcessLine();
            var dy2 = t2StackHandler.ProcessLine();
            var dx3 = t2StackHandler.ProcessLine();
            var dx4 = t2StackHandler.ProcessLine();
            var dx5 = t2StackHandler.ProcessLine();
            var dy5 = t2StackHandler.ProcessLine();
            var dx6 = t2StackHandler.ProcessLine();

            graphics.LoadImage(dx1, dy1, dx2, dy2, dx3, 0);
            graphics.LoadImage(dx4, 0, dx5, dy5, dx6, 0);

            t2StackHandler.BuildActivity();
        }

        /// <summary>
        /// closepath and endchar both end in the same graphics.PrintServer call; no values are
        /// taken.
        /// </summary>
        private void UnregisterXmlFile(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            graphics.PrintServer();
        }

        private void RebuildIcon(IconProvider t2StackHandler, Rendering.Core.ExtensibleGraphicPath graphics)
        {
            graphics.PrintServer();
        }

        /// <summary>
        /// Draws a composite of two charstrings, each interpreted with the same holders and the
        /// same subroutine set.
        /// </summary>
        private void EnablePartition(IconProvider t2StackHandler, IconProvider t2StemHandler,
            Rendering.Core.ExtensibleGraphicPath graphics, Dictionary<int, int> instance)
        {
            // Depth is raised before the check, so the eighth nested call returns without drawing
            // anything.
            _instanceStackTile++;

            if (_instanceStackTile >= 8)
            {
                return;
            }

            byte[] charstring1;
            byte[] charstring2;

            var value1 = 0.0;
            var value2 = 0.0;

            QuoteNode(t2StackHandler, out charstring1, out charstring2, out value1, out value2);

            if ((charstring1 != null) && (charstring2 != null))
            {
                // The second charstring is drawn first; EnableMemory then gets the two values
                // before the first charstring is drawn.
                BuildActivity(charstring2, 0, t2StackHandler, t2StemHandler, graphics, instance);
                graphics.EnableMemory(value1, value2);
                BuildActivity(charstring1, 0, t2StackHandler, t2StemHandler, graphics, instance);
            }

            _instanceStackTile--;
        }

        /// <summary>
        /// Outputs stay null and 0 when fewer than four values are present, which makes
        /// EnablePartition draw nothing. Extra values at the front are dropped with ProcessLine
        /// until four remain.
        /// </summary>
        private void QuoteNode(IconProvider t2StackHandler, out byte[] t2Function1,
            out byte[] t2Function2, out double value,
            out double valueNot)
        {
            var indexFunction1 = 0;
            var indexFunction2 = 0;

            value = valueNot = 0.0;
            t2Function1 = t2Function2 = null;

            if (t2StackHandler.PrintDockingPane >= 4)
            {
                while (t2StackHandler.PrintDockingPane >= 5)
                {
                    t2StackHandler.ProcessLine();
                }

                value = t2StackHandler.ProcessLine();
                valueNot = t2StackHandler.ProcessLine();
                // Values read with ProcessLine; the int casts truncate toward zero, so 3.7 selects
                // entry 3.
                indexFunction2 = (int) t2StackHandler.ProcessLine();
                indexFunction1 = (int) t2StackHandler.ProcessLine();

                t2Function2 = _operatorCode.ExtractFile(indexFunction2);
                t2Function1 = _operatorCode.ExtractFile(indexFunction1);
            }
        }

        /// <summary>
        /// Empty; a subroutine ends when its bytes run out, not at this byte.
        /// </summary>
        private void ViewMemory()
        {
        }

        /// <summary>
        /// Runs a subroutine chosen by one taken value, unless that index is already running on the
        /// current chain, which stops recursion by direct or indirect self-calls.
        /// </summary>
        private void DisposeXmlFile(int index, IconProvider t2StackHandler, IconProvider t2StemHandler,
            Rendering.Core.ExtensibleGraphicPath graphics, Dictionary<int, int> instance)
        {
            // The index is taken even when the call is skipped or the subroutine is missing.
            var indexCharString = (int) t2StackHandler.ConnectActivity();

            if (instance.ContainsKey(indexCharString))
            {
                return;
            }

            instance[indexCharString] = indexCharString;

            var charstringSubr = _operatorCode.RebuildSolution(indexCharString);

            if (charstringSubr != null)
            {
                BuildActivity(charstringSubr, index, t2StackHandler, t2StemHandler, graphics, instance);
            }

            // Removing the index after the run lets the same subroutine be called again in
            // sequence, for example twice in a row.
            var removed = instance.Remove(indexCharString);
        }

        /// <summary>
        /// Takes a selector first and then one more value, then acts on hint mode according to the
        /// selector; selectors other than 0 to 3 do nothing further.
        /// </summary>
        private void UpdateDisk(IconProvider t2StackHandler, IconProvider t2StemHandler,
            Rendering.Core.ExtensibleGraphicPath graphics)
        {
            var subr = (int) t2StackHandler.ConnectActivity();
            var x = t2StackHandler.ConnectActivity();

            switch (subr)
            {
                case 0:
                    var flag = (int) t2StackHandler.ConnectActivity();
                    var pos = (int) t2StackHandler.ConnectActivity();
                    var ret = t2StackHandler.ConnectActivity();

                    // Offset 7 means seven points were stored. Slot 0 is added to slot 1 to start
                    // the first curve; slots 2 and 3 finish it, and slots 4 to 6 form the second.
                    // With slot 0 at (10,0) and slot 1 at (5,5), the first control delta is
                    // (15,5).
                    if (_operatorOffset == 7)
                    {
                        var hintDx = _operatorLastPosition[0].X;
                        var hintDy = _operatorLastPosition[0].Y;
                        var dx2 = hintDx + _operatorLastPosition[1].X;
                        var dy2 = hintDy + _operatorLastPosition[1].Y;
                        var dx3 = _operatorLastPosition[2].X;
                        var dy3 = _operatorLastPosition[2].Y;
                        var dx4 = _operatorLastPosition[3].X;
                        var dy4 = _operatorLastPosition[3].Y;

                        graphics.LoadImage(dx2, dy2, dx3, dy3, dx4, dy4);

                        dx2 = _operatorLastPosition[4].X;
                        dy2 = _operatorLastPosition[4].Y;
                        dx3 = _operatorLastPosition[5].X;
                        dy3 = _operatorLastPosition[5].Y;
                        dx4 = _operatorLastPosition[6].X;
                        dy4 = _operatorLastPosition[6].Y;

                        graphics.LoadImage(dx2, dy2, dx3, dy3, dx4, dy4);
                    }

                    // Hint mode ends whether or not the curves were drawn.
                    _operatorHint = false;
                    _operatorOffset = 0;


                    // flag and pos are kept on the second holder so later pop operators
                    // (SortWindow) can hand them back.
                    t2StemHandler.ChangeNode(flag);
                    t2StemHandler.ChangeNode(pos);
                    break;

                case 1:
                    // Starts recording: later moves fill slots from 0.
                    _operatorHint = true;
                    _operatorOffset = 0;

                    break;

                case 2:
                    // Moves recording to the next slot; seven steps take the offset past the last
                    // slot, where recording stops.
                    _operatorOffset++;

                    break;

                case 3:
                    t2StemHandler.ChangeNode(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second holder to the operand holder, or supplies 0 when the
        /// second holder has none.
        /// </summary>
        private void SortWindow(IconProvider t2StackHandler, IconProvider t2StemHandler)
        {
            if (t2StemHandler.PrintDockingPane > 0)
            {
                var v = t2StemHandler.ConnectActivity();
                t2StackHandler.ChangeNode(v);
            }
            else
            {
                t2StackHandler.ChangeNode(0);
            }
        }

        /// <summary>
        /// Logical and: 1 only when both taken values are nonzero, otherwise 0.
        /// </summary>
        private void ClearDisk(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();

            if (t2StackHandler.ConnectActivity() != 0 && v1 != 0)
            {
                t2StackHandler.ChangeNode(1);
            }
            else
            {
                t2StackHandler.ChangeNode(0);
            }
        }

        /// <summary>
        /// Logical or: 1 when either taken value is nonzero, 0 when both are zero.
        /// </summary>
        private void DeleteXmlFile(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            if (v2 != 0 || v1 != 0)
            {
                t2StackHandler.ChangeNode(1);
            }
            else
            {
                t2StackHandler.ChangeNode(0);
            }
        }

        /// <summary>
        /// Logical not: a nonzero value gives 0, zero gives 1.
        /// </summary>
        private void TestAssistant(IconProvider t2StackHandler)
        {
            if (t2StackHandler.ConnectActivity() != 0)
            {
                t2StackHandler.ChangeNode(0);
            }
            else
            {
                t2StackHandler.ChangeNode(1);
            }
        }

        /// <summary>
        /// 1 when the two taken values are equal, otherwise 0.
        /// </summary>
        private void ResolveControl(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            if (v2 == v1)
            {
                t2StackHandler.ChangeNode(1);
            }
            else
            {
                t2StackHandler.ChangeNode(0);
            }
        }

        /// <summary>
        /// Takes four values and supplies s2 when the second is at most the first, else s1; with v1
        /// 3 and v2 2 it gives s2.
        /// </summary>
        private void FormatConfig(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            var s1 = t2StackHandler.ConnectActivity();
            var s2 = t2StackHandler.ConnectActivity();

            if (v2 <= v1)
            {
                t2StackHandler.ChangeNode(s2);
            }
            else
            {
                t2StackHandler.ChangeNode(s1);
            }
        }

        /// <summary>
        /// The first value taken is the slot index, the second the value to store.
        /// </summary>
        private void LoadToolbox(IconProvider t2StackHandler)
        {
            var index = (int) t2StackHandler.ConnectActivity();
            var value = t2StackHandler.ConnectActivity();

            if ((index >= 0) && (index < _operatorCustom.Length))
            {
                _operatorCustom[index] = value;
            }
        }

        /// <summary>
        /// An index outside 0..63 supplies nothing, so the holder gets no value at all.
        /// </summary>
        private void ShowAspect(IconProvider t2StackHandler)
        {
            var index = (int) t2StackHandler.ConnectActivity();

            if ((index >= 0) && (index < _operatorCustom.Length))
            {
                t2StackHandler.ChangeNode(_operatorCustom[index]);
            }
        }

        /// <summary>
        /// Supplies the absolute value of one taken value.
        /// </summary>
        private void Allocate(IconProvider t2StackHandler)
        {
            var value = t2StackHandler.ConnectActivity();
            t2StackHandler.ChangeNode(Math.Abs(value));
        }

        /// <summary>
        /// Supplies the sum of two taken values.
        /// </summary>
        private void DisconnectSymbol(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            t2StackHandler.ChangeNode(v2 + v1);
        }

        /// <summary>
        /// Subtracts the first value taken from the second: v1 3 and v2 10 give 7.
        /// </summary>
        private void AttachTreeNode(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            t2StackHandler.ChangeNode(v2 - v1);
        }

        /// <summary>
        /// Divides the second value taken by the first: v1 4 and v2 10 give 2.5. A zero divisor
        /// supplies 0.
        /// </summary>
        private void DeployActivity(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            if (v1 == 0)
            {
                t2StackHandler.ChangeNode(0);
            }
            else
            {
                t2StackHandler.ChangeNode(v2 / v1);
            }
        }

        /// <summary>
        /// Supplies the negation of one taken value.
        /// </summary>
        private void DetachConnection(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            t2StackHandler.ChangeNode(-v1);
        }

        /// <summary>
        /// NextDouble yields a value in [0, 1); 0 is replaced by 1, so the value supplied lies in
        /// (0, 1]. A new Random is created on every call.
        /// </summary>
        private void SelectDialog(IconProvider t2StackHandler)
        {
            var v1 = (float) new Random().NextDouble();

            if (v1 == 0)
            {
                v1 = 1;
            }

            t2StackHandler.ChangeNode(v1);
        }

        /// <summary>
        /// Supplies the product of two taken values.
        /// </summary>
        private void TestToolbox(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            t2StackHandler.ChangeNode(v2 * v1);
        }

        /// <summary>
        /// Negative input is clamped to 0 before the square root, so -4 gives 0 and 9 gives 3.
        /// </summary>
        private void PublishPage(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();

            if (v1 < 0)
            {
                v1 = 0;
            }

            t2StackHandler.ChangeNode((float) Math.Sqrt(v1));
        }

        /// <summary>
        /// Takes one value and drops it.
        /// </summary>
        private void AddProcess(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
        }

        /// <summary>
        /// Takes two values and supplies them back in the order taken, v1 first.
        /// </summary>
        private void SearchResource(IconProvider t2StackHandler)
        {
            var v1 = t2StackHandler.ConnectActivity();
            var v2 = t2StackHandler.ConnectActivity();

            t2StackHandler.ChangeNode(v1);
            t2StackHandler.ChangeNode(v2);
        }

        /// <summary>
        /// Copies an element counted from the end of the holder, read after the index is taken.
        /// With PrintDockingPane 4 and index 1 it copies element 2. An index out of range counts as
        /// 0, which copies the last element.
        /// </summary>
        private void DeployConnection(IconProvider t2StackHandler)
        {
            var index = (int) t2StackHandler.ConnectActivity();

            if (index < 0 || index >= t2StackHandler.PrintDockingPane)
            {
                index = 0;
            }

            t2StackHandler.ChangeNode(t2StackHandler[t2StackHandler.PrintDockingPane - index - 1]);
        }

        /// <summary>
        /// The first value taken is passed as the second argument and the count as the first; a
        /// count of 0 or less does nothing.
        /// </summary>
        private void FreeDialog(IconProvider t2StackHandler)
        {
            var v1 = (int) t2StackHandler.ConnectActivity();
            var count = (int) t2StackHandler.ConnectActivity();

            if (count > 0)
            {
                t2StackHandler.DisconnectPlugin(count, v1);
            }
        }

        /// <summary>
        /// Passes the result of PrintServer straight back to the same holder.
        /// </summary>
        private void RegisterConfig(IconProvider t2StackHandler)
        {
            t2StackHandler.ChangeNode(t2StackHandler.PrintServer());
        }
    }
}
