/*
 * Turns a glyph's charstring bytes into an outline. SaveQueue resolves the glyph index and its
 * bytes through the font. Interpret then runs the bytes as a stack machine in the Type 2
 * charstring encoding, and the drawing operators feed relative moves, lines and cubic curves into
 * the caller's ExtensibleGraphicPath. One MethodFactory stack serves the whole glyph, so
 * subroutines and both halves of an accented character see and clear the same operands. Afterwards
 * the path is transformed by the font matrix and stored in the returned GlyphDefinition. The
 * subroutine depth and the 64-slot transient array are instance fields, so they persist between
 * glyphs and would be shared by concurrent calls on one instance.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class AspectHelper
    {
        /// <summary>
        /// Source of charstrings, subroutines, matrices and glyph index mapping; every lookup in
        /// this class goes through it.
        /// </summary>
        private MenuResolver font;
        /// <summary>
        /// Storage for the put and get operators. It is allocated once in the constructor and never
        /// cleared, so values stored while drawing one glyph are still present for the next.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Limit on nested subroutine and accent interpretation. A call that arrives when subrDepth
        /// is already 10 is skipped, not recursed into.
        /// </summary>
        private const int MaxSubrDepth = 10;
        /// <summary>
        /// Current nesting depth. It is raised before each nested Interpret and lowered in a
        /// finally, so an exception inside a subroutine still restores it.
        /// </summary>
        private int subrDepth;

        internal AspectHelper(MenuResolver font)
        {
            this.font = font;
            transientArray = new double[64];
        }

        /// <summary>
        /// Builds the outline for one glyph into the caller's path and returns a GlyphDefinition.
        /// The definition holds that outline, or nothing when the index cannot be resolved, no
        /// charstring exists, or interpretation throws.
        /// </summary>
        internal GlyphDefinition SaveQueue(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // When ToggleLine.queryInitialized is not 0xffff and ConnectStream.currentNames is
            // present, the incoming index is remapped through ConnectStream. Index 0 is passed
            // through unmapped. Otherwise the index is only bounds-checked against BuildTextFile.
            if ((this.font.ToggleLine.queryInitialized != 0xffff) && (this.font.ConnectStream.currentNames != null))
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.font.ConnectStream.InsertAspect((ushort) glyphIndex);
                    // A nonzero index that maps to 0 has no charstring, so an empty glyph is
                    // returned.
                    if (glyphIndex == 0)
                        return glyph;
                }
            }
            else if (glyphIndex >= this.font.BuildTextFile)
                return glyph;

            byte[] charString = this.font.ReplaceQueue(glyphIndex);
            if (charString == null)
                return glyph;

            // Chooses the font dictionary whose local subroutines CallSubr will use for this
            // glyph.
            int fontDictIndex = this.font.AddAssembly(glyphIndex);

            // Stems are counted across the glyph and every subroutine it calls, because hintmask
            // and cntrmask need the running total to size their mask bytes.
            int stemCount = 0;
            MethodFactory stack = new MethodFactory();
            path.ListPath();

            try
            {
                // Any exception here, including an index past the end of a truncated charstring,
                // is swallowed by the empty catch. Nothing is then added to glyph.DeleteMenu.
                Interpret(charString, fontDictIndex, stack, ref stemCount, path);

                // Starts from ToggleLine.rootOutput and, when the first SearchLine entry has its
                // own matrix, either combines the two or uses that entry's matrix alone, depending
                // on ToggleLine.firstTimer.
                PdfMatrix fontMatrix = this.font.ToggleLine.rootOutput;
                if ((this.font.SearchLine != null) && (this.font.SearchLine.Count > 0))
                {
                    MemoryEventArgs fontDict = this.font.SearchLine[0];
                    if ((fontDict != null) && ((object)fontDict.rootOutput != null))
                    {
                        if (this.font.ToggleLine.firstTimer)
                        {
                            // Copies first because Multiply's result is not assigned; it works on
                            // the copy and leaves ToggleLine.rootOutput as it was.
                            fontMatrix = new PdfMatrix(fontMatrix);
                            fontMatrix.Multiply(fontDict.rootOutput);
                        }
                        else
                        {
                            fontMatrix = fontDict.rootOutput;
                        }
                    }
                }
                // The path receives its own copy, so later changes to it cannot reach the font's
                // matrices.
                PdfMatrix matrix = new PdfMatrix(fontMatrix);
                path.DeployCommand(matrix);
                // Adding the finished outline is the last step of the try, so a glyph is either
                // complete or empty.
                glyph.DeleteMenu.Add(path.BatchBuildIcon());
            }
            catch { }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once. Numbers are pushed onto the stack, and each operator byte
        /// dispatches to a handler that consumes operands. Interpretation continues to the end of
        /// the array even after endchar, and nested calls re-enter this method with the same stack,
        /// stemCount and path.
        /// </summary>
        private void Interpret(byte[] charString, int fontDictIndex, MethodFactory stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            bool widthPending;
            int b0;
            double value;

            // Local to each call, so a subroutine starts with its own pending width check.
            widthPending = true;

            b0 = 0;
            value = 0.0;
            // Multi-byte numbers and operators advance i past their extra bytes inside the loop
            // body.
            for (int i = 0; i < charString.Length; i++)
            {
                b0 = charString[i];

                // Single-byte integers cover -107..107. For example, 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if ((b0 >= 32) && (b0 <= 246))
                {
                    value = b0 - 139;
                    stack.EnableFile(value);
                    continue;
                }

                if ((b0 >= 247) && (b0 <= 250))
                {
                    // Two-byte positive integer 108..1131. For example, 247,0 gives 108 and
                    // 250,255 gives 3*256+255+108 = 1131.
                    int b1 = charString[i + 1];
                    value = ((b0 - 247) * 0x100) + b1 + 108;
                    stack.EnableFile(value);
                    i++;
                    continue;
                }

                if ((b0 >= 251) && (b0 <= 254))
                {
                    // Two-byte negative integer -108..-1131. For example, 251,0 gives -108 and
                    // 254,255 gives -1131.
                    int b1 = charString[i + 1];
                    value = -(b0 - 251) * 0x100 - b1 - 108;
                    stack.EnableFile(value);
                    i++;
                    continue;
                }

                switch (b0)
                {
                    // These operator bytes are read and ignored, with no operands consumed.
                    // Because 11 is among them, a subroutine ends only when its byte array runs
                    // out.
                    case 2:
                        continue;

                    case 9:
                        continue;

                    case 11:
                        continue;

                    case 13:
                        continue;

                    case 15:
                        continue;

                    case 0x10:
                        continue;

                    case 0x11:
                        continue;
                }

                if (b0 == 0xFF)
                {
                    // Signed 16.16 fixed-point value from four bytes. For example, 0,1,128,0 gives
                    // hi = 1 and lo = 0x8000, so the value is 1 + 32768/65536 = 1.5.
                    short hi = (short)((charString[i + 1] << 8) + charString[i + 2]);
                    int lo = (charString[i + 3] << 8) + charString[i + 4];
                    value = (float)hi + ((float)lo / 65536.0f);

                    stack.EnableFile(value);
                    i += 4;
                    continue;
                }

                if (b0 == 0x1c)
                {
                    // Signed 16-bit integer from two bytes. For example, 255,254 gives -2 through
                    // the short cast.
                    value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                    stack.EnableFile(value);
                    i += 2;
                    continue;
                }

                // Drawing, hint and call operators. Each handler takes its operands from the
                // shared stack.
                switch (b0)
                {
                    case 1:
                        {
                            HStem(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 3:
                        {
                            VStem(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 4:
                        {
                            VMoveTo(stack, path, ref widthPending);
                            continue;
                        }
                    case 5:
                        {
                            RLineTo(stack, path);
                            continue;
                        }
                    case 6:
                        {
                            HLineTo(stack, path);
                            continue;
                        }
                    case 7:
                        {
                            VLineTo(stack, path);
                            continue;
                        }
                    case 8:
                        {
                            RRCurveTo(stack, path);
                            continue;
                        }
                    case 10:
                        {
                            // Takes a local subroutine index from the top of the stack and runs
                            // that subroutine inline.
                            CallSubr(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        }
                    case 12:
                        {
                            // Escaped operator: the next byte selects the operation. Unknown
                            // selectors are ignored, but their byte is still skipped by the i++
                            // below.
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
                                    Abs(stack);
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

                                case 0x12:
                                    Drop(stack);
                                    break;

                                case 20:
                                    Put(stack);
                                    break;

                                case 0x15:
                                    Get(stack);
                                    break;

                                case 0x16:
                                    IfElse(stack);
                                    break;

                                case 0x17:
                                    PushRandom(stack);
                                    break;

                                case 0x18:
                                    Multiply(stack);
                                    break;

                                case 0x1a:
                                    Sqrt(stack);
                                    break;

                                case 0x1b:
                                    Duplicate(stack);
                                    break;

                                case 0x1c:
                                    Exchange(stack);
                                    break;

                                case 0x1d:
                                    Index(stack);
                                    break;

                                case 30:
                                    Roll(stack);
                                    break;

                                case 0x22:
                                    HFlex(stack, path);
                                    break;

                                case 0x23:
                                    Flex(stack, path);
                                    break;

                                case 0x24:
                                    HFlex1(stack, path);
                                    break;

                                case 0x25:
                                    Flex1(stack, path);
                                    break;
                            }
                            i++;
                            continue;
                        }
                    case 14:
                        {
                            // The loop continues after endchar, so bytes that follow it are still
                            // interpreted.
                            EndChar(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        }
                    case 0x12:
                        {
                            HStem(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 0x13:
                        {
                            // The returned count is the number of mask bytes after the operator,
                            // which are skipped without being read.
                            i += HintMask(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 20:
                        {
                            i += CntrMask(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 0x15:
                        {
                            RMoveTo(stack, path, ref widthPending);
                            continue;
                        }
                    case 0x16:
                        {
                            HMoveTo(stack, path, ref widthPending);
                            continue;
                        }
                    case 0x17:
                        {
                            VStem(stack, ref stemCount, ref widthPending);
                            continue;
                        }
                    case 0x18:
                        {
                            RCurveLine(stack, path);
                            continue;
                        }
                    case 0x19:
                        {
                            RLineCurve(stack, path);
                            continue;
                        }
                    case 0x1a:
                        {
                            VVCurveTo(stack, path);
                            continue;
                        }
                    case 0x1b:
                        {
                            HHCurveTo(stack, path);
                            continue;
                        }
                    case 0x1d:
                        {
                            CallGSubr(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        }
                    case 30:
                        {
                            VHCurveTo(stack, path);
                            continue;
                        }
                    case 0x1f:
                        // Operator 31 falls out of the switch to the HVCurveTo call below. Every
                        // other unlisted byte is ignored by the default branch.
                        break;
                    default:
                        continue;
                }
                HVCurveTo(stack, path);
            }
        }

        /// <summary>
        /// Counts horizontal stems. An odd operand count means an extra leading width, which is
        /// taken from the front and discarded. The remaining values are popped in pairs only to
        /// count them; no hint is recorded.
        /// </summary>
        private void HStem(MethodFactory stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && ((stack.InsertAspect % 2) == 1))
            {
                double width = stack.DeployCommand();
                widthPending = false;
            }
            // Drains the stack completely, so a stray odd operand still adds one stem.
            while (stack.InsertAspect > 0)
            {
                stemCount++;
                double dy = stack.DetachTeltanex();
                double y = stack.DetachTeltanex();
            }
        }

        /// <summary>
        /// Same as HStem for vertical stems. HintMask and CntrMask also call it to absorb implied
        /// vstem operands left before the mask.
        /// </summary>
        private void VStem(MethodFactory stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && ((stack.InsertAspect % 2) == 1))
            {
                double width = stack.DeployCommand();
                widthPending = false;
            }
            while (stack.InsertAspect > 0)
            {
                stemCount++;
                double dx = stack.DetachTeltanex();
                double x = stack.DetachTeltanex();
            }
        }

        /// <summary>
        /// Returns how many mask bytes follow: one bit per stem, rounded up to whole bytes. For
        /// example, 9 stems give (8/8)+1 = 2 bytes, and 0 stems give 0.
        /// </summary>
        private int HintMask(MethodFactory stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.InsertAspect > 0)
            {
                this.VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                maskLength = ((stemCount - 1) / 8) + 1;
            }
            // Clears the stack so leftover operands do not reach the next operator.
            stack.InsertAction();
            return maskLength;
        }

        private int CntrMask(MethodFactory stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.InsertAspect > 0)
            {
                this.VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                maskLength = ((stemCount - 1) / 8) + 1;
            }
            stack.InsertAction();
            return maskLength;
        }

        /// <summary>
        /// Moves by dx, dy. A third, odd operand is a leading width, removed first so the move
        /// reads the right pair. The stack is then cleared.
        /// </summary>
        private void RMoveTo(MethodFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.InsertAspect % 2) == 1)
                {
                    double width = stack.DeployCommand();
                    widthPending = false;
                }
            }
            double dx = stack.DeployCommand();
            double dy = stack.DeployCommand();
            path.NavigateIcon(dx, dy);
            stack.InsertAction();
        }

        /// <summary>
        /// Takes one dx. Here an even count, such as 2, marks the first operand as a width, because
        /// the operator itself needs only one.
        /// </summary>
        private void HMoveTo(MethodFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.InsertAspect % 2) == 0)
                {
                    double width = stack.DeployCommand();
                    widthPending = false;
                }
            }
            double dx = stack.DeployCommand();
            path.NavigateIcon(dx, 0.0);
            stack.InsertAction();
        }

        /// <summary>
        /// Vertical counterpart of HMoveTo. Two operands mean width then dy, and one means dy only.
        /// </summary>
        private void VMoveTo(MethodFactory stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.InsertAspect % 2) == 0)
                {
                    double width = stack.DeployCommand();
                    widthPending = false;
                }
            }
            double dy = stack.DeployCommand();
            path.NavigateIcon(0.0, dy);
            stack.InsertAction();
        }

        /// <summary>
        /// Draws one relative line per dx, dy pair. An odd leftover operand is discarded by the
        /// clear.
        /// </summary>
        private void RLineTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.InsertAspect >= 2)
            {
                double dx = stack.DeployCommand();
                double dy = stack.DeployCommand();
                path.OpenCommand(dx, dy);
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Draws alternating horizontal and vertical lines. An odd count starts with a horizontal
        /// line and then takes dy, dx pairs; for example, 3 operands give x, y, x. An even count
        /// takes dx, dy pairs. There is no clear afterwards, so the loops leave it empty only when
        /// the count matches the pattern.
        /// </summary>
        private void HLineTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            if ((stack.InsertAspect % 2) == 1)
            {
                double dx = stack.DeployCommand();
                path.OpenCommand(dx, 0.0);
                while (stack.InsertAspect > 0)
                {
                    double dy = stack.DeployCommand();
                    path.OpenCommand(0.0, dy);
                    dx = stack.DeployCommand();
                    path.OpenCommand(dx, 0.0);
                }
            }
            else
            {
                while (stack.InsertAspect > 0)
                {
                    double dx = stack.DeployCommand();
                    path.OpenCommand(dx, 0.0);
                    double dy = stack.DeployCommand();
                    path.OpenCommand(0.0, dy);
                }
            }
        }



        /// <summary>
        /// Mirror of HLineTo starting with a vertical line. For example, 3 operands give y, x, y,
        /// and 4 give y, x, y, x.
        /// </summary>
        private void VLineTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            if ((stack.InsertAspect % 2) == 1)
            {
                double dy = stack.DeployCommand();
                path.OpenCommand(0.0, dy);
                while (stack.InsertAspect > 0)
                {
                    double dx = stack.DeployCommand();
                    path.OpenCommand(dx, 0.0);
                    dy = stack.DeployCommand();
                    path.OpenCommand(0.0, dy);
                }
            }
            else
            {
                while (stack.InsertAspect > 0)
                {
                    double dy = stack.DeployCommand();
                    path.OpenCommand(0.0, dy);
                    double dx = stack 
                        .DeployCommand();
                    path.OpenCommand(dx, 0.0);
                }
            }
        }

        /// <summary>
        /// Draws one curve per six operands, given as the deltas to the two control points and the
        /// end point. Fewer than six leftovers are dropped by the clear.
        /// </summary>
        private void RRCurveTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.InsertAspect >= 6)
            {
                double dxa = stack.DeployCommand();
                double dya = stack.DeployCommand();
                double dxb = stack.DeployCommand();
                double dyb = stack.DeployCommand();
                double dxc = stack.DeployCommand();
                double dyc = stack.DeployCommand();
                path.TestFunction(dxa, dya, dxb, dyb, dxc, dyc);
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Draws curves until only the final line's pair remains. For example, 14 operands give two
        /// curves (14 to 8 to 2) and then a line.
        /// </summary>
        private void RCurveLine(MethodFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.InsertAspect >= 8)
            {
                double dxa = stack.DeployCommand();
                double dya = stack.DeployCommand();
                double dxb = stack.DeployCommand();
                double dyb = stack.DeployCommand();
                double dxc = stack.DeployCommand();
                double dyc = stack.DeployCommand();
                path.TestFunction(dxa, dya, dxb, dyb, dxc, dyc);
            }
            double dxd = stack.DeployCommand();
            double dyd = stack.DeployCommand();
            path.OpenCommand(dxd, dyd);
            stack.InsertAction();
        }

        /// <summary>
        /// Draws lines while at least eight operands remain, then one curve from the last six. For
        /// example, 10 operands give two lines (10 to 8 to 6) and then the curve.
        /// </summary>
        private void RLineCurve(MethodFactory stack, ExtensibleGraphicPath path)
        {
            while (stack.InsertAspect >= 8)
            {
                double dxa = stack.DeployCommand();
                double dya = stack.DeployCommand();
                path.OpenCommand(dxa, dya);
            }
            double dxb = stack.DeployCommand();
            double dyb = stack.DeployCommand();
            double dxc = stack.DeployCommand();
            double dyc = stack.DeployCommand();
            double dxd = stack.DeployCommand();
            double dyd = stack.DeployCommand();
            path.TestFunction(dxb, dyb, dxc, dyc, dxd, dyd);
            stack.InsertAction();
        }

        /// <summary>
        /// Curves that start and end vertically. An odd count carries an extra dx for the first
        /// curve only. For example, 5 operands give one curve (dx1, dya, dxb, dyb, 0, dyc).
        /// </summary>
        private void VVCurveTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0.0;
            if ((stack.InsertAspect % 2) == 1)
            {
                dx1 = stack.DeployCommand();
            }
            while (stack.InsertAspect >= 4)
            {
                double dya = stack.DeployCommand();
                double dxb = stack.DeployCommand();
                double dyb = stack.DeployCommand();
                double dyc = stack.DeployCommand();
                path.TestFunction(dx1, dya, dxb, dyb, 0.0, dyc);
                dx1 = 0.0;
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Curves that start and end horizontally. An odd count carries an extra dy for the first
        /// curve only, reset to 0 after use.
        /// </summary>
        private void HHCurveTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0.0;
            if ((stack.InsertAspect % 2) == 1)
            {
                dy1 = stack.DeployCommand();
            }
            while (stack.InsertAspect >= 4)
            {
                double dxa = stack.DeployCommand();
                double dxb = stack.DeployCommand();
                double dyb = stack.DeployCommand();
                double dxc = stack.DeployCommand();
                path.TestFunction(dxa, dy1, dxb, dyb, dxc, 0.0);
                dy1 = 0.0;
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Alternating curves, the first starting vertical. Counts 4, 5, 12, 13 and so on start
        /// with a single vertical-first curve and then take pairs. Counts 8, 9, 16, 17 and so on
        /// are made of pairs only. An odd count's last operand, taken from the top, is the extra
        /// delta of the final curve. For example, 13 gives one curve (13 to 9), then a pair: four
        /// operands leave 5, the top one is popped, and the last four finish it.
        /// </summary>
        private void VHCurveTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            int count = stack.InsertAspect;
            // Counts matching neither pattern, including fewer than 4, draw nothing and are just
            // cleared.
            if (((count - 4) % 8 == 0) || ((count - 4) % 8 == 1))
            {
                double lastDelta = 0;
                if (count == 5)
                    lastDelta = stack.DetachTeltanex();

                // Arguments are evaluated left to right, so the four operands are consumed in
                // stack order.
                path.TestFunction(0.0, stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), lastDelta);

                while (stack.InsertAspect >= 8)
                {
                    path.TestFunction(stack.DeployCommand(), 0.0, stack.DeployCommand(), stack.DeployCommand(), 0.0, stack.DeployCommand());
                    lastDelta = stack.InsertAspect == 5 ? stack.DetachTeltanex() : 0;
                    path.TestFunction(0.0, stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), lastDelta);
                }
            }
            else if ((count % 8 == 0) || (count % 8 == 1))
            {
                // Each pair is a vertical-first curve followed by a horizontal-first one.
                while (stack.InsertAspect >= 8)
                {
                    path.TestFunction(0.0, stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), 0.0);
                    var lastDelta = stack.InsertAspect == 5 ? stack.DetachTeltanex() : 0;
                    path.TestFunction(stack.DeployCommand(), 0.0, stack.DeployCommand(), stack.DeployCommand(), lastDelta, stack.DeployCommand());
                }
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Same layout as VHCurveTo with the first curve starting horizontally. An odd count's
        /// extra delta becomes the final curve's dy, or its dx when the last curve starts
        /// vertically.
        /// </summary>
        private void HVCurveTo(MethodFactory stack, ExtensibleGraphicPath path)
        {
            int count = stack.InsertAspect;
            if (((count - 4) % 8 == 0) || ((count - 4) % 8 == 1))
            {
                double lastDelta = 0;
                if (count == 5)
                    lastDelta = stack.DetachTeltanex();

                path.TestFunction(stack.DeployCommand(), 0.0, stack.DeployCommand(), stack.DeployCommand(), lastDelta, stack.DeployCommand());

                while (stack.InsertAspect >= 8)
                {
                    path.TestFunction(0.0, stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), 0.0);
                    lastDelta = stack.InsertAspect == 5 ? stack.DetachTeltanex() : 0;
                    path.TestFunction(stack.DeployCommand(), 0.0, stack.DeployCommand(), stack.DeployCommand(), lastDelta, stack.DeployCommand());
                }
            }
            else if ((count % 8 == 0) || (count % 8 == 1))
            {
                while (stack.InsertAspect >= 8)
                {
                    path.TestFunction(stack.DeployCommand(), 0.0, stack.DeployCommand(), stack.DeployCommand(), 0.0, stack.DeployCommand());
                    var lastDelta = stack.InsertAspect == 5 ? stack.DetachTeltanex() : 0;
                    path.TestFunction(0.0, stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), stack.DeployCommand(), lastDelta);
                }
            }
            stack.InsertAction();
        }

        /// <summary>
        /// Two consecutive curves from twelve operands. A thirteenth operand, if present, is left
        /// on the stack and removed by the clear.
        /// </summary>
        private void Flex(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.DeployCommand();
            double dy1 = stack.DeployCommand();
            double dx2 = stack.DeployCommand();
            double dy2 = stack.DeployCommand();
            double dx3 = stack.DeployCommand();
            double dy3 = stack.DeployCommand();

            path.TestFunction(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.DeployCommand();
            dy1 = stack.DeployCommand();
            dx2 = stack.DeployCommand();
            dy2 = stack.DeployCommand();
            dx3 = stack.DeployCommand();
            dy3 = stack.DeployCommand();

            path.TestFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.InsertAction();
        }

        /// <summary>
        /// Two curves whose end points stay on the starting height. The second curve's control
        /// point drops by -dy2, undoing the rise of the first.
        /// </summary>
        private void HFlex(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.DeployCommand();
            double dx2 = stack.DeployCommand();
            double dy2 = stack.DeployCommand();
            double dx3 = stack.DeployCommand();
            double dx4 = stack.DeployCommand();
            double dx5 = stack.DeployCommand();
            double dx6 = stack.DeployCommand();

            path.TestFunction(dx1, 0, dx2, dy2, dx3, 0);
            path.TestFunction(dx4, 0, dx5, -dy2, dx6, 0);
            stack.InsertAction();
        }

        /// <summary>
        /// Two curves from eleven operands. Only the last operand's axis is inferred, which the
        /// inline comment below describes.
        /// </summary>
        private void Flex1(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.DeployCommand();
            double dy1 = stack.DeployCommand();
            double dx2 = stack.DeployCommand();
            double dy2 = stack.DeployCommand();
            double dx3 = stack.DeployCommand();
            double dy3 = stack.DeployCommand();
            double dx4 = stack.DeployCommand();
            double dy4 = stack.DeployCommand();
            double dx5 = stack.DeployCommand();
            double dy5 = stack.DeployCommand();
            // Net movement of the first five points, used to pick the axis of d6 and the closing
            // delta on the other axis.
            double sumX = ((dx1 + dx2) + dx3) + dx4 + dx5;
            double sumY = ((dy1 + dy2) + dy3) + dy4 + dy5;
            double d6 = stack.DeployCommand();
            double z = 0.0;
            double w = 0.0;
            // The last delta runs along the dominant axis of the summed movement and the other
            // returns to the start. Example: sums of 100 and 5 make d6 the dx.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                z = d6;
                w = -sumY;
            }
            else
            {
                w = d6;
                z = -sumX;
            }

            path.TestFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            path.TestFunction(dx4, dy4, dx5, dy5, z, w);
            stack.InsertAction();
        }

        /// <summary>
        /// Two curves that return to the starting height. The final dy is -(dy1+dy2+dy5). For
        /// example, dy1 = 10, dy2 = 5 and dy5 = -3 end with dy = -12.
        /// </summary>
        private void HFlex1(MethodFactory stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.DeployCommand();
            double dy1 = stack.DeployCommand();
            double dx2 = stack.DeployCommand();
            double dy2 = stack.DeployCommand();
            double dx3 = stack.DeployCommand();
            double dx4 = stack.DeployCommand();
            double dx5 = stack.DeployCommand();
            double dy5 = stack.DeployCommand();
            double dx6 = stack.DeployCommand();

            path.TestFunction(dx1, dy1, dx2, dy2, dx3, 0);
            path.TestFunction(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.InsertAction();
        }

        /// <summary>
        /// Handles the accented-character form of endchar. The base glyph is drawn first. The path
        /// is then offset by adx, ady and the accent is drawn. Without the four operands, nothing
        /// happens and the stack is kept. Both parts count toward the same depth limit as
        /// subroutines.
        /// </summary>
        private void EndChar(int fontDictIndex, MethodFactory stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] accentCharString;
            byte[] baseCharString;
            double adx;
            double ady;
            this.ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out adx, out ady);
            if ((accentCharString != null) && (baseCharString != null) && (this.subrDepth < MaxSubrDepth))
            {
                this.subrDepth++;
                try
                {
                    this.Interpret(baseCharString, fontDictIndex, stack, ref stemCount, path);
                    path.EditAssistant(adx, ady);
                    // The accent's hints are counted from zero so its own mask lengths are sized
                    // correctly.
                    stemCount = 0;
                    this.Interpret(accentCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Reads adx, ady and the two character codes from the last four operands, dropping any
        /// earlier ones such as a width. It then resolves each code through ChangeDisk and
        /// ReplaceQueue. Outputs stay null and 0.0 when fewer than four operands are present.
        /// </summary>
        private void ReadAccentedCharacter(MethodFactory stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentCharString = baseCharString = null;
            adx = ady = 0.0;

            if (stack.InsertAspect >= 4)
            {
                // With five or more operands, the front ones are discarded so the last four line
                // up. For example, 5 operands drop the first one.
                while (stack.InsertAspect >= 5)
                {
                    var ignored = stack.DeployCommand();
                }

                adx = stack.DeployCommand();
                ady = stack.DeployCommand();
                baseCode = (int)stack.DeployCommand();
                accentCode = (int)stack.DeployCommand();
                accentCode = this.font.ChangeDisk(accentCode);
                accentCharString = this.font.ReplaceQueue(accentCode);
                baseCode = this.font.ChangeDisk(baseCode);
                baseCharString = this.font.ReplaceQueue(baseCode);
            }
        }

        /// <summary>
        /// Pops the subroutine index and looks it up in the font dictionary chosen for this glyph.
        /// A missing subroutine or the depth limit makes the call a no-op, but the index has still
        /// been consumed.
        /// </summary>
        private void CallSubr(int fontDictIndex, MethodFactory stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.DetachTeltanex();
            byte[] subr = this.font.FormatPath(fontDictIndex, subrIndex, true);
            if ((subr != null) && (this.subrDepth < MaxSubrDepth))
            {
                this.subrDepth++;
                try
                {
                    this.Interpret(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Same as CallSubr for global subroutines, which do not depend on the font dictionary.
        /// </summary>
        private void CallGSubr(int fontDictIndex, MethodFactory stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.DetachTeltanex();
            byte[] subr = this.font.GenerateFunction(subrIndex, true);

            if ((subr != null) && (this.subrDepth < MaxSubrDepth))
            {
                this.subrDepth++;
                try
                {
                    this.Interpret(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }
        

        /// <summary>
        /// Pushes 1.0 when both popped values are nonzero, else 0.0. Both values are always popped.
        /// </summary>
        private void And(MethodFactory stack)
        {
            double first = stack.DetachTeltanex();
            if ((stack.DetachTeltanex() != 0.0) && (first != 0.0))
            {
                stack.EnableFile(1.0);
            }
            else
            {
                stack.EnableFile(0.0);
            }
        }

        /// <summary>
        /// Pushes 1.0 when either popped value is nonzero, else 0.0.
        /// </summary>
        private void Or(MethodFactory stack)
        {
            double first = stack.DetachTeltanex();
            if ((stack.DetachTeltanex() != 0.0) || (first != 0.0))
            {
                stack.EnableFile(1.0);
            }
            else
            {
                stack.EnableFile(0.0);
            }
        }

        /// <summary>
        /// Pushes 1.0 for a zero operand and 0.0 for anything else.
        /// </summary>
        private void Not(MethodFactory stack)
        {
            if (stack.DetachTeltanex() != 0.0)
            {
                stack.EnableFile(0.0);
            }
            else
            {
                stack.EnableFile(1.0);
            }
        }

        /// <summary>
        /// Exact double comparison, so values that differ by rounding count as unequal.
        /// </summary>
        private void Equal(MethodFactory stack)
        {
            double first = stack.DetachTeltanex();
            if (stack.DetachTeltanex() == first)
            {
                stack.EnableFile(1.0);
            }
            else
            {
                stack.EnableFile(0.0);
            }
        }

        /// <summary>
        /// Stack holds s1 s2 v1 v2 with v2 on top. For example, 5 7 2 3 pushes 5 because 2 &lt;= 3,
        /// while 5 7 4 3 pushes 7.
        /// </summary>
        private void IfElse(MethodFactory stack)
        {
            double v2 = stack.DetachTeltanex();
            double v1 = stack.DetachTeltanex();
            double s2 = stack.DetachTeltanex();
            double s1 = stack.DetachTeltanex();
            if (v1 <= v2)
            {
                stack.EnableFile(s1);
            }
            else
            {
                stack.EnableFile(s2);
            }
        }

        /// <summary>
        /// Stores the value below the index. An index outside 0..63 is ignored, but both operands
        /// are still popped.
        /// </summary>
        private void Put(MethodFactory stack)
        {
            int index = (int)stack.DetachTeltanex();
            double value = stack.DetachTeltanex();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                this.transientArray[index] = value;
            }
        }

        /// <summary>
        /// Pushes the stored value. An out-of-range index pushes nothing, so the stack shrinks by
        /// one.
        /// </summary>
        private void Get(MethodFactory stack)
        {
            int index = (int)stack.DetachTeltanex();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                stack.EnableFile(this.transientArray[index]);
            }
        }

        private void Abs(MethodFactory stack)
        {
            double value = stack.DetachTeltanex();
            stack.EnableFile(Math.Abs(value));
        }

        /// <summary>
        /// Operands are popped top first. For example, pushing 10 then 3 leaves 13.
        /// </summary>
        private void Add(MethodFactory stack)
        {
            double second = stack.DetachTeltanex();
            double first = stack.DetachTeltanex();
            stack.EnableFile(first + second);
        }

        /// <summary>
        /// Subtracts the top from the value below it. For example, pushing 10 then 3 leaves 7.
        /// </summary>
        private void Subtract(MethodFactory stack)
        {
            double second = stack.DetachTeltanex();
            double first = stack.DetachTeltanex();
            stack.EnableFile(first - second);
        }

        /// <summary>
        /// Division by zero pushes 0.0 instead of infinity or NaN.
        /// </summary>
        private void Divide(MethodFactory stack)
        {
            double second = stack.DetachTeltanex();
            double first = stack.DetachTeltanex();
            if (second == 0.0)
            {
                stack.EnableFile(0.0);
            }
            else
            {
                stack.EnableFile(first / second);
            }
        }

        private void Negate(MethodFactory stack)
        {
            double value = stack.DetachTeltanex();
            stack.EnableFile(-value);
        }

        /// <summary>
        /// A new Random is created on every call. The value is rounded to float, and 0 is replaced
        /// by 1, so the result lies in (0, 1].
        /// </summary>
        private void PushRandom(MethodFactory stack)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0.0)
            {
                value = 1.0;
            }
            stack.EnableFile(value);
        }

        private void Multiply(MethodFactory stack)
        {
            double second = stack.DetachTeltanex();
            double first = stack.DetachTeltanex();
            stack.EnableFile(first * second);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, and the result is rounded to float precision.
        /// </summary>
        private void Sqrt(MethodFactory stack)
        {
            double value = stack.DetachTeltanex();
            if (value < 0.0)
            {
                value = 0.0;
            }
            stack.EnableFile((float)Math.Sqrt(value));
        }

        /// <summary>
        /// Pops and discards the top value.
        /// </summary>
        private void Drop(MethodFactory stack)
        {
            double value = stack.DetachTeltanex();
        }

        /// <summary>
        /// Swaps the two top values. For example, pushing 1 then 2 leaves 2 on top of 1.
        /// </summary>
        private void Exchange(MethodFactory stack)
        {
            double second = stack.DetachTeltanex();
            double first = stack.DetachTeltanex();
            stack.EnableFile(second);
            stack.EnableFile(first);
        }

        /// <summary>
        /// Copies a stack element to the top, counted from the top, where index 0 reads
        /// stack[count-1]. Out-of-range indices fall back to 0. For example, index 7 on a
        /// three-element stack copies stack[2].
        /// </summary>
        private void Index(MethodFactory stack)
        {
            int index = (int)stack.DetachTeltanex();
            if (index < 0 || index >= stack.InsertAspect)
            {
                index = 0;
            }

            stack.EnableFile(stack[stack.InsertAspect - index - 1]);
        }

        /// <summary>
        /// Pops the shift, then the element count, and rotates that many elements through
        /// SplitView. A count of zero or less does nothing beyond removing the two operands.
        /// </summary>
        private void Roll(MethodFactory stack)
        {
            int shift = (int)stack.DetachTeltanex();
            int count = (int)stack.DetachTeltanex();
            if (count > 0)
            {
                stack.SplitView(count, shift);
            }
        }

        /// <summary>
        /// Pushes the value ListVector returns, placing a second copy on the stack.
        /// </summary>
        private void Duplicate(MethodFactory stack)
        {
            stack.EnableFile(stack.ListVector());
        }
    }
}
