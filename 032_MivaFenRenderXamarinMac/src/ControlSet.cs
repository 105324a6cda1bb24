namespace MivaFen.Render.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Represents a Type 1 charstring interpreter.
    /// </summary>
    internal class ControlSet
    {
        /// <summary>
        /// Subroutines that are currently being executed.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Accented character nesting depth.
        /// </summary>
        private int seacDepth;
        /// <summary>
        /// Byte buffer.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Type 1 script.
        /// </summary>
        private BookmarkTable script;
        /// <summary>
        /// Transient array used by the put and get operators.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Flex points collecting flag.
        /// </summary>
        private bool isFlex;
        /// <summary>
        /// Flex points buffer.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Flex points count.
        /// </summary>
        private int flexPointCount;

        /// <summary>
        /// Initializes a new charstring interpreter.
        /// </summary>
        /// <param name="script">Type 1 script.</param>
        internal ControlSet(BookmarkTable script)
        {
            this.script = script;
            buffer = new byte[32];
            transientArray = new double[64];
            flexPoints = new PdfPoint[7];
            this.activeSubroutines = new System.Collections.Generic.Dictionary<int, int>();
        }

        /// <summary>
        /// Gets the glyph definition of the specified character code.
        /// </summary>
        /// <param name="code">Character code.</param>
        /// <returns>Glyph definition.</returns>
        internal GlyphDefinition ChangeTextFile(int code)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            // Codes of 256 and above fall outside a one-byte encoding, so an empty definition is
            // returned without looking up a charstring.
            if (code >= 256)
            {
                return glyphDefinition;
            }

            byte[] charString = script.BatchBuildDockingPane(code);
            if (charString != null)
            {
                // The subroutine guard, accent depth and flex state live in fields shared by every
                // glyph, so they are reset here. Otherwise a glyph that stopped early would leave
                // state that corrupts the next one.
                activeSubroutines.Clear();
                seacDepth = 0;
                isFlex = false;
                flexPointCount = 0;

                // Every path begins with an OpenFigure item at the origin, given as two zero
                // coordinates, so later relative moves and lines have a start point.
                GraphicPathItem startItem = new GraphicPathItem();
                startItem.ItemCommand = GraphicPathItemType.OpenFigure;
                startItem.Points = new double[2];

                GraphicPath gliphPath = new GraphicPath(startItem);
                // A fresh operand stack and var stack are used per glyph. The var stack carries
                // values from callothersubr to later pop operators within the same glyph.
                ResourceType stack = new ResourceType();
                ResourceType varStack = new ResourceType();
                ExecuteCharString(charString, 0, stack, varStack, gliphPath, activeSubroutines);

                // Charstring coordinates are in font units, and scaling by the reciprocal of
                // CloseWindow brings them to unit size. For example, with 1000 a point at 500 ends
                // up at 0.5.
                PdfMatrix transMatrix = new PdfMatrix((1.0 / script.CloseWindow), 0, 0, (1.0 / script.CloseWindow), 0, 0);
                gliphPath.JoinSymbol(transMatrix);
                glyphDefinition.FindView.Add(gliphPath);
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Load glyph definition by executing Type 1 charstring.
        /// </summary>
        /// <param name="charString">Type 1 charstring.</param>
        /// <param name="level">Call level passed to subroutines.</param>
        /// <param name="stack">Operand storage.</param>
        /// <param name="varStack">Operand storage for var operations.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="subroutines">Subroutines that are currently being executed.</param>
        private void ExecuteCharString(byte[] charString, int level, ResourceType stack, ResourceType varStack, GraphicPath gliphPath, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            bool firstOperator = true;
            int code = 0;
            double value = 0;

            // The index is advanced inside the loop for multi-byte operands and escape operators,
            // so each byte is read exactly once as either an opcode or operand data.
            for (int i = 0; i < charString.Length; i++)
            {
                code = (int)charString[i];

                // A single-byte operand encodes value = byte - 139. For example, 32 gives -107,
                // 139 gives 0 and 246 gives 107.
                if (code >= 32 && code <= 246)
                {
                    value = code - 139;
                    stack.RebuildStream(value);
                }
                else
                {
                    if (code >= 247 && code <= 250)
                    {
                        if (i + 1 < charString.Length)
                        {
                            int nextByte = (int)charString[i + 1];
                            // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108. For example,
                            // 247,0 gives 108 and 250,255 gives 1131.
                            value = (code - 247) * 256 + nextByte + 108;
                            stack.RebuildStream(value);
                            i++;
                            continue;
                        }
                        else
                        {
                            // When an operand is cut off at the end of the data, the stack is
                            // cleared and this charstring stops. Execution resumes in the caller
                            // if this was a subroutine.
                            stack.SplitStub();
                            return;
                        }
                    }
                    else if (code >= 251 && code <= 254)
                    {
                        if (i + 1 < charString.Length)
                        {
                            int nextByte = (int)charString[i + 1];
                            // Two-byte negative operand: -(b0 - 251) * 256 - b1 - 108. For
                            // example, 251,0 gives -108 and 254,255 gives -1131.
                            value = -(code - 251) * 256 - nextByte - 108;
                            stack.RebuildStream(value);
                            i++;
                            continue;
                        }
                        else
                        {
                            stack.SplitStub();
                            return;
                        }
                    }

                    switch (code)
                    {
                        // These opcodes are accepted and ignored, and they leave the operand stack
                        // unchanged.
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
                            break;

                        // 32-bit number
                        case 255:
                            // Four operand bytes must follow the 255 marker.
                            if (i + 4 < charString.Length)
                            {
                                // The four bytes are joined big-endian into a signed int, and the
                                // result is pushed as a plain integer. For example, 0,0,1,0 gives
                                // 256.
                                value = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                            }
                            else
                            {
                                stack.SplitStub();
                                // A cut-off 32-bit operand clears the stack. Unlike the two-byte
                                // cases, the loop keeps going with the next byte.
                                break;
                            }
                            stack.RebuildStream(value);
                            i += 4;
                            break;

                        // 16-bit number
                        case 28:
                            if (i + 2 < charString.Length)
                            {
                                // The cast to short sign-extends the 16-bit value. For example,
                                // 0xFF,0xFE gives -2 and 0x01,0x00 gives 256.
                                value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                stack.RebuildStream(value);
                                i += 2;
                            }
                            else
                            {
                                stack.SplitStub();
                            }
                            break;

                        // hstem
                        case 1:
                            ExecuteHStem(stack);
                            break;

                        // vstem
                        case 3:
                            ExecuteVStem(stack);
                            break;

                        // vmoveto
                        case 4:
                            ExecuteVMoveTo(stack, gliphPath, ref firstOperator);
                            break;

                        // rlineto
                        case 5:
                            ExecuteRLineTo(stack, gliphPath);
                            break;

                        // hlineto
                        case 6:
                            ExecuteHLineTo(stack, gliphPath);
                            break;

                        // vlineto
                        case 7:
                            ExecuteVLineTo(stack, gliphPath);
                            break;

                        // rrcurveto
                        case 8:
                            ExecuteRRCurveTo(stack, gliphPath);
                            break;

                        // closepath
                        case 9:
                            ExecuteClosePath(stack, gliphPath);
                            break;

                        // callsubr
                        case 10:
                            ExecuteCallSubr(level, stack, varStack, gliphPath, subroutines);
                            break;

                        // return
                        case 11:
                            ExecuteReturn();
                            break;

                        // escape
                        case 12:
                            // The escape byte is followed by a second opcode byte. Unlisted second
                            // bytes are skipped without effect, because the index is still
                            // advanced below.
                            if (i + 1 < charString.Length)
                            {
                                switch (charString[i + 1])
                                {
                                    // vstem3
                                    case 1:
                                        ExecuteVStem3(stack);
                                        break;
                                    // hstem3
                                    case 2:
                                        ExecuteHStem3(stack);
                                        break;
                                    // seac
                                    case 6:
                                        ExecuteSeac(stack, varStack, gliphPath, subroutines);
                                        break;
                                    // sbw
                                    case 7:
                                        ExecuteSbw(stack, gliphPath);
                                        break;
                                    // div
                                    case 12:
                                        ExecuteDiv(stack);
                                        break;
                                    // callothersubr
                                    case 16:
                                        ExecuteCallOtherSubr(stack, varStack, gliphPath);
                                        break;
                                    // pop
                                    case 17:
                                        ExecutePop(stack, varStack);
                                        break;
                                    // setcurrentpoint
                                    case 33:
                                        ExecuteSetCurrentPoint(stack, gliphPath);
                                        break;
                                }
                                // This skips the second escape byte whether or not it named a
                                // known operator.
                                i++;
                            }
                            else
                            {
                                stack.SplitStub();
                            }
                            break;

                        // hsbw
                        case 13:
                            ExecuteHsbw(stack, gliphPath);
                            break;

                        // endchar
                        case 14:
                            ExecuteEndChar(stack, gliphPath);
                            break;

                        // Opcode 18 is handled the same way as hstem.
                        case 18:
                            ExecuteHStem(stack);
                            break;

                        // rmoveto
                        case 21:
                            ExecuteRMoveTo(stack, gliphPath, ref firstOperator);
                            break;

                        // hmoveto
                        case 22:
                            ExecuteHMoveTo(stack, gliphPath, ref firstOperator);
                            break;

                        // vhcurveto
                        case 30:
                            ExecuteVHCurveTo(stack, gliphPath);
                            break;

                        // hvcurveto
                        case 31:
                            ExecuteHVCurveTo(stack, gliphPath);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Executes Type 1 operator hstem.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteHStem(ResourceType stack)
        {
            // Only the stem operands are consumed and the stack is cleared. Hints do not affect
            // the outline built here.
            stack.SplitAddin();
            stack.SplitAddin();
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator hstem3.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteHStem3(ResourceType stack)
        {
            // The operands are read last-pushed first, and the values are discarded because hints
            // are not applied.
            double dy2 = stack.SplitAddin();
            double y2 = stack.SplitAddin();
            double dy1 = stack.SplitAddin();
            double y1 = stack.SplitAddin();
            stack.SplitAddin();
            stack.SplitAddin();
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator vstem.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteVStem(ResourceType stack)
        {
            // The stem edge and width are read and dropped. Only the stack clear matters for the
            // outline.
            double dx = stack.SplitAddin();
            double x = stack.SplitAddin();
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator vstem3.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteVStem3(ResourceType stack)
        {
            double dx2 = stack.SplitAddin();
            double x2 = stack.SplitAddin();
            double dx1 = stack.SplitAddin();
            double x1 = stack.SplitAddin();
            double dx0 = stack.SplitAddin();
            double x0 = stack.SplitAddin();
            stack.SplitStub();
        }

        /// <summary>
        /// Executes stem hints operator hstemhm and returns the hint mask size.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="stemCount">Hints count.</param>
        /// <param name="firstOperator">Flag that indicates first stack clearing operator.</param>
        /// <returns>Hint mask size in bytes.</returns>
        private int ExecuteHStemHm(ResourceType stack, ref int stemCount, ref bool firstOperator)
        {
            int maskBytes = 0;

            // Any pending stem pairs are consumed before the mask size is computed.
            if (stack.SaveTextFile > 0)
            {
                ExecuteVStem(stack);
            }

            if (stemCount > 0)
            {
                // The mask takes one bit per stem, rounded up to whole bytes. For example, 8 stems
                // need 1 byte and 9 stems need 2. With zero stems the size is 0.
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            stack.SplitStub();

            return maskBytes;
        }

        /// <summary>
        /// Executes stem hints operator vstemhm and returns the hint mask size.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="stemCount">Hints count.</param>
        /// <param name="firstOperator">Flag that indicates first stack clearing operator.</param>
        /// <returns>Hint mask size in bytes.</returns>
        private int ExecuteVStemHm(ResourceType stack, ref int stemCount, ref bool firstOperator)
        {
            int maskBytes = 0;

            if (stack.SaveTextFile > 0)
            {
                ExecuteVStem(stack);
            }

            if (stemCount > 0)
            {
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            stack.SplitStub();

            return maskBytes;
        }

        /// <summary>
        /// Executes Type 1 operator setcurrentpoint.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteSetCurrentPoint(ResourceType stack, GraphicPath gliphPath)
        {
            // Both coordinates are popped and not applied to the path. The stack is then cleared.
            stack.SplitAddin();
            double x = stack.SplitAddin();
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator hsbw.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHsbw(ResourceType stack, GraphicPath gliphPath)
        {
            // Only the side bearing moves the start point, and the advance width is not used for
            // the outline. The operands are read last-pushed first, so the width comes before the
            // side bearing.
            double wx = stack.SplitAddin();
            double sbx = stack.SplitAddin();
            gliphPath.OrderPlugin(sbx, 0);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator sbw.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteSbw(ResourceType stack, GraphicPath gliphPath)
        {
            // The vertical advance and horizontal advance are discarded. Only the side bearing
            // point sets the start of the outline.
            double wy = stack.SplitAddin();
            double wx = stack.SplitAddin();
            double sby = stack.SplitAddin();
            double sbx = stack.SplitAddin();
            gliphPath.OrderPlugin(sbx, sby);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator rmoveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="firstOperator">Flag that indicates first stack clearing operator.</param>
        private void ExecuteRMoveTo(ResourceType stack, GraphicPath gliphPath, ref bool firstOperator)
        {
            // Operands come last-pushed first, so dy is read before dx.
            double dy = stack.SplitAddin();
            double dx = stack.SplitAddin();

            // Between the flex start and end othersubrs, moves are recorded as flex points instead
            // of being drawn. The slot index is advanced only by othersubr 2, and the bound keeps
            // writes inside the seven-entry buffer.
            if (isFlex && flexPointCount >= 0 && flexPointCount < 7)
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = dx;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                gliphPath.ProcessBookmark(dx, dy);
            }

            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator hmoveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="firstOperator">Flag that indicates first stack clearing operator.</param>
        private void ExecuteHMoveTo(ResourceType stack, GraphicPath gliphPath, ref bool firstOperator)
        {
            double dx = stack.SplitAddin();

            // In flex mode a horizontal move is stored as a point with zero y.
            if (isFlex && flexPointCount >= 0 && flexPointCount < 7)
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = (float)dx;
                flexPoints[flexPointCount].Y = 0;
            }
            else
            {
                gliphPath.ProcessBookmark(dx, 0);
            }

            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator vmoveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="firstOperator">Flag that indicates first stack clearing operator.</param>
        private void ExecuteVMoveTo(ResourceType stack, GraphicPath gliphPath, ref bool firstOperator)
        {
            double dy = stack.SplitAddin();

            // In flex mode a vertical move is stored as a point with zero x.
            if (isFlex && flexPointCount >= 0 && flexPointCount < 7)
            {
                flexPoints[flexPointCount] = new PdfPoint();
                flexPoints[flexPointCount].X = 0;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                gliphPath.ProcessBookmark(0, dy);
            }

            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator rlineto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteRLineTo(ResourceType stack, GraphicPath gliphPath)
        {
            // The line is relative to the current point, and the operands are read last-pushed
            // first.
            double dy = stack.SplitAddin();
            double dx = stack.SplitAddin();
            gliphPath.SplitMenuItem(dx, dy);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator hlineto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHLineTo(ResourceType stack, GraphicPath gliphPath)
        {
            double dx = stack.SplitAddin();
            gliphPath.SplitMenuItem(dx, 0);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator vlineto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteVLineTo(ResourceType stack, GraphicPath gliphPath)
        {
            double dy = stack.SplitAddin();
            gliphPath.SplitMenuItem(0, dy);
        }

        /// <summary>
        /// Executes Type 1 operator rrcurveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteRRCurveTo(ResourceType stack, GraphicPath gliphPath)
        {
            // Six relative values are read last-pushed first, so the final endpoint delta comes
            // off the stack first.
            double dy3 = stack.SplitAddin();
            double dx3 = stack.SplitAddin();
            double dy2 = stack.SplitAddin();
            double dx2 = stack.SplitAddin();
            double dy1 = stack.SplitAddin();
            double dx1 = stack.SplitAddin();
            gliphPath.ProcessStub(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator rcurveline.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteRCurveLine(ResourceType stack, GraphicPath gliphPath)
        {
            // ChangeTextFile reads operands from the bottom of the stack, in the order they were
            // pushed. The loop stops at fewer than 8 operands so that the last two remain for the
            // closing line. For example, 8 operands give one curve followed by one line.
            while (stack.SaveTextFile >= 8)
            {
                double dx1 = stack.ChangeTextFile();
                double dy1 = stack.ChangeTextFile();
                double dx2 = stack.ChangeTextFile();
                double dy2 = stack.ChangeTextFile();
                double dx3 = stack.ChangeTextFile();
                double dy3 = stack.ChangeTextFile();
                gliphPath.ProcessStub(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double x = stack.ChangeTextFile();
            double y = stack.ChangeTextFile();
            gliphPath.SplitMenuItem(x, y);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator rlinecurve.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteRLineCurve(ResourceType stack, GraphicPath gliphPath)
        {
            // Lines are taken while 8 or more operands remain, which leaves exactly six for the
            // final curve. For example, 8 operands give one line followed by one curve.
            while (stack.SaveTextFile >= 8)
            {
                double x = stack.ChangeTextFile();
                double y = stack.ChangeTextFile();
                gliphPath.SplitMenuItem(x, y);
            }

            double dx1 = stack.ChangeTextFile();
            double dy1 = stack.ChangeTextFile();
            double dx2 = stack.ChangeTextFile();
            double dy2 = stack.ChangeTextFile();
            double dx3 = stack.ChangeTextFile();
            double dy3 = stack.ChangeTextFile();
            gliphPath.ProcessStub(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator vvcurveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteVVCurveTo(ResourceType stack, GraphicPath gliphPath)
        {
            double dx1 = 0;

            // With an odd operand count, the extra leading value is dx1 for the first curve only.
            // It is reset to zero after that curve is drawn.
            if (stack.SaveTextFile % 2 == 1)
            {
                dx1 = stack.ChangeTextFile();
            }

            while (stack.SaveTextFile >= 4)
            {
                double dy1 = stack.ChangeTextFile();
                double dx2 = stack.ChangeTextFile();
                double dy2 = stack.ChangeTextFile();
                double dy3 = stack.ChangeTextFile();
                gliphPath.ProcessStub(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }

            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator hhcurveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHHCurveTo(ResourceType stack, GraphicPath gliphPath)
        {
            double dy1 = 0;

            // With an odd operand count, the extra leading value is dy1 for the first curve only.
            // It is reset to zero after that curve is drawn.
            if (stack.SaveTextFile % 2 == 1)
            {
                dy1 = stack.ChangeTextFile();
            }

            while (stack.SaveTextFile >= 4)
            {
                double dx1 = stack.ChangeTextFile();
                double dx2 = stack.ChangeTextFile();
                double dy2 = stack.ChangeTextFile();
                double dx3 = stack.ChangeTextFile();
                gliphPath.ProcessStub(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }

            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator vhcurveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteVHCurveTo(ResourceType stack, GraphicPath gliphPath)
        {
            // The curve starts vertically and ends horizontally. The first control delta has zero
            // x and the final delta has zero y.
            double dx3 = stack.SplitAddin();
            double dy2 = stack.SplitAddin();
            double dx2 = stack.SplitAddin();
            double dy1 = stack.SplitAddin();
            gliphPath.ProcessStub(0, dy1, dx2, dy2, dx3, 0);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator hvcurveto.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHVCurveTo(ResourceType stack, GraphicPath gliphPath)
        {
            // The curve starts horizontally and ends vertically. The first control delta has zero
            // y and the final delta has zero x.
            double dy3 = stack.SplitAddin();
            double dy2 = stack.SplitAddin();
            double dx2 = stack.SplitAddin();
            double dx1 = stack.SplitAddin();
            gliphPath.ProcessStub(dx1, 0, dx2, dy2, 0, dy3);
            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator flex.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteFlex(ResourceType stack, GraphicPath gliphPath)
        {
            // The two joined curves are read in push order, six values each.
            double c1x = stack.ChangeTextFile();
            double c1y = stack.ChangeTextFile();
            double c2x = stack.ChangeTextFile();
            double c2y = stack.ChangeTextFile();
            double x = stack.ChangeTextFile();
            double y = stack.ChangeTextFile();
            gliphPath.ProcessStub(c1x, c1y, c2x, c2y, x, y);

            c1x = stack.ChangeTextFile();
            c1y = stack.ChangeTextFile();
            c2x = stack.ChangeTextFile();
            c2y = stack.ChangeTextFile();
            x = stack.ChangeTextFile();
            y = stack.ChangeTextFile();
            gliphPath.ProcessStub(c1x, c1y, c2x, c2y, x, y);

            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator hflex.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHFlex(ResourceType stack, GraphicPath gliphPath)
        {
            double c1x = stack.ChangeTextFile();
            double c2x = stack.ChangeTextFile();
            double c2y = stack.ChangeTextFile();
            double x = stack.ChangeTextFile();
            double c3x = stack.ChangeTextFile();
            double c4x = stack.ChangeTextFile();
            double x2 = stack.ChangeTextFile();
            // The first curve ends at the raised height given by c2y. The second curve returns
            // with zero vertical deltas, so the pair starts and ends at the same height.
            gliphPath.ProcessStub(c1x, 0, c2x, c2y, x, 0);
            gliphPath.ProcessStub(c3x, 0, c4x, 0, x2, 0);

            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator flex1.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteFlex1(ResourceType stack, GraphicPath gliphPath)
        {
            double c1x = stack.ChangeTextFile();
            double c1y = stack.ChangeTextFile();
            double c2x = stack.ChangeTextFile();
            double c2y = stack.ChangeTextFile();
            double x = stack.ChangeTextFile();
            double y = stack.ChangeTextFile();
            double x2 = stack.ChangeTextFile();
            double y2 = stack.ChangeTextFile();
            double x3 = stack.ChangeTextFile();
            double y3 = stack.ChangeTextFile();
            // The summed deltas decide which axis the last operand belongs to. For example, sums
            // of 30 and 5 make it an x delta, and sums of 5 and 30 make it a y delta. When the two
            // sums are equal, it is a y delta.
            double tmpX = c1x + c2x + x + x2 + x3;
            double tmpY = c1y + c2y + y + y2 + y3;
            double finX3 = stack.ChangeTextFile();
            double finX = 0;
            double finY = 0;

            if (Math.Abs(tmpX) > Math.Abs(tmpY))
            {
                finX = finX3;
            }
            else
            {
                finY = finX3;
            }

            gliphPath.ProcessStub(c1x, c1y, c2x, c2y, x, y);
            gliphPath.ProcessStub(x2, y2, x3, y3, finX, finY);

            stack.SplitStub();
        }

        /// <summary>
        /// Executes operator hflex1.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteHFlex1(ResourceType stack, GraphicPath gliphPath)
        {
            double c1x = stack.ChangeTextFile();
            double c1y = stack.ChangeTextFile();
            double c2x = stack.ChangeTextFile();
            double c2y = stack.ChangeTextFile();
            double x = stack.ChangeTextFile();
            double c3x = stack.ChangeTextFile();
            double c4x = stack.ChangeTextFile();
            double c4y = stack.ChangeTextFile();
            double x2 = stack.ChangeTextFile();
            // The first curve may move vertically through c1y and c2y. The second curve only takes
            // c4y, so the overall end height depends on those three values.
            gliphPath.ProcessStub(c1x, c1y, c2x, c2y, x, 0);
            gliphPath.ProcessStub(c3x, 0, c4x, c4y, x2, 0);

            stack.SplitStub();
        }

        /// <summary>
        /// Executes Type 1 operator closepath.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteClosePath(ResourceType stack, GraphicPath gliphPath)
        {
            // This closes the current figure, and the operand stack is left as it is.
            gliphPath.JoinMenuItem();
        }

        /// <summary>
        /// Executes Type 1 operator endchar.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteEndChar(ResourceType stack, GraphicPath gliphPath)
        {
            gliphPath.JoinMenuItem();
        }

        /// <summary>
        /// Executes Type 1 operator seac.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="varStack">Operand storage for var operations.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="subroutines">Subroutines that are currently being executed.</param>
        private void ExecuteSeac(ResourceType stack, ResourceType varStack, GraphicPath gliphPath, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            // Accented characters can nest, because the base or the accent may itself use seac.
            // Nesting is capped at 8 levels.
            seacDepth++;

            if (seacDepth >= 8)
            {
                return;
            }

            byte[] accentCharString;
            byte[] baseCharString;
            double offsetX, offsetY;

            GetSeacCharStrings(stack, out accentCharString, out baseCharString, out offsetX, out offsetY);

            // The accent is drawn only when both component charstrings exist. Otherwise nothing is
            // added for this operator.
            if (accentCharString != null && baseCharString != null)
            {
                // The base is drawn first. The origin is then shifted by the accent offset, so the
                // accent's coordinates are placed relative to the base. Both components share this
                // operand stack.
                ExecuteCharString(baseCharString, 0, stack, varStack, gliphPath, subroutines);
                gliphPath.CloneRegistry(offsetX, offsetY);
                ExecuteCharString(accentCharString, 0, stack, varStack, gliphPath, subroutines);
            }

            seacDepth--;
        }

        /// <summary>
        /// Gets the charstrings of the base and accent characters.
        /// </summary>
        /// <param name="stack">Operand stack.</param>
        /// <param name="accentCharString">Accent character bytecode.</param>
        /// <param name="baseCharString">Base character bytecode.</param>
        /// <param name="offsetX">Horizontal offset of the accent.</param>
        /// <param name="offsetY">Vertical offset of the accent.</param>
        private void GetSeacCharStrings(ResourceType stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
        {
            int accentCode;
            int baseCode;

            offsetX = offsetY = 0;
            accentCharString = baseCharString = null;

            // At least four operands are needed: offset x, offset y, base code and accent code.
            if (stack.SaveTextFile >= 4)
            {
                // Operands beyond the last four are dropped from the bottom, so that the next four
                // read are the offsets and the codes.
                while (stack.SaveTextFile >= 5)
                {
                    stack.ChangeTextFile();
                }

                offsetX = stack.ChangeTextFile();
                offsetY = stack.ChangeTextFile();

                // The codes are truncated to int and resolved through CopyStream. That lookup is
                // separate from the one ChangeTextFile uses for the glyph itself.
                baseCode = (int)stack.ChangeTextFile();
                accentCode = (int)stack.ChangeTextFile();

                baseCharString = script.CopyStream(baseCode);
                accentCharString = script.CopyStream(accentCode);
            }
        }

        /// <summary>
        /// Executes Type 1 operator return.
        /// </summary>
        private void ExecuteReturn()
        {
        }

        /// <summary>
        /// Executes Type 1 operator callsubr.
        /// </summary>
        /// <param name="level">Call level.</param>
        /// <param name="stack">Operand storage.</param>
        /// <param name="varStack">Operand storage for var operations.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        /// <param name="subroutines">Subroutines that are currently being executed.</param>
        private void ExecuteCallSubr(int level, ResourceType stack, ResourceType varStack, GraphicPath gliphPath, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            // The subroutine number is the top operand. Any arguments beneath it stay on the
            // shared stack for the subroutine to use.
            int subrIndex = (int)stack.SplitAddin();

            // A subroutine already running further up the call chain is not entered again. This
            // stops charstrings that call themselves from recursing without end.
            if (subroutines.ContainsKey(subrIndex))
            {
                return;
            }

            subroutines[subrIndex] = subrIndex;

            // Execution continues on the same stacks and path, so operands left by the subroutine
            // remain available to the caller.
            byte[] subr = script.LoadActivity(subrIndex);

            if (subr != null)
            {
                ExecuteCharString(subr, level, stack, varStack, gliphPath, subroutines);
            }

            // The entry is removed after the call, so the same subroutine can be called again
            // later in sequence.
            bool success = subroutines.Remove(subrIndex);
        }

        /// <summary>
        /// Executes Type 1 operator callothersubr.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="varStack">Operand storage for var operations.</param>
        /// <param name="gliphPath">Glyph definition to build.</param>
        private void ExecuteCallOtherSubr(ResourceType stack, ResourceType varStack, GraphicPath gliphPath)
        {
            // The othersubr number is on top and the argument count below it. The count is popped
            // but not used, because each case pops its own fixed arguments.
            int option = (int)stack.SplitAddin();
            stack.SplitAddin();

            switch (option)
            {
                case 0:
                    // Flex end takes three arguments: two end coordinates and one value that is
                    // discarded.
                    int mapY = (int)stack.SplitAddin();
                    int mapX = (int)stack.SplitAddin();
                    stack.SplitAddin();

                    // The flex curves are drawn only when all seven points were collected. If
                    // fewer were collected, the recorded points are dropped.
                    if (flexPointCount == 7)
                    {
                        double refX = flexPoints[0].X;
                        double refY = flexPoints[0].Y;
                        // The first point is the reference move, and it is folded into the first
                        // control point. This is because the curve deltas are relative to the
                        // point reached before the flex began.
                        double x1 = refX + flexPoints[1].X;
                        double y1 = refY + flexPoints[1].Y;
                        double x2 = flexPoints[2].X;
                        double y2 = flexPoints[2].Y;
                        double x3 = flexPoints[3].X;
                        double y3 = flexPoints[3].Y;

                        gliphPath.ProcessStub(x1, y1, x2, y2, x3, y3);

                        x1 = flexPoints[4].X;
                        y1 = flexPoints[4].Y;
                        x2 = flexPoints[5].X;
                        y2 = flexPoints[5].Y;
                        x3 = flexPoints[6].X;
                        y3 = flexPoints[6].Y;

                        gliphPath.ProcessStub(x1, y1, x2, y2, x3, y3);
                    }

                    // Flex mode ends whether or not the curves were drawn, so later moves draw
                    // normally again.
                    isFlex = false;
                    flexPointCount = 0;

                    // The end coordinates are pushed so that the two following pop operators can
                    // return them to the operand stack. They come back in reverse of the order
                    // pushed, y first.
                    varStack.RebuildStream(mapY);
                    varStack.RebuildStream(mapX);
                    break;

                case 1:
                    // Flex start clears the point count, so the next recorded move goes into slot
                    // 0.
                    isFlex = true;
                    flexPointCount = 0;
                    break;

                case 2:
                    // Each flex point marker advances the slot used by the next recorded move.
                    flexPointCount++;
                    break;

                case 3:
                    // Othersubr 3 leaves 3 for the following pop, so the charstring then calls
                    // subroutine 3.
                    varStack.RebuildStream(3);
                    break;
            }
        }

        /// <summary>
        /// Executes Type 1 operator pop.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        /// <param name="varStack">Operand storage for var operations.</param>
        private void ExecutePop(ResourceType stack, ResourceType varStack)
        {
            // A pop with nothing on the var stack pushes 0, so the operand stack keeps the depth
            // the charstring expects.
            if (varStack.SaveTextFile > 0)
            {
                double vsindex = varStack.SplitAddin();
                stack.RebuildStream(vsindex);
            }
            else
            {
                stack.RebuildStream(0);
            }
        }

        /// <summary>
        /// Executes operator and.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteAnd(ResourceType stack)
        {
            double num = stack.SplitAddin();

            // Any nonzero value counts as true, and the result is always 1 or 0.
            if (stack.SplitAddin() != 0 && num != 0)
            {
                stack.RebuildStream(1);
            }
            else
            {
                stack.RebuildStream(0);
            }
        }

        /// <summary>
        /// Executes operator or.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteOr(ResourceType stack)
        {
            double num = stack.SplitAddin();

            if (stack.SplitAddin() != 0 || num != 0)
            {
                stack.RebuildStream(1);
            }
            else
            {
                stack.RebuildStream(0);
            }
        }

        /// <summary>
        /// Executes operator not.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteNot(ResourceType stack)
        {
            if (stack.SplitAddin() != 0)
            {
                stack.RebuildStream(0);
            }
            else
            {
                stack.RebuildStream(1);
            }
        }

        /// <summary>
        /// Executes operator eq.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteEq(ResourceType stack)
        {
            double num1 = stack.SplitAddin();

            // Comparing the values as doubles means 1 and 1.0 are equal, and the result is pushed
            // as 1 or 0.
            if (stack.SplitAddin() == num1)
            {
                stack.RebuildStream(1);
            }
            else
            {
                stack.RebuildStream(0);
            }
        }

        /// <summary>
        /// Executes operator ifelse.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteIfElse(ResourceType stack)
        {
            double s2 = stack.SplitAddin();
            double s1 = stack.SplitAddin();
            double v2 = stack.SplitAddin();
            double v1 = stack.SplitAddin();

            // v1 is kept when s1 is less than or equal to s2. For example, operands 10 20 3 3
            // leave 10.
            if (s1 <= s2)
            {
                stack.RebuildStream(v1);
            }
            else
            {
                stack.RebuildStream(v2);
            }
        }

        /// <summary>
        /// Executes operator put.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecutePut(ResourceType stack)
        {
            int idx = (int)stack.SplitAddin();
            double num = stack.SplitAddin();

            // The transient array holds 64 entries. Out-of-range indexes drop the value without
            // storing it.
            if (idx >= 0 && idx < transientArray.Length)
            {
                transientArray[idx] = num;
            }
        }

        /// <summary>
        /// Executes operator get.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteGet(ResourceType stack)
        {
            int idx = (int)stack.SplitAddin();

            // An out-of-range get pushes nothing, which leaves the stack one operand shorter.
            if (idx >= 0 && idx < transientArray.Length)
            {
                stack.RebuildStream(transientArray[idx]);
            }
        }

        /// <summary>
        /// Executes operator abs.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteAbs(ResourceType stack)
        {
            double num = stack.SplitAddin();
            stack.RebuildStream(Math.Abs(num));
        }

        /// <summary>
        /// Executes operator add.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteAdd(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
            double num2 = stack.SplitAddin();

            stack.RebuildStream(num2 + num1);
        }

        /// <summary>
        /// Executes operator sub.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteSub(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
            double num2 = stack.SplitAddin();

            // The earlier-pushed operand is the minuend. For example, 10 3 gives 7.
            stack.RebuildStream(num2 - num1);
        }

        /// <summary>
        /// Executes operator div.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteDiv(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
            double num2 = stack.SplitAddin();

            // Division by zero yields 0 instead of infinity, so that no non-finite coordinate
            // reaches the path. For example, 10 2 gives 5 and 10 0 gives 0.
            if (num1 == 0)
            {
                stack.RebuildStream(0);
            }
            else
            {
                stack.RebuildStream(num2 / num1);
            }
        }

        /// <summary>
        /// Executes operator neg.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteNeg(ResourceType stack)
        {
            double num = stack.SplitAddin();
            stack.RebuildStream(-num);
        }

        /// <summary>
        /// Executes operator random.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteRandom(ResourceType stack)
        {
            // The result is in the range (0, 1]. A zero draw is replaced by 1, so the value is
            // never zero.
            double num = (float)new System.Random().NextDouble();

            if (num == 0)
            {
                num = 1;
            }

            stack.RebuildStream(num);
        }

        /// <summary>
        /// Executes operator mul.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteMul(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
            double num2 = stack.SplitAddin();

            stack.RebuildStream(num2 * num1);
        }

        /// <summary>
        /// Executes operator sqrt.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteSqrt(ResourceType stack)
        {
            double num = stack.SplitAddin();

            // A negative operand is clamped to 0, so the result is 0 instead of NaN.
            if (num < 0)
            {
                num = 0;
            }

            stack.RebuildStream((float)Math.Sqrt(num));
        }

        /// <summary>
        /// Executes operator drop.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteDrop(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
        }

        /// <summary>
        /// Executes operator exch.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteExch(ResourceType stack)
        {
            double num1 = stack.SplitAddin();
            double num2 = stack.SplitAddin();

            stack.RebuildStream(num1);
            stack.RebuildStream(num2);
        }

        /// <summary>
        /// Executes operator index.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteIndex(ResourceType stack)
        {
            int num = (int)stack.SplitAddin();

            // An index out of range is treated as 0, which copies the top operand. For example,
            // with 5 7 9 on the stack, index 1 pushes 7.
            if (num < 0 || num >= stack.SaveTextFile)
            {
                num = 0;
            }

            stack.RebuildStream(stack[stack.SaveTextFile - num - 1]);
        }

        /// <summary>
        /// Executes operator roll.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteRoll(ResourceType stack)
        {
            int num = (int)stack.SplitAddin();
            int num2 = (int)stack.SplitAddin();

            // Roll is applied only for a positive element count. A zero or negative count pops the
            // two operands and leaves the rest unchanged.
            if (num2 > 0)
            {
                stack.RebuildPane(num2, num);
            }
        }

        /// <summary>
        /// Executes operator dup.
        /// </summary>
        /// <param name="stack">Operand storage.</param>
        private void ExecuteDup(ResourceType stack)
        {
            // The top value is pushed again, so the stack grows by one.
            stack.RebuildStream(stack.DeleteBitmap());
        }
    }
}
