/*
 * Interprets Type 2 charstrings to build glyph outlines. DisposeAssistant resolves a glyph index
 * to its charstring and runs Execute on a fresh operand stack. It then transforms the path with
 * the font matrix, optionally combined with the first font dict's matrix, and stores the result in
 * a GlyphDefinition. Execute decodes operand bytes onto the stack and hands each operator to a
 * helper. The helper reads its arguments, feeds the path through FindVector, EditStub or
 * SplitOptions, and usually clears the stack. Subroutine and accent calls re-enter Execute and
 * share stemCount and the subrDepth counter that caps nesting.
 */
using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    class ActivityEventArgs
    {
        /// <summary>
        /// Source of charstrings, subroutines, glyph index mapping and matrices; every lookup in
        /// this class goes through it.
        /// </summary>
        private EditorDesigner font;

        private byte[] maskBuffer;

        /// <summary>
        /// Storage for the put and get operators; indices outside 0 to 63 are ignored by Put and
        /// make Get push nothing.
        /// </summary>
        private double[] transientArray;

        // Type 2 charstrings allow subroutine calls to nest at most 10 levels deep.
        private const int MaxSubrDepth = 10;

        /// <summary>
        /// Current nesting of subroutine and accent calls, shared by all recursive Execute runs;
        /// each caller increments it before recursing and decrements it in a finally block, so it
        /// returns to its prior value even when a nested run throws.
        /// </summary>
        private int subrDepth;

        internal ActivityEventArgs(EditorDesigner font)
        {
            this.font = font;
            this.maskBuffer = new byte[32];
            this.transientArray = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index can't be resolved, when there is no
        /// charstring, or when execution throws; otherwise one transformed path is added to
        /// ReplaceView. The caller's path is reused: ExitDomain is called on it before execution
        /// and ExtractStore after the transform.
        /// </summary>
        internal GlyphDefinition DisposeAssistant(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When both conditions hold, nonzero indices are remapped through
            // FormatMenu.ToggleServer, and a mapped result of 0 yields the empty glyph; index 0
            // passes through unmapped. Otherwise the index is only range-checked against
            // UncheckCondition.
            if ((this.font.ResolveStub.variableLength != 0xFFFF) && (this.font.FormatMenu.messageToken != null))
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.font.FormatMenu.ToggleServer((UInt16)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (glyphIndex >= this.font.UncheckCondition)
            {
                return glyph;
            }
            // A null charstring skips execution entirely and returns the empty glyph.
            Byte[] charString = this.font.ReplaceXmlFile(glyphIndex);
            if (charString != null)
            {
                // Passed down to every nested Execute run; CallSubr hands it to ChangeStub when
                // fetching subroutines.
                int fontDictIndex = this.font.ShowAddin(glyphIndex);
                int stemCount = 0;
                // A new stack per glyph keeps leftovers from one glyph out of the next; nested
                // subroutine runs share this one.
                ResourceStream stack = new ResourceStream();
                path.ExitDomain();
                // Any exception from execution or the transform is caught and discarded, so the
                // glyph is still returned but without a path.
                try
                {
                    Execute(charString, fontDictIndex, stack, ref stemCount, path);
                    // The base matrix comes from ResolveStub.activeFilter. If the first
                    // SaveCondition entry has its own matrix, reasonCache decides whether that
                    // matrix is multiplied onto a new matrix built from the base or replaces the
                    // base outright.
                    PdfMatrix matrix = this.font.ResolveStub.activeFilter;
                    if ((this.font.SaveCondition != null) && (this.font.SaveCondition.Count > 0))
                    {
                        DockingPaneScope fontDict = this.font.SaveCondition[0];
                        if ((fontDict != null) && (fontDict.activeFilter != null))
                        {
                            if (this.font.ResolveStub.reasonCache)
                            {
                                // Multiply is applied to a new PdfMatrix built from the base
                                // rather than to ResolveStub.activeFilter itself.
                                matrix = new PdfMatrix(matrix);
                                matrix.Multiply(fontDict.activeFilter);
                            }
                            else
                            {
                                matrix = fontDict.activeFilter;
                            }
                        }
                    }
                    // Another new PdfMatrix is passed to the path, so UncheckPartition never
                    // receives the font's or the font dict's instance directly.
                    PdfMatrix glyphMatrix = new PdfMatrix(matrix);
                    path.UncheckPartition(glyphMatrix);
                    glyph.ReplaceView.Add(path.ExtractStore());
                }
                catch
                {
                }
            }
            return glyph;
        }

        /// <summary>
        /// Walks the charstring byte by byte. Bytes 28 and 32 to 255 encode operands that are
        /// pushed on the stack; the rest are operators run against the stack and path. Operators
        /// that carry extra bytes, such as escape, hintmask, cntrmask and the multibyte numbers,
        /// advance i past them. A truncated multibyte operand or escape ends this run early without
        /// an error.
        /// </summary>
        private void Execute(byte[] charString, int fontDictIndex, ResourceStream stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Stays true until a stem or moveto operator sees the extra leading argument that
            // carries the advance width, which is read and discarded. It is local, so each nested
            // subroutine run starts again with it true.
            bool widthPending = true;
            int opCode           = 0;
            double operand = 0.0;
            for (int i = 0; i < charString.Length; i++)
            {
                opCode = charString[i];
                if (opCode >= 32 && opCode <= 246)
                {
                    // Single-byte operand equal to the byte minus 139, covering -107 to 107; byte
                    // 139 pushes 0 and byte 32 pushes -107.
                    operand = opCode - 139;
                    stack.QuoteDisk(operand);
                }
                else if (opCode >= 247 && opCode <= 250)
                {
                    // A lead byte with no following byte breaks out of the loop and ends this
                    // Execute run.
                    if (i + 1 >= charString.Length)
                    {
                        break;
                    }
                    int nextByte = charString[i + 1];
                    // Positive two-byte operand covering 108 to 1131; bytes 247,0 give 108, and
                    // 250,255 give 3*256+255+108 = 1131.
                    operand = (opCode - 247) * 256 + nextByte + 108;
                    stack.QuoteDisk(operand);
                    i++;
                }
                else if (opCode >= 251 && opCode <= 254)
                {
                    if (i + 1 >= charString.Length)
                    {
                        break;
                    }
                    int nextByte = charString[i + 1];
                    // Negative mirror of the range above: 251,0 gives -108 and 254,255 gives
                    // -1131.
                    operand = -(opCode - 251) * 256 - nextByte - 108;
                    stack.QuoteDisk(operand);
                    i++;
                }
                else
                {
                    // https://www.microsoft.com/typography/otspec/charstring2.htm
                    switch (opCode)
                    {
                        // These operators have no effect here and leave the stack untouched.
                        case 2: // Reserved
                        case 9: // closepath
                        case 11: // return;
                        case 13: // Reserved
                        case 15: // Reserved
                        case 16: // Reserved
                        case 17: // Reserved
                            break;
                        case 255:
                            // 16.16 format
                            if (i + 4 >= charString.Length)
                            {
                                return;
                            }
                            // Signed 16.16 fixed value: the first two bytes are the signed integer
                            // part and the next two are the fraction over 65536, so FF FF 80 00
                            // gives -1 + 0.5 = -0.5.
                            short integerPart = (short)((charString[i + 1] << 8) + (charString[i + 2]));
                            int fractionPart = (charString[i + 3] << 8) + charString[i + 4];
                            operand = integerPart + ((float)fractionPart / 65536);
                            stack.QuoteDisk(operand);
                            i += 4;
                            break;
                        case 28: // shortint
                            if (i + 2 >= charString.Length)
                            {
                                return;
                            }
                            // Big-endian signed 16-bit integer from the next two bytes: 01 00
                            // gives 256 and FF FE gives -2.
                            operand = (short)((charString[i + 1] << 8) + (charString[i + 2]));
                            stack.QuoteDisk(operand);
                            i += 2;
                            break;

                        case 1: // hstem
                            // Stem operators only count stems and consume their arguments;
                            // stemCount later sizes the hintmask and cntrmask data.
                            HStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 3: // vstem
                            VStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 4: // vmoveto
                            VMoveTo(stack, path, ref widthPending);
                            break;
                        case 5: // rlineto
                            RLineTo(stack, path);
                            break;
                        case 6: // hlineto
                            HLineTo(stack, path);
                            break;
                        case 7: // vlineto
                            VLineTo(stack, path);
                            break;
                        case 8: // rrcurveto
                            RRCurveTo(stack, path);
                            break;
                        case 10: // callsubr
                            // Subroutines run on the same stack, path and stemCount, so they can
                            // consume operands pushed here and add stems.
                            CallSubr(fontDictIndex, stack, ref stemCount, path);
                            break;
                        case 12: // escape
                            if (i + 1 >= charString.Length)
                            {
                                return;
                            }
                            // Escape operators not listed here are skipped without touching the
                            // stack.
                            switch (charString[i + 1])
                            {
                                case 3: // and
                                    And(stack);
                                    break;
                                case 4: // or
                                    Or(stack);
                                    break;
                                case 5: // not
                                    Not(stack);
                                    break;
                                case 9: // abs
                                    Abs(stack);
                                    break;
                                case 10: // add
                                    Add(stack);
                                    break;
                                case 11: // sub
                                    Sub(stack);
                                    break;
                                case 12: // div
                                    Div(stack);
                                    break;
                                case 14: // neg
                                    Neg(stack);
                                    break;
                                case 15: // eq
                                    Eq(stack);
                                    break;
                                case 18: // drop
                                    Drop(stack);
                                    break;
                                case 20: // put
                                    Put(stack);
                                    break;
                                case 21: // get
                                    Get(stack);
                                    break;
                                case 22: // ifelse
                                    IfElse(stack);
                                    break;
                                case 23: // random
                                    PushRandom(stack);
                                    break;
                                case 24: // mul
                                    Mul(stack);
                                    break;
                                case 26: // sqrt
                                    Sqrt(stack);
                                    break;
                                case 27: // dup
                                    Dup(stack);
                                    break;
                                case 28: // exch
                                    Exch(stack);
                                    break;
                                case 29: // index
                                    Index(stack);
                                    break;
                                case 30: // roll
                                    Roll(stack);
                                    break;
                                case 34: // hflex
                                    HFlex(stack, path);
                                    break;
                                case 35: // flex
                                    Flex(stack, path);
                                    break;
                                case 36: // hflex1
                                    HFlex1(stack, path);
                                    break;
                                case 37: // flex1
                                    Flex1(stack, path);
                                    break;
                            }
                            // Skips the second escape byte, whichever operator it named.
                            i++;
                            break;
                        case 14: // endchar
                            // With four or more operands left, endchar composes a base and an
                            // accent glyph; the loop still continues over any bytes after it.
                            EndChar(fontDictIndex, stack, ref stemCount, path);
                            break;
                        case 18: // hstemhm
                            HStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 19:// hintmask
                            // The returned byte count is added to i so that mask bytes are not
                            // decoded as operators; the loop's own increment then moves past the
                            // last one.
                            i += HintMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 20: // cntrmask
                            i += CntrMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 21: // rmoveto
                            RMoveTo(stack, path, ref widthPending);
                            break;
                        case 22: // hmoveto
                            HMoveTo(stack, path, ref widthPending);
                            break;
                        case 23: // vstemhm
                            VStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 24: // rcurveline
                            RCurveLine(stack, path);
                            break;
                        case 25: // rlinecurve
                            RLineCurve(stack, path);
                            break;
                        case 26: // vvcurveto
                            VVCurveTo(stack, path);
                            break;
                        case 27: // hhcurveto
                            HHCurveTo(stack, path);
                            break;
                        case 29: // globalsubr
                            CallGSubr(fontDictIndex, stack, ref stemCount, path);
                            break;
                        case 30: // vhcurveto
                            VHCurveTo(stack, path);
                            break;
                        case 31: // hvcurveto
                            HVCurveTo(stack, path);
                            break;
                    }
                }
            }

        }

        /// <summary>
        /// Removes stem values two at a time with DeleteView and counts one stem per pair; the hint
        /// positions themselves are not kept.
        /// </summary>
        private void HStem(ResourceStream stack, ref int stemCount, ref bool widthPending)
        {
            // An odd count while the width is pending means the first value is the width: 5 values
            // give a width and 2 stems. With an even count the width stays pending for a later
            // operator.
            if (( widthPending) && ((stack.ToggleServer%2) == 1))
            {
                double width = stack.UncheckPartition();
                widthPending = false;
            }
            while (stack.ToggleServer > 0)
            {
                stemCount++;
                stack.DeleteView();
                double edge = stack.DeleteView();
            }
        }

        /// <summary>
        /// Counts stems the same way as HStem; HintMask and CntrMask also call it for values left
        /// on the stack.
        /// </summary>
        private void VStem(ResourceStream stack, ref int stemCount, ref bool widthPending)
        {
            if (( widthPending) && ((stack.ToggleServer%2) == 1))
            {
                double width = stack.UncheckPartition();
                widthPending = false;
            }

            while (stack.ToggleServer > 0)
            {
                stemCount++;
                double edge = stack.DeleteView();
                double delta = stack.DeleteView();
            }
        }

        /// <summary>
        /// Values still on the stack count as implicit vertical stems before the mask size is
        /// computed. Returns the number of mask bytes, one bit per stem rounded up to whole bytes.
        /// </summary>
        private int HintMask(ResourceStream stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.ToggleServer > 0)
            {
                VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                // Ceiling of stemCount/8: 8 stems give 7/8+1 = 1 byte, 9 stems give 8/8+1 = 2, and
                // no stems give 0.
                maskLength = (stemCount - 1) / 8 + 1;
            }
            stack.UnregisterView();
            return maskLength;
        }

        /// <summary>
        /// Sizes counter mask bytes exactly as HintMask sizes hint mask bytes.
        /// </summary>
        private int CntrMask(ResourceStream stack, ref int stemCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.ToggleServer > 0)
            {
                VStem(stack, ref stemCount, ref widthPending);
            }
            if (stemCount > 0)
            {
                maskLength = (stemCount - 1) / 8 + 1;
            }
            stack.UnregisterView();
            return maskLength;
        }

        /// <summary>
        /// Expects dx dy. An odd count while the width is pending marks the first value as the
        /// width. Leftover values are cleared.
        /// </summary>
        private void RMoveTo(ResourceStream stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (( widthPending) && ((stack.ToggleServer%2) == 1))
            {
                double width = stack.UncheckPartition();
                widthPending = false;
            }
            double dx = stack.UncheckPartition();
            double dy = stack.UncheckPartition();
            path.FindVector(dx, dy);
            stack.UnregisterView();
        }

        private void HMoveTo(ResourceStream stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            // hmoveto takes one argument, so here an even count signals a leading width: with 2
            // values the first is the width and the second is dx.
            if (widthPending)
            {
                if ((stack.ToggleServer%2) == 0)
                {
                    double width = stack.UncheckPartition();
                    widthPending = false;
                }
            }
            double dx = stack.UncheckPartition();
            path.FindVector(dx, 0);
            stack.UnregisterView();
        }

        private void VMoveTo(ResourceStream stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            // Same width rule as HMoveTo, but the single argument is dy.
            if (widthPending)
            {
                if ((stack.ToggleServer%2) == 0)
                {
                    double width = stack.UncheckPartition();
                    widthPending = false;
                }
            }
            double dy = stack.UncheckPartition();
            path.FindVector(0, dy);
            stack.UnregisterView();
        }

        /// <summary>
        /// Draws one relative line per dx,dy pair; an odd trailing value is dropped by the clear.
        /// </summary>
        private void RLineTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            while (stack.ToggleServer >= 2)
            {
                double dx = stack.UncheckPartition();
                double dy = stack.UncheckPartition();
                path.EditStub(dx, dy);
            }
            stack.UnregisterView();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical, starting horizontal. With an odd count the
        /// first value is a lone horizontal line and the rest follow in vertical/horizontal pairs,
        /// so 10 20 30 draws h10, v20, h30; with an even count, 10 20 draws h10 then v20. Both
        /// loops take two values per pass and leave the stack empty.
        /// </summary>
        private void HLineTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            if ((stack.ToggleServer%2) == 1)
            {
                double dx = stack.UncheckPartition();
                path.EditStub(dx, 0);
                while (stack.ToggleServer > 0)
                {
                    double dy = stack.UncheckPartition();
                    path.EditStub(0, dy);
                    dx = stack.UncheckPartition();
                    path.EditStub(dx, 0);
                }
            }
            while (stack.ToggleServer > 0)
            {
                double dx = stack.UncheckPartition();
                path.EditStub(dx, 0);
                double dy = stack.UncheckPartition();
                path.EditStub(0, dy);
            }
        }

        /// <summary>
        /// Mirror of HLineTo, starting with a vertical line.
        /// </summary>
        private void VLineTo(ResourceStream stack, ExtensibleGraphicPath path)
        {

            if ((stack.ToggleServer%2) == 1)
            {
                double dy = stack.UncheckPartition();
                path.EditStub(0, dy);
                while (stack.ToggleServer > 0)
                {
                    double dx = stack.UncheckPartition();
                    path.EditStub(dx, 0);
                    dy = stack.UncheckPartition();
                    path.EditStub(0, dy);
                }
            }
            while (stack.ToggleServer > 0)
            {
                double dy = stack.UncheckPartition();
                path.EditStub(0, dy);
                double dx = stack.UncheckPartition();
                path.EditStub(dx, 0);
            }
        }

        /// <summary>
        /// Each group of six values goes to SplitOptions as the three delta pairs of one curve;
        /// fewer than six leftover values are cleared.
        /// </summary>
        private void RRCurveTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            while (stack.ToggleServer >= 6)
            {
                double dxa = stack.UncheckPartition();
                double dya = stack.UncheckPartition();
                double dxb = stack.UncheckPartition();
                double dyb = stack.UncheckPartition();
                double dxc = stack.UncheckPartition();
                double dyc = stack.UncheckPartition();
                path.SplitOptions(dxa, dya, dxb, dyb, dxc, dyc);
            }
            stack.UnregisterView();
        }

        private void RCurveLine(ResourceStream stack, ExtensibleGraphicPath path)
        {
            // Curves are taken while at least eight values remain, which leaves the last two for
            // the closing line: 14 values give two curves and one line.
            while (stack.ToggleServer >= 8)
            {
                double dxa = stack.UncheckPartition();
                double dya = stack.UncheckPartition();
                double dxb = stack.UncheckPartition();
                double dyb = stack.UncheckPartition();
                double dxc = stack.UncheckPartition();
                double dyc = stack.UncheckPartition();
                path.SplitOptions(dxa, dya, dxb, dyb, dxc, dyc);
            }
            // rline
            double dx = stack.UncheckPartition();
            double dy = stack.UncheckPartition();
            path.EditStub(dx, dy);
            stack.UnregisterView();
        }

        private void RLineCurve(ResourceStream stack, ExtensibleGraphicPath path)
        {
            // Lines are taken while at least eight values remain, which leaves six for the final
            // curve: 10 values give two lines and one curve.
            while (stack.ToggleServer >= 8)
            {
                double dx = stack.UncheckPartition();
                double dy = stack.UncheckPartition();
                path.EditStub(dx, dy);
            }
            // rcurve
            double dxa = stack.UncheckPartition();
            double dya = stack.UncheckPartition();
            double dxb = stack.UncheckPartition();
            double dyb = stack.UncheckPartition();
            double dxc = stack.UncheckPartition();
            double dyc = stack.UncheckPartition();
            path.SplitOptions(dxa, dya, dxb, dyb, dxc, dyc);
            stack.UnregisterView();
        }

        /// <summary>
        /// Every curve here has dxc of 0. An odd count supplies a leading dx1 for the first curve
        /// only, after which dx1 is reset to 0; 5 values give one curve with that dx1.
        /// </summary>
        private void VVCurveTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            // optional first delta
            if ((stack.ToggleServer%2) == 1)
            {
                dx1 = stack.UncheckPartition();
            }

            while (stack.ToggleServer >= 4)
            {
                double dya = stack.UncheckPartition();
                double dxb = stack.UncheckPartition();
                double dyb = stack.UncheckPartition();
                double dyc = stack.UncheckPartition();
                path.SplitOptions(dx1, dya, dxb, dyb, 0, dyc);
                dx1 = 0;
            }
            stack.UnregisterView();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo: dyc is always 0, and an odd count supplies dy1 for
        /// the first curve only.
        /// </summary>
        private void HHCurveTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            // optional first delta
            if ((stack.ToggleServer%2) == 1)
            {
                dy1 = stack.UncheckPartition();
            }

            while (stack.ToggleServer >= 4)
            {
                double dxa = stack.UncheckPartition();
                double dxb = stack.UncheckPartition();
                double dyb = stack.UncheckPartition();
                double dxc = stack.UncheckPartition();
                path.SplitOptions(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }
            stack.UnregisterView();
        }

        /// <summary>
        /// Curves alternate between a vertical start and a horizontal start, beginning vertical.
        /// Counts of 4+8n or 5+8n begin with a single vertical-start curve followed by
        /// horizontal/vertical pairs; counts of 8n or 8n+1 are only vertical/horizontal pairs. Any
        /// other count draws nothing, and the stack is cleared either way.
        /// </summary>
        private void VHCurveTo(ResourceStream stack, ExtensibleGraphicPath path)
        {
            int count = stack.ToggleServer;
            if (((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1)))
            {
                double lastDelta = 0;
                // With exactly five values the extra one is the final delta of the only curve, so
                // DeleteView takes it from the top before the four in-order values are read.
                if (count == 5)
                {
                    lastDelta = stack.DeleteView();
                }
                path.SplitOptions(0, stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), lastDelta);

                while (stack.ToggleServer >= 8)
                {
                    path.SplitOptions(stack.UncheckPartition(), 0, stack.UncheckPartition(), stack.UncheckPartition(), 0, stack.UncheckPartition());
                    // When five values remain after the horizontal-start curve, the fifth is the
                    // trailing delta of the next curve. For 13 values, the first curve uses 4 and
                    // the loop's first curve uses 4, which leaves 5.
                    if (stack.ToggleServer == 5)
                        lastDelta = stack.DeleteView();
                    else
                        lastDelta = 0;
                    path.SplitOptions(0, stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), lastDelta);
                }
            }
            else
            {
                // Pairs only: a trailing value, when present, belongs to the second curve of the
                // last pair.
                if (((count % 8) == 0) || ((count % 8) == 1))
                {
                    while (stack.ToggleServer >= 8)
                    {
                        path.SplitOptions(0, stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), 0);
                        double lastDelta = stack.ToggleServer == 5 ? stack.DeleteView() : 0;
                        path.SplitOptions(stack.UncheckPartition(), 0, stack.UncheckPartition(), stack.UncheckPartition(), lastDelta, stack.UncheckPartition());
                    }
                }
            }
            stack.UnregisterView();
        }

        /// <summary>
        /// Same argument layout as VHCurveTo with the tangent directions swapped, beginning with a
        /// horizontal-start curve.
        /// </summary>
        private void HVCurveTo(ResourceStream stack, ExtensibleGraphicPath path)
        {

            int count = stack.ToggleServer;
            if ((((count - 4) % 8) == 0) || (((count - 4) % 8) == 1))
            {
                double lastDelta = 0;
                if (count == 5)
                {
                    lastDelta = stack.DeleteView();
                }
                path.SplitOptions(stack.UncheckPartition(), 0, stack.UncheckPartition(), stack.UncheckPartition(), lastDelta, stack.UncheckPartition());
                while (stack.ToggleServer >= 8)
                {
                    path.SplitOptions(0, stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), 0);
                    lastDelta = stack.ToggleServer == 5 ? stack.DeleteView() : 0;
                    path.SplitOptions(stack.UncheckPartition(), 0, stack.UncheckPartition(), stack.UncheckPartition(), lastDelta, stack.UncheckPartition());
                }
            }
            else
            {
                if (((count % 8) == 0) || ((count % 8) == 1))
                {
                    while (stack.ToggleServer >= 8)
                    {
                        path.SplitOptions(stack.UncheckPartition(), 0, stack.UncheckPartition(), stack.UncheckPartition(), 0, stack.UncheckPartition());
                        double lastDelta = stack.ToggleServer == 5 ? stack.DeleteView() : 0;
                        path.SplitOptions(0, stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), stack.UncheckPartition(), lastDelta);
                    }
                }
            }

            stack.UnregisterView();
        }

        /// <summary>
        /// Two curves from twelve values, each taking six deltas in order; the clear afterwards
        /// also drops any further value left on the stack.
        /// </summary>
        private void Flex(ResourceStream stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.UncheckPartition();
            double dy1 = stack.UncheckPartition();
            double dx2 = stack.UncheckPartition();
            double dy2 = stack.UncheckPartition();
            double dx3 = stack.UncheckPartition();
            double dy3 = stack.UncheckPartition();
            path.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.UncheckPartition();
            dy1 = stack.UncheckPartition();
            dx2 = stack.UncheckPartition();
            dy2 = stack.UncheckPartition();
            dx3 = stack.UncheckPartition();
            dy3 = stack.UncheckPartition();
            path.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.UnregisterView();
        }

        /// <summary>
        /// Both curves end at the starting height. The second curve cancels the first curve's dy2,
        /// the only other vertical movement.
        /// </summary>
        private void HFlex(ResourceStream stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.UncheckPartition();
            double dx2 = stack.UncheckPartition();
            double dy2 = stack.UncheckPartition();
            double dx3 = stack.UncheckPartition();
            double dx4 = stack.UncheckPartition();
            double dx5 = stack.UncheckPartition();
            double dx6 = stack.UncheckPartition();
            path.SplitOptions(dx1, 0, dx2, dy2, dx3, 0);
            path.SplitOptions(dx4, 0, dx5, -dy2, dx6, 0);
            stack.UnregisterView();
        }

        /// <summary>
        /// The last value moves the sixth point along the axis with the larger total movement so
        /// far, and the other axis returns to the start. For example, with sumX 100 and sumY 20,
        /// the last value becomes dx6 and dy6 is -20. When the two are equal, dy6 is used.
        /// </summary>
        private void Flex1(ResourceStream stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.UncheckPartition();
            double dy1 = stack.UncheckPartition();
            double dx2 = stack.UncheckPartition();
            double dy2 = stack.UncheckPartition();
            double dx3 = stack.UncheckPartition();
            double dy3 = stack.UncheckPartition();
            double dx4 = stack.UncheckPartition();
            double dy4 = stack.UncheckPartition();
            double dx5 = stack.UncheckPartition();
            double dy5 = stack.UncheckPartition();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

            double lastDelta = stack.UncheckPartition();

            double dx6 = -sumX;
            double dy6 = -sumY;

            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = lastDelta;
            }
            else
            {
                dy6 = lastDelta;
            }

            path.SplitOptions(dx1, dy1, dx2, dy2, dx3, dy3);
            path.SplitOptions(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.UnregisterView();
        }

        /// <summary>
        /// The first and last points share a height. dy1, dy2 and dy5 are the only vertical moves,
        /// and the last curve ends with a dy that cancels them.
        /// </summary>
        private void HFlex1(ResourceStream stack, ExtensibleGraphicPath path)
        {

            double dx1 = stack.UncheckPartition();
            double dy1 = stack.UncheckPartition();
            double dx2 = stack.UncheckPartition();
            double dy2 = stack.UncheckPartition();
            double dx3 = stack.UncheckPartition();
            double dx4 = stack.UncheckPartition();
            double dx5 = stack.UncheckPartition();
            double dy5 = stack.UncheckPartition();
            double dx6 = stack.UncheckPartition();
            path.SplitOptions(dx1, dy1, dx2, dy2, dx3, 0);
            path.SplitOptions(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.UnregisterView();
        }


        /// <summary>
        /// Draws an accented composite when ReadAccent finds both charstrings and nesting room
        /// remains. The base glyph runs first, CleanOptions is then called on the path with adx and
        /// ady, and the accent runs with stemCount restarted at 0. Both runs share the current
        /// stack.
        /// </summary>
        private void EndChar(int fontDictIndex, ResourceStream stack, ref int stemCount, ExtensibleGraphicPath path)
        {

            byte[] accentCharString = null;
            byte[] baseCharString = null;
            double adx = 0, ady = 0;
            ReadAccent(stack, out accentCharString, out baseCharString, out adx, out ady);
            if (accentCharString != null && baseCharString != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    Execute(baseCharString, fontDictIndex, stack, ref stemCount, path);
                    path.CleanOptions(adx, ady);
                    stemCount = 0;
                    Execute(accentCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Drops values from the bottom until four remain, such as a width, then reads them as adx,
        /// ady, base code and accent code. With fewer than four values both outputs stay null and
        /// EndChar adds nothing. Each code passes through CheckCommand before its charstring is
        /// fetched.
        /// </summary>
        private void ReadAccent(ResourceStream stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
        {
            int accentChar = 0, baseChar = 0;
            accentCharString = baseCharString = null;
            adx = ady = 0;
            if (stack.ToggleServer >= 4)
            {
                while (stack.ToggleServer >= 5)
                {
                    double width = stack.UncheckPartition();
                }
                adx = stack.UncheckPartition();
                ady = stack.UncheckPartition();
                baseChar = (int)stack.UncheckPartition();
                accentChar = (int)stack.UncheckPartition();
                accentChar = this.font.CheckCommand(accentChar);
                accentCharString = this.font.ReplaceXmlFile(accentChar);
                baseChar = this.font.CheckCommand(baseChar);
                baseCharString = this.font.ReplaceXmlFile(baseChar);
            }
        }

        /// <summary>
        /// The index is popped before any check, so a skipped call still consumes it. A null
        /// charstring or reaching MaxSubrDepth skips the call silently, and the caller's remaining
        /// bytes keep running.
        /// </summary>
        private void CallSubr(int fontDictIndex, ResourceStream stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.DeleteView();
            byte[] subrCharString = this.font.ChangeStub(fontDictIndex, subrIndex, true);
            if (subrCharString != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    Execute(subrCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Works like CallSubr but fetches from ExtractAssembly, which takes no font dict index.
        /// </summary>
        private void CallGSubr(int fontDictIndex, ResourceStream stack, ref int stemCount, ExtensibleGraphicPath path)
        {

            int subrIndex = (int)stack.DeleteView();
            byte[] subrCharString = this.font.ExtractAssembly(subrIndex, true);
            if (subrCharString != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    Execute(subrCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Logical operators treat 0 as false and any other value as true, and push 1 or 0. Both
        /// operands are always popped, since DeleteView sits on the left of the ||.
        /// </summary>
        private void And(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            if ((stack.DeleteView() == 0) || ( num2 == 0))
            {
                stack.QuoteDisk(0);
            }
            else
            {
                stack.QuoteDisk(1);
            }
        }

        private void Or(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            if ((stack.DeleteView() != 0) || ( num2 != 0))
            {
                stack.QuoteDisk(1);
            }
            else
            {
                stack.QuoteDisk(0);
            }
        }

        private void Not(ResourceStream stack)
        {
            if (stack.DeleteView() == 0)
            {
                stack.QuoteDisk(1);
            }
            else
            {
                stack.QuoteDisk(0);
            }
        }

        /// <summary>
        /// Pushes 1 only when the two popped values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void Eq(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            if (stack.DeleteView() == num2)
            {
                stack.QuoteDisk(1);
            }
            else
            {
                stack.QuoteDisk(0);
            }
        }

        /// <summary>
        /// Operands in push order are s1 s2 v1 v2; s1 is pushed when v1 &lt;= v2, else s2. For 5 7
        /// 2 3, 2 &lt;= 3, so 5 is pushed.
        /// </summary>
        private void IfElse(ResourceStream stack)
        {
            double val2 = stack.DeleteView();
            double val1 = stack.DeleteView();
            double s2 = stack.DeleteView();
            double s1 = stack.DeleteView();
            if (val1 <= val2)
            {
                stack.QuoteDisk(s1);
            }
            else
            {
                stack.QuoteDisk(s2);
            }
        }

        /// <summary>
        /// The top value is the index and the one beneath it is the value. The index is truncated
        /// to int, out-of-range writes are dropped, and both operands are consumed either way.
        /// </summary>
        private void Put(ResourceStream stack)
        {
            int index = (int)stack.DeleteView();
            double value = stack.DeleteView();
            if (index >= 0 && index < this.transientArray.Length)
            {
                this.transientArray[index] = value;
            }
        }

        /// <summary>
        /// An index outside the array pops the index and pushes nothing, leaving the stack one
        /// shorter.
        /// </summary>
        private void Get(ResourceStream stack)
        {
            int index = (int)stack.DeleteView();
            if (index >= 0)
            {
                if (index < this.transientArray.Length)
                {
                    stack.QuoteDisk(this.transientArray[index]);
                }
            }
        }

        private void Abs(ResourceStream stack)
        {
            double num = stack.DeleteView();
            stack.QuoteDisk(Math.Abs(num));
        }

        private void Add(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            double num1 = stack.DeleteView();
            stack.QuoteDisk(num1 + num2);
        }

        /// <summary>
        /// The top value is the subtrahend: pushing 10 then 3 and subtracting leaves 7.
        /// </summary>
        private void Sub(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            double num1 = stack.DeleteView();
            stack.QuoteDisk(num1 - num2);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of an infinity or NaN.
        /// </summary>
        private void Div(ResourceStream stack)
        {
            double num2 = stack.DeleteView();
            double num1 = stack.DeleteView();

            if (num2 == 0)
            {
                stack.QuoteDisk(0);
            }
            else
            {
                stack.QuoteDisk(num1 / num2);
            }
        }

        private void Neg(ResourceStream stack)
        {
            double num = stack.DeleteView();
            stack.QuoteDisk(-num);
        }

        /// <summary>
        /// Pushes a value in (0, 1]: NextDouble gives [0, 1), which is narrowed to float, and a 0
        /// result becomes 1. A new Random is created on every call.
        /// </summary>
        private void PushRandom(ResourceStream stack)
        {
            double rndFloat = (float)new Random().NextDouble();
            if (rndFloat == 0)
            {
                rndFloat = 1;
            }
            stack.QuoteDisk(rndFloat);
        }

        private void Mul(ResourceStream stack)
        {
            double s1 = stack.DeleteView();
            double s2 = stack.DeleteView();
            stack.QuoteDisk(s2 * s1);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, and the result is narrowed to float before it is
        /// pushed.
        /// </summary>
        private void Sqrt(ResourceStream stack)
        {
            // sqrt
            double num = stack.DeleteView();
            if (num < 0)
            {
                num = 0;
            }
            stack.QuoteDisk((float)Math.Sqrt(num));
        }

        private void Drop(ResourceStream stack)
        {
            // drop
            double val1 = stack.DeleteView();
        }

        private void Exch(ResourceStream stack)
        {
            // exch
            double num2 = stack.DeleteView();
            double num1 = stack.DeleteView();
            stack.QuoteDisk(num2);
            stack.QuoteDisk(num1);
        }

        /// <summary>
        /// Pops i and pushes a copy of the element i places below the new top; an i outside 0 to
        /// count-1 is treated as 0, which duplicates the top. With a b c on the stack, 1 index
        /// pushes b.
        /// </summary>
        private void Index(ResourceStream stack)
        {
            int s1 = (int)stack.DeleteView();
            if ((s1 < 0) || ( s1 >= stack.ToggleServer))
            {
                s1 = 0;
            }
            stack.QuoteDisk(stack[stack.ToggleServer - s1 - 1]);
        }

        /// <summary>
        /// Pops the shift first and then the element count; a count of zero or less skips the roll,
        /// but both values are still consumed.
        /// </summary>
        private void Roll(ResourceStream stack)
        {
            int s1 = (int)stack.DeleteView();
            int n = (int)stack.DeleteView();
            if (n > 0)
            {
                stack.BatchBuildTemplate(n, s1);
            }
        }

        /// <summary>
        /// Pushes a second copy of the value that ShowDisk returns.
        /// </summary>
        private void Dup(ResourceStream stack)
        {
            stack.QuoteDisk(stack.ShowDisk());
        }
    }
}
