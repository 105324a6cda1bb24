/*
 * Turns one character code into a glyph outline by running the font's byte-encoded drawing program
 * for that code against a path object. DisposeMethod is the entry point: it resets the per-glyph
 * state, has Interpret walk the bytes, and then scales the finished path by the inverse of the
 * font's SearchPackage value. Interpret decodes numeric operands, hands them to an operand
 * ActivityConverter, and dispatches each operator byte to a private method that reads its operands
 * back and draws onto the path. Subroutine calls and accented-character composition re-enter
 * Interpret on other byte arrays with the same two ActivityConverter instances, so operands and
 * results flow across those calls. The flex fields and the transient array are instance state, so
 * one DriveStack should not interpret two glyphs at once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class DriveStack
    {
        /// <summary>
        /// Subroutine indices currently being interpreted, keyed and valued by the index.
        /// CallSubroutine adds an index before running it and removes it afterwards, so a
        /// subroutine that calls itself, directly or through others, is skipped instead of
        /// recursing.
        /// </summary>
        private Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Nesting count of accented-character composition. It is reset to zero for each glyph, and
        /// AccentedCharacter stops composing once it reaches 8.
        /// </summary>
        private int seacDepth;
        private byte[] scratchBuffer;
        /// <summary>
        /// Source of the glyph, subroutine and accent-component byte arrays, and of the
        /// SearchPackage divisor used to scale the finished path.
        /// </summary>
        private FormStack font;

        /// <summary>
        /// Storage for StoreTransient and LoadTransient, 64 slots indexed from 0. Indices outside
        /// 0..63 are ignored by both methods.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// Set by other-subroutine 1 and cleared by other-subroutine 0. While set, the three move
        /// operators record their deltas in flexPoints instead of moving the path.
        /// </summary>
        private bool inFlex;

        /// <summary>
        /// Seven deltas collected during a flex sequence. Other-subroutine 0 turns them into two
        /// curves.
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Slot that the next move operator writes during a flex sequence. The move operators do
        /// not advance it; only other-subroutine 2 increments it, so each recorded point needs a
        /// move followed by that call.
        /// </summary>
        private int flexPointCount;

        /// <summary>
        /// The font must be non-null, because every glyph, subroutine and accent lookup and the
        /// final scaling read from it.
        /// </summary>
        internal DriveStack(FormStack font)
        {
            this.font = font;
            this.scratchBuffer = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new PdfPoint[7];
            this.activeSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for codes of 256 or more and for codes whose byte array
        /// is null. Otherwise the outline is drawn into the caller's path, which is then scaled and
        /// added to the glyph's CloneDirectory.
        /// </summary>
        internal GlyphDefinition DisposeMethod(int glyphCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            if (glyphCode >= 256)
            {
                return glyph;
            }
            // The drawing program for the code. A null result is treated as a glyph with nothing
            // to draw.
            byte[] charString = this.font.GenerateToolbar(glyphCode);
            if (charString != null)
            {
                // Clears state left by a previous glyph, including one whose program stopped
                // partway through a subroutine or a flex sequence, so it cannot affect this glyph.
                this.activeSubroutines.Clear();
                this.seacDepth = 0;
                this.inFlex = false;
                this.flexPointCount = 0;
                path.ResolveActivity();
                // Two separate stacks. The first receives the decoded operands. The second carries
                // results from CallOtherSubroutine to PopOtherResult, so those results are not
                // mixed with drawing operands.
                ActivityConverter stack = new ActivityConverter();
                ActivityConverter psStack = new ActivityConverter();
                // Starts at depth 0. Subroutine and accent calls re-enter Interpret with the same
                // stacks and path.
                this.Interpret(charString, 0, stack, psStack, path, this.activeSubroutines);
                // Scales both axes by 1 / SearchPackage without translation. For example, with a
                // SearchPackage of 1000, a point 500 units out becomes 0.5.
                PdfMatrix scale = new PdfMatrix((1.0 / this.font.SearchPackage), 0, 0, (1.0 / this.font.SearchPackage), 0, 0);
                path.SelectTreeNode(scale);
                glyph.CloneDirectory.Add(path.Enable());
            }
            return glyph;
        }

        /// <summary>
        /// Decodes charString byte by byte. Each number is passed to stack.ListPage, and each
        /// operator byte calls its handler. Bytes that encode a number or an escaped operator
        /// advance i past the extra bytes they use, so the loop never reads them as operators. A
        /// number truncated at the end of the array clears the stack; for the 247–254 forms it also
        /// ends this call.
        /// </summary>
        private void Interpret(byte[] charString, int depth, ActivityConverter stack, ActivityConverter psStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
        {
            bool firstMove = true;
            int opCode = 0;
            double value = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                opCode = charString[i];
                // Single-byte number. The value is the byte minus 139, so 32 gives -107, 139 gives
                // 0 and 246 gives 107.
                if (opCode >= 32 && opCode <= 246)
                {
                    value = opCode - 139;
                    stack.ListPage(value);
                }
                else
                {
                    // Positive two-byte number. For example, 247 followed by 0 gives 108, and 250
                    // followed by 255 gives 3*256 + 255 + 108 = 1131.
                    if (opCode >= 247 && opCode <= 250)
                    {
                        if ((i + 1) < charString.Length)
                        {
                            int nextByte = charString[i + 1];
                            value = ((opCode - 247) * 256) + nextByte + 108;
                            stack.ListPage(value);
                            i++;
                            continue;
                        }
                        else
                        {
                            // The second byte is missing. The stack is cleared and the rest of
                            // this array is abandoned.
                            stack.UncheckNode();
                            return;
                        }
                    }
                    else
                    {
                        // Negative two-byte number, the mirror of the positive form. For example,
                        // 251 followed by 0 gives -108, and 254 followed by 255 gives -1131.
                        if (opCode >= 251 && opCode <= 254)
                        {
                            if ((i + 1) < charString.Length)
                            {
                                int nextByte = charString[i + 1];
                                value = (-(opCode - 251) * 256) - nextByte - 108;
                                stack.ListPage(value);
                                i++;
                                continue;
                            }
                            else
                            {
                                stack.UncheckNode();
                                return;
                            }
                        }
                        // At this point opCode is 0–31 or 255.
                        switch (opCode)
                        {
                            // These operator bytes carry no operands and are skipped without
                            // touching the stack or the path.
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
                                {
                                    continue;
                                }
                            default:
                                {
                                    // Five-byte number. The next four bytes form a big-endian
                                    // 32-bit signed integer, so 00 00 01 00 gives 256. A lead byte
                                    // of 128 or more gives a negative result through the int
                                    // shift.
                                    if (opCode == 255)
                                    {
                                        if ((i + 4) < charString.Length)
                                        {
                                            value = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                                        }
                                        else
                                        {
                                            // Fewer than four bytes follow. The stack is cleared,
                                            // but unlike the two-byte forms the loop goes on with
                                            // the next byte.
                                            stack.UncheckNode();
                                            continue;
                                        }
                                        stack.ListPage(value);
                                        i += 4;
                                        continue;
                                    }
                                    else
                                    {
                                        // Three-byte number. The next two bytes form a big-endian
                                        // value cast to short, so FF FE gives -2 and 01 00 gives
                                        // 256.
                                        if (opCode == 28)
                                        {
                                            if ((i + 2) < charString.Length)
                                            {
                                                value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                                stack.ListPage(value);
                                                i += 2;
                                                continue;
                                            }
                                            else
                                            {
                                                stack.UncheckNode();
                                                continue;
                                            }
                                        }
                                        else
                                        {
                                            // Stem hints (1, 3, 18 and the escaped 1 and 2) only
                                            // consume and clear their operands; they do not touch
                                            // the path.
                                            if (opCode == 1)
                                            {
                                                this.HorizontalStem(stack);
                                                continue;
                                            }
                                            else
                                            {
                                                if (opCode == 3)
                                                {
                                                    this.VerticalStem(stack);
                                                    continue;
                                                }
                                                else
                                                {
                                                    if (opCode == 4)
                                                    {
                                                        this.VerticalMoveTo(stack, path, ref firstMove);
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        if (opCode == 5)
                                                        {
                                                            this.RelativeLineTo(stack, path);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            if (opCode == 6)
                                                            {
                                                                this.HorizontalLineTo(stack, path);
                                                                continue;
                                                            }
                                                            else
                                                            {
                                                                if (opCode == 7)
                                                                {
                                                                    this.VerticalLineTo(stack, path);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    if (opCode == 8)
                                                                    {
                                                                        this.RelativeCurveTo(stack, path);
                                                                        continue;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (opCode == 9)
                                                                        {
                                                                            this.ClosePath(stack, path);
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (opCode == 10)
                                                                            {
                                                                                // The subroutine runs on the same stacks at the same
                                                                                // depth, so it can consume operands pushed here and
                                                                                // leave results for the operators that follow.
                                                                                this.CallSubroutine(depth, stack, psStack, path, activeCalls);
                                                                                continue;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (opCode == 11)
                                                                                {
                                                                                    this.ReturnFromSubroutine();
                                                                                    continue;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Escaped operator. The byte after 12 selects the
                                                                                    // handler. That byte is skipped even when it matches
                                                                                    // no case, so an unknown escape does nothing.
                                                                                    if (opCode == 12)
                                                                                    {
                                                                                        if ((i + 1) < charString.Length)
                                                                                        {
                                                                                            switch (charString[i + 1])
                                                                                            {
                                                                                                case 1:
                                                                                                    this.VerticalStem3(stack);
                                                                                                    break;
                                                                                                case 2:
                                                                                                    this.HorizontalStem3(stack);
                                                                                                    break;
                                                                                                case 6:
                                                                                                    this.AccentedCharacter(stack, psStack, path, activeCalls);
                                                                                                    break;
                                                                                                case 7:
                                                                                                    this.SideBearingWidth(stack, path);
                                                                                                    break;
                                                                                                case 12:
                                                                                                    this.Divide(stack);
                                                                                                    break;
                                                                                                case 16:
                                                                                                    this.CallOtherSubroutine(stack, psStack, path);
                                                                                                    break;
                                                                                                case 17:
                                                                                                    this.PopOtherResult(stack, psStack);
                                                                                                    break;
                                                                                                case 33:
                                                                                                    this.SetCurrentPoint(stack, path);
                                                                                                    break;
                                                                                            }
                                                                                            i++;
                                                                                            continue;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // A 12 at the very end has no selector byte. The
                                                                                            // stack is cleared and the loop ends at the next
                                                                                            // check.
                                                                                            stack.UncheckNode();
                                                                                            continue;
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if (opCode == 13)
                                                                                        {
                                                                                            this.HorizontalSideBearingWidth(stack, path);
                                                                                            continue;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if (opCode == 14)
                                                                                            {
                                                                                                this.EndCharacter(stack, path);
                                                                                                continue;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (opCode == 18)
                                                                                                {
                                                                                                    this.HorizontalStem(stack);
                                                                                                    continue;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if (opCode == 21)
                                                                                                    {
                                                                                                        this.RelativeMoveTo(stack, path, ref firstMove);
                                                                                                        continue;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if (opCode == 22)
                                                                                                        {
                                                                                                            this.HorizontalMoveTo(stack, path, ref firstMove);
                                                                                                            continue;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if (opCode == 30)
                                                                                                            {
                                                                                                                this.VerticalHorizontalCurveTo(stack, path);
                                                                                                                continue;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if (opCode == 31)
                                                                                                                {
                                                                                                                    this.HorizontalVerticalCurveTo(stack, path);
                                                                                                                    continue;
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached for any byte that no branch handles, such as 0. It is
                                // ignored and decoding continues.
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads a stem's two values and then clears the stack, so no operand is left for the next
        /// operator. Nothing is recorded from them.
        /// </summary>
        private void HorizontalStem(ActivityConverter stack)
        {
            double height = stack.DisposeMethod();
            double position = stack.DisposeMethod();
            stack.UncheckNode();
        }

        /// <summary>
        /// Reads six stem values, the second of which is read and dropped, and then clears the
        /// stack. Nothing reaches the path.
        /// </summary>
        private void HorizontalStem3(ActivityConverter stack)
        {
            double height2 = stack.DisposeMethod();
            stack.DisposeMethod();
            double height1 = stack.DisposeMethod();
            double position1 = stack.DisposeMethod();
            double height0 = stack.DisposeMethod();
            double position0 = stack.DisposeMethod();
            stack.UncheckNode();
        }

        /// <summary>
        /// Same as HorizontalStem but for the other axis: two values read, stack cleared, no
        /// drawing.
        /// </summary>
        private void VerticalStem(ActivityConverter stack)
        {
            double width = stack.DisposeMethod();
            double position = stack.DisposeMethod();
            stack.UncheckNode();
        }

        /// <summary>
        /// Six values read, three of them dropped as read, then the stack is cleared. No hint is
        /// stored.
        /// </summary>
        private void VerticalStem3(ActivityConverter stack)
        {
            double width2 = stack.DisposeMethod();
            stack.DisposeMethod();
            double width1 = stack.DisposeMethod();
            double position1 = stack.DisposeMethod();
            stack.DisposeMethod();
            double position0 = stack.DisposeMethod();
            stack.UncheckNode();
        }

        /// <summary>
        /// Consumes any pending stem operands through VerticalStem. It then returns the number of
        /// mask bytes needed for hintCount hints, at one bit per hint: 9 hints give (9 - 1) / 8 + 1
        /// = 2 bytes, 8 hints give 1, and 0 gives 0. Neither hintCount nor firstMove is changed.
        /// </summary>
        private int HintMask(ActivityConverter stack, ref int hintCount, ref bool firstMove)
        {
            int maskByteCount = 0;
            if (stack.AddOutline > 0)
            {
                this.VerticalStem(stack);
            }
            if (hintCount > 0)
            {
                maskByteCount = (hintCount - 1) / 8 + 1;
            }
            stack.UncheckNode();
            return maskByteCount;
        }

        /// <summary>
        /// Same calculation as HintMask: stem operands are consumed, the byte count is (hintCount -
        /// 1) / 8 + 1 for a positive hintCount, and the stack is cleared.
        /// </summary>
        private int CounterMask(ActivityConverter stack, ref int hintCount, ref bool firstMove)
        {
            int maskByteCount = 0;
            if (stack.AddOutline > 0)
            {
                this.VerticalStem(stack);
            }
            if (hintCount > 0)
            {
                maskByteCount = (hintCount - 1) / 8 + 1;
            }
            stack.UncheckNode();
            return maskByteCount;
        }

        /// <summary>
        /// Reads two values and clears the stack without changing the path, so the current point is
        /// left where the preceding operators put it.
        /// </summary>
        private void SetCurrentPoint(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double y = stack.DisposeMethod();
            stack.DisposeMethod();
            stack.UncheckNode();
        }

        /// <summary>
        /// The first value DisposeMethod returns is taken as the width and the second as the
        /// side-bearing x. Only the side bearing is used: the path is started at (sideBearingX, 0)
        /// through NavigateLine.
        /// </summary>
        private void HorizontalSideBearingWidth(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double width = stack.DisposeMethod();
            double sideBearingX = stack.DisposeMethod();
            path.NavigateLine(sideBearingX, 0);
            stack.UncheckNode();
        }

        /// <summary>
        /// Four values are read. The first two are dropped, the third is the side-bearing y and the
        /// fourth the side-bearing x, and the path is started at that point.
        /// </summary>
        private void SideBearingWidth(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            stack.DisposeMethod();
            stack.DisposeMethod();
            double sideBearingY = stack.DisposeMethod();
            double sideBearingX = stack.DisposeMethod();
            path.NavigateLine(sideBearingX, sideBearingY);
            stack.UncheckNode();
        }

        /// <summary>
        /// The first value read is dy and the second dx. During a flex sequence with a free slot
        /// (0–6), the pair goes into flexPoints[flexPointCount] and the path is not moved.
        /// Otherwise, including when the slot index is already 7, TestAction applies the move.
        /// </summary>
        private void RelativeMoveTo(ActivityConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dy = stack.DisposeMethod();
            double dx = stack.DisposeMethod();
            if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
            {
                this.flexPoints[this.flexPointCount] = new PdfPoint();
                this.flexPoints[this.flexPointCount].X = dx;
                this.flexPoints[this.flexPointCount].Y = dy;
            }
            else
            {
                path.TestAction(dx, dy);
            }
            stack.UncheckNode();
        }

        /// <summary>
        /// Horizontal form of RelativeMoveTo. It reads one value as dx and uses 0 for dy, both when
        /// recording a flex point and when moving.
        /// </summary>
        private void HorizontalMoveTo(ActivityConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dx = stack.DisposeMethod();
            if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
            {
                this.flexPoints[this.flexPointCount] = new PdfPoint();
                this.flexPoints[this.flexPointCount].X = (float)dx;
                this.flexPoints[this.flexPointCount].Y = 0;
            }
            else
            {
                path.TestAction(dx, 0);
            }
            stack.UncheckNode();
        }

        /// <summary>
        /// Vertical form of RelativeMoveTo. It reads one value as dy and uses 0 for dx.
        /// </summary>
        private void VerticalMoveTo(ActivityConverter stack, ExtensibleGraphicPath path, ref bool firstMove)
        {
            double dy = stack.DisposeMethod();
            if (this.inFlex && this.flexPointCount >= 0 && this.flexPointCount < 7)
            {
                this.flexPoints[this.flexPointCount] = new PdfPoint();
                this.flexPoints[this.flexPointCount].X = 0;
                this.flexPoints[this.flexPointCount].Y = dy;
            }
            else
            {
                path.TestAction(0, dy);
            }
            stack.UncheckNode();
        }

        /// <summary>
        /// The first value read is dy and the second dx. NavigatePage draws the segment and the
        /// stack is then cleared.
        /// </summary>
        private void RelativeLineTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dy = stack.DisposeMethod();
            double dx = stack.DisposeMethod();
            path.NavigatePage(dx, dy);
            stack.UncheckNode();
        }

        /// <summary>
        /// One value is read as dx and a horizontal segment is drawn with dy 0.
        /// </summary>
        private void HorizontalLineTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx = stack.DisposeMethod();
            path.NavigatePage(dx, 0);
            stack.UncheckNode();
        }

        /// <summary>
        /// One value is read as dy and a vertical segment is drawn with dx 0. No clear follows, so
        /// any operands below it stay on the stack.
        /// </summary>
        private void VerticalLineTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dy = stack.DisposeMethod();
            path.NavigatePage(0, dy);
        }

        /// <summary>
        /// Six values are read in reverse order (dy3 first, dx1 last), so the curve receives them
        /// in the order they were pushed.
        /// </summary>
        private void RelativeCurveTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.DisposeMethod();
            double dx3 = stack.DisposeMethod();
            double dy2 = stack.DisposeMethod();
            double dx2 = stack.DisposeMethod();
            double dy1 = stack.DisposeMethod();
            double dx1 = stack.DisposeMethod();
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.UncheckNode();
        }

        /// <summary>
        /// Takes operands through SelectTreeNode in argument order. It draws one curve per six
        /// values while at least eight remain, then one line from the last two. For example, 14
        /// values give two curves and a line, and 8 give one curve and a line.
        /// </summary>
        private void RelativeCurveLine(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            while (stack.AddOutline >= 8)
            {
                double dx1 = stack.SelectTreeNode();
                double dy1 = stack.SelectTreeNode();
                double dx2 = stack.SelectTreeNode();
                double dy2 = stack.SelectTreeNode();
                double dx3 = stack.SelectTreeNode();
                double dy3 = stack.SelectTreeNode();
                path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx = stack.SelectTreeNode();
            double dy = stack.SelectTreeNode();
            path.NavigatePage(dx, dy);
            stack.UncheckNode();
        }

        /// <summary>
        /// The counterpart of RelativeCurveLine. It draws a line per two values while at least
        /// eight remain, then one curve from the last six. For example, 10 values give two lines
        /// and a curve.
        /// </summary>
        private void RelativeLineCurve(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            while (stack.AddOutline >= 8)
            {
                double dx = stack.SelectTreeNode();
                double dy = stack.SelectTreeNode();
                path.NavigatePage(dx, dy);
            }
            double dx1 = stack.SelectTreeNode();
            double dy1 = stack.SelectTreeNode();
            double dx2 = stack.SelectTreeNode();
            double dy2 = stack.SelectTreeNode();
            double dx3 = stack.SelectTreeNode();
            double dy3 = stack.SelectTreeNode();
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.UncheckNode();
        }

        /// <summary>
        /// An odd operand count means the first value is dx1 for the first curve only; later curves
        /// start with dx1 = 0. Each group of four values (dy1, dx2, dy2, dy3) makes a curve with
        /// dx3 = 0, so 5 values give one curve with dx1 set.
        /// </summary>
        private void VerticalVerticalCurveTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            if (stack.AddOutline % 2 == 1)
            {
                dx1 = stack.SelectTreeNode();
            }
            while (stack.AddOutline >= 4)
            {
                double dy1 = stack.SelectTreeNode();
                double dx2 = stack.SelectTreeNode();
                double dy2 = stack.SelectTreeNode();
                double dy3 = stack.SelectTreeNode();
                path.AttachConfig(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            stack.UncheckNode();
        }

        /// <summary>
        /// Mirror of VerticalVerticalCurveTo. An odd count supplies dy1 for the first curve, and
        /// each group of four (dx1, dx2, dy2, dx3) makes a curve ending with dy3 = 0.
        /// </summary>
        private void HorizontalHorizontalCurveTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            if (stack.AddOutline % 2 == 1)
            {
                dy1 = stack.SelectTreeNode();
            }
            while (stack.AddOutline >= 4)
            {
                double dx1 = stack.SelectTreeNode();
                double dx2 = stack.SelectTreeNode();
                double dy2 = stack.SelectTreeNode();
                double dx3 = stack.SelectTreeNode();
                path.AttachConfig(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            stack.UncheckNode();
        }

        /// <summary>
        /// Four values are read in reverse order. The curve starts vertically (dx1 = 0) and ends
        /// horizontally (dy3 = 0).
        /// </summary>
        private void VerticalHorizontalCurveTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx3 = stack.DisposeMethod();
            double dy2 = stack.DisposeMethod();
            double dx2 = stack.DisposeMethod();
            double dy1 = stack.DisposeMethod();
            path.AttachConfig(0, dy1, dx2, dy2, dx3, 0);
            stack.UncheckNode();
        }

        /// <summary>
        /// Four values are read in reverse order. The curve starts horizontally (dy1 = 0) and ends
        /// vertically (dx3 = 0).
        /// </summary>
        private void HorizontalVerticalCurveTo(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.DisposeMethod();
            double dy2 = stack.DisposeMethod();
            double dx2 = stack.DisposeMethod();
            double dx1 = stack.DisposeMethod();
            path.AttachConfig(dx1, 0, dx2, dy2, 0, dy3);
            stack.UncheckNode();
        }

        /// <summary>
        /// Twelve values are taken in argument order through SelectTreeNode and drawn as two
        /// consecutive six-value curves.
        /// </summary>
        private void Flex(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SelectTreeNode();
            double dy1 = stack.SelectTreeNode();
            double dx2 = stack.SelectTreeNode();
            double dy2 = stack.SelectTreeNode();
            double dx3 = stack.SelectTreeNode();
            double dy3 = stack.SelectTreeNode();
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.SelectTreeNode();
            dy1 = stack.SelectTreeNode();
            dx2 = stack.SelectTreeNode();
            dy2 = stack.SelectTreeNode();
            dx3 = stack.SelectTreeNode();
            dy3 = stack.SelectTreeNode();
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.UncheckNode();
        }

        /// <summary>
        /// Seven values in argument order. The first curve uses dy2 as its only vertical delta; the
        /// second curve is drawn with every vertical delta set to 0.
        /// </summary>
        private void HorizontalFlex(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SelectTreeNode();
            double dx2 = stack.SelectTreeNode();
            double dy2 = stack.SelectTreeNode();
            double dx3 = stack.SelectTreeNode();
            double dx4 = stack.SelectTreeNode();
            double dx5 = stack.SelectTreeNode();
            double dx6 = stack.SelectTreeNode();
            path.AttachConfig(dx1, 0, dx2, dy2, dx3, 0);
            path.AttachConfig(dx4, 0, dx5, 0, dx6, 0);
            stack.UncheckNode();
        }

        /// <summary>
        /// Eleven values. The last value becomes dx6 when the summed x deltas of the first five
        /// points outweigh the summed y deltas in absolute value, and dy6 otherwise, ties included.
        /// For example, sums of 100 and 20 make it dx6.
        /// </summary>
        private void Flex1(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SelectTreeNode();
            double dy1 = stack.SelectTreeNode();
            double dx2 = stack.SelectTreeNode();
            double dy2 = stack.SelectTreeNode();
            double dx3 = stack.SelectTreeNode();
            double dy3 = stack.SelectTreeNode();
            double dx4 = stack.SelectTreeNode();
            double dy4 = stack.SelectTreeNode();
            double dx5 = stack.SelectTreeNode();
            double dy5 = stack.SelectTreeNode();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double last = stack.SelectTreeNode();
            double dx6 = 0;
            double dy6 = 0;
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = last;
            }
            else
            {
                dy6 = last;
            }
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
            path.AttachConfig(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.UncheckNode();
        }

        /// <summary>
        /// Nine values in argument order. The first curve ends at dy 0; the second starts at dy 0,
        /// uses dy5 in the middle and ends at dy 0.
        /// </summary>
        private void HorizontalFlex1(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SelectTreeNode();
            double dy1 = stack.SelectTreeNode();
            double dx2 = stack.SelectTreeNode();
            double dy2 = stack.SelectTreeNode();
            double dx3 = stack.SelectTreeNode();
            double dx4 = stack.SelectTreeNode();
            double dx5 = stack.SelectTreeNode();
            double dy5 = stack.SelectTreeNode();
            double dx6 = stack.SelectTreeNode();
            path.AttachConfig(dx1, dy1, dx2, dy2, dx3, 0);
            path.AttachConfig(dx4, 0, dx5, dy5, dx6, 0);
            stack.UncheckNode();
        }

        /// <summary>
        /// Closes the current contour with DisconnectFile. Pending operands are left on the stack.
        /// </summary>
        private void ClosePath(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            path.DisconnectFile();
        }

        /// <summary>
        /// Calls the same DisconnectFile as ClosePath. Bytes after this operator are still decoded,
        /// because Interpret does not stop here.
        /// </summary>
        private void EndCharacter(ActivityConverter stack, ExtensibleGraphicPath path)
        {
            path.DisconnectFile();
        }

        /// <summary>
        /// Draws the base character's program, shifts the path by the accent offset through
        /// ExitActivity, and then draws the accent's program into the same path. Both run from
        /// depth 0 on the shared stacks and activeCalls. If either component is missing, nothing is
        /// drawn.
        /// </summary>
        private void AccentedCharacter(ActivityConverter stack, ActivityConverter psStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
        {
            this.seacDepth++;
            // Composition stops at a nesting of 8. In that case the method returns before the
            // decrement at its end.
            if (this.seacDepth >= 8)
            {
                return;
            }
            byte[] accentCharString;
            byte[] baseCharString;
            double accentOffsetX;
            double accentOffsetY;
            this.ReadAccentComponents(stack, out accentCharString, out baseCharString, out accentOffsetX, out accentOffsetY);
            if (accentCharString != null && baseCharString != null)
            {
                this.Interpret(baseCharString, 0, stack, psStack, path, activeCalls);
                path.ExitActivity(accentOffsetX, accentOffsetY);
                this.Interpret(accentCharString, 0, stack, psStack, path, activeCalls);
            }
            this.seacDepth--;
        }

        /// <summary>
        /// Needs at least four operands; with fewer, all outputs stay null or 0. Values returned by
        /// SelectTreeNode while more than four remain are discarded. The next four are taken in
        /// turn as the accent x offset, the accent y offset, the base code and the accent code.
        /// Codes are truncated to int and looked up through CloneTemplate.
        /// </summary>
        private void ReadAccentComponents(ActivityConverter stack, out byte[] accentCharString, out byte[] baseCharString, out double accentOffsetX, out double accentOffsetY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentOffsetX = accentOffsetY = 0;
            accentCharString = baseCharString = null;
            if (stack.AddOutline >= 4)
            {
                while (stack.AddOutline >= 5)
                {
                    double skipped = stack.SelectTreeNode();
                }
                accentOffsetX = stack.SelectTreeNode();
                accentOffsetY = stack.SelectTreeNode();
                baseCode = (int)stack.SelectTreeNode();
                accentCode = (int)stack.SelectTreeNode();
                baseCharString = this.font.CloneTemplate(baseCode);
                accentCharString = this.font.CloneTemplate(accentCode);
            }
        }

        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// Reads the subroutine index from the stack, truncated to int. An index already in
        /// activeCalls returns at once, so recursive calls have no effect. The index is removed
        /// afterwards, so later sequential calls to the same subroutine still run.
        /// </summary>
        private void CallSubroutine(int depth, ActivityConverter stack, ActivityConverter psStack, ExtensibleGraphicPath path, Dictionary<int, int> activeCalls)
        {
            int subroutineIndex = (int)stack.DisposeMethod();
            if (activeCalls.ContainsKey(subroutineIndex))
            {
                return;
            }
            activeCalls[subroutineIndex] = subroutineIndex;
            // A null result means no subroutine exists at that index. The index is still removed
            // from activeCalls below.
            byte[] subroutine = this.font.CheckEmulator(subroutineIndex);
            if (subroutine != null)
            {
                this.Interpret(subroutine, depth, stack, psStack, path, activeCalls);
            }
            activeCalls.Remove(subroutineIndex);
        }

        /// <summary>
        /// Reads the other-subroutine number and then an argument count, which is not used. Cases
        /// 0–3 drive the flex sequence and the result stack; any other number does nothing further,
        /// and its arguments stay on the operand stack.
        /// </summary>
        private void CallOtherSubroutine(ActivityConverter stack, ActivityConverter psStack, ExtensibleGraphicPath path)
        {
            int otherIndex = (int)stack.DisposeMethod();
            double argumentCount = stack.DisposeMethod();
            switch (otherIndex)
            {
                // Ends a flex sequence. Three more values are read as endY, endX and a height that
                // is not used. Curves are drawn only when all seven points were collected.
                case 0:
                    int endY = (int)stack.DisposeMethod();
                    int endX = (int)stack.DisposeMethod();
                    double flexHeight = stack.DisposeMethod();
                    if (this.flexPointCount == 7)
                    {
                        // The first recorded point is folded into the first curve's first delta,
                        // so the seven points yield two six-value curves. For example, points
                        // (10,0) and (5,2) make dx1 = 15 and dy1 = 2.
                        double referenceX = this.flexPoints[0].X;
                        double referenceY = this.flexPoints[0].Y;
                        double dx1 = referenceX + this.flexPoints[1].X;
                        double dy1 = referenceY + this.flexPoints[1].Y;
                        double dx2 = this.flexPoints[2].X;
                        double dy2 = this.flexPoints[2].Y;
                        double dx3 = this.flexPoints[3].X;
                        double dy3 = this.flexPoints[3].Y;
                        path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
                        dx1 = this.flexPoints[4].X;
                        dy1 = this.flexPoints[4].Y;
                        dx2 = this.flexPoints[5].X;
                        dy2 = this.flexPoints[5].Y;
                        dx3 = this.flexPoints[6].X;
                        dy3 = this.flexPoints[6].Y;
                        path.AttachConfig(dx1, dy1, dx2, dy2, dx3, dy3);
                    }
                    // Flex state is reset whether or not curves were drawn. endY and endX go to
                    // psStack for the PopOtherResult calls that follow.
                    this.inFlex = false;
                    this.flexPointCount = 0;
                    psStack.ListPage(endY);
                    psStack.ListPage(endX);
                    break;
                // Starts collecting flex points at slot 0.
                case 1:
                    this.inFlex = true;
                    this.flexPointCount = 0;
                    break;
                // Advances to the next flex slot after a move has recorded a point.
                case 2:
                    this.flexPointCount++;
                    break;
                // Leaves 3 on psStack for the following PopOtherResult.
                case 3:
                    psStack.ListPage(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from psStack to the operand stack. When psStack is empty it supplies 0,
        /// so the caller still receives an operand.
        /// </summary>
        private void PopOtherResult(ActivityConverter stack, ActivityConverter psStack)
        {
            if (psStack.AddOutline > 0)
            {
                double result = psStack.DisposeMethod();
                stack.ListPage(result);
                return;
            }
            stack.ListPage(0);
        }

        /// <summary>
        /// Leaves 1 when both values read are nonzero and 0 otherwise.
        /// </summary>
        private void And(ActivityConverter stack)
        {
            double first = stack.DisposeMethod();
            if ((stack.DisposeMethod() != 0) && (first != 0))
            {
                stack.ListPage(1);
                return;
            }
            stack.ListPage(0);
        }

        /// <summary>
        /// Leaves 1 when either value read is nonzero and 0 otherwise.
        /// </summary>
        private void Or(ActivityConverter stack)
        {
            double first = stack.DisposeMethod();
            if ((stack.DisposeMethod() != 0) || (first != 0))
            {
                stack.ListPage(1);
                return;
            }
            stack.ListPage(0);
        }

        /// <summary>
        /// Replaces a nonzero value with 0 and a zero with 1.
        /// </summary>
        private void Not(ActivityConverter stack)
        {
            if (stack.DisposeMethod() != 0)
            {
                stack.ListPage(0);
                return;
            }
            stack.ListPage(1);
        }

        /// <summary>
        /// Leaves 1 when the two values read are exactly equal as doubles and 0 otherwise.
        /// </summary>
        private void Equal(ActivityConverter stack)
        {
            double first = stack.DisposeMethod();
            if (stack.DisposeMethod() == first)
            {
                stack.ListPage(1);
                return;
            }
            stack.ListPage(0);
        }

        /// <summary>
        /// Four values are read, v2 first and s1 last. s1 is kept when v1 &lt;= v2 and s2
        /// otherwise. For example, s1 = 5, s2 = 9, v1 = 3, v2 = 4 leaves 5.
        /// </summary>
        private void IfElse(ActivityConverter stack)
        {
            double v2 = stack.DisposeMethod();
            double v1 = stack.DisposeMethod();
            double s2 = stack.DisposeMethod();
            double s1 = stack.DisposeMethod();
            if (v1 <= v2)
            {
                stack.ListPage(s1);
                return;
            }
            stack.ListPage(s2);
        }

        /// <summary>
        /// The first value read is the slot and the second the value. Both are consumed even when
        /// the slot is outside 0..63, in which case nothing is stored.
        /// </summary>
        private void StoreTransient(ActivityConverter stack)
        {
            int index = (int)stack.DisposeMethod();
            double value = stack.DisposeMethod();
            if (index >= 0)
            {
                if (index < this.transientArray.Length)
                {
                    this.transientArray[index] = value;
                }
            }
        }

        /// <summary>
        /// Consumes the slot index. A slot outside 0..63 pushes nothing, so the caller gets one
        /// operand fewer.
        /// </summary>
        private void LoadTransient(ActivityConverter stack)
        {
            int index = (int)stack.DisposeMethod();
            if (index >= 0)
            {
                if (index < this.transientArray.Length)
                {
                    stack.ListPage(this.transientArray[index]);
                }
            }
        }

        private void AbsoluteValue(ActivityConverter stack)
        {
            double value = stack.DisposeMethod();
            stack.ListPage(Math.Abs(value));
        }

        /// <summary>
        /// The first value read is the second operand, so the sum is computed from the
        /// earlier-pushed value first.
        /// </summary>
        private void AddValues(ActivityConverter stack)
        {
            double second = stack.DisposeMethod();
            double first = stack.DisposeMethod();
            stack.ListPage(first + second);
        }

        /// <summary>
        /// The first value read is subtracted from the second. For example, with 10 then 3 read as
        /// first and second respectively, 10 - 3 = 7 is left.
        /// </summary>
        private void Subtract(ActivityConverter stack)
        {
            double second = stack.DisposeMethod();
            double first = stack.DisposeMethod();
            stack.ListPage(first - second);
        }

        /// <summary>
        /// The first value read is the divisor. A zero divisor leaves 0 instead of an infinity or
        /// NaN.
        /// </summary>
        private void Divide(ActivityConverter stack)
        {
            double divisor = stack.DisposeMethod();
            double dividend = stack.DisposeMethod();
            if (divisor == 0)
            {
                stack.ListPage(0);
                return;
            }
            stack.ListPage(dividend / divisor);
        }

        private void Negate(ActivityConverter stack)
        {
            double value = stack.DisposeMethod();
            stack.ListPage(-value);
        }

        /// <summary>
        /// Pushes a random value in [0, 1), narrowed to float. An exact 0 is replaced by 1, so 0 is
        /// never pushed.
        /// </summary>
        private void PushRandom(ActivityConverter stack)
        {
            double value = (float)(new Random()).NextDouble();
            if (value == 0)
            {
                value = 1;
            }
            stack.ListPage(value);
        }

        private void Multiply(ActivityConverter stack)
        {
            double second = stack.DisposeMethod();
            double first = stack.DisposeMethod();
            stack.ListPage(first * second);
        }

        /// <summary>
        /// Negative inputs are treated as 0, so the result is never NaN. The root is narrowed to
        /// float.
        /// </summary>
        private void SquareRoot(ActivityConverter stack)
        {
            double value = stack.DisposeMethod();
            if (value < 0)
            {
                value = 0;
            }
            stack.ListPage((float)Math.Sqrt(value));
        }

        private void Drop(ActivityConverter stack)
        {
            double value = stack.DisposeMethod();
        }

        /// <summary>
        /// Reads two values and pushes them back in the opposite order, so the two top operands
        /// swap.
        /// </summary>
        private void Exchange(ActivityConverter stack)
        {
            double second = stack.DisposeMethod();
            double first = stack.DisposeMethod();
            stack.ListPage(second);
            stack.ListPage(first);
        }

        /// <summary>
        /// Reads an index i and pushes a copy of stack[AddOutline - i - 1]. Indices outside
        /// 0..AddOutline-1 are replaced by 0. For example, with 5 operands left, i = 2 copies
        /// stack[2].
        /// </summary>
        private void Index(ActivityConverter stack)
        {
            int index = (int)stack.DisposeMethod();
            if ((index < 0) || (index >= stack.AddOutline))
            {
                index = 0;
            }
            stack.ListPage(stack[stack.AddOutline - index - 1]);
        }

        /// <summary>
        /// The first value read is the shift and the second the count. A count of zero or less does
        /// nothing; otherwise CloneTextFile receives both.
        /// </summary>
        private void Roll(ActivityConverter stack)
        {
            int shift = (int)stack.DisposeMethod();
            int count = (int)stack.DisposeMethod();
            if (count > 0)
            {
                stack.CloneTextFile(count, shift);
            }
        }

        /// <summary>
        /// Pushes the value returned by DisconnectFile back onto the stack.
        /// </summary>
        private void Duplicate(ActivityConverter stack)
        {
            stack.ListPage(stack.DisconnectFile());
        }
    }
}
