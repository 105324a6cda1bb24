/*
 * Turns a glyph's CFF Type 2 charstring into path commands on an ExtensibleGraphicPath and wraps
 * the result in a GlyphDefinition. OpenPackage resolves the glyph index and font dictionary, runs
 * Interpret, then applies the font matrix, optionally combined with a per-dictionary matrix,
 * before adding the path to the glyph. Interpret walks the bytes, pushes numbers onto a
 * ConnectionDesigner operand stack and dispatches operator bytes to handler methods that consume
 * operands, emit moves, lines and curves, or count stems. Subroutine calls and accented-character
 * composition re-enter Interpret recursively, sharing the stem count through a ref parameter and
 * the instance fields subrDepth, inAccentedChar and transientArray, which persist between glyphs
 * on the same instance.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    internal class OutlineSerializer
    {
        private byte[] buffer;
        private ContextTree font;
        /// <summary>
        /// Storage for the put and get operators: 64 slots, and both operators ignore indexes
        /// outside 0..63. Values survive from one glyph to the next because nothing resets the
        /// array.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Nesting limit for callsubr and callgsubr: a call made while subrDepth is already 10 is
        /// skipped, so subroutines nest at most ten levels below the charstring being drawn.
        /// </summary>
        private const int MaxSubrDepth = 10;
        /// <summary>
        /// Current subroutine nesting. It is incremented around each subroutine's Interpret call
        /// and restored in finally blocks, so an exception does not leave it raised.
        /// </summary>
        private int subrDepth;
        /// <summary>
        /// Set while EndChar runs the base and accent charstrings, so an endchar inside either
        /// component cannot start another composition.
        /// </summary>
        private bool inAccentedChar;
        internal OutlineSerializer(ContextTree font)
        {
            this.font = font;
            buffer = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index cannot be resolved, has no charstring,
        /// or interpretation throws; otherwise the glyph holds one transformed outline.
        /// </summary>
        internal GlyphDefinition OpenPackage(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            bool isMapped = false;

            // The remap through AllocatePackage applies only when Replace.categorySet differs from
            // 65535 and a filterList exists. Glyph 0 skips the FormatActivity call but still
            // counts as mapped.
            if (font.Replace.categorySet != 65535u)
            {
                if (font.AllocatePackage.filterList != null)
                {
                    if (glyphIndex != 0)
                    {
                        glyphIndex = font.AllocatePackage.FormatActivity((ushort)glyphIndex);

                        // A nonzero index that maps to 0 yields an empty glyph.
                        if (glyphIndex == 0)
                            return glyph;
                    }

                    // A mapped index skips the ToggleClient bound check below.
                    isMapped = true;
                }
            }

            // Unmapped indexes at or above ToggleClient return an empty glyph; for example, index
            // 300 does when ToggleClient is 300.
            if (!isMapped && (glyphIndex >= font.ToggleClient))
                return glyph;

            // A null charstring leaves the glyph empty.
            byte[] charString = font.BuildPartition(glyphIndex);

            if (charString != null)
            {
                int fontDictIndex = font.CleanPackage(glyphIndex);
                // The stem count starts at zero for each glyph and is passed by ref, so stems
                // declared inside subroutines still size later hintmask bytes.
                int stemCount = 0;

                // A fresh operand stack for each glyph, shared by the main charstring and every
                // subroutine it calls. Type 2 subroutines read and leave operands on the caller's
                // stack.
                ConnectionDesigner stack = new ConnectionDesigner();

                path.ExtractTemplate();

                // Any exception thrown while interpreting or transforming is caught below, so the
                // caller gets the glyph without this outline.
                try
                {
                    Interpret(charString, fontDictIndex, stack, ref stemCount, path);

                    // The matrix starts as Replace.handlerSet. If the dictionary entry has its own
                    // matrix, that matrix is multiplied onto a new PdfMatrix built from this one
                    // when Replace.pathID is true, and otherwise replaces it.
                    PdfMatrix matrix = font.Replace.handlerSet;

                    if ((font.IncreaseFile != null) && (font.IncreaseFile.Count > 0))
                    {
                        // Any fontDictIndex outside 0..Count-1 uses entry 0.
                        ContextList context = font.IncreaseFile[((fontDictIndex >= 0) && (fontDictIndex < font.IncreaseFile.Count)) ? fontDictIndex : 0];

                        // The (object) cast compares the reference with null directly, bypassing
                        // any == operator PdfMatrix may overload.
                        if ((context != null) && ((object)context.handlerSet != null))
                        {
                            if (font.Replace.pathID)
                            {
                                matrix = new PdfMatrix(matrix);
                                matrix.Multiply(context.handlerSet);
                            }
                            else
                                matrix = context.handlerSet;
                        }
                    }

                    // EnablePath receives a new PdfMatrix built from the chosen matrix rather than
                    // that instance itself.
                    PdfMatrix fontMatrix = new PdfMatrix(matrix);

                    path.EnablePath(fontMatrix);

                    glyph.EditComponent.Add(path.DisableStream());
                }
                catch { }
            }

            return glyph;
        }

        /// <summary>
        /// Makes a single pass over one charstring: operand bytes push values and operator bytes
        /// consume them, with i advanced past any extra bytes a number or operator uses.
        /// widthPending is local, so each call, including those for subroutines and accent
        /// components, starts with the width still unread.
        /// </summary>
        private void Interpret(byte[] charString, int fontDictIndex, ConnectionDesigner stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            bool widthPending = true;

            int b0 = 0;

            double value = 0;

            for (int i = 0; i < charString.Length; i++)
            {
                b0 = charString[i];
              
                // One-byte integers: b0 - 139 gives -107..107, so 139 pushes 0 and 32 pushes -107.
                if ((b0 >= 32) && (b0 <= 246))
                {
                    value = b0 - 139;
                    stack.SearchTemplate(value);
                }
                else if ((b0 >= 247) && (b0 <= 250))
                {
                    // Two-byte positive integers in 108..1131: b0 247 with b1 0 gives 108, and b0
                    // 250 with b1 255 gives 3*256+255+108 = 1131.
                    int b1 = charString[i + 1];

                    value = ((b0 - 247) * 256) + b1 + 108;
                    stack.SearchTemplate(value);
                    i++;
                }
                else if ((b0 >= 251) && (b0 <= 254))
                {
                    // Mirror of the previous range, giving -108..-1131: b0 251 with b1 10 gives
                    // -118.
                    int b1 = charString[i + 1];

                    value = -((b0 - 251) * 256) - b1 - 108;
                    stack.SearchTemplate(value);
                    i++;
                }
                else
                {
                    switch (b0)
                    {
                        // These codes, including 11 (return), are skipped with no stack change. A
                        // subroutine ends at the end of its byte array, since each call is its own
                        // Interpret pass.
                        case 2:
                            continue;
                        case 9:
                            continue;
                        case 11:
                            continue;
                        case 13:
                            continue;
                        case 15:
                            continue;
                        case 16:
                            continue;
                        case 17:
                            continue;
                        case 255:
                            // 16.16 fixed point: a signed high word plus the unsigned low word
                            // over 65536. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5, and i then
                            // skips the four data bytes.
                            short s1 = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            int s2 = (charString[i + 3] << 8) + charString[i + 4];
                            value = s1 + (s2 / 65536.0f);
                            stack.SearchTemplate(value);
                            i += 4;
                            continue;
                        case 28:
                            // Signed 16-bit big-endian integer; through the short cast, bytes FF
                            // 38 give -200.
                            value = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            stack.SearchTemplate(value);
                            i += 2;
                            continue;
                        case 1:
                            HStem(stack, ref stemCount, ref widthPending);
                            continue;
                        case 3:
                            VStem(stack, ref stemCount, ref widthPending);
                            continue;
                        case 4:
                            VMoveTo(stack, path, ref widthPending);
                            continue;
                        case 5:
                            RLineTo(stack, path);
                            continue;
                        case 6:
                            HLineTo(stack, path);
                            continue;
                        case 7:
                            VLineTo(stack, path);
                            continue;
                        case 8:
                            RRCurveTo(stack, path);
                            continue;
                        case 10:
                            CallSubr(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        case 12:
                            // Two-byte escape operator: the second byte selects the operation and
                            // the i++ below skips it. Second bytes not listed are consumed with no
                            // effect.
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
                                    PushRandom(stack);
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
                            i++;
                            continue;
                        case 14:
                            // endchar does not stop the loop, so any bytes after it are still
                            // interpreted.
                            EndChar(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        case 18:
                            HStem(stack, ref stemCount, ref widthPending);
                            continue;
                        case 19:
                            // hintmask and cntrmask return how many mask bytes follow, and i jumps
                            // over them before the loop's own increment.
                            i += HintMask(stack, ref stemCount, ref widthPending);
                            continue;
                        case 20:
                            i += CntrMask(stack, ref stemCount, ref widthPending);
                            continue;
                        case 21:
                            RMoveTo(stack, path, ref widthPending);
                            continue;
                        case 22:
                            HMoveTo(stack, path, ref widthPending);
                            continue;
                        case 23:
                            VStem(stack, ref stemCount, ref widthPending);
                            continue;
                        case 24:
                            RCurveLine(stack, path);
                            continue;
                        case 25:
                            RLineCurve(stack, path);
                            continue;
                        case 26:
                            VVCurveTo(stack, path);
                            continue;
                        case 27:
                            HHCurveTo(stack, path);
                            continue;
                        case 29:
                            CallGSubr(fontDictIndex, stack, ref stemCount, path);
                            continue;
                        case 30:
                            VHCurveTo(stack, path);
                            continue;
                        case 31:
                            HVCurveTo(stack, path);
                            continue;
                        default:
                            continue;
                    }
                }
            }
        }

        //hstem hstemhm
        private void HStem(ConnectionDesigner stack, ref int stemCount, ref bool widthPending)
        {
            // The first stem operator sees an odd operand count only when a leading advance width
            // is present. That value is discarded with EnablePath and widthPending is cleared.
            if (widthPending)
            {
                if (stack.FormatActivity % 2 == 1)
                {
                    stack.EnablePath();
                    widthPending = false;
                }
            }

            // Hints are only counted, at two operands per stem, since only the total matters for
            // the hintmask byte size; four remaining operands add two stems.
            while (stack.FormatActivity > 0)
            {
                stemCount++;
                stack.FindContext();
                stack.FindContext();
            }
        }

        //vstem vstemhm
        private void VStem(ConnectionDesigner stack, ref int stemCount, ref bool widthPending)
        {
            // Same width and pair-counting rule as HStem, applied to vertical stems.
            if (widthPending)
            {
                if (stack.FormatActivity % 2 == 1)
                {
                    stack.EnablePath();
                    widthPending = false;
                }
            }

            while (stack.FormatActivity > 0)
            {
                stemCount++;
                stack.FindContext();
                stack.FindContext();
            }
        }

        //hintmask
        private int HintMask(ConnectionDesigner stack, ref int stemCount, ref bool widthPending)
        {
            int maskBytes = 0;

            // Operands left before a hintmask form an implicit vstem list, so they are counted as
            // stems before the mask size is computed.
            if (stack.FormatActivity > 0)
                VStem(stack, ref stemCount, ref widthPending);

            if (stemCount > 0)
            {
                // One mask bit per stem, rounded up to whole bytes: 8 stems need 1 byte and 9 need
                // (8/8)+1 = 2. With no stems, no bytes are skipped.
                maskBytes = ((stemCount - 1) / 8) + 1;
            }
           
            stack.UpdateTreeNode();

            return maskBytes;
        }

        //cntrmask
        private int CntrMask(ConnectionDesigner stack, ref int stemCount, ref bool widthPending)
        {
            // Identical to HintMask: cntrmask also sizes its mask from the running stem count.
            int maskBytes = 0;

            if (stack.FormatActivity > 0)
                VStem(stack, ref stemCount, ref widthPending);

            if (stemCount > 0)
            {
                maskBytes = ((stemCount - 1) / 8) + 1;
            }

            stack.UpdateTreeNode();

            return maskBytes;
        }
        
        //rmoveto
        private void RMoveTo(ConnectionDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            // rmoveto needs two operands, so an odd count means an advance width precedes them and
            // is removed first.
            if (widthPending)
            {
                if (stack.FormatActivity % 2 == 1)
                {
                    stack.EnablePath();
                    widthPending = false;
                }
            }

            double dx = stack.EnablePath();
            double dy = stack.EnablePath();
            
            path.OpenIcon(dx, dy);

            stack.UpdateTreeNode();
        }

        //hmoveto
        private void HMoveTo(ConnectionDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            // hmoveto needs one operand, so here an even count signals a leading width: two
            // operands mean a width plus dx.
            if (widthPending)
            {
                if (stack.FormatActivity % 2 == 0)
                {
                    stack.EnablePath();
                    widthPending = false;
                }
            }

            double dx = stack.EnablePath();
            path.OpenIcon(dx, 0);
            stack.UpdateTreeNode();
        }

        //vmoveto
        private void VMoveTo(ConnectionDesigner stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            // Same even-count width test as HMoveTo, with the single operand used as dy.
            if (widthPending)
            {
                if (stack.FormatActivity % 2 == 0)
                {
                    stack.EnablePath();
                    widthPending = false;
                }
            }

            double dy = stack.EnablePath();
            
            path.OpenIcon(0, dy);
            stack.UpdateTreeNode();
        }

        //rlineto
        private void RLineTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Draws one relative line per dx,dy pair; with 5 operands, two lines are drawn and the
            // odd value is left for UpdateTreeNode.
            while (stack.FormatActivity >= 2)
            {
                double dx = stack.EnablePath();
                double dy = stack.EnablePath();
                path.EditXmlFile(dx, dy);
            }

            stack.UpdateTreeNode();
        }

        //hlineto
        private void HLineTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Segments alternate horizontal and vertical, and the first is horizontal whatever the
            // parity: 3 operands give dx, dy, dx.
            bool vertical = false;

            if (stack.FormatActivity % 2 == 1)
            {
                double dx = stack.EnablePath();
                path.EditXmlFile(dx, 0);
                vertical = true;
            }

            // Alternation continues until no operands remain, so every operand becomes one
            // segment.
            while (stack.FormatActivity > 0)
            {
                if (vertical)
                {
                    double dy = stack.EnablePath();
                    path.EditXmlFile(0, dy);
                }
                else
                {
                    double dx = stack.EnablePath();
                    path.EditXmlFile(dx, 0);
                }

                vertical = !vertical;
            }
        }

        //vlineto
        private void VLineTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Mirror of HLineTo that starts vertical: 3 operands give dy, dx, dy.
            bool horizontal = false;

            if (stack.FormatActivity % 2 == 1)
            {
                double dy = stack.EnablePath();
                path.EditXmlFile(0, dy);
                horizontal = true;
            }

            while (stack.FormatActivity > 0)
            {
                if (horizontal)
                {
                    double dx = stack.EnablePath();
                    path.EditXmlFile(dx, 0);
                }
                else
                {
                    double dy = stack.EnablePath();
                    path.EditXmlFile(0, dy);
                }

                horizontal = !horizontal;
            }
        }

        //rrcurveto
        private void RRCurveTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Each group of six operands is one relative Bezier; fewer than six leftover operands
            // draw nothing.
            while (stack.FormatActivity >= 6)
            {
                double dxa = stack.EnablePath();
                double dya = stack.EnablePath();
                double dxb = stack.EnablePath();
                double dyb = stack.EnablePath();
                double dxc = stack.EnablePath();
                double dyc = stack.EnablePath();
                path.ConnectAddin(dxa, dya, dxb, dyb, dxc, dyc);
            }
            
            stack.UpdateTreeNode();
        }

        //rcurveline
        private void RCurveLine(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Curves are taken while at least eight operands remain, which keeps the last two for
            // the closing line. Eight operands give one curve then a line; 14 give two curves then
            // a line.
            while (stack.FormatActivity >= 8)
            {
                double dxa = stack.EnablePath();
                double dya = stack.EnablePath();
                double dxb = stack.EnablePath();
                double dyb = stack.EnablePath();
                double dxc = stack.EnablePath();
                double dyc = stack.EnablePath();
                path.ConnectAddin(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dxd = stack.EnablePath();
            double dyd = stack.EnablePath();
            path.EditXmlFile(dxd, dyd);

            stack.UpdateTreeNode();
        }

        //rlinecurve
        private void RLineCurve(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Lines are taken while at least eight operands remain, leaving six for the final
            // curve; 10 operands give two lines and a curve.
            while (stack.FormatActivity >= 8)
            {
                double dx = stack.EnablePath();
                double dy = stack.EnablePath();
                path.EditXmlFile(dx, dy);
            }

            double dxb = stack.EnablePath();
            double dyb = stack.EnablePath();
            double dxc = stack.EnablePath();
            double dyc = stack.EnablePath();
            double dxd = stack.EnablePath();
            double dyd = stack.EnablePath();
            path.ConnectAddin(dxb, dyb, dxc, dyc, dxd, dyd);

            stack.UpdateTreeNode();
        }

        //vvcurveto
        private void VVCurveTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // An odd count supplies a leading dx. Each curve leaves vertically and ends
            // vertically, with an x delta of 0 at its end.
            double dx1 = 0;

            if (stack.FormatActivity % 2 == 1)
            {
                dx1 = stack.EnablePath();
            }

            while (stack.FormatActivity >= 4)
            {
                double dya = stack.EnablePath();
                double dxb = stack.EnablePath();
                double dyb = stack.EnablePath();
                double dyc = stack.EnablePath();
                path.ConnectAddin(dx1, dya, dxb, dyb, 0, dyc);
                // dx1 applies to the first curve only.
                dx1 = 0;
            }

            stack.UpdateTreeNode();
        }

        //hhcurveto
        private void HHCurveTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // An odd count supplies a leading dy for the first curve only. Each curve ends
            // horizontally, with a y delta of 0 at its end.
            double dy1 = 0;

            if (stack.FormatActivity % 2 == 1)
            {
                dy1 = stack.EnablePath();
            }

            while (stack.FormatActivity >= 4)
            {
                double dxa = stack.EnablePath();
                double dxb = stack.EnablePath();
                double dyb = stack.EnablePath();
                double dxc = stack.EnablePath();
                path.ConnectAddin(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }

            stack.UpdateTreeNode();
        }

        //vhcurveto
        private void VHCurveTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Counts of 4+8n or 5+8n draw an opening vertical-start curve and then alternating
            // pairs. Counts of 8n or 8n+1 go straight to pairs, and any other count draws nothing.
            int count = stack.FormatActivity;

            if (((count - 4) % 8) == 0 || ((count - 4) % 8) == 1)
            {
                double lastDelta = 0.0;
                // With exactly 5 operands, the fifth is popped first and becomes the opening
                // curve's final y delta.
                if (count == 5)
                    lastDelta = stack.FindContext();

                path.ConnectAddin(0, stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), lastDelta);

                while (stack.FormatActivity >= 8)
                {
                    path.ConnectAddin(stack.EnablePath(), 0, stack.EnablePath(), stack.EnablePath(), 0, stack.EnablePath());
                    // Exactly five operands left means the extra one is popped before the pair's
                    // second curve and becomes that curve's final y delta. With 13 operands: 4 for
                    // the opening curve, 4 for the next, then the 13th is popped and the last 4
                    // form the final curve.
                    lastDelta = (stack.FormatActivity == 5) ? stack.FindContext() : 0.0;
                    path.ConnectAddin(0, stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), lastDelta);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // Each pair opens with a vertical-start curve. With 9 operands, the ninth is
                // popped before the second curve and becomes its final x delta.
                while (stack.FormatActivity >= 8)
                {
                    path.ConnectAddin(0, stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), 0);
                    double lastDelta = (stack.FormatActivity == 5) ? stack.FindContext() : 0.0;
                    path.ConnectAddin(stack.EnablePath(), 0, stack.EnablePath(), stack.EnablePath(), lastDelta, stack.EnablePath());
                }
            }

            stack.UpdateTreeNode();
        }

        //hvcurveto
        private void HVCurveTo(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Mirror of VHCurveTo that starts horizontally: the opening curve leaves along x and
            // ends vertical. In a 5-operand list, the fifth operand becomes its final x delta.
            int count = stack.FormatActivity;

            if (((count - 4) % 8) == 0 || ((count - 4) % 8) == 1)
            {
                double lastDelta = 0.0;

                if (count == 5)
                    lastDelta = stack.FindContext();

                path.ConnectAddin(stack.EnablePath(), 0, stack.EnablePath(), stack.EnablePath(), lastDelta, stack.EnablePath());

                while (stack.FormatActivity >= 8)
                {
                    path.ConnectAddin(0, stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), 0);
                    lastDelta = (stack.FormatActivity == 5) ? stack.FindContext() : 0.0;
                    path.ConnectAddin(stack.EnablePath(), 0, stack.EnablePath(), stack.EnablePath(), lastDelta, stack.EnablePath());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // For 8n or 8n+1 counts, pairs start horizontal, and a ninth operand becomes the
                // second curve's final y delta.
                while (stack.FormatActivity >= 8)
                {
                    path.ConnectAddin(stack.EnablePath(), 0, stack.EnablePath(), stack.EnablePath(), 0, stack.EnablePath());
                    double lastDelta = (stack.FormatActivity == 5) ? stack.FindContext() : 0.0;
                    path.ConnectAddin(0, stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), stack.EnablePath(), lastDelta);
                }
            }

            stack.UpdateTreeNode();
        }

        //flex
        private void Flex(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Twelve operands form two consecutive relative curves. Only these twelve are read, so
            // a thirteenth operand is not consumed here.
            double dxa = stack.EnablePath();
            double dya = stack.EnablePath();
            double dxb = stack.EnablePath();
            double dyb = stack.EnablePath();
            double dxc = stack.EnablePath();
            double dyc = stack.EnablePath();

            path.ConnectAddin(dxa, dya, dxb, dyb, dxc, dyc);

            dxa = stack.EnablePath();
            dya = stack.EnablePath();
            dxb = stack.EnablePath();
            dyb = stack.EnablePath();
            dxc = stack.EnablePath();
            dyc = stack.EnablePath();

            path.ConnectAddin(dxa, dya, dxb, dyb, dxc, dyc);

            stack.UpdateTreeNode();
        }

        //hflex
        private void HFlex(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Seven operands give two curves that start and end at the same height. The second
            // curve's middle control point uses -dy2, undoing the first curve's rise.
            double dx1 = stack.EnablePath();
            double dx2 = stack.EnablePath();
            double dy2 = stack.EnablePath();
            double dx3 = stack.EnablePath();
            double dx4 = stack.EnablePath();
            double dx5 = stack.EnablePath();
            double dx6 = stack.EnablePath();

            path.ConnectAddin(dx1, 0, dx2, dy2, dx3, 0);
            path.ConnectAddin(dx4, 0, dx5, -dy2, dx6, 0);

            stack.UpdateTreeNode();
        }

        //flex1
        private void Flex1(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.EnablePath();
            double dy1 = stack.EnablePath();
            double dx2 = stack.EnablePath();
            double dy2 = stack.EnablePath();
            double dx3 = stack.EnablePath();
            double dy3 = stack.EnablePath();
            double dx4 = stack.EnablePath();
            double dy4 = stack.EnablePath();
            double dx5 = stack.EnablePath();
            double dy5 = stack.EnablePath();

            // The last operand d6 is applied along whichever axis moved farther over the first
            // five points, and the other axis is brought back to the start. A dxsum of 100 and
            // dysum of 10 give dx6 = d6 and dy6 = -10; equal magnitudes choose the vertical case.
            double dxsum = dx1 + dx2 + dx3 + dx4 + dx5;
            double dysum = dy1 + dy2 + dy3 + dy4 + dy5;

            double d6 = stack.EnablePath();

            double dx6 = 0;
            double dy6 = 0;

            if (Math.Abs(dxsum) > Math.Abs(dysum))
            {
                dx6 = d6;
                dy6 = -dysum;
            }
            else
            {
                dx6 = -dxsum;
                dy6 = d6;
            }

            path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ConnectAddin(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.UpdateTreeNode();
        }

        //hflex1
        private void HFlex1(ConnectionDesigner stack, ExtensibleGraphicPath path)
        {
            // Takes nine operands. The second curve's final y delta, -(dy1+dy2+dy5), returns the
            // path to its starting height: dy1 5, dy2 3 and dy5 -2 give -6.
            double dx1 = stack.EnablePath();

            double dy1 = stack.EnablePath();

            double dx2 = stack.EnablePath();
            double dy2 = stack.EnablePath();
            double dx3 = stack.EnablePath();

            double dx4 = stack.EnablePath();

            double dx5 = stack.EnablePath();
            double dy5 = stack.EnablePath();

            double dx6 = stack.EnablePath();

            path.ConnectAddin(dx1, dy1, dx2, dy2, dx3, 0);
            path.ConnectAddin(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.UpdateTreeNode();
        }

        //endchar
        private void EndChar(int fontDictIndex, ConnectionDesigner stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // endchar with four trailing operands (adx ady bchar achar) composes an accented
            // glyph. The base charstring runs, OpenXmlFile receives the accent offset, then the
            // accent runs with the stem count reset to zero. Composition is skipped when either
            // component is missing or one is already under way; subrDepth starts from 0 for the
            // components and is restored afterwards.
            byte[] accent;
            byte[] baseChar;

            double adx;
            double ady;

            ReadAccentedComponents(stack, out accent, out baseChar, out adx, out ady);

            if (accent != null && baseChar != null && !inAccentedChar)
            {
                int savedDepth = subrDepth;
                inAccentedChar = true;
                subrDepth = 0;

                try
                {
                    Interpret(baseChar, fontDictIndex, stack, ref stemCount, path);
                    path.OpenXmlFile(adx, ady);
                    stemCount = 0;
                    Interpret(accent, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subrDepth = savedDepth;
                    inAccentedChar = false;
                }
            }
        }

        private void ReadAccentedComponents(ConnectionDesigner stack, out byte[] accent, out byte[] baseChar, out double adx, out double ady)
        {
            // Operands beyond the last four are discarded first, so a leading width is dropped.
            // With fewer than four operands nothing is read, and all outputs stay null or zero.
            int accentCode = 0;
            int baseCode = 0;

            accent = baseChar = null;
            adx = ady = 0;

            if (stack.FormatActivity >= 4)
            {
                while (stack.FormatActivity >= 5)
                {
                    stack.EnablePath();
                }

                adx = stack.EnablePath();
                ady = stack.EnablePath();

                baseCode = (int)stack.EnablePath();
                accentCode = (int)stack.EnablePath();

                // Both codes go through PrintMenuItem before BuildPartition fetches their
                // charstrings.
                accentCode = font.PrintMenuItem(accentCode);

                accent = font.BuildPartition(accentCode);

                baseCode = font.PrintMenuItem(baseCode);

                baseChar = font.BuildPartition(baseCode);
            }
        }

        //callsubr
        private void CallSubr(int fontDictIndex, ConnectionDesigner stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // The index comes off the stack and is truncated to int, and EditClient also receives
            // the font dictionary index. A missing subroutine or the depth limit makes the call a
            // no-op apart from the popped index.
            int subrIndex = (int)stack.FindContext();

            byte[] subr = font.EditClient(fontDictIndex, subrIndex, true);

            if (subr != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;

                try
                {
                    Interpret(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        //callgsubr
        private void CallGSubr(int fontDictIndex, ConnectionDesigner stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.FindContext();

            // Same as CallSubr, but the subroutine is fetched with RebuildDockingPane, which takes
            // no dictionary index.
            byte[] subr = font.RebuildDockingPane(subrIndex, true);

            if (subr != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;

                try
                {
                    Interpret(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        //and
        private void And(ConnectionDesigner stack)
        {
            // Binary operators pop the later-pushed value as the second operand, so with 10 then 3
            // pushed, Sub gives 10 - 3 = 7. Logical results are pushed as 1 or 0.
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            if ((num2 != 0) && (num1 != 0))
                stack.SearchTemplate(1.0f);
            else
                stack.SearchTemplate(0.0f);
        }

        //or
        private void Or(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            if ((num2 != 0) || (num1 != 0))
                stack.SearchTemplate(1.0f);
            else
                stack.SearchTemplate(0.0f);
        }

        //not
        private void Not(ConnectionDesigner stack)
        {
            double num = stack.FindContext();

            if (num != 0)
                stack.SearchTemplate(0.0f);
            else
                stack.SearchTemplate(1.0f);
        }

        //eq
        private void Eq(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();

            if (num1 == num2)
                stack.SearchTemplate(1.0f);
            else
                stack.SearchTemplate(0.0f);
        }

        //ifelse
        private void IfElse(ConnectionDesigner stack)
        {
            // Operands are pushed as s1 s2 v1 v2. s1 is pushed back when v1 <= v2, otherwise s2,
            // so 5 9 1 2 gives 5.
            double v2 = stack.FindContext();
            double v1 = stack.FindContext();
            double s2 = stack.FindContext();
            double s1 = stack.FindContext();

            if (v1 <= v2)
                stack.SearchTemplate(s1);
            else
                stack.SearchTemplate(s2);
        }

        //put
        private void Put(ConnectionDesigner stack)
        {
            // The index is popped before the value. Both are popped even when the index falls
            // outside transientArray and nothing is stored.
            var index = (int)stack.FindContext();
            double value = stack.FindContext();

            if ((index >= 0) && (index < transientArray.Length))
                transientArray[index] = value;
        }

        //get
        private void Get(ConnectionDesigner stack)
        {
            // An index outside 0..63 is popped, but nothing is pushed in its place.
            int index = (int)stack.FindContext();

            if ((index >= 0) && (index < transientArray.Length))
                stack.SearchTemplate(transientArray[index]);
        }

        //abs
        private void Abs(ConnectionDesigner stack)
        {
            double num = stack.FindContext();
            stack.SearchTemplate(Math.Abs(num));
        }

        //add
        private void Add(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            stack.SearchTemplate(num1 + num2);
        }

        //sub
        private void Sub(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            stack.SearchTemplate(num1 - num2);
        }

        //div
        private void Div(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();

            // Division by zero pushes 0 instead of an infinity.
            if (num2 == 0)
                stack.SearchTemplate(0);
            else
                stack.SearchTemplate(num1 / num2);
        }

        //neg
        private void Neg(ConnectionDesigner stack)
        {
            double num = stack.FindContext();
            stack.SearchTemplate(-num);
        }

        //random
        private void PushRandom(ConnectionDesigner stack)
        {
            // A new Random on each call yields a value in [0, 1), narrowed to float. 0 is replaced
            // by 1, so the pushed value is never 0.
            double value = (float)((new Random()).NextDouble());
            
            if (value == 0)
            value = 1;

            stack.SearchTemplate(value);
        }

        //mul
        private void Mul(ConnectionDesigner stack)
        {
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            stack.SearchTemplate(num1 * num2);
        }

        //sqrt
        private void Sqrt(ConnectionDesigner stack)
        {
            double num = stack.FindContext();
            // Negative input is treated as 0, and the root is rounded to float precision before
            // being pushed.
            if (num < 0)
                num = 0;

            stack.SearchTemplate((float)Math.Sqrt(num));
        }

        //drop
        private void Drop(ConnectionDesigner stack)
        {
            stack.FindContext();
        }

        //exch
        private void Exch(ConnectionDesigner stack)
        {
            // With x pushed before y, y is popped first and pushed first, leaving y beneath x.
            double num2 = stack.FindContext();
            double num1 = stack.FindContext();
            stack.SearchTemplate(num2);
            stack.SearchTemplate(num1);
        }

        //index
        private void Index(ConnectionDesigner stack)
        {
            // An index below 0 or not below the stack count is replaced by 0. Index i reads
            // element FormatActivity - i - 1, so with 4 values left, index 1 reads stack[2].
            int index = (int)stack.FindContext();

            if (index < 0 || index >= stack.FormatActivity)
                index = 0;

            stack.SearchTemplate(stack[stack.FormatActivity - index - 1]);
        }

        //roll
        private void Roll(ConnectionDesigner stack)
        {
            // The shift is popped first and the element count second. A count of zero or less
            // leaves the stack unchanged apart from the two popped values.
            int shift = (int)stack.FindContext();
            int count = (int)stack.FindContext();

            if (count > 0)
            {
                stack.ListOutline(count, shift);
            }
        }

        //dup
        private void Dup(ConnectionDesigner stack)
        {
            stack.SearchTemplate(stack.ClearBitmap());
        }

    }
}
