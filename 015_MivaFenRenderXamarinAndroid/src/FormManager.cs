/*
 * Interprets Type 2 (CFF) charstring programs to build glyph outlines. DisconnectPage gets a
 * glyph's charstring bytes and font-dict index from the RegistrySite and prepares the caller's
 * ExtensibleGraphicPath. It runs Execute, then applies the font matrix and stores the resolved
 * path in a GlyphDefinition. Execute decodes numbers onto a TreeNodeTable operand stack and sends
 * each operator to a handler that consumes operands and adds moves, lines or curves to that path.
 * Subroutine calls and accented endchar re-enter Execute through ExecuteNested, which shares the
 * same stack, stem count and path and limits recursion with the nestingDepth field.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class FormManager
    {
        /// <summary>
        /// Allocates the working arrays once per FormManager; transientArray is never cleared
        /// afterwards, so values stored by put stay readable by get in later glyphs interpreted by
        /// the same instance.
        /// </summary>
        internal FormManager(RegistrySite font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the glyph id cannot be resolved or has no
        /// charstring; otherwise CopyClient receives one entry built from path. The caller's path
        /// object is the one every operator handler writes into, after SplitPage is called on it.
        /// </summary>
        internal GlyphDefinition DisconnectPage(int glyphId, ExtensibleGraphicPath path)
        {
            var result = new GlyphDefinition();
            // When GenerateDisk.rootSession differs from 65535 and PrintMenuItem has a lockHeader,
            // a nonzero glyphId is first translated through PrintMenuItem.ListVector and a zero
            // result ends the lookup; glyphId 0 is used untranslated. Otherwise glyphId is only
            // bounds-checked against RebuildMenuItem.
            if (this.font.GenerateDisk.rootSession != 65535u && this.font.PrintMenuItem.lockHeader != null)
            {
                if (glyphId != 0)
                {
                    glyphId = this.font.PrintMenuItem.ListVector((ushort)glyphId);
                    if (glyphId == 0)
                    {
                        return result;
                    }
                }
            }
            else if (glyphId >= this.font.RebuildMenuItem)
            {
                return result;
            }
            // A null charstring skips interpretation entirely, so the result comes back with
            // nothing in CopyClient.
            var charString = this.font.ViewMenu(glyphId);
            if (charString != null)
            {
                // fdIndex is passed down to every CallSubr so local subroutines are looked up for
                // this glyph's font dict; the stack and stemCount start fresh for each glyph.
                int fdIndex = this.font.ResolveCondition(glyphId);
                int stemCount = 0;
                var stack = new TreeNodeTable();
                path.SplitPage();
                // Any exception from interpretation or the matrix step, such as a read past the
                // end of data while decoding an operand, is swallowed here; if it happens before
                // the Add, the returned result has no path entry.
                try
                {
                    this.Execute(charString, fdIndex, stack, ref stemCount, path);
                    // The matrix starts as GenerateDisk.nextLine and is only changed when
                    // ToggleStore's first entry exists and carries its own nextLine.
                    PdfMatrix fontMatrix = this.font.GenerateDisk.nextLine;
                    if (this.font.ToggleStore != null && this.font.ToggleStore.Count > 0)
                    {
                        MethodFactory template = this.font.ToggleStore[0];
                        if (template != null && template.nextLine != null)
                        {
                            if (this.font.GenerateDisk.childQuery)
                            {
                                // Multiply is applied to a new PdfMatrix constructed from
                                // fontMatrix, not to GenerateDisk.nextLine itself; when childQuery
                                // is true the two matrices are combined.
                                fontMatrix = new PdfMatrix(fontMatrix);
                                fontMatrix.Multiply(template.nextLine);
                            }
                            else
                            {
                                // When childQuery is false the first ToggleStore entry's matrix
                                // replaces the font matrix instead of being combined with it.
                                fontMatrix = template.nextLine;
                            }
                        }
                    }
                    // Another new PdfMatrix is handed to path.ResolveReference, and only after
                    // that is the path resolved and added to the result.
                    PdfMatrix matrix = new PdfMatrix(fontMatrix);
                    path.ResolveReference(matrix);
                    result.CopyClient.Add(path.Resolve());
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the bytes once, left to right. Values 32–254 and the escapes 28 and 255 are
        /// numbers pushed with ConnectDomain; other values below 32 are operators. Multi-byte
        /// encodings advance i past their extra bytes, so i always lands on the next token.
        /// </summary>
        private void Execute(byte[] data, int fdIndex, TreeNodeTable stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Local to each Execute call, so a nested subroutine run starts with its own
            // widthPending set to true; it turns false only when a handler actually drops a width
            // operand.
            bool widthPending = true;
            for (int i = 0; i < data.Length; i++)
            {
                int op = data[i];
                double value;
                if (op >= 32 && op <= 246)
                {
                    // One-byte integer: the value is op minus 139, so 32 gives -107, 139 gives 0
                    // and 246 gives 107.
                    value = ((double)op - 139.0);
                    stack.ConnectDomain(value);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive integer from op and the following byte: 247 followed by 0
                    // gives 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                    int next = data[i + 1];
                    value = ((double)op - 247.0) * 256.0 + (double)next + 108.0;
                    stack.ConnectDomain(value);
                    i++;
                }
                else
                {
                    if (op >= 251 && op <= 254)
                    {
                        // Two-byte negative integer, the mirror of the positive range: 251
                        // followed by 0 gives -108, and 254 followed by 255 gives -1131.
                        int next = data[i + 1];
                        value = -(((double)op - 251.0) * 256.0) - (double)next - 108.0;
                        stack.ConnectDomain(value);
                        i++;
                        continue;
                    }
                    switch (op)
                    {
                        // Operators 2, 9, 11, 16 and 17 need no action here; for 11 (return) the
                        // caller simply resumes once Execute reaches the end of the subroutine's
                        // array.
                        case 2:
                            break;
                        case 9:
                            break;
                        case 11:
                            break;
                        case 12:
                            {
                                // Escape operators take the next byte as the sub-operator; the i++
                                // after this switch skips that byte even when the sub-operator is
                                // not handled.
                                int escape = data[i + 1];
                                switch (escape)
                                {
                                    case 3:
                                        this.And(stack);
                                        break;
                                    case 4:
                                        this.Or(stack);
                                        break;
                                    case 5:
                                        this.Not(stack);
                                        break;
                                    case 9:
                                        this.Abs(stack);
                                        break;
                                    case 10:
                                        this.Add(stack);
                                        break;
                                    case 11:
                                        this.Sub(stack);
                                        break;
                                    case 12:
                                        this.Div(stack);
                                        break;
                                    case 14:
                                        this.Neg(stack);
                                        break;
                                    case 15:
                                        this.Eq(stack);
                                        break;
                                    case 18:
                                        this.Drop(stack);
                                        break;
                                    case 20:
                                        this.Put(stack);
                                        break;
                                    case 21:
                                        this.Get(stack);
                                        break;
                                    case 22:
                                        this.IfElse(stack);
                                        break;
                                    case 23:
                                        this.PushRandom(stack);
                                        break;
                                    case 24:
                                        this.Mul(stack);
                                        break;
                                    case 26:
                                        this.Sqrt(stack);
                                        break;
                                    case 27:
                                        this.Dup(stack);
                                        break;
                                    case 28:
                                        this.Exch(stack);
                                        break;
                                    case 29:
                                        this.Index(stack);
                                        break;
                                    case 30:
                                        this.Roll(stack);
                                        break;
                                    case 34:
                                        this.HFlex(stack, path);
                                        break;
                                    case 35:
                                        this.Flex(stack, path);
                                        break;
                                    case 36:
                                        this.HFlex1(stack, path);
                                        break;
                                    case 37:
                                        this.Flex1(stack, path);
                                        break;
                                }
                                i++;
                                break;
                            }
                        case 14:
                            // endchar only does work for the accented-composite form; Execute's
                            // loop still continues with any bytes that follow it.
                            this.EndChar(fdIndex, stack, ref stemCount, path);
                            break;
                        case 16:
                            break;
                        case 17:
                            break;
                        case 18:
                            this.HStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 19:
                            // HintMask and CounterMask return the number of mask bytes that follow
                            // the operator, and adding them to i skips those bytes so they are not
                            // decoded as numbers.
                            i += this.HintMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 20:
                            i += this.CounterMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 21:
                            this.RMoveTo(stack, path, ref widthPending);
                            break;
                        case 22:
                            this.HMoveTo(stack, path, ref widthPending);
                            break;
                        case 23:
                            this.VStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 24:
                            this.RCurveLine(stack, path);
                            break;
                        case 25:
                            this.RLineCurve(stack, path);
                            break;
                        case 26:
                            this.VVCurveTo(stack, path);
                            break;
                        case 27:
                            this.HHCurveTo(stack, path);
                            break;
                        case 29:
                            // Global and local subroutines run on the same stack, so operands
                            // pushed before the call are visible to the subroutine and its
                            // leftovers remain afterwards.
                            this.CallGlobalSubr(fdIndex, stack, ref stemCount, path);
                            break;
                        case 30:
                            this.VHCurveTo(stack, path);
                            break;
                        case 31:
                            this.HVCurveTo(stack, path);
                            break;
                        case 28:
                            // Shortint: two big-endian bytes read as a signed 16-bit value; bytes
                            // 0xFF 0x38 give 65336, which the short cast turns into -200.
                            value = (double)((short)((data[i + 1] << 8) + data[i + 2]));
                            stack.ConnectDomain(value);
                            i += 2;
                            break;
                        case 1:
                            // Operators 1 and 3 (hstem, vstem) and 18 and 23 (hstemhm, vstemhm)
                            // share handlers because counting stems and dropping a width works the
                            // same for both.
                            this.HStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 3:
                            this.VStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 4:
                            this.VMoveTo(stack, path, ref widthPending);
                            break;
                        case 5:
                            this.RLineTo(stack, path);
                            break;
                        case 6:
                            this.HLineTo(stack, path);
                            break;
                        case 7:
                            this.VLineTo(stack, path);
                            break;
                        case 8:
                            this.RRCurveTo(stack, path);
                            break;
                        case 10:
                            this.CallSubr(fdIndex, stack, ref stemCount, path);
                            break;
                        default:
                            {
                                // Any other value below 32 is ignored as an unsupported operator;
                                // only 255 continues into the fixed-point branch.
                                if (op != 255)
                                {
                                    break;
                                }
                                // 16.16 fixed-point: a signed 16-bit integer part plus an unsigned
                                // 16-bit fraction over 65536, so bytes 00 01 80 00 give 1 +
                                // 32768/65536 = 1.5.
                                int integerPart = (int)((short)((data[i + 1] << 8) + data[i + 2]));
                                int fraction = (data[i + 3] << 8) + data[i + 4];
                                value = integerPart + fraction / 65536f;
                                stack.ConnectDomain(value);
                                i += 4;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Stem operands come in pairs, so an odd count while widthPending is true means the first
        /// operand is the glyph width, which is dropped. With five operands, one is dropped as
        /// width and two stems are counted.
        /// </summary>
        private void HStem(TreeNodeTable stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.ListVector % 2 == 1)
            {
                stack.ResolveReference();
                widthPending = false;
            }
            // Each stem consumes two operands with CloneImage; only the count is kept, because
            // HintMask and CounterMask need it to size their masks.
            while (stack.ListVector > 0)
            {
                stemCount++;
                stack.CloneImage();
                stack.CloneImage();
            }
        }

        /// <summary>
        /// Same rules as HStem; HintMask and CounterMask also call it to count operands left before
        /// them as vertical stems.
        /// </summary>
        private void VStem(TreeNodeTable stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && stack.ListVector % 2 == 1)
            {
                stack.ResolveReference();
                widthPending = false;
            }
            while (stack.ListVector > 0)
            {
                stemCount++;
                stack.CloneImage();
                stack.CloneImage();
            }
        }

        /// <summary>
        /// Operands still on the stack at a hintmask are implied vstem hints and are counted first.
        /// The mask then needs one bit per stem rounded up to whole bytes. No stems means zero
        /// bytes are skipped.
        /// </summary>
        private int HintMask(TreeNodeTable stack, ref int stemCount, ref bool widthPending)
        {
            int result = 0;
            if (stack.ListVector > 0)
            {
                this.VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                // Ceiling of stemCount/8: 8 stems give (8-1)/8+1 = 1 byte, 9 stems give (9-1)/8+1
                // = 2 bytes.
                result = (stemCount - 1) / 8 + 1;
            }
            stack.AttachView();
            return result;
        }

        /// <summary>
        /// Same byte counting as HintMask; the mask content is skipped in the same way and not
        /// used.
        /// </summary>
        private int CounterMask(TreeNodeTable stack, ref int stemCount, ref bool widthPending)
        {
            int result = 0;
            if (stack.ListVector > 0)
            {
                this.VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                result = (stemCount - 1) / 8 + 1;
            }
            stack.AttachView();
            return result;
        }

        /// <summary>
        /// rmoveto takes dx dy, so an odd operand count with widthPending means the first value is
        /// the width; with 3 operands the first is dropped and the next two move the current point.
        /// </summary>
        private void RMoveTo(TreeNodeTable stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.ListVector % 2 == 1)
            {
                stack.ResolveReference();
                widthPending = false;
            }
            double tdx = stack.ResolveReference();
            double tdy = stack.ResolveReference();
            path.NavigateAssembly(tdx, tdy);
            stack.AttachView();
        }

        /// <summary>
        /// hmoveto takes one operand, so here it is an even count that signals a leading width:
        /// with 2 operands the first is dropped and the second becomes dx.
        /// </summary>
        private void HMoveTo(TreeNodeTable stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.ListVector % 2 == 0)
            {
                stack.ResolveReference();
                widthPending = false;
            }
            double tdx = stack.ResolveReference();
            path.NavigateAssembly(tdx, 0.0);
            stack.AttachView();
        }

        /// <summary>
        /// Mirror of HMoveTo: even count means a leading width, and the remaining value is the
        /// vertical offset.
        /// </summary>
        private void VMoveTo(TreeNodeTable stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && stack.ListVector % 2 == 0)
            {
                stack.ResolveReference();
                widthPending = false;
            }
            double tdy = stack.ResolveReference();
            path.NavigateAssembly(0.0, tdy);
            stack.AttachView();
        }

        /// <summary>
        /// Each pair is a relative line from the current point; a single operand left over is not
        /// drawn.
        /// </summary>
        private void RLineTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            while (stack.ListVector >= 2)
            {
                double tdx = stack.ResolveReference();
                double tdy = stack.ResolveReference();
                path.DisconnectPartition(tdx, tdy);
            }
            stack.AttachView();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical. An odd count starts with a horizontal line and
        /// then reads dy, dx pairs: 3 operands draw dx1, then dy2, then dx3. An even count reads
        /// dx, dy pairs.
        /// </summary>
        private void HLineTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            if (stack.ListVector % 2 == 1)
            {
                double tdx = stack.ResolveReference();
                path.DisconnectPartition(tdx, 0.0);
                while (stack.ListVector > 0)
                {
                    double tdy = stack.ResolveReference();
                    path.DisconnectPartition(0.0, tdy);
                    tdx = stack.ResolveReference();
                    path.DisconnectPartition(tdx, 0.0);
                }
            }
            else
            {
                while (stack.ListVector > 0)
                {
                    double tdx = stack.ResolveReference();
                    path.DisconnectPartition(tdx, 0.0);
                    double tdy = stack.ResolveReference();
                    path.DisconnectPartition(0.0, tdy);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo: an odd count starts with a vertical line, then reads dx, dy pairs; an
        /// even count reads dy, dx pairs.
        /// </summary>
        private void VLineTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            if (stack.ListVector % 2 == 1)
            {
                double tdy = stack.ResolveReference();
                path.DisconnectPartition(0.0, tdy);
                while (stack.ListVector > 0)
                {
                    double tdx = stack.ResolveReference();
                    path.DisconnectPartition(tdx, 0.0);
                    tdy = stack.ResolveReference();
                    path.DisconnectPartition(0.0, tdy);
                }
            }
            else
            {
                while (stack.ListVector > 0)
                {
                    double tdy = stack.ResolveReference();
                    path.DisconnectPartition(0.0, tdy);
                    double tdx = stack.ResolveReference();
                    path.DisconnectPartition(tdx, 0.0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is one cubic curve given as three relative offsets (two
        /// control points and the end point); fewer than six leftover operands are not drawn.
        /// </summary>
        private void RRCurveTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            while (stack.ListVector >= 6)
            {
                double x1 = stack.ResolveReference();

                double y1 = stack.ResolveReference();

                double x2 = stack.ResolveReference();

                double y2 = stack.ResolveReference();

                double x3 = stack.ResolveReference();

                double y3 = stack.ResolveReference();

                path.CleanSymbol(x1, y1, x2, y2, x3, y3);
            }
            stack.AttachView();
        }

        /// <summary>
        /// rcurveline is curves followed by exactly one line, so curves are consumed only while at
        /// least 8 operands remain; 14 operands give two curves and then the line from the last
        /// two.
        /// </summary>
        private void RCurveLine(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            while (stack.ListVector >= 8)
            {
                double x1 = stack.ResolveReference();

                double y1 = stack.ResolveReference();

                double x2 = stack.ResolveReference();

                double y2 = stack.ResolveReference();

                double x3 = stack.ResolveReference();

                double y3 = stack.ResolveReference();

                path.CleanSymbol(x1, y1, x2, y2, x3, y3);
            }
            double x = stack.ResolveReference();
            double y = stack.ResolveReference();
            path.DisconnectPartition(x, y);
            stack.AttachView();
        }

        /// <summary>
        /// rlinecurve is lines followed by exactly one curve, so pairs are consumed while at least
        /// 8 remain; 10 operands give two lines and then a curve from the last six.
        /// </summary>
        private void RLineCurve(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            while (stack.ListVector >= 8)
            {
                double c = stack.ResolveReference();

                double d = stack.ResolveReference();
                path.DisconnectPartition(c, d);
            }

            double x1 = stack.ResolveReference();

            double y1 = stack.ResolveReference();

            double x2 = stack.ResolveReference();

            double y2 = stack.ResolveReference();

            double x3 = stack.ResolveReference();

            double y3 = stack.ResolveReference();
            path.CleanSymbol(x1, y1, x2, y2, x3, y3);
            stack.AttachView();
        }

        /// <summary>
        /// Each curve starts and ends vertically. An odd count puts an extra leading dx that
        /// applies only to the first curve's first control point, after which preX goes back to 0.
        /// </summary>
        private void VVCurveTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            double preX = 0.0;
            if (stack.ListVector % 2 == 1)
            {
                preX = stack.ResolveReference();
            }
            while (stack.ListVector >= 4)
            {
                double x1 = stack.ResolveReference();
                double y1 = stack.ResolveReference();

                double x2 = stack.ResolveReference();
                double y2 = stack.ResolveReference();
                path.CleanSymbol(preX, x1, y1, x2, 0.0, y2);
                preX = 0.0;
            }
            stack.AttachView();
        }

        /// <summary>
        /// Each curve starts and ends horizontally. An odd count puts an extra leading dy that
        /// applies only to the first curve's first control point.
        /// </summary>
        private void HHCurveTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            double preY = 0.0;
            if (stack.ListVector % 2 == 1)
            {
                preY = stack.ResolveReference();
            }
            while (stack.ListVector >= 4)
            {
                double x1 = stack.ResolveReference();

                double y1 = stack.ResolveReference();

                double x2 = stack.ResolveReference();

                double y2 = stack.ResolveReference();
                path.CleanSymbol(x1, preY, y1, x2, y2, 0.0);
                preY = 0.0;
            }
            stack.AttachView();
        }

        /// <summary>
        /// Curves alternate vertical-start and horizontal-start tangents. A count of 4+8k or 5+8k
        /// begins with a vertical-start curve. A count of 8k or 8k+1 is processed in pairs of
        /// curves. Any other count draws nothing and the stack is cleared.
        /// </summary>
        private void VHCurveTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            int count = stack.ListVector;
            if ((count - 4) % 8 != 0 && (count - 4) % 8 != 1)
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.ListVector >= 8)
                    {
                        // C# evaluates arguments left to right, so the four ResolveReference calls
                        // read the operands in their listed order.
                        path.CleanSymbol(0.0, stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), 0.0);
                        // Exactly five operands left at this point means the last operand is the
                        // final curve's extra end offset; it is taken from the top with CloneImage
                        // before the remaining four are read.
                        double preX = (stack.ListVector == 5) ? stack.CloneImage() : 0.0;
                        path.CleanSymbol(stack.ResolveReference(), 0.0, stack.ResolveReference(), stack.ResolveReference(), preX, stack.ResolveReference());
                    }
                }
            }
            else
            {
                double preX = 0.0;
                // With exactly five operands the fifth value is the extra end offset of this
                // single curve, so it is taken first from the top of the stack.
                if (count == 5)
                {
                    preX = stack.CloneImage();
                }
                path.CleanSymbol(0.0, stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), preX);
                while (stack.ListVector >= 8)
                {
                    path.CleanSymbol(stack.ResolveReference(), 0.0, stack.ResolveReference(), stack.ResolveReference(), 0.0, stack.ResolveReference());
                    preX = ((stack.ListVector == 5) ? stack.CloneImage() : 0.0);
                    path.CleanSymbol(0.0, stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), preX);
                }
            }
            stack.AttachView();
        }

        /// <summary>
        /// Mirror of VHCurveTo: the first curve starts horizontally, and an optional extra final
        /// operand becomes the last curve's ending dy.
        /// </summary>
        private void HVCurveTo(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            int count = stack.ListVector;
            if ((count - 4) % 8 != 0 && (count - 4) % 8 != 1)
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.ListVector >= 8)
                    {
                        path.CleanSymbol(stack.ResolveReference(), 0.0, stack.ResolveReference(), stack.ResolveReference(), 0.0, stack.ResolveReference());
                        double prevY = (stack.ListVector == 5) ? stack.CloneImage() : 0.0;
                        path.CleanSymbol(0.0, stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), prevY);
                    }
                }
            }
            else
            {
                double prevY = 0.0;
                if (count == 5)
                {
                    prevY = stack.CloneImage();
                }
                path.CleanSymbol(stack.ResolveReference(), 0.0, stack.ResolveReference(), stack.ResolveReference(), prevY, stack.ResolveReference());
                while (stack.ListVector >= 8)
                {
                    path.CleanSymbol(0.0, stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), stack.ResolveReference(), 0.0);
                    prevY = ((stack.ListVector == 5) ? stack.CloneImage() : 0.0);
                    path.CleanSymbol(stack.ResolveReference(), 0.0, stack.ResolveReference(), stack.ResolveReference(), prevY, stack.ResolveReference());
                }
            }
            stack.AttachView();
        }

        /// <summary>
        /// Reads twelve operands for two consecutive curves; a thirteenth operand, if present, is
        /// not read and is left to AttachView.
        /// </summary>
        private void Flex(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            double x = stack.ResolveReference();

            double y = stack.ResolveReference();

            double x2 = stack.ResolveReference();

            double y2 = stack.ResolveReference();

            double x3 = stack.ResolveReference();

            double y3 = stack.ResolveReference();
            path.CleanSymbol(x, y, x2, y2, x3, y3);
            x = stack.ResolveReference();
            y = stack.ResolveReference();
            x2 = stack.ResolveReference();
            y2 = stack.ResolveReference();
            x3 = stack.ResolveReference();
            y3 = stack.ResolveReference();
            path.CleanSymbol(x, y, x2, y2, x3, y3);
            stack.AttachView();
        }

        private void HFlex(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            // Operands are dx1 dx2 dy2 dx3 dx4 dx5 dx6 in that order, so x2 holds dy2 and the rest
            // are horizontal offsets.
            double x = stack.ResolveReference();

            double y1 = stack.ResolveReference();

            double x2 = stack.ResolveReference();

            double y2 = stack.ResolveReference();

            double tdx = stack.ResolveReference();

            double y3 = stack.ResolveReference();

            double tdy = stack.ResolveReference();

            // Horizontal flex: the first curve ends at the height dy2, and the second curve's
            // second control point takes dy2 back, so the flex ends at the starting height.
            path.CleanSymbol(x, 0.0, y1, x2, y2, 0.0);
            path.CleanSymbol(tdx, 0.0, y3, -x2, tdy, 0.0);
            stack.AttachView();
        }

        /// <summary>
        /// Ten operands describe two curves and the eleventh, tdx, is the single final offset; the
        /// other final coordinate is chosen so the flex ends at its starting level on that axis.
        /// </summary>
        private void Flex1(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            double x1 = stack.ResolveReference();

            double y = stack.ResolveReference();

            double x2 = stack.ResolveReference();

            double y2 = stack.ResolveReference();

            double x3 = stack.ResolveReference();

            double y3 = stack.ResolveReference();

            double x4 = stack.ResolveReference();

            double y4 = stack.ResolveReference();

            double x5 = stack.ResolveReference();

            double y5 = stack.ResolveReference();
            // The sums of all five x and y offsets before the final point decide which axis the
            // eleventh operand belongs to.
            double sumX = x1 + x2 + x4 + x5 + x3;
            double sumY = y + y2 + y4 + y5 + y3;
            double tdx = stack.ResolveReference();
            double preY = -sumX;
            double x6 = -sumY;
            // If the flex moved further horizontally, for example sumX = 40 and sumY = 5, tdx
            // becomes the final dx and the final dy is -5, returning to the start height;
            // otherwise tdx becomes the final dy and the final dx is -sumX.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                preY = tdx;
            }
            else
            {
                x6 = tdx;
            }
            path.CleanSymbol(x1, y, x2, y2, x3, y3);
            path.CleanSymbol(x4, y4, x5, y5, preY, x6);
            stack.AttachView();
        }

        /// <summary>
        /// Operands are dx1 dy1 dx2 dy2 dx3 dx4 dx5 dy5 dx6; the last curve's end dy is minus the
        /// sum of dy1, dy2 and dy5, so the flex ends at its starting height.
        /// </summary>
        private void HFlex1(TreeNodeTable stack, ExtensibleGraphicPath path)
        {
            double x = stack.ResolveReference();

            double y = stack.ResolveReference();

            double x2 = stack.ResolveReference();

            double y2 = stack.ResolveReference();

            double tdx = stack.ResolveReference();

            double x3 = stack.ResolveReference();

            double y3 = stack.ResolveReference();

            double x4 = stack.ResolveReference();

            double y4 = stack.ResolveReference();
            path.CleanSymbol(x, y, x2, y2, tdx, 0.0);
            path.CleanSymbol(x3, 0.0, y3, x4, y4, -(y + y2 + x4));
            stack.AttachView();
        }

        private void EndChar(int fdIndex, TreeNodeTable stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] accent;
            byte[] baseGlyph;
            double adx;
            double ady;
            this.ReadAccentArguments(stack, out accent, out baseGlyph, out adx, out ady);
            // An end operator with at least four operands is an accented composite: the base glyph
            // is drawn first, then the origin is offset by adx, ady for the accent. Stem count is
            // reset before each part because each program declares its own hints.
            if (accent != null && baseGlyph != null)
            {
                stemCount = 0;
                this.ExecuteNested(baseGlyph, fdIndex, stack, ref stemCount, path);
                path.UpdateToolbar(adx, ady);
                stemCount = 0;
                this.ExecuteNested(accent, fdIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// With fewer than four operands every out value stays null or 0, which makes EndChar draw
        /// nothing extra. Otherwise the last four are adx, ady, base code, accent code, and both
        /// codes are turned into charstrings through PublishTemplate and ViewMenu.
        /// </summary>
        private void ReadAccentArguments(TreeNodeTable stack, out byte[] accent, out byte[] baseGlyph, out double adx, out double ady)
        {
            int accentCode = 0;
            int baseCode = 0;
            accent = (baseGlyph = null);
            adx = (ady = 0.0);
            if (stack.ListVector >= 4)
            {
                // Any operand beyond four is leading and is dropped from the front with
                // ResolveReference, which is how a width before the accent arguments is discarded.
                while (stack.ListVector >= 5)
                {
                    stack.ResolveReference();
                }
                adx = stack.ResolveReference();
                ady = stack.ResolveReference();
                baseCode = (int)stack.ResolveReference();
                accentCode = (int)stack.ResolveReference();
                accentCode = this.font.PublishTemplate(accentCode);
                accent = this.font.ViewMenu(accentCode);
                baseCode = this.font.PublishTemplate(baseCode);
                baseGlyph = this.font.ViewMenu(baseCode);
            }
        }

        private void CallSubr(int fdIndex, TreeNodeTable stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // The subroutine number is popped from the top of the stack and looked up together
            // with fdIndex, so different font dicts resolve to different local subroutines.
            int code = (int)stack.CloneImage();
            byte[] array = this.font.CloseXmlFile(fdIndex, code, true);
            if (array != null)
            {
                // A failed lookup returning null skips the call, leaving the rest of the stack
                // untouched.
                this.ExecuteNested(array, fdIndex, stack, ref stemCount, path);
            }
        }

        private void CallGlobalSubr(int fdIndex, TreeNodeTable stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Same as CallSubr, but the number is looked up through CheckDatabase without a
            // font-dict index.
            int code = (int)stack.CloneImage();
            byte[] array = this.font.CheckDatabase(code, true);
            if (array != null)
            {
                this.ExecuteNested(array, fdIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Runs subroutines and endchar components with the caller's stack, stemCount and path, so
        /// their effects are visible to the caller.
        /// </summary>
        private void ExecuteNested(byte[] data, int fdIndex, TreeNodeTable stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Past the depth limit the nested program is skipped silently rather than failing, so
            // deeply recursive subroutine chains just stop contributing operators.
            if (this.nestingDepth >= MaxNestingDepth)
            {
                return;
            }
            this.nestingDepth++;
            try
            {
                this.Execute(data, fdIndex, stack, ref stemCount, path);
            }
            finally
            {
                // Decrementing in finally keeps the counter accurate even when a nested Execute
                // throws, so later glyphs are not refused because of an earlier failure.
                this.nestingDepth--;
            }
        }

        /// <summary>
        /// Logic operators treat any nonzero value as true and push 1.0 or 0.0 as the result.
        /// </summary>
        private void And(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            if (num2 != 0.0 && num != 0.0)
            {
                stack.ConnectDomain(1.0);
                return;
            }
            stack.ConnectDomain(0.0);
        }

        private void Or(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            if (num2 != 0.0 || num != 0.0)
            {
                stack.ConnectDomain(1.0);
                return;
            }
            stack.ConnectDomain(0.0);
        }

        private void Not(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            if (num != 0.0)
            {
                stack.ConnectDomain(0.0);
                return;
            }
            stack.ConnectDomain(1.0);
        }

        private void Eq(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            if (num2 == num)
            {
                stack.ConnectDomain(1.0);
                return;
            }
            stack.ConnectDomain(0.0);
        }

        /// <summary>
        /// Operands are s1 s2 v1 v2 with v2 on top: s1 is pushed when v1 &lt;= v2, otherwise s2;
        /// for example 10 20 3 5 leaves 10.
        /// </summary>
        private void IfElse(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            double num3 = stack.CloneImage();
            double num4 = stack.CloneImage();
            if (num2 <= num)
            {
                stack.ConnectDomain(num4);
                return;
            }
            stack.ConnectDomain(num3);
        }

        /// <summary>
        /// The index is on top of the stack and the value beneath it; both are always consumed, but
        /// an index outside 0–63 stores nothing.
        /// </summary>
        private void Put(TreeNodeTable stack)
        {
            int num = (int)stack.CloneImage();
            double val = stack.CloneImage();
            if (num >= 0 && num < this.transientArray.Length)
            {
                this.transientArray[num] = val;
            }
        }

        /// <summary>
        /// An index outside 0–63 consumes the operand and pushes nothing, so the stack ends one
        /// value shorter.
        /// </summary>
        private void Get(TreeNodeTable stack)
        {
            int num = (int)stack.CloneImage();
            if (num >= 0 && num < this.transientArray.Length)
            {
                stack.ConnectDomain(this.transientArray[num]);
            }
        }

        private void Abs(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            stack.ConnectDomain(Math.Abs(num));
        }

        private void Add(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            stack.ConnectDomain(num2 + num);
        }

        private void Sub(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            stack.ConnectDomain(num2 - num);
        }

        /// <summary>
        /// The divisor is the top value; dividing by zero pushes 0 instead of an infinity or NaN.
        /// </summary>
        private void Div(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            if (num == 0.0)
            {
                stack.ConnectDomain(0.0);
                return;
            }
            stack.ConnectDomain(num2 / num);
        }

        private void Neg(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            stack.ConnectDomain(-num);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: a zero draw is replaced by 1.0, and the float cast can round
        /// values near 1 up to exactly 1.
        /// </summary>
        private void PushRandom(TreeNodeTable stack)
        {
            Random random = new Random();
            double num = (float)random.NextDouble();
            if (num == 0.0)
            {
                num = 1.0;
            }
            stack.ConnectDomain(num);
        }

        private void Mul(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            stack.ConnectDomain(num2 * num);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before taking the root, so the result is never NaN; the
        /// result is rounded to float precision.
        /// </summary>
        private void Sqrt(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            if (num < 0.0)
            {
                num = 0.0;
            }
            stack.ConnectDomain((float)Math.Sqrt(num));
        }

        private void Drop(TreeNodeTable stack)
        {
            stack.CloneImage();
        }

        /// <summary>
        /// Popping two values and pushing them back in pop order swaps the top two entries.
        /// </summary>
        private void Exch(TreeNodeTable stack)
        {
            double num = stack.CloneImage();
            double num2 = stack.CloneImage();
            stack.ConnectDomain(num);
            stack.ConnectDomain(num2);
        }

        private void Index(TreeNodeTable stack)
        {
            // An out-of-range or negative index falls back to 0, which copies the top value; the
            // element pushed is at position ListVector - index - 1, so index 0 names the last
            // value.
            int index = (int)stack.CloneImage();
            if (index < 0 || index >= stack.ListVector)
            {
                index = 0;
            }
            stack.ConnectDomain(stack[stack.ListVector - index - 1]);
        }

        private void Roll(TreeNodeTable stack)
        {
            // The shift amount is on top and the element count beneath it; a count of zero or less
            // leaves the stack unchanged apart from the two popped operands.
            int num = (int)stack.CloneImage();
            int num2 = (int)stack.CloneImage();
            if (num2 > 0)
            {
                stack.ToggleDrive(num2, num);
            }
        }

        private void Dup(TreeNodeTable stack)
        {
            stack.ConnectDomain(stack.DisconnectServer());
        }

        // Type 2 charstrings allow subroutine nesting up to 10 levels; one more level covers endchar accents.
        private const int MaxNestingDepth = 11;

        /// <summary>
        /// Counts nested subroutine and accent runs started by ExecuteNested; the top-level Execute
        /// from DisconnectPage is not counted.
        /// </summary>
        private int nestingDepth;

        private byte[] buffer;

        private RegistrySite font;

        /// <summary>
        /// Storage for put and get; 64 slots, shared across every glyph interpreted by this
        /// instance.
        /// </summary>
        private double[] transientArray;
    }
}
