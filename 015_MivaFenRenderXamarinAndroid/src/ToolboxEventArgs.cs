/*
 * Interprets a font's charstring bytes, using the Adobe Type 1 charstring encoding, and turns one
 * glyph into a GraphicPath. JoinControl fetches the glyph's bytes from the ComponentStack, resets
 * the per-glyph state and hands the bytes to ExecuteCharstring. ExecuteCharstring pushes decoded
 * numbers onto a ProjectEditor operand stack and dispatches each operator byte to a handler, which
 * reads its operands and adds moves, lines or curves to the path. Subroutine calls and seac
 * composition re-enter ExecuteCharstring recursively with the same stacks, path and visited map.
 * Flex points are collected in shared fields across several operators before being emitted as two
 * curves, and the finished path is scaled by 1 / FindTemplate.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    class ToolboxEventArgs
    {
        /// <summary>
        /// Subroutine numbers on the current call chain. CallSubr skips any number already present,
        /// so a subroutine cannot run inside itself, directly or through others. Cleared for each
        /// glyph.
        /// </summary>
        Dictionary<int, int> _visitedSubrs;
        /// <summary>
        /// Nesting count of Seac calls. Composition stops once it reaches 8, and the count is reset
        /// to 0 for each glyph.
        /// </summary>
        int _seacDepth;
        byte[] _buffer;
        ComponentStack _font;
        /// <summary>
        /// Sixty-four storage slots used by Put and Get; indexes outside 0..63 are ignored.
        /// </summary>
        double[] _transientArray;
        /// <summary>
        /// Flex state. Othersubr 1 sets _inFlex, and while it is set the move operators store their
        /// offsets in _flexPoints instead of moving. Othersubr 2 advances _flexPointCount, and
        /// othersubr 0 emits the curves once seven points are held.
        /// </summary>
        bool _inFlex;
        PdfPoint[] _flexPoints;
        int _flexPointCount;

        internal ToolboxEventArgs(ComponentStack font)
        {
            _font = font;
            _buffer = new byte[32];
            _transientArray = new double[64];
            _flexPoints = new PdfPoint[7];
            _visitedSubrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Glyph indexes of 256 or more, and glyphs whose charstring lookup returns null, yield an
        /// empty GlyphDefinition with no path.
        /// </summary>
        internal GlyphDefinition JoinControl(int glyphIndex)
        {
            GlyphDefinition renderData = new GlyphDefinition();

            if (glyphIndex >= 256)
            {
                return renderData;
            }

            byte[] binaryCharstring = _font.CloseDockingPane(glyphIndex);
            if (binaryCharstring != null)
            {
                // Per-glyph state must be reset before execution. Otherwise a visited mark, a seac
                // depth or a half-finished flex left over from the previous glyph would carry into
                // this one.
                _visitedSubrs.Clear();
                _seacDepth = 0;
                _inFlex = false;
                _flexPointCount = 0;
                // The path starts from an item with command 1 and two zero coordinates, and every
                // drawing operator appends to it.
                GraphicPathItem initial = new GraphicPathItem();
                initial.ItemCommand = 1;
                initial.Points = new double[2];
                GraphicPath graphicPath = new GraphicPath(initial);
                ProjectEditor projectEditor = new ProjectEditor();
                // A second stack receives the results of othersubr calls; Pop moves them back onto
                // the operand stack.
                ProjectEditor transientData = new ProjectEditor();
                ExecuteCharstring(binaryCharstring, 0, projectEditor, transientData, graphicPath, _visitedSubrs);
                // Coordinates are scaled by 1 / FindTemplate on both axes. With FindTemplate 1000,
                // an x of 500 becomes 0.5.
                PdfMatrix transformationMatrix = new PdfMatrix(1.0 / _font.FindTemplate, 0.0, 0.0, 1.0 / _font.FindTemplate, 0.0, 0.0);
                graphicPath.GenerateProcess(transformationMatrix);
                renderData.UpdateView.Add(graphicPath);
            }

            return renderData;
        }

        /// <summary>
        /// Walks the bytes once, left to right; each byte either pushes a number or runs an
        /// operator. The method returns when the bytes run out, so the end of a subroutine's bytes
        /// acts as its return. Subroutine and seac calls recurse into this method with the same
        /// stacks and path.
        /// </summary>
        void ExecuteCharstring(byte[] charstring, int subrDepth, ProjectEditor stack, ProjectEditor transientStack, GraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            // flag is passed by reference to the move operators, which take it as hintmask but
            // neither read nor change it.
            bool flag = true;

            int b0;
            double x;

            for (int i = 0; i < charstring.Length; i++)
            {
                b0 = charstring[i];

                // One-byte integers: 32..246 map to -107..107. For example, 139 gives 0 and 239
                // gives 100.
                if ((b0 >= 32) && (b0 <= 246))
                {
                    x = b0 - 139;

                    stack.IncreaseAssistant(x);
                }
                else
                {
                    // Two-byte positive integers cover 108..1131: b0 = 248, b1 = 10 gives (1 *
                    // 256) + 10 + 108 = 374. If the second byte is missing, execution of this
                    // charstring stops after SplitContext.
                    if ((b0 >= 247) && (b0 <= 250))
                    {
                        if ((i + 1) < charstring.Length)
                        {
                            int b1 = charstring[i + 1];
                            x = (((b0 - 247) * 256) + b1) + 108;


                            stack.IncreaseAssistant(x);
                            ++i;
                            continue;
                        }
                        else
                        {
                            stack.SplitContext();
                            return;
                        }
                    }

                    // Two-byte negative integers cover -108..-1131: b0 = 252, b1 = 10 gives -256 -
                    // 10 - 108 = -374.
                    if ((b0 >= 251) && (b0 <= 254))
                    {
                        if ((i + 1) < charstring.Length)
                        {
                            int b1 = charstring[i + 1];
                            x = -((b0 - 251) * 256) - b1 - 108;

                            stack.IncreaseAssistant(x);
                            ++i;
                            continue;
                        }
                        else
                        {
                            stack.SplitContext();
                            return;
                        }
                    }

                    switch (b0)
                    {
                        // These operator bytes are consumed without touching the stack or the
                        // path.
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
                        // The four following bytes form a big-endian 32-bit integer: 00 00 01 00
                        // gives 256, and FF FF FF FF gives -1 because the top shift reaches the
                        // int sign bit. With fewer than four bytes left, SplitContext is called
                        // and decoding resumes at the next byte.
                        case 255:
                            if ((i + 4) < charstring.Length)
                            {
                                x = (charstring[i + 1] << 24) + (charstring[i + 2] << 16) + (charstring[i + 3] << 8) + charstring[i + 4];
                            }
                            else
                            {
                                stack.SplitContext();
                                continue;
                            }
                            stack.IncreaseAssistant(x);
                            i += 4;
                            continue;
                        // The two following bytes form a signed 16-bit integer through the short
                        // cast, so FF FE gives -2.
                        case 28:
                            if ((i + 2) < charstring.Length)
                            {
                                x = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
                                stack.IncreaseAssistant(x);
                                i += 2;
                                continue;
                            }
                            else
                            {
                                stack.SplitContext();
                                continue;
                            }
                        case 1:
                            HStem(stack);
                            continue;
                        case 3:
                            VStem(stack);
                            continue;
                        case 4:
                            VMoveTo(stack, path, ref flag);
                            continue;
                        case 5:
                            RLineTo(stack, path);
                            continue;
                        case 6:
                            HLineTo(stack, path);
                            continue;
                        case 7:
                            VLineTo(stack, path);
                            continue;
                        case 8:
                            RRCurveTo(stack, path);
                            continue;
                        case 9:
                            ClosePath(stack, path);
                            continue;
                        case 10:
                            CallSubr(subrDepth, stack, transientStack, path, visitedSubrs);
                            continue;
                        case 11:
                            Return();
                            continue;
                        // Byte 12 is an escape: the next byte selects the operator. That byte is
                        // consumed even when it matches none of the listed cases.
                        case 12:
                            if ((i + 1) < charstring.Length)
                            {
                                int b1 = charstring[i + 1];

                                switch (b1)
                                {
                                    case 1:
                                        VStem3(stack);
                                        break;
                                    case 2:
                                        HStem3(stack);
                                        break;
                                    case 6:
                                        Seac(stack, transientStack, path, visitedSubrs);
                                        break;
                                    case 7:
                                        Sbw(stack, path);
                                        break;
                                    case 12:
                                        Div(stack);
                                        break;
                                    case 16:
                                        CallOtherSubr(stack, transientStack, path);
                                        break;
                                    case 17:
                                        Pop(stack, transientStack);
                                        break;
                                    case 33:
                                        SetCurrentPoint(stack, path);
                                        break;
                                }
                                ++i;
                                continue;
                            }
                            else
                            {
                                stack.SplitContext();
                                continue;
                            }
                        case 13:
                            Hsbw(stack, path);
                            continue;
                        case 14:
                            EndChar(stack, path);
                            continue;
                        // Byte 18 is handled by the same routine as byte 1.
                        case 18:
                            HStem(stack);
                            continue;
                        case 21:
                            RMoveTo(stack, path, ref flag);
                            continue;
                        case 22:
                            HMoveTo(stack, path, ref flag);
                            continue;
                        case 30:
                            VHCurveTo(stack, path);
                            continue;
                        case 31:
                            HVCurveTo(stack, path);
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Stem hint operands are read and discarded; no hint data reaches the path. The same holds
        /// for VStem and the two 3-stem variants.
        /// </summary>
        void HStem(ProjectEditor stack)
        {
            double dx = stack.GenerateDockingPane();
            double dy = stack.GenerateDockingPane();
            stack.SplitContext();
        }

        void HStem3(ProjectEditor stack)
        {
            double dxa = stack.GenerateDockingPane();
            double dya = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();
            double dyb = stack.GenerateDockingPane();

            double dxc = stack.GenerateDockingPane();
            double dyc = stack.GenerateDockingPane();

            stack.SplitContext();
        }

        void VStem(ProjectEditor stack)
        {
            double dx = stack.GenerateDockingPane();
            double dy = stack.GenerateDockingPane();

            stack.SplitContext();
        }

        void VStem3(ProjectEditor stack)
        {
            double dxa = stack.GenerateDockingPane();
            double dya = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();
            double dyb = stack.GenerateDockingPane();

            double dxc = stack.GenerateDockingPane();
            double dyc = stack.GenerateDockingPane();

            stack.SplitContext();
        }

        /// <summary>
        /// Returns the number of mask bytes for hintCount hints, one byte per eight rounded up: 8
        /// hints give 1, 9 give 2 and 0 gives 0. Any values left on the stack are first read as a
        /// VStem.
        /// </summary>
        int HintMask(ProjectEditor stack, ref int hintCount, ref bool hintmask)
        {
            int numHints = 0;

            if (stack.RemoveDomain > 0)
            {
                VStem(stack);
            }

            if (hintCount > 0)
            {
                numHints = ((hintCount - 1) / 8) + 1;
            }

            stack.SplitContext();
            return numHints;
        }

        /// <summary>
        /// Computes the same byte count as HintMask, here for counter masks.
        /// </summary>
        int CntrMask(ProjectEditor stack, ref int hintCount, ref bool hintmask)
        {
            int numHints = 0;

            if (stack.RemoveDomain > 0)
            {
                VStem(stack);
            }

            if (hintCount > 0)
            {
                numHints = ((hintCount - 1) / 8) + 1;
            }

            stack.SplitContext();
            return numHints;
        }

        /// <summary>
        /// Reads two operands and leaves the path unchanged.
        /// </summary>
        void SetCurrentPoint(ProjectEditor stack, GraphicPath path)
        {
            double dy = stack.GenerateDockingPane();
            double dx = stack.GenerateDockingPane();
            stack.SplitContext();
        }

        /// <summary>
        /// Of the two operands, the first read is discarded. The second is passed to CloseXmlFile
        /// with 0 as the other argument.
        /// </summary>
        void Hsbw(ProjectEditor stack, GraphicPath path)
        {
            double dya = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();

            path.CloseXmlFile(dxb, 0);

            stack.SplitContext();
        }

        /// <summary>
        /// Four operands are read; the fourth and third read go to CloseXmlFile in that order, and
        /// the rest are discarded.
        /// </summary>
        void Sbw(ProjectEditor stack, GraphicPath path)
        {
            double dxa = stack.GenerateDockingPane();
            double dya = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();
            double dyb = stack.GenerateDockingPane();

            path.CloseXmlFile(dyb, dxb);

            stack.SplitContext();
        }

        /// <summary>
        /// The first value read is used as y and the second as x. During flex, with a count of
        /// 0..6, the offset is stored at the current count instead of being moved to. Only
        /// othersubr 2 advances that count, so a second move before it overwrites the same slot.
        /// Outside flex, or with a count of 7 or more, ViewDirectory receives the offset.
        /// </summary>
        void RMoveTo(ProjectEditor stack, GraphicPath path, ref bool hintmask)
        {
            double dya = stack.GenerateDockingPane();
            double dxb = stack.GenerateDockingPane();

            if (_inFlex)
            {
                if ((_flexPointCount >= 0) && (_flexPointCount < 7))
                {
                    _flexPoints[_flexPointCount] = new PdfPoint();

                    _flexPoints[_flexPointCount].X = dxb;
                    _flexPoints[_flexPointCount].Y = dya;
                }
                else
                {
                    path.ViewDirectory(dxb, dya);
                }
            }
            else
            {
                path.ViewDirectory(dxb, dya);
            }

            stack.SplitContext();
        }

        /// <summary>
        /// Works like RMoveTo with only an x offset; a stored flex point gets y = 0.
        /// </summary>
        void HMoveTo(ProjectEditor stack, GraphicPath path, ref bool hintmask)
        {
            double dx = stack.GenerateDockingPane();

            if (_inFlex)
            {
                if ((_flexPointCount >= 0) && (_flexPointCount < 7))
                {
                    _flexPoints[_flexPointCount] = new PdfPoint();

                    _flexPoints[_flexPointCount].X = (float)dx;
                    _flexPoints[_flexPointCount].Y = 0;
                }
                else
                {
                    path.ViewDirectory(dx, 0);
                }
            }
            else
            {
                path.ViewDirectory(dx, 0);
            }

            stack.SplitContext();
        }

        /// <summary>
        /// Works like RMoveTo with only a y offset; a stored flex point gets x = 0.
        /// </summary>
        void VMoveTo(ProjectEditor stack, GraphicPath path, ref bool hintmask)
        {
            double dy = stack.GenerateDockingPane();

            if (_inFlex)
            {
                if ((_flexPointCount >= 0) && (_flexPointCount < 7))
                {
                    _flexPoints[_flexPointCount] = new PdfPoint();

                    _flexPoints[_flexPointCount].X = 0;
                    _flexPoints[_flexPointCount].Y = dy;
                }
                else
                {
                    path.ViewDirectory(0, dy);
                }
            }
            else
            {
                path.ViewDirectory(0, dy);
            }

            stack.SplitContext();
        }

        /// <summary>
        /// Operands are read y first, then x, and passed to ViewPage as (x, y).
        /// </summary>
        void RLineTo(ProjectEditor stack, GraphicPath path)
        {
            double dya = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();

            path.ViewPage(dxb, dya);

            stack.SplitContext();
        }

        /// <summary>
        /// Horizontal line: ViewPage is called with y = 0.
        /// </summary>
        void HLineTo(ProjectEditor stack, GraphicPath path)
        {
            double dx = stack.GenerateDockingPane();

            path.ViewPage(dx, 0);

            stack.SplitContext();
        }

        /// <summary>
        /// Vertical line: ViewPage is called with x = 0.
        /// </summary>
        void VLineTo(ProjectEditor stack, GraphicPath path)
        {
            double dy = stack.GenerateDockingPane();

            path.ViewPage(0, dy);
        }

        /// <summary>
        /// Six operands are read in the order dyc, dxc, dyb, dxb, dya, dxa and passed to
        /// ReplaceAssistant as dxa, dya, dxb, dyb, dxc, dyc.
        /// </summary>
        void RRCurveTo(ProjectEditor stack, GraphicPath path)
        {
            double dyc = stack.GenerateDockingPane();

            double dxc = stack.GenerateDockingPane();

            double dyb = stack.GenerateDockingPane();

            double dxb = stack.GenerateDockingPane();

            double dya = stack.GenerateDockingPane();

            double dxa = stack.GenerateDockingPane();

            path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, dyc);

            stack.SplitContext();
        }

        /// <summary>
        /// Operands are read with JoinControl. While at least 8 remain, six are taken for a curve,
        /// and the last two then draw a line. So 8 operands give one curve and a line, and 14 give
        /// two curves (14 → 8 → 2) and a line.
        /// </summary>
        void RCurveLine(ProjectEditor stack, GraphicPath path)
        {
            double x;

            double y;

            while (stack.RemoveDomain >= 8)
            {
                double dxa = stack.JoinControl();
                double dya = stack.JoinControl();
                double dxb = stack.JoinControl();
                double dyb = stack.JoinControl();
                double dxc = stack.JoinControl();
                double dyc = stack.JoinControl();
                path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, dyc);
            }

            x = stack.JoinControl();
            y = stack.JoinControl();
            path.ViewPage(x, y);

            stack.SplitContext();
        }

        /// <summary>
        /// While at least 8 operands remain, pairs are taken as lines, and then six make a final
        /// curve. With 10 operands that gives two lines (10 → 8 → 6) and one curve.
        /// </summary>
        void RLineCurve(ProjectEditor stack, GraphicPath path)
        {
            double x1, y1, x2, y2, x3, y3;

            while (stack.RemoveDomain >= 8)
            {
                x1 = stack.JoinControl();
                y1 = stack.JoinControl();
                path.ViewPage(x1, y1);
            }

            x1 = stack.JoinControl();
            y1 = stack.JoinControl();
            x2 = stack.JoinControl();
            y2 = stack.JoinControl();
            x3 = stack.JoinControl();
            y3 = stack.JoinControl();
            path.ReplaceAssistant(x1, y1, x2, y2, x3, y3);

            stack.SplitContext();
        }

        /// <summary>
        /// An odd operand count means the first value is an x offset for the first curve only; dxa
        /// is then reset to 0. Each following group of four makes a curve whose final x offset is
        /// 0. Five operands give one curve that uses the leading value, and eight give two curves.
        /// </summary>
        void VVCurveTo(ProjectEditor stack, GraphicPath path)
        {
            double dxa = 0;

            if (stack.RemoveDomain % 2 == 1)
            {
                dxa = stack.JoinControl();
            }

            while (stack.RemoveDomain >= 4)
            {
                double dya = stack.JoinControl();

                double dxb = stack.JoinControl();

                double dyb = stack.JoinControl();

                double dyc = stack.JoinControl();

                path.ReplaceAssistant(dxa, dya, dxb, dyb, 0, dyc);
                dxa = 0;
            }

            stack.SplitContext();
        }

        /// <summary>
        /// An odd operand count means the leading value is used for the first curve only, passed in
        /// the second position. Each group of four makes a curve whose last argument is 0.
        /// </summary>
        void HHCurveTo(ProjectEditor stack, GraphicPath path)
        {
            double dxc = 0.0f;

            if (stack.RemoveDomain % 2 == 1)
            {
                dxc = stack.JoinControl();
            }

            while (stack.RemoveDomain >= 4)
            {
                double dya = stack.JoinControl();

                double dxa = stack.JoinControl();

                double dyb = stack.JoinControl();

                double dxb = stack.JoinControl();

                path.ReplaceAssistant(dya, dxc, dxa, dyb, dxb, 0.0f);

                dxc = 0;
            }

            stack.SplitContext();
        }

        /// <summary>
        /// Four operands, read in the order dy1, dy2, dx1, dx2, are passed as (0, dx2, dx1, dy2,
        /// dy1, 0).
        /// </summary>
        void VHCurveTo(ProjectEditor stack, GraphicPath path)
        {
            double dy1 = stack.GenerateDockingPane();

            double dy2 = stack.GenerateDockingPane();

            double dx1 = stack.GenerateDockingPane();

            double dx2 = stack.GenerateDockingPane();

            path.ReplaceAssistant(0, dx2, dx1, dy2, dy1, 0);

            stack.SplitContext();
        }

        /// <summary>
        /// Four operands, read in the order dx1, dx2, dy2, dy1, are passed as (dy1, 0, dy2, dx2, 0,
        /// dx1).
        /// </summary>
        void HVCurveTo(ProjectEditor stack, GraphicPath path)
        {
            double dx1 = stack.GenerateDockingPane();

            double dx2 = stack.GenerateDockingPane();

            double dy2 = stack.GenerateDockingPane();

            double dy1 = stack.GenerateDockingPane();

            path.ReplaceAssistant(dy1, 0, dy2, dx2, 0, dx1);

            stack.SplitContext();
        }

        /// <summary>
        /// Twelve operands make two consecutive curves of six values each.
        /// </summary>
        void Flex(ProjectEditor stack, GraphicPath path)
        {
            double dxa = stack.JoinControl();

            double dya = stack.JoinControl();

            double dxb = stack.JoinControl();

            double dyb = stack.JoinControl();

            double dxc = stack.JoinControl();

            double dyc = stack.JoinControl();

            path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, dyc);

            dxa = stack.JoinControl();

            dya = stack.JoinControl();

            dxb = stack.JoinControl();

            dyb = stack.JoinControl();

            dxc = stack.JoinControl();

            dyc = stack.JoinControl();

            path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, dyc);

            stack.SplitContext();
        }

        /// <summary>
        /// Seven operands make two curves, with 0 filling the remaining coordinate slots.
        /// </summary>
        void HFlex(ProjectEditor stack, GraphicPath path)
        {
            double dxa = stack.JoinControl();

            double dya = stack.JoinControl();

            double dxb = stack.JoinControl();

            double dyb = stack.JoinControl();

            double dxc = stack.JoinControl();

            double dyc = stack.JoinControl();

            double dyd = stack.JoinControl();

            path.ReplaceAssistant(dxa, 0, dya, dxb, dyb, 0);

            path.ReplaceAssistant(dxc, 0, dyc, 0, dyd, 0);

            stack.SplitContext();
        }

        /// <summary>
        /// Eleven operands: ten offsets for the two curves, then one final value. The final value
        /// becomes the x of the last point when the summed x offsets are larger in magnitude than
        /// the summed y offsets, and otherwise its y. Sums of 30 and -10 put it in x; sums of 5 and
        /// -5 put it in y.
        /// </summary>
        void Flex1(ProjectEditor stack, GraphicPath path)
        {
            double dxa = stack.JoinControl();

            double dya = stack.JoinControl();

            double dxb = stack.JoinControl();

            double dyb = stack.JoinControl();

            double dxc = stack.JoinControl();

            double dyc = stack.JoinControl();

            double dxd = stack.JoinControl();

            double dyd = stack.JoinControl();

            double dxe = stack.JoinControl();

            double dye = stack.JoinControl();

            double sumX = dxa + dxb + dxc + dxd + dxe;

            double sumY = dya + dyb + dyc + dyd + dye;

            double dxf = stack.JoinControl();

            double dxg = 0;
            double dyg = 0;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dxg = dxf;
            }
            else
            {
                dyg = dxf;
            }

            path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, dyc);

            path.ReplaceAssistant(dxd, dyd, dxe, dye, dxg, dyg);

            stack.SplitContext();
        }

        /// <summary>
        /// Nine operands make two curves, with 0 in the remaining slots.
        /// </summary>
        void HFlex1(ProjectEditor stack, GraphicPath path)
        {
            double dxa = stack.JoinControl();

            double dya = stack.JoinControl();

            double dxb = stack.JoinControl();

            double dyb = stack.JoinControl();

            double dxc = stack.JoinControl();

            double dyc = stack.JoinControl();

            double dxd = stack.JoinControl();

            double dyd = stack.JoinControl();

            double dxe = stack.JoinControl();

            path.ReplaceAssistant(dxa, dya, dxb, dyb, dxc, 0);

            path.ReplaceAssistant(dyc, 0, dxd, dyd, dxe, 0);
            stack.SplitContext();
        }

        /// <summary>
        /// Calls SelectDevice on the path; neither this nor EndChar reads the stack.
        /// </summary>
        void ClosePath(ProjectEditor stack, GraphicPath path)
        {
            path.SelectDevice();
        }

        /// <summary>
        /// Does the same as ClosePath.
        /// </summary>
        void EndChar(ProjectEditor stack, GraphicPath path)
        {
            path.SelectDevice();
        }

        /// <summary>
        /// Composes an accented glyph from two charstrings in one path. The first looked-up
        /// component runs, ProcessVector is called with the two offsets, and then the second
        /// component runs. Both lookups must return bytes or nothing is drawn. Once _seacDepth
        /// reaches 8, the call returns without running either component and without decrementing
        /// the count.
        /// </summary>
        void Seac(ProjectEditor stack, ProjectEditor transientStack, GraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            ++_seacDepth;
            if (_seacDepth >= 8)
            {
                return;
            }

            byte[] subrCharstring;
            byte[] globalSubrCharstring;
            double arg1, arg2;
            ReadSeacComponents(stack, out subrCharstring, out globalSubrCharstring, out arg1, out arg2);
            if (subrCharstring != null && globalSubrCharstring != null)
            {
                ExecuteCharstring(globalSubrCharstring, 0, stack, transientStack, path, visitedSubrs);
                path.ProcessVector(arg1, arg2);
                ExecuteCharstring(subrCharstring, 0, stack, transientStack, path, visitedSubrs);
            }
            --_seacDepth;
        }

        /// <summary>
        /// Needs at least four operands, or both charstrings stay null. Values beyond four are read
        /// and discarded while five or more remain, so with 6 operands two are dropped. The four
        /// kept are, in read order, two offsets and then two indexes passed to UncheckDirectory.
        /// </summary>
        void ReadSeacComponents(ProjectEditor stack, out byte[] subrCharstring, out byte[] globalSubrCharstring, out double arg1, out double arg2)
        {
            int subrBias = 0;

            int globalSubrBias = 0;

            arg1 = arg2 = 0.0f;

            subrCharstring = globalSubrCharstring = null;

            if (stack.RemoveDomain >= 4)
            {
                while (stack.RemoveDomain >= 5)
                {
                    double dy = stack.JoinControl();
                }

                arg1 = stack.JoinControl();
                arg2 = stack.JoinControl();

                globalSubrBias = (int)stack.JoinControl();
                subrBias = (int)stack.JoinControl();

                subrCharstring = _font.UncheckDirectory(subrBias);
                globalSubrCharstring = _font.UncheckDirectory(globalSubrBias);
            }
        }

        /// <summary>
        /// Has nothing to do, because ExecuteCharstring returns to its caller when a subroutine's
        /// bytes run out.
        /// </summary>
        void Return()
        {
        }

        /// <summary>
        /// The subroutine number is read from the stack and looked up with ExtractReference; a null
        /// result runs nothing. The number is marked visited for the nested run and removed
        /// afterwards. Recursive calls are therefore refused, while the same subroutine can still
        /// be called again later in the glyph. subrDepth is passed on unchanged.
        /// </summary>
        void CallSubr(int subrDepth, ProjectEditor stack, ProjectEditor transientStack, GraphicPath path, Dictionary<int, int> visitedSubrs)
        {
            int subrNumberNum = (int)stack.GenerateDockingPane();

            if (visitedSubrs.ContainsKey(subrNumberNum))
            {
                return;
            }

            visitedSubrs[subrNumberNum] = subrNumberNum;

            byte[] subrCharstring = _font.ExtractReference(subrNumberNum);

            if (subrCharstring != null)
            {
                ExecuteCharstring(subrCharstring, subrDepth, stack, transientStack, path, visitedSubrs);
            }

            bool pResult = visitedSubrs.Remove(subrNumberNum);
        }

        /// <summary>
        /// The othersubr number is read first, followed by a second value that goes unused. Number
        /// 0 ends flex, 1 starts flex, 2 counts one flex point and 3 leaves 3 on the transient
        /// stack. Other numbers do nothing beyond the two reads.
        /// </summary>
        void CallOtherSubr(ProjectEditor stack, ProjectEditor transientStack, GraphicPath path)
        {
            int operand = (int)stack.GenerateDockingPane();

            double arg = stack.GenerateDockingPane();

            switch (operand)
            {
                case 0:
                    {
                        // Three more values are read. The first two are placed on the transient
                        // stack for later Pop calls, and the third is discarded.
                        int numBlends = (int)stack.GenerateDockingPane();

                        int numOperands = (int)stack.GenerateDockingPane();

                        double dummyResult = stack.GenerateDockingPane();

                        // Curves are emitted only when exactly seven flex points were counted. The
                        // first curve's first point is the sum of points 0 and 1, so (10, 0) and
                        // (5, 2) give (15, 2); points 2..6 supply the rest as stored.
                        if (_flexPointCount == 7)
                        {
                            double dx1 = _flexPoints[0].X;

                            double dy1 = _flexPoints[0].Y;

                            double dx2 = dx1 + _flexPoints[1].X;

                            double dy2 = dy1 + _flexPoints[1].Y;

                            double dx3 = _flexPoints[2].X;

                            double dy3 = _flexPoints[2].Y;

                            double dx4 = _flexPoints[3].X;

                            double dy4 = _flexPoints[3].Y;

                            path.ReplaceAssistant(dx2, dy2, dx3, dy3, dx4, dy4);


                            dx2 = _flexPoints[4].X;

                            dy2 = _flexPoints[4].Y;

                            dx3 = _flexPoints[5].X;

                            dy3 = _flexPoints[5].Y;

                            dx4 = _flexPoints[6].X;

                            dy4 = _flexPoints[6].Y;
                            path.ReplaceAssistant(dx2, dy2, dx3, dy3, dx4, dy4);
                        }
                        // Flex mode is cleared even when fewer than seven points were collected,
                        // and the stored points are then not drawn.
                        _inFlex = false;
                        _flexPointCount = 0;

                        transientStack.IncreaseAssistant(numBlends);
                        transientStack.IncreaseAssistant(numOperands);

                        break;
                    }
                case 1:
                    {
                        _inFlex = true;
                        _flexPointCount = 0;

                        break;
                    }
                case 2:
                    {
                        _flexPointCount++;

                        break;
                    }
                case 3:
                    {
                        // A following Pop turns this into 3 on the operand stack.
                        transientStack.IncreaseAssistant(3.0f);
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves one value from the transient stack to the operand stack, pushing 0 when the
        /// transient stack is empty.
        /// </summary>
        void Pop(ProjectEditor stack, ProjectEditor transientStack)
        {
            if (transientStack.RemoveDomain > 0)
            {
                double arg = transientStack.GenerateDockingPane();

                stack.IncreaseAssistant(arg);
            }
            else
            {
                stack.IncreaseAssistant(0);
            }
        }

        /// <summary>
        /// Pushes 1 or 0; any non-zero operand counts as true. Or and Not follow the same rule.
        /// </summary>
        void And(ProjectEditor stack)
        {
            double argb = stack.GenerateDockingPane();
            double arga = stack.GenerateDockingPane();

            if (argb != 0 && arga != 0)
            {
                stack.IncreaseAssistant(1);
            }
            else
            {
                stack.IncreaseAssistant(0);
            }
        }

        void Or(ProjectEditor stack)
        {
            double argb = stack.GenerateDockingPane();
            double arga = stack.GenerateDockingPane();

            if (argb != 0 || arga != 0)
            {
                stack.IncreaseAssistant(1);
            }
            else
            {
                stack.IncreaseAssistant(0);
            }
        }

        void Not(ProjectEditor stack)
        {
            double arg = stack.GenerateDockingPane();

            if (arg != 0)
            {
                stack.IncreaseAssistant(0);
            }
            else
            {
                stack.IncreaseAssistant(1);
            }
        }

        /// <summary>
        /// Pushes 1 only when the two values are exactly equal.
        /// </summary>
        void Eq(ProjectEditor stack)
        {
            double argb = stack.GenerateDockingPane();
            double arga = stack.GenerateDockingPane();

            if (argb == arga)
            {
                stack.IncreaseAssistant(1);
            }
            else
            {
                stack.IncreaseAssistant(0);
            }
        }

        /// <summary>
        /// Four values are read as argd, argc, argb, arga. arga is pushed when argc &lt;= argd,
        /// otherwise argb; argd 5 with argc 3 pushes arga.
        /// </summary>
        void IfElse(ProjectEditor stack)
        {
            double argd = stack.GenerateDockingPane();
            double argc = stack.GenerateDockingPane();
            double argb = stack.GenerateDockingPane();
            double arga = stack.GenerateDockingPane();

            if (argc <= argd)
            {
                stack.IncreaseAssistant(arga);
            }
            else
            {
                stack.IncreaseAssistant(argb);
            }
        }

        /// <summary>
        /// Reads an index and then a value; indexes outside 0..63 store nothing. The int cast
        /// truncates the index, so 2.9 stores into slot 2.
        /// </summary>
        void Put(ProjectEditor stack)
        {
            int temp = (int)stack.GenerateDockingPane();

            double value = stack.GenerateDockingPane();

            if (temp >= 0)
            {
                if (temp < _transientArray.Length)
                {
                    _transientArray[temp] = value;
                }
            }
        }

        /// <summary>
        /// An index outside 0..63 pushes nothing, leaving the stack one value shorter.
        /// </summary>
        void Get(ProjectEditor stack)
        {
            int temp = (int)stack.GenerateDockingPane();
            if (temp >= 0)
            {
                if (temp < _transientArray.Length)
                {
                    stack.IncreaseAssistant(_transientArray[temp]);
                }
            }
        }


        void Abs(ProjectEditor stack)
        {
            double val = stack.GenerateDockingPane();

            stack.IncreaseAssistant(Math.Abs(val));
        }

        /// <summary>
        /// Pushes the sum of the two values read.
        /// </summary>
        void Add(ProjectEditor stack)
        {
            double divisor = stack.GenerateDockingPane();

            double dividend = stack.GenerateDockingPane();

            stack.IncreaseAssistant(dividend + divisor);
        }

        /// <summary>
        /// The first value read is subtracted from the second: reading 3 and then 10 pushes 7.
        /// </summary>
        void Sub(ProjectEditor stack)
        {
            double subtrahend = stack.GenerateDockingPane();

            double minuend = stack.GenerateDockingPane();

            stack.IncreaseAssistant(minuend - subtrahend);
        }

        /// <summary>
        /// The first value read is the divisor: reading 2 and then 10 pushes 5. A zero divisor
        /// pushes 0 instead of dividing.
        /// </summary>
        void Div(ProjectEditor stack)
        {
            double divisor = stack.GenerateDockingPane();

            double dividend = stack.GenerateDockingPane();

            if (divisor == 0)
            {
                stack.IncreaseAssistant(0);
            }
            else
            {
                stack.IncreaseAssistant(dividend / divisor);
            }
        }

        void Neg(ProjectEditor stack)
        {
            double val = stack.GenerateDockingPane();

            stack.IncreaseAssistant(-val);
        }

        /// <summary>
        /// A new Random is created on each call, and a result of exactly 0 is replaced by 1, so the
        /// pushed value lies in (0, 1].
        /// </summary>
        void RandomValue(ProjectEditor stack)
        {
            Random ran = new Random();
            float val = (float)ran.NextDouble();
            if (val == 0)
            {
                val = 1;
            }

            stack.IncreaseAssistant(val);
        }

        void Mul(ProjectEditor stack)
        {
            double term2 = stack.GenerateDockingPane();

            double term1 = stack.GenerateDockingPane();

            stack.IncreaseAssistant(term1 * term2);
        }

        /// <summary>
        /// Negative operands are clamped to 0, so -4 pushes 0 rather than NaN.
        /// </summary>
        void Sqrt(ProjectEditor stack)
        {
            double operand = stack.GenerateDockingPane();

            if (operand < 0)
            {
                operand = 0;
            }

            stack.IncreaseAssistant((float)Math.Sqrt(operand));
        }

        void Drop(ProjectEditor stack)
        {
            stack.GenerateDockingPane();
        }

        /// <summary>
        /// The two values are pushed back in the order they were read, which reverses their order
        /// on the stack.
        /// </summary>
        void Exch(ProjectEditor stack)
        {
            double val = stack.GenerateDockingPane();

            double cnt = stack.GenerateDockingPane();

            stack.IncreaseAssistant(val);

            stack.IncreaseAssistant(cnt);
        }

        /// <summary>
        /// Copies stack[count - arg1 - 1], where count is taken after arg1 is read. A negative or
        /// too large arg1 is treated as 0; with 5 values left and arg1 = 2, stack[2] is copied.
        /// </summary>
        void Index(ProjectEditor stack)
        {
            int arg1 = (int)stack.GenerateDockingPane();

            if (arg1 < 0 || arg1 >= stack.RemoveDomain)
            {
                arg1 = 0;
            }
            stack.IncreaseAssistant(stack[stack.RemoveDomain - arg1 - 1]);
        }

        /// <summary>
        /// Reads an index and then a count, and calls LoadToolbox(count, index) only when the count
        /// is positive.
        /// </summary>
        void Roll(ProjectEditor stack)
        {
            int index = (int)stack.GenerateDockingPane();
            int cnt = (int)stack.GenerateDockingPane();

            if (cnt > 0)
            {
                stack.LoadToolbox(cnt, index);
            }
        }

        /// <summary>
        /// Pushes the value returned by BatchBuildDisk.
        /// </summary>
        void Dup(ProjectEditor stack)
        {
            stack.IncreaseAssistant(stack.BatchBuildDisk());
        }
    }
}
