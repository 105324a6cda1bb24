/*
 * Turns Type 1 charstrings into glyph outlines. SelectDisk resets per-glyph state, fetches the
 * charstring for a character code from the ContextResolver and runs ExecuteCharString on it.
 * ExecuteCharString decodes numbers onto sr and sends each operator to a helper that draws into
 * the shared ExtensibleGraphicPath. Subroutine calls and seac re-enter ExecuteCharString with the
 * same stacks, path and used-subroutine map, so nested code sees the caller's operands. Flex spans
 * several calls: CallOtherSubr makes the moveto helpers collect points into _FlexPoints, then
 * draws two curves from them. The finished path is scaled by 1/SearchLine.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
    internal class ServerSerializer
    {
        /// <summary>
        /// Subroutine indices on the active call chain. CallSubr adds an index before running it
        /// and removes it afterwards, and SelectDisk clears the map for each glyph.
        /// </summary>
        Dictionary<int, int> _UsedSubrs;
        /// <summary>
        /// Nesting count of seac composites for the current glyph; SelectDisk resets it to 0.
        /// </summary>
        int _SeacDepth;
        byte[] _Buffer;
        ContextResolver _FontSource;
        /// <summary>
        /// Storage for Put and Get. Indices outside 0–63 are ignored.
        /// </summary>
        double[] _TransientArray;
        /// <summary>
        /// While true, the moveto helpers store their point in _FlexPoints instead of moving the
        /// path. Othersubr 1 sets it and othersubr 0 clears it.
        /// </summary>
        bool _FlexActive;
        PdfPoint[] _FlexPoints;
        /// <summary>
        /// Slot in _FlexPoints for the next moveto during flex. Othersubr 2 advances it, and
        /// othersubr 0 draws only when it equals 7.
        /// </summary>
        int _FlexIndex;

        internal ServerSerializer(ContextResolver fontSource)
        {
            _FontSource = fontSource;
            _Buffer = new byte[32];
            _TransientArray = new double[64];
            _FlexPoints = new PdfPoint[7];
            _UsedSubrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline for one character code. Codes of 256 or more return an empty
        /// GlyphDefinition without touching the path, and so does a code that has no charstring.
        /// </summary>
        internal GlyphDefinition SelectDisk(int chrcode, ExtensibleGraphicPath path)
        {
            var result = new GlyphDefinition();
            if (chrcode >= 256)
                return result;

            var data = _FontSource.PrintBuilder(chrcode);
            if (data != null)
            {
                // Flex, seac and subroutine state must start fresh, or a charstring that stopped
                // mid-way would carry that state into this glyph.
                _UsedSubrs.Clear();
                _SeacDepth = 0;
                _FlexActive = false;
                _FlexIndex = 0;
                path.DisconnectFile();

                // Fresh stacks for the top-level charstring. sr holds charstring operands, and nsr
                // holds values that CallOtherSubr leaves for Pop.
                var sr = new ReferenceAttribute();
                var nsr = new ReferenceAttribute();
                ExecuteCharString(data, 0, sr, nsr, path, _UsedSubrs);
                // Charstring units are divided by SearchLine. For example, with 1000 the point
                // (500, 700) becomes (0.5, 0.7).
                var matrix = new PdfMatrix(1.0 / _FontSource.SearchLine, 0, 0, 1.0 / _FontSource.SearchLine, 0, 0);
                path.SelectDisk(matrix);
                result.ConnectActivity.Add(path.SortControl());
            }

            return result;
        }

        /// <summary>
        /// Walks the bytes once, from start to end. Number encodings are decoded and pushed onto
        /// sr, and every other byte is treated as an operator. glyphindex, nsr, path and usedsubr
        /// are only passed through to the helpers and to nested calls.
        /// </summary>
        void ExecuteCharString(byte[] data, int glyphindex, ReferenceAttribute sr, ReferenceAttribute nsr, ExtensibleGraphicPath path, Dictionary<int, int> usedsubr)
        {
            var first = true;

            int byte0 = 0;
            double args = 0;
            for (int i = 0; i < data.Length; i++)
            {
                byte0 = data[i];
                // Single-byte number: the value is the byte minus 139. So 32 gives -107, 139 gives
                // 0 and 246 gives 107.
                if ((byte0 >= 32) && (byte0 <= 246))
                {
                    args = byte0 - 139;
                    sr.DisconnectMemory(args);
                }
                else if (byte0 >= 247 && byte0 <= 250)
                {
                    // A two-byte number cut off by the end of the data calls FindComponent and
                    // ends this charstring at once.
                    if (i + 1 >= data.Length)
                    {
                        sr.FindComponent();
                        return;
                    }

                    int byte1 = data[i + 1];
                    // Positive two-byte form. For example, 247,0 gives 108, and 250,255 gives
                    // 3*256+255+108 = 1131.
                    args = (byte0 - 247) * 256 + byte1 + 108;
                    sr.DisconnectMemory(args);
                    i++;
                }
                else if (byte0 >= 251 && (byte0 <= 254))
                {
                    if (i + 1 >= data.Length)
                    {
                        sr.FindComponent();
                        return;
                    }

                    int byte1 = data[i + 1];
                    // Negative two-byte form, mirroring the positive one: 251,0 gives -108, and
                    // 254,255 gives -1131.
                    args = -(byte0 - 251) * 256 - byte1 - 108;
                    sr.DisconnectMemory(args);
                    i++;
                }
                else
                {
                    switch (byte0)
                    {
                        case 28:
                            // Here a truncated operand only leaves the switch, so the loop goes on
                            // with the following byte.
                            if (i + 2 >= data.Length)
                            {
                                sr.FindComponent();
                                break;
                            }
                            // The next two bytes form a big-endian 16-bit value, and the short
                            // cast gives the sign. So 0xFF,0xFE gives -2.
                            args = (short)((data[i + 1] << 8) + data[i + 2]);
                            sr.DisconnectMemory(args);
                            i += 2;
                            break;
                        case 255:
                            if (i + 4 >= data.Length)
                            {
                                sr.FindComponent();
                                break;
                            }
                            // The next four bytes are combined big-endian into an int. A first
                            // byte of 0x80 or more lands in the sign bit and gives a negative
                            // value.
                            args = ((int)data[i + 1] << 24) + ((int)data[i + 2] << 16) + ((int)data[i + 3] << 8) + (int)data[i + 4];
                            sr.DisconnectMemory(args);
                            i += 4;
                            break;
                        // Operators 1 and 18 both go to HStem, and 3 goes to VStem. Hints only
                        // consume operands here.
                        case 1:
                            HStem(sr);
                            break;
                        case 3:
                            VStem(sr);
                            break;
                        case 4:
                            VMoveTo(sr, path, ref first);
                            break;
                        case 5:
                            RLineTo(sr, path);
                            break;
                        case 6:
                            HLineTo(sr, path);
                            break;
                        case 7:
                            VLineTo(sr, path);
                            break;
                        case 8:
                            RRCurveTo(sr, path);
                            break;
                        case 9:
                            ClosePath(sr, path);
                            break;
                        case 10:
                            CallSubr(glyphindex, sr, nsr, path, usedsubr);
                            break;
                        case 11:
                            Return();
                            break;
                        // Escape byte: the following byte selects the operator. The i++ after the
                        // inner switch skips that byte even when it matches no case.
                        case 12:
                            if (i + 1 >= data.Length)
                            {
                                sr.FindComponent();
                                break;
                            }
                            var byte1 = data[i + 1];

                            switch (byte1)
                            {
                                case 7:
                                    Sbw(sr, path);
                                    break;
                                case 17:
                                    Pop(sr, nsr);
                                    break;
                                case 16:
                                    CallOtherSubr(sr, nsr, path);
                                    break;
                                case 1:
                                    VStem3(sr);
                                    break;
                                case 12:
                                    Div(sr);
                                    break;
                                case 2:
                                    HStem3(sr);
                                    break;
                                case 33:
                                    SetCurrentPoint(sr, path);
                                    break;
                                case 6:
                                    Seac(sr, nsr, path, usedsubr);
                                    break;
                            }
                            i++;
                            break;
                        case 18:
                            HStem(sr);
                            break;
                        case 21:
                            RMoveTo(sr, path, ref first);
                            break;
                        case 22:
                            HMoveTo(sr, path, ref first);
                            break;
                        case 30:
                            VHCurveTo(sr, path);
                            break;
                        case 31:
                            HVCurveTo(sr, path);
                            break;
                        case 13:
                            Hsbw(sr, path);
                            break;
                        case 14:
                            EndChar(sr, path);
                            break;
                        // Any operator byte not listed is skipped.
                        default:
                            break;
                    }
                }


            }
        }

        /// <summary>
        /// Takes the two stem operands and discards them, because stems do not change the outline.
        /// </summary>
        void HStem(ReferenceAttribute st)
        {
            var b1 = st.FindTemplate();
            var b0 = st.FindTemplate();
            st.FindComponent();
        }

        /// <summary>
        /// Takes six operands and discards them, like HStem.
        /// </summary>
        void HStem3(ReferenceAttribute st)
        {
            var a3 = st.FindTemplate();
            var a2 = st.FindTemplate();
            var a1 = st.FindTemplate();
            var a0 = st.FindTemplate();
            var b1 = st.FindTemplate();
            var b0 = st.FindTemplate();
            st.FindComponent();
        }

        void VStem(ReferenceAttribute st)
        {
            var b1 = st.FindTemplate();
            var b0 = st.FindTemplate();
            st.FindComponent();
        }

        /// <summary>
        /// Takes six operands and discards them, like VStem.
        /// </summary>
        void VStem3(ReferenceAttribute st)
        {
            var a5 = st.FindTemplate();
            var a4 = st.FindTemplate();
            var a3 = st.FindTemplate();
            var a2 = st.FindTemplate();
            var a1 = st.FindTemplate();
            var a0 = st.FindTemplate();
            st.FindComponent();
        }

        /// <summary>
        /// Returns how many mask bytes cover stemCount stems, at one bit per stem rounded up to
        /// whole bytes. So 8 stems give 1, 9 give 2 and 0 gives 0. Any pending operands are first
        /// taken as vertical stems through VStem. stemCount and vstemHintFound are not changed.
        /// </summary>
        int ReadHintMask(ReferenceAttribute cstack, ref int stemCount, ref bool vstemHintFound)
        {
            int hstemCount = 0;

            if (cstack.SelectSolution > 0)
            {
                this.VStem(cstack);
            }

            if (stemCount > 0)
            {
                hstemCount = (stemCount - 1) / 8 + 1;
            }

            cstack.FindComponent();
            return hstemCount;
        }

        /// <summary>
        /// Same computation as ReadHintMask.
        /// </summary>
        int ReadCounterMask(ReferenceAttribute cstack, ref int stemCount, ref bool vstemHintFound)
        {
            int hstemCount = 0;

            if (cstack.SelectSolution > 0)
            {
                VStem(cstack);
            }

            if (stemCount > 0)
            {
                hstemCount = (stemCount - 1) / 8 + 1;
            }

            cstack.FindComponent();
            return hstemCount;
        }

        /// <summary>
        /// Takes its two operands without moving the path, so drawing continues from wherever the
        /// previous command left it.
        /// </summary>
        void SetCurrentPoint(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var b1 = st.FindTemplate();
            var b0 = st.FindTemplate();
            st.FindComponent();
        }

        /// <summary>
        /// The value taken second, x, goes to ConnectMemory with y 0. The value taken first, named
        /// y, is dropped.
        /// </summary>
        void Hsbw(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var y = st.FindTemplate();
            var x = st.FindTemplate();
            path.ConnectMemory(x, 0);
            st.FindComponent();
        }

        /// <summary>
        /// Reads four operands. Only x1 and y1, the third and fourth taken, reach ConnectMemory; wx
        /// and wy are dropped.
        /// </summary>
        void Sbw(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var wy = st.FindTemplate();
            var wx = st.FindTemplate();
            var y1 = st.FindTemplate();
            var x1 = st.FindTemplate();
            path.ConnectMemory(x1, y1);
            st.FindComponent();
        }

        /// <summary>
        /// During flex the point goes into the _FlexPoints slot at _FlexIndex, replacing what was
        /// there, and the path does not move. Otherwise DisposeSymbol receives it. The range check
        /// keeps a stray flex count from writing past the seven slots.
        /// </summary>
        void RMoveTo(ReferenceAttribute st, ExtensibleGraphicPath path, ref bool first)
        {
            var y1 = st.FindTemplate();
            var x1 = st.FindTemplate();
            if (_FlexActive && _FlexIndex >= 0 && _FlexIndex < 7)
            {
                _FlexPoints[_FlexIndex] = new PdfPoint();
                _FlexPoints[_FlexIndex].X = x1;
                _FlexPoints[_FlexIndex].Y = y1;
            }
            else
            {
                path.DisposeSymbol(x1, y1);
            }
            st.FindComponent();
        }

        /// <summary>
        /// One-operand move along x. The value, named y1, becomes the point's x, and its y is 0.
        /// </summary>
        void HMoveTo(ReferenceAttribute st, ExtensibleGraphicPath path, ref bool first)
        {
            var y1 = st.FindTemplate();

            if (_FlexActive && _FlexIndex >= 0 && _FlexIndex < 7)
            {
                _FlexPoints[_FlexIndex] = new PdfPoint();
                _FlexPoints[_FlexIndex].X = (float)y1;
                _FlexPoints[_FlexIndex].Y = 0;
            }
            else
            {
                path.DisposeSymbol(y1, 0);
            }

            st.FindComponent();
        }

        /// <summary>
        /// One-operand move along y, with x set to 0.
        /// </summary>
        void VMoveTo(ReferenceAttribute st, ExtensibleGraphicPath path, ref bool first)
        {
            var y1 = st.FindTemplate();

            if (_FlexActive && _FlexIndex >= 0 && _FlexIndex < 7)
            {
                _FlexPoints[_FlexIndex] = new PdfPoint();
                _FlexPoints[_FlexIndex].X = 0;
                _FlexPoints[_FlexIndex].Y = y1;
            }
            else
            {
                path.DisposeSymbol(0, y1);
            }

            st.FindComponent();
        }

        /// <summary>
        /// Line through FindSolution, using the second value taken as x and the first as y.
        /// </summary>
        void RLineTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var uy1 = st.FindTemplate();
            var ux1 = st.FindTemplate();
            path.FindSolution(ux1, uy1);
            st.FindComponent();
        }

        /// <summary>
        /// Horizontal line: the single operand is the x amount, and y is 0.
        /// </summary>
        void HLineTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var uy1 = st.FindTemplate();
            path.FindSolution(uy1, 0);
            st.FindComponent();
        }

        /// <summary>
        /// Vertical line: x is 0 and the single operand is the y amount.
        /// </summary>
        void VLineTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var uy1 = st.FindTemplate();
            path.FindSolution(0, uy1);
        }

        /// <summary>
        /// Six operands go to SortSolution in charstring order: first control point, second control
        /// point, end point.
        /// </summary>
        void RRCurveTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var uy3 = st.FindTemplate();
            var ux3 = st.FindTemplate();
            var uy2 = st.FindTemplate();
            var ux2 = st.FindTemplate();
            var uy1 = st.FindTemplate();
            var ux1 = st.FindTemplate();
            path.SortSolution(ux1, uy1, ux2, uy2, ux3, uy3);
            st.FindComponent();
        }

        /// <summary>
        /// While at least eight operands remain, six are taken as one curve. The last two then make
        /// a line. For example, 14 operands give two curves and a line.
        /// </summary>
        void RCurveLine(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            while (st.SelectSolution >= 8)
            {
                var a0 = st.SelectDisk();
                var b0 = st.SelectDisk();
                var a1 = st.SelectDisk();
                var b1 = st.SelectDisk();
                var a2 = st.SelectDisk();
                var b2 = st.SelectDisk();
                path.SortSolution(a0, b0, a1, b1, a2, b2);
            }

            var ux1 = st.SelectDisk();
            var uy1 = st.SelectDisk();
            path.FindSolution(ux1, uy1);
            st.FindComponent();
        }

        /// <summary>
        /// While at least eight operands remain, two are taken as a line. The last six then make a
        /// curve. For example, 10 operands give two lines and a curve.
        /// </summary>
        void RLineCurve(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            while (st.SelectSolution >= 8)
            {
                var a0 = st.SelectDisk();
                var b0 = st.SelectDisk();
                path.FindSolution(a0, b0);
            }

            var a1 = st.SelectDisk();
            var b1 = st.SelectDisk();
            var a2 = st.SelectDisk();
            var b2 = st.SelectDisk();
            var a3 = st.SelectDisk();
            var b3 = st.SelectDisk();
            path.SortSolution(a1, b1, a2, b2, a3, b3);
            st.FindComponent();
        }

        /// <summary>
        /// An odd operand count means the first value is an extra offset for the first curve only;
        /// gry returns to 0 after that curve. Each group of four then draws one curve with 0 as its
        /// fifth argument. For example, 5 operands give one curve with the offset applied.
        /// </summary>
        void VVCurveTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double gry = 0;
            if (st.SelectSolution % 2 == 1)
            {
                gry = st.SelectDisk();
            }

            while (st.SelectSolution >= 4)
            {
                var a0 = st.SelectDisk();
                var b0 = st.SelectDisk();
                var a1 = st.SelectDisk();
                var b1 = st.SelectDisk();
                path.SortSolution(gry, a0, b0, a1, 0, b1);
                gry = 0;
            }

            st.FindComponent();
        }

        /// <summary>
        /// Mirror of VVCurveTo: the odd leading value goes to the first curve's second argument,
        /// and each curve's last argument is 0.
        /// </summary>
        void HHCurveTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double grx = 0;
            if (st.SelectSolution % 2 == 1)
            {
                grx = st.SelectDisk();
            }

            while (st.SelectSolution >= 4)
            {
                var a0 = st.SelectDisk();
                var b0 = st.SelectDisk();
                var a1 = st.SelectDisk();
                var b1 = st.SelectDisk();
                path.SortSolution(a0, grx, b0, a1, b1, 0);
                grx = 0;
            }

            st.FindComponent();
        }

        /// <summary>
        /// Four operands make a curve whose first argument and last argument are 0. The curve
        /// starts vertically and ends horizontally.
        /// </summary>
        void VHCurveTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var x3 = st.FindTemplate();
            var y2 = st.FindTemplate();
            var x2 = st.FindTemplate();
            var y1 = st.FindTemplate();
            path.SortSolution(0, y1, x2, y2, x3, 0);
            st.FindComponent();
        }

        /// <summary>
        /// Four operands make a curve with 0 as its second and fifth arguments. The curve starts
        /// horizontally and ends vertically.
        /// </summary>
        void HVCurveTo(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            var y2 = st.FindTemplate();
            var x2 = st.FindTemplate();
            var y1 = st.FindTemplate();
            var x1 = st.FindTemplate();
            path.SortSolution(x1, 0, y1, x2, 0, y2);
            st.FindComponent();
        }

        /// <summary>
        /// Twelve operands in order, six for each of the two curves.
        /// </summary>
        void Flex(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double x1 = st.SelectDisk();
            double y1 = st.SelectDisk();
            double x2 = st.SelectDisk();
            double y2 = st.SelectDisk();
            double x3 = st.SelectDisk();
            double y3 = st.SelectDisk();
            path.SortSolution(x1, y1, x2, y2, x3, y3);

            x1 = st.SelectDisk();
            y1 = st.SelectDisk();
            x2 = st.SelectDisk();
            y2 = st.SelectDisk();
            x3 = st.SelectDisk();
            y3 = st.SelectDisk();
            path.SortSolution(x1, y1, x2, y2, x3, y3);

            st.FindComponent();
        }

        /// <summary>
        /// Seven operands make two curves. Every y argument is 0 except lp2, the first curve's
        /// second control y.
        /// </summary>
        void HFlex(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double lp0 = st.SelectDisk();
            double lp1 = st.SelectDisk();
            double lp2 = st.SelectDisk();
            double lp3 = st.SelectDisk();
            double lp4 = st.SelectDisk();
            double lp5 = st.SelectDisk();
            double lp6 = st.SelectDisk();

            path.SortSolution(lp0, 0, lp1, lp2, lp3, 0);
            path.SortSolution(lp4, 0, lp5, 0, lp6, 0);

            st.FindComponent();
        }

        /// <summary>
        /// Ten operands give the first five points. One more value becomes the end point's x or its
        /// y. If the summed x amounts outweigh the summed y amounts it is x: with addx 100 and addy
        /// 20 the end is (lp10, 0). On a tie it is y.
        /// </summary>
        void Flex1(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double lp0 = st.SelectDisk();
            double lp1 = st.SelectDisk();
            double lp2 = st.SelectDisk();
            double lp3 = st.SelectDisk();
            double lp4 = st.SelectDisk();
            double lp5 = st.SelectDisk();
            double lp6 = st.SelectDisk();
            double lp7 = st.SelectDisk();
            double lp8 = st.SelectDisk();
            double lp9 = st.SelectDisk();

            double addx = lp0 + lp2 + lp4 + lp6 + lp8;
            double addy = lp1 + lp3 + lp5 + lp7 + lp9;

            double lp10 = st.SelectDisk();
            double lp11 = 0;
            double lp12 = 0;

            if (Math.Abs(addx) > Math.Abs(addy))
            {
                lp11 = lp10;
            }
            else
            {
                lp12 = lp10;
            }

            path.SortSolution(lp0, lp1, lp2, lp3, lp4, lp5);
            path.SortSolution(lp6, lp7, lp8, lp9, lp11, lp12);

            st.FindComponent();
        }

        /// <summary>
        /// Nine operands make two curves. Only lp1, lp3 and lp7 carry y values; every other y
        /// argument is 0.
        /// </summary>
        void HFlex1(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            double lp0 = st.SelectDisk();
            double lp1 = st.SelectDisk();
            double lp2 = st.SelectDisk();

            double lp3 = st.SelectDisk();
            double lp4 = st.SelectDisk();
            double lp5 = st.SelectDisk();

            double lp6 = st.SelectDisk();
            double lp7 = st.SelectDisk();
            double lp8 = st.SelectDisk();

            path.SortSolution(lp0, lp1, lp2, lp3, lp4, 0);
            path.SortSolution(lp5, 0, lp6, lp7, lp8, 0);

            st.FindComponent();
        }

        /// <summary>
        /// Closepath and endchar both only call GenerateToolbar on the path.
        /// </summary>
        void ClosePath(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            path.GenerateToolbar();
        }

        void EndChar(ReferenceAttribute st, ExtensibleGraphicPath path)
        {
            path.GenerateToolbar();
        }

        /// <summary>
        /// Draws an accented composite. The base charstring runs first, then ChangePlugin gets the
        /// accent offset, and the accent charstring runs into the same path with the same stacks.
        /// When _SeacDepth reaches 8, nothing is drawn. If either charstring is missing, both are
        /// skipped.
        /// </summary>
        void Seac(ReferenceAttribute st, ReferenceAttribute stack, ExtensibleGraphicPath scontext, Dictionary<int, int> usedsubr)
        {
            _SeacDepth++;
            if (_SeacDepth >= 8)
                return;

            byte[] accentData;
            byte[] baseData;
            double accentX, accentY;
            ReadSeacArguments(st, out accentData, out baseData, out accentX, out accentY);
            if (accentData != null && baseData != null)
            {
                ExecuteCharString(baseData, 0, st, stack, scontext, usedsubr);
                scontext.ChangePlugin(accentX, accentY);
                ExecuteCharString(accentData, 0, st, stack, scontext, usedsubr);
            }
            _SeacDepth--;
        }

        /// <summary>
        /// With fewer than four operands, both outputs stay null and the offsets stay 0. Otherwise
        /// extra values are dropped with SelectDisk until four remain. The next four give accent x,
        /// accent y, the base index and the accent index, and the two indices are looked up through
        /// InsertTemplate.
        /// </summary>
        void ReadSeacArguments(ReferenceAttribute stack, out byte[] accentData, out byte[] baseData, out double accentX, out double accentY)
        {
            int baseIndex = 0;
            int accentIndex = 0;
            accentX = accentY = 0;
            accentData = baseData = null;
            if (stack.SelectSolution >= 4)
            {
                while (stack.SelectSolution >= 5)
                {
                    stack.SelectDisk();
                }

                accentX = stack.SelectDisk();
                accentY = stack.SelectDisk();
                baseIndex = (int)stack.SelectDisk();
                accentIndex = (int)stack.SelectDisk();
                baseData = _FontSource.InsertTemplate(baseIndex);
                accentData = _FontSource.InsertTemplate(accentIndex);
            }
        }

        /// <summary>
        /// Nothing to do here: a subroutine ends when ExecuteCharString reaches the end of its
        /// bytes, and control goes back to CallSubr.
        /// </summary>
        void Return()
        {
        }

        /// <summary>
        /// The operand taken is the subroutine index. An index already in usedsubr is on the active
        /// chain, so re-entering it, directly or through other subroutines, is skipped. Removing it
        /// afterwards lets a later, separate call run it again. The subroutine shares the caller's
        /// stacks and path, so it can leave operands for the caller.
        /// </summary>
        void CallSubr(int glyphindex, ReferenceAttribute sarg, ReferenceAttribute narg, ExtensibleGraphicPath scontext, Dictionary<int, int> usedsubr)
        {
            int subrIndex = (int)sarg.FindTemplate();
            if (usedsubr.ContainsKey(subrIndex))
                return;

            usedsubr[subrIndex] = subrIndex;
            byte[] subrdata = _FontSource.AttachConfig(subrIndex);
            if (subrdata != null)
            {
                ExecuteCharString(subrdata, glyphindex, sarg, narg, scontext, usedsubr);
            }

            bool removed = usedsubr.Remove(subrIndex);
        }

        /// <summary>
        /// Reads the othersubr number and an argument count. Number 1 starts flex collection and 2
        /// moves to the next point slot. Number 0 ends flex and pushes two values onto nsr for the
        /// Pop operators that follow, and 3 pushes 3 onto nsr. Any other number only consumes those
        /// two operands.
        /// </summary>
        void CallOtherSubr(ReferenceAttribute sr, ReferenceAttribute nsr, ExtensibleGraphicPath sc)
        {
            int a2 = (int)sr.FindTemplate();
            double argCount = sr.FindTemplate();
            double opt1;

            switch (a2)
            {
                case 0:
                    int opt2 = (int)sr.FindTemplate();
                    int opt3 = (int)sr.FindTemplate();
                    opt1 = sr.FindTemplate();
                    // Curves are drawn only when all seven points were collected. The second point
                    // is offset by the first: with point 0 at (10, 0) and point 1 at (5, 20), the
                    // first control point is (15, 20).
                    if (_FlexIndex == 7)
                    {
                        double x1 = _FlexPoints[0].X;
                        double y1 = _FlexPoints[0].Y;
                        double x2 = x1 + _FlexPoints[1].X;
                        double y2 = y1 + _FlexPoints[1].Y;
                        double x3 = _FlexPoints[2].X;
                        double y3 = _FlexPoints[2].Y;
                        double x4 = _FlexPoints[3].X;
                        double y4 = _FlexPoints[3].Y;

                        sc.SortSolution(x2, y2, x3, y3, x4, y4);

                        x2 = _FlexPoints[4].X;
                        y2 = _FlexPoints[4].Y;
                        x3 = _FlexPoints[5].X;
                        y3 = _FlexPoints[5].Y;
                        x4 = _FlexPoints[6].X;
                        y4 = _FlexPoints[6].Y;
                        sc.SortSolution(x2, y2, x3, y3, x4, y4);
                    }
                    // Collection state is cleared whether or not curves were drawn.
                    _FlexActive = false;
                    _FlexIndex = 0;
                    nsr.DisconnectMemory(opt2);
                    nsr.DisconnectMemory(opt3);

                    break;
                case 1:
                    _FlexActive = true;
                    _FlexIndex = 0;
                    break;
                case 2:
                    _FlexIndex++;
                    break;
                case 3:
                    nsr.DisconnectMemory(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from nsr onto sr. If nsr is empty, it pushes 0 instead, so the
        /// charstring still finds an operand.
        /// </summary>
        void Pop(ReferenceAttribute st, ReferenceAttribute nsr)
        {
            if (nsr.SelectSolution > 0)
            {
                var x = nsr.FindTemplate();
                st.DisconnectMemory(x);
            }
            else
                st.DisconnectMemory(0);
        }

        /// <summary>
        /// Pushes 1 only when both values taken are non-zero; otherwise it pushes 0.
        /// </summary>
        void And(ReferenceAttribute st)
        {
            var x0 = st.FindTemplate();
            if (st.FindTemplate() == 0)
                st.DisconnectMemory(0);
            else
            {
                if (x0 == 0)
                    st.DisconnectMemory(0);
                else
                    st.DisconnectMemory(1);
            }
        }

        /// <summary>
        /// Pushes 0 only when both values taken are zero; otherwise it pushes 1.
        /// </summary>
        void Or(ReferenceAttribute st)
        {
            var x0 = st.FindTemplate();
            if (st.FindTemplate() == 0 && x0 == 0)
                st.DisconnectMemory(0);
            else
                st.DisconnectMemory(1);
        }

        /// <summary>
        /// Pushes 1 for a zero value and 0 for any other value.
        /// </summary>
        void Not(ReferenceAttribute st)
        {
            if (st.FindTemplate() == 0)
                st.DisconnectMemory(1);
            else
                st.DisconnectMemory(0);
        }

        /// <summary>
        /// Pushes 1 when the two values taken are equal, and 0 otherwise.
        /// </summary>
        void Eq(ReferenceAttribute st)
        {
            var x0 = st.FindTemplate();
            if (st.FindTemplate() == x0)
                st.DisconnectMemory(1);
            else
                st.DisconnectMemory(0);
        }

        /// <summary>
        /// Takes four values and pushes v2 when x2 &lt;= x1, otherwise v1. For example, x1 = 5 and
        /// x2 = 3 pushes v2.
        /// </summary>
        void IfElse(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();
            var v1 = st.FindTemplate();
            var v2 = st.FindTemplate();

            if (x2 <= x1)
                st.DisconnectMemory(v2);
            else
                st.DisconnectMemory(v1);
        }

        /// <summary>
        /// Stores i in slot x. An out-of-range slot drops the value after both operands are taken.
        /// </summary>
        void Put(ReferenceAttribute st)
        {
            var x = (int)st.FindTemplate();
            var i = st.FindTemplate();
            if (x >= 0 && x < _TransientArray.Length)
                _TransientArray[x] = i;
        }

        /// <summary>
        /// Pushes the stored value. For an out-of-range slot nothing is pushed, so the stack ends
        /// one value shorter.
        /// </summary>
        void Get(ReferenceAttribute st)
        {
            var x = (int)st.FindTemplate();
            if (x >= 0 && x < _TransientArray.Length)
                st.DisconnectMemory(_TransientArray[x]);
        }

        void Abs(ReferenceAttribute st)
        {
            var x = st.FindTemplate();
            st.DisconnectMemory(Math.Abs(x));
        }

        /// <summary>
        /// Pushes the sum of the two values taken.
        /// </summary>
        void Add(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();
            st.DisconnectMemory(x2 + x1);

        }


        /// <summary>
        /// Subtracts the value taken first from the value taken second, x2 - x1. For example,
        /// taking 3 then 10 pushes 7.
        /// </summary>
        void Sub(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();
            st.DisconnectMemory(x2 - x1);
        }

        /// <summary>
        /// A zero divisor pushes 0 instead of an infinity. Otherwise it pushes x2 / x1.
        /// </summary>
        void Div(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();

            if (x1 == 0)
                st.DisconnectMemory(0);
            else
                st.DisconnectMemory(x2 / x1);
        }

        void Neg(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();

            st.DisconnectMemory(-x1);
        }

        /// <summary>
        /// Uses a new Random on each call. A result of 0 is replaced by 1, so the pushed value is
        /// never zero.
        /// </summary>
        void RandomValue(ReferenceAttribute st)
        {
            var r = (float)new Random().NextDouble();

            if (r == 0)
                r = 1;

            st.DisconnectMemory(r);
        }

        void Mul(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();

            st.DisconnectMemory(x2 * x1);
        }


        /// <summary>
        /// Negative input is clamped to 0, so the result is never NaN.
        /// </summary>
        void Sqrt(ReferenceAttribute st)
        {
            var x = st.FindTemplate();

            if (x < 0)
                x = 0;

            st.DisconnectMemory((float)Math.Sqrt(x));
        }

        /// <summary>
        /// Takes one value and discards it.
        /// </summary>
        void Drop(ReferenceAttribute st)
        {
            var x = st.FindTemplate();
        }

        /// <summary>
        /// Takes two values and pushes them back in the order taken, which swaps them.
        /// </summary>
        void Exch(ReferenceAttribute st)
        {
            var x1 = st.FindTemplate();
            var x2 = st.FindTemplate();

            st.DisconnectMemory(x1);
            st.DisconnectMemory(x2);
        }

        /// <summary>
        /// Copies an entry below the top. A j that is negative, or not below SelectSolution, falls
        /// back to 0. For example, with 4 entries and j = 1, st[2] is pushed.
        /// </summary>
        void Index(ReferenceAttribute st)
        {
            int j = (int)(st.FindTemplate());
            if (j < 0 || j >= st.SelectSolution)
                j = 0;

            st.DisconnectMemory(st[st.SelectSolution - j - 1]);
        }

        /// <summary>
        /// Takes two values and calls BatchBuildDatabase only for a positive count. Otherwise both
        /// values are just consumed.
        /// </summary>
        void Roll(ReferenceAttribute st)
        {
            int lim = (int)st.FindTemplate();
            int count = (int)st.FindTemplate();

            if (count > 0)
            {
                st.BatchBuildDatabase(count, lim);
            }
        }

        /// <summary>
        /// Pushes the value returned by GenerateToolbar back onto st.
        /// </summary>
        void Dup(ReferenceAttribute st)
        {
            var x = st.GenerateToolbar();
            st.DisconnectMemory(x);
        }
    }
}
