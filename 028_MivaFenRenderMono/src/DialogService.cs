/*
 * Turns a glyph's Type 2 charstring into an outline path. BatchBuildServer maps the glyph index,
 * fetches the charstring bytes from the font object, runs them through ExecuteCharstring, and then
 * applies the font matrix to the finished path. ExecuteCharstring decodes operand bytes onto a
 * DriveQueue stack and passes each operator byte to a small handler. The handler uses up that
 * stack and adds moves, lines and curves to the shared GraphicPath. Subroutine calls and the
 * accented form of endchar recurse through ExecuteNested, which shares the stack, stem count and
 * path with its caller. The transient array and the nesting counter are instance fields, so they
 * persist across calls on the same instance.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds the font object whose charstrings, subroutines and matrices it reads, plus interpreter
    /// state that lives across glyph builds.
    /// </summary>
    internal class DialogService
    {
        byte[] scratchBuffer;
        /// <summary>
        /// Source of everything external the interpreter needs: the charstring bytes by glyph
        /// index, the charset mapping, local and global subroutines, accent code mapping and the
        /// font matrices.
        /// </summary>
        ProjectDesigner font;
        /// <summary>
        /// Storage for the put and get operators, with 64 slots. Indexes outside 0..63 are ignored
        /// by both operators. It is never cleared, so values written while building one glyph are
        /// still there when the next glyph is built.
        /// </summary>
        double[] transientArray;

        // One accent composition plus up to ten nested subroutine calls.
        private const int MaxNestingDepth = 11;
        /// <summary>
        /// Current recursion depth of ExecuteNested. It is raised on entry and lowered in a finally
        /// block, so it returns to its previous value even when a nested run throws.
        /// </summary>
        int nestingDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogService"/> class.
        /// </summary>
        internal DialogService(ProjectDesigner font)
        {
            // Every handler reads the font through this field, so it must be non-null before
            // BatchBuildServer is called.
            this.font = font;
            scratchBuffer = new byte[32];
            // Allocated once and reused by every glyph built with this instance.
            transientArray = new double[64];
        }

        /// <summary>
        /// Builds the outline of the glyph with the given index.
        /// </summary>
        /// <param name="index">The glyph index.</param>
        /// <returns>The glyph definition; empty when the glyph is not available.</returns>
        internal GlyphDefinition BatchBuildServer(int index)
        {
            // Returned as is, with no path added, when the index is rejected or no charstring
            // exists.
            GlyphDefinition glyph = new GlyphDefinition();
            // A charset mapping is used only when both checks pass. Otherwise the index is taken
            // as a direct charstring index and is range checked against SelectBitmap instead.
            bool hasCharset = (font.RebuildDockingPane.idLength != 65535) && (font.SearchBuilder.propStoreInitialized != null);

            if (hasCharset)
            {
                // Index 0 skips the charset lookup and is used unchanged.
                if (index != 0)
                {
                    // Maps the incoming code through the charset. A result of 0 means no glyph is
                    // mapped, and an empty glyph is returned rather than drawing glyph 0.
                    index = font.SearchBuilder.CleanProject((ushort)index);
                    if (index == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (index >= font.SelectBitmap)
            {
                return glyph;
            }

            // A null result means there is nothing to draw, so the empty glyph is returned without
            // touching the path.
            byte[] charstring = font.HideView(index);
            if (charstring != null)
            {
                // Selects which local subroutine set ProcessCallSubr asks the font for. It is
                // passed unchanged through every nested call.
                int fontIndex = font.AttachAssembly(index);
                int stemCount = 0;
                // The path is seeded with one item of command 1 carrying a fresh two-element point
                // array. The relative coordinates of later moves and lines are applied on top of
                // this item.
                GraphicPathItem start = new GraphicPathItem();
                start.ItemCommand = 1;
                start.Points = new double[2];
                GraphicPath path = new GraphicPath(start);
                // One operand stack serves the whole glyph, including every subroutine and the
                // base and accent charstrings of an accented character.
                DriveQueue stack = new DriveQueue();
                try
                {
                    // Any exception thrown from here on is swallowed by the empty catch. Because
                    // the Add call sits inside the same try, a failed run returns the glyph
                    // without this path.
                    ExecuteCharstring(charstring, fontIndex, stack, ref stemCount, path);
                    PdfMatrix glyphMatrix = font.RebuildDockingPane.currentLock;
                    PdfMatrix matrix;

                    // Only the first entry of ExtractControl is consulted, and only when it exists
                    // and carries its own matrix. Otherwise the top-level matrix is used alone.
                    if (font.ExtractControl != null)
                    {
                        if (font.ExtractControl.Count > 0)
                        {
                            NodeFactory fontDict = font.ExtractControl[0];
                            if ((fontDict != null) && (fontDict.currentLock != null))
                            {
                                if (font.RebuildDockingPane.lastOutput)
                                {
                                    // Combine the top level matrix with the one of the font dictionary.
                                    glyphMatrix = new PdfMatrix(glyphMatrix);
                                    // Multiply is applied to a new PdfMatrix built from the
                                    // top-level matrix, not to the top-level object held by the
                                    // font.
                                    glyphMatrix.Multiply(fontDict.currentLock);
                                }
                                else
                                {
                                    // When lastOutput is false, the font dictionary's matrix
                                    // replaces the top-level matrix instead of being combined with
                                    // it.
                                    glyphMatrix = fontDict.currentLock;
                                }
                            }
                        }
                    }

                    matrix = new PdfMatrix(glyphMatrix);
                    // The matrix is applied only after the whole charstring has run, so every
                    // handler works in raw charstring units.
                    path.EnableSymbol(matrix);
                    glyph.DeleteDomain.Add(path);
                }
                catch
                {
                }
            }
            return glyph;
        }

        /// <summary>
        /// Executes a Type 2 charstring.
        /// </summary>
        /// <param name="data">The charstring data.</param>
        /// <param name="fontIndex">The font index.</param>
        /// <param name="stack">The argument stack.</param>
        /// <param name="stemCount">The number of stem hints.</param>
        /// <param name="path">The path that receives the outline.</param>
        private void ExecuteCharstring(byte[] data, int fontIndex, DriveQueue stack, ref int stemCount, GraphicPath path)
        {
            // True until some stack-clearing operator finds an extra leading operand and takes it
            // as the advance width. After that, no later operator treats its first operand as a
            // width.
            bool hasWidth = true;
            int code = 0;
            double value = 0;

            // Operand bytes are decoded first, then the two switches handle operators. Subroutine
            // bodies arrive as their own arrays through ExecuteNested, so a body ends when the
            // loop reaches the end of that array.
            for (int i = 0; i < data.Length; i++)
            {
                code = data[i];
                // Single-byte integer: for example, 139 decodes to 0, 32 to -107 and 246 to 107.
                if ((code >= 32) && (code <= 246))
                {
                    value = code - 139;
                    stack.HideNode(value);
                    continue;
                }

                if ((code >= 247) && (code <= 250))
                {
                    int next = data[i + 1];
                    // Two-byte positive integer in the range 108 to 1131: for example, bytes 247 0
                    // give 108, and bytes 250 255 give 3*256 + 255 + 108 = 1131.
                    value = ((code - 247) * 256) + next + 108;
                    stack.HideNode(value);
                    // Skips the second byte, which has just been read.
                    i++;
                    continue;
                }

                if ((code >= 251) && (code <= 254))
                {
                    int next = data[i + 1];
                    // Mirror of the positive form, with a range of -108 to -1131: for example,
                    // bytes 251 0 give -108.
                    value = -(code - 251) * 256 - next - 108;
                    stack.HideNode(value);
                    i++;
                    continue;
                }

                // The first switch handles the reserved operators and the two operand encodings
                // that are not packed into the lead byte. The second switch handles the drawing,
                // hint and arithmetic operators.
                switch (code)
                {
                    // reserved
                    case 2:
                    case 9:
                    case 11:
                    case 13:
                    case 15:
                    case 16:
                    case 17:
                        // Reserved codes are ignored and leave the stack as it is. Code 11 is
                        // among them, so a return inside a subroutine has no effect beyond that
                        // byte.
                        continue;

                    case 255:

                        // 16.16 number
                        short integerPart = (short)((data[i + 1] << 8) + data[i + 2]);
                        // Fixed 16.16 value: a signed 16-bit integer part from the next two bytes
                        // and an unsigned 16-bit fraction from the two after. For example, bytes 0
                        // 1 128 0 give 1 + 32768/65536 = 1.5.
                        int fractionPart = ((data[i + 3]) << 8) + data[i + 4];
                        value = integerPart + (fractionPart / 65536.0f);
                        stack.HideNode(value);
                        // Skips the four data bytes, and the loop increment then moves past them.
                        i += 4;
                        continue;

                    case 28:
                        // Signed 16-bit integer, big-endian: for example, bytes 255 255 give -1.
                        value = (short)(((data[i + 1]) << 8) + data[i + 2]);
                        stack.HideNode(value);
                        i += 2;
                        continue;
                }
                // Codes that match no case here, such as 0, fall out of both switches and are
                // ignored with the stack left alone.
                switch (code)
                {
                    case 1:
                        ProcessHStem(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 3:
                        ProcessVStem(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 4:
                        ProcessVMoveTo(stack, path, ref hasWidth);
                        continue;

                    case 5:
                        ProcessRLineTo(stack, path);
                        continue;

                    case 6:
                        ProcessHLineTo(stack, path);
                        continue;

                    case 7:
                        ProcessVLineTo(stack, path);
                        continue;

                    case 8:
                        ProcessRRCurveTo(stack, path);
                        continue;

                    case 10:
                        ProcessCallSubr(fontIndex, stack, ref stemCount, path);
                        continue;

                    // Two-byte operator whose second byte selects the operation. Escape codes that
                    // are not listed do nothing, but the second byte is still skipped by the i++
                    // below.
                    case 12:

                        // escaped operators
                        switch (data[i + 1])
                        {
                            case 3:
                                ProcessAnd(stack);
                                break;

                            case 4:
                                ProcessOr(stack);
                                break;

                            case 5:
                                ProcessNot(stack);
                                break;

                            case 9:
                                ProcessAbs(stack);
                                break;

                            case 10:
                                ProcessAdd(stack);
                                break;

                            case 11:
                                ProcessSub(stack);
                                break;

                            case 12:
                                ProcessDiv(stack);
                                break;

                            case 14:
                                ProcessNeg(stack);
                                break;

                            case 15:
                                ProcessEq(stack);
                                break;

                            case 18:
                                ProcessDrop(stack);
                                break;

                            case 20:
                                ProcessPut(stack);
                                break;

                            case 21:
                                ProcessGet(stack);
                                break;

                            case 22:
                                ProcessIfElse(stack);
                                break;

                            case 23:
                                ProcessRandom(stack);
                                break;

                            case 24:
                                ProcessMul(stack);
                                break;

                            case 26:
                                ProcessSqrt(stack);
                                break;

                            case 27:
                                ProcessDup(stack);
                                break;

                            case 28:
                                ProcessExch(stack);
                                break;

                            case 29:
                                DisablePath(stack);
                                break;

                            case 30:
                                ProcessRoll(stack);
                                break;

                            case 34:
                                ProcessHFlex(stack, path);
                                break;

                            case 35:
                                ProcessFlex(stack, path);
                                break;

                            case 36:
                                ProcessHFlex1(stack, path);
                                break;

                            case 37:
                                ProcessFlex1(stack, path);
                                break;
                        }

                        i++;
                        // This break leaves the outer switch, and the loop then advances past the
                        // escape byte, so it has the same effect as the continue used by the other
                        // cases.
                        break;
                    case 14:
                        // Only the accented-character form of endchar does anything here. A plain
                        // endchar leaves its operands on the stack, and the loop carries on to the
                        // end of the array.
                        ProcessEndChar(fontIndex, stack, ref stemCount, path);
                        continue;

                    case 18:
                        ProcessHStem(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 19:
                        // The mask bytes that follow the operator are skipped by adding their
                        // count to i. Their bit values are never read.
                        i += ProcessHintMask(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 20:
                        i += ProcessCounterMask(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 21:
                        ProcessRMoveTo(stack, path, ref hasWidth);
                        continue;

                    case 22:
                        ProcessHMoveTo(stack, path, ref hasWidth);
                        continue;

                    case 23:
                        ProcessVStem(stack, ref stemCount, ref hasWidth);
                        continue;

                    case 24:
                        ProcessRCurveLine(stack, path);
                        continue;

                    case 25:
                        ProcessRLineCurve(stack, path);
                        continue;

                    case 26:
                        ProcessVVCurveTo(stack, path);
                        continue;

                    case 27:
                        ProcessHHCurveTo(stack, path);
                        continue;

                    case 29:
                        ProcessCallGSubr(fontIndex, stack, ref stemCount, path);
                        continue;

                    case 30:
                        ProcessVHCurveTo(stack, path);
                        continue;

                    case 31:
                        ProcessHVCurveTo(stack, path);
                        continue;
                }
            }
        }

        /// <summary>
        /// Counts horizontal stems. The position and size values are read only to take them off the
        /// stack, because only stemCount affects later behaviour, through the hint mask length.
        /// </summary>
        private void ProcessHStem(DriveQueue stack, ref int stemCount, ref bool hasWidth)
        {
            // Stem operands come in pairs, so an odd count while the width is still pending means
            // an extra leading value. That value is taken first and treated as the width.
            if ((hasWidth == true) && ((stack.CleanProject % 2) == 1))
            {
                // odd argument count, the first one is the width
                double width = stack.DisableAssembly();
                hasWidth = false;
            }

            while (stack.CleanProject > 0)
            {
                // Each pair counts as one stem. For example, six operands with no width add three
                // stems.
                stemCount++;
                double position = stack.DisposeView();
                double size = stack.DisposeView();
            }
        }

        /// <summary>
        /// Same handling as ProcessHStem. Horizontal and vertical stems share one counter because a
        /// hint mask has one bit per stem of either kind.
        /// </summary>
        private void ProcessVStem(DriveQueue stack, ref int stemCount, ref bool hasWidth)
        {
            if ((hasWidth == true) && ((stack.CleanProject % 2) == 1))
            {
                // odd argument count, the first one is the width
                double width = stack.DisableAssembly();
                hasWidth = false;
            }

            while (stack.CleanProject > 0)
            {
                stemCount++;
                double position = stack.DisposeView();
                double size = stack.DisposeView();
            }
        }

        /// <summary>
        /// Returns how many mask bytes follow the operator, so the caller can skip them.
        /// </summary>
        private int ProcessHintMask(DriveQueue stack, ref int stemCount, ref bool hasWidth)
        {
            int maskBytes = 0;

            // Operands left on the stack before hintmask are vertical stem pairs that were not
            // followed by vstem, so they are counted before the mask length is worked out.
            if (stack.CleanProject > 0)
            {
                // implicit vertical stems
                ProcessVStem(stack, ref stemCount, ref hasWidth);
            }

            if (stemCount > 0)
            {
                // One bit per stem, rounded up to whole bytes: 1 to 8 stems need 1 byte, and 10
                // stems need (9 / 8) + 1 = 2 bytes.
                maskBytes = ((stemCount - 1) / 8) + 1;
            }

            // Clears the stack, because hintmask is a stack-clearing operator.
            stack.NavigateDrive();
            return maskBytes;
        }

        /// <summary>
        /// Same logic as ProcessHintMask: the counter mask has the same length and is skipped the
        /// same way.
        /// </summary>
        private int ProcessCounterMask(DriveQueue stack, ref int stemCount, ref bool hasWidth)
        {
            int maskBytes = 0;

            if (stack.CleanProject > 0)
            {
                // implicit vertical stems
                ProcessVStem(stack, ref stemCount, ref hasWidth);
            }

            if (stemCount > 0)
            {
                maskBytes = ((stemCount - 1) / 8) + 1;
            }

            stack.NavigateDrive();
            return maskBytes;
        }

        /// <summary>
        /// Relative move. It takes two operands, so three operands mean a leading width.
        /// </summary>
        private void ProcessRMoveTo(DriveQueue stack, GraphicPath path, ref bool hasWidth)
        {
            if (hasWidth == true)
            {
                if ((stack.CleanProject % 2) == 1)
                {
                    double width = stack.DisableAssembly();
                    hasWidth = false;
                }
            }

            // Operands are taken in the order they were pushed, so dx comes before dy.
            double dx = stack.DisableAssembly();
            double dy = stack.DisableAssembly();
            path.SearchDialog(dx, dy);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Horizontal move with one operand, so an even count (two) means a leading width.
        /// </summary>
        private void ProcessHMoveTo(DriveQueue stack, GraphicPath path, ref bool hasWidth)
        {
            if (hasWidth == true)
            {
                if ((stack.CleanProject % 2) == 0)
                {
                    double width = stack.DisableAssembly();
                    hasWidth = false;
                }
            }

            double dx = stack.DisableAssembly();
            path.SearchDialog(dx, 0);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Vertical move with one operand, so an even count (two) means a leading width.
        /// </summary>
        private void ProcessVMoveTo(DriveQueue stack, GraphicPath path, ref bool hasWidth)
        {
            if (hasWidth == true)
            {
                if ((stack.CleanProject % 2) == 0)
                {
                    double width = stack.DisableAssembly();
                    hasWidth = false;
                }
            }

            double dy = stack.DisableAssembly();
            path.SearchDialog(0, dy);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Draws one relative line per dx, dy pair until fewer than two operands remain. The clear
        /// then drops any odd leftover.
        /// </summary>
        private void ProcessRLineTo(DriveQueue stack, GraphicPath path)
        {
            while (stack.CleanProject >= 2)
            {
                double dx = stack.DisableAssembly();
                double dy = stack.DisableAssembly();

                path.DisableDialog(dx, dy);
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical, starting horizontal: for example, 10 20
        /// 30 draws right 10, up 20, right 30. An odd count ends on a horizontal line and an even
        /// count on a vertical one.
        /// </summary>
        private void ProcessHLineTo(DriveQueue stack, GraphicPath path)
        {
            // The odd case takes the first horizontal line alone so the rest pairs up evenly. The
            // loops empty the stack without a final clear.
            if ((stack.CleanProject % 2) == 1)
            {
                double dx = stack.DisableAssembly();
                path.DisableDialog(dx, 0);

                while (stack.CleanProject > 0)
                {
                    double dy = stack.DisableAssembly();
                    path.DisableDialog(0, dy);
                    dx = stack.DisableAssembly();
                    path.DisableDialog(dx, 0);
                }
                return;
            }

            while (stack.CleanProject > 0)
            {
                double dx = stack.DisableAssembly();
                path.DisableDialog(dx, 0);
                double dy = stack.DisableAssembly();
                path.DisableDialog(0, dy);
            }
        }

        /// <summary>
        /// Mirror of ProcessHLineTo that starts vertical: for example, 10 20 30 draws up 10, right
        /// 20, up 30.
        /// </summary>
        private void ProcessVLineTo(DriveQueue stack, GraphicPath path)
        {
            if ((stack.CleanProject % 2) == 1)
            {
                double dy = stack.DisableAssembly();
                path.DisableDialog(0, dy);

                while (stack.CleanProject > 0)
                {
                    double dx = stack.DisableAssembly();
                    path.DisableDialog(dx, 0);
                    dy = stack.DisableAssembly();
                    path.DisableDialog(0, dy);
                }
                return;
            }

            while (stack.CleanProject > 0)
            {
                double dy = stack.DisableAssembly();
                path.DisableDialog(0, dy);
                double dx = stack.DisableAssembly();
                path.DisableDialog(dx, 0);
            }
        }

        /// <summary>
        /// One curve per six operands: the two control points and the end point, each relative to
        /// the point before. Fewer than six leftover operands are dropped by the clear.
        /// </summary>
        private void ProcessRRCurveTo(DriveQueue stack, GraphicPath path)
        {
            while (stack.CleanProject >= 6)
            {
                double dxa = stack.DisableAssembly();
                double dya = stack.DisableAssembly();
                double dxb = stack.DisableAssembly();
                double dyb = stack.DisableAssembly();
                double dxc = stack.DisableAssembly();
                double dyc = stack.DisableAssembly();

                path.IncreasePlugin(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Curves first, then one closing line. Looping while at least 8 operands remain leaves
        /// exactly the final 2 for the line: for example, 14 operands give two curves and a line.
        /// </summary>
        private void ProcessRCurveLine(DriveQueue stack, GraphicPath path)
        {
            while (stack.CleanProject >= 8)
            {
                double dxa = stack.DisableAssembly();
                double dya = stack.DisableAssembly();
                double dxb = stack.DisableAssembly();
                double dyb = stack.DisableAssembly();
                double dxc = stack.DisableAssembly();
                double dyc = stack.DisableAssembly();

                path.IncreasePlugin(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dx = stack.DisableAssembly();
            double dy = stack.DisableAssembly();
            path.DisableDialog(dx, dy);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Lines first, then one closing curve. Looping while at least 8 operands remain leaves
        /// exactly the 6 curve operands: for example, 10 operands give two lines and the curve.
        /// </summary>
        private void ProcessRLineCurve(DriveQueue stack, GraphicPath path)
        {
            while (stack.CleanProject >= 8)
            {
                double dx = stack.DisableAssembly();
                double dy = stack.DisableAssembly();
                path.DisableDialog(dx, dy);
            }

            double dxa = stack.DisableAssembly();
            double dya = stack.DisableAssembly();
            double dxb = stack.DisableAssembly();
            double dyb = stack.DisableAssembly();
            double dxc = stack.DisableAssembly();
            double dyc = stack.DisableAssembly();
            path.IncreasePlugin(dxa, dya, dxb, dyb, dxc, dyc);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Curves that start and end vertically, four operands each. An odd count puts an extra
        /// leading dx on the first control point only, because dx1 is reset after the first curve.
        /// </summary>
        private void ProcessVVCurveTo(DriveQueue stack, GraphicPath path)
        {
            double dx1 = 0;

            if ((stack.CleanProject % 2) == 1)
            {
                dx1 = stack.DisableAssembly();
            }

            while (stack.CleanProject >= 4)
            {
                double dya = stack.DisableAssembly();
                double dxb = stack.DisableAssembly();
                double dyb = stack.DisableAssembly();
                double dyc = stack.DisableAssembly();

                path.IncreasePlugin(dx1, dya, dxb, dyb, 0, dyc);
                // Only the first curve in the run may have a horizontal start.
                dx1 = 0;
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Curves that start and end horizontally. An odd count puts an extra leading dy on the
        /// first curve only.
        /// </summary>
        private void ProcessHHCurveTo(DriveQueue stack, GraphicPath path)
        {
            double dy1 = 0;

            if ((stack.CleanProject % 2) == 1)
            {
                dy1 = stack.DisableAssembly();
            }

            while (stack.CleanProject >= 4)
            {
                double dxa = stack.DisableAssembly();
                double dxb = stack.DisableAssembly();
                double dyb = stack.DisableAssembly();
                double dxc = stack.DisableAssembly();

                path.IncreasePlugin(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Curves that alternate tangent direction, starting vertical, four operands each plus one
        /// optional final value. Counts of 4 or 5 plus a multiple of 8 give an odd number of
        /// curves, ending horizontal. Counts of 8 or 9 plus a multiple of 8 give an even number,
        /// ending vertical. Any other count draws nothing and the stack is simply cleared.
        /// </summary>
        private void ProcessVHCurveTo(DriveQueue stack, GraphicPath path)
        {
            int count = stack.CleanProject;

            if ((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))
            {
                double last = 0;
                // With exactly five operands the extra value is the last one pushed. It is popped
                // from the top first, while the four curve values are taken from the other end.
                if (count == 5)
                {
                    last = stack.DisposeView();
                }

                // The first curve leaves vertically and arrives horizontally, so its extra value,
                // when present, is the final vertical offset.
                path.IncreasePlugin(0, stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), last);

                while (stack.CleanProject >= 8)
                {
                    // In each pair of curves, a horizontal-start curve is followed by a
                    // vertical-start curve. The optional extra value is read only when exactly
                    // five operands remain, so it belongs to the very last curve. For example, 13
                    // operands give three curves with the extra on the third.
                    path.IncreasePlugin(stack.DisableAssembly(), 0, stack.DisableAssembly(), stack.DisableAssembly(), 0, stack.DisableAssembly());
                    last = (stack.CleanProject == 5) ? stack.DisposeView() : 0;
                    path.IncreasePlugin(0, stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), last);
                }
            }
            else if (((count % 8) == 0) || ((count % 8) == 1))
            {
                while (stack.CleanProject >= 8)
                {
                    // Even-count form: vertical-start then horizontal-start, with the optional
                    // extra becoming the final horizontal offset. For example, 9 operands give two
                    // curves, and the ninth value ends the second curve.
                    path.IncreasePlugin(0, stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), 0);
                    double last = (stack.CleanProject == 5) ? stack.DisposeView() : 0;
                    path.IncreasePlugin(stack.DisableAssembly(), 0, stack.DisableAssembly(), stack.DisableAssembly(), last, stack.DisableAssembly());
                }
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Mirror of ProcessVHCurveTo that starts horizontally, with the same operand-count rules.
        /// </summary>
        private void ProcessHVCurveTo(DriveQueue stack, GraphicPath path)
        {
            int count = stack.CleanProject;

            if ((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))
            {
                double last = 0;
                if (count == 5)
                {
                    last = stack.DisposeView();
                }

                // The first curve leaves horizontally and arrives vertically, so its optional
                // extra is the final horizontal offset.
                path.IncreasePlugin(stack.DisableAssembly(), 0, stack.DisableAssembly(), stack.DisableAssembly(), last, stack.DisableAssembly());

                while (stack.CleanProject >= 8)
                {
                    path.IncreasePlugin(0, stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), 0);
                    last = (stack.CleanProject == 5) ? stack.DisposeView() : 0;
                    path.IncreasePlugin(stack.DisableAssembly(), 0, stack.DisableAssembly(), stack.DisableAssembly(), last, stack.DisableAssembly());
                }
            }
            else if (((count % 8) == 0) || ((count % 8) == 1))
            {
                while (stack.CleanProject >= 8)
                {
                    path.IncreasePlugin(stack.DisableAssembly(), 0, stack.DisableAssembly(), stack.DisableAssembly(), 0, stack.DisableAssembly());
                    double last = (stack.CleanProject == 5) ? stack.DisposeView() : 0;
                    path.IncreasePlugin(0, stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), stack.DisableAssembly(), last);
                }
            }

            stack.NavigateDrive();
        }

        /// <summary>
        /// Two curves from twelve operands. Any remaining value, such as the flex depth, is
        /// discarded by the clear, so a flex always draws as plain curves.
        /// </summary>
        private void ProcessFlex(DriveQueue stack, GraphicPath path)
        {
            double dx1 = stack.DisableAssembly();
            double dy1 = stack.DisableAssembly();
            double dx2 = stack.DisableAssembly();
            double dy2 = stack.DisableAssembly();
            double dx3 = stack.DisableAssembly();
            double dy3 = stack.DisableAssembly();
            path.IncreasePlugin(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.DisableAssembly();
            dy1 = stack.DisableAssembly();
            dx2 = stack.DisableAssembly();
            dy2 = stack.DisableAssembly();
            dx3 = stack.DisableAssembly();
            dy3 = stack.DisableAssembly();
            path.IncreasePlugin(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Horizontal flex from seven operands. The second curve uses -dy2, so the curve ends at
        /// the same height it started.
        /// </summary>
        private void ProcessHFlex(DriveQueue stack, GraphicPath path)
        {
            double dx1 = stack.DisableAssembly();
            double dx2 = stack.DisableAssembly();
            double dy2 = stack.DisableAssembly();
            double dx3 = stack.DisableAssembly();
            double dx4 = stack.DisableAssembly();
            double dx5 = stack.DisableAssembly();
            double dx6 = stack.DisableAssembly();

            path.IncreasePlugin(dx1, 0, dx2, dy2, dx3, 0);
            path.IncreasePlugin(dx4, 0, dx5, -dy2, dx6, 0);

            stack.NavigateDrive();
        }

        /// <summary>
        /// General flex from eleven operands. The sums give the offset of the fifth point from the
        /// start, which is used to pick the axis that the last operand applies to.
        /// </summary>
        private void ProcessFlex1(DriveQueue stack, GraphicPath path)
        {
            double dx1 = stack.DisableAssembly();
            double dy1 = stack.DisableAssembly();
            double dx2 = stack.DisableAssembly();
            double dy2 = stack.DisableAssembly();
            double dx3 = stack.DisableAssembly();
            double dy3 = stack.DisableAssembly();
            double dx4 = stack.DisableAssembly();
            double dy4 = stack.DisableAssembly();
            double dx5 = stack.DisableAssembly();
            double dy5 = stack.DisableAssembly();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double last = stack.DisableAssembly();
            double dx6 = 0;
            double dy6 = 0;

            // the last argument goes to the dominant direction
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

            path.IncreasePlugin(dx1, dy1, dx2, dy2, dx3, dy3);
            path.IncreasePlugin(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.NavigateDrive();
        }

        /// <summary>
        /// Horizontal flex with nine operands. The final dy cancels dy1 + dy2 + dy5, so the
        /// endpoint shares the starting height.
        /// </summary>
        private void ProcessHFlex1(DriveQueue stack, GraphicPath path)
        {
            double dx1 = stack.DisableAssembly();
            double dy1 = stack.DisableAssembly();
            double dx2 = stack.DisableAssembly();
            double dy2 = stack.DisableAssembly();
            double dx3 = stack.DisableAssembly();
            double dx4 = stack.DisableAssembly();
            double dx5 = stack.DisableAssembly();
            double dy5 = stack.DisableAssembly();
            double dx6 = stack.DisableAssembly();

            path.IncreasePlugin(dx1, dy1, dx2, dy2, dx3, 0);
            path.IncreasePlugin(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.NavigateDrive();
        }

        /// <summary>
        /// Only the accented-character form does anything here: the base glyph is drawn first, then
        /// the accent. Both run on the same path, stack and stem counter.
        /// </summary>
        private void ProcessEndChar(int fontIndex, DriveQueue stack, ref int stemCount, GraphicPath path)
        {
            byte[] accentData;
            byte[] baseData;
            double adx;
            double ady;
            ReadAccentedCharacter(stack, out accentData, out baseData, out adx, out ady);

            if ((accentData != null) && (baseData != null))
            {
                ExecuteNested(baseData, fontIndex, stack, ref stemCount, path);
                // Called between the two runs with the accent offset, before any of the accent's
                // own moves are drawn.
                path.SelectPackage(adx, ady);
                // The accent charstring declares its own stems, so the count restarts and its hint
                // masks are sized from its stems alone.
                stemCount = 0;
                ExecuteNested(accentData, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Every recursive run goes through here. At the depth limit the data is skipped silently
        /// and the caller goes on with whatever the stack holds.
        /// </summary>
        private void ExecuteNested(byte[] data, int fontIndex, DriveQueue stack, ref int stemCount, GraphicPath path)
        {
            if (nestingDepth >= MaxNestingDepth)
            {
                return;
            }

            nestingDepth++;
            try
            {
                ExecuteCharstring(data, fontIndex, stack, ref stemCount, path);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// Reads endchar's accent operands. Fewer than four operands leave both arrays null, which
        /// turns the endchar into a no-op.
        /// </summary>
        private void ReadAccentedCharacter(DriveQueue stack, out byte[] accentData, out byte[] baseData, out double adx, out double ady)
        {
            int accentCode = 0;
            int baseCode = 0;

            accentData = baseData = null;
            adx = ady = 0;

            // endchar with the arguments of an accented character
            if (stack.CleanProject >= 4)
            {
                // Anything beyond four operands is dropped from the bottom one value at a time
                // until four remain. For example, five operands drop one leading width.
                while (stack.CleanProject >= 5)
                {
                    // leading width
                    double width = stack.DisableAssembly();
                }

                adx = stack.DisableAssembly();
                ady = stack.DisableAssembly();
                // Operands are taken in push order: offset x, offset y, base code, accent code.
                // The codes are truncated to int before the font maps them.
                baseCode = (int)stack.DisableAssembly();
                accentCode = (int)stack.DisableAssembly();
                accentCode = font.CloneConfig(accentCode);
                // Either lookup may return null, and then ProcessEndChar draws neither part.
                accentData = font.HideView(accentCode);
                baseCode = font.CloneConfig(baseCode);
                baseData = font.HideView(baseCode);
            }
        }

        /// <summary>
        /// The subroutine index is popped from the top. The body then runs on the caller's stack,
        /// so it consumes any operands the caller pushed before it.
        /// </summary>
        private void ProcessCallSubr(int fontIndex, DriveQueue stack, ref int stemCount, GraphicPath path)
        {
            int subrIndex = (int)stack.DisposeView();
            // A null body means no subroutine exists for that index, and the call is skipped with
            // the index already removed.
            byte[] subr = font.BuildEmulator(fontIndex, subrIndex, true);

            if (subr != null)
            {
                ExecuteNested(subr, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Same as ProcessCallSubr, but the body comes from the global set, which does not depend
        /// on fontIndex.
        /// </summary>
        private void ProcessCallGSubr(int fontIndex, DriveQueue stack, ref int stemCount, GraphicPath path)
        {
            int subrIndex = (int)stack.DisposeView();
            byte[] subr = font.ClearIcon(subrIndex, true);

            if (subr != null)
            {
                ExecuteNested(subr, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Pushes 1 only when both popped values are non-zero, otherwise 0. The two values replace
        /// each other's place, so the stack shrinks by one.
        /// </summary>
        private void ProcessAnd(DriveQueue stack)
        {
            double data = stack.DisposeView();

            if ((stack.DisposeView() != 0) && (data != 0))
            {
                stack.HideNode(1);
            }
            else
            {
                stack.HideNode(0);
            }
        }

        /// <summary>
        /// Pushes 1 when either popped value is non-zero, otherwise 0.
        /// </summary>
        private void ProcessOr(DriveQueue stack)
        {
            double data = stack.DisposeView();

            if ((stack.DisposeView() != 0) || (data != 0))
            {
                stack.HideNode(1);
            }
            else
            {
                stack.HideNode(0);
            }
        }

        /// <summary>
        /// Logical negation of the top value: zero becomes 1 and any non-zero value becomes 0.
        /// </summary>
        private void ProcessNot(DriveQueue stack)
        {
            if (stack.DisposeView() != 0)
            {
                stack.HideNode(0);
            }
            else
            {
                stack.HideNode(1);
            }
        }

        /// <summary>
        /// Compares the two top values exactly, with no tolerance, and pushes 1 or 0.
        /// </summary>
        private void ProcessEq(DriveQueue stack)
        {
            double data = stack.DisposeView();

            if (stack.DisposeView() == data)
            {
                stack.HideNode(1);
            }
            else
            {
                stack.HideNode(0);
            }
        }

        /// <summary>
        /// Takes four values: s1 s2 v1 v2, in push order. It pushes s1 when v1 &lt;= v2 and s2
        /// otherwise: for example, 5 7 3 3 leaves 5.
        /// </summary>
        private void ProcessIfElse(DriveQueue stack)
        {
            double v2 = stack.DisposeView();
            double v1 = stack.DisposeView();
            double s2 = stack.DisposeView();
            double s1 = stack.DisposeView();

            if (v1 <= v2)
            {
                stack.HideNode(s1);
            }
            else
            {
                stack.HideNode(s2);
            }
        }

        /// <summary>
        /// The index is on top and the value under it. The index is truncated to int, and a write
        /// outside 0..63 is dropped while both values stay removed.
        /// </summary>
        private void ProcessPut(DriveQueue stack)
        {
            int index = (int)stack.DisposeView();
            double data = stack.DisposeView();

            if ((index >= 0) && (index < transientArray.Length))
            {
                transientArray[index] = data;
            }
        }

        /// <summary>
        /// An index outside the array pushes nothing, so the stack shrinks by one instead of
        /// keeping its size.
        /// </summary>
        private void ProcessGet(DriveQueue stack)
        {
            int index = (int)stack.DisposeView();

            if ((index >= 0) && (index < transientArray.Length))
            {
                stack.HideNode(transientArray[index]);
            }
        }

        private void ProcessAbs(DriveQueue stack)
        {
            double data = stack.DisposeView();
            stack.HideNode(Math.Abs(data));
        }

        /// <summary>
        /// The second operand is on top, so first is the earlier push. For add and mul the order
        /// makes no difference.
        /// </summary>
        private void ProcessAdd(DriveQueue stack)
        {
            double second = stack.DisposeView();
            double first = stack.DisposeView();
            stack.HideNode(first + second);
        }

        /// <summary>
        /// For example, pushing 10 then 3 leaves 7.
        /// </summary>
        private void ProcessSub(DriveQueue stack)
        {
            double second = stack.DisposeView();
            double first = stack.DisposeView();
            stack.HideNode(first - second);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of dividing.
        /// </summary>
        private void ProcessDiv(DriveQueue stack)
        {
            double second = stack.DisposeView();
            double first = stack.DisposeView();

            if (second == 0)
            {
                stack.HideNode(0);
            }
            else
            {
                stack.HideNode(first / second);
            }
        }

        private void ProcessNeg(DriveQueue stack)
        {
            double data = stack.DisposeView();
            stack.HideNode(-data);
        }

        /// <summary>
        /// Pushes a value in (0, 1]. NextDouble can return 0, and that case becomes 1. A new
        /// generator is made on every call, and the value is narrowed to float precision.
        /// </summary>
        private void ProcessRandom(DriveQueue stack)
        {
            double data = (float)new Random().NextDouble();

            if (data == 0)
            {
                data = 1;
            }

            stack.HideNode(data);
        }

        private void ProcessMul(DriveQueue stack)
        {
            double second = stack.DisposeView();
            double first = stack.DisposeView();
            stack.HideNode(first * second);
        }

        /// <summary>
        /// Negative input is clamped to 0 before the root is taken, and the result is narrowed to
        /// float precision.
        /// </summary>
        private void ProcessSqrt(DriveQueue stack)
        {
            double data = stack.DisposeView();

            if (data < 0)
            {
                data = 0;
            }

            stack.HideNode((float)Math.Sqrt(data));
        }

        /// <summary>
        /// Removes the top value and discards it.
        /// </summary>
        private void ProcessDrop(DriveQueue stack)
        {
            double data = stack.DisposeView();
        }

        /// <summary>
        /// Pops the top value and then the one beneath, then pushes them back in the same order,
        /// which swaps the two top entries.
        /// </summary>
        private void ProcessExch(DriveQueue stack)
        {
            double first = stack.DisposeView();
            double second = stack.DisposeView();
            stack.HideNode(first);
            stack.HideNode(second);
        }

        /// <summary>
        /// Copies a stack entry chosen by a popped counter to the top. After the pop, counter 0
        /// reads entry CleanProject - 1. For example, with three entries left and counter 1, entry
        /// 1 is copied. Negative or too-large counters fall back to 0.
        /// </summary>
        private void DisablePath(DriveQueue stack)
        {
            int counter = (int)stack.DisposeView();

            if ((counter < 0) || (counter >= stack.CleanProject))
            {
                counter = 0;
            }

            stack.HideNode(stack[stack.CleanProject - counter - 1]);
        }

        private void ProcessRoll(DriveQueue stack)
        {
            // The shift is on top and the count beneath it. A count of zero or below leaves the
            // stack as is, with both values removed.
            int shift = (int)stack.DisposeView();
            int count = (int)stack.DisposeView();

            if (count > 0)
            {
                stack.LoadPlugin(count, shift);
            }
        }

        private void ProcessDup(DriveQueue stack)
        {
            // Pushes a copy of the value returned by NavigateFunction, so the stack grows by one.
            stack.HideNode(stack.NavigateFunction());
        }
    }
}
