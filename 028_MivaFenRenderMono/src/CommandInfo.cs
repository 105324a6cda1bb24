/*
 * Interprets Type 2 (CFF) charstrings to build glyph outlines. DisposeOptions resolves a glyph
 * index through the SolutionTree, fetches the charstring bytes with FindIcon and runs
 * ExecuteCharString. That method decodes operands onto an EmulatorList and sends each operator
 * byte to a handler, which either does stack arithmetic or makes move, line and curve calls on the
 * ExtensibleGraphicPath. Subroutine calls and accented endchar recurse through
 * ExecuteNestedCharString on the same stack, path and hint count. After execution, one font matrix
 * is applied to the path and its outline is added to the returned GlyphDefinition.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// nestingDepth and transientArray belong to the instance, so every glyph interpreted by one
    /// instance shares them. Values stored by put are never cleared and carry over from one
    /// DisposeOptions call to the next.
    /// </summary>
    internal class CommandInfo
    {
        /// <summary>
        /// One-byte Type 2 operator codes. ShortInt (28) is an operand prefix and is decoded before
        /// the switch, and bytes 32 to 255 are operands that never reach it. Codes with no case in
        /// the switch, Return included, do nothing and leave their operands on the stack.
        /// </summary>
        private enum CharStringOperator
        {
            HStem = 1,
            VStem = 3,
            VMoveTo = 4,
            RLineTo = 5,
            HLineTo = 6,
            VLineTo = 7,
            RRCurveTo = 8,
            CallSubr = 10,
            Return = 11,
            Escape = 12,
            EndChar = 14,
            HStemHm = 18,
            HintMask = 19,
            CntrMask = 20,
            RMoveTo = 21,
            HMoveTo = 22,
            VStemHm = 23,
            RCurveLine = 24,
            RLineCurve = 25,
            VVCurveTo = 26,
            HHCurveTo = 27,
            ShortInt = 28,
            CallGSubr = 29,
            VHCurveTo = 30,
            HVCurveTo = 31
        }

        /// <summary>
        /// Codes read from the byte after Escape (12). ExecuteCharString switches on that byte and
        /// then skips it, so an unlisted code is consumed with no effect.
        /// </summary>
        private enum EscapeOperator
        {
            And = 3,
            Or = 4,
            Not = 5,
            Abs = 9,
            Add = 10,
            Sub = 11,
            Div = 12,
            Neg = 14,
            Eq = 15,
            Drop = 18,
            Put = 20,
            Get = 21,
            IfElse = 22,
            Random = 23,
            Mul = 24,
            Sqrt = 26,
            Dup = 27,
            Exch = 28,
            Index = 29,
            Roll = 30,
            HFlex = 34,
            Flex = 35,
            HFlex1 = 36,
            Flex1 = 37
        }

        // Type 2 charstrings allow subroutines to be nested at most 10 levels deep
        private const int MaxNestingDepth = 10;

        private byte[] buffer;
        /// <summary>
        /// Source of charstrings, local and global subroutines, glyph-index translation and the
        /// font matrices.
        /// </summary>
        private SolutionTree font;
        /// <summary>
        /// Slots for put and get. Put ignores indexes outside 0 to 63, and Get pushes nothing for
        /// them.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Number of nested charstring runs currently active; only ExecuteNestedCharString raises
        /// and lowers it.
        /// </summary>
        private int nestingDepth;

        internal CommandInfo(SolutionTree font)
        {
            this.font = font;
            this.buffer = new byte[32];
            transientArray = new double[64];
        }

        #region methods

        /// <summary>
        /// Builds one glyph's outline into path and wraps it in a new GlyphDefinition. An index
        /// that translates to 0, an untranslated index at or above ExitProcess, or a null
        /// charstring all return a GlyphDefinition with nothing added to CleanVector.
        /// </summary>
        internal GlyphDefinition DisposeOptions(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When dataAvailable is not UInt16.MaxValue and addressCollection exists,
            // JoinTextFile.CleanMethod translates a non-zero index, and index 0 passes through
            // unchanged. Otherwise the index is only checked against ExitProcess.
            if (this.font.RemoveEmulator.dataAvailable != UInt16.MaxValue && this.font.JoinTextFile.addressCollection != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.font.JoinTextFile.CleanMethod((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        // A translated index of 0 ends the lookup with an empty glyph rather than
                        // drawing glyph 0.
                        return glyph;
                    }
                }
            }
            else if (glyphIndex >= this.font.ExitProcess)
            {
                return glyph;
            }
            byte[] charString = this.font.FindIcon(glyphIndex);
            if (charString != null)
            {
                // fdIndex selects the local subroutine set that CallSubroutine reads through
                // UpdatePackage.
                int fdIndex = this.font.GenerateRegistry(glyphIndex);

                // hintCount is passed by reference into every nested run, so stems declared inside
                // subroutines still size later hintmask bytes.
                int hintCount = 0;
                // Each glyph gets a fresh stack; subroutines and accent components run on this
                // same stack.
                EmulatorList stack = new EmulatorList();
                // CheckMenu runs on the caller's path before any move, line or curve call from the
                // charstring.
                path.CheckMenu();
                // If execution throws, for example when an operand prefix reads past the end of
                // the bytes, the empty catch below takes it and no outline is added to the glyph.
                try
                {
                    ExecuteCharString(charString, fdIndex, stack, ref hintCount, path);

                    // The matrix starts as the top-level nameHeader. If the first IncreaseClient
                    // entry has its own nameHeader, rootName decides whether the two are combined
                    // or the entry's matrix is used instead.
                    PdfMatrix fontMatrix = this.font.RemoveEmulator.nameHeader;
                    if (this.font.IncreaseClient != null && this.font.IncreaseClient.Count > 0)
                    {
                        TextFileSerializer fd = this.font.IncreaseClient[0];
                        if (fd != null && fd.nameHeader != null)
                        {
                            if (this.font.RemoveEmulator.rootName)
                            {
                                // Multiply is called on a new PdfMatrix built from fontMatrix, not
                                // on RemoveEmulator.nameHeader itself.
                                fontMatrix = new PdfMatrix(fontMatrix);
                                fontMatrix.Multiply(fd.nameHeader);
                            }
                            else
                            {
                                fontMatrix = fd.nameHeader;
                            }
                        }
                    }
                    // The transform is applied once, after the whole charstring has run, so every
                    // path call made during execution works in raw charstring units.
                    PdfMatrix matrix = new PdfMatrix(fontMatrix);
                    path.NavigateControl(matrix);
                    // FindOutline's result is the only CleanVector entry this call adds.
                    glyph.CleanVector.Add(path.FindOutline());
                }
                catch
                {
                }
            }
            return glyph;
        }

        /// <summary>
        /// Walks the bytes once, left to right. Operand bytes push numbers, and operator bytes call
        /// handlers that consume the stack. widthPending lets the first width-carrying operator
        /// take the optional leading advance width. It is a local, so every nested run starts with
        /// its own flag set to true.
        /// </summary>
        private void ExecuteCharString(byte[] charString, int fdIndex, EmulatorList stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            bool widthPending = true;
            int code = 0;
            double operand = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                code = charString[i];
                // One-byte operand is the byte minus 139: 32 gives -107, 139 gives 0 and 246 gives
                // 107.
                if (code >= 32 && code <= 246)
                {
                    operand = code - 139;
                    stack.ShowActivator(operand);
                }
                else if (code >= 247 && code <= 250)
                {
                    int next = charString[i + 1];
                    operand = ((code - 247) * 256) + next + 108;
                    stack.ShowActivator(operand);
                    i++;
                }
                else if (code >= 251 && code <= 254)
                {
                    int next = charString[i + 1];
                    operand = -(code - 251) * 256 - next - 108;
                    stack.ShowActivator(operand);
                    i++;
                }
                else if (code == 255)
                {
                    // 16.16 fixed point: a signed 16-bit integer part plus a 16-bit fraction over
                    // 65536. Bytes 0,1,128,0 give 1 + 32768/65536 = 1.5. The fraction is divided
                    // as a float, so it carries float precision.
                    System.Int16 integerPart = (System.Int16)((charString[i + 1] << 8) + charString[i + 2]);
                    int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
                    operand = integerPart + fractionPart / 65536f;
                    stack.ShowActivator(operand);
                    // Skips the four data bytes; the loop's own increment then steps past the
                    // prefix byte.
                    i += 4;
                }
                else if (code == (int)CharStringOperator.ShortInt)
                {
                    // The two bytes after 28 form a big-endian signed 16-bit value: 255,254 is
                    // 65534 as an int and wraps to -2 in the Int16 cast.
                    System.Int16 shortValue = (System.Int16)((charString[i + 1] << 8) + charString[i + 2]);
                    operand = shortValue;
                    stack.ShowActivator(operand);
                    i += 2;
                }
                else
                {
                    // Every remaining byte below 32 is an operator. A code with no case leaves its
                    // operands for whichever operator comes next.
                    switch ((CharStringOperator)code)
                    {
                        case CharStringOperator.HStem:
                            ReadHorizontalStems(stack, ref hintCount, ref widthPending);
                            //NOTE: hints are a bit of strange type of command, because number of operands required for this command depend
                            //on number of hints defined, however operators stack should be empty after hints definition
                            //so every new hint subtracts 2 values from the stack and has no more effect on the operators stack
                            break;
                        case CharStringOperator.VStem:
                            ReadVerticalStems(stack, ref hintCount, ref widthPending);
                            break;
                        case CharStringOperator.VMoveTo:
                            VerticalMoveTo(stack, path, ref widthPending);
                            break;
                        case CharStringOperator.RLineTo:
                            RelativeLineTo(stack, path);
                            break;
                        case CharStringOperator.HLineTo:
                            HorizontalLineTo(stack, path);
                            break;
                        case CharStringOperator.VLineTo:
                            VerticalLineTo(stack, path);
                            break;
                        case CharStringOperator.RRCurveTo:
                            RelativeCurveTo(stack, path);
                            break;
                        // A subroutine runs to the end of its bytes on the shared stack, so any
                        // operands it leaves behind are consumed by the operator after the call.
                        case CharStringOperator.CallSubr:
                            CallSubroutine(fdIndex, stack, ref hintCount, path);
                            break;
                        case CharStringOperator.Escape:
                            // The escape sub-code is the next byte; the increment after this
                            // switch skips it.
                            switch ((EscapeOperator)charString[i + 1])
                            {
                                case EscapeOperator.And:
                                    And(stack);
                                    break;
                                case EscapeOperator.Or:
                                    Or(stack);
                                    break;
                                case EscapeOperator.Not:
                                    Not(stack);
                                    break;
                                case EscapeOperator.Abs:
                                    Absolute(stack);
                                    break;
                                case EscapeOperator.Add:
                                    Add(stack);
                                    break;
                                case EscapeOperator.Sub:
                                    Subtract(stack);
                                    break;
                                case EscapeOperator.Div:
                                    Divide(stack);
                                    break;
                                case EscapeOperator.Neg:
                                    Negate(stack);
                                    break;
                                case EscapeOperator.Eq:
                                    IsEqual(stack);
                                    break;
                                case EscapeOperator.Drop:
                                    Drop(stack);
                                    break;
                                case EscapeOperator.Put:
                                    Put(stack);
                                    break;
                                case EscapeOperator.Get:
                                    Get(stack);
                                    break;
                                case EscapeOperator.IfElse:
                                    IfElse(stack);
                                    break;
                                case EscapeOperator.Random:
                                    PushRandom(stack);
                                    break;
                                case EscapeOperator.Mul:
                                    Multiply(stack);
                                    break;
                                case EscapeOperator.Sqrt:
                                    SquareRoot(stack);
                                    break;
                                case EscapeOperator.Dup:
                                    Duplicate(stack);
                                    break;
                                case EscapeOperator.Exch:
                                    Exchange(stack);
                                    break;
                                case EscapeOperator.Index:
                                    Index(stack);
                                    break;
                                case EscapeOperator.Roll:
                                    Roll(stack);
                                    break;
                                case EscapeOperator.HFlex:
                                    HorizontalFlex(stack, path);
                                    break;
                                case EscapeOperator.Flex:
                                    Flex(stack, path);
                                    break;
                                case EscapeOperator.HFlex1:
                                    HorizontalFlex1(stack, path);
                                    break;
                                case EscapeOperator.Flex1:
                                    Flex1(stack, path);
                                    break;
                            }
                            i++;
                            break;
                        // endchar does not stop the loop. It only composes an accented character
                        // when enough operands are present.
                        case CharStringOperator.EndChar:
                            EndChar(fdIndex, stack, ref hintCount, path);
                            break;
                        case CharStringOperator.HStemHm:
                            ReadHorizontalStems(stack, ref hintCount, ref widthPending);
                            break;
                        // hintmask and cntrmask are followed by mask bytes. The handler returns
                        // how many there are, and adding that count to i makes the loop skip them.
                        case CharStringOperator.HintMask:
                            i += ReadHintMask(stack, ref hintCount, ref widthPending);
                            break;
                        case CharStringOperator.CntrMask:
                            i += ReadCounterMask(stack, ref hintCount, ref widthPending);
                            break;
                        case CharStringOperator.RMoveTo:
                            RelativeMoveTo(stack, path, ref widthPending);
                            break;
                        case CharStringOperator.HMoveTo:
                            HorizontalMoveTo(stack, path, ref widthPending);
                            break;
                        case CharStringOperator.VStemHm:
                            ReadVerticalStems(stack, ref hintCount, ref widthPending);
                            break;
                        case CharStringOperator.RCurveLine:
                            CurveLine(stack, path);
                            break;
                        case CharStringOperator.RLineCurve:
                            LineCurve(stack, path);
                            break;
                        case CharStringOperator.VVCurveTo:
                            VerticalVerticalCurveTo(stack, path);
                            break;
                        case CharStringOperator.HHCurveTo:
                            HorizontalHorizontalCurveTo(stack, path);
                            break;
                        case CharStringOperator.CallGSubr:
                            CallGlobalSubroutine(fdIndex, stack, ref hintCount, path);
                            break;
                        case CharStringOperator.VHCurveTo:
                            VerticalHorizontalCurveTo(stack, path);
                            break;
                        case CharStringOperator.HVCurveTo:
                            HorizontalVerticalCurveTo(stack, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Stems come in pairs, so an odd count while widthPending means the first operand is the
        /// width. Each remaining pair adds one to hintCount, and the pair's values are taken off
        /// the stack and otherwise unused, because only the count matters here. Example: 5 operands
        /// with widthPending give one width and two stems.
        /// </summary>
        private void ReadHorizontalStems(EmulatorList stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && (stack.CleanMethod % 2 == 1))
            {
                double width = stack.NavigateControl();
                widthPending = false;
            }
            while (stack.CleanMethod > 0)
            {
                hintCount = hintCount + 1;
                double length = stack.SelectClient();
                double start = stack.SelectClient();
            }
        }

        /// <summary>
        /// Same rule as ReadHorizontalStems. It also handles the vertical stem operands that may
        /// sit in front of a hintmask or cntrmask.
        /// </summary>
        private void ReadVerticalStems(EmulatorList stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && (stack.CleanMethod % 2 == 1))
            {
                double width = stack.NavigateControl();
                widthPending = false;
            }
            while (stack.CleanMethod > 0)
            {
                hintCount = hintCount + 1;
                double length = stack.SelectClient();
                double start = stack.SelectClient();
            }
        }

        /// <summary>
        /// Operands left on the stack before hintmask are counted as vertical stems first. The mask
        /// holds one bit per stem, rounded up to whole bytes: 1 to 8 hints give 1 byte, 9 hints
        /// give (8/8)+1 = 2 bytes, and 0 hints give 0.
        /// </summary>
        private int ReadHintMask(EmulatorList stack, ref int hintCount, ref bool widthPending)
        {

            int maskBytes = 0;
            if (stack.CleanMethod > 0)
            {
                ReadVerticalStems(stack, ref hintCount, ref widthPending);
            }
            if (hintCount > 0)
            {
                maskBytes = (int)(((hintCount - 1) / 8) + 1);
            }
            stack.ClearNetwork();
            return maskBytes;
        }

        /// <summary>
        /// Sized exactly like ReadHintMask, from the same running hintCount.
        /// </summary>
        private int ReadCounterMask(EmulatorList stack, ref int hintCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.CleanMethod > 0)
            {
                ReadVerticalStems(stack, ref hintCount, ref widthPending);
            }
            if (hintCount > 0)
            {
                maskBytes = (int)(((hintCount - 1) / 8) + 1);
            }
            stack.ClearNetwork();
            return maskBytes;
        }

        /// <summary>
        /// rmoveto takes dx dy, so an odd operand count on the first width-carrying operator means
        /// a width sits in front. ClearNetwork afterwards drops any extra operands.
        /// </summary>
        private void RelativeMoveTo(EmulatorList stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending
                && ((stack.CleanMethod % 2) == 1))
            {
                double width = stack.NavigateControl();
                widthPending = false;
            }
            double dx = stack.NavigateControl();
            double dy = stack.NavigateControl();
            path.BuildDatabase(dx, dy);
            stack.ClearNetwork();
        }

        /// <summary>
        /// hmoveto takes one operand, so here an even count marks the width. With 2 operands the
        /// first is the width and the second is dx.
        /// </summary>
        private void HorizontalMoveTo(EmulatorList stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending
                && ((stack.CleanMethod % 2) == 0))
            {
                double width = stack.NavigateControl();
                widthPending = false;
            }
            double dx = stack.NavigateControl();
            path.BuildDatabase(dx, 0);
            stack.ClearNetwork();
        }

        /// <summary>
        /// Mirrors HorizontalMoveTo: with 2 operands pending, the first is the width and the second
        /// is dy.
        /// </summary>
        private void VerticalMoveTo(EmulatorList stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending
                && ((stack.CleanMethod % 2) == 0))
            {
                double width = stack.NavigateControl();
                widthPending = false;
            }
            double dy = stack.NavigateControl();
            path.BuildDatabase(0, dy);
            stack.ClearNetwork();
        }

        /// <summary>
        /// Each dx dy pair draws one relative line; a single leftover operand is discarded by
        /// ClearNetwork.
        /// </summary>
        private void RelativeLineTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            while (stack.CleanMethod >= 2)
            {
                //dxa
                double dxa = stack.NavigateControl();
                //dya
                double dya = stack.NavigateControl();
                path.CheckResource(dxa, dya);
            }
            stack.ClearNetwork();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. An odd count starts with a lone dx,
        /// followed by dy, dx pairs; an even count is dx, dy pairs. Example [10, 20, 30] gives
        /// lines (10,0), (0,20) and (30,0).
        /// </summary>
        private void HorizontalLineTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            if ((stack.CleanMethod % 2) == 1)
            {
                double dx = stack.NavigateControl();
                path.CheckResource(dx, 0);
                while (stack.CleanMethod > 0)
                {
                    double dy = stack.NavigateControl();
                    path.CheckResource(0, dy);
                    dx = stack.NavigateControl();
                    path.CheckResource(dx, 0);
                }
                return;
            }
            while (stack.CleanMethod > 0)
            {
                double dx = stack.NavigateControl();
                path.CheckResource(dx, 0);
                double dy = stack.NavigateControl();
                path.CheckResource(0, dy);
            }
        }

        /// <summary>
        /// Same as HorizontalLineTo but starting vertical: [10, 20, 30] gives lines (0,10), (20,0)
        /// and (0,30).
        /// </summary>
        private void VerticalLineTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            if ((stack.CleanMethod % 2) == 1)
            {
                double dy = stack.NavigateControl();
                path.CheckResource(0, dy);

                while (stack.CleanMethod > 0)
                {
                    double dx = stack.NavigateControl();
                    path.CheckResource(dx, 0);
                    dy = stack.NavigateControl();
                    path.CheckResource(0, dy);
                }
                return;
            }
            while (stack.CleanMethod > 0)
            {
                double dy = stack.NavigateControl();
                path.CheckResource(0, dy);
                double dx = stack.NavigateControl();
                path.CheckResource(dx, 0);
            }
        }

        /// <summary>
        /// Each group of six deltas goes to ViewResource as one curve. Operands short of a full
        /// group are dropped by ClearNetwork.
        /// </summary>
        private void RelativeCurveTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            while (stack.CleanMethod >= 6)
            {
                //dxa
                double dxa = stack.NavigateControl();
                //dya
                double dya = stack.NavigateControl();
                double dxb = stack.NavigateControl();
                double dyb = stack.NavigateControl();
                double dxc = stack.NavigateControl();
                double dyc = stack.NavigateControl();
                path.ViewResource(dxa, dya, dxb, dyb, dxc, dyc);
            }
            stack.ClearNetwork();
        }

        /// <summary>
        /// rcurveline takes curves while at least 8 operands remain, which leaves the final 2 for a
        /// line. Example with 14 operands: two curves use 12, then one line uses the last 2.
        /// </summary>
        private void CurveLine(EmulatorList stack, ExtensibleGraphicPath path)
        {
            while (stack.CleanMethod >= 8)
            {
                double dxa = stack.NavigateControl();
                double dya = stack.NavigateControl();
                double dxb = stack.NavigateControl();
                double dyb = stack.NavigateControl();
                double dxc = stack.NavigateControl();
                double dyc = stack.NavigateControl();
                path.ViewResource(dxa, dya, dxb, dyb, dxc, dyc);
            }
            double dxd = stack.NavigateControl();
            double dyd = stack.NavigateControl();
            path.CheckResource(dxd, dyd);
            stack.ClearNetwork();
        }

        /// <summary>
        /// rlinecurve takes lines while at least 8 operands remain, which leaves the last 6 for the
        /// curve. Example with 10 operands: two lines, then one curve.
        /// </summary>
        private void LineCurve(EmulatorList stack, ExtensibleGraphicPath path)
        {
            while (stack.CleanMethod >= 8)
            {
                double dx = stack.NavigateControl();
                double dy = stack.NavigateControl();
                path.CheckResource(dx, dy);
            }
            double dxa = stack.NavigateControl();
            double dya = stack.NavigateControl();
            double dxb = stack.NavigateControl();
            double dyb = stack.NavigateControl();
            double dxc = stack.NavigateControl();
            double dyc = stack.NavigateControl();
            path.ViewResource(dxa, dya, dxb, dyb, dxc, dyc);
            stack.ClearNetwork();
        }

        /// <summary>
        /// An odd count means a leading dx1 that shifts only the first curve's first control point.
        /// Each curve then takes dya dxb dyb dyc, with an end x delta of 0. Example [5, 10, 20, 30,
        /// 40] gives one curve (5, 10, 20, 30, 0, 40).
        /// </summary>
        private void VerticalVerticalCurveTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            if ((stack.CleanMethod % 2) == 1)
            {
                dx1 = stack.NavigateControl();
            }
            while (stack.CleanMethod >= 4)
            {
                double dya = stack.NavigateControl();
                double dxb = stack.NavigateControl();
                double dyb = stack.NavigateControl();
                double dyc = stack.NavigateControl();
                path.ViewResource(dx1, dya, dxb, dyb, 0, dyc);
                // Only the first curve receives dx1.
                dx1 = 0;
            }
            stack.ClearNetwork();
        }

        /// <summary>
        /// Horizontal counterpart of VerticalVerticalCurveTo: an odd count supplies dy1 for the
        /// first curve only, and every curve ends with a y delta of 0.
        /// </summary>
        private void HorizontalHorizontalCurveTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            if ((stack.CleanMethod % 2) == 1)
            {
                dy1 = stack.NavigateControl();
            }
            while (stack.CleanMethod >= 4)
            {
                //dxa
                double dxa = stack.NavigateControl();
                double dxb = stack.NavigateControl();
                double dyb = stack.NavigateControl();
                double dxc = stack.NavigateControl();
                path.ViewResource(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }
            stack.ClearNetwork();
        }

        /// <summary>
        /// Curves alternate direction, starting with a vertical one. A count of 4 plus a multiple
        /// of 8, optionally plus one, begins with a single vertical-start curve; a multiple of 8,
        /// optionally plus one, is all pairs. The optional extra operand fills the last curve's
        /// otherwise-zero end delta. It sits on top, so it is popped with SelectClient before the
        /// rest are read. C# evaluates arguments left to right, which keeps the NavigateControl
        /// reads in operand order.
        /// </summary>
        private void VerticalHorizontalCurveTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            int count = stack.CleanMethod;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) //when there is 0 or 1 extra operands provided, rest of them is multiple of 8: (count - 4) % 8 == 0
            {
                double last = 0;
                // Only a five-operand stack takes its extra operand here. With more operands, it
                // is found inside the loop when exactly five remain.
                if (count == 5)
                {
                    last = stack.SelectClient(); //1 extra operand
                }
                path.ViewResource(0, stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), last);

                while (stack.CleanMethod >= 8) //when 1 or more curve blocks are provided, Operand count must be multiple of 8, one additional operand is optional
                {
                    path.ViewResource(stack.NavigateControl(), 0, stack.NavigateControl(), stack.NavigateControl(), 0, stack.NavigateControl());

                    // Trace for 13 operands: the first curve uses 4, the horizontal-start curve
                    // uses 4, and the 5 left over make the top value this curve's end delta.
                    last = stack.CleanMethod == 5 ? stack.SelectClient() : 0;//dx

                    path.ViewResource(0, stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), last);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1) //Operand count must be multiple of 8, one additional operand is optional
            {
                while (stack.CleanMethod >= 8)
                {
                    path.ViewResource(0, stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), 0);
                    // When 5 operands remain after the first curve of a pair, the top one becomes
                    // the second curve's final x delta.
                    double last = stack.CleanMethod == 5 ? stack.SelectClient() : 0;//dx3
                    path.ViewResource(stack.NavigateControl(), 0, stack.NavigateControl(), stack.NavigateControl(), last, stack.NavigateControl());
                }
            }
            // Reached for every count. Counts that match neither branch, such as 3 (where (3 - 4)
            // % 8 is -1 in C#) or 6, draw nothing and are just cleared.
            stack.ClearNetwork();
        }

        /// <summary>
        /// Same structure as VerticalHorizontalCurveTo with the order swapped. A count of 4 plus a
        /// multiple of 8 starts with one horizontal-start curve, and the extra operand fills
        /// whichever end delta the last curve would otherwise set to 0.
        /// </summary>
        private void HorizontalVerticalCurveTo(EmulatorList stack, ExtensibleGraphicPath path)
        {
            int count = stack.CleanMethod;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) //when there is 0 or 1 extra operands provided, rest of them is multiple of 8: (count - 4) % 8 == 0
            {
                double last = 0;
                if (count == 5)
                {
                    last = stack.SelectClient();//1 extra operand
                }
                path.ViewResource(stack.NavigateControl(), 0, stack.NavigateControl(), stack.NavigateControl(), last, stack.NavigateControl());

                while (stack.CleanMethod >= 8) //when 1 or more curve blocks are provided, Operand count must be multiple of 8, one additional operand is optional
                {
                    path.ViewResource(0, stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), 0);
                    last = stack.CleanMethod == 5 ? stack.SelectClient() : 0;//dx
                    path.ViewResource(stack.NavigateControl(), 0, stack.NavigateControl(), stack.NavigateControl(), last, stack.NavigateControl());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1) //Operand count must be multiple of 8, one additional operand is optional
            {
                while (stack.CleanMethod >= 8)
                {
                    path.ViewResource(stack.NavigateControl(), 0, stack.NavigateControl(), stack.NavigateControl(), 0, stack.NavigateControl());
                    double last = stack.CleanMethod == 5 ? stack.SelectClient() : 0;//dx3
                    path.ViewResource(0, stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), stack.NavigateControl(), last);
                }
            }
            stack.ClearNetwork();
        }

        /// <summary>
        /// Twelve deltas become two curves. The trailing flex-depth operand is never read and goes
        /// with ClearNetwork, and both segments are always drawn as curves.
        /// </summary>
        private void Flex(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateControl();
            double dy1 = stack.NavigateControl();
            double dx2 = stack.NavigateControl();
            double dy2 = stack.NavigateControl();
            double dx3 = stack.NavigateControl();
            double dy3 = stack.NavigateControl();
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.NavigateControl();//dx4
            dy1 = stack.NavigateControl();//dy4
            dx2 = stack.NavigateControl();//dx5
            dy2 = stack.NavigateControl();//dy5
            dx3 = stack.NavigateControl();//dx6
            dy3 = stack.NavigateControl();//dy6
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.ClearNetwork();
        }

        /// <summary>
        /// Operand order is dx1 dx2 dy2 dx3 dx4 dx5 dx6. Example: dy2 of 15 lifts the first curve's
        /// second control point by 15, and the second curve's second control point moves back down
        /// by 15.
        /// </summary>
        private void HorizontalFlex(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateControl();
            double dx2 = stack.NavigateControl();
            double dy2 = stack.NavigateControl();
            double dx3 = stack.NavigateControl();
            double dx4 = stack.NavigateControl();
            double dx5 = stack.NavigateControl();
            double dx6 = stack.NavigateControl();
            // hflex keeps both curves' ends at the starting height; the inner points carry dy2
            // and its negation.
            path.ViewResource(dx1, 0, dx2, dy2, dx3, 0);
            path.ViewResource(dx4, 0, dx5, -dy2, dx6, 0);
            stack.ClearNetwork();
        }

        private void Flex1(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateControl();
            double dy1 = stack.NavigateControl();
            double dx2 = stack.NavigateControl();
            double dy2 = stack.NavigateControl();
            double dx3 = stack.NavigateControl();
            double dy3 = stack.NavigateControl();
            double dx4 = stack.NavigateControl();
            double dy4 = stack.NavigateControl();
            double dx5 = stack.NavigateControl();
            double dy5 = stack.NavigateControl();
            // The sum of the first five deltas decides which axis the last point follows; the
            // larger absolute sum gets d6 and the other axis gets the negated sum.
            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = stack.NavigateControl();
            double dx6 = 0;
            double dy6 = 0;
            // Example: a dx sum of 100 and a dy sum of 20 give dx6 = d6 and dy6 = -20, so the
            // curve ends at the starting height. Equal absolute sums take the else branch.
            if (Math.Abs(dx) > Math.Abs(dy))
            {
                dx6 = d6;
                dy6 = -dy;
            }
            else
            {
                dx6 = -dx;
                dy6 = d6;
            }
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ViewResource(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.ClearNetwork();
        }

        private void HorizontalFlex1(EmulatorList stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateControl();
            double dy1 = stack.NavigateControl();
            double dx2 = stack.NavigateControl();
            double dy2 = stack.NavigateControl();
            double dx3 = stack.NavigateControl();
            double dx4 = stack.NavigateControl();
            double dx5 = stack.NavigateControl();
            double dy5 = stack.NavigateControl();
            double dx6 = stack.NavigateControl();
            // hflex1 returns to the start height: the second curve's vertical end cancels the
            // earlier vertical deltas.
            path.ViewResource(dx1, dy1, dx2, dy2, dx3, 0);
            // Example: dy1 of 5, dy2 of 10 and dy5 of -3 give a final delta of -12, bringing the
            // total vertical movement back to 0.
            path.ViewResource(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.ClearNetwork();
        }

        /// <summary>
        /// Composes an accented character from two other glyphs. The base runs first, then
        /// HideDockingPane receives the accent offset, then the accent runs. hintCount is reset
        /// between them so the accent's mask sizes come only from its own stems. If either
        /// charstring is null, nothing is drawn.
        /// </summary>
        private void EndChar(int fdIndex, EmulatorList stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            byte[] accentCharString, baseCharString;
            double accentX, accentY;
            ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out accentX, out accentY);
            if (accentCharString != null && baseCharString != null)
            {
                ExecuteNestedCharString(baseCharString, fdIndex, stack, ref hintCount, path);
                path.HideDockingPane(accentX, accentY);
                hintCount = 0;
                ExecuteNestedCharString(accentCharString, fdIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Runs a subroutine or accent component under a depth guard. Levels 1 to 10 execute, and a
        /// call made while already at depth 10 returns without running. The finally block lowers
        /// the count even when the run throws, so a later glyph on this instance starts from the
        /// earlier depth.
        /// </summary>
        private void ExecuteNestedCharString(byte[] charString, int fdIndex, EmulatorList stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            if (nestingDepth >= MaxNestingDepth)
            {
                return;
            }
            nestingDepth++;
            try
            {
                ExecuteCharString(charString, fdIndex, stack, ref hintCount, path);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// Needs at least 4 operands. Leading values are discarded until exactly 4 remain, which
        /// drops the width and any extras. Those four are read as accent x, accent y, base code and
        /// accent code, and each code goes through font.Enable before FindIcon fetches its
        /// charstring. With fewer than 4 operands, both outputs stay null.
        /// </summary>
        private void ReadAccentedCharacter(EmulatorList stack, out byte[] accentCharString, out byte[] baseCharString, out double accentX, out double accentY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentCharString = baseCharString = null;
            accentX = 0;
            accentY = 0;
            if (stack.CleanMethod >= 4)
            {
                while (stack.CleanMethod >= 5)
                {
                    double width = stack.NavigateControl();
                }
                accentX = stack.NavigateControl();
                accentY = stack.NavigateControl();
                baseCode = (int)stack.NavigateControl();
                accentCode = (int)stack.NavigateControl();
                accentCode = this.font.Enable(accentCode);
                accentCharString = this.font.FindIcon(accentCode);
                baseCode = this.font.Enable(baseCode);
                baseCharString = this.font.FindIcon(baseCode);
            }
        }

        /// <summary>
        /// The index is taken with SelectClient, so it is the last value pushed, and the operands
        /// beneath it are left for the subroutine. fdIndex selects which local subroutine set
        /// UpdatePackage reads.
        /// </summary>
        private void CallSubroutine(int fdIndex, EmulatorList stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            //get the index element of the subr array
            int subrIndex = (int)stack.SelectClient();
            //get the referenced subr
            byte[] subr = this.font.UpdatePackage(fdIndex, subrIndex, true);
            //execute it
            if (subr != null)
            {
                ExecuteNestedCharString(subr, fdIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// The global lookup does not use fdIndex, but it is passed on so that local calls made
        /// inside the global subroutine still use this glyph's set.
        /// </summary>
        private void CallGlobalSubroutine(int fdIndex, EmulatorList stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            //get the index element of the subr array
            int subrIndex = (int)stack.SelectClient();
            //get the referenced subr
            byte[] subr = this.font.SelectControl(subrIndex, true);
            //execute it
            if (subr != null)
            {
                ExecuteNestedCharString(subr, fdIndex, stack, ref hintCount, path);
            }
        }

        private void And(EmulatorList stack)
        {
            double second = stack.SelectClient();
            // The second pop is the left operand of &&, so it always runs and two values are
            // always consumed.
            if (stack.SelectClient() != 0 && second != 0)
            {
                stack.ShowActivator(1);
            }
            else
            {
                stack.ShowActivator(0);
            }
        }

        private void Or(EmulatorList stack)
        {
            double second = stack.SelectClient();
            // As in And, the left operand of || always runs, so both values are popped before the
            // test.
            if (stack.SelectClient() != 0 || second != 0)
            {
                stack.ShowActivator(1);
            }
            else
            {
                stack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero operand and 0 for anything else.
        /// </summary>
        private void Not(EmulatorList stack)
        {
            if (stack.SelectClient() != 0)
            {
                stack.ShowActivator(0);
            }
            else
            {
                stack.ShowActivator(1);
            }
        }

        /// <summary>
        /// Exact floating-point comparison, pushing 1 or 0.
        /// </summary>
        private void IsEqual(EmulatorList stack)
        {
            double second = stack.SelectClient();
            if (stack.SelectClient() == second)
            {
                stack.ShowActivator(1);
            }
            else
            {
                stack.ShowActivator(0);
            }
        }

        /// <summary>
        /// Stack order is s1 s2 v1 v2, with v2 on top. s1 is kept when v1 &lt;= v2, otherwise s2,
        /// and the other three are discarded. Example: 7 9 2 3 pushes 7.
        /// </summary>
        private void IfElse(EmulatorList stack)
        {
            double v2 = stack.SelectClient();
            double v1 = stack.SelectClient();
            double s2 = stack.SelectClient();
            double s1 = stack.SelectClient();
            if (v1 <= v2)
            {
                stack.ShowActivator(s1);
            }
            else
            {
                stack.ShowActivator(s2);
            }
        }

        /// <summary>
        /// Stack order is value then index, with the index on top. The int cast truncates, so 2.9
        /// stores at slot 2. An out-of-range index drops both values.
        /// </summary>
        private void Put(EmulatorList stack)
        {
            int index = (int)stack.SelectClient();
            double value = stack.SelectClient();
            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack shrinks by one.
        /// </summary>
        private void Get(EmulatorList stack)
        {
            int index = (int)stack.SelectClient();
            if (index >= 0 && index < transientArray.Length)
            {
                stack.ShowActivator(transientArray[index]);
            }
        }

        private void Absolute(EmulatorList stack)
        {
            double value = stack.SelectClient();
            stack.ShowActivator(Math.Abs(value));
        }

        private void Add(EmulatorList stack)
        {
            double second = stack.SelectClient();
            double first = stack.SelectClient();
            stack.ShowActivator(first + second);
        }

        /// <summary>
        /// Values are popped top first and subtracted in stack order: 10 3 sub gives 7.
        /// </summary>
        private void Subtract(EmulatorList stack)
        {
            double second = stack.SelectClient();
            double first = stack.SelectClient();
            stack.ShowActivator(first - second);
        }

        /// <summary>
        /// A zero divisor pushes 0 instead of an infinity.
        /// </summary>
        private void Divide(EmulatorList stack)
        {
            double second = stack.SelectClient();
            double first = stack.SelectClient();
            if (second == 0)
            {
                stack.ShowActivator(0);
            }
            else
            {
                stack.ShowActivator(first / second);
            }
        }

        private void Negate(EmulatorList stack)
        {
            double value = stack.SelectClient();
            stack.ShowActivator(-value);
        }

        /// <summary>
        /// Uses a new Random per call. The float cast rounds the value, and 0 is replaced by 1, so
        /// results lie in (0, 1].
        /// </summary>
        private void PushRandom(EmulatorList stack)
        {
            double value = (float)new Random().NextDouble();
            if (value == 0)
            {
                value = 1;
            }
            stack.ShowActivator(value);
        }

        private void Multiply(EmulatorList stack)
        {
            double second = stack.SelectClient();
            double first = stack.SelectClient();
            stack.ShowActivator(first * second);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root, and the result is rounded to float
        /// precision.
        /// </summary>
        private void SquareRoot(EmulatorList stack)
        {
            double value = stack.SelectClient();
            if (value < 0)
            {
                value = 0;
            }
            stack.ShowActivator((float)Math.Sqrt(value));
        }

        /// <summary>
        /// Removes the top value and discards it.
        /// </summary>
        private void Drop(EmulatorList stack)
        {
            double value = stack.SelectClient();
        }

        /// <summary>
        /// The old top is pushed first, so the two values swap places.
        /// </summary>
        private void Exchange(EmulatorList stack)
        {
            double second = stack.SelectClient();
            double first = stack.SelectClient();
            stack.ShowActivator(second);
            stack.ShowActivator(first);
        }

        /// <summary>
        /// Pops the index, then copies the element that many places below the top. Example: with 3
        /// values left, index 0 reads stack[2] (the top) and index 2 reads stack[0]. A negative or
        /// too-large index is treated as 0, which duplicates the top.
        /// </summary>
        private void Index(EmulatorList stack)
        {
            int index = (int)stack.SelectClient();
            if (index < 0 || index >= stack.CleanMethod)
            {
                index = 0;
            }
            double value = stack[stack.CleanMethod - index - 1];
            stack.ShowActivator(value);
        }

        /// <summary>
        /// Stack order is count then shift, with the shift on top. A count of zero or less skips
        /// ShowEmulator, so both values are simply dropped.
        /// </summary>
        private void Roll(EmulatorList stack)
        {
            int shift = (int)stack.SelectClient();
            int count = (int)stack.SelectClient();
            if (count > 0)
            {
                stack.ShowEmulator(count, shift);
            }
        }

        /// <summary>
        /// Pushes CheckSymbol's result; this handler pops nothing itself.
        /// </summary>
        private void Duplicate(EmulatorList stack)
        {
            stack.ShowActivator(stack.CheckSymbol());
        }
        #endregion
    }
}
