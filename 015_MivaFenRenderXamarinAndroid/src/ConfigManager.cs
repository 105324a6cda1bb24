/*
 * Turns a Type 2 charstring into the outline of one glyph. RegisterNetwork resolves the glyph
 * index against the font program, fetches the glyph's charstring and subroutine context, and runs
 * Execute on it into the supplied path. It then applies the font matrix and stores the finished
 * outline in a GlyphDefinition. Execute decodes operands into a CommandLayout and hands each
 * operator to a private handler, which reads its operands back and adds moves, lines and curves to
 * the path. Subroutine calls and the accented form of endchar re-enter Execute through
 * ExecuteNested, sharing the same CommandLayout, stem count and path, while nestingDepth limits
 * how deep they go.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Type 2 charstring program interpreter.
    /// </summary>
    internal class ConfigManager
    {
        private byte[] scratchBuffer;
        private DialogSerializer fontProgram;
        /// <summary>
        /// Storage for the put and get operators, with 64 slots. It is an instance field that is
        /// never reset, so values stored while drawing one glyph are still there for the next glyph
        /// drawn by the same instance.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Limit on how many nested Execute calls ExecuteNested allows, counting subroutine calls
        /// and both parts of an accented endchar.
        /// </summary>
        private const Int32 MaxNestingDepth = 10;
        /// <summary>
        /// Current count of nested Execute calls. It is raised and lowered only in ExecuteNested,
        /// so it is back to zero whenever the outermost Execute returns.
        /// </summary>
        private Int32 nestingDepth;

        /// <summary>
        /// Creates new instance of the interpreter for the specified font program.
        /// </summary>
        /// <param name="fontProgram">Font program holding the charstrings and subroutines.</param>
        internal ConfigManager(DialogSerializer fontProgram)
        {
            this.fontProgram = fontProgram;

            this.scratchBuffer = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Builds the outline for one glyph index and always returns a GlyphDefinition. When the
        /// index cannot be resolved, has no charstring, or decoding throws, the returned glyph has
        /// no outline added.
        /// </summary>
        internal GlyphDefinition RegisterNetwork(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // The first branch runs when CopyWindow.userData is not UInt16.MaxValue and ChangeDisk
            // has an activeWindow; the index then goes through the ChangeDisk lookup. Otherwise
            // the index is only range-checked against PublishAspect.
            if (this.fontProgram.CopyWindow.userData != UInt16.MaxValue && this.fontProgram.ChangeDisk.activeWindow != null)
            {
                if (glyphIndex != 0)
                {
                    // Index 0 is never passed to the lookup and stays 0. Every other index is
                    // replaced by the lookup's result.
                    glyphIndex = this.fontProgram.ChangeDisk.PrintQueue((ushort)glyphIndex);

                    // A nonzero index that the lookup maps to 0 is treated as having no glyph, and
                    // the empty definition is returned.
                    if (glyphIndex == 0)
                        return glyph;
                }
            }
            else if (glyphIndex >= this.fontProgram.PublishAspect)
            {
                // With no lookup, any index at or beyond PublishAspect is out of range and gets an
                // empty definition.
                return glyph;
            }

            // A null result skips all decoding, and the empty definition is returned.
            byte[] charString = this.fontProgram.CloseSelection((Int32)glyphIndex);

            if (charString != null)
            {
                // Context value handed to every local subroutine call (CallSubr), including calls
                // made from nested subroutines and from endchar accent parts.
                Int32 subrContext = this.fontProgram.AddDisk(glyphIndex);
                // Stem hints are counted from zero for each glyph. The count is passed by ref so
                // that stems declared inside subroutines also count towards hintmask byte lengths.
                Int32 stemCount = 0;
                // A fresh CommandLayout per glyph, so operands left over from one glyph never
                // reach the next.
                CommandLayout stack = new CommandLayout();
                path.BatchBuildPlugin();
                {
                    // Any exception from decoding or path building is caught here. The outline is
                    // then never added, and the glyph is returned as it stood.
                    try
                    {
                        Execute(charString, subrContext, stack, ref stemCount, path);

                        // The top-level matrix is the default. It is changed only when the first
                        // entry of ToggleControl exists and carries its own filterInstance.
                        PdfMatrix matrix = this.fontProgram.CopyWindow.filterInstance;

                        if (this.fontProgram.ToggleControl != null && this.fontProgram.ToggleControl.Count > 0)
                        {
                            ReferenceDesigner fontDict = this.fontProgram.ToggleControl[0];

                            if (fontDict != null && fontDict.filterInstance != null)
                            {
                                // With parentNames set, the two matrices are combined. Multiply is
                                // called on a new PdfMatrix built from the top-level one rather
                                // than on the font's own instance. Without parentNames, the
                                // entry's matrix simply replaces it.
                                if (this.fontProgram.CopyWindow.parentNames)
                                {
                                    matrix = new PdfMatrix(matrix);
                                    matrix.Multiply(fontDict.filterInstance);
                                }
                                else
                                {
                                    matrix = fontDict.filterInstance;
                                }
                            }
                        }

                        PdfMatrix glyphMatrix = new PdfMatrix(matrix);
                        path.AttachSolution(glyphMatrix);
                        glyph.UnregisterTextFile.Add(path.DisableDockingPane());
                    }
                    catch
                    {
                    }
                }
            }

            return glyph;
        }

        /// <summary>
        /// Walks the charstring one byte at a time. Operand bytes are decoded and handed to
        /// stack.DeletePlugin, and operator bytes call their handlers. Multi-byte items advance i
        /// past their extra bytes. Nested calls get their own widthPending, but the stack, stem
        /// count and path are shared with the caller.
        /// </summary>
        private void Execute(byte[] charString, Int32 subrContext, CommandLayout stack, ref Int32 stemCount, ExtensibleGraphicPath path)
        {
            // The advance width may appear only before the first stem or move operator. Each of
            // those handlers clears this flag once it has taken a width.
            Boolean widthPending = true;
            Int32 op = 0;
            Double value = 0;

            // i is also advanced inside the loop by operand encodings, by escape operators and by
            // hint masks, so one iteration can consume several bytes.
            for (Int32 i = 0; i < charString.Length; i++)
            {
                op = charString[i];

                // Single-byte integers cover -107 to 107. For example, byte 139 gives 0 and byte
                // 32 gives -107.
                if (op >= 32 && op <= 246)
                {
                    value = op - 139;
                    stack.DeletePlugin(value);
                    continue;
                }

                // Two-byte positive integers from 108 to 1131. For example, 247 followed by 0
                // gives 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                if (op >= 247 && op <= 250)
                {
                    Int32 nextByte = charString[i + 1];
                    value = (op - 247) * 256 + nextByte + 108;
                    stack.DeletePlugin(value);
                    i = i + 1;
                    continue;
                }

                // Two-byte negative integers, mirroring the positive range. For example, 251
                // followed by 0 gives -108, and 254 followed by 255 gives -1131.
                if (op >= 251 && op <= 254)
                {
                    Int32 nextByte = charString[i + 1];
                    value = -(op - 251) * 256 - nextByte - 108;
                    stack.DeletePlugin(value);
                    i = i + 1;
                    continue;
                }

                // A 16.16 fixed-point number. The first two bytes are a signed integer part, and
                // the last two are a fraction over 65536. For example, bytes 00 01 80 00 give 1 +
                // 32768/65536 = 1.5.
                if (op == 255)
                {
                    Int32 integerPart = (Int16)((charString[i + 1] << 8) + charString[i + 2]);
                    Int32 fractionPart = (charString[i + 3] << 8) + charString[i + 4];
                    value = integerPart + (fractionPart / 65536f);
                    stack.DeletePlugin(value);
                    i = i + 4;
                    continue;
                }

                // A signed 16-bit integer in the next two bytes. For example, FF FE gives -2.
                if (op == 28)
                {
                    value = (Int16)((charString[i + 1] << 8) + charString[i + 2]);
                    stack.DeletePlugin(value);
                    i = i + 2;
                    continue;
                }

                // Operator codes 1 to 31 are handled here. Codes with an empty case, including
                // return (11), leave the stack untouched, and decoding simply continues with the
                // next byte.
                switch (op)
                {
                    case 1:
                        HStem(stack, ref stemCount, ref widthPending);
                        break;

                    case 2:
                        break;

                    case 3:
                        VStem(stack, ref stemCount, ref widthPending);
                        break;

                    case 4:
                        VMoveTo(stack, path, ref widthPending);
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

                    case 9:
                        break;

                    case 10:
                        CallSubr(subrContext, stack, ref stemCount, path);
                        break;

                    case 11:
                        break;

                    // Escape operator. The next byte selects the operator. A second byte that
                    // matches no case does nothing, but it is still skipped.
                    case 12:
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
                                RandomValue(stack);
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
                                Exch(stack);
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
                        // Skips the second byte of the escape operator, whichever branch ran.
                        i++;
                        break;

                    case 13:
                        break;

                    // Endchar does not stop the loop. Any bytes that follow are still decoded.
                    case 14:
                        EndChar(subrContext, stack, ref stemCount, path);
                        break;

                    case 15:
                        break;

                    case 16:
                        break;

                    case 17:
                        break;

                    case 18:
                        HStem(stack, ref stemCount, ref widthPending);
                        break;

                    case 19:
                        // The handler returns the number of mask bytes that follow the operator.
                        // Adding it to i lets the loop's own increment land on the first byte
                        // after the mask.
                        i = i + HintMask(stack, ref stemCount, ref widthPending);
                        break;

                    case 20:
                        i = i + CntrMask(stack, ref stemCount, ref widthPending);
                        break;

                    case 21:
                        RMoveTo(stack, path, ref widthPending);
                        break;

                    case 22:
                        HMoveTo(stack, path, ref widthPending);
                        break;

                    case 23:
                        VStem(stack, ref stemCount, ref widthPending);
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

                    case 28:
                        break;

                    case 29:
                        CallGSubr(subrContext, stack, ref stemCount, path);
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

        #region OPERATORS

        /// <summary>
        /// Declares horizontal stems. Operands come in edge and size pairs, and each pair raises
        /// stemCount by one.
        /// </summary>
        private void HStem(CommandLayout stack, ref Int32 stemCount, ref Boolean widthPending)
        {
            if (widthPending)
            {
                // An odd operand count means an extra leading value, the advance width. It is
                // taken only while widthPending is set. For example, five operands give one width
                // and two stems.
                if (stack.PrintQueue % 2 == 1)
                {
                    Double width = stack.AttachSolution();
                    widthPending = false;
                }
            }

            // Pairs are taken with EditDrive until none remain. Only the count matters here, since
            // hints are not applied to the path.
            while (stack.PrintQueue > 0)
            {
                stemCount = stemCount + 1;
                Double edge = stack.EditDrive();
                Double size = stack.EditDrive();
            }
        }

        private void VStem(CommandLayout stack, ref Int32 stemCount, ref Boolean widthPending)
        {
            if (widthPending)
            {
                if (stack.PrintQueue % 2 == 1)
                {
                    Double width = stack.AttachSolution();
                    widthPending = false;
                }
            }

            while (stack.PrintQueue > 0)
            {
                stemCount = stemCount + 1;
                Double edge = stack.EditDrive();
                Double size = stack.EditDrive();
            }
        }

        /// <summary>
        /// Operands left on the stack before hintmask are an implied vertical stem list. They are
        /// counted first, so the mask length includes them.
        /// </summary>
        private Int32 HintMask(CommandLayout stack, ref Int32 stemCount, ref Boolean widthPending)
        {
            Int32 maskBytes = 0;

            if (stack.PrintQueue > 0)
            {
                VStem(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                // One mask bit per stem, rounded up to whole bytes. For example, 9 stems give
                // (8/8)+1 = 2 bytes, 8 stems give 1, and 0 stems give 0.
                maskBytes = ((stemCount - 1) / 8) + 1;
            }

            // Whatever remains is handed to BuildNetwork, as every path and hint operator does
            // after taking its operands.
            stack.BuildNetwork();

            return maskBytes;
        }

        /// <summary>
        /// Same layout and length rule as HintMask. The counter mask is skipped, not applied.
        /// </summary>
        private Int32 CntrMask(CommandLayout stack, ref Int32 stemCount, ref Boolean widthPending)
        {
            Int32 maskBytes = 0;

            if (stack.PrintQueue > 0)
            {
                VStem(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                maskBytes = ((stemCount - 1) / 8) + 1;
            }

            stack.BuildNetwork();

            return maskBytes;
        }

        /// <summary>
        /// rmoveto takes two operands, so an odd count means a leading width. For example, three
        /// operands give the width, then dx and dy.
        /// </summary>
        private void RMoveTo(CommandLayout stack, ExtensibleGraphicPath path, ref Boolean widthPending)
        {
            if (widthPending)
            {
                if (stack.PrintQueue % 2 == 1)
                {
                    Double width = stack.AttachSolution();
                    widthPending = false;
                }
            }

            Double dx = stack.AttachSolution();
            Double dy = stack.AttachSolution();
            path.RemoveDisk(dx, dy);

            stack.BuildNetwork();
        }

        /// <summary>
        /// hmoveto takes a single operand, so here an even count means a width is present. For
        /// example, two operands give the width, then dx.
        /// </summary>
        private void HMoveTo(CommandLayout stack, ExtensibleGraphicPath path, ref Boolean widthPending)
        {
            if (widthPending)
            {
                if (stack.PrintQueue % 2 == 0)
                {
                    Double width = stack.AttachSolution();
                    widthPending = false;
                }
            }

            Double dx = stack.AttachSolution();
            path.RemoveDisk(dx, 0);

            stack.BuildNetwork();
        }

        /// <summary>
        /// Same rule as HMoveTo, but the one operand is a vertical delta.
        /// </summary>
        private void VMoveTo(CommandLayout stack, ExtensibleGraphicPath path, ref Boolean widthPending)
        {
            if (widthPending)
            {
                if (stack.PrintQueue % 2 == 0)
                {
                    Double width = stack.AttachSolution();
                    widthPending = false;
                }
            }

            Double dy = stack.AttachSolution();
            path.RemoveDisk(0, dy);

            stack.BuildNetwork();
        }

        /// <summary>
        /// Each dx and dy pair draws one line relative to the current point. A single leftover
        /// operand is not used.
        /// </summary>
        private void RLineTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            while (stack.PrintQueue >= 2)
            {
                Double dx = stack.AttachSolution();
                Double dy = stack.AttachSolution();
                path.TestProcess(dx, dy);
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical, starting horizontal. With an odd count the
        /// first dx is drawn alone, and the rest go in dy, dx pairs. For example, three operands
        /// draw horizontal, vertical, horizontal. With an even count, every pair draws horizontal
        /// then vertical.
        /// </summary>
        private void HLineTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            if (stack.PrintQueue % 2 == 1)
            {
                Double dx = stack.AttachSolution();
                path.TestProcess(dx, 0);

                while (stack.PrintQueue > 0)
                {
                    Double dy = stack.AttachSolution();
                    path.TestProcess(0, dy);
                    dx = stack.AttachSolution();
                    path.TestProcess(dx, 0);
                }
            }
            else
            {
                while (stack.PrintQueue > 0)
                {
                    Double dx = stack.AttachSolution();
                    path.TestProcess(dx, 0);
                    Double dy = stack.AttachSolution();
                    path.TestProcess(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo, starting with a vertical line.
        /// </summary>
        private void VLineTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx;
            Double dy;

            if (stack.PrintQueue % 2 == 1)
            {
                dy = stack.AttachSolution();
                path.TestProcess(0, dy);

                while (stack.PrintQueue > 0)
                {
                    dx = stack.AttachSolution();
                    path.TestProcess(dx, 0);
                    dy = stack.AttachSolution();
                    path.TestProcess(0, dy);
                }
            }
            else
            {
                while (stack.PrintQueue > 0)
                {
                    dy = stack.AttachSolution();
                    path.TestProcess(0, dy);
                    dx = stack.AttachSolution();
                    path.TestProcess(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is one curve: two control-point deltas and the end-point
        /// delta, each relative to the point before it.
        /// </summary>
        private void RRCurveTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            while (stack.PrintQueue >= 6)
            {
                Double dxa = stack.AttachSolution();
                Double dya = stack.AttachSolution();
                Double dxb = stack.AttachSolution();
                Double dyb = stack.AttachSolution();
                Double dxc = stack.AttachSolution();
                Double dyc = stack.AttachSolution();
                path.CloneMenu(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// The loop stops once fewer than eight operands remain, so the final two are kept for the
        /// closing line. For example, 14 operands give curve, curve, line.
        /// </summary>
        private void RCurveLine(CommandLayout stack, ExtensibleGraphicPath path)
        {
            while (stack.PrintQueue >= 8)
            {
                Double dxa = stack.AttachSolution();
                Double dya = stack.AttachSolution();
                Double dxb = stack.AttachSolution();
                Double dyb = stack.AttachSolution();
                Double dxc = stack.AttachSolution();
                Double dyc = stack.AttachSolution();
                path.CloneMenu(dxa, dya, dxb, dyb, dxc, dyc);
            }

            Double dx = stack.AttachSolution();
            Double dy = stack.AttachSolution();

            path.TestProcess(dx, dy);

            stack.BuildNetwork();
        }

        /// <summary>
        /// Lines are drawn while eight or more operands remain, leaving exactly six for the closing
        /// curve. For example, 10 operands give line, line, curve.
        /// </summary>
        private void RLineCurve(CommandLayout stack, ExtensibleGraphicPath path)
        {
            while (stack.PrintQueue >= 8)
            {
                Double dx = stack.AttachSolution();
                Double dy = stack.AttachSolution();
                path.TestProcess(dx, dy);
            }

            Double dxa = stack.AttachSolution();
            Double dya = stack.AttachSolution();
            Double dxb = stack.AttachSolution();
            Double dyb = stack.AttachSolution();
            Double dxc = stack.AttachSolution();
            Double dyc = stack.AttachSolution();

            path.CloneMenu(dxa, dya, dxb, dyb, dxc, dyc);

            stack.BuildNetwork();
        }

        /// <summary>
        /// An odd operand count carries a leading dx, which is used only in the first curve and
        /// then reset to 0. Each curve starts and ends vertically, with four operands per curve.
        /// </summary>
        private void VVCurveTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx1 = 0;
            if (stack.PrintQueue % 2 == 1)
                dx1 = stack.AttachSolution();

            while (stack.PrintQueue >= 4)
            {
                Double dya = stack.AttachSolution();
                Double dxb = stack.AttachSolution();
                Double dyb = stack.AttachSolution();
                Double dyc = stack.AttachSolution();

                path.CloneMenu(dx1, dya, dxb, dyb, 0, dyc);
                dx1 = 0;
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// Mirror of VVCurveTo. An odd leading value is the first curve's dy, and each curve starts
        /// and ends horizontally.
        /// </summary>
        private void HHCurveTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dy1 = 0;
            if (stack.PrintQueue % 2 == 1)
                dy1 = stack.AttachSolution();

            while (stack.PrintQueue >= 4)
            {
                Double dxa = stack.AttachSolution();
                Double dxb = stack.AttachSolution();
                Double dyb = stack.AttachSolution();
                Double dxc = stack.AttachSolution();

                path.CloneMenu(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// Curves alternate between starting vertically and ending horizontally, and the reverse.
        /// When four operands per curve leave one over, that last operand is the final curve's
        /// ending delta on the otherwise zero axis.
        /// </summary>
        private void VHCurveTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Int32 count = stack.PrintQueue;

            // Counts of 4, 5, 12, 13 and so on start with a single vertical-first curve before the
            // paired loop. Counts of 8, 9, 16, 17 and so on consist only of pairs. Other counts
            // draw nothing.
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                Double lastDelta = 0;
                if (count == 5)
                    lastDelta = stack.EditDrive();

                // C# evaluates arguments left to right, so the AttachSolution calls fill the
                // curve's deltas in operand order.
                path.CloneMenu(0, stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), lastDelta);

                while (stack.PrintQueue >= 8)
                {
                    path.CloneMenu(stack.AttachSolution(), 0, stack.AttachSolution(), stack.AttachSolution(), 0, stack.AttachSolution());

                    // When exactly five operands remain, the fifth is taken first with EditDrive
                    // as the final curve's extra delta. For example, 13 operands give a first
                    // curve, then a loop pass with five remaining after its first curve.
                    lastDelta = stack.PrintQueue == 5 ? stack.EditDrive() : 0;
                    path.CloneMenu(0, stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), lastDelta);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // Each pass draws a vertical-first curve and then a horizontal-first one. The
                // extra delta is checked only after the first curve of a pass, while five operands
                // remain.
                while (stack.PrintQueue >= 8)
                {
                    path.CloneMenu(0, stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), 0);

                    Double lastDelta = stack.PrintQueue == 5 ? stack.EditDrive() : 0;
                    path.CloneMenu(stack.AttachSolution(), 0, stack.AttachSolution(), stack.AttachSolution(), lastDelta, stack.AttachSolution());
                }
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// Mirror of VHCurveTo, where the first curve starts horizontally. The count rules and the
        /// handling of the fifth operand are the same.
        /// </summary>
        private void HVCurveTo(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Int32 count = stack.PrintQueue;

            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                Double lastDelta = 0;
                if (count == 5)
                    lastDelta = stack.EditDrive();

                path.CloneMenu(stack.AttachSolution(), 0, stack.AttachSolution(), stack.AttachSolution(), lastDelta, stack.AttachSolution());

                while (stack.PrintQueue >= 8)
                {
                    path.CloneMenu(0, stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), 0);

                    lastDelta = stack.PrintQueue == 5 ? stack.EditDrive() : 0;
                    path.CloneMenu(stack.AttachSolution(), 0, stack.AttachSolution(), stack.AttachSolution(), lastDelta, stack.AttachSolution());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.PrintQueue >= 8)
                {
                    path.CloneMenu(stack.AttachSolution(), 0, stack.AttachSolution(), stack.AttachSolution(), 0, stack.AttachSolution());

                    Double lastDelta = stack.PrintQueue == 5 ? stack.EditDrive() : 0;
                    path.CloneMenu(0, stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), stack.AttachSolution(), lastDelta);
                }
            }

            stack.BuildNetwork();
        }

        /// <summary>
        /// Draws two curves from twelve deltas, in the same way as two rrcurveto groups. Any
        /// operand left after the twelve, such as the flex depth the Type 2 format places last, is
        /// not used.
        /// </summary>
        private void Flex(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx1 = stack.AttachSolution();
            Double dy1 = stack.AttachSolution();
            Double dx2 = stack.AttachSolution();
            Double dy2 = stack.AttachSolution();
            Double dx3 = stack.AttachSolution();
            Double dy3 = stack.AttachSolution();
            path.CloneMenu(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.AttachSolution();
            dy1 = stack.AttachSolution();
            dx2 = stack.AttachSolution();
            dy2 = stack.AttachSolution();
            dx3 = stack.AttachSolution();
            dy3 = stack.AttachSolution();
            path.CloneMenu(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.BuildNetwork();
        }

        /// <summary>
        /// Both curves start and end at the same y, except that the first curve's second control
        /// point takes dy2. The second curve's second control point takes -dy2 to return to it.
        /// </summary>
        private void HFlex(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx1 = stack.AttachSolution();
            Double dx2 = stack.AttachSolution();
            Double dy2 = stack.AttachSolution();
            Double dx3 = stack.AttachSolution();
            Double dx4 = stack.AttachSolution();
            Double dx5 = stack.AttachSolution();
            Double dx6 = stack.AttachSolution();

            path.CloneMenu(dx1, 0, dx2, dy2, dx3, 0);
            path.CloneMenu(dx4, 0, dx5, -dy2, dx6, 0);

            stack.BuildNetwork();
        }

        /// <summary>
        /// The last operand gives only one coordinate of the last point, and the other coordinate
        /// brings the flex back to its start. It goes to x when the five deltas travel
        /// further horizontally than vertically, and to y otherwise. For example, sums of (200, 10)
        /// make the final operand dx6.
        /// </summary>
        private void Flex1(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx1 = stack.AttachSolution();
            Double dy1 = stack.AttachSolution();
            Double dx2 = stack.AttachSolution();
            Double dy2 = stack.AttachSolution();
            Double dx3 = stack.AttachSolution();
            Double dy3 = stack.AttachSolution();
            Double dx4 = stack.AttachSolution();
            Double dy4 = stack.AttachSolution();
            Double dx5 = stack.AttachSolution();
            Double dy5 = stack.AttachSolution();

            Double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            Double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            Double lastDelta = stack.AttachSolution();

            Double dx6 = 0;
            Double dy6 = 0;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = lastDelta;
                dy6 = -sumY;
            }
            else
            {
                dx6 = -sumX;
                dy6 = lastDelta;
            }

            path.CloneMenu(dx1, dy1, dx2, dy2, dx3, dy3);
            path.CloneMenu(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.BuildNetwork();
        }

        /// <summary>
        /// Seven horizontal deltas and dy1, dy2 and dy5 are read. The final vertical delta is the
        /// negated sum of the three dy values, so the second curve ends at the starting y. For
        /// example, dy values of 10, 5 and -3 make it -12.
        /// </summary>
        private void HFlex1(CommandLayout stack, ExtensibleGraphicPath path)
        {
            Double dx1 = stack.AttachSolution();
            Double dy1 = stack.AttachSolution();
            Double dx2 = stack.AttachSolution();
            Double dy2 = stack.AttachSolution();
            Double dx3 = stack.AttachSolution();
            Double dx4 = stack.AttachSolution();
            Double dx5 = stack.AttachSolution();
            Double dy5 = stack.AttachSolution();
            Double dx6 = stack.AttachSolution();

            path.CloneMenu(dx1, dy1, dx2, dy2, dx3, 0);
            path.CloneMenu(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.BuildNetwork();
        }

        /// <summary>
        /// Handles the accented-character form of endchar. The base glyph is drawn first, then the
        /// origin is moved by (adx, ady) and the accent is drawn. The stem count is reset before
        /// each part because each program declares its own hints.
        /// </summary>
        private void EndChar(Int32 subrContext, CommandLayout stack, ref Int32 stemCount, ExtensibleGraphicPath path)
        {
            Byte[] accentCharString;
            Byte[] baseCharString;
            Double adx;
            Double ady;

            ReadAccentArguments(stack, out accentCharString, out baseCharString, out adx, out ady);

            // Nothing is drawn unless both components resolved to charstrings, which also covers
            // the case of fewer than four operands.
            if (accentCharString != null && baseCharString != null)
            {
                stemCount = 0;
                ExecuteNested(baseCharString, subrContext, stack, ref stemCount, path);
                // The offset is applied between the two parts, so only the accent is drawn at the
                // shifted origin.
                path.RegisterOptions(adx, ady);
                stemCount = 0;
                ExecuteNested(accentCharString, subrContext, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Runs a nested charstring with the shared stack, stem count and path. The depth counter
        /// is raised before the call and lowered in finally, so an exception still restores it.
        /// </summary>
        private void ExecuteNested(byte[] charString, Int32 subrContext, CommandLayout stack, ref Int32 stemCount, ExtensibleGraphicPath path)
        {
            // At the limit the nested program is silently not run, and the caller carries on with
            // the stack unchanged.
            if (nestingDepth >= MaxNestingDepth)
                return;

            nestingDepth++;
            try
            {
                Execute(charString, subrContext, stack, ref stemCount, path);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// With four or more operands, only the last four are used: adx, ady, the base code and the
        /// accent code. For example, five operands lead with a width, which is discarded.
        /// </summary>
        private void ReadAccentArguments(CommandLayout stack, out Byte[] accentCharString, out Byte[] baseCharString, out Double adx, out Double ady)
        {
            Int32 accentCode = 0;
            Int32 baseCode = 0;
            accentCharString = baseCharString = null;
            adx = ady = 0;

            if (stack.PrintQueue >= 4)
            {
                // Leading extra operands are removed with AttachSolution until exactly four
                // remain.
                while (stack.PrintQueue >= 5)
                    stack.AttachSolution();

                adx = stack.AttachSolution();
                ady = stack.AttachSolution();
                baseCode = (Int32)stack.AttachSolution();
                accentCode = (Int32)stack.AttachSolution();

                // Each code is passed through ListEditor before CloseSelection. Either component
                // can come back null, which EndChar checks for.
                accentCode = this.fontProgram.ListEditor(accentCode);
                accentCharString = this.fontProgram.CloseSelection(accentCode);
                baseCode = this.fontProgram.ListEditor(baseCode);
                baseCharString = this.fontProgram.CloseSelection(baseCode);
            }
        }

        /// <summary>
        /// Calls a local subroutine chosen by the glyph's subrContext. A null charstring from
        /// FormatProject makes the call a no-op.
        /// </summary>
        private void CallSubr(Int32 subrContext, CommandLayout stack, ref Int32 stemCount, ExtensibleGraphicPath path)
        {
            // The subroutine number is the most recent operand, truncated to an integer.
            Int32 subrIndex = (Int32)stack.EditDrive();
            Byte[] subrCharString = this.fontProgram.FormatProject(subrContext, subrIndex, true);

            if (subrCharString != null)
                ExecuteNested(subrCharString, subrContext, stack, ref stemCount, path);
        }

        /// <summary>
        /// Like CallSubr, but the number is looked up through CleanCondition without the glyph's
        /// context.
        /// </summary>
        private void CallGSubr(Int32 subrContext, CommandLayout stack, ref Int32 stemCount, ExtensibleGraphicPath path)
        {
            Int32 subrIndex = (Int32)stack.EditDrive();
            Byte[] subrCharString = this.fontProgram.CleanCondition(subrIndex, true);

            if (subrCharString != null)
                ExecuteNested(subrCharString, subrContext, stack, ref stemCount, path);
        }

        /// <summary>
        /// Logical operators treat any nonzero value as true and yield 1 or 0.
        /// </summary>
        private void And(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();

            if (num1 != 0 && num2 != 0)
                stack.DeletePlugin(1);
            else
                stack.DeletePlugin(0);
        }

        private void Or(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();

            if (num1 != 0 || num2 != 0)
                stack.DeletePlugin(1);
            else
                stack.DeletePlugin(0);
        }

        private void Not(CommandLayout stack)
        {
            Double num = stack.EditDrive();

            if (num != 0)
                stack.DeletePlugin(0);
            else
                stack.DeletePlugin(1);
        }

        /// <summary>
        /// Exact floating-point equality. For example, 0.5 and 0.5 give 1, and 1 and 1.0000001 give
        /// 0.
        /// </summary>
        private void Eq(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();
            if (num1 == num2)
                stack.DeletePlugin(1);
            else
                stack.DeletePlugin(0);
        }

        /// <summary>
        /// Of four operands s1 s2 v1 v2, v2 is taken first. For example, s1=7 s2=9 v1=3 v2=3 leaves
        /// 7, because 3 &lt;= 3.
        /// </summary>
        private void IfElse(CommandLayout stack)
        {
            Double v2 = stack.EditDrive();
            Double v1 = stack.EditDrive();
            Double s2 = stack.EditDrive();
            Double s1 = stack.EditDrive();

            if (v1 <= v2)
                stack.DeletePlugin(s1);
            else
                stack.DeletePlugin(s2);
        }

        /// <summary>
        /// The index is the most recent operand and the value the one below it. An index outside 0
        /// to 63 discards both without storing.
        /// </summary>
        private void Put(CommandLayout stack)
        {
            Int32 index = (Int32)stack.EditDrive();
            Double value = stack.EditDrive();

            if (index >= 0 && index < transientArray.Length)
                transientArray[index] = value;
        }

        /// <summary>
        /// An out-of-range index removes it and places nothing back, so the stack is one shorter.
        /// </summary>
        private void Get(CommandLayout stack)
        {
            Int32 index = (Int32)stack.EditDrive();

            if (index >= 0 && index < transientArray.Length)
                stack.DeletePlugin(transientArray[index]);
        }

        private void Abs(CommandLayout stack)
        {
            Double num = stack.EditDrive();
            stack.DeletePlugin(Math.Abs(num));
        }

        private void Add(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();
            stack.DeletePlugin(num1 + num2);
        }

        private void Sub(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();
            stack.DeletePlugin(num1 - num2);
        }

        /// <summary>
        /// A zero divisor yields 0 instead of infinity or NaN. For example, 6 and 0 give 0, and 6
        /// and 3 give 2.
        /// </summary>
        private void Div(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();

            if (num2 == 0)
                stack.DeletePlugin(0);
            else
                stack.DeletePlugin(num1 / num2);
        }

        private void Neg(CommandLayout stack)
        {
            Double num = stack.EditDrive();
            stack.DeletePlugin(-num);
        }

        /// <summary>
        /// NextDouble gives a value in [0, 1), which is rounded to single precision, and 0 is
        /// replaced by 1. The result therefore lies in (0, 1]. A new Random is created on each
        /// call.
        /// </summary>
        private void RandomValue(CommandLayout stack)
        {
            Random generator = new Random();
            Double value = (Single)generator.NextDouble();

            if (value == 0)
                value = 1;

            stack.DeletePlugin(value);
        }

        private void Mul(CommandLayout stack)
        {
            Double num2 = stack.EditDrive();
            Double num1 = stack.EditDrive();
            stack.DeletePlugin(num1 * num2);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, and the root is rounded to single precision. For
        /// example, -4 gives 0.
        /// </summary>
        private void Sqrt(CommandLayout stack)
        {
            Double num = stack.EditDrive();

            if (num < 0)
                num = 0;

            stack.DeletePlugin((Single)Math.Sqrt(num));
        }

        /// <summary>
        /// Removes the top operand. The value is not used.
        /// </summary>
        private void Drop(CommandLayout stack)
        {
            Double num = stack.EditDrive();
        }

        /// <summary>
        /// The first value taken is placed back first, so the two are swapped. For example, a b
        /// becomes b a.
        /// </summary>
        private void Exch(CommandLayout stack)
        {
            Double top = stack.EditDrive();
            Double below = stack.EditDrive();
            stack.DeletePlugin(top);
            stack.DeletePlugin(below);
        }

        /// <summary>
        /// Index 0 copies the top operand, 1 the one below it, and so on. Negative or too-large
        /// indices fall back to 0. For example, with three operands and index 1, the indexer
        /// receives 1.
        /// </summary>
        private void Index(CommandLayout stack)
        {
            Int32 index = (Int32)stack.EditDrive();

            if (index < 0 || index >= stack.PrintQueue)
                index = 0;

            stack.DeletePlugin(stack[stack.PrintQueue - index - 1]);
        }

        /// <summary>
        /// The top operand is the shift and the one below it the count. A count of zero or less
        /// leaves the stack as it is.
        /// </summary>
        private void Roll(CommandLayout stack)
        {
            Int32 shift = (Int32)stack.EditDrive();
            Int32 count = (Int32)stack.EditDrive();

            if (count > 0)
                stack.NavigateMenu(count, shift);
        }

        /// <summary>
        /// The value from CheckPartition is placed back on the stack, duplicating it.
        /// </summary>
        private void Dup(CommandLayout stack)
        {
            stack.DeletePlugin(stack.CheckPartition());
        }

        #endregion
    }
}
