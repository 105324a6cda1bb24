/*
 * Turns one glyph's Type 1 charstring bytes into an outline on an ExtensibleGraphicPath. OpenImage
 * fetches the glyph's bytes from the PackageType and resets the per-glyph fields. It then runs
 * Execute and scales the path by 1/HideAspect before copying the outline into a GlyphDefinition.
 * Execute decodes operand numbers onto a DatabaseDesigner and dispatches each operator to a
 * helper, which takes its operands with SearchImage or OpenImage and calls path methods.
 * Subroutine calls and seac accents re-enter Execute with the same stacks, path and subroutine
 * set. The flex fields are filled across several operators, so calls on one instance must not
 * overlap.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds per-glyph interpreter state in fields, so each OpenImage call starts by resetting
    /// them.
    /// </summary>
    internal class NetworkCollection
    {
        /// <summary>
        /// Subroutine numbers on the current call chain, each mapped to itself and used only as a
        /// set; CallSubroutine adds a number before running it and removes it afterwards.
        /// </summary>
        System.Collections.Generic.Dictionary<int, int> activeSubroutines;

        /// <summary>
        /// Count of seac levels entered; StandardAccent stops expanding once it reaches 8.
        /// </summary>
        private int accentDepth;

        byte[] scratchBuffer;
        PackageType fontProgram;
        /// <summary>
        /// Sixty-four numbered slots that Put writes and Get reads; indexes outside 0 to 63 are
        /// ignored.
        /// </summary>
        double[] storage;
        /// <summary>
        /// Set by othersubr 1 and cleared by othersubr 0; while set, the moveto helpers record
        /// points in flexPoints instead of moving the path.
        /// </summary>
        bool flexActive;
        /// <summary>
        /// Seven slots for the flex sequence's reference and curve points, indexed by flexIndex.
        /// </summary>
        PdfPoint[] flexPoints;
        /// <summary>
        /// Slot that the next flex moveto fills; othersubr 2 advances it, and othersubr 0 draws
        /// only when it has reached 7.
        /// </summary>
        int flexIndex;

        internal NetworkCollection(PackageType program)
        {
            fontProgram = program;
            scratchBuffer = new byte[32];
            storage = new double[64];
            flexPoints = new PdfPoint[7];
            activeSubroutines = new System.Collections.Generic.Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index is 256 or more or when no charstring
        /// bytes exist; otherwise returns one holding the copied outline.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition OpenImage(int glyphIndex, ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyphDefinition = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

            // Only single-byte glyph indexes 0 to 255 are handled.
            if (glyphIndex >= 256)
            {
                return glyphDefinition;
            }

            byte[] glyphOutline = fontProgram.AttachMemory(glyphIndex);

            if (glyphOutline != null)
            {
                // Clears state a previous glyph may have left behind, such as an aborted flex or
                // an unfinished subroutine chain.
                activeSubroutines.Clear();
                accentDepth = 0;

                flexActive = false;
                flexIndex = 0;

                // Prepares the path before any drawing operator runs, so the path must be set up
                // before Execute.
                path.SelectCondition();

                // The second stack carries results from callothersubr to later pop operators; it
                // lives only for this glyph.
                DatabaseDesigner stack = new DatabaseDesigner();
                DatabaseDesigner transientStack = new DatabaseDesigner();

                // Top-level call starts at nesting depth 0; subroutines pass increasing depths
                // through the same parameter.
                Execute(glyphOutline, 0, stack, transientStack, path, activeSubroutines);

                // Scales outline units down by HideAspect in both axes. For example, a HideAspect
                // of 1000 would turn a 500-unit coordinate into 0.5.
                PdfMatrix glyphMatrix = new PdfMatrix(1d / fontProgram.HideAspect, 0, 0, 1d / fontProgram.HideAspect, 0, 0);

                path.OpenImage(glyphMatrix);

                // The outline is copied only after the scaling matrix has been applied, so the
                // definition receives scaled coordinates.
                glyphDefinition.EditDockingPane.Add(path.CopyOutline());
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the bytes once, front to back. Operand bytes are decoded and pushed through
        /// RemoveVector, and operator bytes run a helper. The method returns early only on a
        /// truncated 247 to 254 operand. Unknown opcodes are skipped. hintCount carries the
        /// subroutine nesting depth.
        /// </summary>
        private void Execute(byte[] charString, int hintCount, DatabaseDesigner stack, 
            DatabaseDesigner transientStack, ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            // Passed by reference to the moveto helpers; none of them currently change it.
            bool isFirstMove = true;

            int opcode = 0;
            double value = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                opcode = charString[i];

                // A single byte v encodes v - 139: 139 gives 0, 32 gives -107 and 246 gives 107.
                if (opcode >= 32 && opcode <= 246)
                {
                    value = opcode - 139;
                    stack.RemoveVector(value);
                    continue;
                }
                // Positive two-byte form: (v - 247) * 256 + next + 108. For example, 247,0 gives
                // 108 and 250,255 gives 3*256 + 255 + 108 = 1131.
                if (opcode >= 247 && opcode <= 250)
                {
                    // When the second byte is missing, the operands are handed to CheckBookmark
                    // and the rest of this charstring is abandoned.
                    if (i + 1 < charString.Length)
                    {
                        int j = charString[++i];
                        value = ((opcode - 247) * 256) + j + 108;
                        stack.RemoveVector(value);
                        continue;
                    }
                    stack.CheckBookmark();
                    return;
                }
                // Negative mirror of the form above: 251,0 gives -108 and 254,255 gives -1131.
                if (opcode >= 251 && opcode <= 254)
                {
                    if (i + 1 < charString.Length)
                    {
                        int j = charString[++i];
                        value = (-(opcode - 251) * 256) - j - 108;
                        stack.RemoveVector(value);
                        continue;
                    }
                    stack.CheckBookmark();
                    return;
                }
                switch (opcode)
                {
                    case 255:
                        //32-bit signed numbers
                        if (i + 4 < charString.Length)
                        {
                            // The four bytes are read big-endian into an int, so a set top bit
                            // gives a negative value. For example, FF FF FF FF becomes -1.
                            value = ((charString[i + 1] << 24) + (charString[i + 2] << 16)+
                                (charString[i + 3] << 8)+charString[i + 4]);
                        }
                        else
                        {
                            stack.CheckBookmark();
                            break;
                        }
                        stack.RemoveVector(value);
                        i += 4;
                        break;

                    case 28:
                        //16-bit signed numbers
                        if (i + 2 < charString.Length)
                        {
                            // Casting to short sign-extends the 16 bits. For example, 0xFF,0x9C
                            // gives -100.
                            value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            stack.RemoveVector(value);
                            i += 2;
                        }
                        else
                        {
                            stack.CheckBookmark();
                        }
                        break;

                    // Stem hints take their operands but produce no path output.
                    case 1:
                        // h stem
                        HorizontalStem(stack);
                        break;

                    case 3:
                        // v stem;
                        VerticalStem(stack);
                        break;

                    case 4:
                        //vmoveto
                        VerticalMoveTo(stack, path, ref isFirstMove);
                        break;

                    case 5:
                        //rlineto
                        RelativeLineTo(stack, path);
                        break;

                    case 6:
                        //hlineto
                        HorizontalLineTo(stack, path);
                        break;

                    case 7:
                        //vlineto
                        VerticalLineTo(stack, path);
                        break;

                    case 8:
                        //rrcurveto
                        RelativeCurveTo(stack, path);
                        break;

                    case 9:
                        //closepath
                        ClosePath(stack, path);
                        break;

                    // Runs another charstring inline with the same stacks and path; see
                    // CallSubroutine for the depth and recursion limits.
                    case 10:
                        //callsubr
                        CallSubroutine(hintCount, stack, transientStack, path, subroutines);
                        break;

                    case 11:
                        //return
                        Return();
                        break;

                    // Escape prefix: the operator is chosen by the following byte. Second bytes
                    // that are not listed, such as 0, are consumed without any action.
                    case 12: //	two bytes
                        if (i + 1 < charString.Length)
                        {
                            int j = charString[i + 1];
                            switch (j)
                            {
                                case 1: //	vstem3
                                    VerticalStem3(stack);
                                    break;

                                case 2: //	hstem3
                                    HorizontalStem3(stack);
                                    break;

                                case 6: //	seac
                                    StandardAccent(stack, transientStack, path, subroutines);
                                    break;

                                case 7: //	sbw
                                    SideBearingWidth(stack, path);
                                    break;

                                case 12:    //	div
                                    Divide(stack);
                                    break;

                                case 16:	//	callothersubr
                                    CallOtherSubroutine(stack, transientStack, path);
                                    break;

                                case 17:	//	pop
                                    Pop(stack, transientStack);
                                    break;

                                case 33:	//	setcurrentpoint
                                    SetCurrentPoint(stack, path);
                                    break;
                            }
                            // Skips the second byte so the loop's own increment lands on the next
                            // opcode.
                            i++; //	consume second byte opcode of two-byte operators
                            continue;
                        }
                        // A 12 at the very end has no second byte, so only CheckBookmark runs.
                        stack.CheckBookmark();
                        break;

                    // Uses the side bearing as the start point; the width operand is taken but not
                    // used.
                    case 13:
                        //hsbw
                        HorizontalSideBearingWidth(stack, path);
                        break;

                    // Both endchar and closepath call ViewServer; drawing after endchar is not
                    // prevented.
                    case 14:
                        //endchar
                        EndChar(stack, path);
                        break;

                    case 18:
                        // hstemhm;
                        HorizontalStem(stack);
                        break;

                    case 21:
                        //rmoveto
                        RelativeMoveTo(stack, path, ref isFirstMove);
                        break;

                    case 22:
                        //hmoveto
                        HorizontalMoveTo(stack, path, ref isFirstMove);
                        break;

                    case 30:
                        //vhcurveto
                        VerticalHorizontalCurveTo(stack, path);
                        break;

                    case 31:
                        //hvcurveto
                        HorizontalVerticalCurveTo(stack, path);
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Takes the two stem operands and discards them. Hinting does not affect the outline built
        /// here.
        /// </summary>
        private void HorizontalStem(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            stack.CheckBookmark();
        }

        /// <summary>
        /// Takes and discards the six operands of a triple stem hint.
        /// </summary>
        private void HorizontalStem3(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();
            double arg5 = stack.SearchImage();
            double arg6 = stack.SearchImage();

            stack.CheckBookmark();
        }

        private void VerticalStem(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            stack.CheckBookmark();
        }

        private void VerticalStem3(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();
            double arg5 = stack.SearchImage();
            double arg6 = stack.SearchImage();

            stack.CheckBookmark();
        }

        /// <summary>
        /// Returns the hint mask byte count for hintCount stems, after treating leftover operands
        /// as a vertical stem. The ref parameters are not changed.
        /// </summary>
        private int HintMask(DatabaseDesigner stack, ref int hintCount, ref bool isFirstPos)
        {
            int nStemHintParsed = 0;
            if (stack.ProcessVector > 0)
            {
                VerticalStem(stack);
            }
            if (hintCount > 0)
            {
                // One mask bit per stem, rounded up to whole bytes. For example, 8 stems need 1
                // byte and 9 stems need 2; 0 stems give 0.
                nStemHintParsed = ((int)(hintCount - 1) / 8) + 1;
            }
            stack.CheckBookmark();
            return nStemHintParsed;
        }

        /// <summary>
        /// Same calculation as HintMask, applied to counter masks.
        /// </summary>
        private int CounterMask(DatabaseDesigner stack, ref int hintCount, ref bool isFirstPos)
        {
            int nStemHintParsed = 0;
            if (stack.ProcessVector > 0)
            {
                VerticalStem(stack);
            }

            if (hintCount > 0)
            {
                nStemHintParsed = ((int)(hintCount - 1) / 8) + 1;
            }
            stack.CheckBookmark();
            return nStemHintParsed;
        }

        /// <summary>
        /// Takes the x and y operands but leaves the path's current point unchanged.
        /// </summary>
        private void SetCurrentPoint(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            stack.CheckBookmark();
        }

        /// <summary>
        /// Operands come off last first, so arg1 is the width and arg2 the side bearing x. The
        /// start point becomes (sbx, 0).
        /// </summary>
        private void HorizontalSideBearingWidth(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            path.RemoveDrive(arg2, 0);
            stack.CheckBookmark();
        }

        /// <summary>
        /// With four operands taken last first, arg4 is sbx and arg3 is sby; these become the start
        /// point, and the width pair is dropped.
        /// </summary>
        private void SideBearingWidth(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();

            path.RemoveDrive(arg4, arg3);
            stack.CheckBookmark();
        }

        /// <summary>
        /// Operands are taken in reverse, so arg2 is dx and arg1 is dy. During a flex the delta is
        /// stored in the current slot and the path does not move.
        /// </summary>
        private void RelativeMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool isFirstPos)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            // The index bounds keep a malformed flex sequence from writing outside the seven
            // slots.
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = arg2;
                flexPoints[flexIndex].Y = arg1;
            }
            else
            {
                path.FreeDomain(arg2, arg1);
            }
            stack.CheckBookmark();
        }

        /// <summary>
        /// Horizontal-only move: during a flex it records (dx, 0); otherwise it moves the path by
        /// dx.
        /// </summary>
        private void HorizontalMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool isFirstPos)
        {
            double arg1 = stack.SearchImage();

            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = (float)arg1;
                flexPoints[flexIndex].Y = 0;
            }
            else
            {
                path.FreeDomain(arg1, 0);
            }
            stack.CheckBookmark();
        }

        /// <summary>
        /// Vertical-only move: during a flex it records (0, dy); otherwise it moves the path by dy.
        /// </summary>
        private void VerticalMoveTo(DatabaseDesigner stack, ExtensibleGraphicPath path, ref bool isFirstPos)
        {
            double arg1 = stack.SearchImage();
            if (flexActive && (flexIndex >= 0) && flexIndex < 7)
            {
                flexPoints[flexIndex] = new PdfPoint();
                flexPoints[flexIndex].X = 0;
                flexPoints[flexIndex].Y = arg1;
            }
            else
            {
                path.FreeDomain(0, arg1);
            }
            stack.CheckBookmark();
        }

        /// <summary>
        /// Taking dy first and then dx restores the operand order for CheckForm.
        /// </summary>
        private void RelativeLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg2 = stack.SearchImage();
            double arg1 = stack.SearchImage();

            path.CheckForm(arg1, arg2);
            stack.CheckBookmark();
        }

        /// <summary>
        /// Draws a horizontal line segment of length dx.
        /// </summary>
        private void HorizontalLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            path.CheckForm(arg1, 0);
            stack.CheckBookmark();
        }

        private void VerticalLineTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            path.CheckForm(0, arg1);
        }

        /// <summary>
        /// Six operands taken in reverse, so arg1 to arg6 end up as dx1 dy1 dx2 dy2 dx3 dy3 in file
        /// order.
        /// </summary>
        private void RelativeCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg6 = stack.SearchImage();
            double arg5 = stack.SearchImage();
            double arg4 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg1 = stack.SearchImage();

            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);
            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads operands from the front with OpenImage: one curve for every six while at least
        /// eight remain, then a final line from the last two. For example, 14 operands give two
        /// curves and one line.
        /// </summary>
        private void CurveLine(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessVector >= 8)
            {
                double arg1 = stack.OpenImage();
                double arg2 = stack.OpenImage();
                double arg3 = stack.OpenImage();
                double arg4 = stack.OpenImage();
                double arg5 = stack.OpenImage();
                double arg6 = stack.OpenImage();

                path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);
            }

            double arg7 = stack.OpenImage();
            double arg8 = stack.OpenImage();
            path.CheckForm(arg7, arg8);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads from the front: line pairs while at least eight values remain, then one curve from
        /// the last six. For example, 10 operands give two lines and one curve.
        /// </summary>
        private void LineCurve(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessVector >= 8)
            {
                double dx = stack.OpenImage();
                double dy = stack.OpenImage();

                path.CheckForm(dx, dy);
            }

            double arg1 = stack.OpenImage();
            double arg2 = stack.OpenImage();
            double arg3 = stack.OpenImage();
            double arg4 = stack.OpenImage();
            double arg5 = stack.OpenImage();
            double arg6 = stack.OpenImage();
            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);

            stack.CheckBookmark();
        }

        /// <summary>
        /// An odd operand count means the first value is dx1 for the first curve only. Each group
        /// of four then gives dy1 dx2 dy2 dy3, with dx3 fixed at 0. For example, 5 operands make
        /// one curve (arg0, a1, a2, a3, 0, a4).
        /// </summary>
        private void VerticalVerticalCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg0 = 0;
            if (stack.ProcessVector % 2 == 1)
            {
                arg0 = stack.OpenImage();
            }
            while (stack.ProcessVector >= 4)
            {
                double arg1 = stack.OpenImage();
                double arg2 = stack.OpenImage();
                double arg3 = stack.OpenImage();
                double arg4 = stack.OpenImage();

                path.BatchBuildProject(arg0, arg1, arg2, arg3, 0, arg4);

                arg0 = 0;
            }

            stack.CheckBookmark();
        }

        /// <summary>
        /// An odd count supplies dy1 for the first curve only. Each group of four gives dx1 dx2 dy2
        /// dx3, with dy3 fixed at 0.
        /// </summary>
        private void HorizontalHorizontalCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg0 = 0;
            if (stack.ProcessVector % 2 == 1)
            {
                arg0 = stack.OpenImage();
            }
            while (stack.ProcessVector >= 4)
            {
                double arg1 = stack.OpenImage();
                double arg2 = stack.OpenImage();
                double arg3 = stack.OpenImage();
                double arg4 = stack.OpenImage();

                path.BatchBuildProject(arg1, arg0, arg2, arg3, arg4, 0);
                arg0 = 0;
            }

            stack.CheckBookmark();
        }

        /// <summary>
        /// Taken in reverse, arg4 is dy1, arg3 dx2, arg2 dy2 and arg1 dx3. The curve starts
        /// vertically and ends horizontally.
        /// </summary>
        private void VerticalHorizontalCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();

            path.BatchBuildProject(0, arg4, arg3, arg2, arg1, 0);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Taken in reverse, arg4 is dx1, arg3 dx2, arg2 dy2 and arg1 dy3. The curve starts
        /// horizontally and ends vertically.
        /// </summary>
        private void HorizontalVerticalCurveTo(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();

            path.BatchBuildProject(arg4, 0, arg3, arg2, 0, arg1);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads twelve values from the front as two consecutive curves; any flex depth value after
        /// them is left to CheckBookmark.
        /// </summary>
        private void Flex(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.OpenImage();
            double arg2 = stack.OpenImage();
            double arg3 = stack.OpenImage();
            double arg4 = stack.OpenImage();
            double arg5 = stack.OpenImage();
            double arg6 = stack.OpenImage();

            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);

            arg1 = stack.OpenImage();
            arg2 = stack.OpenImage();
            arg3 = stack.OpenImage();
            arg4 = stack.OpenImage();
            arg5 = stack.OpenImage();
            arg6 = stack.OpenImage();

            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);
            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads seven values from the front. The first curve uses dx1, dx2, dy2 and dx3. The
        /// second uses dx4, dx5 and dx6, with every y delta set to 0.
        /// </summary>
        private void HorizontalFlex(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.OpenImage();
            double arg2 = stack.OpenImage();
            double arg3 = stack.OpenImage();
            double arg4 = stack.OpenImage();
            double arg5 = stack.OpenImage();
            double arg6 = stack.OpenImage();
            double arg7 = stack.OpenImage();

            path.BatchBuildProject(arg1, 0, arg2, arg3, arg4, 0);
            path.BatchBuildProject(arg5, 0, arg6, 0, arg7, 0);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads ten deltas from the front, then one last value that becomes either the final dx or
        /// the final dy.
        /// </summary>
        private void Flex1(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.OpenImage();
            double arg2 = stack.OpenImage();
            double arg3 = stack.OpenImage();
            double arg4 = stack.OpenImage();
            double arg5 = stack.OpenImage();
            double arg6 = stack.OpenImage();
            double arg7 = stack.OpenImage();
            double arg8 = stack.OpenImage();
            double arg9 = stack.OpenImage();
            double argA = stack.OpenImage();

            double sumA = arg1 + arg3 + arg5 + arg7 + arg9;
            double sumB = arg2 + arg4 + arg6 + arg8 + argA;
            double arg0 = stack.OpenImage();

            double argX = 0;
            double argY = 0;

            // The axis with the larger total movement takes the last value. For example, sums of
            // 300 in x and 20 in y make it dx6, with dy6 set to 0.
            if (System.Math.Abs(sumA) > System.Math.Abs(sumB))
            {
                argX = arg0;
            }
            else
            {
                argY = arg0;
            }

            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, arg6);
            path.BatchBuildProject(arg7, arg8, arg9, argA, argX, argY);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Reads nine values from the front into two curves, with the first curve's dy3 and the
        /// second curve's dy1 and dy3 set to 0.
        /// </summary>
        private void HorizontalFlex1(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            double arg1 = stack.OpenImage();
            double arg2 = stack.OpenImage();
            double arg3 = stack.OpenImage();
            double arg4 = stack.OpenImage();
            double arg5 = stack.OpenImage();
            double arg6 = stack.OpenImage();
            double arg7 = stack.OpenImage();
            double arg8 = stack.OpenImage();
            double arg9 = stack.OpenImage();

            path.BatchBuildProject(arg1, arg2, arg3, arg4, arg5, 0);
            path.BatchBuildProject(arg6, 0, arg7, arg8, arg9, 0);

            stack.CheckBookmark();
        }

        /// <summary>
        /// Closes the current subpath through ViewServer; the stack is not touched.
        /// </summary>
        private void ClosePath(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            path.ViewServer();
        }

        private void EndChar(DatabaseDesigner stack, ExtensibleGraphicPath path)
        {
            path.ViewServer();
        }

        /// <summary>
        /// Draws a composite glyph: first the base charstring, then the accent charstring after
        /// GenerateDevice applies the accent offset. Both run with the shared stacks, path and
        /// subroutine set.
        /// </summary>
        private void StandardAccent(DatabaseDesigner stack, DatabaseDesigner transientStack, ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            // Increments before the check, so the eighth nested level returns without drawing.
            accentDepth++;
            if (accentDepth >= 8)
            {
                return;
            }

            byte[] achar;
            byte[] bchar;
            double achar_x;
            double achar_y;

            ReadAccentComponents(stack, out achar, out bchar, out achar_x, out achar_y);
            if (achar != null && bchar != null)
            {
                // The base runs first; the accent's offset is applied only after the base has
                // finished drawing.
                Execute(bchar, 0, stack, transientStack, path, subroutines);
                path.GenerateDevice(achar_x, achar_y);
                Execute(achar, 0, stack, transientStack, path, subroutines);
            }

            accentDepth--;
        }

        /// <summary>
        /// Returns null components and zero offsets when fewer than four operands are present.
        /// Otherwise it reads operands from the front and looks up both glyph bytes through
        /// DisconnectDisk.
        /// </summary>
        private void ReadAccentComponents(DatabaseDesigner stack, out byte[] achar, out byte[] bchar, out double achar_x, out double achar_y)
        {
            int gid_achar = 0;
            int gid_bchar = 0;
            achar_y = achar_x = 0;
            achar = bchar = null;

            // With exactly four operands there is no side bearing, so asb stays 0.
            if (stack.ProcessVector >= 4)
            {
                // Drops any extra operands from the front so that at most five are left: the
                // accent side bearing, x, y, the base code and the accent code.
                while (stack.ProcessVector >= 6)
                {
                    double j = stack.OpenImage();
                }

                double asb = 0;
                if (stack.ProcessVector >= 5)
                {
                    asb = stack.OpenImage();
                }

                // The accent's x offset is corrected by its side bearing. For example, asb 20 and
                // adx 120 give an offset of 100.
                achar_x = stack.OpenImage() - asb;
                achar_y = stack.OpenImage();

                // The base code comes before the accent code; values are cast to int with
                // truncation.
                gid_bchar = ((int)stack.OpenImage());
                gid_achar = ((int)stack.OpenImage());

                bchar = fontProgram.DisconnectDisk(gid_bchar);
                achar = fontProgram.DisconnectDisk(gid_achar);
            }
        }

        /// <summary>
        /// Each subroutine runs until its bytes end, so the return opcode needs no action.
        /// </summary>
        private void Return()
        {
        }

        private void CallSubroutine(int hintCount, DatabaseDesigner stack, DatabaseDesigner transientStack, 
            ExtensibleGraphicPath path, System.Collections.Generic.Dictionary<int, int> subroutines)
        {
            // A subroutine number already running in this call chain, or a call nested ten deep,
            // is skipped. Its number is removed from the set after it runs, so later separate
            // calls still work.
            int nSubrNumber = ((int)stack.SearchImage());

            // hintCount arrives as the caller's depth; each nested call passes one more, so the
            // tenth level is refused.
            if (subroutines.ContainsKey(nSubrNumber) || hintCount >= 10)
            {
                return;
            }

            // Added before Execute so that a subroutine calling itself, directly or through
            // others, hits the check above.
            subroutines[nSubrNumber] = nSubrNumber;

            byte[] subr = fontProgram.QuoteControl(nSubrNumber);

            if (subr != null)
            {
                Execute(subr, hintCount + 1, stack, transientStack, path, subroutines);
            }

            // Removed even when no bytes were found, so the number can be called again later.
            bool removed = subroutines.Remove(nSubrNumber);
        }

        /// <summary>
        /// The top operand is the othersubr number and the next is the argument count, which is
        /// taken but not used. Numbers other than 0 to 3 have no effect.
        /// </summary>
        private void CallOtherSubroutine(DatabaseDesigner stack, DatabaseDesigner transientStack, ExtensibleGraphicPath path)
        {
            int arg1 = ((int)stack.SearchImage());

            double arg0 = stack.SearchImage();

            switch (arg1)
            {
                // Ends a flex: the remaining operands (height, end x, end y) are taken, and the
                // last of them is discarded.
                case 0: //OtherSubr[0], 3 arguments
                    {
                        int arg2 = ((int)stack.SearchImage());
                        int arg3 = (int)stack.SearchImage();

                        stack.SearchImage();
                        // Draws only when all seven flex slots were filled; otherwise the
                        // collected points are dropped.
                        if (flexIndex == 7)
                        {
                            double x3 = flexPoints[0].X;
                            double y3 = flexPoints[0].Y;

                            double x2 = x3 + flexPoints[1].X;
                            double y2 = y3 + flexPoints[1].Y;

                            double x1 = flexPoints[2].X;
                            double y1 = flexPoints[2].Y;

                            double x0 = flexPoints[3].X;
                            double y0 = flexPoints[3].Y;

                            path.BatchBuildProject(x2, y2, x1, y1, x0, y0);
                            x2 = flexPoints[4].X;
                            y2 = flexPoints[4].Y;

                            x1 = flexPoints[5].X;
                            y1 = flexPoints[5].Y;

                            x0 = flexPoints[6].X;
                            y0 = flexPoints[6].Y;

                            path.BatchBuildProject(x2, y2, x1, y1, x0, y0);
                        }

                        flexActive = false;
                        flexIndex = 0;
                        // Both coordinates go onto the second stack so that later pop operators
                        // can move them back onto the main stack.
                        transientStack.RemoveVector(arg2);
                        transientStack.RemoveVector(arg3);

                        break;
                    }

                // Starts collecting flex points from slot 0; the following moveto operators record
                // points instead of moving the path.
                case 1: //OtherSubr[1], start flex
                    flexActive = true;
                    flexIndex = 0;
                    break;

                // Moves to the next flex slot after each recorded moveto.
                case 2:
                    flexIndex++;
                    break;

                // Leaves 3 on the second stack so that the following pop delivers it.
                case 3: //OtherSubr[3]
                    transientStack.RemoveVector(((double)3));
                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second stack to the main stack, and pushes 0 when the second
        /// stack is empty, so pop never fails.
        /// </summary>
        private void Pop(DatabaseDesigner stack, DatabaseDesigner transientStack)
        {
            if (transientStack.ProcessVector > 0)
            {
                double argX = transientStack.SearchImage();
                stack.RemoveVector(argX);
            }
            else
            {
                stack.RemoveVector(0);
            }
        }

        /// <summary>
        /// Pushes 1 when both of the two top values are nonzero, otherwise 0.
        /// </summary>
        private void And(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            if (arg2 != 0 && arg1 != 0)
            {
                stack.RemoveVector(1);
            }
            else
            {
                stack.RemoveVector(0);
            }
        }


        private void Or(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            if (arg2 != 0 || arg1 != 0)
            {
                stack.RemoveVector(1);
            }
            else
            {
                stack.RemoveVector(0);
            }
        }


        private void Not(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();

            if (arg1 != 0)
            {
                stack.RemoveVector(0);
            }
            else
            {
                stack.RemoveVector(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values taken are equal, otherwise 0.
        /// </summary>
        private void Equal(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();

            if (arg2 == arg1)
            {
                stack.RemoveVector(1);
            }
            else
            {
                stack.RemoveVector(0);
            }
        }


        /// <summary>
        /// Takes v2, v1, s2 and s1 in that order and pushes s1 when v1 &lt;= v2, otherwise s2. For
        /// example, s1=5 s2=6 v1=1 v2=2 leaves 5.
        /// </summary>
        private void IfElse(DatabaseDesigner stack)
        {
            double arg1 = stack.SearchImage();
            double arg2 = stack.SearchImage();
            double arg3 = stack.SearchImage();
            double arg4 = stack.SearchImage();

            if (arg2 <= arg1)
            {
                stack.RemoveVector(arg4);
            }
            else
            {
                stack.RemoveVector(arg3);
            }
        }

        /// <summary>
        /// The top value is the index and the next the value to store; an index outside the 64
        /// slots is ignored.
        /// </summary>
        private void Put(DatabaseDesigner stack)
        {
            int argX = (int)stack.SearchImage();
            double argY = stack.SearchImage();

            if (argX >= 0 && argX < storage.Length)
            {
                storage[argX] = argY;
            }
        }

        /// <summary>
        /// An index outside the 64 slots pushes nothing, so the stack shrinks by one.
        /// </summary>
        private void Get(DatabaseDesigner stack)
        {
            int argX = (int)stack.SearchImage();

            if (argX >= 0 && argX < storage.Length)
            {
                stack.RemoveVector(storage[argX]);
            }
        }

        private void Abs(DatabaseDesigner stack)
        {
            double argX = stack.SearchImage();
            stack.RemoveVector(System.Math.Abs(argX));
        }

        private void Add(DatabaseDesigner stack)
        {
            double argN1 = stack.SearchImage();
            double argN2 = stack.SearchImage();
            stack.RemoveVector(argN2 + argN1);
        }

        /// <summary>
        /// Takes the top value first, so the result is the lower value minus the top one. For
        /// example, 7 then 2 gives 5.
        /// </summary>
        private void Subtract(DatabaseDesigner stack)
        {
            double argN1 = stack.SearchImage();
            double argN2 = stack.SearchImage();
            stack.RemoveVector(argN2 - argN1);
        }

        /// <summary>
        /// The top value is the divisor. A zero divisor yields 0 instead of infinity. For example,
        /// 10 then 4 gives 2.5.
        /// </summary>
        private void Divide(DatabaseDesigner stack)
        {
            double argN1 = stack.SearchImage();
            double argN2 = stack.SearchImage();

            if (argN1 == 0)
            {
                stack.RemoveVector(0);
            }
            else
            {
                stack.RemoveVector(argN2 / argN1);
            }
        }

        private void Negate(DatabaseDesigner stack)
        {
            double argN = stack.SearchImage();
            stack.RemoveVector(-argN);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: zero is replaced by 1. A new Random is created on each call.
        /// </summary>
        private void PushRandom(DatabaseDesigner stack)
        {
            System.Random rnd = new System.Random();
            double ran = (float)rnd.NextDouble();
            if (ran == 0)
            {
                ran = 1;
            }
            stack.RemoveVector(ran);
        }

        private void Multiply(DatabaseDesigner stack)
        {
            double argN1 = stack.SearchImage();
            double argN2 = stack.SearchImage();
            stack.RemoveVector(argN2 * argN1);
        }

        /// <summary>
        /// Negative input is clamped to 0; the root is narrowed to float precision.
        /// </summary>
        private void Sqrt(DatabaseDesigner stack)
        {
            double argN = stack.SearchImage();
            if (argN < 0)
            {
                argN = 0;
            }
            stack.RemoveVector((float)System.Math.Sqrt(argN));
        }

        /// <summary>
        /// Discards the top value.
        /// </summary>
        private void Drop(DatabaseDesigner stack)
        {
            double argN = stack.SearchImage();
        }

        /// <summary>
        /// Takes the top two values and pushes them back in the same order taken, which swaps them.
        /// </summary>
        private void Exchange(DatabaseDesigner stack)
        {
            double argX = stack.SearchImage();
            double argY = stack.SearchImage();
            stack.RemoveVector(argX);
            stack.RemoveVector(argY);
        }

        /// <summary>
        /// Copies the entry the given distance below the top: 0 repeats the top. An index that is
        /// negative or too large is treated as 0.
        /// </summary>
        private void Index(DatabaseDesigner stack)
        {
            int arg1 = ((int)stack.SearchImage());
            if (arg1 < 0 || arg1 >= stack.ProcessVector)
            {
                arg1 = 0;
            }
            stack.RemoveVector(stack[stack.ProcessVector - arg1 - 1]);
        }

        /// <summary>
        /// The top value is taken as arg1 and the one below as the count arg2; only a positive
        /// count reaches DisposeStub.
        /// </summary>
        private void Roll(DatabaseDesigner stack)
        {
            int arg1 = ((int)stack.SearchImage());
            int arg2 = ((int)stack.SearchImage());
            if (arg2 > 0)
            {
                stack.DisposeStub(arg2, arg1);
            }
        }

        /// <summary>
        /// Pushes the value ViewServer returns back onto the stack.
        /// </summary>
        private void Duplicate(DatabaseDesigner stack)
        {
            stack.RemoveVector(stack.ViewServer());
        }
    }
}
