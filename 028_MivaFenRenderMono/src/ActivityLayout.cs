/*
 * Runs Type 1 charstring programs to turn a character code into a glyph outline. SelectToolbox
 * fetches the program from the PaneEditor provider, resets the per-glyph state and calls
 * Interpret. Interpret decodes number bytes onto the bottom stack and dispatches operator bytes to
 * private handlers, which read operands from that stack and emit moves, lines and curves into an
 * ExtensibleGraphicPath. Subroutine calls and SEAC composition re-enter Interpret with the same
 * two stacks, path and call chain, so values and drawing carry across nested programs. The
 * finished path is scaled by the reciprocal of the provider's ProcessSymbol and stored in a
 * GlyphDefinition.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Interpreter.
    /// </summary>
    internal class ActivityLayout
    {
        /// <summary>
        /// Sub-routines currently being called.
        /// </summary>
        private Dictionary<int, int> calledSubroutines;

        /// <summary>
        /// Sub-routine count
        /// </summary>
        private int subroutineDepth;

        /// <summary>
        /// Subroutines.
        /// </summary>
        private byte[] subroutines;

        /// <summary>
        /// Parent provider.
        /// </summary>
        private PaneEditor provider;

        /// <summary>
        /// Transient storage used by PUT and GET.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// path processed flag for hflex etc.
        /// </summary>
        private bool flexMode;

        /// <summary>
        /// path points
        /// </summary>
        private PdfPoint[] flexPoints;

        /// <summary>
        /// Flex point counter.
        /// </summary>
        private int flexPointIndex;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrapper">Parent provider.</param>
        internal ActivityLayout(PaneEditor wrapper)
        {
            // The provider is the source of all programs. LoadContext supplies glyphs,
            // IncreaseComponent supplies subroutines, SelectStream supplies SEAC components, and
            // ProcessSymbol sets the output scale.
            this.provider = wrapper;
            this.subroutines = new byte[32];
            // Sixty-four slots back Put and Get; both ignore indices outside 0 to 63.
            this.transientArray = new double[64];
            // Seven slots hold the flex points collected between othersubr 1 and othersubr 0. The
            // move handlers check flexPointIndex against this size before writing.
            this.flexPoints = new PdfPoint[7];
            // Holds the numbers of the subroutines on the active call chain; CallSubroutine
            // refuses any number already present.
            this.calledSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// Select glyph outline according to code.
        /// </summary>
        /// <param name="charCode">Character code.</param>
        /// <param name="path">Graphic target.</param>
        /// <returns>Glyph definition.</returns>
        internal GlyphDefinition SelectToolbox(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes from 256 up return an empty glyph without touching the path. Other codes,
            // including negative ones, go to the provider, and a null program also yields an empty
            // glyph.
            if (charCode >= 256)
            {
                return glyph;
            }

            byte[] program = this.provider.LoadContext(charCode);
            if (program != null)
            {
                // The call chain, SEAC depth and flex state are fields that outlive a glyph, so
                // they are reset before each program. Without this, a flex left open by an earlier
                // glyph would capture this glyph's moves.
                this.calledSubroutines.Clear();
                this.subroutineDepth = 0;
                this.flexMode = false;
                this.flexPointIndex = 0;

                path.IncreaseEmulator();
                // Fresh stacks for each glyph. The bottom stack carries operands; the top stack
                // holds othersubr results until PopOtherResult moves them back.
                ResourceEditor bottomStack = new ResourceEditor();
                ResourceEditor topStack = new ResourceEditor();

                this.Interpret(program, 0, bottomStack, topStack, path, this.calledSubroutines);

                // Charstring coordinates are scaled by the reciprocal of ProcessSymbol; with a
                // value of 1000, a point at 500 becomes 0.5.
                PdfMatrix matrix = new PdfMatrix(1d / this.provider.ProcessSymbol, 0, 0, 1d / this.provider.ProcessSymbol, 0, 0);
                path.SelectToolbox(matrix);
                // Only a glyph whose program was found gets the scaled path's DeployPackage result
                // as content.
                glyph.ProcessBookmark.Add(path.DeployPackage());
            }

            return glyph;
        }

        /// <summary>
        /// Interpret glyph outline.
        /// </summary>
        /// <param name="program">Program</param>
        /// <param name="programCounter">Current program counter.</param>
        /// <param name="bottomStack">Bottom stack.</param>
        /// <param name="topStack">Top stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="calledSubroutines">Sub-routines.</param>
        private void Interpret(byte[] program, int programCounter, ResourceEditor bottomStack, ResourceEditor topStack,
            ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            bool useFlex = true;

            int opcode = 0;

            double value = 0;

            // Each byte is either a number or an operator. Forms that use following bytes advance
            // index past them, so index points at the next unread byte when the loop repeats.
            for (int index = 0; index < program.Length; index++)
            {
                opcode = (int)program[index];

                // One-byte numbers are the byte minus 139, so 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (opcode >= 32 && opcode <= 246)
                {
                    value = (int)opcode - 139;
                    bottomStack.PublishBitmap(value);
                }
                else if (opcode >= 247 && opcode <= 250)
                {
                    // Two-byte positive numbers are (b - 247) * 256 + w + 108, so 247 then 0 gives
                    // 108 and 250 then 255 gives 1131. A missing second byte calls FindConnection
                    // and ends this program.
                    if (index + 1 < program.Length)
                    {
                        int nextByte = program[index + 1];
                        value = ((opcode - 247) * 256)  + nextByte + 108;
                        bottomStack.PublishBitmap(value);
                        index++;
                    }
                    else
                    {
                        bottomStack.FindConnection();
                        return;
                    }
                }
                else if (opcode >= 251 && opcode <= 254)
                {
                    // Two-byte negative numbers mirror the positive form: 251 then 0 gives -108,
                    // and 254 then 255 gives -1131.
                    if (index + 1 < program.Length)
                    {
                        int nextByte = program[index + 1];
                        value = -(opcode - 251) * 256 - nextByte - 108;
                        bottomStack.PublishBitmap(value);
                        index++;
                    }
                    else
                    {
                        bottomStack.FindConnection();
                        return;
                    }
                }
                else
                {
                    switch (opcode)
                    {
                        // These operator bytes are consumed with no effect on the stacks or the
                        // path.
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
                        case 255:
                            // 32 bit integer
                            if (index + 4 < program.Length)
                            {
                                // The four bytes are joined big-endian in int arithmetic, so 00 00
                                // 01 00 gives 256. A first byte of 128 or more gives a negative
                                // value, so FF FF FF FF gives -1.
                                value = (program[index + 1] << 24) + (program[index + 2] << 16) + (program[index + 3] << 8) + program[index + 4];
                            }
                            else
                            {
                                // With fewer than four bytes left, index is not advanced, so
                                // decoding resumes at the byte after 255.
                                bottomStack.FindConnection();
                                break;
                            }
                            bottomStack.PublishBitmap(value);
                            index += 4;
                            break;
                        case 28: // 16 bit integer
                            if (index + 2 < program.Length)
                            {
                                // The two bytes are joined big-endian and cast to short, so the
                                // value is signed: 01 00 gives 256 and FF FE gives -2.
                                value = (short)((int)(program[index + 1] << 8) + program[index + 2]);
                                bottomStack.PublishBitmap(value);
                                index += 2;
                            }
                            else
                            {
                                bottomStack.FindConnection();
                            }
                            break;
                        case 1:
                            this.HStem(bottomStack);
                            break;
                        case 3:
                            this.VStem(bottomStack);
                            break;
                        case 4:
                            this.VMoveTo(bottomStack, path, ref useFlex);
                            break;
                        case 5:
                            this.RLineTo(bottomStack, path);
                            break;
                        case 6:
                            this.HLineTo(bottomStack, path);
                            break;
                        case 7:
                            this.VLineTo(bottomStack, path);
                            break;
                        case 8:
                            this.RRCurveTo(bottomStack, path);
                            break;
                        case 9:
                            this.ClosePath(bottomStack, path);
                            break;
                        case 10:
                            // The subroutine runs on the same stacks and path, so its operands and
                            // drawing continue from where the caller stands.
                            this.CallSubroutine(programCounter, bottomStack, topStack, path, calledSubroutines);
                            break;
                        // No work is needed here, because a subroutine's Interpret call returns
                        // when its byte array runs out.
                        case 11:
                            this.ReturnFromSubroutine();
                            break;
                        case 12:
                            // The escape byte takes the following byte as its sub-operator. Index
                            // moves past that byte whether or not it is listed, and unlisted
                            // sub-operators are skipped.
                            if (index + 1 < program.Length)
                            {
                                switch(program[index + 1])
                                {
                                    case 1:
                                        this.VStem3(bottomStack);
                                        break;
                                    case 2:
                                        this.HStem3(bottomStack);
                                        break;
                                    case 6:
                                        this.Seac(bottomStack, topStack, path, calledSubroutines);
                                        break;
                                    case 7:
                                        this.Sbw(bottomStack, path);
                                        break;
                                    case 12:
                                        this.Div(bottomStack);
                                        break;
                                    case 16:
                                        this.CallOtherSubroutine(bottomStack, topStack, path);
                                        break;
                                    case 17:
                                        this.PopOtherResult(bottomStack, topStack);
                                        break;
                                    case 33:
                                        this.SetCurrentPoint(bottomStack, path);
                                        break;
                                }
                                index++;
                            }
                            else
                            {
                                bottomStack.FindConnection();
                            }
                            break;
                        case 13:
                            this.Hsbw(bottomStack, path);
                            break;
                        case 14:
                            this.EndChar(bottomStack, path);
                            break;
                        // Opcode 18 shares the two-operand stem handler with opcode 1.
                        case 18:
                            this.HStem(bottomStack);
                            break;
                        case 21:
                            this.RMoveTo(bottomStack, path, ref useFlex);
                            break;
                        case 22:
                            this.HMoveTo(bottomStack, path, ref useFlex);
                            break;
                        case 30:
                            this.VHCurveTo(bottomStack, path);
                            break;
                        case 31:
                            this.HVCurveTo(bottomStack, path);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Function HSTEM
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void HStem(ResourceEditor stack)
        {
            // Stem hints do not change the outline, so both operands are read and dropped before
            // FindConnection.
            stack.ListActivity();
            stack.ListActivity();
            stack.FindConnection();
        }

        /// <summary>
        /// Function HSTEM3
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void HStem3(ResourceEditor stack)
        {
            // Three stems take six operands, all read and dropped.
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.FindConnection();
        }

        /// <summary>
        /// Function VSTEM
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void VStem(ResourceEditor stack)
        {
            // Vertical stems are dropped the same way as horizontal ones.
            stack.ListActivity();
            stack.ListActivity();
            stack.FindConnection();
        }

        /// <summary>
        /// Function VSTEM3
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void VStem3(ResourceEditor stack)
        {
            // Six operands are read and dropped, as for the horizontal three-stem form.
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.ListActivity();
            stack.FindConnection();
        }

        /// <summary>
        /// Function HINTMASK
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="hintCount">Stem hint count.</param>
        /// <param name="flag">Argument.</param>
        /// <returns>Mask byte count.</returns>
        private int CountHintMaskBytes(ResourceEditor stack, ref int hintCount, ref bool flag)
        {
            int count = 0;
            if (stack.DisposeSelection > 0)
            {
                // Leftover operands are taken as an implicit vertical stem and discarded through
                // VStem.
                this.VStem(stack);
            }

            if (hintCount > 0)
            {
                // One mask byte covers eight hints, rounded up: 8 hints need 1 byte, 9 need 2, and
                // 0 hints need none.
                count = (hintCount - 1) / 8 + 1;
            }

            stack.FindConnection();
            return count;
        }

        /// <summary>
        /// Function CNTRMASK
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="hintCount">Stem hint count.</param>
        /// <param name="flag">Argument.</param>
        /// <returns>Mask byte count.</returns>
        private int CountCounterMaskBytes(ResourceEditor stack, ref int hintCount, ref bool flag)
        {
            int count = 0;
            if (stack.DisposeSelection > 0)
            {
                this.VStem(stack);
            }

            if (hintCount > 0)
            {
                // Same count as the hint mask, so 17 hints give (17 - 1) / 8 + 1 = 3 bytes.
                count = (hintCount - 1) / 8 + 1;
            }

            stack.FindConnection();
            return count;
        }

        /// <summary>
        /// Function SETCURRENTPOINT
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void SetCurrentPoint(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Both coordinates are read and dropped, so the path's current point stays as it was.
            stack.ListActivity();
            stack.ListActivity();
            stack.FindConnection();
        }

        /// <summary>
        /// Function HSBW
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void Hsbw(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // The first value read is dropped. The second becomes the x passed to AttachDialog,
            // with y fixed at 0.
            stack.ListActivity();
            double sbx = stack.ListActivity();
            path.AttachDialog(sbx, 0);
            stack.FindConnection();
        }

        /// <summary>
        /// Function SBW
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void Sbw(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // The first two values read are dropped; the next two supply y and then x for
            // AttachDialog.
            stack.ListActivity();
            stack.ListActivity();
            double sby = stack.ListActivity();
            double sbx = stack.ListActivity();
            path.AttachDialog(sbx, sby);
            stack.FindConnection();
        }

        /// <summary>
        /// Function RMOVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="useFlex">Use flex function.</param>
        private void RMoveTo(ResourceEditor stack, ExtensibleGraphicPath path, ref bool useFlex)
        {
            // The first value read is the y delta and the second the x delta.
            double dy = stack.ListActivity();
            double dx = stack.ListActivity();
            // Inside a flex, the move is stored as a flex point instead of moving the path.
            // Repeated moves overwrite the same slot until othersubr 2 advances flexPointIndex,
            // and an index of 7 or more falls back to a real move.
            if (this.flexMode && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = dx;
                this.flexPoints[this.flexPointIndex].Y = dy;
            }
            else
            {
                path.BatchBuildTemplate(dx, dy);
            }

            stack.FindConnection();
        }

        /// <summary>
        /// Function HMOVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="useFlex">Use flex function.</param>
        private void HMoveTo(ResourceEditor stack, ExtensibleGraphicPath path, ref bool useFlex)
        {
            double dx = stack.ListActivity();
            // Horizontal move with a y delta of 0; when stored as a flex point, the x delta is
            // narrowed to float.
            if (this.flexMode && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = (float)dx;
                this.flexPoints[this.flexPointIndex].Y = 0;
            }
            else
            {
                path.BatchBuildTemplate(dx, 0);
            }

            stack.FindConnection();
        }

        /// <summary>
        /// Function VMOVETO.
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="useFlex">Use flex function.</param>
        private void VMoveTo(ResourceEditor stack, ExtensibleGraphicPath path, ref bool useFlex)
        {
            double dy = stack.ListActivity();
            // Vertical move with an x delta of 0, stored or applied under the same flex rule as
            // RMoveTo.
            if (this.flexMode && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.flexPoints[this.flexPointIndex] = new PdfPoint();
                this.flexPoints[this.flexPointIndex].X = 0;
                this.flexPoints[this.flexPointIndex].Y = dy;
            }
            else
            {
                path.BatchBuildTemplate(0, dy);
            }

            stack.FindConnection();
        }

        /// <summary>
        /// Function RLINETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void RLineTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Relative line; y is read before x.
            double y = stack.ListActivity();
            double x = stack.ListActivity();
            path.ProcessRegistry(x, y);
            stack.FindConnection();
        }

        /// <summary>
        /// Function HLINETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void HLineTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Horizontal line with a zero y delta.
            double dx = stack.ListActivity();
            path.ProcessRegistry(dx, 0);
            stack.FindConnection();
        }

        /// <summary>
        /// Function VLINETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void VLineTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Vertical line with a zero x delta.
            double dy = stack.ListActivity();
            path.ProcessRegistry(0, dy);
        }

        /// <summary>
        /// Function RRCURVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void RRCurveTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // The six operands are read from dy3 back to dx1, then passed in argument order as the
            // three control deltas.
            double dy3 = stack.ListActivity();
            double dx3 = stack.ListActivity();
            double dy2 = stack.ListActivity();
            double dx2 = stack.ListActivity();
            double dy1 = stack.ListActivity();
            double dx1 = stack.ListActivity();
            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.FindConnection();
        }

        /// <summary>
        /// Function RCURVELINE
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void RCurveLine(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Operands come from SelectToolbox in argument order, and the loop relies on each call
            // lowering DisposeSelection. With eight values on entry, one curve takes six and the
            // last two form the closing line.
            while (stack.DisposeSelection >= 8)
            {
                double dx1 = stack.SelectToolbox();
                double dy1 = stack.SelectToolbox();
                double dx2 = stack.SelectToolbox();
                double dy2 = stack.SelectToolbox();
                double dx3 = stack.SelectToolbox();
                double dy3 = stack.SelectToolbox();
                path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = stack.SelectToolbox();
            double dy = stack.SelectToolbox();
            path.ProcessRegistry(dx, dy);
            stack.FindConnection();
        }

        /// <summary>
        /// Function RLINECURVE
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void RLineCurve(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Each pass turns two values into a line while eight or more remain, and the final six
            // form a curve. Ten values therefore give two lines and then one curve.
            while (stack.DisposeSelection >= 8)
            {
                double dx = stack.SelectToolbox();
                double dy = stack.SelectToolbox();
                path.ProcessRegistry(dx, dy);
            }

            double dx1 = stack.SelectToolbox();
            double dy1 = stack.SelectToolbox();
            double dx2 = stack.SelectToolbox();
            double dy2 = stack.SelectToolbox();
            double dx3 = stack.SelectToolbox();
            double dy3 = stack.SelectToolbox();
            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.FindConnection();
        }

        /// <summary>
        /// Function VVCURVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void VVCurveTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            double a = 0;

            // An odd count means a leading x delta, which applies to the first curve only and is
            // reset to 0 after it.
            if (stack.DisposeSelection % 2 == 1)
            {
                a = stack.SelectToolbox();
            }

            // Each group of four forms a curve with dx1 from the leading value, then dy1, dx2,
            // dy2, a dx3 of 0 and dy3. For example, 5 values draw one curve using the leading
            // value, and 9 draw two, the second with dx1 0.
            while (stack.DisposeSelection >= 4)
            {
                double b = stack.SelectToolbox();
                double c = stack.SelectToolbox();
                double d = stack.SelectToolbox();
                double e = stack.SelectToolbox();
                path.GenerateWindow(a, b, c, d, 0, e);
                a = 0;
            }

            stack.FindConnection();
        }

        /// <summary>
        /// Function HHCURVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void HHCurveTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            double a = 0;

            // An odd leading value becomes dy1 of the first curve. Each group of four gives dx1,
            // dx2, dy2 and dx3, with dy3 0.
            if (stack.DisposeSelection % 2 == 1)
            {
                a = stack.SelectToolbox();
            }

            while (stack.DisposeSelection >= 4)
            {
                double b = stack.SelectToolbox();
                double c = stack.SelectToolbox();
                double d = stack.SelectToolbox();
                double e = stack.SelectToolbox();
                path.GenerateWindow(b, a, c, d, e, 0);
                a = 0;
            }

            stack.FindConnection();
        }

        /// <summary>
        /// Function VHCURVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void VHCurveTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Four values are read from dx3 back to dy1. The curve starts vertically with dx1 0
            // and ends horizontally with dy3 0.
            double dx3 = stack.ListActivity();
            double dy2 = stack.ListActivity();
            double dx2 = stack.ListActivity();
            double dy1 = stack.ListActivity();
            path.GenerateWindow(0, dy1, dx2, dy2, dx3, 0);
            stack.FindConnection();
        }

        /// <summary>
        /// Function HVCURVETO
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void HVCurveTo(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Four values are read from dy3 back to dx1. The curve starts horizontally with dy1 0
            // and ends vertically with dx3 0.
            double dy3 = stack.ListActivity();
            double dy2 = stack.ListActivity();
            double dx2 = stack.ListActivity();
            double dx1 = stack.ListActivity();
            path.GenerateWindow(dx1, 0, dx2, dy2, 0, dy3);
            stack.FindConnection();
        }

        /// <summary>
        /// Two consecutive relative curves.
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void TwoCurves(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Twelve operands in argument order, drawn as two relative curves one after the other.
            double dx1 = stack.SelectToolbox();
            double dy1 = stack.SelectToolbox();
            double dx2 = stack.SelectToolbox();
            double dy2 = stack.SelectToolbox();
            double dx3 = stack.SelectToolbox();
            double dy3 = stack.SelectToolbox();
            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.SelectToolbox();
            dy1 = stack.SelectToolbox();
            dx2 = stack.SelectToolbox();
            dy2 = stack.SelectToolbox();
            dx3 = stack.SelectToolbox();
            dy3 = stack.SelectToolbox();
            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.FindConnection();
        }

        /// <summary>
        /// Function HFLEX
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void HFlex(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Seven operands. Only the first curve's second control point carries a y delta; every
            // other y delta passed is 0.
            double dx1 = stack.SelectToolbox();
            double dx2 = stack.SelectToolbox();
            double dy2 = stack.SelectToolbox();
            double dx3 = stack.SelectToolbox();
            double dx4 = stack.SelectToolbox();
            double dx5 = stack.SelectToolbox();
            double dx6 = stack.SelectToolbox();
            path.GenerateWindow(dx1, 0, dx2, dy2, dx3, 0);
            path.GenerateWindow(dx4, 0, dx5, 0, dx6, 0);
            stack.FindConnection();
        }

        /// <summary>
        /// Function FLEX1
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void Flex1(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.SelectToolbox();
            double dy1 = stack.SelectToolbox();
            double dx2 = stack.SelectToolbox();
            double dy2 = stack.SelectToolbox();
            double dx3 = stack.SelectToolbox();
            double dy3 = stack.SelectToolbox();
            double dx4 = stack.SelectToolbox();
            double dy4 = stack.SelectToolbox();
            double dx5 = stack.SelectToolbox();
            double dy5 = stack.SelectToolbox();

            // The five point deltas are summed to decide which axis the last operand applies to.
            double sx = dx1 + dx2 + dx3 + dx4 + dx5;
            double sy = dy1 + dy2 + dy3 + dy4 + dy5;
            double fd = stack.SelectToolbox();

            double fx = 0;
            double fy = 0;
            // The larger total movement picks the axis. Sums of 100 in x and 5 in y make the last
            // value an x delta with y 0; when the magnitudes tie, it becomes the y delta.
            if (Math.Abs(sx) > Math.Abs(sy))
            {
                fx = fd;
            }
            else
            {
                fy = fd;
            }

            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, dy3);
            path.GenerateWindow(dx4, dy4, dx5, dy5, fx, fy);
            stack.FindConnection();
        }

        /// <summary>
        /// Function HFLEX1
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void HFlex1(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Nine operands. The first curve's end point and the second curve's first and last
            // points get y deltas of 0.
            double dx1 = stack.SelectToolbox();
            double dy1 = stack.SelectToolbox();
            double dx2 = stack.SelectToolbox();
            double dy2 = stack.SelectToolbox();
            double dx3 = stack.SelectToolbox();
            double dx4 = stack.SelectToolbox();
            double dx5 = stack.SelectToolbox();
            double dy5 = stack.SelectToolbox();
            double dx6 = stack.SelectToolbox();
            path.GenerateWindow(dx1, dy1, dx2, dy2, dx3, 0);
            path.GenerateWindow(dx4, 0, dx5, dy5, dx6, 0);
            stack.FindConnection();
        }

        /// <summary>
        /// Function CLOSEPATH
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void ClosePath(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Closing a subpath reaches the same path call as ending the character, and neither
            // reads operands.
            path.SearchToolbox();
        }

        /// <summary>
        /// Function ENDCHAR
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="path">Target path.</param>
        private void EndChar(ResourceEditor stack, ExtensibleGraphicPath path)
        {
            // Same path call as ClosePath.
            path.SearchToolbox();
        }

        /// <summary>
        /// Function SEAC
        /// </summary>
        /// <param name="bottomStack">Bottom stack.</param>
        /// <param name="topStack">Secound stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="calledSubroutines">Called subroutines.</param>
        private void Seac(ResourceEditor bottomStack, ResourceEditor topStack, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // The depth counter limits SEAC nesting, and at the eighth level the call draws
            // nothing.
            this.subroutineDepth++;

            if (this.subroutineDepth >= 8)
            {
                return;
            }

            byte[] accentProgram;
            byte[] baseProgram;
            double accentX;
            double accentY;
            this.ReadSeacArguments(bottomStack, out accentProgram, out baseProgram, out accentX, out accentY);

            // Both component programs are required. If either is missing, or fewer than four
            // operands were available, nothing is drawn.
            if (accentProgram != null && baseProgram != null)
            {
                // The base glyph is drawn first. SplitLine then receives the accent offset before
                // the accent program runs on the same stacks and path.
                this.Interpret(baseProgram, 0, bottomStack, topStack, path, calledSubroutines);
                path.SplitLine(accentX, accentY);
                this.Interpret(accentProgram, 0, bottomStack, topStack, path, calledSubroutines);
            }

            this.subroutineDepth--;
        }

        /// <summary>
        /// Read the SEAC arguments.
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        /// <param name="accentProgram">Accent character program.</param>
        /// <param name="baseProgram">Base character program.</param>
        /// <param name="accentX">Accent horizontal offset.</param>
        /// <param name="accentY">Accent vertical offset.</param>
        private void ReadSeacArguments(ResourceEditor stack, out byte[] accentProgram, out byte[] baseProgram, out double accentX, out double accentY)
        {
            int accentChar = 0;
            int baseChar = 0;
            accentX = accentY = 0;
            accentProgram = baseProgram = null;

            // At least four operands are required. With more, values are taken from the
            // SelectToolbox end until four remain, so five operands lose the first one returned.
            if (stack.DisposeSelection >= 4)
            {
                while (stack.DisposeSelection >= 5)
                {
                    stack.SelectToolbox();
                }

                // The remaining four are read as accent x, accent y, base code and accent code.
                // The codes are truncated to int and looked up through SelectStream.
                accentX = stack.SelectToolbox();
                accentY = stack.SelectToolbox();
                baseChar = (int)stack.SelectToolbox();
                accentChar = (int)stack.SelectToolbox();
                baseProgram = this.provider.SelectStream(baseChar);
                accentProgram = this.provider.SelectStream(accentChar);
            }
        }

        /// <summary>
        /// Function RETURN
        /// </summary>
        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// Function CALLSUBR.
        /// </summary>
        /// <param name="programCounter">Current program counter.</param>
        /// <param name="bottomStack">Bottom stack.</param>
        /// <param name="topStack">Secound stack.</param>
        /// <param name="path">Target path.</param>
        /// <param name="calledSubroutines">Called subroutines.</param>
        private void CallSubroutine(int programCounter, ResourceEditor bottomStack, ResourceEditor topStack, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // The subroutine number is read from the bottom stack and truncated to int.
            int subroutineIndex = (int)bottomStack.ListActivity();
            // A number already on the active chain is ignored, which stops a subroutine from
            // re-entering itself directly or through others.
            if (calledSubroutines.ContainsKey(subroutineIndex))
            {
                return;
            }

            calledSubroutines[subroutineIndex] = subroutineIndex;

            byte[] subroutine = this.provider.IncreaseComponent(subroutineIndex);

            if (subroutine != null)
            {
                this.Interpret(subroutine, programCounter, bottomStack, topStack, path, calledSubroutines);
            }

            // The number is removed once the call finishes, so the same subroutine can be called
            // again later. A null program also clears its number.
            calledSubroutines.Remove(subroutineIndex);
        }

        /// <summary>
        /// Function CALLOTHERSUBR
        /// </summary>
        /// <param name="bottomStack">Bottom stack.</param>
        /// <param name="topStack">Secound stack.</param>
        /// <param name="path">Target path.</param>
        private void CallOtherSubroutine(ResourceEditor bottomStack, ResourceEditor topStack, ExtensibleGraphicPath path)
        {
            // The othersubr number is read first, then the argument count; each case decides how
            // many more values it reads.
            int otherSubroutine = (int)bottomStack.ListActivity();
            double argumentCount = bottomStack.ListActivity();

            switch (otherSubroutine)
            {
                case 0:
                    int arg1 = (int)bottomStack.ListActivity();  // arg1
                    int arg2 = (int)bottomStack.ListActivity();  // arg2
                    double arg3 = bottomStack.ListActivity();    // arg3

                    // Curves are drawn only when all seven flex points were collected. The first
                    // point is added to the second to form the first control point, and the other
                    // points are passed as stored.
                    if (this.flexPointIndex == 7)
                    {
                        double refX = this.flexPoints[0].X;
                        double refY = this.flexPoints[0].Y;
                        double x1 = refX + this.flexPoints[1].X;
                        double y1 = refY + this.flexPoints[1].Y;
                        double x2 = this.flexPoints[2].X;
                        double y2 = this.flexPoints[2].Y;
                        double x3 = this.flexPoints[3].X;
                        double y3 = this.flexPoints[3].Y;
                        path.GenerateWindow(x1, y1, x2, y2, x3, y3);

                        x1 = this.flexPoints[4].X;
                        y1 = this.flexPoints[4].Y;
                        x2 = this.flexPoints[5].X;
                        y2 = this.flexPoints[5].Y;
                        x3 = this.flexPoints[6].X;
                        y3 = this.flexPoints[6].Y;
                        path.GenerateWindow(x1, y1, x2, y2, x3, y3);
                    }

                    // The flex ends here whether or not it was drawn. The first two arguments go
                    // onto the top stack for later PopOtherResult calls.
                    this.flexMode = false;
                    this.flexPointIndex = 0;

                    topStack.PublishBitmap(arg1);
                    topStack.PublishBitmap(arg2);
                    break;
                case 1:
                    // Starts collecting at slot 0, so moves are stored rather than drawn.
                    this.flexMode = true;
                    this.flexPointIndex = 0;
                    break;
                case 2:
                    // Moves to the next flex slot. After seven advances the index is 7, and later
                    // moves draw normally.
                    this.flexPointIndex++;
                    break;
                case 3:
                    // Leaves 3 on the top stack, so the next PopOtherResult returns 3.
                    topStack.PublishBitmap(3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Function POP
        /// </summary>
        /// <param name="bottomStack">Bottom stack.</param>
        /// <param name="topStack">Secound stack.</param>
        private void PopOtherResult(ResourceEditor bottomStack, ResourceEditor topStack)
        {
            // Moves one value from the top stack to the bottom stack. An empty top stack pushes 0
            // instead, so the next operator still finds an operand.
            if (topStack.DisposeSelection > 0)
            {
                double value = topStack.ListActivity();
                bottomStack.PublishBitmap(value);
            }
            else
            {
                bottomStack.PublishBitmap(0);
            }
        }

        /// <summary>
        /// Function AND
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void And(ResourceEditor stack)
        {
            double value1 = stack.ListActivity();
            double value2 = stack.ListActivity();
            // Any non-zero value counts as true, and the result is pushed as 1 or 0.
            if (value1 != 0 && value2 != 0)
            {
                stack.PublishBitmap(1);
            }
            else
            {
                stack.PublishBitmap(0);
            }
        }

        /// <summary>
        /// Function OR
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Or(ResourceEditor stack)
        {
            double value1 = stack.ListActivity();
            double value2 = stack.ListActivity();
            // Pushes 1 when either value is non-zero.
            if (value1 != 0 || value2 != 0)
            {
                stack.PublishBitmap(1);
            }
            else
            {
                stack.PublishBitmap(0);
            }
        }

        /// <summary>
        /// Function NOT
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Not(ResourceEditor stack)
        {
            double val = stack.ListActivity();
            // Inverts truth: 0 becomes 1 and any non-zero value becomes 0.
            if (val != 0)
            {
                stack.PublishBitmap(0);
            }
            else
            {
                stack.PublishBitmap(1);
            }
        }

        /// <summary>
        /// Function EQ
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Eq(ResourceEditor stack)
        {
            double val1 = stack.ListActivity();
            double val2 = stack.ListActivity();
            // Exact floating-point comparison, pushed as 1 or 0.
            if (val1 == val2)
            {
                stack.PublishBitmap(1);
            }
            else
            {
                stack.PublishBitmap(0);
            }
        }

        /// <summary>
        /// Function IFELSE
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void IfElse(ResourceEditor stack)
        {
            double v2 = stack.ListActivity();
            double v1 = stack.ListActivity();
            double s2 = stack.ListActivity();
            double s1 = stack.ListActivity();
            // Values are read as v2, v1, s2, s1. The result is s1 when v1 <= v2 and s2 otherwise,
            // so v1 = 3 and v2 = 5 push s1.
            if (v1 <= v2)
            {
                stack.PublishBitmap(s1);
            }
            else
            {
                stack.PublishBitmap(s2);
            }
        }

        /// <summary>
        /// Function PUT
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Put(ResourceEditor stack)
        {
            int i = (int)stack.ListActivity();
            double val = stack.ListActivity();
            // The index is read before the value; an index outside the 64 slots drops the value
            // without storing it.
            if (i >= 0)
            {
                if (i < this.transientArray.Length)
                {
                    this.transientArray[i] = val;
                }
            }
        }

        /// <summary>
        /// Function GET
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Get(ResourceEditor stack)
        {
            int i = (int)stack.ListActivity();
            // An out-of-range index pushes nothing, leaving the stack one value shorter than after
            // a successful read.
            if (i >= 0)
            {
                if (i < this.transientArray.Length)
                {
                    stack.PublishBitmap(this.transientArray[i]);
                }
            }
        }

        /// <summary>
        /// Function ABS
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Abs(ResourceEditor stack)
        {
            double val = stack.ListActivity();
            stack.PublishBitmap(Math.Abs(val));
        }

        /// <summary>
        /// Function ADD
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Add(ResourceEditor stack)
        {
            double val2 = stack.ListActivity();
            double val1 = stack.ListActivity();
            // The value read second is the left operand, though for addition the order does not
            // change the result.
            stack.PublishBitmap(val1 + val2);
        }

        /// <summary>
        /// Function SUB
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Sub(ResourceEditor stack)
        {
            double val2 = stack.ListActivity();
            double val1 = stack.ListActivity();
            // The first value read is the subtrahend, so reading 3 and then 10 pushes 7.
            stack.PublishBitmap(val1 - val2);
        }

        /// <summary>
        /// Function DIV
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Div(ResourceEditor stack)
        {
            double val2 = stack.ListActivity();
            double val1 = stack.ListActivity();

            // A zero divisor pushes 0 instead of the infinity or NaN that double division would
            // give.
            if (val2 == 0)
            {
                stack.PublishBitmap(0);
            }
            else
            {
                stack.PublishBitmap(val1 / val2);
            }
        }

        /// <summary>
        /// Function NEG
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Neg(ResourceEditor stack)
        {
            double val = stack.ListActivity();
            stack.PublishBitmap(-val);
        }

        /// <summary>
        /// Function RANDOM
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void RandomValue(ResourceEditor stack)
        {
            // A new Random is created on each call. The value is narrowed to float, and a zero
            // result is replaced by 1, so the pushed value is never 0.
            Random random = new Random();
            double val = (float)random.NextDouble();
            if (val == 0)
            {
                val = 1;
            }

            stack.PublishBitmap(val);
        }

        /// <summary>
        /// Function MUL
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Mul(ResourceEditor stack)
        {
            double val2 = stack.ListActivity();
            double val1 = stack.ListActivity();

            // Product of the two values read.
            stack.PublishBitmap(val1 * val2);
        }

        /// <summary>
        /// Function SQRT
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Sqrt(ResourceEditor stack)
        {
            double val = stack.ListActivity();

            // Negative inputs are clamped to 0, so the pushed root is never NaN; it is narrowed to
            // float.
            if (val < 0)
            {
                val = 0;
            }

            stack.PublishBitmap((float)Math.Sqrt(val));
        }

        /// <summary>
        /// Function DROP
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Drop(ResourceEditor stack)
        {
            // Reads one value and discards it.
            stack.ListActivity();
        }

        /// <summary>
        /// Function EXCH
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Exch(ResourceEditor stack)
        {
            double val1 = stack.ListActivity();
            double val2 = stack.ListActivity();
            // The two values are pushed back in the order they were read, swapping their order.
            stack.PublishBitmap(val1);
            stack.PublishBitmap(val2);
        }

        /// <summary>
        /// Function INDEX
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Index(ResourceEditor stack)
        {
            int i = (int)stack.ListActivity();
            // An index below 0, or not below the count, falls back to 0, which copies the element
            // at count - 1. With five values and i = 1, stack[3] is pushed.
            if (i < 0 || i >= stack.DisposeSelection)
            {
                i = 0;
            }

            stack.PublishBitmap(stack[stack.DisposeSelection - i - 1]);
        }

        /// <summary>
        /// Function ROLL
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Roll(ResourceEditor stack)
        {
            int j = (int)stack.ListActivity();
            int n = (int)stack.ListActivity();
            // Only a positive count rolls; j is read before n and both are truncated to int.
            if (n > 0)
            {
                stack.ResolveAction(n, j);
            }
        }

        /// <summary>
        /// Function DUP
        /// </summary>
        /// <param name="stack">Bottom stack.</param>
        private void Dup(ResourceEditor stack)
        {
            // Pushes a copy of the value SearchToolbox returns.
            stack.PublishBitmap(stack.SearchToolbox());
        }
    }
}
