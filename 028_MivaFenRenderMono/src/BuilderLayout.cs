/*
 * Builds a glyph outline by interpreting the font's Type 2 (CFF) charstring bytes. BatchBuildStub
 * maps the glyph index and fetches its charstring from the QueueSerializer. It then runs
 * InterpretCharString, which pushes operands onto a BuilderInvoker stack and hands each operator
 * to a handler that draws on the ExtensibleGraphicPath. Finally it applies the font matrix and
 * stores the path's result in a GlyphDefinition. Subroutine calls and the accented form of endchar
 * call back into InterpretCharString with the same stack, stem count and path, and the instance
 * fields subroutineDepth and readingAccentComponents limit that recursion.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Its instance state (transient array, subroutine depth, accent flag) outlives a single glyph,
    /// so one BuilderLayout serves many glyphs of the same font, one after another.
    /// </summary>
    internal class BuilderLayout
    {
        private byte[] buffer;

        /// <summary>
        /// Source of charstrings, subroutines, glyph-index mapping and matrices; every lookup in
        /// this class goes through it.
        /// </summary>
        private QueueSerializer font;

        /// <summary>
        /// Storage for the put and get operators: 64 slots, allocated once in the constructor and
        /// not cleared between glyphs, so values stored while drawing one glyph are still there for
        /// the next.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// Limit on nested subroutine calls; a call attempted at this depth is skipped after its
        /// index has already been popped.
        /// </summary>
        private const int MaxSubroutineDepth = 10;

        /// <summary>
        /// Current nesting of subroutine calls. It is raised and lowered around each call in a
        /// finally, and saved and zeroed while accent components run.
        /// </summary>
        private int subroutineDepth;

        /// <summary>
        /// Set while the base and accent charstrings of an accented endchar run, so an endchar
        /// inside them does not start another accent composition.
        /// </summary>
        private bool readingAccentComponents;

        /// <summary>
        /// Allocates the fixed work arrays once; nothing is read from the font here.
        /// </summary>
        internal BuilderLayout(QueueSerializer font)
        {
            this.font = font;
            buffer = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Returns a GlyphDefinition for glyphIndex, drawing into the caller's path. Nothing is
        /// added to FreeRegistry when the index maps to 0, is out of range or has no charstring.
        /// The same holds when any exception is thrown while interpreting or transforming, because
        /// the empty catch absorbs it.
        /// </summary>
        internal GlyphDefinition BatchBuildStub(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            // When reasonPosition is not 65535 and GenerateAddin has a wrapperHandle, nonzero
            // indices are remapped through GenerateAddin.BuildView and the ResolveEditor range
            // check is not made. Otherwise the index is checked directly against ResolveEditor.
            if (font.DeployPane.reasonPosition != 65535 && font.GenerateAddin.wrapperHandle != null)
            {
                if (glyphIndex != 0)
                {
                    // The index is cast to ushort for the lookup; a mapped result of 0 ends the
                    // build early with an empty definition.
                    glyphIndex = font.GenerateAddin.BuildView((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyphDefinition;
                    }
                }
            }
            else if (glyphIndex >= font.ResolveEditor)
            {
                return glyphDefinition;
            }

            // FreeSymbol supplies the charstring bytes; a null result skips drawing and returns
            // the empty definition.
            byte[] charString = font.FreeSymbol(glyphIndex);
            if (charString != null)
            {
                // EditFunction picks the font dict index that the local subroutine lookups use; it
                // is passed unchanged through every nested interpretation.
                int fontDictIndex = font.EditFunction(glyphIndex);
                // stemCount and the stack are fresh for each glyph, so hint-mask lengths count
                // only this glyph's stems.
                int stemCount = 0;
                BuilderInvoker stack = new BuilderInvoker();
                // Called on the path before any charstring byte is read.
                path.ReduceClient();
                try
                {
                    // Drawing happens in charstring units; the font matrix is applied only after
                    // the whole charstring has run.
                    InterpretCharString(charString, fontDictIndex, stack, ref stemCount, path);
                    PdfMatrix fontMatrix = font.DeployPane.activeSyncObject;

                    // Only the first ExitTeltanex entry is consulted, and only when it and its
                    // activeSyncObject are non-null.
                    if (font.ExitTeltanex != null && font.ExitTeltanex.Count > 0)
                    {
                        ToolbarLayout subFont;
                        if ((subFont = font.ExitTeltanex[0]) != null && subFont.activeSyncObject != null)
                        {
                            // With rootCategory set, the first matrix in ExitTeltanex is combined
                            // with the font matrix; otherwise it replaces it. Multiply acts on a
                            // new PdfMatrix built from the font's matrix, not on the instance held
                            // by DeployPane.
                            if (font.DeployPane.rootCategory)
                            {
                                fontMatrix = new PdfMatrix(fontMatrix);
                                fontMatrix.Multiply(subFont.activeSyncObject);
                            }
                            else
                            {
                                fontMatrix = subFont.activeSyncObject;
                            }
                        }
                    }

                    // The chosen matrix, wrapped in a new PdfMatrix, is applied to everything
                    // drawn so far, and SearchComponent's result becomes the entry this method
                    // adds to FreeRegistry.
                    PdfMatrix transform = new PdfMatrix(fontMatrix);
                    path.ListRegistry(transform);
                    glyphDefinition.FreeRegistry.Add(path.SearchComponent());
                }
                catch
                {
                }
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the charstring once, left to right. Bytes 32 to 255 and byte 28 push operands;
        /// other bytes run operators that consume the stack. Subroutine calls and accent
        /// composition call back into this method with the same stack, stemCount and path, so
        /// operands left by a subroutine are still there for its caller. Opcodes with no case fall
        /// through the switch and the loop moves on. An operand cut off at the array end reads past
        /// it and throws, which ends the whole glyph in BatchBuildStub's catch.
        /// </summary>
        private void InterpretCharString(byte[] charString, int fontDictIndex, BuilderInvoker stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Stays true until an operator finds the optional leading width operand. It is local
            // to each call, so a subroutine or accent component starts with it set again.
            bool widthPending = true;
            int code = 0;
            double operand = 0.0;

            for (int i = 0; i < charString.Length; i++)
            {
                code = charString[i];

                // Single-byte integer: the value is the byte minus 139, so 32 gives -107, 139
                // gives 0 and 246 gives 107.
                if (code >= 32 && code <= 246)
                {
                    operand = code - 139;
                    stack.AllocateProcess(operand);
                    continue;
                }
                else if (code >= 247 && code <= 250)
                {
                    // Two-byte positive integer from 108 to 1131: bytes 250, 255 give 3*256 + 255
                    // + 108 = 1131. The i++ steps over the second byte.
                    int next = charString[i + 1];
                    operand = (code - 247) * 256 + next + 108;
                    stack.AllocateProcess(operand);
                    i++;
                    continue;
                }
                else if (code >= 251 && code <= 254)
                {
                    // Two-byte negative mirror of the case above: 251, 0 gives -108 and 254, 255
                    // gives -1131.
                    int next = charString[i + 1];
                    operand = -(code - 251) * 256 - next - 108;
                    stack.AllocateProcess(operand);
                    i++;
                    continue;
                }

                switch (code)
                {
                    case 255:
                        {
                            // Five-byte 16.16 fixed-point number: a signed 16-bit integer part and
                            // an unsigned 16-bit fraction. Bytes 0x00 0x01 0x80 0x00 give 1 +
                            // 32768/65536 = 1.5. The sum is computed in float before being widened
                            // to double.
                            short integerPart = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
                            operand = (float)integerPart + (float)fractionPart / 65536f;
                            stack.AllocateProcess(operand);
                            i += 4;
                            break;
                        }

                    case 28:
                        // Three-byte form holding a signed 16-bit integer, so 0xFF 0x38 gives
                        // -200.
                        operand = (short)((charString[i + 1] << 8) + charString[i + 2]);
                        stack.AllocateProcess(operand);
                        i += 2;
                        break;

                    // Opcodes 1 and 18 are hstem and hstemhm, and 3 and 23 are vstem and vstemhm.
                    // Here they only count stems, and hint-mask lengths depend on that count.
                    case 1:
                        ProcessHorizontalStems(stack, ref stemCount, ref widthPending);
                        break;

                    case 3:
                        ProcessVerticalStems(stack, ref stemCount, ref widthPending);
                        break;

                    // Opcodes 4, 21 and 22 are the three movetos. Only they and the stem operators
                    // receive widthPending, because the width can only come before the first of
                    // them.
                    case 4:
                        MoveVertical(stack, path, ref widthPending);
                        break;

                    case 5:
                        LineRelative(stack, path);
                        break;

                    case 6:
                        LineHorizontalFirst(stack, path);
                        break;

                    case 7:
                        LineVerticalFirst(stack, path);
                        break;

                    case 8:
                        CurveRelative(stack, path);
                        break;

                    // Opcodes 10 and 29 call local and global subroutines; the handler takes the
                    // index from the top of the stack.
                    case 10:
                        CallLocalSubroutine(fontDictIndex, stack, ref stemCount, path);
                        break;

                    // Escape byte: the next byte selects the operator. The i++ below steps over
                    // that second byte whether or not it matched a case, so an unknown escape
                    // operator consumes two bytes and does nothing.
                    case 12:
                        {
                            switch (charString[i + 1])
                            {
                                case 3:
                                    And(stack);
                                    break;

                                case 4:
                                    Or(stack);
                                    break;

                                case 5:
                                    Not(stack);
                                    break;

                                case 9:
                                    Absolute(stack);
                                    break;

                                case 10:
                                    Add(stack);
                                    break;

                                case 11:
                                    Subtract(stack);
                                    break;

                                case 12:
                                    Divide(stack);
                                    break;

                                case 14:
                                    Negate(stack);
                                    break;

                                case 15:
                                    Equal(stack);
                                    break;

                                case 18:
                                    Drop(stack);
                                    break;

                                case 20:
                                    Put(stack);
                                    break;

                                case 21:
                                    Get(stack);
                                    break;

                                case 22:
                                    IfElse(stack);
                                    break;

                                case 23:
                                    PushRandom(stack);
                                    break;

                                case 24:
                                    Multiply(stack);
                                    break;

                                case 26:
                                    SquareRoot(stack);
                                    break;

                                case 27:
                                    Duplicate(stack);
                                    break;

                                case 28:
                                    Exchange(stack);
                                    break;

                                case 29:
                                    Index(stack);
                                    break;

                                case 30:
                                    Roll(stack);
                                    break;

                                case 34:
                                    HorizontalFlex(stack, path);
                                    break;

                                case 35:
                                    Flex(stack, path);
                                    break;

                                case 36:
                                    HorizontalFlex1(stack, path);
                                    break;

                                case 37:
                                    Flex1(stack, path);
                                    break;
                            }

                            i++;
                            break;
                        }

                    // endchar does not stop the loop; any bytes after it are still interpreted.
                    case 14:
                        EndCharacter(fontDictIndex, stack, ref stemCount, path);
                        break;

                    case 18:
                        ProcessHorizontalStems(stack, ref stemCount, ref widthPending);
                        break;

                    // hintmask and cntrmask are followed by mask bytes. The handler returns how
                    // many there are, and adding that to i makes the loop step over them unread.
                    case 19:
                        i += ProcessHintMask(stack, ref stemCount, ref widthPending);
                        break;

                    case 20:
                        i += ProcessCounterMask(stack, ref stemCount, ref widthPending);
                        break;

                    case 21:
                        MoveRelative(stack, path, ref widthPending);
                        break;

                    case 22:
                        MoveHorizontal(stack, path, ref widthPending);
                        break;

                    case 23:
                        ProcessVerticalStems(stack, ref stemCount, ref widthPending);
                        break;

                    case 24:
                        CurveThenLine(stack, path);
                        break;

                    case 25:
                        LineThenCurve(stack, path);
                        break;

                    case 26:
                        CurveVerticalVertical(stack, path);
                        break;

                    case 27:
                        CurveHorizontalHorizontal(stack, path);
                        break;

                    case 29:
                        CallGlobalSubroutine(fontDictIndex, stack, ref stemCount, path);
                        break;

                    case 30:
                        CurveVerticalHorizontal(stack, path);
                        break;

                    case 31:
                        CurveHorizontalVertical(stack, path);
                        break;
                }
            }
        }

        /// <summary>
        /// Counts hstem pairs. While the width is pending, an odd operand count means the first
        /// operand is the width, which is removed before pairing. With 5 operands, one is taken as
        /// the width and the remaining 4 add 2 to stemCount, which ProcessHintMask and
        /// ProcessCounterMask use to size their masks.
        /// </summary>
        private void ProcessHorizontalStems(BuilderInvoker stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.BuildView % 2 == 1)
            {
                stack.ListRegistry();
                widthPending = false;
            }

            while (stack.BuildView > 0)
            {
                stemCount++;
                double position = stack.RegisterTemplate();
                double size = stack.RegisterTemplate();
            }
        }

        /// <summary>
        /// Same pairing rule as ProcessHorizontalStems, used for vstem and vstemhm and for the
        /// implicit vertical stems before a mask.
        /// </summary>
        private void ProcessVerticalStems(BuilderInvoker stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.BuildView % 2 == 1)
            {
                double width = stack.ListRegistry();
                widthPending = false;
            }

            while (stack.BuildView > 0)
            {
                stemCount++;
                double position = stack.RegisterTemplate();
                double size = stack.RegisterTemplate();
            }
        }

        /// <summary>
        /// Operands still on the stack at hintmask are implicit vertical stems, so they are counted
        /// first. The mask holds one bit per stem, rounded up to whole bytes: 8 stems need 1 byte,
        /// 9 need (9-1)/8+1 = 2, and with no stems the length is 0. The stack is then cleared.
        /// </summary>
        private int ProcessHintMask(BuilderInvoker stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.BuildView > 0)
            {
                ProcessVerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                maskLength = (stemCount - 1) / 8 + 1;
            }

            stack.UnregisterView();
            return maskLength;
        }

        /// <summary>
        /// Same as ProcessHintMask, for cntrmask: implicit stems are counted, the mask length comes
        /// from the total, and the stack is cleared.
        /// </summary>
        private int ProcessCounterMask(BuilderInvoker stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.BuildView > 0)
            {
                ProcessVerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                maskLength = (stemCount - 1) / 8 + 1;
            }

            stack.UnregisterView();
            return maskLength;
        }

        /// <summary>
        /// rmoveto takes dx and dy, so a third operand while the width is pending is the width. The
        /// two deltas go to GenerateXmlFile and the stack is cleared.
        /// </summary>
        private void MoveRelative(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.BuildView % 2 == 1)
            {
                double width = stack.ListRegistry();
                widthPending = false;
            }

            double dx = stack.ListRegistry();
            double dy = stack.ListRegistry();
            path.GenerateXmlFile(dx, dy);
            stack.UnregisterView();
        }

        /// <summary>
        /// hmoveto takes one operand, so the width check looks for an even count instead: with 2
        /// operands the first is the width and the second is dx.
        /// </summary>
        private void MoveHorizontal(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.BuildView % 2 == 0)
            {
                stack.ListRegistry();
                widthPending = false;
            }

            double dx = stack.ListRegistry();
            path.GenerateXmlFile(dx, 0.0);
            stack.UnregisterView();
        }

        /// <summary>
        /// vmoveto: as in MoveHorizontal, an even count while the width is pending marks a leading
        /// width; the remaining operand is dy.
        /// </summary>
        private void MoveVertical(BuilderInvoker stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.BuildView % 2 == 0)
            {
                double width = stack.ListRegistry();
                widthPending = false;
            }

            double dy = stack.ListRegistry();
            path.GenerateXmlFile(0.0, dy);
            stack.UnregisterView();
        }

        /// <summary>
        /// rlineto: each pair of operands draws one relative line through JoinToolbox. With 6
        /// operands three lines are drawn; an odd leftover is removed by the final clear.
        /// </summary>
        private void LineRelative(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.BuildView >= 2)
            {
                double dx = stack.ListRegistry();
                double dy = stack.ListRegistry();
                path.JoinToolbox(dx, dy);
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// hlineto: lines alternate between horizontal and vertical, starting horizontal. With an
        /// odd count, the first operand draws a lone horizontal line and the rest run as
        /// vertical-then-horizontal pairs, so operands 10 20 30 give h10, v20, h30. With an even
        /// count the pairs run horizontal-then-vertical.
        /// </summary>
        private void LineHorizontalFirst(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            if (stack.BuildView % 2 == 1)
            {
                double dx = stack.ListRegistry();
                path.JoinToolbox(dx, 0.0);
                while (stack.BuildView > 0)
                {
                    double dy = stack.ListRegistry();
                    path.JoinToolbox(0.0, dy);
                    dx = stack.ListRegistry();
                    path.JoinToolbox(dx, 0.0);
                }
            }
            else
            {
                while (stack.BuildView > 0)
                {
                    double dx = stack.ListRegistry();
                    path.JoinToolbox(dx, 0.0);
                    double dy = stack.ListRegistry();
                    path.JoinToolbox(0.0, dy);
                }
            }
        }

        /// <summary>
        /// vlineto: the mirror of LineHorizontalFirst, starting with a vertical line, so 10 20 30
        /// give v10, h20, v30.
        /// </summary>
        private void LineVerticalFirst(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            if (stack.BuildView % 2 == 1)
            {
                double dy = stack.ListRegistry();
                path.JoinToolbox(0.0, dy);
                while (stack.BuildView > 0)
                {
                    double dx = stack.ListRegistry();
                    path.JoinToolbox(dx, 0.0);
                    dy = stack.ListRegistry();
                    path.JoinToolbox(0.0, dy);
                }
            }
            else
            {
                while (stack.BuildView > 0)
                {
                    double dy = stack.ListRegistry();
                    path.JoinToolbox(0.0, dy);
                    double dx = stack.ListRegistry();
                    path.JoinToolbox(dx, 0.0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: each group of six operands is one relative Bézier curve passed to SelectStub
        /// as first-control, second-control and end deltas. A leftover of fewer than six operands
        /// is cleared.
        /// </summary>
        private void CurveRelative(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.BuildView >= 6)
            {
                double dxa = stack.ListRegistry();
                double dya = stack.ListRegistry();
                double dxb = stack.ListRegistry();
                double dyb = stack.ListRegistry();
                double dxc = stack.ListRegistry();
                double dyc = stack.ListRegistry();
                path.SelectStub(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// rcurveline: curves are drawn while at least eight operands remain, which leaves the last
        /// two for a final line. With 8 operands, the first six draw a curve and the last two a
        /// line.
        /// </summary>
        private void CurveThenLine(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.BuildView >= 8)
            {
                double dxa = stack.ListRegistry();
                double dya = stack.ListRegistry();
                double dxb = stack.ListRegistry();
                double dyb = stack.ListRegistry();
                double dxc = stack.ListRegistry();
                double dyc = stack.ListRegistry();
                path.SelectStub(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dx = stack.ListRegistry();
            double dy = stack.ListRegistry();
            path.JoinToolbox(dx, dy);
            stack.UnregisterView();
        }

        /// <summary>
        /// rlinecurve: lines are drawn while eight or more operands remain, then the last six form
        /// one curve. With 10 operands, two lines bring the count to 6 and then the curve is drawn.
        /// </summary>
        private void LineThenCurve(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.BuildView >= 8)
            {
                double dx = stack.ListRegistry();
                double dy = stack.ListRegistry();
                path.JoinToolbox(dx, dy);
            }

            double dxa = stack.ListRegistry();
            double dya = stack.ListRegistry();
            double dxb = stack.ListRegistry();
            double dyb = stack.ListRegistry();
            double dxc = stack.ListRegistry();
            double dyc = stack.ListRegistry();
            path.SelectStub(dxa, dya, dxb, dyb, dxc, dyc);
            stack.UnregisterView();
        }

        /// <summary>
        /// vvcurveto: each curve takes four operands and starts and ends vertically. An odd count
        /// puts an extra leading dx on the first curve only, which is why dx1 is reset to 0 after
        /// each curve. With 5 operands the curve is (dx1, dya, dxb, dyb, 0, dyc).
        /// </summary>
        private void CurveVerticalVertical(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0.0;
            if (stack.BuildView % 2 == 1)
            {
                dx1 = stack.ListRegistry();
            }

            while (stack.BuildView >= 4)
            {
                double dya = stack.ListRegistry();
                double dxb = stack.ListRegistry();
                double dyb = stack.ListRegistry();
                double dyc = stack.ListRegistry();
                path.SelectStub(dx1, dya, dxb, dyb, 0.0, dyc);
                dx1 = 0.0;
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// hhcurveto: the horizontal mirror of CurveVerticalVertical; an odd count supplies a
        /// leading dy for the first curve only.
        /// </summary>
        private void CurveHorizontalHorizontal(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0.0;
            if (stack.BuildView % 2 == 1)
            {
                dy1 = stack.ListRegistry();
            }

            while (stack.BuildView >= 4)
            {
                double dxa = stack.ListRegistry();
                double dxb = stack.ListRegistry();
                double dyb = stack.ListRegistry();
                double dxc = stack.ListRegistry();
                path.SelectStub(dxa, dy1, dxb, dyb, dxc, 0.0);
                dy1 = 0.0;
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// vhcurveto: curves alternate between starting vertical and starting horizontal. Counts of
        /// 4+8n or 5+8n take the first branch, a lone vertical-start curve followed by pairs;
        /// counts of 8n or 8n+1 take the second, pairs from the start. In both branches, when
        /// exactly five operands remain, the top one is taken with RegisterTemplate and becomes the
        /// final delta of the last curve. Counts that fit neither pattern, such as 6, draw nothing
        /// and are cleared.
        /// </summary>
        private void CurveVerticalHorizontal(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            int count = stack.BuildView;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                // With 13 operands, (13-4)%8 is 1, so this branch runs. The first curve uses four
                // operands with lastDelta 0, and the loop's horizontal-start curve leaves 5. The
                // top one is then popped as lastDelta, and the last vertical-start curve ends with
                // it.
                double lastDelta = 0.0;
                if (count == 5)
                {
                    lastDelta = stack.RegisterTemplate();
                }

                path.SelectStub(0.0, stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), lastDelta);
                while (stack.BuildView >= 8)
                {
                    path.SelectStub(stack.ListRegistry(), 0.0, stack.ListRegistry(), stack.ListRegistry(), 0.0, stack.ListRegistry());
                    lastDelta = ((stack.BuildView == 5) ? stack.RegisterTemplate() : 0.0);
                    path.SelectStub(0.0, stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), lastDelta);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // Counts 0 and 1 also land in this branch, since (count-4)%8 is negative for them.
                // They draw nothing because the loop needs eight operands.
                while (stack.BuildView >= 8)
                {
                    path.SelectStub(0.0, stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), 0.0);
                    double lastDelta = ((stack.BuildView == 5) ? stack.RegisterTemplate() : 0.0);
                    path.SelectStub(stack.ListRegistry(), 0.0, stack.ListRegistry(), stack.ListRegistry(), lastDelta, stack.ListRegistry());
                }
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// hvcurveto: the mirror of CurveVerticalHorizontal with the horizontal and vertical starts
        /// swapped. The branch chosen by count and the handling of a trailing fifth operand are the
        /// same.
        /// </summary>
        private void CurveHorizontalVertical(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            int count = stack.BuildView;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double lastDelta = 0.0;
                if (count == 5)
                {
                    lastDelta = stack.RegisterTemplate();
                }

                path.SelectStub(stack.ListRegistry(), 0.0, stack.ListRegistry(), stack.ListRegistry(), lastDelta, stack.ListRegistry());
                while (stack.BuildView >= 8)
                {
                    path.SelectStub(0.0, stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), 0.0);
                    lastDelta = ((stack.BuildView == 5) ? stack.RegisterTemplate() : 0.0);
                    path.SelectStub(stack.ListRegistry(), 0.0, stack.ListRegistry(), stack.ListRegistry(), lastDelta, stack.ListRegistry());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.BuildView >= 8)
                {
                    path.SelectStub(stack.ListRegistry(), 0.0, stack.ListRegistry(), stack.ListRegistry(), 0.0, stack.ListRegistry());
                    double lastDelta = ((stack.BuildView == 5) ? stack.RegisterTemplate() : 0.0);
                    path.SelectStub(0.0, stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), stack.ListRegistry(), lastDelta);
                }
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// flex: twelve operands draw two curves. A thirteenth operand, the flex depth, is left on
        /// the stack and removed by the clear, so the curves are always drawn as curves.
        /// </summary>
        private void Flex(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ListRegistry();
            double dy1 = stack.ListRegistry();
            double dx2 = stack.ListRegistry();
            double dy2 = stack.ListRegistry();
            double dx3 = stack.ListRegistry();
            double dy3 = stack.ListRegistry();
            path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.ListRegistry();
            dy1 = stack.ListRegistry();
            dx2 = stack.ListRegistry();
            dy2 = stack.ListRegistry();
            dx3 = stack.ListRegistry();
            dy3 = stack.ListRegistry();
            path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.UnregisterView();
        }

        /// <summary>
        /// hflex: seven operands draw two curves whose ends stay on the starting y. The second
        /// curve's middle control uses -dy2, which undoes the rise of the first; with dy2 = 15 that
        /// control moves down by 15.
        /// </summary>
        private void HorizontalFlex(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ListRegistry();
            double dx2 = stack.ListRegistry();
            double dy2 = stack.ListRegistry();
            double dx3 = stack.ListRegistry();
            double dx4 = stack.ListRegistry();
            double dx5 = stack.ListRegistry();
            double dx6 = stack.ListRegistry();
            path.SelectStub(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.SelectStub(dx4, 0.0, dx5, -dy2, dx6, 0.0);
            stack.UnregisterView();
        }

        /// <summary>
        /// flex1: eleven operands. The first ten give five point deltas and the last is the single
        /// coordinate of the sixth point.
        /// </summary>
        private void Flex1(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ListRegistry();
            double dy1 = stack.ListRegistry();
            double dx2 = stack.ListRegistry();
            double dy2 = stack.ListRegistry();
            double dx3 = stack.ListRegistry();
            double dy3 = stack.ListRegistry();
            double dx4 = stack.ListRegistry();
            double dy4 = stack.ListRegistry();
            double dx5 = stack.ListRegistry();
            double dy5 = stack.ListRegistry();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double lastDelta = stack.ListRegistry();
            double dx6 = 0.0;
            double dy6 = 0.0;
            // The sixth delta goes to the axis with the larger total travel. With sums of 100 in x
            // and 20 in y it becomes dx6 and dy6 is -20, returning to the start line. Ties put it on y.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = lastDelta;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = lastDelta;
            }

            path.SelectStub(dx1, dy1, dx2, dy2, dx3, dy3);
            path.SelectStub(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.UnregisterView();
        }

        /// <summary>
        /// hflex1: nine operands. The ending dy of the second curve is the negation of dy1 + dy2 +
        /// dy5, which returns to the starting y; with dy1 = 10, dy2 = 5 and dy5 = -3 the final dy
        /// is -12.
        /// </summary>
        private void HorizontalFlex1(BuilderInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ListRegistry();
            double dy1 = stack.ListRegistry();
            double dx2 = stack.ListRegistry();
            double dy2 = stack.ListRegistry();
            double dx3 = stack.ListRegistry();
            double dx4 = stack.ListRegistry();
            double dx5 = stack.ListRegistry();
            double dy5 = stack.ListRegistry();
            double dx6 = stack.ListRegistry();
            path.SelectStub(dx1, dy1, dx2, dy2, dx3, 0.0);
            path.SelectStub(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.UnregisterView();
        }

        /// <summary>
        /// endchar: when four operands, after an optional width, name a base and an accent, the
        /// base charstring runs first and the accent offset goes to path.SelectNode. The accent
        /// charstring then runs with stemCount reset, so its masks are sized by its own stems. Both
        /// share this call's stack and path.
        /// </summary>
        private void EndCharacter(int fontDictIndex, BuilderInvoker stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] accentCharString;
            byte[] baseCharString;
            double accentX;
            double accentY;
            ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentX, out accentY);
            if (accentCharString != null && baseCharString != null && !readingAccentComponents)
            {
                // Depth is zeroed so the components get the full subroutine budget, and the
                // finally restores it even if a component throws.
                int savedDepth = subroutineDepth;
                readingAccentComponents = true;
                subroutineDepth = 0;
                try
                {
                    InterpretCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
                    path.SelectNode(accentX, accentY);
                    stemCount = 0;
                    InterpretCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    readingAccentComponents = false;
                    subroutineDepth = savedDepth;
                }
            }
        }

        /// <summary>
        /// Reads the accented-character form of endchar. With fewer than four operands, all outputs
        /// stay null or 0. Otherwise operands are taken while five or more remain, which leaves
        /// exactly four: accent x offset, accent y offset, base code and accent code, in that
        /// order. Both codes go through font.ConnectContext before FreeSymbol returns their
        /// charstrings. Either result may be null, and EndCharacter then composes nothing.
        /// </summary>
        private void ReadAccentedCharacter(BuilderInvoker stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentCharString = (baseCharString = null);
            accentX = (accentY = 0.0);
            if (stack.BuildView >= 4)
            {
                while (stack.BuildView >= 5)
                {
                    double width = stack.ListRegistry();
                }

                accentX = stack.ListRegistry();
                accentY = stack.ListRegistry();
                baseCode = (int)stack.ListRegistry();
                accentCode = (int)stack.ListRegistry();
                accentCode = font.ConnectContext(accentCode);
                accentCharString = font.FreeSymbol(accentCode);
                baseCode = font.ConnectContext(baseCode);
                baseCharString = font.FreeSymbol(baseCode);
            }
        }

        /// <summary>
        /// callsubr: the subroutine index comes off the top of the stack and SortToolbar resolves
        /// it within fontDictIndex's local subroutines. Whatever the callee leaves on the stack
        /// stays for the caller. A missing subroutine, or a call made at depth 10, is skipped after
        /// its index has been consumed, so a subroutine that calls itself stops after ten nested
        /// levels.
        /// </summary>
        private void CallLocalSubroutine(int fontDictIndex, BuilderInvoker stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.RegisterTemplate();
            byte[] subroutine = font.SortToolbar(fontDictIndex, subroutineIndex, true);
            if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
            {
                subroutineDepth++;
                try
                {
                    InterpretCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr: same pattern as CallLocalSubroutine, but CleanPackage looks the index up
        /// among the global subroutines, without the font dict index.
        /// </summary>
        private void CallGlobalSubroutine(int fontDictIndex, BuilderInvoker stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.RegisterTemplate();
            byte[] subroutine = font.CleanPackage(subroutineIndex, true);
            if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
            {
                subroutineDepth++;
                try
                {
                    InterpretCharString(subroutine, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// and: pushes 1 when both popped values are nonzero, otherwise 0.
        /// </summary>
        private void And(BuilderInvoker stack)
        {
            double first = stack.RegisterTemplate();
            if (stack.RegisterTemplate() != 0.0 && first != 0.0)
            {
                stack.AllocateProcess(1.0);
            }
            else
            {
                stack.AllocateProcess(0.0);
            }
        }

        /// <summary>
        /// or: pushes 1 when either popped value is nonzero, otherwise 0.
        /// </summary>
        private void Or(BuilderInvoker stack)
        {
            double first = stack.RegisterTemplate();
            if (stack.RegisterTemplate() != 0.0 || first != 0.0)
            {
                stack.AllocateProcess(1.0);
            }
            else
            {
                stack.AllocateProcess(0.0);
            }
        }

        /// <summary>
        /// not: a popped 0 becomes 1 and any other value becomes 0.
        /// </summary>
        private void Not(BuilderInvoker stack)
        {
            if (stack.RegisterTemplate() != 0.0)
            {
                stack.AllocateProcess(0.0);
            }
            else
            {
                stack.AllocateProcess(1.0);
            }
        }

        /// <summary>
        /// eq: pushes 1 when the two popped values are equal as doubles, otherwise 0.
        /// </summary>
        private void Equal(BuilderInvoker stack)
        {
            double first = stack.RegisterTemplate();
            if (stack.RegisterTemplate() == first)
            {
                stack.AllocateProcess(1.0);
            }
            else
            {
                stack.AllocateProcess(0.0);
            }
        }

        /// <summary>
        /// ifelse: with s1 s2 v1 v2 on the stack (v2 on top), pushes s1 when v1 &lt;= v2 and s2
        /// otherwise. For 5 9 3 4, 3 &lt;= 4, so 5 is pushed.
        /// </summary>
        private void IfElse(BuilderInvoker stack)
        {
            double value2 = stack.RegisterTemplate();
            double value1 = stack.RegisterTemplate();
            double secondChoice = stack.RegisterTemplate();
            double firstChoice = stack.RegisterTemplate();
            if (value1 <= value2)
            {
                stack.AllocateProcess(firstChoice);
            }
            else
            {
                stack.AllocateProcess(secondChoice);
            }
        }

        /// <summary>
        /// put: with the value below and the index on top, stores the value into transientArray. An
        /// index outside 0 to 63 is dropped, and the value has already been popped.
        /// </summary>
        private void Put(BuilderInvoker stack)
        {
            int index = (int)stack.RegisterTemplate();
            double value = stack.RegisterTemplate();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        /// <summary>
        /// get: pushes transientArray[index]. An index outside 0 to 63 pushes nothing, so the stack
        /// ends one shorter. A slot never written holds 0 or whatever an earlier glyph left there.
        /// </summary>
        private void Get(BuilderInvoker stack)
        {
            int index = (int)stack.RegisterTemplate();
            if (index >= 0 && index < transientArray.Length)
            {
                stack.AllocateProcess(transientArray[index]);
            }
        }

        private void Absolute(BuilderInvoker stack)
        {
            double value = stack.RegisterTemplate();
            stack.AllocateProcess(Math.Abs(value));
        }

        /// <summary>
        /// add: the top two values are popped and their sum pushed.
        /// </summary>
        private void Add(BuilderInvoker stack)
        {
            double second = stack.RegisterTemplate();
            double first = stack.RegisterTemplate();
            stack.AllocateProcess(first + second);
        }

        /// <summary>
        /// sub: the top value is subtracted from the one below it, so 10 3 sub gives 7.
        /// </summary>
        private void Subtract(BuilderInvoker stack)
        {
            double second = stack.RegisterTemplate();
            double first = stack.RegisterTemplate();
            stack.AllocateProcess(first - second);
        }

        /// <summary>
        /// div: the dividend is below and the divisor on top. Dividing by 0 pushes 0 rather than an
        /// infinity, so 6 0 div gives 0.
        /// </summary>
        private void Divide(BuilderInvoker stack)
        {
            double divisor = stack.RegisterTemplate();
            double dividend = stack.RegisterTemplate();
            if (divisor == 0.0)
            {
                stack.AllocateProcess(0.0);
            }
            else
            {
                stack.AllocateProcess(dividend / divisor);
            }
        }

        private void Negate(BuilderInvoker stack)
        {
            double value = stack.RegisterTemplate();
            stack.AllocateProcess(-value);
        }

        /// <summary>
        /// random: NextDouble gives a value in [0, 1). After the float cast, a 0 is replaced by 1,
        /// so the pushed value is never 0.
        /// </summary>
        private void PushRandom(BuilderInvoker stack)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0.0)
            {
                value = 1.0;
            }

            stack.AllocateProcess(value);
        }

        private void Multiply(BuilderInvoker stack)
        {
            double second = stack.RegisterTemplate();
            double first = stack.RegisterTemplate();
            stack.AllocateProcess(first * second);
        }

        /// <summary>
        /// sqrt: a negative input is clamped to 0, so -4 gives 0. The result is rounded to float
        /// precision before it is pushed.
        /// </summary>
        private void SquareRoot(BuilderInvoker stack)
        {
            double value = stack.RegisterTemplate();
            if (value < 0.0)
            {
                value = 0.0;
            }

            stack.AllocateProcess((float)Math.Sqrt(value));
        }

        private void Drop(BuilderInvoker stack)
        {
            stack.RegisterTemplate();
        }

        /// <summary>
        /// exch: the two top values swap places, so a b becomes b a.
        /// </summary>
        private void Exchange(BuilderInvoker stack)
        {
            double top = stack.RegisterTemplate();
            double below = stack.RegisterTemplate();
            stack.AllocateProcess(top);
            stack.AllocateProcess(below);
        }

        /// <summary>
        /// index: pushes a copy of the element that many places below the top, found at BuildView -
        /// index - 1 in the indexer. With a b c on the stack and index 1, b is pushed. A negative
        /// or too-large index becomes 0, which copies the top.
        /// </summary>
        private void Index(BuilderInvoker stack)
        {
            int index = (int)stack.RegisterTemplate();
            if (index < 0 || index >= stack.BuildView)
            {
                index = 0;
            }

            stack.AllocateProcess(stack[stack.BuildView - index - 1]);
        }

        /// <summary>
        /// roll: pops the shift, then the number of elements to roll. A count of 0 or less leaves
        /// the stack unchanged apart from these two popped operands; otherwise HideNode does the
        /// rotation.
        /// </summary>
        private void Roll(BuilderInvoker stack)
        {
            int shift = (int)stack.RegisterTemplate();
            int count = (int)stack.RegisterTemplate();
            if (count > 0)
            {
                stack.HideNode(count, shift);
            }
        }

        /// <summary>
        /// dup: pushes the value CopyNetwork returns.
        /// </summary>
        private void Duplicate(BuilderInvoker stack)
        {
            stack.AllocateProcess(stack.CopyNetwork());
        }
    }
}
