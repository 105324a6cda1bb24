/*
 * Interprets Type 1 charstrings from the ComponentSet font program and draws them into an
 * ExtensibleGraphicPath, which is then wrapped in a GlyphDefinition. ResolveReference resets the
 * per-glyph state, runs Execute on the glyph's charstring, scales the path by 1/ReplaceDeployment
 * and stores the result. Execute decodes operand bytes onto a TreeNodeTable and sends each
 * operator byte to a helper that draws a relative move, line or curve. Subroutine calls, seac and
 * callothersubr either re-enter Execute or change the flex state kept in fields. Those fields are
 * shared by all nested calls for one glyph, and the next ResolveReference on the same instance
 * resets them.
 */
using System;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    internal class QueueToken
    {
        /// <summary>
        /// Holds the indices of subroutines currently on the call chain. CallSubroutine will not
        /// re-enter an index listed here, so a subroutine that calls itself returns instead of
        /// recursing without end.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Counts nested Seac calls. It is reset for each glyph, and Seac draws nothing once the
        /// count reaches 8.
        /// </summary>
        private int accentDepth;
        private byte[] maskBuffer;
        private ComponentSet fontProgram;
        private double[] transientArray;
        /// <summary>
        /// While true, the move operators record points into flexPoints instead of moving the path.
        /// Othersubr 1 sets it and othersubr 0 clears it.
        /// </summary>
        private bool flexActive;
        /// <summary>
        /// Holds the relative points of one flex sequence. Point 0 is the reference, and points 1
        /// to 6 are the control and end points of the two curves.
        /// </summary>
        private MivaFen.Graphics.PdfPoint[] flexPoints;
        /// <summary>
        /// Selects the slot that the next flex move writes to. Othersubr 2 advances it, and
        /// othersubr 0 draws the curves only when it equals 7.
        /// </summary>
        private int flexPointIndex;

        internal QueueToken(ComponentSet fontProgram)
        {
            this.fontProgram = fontProgram;
            maskBuffer = new byte[32];
            transientArray = new double[64];
            // Seven slots, matching the index < 7 checks in the move methods and the
            // flexPointIndex == 7 test in CallOtherSubroutine.
            flexPoints = new MivaFen.Graphics.PdfPoint[7];
            activeSubroutines = new System.Collections.Generic.Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline for one character code, then scales it into glyph space and returns
        /// it inside a new GlyphDefinition.
        /// </summary>
        internal GlyphDefinition ResolveReference(int glyphCode, ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            // A code of 256 or more returns the glyph with no outline.
            if (glyphCode >= 256)
            {
                return glyph;
            }
            // A null charstring also leaves the glyph without an outline.
            byte[] charString = fontProgram.ViewMenu(glyphCode);
            if (charString != null)
            {
                // Clears subroutine, accent and flex state left over from the previous glyph
                // before the path is rebuilt.
                activeSubroutines.Clear();
                accentDepth = 0;
                flexActive = false;
                flexPointIndex = 0;
                path.SplitPage();
                TreeNodeTable operands = new TreeNodeTable();
                TreeNodeTable psStack = new TreeNodeTable();
                Execute(charString, 0, operands, psStack, path, activeSubroutines);
                // Charstring coordinates are in font units, and scaling by 1/ReplaceDeployment
                // maps them to glyph space. With a value of 1000, a point at 500 ends up at 0.5.
                var fontMatrix = new MivaFen.Graphics.PdfMatrix(1d / fontProgram.ReplaceDeployment, 0d, 0d, 1d / fontProgram.ReplaceDeployment, 0d, 0d);
                path.ResolveReference(fontMatrix);
                glyph.CopyClient.Add(path.Resolve());
            }
            return glyph;
        }

        /// <summary>
        /// Walks the bytes once. Byte values 28 and 32 to 255 encode numbers that are pushed
        /// through ConnectDomain, and every other byte is an operator that consumes them. The depth
        /// value and subroutinesInUse are handed unchanged to nested calls, so they share one call
        /// chain.
        /// </summary>
        private void Execute(byte[] charString, int depth, TreeNodeTable operands, TreeNodeTable psStack, ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutinesInUse)
        {
            bool isFirstMove = true;
            int op = 0;
            double number = 0d;
            for (int i = 0; i < charString.Length; i++)
            {
                op = charString[i];
                // One-byte number equal to the byte value minus 139: 139 gives 0, 32 gives -107
                // and 246 gives 107.
                if (op >= 32 && op <= 246)
                {
                    number = (double)op - 139;
                    operands.ConnectDomain(number);
                    continue;
                }
                // Two-byte positive number, (op - 247) * 256 + next + 108. For example, 247,0
                // gives 108, and 250,255 gives 3 * 256 + 255 + 108 = 1131.
                if (op >= 247 && op <= 250)
                {
                    if (i + 1 < charString.Length)
                    {
                        int next = charString[i + 1];
                        number = (double)((op - 247) * 256 + next + 108);
                        operands.ConnectDomain(number);
                        // Skips the second byte so that it is not read as an operator.
                        i++;
                        continue;
                    }
                    // When the string ends before the second byte, AttachView is called and this
                    // break leaves the for loop, so decoding stops.
                    operands.AttachView();
                    break;
                }
                else
                {
                    // Two-byte negative number, -(op - 251) * 256 - next - 108. For example, 251,0
                    // gives -108, and 254,255 gives -1131.
                    if (op >= 251 && op <= 254)
                    {
                        if (i + 1 < charString.Length)
                        {
                            int next = charString[i + 1];
                            number = (double)((double)(-(double)(op - 251) * 256) - next - 108);
                            operands.ConnectDomain(number);
                            i++;
                            continue;
                        }
                        operands.AttachView();
                        break;
                    }
                    switch (op)
                    {
                    // These operators are recognised but do nothing, so their operands stay for
                    // the next operator.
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
                        // Any other byte without a case is skipped; of these, only 255 introduces
                        // a number.
                        if (op != 255)
                        {
                            break;
                        }
                        if (i + 4 < charString.Length)
                        {
                            // Reads four bytes in big-endian order. The int shifts wrap, so
                            // 0,0,1,0 gives 256 and 255,255,255,255 gives -1.
                            number = (double)((charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4]);
                        }
                        else
                        {
                            operands.AttachView();
                            break;
                        }
                        operands.ConnectDomain(number);
                        // Skips the four value bytes.
                        i += 4;
                        break;
                    case 28:
                        // Reads a signed 16-bit number from the next two bytes, so 0xFF,0xFE gives
                        // -2.
                        if (i + 2 < charString.Length)
                        {
                            number = (double)((short)((charString[i + 1] << 8) + charString[i + 2]));
                            operands.ConnectDomain(number);
                            i += 2;
                        }
                        else
                        {
                            operands.AttachView();
                        }
                        break;
                    case 1:
                        HStem(operands);
                        break;
                    case 3:
                        VStem(operands);
                        break;
                    case 4:
                        VMoveTo(operands, path, ref isFirstMove);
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
                        // The subroutine's bytes run in a nested Execute that shares this operand
                        // stack and path.
                        CallSubroutine(depth, operands, psStack, path, subroutinesInUse);
                        break;
                    // A subroutine ends when its bytes run out and its nested Execute returns, so
                    // the return operator needs no action.
                    case 11:
                        ReturnFromSubroutine();
                        break;
                    case 12:
                        // Escape: the next byte selects the operator and is skipped by i++,
                        // whether or not it matches a case. Unmatched escape bytes are ignored.
                        if (i + 1 < charString.Length)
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
                                Seac(operands, psStack, path, subroutinesInUse);
                                break;
                            case 7:
                                Sbw(operands, path);
                                break;
                            case 12:
                                Div(operands);
                                break;
                            case 16:
                                // Controls flex and hint replacement; see CallOtherSubroutine.
                                CallOtherSubroutine(operands, psStack, path);
                                break;
                            case 17:
                                Pop(operands, psStack);
                                break;
                            case 33:
                                SetCurrentPoint(operands, path);
                                break;
                            }
                            i++;
                        }
                        else
                        {
                            operands.AttachView();
                        }
                        break;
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
                        RMoveTo(operands, path, ref isFirstMove);
                        break;
                    case 22:
                        HMoveTo(operands, path, ref isFirstMove);
                        break;
                    case 30:
                        VHCurveTo(operands, path);
                        break;
                    case 31:
                        HVCurveTo(operands, path);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stem hints do not change the outline here. The operands are only taken off before
        /// AttachView, and the other stem methods work the same way.
        /// </summary>
        private void HStem(TreeNodeTable operands)
        {
            double height = operands.CloneImage();
            double y = operands.CloneImage();
            operands.AttachView();
        }

        private void HStem3(TreeNodeTable operands)
        {
            double height3 = operands.CloneImage();
            double y3 = operands.CloneImage();
            double height2 = operands.CloneImage();
            double y2 = operands.CloneImage();
            double height1 = operands.CloneImage();
            double y1 = operands.CloneImage();
            operands.AttachView();
        }

        private void VStem(TreeNodeTable operands)
        {
            double width = operands.CloneImage();
            double x = operands.CloneImage();
            operands.AttachView();
        }

        private void VStem3(TreeNodeTable operands)
        {
            double width3 = operands.CloneImage();
            double x3 = operands.CloneImage();
            double width2 = operands.CloneImage();
            double x2 = operands.CloneImage();
            double width1 = operands.CloneImage();
            double x1 = operands.CloneImage();
            operands.AttachView();
        }

        private int ReadHintMask(TreeNodeTable operands, ref int hintCount, ref bool hintsRead)
        {
            int byteCount = 0;
            if (operands.ListVector > 0)
            {
                VStem(operands);
            }
            if (hintCount > 0)
            {
                byteCount = (hintCount - 1) / 8 + 1;
            }
            operands.AttachView();
            return byteCount;
        }

        private int ReadCounterMask(TreeNodeTable operands, ref int hintCount, ref bool hintsRead)
        {
            int byteCount = 0;
            if (operands.ListVector > 0)
            {
                VStem(operands);
            }
            if (hintCount > 0)
            {
                byteCount = (hintCount - 1) / 8 + 1;
            }
            operands.AttachView();
            return byteCount;
        }

        private void SetCurrentPoint(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double y = operands.CloneImage();
            double x = operands.CloneImage();
            operands.AttachView();
        }

        /// <summary>
        /// The first value taken is the width and the second is the side bearing. CheckDirectory
        /// then starts the glyph at (sideBearing, 0).
        /// </summary>
        private void HSbw(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double width = operands.CloneImage();
            double sideBearing = operands.CloneImage();
            path.CheckDirectory(sideBearing, 0d);
            operands.AttachView();
        }

        /// <summary>
        /// Works like HSbw but with a vertical part, starting the glyph at (sideBearingX,
        /// sideBearingY).
        /// </summary>
        private void Sbw(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double widthY = operands.CloneImage();
            double widthX = operands.CloneImage();
            double sideBearingY = operands.CloneImage();
            double sideBearingX = operands.CloneImage();
            path.CheckDirectory(sideBearingX, sideBearingY);
            operands.AttachView();
        }

        /// <summary>
        /// Outside flex this is a relative move through NavigateAssembly. During flex the delta is
        /// stored at flexPointIndex instead, and nothing is drawn until othersubr 0 runs. An index
        /// outside 0 to 6 falls back to a plain move.
        /// </summary>
        private void RMoveTo(TreeNodeTable operands, ExtensibleGraphicPath path, ref bool isFirstMove)
        {
            double dy = operands.CloneImage();
            double dx = operands.CloneImage();
            if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new MivaFen.Graphics.PdfPoint();
                flexPoints[flexPointIndex].X = dx;
                flexPoints[flexPointIndex].Y = dy;
            }
            else
            {
                path.NavigateAssembly(dx, dy);
            }
            operands.AttachView();
        }

        /// <summary>
        /// Horizontal form of RMoveTo with dy fixed at 0, and the same flex handling.
        /// </summary>
        private void HMoveTo(TreeNodeTable operands, ExtensibleGraphicPath path, ref bool isFirstMove)
        {
            double dx = operands.CloneImage();
            if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new MivaFen.Graphics.PdfPoint();
                flexPoints[flexPointIndex].X = (float)dx;
                flexPoints[flexPointIndex].Y = 0.0;
            }
            else
            {
                path.NavigateAssembly(dx, 0.0);
            }
            operands.AttachView();
        }

        /// <summary>
        /// Vertical form of RMoveTo with dx fixed at 0, and the same flex handling.
        /// </summary>
        private void VMoveTo(TreeNodeTable operands, ExtensibleGraphicPath path, ref bool isFirstMove)
        {
            double dy = operands.CloneImage();
            if (flexActive && flexPointIndex >= 0 && flexPointIndex < 7)
            {
                flexPoints[flexPointIndex] = new MivaFen.Graphics.PdfPoint();
                flexPoints[flexPointIndex].X = 0.0;
                flexPoints[flexPointIndex].Y = dy;
            }
            else
            {
                path.NavigateAssembly(0.0, dy);
            }
            operands.AttachView();
        }

        /// <summary>
        /// Draws a relative line through DisconnectPartition. dy is the first value taken and dx
        /// the second.
        /// </summary>
        private void RLineTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dy = operands.CloneImage();
            double dx = operands.CloneImage();
            path.DisconnectPartition(dx, dy);
            operands.AttachView();
        }

        /// <summary>
        /// Horizontal line, with dy fixed at 0.
        /// </summary>
        private void HLineTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx = operands.CloneImage();
            path.DisconnectPartition(dx, 0d);
            operands.AttachView();
        }

        private void VLineTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dy = operands.CloneImage();
            path.DisconnectPartition(0d, dy);
        }

        /// <summary>
        /// Draws a relative Bézier curve. The operands are taken last first (dy3 first), then
        /// passed to CleanSymbol in drawing order.
        /// </summary>
        private void RRCurveTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dy3 = operands.CloneImage();
            double dx3 = operands.CloneImage();
            double dy2 = operands.CloneImage();
            double dx2 = operands.CloneImage();
            double dy1 = operands.CloneImage();
            double dx1 = operands.CloneImage();
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AttachView();
        }

        private void RCurveLine(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            while (operands.ListVector >= 8)
            {
                double dx1 = operands.ResolveReference();
                double dy1 = operands.ResolveReference();
                double dx2 = operands.ResolveReference();
                double dy2 = operands.ResolveReference();
                double dx3 = operands.ResolveReference();
                double dy3 = operands.ResolveReference();
                path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx = operands.ResolveReference();
            double dy = operands.ResolveReference();
            path.DisconnectPartition(dx, dy);
            operands.AttachView();
        }

        private void RLineCurve(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            while (operands.ListVector >= 8)
            {
                double dx = operands.ResolveReference();
                double dy = operands.ResolveReference();
                path.DisconnectPartition(dx, dy);
            }
            double dx1 = operands.ResolveReference();
            double dy1 = operands.ResolveReference();
            double dx2 = operands.ResolveReference();
            double dy2 = operands.ResolveReference();
            double dx3 = operands.ResolveReference();
            double dy3 = operands.ResolveReference();
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AttachView();
        }

        private void VVCurveTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double firstDx = 0.0;
            if (operands.ListVector % 2 == 1)
            {
                firstDx = operands.ResolveReference();
            }
            while (operands.ListVector >= 4)
            {
                double dy1 = operands.ResolveReference();
                double dx2 = operands.ResolveReference();
                double dy2 = operands.ResolveReference();
                double dy3 = operands.ResolveReference();
                path.CleanSymbol(firstDx, dy1, dx2, dy2, 0, dy3);
                firstDx = 0.0;
            }
            operands.AttachView();
        }

        private void HHCurveTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double firstDy = 0.0;
            if (operands.ListVector % 2 == 1)
            {
                firstDy = operands.ResolveReference();
            }
            while (operands.ListVector >= 4)
            {
                double dx1 = operands.ResolveReference();
                double dx2 = operands.ResolveReference();
                double dy2 = operands.ResolveReference();
                double dx3 = operands.ResolveReference();
                path.CleanSymbol(dx1, firstDy, dx2, dy2, dx3, 0);
                firstDy = 0.0;
            }
            operands.AttachView();
        }

        /// <summary>
        /// Draws a curve that starts vertical and ends horizontal, so dx1 and dy3 are fixed at 0
        /// and four operands are enough.
        /// </summary>
        private void VHCurveTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx3 = operands.CloneImage();
            double dy2 = operands.CloneImage();
            double dx2 = operands.CloneImage();
            double dy1 = operands.CloneImage();
            path.CleanSymbol(0d, dy1, dx2, dy2, dx3, 0d);
            operands.AttachView();
        }

        /// <summary>
        /// Mirror of VHCurveTo: the curve starts horizontal (dy1 = 0) and ends vertical (dx3 = 0).
        /// </summary>
        private void HVCurveTo(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dy3 = operands.CloneImage();
            double dy2 = operands.CloneImage();
            double dx2 = operands.CloneImage();
            double dx1 = operands.CloneImage();
            path.CleanSymbol(dx1, 0d, dx2, dy2, 0d, dy3);
            operands.AttachView();
        }

        private void Flex(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.ResolveReference();
            double dy1 = operands.ResolveReference();
            double dx2 = operands.ResolveReference();
            double dy2 = operands.ResolveReference();
            double dx3 = operands.ResolveReference();
            double dy3 = operands.ResolveReference();
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = operands.ResolveReference();
            dy1 = operands.ResolveReference();
            dx2 = operands.ResolveReference();
            dy2 = operands.ResolveReference();
            dx3 = operands.ResolveReference();
            dy3 = operands.ResolveReference();
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            operands.AttachView();
        }

        private void HFlex(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.ResolveReference();
            double dx2 = operands.ResolveReference();
            double dy2 = operands.ResolveReference();
            double dx3 = operands.ResolveReference();
            double dx4 = operands.ResolveReference();
            double dx5 = operands.ResolveReference();
            double dx6 = operands.ResolveReference();
            path.CleanSymbol(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.CleanSymbol(dx4, 0.0, dx5, 0.0, dx6, 0.0);
            operands.AttachView();
        }

        private void Flex1(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.ResolveReference();
            double dy1 = operands.ResolveReference();
            double dx2 = operands.ResolveReference();
            double dy2 = operands.ResolveReference();
            double dx3 = operands.ResolveReference();
            double dy3 = operands.ResolveReference();
            double dx4 = operands.ResolveReference();
            double dy4 = operands.ResolveReference();
            double dx5 = operands.ResolveReference();
            double dy5 = operands.ResolveReference();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double last = operands.ResolveReference();
            double dx6 = 0d;
            double dy6 = 0d;
            if (System.Math.Abs(sumX) > System.Math.Abs(sumY))
            {
                dx6 = last;
            }
            else
            {
                dy6 = last;
            }
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, dy3);
            path.CleanSymbol(dx4, dy4, dx5, dy5, dx6, dy6);
            operands.AttachView();
        }

        private void HFlex1(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            double dx1 = operands.ResolveReference();
            double dy1 = operands.ResolveReference();
            double dx2 = operands.ResolveReference();
            double dy2 = operands.ResolveReference();
            double dx3 = operands.ResolveReference();
            double dx4 = operands.ResolveReference();
            double dx5 = operands.ResolveReference();
            double dy5 = operands.ResolveReference();
            double dx6 = operands.ResolveReference();
            path.CleanSymbol(dx1, dy1, dx2, dy2, dx3, 0d);
            path.CleanSymbol(dx4, 0d, dx5, dy5, dx6, 0d);
            operands.AttachView();
        }

        /// <summary>
        /// Closepath and endchar both end the current subpath through DisconnectServer.
        /// </summary>
        private void ClosePath(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            path.DisconnectServer();
        }

        private void EndChar(TreeNodeTable operands, ExtensibleGraphicPath path)
        {
            path.DisconnectServer();
        }

        /// <summary>
        /// Draws an accented character from two other charstrings. The base runs first,
        /// UpdateToolbar then applies the accent offset, and the accent runs last. Both run at
        /// depth 0 on the same operands and path. The cap of 8 stops accents that are built from
        /// accents from nesting without bound.
        /// </summary>
        private void Seac(TreeNodeTable operands, TreeNodeTable psStack, ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutinesInUse)
        {
            accentDepth++;
            if (accentDepth >= 8)
            {
                return;
            }
            ReadAccentArguments(operands, out var accentCode, out var baseCode, out var accentX, out var accentY);
            // If either code has no charstring, nothing is drawn.
            if (accentCode != null && baseCode != null)
            {
                Execute(baseCode, 0, operands, psStack, path, subroutinesInUse);
                path.UpdateToolbar(accentX, accentY);
                Execute(accentCode, 0, operands, psStack, path, subroutinesInUse);
            }
            accentDepth--;
        }

        /// <summary>
        /// Needs at least four operands; with fewer, both outputs stay null and Seac draws nothing.
        /// Values are taken with ResolveReference and discarded while five or more remain, so five
        /// operands lose one. The four that remain are read as accent x, accent y, base code and
        /// accent code, in that order.
        /// </summary>
        private void ReadAccentArguments(TreeNodeTable operands, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY)
        {
            int accentChar = 0;
            int baseChar = 0;
            accentX = accentY = 0.0;
            accentCode = baseCode = null;
            if (operands.ListVector >= 4)
            {
                while (operands.ListVector >= 5)
                {
                    double discarded = operands.ResolveReference();
                }
                accentX = operands.ResolveReference();
                accentY = operands.ResolveReference();
                baseChar = (int)operands.ResolveReference();
                accentChar = (int)operands.ResolveReference();
                // OrderMenuItem maps each character code to its charstring.
                baseCode = fontProgram.OrderMenuItem(baseChar);
                accentCode = fontProgram.OrderMenuItem(accentChar);
            }
        }

        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// Takes the subroutine index from the operands, fetches the subroutine with JoinConnection
        /// and runs it in a nested Execute. An index already on the call chain is skipped, so
        /// subroutine 5 calling 5 returns at once. The index is removed afterwards so that later
        /// calls to it that are not nested still run. A null subroutine draws nothing.
        /// </summary>
        private void CallSubroutine(int depth, TreeNodeTable operands, TreeNodeTable psStack, ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutinesInUse)
        {
            int index = (int)operands.CloneImage();
            if (subroutinesInUse.ContainsKey(index))
            {
                return;
            }
            subroutinesInUse[index] = index;
            byte[] subroutine = fontProgram.JoinConnection(index);
            if (subroutine != null)
            {
                Execute(subroutine, depth, operands, psStack, path, subroutinesInUse);
            }
            subroutinesInUse.Remove(index);
        }

        /// <summary>
        /// Takes the othersubr number and its argument count from the operands. Numbers without a
        /// case consume only those two values.
        /// </summary>
        private void CallOtherSubroutine(TreeNodeTable operands, TreeNodeTable psStack, ExtensibleGraphicPath path)
        {
            int otherSubroutine = (int)operands.CloneImage();
            double argumentCount = operands.CloneImage();
            switch (otherSubroutine)
            {
            // End of flex: takes end y, end x and one further value. When all seven points are
            // recorded it draws two curves, whose first control point is point 0 plus point 1,
            // with the other points passed as stored. Flex state is then reset, and endY and endX
            // are pushed onto psStack for the Pop operators that follow.
            case 0:
            {
                int endY = (int)operands.CloneImage();
                int endX = (int)operands.CloneImage();
                operands.CloneImage();
                if (flexPointIndex == 7)
                {
                    double referenceX = flexPoints[0].X;
                    double referenceY = flexPoints[0].Y;
                    double x1 = referenceX + flexPoints[1].X;
                    double y1 = referenceY + flexPoints[1].Y;
                    double x2 = flexPoints[2].X;
                    double y2 = flexPoints[2].Y;
                    double x3 = flexPoints[3].X;
                    double y3 = flexPoints[3].Y;
                    path.CleanSymbol(x1, y1, x2, y2, x3, y3);
                    x1 = flexPoints[4].X;
                    y1 = flexPoints[4].Y;
                    x2 = flexPoints[5].X;
                    y2 = flexPoints[5].Y;
                    x3 = flexPoints[6].X;
                    y3 = flexPoints[6].Y;
                    path.CleanSymbol(x1, y1, x2, y2, x3, y3);
                }
                flexActive = false;
                flexPointIndex = 0;
                psStack.ConnectDomain(endY);
                psStack.ConnectDomain(endX);
                break;
            }
            // Starts flex, so later moves are recorded from slot 0.
            case 1:
                flexActive = true;
                flexPointIndex = 0;
                break;
            // Moves to the next flex slot after each recorded move.
            case 2:
                flexPointIndex++;
                break;
            // Pushes 3 so that the Pop which follows returns it to the operands.
            case 3:
                psStack.ConnectDomain(3);
                break;
            }
        }

        /// <summary>
        /// Moves one value from psStack to the operands. An empty psStack yields 0, so the
        /// charstring still finds an operand.
        /// </summary>
        private void Pop(TreeNodeTable operands, TreeNodeTable psStack)
        {
            if (psStack.ListVector > 0)
            {
                double value = psStack.CloneImage();
                operands.ConnectDomain(value);
            }
            else
            {
                operands.ConnectDomain(0d);
            }
        }

        private void And(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            if (first != 0 && second != 0)
            {
                operands.ConnectDomain(1d);
            }
            else
            {
                operands.ConnectDomain(0d);
            }
        }

        private void Or(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            if (first != 0d || second != 0d)
            {
                operands.ConnectDomain(1d);
            }
            else
            {
                operands.ConnectDomain(0d);
            }
        }

        private void Not(TreeNodeTable operands)
        {
            double value = operands.CloneImage();
            if (value != 0)
            {
                operands.ConnectDomain(0d);
            }
            else
            {
                operands.ConnectDomain(1d);
            }
        }

        private void Eq(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            if (first == second)
            {
                operands.ConnectDomain(1d);
            }
            else
            {
                operands.ConnectDomain(0d);
            }
        }

        private void IfElse(TreeNodeTable operands)
        {
            double v2 = operands.CloneImage();
            double v1 = operands.CloneImage();
            double s2 = operands.CloneImage();
            double s1 = operands.CloneImage();
            if (v1 <= v2)
            {
                operands.ConnectDomain(s1);
            }
            else
            {
                operands.ConnectDomain(s2);
            }
        }

        private void Put(TreeNodeTable operands)
        {
            int index = (int)operands.CloneImage();
            double value = operands.CloneImage();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        private void Get(TreeNodeTable operands)
        {
            int index = (int)operands.CloneImage();
            if (index >= 0 && index < transientArray.Length)
            {
                operands.ConnectDomain(transientArray[index]);
            }
        }

        private void Abs(TreeNodeTable operands)
        {
            double value = operands.CloneImage();
            operands.ConnectDomain(System.Math.Abs(value));
        }

        private void Add(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            operands.ConnectDomain(first + second);
        }

        private void Sub(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            operands.ConnectDomain(first - second);
        }

        /// <summary>
        /// Divides the second value taken by the first, so a dividend of 10 and a divisor of 4 give
        /// 2.5. A zero divisor pushes 0 instead of an infinite or NaN result.
        /// </summary>
        private void Div(TreeNodeTable operands)
        {
            double divisor = operands.CloneImage();
            double dividend = operands.CloneImage();
            if (divisor == 0)
            {
                operands.ConnectDomain(0d);
            }
            else
            {
                operands.ConnectDomain(dividend / divisor);
            }
        }

        private void Neg(TreeNodeTable operands)
        {
            double value = operands.CloneImage();
            operands.ConnectDomain(-value);
        }

        private void Random(TreeNodeTable operands)
        {
            System.Random generator = new System.Random();
            double value = (float)generator.NextDouble();
            if (value == 0)
            {
                value = 1;
            }
            operands.ConnectDomain(value);
        }

        private void Mul(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            operands.ConnectDomain(first * second);
        }

        private void Sqrt(TreeNodeTable operands)
        {
            double value = operands.CloneImage();
            if (value < 0)
            {
                value = 0;
            }
            operands.ConnectDomain((float)System.Math.Sqrt(value));
        }

        private void Drop(TreeNodeTable operands)
        {
            operands.CloneImage();
        }

        private void Exch(TreeNodeTable operands)
        {
            double second = operands.CloneImage();
            double first = operands.CloneImage();
            operands.ConnectDomain(second);
            operands.ConnectDomain(first);
        }

        private void Index(TreeNodeTable operands)
        {
            int position = (int)operands.CloneImage();
            if (position < 0 || position >= operands.ListVector)
            {
                position = 0;
            }
            operands.ConnectDomain(operands[operands.ListVector - position - 1]);
        }

        private void Roll(TreeNodeTable operands)
        {
            int shift = (int)operands.CloneImage();
            int count = (int)operands.CloneImage();
            if (count > 0)
            {
                operands.ToggleDrive(count, shift);
            }
        }

        private void Dup(TreeNodeTable operands)
        {
            operands.ConnectDomain(operands.DisconnectServer());
        }
    }
}
