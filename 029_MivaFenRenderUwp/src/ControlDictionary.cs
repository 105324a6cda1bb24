/*
 * Interprets Type 1-style glyph charstrings into outlines. BatchBuildEmulator resets the per-glyph
 * state, fetches the charstring for a glyph index from the font program, and runs Interpret.
 * Interpret decodes operand numbers onto an operand stack and hands each operator byte to a small
 * handler that reads that stack and draws onto an ExtensibleGraphicPath. Subroutine calls and seac
 * composites recurse into Interpret with the same stacks, path and set of in-use subroutines, so
 * nested code continues the caller's state. Flex works as a state machine in fields that persist
 * across those calls: othersubr 1 starts collecting moves into flexPoints, othersubr 2 advances
 * the slot, and othersubr 0 turns seven collected points into two curves and leaves the end point
 * on a second stack for the pop operator. After interpretation the path is scaled by the
 * reciprocal of fontProgram.FreeComponent and stored in the returned glyph definition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps its interpretation state in fields rather than locals, and BatchBuildEmulator resets
    /// that state at the start of each glyph. Two overlapping calls on one instance would therefore
    /// share the subroutine guard, seac depth and flex progress.
    /// </summary>
    internal class ControlDictionary
    {
        /// <summary>
        /// Indices of subroutines currently on the call chain; key and value are both the index.
        /// CallSubr skips any index already present, so a subroutine cannot re-enter itself
        /// directly or through other subroutines.
        /// </summary>
        private Dictionary<int, int> calledSubrs;

        /// <summary>
        /// Nesting level of seac composites; Seac draws nothing once it reaches 8, which bounds
        /// recursion when a component charstring invokes seac again.
        /// </summary>
        private int seacDepth;

        private byte[] workBuffer;

        /// <summary>
        /// Supplies glyph charstrings by glyph index (SelectStub), seac component charstrings by
        /// code (CopyConfig), subroutines by index (PublishBookmark), and the FreeComponent divisor
        /// used to scale the finished path.
        /// </summary>
        private XmlFileManager fontProgram;

        private double[] transientArray;

        /// <summary>
        /// True between othersubr 1 and othersubr 0. While set, the move operators record their
        /// deltas in flexPoints instead of moving the path.
        /// </summary>
        private bool flexActive;

        /// <summary>
        /// The seven relative points of a flex sequence: slot 0 is the reference point, and slots 1
        /// to 6 are the control and end points of the two curves built by othersubr 0.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Slot that the next flex move writes to. Othersubr 2 advances it after each move, and
        /// othersubr 0 draws the curves only when it is exactly 7.
        /// </summary>
        private int flexIndex;

        internal ControlDictionary(XmlFileManager fontProgram)
        {
            this.fontProgram = fontProgram;
            workBuffer = new byte[32];
            transientArray = new double[64];
            flexPoints = new PdfPoint[7];
            calledSubrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline of one glyph into path and returns a definition holding it. Indices
        /// of 256 or more, and glyphs whose charstring lookup returns null, give an empty
        /// definition, and path is not touched in either case.
        /// </summary>
        internal GlyphDefinition BatchBuildEmulator(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            if (glyphIndex >= 256)
            {
                return glyphDefinition;
            }

            byte[] charstring = fontProgram.SelectStub(glyphIndex);
            if (charstring != null)
            {
                // The state fields outlive a single glyph, so they are reset here; otherwise a
                // subroutine guard, seac depth or unfinished flex left by an earlier glyph would
                // change how this one is read.
                calledSubrs.Clear();
                seacDepth = 0;
                flexActive = false;
                flexIndex = 0;
                path.DeleteFile();
                // Fresh stacks for each glyph: the operand stack, and psStack, which carries
                // othersubr results over to the pop operator.
                StreamSerializer stack = new StreamSerializer();
                StreamSerializer psStack = new StreamSerializer();
                Interpret(charstring, 0, stack, psStack, path, calledSubrs);
                // Scales both axes by the reciprocal of fontProgram.FreeComponent, with no offset;
                // with a divisor of 2, a point at (500, 250) becomes (250, 125). The matrix goes
                // to the path only after Interpret has finished drawing.
                PdfMatrix pdfMatrix = new PdfMatrix(1d / fontProgram.FreeComponent, 0d, 0d, 1d / fontProgram.FreeComponent, 0d, 0d);
                path.BatchBuildEmulator(pdfMatrix);
                // The path, read back through SelectSelection after scaling, is the one entry
                // added to the definition.
                glyphDefinition.RegisterContext.Add(path.SelectSelection());
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the charstring one byte at a time, pushing decoded numbers with ReduceDisk and
        /// handing each operator byte to its handler. It normally runs to the end of the array,
        /// because the return, endchar and closepath handlers do not stop the loop. The start value
        /// is only passed on to CallSubr, and widthPending goes by reference to the move handlers.
        /// </summary>
        private void Interpret(byte[] charstring, int start, StreamSerializer stack, StreamSerializer psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            bool widthPending = true;
            int code = 0;
            double value = 0d;

            for (int j = 0; j < charstring.Length; j++)
            {
                code = charstring[j];
                // One-byte numbers: 32 to 246 map to -107 to 107 by subtracting 139, so 139 gives
                // 0 and 240 gives 101.
                if (code >= 32 && code <= 246)
                {
                    value = code - 139;
                    stack.ReduceDisk(value);
                    continue;
                }

                // Two-byte positive numbers, 108 to 1131: lead byte 248 followed by 10 gives 1*256
                // + 10 + 108 = 374. A lead byte with no following byte calls EditFunction and ends
                // this charstring.
                if (code >= 247 && code <= 250)
                {
                    if (j + 1 < charstring.Length)
                    {
                        int next = charstring[j + 1];
                        value = (code - 247) * 256 + next + 108;
                        stack.ReduceDisk(value);
                        j++;
                        continue;
                    }

                    stack.EditFunction();
                    return;
                }

                // Negative counterpart of the range above: lead byte 252 followed by 10 gives
                // -(1*256) - 10 - 108 = -374.
                if (code >= 251 && code <= 254)
                {
                    if (j + 1 < charstring.Length)
                    {
                        int next = charstring[j + 1];
                        value = -(code - 251) * 256 - next - 108;
                        stack.ReduceDisk(value);
                        j++;
                        continue;
                    }

                    stack.EditFunction();
                    return;
                }

                switch (code)
                {
                    // Four-byte big-endian integer assembled in an int, so a first byte of 0x80 or
                    // more gives a negative value; FF FF FF FE gives -2.
                    case 255:
                        if (j + 4 < charstring.Length)
                        {
                            value = (charstring[j + 1] << 24) + (charstring[j + 2] << 16) + (charstring[j + 3] << 8) + charstring[j + 4];
                            stack.ReduceDisk(value);
                            j += 4;
                            continue;
                        }

                        stack.EditFunction();
                        continue;
                    // Two-byte integer read as 16-bit two's complement through the short cast, so
                    // 0xFF 0x38 gives -200.
                    case 28:
                        if (j + 2 < charstring.Length)
                        {
                            value = (short)((charstring[j + 1] << 8) + charstring[j + 2]);
                            stack.ReduceDisk(value);
                            j += 2;
                            continue;
                        }

                        stack.EditFunction();
                        continue;
                    // Stem hints (operators 1, 3 and 18, and escapes 12 1 and 12 2) only take
                    // their operands; no hint affects the outline built here.
                    case 1:
                        HStem(stack);
                        continue;
                    case 3:
                        VStem(stack);
                        continue;
                    case 4:
                        VMoveTo(stack, path, ref widthPending);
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
                    // The subroutine runs through a recursive Interpret on the same stacks and
                    // path, so its drawing and any operands it leaves behind carry on into the
                    // caller.
                    case 10:
                        CallSubr(start, stack, psStack, path, subrsInUse);
                        continue;
                    // Return does nothing, because a subroutine ends when the nested Interpret
                    // reaches the end of its byte array.
                    case 11:
                        Return();
                        continue;
                    // Escape operator: the next byte selects the operation. That byte is skipped
                    // in every case, and subcodes without a case here are ignored.
                    case 12:
                        if (j + 1 < charstring.Length)
                        {
                            switch (charstring[j + 1])
                            {
                                case 1:
                                    VStem3(stack);
                                    break;
                                case 2:
                                    HStem3(stack);
                                    break;
                                case 6:
                                    Seac(stack, psStack, path, subrsInUse);
                                    break;
                                case 7:
                                    Sbw(stack, path);
                                    break;
                                case 12:
                                    Div(stack);
                                    break;
                                case 16:
                                    CallOtherSubr(stack, psStack, path);
                                    break;
                                case 17:
                                    Pop(stack, psStack);
                                    break;
                                case 33:
                                    SetCurrentPoint(stack, path);
                                    break;
                            }

                            j++;
                            continue;
                        }

                        stack.EditFunction();
                        continue;
                    case 13:
                        Hsbw(stack, path);
                        continue;
                    case 14:
                        EndChar(stack, path);
                        continue;
                    // Operator 18 is handled exactly like operator 1.
                    case 18:
                        HStem(stack);
                        continue;
                    case 21:
                        RMoveTo(stack, path, ref widthPending);
                        continue;
                    case 22:
                        HMoveTo(stack, path, ref widthPending);
                        continue;
                    case 30:
                        VHCurveTo(stack, path);
                        continue;
                    case 31:
                        HVCurveTo(stack, path);
                        continue;
                    // Operator bytes with no case, such as 0 or 2, are skipped without touching
                    // the stack.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Takes the two stem operands, then calls EditFunction; no hint data is kept.
        /// </summary>
        private void HStem(StreamSerializer stack)
        {
            stack.AddIcon();
            stack.AddIcon();
            stack.EditFunction();
        }

        /// <summary>
        /// Takes the six operands of a triple stem hint and keeps none of them.
        /// </summary>
        private void HStem3(StreamSerializer stack)
        {
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.EditFunction();
        }

        private void VStem(StreamSerializer stack)
        {
            stack.AddIcon();
            stack.AddIcon();
            stack.EditFunction();
        }

        private void VStem3(StreamSerializer stack)
        {
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.AddIcon();
            stack.EditFunction();
        }

        private int HintMask(StreamSerializer stack, ref int hintCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.HideDockingPane > 0)
            {
                VStem(stack);
            }

            if (hintCount > 0)
            {
                maskBytes = (hintCount - 1) / 8 + 1;
            }

            stack.EditFunction();
            return maskBytes;
        }

        private int CounterMask(StreamSerializer stack, ref int hintCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.HideDockingPane > 0)
            {
                VStem(stack);
            }

            if (hintCount > 0)
            {
                maskBytes = (hintCount - 1) / 8 + 1;
            }

            stack.EditFunction();
            return maskBytes;
        }

        /// <summary>
        /// Takes two operands and draws nothing. After a flex, these are the end coordinates that
        /// Pop moved over from psStack.
        /// </summary>
        private void SetCurrentPoint(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            stack.AddIcon();
            stack.AddIcon();
            stack.EditFunction();
        }

        /// <summary>
        /// Operands are sidebearing x then width. The width comes off first and is dropped, and
        /// (sidebearing x, 0) is passed to path.BuildToolbox.
        /// </summary>
        private void Hsbw(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            stack.AddIcon();
            double sideBearingX = stack.AddIcon();
            path.BuildToolbox(sideBearingX, 0d);
            stack.EditFunction();
        }

        /// <summary>
        /// Operands are sidebearing x, sidebearing y, width x and width y. The two width values
        /// come off first and are dropped, and the sidebearing pair goes to BuildToolbox.
        /// </summary>
        private void Sbw(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            stack.AddIcon();
            stack.AddIcon();
            double sideBearingY = stack.AddIcon();
            double sideBearingX = stack.AddIcon();
            path.BuildToolbox(sideBearingX, sideBearingY);
            stack.EditFunction();
        }

        /// <summary>
        /// Operands are dx then dy, so dy comes off first. During flex the delta goes into the
        /// current slot instead of moving the path. Once the slot index reaches 7, further moves
        /// fall through to an ordinary ListCommand move.
        /// </summary>
        private void RMoveTo(StreamSerializer stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            double dy = stack.AddIcon();
            double dx = stack.AddIcon();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = dx;
                flexPoints[flexIndex].Y = dy;
            }
            else
            {
                path.ListCommand(dx, dy);
            }

            stack.EditFunction();
        }

        /// <summary>
        /// Horizontal form of RMoveTo, with dy fixed at 0 both in the stored flex point and in the
        /// path move.
        /// </summary>
        private void HMoveTo(StreamSerializer stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            double dx = stack.AddIcon();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = (float)dx;
                flexPoints[flexIndex].Y = 0d;
            }
            else
            {
                path.ListCommand(dx, 0d);
            }

            stack.EditFunction();
        }

        /// <summary>
        /// Vertical form of RMoveTo, with dx fixed at 0.
        /// </summary>
        private void VMoveTo(StreamSerializer stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            double dy = stack.AddIcon();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = 0d;
                flexPoints[flexIndex].Y = dy;
            }
            else
            {
                path.ListCommand(0d, dy);
            }

            stack.EditFunction();
        }

        /// <summary>
        /// Relative line with operands dx then dy. Lines always reach the path, even during flex;
        /// only moves are collected.
        /// </summary>
        private void RLineTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dy = stack.AddIcon();
            double dx = stack.AddIcon();
            path.ProcessStream(dx, dy);
            stack.EditFunction();
        }

        private void HLineTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx = stack.AddIcon();
            path.ProcessStream(dx, 0d);
            stack.EditFunction();
        }

        private void VLineTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dy = stack.AddIcon();
            path.ProcessStream(0d, dy);
        }

        /// <summary>
        /// Operands are dx1 dy1 dx2 dy2 dx3 dy3, taken from the last one back, then passed to
        /// TestDrive in charstring order.
        /// </summary>
        private void RRCurveTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.AddIcon();
            double dx3 = stack.AddIcon();
            double dy2 = stack.AddIcon();
            double dx2 = stack.AddIcon();
            double dy1 = stack.AddIcon();
            double dx1 = stack.AddIcon();
            path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.EditFunction();
        }

        private void RCurveLine(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx;
            double dy;
            while (stack.HideDockingPane >= 8)
            {
                double dx1 = stack.BatchBuildEmulator();
                double dy1 = stack.BatchBuildEmulator();
                double dx2 = stack.BatchBuildEmulator();
                double dy2 = stack.BatchBuildEmulator();
                double dx3 = stack.BatchBuildEmulator();
                double dy3 = stack.BatchBuildEmulator();
                path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            dx = stack.BatchBuildEmulator();
            dy = stack.BatchBuildEmulator();
            path.ProcessStream(dx, dy);
            stack.EditFunction();
        }

        private void RLineCurve(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1;
            double dy1;
            double dx2;
            double dy2;
            double dx3;
            double dy3;
            while (stack.HideDockingPane >= 8)
            {
                double dx = stack.BatchBuildEmulator();
                double dy = stack.BatchBuildEmulator();
                path.ProcessStream(dx, dy);
            }

            dx1 = stack.BatchBuildEmulator();
            dy1 = stack.BatchBuildEmulator();
            dx2 = stack.BatchBuildEmulator();
            dy2 = stack.BatchBuildEmulator();
            dx3 = stack.BatchBuildEmulator();
            dy3 = stack.BatchBuildEmulator();
            path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.EditFunction();
        }

        private void VVCurveTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0d;
            if (stack.HideDockingPane % 2 == 1)
            {
                dx1 = stack.BatchBuildEmulator();
            }

            while (stack.HideDockingPane >= 4)
            {
                double dy1 = stack.BatchBuildEmulator();
                double dx2 = stack.BatchBuildEmulator();
                double dy2 = stack.BatchBuildEmulator();
                double dy3 = stack.BatchBuildEmulator();
                path.TestDrive(dx1, dy1, dx2, dy2, 0d, dy3);
                dx1 = 0d;
            }

            stack.EditFunction();
        }

        private void HHCurveTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0d;
            if (stack.HideDockingPane % 2 == 1)
            {
                dy1 = stack.BatchBuildEmulator();
            }

            while (stack.HideDockingPane >= 4)
            {
                double dx1 = stack.BatchBuildEmulator();
                double dx2 = stack.BatchBuildEmulator();
                double dy2 = stack.BatchBuildEmulator();
                double dx3 = stack.BatchBuildEmulator();
                path.TestDrive(dx1, dy1, dx2, dy2, dx3, 0d);
                dy1 = 0d;
            }

            stack.EditFunction();
        }

        /// <summary>
        /// Operands are dy1 dx2 dy2 dx3. The curve starts vertical and ends horizontal, so dx1 and
        /// dy3 are passed as 0.
        /// </summary>
        private void VHCurveTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx3 = stack.AddIcon();
            double dy2 = stack.AddIcon();
            double dx2 = stack.AddIcon();
            double dy1 = stack.AddIcon();
            path.TestDrive(0d, dy1, dx2, dy2, dx3, 0d);
            stack.EditFunction();
        }

        /// <summary>
        /// Operands are dx1 dx2 dy2 dy3. The curve starts horizontal and ends vertical, so dy1 and
        /// dx3 are passed as 0.
        /// </summary>
        private void HVCurveTo(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.AddIcon();
            double dy2 = stack.AddIcon();
            double dx2 = stack.AddIcon();
            double dx1 = stack.AddIcon();
            path.TestDrive(dx1, 0d, dx2, dy2, 0d, dy3);
            stack.EditFunction();
        }

        private void Flex(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.BatchBuildEmulator();
            double dy1 = stack.BatchBuildEmulator();
            double dx2 = stack.BatchBuildEmulator();
            double dy2 = stack.BatchBuildEmulator();
            double dx3 = stack.BatchBuildEmulator();
            double dy3 = stack.BatchBuildEmulator();
            path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.BatchBuildEmulator();
            dy1 = stack.BatchBuildEmulator();
            dx2 = stack.BatchBuildEmulator();
            dy2 = stack.BatchBuildEmulator();
            dx3 = stack.BatchBuildEmulator();
            dy3 = stack.BatchBuildEmulator();
            path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.EditFunction();
        }

        private void HFlex(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.BatchBuildEmulator();
            double dx2 = stack.BatchBuildEmulator();
            double dy2 = stack.BatchBuildEmulator();
            double dx3 = stack.BatchBuildEmulator();
            double dx4 = stack.BatchBuildEmulator();
            double dx5 = stack.BatchBuildEmulator();
            double dx6 = stack.BatchBuildEmulator();
            path.TestDrive(dx1, 0d, dx2, dy2, dx3, 0d);
            path.TestDrive(dx4, 0d, dx5, -dy2, dx6, 0d);
            stack.EditFunction();
        }

        /// <summary>
        /// The sixth point's last operand goes to x or y, whichever total displacement over the
        /// first five points is larger. Sums of x = 10 and y = 3 make it dx6, and the other
        /// coordinate returns to the start.
        /// </summary>
        private void Flex1(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.BatchBuildEmulator();
            double dy1 = stack.BatchBuildEmulator();
            double dx2 = stack.BatchBuildEmulator();
            double dy2 = stack.BatchBuildEmulator();
            double dx3 = stack.BatchBuildEmulator();
            double dy3 = stack.BatchBuildEmulator();
            double dx4 = stack.BatchBuildEmulator();
            double dy4 = stack.BatchBuildEmulator();
            double dx5 = stack.BatchBuildEmulator();
            double dy5 = stack.BatchBuildEmulator();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double last = stack.BatchBuildEmulator();
            double dx6 = 0d;
            double dy6 = 0d;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = last;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = last;
            }

            path.TestDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            path.TestDrive(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.EditFunction();
        }

        private void HFlex1(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.BatchBuildEmulator();
            double dy1 = stack.BatchBuildEmulator();
            double dx2 = stack.BatchBuildEmulator();
            double dy2 = stack.BatchBuildEmulator();
            double dx3 = stack.BatchBuildEmulator();
            double dx4 = stack.BatchBuildEmulator();
            double dx5 = stack.BatchBuildEmulator();
            double dy5 = stack.BatchBuildEmulator();
            double dx6 = stack.BatchBuildEmulator();
            path.TestDrive(dx1, dy1, dx2, dy2, dx3, 0d);
            path.TestDrive(dx4, 0d, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.EditFunction();
        }

        /// <summary>
        /// Closepath and endchar both call path.RegisterStub; neither one stops Interpret's loop.
        /// </summary>
        private void ClosePath(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            path.RegisterStub();
        }

        private void EndChar(StreamSerializer stack, ExtensibleGraphicPath path)
        {
            path.RegisterStub();
        }

        /// <summary>
        /// Draws a composite glyph: the base charstring first, then path.ReplaceSolution with the
        /// accent offset, then the accent charstring, all on the same stacks and path. Nothing is
        /// drawn from the eighth nesting level on, or when either component lookup returns null.
        /// </summary>
        private void Seac(StreamSerializer stack, StreamSerializer psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            seacDepth++;
            if (seacDepth >= 8)
            {
                return;
            }

            byte[] accentCharstring;
            byte[] baseCharstring;
            double accentX;
            double accentY;
            ReadSeacArguments(stack, out accentCharstring, out baseCharstring, out accentX, out accentY);
            if (accentCharstring != null && baseCharstring != null)
            {
                Interpret(baseCharstring, 0, stack, psStack, path, subrsInUse);
                path.ReplaceSolution(accentX, accentY);
                Interpret(accentCharstring, 0, stack, psStack, path, subrsInUse);
            }

            seacDepth--;
        }

        /// <summary>
        /// Seac operands are asb adx ady bchar achar. With fewer than four values on the stack
        /// nothing is read, and both charstrings stay null. While five or more remain, one is
        /// removed through BatchBuildEmulator, and the next four are read as accent x, accent y,
        /// base code and accent code. A stack of 0 200 300 65 194 drops the 0 and gives an offset
        /// of (200, 300) with codes 65 and 194. The codes are truncated to int and looked up
        /// through CopyConfig, not SelectStub.
        /// </summary>
        private void ReadSeacArguments(StreamSerializer stack, out byte[] accentCharstring, out byte[] baseCharstring, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentX = accentY = 0d;
            accentCharstring = baseCharstring = null;
            if (stack.HideDockingPane >= 4)
            {
                while (stack.HideDockingPane >= 5)
                {
                    stack.BatchBuildEmulator();
                }

                accentX = stack.BatchBuildEmulator();
                accentY = stack.BatchBuildEmulator();
                baseCode = (int)stack.BatchBuildEmulator();
                accentCode = (int)stack.BatchBuildEmulator();
                baseCharstring = fontProgram.CopyConfig(baseCode);
                accentCharstring = fontProgram.CopyConfig(accentCode);
            }
        }

        private void Return()
        {
        }

        /// <summary>
        /// The index is taken from the operand stack and truncated to int. It is marked in use only
        /// while the nested Interpret runs, so the same subroutine can be called again afterwards
        /// but not from inside itself. If subr 5 calls subr 7 and subr 7 calls 5, that inner call
        /// is skipped, with its index already consumed. A null subroutine draws nothing.
        /// </summary>
        private void CallSubr(int start, StreamSerializer stack, StreamSerializer psStack, ExtensibleGraphicPath path, Dictionary<int, int> subrsInUse)
        {
            int subrIndex = (int)stack.AddIcon();
            if (subrsInUse.ContainsKey(subrIndex))
            {
                return;
            }

            subrsInUse[subrIndex] = subrIndex;
            byte[] subr = fontProgram.PublishBookmark(subrIndex);
            if (subr != null)
            {
                Interpret(subr, start, stack, psStack, path, subrsInUse);
            }

            subrsInUse.Remove(subrIndex);
        }

        /// <summary>
        /// Takes the othersubr number and then one more value, the argument count, which is not
        /// used. Numbers other than 0 to 3 return at once and leave any arguments on the operand
        /// stack.
        /// </summary>
        private void CallOtherSubr(StreamSerializer stack, StreamSerializer psStack, ExtensibleGraphicPath path)
        {
            int otherSubr = (int)stack.AddIcon();
            stack.AddIcon();
            switch (otherSubr)
            {
                default:
                    return;
                // Ends flex by taking end y, end x and one discarded value. Curves are drawn only
                // if all seven points were collected. The first curve's first control point is the
                // reference point plus point 1; every other point goes to TestDrive exactly as
                // stored. The flex state is cleared either way. End y and then end x are pushed to
                // psStack, so the following pop operators return end x first, then end y.
                case 0:
                    int endY = (int)stack.AddIcon();
                    int endX = (int)stack.AddIcon();
                    stack.AddIcon();
                    if (flexIndex == 7)
                    {
                        double referenceX = flexPoints[0].X;
                        double referenceY = flexPoints[0].Y;
                        double x1 = referenceX + flexPoints[1].X;
                        double y1 = referenceY + flexPoints[1].Y;
                        double x2 = flexPoints[2].X;
                        double y2 = flexPoints[2].Y;
                        double x3 = flexPoints[3].X;
                        double y3 = flexPoints[3].Y;
                        path.TestDrive(x1, y1, x2, y2, x3, y3);
                        x1 = flexPoints[4].X;
                        y1 = flexPoints[4].Y;
                        x2 = flexPoints[5].X;
                        y2 = flexPoints[5].Y;
                        x3 = flexPoints[6].X;
                        y3 = flexPoints[6].Y;
                        path.TestDrive(x1, y1, x2, y2, x3, y3);
                    }

                    flexActive = false;
                    flexIndex = 0;
                    psStack.ReduceDisk(endY);
                    psStack.ReduceDisk(endX);
                    return;
                // Starts flex collection at slot 0; from here on, move operators fill flexPoints.
                case 1:
                    flexActive = true;
                    flexIndex = 0;
                    return;
                // Advances to the next slot; a flex sequence issues this after each collected
                // move.
                case 2:
                    flexIndex++;
                    return;
                // Pushes the constant 3 onto psStack for the next pop to return.
                case 3:
                    psStack.ReduceDisk(3d);
                    return;
            }
        }

        /// <summary>
        /// Moves the top of psStack onto the operand stack. When psStack is empty it pushes 0
        /// instead, so the operators that follow still find a value.
        /// </summary>
        private void Pop(StreamSerializer stack, StreamSerializer psStack)
        {
            if (psStack.HideDockingPane > 0)
            {
                double value = psStack.AddIcon();
                stack.ReduceDisk(value);
                return;
            }

            stack.ReduceDisk(0d);
        }

        private void And(StreamSerializer stack)
        {
            double first = stack.AddIcon();
            if (stack.AddIcon() != 0d && first != 0d)
            {
                stack.ReduceDisk(1d);
                return;
            }

            stack.ReduceDisk(0d);
        }

        private void Or(StreamSerializer stack)
        {
            double first = stack.AddIcon();
            if (stack.AddIcon() != 0d || first != 0d)
            {
                stack.ReduceDisk(1d);
                return;
            }

            stack.ReduceDisk(0d);
        }

        private void Not(StreamSerializer stack)
        {
            if (stack.AddIcon() != 0d)
            {
                stack.ReduceDisk(0d);
                return;
            }

            stack.ReduceDisk(1d);
        }

        private void Eq(StreamSerializer stack)
        {
            double first = stack.AddIcon();
            if (stack.AddIcon() == first)
            {
                stack.ReduceDisk(1d);
                return;
            }

            stack.ReduceDisk(0d);
        }

        private void IfElse(StreamSerializer stack)
        {
            double v2 = stack.AddIcon();
            double v1 = stack.AddIcon();
            double s2 = stack.AddIcon();
            double s1 = stack.AddIcon();
            if (v1 <= v2)
            {
                stack.ReduceDisk(s1);
                return;
            }

            stack.ReduceDisk(s2);
        }

        private void Put(StreamSerializer stack)
        {
            int index = (int)stack.AddIcon();
            double value = stack.AddIcon();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        private void Get(StreamSerializer stack)
        {
            int index = (int)stack.AddIcon();
            if (index >= 0 && index < transientArray.Length)
            {
                stack.ReduceDisk(transientArray[index]);
            }
        }

        private void Abs(StreamSerializer stack)
        {
            double value = stack.AddIcon();
            stack.ReduceDisk(Math.Abs(value));
        }

        private void Add(StreamSerializer stack)
        {
            double second = stack.AddIcon();
            double first = stack.AddIcon();
            stack.ReduceDisk(first + second);
        }

        private void Sub(StreamSerializer stack)
        {
            double second = stack.AddIcon();
            double first = stack.AddIcon();
            stack.ReduceDisk(first - second);
        }

        /// <summary>
        /// Operands are dividend then divisor, and the divisor comes off first: 7 2 div leaves 3.5.
        /// A zero divisor pushes 0 instead of an infinity, so 7 0 div leaves 0.
        /// </summary>
        private void Div(StreamSerializer stack)
        {
            double divisor = stack.AddIcon();
            double dividend = stack.AddIcon();
            if (divisor == 0d)
            {
                stack.ReduceDisk(0d);
                return;
            }

            stack.ReduceDisk(dividend / divisor);
        }

        private void Neg(StreamSerializer stack)
        {
            double value = stack.AddIcon();
            stack.ReduceDisk(-value);
        }

        private void Random(StreamSerializer stack)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0d)
            {
                value = 1d;
            }

            stack.ReduceDisk(value);
        }

        private void Mul(StreamSerializer stack)
        {
            double second = stack.AddIcon();
            double first = stack.AddIcon();
            stack.ReduceDisk(first * second);
        }

        private void Sqrt(StreamSerializer stack)
        {
            double value = stack.AddIcon();
            if (value < 0d)
            {
                value = 0d;
            }

            stack.ReduceDisk((float)Math.Sqrt(value));
        }

        private void Drop(StreamSerializer stack)
        {
            stack.AddIcon();
        }

        private void Exch(StreamSerializer stack)
        {
            double second = stack.AddIcon();
            double first = stack.AddIcon();
            stack.ReduceDisk(second);
            stack.ReduceDisk(first);
        }

        private void Index(StreamSerializer stack)
        {
            int index = (int)stack.AddIcon();
            if (index < 0 || index >= stack.HideDockingPane)
            {
                index = 0;
            }

            stack.ReduceDisk(stack[stack.HideDockingPane - index - 1]);
        }

        private void Roll(StreamSerializer stack)
        {
            int shift = (int)stack.AddIcon();
            int count = (int)stack.AddIcon();
            if (count > 0)
            {
                stack.ViewPartition(count, shift);
            }
        }

        private void Dup(StreamSerializer stack)
        {
            stack.ReduceDisk(stack.RegisterStub());
        }
    }
}
