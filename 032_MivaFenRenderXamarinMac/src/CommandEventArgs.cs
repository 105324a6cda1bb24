/*
 * Runs a glyph's charstring and turns its drawing operators into an ExtensibleGraphicPath.
 * ProcessTemplate fetches the charstring from the parent ClientTree, resets the shared per-glyph
 * fields and calls Execute. Execute pushes decoded numbers onto a FunctionInvoker and dispatches
 * each operator byte to a handler, most of which read their operands, draw on the path and then
 * call DisposeResource. Subroutine calls and seac re-enter Execute with the same two invokers and
 * path, and flex moves are buffered in fields until othersubr 0 turns them into two curves. The
 * outline is finally scaled by the reciprocal of the parent's OpenContext.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    // Interpreter for Type 1 charstrings
    internal class CommandEventArgs
    {
        /// <summary>
        /// Nesting depth of seac calls. Seac increments it before checking, so from the eighth
        /// level on an accented composite is not drawn, which stops a chain of composites from
        /// recursing without end.
        /// </summary>
        private int _operatorStackHeight;
        /// <summary>
        /// Set by othersubr 1 and cleared by othersubr 0. While it is set, the moveto handlers
        /// store their offsets in _flexPoints instead of moving the path.
        /// </summary>
        private bool _isFlexing;
        /// <summary>
        /// The seven relative points of a flex: the reference point first, then the six curve
        /// points. Othersubr 0 combines them into two curves.
        /// </summary>
        private PdfPoint[] _flexPoints;
        private byte[] _operatorStack;

        /// <summary>
        /// Subroutine numbers whose Execute call is still running. CallSubr uses it to skip a call
        /// to a subroutine already in progress, and ProcessTemplate clears it at the start of each
        /// glyph.
        /// </summary>
        private Dictionary<int, int> _subrsStack;
        /// <summary>
        /// Storage for Put and Get. Indices outside 0..63 are ignored by Put and make Get push
        /// nothing.
        /// </summary>
        private double[] _transientArray;
        private ClientTree _parent;

        /// <summary>
        /// The _flexPoints slot the next moveto writes to. Othersubr 1 resets it to 0, othersubr 2
        /// advances it, and the moveto handlers only write while it is in 0..6.
        /// </summary>
        private int _flexIndex;

        internal CommandEventArgs(ClientTree parent)
        {
            _parent = parent;

            _operatorStack = new byte[32];
            _transientArray = new double[64];
            _flexPoints = new PdfPoint[7];
            _subrsStack = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition for indices of 256 and above, and for any index whose
        /// charstring the parent returns as null. Otherwise the definition holds one outline taken
        /// from path.PrintView().
        /// </summary>
        internal GlyphDefinition ProcessTemplate(int index, ExtensibleGraphicPath path)
        {
            GlyphDefinition definition = new GlyphDefinition();

            if (index >= 256)
            {
                //Not existing glyph
                return definition;
            }

            byte[] charstring = _parent.ChangePath(index);

            if (charstring != null)
            {
                // These fields live on the instance and are shared across glyphs. A flex left open
                // or a subroutine number left marked by an earlier glyph would otherwise change
                // this glyph's outline.
                _subrsStack.Clear();
                _operatorStackHeight = 0;
                _isFlexing = false;
                _flexIndex = 0;

                path.FreeComponent();

                // The first invoker is the operand stack. The second, passed to Execute as bias,
                // carries values from CallOtherSubr to the pop operator (escape 17). Both start
                // empty for every glyph.
                var firstInvoker = new FunctionInvoker();
                var secondInvoker = new FunctionInvoker();

                this.Execute(charstring, 0, firstInvoker, secondInvoker, path, _subrsStack);

                // Charstring coordinates are divided by OpenContext on both axes. With an
                // OpenContext of 1000, a point at (500, 250) ends up at (0.5, 0.25).
                PdfMatrix matrix = new PdfMatrix(1 / _parent.OpenContext, 0, 0, 1 / _parent.OpenContext, 0, 0);
                path.ProcessTemplate(matrix);

                definition.ExtractTreeNode.Add(path.PrintView());
            }

            return definition;
        }

        /// <summary>
        /// Reads one charstring byte by byte. Bytes 32 to 254 are numbers and are pushed before the
        /// switch is reached; the remaining bytes are operators or the 28 and 255 number prefixes.
        /// The level argument is passed unchanged to nested subroutine calls and is not otherwise
        /// read here.
        /// </summary>
        private void Execute(byte[] charstring, int level, FunctionInvoker stack, FunctionInvoker bias, ExtensibleGraphicPath path, Dictionary<int, int> subrsStack)
        {
            bool firstRead = true;
            int current = 0;
            double num = 0;
            for (int i = 0; i < charstring.Length; i++)
            {
                current = charstring[i];

                if ((current >= 32) && (current <= 246))
                {
                    //-107 through 107 inclusive code 139 = 0 (0x8B)
                    num = current - 139;
                    stack.SearchImage(num);

                    continue;
                }


                if ((current >= 247) && (current <= 250))
                {
                    //107 to 1131
                    if ((i + 1) < charstring.Length)
                    {
                        int next = charstring[i + 1];

                        //code 247 -> w = (247 - 247) * 256 + next + 108
                        //code 250 -> w = (250 - 247) * 256 + next + 108
                        num = ((current - 247) * 256) + next + 108;
                        // Example: bytes 247, 0 give 108, and bytes 250, 255 give 3 * 256 + 255 +
                        // 108 = 1131, the top of the range.
                        stack.SearchImage(num);

                        // Skips the second byte so the loop does not read it again as an operator.
                        i++;
                    }
                    else
                    {
                        // A two-byte number cut off at the end of the charstring discards every
                        // pending operand and stops reading this charstring. When this is a nested
                        // call, the caller's loop carries on.
                        stack.DisposeResource();
                        break;
                    }

                    continue;
                }

                if ((current >= 251) && (current <= 254))
                {
                    //-1131 through -108
                    if ((i + 1) < charstring.Length)
                    {
                        int next = charstring[i + 1];
                        //code 251 -> w = -((current - 251) * 256) - next - 108
                        //code 254 -> w = -((current - 251) * 256) - next - 108
                        num = -((current - 251) * 256) - next - 108;
                        // Example: bytes 251, 0 give -108, and bytes 254, 255 give -(3 * 256) -
                        // 255 - 108 = -1131.
                        stack.SearchImage(num);

                        i++;
                    }
                    else
                    {
                        stack.DisposeResource();
                        break;
                    }

                    continue;
                }

                // Operator bytes with no case here, such as 0, 15 or 29, are skipped and leave the
                // operand stack as it is. Byte 2 does nothing, and 18 is handled the same way as
                // 1.
                switch (current)
                {
                    case 1:
                        this.Hstem(stack);
                        break;
                    case 2:
                        break;
                    case 3:
                        this.Vstem(stack);
                        break;
                    case 4:
                        this.Vmoveto(stack, path, ref firstRead);
                        break;
                    case 5:
                        this.Rlineto(stack, path);
                        break;
                    case 6:
                        this.Hlineto(stack, path);
                        break;
                    case 7:
                        this.Vlineto(stack, path);
                        break;
                    case 8:
                        this.Rrcurveto(stack, path);
                        break;
                    case 9:
                        this.ClosePath(stack, path);
                        break;
                    case 10:
                        this.CallSubr(level, stack, bias, path, subrsStack);
                        break;
                    case 11:
                        // Return has no effect, so a subroutine's Execute call ends only when it
                        // runs out of bytes.
                        this.Return();
                        break;
                    case 12:
                        // Two-byte escape. The second byte selects the operation and is consumed
                        // even when it matches no case, leaving the operands in place. With no
                        // second byte the operands are discarded and the loop ends, since i is
                        // already the last index.
                        if ((i + 1) < charstring.Length)
                        {
                            switch (charstring[i + 1])
                            {
                                case 1:
                                    this.Vstem3(stack);
                                    break;
                                case 2:
                                    this.Hstem3(stack);
                                    break;
                                case 6:
                                    this.Seac(stack, bias, path, subrsStack);
                                    break;
                                case 7:
                                    this.Sbw(stack, path);
                                    break;
                                case 12:
                                    this.Div(stack);
                                    break;
                                case 16:
                                    this.CallOtherSubr(stack, bias, path);
                                    break;
                                case 17:
                                    this.Pop(stack, bias);
                                    break;
                                case 33:
                                    this.SetCurrentPoint(stack, path);
                                    break;
                                default:
                                    break;
                            }
                            i++;
                        }
                        else
                        {
                            stack.DisposeResource();
                        }
                        break;
                    case 13:
                        this.Hsbw(stack, path);
                        break;
                    case 14:
                        this.EndChar(stack, path);
                        break;
                    case 18:
                        this.Hstem(stack);
                        break;
                    case 21:
                        this.Rmoveto(stack, path, ref firstRead);
                        break;
                    case 22:
                        this.Hmoveto(stack, path, ref firstRead);
                        break;
                    case 28:
                        //Short integer
                        if ((i + 2) < charstring.Length)
                        {
                            // Reads a big-endian 16-bit value and casts it to short so it keeps
                            // its sign. For example, bytes 28, 0xFF, 0x38 push -200.
                            num = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
                            stack.SearchImage(num);

                            i += 2;
                        }
                        else
                        {
                            // With fewer than two bytes left, the operands are discarded but i is
                            // not advanced. The leftover bytes are then decoded again as ordinary
                            // numbers or operators.
                            stack.DisposeResource();
                        }
                        break;
                    case 30:
                        this.Vhcurveto(stack, path);
                        break;
                    case 31:
                        this.Hvcurveto(stack, path);
                        break;
                    case 255:
                        //32 bit integer
                        if ((i + 4) < charstring.Length)
                        {
                            // Big-endian 32-bit integer: bytes 255, 0, 0, 1, 0 push 256.
                            num = (charstring[i + 1] << 24) + (charstring[i + 2] << 16) + (charstring[i + 3] << 8) + charstring[i + 4];
                            stack.SearchImage(num);

                            i += 4;
                        }
                        else
                        {
                            // A short tail behaves as for byte 28: the operands are cleared and
                            // the tail bytes are decoded on their own.
                            stack.DisposeResource();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Stem hints do not shape the outline. The operands are read only to be dropped and the
        /// stack is cleared; Vstem and the three-stem forms work the same way.
        /// </summary>
        private void Hstem(FunctionInvoker stack)
        {
            double dx1 = stack.CleanNode();
            double dy1 = stack.CleanNode();

            stack.DisposeResource();
        }

        private void Hstem3(FunctionInvoker parm)
        {
            double x3 = parm.CleanNode();
            double y3 = parm.CleanNode();

            double x2 = parm.CleanNode();
            double y2 = parm.CleanNode();

            double x1 = parm.CleanNode();
            double y1 = parm.CleanNode();

            parm.DisposeResource();
        }

        private void Vstem(FunctionInvoker stack)
        {
            //Takes 2 parameters
            double dy1 = stack.CleanNode();
            double dx1 = stack.CleanNode();

            stack.DisposeResource();
        }

        private void Vstem3(FunctionInvoker stack)
        {
            stack.CleanNode();

            double dy2 = stack.CleanNode();
            double dx2 = stack.CleanNode();

            stack.CleanNode();

            double dy4 = stack.CleanNode();
            double dx4 = stack.CleanNode();

            stack.DisposeResource();
        }

        /// <summary>
        /// Computes how many mask bytes follow the operator, at one bit per hint rounded up to
        /// whole bytes. For example, 9 hints give (9 - 1) / 8 + 1 = 2 bytes and 0 hints give 0.
        /// Pending operands are consumed through Vstem before the stack is cleared.
        /// </summary>
        private int HintMask(FunctionInvoker stack, ref int hintCount, ref bool firstRead)
        {
            int maskBytes = 0;

            //If there are arguments on the stack, there is an implicit vstem
            if (stack.QuoteDomain > 0)
            {
                Vstem(stack);
            }

            if (hintCount > 0)
            {
                maskBytes = ((hintCount - 1) / 8) + 1;
            }

            stack.DisposeResource();

            return maskBytes;
        }

        /// <summary>
        /// Same byte count as HintMask: 16 hints give 2 bytes and 17 give 3.
        /// </summary>
        private int CntrMask(FunctionInvoker stack, ref int hintCount, ref bool firstRead)
        {
            int maskBytes = 0;

            //If there are arguments on the stack, there is an implicit vstem
            if (stack.QuoteDomain > 0)
            {
                Vstem(stack);
            }

            if (hintCount > 0)
            {
                maskBytes = ((hintCount - 1) / 8) + 1;
            }

            stack.DisposeResource();

            return maskBytes;
        }

        /// <summary>
        /// Both operands are read and dropped, so the path's current point stays where the
        /// preceding operators left it.
        /// </summary>
        private void SetCurrentPoint(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double flex_depth = stack.CleanNode();
            double num1 = stack.CleanNode();

            stack.DisposeResource();
        }

        /// <summary>
        /// The top operand, the advance width, is dropped. The one beneath it, the left sidebearing
        /// x, goes to RegisterControl with y 0, so with operands 50 600 RegisterControl receives
        /// (50, 0).
        /// </summary>
        private void Hsbw(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy1 = stack.CleanNode();
            double dx1 = stack.CleanNode();

            path.RegisterControl(dx1, 0);
            stack.DisposeResource();
        }

        /// <summary>
        /// With operands sbx sby wx wy, the first read drops wy and wx lands in flexHeight, which
        /// is unused. Then sby lands in dx and sbx in dy, so RegisterControl receives (sbx, sby).
        /// </summary>
        private void Sbw(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            stack.CleanNode();

            double flexHeight = stack.CleanNode();
            double dx = stack.CleanNode();
            double dy = stack.CleanNode();

            path.RegisterControl(dy, dx);
            stack.DisposeResource();
        }

        /// <summary>
        /// Operands are read top first, so dy comes before dx. While a flex is being collected and
        /// the index is in range, the offset is stored in the current flex slot and the path does
        /// not move; otherwise SaveTemplate moves by (dx, dy).
        /// </summary>
        private void Rmoveto(FunctionInvoker stack, ExtensibleGraphicPath path, ref bool firstRead)
        {
            double dy = stack.CleanNode();
            double dx = stack.CleanNode();

            if (_isFlexing && (_flexIndex >= 0) && (_flexIndex < 7))
            {
                _flexPoints[_flexIndex] = new PdfPoint();
                _flexPoints[_flexIndex].X = dx;
                _flexPoints[_flexIndex].Y = dy;
            }
            else
            {
                path.SaveTemplate(dx, dy);
            }

            stack.DisposeResource();
        }

        /// <summary>
        /// The single operand is used as an x offset. During a flex it is stored as (value, 0);
        /// otherwise the path moves by (value, 0).
        /// </summary>
        private void Hmoveto(FunctionInvoker stack, ExtensibleGraphicPath path, ref bool firstRead)
        {
            double ay = stack.CleanNode();


            if (_isFlexing && _flexIndex >= 0 && _flexIndex < 7)
            {
                _flexPoints[_flexIndex] = new PdfPoint();
                _flexPoints[_flexIndex].X = (float)ay;
                _flexPoints[_flexIndex].Y = 0;
            }
            else
            {
                path.SaveTemplate(ay, 0);
            }

            stack.DisposeResource();
        }

        /// <summary>
        /// The single operand is used as a y offset, giving (0, value), whether it is stored for a
        /// flex or applied to the path.
        /// </summary>
        private void Vmoveto(FunctionInvoker stack, ExtensibleGraphicPath path, ref bool firstRead)
        {
            double ax = stack.CleanNode();

            if (_isFlexing && _flexIndex >= 0 && _flexIndex < 7)
            {
                _flexPoints[_flexIndex] = new PdfPoint();
                _flexPoints[_flexIndex].X = 0;
                _flexPoints[_flexIndex].Y = ax;
            }
            else
            {
                path.SaveTemplate(0, ax);
            }

            stack.DisposeResource();
        }

        /// <summary>
        /// Draws a relative line. Because dy is read first from the top, operands 30 -10 draw a
        /// line by (30, -10).
        /// </summary>
        private void Rlineto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy = stack.CleanNode();
            double dx = stack.CleanNode();

            path.ReplaceRegistry(dx, dy);
            stack.DisposeResource();
        }

        private void Hlineto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx = stack.CleanNode();

            path.ReplaceRegistry(dx, 0);
            stack.DisposeResource();
        }

        private void Vlineto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy = stack.CleanNode();

            path.ReplaceRegistry(0, dy);
        }

        /// <summary>
        /// Reads the six offsets top first, so the last pair read is the first control point.
        /// AttachFunction then receives them in charstring order: dx1 dy1 dx2 dy2 dx3 dy3.
        /// </summary>
        private void Rrcurveto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.CleanNode();
            double dx3 = stack.CleanNode();

            double dy2 = stack.CleanNode();
            double dx2 = stack.CleanNode();

            double dy1 = stack.CleanNode();
            double dx1 = stack.CleanNode();

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.DisposeResource();
        }

        /// <summary>
        /// Unlike the top-first reads elsewhere, operands are taken from the bottom, in charstring
        /// order. With 14 operands the loop draws two curves (14 to 8 to 2) and the last two make
        /// the line.
        /// </summary>
        private void Rcurveline(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.QuoteDomain >= 8)
            {
                double dx1 = stack.ProcessTemplate();
                double dy1 = stack.ProcessTemplate();
                double dx2 = stack.ProcessTemplate();
                double dy2 = stack.ProcessTemplate();
                double dx3 = stack.ProcessTemplate();
                double dy3 = stack.ProcessTemplate();

                path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = stack.ProcessTemplate();
            double dy = stack.ProcessTemplate();
            path.ReplaceRegistry(dx, dy);
            stack.DisposeResource();
        }

        /// <summary>
        /// With 10 operands, two lines are taken (10 to 8 to 6) and the last six make the curve.
        /// </summary>
        private void Rlinecurve(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            while (stack.QuoteDomain >= 8)
            {
                double dx = stack.ProcessTemplate();
                double dy = stack.ProcessTemplate();
                path.ReplaceRegistry(dx, dy);
            }

            double dx1 = stack.ProcessTemplate();
            double dy1 = stack.ProcessTemplate();
            double dx2 = stack.ProcessTemplate();
            double dy2 = stack.ProcessTemplate();
            double dx3 = stack.ProcessTemplate();
            double dy3 = stack.ProcessTemplate();

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.DisposeResource();
        }

        /// <summary>
        /// An odd operand count means a leading dx1, used for the first curve only. Each group of
        /// four then draws a curve whose end has x offset 0. With 5 operands one curve is drawn;
        /// with 8, two.
        /// </summary>
        private void Vvcurveto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0;

            //check for extra dx
            if (stack.QuoteDomain % 2 == 1)
            {
                dx1 = stack.ProcessTemplate();
            }

            while (stack.QuoteDomain >= 4)
            {
                double dy1 = stack.ProcessTemplate();
                double dx2 = stack.ProcessTemplate();
                double dy2 = stack.ProcessTemplate();
                double dy3 = stack.ProcessTemplate();

                path.AttachFunction(dx1, dy1, dx2, dy2,
                                              0, dy3);

                //to be sure dx1 is zero when reading next loop
                dx1 = 0;

            }

            stack.DisposeResource();
        }

        /// <summary>
        /// An odd count means a leading dy1 for the first curve only. Each group of four then draws
        /// a curve whose end has y offset 0; with 9 operands, two curves are drawn.
        /// </summary>
        private void Hhcurveto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            if (stack.QuoteDomain % 2 == 1)
            {
                dy1 = stack.ProcessTemplate();
            }

            while (stack.QuoteDomain >= 4)
            {
                double dx1 = stack.ProcessTemplate();
                double dx2 = stack.ProcessTemplate();
                double dy2 = stack.ProcessTemplate();
                double dx3 = stack.ProcessTemplate();

                path.AttachFunction(dx1, dy1, dx2, dy2, dx3, 0);

                //to be sure dy1 is zero when reading next loop
                dy1 = 0;
            }

            stack.DisposeResource();
        }

        /// <summary>
        /// Draws one curve from exactly four operands, read top first. It leaves vertically by dy1
        /// and arrives horizontally by dx3, and any further operands are discarded by
        /// DisposeResource.
        /// </summary>
        private void Vhcurveto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx3 = stack.CleanNode();

            double dy2 = stack.CleanNode();
            double dx2 = stack.CleanNode();

            double dy1 = stack.CleanNode();

            path.AttachFunction(0, dy1, dx2, dy2, dx3, 0);

            stack.DisposeResource();
        }

        /// <summary>
        /// Counterpart of Vhcurveto: the curve leaves horizontally by dx1 and arrives vertically by
        /// dy3.
        /// </summary>
        private void Hvcurveto(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.CleanNode();

            double dy2 = stack.CleanNode();
            double dx2 = stack.CleanNode();

            double dx1 = stack.CleanNode();

            path.AttachFunction(dx1, 0, dx2, dy2, 0, dy3);

            stack.DisposeResource();
        }

        /// <summary>
        /// Takes twelve operands from the bottom as two consecutive curves. A thirteenth, if
        /// present, is not read and is cleared with the rest.
        /// </summary>
        private void Flex(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ProcessTemplate();
            double dy1 = stack.ProcessTemplate();
            double dx2 = stack.ProcessTemplate();
            double dy2 = stack.ProcessTemplate();
            double dx3 = stack.ProcessTemplate();
            double dy3 = stack.ProcessTemplate();

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.ProcessTemplate();
            dy1 = stack.ProcessTemplate();
            dx2 = stack.ProcessTemplate();
            dy2 = stack.ProcessTemplate();
            dx3 = stack.ProcessTemplate();
            dy3 = stack.ProcessTemplate();

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.DisposeResource();
        }

        /// <summary>
        /// Seven operands from the bottom. The first curve rises only at its middle control offset
        /// (dy2), and the second curve is drawn with every y offset 0.
        /// </summary>
        private void Hflex(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ProcessTemplate();
            double dx2 = stack.ProcessTemplate();
            double dy2 = stack.ProcessTemplate();
            double dx3 = stack.ProcessTemplate();

            double dx4 = stack.ProcessTemplate();
            double dx5 = stack.ProcessTemplate();
            double dx6 = stack.ProcessTemplate();

            path.AttachFunction(dx1, 0, dx2, dy2, dx3, 0);
            path.AttachFunction(dx4, 0, dx5, 0, dx6, 0);

            stack.DisposeResource();
        }

        /// <summary>
        /// Eleven operands: ten form two curves, and the last, dz, becomes the final offset on the
        /// axis whose first five offsets add up to more. For example, x offsets summing to 40 and y
        /// offsets to -10 end at (dz, 0). A tie puts dz on y.
        /// </summary>
        private void Flex1(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ProcessTemplate();
            double dy1 = stack.ProcessTemplate();

            double dx2 = stack.ProcessTemplate();
            double dy2 = stack.ProcessTemplate();

            double dx3 = stack.ProcessTemplate();
            double dy3 = stack.ProcessTemplate();

            double dx4 = stack.ProcessTemplate();
            double dy4 = stack.ProcessTemplate();

            double dx5 = stack.ProcessTemplate();
            double dy5 = stack.ProcessTemplate();

            double totalx = dx1 + dx2 + dx3 + dx4 + dx5;
            double totaly = dy1 + dy2 + dy3 + dy4 + dy5;

            double dz = stack.ProcessTemplate();

            double dx = 0;
            double dy = 0;

            //Check wich is the bigger
            if (System.Math.Abs(totalx) > System.Math.Abs(totaly))
            {
                dx = dz;
            }
            else
            {
                dy = dz;
            }

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, dy3);
            path.AttachFunction(dx4, dy4, dx5, dy5, dx, dy);

            stack.DisposeResource();
        }

        /// <summary>
        /// Nine operands from the bottom. The first curve ends with y offset 0, and the second
        /// starts with y offset 0 and ends with y offset 0 after its dy5 control offset.
        /// </summary>
        private void Hflex1(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ProcessTemplate();
            double dy1 = stack.ProcessTemplate();

            double dx2 = stack.ProcessTemplate();
            double dy2 = stack.ProcessTemplate();

            double dx3 = stack.ProcessTemplate();

            double dx4 = stack.ProcessTemplate();

            double dx5 = stack.ProcessTemplate();
            double dy5 = stack.ProcessTemplate();

            double dx6 = stack.ProcessTemplate();

            path.AttachFunction(dx1, dy1, dx2, dy2, dx3, 0);
            path.AttachFunction(dx4, 0, dx5, dy5, dx6, 0);

            stack.DisposeResource();
        }

        /// <summary>
        /// Closes the current subpath; the operand stack is left as it is.
        /// </summary>
        private void ClosePath(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            //Close path
            path.ToggleDockingPane();
        }

        /// <summary>
        /// Ends the glyph with the same path call as ClosePath. Execute still reads any bytes that
        /// follow.
        /// </summary>
        private void EndChar(FunctionInvoker stack, ExtensibleGraphicPath path)
        {
            //Close path
            path.ToggleDockingPane();
        }

        /// <summary>
        /// Draws the base character, shifts by (adx, ady) through ShowTreeNode, then draws the
        /// accent. Both run through Execute with the same stacks, path and subroutine set. If
        /// either charstring is missing, nothing is drawn.
        /// </summary>
        private void Seac(FunctionInvoker stack, FunctionInvoker bias, ExtensibleGraphicPath path, Dictionary<int, int> subrsStack)
        {
            _operatorStackHeight++;
            if (_operatorStackHeight >= 8)
            {
                return;
            }

            byte[] accent, baseChar;
            double adx, ady;
            this.ReadSeacArguments(stack, out accent, out baseChar, out adx, out ady);

            if ((accent != null) && (baseChar != null))
            {
                this.Execute(baseChar, 0, stack, bias, path, subrsStack);
                path.ShowTreeNode(adx, ady);
                this.Execute(accent, 0, stack, bias, path, subrsStack);
            }

            _operatorStackHeight--;
        }

        /// <summary>
        /// Needs at least four operands. Extra ones at the bottom are dropped until four remain, so
        /// with asb adx ady bchar achar the asb is discarded. The four are read bottom first as
        /// adx, ady, base code and accent code. With fewer than four, both charstrings stay null.
        /// </summary>
        private void ReadSeacArguments(FunctionInvoker stack, out byte[] accent, out byte[] baseChar, out double adx, out double ady)
        {

            int accentCode = 0;
            int baseCode = 0;

            adx = ady = 0;

            accent = baseChar = null;

            if (stack.QuoteDomain >= 4)
            {
                while (stack.QuoteDomain >= 5)
                {
                    stack.ProcessTemplate();
                }

                adx = stack.ProcessTemplate();
                ady = stack.ProcessTemplate();

                baseCode = (int)stack.ProcessTemplate();
                accentCode = (int)stack.ProcessTemplate();

                baseChar = _parent.BuildToolbar(baseCode);
                accent = _parent.BuildToolbar(accentCode);
            }
        }

        private void Return()
        {
        }

        /// <summary>
        /// The subroutine number is read from the top. A number already marked in subrsStack is
        /// being run further up this call chain, so the call is skipped; a subroutine 5 that calls
        /// 5 runs its body only once. The mark is removed afterwards, so later calls to the same
        /// number run normally.
        /// </summary>
        private void CallSubr(int level, FunctionInvoker stack, FunctionInvoker bias, ExtensibleGraphicPath path, Dictionary<int, int> subrsStack)
        {
            int subrNumber = (int)stack.CleanNode();

            if (subrsStack.ContainsKey(subrNumber))
            {
                //Already tested subr
                return;
            }

            subrsStack[subrNumber] = subrNumber;
            byte[] predictedSubr = _parent.SplitDisk(subrNumber);

            if (predictedSubr != null)
            {
                this.Execute(predictedSubr, level, stack, bias, path, subrsStack);
            }

            subrsStack.Remove(subrNumber);
        }

        /// <summary>
        /// The top operand selects the other subroutine and the next is read into num and not used.
        /// Numbers other than 0 to 3 consume only these two values, leaving any arguments on the
        /// stack.
        /// </summary>
        private void CallOtherSubr(FunctionInvoker stack, FunctionInvoker bias, ExtensibleGraphicPath path)
        {
            //Last number in array is the current number
            int subrNumber = (int)stack.CleanNode();
            double num = stack.CleanNode();

            switch (subrNumber)
            {
                case 0:

                    // With operands fd x y 3 0, the reads so far give 0 and 3. These three reads
                    // then take y, x and fd in that order, and the integer casts truncate y and x.
                    int otherSubrsEntry = (int)stack.CleanNode();
                    int numberOfArguments = (int)stack.CleanNode();
                    double argument = stack.CleanNode();

                    // Draws only after seven points were collected, that is seven moveto and
                    // othersubr 2 pairs. The first point is the reference offset and is folded
                    // into the first control offset. Points 2-3 finish the first curve and points
                    // 4-6 the second. Any other count draws nothing, and the collected points are
                    // dropped.
                    if (_flexIndex == 7)
                    {
                        double x, y, x1, y1, x2, y2;

                        x = _flexPoints[0].X + _flexPoints[1].X;
                        y = _flexPoints[0].Y + _flexPoints[1].Y;

                        x1 = _flexPoints[2].X;
                        y1 = _flexPoints[2].Y;

                        x2 = _flexPoints[3].X;
                        y2 = _flexPoints[3].Y;
                        path.AttachFunction(x, y, x1, y1, x2, y2);

                        x = _flexPoints[4].X;
                        y = _flexPoints[4].Y;
                        x1 = _flexPoints[5].X;
                        y1 = _flexPoints[5].Y;
                        x2 = _flexPoints[6].X;
                        y2 = _flexPoints[6].Y;
                        path.AttachFunction(x, y, x1, y1, x2, y2);
                    }

                    _isFlexing = false;
                    _flexIndex = 0;

                    // These two values are pushed onto bias, where later pop operators can move
                    // them back onto the operand stack.
                    bias.SearchImage(otherSubrsEntry);
                    bias.SearchImage(numberOfArguments);
                    break;
                case 1:
                    _isFlexing = true;
                    _flexIndex = 0;
                    break;
                case 2:
                    _flexIndex++;
                    break;
                case 3:
                    // Pushing 3 makes a following pop deliver 3 to the operand stack.
                    bias.SearchImage(3);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves one value from bias to the operand stack. When bias is empty it pushes 0, so the
        /// operand count still grows by one.
        /// </summary>
        private void Pop(FunctionInvoker stack, FunctionInvoker bias)
        {
            if (bias.QuoteDomain > 0)
            {
                double num = bias.CleanNode();
                stack.SearchImage(num);
            }
            else
            {
                stack.SearchImage(0);
            }
        }

        /// <summary>
        /// The logical operators treat any nonzero value as true and push 1 or 0. With 2 and 0 on
        /// the stack, And pushes 0, Or pushes 1, and Not on 0 pushes 1.
        /// </summary>
        private void And(FunctionInvoker stack)
        {
            double b = stack.CleanNode();
            double a = stack.CleanNode();
            if (a != 0)
            {
                if (b != 0)
                {
                    stack.SearchImage(1);
                    return;
                }
            }

            stack.SearchImage(0);
        }

        private void Or(FunctionInvoker stack)
        {
            double b = stack.CleanNode();
            double a = stack.CleanNode();
            if ((a != 0) || (b != 0))
            {
                stack.SearchImage(1);
                return;
            }

            stack.SearchImage(0);
        }

        private void Not(FunctionInvoker stack)
        {
            double a = stack.CleanNode();
            if (a != 0)
            {
                stack.SearchImage(0);
                return;
            }

            stack.SearchImage(1);
        }

        private void Eq(FunctionInvoker stack)
        {
            double a = stack.CleanNode();
            double b = stack.CleanNode();
            if (b == a)
            {
                stack.SearchImage(1);
                return;
            }

            stack.SearchImage(0);
        }

        /// <summary>
        /// Example: operands 10 20 3 5 are read as a = 5, b = 3, c = 20, d = 10. Since 3 &lt;= 5,
        /// 10 is pushed; had b exceeded a, 20 would be pushed.
        /// </summary>
        private void IfElse(FunctionInvoker stack)
        {
            double a = stack.CleanNode();
            double b = stack.CleanNode();
            double c = stack.CleanNode();
            double d = stack.CleanNode();

            if (b <= a)
            {
                stack.SearchImage(d);
            }
            else
            {
                stack.SearchImage(c);
            }
        }

        /// <summary>
        /// The top operand is the index and the one beneath it is the value. An out-of-range index
        /// drops both without storing anything.
        /// </summary>
        private void Put(FunctionInvoker stack)
        {
            int a = ((int)stack.CleanNode());
            double b = stack.CleanNode();
            if ((a >= 0) && (a < _transientArray.Length))
            {
                _transientArray[a] = b;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the next operator sees one operand fewer.
        /// </summary>
        private void Get(FunctionInvoker stack)
        {
            int a = ((int)stack.CleanNode());
            if ((a >= 0) && (a < _transientArray.Length))
            {
                stack.SearchImage(_transientArray[a]);
            }
        }

        private void Abs(FunctionInvoker stack)
        {
            double a = stack.CleanNode();
            stack.SearchImage((System.Math.Abs(a)));
        }

        private void Add(FunctionInvoker stack)
        {
            double a = stack.CleanNode();
            double b = stack.CleanNode();
            stack.SearchImage((b + a));
        }

        /// <summary>
        /// Subtracts the top operand from the one beneath it: operands 10 3 push 7.
        /// </summary>
        private void Sub(FunctionInvoker stack)
        {
            double arg = stack.CleanNode();
            double arg2 = stack.CleanNode();

            stack.SearchImage(arg2 - arg);
        }

        /// <summary>
        /// Divides the deeper operand by the top one, so operands 10 4 push 2.5. A zero divisor
        /// pushes 0 instead of an infinity.
        /// </summary>
        private void Div(FunctionInvoker stack)
        {
            double num1 = stack.CleanNode();
            double num2 = stack.CleanNode();

            if (num1 == 0)
            {
                stack.SearchImage(0);
            }
            else
            {
                stack.SearchImage(num2 / num1);
            }
        }

        private void Neg(FunctionInvoker stack)
        {
            double num = stack.CleanNode();
            stack.SearchImage(-num);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: NextDouble returns a value in [0, 1), and an exact 0 is
        /// replaced by 1. The value passes through float, so it has single precision.
        /// </summary>
        private void RandomNumber(FunctionInvoker stack)
        {
            Random rand = new Random();
            double num = (float)rand.NextDouble();
            if (num == 0)
            {
                num = 1;
            }

            stack.SearchImage(num);
        }

        private void Mul(FunctionInvoker stack)
        {
            double num1 = stack.CleanNode();
            double num2 = stack.CleanNode();

            stack.SearchImage(num2 * num1);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so the result is never NaN.
        /// </summary>
        private void Sqrt(FunctionInvoker stack)
        {
            double num = stack.CleanNode();
            if (num < 0)
            {
                num = 0;
            }

            stack.SearchImage((float)System.Math.Sqrt(num));
        }

        private void Drop(FunctionInvoker stack)
        {
            stack.CleanNode();
        }

        /// <summary>
        /// Swaps the top two operands: 1 2 becomes 2 1.
        /// </summary>
        private void Exch(FunctionInvoker stack)
        {
            double num1 = stack.CleanNode();
            double num2 = stack.CleanNode();

            stack.SearchImage(num1);
            stack.SearchImage(num2);
        }

        /// <summary>
        /// Copies the element that many places below the top, indexing the invoker by position from
        /// the bottom. With a b c and index 1, position 3 - 1 - 1 = 1 holds b. A negative or too
        /// large index copies the top element.
        /// </summary>
        private void Index(FunctionInvoker stack)
        {
            int index = (int)stack.CleanNode();
            if ((index < 0) || (index >= stack.QuoteDomain))
            {
                index = 0;
            }

            stack.SearchImage(stack[stack.QuoteDomain - index - 1]);
        }

        /// <summary>
        /// The top operand goes to removeArgs and the one beneath it to copyIndex. Nothing more
        /// happens unless copyIndex is positive, in which case both go to SelectBookmark.
        /// </summary>
        private void Roll(FunctionInvoker stack)
        {
            int removeArgs = (int)stack.CleanNode();
            int copyIndex = (int)stack.CleanNode();
            if (copyIndex > 0)
            {
                stack.SelectBookmark(copyIndex, removeArgs);
            }
        }

        private void Dup(FunctionInvoker stack)
        {
            stack.SearchImage((stack.ToggleDockingPane()));
        }
    }
}
