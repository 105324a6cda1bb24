/*
 * Turns Type 1 charstring programs from a font program into a glyph outline drawn on an
 * ExtensibleGraphicPath. CopyTextFile fetches the charstring for a code below 256, resets
 * per-glyph state and runs ExecuteCharString. It then scales the path by the reciprocal of
 * fontProgram.SearchEmulator and wraps the result in a GlyphDefinition. ExecuteCharString decodes
 * numbers onto an operand stack and dispatches operator bytes to Process methods, which take their
 * arguments from that stack and draw relative moves, lines and curves. Subroutine calls and seac
 * re-enter ExecuteCharString with the same stacks and path, while flex state, seac depth, the
 * active-subroutine set and the transient array live in fields shared by one whole glyph decode.
 */
namespace MivaFen.Render.Win
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    #endregion

    internal class XmlFileConverter
    {
        #region Private Fields
        /// <summary>
        /// Subroutine indexes currently on the call chain. An entry is added before a subroutine
        /// runs and removed after it finishes, so only recursion is blocked, not repeated calls in
        /// sequence.
        /// </summary>
        private Dictionary<int, int> calledSubroutines;
        /// <summary>
        /// Nesting count for seac, reset to 0 by CopyTextFile for each glyph; ProcessSeac stops
        /// drawing once it reaches 8.
        /// </summary>
        private int seacDepth;
        private byte[] buffer;
        private DirectorySet fontProgram;
        /// <summary>
        /// Storage for the put and get operators; both check indexes against this array's length.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Set by callothersubr 1 and cleared by callothersubr 0. While it is set, the moveto
        /// handlers record their deltas in flexPoints instead of moving the path.
        /// </summary>
        private bool flexActive;
        /// <summary>
        /// Slot 0 holds the reference point and slots 1 to 6 the six curve points of one flex,
        /// filled at flexPointIndex.
        /// </summary>
        private PdfPoint[] flexPoints;
        /// <summary>
        /// Advanced by callothersubr 2; the end-flex branch draws curves only when it equals 7.
        /// </summary>
        private int flexPointIndex;
        #endregion

        #region Constructor
        internal XmlFileConverter(DirectorySet fontProgram)
        {
            // The font program supplies charstrings, subroutines and seac components, and
            // SearchEmulator for the final scale.
            this.fontProgram = fontProgram;

            this.buffer = new byte[32];
            // 64 slots, the bound that put and get test against.
            this.transientArray = new double[64];
            // Seven slots, one per moveto in a flex sequence.
            this.flexPoints = new PdfPoint[7];

            this.calledSubroutines = new Dictionary<int, int>();
        }
        #endregion

        #region Internal Methods

        /// <summary>
        /// Returns an empty GlyphDefinition when no outline can be produced. Otherwise path is
        /// prepared, drawn into by the charstring, scaled, and its result added to the glyph.
        /// </summary>
        internal GlyphDefinition CopyTextFile(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes of 256 or more return the empty glyph without touching path or any state.
            if (charCode >= 256)
            {
                return glyph;
            }

            // A null charstring means the font program has nothing for this code, and the empty
            // glyph is returned.
            byte[] charString = fontProgram.CopyActivity(charCode);

            if (charString != null)
            {
                // Per-glyph state is reset so that an active-subroutine entry, seac depth or
                // half-finished flex left by an earlier glyph cannot change this one.
                this.calledSubroutines.Clear();

                this.seacDepth = 0;
                this.flexActive = false;
                this.flexPointIndex = 0;

                path.BatchBuildAssembly();

                // Two separate stacks: operands feeds the operators, while postScriptStack only
                // carries values from callothersubr to the pop operators that follow.
                DriveToken operands = new DriveToken();
                DriveToken postScriptStack = new DriveToken();

                ExecuteCharString(charString, 0, operands, postScriptStack, path, this.calledSubroutines);

                // Charstring coordinates are divided by SearchEmulator on both axes. With a value
                // of 1000, a point at (500, 250) becomes (0.5, 0.25).
                PdfMatrix scale = new PdfMatrix(1.0 / fontProgram.SearchEmulator, 0, 0, 1.0 / fontProgram.SearchEmulator, 0, 0);

                path.CopyTextFile(scale);

                // The glyph returned holds exactly one entry from path when a charstring was
                // found, and none otherwise.
                glyph.ListMethod.Add(path.SelectMemory());
            }

            return glyph;
        }
        

        /// <summary>
        /// Walks charString from index 0 to its end. Number bytes push values with DisconnectGroup,
        /// and operator bytes call handlers that take their arguments back off the operand stack.
        /// offset is only passed on to callsubr. Subroutines and seac components re-enter this
        /// method with the same stacks, path and active-subroutine set, so values a subroutine
        /// leaves on the operand stack are still there for its caller.
        /// </summary>
        private void ExecuteCharString(byte[] charString, int offset, DriveToken operands, DriveToken postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            bool firstOperator = true;
            int code = 0;
            double number = 0;

            // index is advanced inside the loop past the extra bytes of multi-byte numbers and
            // escapes, so only lead bytes are dispatched.
            for (int index = 0; index < charString.Length; index++)
            {
                code = charString[index];

                // Single-byte numbers: the value is code minus 139, so 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if ((code >= 32) && (code <= 246))
                {
                    // operand

                    number = (code - 139);

                    operands.DisconnectGroup(number);
                }
                else
                {
                    // Two-byte positive numbers cover 108 to 1131. Code 247 with next byte 0 gives
                    // 108, and code 250 with next byte 255 gives 3 * 256 + 255 + 108 = 1131.
                    if ((code >= 247) && (code <= 250))
                    {
                        // operand

                        if (index + 1 < charString.Length)
                        {
                            int next = charString[index + 1];

                            number = ((code - 247) * 256) + next + 108;

                            operands.DisconnectGroup(number);

                            // Skips the second byte so the loop does not dispatch it as a code of
                            // its own.
                            index++;

                            continue;
                        }

                        // A lead byte at the very end has no second byte. SplitSolution runs and
                        // this charstring stops, while a caller that recursed into it carries on
                        // with its own bytes.
                        operands.SplitSolution();

                        return;
                    }
                    else
                    {
                        // Two-byte negative numbers mirror the positive range: code 251 with next
                        // byte 0 gives -108, and code 254 with next byte 255 gives -1131.
                        if ((code >= 251) && (code <= 254))
                        {
                            // operand

                            if (index + 1 < charString.Length)
                            {
                                int next = charString[index + 1];

                                number = -(code - 251) * 256 - next - 108;

                                operands.DisconnectGroup(number);

                                index++;

                                continue;
                            }

                            // Same end-of-data handling as the positive two-byte form: this
                            // charstring ends here.
                            operands.SplitSolution();

                            return;
                        }
                        else
                        {
                            // operator

                            switch (code)
                            {
                                // These codes are matched and given no action. Whatever values
                                // were pushed before them stay on the operand stack for the next
                                // operator.
                                case 2:

                                    // not implemented

                                    break;

                                case 15:

                                    // not implemented

                                    break;

                                case 16:

                                    // not implemented

                                    break;

                                case 17:

                                    // not implemented

                                    break;

                                case 19:

                                    // not implemented

                                    break;

                                case 20:

                                    // not implemented

                                    break;

                                case 23:

                                    // not implemented

                                    break;

                                case 24:

                                    // not implemented

                                    break;

                                case 25:

                                    // not implemented

                                    break;

                                case 26:

                                    // not implemented

                                    break;

                                case 27:

                                    // not implemented

                                    break;

                                case 29:

                                    // not implemented

                                    break;

                                // Everything not matched above lands here. Code 255 is checked
                                // first, then the inner switch covers code 28 and the handled
                                // operators. A code matched nowhere, which leaves only 0, is
                                // passed over without touching the stack.
                                default:

                                    if (code == 255)
                                    {
                                        // number (32 bit integer)

                                        if (index + 4 < charString.Length)
                                        {
                                            // Four bytes, big-endian, read as a signed 32-bit
                                            // value. Bytes 00 01 00 00 give 65536, and a first
                                            // byte of 0x80 or more makes the int shift produce a
                                            // negative number.
                                            number = ((charString[index + 1] << 24) + (charString[index + 2] << 16) + (charString[index + 3] << 8) + charString[index + 4]);
                                        }
                                        else
                                        {
                                            // With fewer than four bytes left, SplitSolution runs
                                            // and the loop goes on to dispatch those trailing
                                            // bytes as codes.
                                            operands.SplitSolution();

                                            break;
                                        }

                                        operands.DisconnectGroup(number);

                                        // Skips the four value bytes.
                                        index += 4;

                                        break;
                                    }


                                    switch (code)
                                    {
                                        // number (16 bit integer)
                                        case 28:
                                            {
                                                if (index + 2 < charString.Length)
                                                {
                                                    // Two bytes, big-endian, cast to Int16, so 0xFF 0xFE
                                                    // gives -2 rather than 65534.
                                                    number = (Int16)((charString[index + 1] << 8) + (charString[index + 2]));

                                                    operands.DisconnectGroup(number);

                                                    index += 2;
                                                }
                                                else
                                                {
                                                    // With fewer than two bytes left, only SplitSolution
                                                    // runs and the loop continues with the next byte.
                                                    operands.SplitSolution();
                                                }
                                            }
                                            break;

                                        // hstem operator (1)
                                        case 1:
                                            {
                                                // hstem and vstem take their two values off the
                                                // stack and record no hint anywhere.
                                                ProcessHStem(operands);
                                            }
                                            break;

                                        // vstem operator (3)
                                        case 3:
                                            {
                                                ProcessVStem(operands);
                                            }
                                            break;

                                        // vmoveto operator (4)
                                        case 4:
                                            {
                                                ProcessVMoveTo(operands, path, ref firstOperator);
                                            }
                                            break;

                                        // rlineto operator (5)
                                        case 5:
                                            {
                                                ProcessRLineTo(operands, path);
                                            }
                                            break;

                                        // hlineto operator (6)
                                        case 6:
                                            {
                                                ProcessHLineTo(operands, path);
                                            }
                                            break;

                                        // vlineto operator (7)
                                        case 7:
                                            {
                                                ProcessVLineTo(operands, path);
                                            }
                                            break;

                                        //rrcurveto operator (8)
                                        case 8:
                                            {
                                                ProcessRRCurveTo(operands, path);
                                            }
                                            break;

                                        //closepath operator (9)
                                        case 9:
                                            {
                                                ProcessClosePath(operands, path);
                                            }
                                            break;

                                        //callsubr operator (10)
                                        case 10:
                                            {
                                                // offset, both stacks and the active-subroutine set
                                                // are handed on so the subroutine runs in the
                                                // caller's context.
                                                ProcessCallSubr(offset, operands, postScriptStack, path, calledSubroutines);
                                            }
                                            break;

                                        //return operator (11)
                                        case 11:
                                            {
                                                // return needs no action: the nested
                                                // ExecuteCharString call for a subroutine finishes
                                                // when it reaches the end of that subroutine's
                                                // bytes.
                                                ProcessReturn();
                                            }
                                            break;


                                        // escape operator (12)
                                        case 12:
                                            {
                                                // The byte after 12 selects the escape operator. A
                                                // selector not listed below is ignored, but it is
                                                // still skipped by the increment that follows.
                                                if (index + 1 < charString.Length)
                                                {
                                                    switch (charString[index + 1])
                                                    {
                                                        // vstem3 operator (12,1)
                                                        case 1:
                                                            {
                                                                ProcessVStem3(operands);
                                                            }
                                                            break;

                                                        // hstem3 operator (12,2)
                                                        case 2:
                                                            {
                                                                ProcessHStem3(operands);
                                                            }
                                                            break;

                                                        // seac operator (12,6)
                                                        case 6:
                                                            {
                                                                ProcessSeac(operands, postScriptStack, path, calledSubroutines);
                                                            }
                                                            break;

                                                        // sbw operator (12,7)
                                                        case 7:
                                                            {
                                                                ProcessSbw(operands, path);
                                                            }
                                                            break;

                                                        // div operator (12,12)
                                                        case 12:
                                                            {
                                                                ProcessDiv(operands);
                                                            }
                                                            break;

                                                        // callothersubr operator (12,16)
                                                        case 16:
                                                            {
                                                                ProcessCallOtherSubr(operands, postScriptStack, path);
                                                            }
                                                            break;

                                                        // pop operator (12,17)
                                                        case 17:
                                                            {
                                                                ProcessPop(operands, postScriptStack);
                                                            }
                                                            break;

                                                        // setcurrentpoint operator (12,33)
                                                        case 33:
                                                            {
                                                                ProcessSetCurrentPoint(operands, path);
                                                            }
                                                            break;
                                                    }

                                                    // Consumes the selector byte whether or not it was
                                                    // recognized, so it is never dispatched as a
                                                    // one-byte operator.
                                                    index++;

                                                    break;
                                                }

                                                // An escape byte at the very end has no selector, so
                                                // only SplitSolution runs.
                                                operands.SplitSolution();

                                            }
                                            break;

                                        // hsbw operator (13)
                                        case 13:
                                            {
                                                ProcessHsbw(operands, path);
                                            }
                                            break;

                                        // endchar operator (14)
                                        case 14:
                                            {
                                                ProcessEndChar(operands, path);
                                            }
                                            break;

                                        //hstemhm operator (18)
                                        case 18:
                                            {
                                                // hstemhm is handled exactly as hstem.
                                                ProcessHStem(operands);
                                            }
                                            break;

                                        //rmoveto operator (21)
                                        case 21:
                                            {
                                                ProcessRMoveTo(operands, path, ref firstOperator);
                                            }
                                            break;

                                        //hmoveto operator (22)
                                        case 22:
                                            {
                                                ProcessHMoveTo(operands, path, ref firstOperator);
                                            }
                                            break;

                                        //vhcurveto operator (30)
                                        case 30:
                                            {
                                                ProcessVHCurveTo(operands, path);
                                            }
                                            break;

                                        //hvcurveto operator (31)
                                        case 31:
                                            {
                                                ProcessHVCurveTo(operands, path);
                                            }
                                            break;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        #region Charstring Operators
        /// <summary>
        /// Process hstem (1) and hstemhm (18) operators.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessHStem(DriveToken operands)
        {
            // y dy hstem (1)

            double x = operands.BuildControl();
            // Both values are taken only to remove them from the stack, and the path is not
            // touched.
            x = operands.BuildControl();
            operands.SplitSolution();
        }

        /// <summary>
        /// Process hstem3 (12, 2) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessHStem3(DriveToken operands)
        {
            // y0 dy0 y1 dy1 y2 dy2 hstem3 (12 2)
            double dy2 = operands.BuildControl();
            // The six values of hstem3 are removed in reverse of the order in the comment above,
            // and no hint is applied to the path.
            double y2 = operands.BuildControl();
            double dy1 = operands.BuildControl();
            double y1 = operands.BuildControl();

            operands.BuildControl();
            operands.BuildControl();

            operands.SplitSolution();
        }

        /// <summary>
        /// Process vstem (3) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessVStem(DriveToken operands)
        {
            // x dx vstem (3)
            double x = operands.BuildControl();
            x = operands.BuildControl();
            operands.SplitSolution();
        }

        /// <summary>
        /// Process vstem3 (12, 1) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessVStem3(DriveToken operands)
        {
            // x0 dx0 x1 dx1 x2 dx2 vstem3 (12 1)
            double dx2 = operands.BuildControl();
            // vstem3 likewise removes six values without touching the path.
            operands.BuildControl();
            double dx1 = operands.BuildControl();
            operands.BuildControl();
            double dx0 = operands.BuildControl();
            double x0 = operands.BuildControl();

            operands.SplitSolution();
        }

        /// <summary>
        /// Process the stems that precede a hint mask.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="stemCount">Number of stems.</param>
        /// <param name="firstOperator">True before the first stack clearing operator.</param>
        /// <returns>Number of mask bytes.</returns>
        private int ProcessHintMask(DriveToken operands, ref int stemCount, ref bool firstOperator)
        {
            int maskBytes = 0;

            // Values still on the stack before a mask are handled as a vstem pair through
            // ProcessVStem, which takes two of them and then calls SplitSolution.
            if (operands.ClearAction > 0)
            {
                ProcessVStem(operands);
            }

            if (stemCount > 0)
            {
                // One bit per stem, rounded up to whole bytes: 8 stems need (8 - 1) / 8 + 1 = 1
                // byte, 9 stems need 2, and 0 stems skip this and give 0.
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            operands.SplitSolution();

            return maskBytes;
        }

        /// <summary>
        /// Process the stems that precede a counter mask.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="stemCount">Number of stems.</param>
        /// <param name="firstOperator">True before the first stack clearing operator.</param>
        /// <returns>Number of mask bytes.</returns>
        private int ProcessCounterMask(DriveToken operands, ref int stemCount, ref bool firstOperator)
        {
            int maskBytes = 0;

            if (operands.ClearAction > 0)
            {
                ProcessVStem(operands);
            }

            if (stemCount > 0)
            {
                // Same rounding as the hint mask: 16 stems give 2 bytes and 17 give 3.
                maskBytes = (stemCount - 1) / 8 + 1;
            }

            operands.SplitSolution();

            return maskBytes;
        }
        
        /// <summary>
        ///  Process setcurrentpoint (12, 33) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessSetCurrentPoint(DriveToken operands, ExtensibleGraphicPath path)
        {
            // x y setcurrentpoint (12 33)

            double y = operands.BuildControl();
            // x and y are taken off the stack; this handler does not call path.
            double x = operands.BuildControl();

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hsbw (13) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHsbw(DriveToken operands, ExtensibleGraphicPath path)
        {
            // sbx wx hsbw (13)

            operands.BuildControl();

            // The first value taken, the width wx, is discarded. Only the side bearing sbx sets
            // the starting point, with y fixed at 0.
            double sbx = operands.BuildControl();

            path.LoadActivator(sbx, 0);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process sbw (12, 7) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessSbw(DriveToken operands, ExtensibleGraphicPath path)
        {
            // sbx sby wx wy sbw (12 7)

            double wy = operands.BuildControl();
            double wx = operands.BuildControl();

            double sby = operands.BuildControl();
            double sbx = operands.BuildControl();

            // The start is (sbx, sby). The width pair wx, wy is read only to take it off the
            // stack.
            path.LoadActivator(sbx, sby);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process rmoveto (21) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        /// <param name="firstOperator">True before the first stack clearing operator.</param>
        private void ProcessRMoveTo(DriveToken operands, ExtensibleGraphicPath path, ref bool firstOperator)
        {
            // dx1 dy1 rmoveto (21)
            double dy1 = operands.BuildControl();
            double dx1 = operands.BuildControl();

            // During flex the delta is stored in the current flexPoints slot instead of being
            // drawn. An index outside 0 to 6 falls back to an ordinary relative move.
            if (flexActive)
            {
                if (flexPointIndex >= 0 && flexPointIndex < flexPoints.Length)
                {
                    flexPoints[flexPointIndex] = new PdfPoint();
                    flexPoints[flexPointIndex].X = dx1;
                    flexPoints[flexPointIndex].Y = dy1;
                }
                else
                {
                    path.ExitTemplate(dx1, dy1);
                }
            }
            else
            {
                path.ExitTemplate(dx1, dy1);
            }

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hmoveto (22) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        /// <param name="firstOperator">True before the first stack clearing operator.</param>
        private void ProcessHMoveTo(DriveToken operands, ExtensibleGraphicPath path, ref bool firstOperator)
        {
            // dx1 hmoveto (22)
            double opArgs0 = operands.BuildControl();

            // Same flex handling as rmoveto, with the y delta fixed at 0.
            if (flexActive)
            {
                if (flexPointIndex >= 0 && flexPointIndex < flexPoints.Length)
                {
                    flexPoints[flexPointIndex] = new PdfPoint();
                    flexPoints[flexPointIndex].X = (float)opArgs0;
                    flexPoints[flexPointIndex].Y = 0;
                }
                else
                {
                    path.ExitTemplate(opArgs0, 0);
                }
            }
            else
            {
                path.ExitTemplate(opArgs0, 0);
            }

            operands.SplitSolution();
        }

        /// <summary>
        /// Process vmoveto (4) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        /// <param name="firstOperator">True before the first stack clearing operator.</param>
        private void ProcessVMoveTo(DriveToken operands, ExtensibleGraphicPath path, ref bool firstOperator)
        {
            // dy1 vmoveto (4)
            double opArgs0 = operands.BuildControl();

            // The upper bound 7 here equals the length of flexPoints. A negative index fails the
            // outer test and moves the path directly.
            if (flexActive && flexPointIndex >= 0)
            {
                if (flexPointIndex < 7)
                {
                    flexPoints[flexPointIndex] = new PdfPoint();
                    flexPoints[flexPointIndex].X = 0;
                    flexPoints[flexPointIndex].Y = opArgs0;
                }
                else
                {
                    path.ExitTemplate(0, opArgs0);
                }
            }
            else
            {
                path.ExitTemplate(0, opArgs0);
            }

            operands.SplitSolution();
        }

        /// <summary>
        /// Process rlineto (5) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessRLineTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dy1 rlineto (5)

            double dy1 = operands.BuildControl();
            double dx1 = operands.BuildControl();

            // ListImage gets the relative pair in operand order, x first; the values came off the
            // stack as y then x.
            path.ListImage(dx1, dy1);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hlineto (6) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHLineTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx hlineto (6)

            double opArgs0 = operands.BuildControl();
            // Horizontal line: the y delta is 0.
            path.ListImage(opArgs0, 0);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process vlineto (7) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessVLineTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dy vlineto (7)

            double opArgs0 = operands.BuildControl();
            // Vertical line: the x delta is 0.
            path.ListImage(0, opArgs0);
        }

        /// <summary>
        /// Process rrcurveto (8) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessRRCurveTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dxa dya dxb dyb dxc dyc rrcurveto (8)

            double dyc2 = operands.BuildControl();
            double dxc2 = operands.BuildControl();
            double dyb = operands.BuildControl();
            double dxb = operands.BuildControl();
            double dya = operands.BuildControl();
            double dxa = operands.BuildControl();

            // The six values came off in reverse, dyc first and dxa last, and CloseNode receives
            // them as three relative pairs in operand order.
            path.CloseNode(dxa, dya, dxb, dyb, dxc2, dyc2);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process rcurveline operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessRCurveLine(DriveToken operands, ExtensibleGraphicPath path)
        {
            //  {dxa dya dxb dyb dxc dyc}+ dxd dyd rcurveline

            double dxd;

            double dyd;

            // Curves are drawn while at least eight values remain, so the last two always form the
            // closing line. With 14 values, two curves use 12 and the final pair draws the line.
            // Values here are read front to back with CopyTextFile, not popped from the top.
            while (operands.ClearAction >= 8)
            {
                double dxa = operands.CopyTextFile();
                double dya = operands.CopyTextFile();
                double dxb1 = operands.CopyTextFile();
                double dyb1 = operands.CopyTextFile();
                double dxc = operands.CopyTextFile();
                double dyc = operands.CopyTextFile();

                path.CloseNode(dxa, dya, dxb1, dyb1, dxc, dyc);
            }

            dxd = operands.CopyTextFile();
            dyd = operands.CopyTextFile();
            path.ListImage(dxd, dyd);
            operands.SplitSolution();
        }

        /// <summary>
        /// Process rlinecurve operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessRLineCurve(DriveToken operands, ExtensibleGraphicPath path)
        {
            // {dxa dya}+ dxb dyb dxc dyc dxd dyd rlinecurve

            double dxb;
            double dyb;
            double dxc;
            double dyc;
            double dxd;
            double dyd;

            // Lines are drawn while eight or more values remain, which leaves the last six for the
            // curve when the count is even. With 10 values, two lines take four, and the remaining
            // six make the curve.
            while (operands.ClearAction >= 8)
            {
                double dxa = operands.CopyTextFile();
                double dya = operands.CopyTextFile();

                path.ListImage(dxa, dya);
            }

            dxb = operands.CopyTextFile();
            dyb = operands.CopyTextFile();
            dxc = operands.CopyTextFile();
            dyc = operands.CopyTextFile();
            dxd = operands.CopyTextFile();
            dyd = operands.CopyTextFile();

            path.CloseNode(dxb, dyb, dxc, dyc, dxd, dyd);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process vvcurveto operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessVVCurveTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1? {dya dxb dyb dyc}+ vvcurveto
            double dxa = 0;

            // An odd count means a leading x delta that applies only to the first curve's first
            // point. With 5 values, dxa is read first and one curve follows; with 8, there are two
            // curves and dxa stays 0.
            if (operands.ClearAction % 2 == 1)
            {
                dxa = operands.CopyTextFile();
            }

            while (operands.ClearAction >= 4)
            {
                double dya = operands.CopyTextFile();
                double dxb = operands.CopyTextFile();
                double dyb = operands.CopyTextFile();
                double dyc = operands.CopyTextFile();
                path.CloseNode(dxa, dya, dxb, dyb, 0, dyc);
                // Later curves in the same run start straight vertical.
                dxa = 0;
            }

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hhcurveto operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHHCurveTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dy1? {dxa dxb dyb dxc}+ hhcurveto
            double dya = 0;

            // Mirror of vvcurveto: an odd count supplies a leading y delta used only by the first
            // curve, and each curve ends with a y delta of 0.
            if (operands.ClearAction % 2 == 1)
            {
                dya = operands.CopyTextFile();
            }

            while (operands.ClearAction >= 4)
            {
                double dxa = operands.CopyTextFile();
                double dxb = operands.CopyTextFile();
                double dyb = operands.CopyTextFile();
                double dxc = operands.CopyTextFile();
                path.CloseNode(dxa, dya, dxb, dyb, dxc, 0);
                // Later curves start straight horizontal.
                dya = 0;
            }

            operands.SplitSolution();
        }

        /// <summary>
        /// Process vhcurveto (30) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessVHCurveTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dy1 dx2 dy2 dx3 vhcurveto (30)

            double dx3 = operands.BuildControl();
            double dy2 = operands.BuildControl();
            double dx2 = operands.BuildControl();
            double dy1 = operands.BuildControl();

            // Starts vertical (first x delta 0) and ends horizontal (last y delta 0).
            path.CloseNode(0, dy1, dx2, dy2, dx3, 0);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hvcurveto (31) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHVCurveTo(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dx2 dy2 dy3 hvcurveto (31)

            double dy3 = operands.BuildControl();
            double dy2 = operands.BuildControl();
            double dx2 = operands.BuildControl();
            double dx1 = operands.BuildControl();

            // Starts horizontal (first y delta 0) and ends vertical (last x delta 0).
            path.CloseNode(dx1, 0, dx2, dy2, 0, dy3);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process flex operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessFlex(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dy1 dx2 dy2 dx3 dy3 dx4 dy4 dx5 dy5 dx6 dy6 fd flex

            double dx1 = operands.CopyTextFile();
            double dy1 = operands.CopyTextFile();
            double dx2 = operands.CopyTextFile();
            double dy2 = operands.CopyTextFile();
            double dx3 = operands.CopyTextFile();
            double dy3 = operands.CopyTextFile();
            // Twelve values read front to back make two curves of six. The trailing fd value is
            // not read here, and SplitSolution runs afterwards.
            path.CloseNode(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = operands.CopyTextFile();
            dy1 = operands.CopyTextFile();
            dx2 = operands.CopyTextFile();
            dy2 = operands.CopyTextFile();
            dx3 = operands.CopyTextFile();
            dy3 = operands.CopyTextFile();
            path.CloseNode(dx1, dy1, dx2, dy2, dx3, dy3);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hflex operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHFlex(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dx2 dy2 dx3 dx4 dx5 dx6 hflex

            double dx1 = operands.CopyTextFile();
            double dx2 = operands.CopyTextFile();
            double dy2 = operands.CopyTextFile();
            double dx3 = operands.CopyTextFile();
            double dx4 = operands.CopyTextFile();
            double dx5 = operands.CopyTextFile();
            double dx6 = operands.CopyTextFile();

            // Only dy2 moves off the starting height; every other y delta in both curves is 0.
            path.CloseNode(dx1, 0, dx2, dy2, dx3, 0);
            path.CloseNode(dx4, 0, dx5, 0, dx6, 0);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process flex1 operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessFlex1(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dy1 dx2 dy2 dx3 dy3 dx4 dy4 dx5 dy5 d6 flex1

            double dx1 = operands.CopyTextFile();
            double dy1 = operands.CopyTextFile();
            double dx2 = operands.CopyTextFile();
            double dy2 = operands.CopyTextFile();
            double dx3 = operands.CopyTextFile();
            double dy3 = operands.CopyTextFile();
            double dx4 = operands.CopyTextFile();
            double dy4 = operands.CopyTextFile();
            double dx5 = operands.CopyTextFile();
            double dy5 = operands.CopyTextFile();

            // t and t2 are the summed x and y displacements of the five points read so far, used
            // below to pick the axis for the last value.
            double t = dx1 + dx2 + dx3 + dx4 + dx5;
            double t2 = dy1 + dy2 + dy3 + dy4 + dy5;

            double f = operands.CopyTextFile();
            // the last value goes to the axis with the larger total displacement
            double dxf0 = 0;
            double dyf0 = 0;

            // The final delta goes to the axis that moved more. With x deltas summing to 200 and y
            // deltas to 30, f becomes the final x delta and the final y delta is 0. A tie sends f
            // to y, because the test is strict.
            if (Math.Abs(t) > Math.Abs(t2))
            {
                dxf0 = f;
            }
            else
            {
                dyf0 = f;
            }

            path.CloseNode(dx1, dy1, dx2, dy2, dx3, dy3);
            path.CloseNode(dx4, dy4, dx5, dy5, dxf0, dyf0);

            operands.SplitSolution();
        }

        /// <summary>
        /// Process hflex1 operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessHFlex1(DriveToken operands, ExtensibleGraphicPath path)
        {
            // dx1 dy1 dx2 dy2 dx3 dx4 dx5 dy5 dx6 hflex1

            double dx1 = operands.CopyTextFile();
            double dy1 = operands.CopyTextFile();
            double dx2 = operands.CopyTextFile();
            double dy2 = operands.CopyTextFile();
            double dx3 = operands.CopyTextFile();
            double dx4 = operands.CopyTextFile();
            double dx5 = operands.CopyTextFile();
            double dy5 = operands.CopyTextFile();
            double dx6 = operands.CopyTextFile();

            // The first curve takes dy1 and dy2, and the second takes only dy5. The endpoints of
            // both curves have y delta 0.
            path.CloseNode(dx1, dy1, dx2, dy2, dx3, 0);
            path.CloseNode(dx4, 0, dx5, dy5, dx6, 0);

            operands.SplitSolution();
        }
        #endregion

        #region Internal operators

        /// <summary>
        /// Process closepath (9) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessClosePath(DriveToken operands, ExtensibleGraphicPath path)
        {
            // closepath and endchar make the same single FreeSelection call on path and leave the
            // operand stack as it is.
            path.FreeSelection();
        }

        /// <summary>
        /// Process endchar (14) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessEndChar(DriveToken operands, ExtensibleGraphicPath path)
        {
            // The loop in ExecuteCharString keeps dispatching any bytes that follow endchar until
            // the charstring ends.
            path.FreeSelection();
        }

        /// <summary>
        /// Process seac (12, 6) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="postScriptStack">PostScript interpreter stack.</param>
        /// <param name="path">Glyph path.</param>
        /// <param name="calledSubroutines">Subroutines that are being executed.</param>
        private void ProcessSeac(DriveToken operands, DriveToken postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // Counts seac nesting through base and accent charstrings. CopyTextFile resets the
            // counter for each glyph.
            this.seacDepth++;

            // At 8 or more, this call returns without drawing anything.
            if (this.seacDepth >= 8)
            {
                return;
            }

            byte[] accentCharString;

            byte[] baseCharString;

            double adx;

            double ady;

            GetSeacCharStrings(operands, out accentCharString, out baseCharString, out adx, out ady);

            // Both component charstrings must exist. If either lookup gives null, nothing is drawn
            // for the composite.
            if (accentCharString != null)
            {
                if (baseCharString != null)
                {
                    ExecuteCharString(baseCharString, 0, operands, postScriptStack, path, calledSubroutines);
                    // The base is drawn first. DetachControl then receives the accent offset (adx,
                    // ady) before the accent charstring runs on the same path.
                    path.DetachControl(adx, ady);
                    // The accent runs with the same stacks and active-subroutine set as the base.
                    ExecuteCharString(accentCharString, 0, operands, postScriptStack, path, calledSubroutines);
                }
            }

            this.seacDepth--;
        }

        /// <summary>
        /// Read the seac operands and look up the charstrings of the base and accent characters.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="accentCharString">Charstring of the accent character.</param>
        /// <param name="baseCharString">Charstring of the base character.</param>
        /// <param name="adx">Horizontal offset of the accent.</param>
        /// <param name="ady">Vertical offset of the accent.</param>
        private void GetSeacCharStrings(DriveToken operands, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
        {
            // accent character code
            int accentCode = 0;

            // base character code
            int baseCode = 0;

            // Outputs are preset, so fewer than four values on the stack yield zero offsets and
            // null charstrings.
            adx = ady = 0;

            accentCharString = baseCharString = null;

            if (operands.ClearAction >= 4)
            {
                // Leading values are discarded until exactly four remain. With five, the first is
                // dropped.
                while (operands.ClearAction >= 5)
                {
                    double discarded = operands.CopyTextFile();
                }

                // The remaining four are read front to back as adx, ady, base code and accent
                // code.
                adx = operands.CopyTextFile();

                ady = operands.CopyTextFile();

                // Codes are truncated toward zero by the int cast.
                baseCode = (int)operands.CopyTextFile();

                accentCode = (int)operands.CopyTextFile();

                // Components are looked up with CheckResource, not the CopyActivity call that
                // CopyTextFile uses. ProcessSeac handles null results.
                baseCharString = this.fontProgram.CheckResource(baseCode);

                accentCharString = this.fontProgram.CheckResource(accentCode);
            }
        }

        /// <summary>
        /// Process return (11) operator.
        /// </summary>
        private void ProcessReturn()
        {
            // nothing to do
        }
        #endregion


        #region Subroutine and arithmetic operators

        /// <summary>
        /// Process callsubr (10) operator.
        /// </summary>
        /// <param name="offset">Charstring offset.</param>
        /// <param name="operands">Operand stack.</param>
        /// <param name="postScriptStack">PostScript interpreter stack.</param>
        /// <param name="path">Glyph path.</param>
        /// <param name="calledSubroutines">Subroutines that are being executed.</param>
        private void ProcessCallSubr(int offset, DriveToken operands, DriveToken postScriptStack, ExtensibleGraphicPath path, Dictionary<int, int> calledSubroutines)
        {
            // The subroutine index is the top value, truncated by the int cast.
            int subroutineIndex = (int)operands.BuildControl();

            // A subroutine already running on the current chain is skipped, which stops direct and
            // indirect recursion. If 5 calls 7 and 7 calls 5, the inner call to 5 returns here at
            // once.
            if (calledSubroutines.ContainsKey(subroutineIndex))
            {
                return;
            }

            calledSubroutines[subroutineIndex] = subroutineIndex;

            // If AllocateConfig returns null, nothing is executed, but the index is still removed
            // below.
            byte[] subroutine = this.fontProgram.AllocateConfig(subroutineIndex);

            if (subroutine != null)
            {
                ExecuteCharString(subroutine, offset, operands, postScriptStack, path, calledSubroutines);
            }

            // Removal after execution lets the same subroutine be called again later in the glyph.
            bool removed = calledSubroutines.Remove(subroutineIndex);
        }

        /// <summary>
        /// Process callothersubr (12, 16) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="postScriptStack">PostScript interpreter stack.</param>
        /// <param name="path">Glyph path.</param>
        private void ProcessCallOtherSubr(DriveToken operands, DriveToken postScriptStack, ExtensibleGraphicPath path)
        {
            // The top value selects the action, and the next value is removed along with it. A
            // selector other than 0 to 3 only removes these two values.
            int op = (int)operands.BuildControl();
            double dV = operands.BuildControl();

            switch (op)
            {
                // end flex
                case 0:
                    // End flex takes three more values. gi0 and gi1 are handed to postScriptStack
                    // for the pop operators that follow.
                    int gi0 = (int)operands.BuildControl();
                    int gi1 = (int)operands.BuildControl();
                    double n = operands.BuildControl();

                    // Curves are drawn only when all seven points were recorded. Otherwise the
                    // flex adds no segment at all.
                    if (flexPointIndex == 7)
                    {
                        double bx0 = flexPoints[0].X;
                        double by0 = flexPoints[0].Y;
                        // Slot 0, the reference point, is added to slot 1, so the first curve
                        // starts from their combined delta. Reference (10, 0) and first point (5,
                        // 2) give (15, 2).
                        double bx1 = bx0 + flexPoints[1].X;
                        double by1 = by0 + flexPoints[1].Y;
                        double x2 = flexPoints[2].X;
                        double y2 = flexPoints[2].Y;
                        double x3 = flexPoints[3].X;
                        double y3 = flexPoints[3].Y;

                        path.CloseNode(bx1, by1, x2, y2, x3, y3);

                        // The second curve uses slots 4 to 6 as they were stored.
                        bx1 = flexPoints[4].X;
                        by1 = flexPoints[4].Y;
                        x2 = flexPoints[5].X;
                        y2 = flexPoints[5].Y;
                        x3 = flexPoints[6].X;
                        y3 = flexPoints[6].Y;

                        path.CloseNode(bx1, by1, x2, y2, x3, y3);
                    }

                    // Flex state is cleared even when fewer than seven points arrived, so later
                    // movetos draw normally.
                    flexActive = false;
                    flexPointIndex = 0;

                    // Pushed as gi0, then gi1.
                    postScriptStack.DisconnectGroup(gi0);
                    postScriptStack.DisconnectGroup(gi1);
                    break;

                // start flex
                case 1:
                    // From here on, moveto deltas fill flexPoints starting at slot 0.
                    flexActive = true;
                    flexPointIndex = 0;
                    break;

                // next flex point
                case 2:
                    // Advances to the next slot after a moveto has filled the current one. After
                    // the seventh point the index reaches 7, the value end flex tests for.
                    flexPointIndex++;
                    break;

                // hint replacement
                case 3:
                    // Pushes 3 so that a following pop returns that value.
                    postScriptStack.DisconnectGroup(3);
                    break;
            }
        }

        /// <summary>
        /// Process pop (12, 17) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        /// <param name="postScriptStack">PostScript interpreter stack.</param>
        private void ProcessPop(DriveToken operands, DriveToken postScriptStack)
        {
            // Moves the top of postScriptStack to the operand stack. When postScriptStack is
            // empty, 0 is pushed instead, so the operand count still grows by one.
            if (postScriptStack.ClearAction > 0)
            {
                double v = postScriptStack.BuildControl();
                operands.DisconnectGroup(v);
            }
            else
            {
                operands.DisconnectGroup(0);
            }
        }

        /// <summary>
        /// Process and operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessAnd(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            // Pushes 1 only when both values are non-zero, and 0 otherwise.
            if (operands.BuildControl() != 0)
            {
                if (v1 != 0)
                {
                    operands.DisconnectGroup(1);
                    return;
                }
            }
            operands.DisconnectGroup(0);
        }

        /// <summary>
        /// Process or operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessOr(DriveToken operands)
        {
            double v1 = operands.BuildControl();

            // Pushes 1 when either value is non-zero, and 0 only when both are zero.
            if (operands.BuildControl() != 0 || v1 != 0)
            {
                operands.DisconnectGroup(1f);
                return;
            }
            operands.DisconnectGroup(0);
        }

        /// <summary>
        /// Process not operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessNot(DriveToken operands)
        {
            // Zero becomes 1, and any non-zero value becomes 0.
            if (operands.BuildControl() != 0d)
            {
                operands.DisconnectGroup(0);
            }
            else
            {
                operands.DisconnectGroup(1);
            }
        }

        /// <summary>
        /// Process eq operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessEq(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            // Pushes 1 when the two values are exactly equal as doubles, and 0 otherwise.
            if (operands.BuildControl() == v1)
            {
                operands.DisconnectGroup(1);
                return;
            }
            operands.DisconnectGroup(0);
        }

        /// <summary>
        /// Process ifelse operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessIfElse(DriveToken operands)
        {
            double v2 = operands.BuildControl();
            double v1 = operands.BuildControl();
            double s2 = operands.BuildControl();
            double s1 = operands.BuildControl();

            // For s1 s2 v1 v2, the result is s1 when v1 <= v2 and s2 otherwise. For example, 10 20
            // 3 5 leaves 10.
            if (v1 <= v2)
            {
                operands.DisconnectGroup(s1);
            }
            else
            {
                operands.DisconnectGroup(s2);
            }
        }

        /// <summary>
        /// Process put operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessPut(DriveToken operands)
        {
            // The top value is the index and the one below it is the value. An index outside 0 to
            // 63 drops both values without storing anything.
            int index = (int)operands.BuildControl();
            double val = operands.BuildControl();

            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = val;
            }
        }

        /// <summary>
        /// Process get operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessGet(DriveToken operands)
        {
            int index = (int)operands.BuildControl();

            // An index outside 0 to 63 pushes nothing, so the stack ends one value shorter.
            if (index >= 0)
            {
                if (index < transientArray.Length)
                {
                    operands.DisconnectGroup(transientArray[index]);
                }
            }
        }

        /// <summary>
        /// Process abs operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessAbs(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            operands.DisconnectGroup(Math.Abs(v1));
        }

        /// <summary>
        /// Process add operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessAdd(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            double v2 = operands.BuildControl();
            // The sum goes back as one value: 3 4 add leaves 7.
            operands.DisconnectGroup(v2 + v1);
        }

        /// <summary>
        /// Process sub operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessSub(DriveToken operands)
        {
            double signed0 = operands.BuildControl();
            double signed1 = operands.BuildControl();

            // Subtracts the top from the value below it: 10 4 sub leaves 6.
            operands.DisconnectGroup(signed1 - signed0);
        }

        /// <summary>
        /// Process div (12, 12) operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessDiv(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            double v2 = operands.BuildControl();

            // v1, taken from the top, is the divisor: 10 4 div leaves 2.5. A zero divisor pushes 0
            // instead of an infinity.
            if (v1 == 0)
            {
                operands.DisconnectGroup(0);
            }
            else
            {
                operands.DisconnectGroup(v2 / v1);
            }
        }

        /// <summary>
        /// Process neg operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessNeg(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            operands.DisconnectGroup(-v1);
        }

        /// <summary>
        /// Process random operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessRandom(DriveToken operands)
        {
            float v = (float)new Random().NextDouble();

            // NextDouble can return 0, so 0 is replaced by 1, which keeps the pushed value above
            // zero.
            if (v == 0)
            {
                v = 1;
            }

            operands.DisconnectGroup(v);
        }

        /// <summary>
        /// Process mul operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessMul(DriveToken operands)
        {
            double v1 = operands.BuildControl();
            double v2 = operands.BuildControl();
            // The product goes back as one value: 3 4 mul leaves 12.
            operands.DisconnectGroup(v2 * v1);
        }

        /// <summary>
        /// Process sqrt operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessSqrt(DriveToken operands)
        {
            double v1 = operands.BuildControl();

            // Negative input is clamped to 0 so the result is never NaN. The root is pushed as a
            // float.
            if (v1 < 0)
            {
                v1 = 0;
            }

            operands.DisconnectGroup((float)Math.Sqrt(v1));
        }

        /// <summary>
        /// Process drop operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessDrop(DriveToken operands)
        {
            // The top value is removed and discarded.
            double v1 = operands.BuildControl();
        }

        /// <summary>
        /// Process exch operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessExch(DriveToken operands)
        {
            double exch0 = operands.BuildControl();
            double exch1 = operands.BuildControl();

            // Pushing the former top first leaves the two values swapped.
            operands.DisconnectGroup(exch0);
            operands.DisconnectGroup(exch1);
        }

        /// <summary>
        /// Process index operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessIndex(DriveToken operands)
        {
            int idx = (int)operands.BuildControl();

            // An index outside 0 to count - 1 becomes 0, which copies the top. Counting down from
            // the top, stack 7 8 9 with idx 2 pushes 7.
            if (idx < 0 || idx >= operands.ClearAction)
            {
                idx = 0;
            }

            operands.DisconnectGroup(operands[operands.ClearAction - idx - 1]);
        }

        /// <summary>
        /// Process roll operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessRoll(DriveToken operands)
        {
            int idx = (int)operands.BuildControl();
            int n = (int)operands.BuildControl();

            // With n of 0 or less, only the two arguments are removed and the rest of the stack is
            // left as it is.
            if (n > 0)
            {
                operands.HideDatabase(n, idx);
            }
        }

        /// <summary>
        /// Process dup operator.
        /// </summary>
        /// <param name="operands">Operand stack.</param>
        private void ProcessDup(DriveToken operands)
        {
            operands.DisconnectGroup(operands.FreeSelection());
        }
        #endregion
        #endregion
    }
}
