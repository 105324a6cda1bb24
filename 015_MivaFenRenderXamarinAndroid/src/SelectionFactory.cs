/*
 * Interprets a glyph's charstring, in the Type 2 byte encoding, into outline commands on an
 * ExtensibleGraphicPath and wraps the result in a GlyphDefinition. PublishWindow maps the symbol,
 * fetches its bytes from the AssemblyContext, creates a fresh operand stack and stem count, and
 * runs ExecuteCharstring. That single loop decodes operand bytes onto the stack and hands each
 * operator to a helper. Path helpers take their operands, emit relative moves, lines and curves,
 * and clear the stack; hint helpers only count stems so mask bytes can be skipped. Subroutine and
 * accented-component calls re-enter ExecuteCharstring with the same stack and stem count, bounded
 * by nestingDepth, before the font matrix is applied to the path.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using System;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    #region Selection factory class.

    /// <summary>
    /// Each instance is bound to one font, and the transient array and nesting depth are instance
    /// fields. Concurrent calls on one instance would share them, and values stored by put remain
    /// readable by later glyphs run on the same instance.
    /// </summary>
    internal class SelectionFactory
    {
        /// <summary>Initializes new instance of <see cref="SelectionFactory"/> class.</summary>
        internal SelectionFactory(AssemblyContext font)
        {
            this.font = font;
            buffer = new byte[32];
            // Sixty-four slots back the put and get operators; indices outside 0..63 are ignored
            // by both.
            transientArray = new double[64];
        }

        /// <summary>Executes Type1 font charstring and retrieves charstring builder commands.</summary>
        /// <param name="symbol"> Character to execute.</param>
        /// <param name="path"> Character path.</param>
        /// <returns> Returns a <see cref="GlyphDefinition"/> containing executed character.</returns>
        internal GlyphDefinition PublishWindow(int symbol, ExtensibleGraphicPath path)
        {
            // Returned unchanged whenever the symbol is rejected or no charstring is found, so
            // callers then get a definition whose DetachAction is empty.
            var glyphDefinition = new GlyphDefinition();

            // When both conditions hold, a nonzero symbol is translated through
            // PrintForm.JoinAction, and a translated value of 0 ends with an empty glyph; symbol 0
            // passes through untranslated. Otherwise the symbol is only range-checked against
            // DisposeTextFile.
            if (font.QuoteAspect.nextLock != 0xFFFF && font.PrintForm.captionPosition is not null)
            {
                if (symbol != 0)
                {
                    symbol = font.PrintForm.JoinAction((ushort)symbol);
                    if (symbol == 0)
                    {
                        return glyphDefinition;
                    }
                }
            }
            else if (symbol >= font.DisposeTextFile)
            {
                // A symbol at or past DisposeTextFile is rejected before any lookup, so the caller
                // gets an empty definition rather than an exception.
                return glyphDefinition;
            }

            var charstring = font.DeleteClient(symbol);
            if (charstring is not null)
            {
                // This value is passed unchanged through every nested call and reaches
                // NavigateClient whenever a local subroutine is called.
                var charstringIndex = font.LoadBuilder(symbol);
                // cp is the running stem count, shared by reference with the hint operators and
                // all subroutine calls; it starts at zero for each glyph.
                var cp = 0;
                // A new operand stack per glyph keeps operands left over from one glyph out of the
                // next.
                var memoryTree = new MemoryTree();
                path.EnableActivator();

                try
                {
                    ExecuteCharstring(charstring, charstringIndex, memoryTree, ref cp, path);

                    // The matrix starts as QuoteAspect.urlLength. If RemoveFile's first entry
                    // carries its own urlLength, that matrix is either multiplied onto a new
                    // PdfMatrix built from the font matrix, when parentMessage is set, or used in
                    // its place.
                    PdfMatrix fontMatrix = font.QuoteAspect.urlLength;
                    if (font.RemoveFile is not null)
                    {
                        if (font.RemoveFile.Count > 0)
                        {
                            var subrsFontMatrix = font.RemoveFile[0];
                            if (subrsFontMatrix is not null && subrsFontMatrix.urlLength is not null)
                            {
                                if (font.QuoteAspect.parentMessage)
                                {
                                    // Multiply is called on a new PdfMatrix rather than on
                                    // QuoteAspect.urlLength itself, so the font-level object is
                                    // not the receiver of the multiplication.
                                    fontMatrix = new PdfMatrix(fontMatrix);
                                    fontMatrix.Multiply(subrsFontMatrix.urlLength);
                                }
                                else
                                {
                                    fontMatrix = subrsFontMatrix.urlLength;
                                }
                            }
                        }
                    }

                    // The matrix is applied only after the whole charstring has run, so the
                    // outline is built in charstring units and transformed in one step.
                    var charMatrix = new PdfMatrix(fontMatrix);
                    path.TestToolbar(charMatrix);
                    // Reached only when execution and transformation finish without throwing; on
                    // any exception the catch below leaves DetachAction empty.
                    glyphDefinition.DetachAction.Add(path.AddMemory());
                }
                catch
                {
                    // Consume any type 1 exceptions to avoid exception generation.
                }
            }

            return glyphDefinition;
        }

        /// <summary> Tries to execute type 1 charstring commands.</summary>
        /// <param name="commandData"> Array containg char string commands to execute.</param>
        /// <param name="index"> Character index position inside character string index array.</param>
        /// <param name="stack"> Charstring interpreter stack.</param>
        /// <param name="stemCount"> Number of stem hints declared so far.</param>
        /// <param name="path"> Path where to build glyph outlines.</param>
        private void ExecuteCharstring(byte[] commandData, int index, MemoryTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // first stays true until a width-aware operator finds an extra leading operand and
            // takes it as the advance width; hstem, vstem, the three move operators and the mask
            // operators consult it.
            var first = true;
            var command = 0;
            double operand;

            // Each byte either introduces an operand or is an operator. Multi-byte forms advance
            // cmdIndex past the extra bytes they read, so the loop increment lands on the next
            // token.
            for (var cmdIndex = 0; cmdIndex < commandData.Length; cmdIndex++)
            {
                command = commandData[cmdIndex];

                // Single-byte operand: byte 139 encodes 0, byte 32 encodes -107 and byte 246
                // encodes 107.
                if (command >= 32 && command <= 246)
                {
                    // Number between -107 and 107
                    operand = command - 139;
                    stack.OpenMenuItem(operand);
                    continue;
                }
                else if (command >= 247 && command <= 250)
                {
                    // Number between 108 and 1131
                    var typeIndex = commandData[cmdIndex + 1];
                    // Example: bytes 248, 10 give (1 * 256) + 10 + 108 = 374, and bytes 250, 255
                    // give the maximum, 1131.
                    operand = ((command - 247) * 256) + typeIndex + 108;
                    stack.OpenMenuItem(operand);
                    cmdIndex++;
                    continue;
                }
                else if (command >= 251 && command <= 254)
                {
                    // Number between -1131 and -108
                    var typeIndex = commandData[cmdIndex + 1];
                    // Example: bytes 252, 10 give -256 - 10 - 108 = -374, and bytes 254, 255 give
                    // the minimum, -1131.
                    operand = -((command - 251) * 256) - typeIndex - 108;
                    stack.OpenMenuItem(operand);
                    cmdIndex++;
                    continue;
                }

                // Bytes 0 to 31 are operators, except 28, which introduces a 16-bit operand.
                // Reserved and unlisted codes leave the stack untouched, so their operands stay
                // for the next operator.
                switch (command)
                {
                    case 2:
                    case 9:
                    case 11:
                    case 13:
                    case 15:
                    case 16:
                    case 17:
                        // Reserved
                        break;
                    case 31:
                        HVCurveTo(stack, path);
                        break;
                    case 1:
                        HStem(stack, ref stemCount, ref first);
                        break;
                    case 3:
                        VStem(stack, ref stemCount, ref first);
                        break;
                    case 4:
                        VMoveTo(stack, path, ref first);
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
                    case 10:
                        // The glyph's index travels with the call so that local subroutines
                        // resolve against the same glyph.
                        CallSubr(index, stack, ref stemCount, path);
                        break;
                    case 14:
                        EndChar(index, stack, ref stemCount, path);
                        break;
                    case 28:
                        // Big-endian signed 16-bit operand: bytes 0xFF, 0xFE give (short)0xFFFE =
                        // -2. The two data bytes are skipped here, and the loop increment skips
                        // the 28 itself.
                        operand = (short)((commandData[cmdIndex + 1] << 8) + commandData[cmdIndex + 2]);
                        stack.OpenMenuItem(operand);
                        cmdIndex += 2;
                        break;
                    case 255:
                        // Byte 255 introduces a 16.16 fixed-point value made of a signed integer
                        // part and an unsigned fraction over 65536. Bytes 0x00 0x01 0x80 0x00 give
                        // 1 + 32768 / 65536 = 1.5; the fraction is computed in float precision.
                        var integer = (short)((commandData[cmdIndex + 1] << 8) + commandData[cmdIndex + 2]);
                        var decimals = (commandData[cmdIndex + 3] << 8) + commandData[cmdIndex + 4];
                        operand = integer + (decimals / 65536f);
                        stack.OpenMenuItem(operand);
                        cmdIndex += 4;
                        break;
                    case 12:
                        // Escape operator: the following byte selects the two-byte operator.
                        // Unknown selectors do nothing but are still skipped by the increment
                        // below.
                        switch (commandData[cmdIndex + 1])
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
                                RandomNumber(stack);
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
                            default:
                                break;
                        }
                        // Consumes the selector byte so that it is not decoded again as an operand
                        // or an operator.
                        cmdIndex++;
                        break;
                    case 18:
                        HStem(stack, ref stemCount, ref first);
                        break;
                    case 19:
                        // The returned byte count skips the mask data that follows the operator;
                        // without it those bytes would be decoded as operands and operators.
                        cmdIndex += HintMask(stack, ref stemCount, ref first);
                        break;
                    case 20:
                        cmdIndex += CntrMask(stack, ref stemCount, ref first);
                        break;
                    case 21:
                        RMoveTo(stack, path, ref first);
                        break;
                    case 22:
                        HMoveTo(stack, path, ref first);
                        break;
                    case 23:
                        VStem(stack, ref stemCount, ref first);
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
                    case 29:
                        CallGSubr(index, stack, ref stemCount, path);
                        break;
                    case 30:
                        VHCurveTo(stack, path);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// An odd operand count at the first width-aware operator means the first operand is the
        /// advance width, which is taken and discarded. The rest are removed two at a time, each
        /// pair adding one to stemCount; only the count is kept, and no hint is stored. Example:
        /// five operands on the first call give a width and two stems.
        /// </summary>
        private void HStem(MemoryTree stack, ref int stemCount, ref bool first)
        {
            if (first && stack.JoinAction % 2 == 1)
            {
                var width = stack.TestToolbar();
                first = false;
            }

            while (stack.JoinAction > 0)
            {
                stemCount++;
                var dx = stack.SelectImage();
                var dy = stack.SelectImage();
            }
        }

        /// <summary>
        /// Same bookkeeping as HStem. Vertical and horizontal stems are counted together because
        /// stemCount alone sizes the masks read by HintMask and CntrMask.
        /// </summary>
        private void VStem(MemoryTree stack, ref int stemCount, ref bool first)
        {
            if (first && stack.JoinAction % 2 == 1)
            {
                var width = stack.TestToolbar();
                first = false;
            }

            while (stack.JoinAction > 0)
            {
                stemCount++;
                var dx = stack.SelectImage();
                var dy = stack.SelectImage();
            }
        }

        /// <summary>
        /// Operands still on the stack are implicit vertical stems and are counted through VStem
        /// before the mask size is derived. The mask holds one bit per stem, rounded up to whole
        /// bytes: 9 stems give ((9 - 1) / 8) + 1 = 2 bytes, 8 stems give 1, and 0 stems give 0.
        /// </summary>
        private int HintMask(MemoryTree stack, ref int stemCount, ref bool first)
        {
            var consumed = 0;

            if (stack.JoinAction > 0)
            {
                VStem(stack, ref stemCount, ref first);
            }
            if (stemCount > 0)
            {
                consumed = ((stemCount - 1) / 8) + 1;
            }

            stack.ShowForm();
            return consumed;
        }

        /// <summary>
        /// Computes the same byte count as HintMask, with the same implicit-vstem handling; the
        /// counter mask bits themselves are skipped, not read.
        /// </summary>
        private int CntrMask(MemoryTree stack, ref int stemCount, ref bool first)
        {
            var consumed = 0;

            if (stack.JoinAction > 0)
            {
                VStem(stack, ref stemCount, ref first);
            }

            if (stemCount > 0)
            {
                consumed = ((stemCount - 1) / 8) + 1;
            }

            stack.ShowForm();
            return consumed;
        }

        /// <summary>
        /// With three operands at the first width-aware operator, the first is the width and the
        /// next two are the relative move. Any further operands are removed when the stack is
        /// cleared.
        /// </summary>
        private void RMoveTo(MemoryTree stack, ExtensibleGraphicPath path, ref bool first)
        {
            if (first)
            {
                if (stack.JoinAction % 2 == 1)
                {
                    var width = stack.TestToolbar();
                    first = false;
                }
            }

            var dx = stack.TestToolbar();
            var dy = stack.TestToolbar();
            path.CleanNetwork(dx, dy);
            stack.ShowForm();
        }

        /// <summary>
        /// hmoveto normally takes one operand, so here an even count signals a leading width,
        /// unlike the odd test in RMoveTo.
        /// </summary>
        private void HMoveTo(MemoryTree stack, ExtensibleGraphicPath path, ref bool first)
        {
            if (first)
            {
                if (stack.JoinAction % 2 == 0)
                {
                    var width = stack.TestToolbar();
                    first = false;
                }
            }

            var dx = stack.TestToolbar();
            path.CleanNetwork(dx, 0);
            stack.ShowForm();
        }

        /// <summary>
        /// Vertical counterpart of HMoveTo: an even count at the first width-aware operator means a
        /// width precedes the single dy.
        /// </summary>
        private void VMoveTo(MemoryTree stack, ExtensibleGraphicPath path, ref bool first)
        {
            if (first)
            {
                if (stack.JoinAction % 2 == 0)
                {
                    var height = stack.TestToolbar();
                    first = false;
                }
            }

            var dy = stack.TestToolbar();
            path.CleanNetwork(0, dy);
            stack.ShowForm();
        }

        /// <summary>
        /// Draws one relative line for each remaining pair; a single leftover operand is dropped
        /// when the stack is cleared.
        /// </summary>
        private void RLineTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            while (stack.JoinAction >= 2)
            {
                var dxa = stack.TestToolbar();
                var dya = stack.TestToolbar();
                path.EnableDatabase(dxa, dya);
            }

            stack.ShowForm();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. An odd count starts with a lone
        /// horizontal line and then takes vertical-horizontal pairs; an even count takes
        /// horizontal-vertical pairs. Example: operands 10 20 30 give lines (10, 0), (0, 20) and
        /// (30, 0).
        /// </summary>
        private void HLineTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            if (stack.JoinAction % 2 == 1)
            {
                var dx = stack.TestToolbar();
                path.EnableDatabase(dx, 0);
                double dy;

                while (stack.JoinAction > 0)
                {
                    dy = stack.TestToolbar();
                    path.EnableDatabase(0, dy);
                    dx = stack.TestToolbar();
                    path.EnableDatabase(dx, 0);
                }
            }
            else
            {
                while (stack.JoinAction > 0)
                {
                    var dx = stack.TestToolbar();
                    path.EnableDatabase(dx, 0);

                    var dy = stack.TestToolbar();
                    path.EnableDatabase(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo that starts vertically. Example: operands 10 20 give lines (0, 10) and
        /// then (20, 0).
        /// </summary>
        private void VLineTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            if (stack.JoinAction % 2 == 1)
            {
                var dy = stack.TestToolbar();
                path.EnableDatabase(0, dy);
                double dx;

                while (stack.JoinAction > 0)
                {
                    dx = stack.TestToolbar();
                    path.EnableDatabase(dx, 0);
                    dy = stack.TestToolbar();
                    path.EnableDatabase(0, dy);
                }
            }
            else
            {
                while (stack.JoinAction > 0)
                {
                    var dy = stack.TestToolbar();
                    path.EnableDatabase(0, dy);
                    var dx = stack.TestToolbar();
                    path.EnableDatabase(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is one rrcurveto segment, made of three successive offset
        /// pairs. Fewer than six leftover operands are discarded by the clear.
        /// </summary>
        private void RRCurveTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            while (stack.JoinAction >= 6)
            {
                var dxa = stack.TestToolbar();
                var dya = stack.TestToolbar();
                var dxb = stack.TestToolbar();
                var dyb = stack.TestToolbar();
                var dxc = stack.TestToolbar();
                var dyc = stack.TestToolbar();
                path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            }
            stack.ShowForm();
        }

        /// <summary>
        /// Curves are drawn while at least eight operands remain, which keeps the final two for the
        /// closing line. Example: 8 operands give one curve and a line, and 14 give two curves and
        /// a line.
        /// </summary>
        private void RCurveLine(MemoryTree stack, ExtensibleGraphicPath path)
        {
            while (stack.JoinAction >= 8)
            {
                var dxa = stack.TestToolbar();
                var dya = stack.TestToolbar();
                var dxb = stack.TestToolbar();
                var dyb = stack.TestToolbar();
                var dxc = stack.TestToolbar();
                var dyc = stack.TestToolbar();
                path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            }

            var dx = stack.TestToolbar();
            var dy = stack.TestToolbar();
            path.EnableDatabase(dx, dy);
            stack.ShowForm();
        }

        /// <summary>
        /// Lines are drawn while at least eight operands remain, leaving six for the final curve.
        /// Example: 10 operands give two lines and then one curve.
        /// </summary>
        private void RLineCurve(MemoryTree stack, ExtensibleGraphicPath path)
        {
            while (stack.JoinAction >= 8)
            {
                var dx = stack.TestToolbar();
                var dy = stack.TestToolbar();
                path.EnableDatabase(dx, dy);
            }

            var dxa = stack.TestToolbar();
            var dya = stack.TestToolbar();
            var dxb = stack.TestToolbar();
            var dyb = stack.TestToolbar();
            var dxc = stack.TestToolbar();
            var dyc = stack.TestToolbar();
            path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            stack.ShowForm();
        }

        /// <summary>
        /// An odd count carries a leading dx that applies to the first curve only and is reset to 0
        /// afterwards. In each group of four, the last value is passed as the sixth argument, so
        /// every curve ends with no horizontal movement after its second control point.
        /// </summary>
        private void VVCurveTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var dx = 0d;

            if (stack.JoinAction % 2 == 1)
            {
                dx = stack.TestToolbar();
            }

            while (stack.JoinAction >= 4)
            {
                var dya = stack.TestToolbar();
                var dxb = stack.TestToolbar();
                var dyb = stack.TestToolbar();
                var dxc = stack.TestToolbar();
                path.ExtractConnection(dx, dya, dxb, dyb, 0, dxc);
                dx = 0d;
            }

            stack.ShowForm();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo. An optional leading dy bends only the first curve,
        /// and the fourth value of each group is the horizontal end offset, so each curve ends
        /// level with its second control point.
        /// </summary>
        private void HHCurveTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var dy = 0d;
            if (stack.JoinAction % 2 == 1)
            {
                dy = stack.TestToolbar();
            }

            while (stack.JoinAction >= 4)
            {
                var dxa = stack.TestToolbar();
                var dxb = stack.TestToolbar();
                var dyb = stack.TestToolbar();
                var dxc = stack.TestToolbar();
                path.ExtractConnection(dxa, dy, dxb, dyb, dxc, 0);
                dy = 0d;
            }
            stack.ShowForm();
        }

        /// <summary>
        /// Curves alternate between starting vertically and starting horizontally. Counts of 4 +
        /// 8n, or one more, run the first branch: a single vertical-start curve, then pairs. Counts
        /// of 8n, or one more, run pairs only. Any other count draws nothing and just clears the
        /// stack.
        /// </summary>
        private void VHCurveTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var count = stack.JoinAction;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                // With exactly five operands, the extra end offset is taken with SelectImage, the
                // same call that takes a subroutine number, before the four in-order operands are
                // read.
                var last = 0d;
                if (count == 5)
                {
                    last = stack.SelectImage();
                }

                // C# evaluates arguments left to right, so the inline TestToolbar calls read
                // operands in encoded order.
                path.ExtractConnection(0, stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), last);
                while (stack.JoinAction >= 8)
                {
                    path.ExtractConnection(stack.TestToolbar(), 0, stack.TestToolbar(), stack.TestToolbar(), 0, stack.TestToolbar());
                    // Exactly five operands left inside the loop means four for the final curve
                    // plus its extra end offset. Example: 13 operands give a vertical-start curve,
                    // a horizontal-start curve, and a final vertical-start curve that receives the
                    // extra offset.
                    last = stack.JoinAction == 5 ? stack.SelectImage() : 0d;
                    path.ExtractConnection(0, stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), last);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.JoinAction >= 8)
                {
                    path.ExtractConnection(0, stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), 0);
                    // In this branch the extra value becomes the end x of the closing
                    // horizontal-start curve, which otherwise ends with a purely vertical step.
                    var last = stack.JoinAction == 5 ? stack.SelectImage() : 0d;
                    path.ExtractConnection(stack.TestToolbar(), 0, stack.TestToolbar(), stack.TestToolbar(), last, stack.TestToolbar());
                }
            }
            stack.ShowForm();
        }

        /// <summary>
        /// Mirror of VHCurveTo in which the first curve starts horizontally. Counts other than 8n,
        /// 8n+1, 8n+4 and 8n+5 draw nothing.
        /// </summary>
        private void HVCurveTo(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var count = stack.JoinAction;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                var last = 0d;
                if (count == 5)
                {
                    last = stack.SelectImage();
                }

                path.ExtractConnection(stack.TestToolbar(), 0, stack.TestToolbar(), stack.TestToolbar(), last, stack.TestToolbar());
                while (stack.JoinAction >= 8)
                {
                    path.ExtractConnection(0, stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), 0);
                    last = stack.JoinAction == 5 ? stack.SelectImage() : 0d;
                    path.ExtractConnection(stack.TestToolbar(), 0, stack.TestToolbar(), stack.TestToolbar(), last, stack.TestToolbar());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.JoinAction >= 8)
                {
                    path.ExtractConnection(stack.TestToolbar(), 0, stack.TestToolbar(), stack.TestToolbar(), 0, stack.TestToolbar());
                    var last = stack.JoinAction == 5 ? stack.SelectImage() : 0d;
                    path.ExtractConnection(0, stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), stack.TestToolbar(), last);
                }
            }

            stack.ShowForm();
        }

        /// <summary>
        /// Twelve operands make two relative curves. A thirteenth value, the flex depth, is never
        /// read and is removed with any other leftovers by the clear, so both halves are always
        /// drawn as curves.
        /// </summary>
        private void Flex(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var dxa = stack.TestToolbar();
            var dya = stack.TestToolbar();
            var dxb = stack.TestToolbar();
            var dyb = stack.TestToolbar();
            var dxc = stack.TestToolbar();
            var dyc = stack.TestToolbar();
            path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            dxa = stack.TestToolbar();
            dya = stack.TestToolbar();
            dxb = stack.TestToolbar();
            dyb = stack.TestToolbar();
            dxc = stack.TestToolbar();
            dyc = stack.TestToolbar();
            path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            stack.ShowForm();
        }

        private void HFlex(MemoryTree stack, ExtensibleGraphicPath path)
        {
            // Despite their names, dxc holds the only vertical value and dye holds a horizontal
            // one; the seven operands are read in encoded order.
            var dxa = stack.TestToolbar();
            var dxb = stack.TestToolbar();
            var dxc = stack.TestToolbar();
            var dxd = stack.TestToolbar();
            var dye = stack.TestToolbar();
            var dxf = stack.TestToolbar();
            var dxg = stack.TestToolbar();
            // hflex: the first curve ends at the height raised by its middle control point and the
            // second returns to the start height; only the fourth value moves vertically.
            path.ExtractConnection(dxa, 0, dxb, dxc, dxd, 0);
            path.ExtractConnection(dye, 0, dxf, -dxc, dxg, 0);
            stack.ShowForm();
        }

        /// <summary>
        /// The first ten operands are five offset pairs. The eleventh gives one coordinate of the
        /// final point, and the other coordinate cancels the running sum so the curve returns to
        /// the starting level. When the absolute sums are equal, the eleventh value is taken as dy.
        /// </summary>
        private void Flex1(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var dxa = stack.TestToolbar();
            var dya = stack.TestToolbar();
            var dxb = stack.TestToolbar();
            var dyb = stack.TestToolbar();
            var dxc = stack.TestToolbar();
            var dyc = stack.TestToolbar();
            var dxd = stack.TestToolbar();
            var dyd = stack.TestToolbar();
            var dxe = stack.TestToolbar();
            var dye = stack.TestToolbar();
            var sumX = dxa + dxb + dxc + dxd + dxe;
            var sumY = dya + dyb + dyc + dyd + dye;

            var dxf = stack.TestToolbar();

            var dx6 = -sumX;
            var dy6 = -sumY;

            // If horizontal travel dominates, the last value is the final dx and dy6 cancels the
            // vertical sum. Example: sums of 40 and 5 with a last value of 12 give a final offset
            // of (12, -5).
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = dxf;
            }
            else
            {
                dy6 = dxf;
            }

            path.ExtractConnection(dxa, dya, dxb, dyb, dxc, dyc);
            path.ExtractConnection(dxd, dyd, dxe, dye, dx6, dy6);

            stack.ShowForm();
        }

        /// <summary>
        /// Nine operands. The first curve ends at the height of its second control point, and the
        /// second curve's final dy, -(dya + dyb + dye), brings the end point back to the starting
        /// height. Example: dya 5, dyb 3 and dye -2 give a final dy of -6.
        /// </summary>
        private void HFlex1(MemoryTree stack, ExtensibleGraphicPath path)
        {
            var dxa = stack.TestToolbar();
            var dya = stack.TestToolbar();
            var dxb = stack.TestToolbar();
            var dyb = stack.TestToolbar();
            var dxc = stack.TestToolbar();
            var dxd = stack.TestToolbar();
            var dxe = stack.TestToolbar();
            var dye = stack.TestToolbar();
            var dxf = stack.TestToolbar();

            path.ExtractConnection(dxa, dya, dxb, dyb, dxc, 0);
            path.ExtractConnection(dxd, 0, dxe, dye, dxf, -(dya + dyb + dye));

            stack.ShowForm();
        }

        /// <summary>
        /// Only the accented form does work. When both component charstrings exist, the one
        /// returned as baseCharstring runs first, SearchTreeNode receives (dx, dy), stemCount is
        /// reset, and the accent charstring runs on the same stack. With a missing component or
        /// fewer than four operands the path is left unchanged.
        /// </summary>
        private void EndChar(int index, MemoryTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            ReadAccentedCharacter(stack, out var charstring1, out var charstring2, out var dx, out var dy);

            if (charstring1 is not null)
            {
                if (charstring2 is not null && nestingDepth < MaxNestingDepth)
                {
                    nestingDepth++;
                    try
                    {
                        ExecuteCharstring(charstring2, index, stack, ref stemCount, path);
                        path.SearchTreeNode(dx, dy);

                        // The second component declares its own stems, so its mask lengths must be
                        // computed from its stems alone.
                        stemCount = 0;
                        ExecuteCharstring(charstring1, index, stack, ref stemCount, path);
                    }
                    finally
                    {
                        nestingDepth--;
                    }
                }
            }
        }

        /// <summary>
        /// Operands beyond the last four, such as a leading width, are discarded first. The
        /// remaining four are read in order as accent x, accent y and two character codes.
        /// HideSymbol translates each code before DeleteClient looks it up, so either output may be
        /// null. With fewer than four operands both outputs are null and both offsets are 0.
        /// </summary>
        private void ReadAccentedCharacter(MemoryTree stack, out byte[] accentCharstring, out byte[] baseCharstring, out double accentX, out double accentY)
        {
            var gSubrIndex = 0;
            var lSubrIndex = 0;
            accentCharstring = baseCharstring = null;
            accentX = accentY = 0;

            if (stack.JoinAction >= 4)
            {
                while (stack.JoinAction >= 5)
                {
                    _ = stack.TestToolbar();
                }

                accentX = stack.TestToolbar();
                accentY = stack.TestToolbar();

                lSubrIndex = (int)stack.TestToolbar();
                gSubrIndex = (int)stack.TestToolbar();

                gSubrIndex = font.HideSymbol(gSubrIndex);

                accentCharstring = font.DeleteClient(gSubrIndex);

                lSubrIndex = font.HideSymbol(lSubrIndex);

                baseCharstring = font.DeleteClient(lSubrIndex);
            }
        }

        /// <summary>
        /// The subroutine number is taken with SelectImage and resolved by NavigateClient together
        /// with the glyph index. The callee runs on the same stack and stemCount, so operands it
        /// leaves and stems it declares are visible to the caller. If the lookup fails or the depth
        /// limit is reached, the call is skipped, and the number is still consumed.
        /// </summary>
        private void CallSubr(int index, MemoryTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            var gSubrIndex = (int)stack.SelectImage();
            var charString = font.NavigateClient(index, gSubrIndex, true);

            if (charString is not null && nestingDepth < MaxNestingDepth)
            {
                nestingDepth++;
                try
                {
                    ExecuteCharstring(charString, index, stack, ref stemCount, path);
                }
                finally
                {
                    // Restoring the depth in finally keeps it correct when an exception escapes to
                    // PublishWindow's catch, so later glyphs on this instance start from zero.
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Works like CallSubr, but the number is resolved through EditPlugin and the glyph index
        /// is not used in the lookup.
        /// </summary>
        private void CallGSubr(int index, MemoryTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            var lSubrIndex = (int)stack.SelectImage();
            var charString = font.EditPlugin(lSubrIndex, true);

            if (charString is not null && nestingDepth < MaxNestingDepth)
            {
                nestingDepth++;
                try
                {
                    ExecuteCharstring(charString, index, stack, ref stemCount, path);
                }
                finally
                {
                    nestingDepth--;
                }
            }
        }

        /// <summary>
        /// Pushes 1 when both operands are nonzero and 0 otherwise; both operands are always
        /// consumed.
        /// </summary>
        private void And(MemoryTree stack)
        {
            var second = stack.SelectImage();
            var first = stack.SelectImage();
            if (first != 0 && second != 0)
            {
                stack.OpenMenuItem(1);
            }
            else
            {
                stack.OpenMenuItem(0);
            }
        }

        private void Or(MemoryTree stack)
        {
            var second = stack.SelectImage();
            var first = stack.SelectImage();
            if (first != 0 || second != 0)
            {
                stack.OpenMenuItem(1);
            }
            else
            {
                stack.OpenMenuItem(0);
            }
        }

        private void Not(MemoryTree stack)
        {
            var first = stack.SelectImage();
            if (first != 0)
            {
                stack.OpenMenuItem(0);
            }
            else
            {
                stack.OpenMenuItem(1);
            }
        }

        /// <summary>
        /// Uses exact floating-point equality and pushes 1 or 0.
        /// </summary>
        private void Eq(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            if (second == first)
            {
                stack.OpenMenuItem(1);
            }
            else
            {
                stack.OpenMenuItem(0);
            }
        }

        /// <summary>
        /// In push order the operands are s1 s2 v1 v2, and v2 is removed first. The result is s1
        /// when v1 &lt;= v2, else s2. Example: 7 9 3 4 leaves 7.
        /// </summary>
        private void IfElse(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            var third = stack.SelectImage();
            var fourth = stack.SelectImage();

            if (second <= first)
            {
                stack.OpenMenuItem(fourth);
            }
            else
            {
                stack.OpenMenuItem(third);
            }
        }

        /// <summary>
        /// The index is the top operand and the value lies beneath it. An index outside 0..63 still
        /// consumes both but stores nothing. The cast truncates, so an index of 2.9 writes slot 2.
        /// </summary>
        private void Put(MemoryTree stack)
        {
            var index = (int)stack.SelectImage();
            var value = stack.SelectImage();
            if (index >= 0)
            {
                if (index < transientArray.Length)
                {
                    transientArray[index] = value;
                }
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, leaving the stack one entry shorter than a
        /// successful get would. Slots never written read as 0 because a new double array is
        /// zero-filled.
        /// </summary>
        private void Get(MemoryTree stack)
        {
            var index = (int)stack.SelectImage();
            if (index >= 0)
            {
                if (index < transientArray.Length)
                {
                    stack.OpenMenuItem(transientArray[index]);
                }
            }
        }

        private void Abs(MemoryTree stack)
        {
            var value = stack.SelectImage();
            stack.OpenMenuItem(Math.Abs(value));
        }

        private void Add(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            stack.OpenMenuItem(second + first);
        }

        /// <summary>
        /// For operands a b, b is removed first, so the result is a - b: 10 3 sub leaves 7.
        /// </summary>
        private void Sub(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            stack.OpenMenuItem(second - first);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of an infinity; 9 3 div leaves 3.
        /// </summary>
        private void Div(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            if (first == 0)
            {
                stack.OpenMenuItem(0);
            }
            else
            {
                stack.OpenMenuItem(second / first);
            }
        }

        private void Neg(MemoryTree stack)
        {
            var value = stack.SelectImage();
            stack.OpenMenuItem(-value);
        }

        /// <summary>
        /// NextDouble yields values in [0, 1), and replacing 0 with 1 makes the pushed value fall
        /// in (0, 1], narrowed to float precision.
        /// </summary>
        private void RandomNumber(MemoryTree stack)
        {
            var random = new Random();
            var rand = (float)random.NextDouble();
            if (rand == 0)
            {
                rand = 1;
            }

            stack.OpenMenuItem(rand);
        }

        private void Mul(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            stack.OpenMenuItem(second * first);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so the pushed result is never NaN.
        /// </summary>
        private void Sqrt(MemoryTree stack)
        {
            var param = stack.SelectImage();
            if (param < 0)
            {
                param = 0;
            }

            stack.OpenMenuItem((float)Math.Sqrt(param));
        }

        private void Drop(MemoryTree stack) => _ = stack.SelectImage();

        /// <summary>
        /// The former top value is pushed back first, so the two swap places and a b becomes b a.
        /// </summary>
        private void Exch(MemoryTree stack)
        {
            var first = stack.SelectImage();
            var second = stack.SelectImage();
            stack.OpenMenuItem(first);
            stack.OpenMenuItem(second);
        }

        /// <summary>
        /// n counts down from the top: n = 0 copies the top value, and for a b c, n = 1 copies b. A
        /// negative or too large n falls back to 0.
        /// </summary>
        private void Index(MemoryTree stack)
        {
            var n = (int)stack.SelectImage();
            if (n < 0 || n >= stack.JoinAction)
            {
                n = 0;
            }

            stack.OpenMenuItem(stack[stack.JoinAction - n - 1]);
        }

        /// <summary>
        /// The shift amount is the top operand and the element count lies beneath it. A count of
        /// zero or less leaves the rest of the stack as it is, though both values are consumed.
        /// </summary>
        private void Roll(MemoryTree stack)
        {
            var index = (int)stack.SelectImage();
            var n = (int)stack.SelectImage();
            if (n > 0)
            {
                stack.GenerateSymbol(n, index);
            }
        }

        private void Dup(MemoryTree stack) => stack.OpenMenuItem(stack.ResolveDialog());

        #region Private members.

        /// <summary>Charstring buffer.</summary>
        private byte[] buffer;
        /// <summary>Font whose charstrings are executed.</summary>
        private readonly AssemblyContext font;
        /// <summary>Transient array used by the put and get operators.</summary>
        private readonly double[] transientArray;
        /// <summary>Maximum nesting of charstring calls: ten subroutine levels as defined for Type 2 charstrings, plus one level for accented character components.</summary>
        private const int MaxNestingDepth = 11;
        /// <summary>Current nesting of subroutine and accented component calls.</summary>
        private int nestingDepth;

        #endregion Private members.
    }

    #endregion Selection factory class.
}
