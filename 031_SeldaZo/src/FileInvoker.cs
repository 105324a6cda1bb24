/*
 * Interprets Type 2 charstring bytecode one glyph at a time and replays its move, line and curve
 * operators into an ExtensibleGraphicPath, which is then stored in a GlyphDefinition with the font
 * matrix applied. SortImage resolves the glyph's charstring through SymbolResolver and hands it to
 * Interpret. Interpret decodes operands onto a ComponentFactory stack and sends each operator byte
 * to a handler method. Subroutine calls and accented endchar recurse through InterpretNested and
 * share the same stack, hint counter and path, so operands a caller pushed are visible to the code
 * it calls. The transient array lives on the instance, so values stored by put in one glyph can
 * still be read by get in a later glyph.
 */
using System;
using MivaFen;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal class FileInvoker
    {
        private byte[] buffer;
        private SymbolResolver fontManager;
        /// <summary>
        /// Storage for the put and get operators, with 64 slots. Put ignores an index outside 0 to
        /// 63, and Get pushes nothing for one. It is allocated once, so its values survive from one
        /// glyph to the next.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Current depth of subroutine or accent recursion. InterpretNested raises it before
        /// running nested code and lowers it in a finally block, so it returns to 0 after each
        /// SortImage call even when interpretation throws.
        /// </summary>
        private int nestingDepth;

        // Type 2 charstrings allow subroutines to nest at most 10 levels deep.
        private const int MaxSubrNesting = 10;

        /// <summary>
        /// Stores the resolver that supplies charstrings, subroutines and matrices; every later
        /// lookup goes through it.
        /// </summary>
        internal FileInvoker(SymbolResolver fontManager)
        {
            this.fontManager = fontManager;

            this.buffer = new byte[32];

            transientArray = new double[64];
        }

        #region internal methods

        /// <summary>
        /// Builds the outline for glyphIndex into path and returns a GlyphDefinition holding it.
        /// Every early exit returns a GlyphDefinition with nothing added to ShowStub.
        /// </summary>
        internal GlyphDefinition SortImage(int glyphIndex, ExtensibleGraphicPath path)
        {
            var glyph = new GlyphDefinition();

            // When SortCondition.valuesDisposed is not UInt16.MaxValue and DisconnectBuilder has a
            // parentAddress, a nonzero index is first mapped through DisconnectBuilder.FindVector,
            // and a mapping to 0 yields an empty glyph. Glyph 0 is used unmapped. Otherwise the
            // index is only checked against RegisterFile, and an index at or above it yields an
            // empty glyph.
            if (this.fontManager.SortCondition.valuesDisposed != UInt16.MaxValue && this.fontManager.DisconnectBuilder.parentAddress != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.fontManager.DisconnectBuilder.FindVector((UInt16)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (glyphIndex >= this.fontManager.RegisterFile)
            {
                return glyph;
            }
            // ReplaceStore supplies the charstring bytes. A null result skips interpretation and
            // the empty glyph is returned.
            var currentPath = this.fontManager.ReplaceStore(glyphIndex);

            if (currentPath != null)
            {
                // BuildBuilder's result is passed down as fontIndex and is consumed only by
                // CallSubr, which uses it to pick local subroutines.
                int currentPathIndex = this.fontManager.BuildBuilder(glyphIndex);
                // Starts the hint count at 0. Interpret receives it by reference, so stems
                // declared inside subroutines add to the same count that sizes hintmask bytes.
                int currentIndex = 0;
                // A fresh operand stack for each glyph, so nothing pushed for one glyph carries
                // into the next.
                ComponentFactory initStack = new ComponentFactory();
                // Called on the path before any operator draws into it.
                path.ResolveProject();
                // Any exception from decoding or from the path, such as reading past the end of
                // the bytes, is swallowed by the empty catch. The glyph then comes back without
                // its contour, because the Add at the end of this block is never reached.
                try
                {
                    Interpret(currentPath, currentPathIndex, initStack, ref currentIndex, path);

                    // The font's own matrix from SortCondition is the default transform.
                    PdfMatrix transform = this.fontManager.SortCondition.versionPosition;
                    // When the first DeleteMenu entry carries a matrix, SortCondition.valuesLength
                    // decides between concatenating it onto the font matrix and using it on its
                    // own.
                    if (this.fontManager.DeleteMenu != null && this.fontManager.DeleteMenu.Count > 0)
                    {
                        var dataEntry = this.fontManager.DeleteMenu[0];
                        if (dataEntry != null && dataEntry.versionPosition != null)
                        {
                            if (this.fontManager.SortCondition.valuesLength)
                            {
                                // Multiply is called on a new PdfMatrix built from the font
                                // matrix, so the object held by SortCondition is not the one
                                // multiplied.
                                transform = new PdfMatrix(transform);
                                transform.Multiply(dataEntry.versionPosition);
                            }
                            else
                            {
                                transform = dataEntry.versionPosition;
                            }
                        }
                    }

                    PdfMatrix totalTransform = new PdfMatrix(transform);

                    // The matrix is handed to the path only after every operator has run, and the
                    // result of CleanPath is what the glyph keeps.
                    path.SearchGroup(totalTransform);

                    glyph.ShowStub.Add(path.CleanPath());
                }
                catch { }
            }

            return glyph;
        }        

        #endregion
        #region private methods

        /// <summary>
        /// Walks code one byte at a time. Bytes 28 and 32 to 255 push numbers, and the other bytes
        /// are operators that consume the stack. Any branch that reads extra bytes advances
        /// currentPathIndex past them itself. hintCount is shared by reference with every nested
        /// call.
        /// </summary>
        private void Interpret(byte[] code, int fontIndex, ComponentFactory stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            // Stays true until a stem or move operator finds the optional leading width operand
            // and removes it. It is a local, so each nested Interpret call starts with its own
            // fresh flag.
            bool flag = true;
            int op = 0;
            double number = 0;
            for (int currentPathIndex = 0; currentPathIndex < code.Length; currentPathIndex++)
            {
                op = code[currentPathIndex];
                // Single-byte integers are the byte minus 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (op >= 32 && op <= 246)
                {
                    number = op - 139;
                    stack.OpenAssistant(number);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive integers cover 108 to 1131. Bytes 248 and 10 give
                    // (1*256)+10+108 = 374.
                    int next = (int)code[currentPathIndex + 1];
                    number = (op - 247) * 256 + next + 108;
                    stack.OpenAssistant(number);
                    currentPathIndex++;
                }
                else if (op >= 251 && op <= 254)
                {
                    // Negative mirror of the previous case. Bytes 252 and 10 give -(1*256)-10-108
                    // = -374, so the range is -108 to -1131.
                    int next = code[currentPathIndex + 1];
                    number = -(op - 251) * 256 - next - 108;
                    stack.OpenAssistant(number);
                    currentPathIndex++;
                }
                else
                {
                    switch (op)
                    {
                        // These operator bytes are skipped without touching the stack or the path.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            break;
                        case 255:
                            // Byte 255 is followed by a 16.16 fixed-point number. The high two
                            // bytes form a signed integer part and the low two an unsigned
                            // fraction, so 00 01 80 00 gives 1 + 32768/65536 = 1.5.
                            Int16 intValue = (Int16)((code[currentPathIndex + 1] << 8) + code[currentPathIndex + 2]);
                            Int32 fracValue = (Int32)((code[currentPathIndex + 3] << 8) + code[currentPathIndex + 4]);
                            number = intValue + ((float)fracValue) / 0x10000;
                            stack.OpenAssistant(number);
                            currentPathIndex += 4;
                            break;
                        case 28:
                            // Byte 28 carries a signed 16-bit integer in the next two bytes. FF 38
                            // gives -256 + 56 = -200.
                            number = (Int16)(code[currentPathIndex + 1] << 8) + code[currentPathIndex + 2];
                            stack.OpenAssistant(number);
                            currentPathIndex += 2;
                            break;
                        case 1:
                            HStem(stack, ref hintCount, ref flag);
                            break;
                        case 3:
                            VStem(stack, ref hintCount, ref flag);
                            break;
                        case 4:
                            VMoveTo(stack, path, ref flag);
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
                        case 10:
                            CallSubr(fontIndex, stack, ref hintCount, path);
                            break;
                        case 12:
                            // Byte 12 escapes to a two-byte operator chosen by the following byte.
                            // A second byte with no case does nothing, and the increment after the
                            // switch skips the second byte in every case.
                            switch (code[currentPathIndex + 1])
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
                                    Abs(stack);
                                    break;
                                case 10:
                                    Add(stack);
                                    break;
                                case 11:
                                    Sub(stack);
                                    break;
                                case 12:
                                    Div(stack);
                                    break;
                                case 14:
                                    Neg(stack);
                                    break;
                                case 15:
                                    Eq(stack);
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
                                    Mul(stack);
                                    break;
                                case 26:
                                    Sqrt(stack);
                                    break;
                                case 27:
                                    Dup(stack);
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
                                    HFlex(stack, path);
                                    break;
                                case 35:
                                    Flex(stack, path);
                                    break;
                                case 36:
                                    HFlex1(stack, path);
                                    break;
                                case 37:
                                    Flex1(stack, path);
                                    break;
                            }
                            currentPathIndex++;
                            break;
                        case 14:
                            // Endchar does work only when it carries accent operands; the loop
                            // still goes on reading any bytes that follow.
                            EndChar(fontIndex, stack, ref hintCount, path);
                            break;
                        case 18:
                            HStem(stack, ref hintCount, ref flag);
                            break;
                        case 19:
                            // Hintmask is followed by mask bytes, one per eight hints. HintMask
                            // returns that count so the loop steps over them rather than decoding
                            // them as operators.
                            currentPathIndex += HintMask(stack, ref hintCount, ref flag);
                            break;
                        case 20:
                            currentPathIndex += CounterMask(stack, ref hintCount, ref flag);
                            break;
                        case 21:
                            RMoveTo(stack, path, ref flag);
                            break;
                        case 22:
                            HMoveTo(stack, path, ref flag);
                            break;
                        case 23:
                            VStem(stack, ref hintCount, ref flag);
                            break;
                        case 24:
                            RCurveLine(stack, path);
                            break;
                        case 25:
                            RLineCurve(stack, path);
                            break;
                        case 26:
                            VVCurveTo(stack, path);
                            break;
                        case 27:
                            HHCurveTo(stack, path);
                            break;
                        case 29:
                            CallGlobalSubr(fontIndex, stack, ref hintCount, path);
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
        /// Each stem is an edge and width pair, and the pair is removed and counted while its
        /// values are discarded; only hintCount changes. An odd count while the width is pending
        /// means the first operand is the glyph width, which is taken first. Five operands give a
        /// width and two stems, raising hintCount by 2.
        /// </summary>
        private void HStem(ComponentFactory stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && (stack.FindVector % 2) == 1)
            {
                double vertValue = stack.SearchGroup();
                widthPending = false;
            }

            // The loop relies on each RemoveStream call lowering FindVector by one.
            while (stack.FindVector > 0)
            {
                hintCount++;
                stack.RemoveStream();
                stack.RemoveStream();
            }
        }

        /// <summary>
        /// Same counting as HStem, for vertical stems. Both feed hintCount, which HintMask and
        /// CounterMask turn into a byte count.
        /// </summary>
        private void VStem(ComponentFactory stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && (stack.FindVector % 2) == 1)
            {
                double horizValue = stack.SearchGroup();
                widthPending = false;
            }

            while (stack.FindVector > 0)
            {
                hintCount++;
                stack.RemoveStream();
                stack.RemoveStream();
            }
        }

        /// <summary>
        /// Operands left on the stack before hintmask are an implicit vstem list and are counted
        /// first, so the mask length includes them. The result is ceil(hintCount / 8): 9 hints give
        /// (9-1)/8+1 = 2 bytes, 8 give 1, and 0 give 0.
        /// </summary>
        private int HintMask(ComponentFactory stack, ref int hintCount, ref bool widthPending)
        {
            int n = 0;

            if (stack.FindVector > 0)
            {
                VStem(stack, ref hintCount, ref widthPending);
            }

            if (hintCount > 0)
            {
                n = (hintCount - 1) / 8 + 1;
            }

            stack.HideCommand();

            return n;
        }

        /// <summary>
        /// Same rule as HintMask: counts any pending stems, clears the stack and returns the number
        /// of mask bytes to skip.
        /// </summary>
        private int CounterMask(ComponentFactory stack, ref int hintCount, ref bool widthPending)
        {
            int n = 0;

            if (stack.FindVector > 0)
            {
                VStem(stack, ref hintCount, ref widthPending);
            }

            if (hintCount > 0)
            {
                n = (hintCount - 1) / 8 + 1;
            }

            stack.HideCommand();

            return n;
        }

        /// <summary>
        /// Rmoveto takes dx and dy, so an odd operand count while the width is pending means an
        /// extra leading width, which is dropped first. With operands w, 10, 20 the width is
        /// dropped and the move is (10, 20).
        /// </summary>
        private void RMoveTo(ComponentFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.FindVector % 2) == 1)
                {
                    double dy = stack.SearchGroup();
                    widthPending = false;
                }
            }

            double dx = stack.SearchGroup();
            double dy2 = stack.SearchGroup();

            path.ReduceControl(dx, dy2);
            stack.HideCommand();
        }

        /// <summary>
        /// Hmoveto takes a single dx, so here an even count signals the leading width. With
        /// operands w, 30 the move is (30, 0).
        /// </summary>
        private void HMoveTo(ComponentFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.FindVector % 2) == 0)
                {
                    var _ = stack.SearchGroup();
                    widthPending = false;
                }
            }

            double horizValue = stack.SearchGroup();

            path.ReduceControl(horizValue, 0);
            stack.HideCommand();
        }

        /// <summary>
        /// Mirror of HMoveTo for a vertical move: an even count while the width is pending drops
        /// the first operand as the width.
        /// </summary>
        private void VMoveTo(ComponentFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.FindVector % 2) == 0)
                {
                    double vertValue = stack.SearchGroup();
                    widthPending = false;
                }
            }

            double dy = stack.SearchGroup();
            path.ReduceControl(0, dy);
            stack.HideCommand();
        }

        /// <summary>
        /// Draws one relative line per dx, dy pair until fewer than two operands remain. A leftover
        /// single operand is discarded by the clear.
        /// </summary>
        private void RLineTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.FindVector >= 2)
            {
                double dx = stack.SearchGroup();
                double dy = stack.SearchGroup();
                path.SelectOutline(dx, dy);
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. An odd count starts with one horizontal
        /// line and then takes vertical and horizontal pairs; an even count takes horizontal and
        /// vertical pairs. Operands 10, 20, 30 draw (10,0), (0,20), (30,0).
        /// </summary>
        private void HLineTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            if ((stack.FindVector % 2) == 1)
            {
                double dx1 = stack.SearchGroup();
                path.SelectOutline(dx1, 0);

                // The loop relies on each SearchGroup call lowering FindVector. Both branches take
                // operands until the stack is empty, so no clear call follows.
                while (stack.FindVector > 0)
                {
                    double dy2 = stack.SearchGroup();
                    path.SelectOutline(0, dy2);
                    double dx3 = stack.SearchGroup();
                    path.SelectOutline(dx3, 0);
                }
            }
            else
            {
                while (stack.FindVector > 0)
                {
                    double dx2 = stack.SearchGroup();
                    path.SelectOutline(dx2, 0);
                    double dy3 = stack.SearchGroup();
                    path.SelectOutline(0, dy3);
                }
            }
        }

        /// <summary>
        /// Same alternation as HLineTo but starting vertically: operands 10, 20, 30 draw (0,10),
        /// (20,0), (0,30).
        /// </summary>
        private void VLineTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            if ((stack.FindVector % 2) == 1)
            {
                double dy1 = stack.SearchGroup();
                path.SelectOutline(0, dy1);

                while (stack.FindVector > 0)
                {
                    double dx2 = stack.SearchGroup();
                    path.SelectOutline(dx2, 0);
                    double dy3 = stack.SearchGroup();
                    path.SelectOutline(0, dy3);
                }
            }
            else
            {
                while (stack.FindVector > 0)
                {
                    double dy2 = stack.SearchGroup();
                    path.SelectOutline(0, dy2);
                    double dx3 = stack.SearchGroup();
                    path.SelectOutline(dx3, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is one relative cubic curve, passed to ClearPane as two
        /// control offsets and an end offset. Fewer than six left over are dropped by the clear.
        /// </summary>
        private void RRCurveTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.FindVector >= 6)
            {
                double dx1 = stack.SearchGroup();
                double dy1 = stack.SearchGroup();
                double dx2 = stack.SearchGroup();
                double dy2 = stack.SearchGroup();
                double dx3 = stack.SearchGroup();
                double dy3 = stack.SearchGroup();
                path.ClearPane(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Curves are read while at least eight operands remain, six for a curve plus two for the
        /// closing line, and the last two operands make the line. With 8 operands this draws one
        /// curve and then one line.
        /// </summary>
        private void RCurveLine(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.FindVector >= 8)
            {
                double dxa = stack.SearchGroup();
                double dya = stack.SearchGroup();
                double dxb = stack.SearchGroup();
                double dyb = stack.SearchGroup();
                double dxc = stack.SearchGroup();
                double dyc = stack.SearchGroup();
                path.ClearPane(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dx = stack.SearchGroup();
            double dy = stack.SearchGroup();
            path.SelectOutline(dx, dy);

            stack.HideCommand();
        }

        /// <summary>
        /// Lines are read while at least eight operands remain, so the final six form the closing
        /// curve. With 10 operands this draws two lines and then one curve.
        /// </summary>
        private void RLineCurve(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.FindVector >= 8)
            {
                double dx = stack.SearchGroup();
                double dy = stack.SearchGroup();
                path.SelectOutline(dx, dy);
            }

            double vert1 = stack.SearchGroup();
            double horiz = stack.SearchGroup();
            double vert2 = stack.SearchGroup();
            double horiz2 = stack.SearchGroup();
            double vert3 = stack.SearchGroup();
            double horiz3 = stack.SearchGroup();
            path.ClearPane(vert1, horiz, vert2, horiz2, vert3, horiz3);

            stack.HideCommand();
        }

        /// <summary>
        /// Each curve starts and ends vertically and takes four operands. An odd count supplies a
        /// leading dx that applies only to the first curve and is reset to 0 after it. Operands 3,
        /// 10, 4, 5, 6 give offsets (3,10), (4,5), (0,6).
        /// </summary>
        private void VVCurveTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double dx = 0;
            if ((stack.FindVector % 2) == 1)
            {
                dx = stack.SearchGroup();
            }
            while (stack.FindVector >= 4)
            {
                double dy1 = stack.SearchGroup();
                double dx2 = stack.SearchGroup();
                double dy2 = stack.SearchGroup();
                double dy3 = stack.SearchGroup();
                path.ClearPane(dx, dy1, dx2, dy2, 0, dy3);
                dx = 0;
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo: an odd count's leading operand becomes the first
        /// curve's starting dy. Operands 3, 10, 4, 5, 6 give offsets (10,3), (4,5), (6,0).
        /// </summary>
        private void HHCurveTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double dy = 0;
            if ((stack.FindVector % 2) == 1)
            {
                dy = stack.SearchGroup();
            }
            while (stack.FindVector >= 4)
            {
                double dx1 = stack.SearchGroup();
                double dx2 = stack.SearchGroup();
                double dy2 = stack.SearchGroup();
                double dx3 = stack.SearchGroup();
                path.ClearPane(dx1, dy, dx2, dy2, dx3, 0);
                dy = 0;
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Curves alternate between starting vertical and starting horizontal, and the operand
        /// count picks the layout. A count 4 or 5 above a multiple of 8 opens with one
        /// vertical-start curve followed by pairs; a multiple of 8, or one above, is pairs only;
        /// any other count draws nothing before the clear. When exactly five operands remain, the
        /// last is removed with RemoveStream and becomes the next curve's final offset along the
        /// other axis.
        /// </summary>
        private void VHCurveTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            int argIndex = stack.FindVector;
            if (((argIndex - 4) % 8 == 0) || ((argIndex - 4) % 8 == 1))
            {
                double dx6 = 0;
                if (argIndex == 5)
                {
                    dx6 = stack.RemoveStream();
                }
                // C# evaluates arguments left to right, so the inline SearchGroup calls take
                // operands in order. Operands a, b, c, d give offsets (0,a), (b,c), (d,0).
                path.ClearPane(0, stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), dx6);
                while (stack.FindVector >= 8)
                {
                    path.ClearPane(stack.SearchGroup(), 0, stack.SearchGroup(), stack.SearchGroup(), 0, stack.SearchGroup());
                    dx6 = stack.FindVector == 5 ? stack.RemoveStream() : 0;
                    path.ClearPane(0, stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), dx6);
                }
            }
            else if ((argIndex % 8 == 0) || (argIndex % 8 == 1))
            {
                while (stack.FindVector >= 8)
                {
                    path.ClearPane(0, stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), 0);
                    double d6 = stack.FindVector == 5 ? stack.RemoveStream() : 0;
                    path.ClearPane(stack.SearchGroup(), 0, stack.SearchGroup(), stack.SearchGroup(), d6, stack.SearchGroup());
                }
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Same layout rules as VHCurveTo with the axes swapped, so the first curve starts
        /// horizontal: operands a, b, c, d give offsets (a,0), (b,c), (0,d).
        /// </summary>
        private void HVCurveTo(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            int argIndex = stack.FindVector;
            if (((argIndex - 4) % 8 == 0) || ((argIndex - 4) % 8 == 1))
            {
                double dx6 = 0;
                if (argIndex == 5)
                {
                    dx6 = stack.RemoveStream();
                }
                path.ClearPane(stack.SearchGroup(), 0, stack.SearchGroup(), stack.SearchGroup(), dx6, stack.SearchGroup());
                while (stack.FindVector >= 8)
                {
                    path.ClearPane(0, stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), 0);
                    dx6 = stack.FindVector == 5 ? stack.RemoveStream() : 0;
                    path.ClearPane(stack.SearchGroup(), 0, stack.SearchGroup(), stack.SearchGroup(), dx6, stack.SearchGroup());
                }
            }
            else if (argIndex % 8 == 0 || argIndex % 8 == 1)
            {
                while (stack.FindVector >= 8)
                {
                    path.ClearPane(stack.SearchGroup(), 0, stack.SearchGroup(), stack.SearchGroup(), 0, stack.SearchGroup());
                    double d6 = stack.FindVector == 5 ? stack.RemoveStream() : 0;
                    path.ClearPane(0, stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), d6);
                }
            }
            stack.HideCommand();
        }

        /// <summary>
        /// Draws two consecutive relative curves from twelve operands. Anything beyond them, such
        /// as a flex depth, is dropped by the clear without being read.
        /// </summary>
        private void Flex(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double d1 = stack.SearchGroup();
            double d2 = stack.SearchGroup();
            double d3 = stack.SearchGroup();
            double d4 = stack.SearchGroup();
            double d5 = stack.SearchGroup();
            double d6 = stack.SearchGroup();

            path.ClearPane(d1, d2, d3, d4, d5, d6);

            path.ClearPane(stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup(), stack.SearchGroup());
            stack.HideCommand();
        }

        /// <summary>
        /// Seven operands describe two curves with flat ends. The second curve's middle point moves
        /// by -dy2, so its end returns to the starting height; for dy2 = 15 the outline rises 15
        /// and then falls 15.
        /// </summary>
        private void HFlex(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SearchGroup();
            double dx2 = stack.SearchGroup();
            double dy2 = stack.SearchGroup();
            double dx3 = stack.SearchGroup();
            double dx4 = stack.SearchGroup();
            double dx5 = stack.SearchGroup();
            double dx6 = stack.SearchGroup();

            path.ClearPane(dx1, 0, dx2, dy2, dx3, 0);
            path.ClearPane(dx4, 0, dx5, -dy2, dx6, 0);

            stack.HideCommand();
        }

        /// <summary>
        /// Eleven operands give five relative points, plus one more value that places the sixth
        /// point along a single axis.
        /// </summary>
        private void Flex1(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SearchGroup();
            double dy1 = stack.SearchGroup();
            double dx2 = stack.SearchGroup();
            double dy2 = stack.SearchGroup();
            double dx3 = stack.SearchGroup();
            double dy3 = stack.SearchGroup();
            double dx4 = stack.SearchGroup();
            double dy4 = stack.SearchGroup();
            double dx5 = stack.SearchGroup();
            double dy5 = stack.SearchGroup();
            double fd = stack.SearchGroup();
            double f = 0;
            double rot = 0;
            // With the dx values summing to 100 and the dy values to 20, x dominates, so the last
            // point moves fd in x and -20 in y and ends level with the start.
            double deltaX = dx1 + dx2 + dx3 + dx4 + dx5;
            double deltaY = dy1 + dy2 + dy3 + dy4 + dy5;
            // The last operand moves the final point only along the axis where the total travel is
            // larger. The other axis returns to its starting value for that point.
            if (System.Math.Abs(deltaX) > System.Math.Abs(deltaY))
            {
                f = fd;
                rot = -deltaY;
            }
            else
            {
                f = -deltaX;
                rot = fd;
            }
            path.ClearPane(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ClearPane(dx4, dy4, dx5, dy5, f, rot);
            stack.HideCommand();
        }

        /// <summary>
        /// Nine operands. The last curve's end dy is -(dy1 + dy2 + dy5), which brings the outline
        /// back to the starting height: dy1 = 5, dy2 = 10 and dy5 = -3 give a final dy of -12.
        /// </summary>
        private void HFlex1(ComponentFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SearchGroup();
            double dy1 = stack.SearchGroup();
            double dx2 = stack.SearchGroup();
            double dy2 = stack.SearchGroup();
            double dx3 = stack.SearchGroup();
            double dx4 = stack.SearchGroup();
            double dx5 = stack.SearchGroup();
            double dy5 = stack.SearchGroup();
            double dx6 = stack.SearchGroup();

            path.ClearPane(dx1, dy1, dx2, dy2, dx3, 0);
            path.ClearPane(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.HideCommand();
        }

        /// <summary>
        /// Pops the subroutine number and looks it up with DeleteEmulator. A null result skips the
        /// call, with the number already removed from the stack. Operands pushed before the call
        /// stay on the shared stack for the subroutine to consume.
        /// </summary>
        private void CallGlobalSubr(int fontIndex, ComponentFactory stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int index = (int)stack.RemoveStream();
            byte[] localCode = this.fontManager.DeleteEmulator(index, true);
            if (localCode != null)
            {
                InterpretNested(localCode, fontIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Every recursive interpretation goes through here. Once nestingDepth already exceeds
        /// MaxSubrNesting, the nested bytes are not run and the caller continues with its next
        /// byte.
        /// </summary>
        private void InterpretNested(byte[] code, int fontIndex, ComponentFactory stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            if (this.nestingDepth > MaxSubrNesting)
            {
                return;
            }

            this.nestingDepth++;
            try
            {
                Interpret(code, fontIndex, stack, ref hintCount, path);
            }
            finally
            {
                // Runs even when the nested code throws, so the depth counter stays balanced for
                // later glyphs drawn by the same instance.
                this.nestingDepth--;
            }
        }

        /// <summary>
        /// Handles endchar used for an accented character. The base glyph is drawn, the path is
        /// offset by the accent position through HideWindow, and then the accent is drawn into the
        /// same path. If either charstring is null, nothing is drawn.
        /// </summary>
        private void EndChar(int fontIndex, ComponentFactory stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            byte[] localCode1;
            byte[] localCode2;
            double dx;
            double dy;

            ReadAccentedCharacter(stack, out localCode1, out localCode2, out dx, out dy);
            if (localCode1 != null && localCode2 != null)
            {
                InterpretNested(localCode2, fontIndex, stack, ref hintCount, path);

                path.HideWindow(dx, dy);

                // Reset so that the accent's own stems size its hintmasks from zero, not from
                // after the base glyph's stems.
                hintCount = 0;

                InterpretNested(localCode1, fontIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Reads the four trailing operands: accent x, accent y, base code and accent code. With
        /// fewer than four, every output stays null or 0. Extra leading operands, such as a width,
        /// are read and discarded until exactly four remain.
        /// </summary>
        private void ReadAccentedCharacter(ComponentFactory stack, out byte[] accentCode, out byte[] baseCode, out double accentX, out double accentY)
        {
            int index1 = 0;
            int index2 = 0;

            accentCode = baseCode = null;
            accentX = accentY = 0;

            if (stack.FindVector >= 4)
            {
                while (stack.FindVector >= 5)
                {
                    stack.SearchGroup();
                }

                accentX = stack.SearchGroup();
                accentY = stack.SearchGroup();
                index2 = (int)stack.SearchGroup();
                index1 = (int)stack.SearchGroup();

                // Each code is converted with EditTextFile before ReplaceStore fetches its
                // charstring. If either lookup returns null, EndChar draws neither part.
                index1 = this.fontManager.EditTextFile(index1);
                accentCode = this.fontManager.ReplaceStore(index1);

                index2 = this.fontManager.EditTextFile(index2);
                baseCode = this.fontManager.ReplaceStore(index2);
            }
        }

        /// <summary>
        /// Local subroutine call: the number is popped and looked up with DisposeBookmark for the
        /// fontIndex that BuildBuilder chose. A null result skips the call.
        /// </summary>
        private void CallSubr(int fontIndex, ComponentFactory stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int index = (int)stack.RemoveStream();
            byte[] localCode = this.fontManager.DisposeBookmark(fontIndex, index, true);
            if (localCode != null)
            {
                InterpretNested(localCode, fontIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// The logic operators treat any nonzero value as true and push 1 or 0.
        /// </summary>
        private void And(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();
            if (dx2 != 0 && dx1 != 0)
            {
                stack.OpenAssistant(1);
            }
            else
            {
                stack.OpenAssistant(0);
            }
        }

        private void Or(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();
            if (dx2 != 0 || dx1 != 0)
            {
                stack.OpenAssistant(1);
            }
            else
            {
                stack.OpenAssistant(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero operand and 0 for any other value.
        /// </summary>
        private void Not(ComponentFactory stack)
        {
            double bval = stack.RemoveStream();
            if (bval != 0)
            {
                stack.OpenAssistant(0);
            }
            else
            {
                stack.OpenAssistant(1);
            }
        }

        /// <summary>
        /// Pushes 1 only when the two popped values are exactly equal as doubles.
        /// </summary>
        private void Eq(ComponentFactory stack)
        {
            double dx = stack.RemoveStream();
            if (stack.RemoveStream() == dx)
            {
                stack.OpenAssistant(1);
            }
            else
            {
                stack.OpenAssistant(0);
            }
        }

        /// <summary>
        /// Operands are s1 s2 v1 v2: s1 is pushed when v1 &lt;= v2, otherwise s2. For 5 7 1 2 it
        /// pushes 5, and for 5 7 3 2 it pushes 7.
        /// </summary>
        private void IfElse(ComponentFactory stack)
        {
            double dx1, dx2, dx3, dx4;
            dx1 = stack.RemoveStream();
            dx4 = stack.RemoveStream();
            dx2 = stack.RemoveStream();
            dx3 = stack.RemoveStream();
            if (dx4 <= dx1)
            {
                stack.OpenAssistant(dx3);
            }
            else
            {
                stack.OpenAssistant(dx2);
            }
        }

        /// <summary>
        /// Pops the index, then the value. An index outside the 64 slots discards the value with no
        /// other effect.
        /// </summary>
        private void Put(ComponentFactory stack)
        {
            int index = (int)stack.RemoveStream();
            double val = stack.RemoveStream();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                this.transientArray[index] = val;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one shorter than after a
        /// successful get.
        /// </summary>
        private void Get(ComponentFactory stack)
        {
            int index = (int)stack.RemoveStream();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                stack.OpenAssistant(this.transientArray[index]);
            }
        }

        private void Abs(ComponentFactory stack)
        {
            double dx = stack.RemoveStream();
            stack.OpenAssistant(System.Math.Abs(dx));
        }

        private void Add(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();
            stack.OpenAssistant(dx2 + dx1);
        }

        /// <summary>
        /// The top of the stack is the subtrahend, so 10 3 sub pushes 7.
        /// </summary>
        private void Sub(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();
            stack.OpenAssistant(dx2 - dx1);
        }

        /// <summary>
        /// The top value is the divisor, so 10 4 div pushes 2.5. A zero divisor pushes 0 rather
        /// than an infinity.
        /// </summary>
        private void Div(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();

            if (dx1 == 0)
            {
                stack.OpenAssistant(0);
            }
            else
            {
                stack.OpenAssistant(dx2 / dx1);
            }
        }

        private void Neg(ComponentFactory stack)
        {
            double dx = stack.RemoveStream();
            stack.OpenAssistant(-dx);
        }

        /// <summary>
        /// Uses a new Random on each call. A zero draw is replaced by 1, so the pushed value is
        /// never 0, and the float cast reduces it to single precision.
        /// </summary>
        private void PushRandom(ComponentFactory stack)
        {
            Random rnd = new Random();
            double val = (float)rnd.NextDouble();
            if (val == 0)
            {
                val = 1;
            }
            stack.OpenAssistant(val);
        }

        private void Mul(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            double dx2 = stack.RemoveStream();
            stack.OpenAssistant(dx2 * dx1);
        }

        /// <summary>
        /// A negative input is clamped to 0 first, so it pushes 0. The root is rounded to float
        /// precision.
        /// </summary>
        private void Sqrt(ComponentFactory stack)
        {
            double dx1 = stack.RemoveStream();
            if (dx1 < 0)
            {
                dx1 = 0;
            }
            stack.OpenAssistant((float)System.Math.Sqrt(dx1));
        }

        private void Drop(ComponentFactory stack)
        {
            double dx = stack.RemoveStream();
        }

        /// <summary>
        /// Turns a stack ending in a, b into one ending in b, a.
        /// </summary>
        private void Exchange(ComponentFactory stack)
        {
            double dx = stack.RemoveStream();
            double dy = stack.RemoveStream();
            stack.OpenAssistant(dx);
            stack.OpenAssistant(dy);
        }

        /// <summary>
        /// An index outside 0 to count-1 falls back to 0, which copies the top value. With five
        /// values left and index 2, the indexer is read at 5-2-1 = 2.
        /// </summary>
        private void Index(ComponentFactory stack)
        {
            int index = (int)stack.RemoveStream();
            if (index < 0 || index >= stack.FindVector)
            {
                index = 0;
            }
            stack.OpenAssistant(stack[(stack.FindVector - index) - 1]);
        }

        /// <summary>
        /// Pops the shift amount, then the count of values to roll, and hands both to ShowIcon. A
        /// count of 0 or less only removes those two operands.
        /// </summary>
        private void Roll(ComponentFactory stack)
        {
            int number = (int)stack.RemoveStream();
            int total = (int)stack.RemoveStream();
            if (total > 0)
            {
                stack.ShowIcon(total, number);
            }
        }

        /// <summary>
        /// Pushes the value returned by RegisterSymbol, so the stack grows by one.
        /// </summary>
        private void Dup(ComponentFactory stack)
        {
            stack.OpenAssistant(stack.RegisterSymbol());
        }

        #endregion
    }
}
