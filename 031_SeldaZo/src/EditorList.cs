/*
 * Interprets Type 2 (CFF) charstring bytecode into a glyph outline. LoadImage resolves the glyph
 * index, fetches the charstring from the FormTree and calls CleanSymbol on the path. It then runs
 * Execute, hands the path a transform built from the font matrices and stores the path's
 * RemoveSolution result in a GlyphDefinition. Execute decodes numbers onto a DriveInvoker stack
 * and dispatches each operator to a helper that reads its operands and feeds relative deltas to
 * the path. Subroutine calls and accent composition re-enter Execute with the same stack, hint
 * count and path, so operands and stem counts carry across those boundaries.
 */
using System;
using System.Windows;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
    /// <summary>
    /// One instance serves a single FormTree, and its fields persist across LoadImage calls, so a
    /// value stored by Put while one glyph runs stays visible to Get in a later glyph on the same
    /// instance.
    /// </summary>
    internal class EditorList
    {
        /// <summary>
        /// Nesting levels 0 through 9 execute, giving ten levels in all; a call made at depth ten
        /// is skipped rather than run.
        /// </summary>
        private const int MaxSubroutineDepth = 10;
        /// <summary>
        /// transientArray holds the 64 slots that Put and Get address. subroutineDepth counts
        /// active nested subroutine runs. composingAccent is set while EndChar runs a base and an
        /// accent, so an endchar reached inside them does not compose again.
        /// </summary>
        private byte[] scratchBuffer; private FormTree font; private double[] transientArray; private int subroutineDepth; private bool composingAccent;
        internal EditorList(FormTree font) { this.font = font; this.scratchBuffer = new byte[32]; this.transientArray = new double[64]; }
        /// <summary>
        /// Returns an empty GlyphDefinition when the index is rejected, when the charstring is
        /// missing or when execution throws; otherwise one path result is added.
        /// </summary>
        internal GlyphDefinition LoadImage(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When parentSyncObject is not 65535 and filterID is set, a nonzero index is
            // translated through AllocatePath.ResolveNode, and a translation to 0 yields an empty
            // glyph; index 0 passes through untranslated. Otherwise the index is only
            // range-checked: with FreeDrive 100, index 100 returns empty.
            if (this.font.PublishActivity.parentSyncObject != 65535u && this.font.AllocatePath.filterID != null) { if (glyphIndex != 0) { glyphIndex = this.font.AllocatePath.ResolveNode((ushort)glyphIndex); if (glyphIndex == 0) { return glyph; } } }
            else if (glyphIndex >= this.font.FreeDrive) { return glyph; }
            // Each glyph gets a fresh stack and a zero hint count. The base matrix is the font's
            // nameSet; if the first StreamFactory has its own nameSet, userDataID chooses between
            // multiplying a new matrix built from the base by it and replacing the base outright.
            // An exception from execution or the transform is caught, and the glyph is returned
            // without a path.
            byte[] charString = this.font.OrderLine(glyphIndex); if (charString != null) { int fontIndex = this.font.CloneResource(glyphIndex); int hintCount = 0; DriveInvoker stack = new DriveInvoker(); path.CleanSymbol(); try { this.Execute(charString, fontIndex, stack, ref hintCount, path); MivaFen.Graphics.PdfMatrix matrix = this.font.PublishActivity.nameSet; if (this.font.EditDockingPane != null && this.font.EditDockingPane.Count > 0) { StreamFactory fontDict = this.font.EditDockingPane[0]; if (fontDict != null && (object)fontDict.nameSet != null) { if (this.font.PublishActivity.userDataID) { matrix = new MivaFen.Graphics.PdfMatrix(matrix); matrix.Multiply(fontDict.nameSet); } else { matrix = fontDict.nameSet; } } } MivaFen.Graphics.PdfMatrix transform = new MivaFen.Graphics.PdfMatrix(matrix); path.EnableQueue(transform); glyph.EnableMenuItem.Add(path.RemoveSolution()); } catch { } } return glyph;
        }
        /// <summary>
        /// Runs one charstring while sharing stack, hintCount and path with the caller.
        /// widthPending is local, so every call, including subroutine and accent runs, can take a
        /// leading width again.
        /// </summary>
        private void Execute(byte[] code, int fontIndex, DriveInvoker stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            // Bytes 32–246 push op-139 (139→0, 32→-107). 247–250 with the next byte push
            // (op-247)*256+next+108 (250,255→1131), and 251–254 push the negation (254,255→-1131).
            // Byte 28 pushes a signed big-endian 16-bit value (FF FE→-2); 255 pushes 16.16 fixed
            // (00 01 80 00→1.5). Escape 12 reads its sub-opcode from the next byte and always
            // consumes it, ignoring unknown ones. Only op 31 breaks out of the switch, reaching
            // the trailing HorizontalVerticalCurveTo; bytes 0, 2, 9, 11, 13 and 15–17 are ignored.
            bool widthPending = true; int op = 0; double number = 0; for (int position = 0; position < code.Length; position++) { op = code[position]; if (op >= 32 && op <= 246) { number = op - 139; stack.ProcessReference(number); } else if (op >= 247 && op <= 250) { int next = code[position + 1]; number = (op - 247) * 256 + next + 108; stack.ProcessReference(number); position++; } else if (op >= 251 && op <= 254) { int next = code[position + 1]; number = -(op - 251) * 256 - next - 108; stack.ProcessReference(number); position++; } else { switch (op) { case 2: continue; case 9: continue; case 11: continue; case 13: continue; case 15: continue; case 16: continue; case 17: continue; default: if (op != 255) { continue; } short integerPart = (short)((code[position + 1] << 8) + code[position + 2]); int fraction = (code[position + 3] << 8) + code[position + 4]; number = integerPart + fraction / 65536f; stack.ProcessReference(number); position += 4; continue; case 28: number = (short)((code[position + 1] << 8) + code[position + 2]); stack.ProcessReference(number); position += 2; continue; case 1: this.ParseHorizontalStems(stack, ref hintCount, ref widthPending); continue; case 3: this.ParseVerticalStems(stack, ref hintCount, ref widthPending); continue; case 4: this.VerticalMoveTo(stack, path, ref widthPending); continue; case 5: this.LineTo(stack, path); continue; case 6: this.HorizontalLineTo(stack, path); continue; case 7: this.VerticalLineTo(stack, path); continue; case 8: this.CurveTo(stack, path); continue; case 10: this.CallLocalSubroutine(fontIndex, stack, ref hintCount, path); continue; case 12: switch (code[position + 1]) { case 3: this.And(stack); break; case 4: this.Or(stack); break; case 5: this.Not(stack); break; case 9: this.Abs(stack); break; case 10: this.Add(stack); break; case 11: this.Subtract(stack); break; case 12: this.Divide(stack); break; case 14: this.Negate(stack); break; case 15: this.Equal(stack); break; case 18: this.Drop(stack); break; case 20: this.Put(stack); break; case 21: this.Get(stack); break; case 22: this.IfElse(stack); break; case 23: this.PushRandom(stack); break; case 24: this.Multiply(stack); break; case 26: this.SquareRoot(stack); break; case 27: this.Duplicate(stack); break; case 28: this.Exchange(stack); break; case 29: this.Index(stack); break; case 30: this.Roll(stack); break; case 34: this.HorizontalFlex(stack, path); break; case 35: this.Flex(stack, path); break; case 36: this.HorizontalFlex1(stack, path); break; case 37: this.Flex1(stack, path); break; } position++; continue; case 14: this.EndChar(fontIndex, stack, ref hintCount, path); continue; case 18: this.ParseHorizontalStems(stack, ref hintCount, ref widthPending); continue; case 19: position += this.ParseHintMask(stack, ref hintCount, ref widthPending); continue; case 20: position += this.ParseCounterMask(stack, ref hintCount, ref widthPending); continue; case 21: this.MoveTo(stack, path, ref widthPending); continue; case 22: this.HorizontalMoveTo(stack, path, ref widthPending); continue; case 23: this.ParseVerticalStems(stack, ref hintCount, ref widthPending); continue; case 24: this.CurveLine(stack, path); continue; case 25: this.LineCurve(stack, path); continue; case 26: this.VerticalVerticalCurveTo(stack, path); continue; case 27: this.HorizontalHorizontalCurveTo(stack, path); continue; case 29: this.CallGlobalSubroutine(fontIndex, stack, ref hintCount, path); continue; case 30: this.VerticalHorizontalCurveTo(stack, path); continue; case 31: break; } this.HorizontalVerticalCurveTo(stack, path); } } }
        /// <summary>
        /// Only the first stem or move operator of a run can take the width. Here an odd operand
        /// count means one extra leading value, which ProcessMemory takes before stems are counted.
        /// Each remaining pair counts as one stem: 5 operands give a width and 2 stems.
        /// </summary>
        private void ParseHorizontalStems(DriveInvoker stack, ref int hintCount, ref bool widthPending) { if (widthPending && stack.ResolveNode % 2 == 1) { double width = stack.ProcessMemory(); widthPending = false; } while (stack.ResolveNode > 0) { ++hintCount; double edge = stack.ExtractReference(); edge = stack.ExtractReference(); } }
        /// <summary>
        /// Counts the same way as horizontal stems and adds to the same hintCount, which later
        /// sizes the hint and counter masks.
        /// </summary>
        private void ParseVerticalStems(DriveInvoker stack, ref int hintCount, ref bool widthPending) { if (widthPending && stack.ResolveNode % 2 == 1) { double width = stack.ProcessMemory(); widthPending = false; } while (stack.ResolveNode > 0) { ++hintCount; double edge = stack.ExtractReference(); edge = stack.ExtractReference(); } }
        /// <summary>
        /// Operands still on the stack when hintmask arrives are implicit vertical stems and are
        /// counted first. The mask has one bit per stem, rounded up to whole bytes: 8 stems need 1
        /// byte, 9 need 2 and none need 0. Execute adds the returned count to its position to step
        /// over the mask.
        /// </summary>
        private int ParseHintMask(DriveInvoker stack, ref int hintCount, ref bool widthPending) { int maskBytes = 0; if (stack.ResolveNode > 0) { this.ParseVerticalStems(stack, ref hintCount, ref widthPending); } if (hintCount > 0) { maskBytes = (hintCount - 1) / 8 + 1; } stack.EnableQueue(); return maskBytes; }
        /// <summary>
        /// Counter masks are sized exactly like hint masks, from the running stem count.
        /// </summary>
        private int ParseCounterMask(DriveInvoker stack, ref int hintCount, ref bool widthPending) { int maskBytes = 0; if (stack.ResolveNode > 0) { this.ParseVerticalStems(stack, ref hintCount, ref widthPending); } if (hintCount > 0) { maskBytes = (hintCount - 1) / 8 + 1; } stack.EnableQueue(); return maskBytes; }
        /// <summary>
        /// rmoveto takes two operands, so an odd count signals a leading width: 3 operands are read
        /// as width, dx and dy.
        /// </summary>
        private void MoveTo(DriveInvoker stack, ExtensibleGraphicPath path, ref bool widthPending) { if (widthPending) { if (stack.ResolveNode % 2 == 1) { double width = stack.ProcessMemory(); widthPending = false; } } double dx = stack.ProcessMemory(); double dy = stack.ProcessMemory(); path.JoinPage(dx, dy); stack.EnableQueue(); }
        /// <summary>
        /// hmoveto takes one operand, so here an even count signals the width: 2 operands are read
        /// as width and dx. JoinPage receives a zero dy.
        /// </summary>
        private void HorizontalMoveTo(DriveInvoker stack, ExtensibleGraphicPath path, ref bool widthPending) { if (widthPending) { if (stack.ResolveNode % 2 == 0) { double width = stack.ProcessMemory(); widthPending = false; } } double dx = stack.ProcessMemory(); path.JoinPage(dx, 0); stack.EnableQueue(); }
        /// <summary>
        /// Mirrors HorizontalMoveTo with the single delta on the y axis and a zero dx.
        /// </summary>
        private void VerticalMoveTo(DriveInvoker stack, ExtensibleGraphicPath path, ref bool widthPending) { if (widthPending) { if (stack.ResolveNode % 2 == 0) { double width = stack.ProcessMemory(); widthPending = false; } } double dy = stack.ProcessMemory(); path.JoinPage(0, dy); stack.EnableQueue(); }
        /// <summary>
        /// Each pair of operands becomes one segment passed to ExtractForm; a single leftover
        /// operand draws nothing.
        /// </summary>
        private void LineTo(DriveInvoker stack, ExtensibleGraphicPath path) { while (stack.ResolveNode >= 2) { double dx = stack.ProcessMemory(); double dy = stack.ProcessMemory(); path.ExtractForm(dx, dy); } stack.EnableQueue(); }
        /// <summary>
        /// Segments alternate horizontal and vertical. An odd count starts with a lone horizontal
        /// and then reads (dy, dx) pairs, while an even count reads (dx, dy) pairs. For example, 3
        /// operands draw horizontal, vertical, horizontal.
        /// </summary>
        private void HorizontalLineTo(DriveInvoker stack, ExtensibleGraphicPath path) { if (stack.ResolveNode % 2 == 1) { double dx = stack.ProcessMemory(); path.ExtractForm(dx, 0); while (stack.ResolveNode > 0) { double dy = stack.ProcessMemory(); path.ExtractForm(0, dy); dx = stack.ProcessMemory(); path.ExtractForm(dx, 0); } } else { while (stack.ResolveNode > 0) { double dx = stack.ProcessMemory(); path.ExtractForm(dx, 0); double dy = stack.ProcessMemory(); path.ExtractForm(0, dy); } } }
        /// <summary>
        /// Mirrors HorizontalLineTo with the first segment vertical: 4 operands draw vertical,
        /// horizontal, vertical, horizontal.
        /// </summary>
        private void VerticalLineTo(DriveInvoker stack, ExtensibleGraphicPath path) { if (stack.ResolveNode % 2 == 1) { double dy = stack.ProcessMemory(); path.ExtractForm(0, dy); while (stack.ResolveNode > 0) { double dx = stack.ProcessMemory(); path.ExtractForm(dx, 0); dy = stack.ProcessMemory(); path.ExtractForm(0, dy); } } else { while (stack.ResolveNode > 0) { double dy = stack.ProcessMemory(); path.ExtractForm(0, dy); double dx = stack.ProcessMemory(); path.ExtractForm(dx, 0); } } }
        /// <summary>
        /// Every six operands form one curve: the deltas to the first control point, the second
        /// control point and the end point. Fewer than six left over are not drawn.
        /// </summary>
        private void CurveTo(DriveInvoker stack, ExtensibleGraphicPath path) { while (stack.ResolveNode >= 6) { double dxa = stack.ProcessMemory(); double dya = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dxc = stack.ProcessMemory(); double dyc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dya, dxb, dyb, dxc, dyc); } stack.EnableQueue(); }
        /// <summary>
        /// Curves are taken only while eight or more operands remain, which leaves the final two
        /// for the closing line. For example, 14 operands draw two curves and then a line.
        /// </summary>
        private void CurveLine(DriveInvoker stack, ExtensibleGraphicPath path) { while (stack.ResolveNode >= 8) { double dxa = stack.ProcessMemory(); double dya = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dxc = stack.ProcessMemory(); double dyc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dya, dxb, dyb, dxc, dyc); } double dx = stack.ProcessMemory(); double dy = stack.ProcessMemory(); path.ExtractForm(dx, dy); stack.EnableQueue(); }
        /// <summary>
        /// Lines are taken while eight or more operands remain, leaving six for the closing curve.
        /// For example, 10 operands draw two lines and then one curve.
        /// </summary>
        private void LineCurve(DriveInvoker stack, ExtensibleGraphicPath path) { while (stack.ResolveNode >= 8) { double dx = stack.ProcessMemory(); double dy = stack.ProcessMemory(); path.ExtractForm(dx, dy); } double dxa = stack.ProcessMemory(); double dya = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dxc = stack.ProcessMemory(); double dyc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dya, dxb, dyb, dxc, dyc); stack.EnableQueue(); }
        /// <summary>
        /// An odd count supplies dx1 for the first curve only; it is reset to zero afterwards. Each
        /// curve's end x delta is zero, so a 5-operand stack draws one curve that starts with dx1
        /// and ends straight above its second control point.
        /// </summary>
        private void VerticalVerticalCurveTo(DriveInvoker stack, ExtensibleGraphicPath path) { double dx1 = 0; if (stack.ResolveNode % 2 == 1) { dx1 = stack.ProcessMemory(); } while (stack.ResolveNode >= 4) { double dya = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dyc = stack.ProcessMemory(); path.DisconnectBookmark(dx1, dya, dxb, dyb, 0, dyc); dx1 = 0; } stack.EnableQueue(); }
        /// <summary>
        /// Mirrors VerticalVerticalCurveTo: an optional leading dy1 applies to the first curve
        /// only, and each curve's end y delta is zero.
        /// </summary>
        private void HorizontalHorizontalCurveTo(DriveInvoker stack, ExtensibleGraphicPath path) { double dy1 = 0; if (stack.ResolveNode % 2 == 1) { dy1 = stack.ProcessMemory(); } while (stack.ResolveNode >= 4) { double dxa = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dxc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dy1, dxb, dyb, dxc, 0); dy1 = 0; } stack.EnableQueue(); }
        /// <summary>
        /// Curves alternate tangent direction, starting vertical. A count of 8k+4 or 8k+5 begins
        /// with one vertical-start curve, and a count of 8k or 8k+1 begins with a pair. A fifth
        /// leftover operand is taken with ExtractReference before the other four and becomes the
        /// last curve's extra end delta. Any other count draws nothing. C# evaluates arguments left
        /// to right, so reordering arguments changes which operand lands where.
        /// </summary>
        private void VerticalHorizontalCurveTo(DriveInvoker stack, ExtensibleGraphicPath path) { int count = stack.ResolveNode; if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) { double last = 0; if (count == 5) { last = stack.ExtractReference(); } path.DisconnectBookmark(0, stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), last); while (stack.ResolveNode >= 8) { path.DisconnectBookmark(stack.ProcessMemory(), 0, stack.ProcessMemory(), stack.ProcessMemory(), 0, stack.ProcessMemory()); last = stack.ResolveNode == 5 ? (stack.ExtractReference()) : (0); path.DisconnectBookmark(0, stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), last); } } else if (count % 8 == 0 || count % 8 == 1) { while (stack.ResolveNode >= 8) { path.DisconnectBookmark(0, stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), 0); double last = stack.ResolveNode == 5 ? stack.ExtractReference() : 0; path.DisconnectBookmark(stack.ProcessMemory(), 0, stack.ProcessMemory(), stack.ProcessMemory(), last, stack.ProcessMemory()); } } stack.EnableQueue(); }
        /// <summary>
        /// Mirrors VerticalHorizontalCurveTo but starts with a horizontal tangent. A fifth leftover
        /// operand therefore becomes an end x delta on a horizontal-start curve and an end y delta
        /// on a vertical-start curve.
        /// </summary>
        private void HorizontalVerticalCurveTo(DriveInvoker stack, ExtensibleGraphicPath path) { int count = stack.ResolveNode; if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1) { double last = 0; if (count == 5) { last = stack.ExtractReference(); } path.DisconnectBookmark(stack.ProcessMemory(), 0, stack.ProcessMemory(), stack.ProcessMemory(), last, stack.ProcessMemory()); while (stack.ResolveNode >= 8) { path.DisconnectBookmark(0, stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), 0); last = stack.ResolveNode == 5 ? (stack.ExtractReference()) : (0); path.DisconnectBookmark(stack.ProcessMemory(), 0, stack.ProcessMemory(), stack.ProcessMemory(), last, stack.ProcessMemory()); } } else if (count % 8 == 0 || count % 8 == 1) { while (stack.ResolveNode >= 8) { path.DisconnectBookmark(stack.ProcessMemory(), 0, stack.ProcessMemory(), stack.ProcessMemory(), 0, stack.ProcessMemory()); double last = stack.ResolveNode == 5 ? stack.ExtractReference() : 0; path.DisconnectBookmark(0, stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), stack.ProcessMemory(), last); } } stack.EnableQueue(); }
        /// <summary>
        /// Reads twelve operands in order as two consecutive curves; it reads nothing after the
        /// twelfth.
        /// </summary>
        private void Flex(DriveInvoker stack, ExtensibleGraphicPath path) { double dxa = stack.ProcessMemory(); double dya = stack.ProcessMemory(); double dxb = stack.ProcessMemory(); double dyb = stack.ProcessMemory(); double dxc = stack.ProcessMemory(); double dyc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dya, dxb, dyb, dxc, dyc); dxa = stack.ProcessMemory(); dya = stack.ProcessMemory(); dxb = stack.ProcessMemory(); dyb = stack.ProcessMemory(); dxc = stack.ProcessMemory(); dyc = stack.ProcessMemory(); path.DisconnectBookmark(dxa, dya, dxb, dyb, dxc, dyc); stack.EnableQueue(); }
        /// <summary>
        /// Seven operands draw two curves. The first curve's second control point rises by dy2 and
        /// the second curve's falls by -dy2, and all other y deltas are zero, so the net vertical
        /// travel is dy2 - dy2 = 0. For example, dy2 = 30 is undone by -30.
        /// </summary>
        private void HorizontalFlex(DriveInvoker stack, ExtensibleGraphicPath path) { double dx1 = stack.ProcessMemory(); double dx2 = stack.ProcessMemory(); double dy2 = stack.ProcessMemory(); double dx3 = stack.ProcessMemory(); double dx4 = stack.ProcessMemory(); double dx5 = stack.ProcessMemory(); double dx6 = stack.ProcessMemory(); path.DisconnectBookmark(dx1, 0, dx2, dy2, dx3, 0); path.DisconnectBookmark(dx4, 0, dx5, -dy2, dx6, 0); stack.EnableQueue(); }
        /// <summary>
        /// The final point's single delta goes on the axis with the larger total travel. If the
        /// five dx values sum to 100 and the dy values to 20, last becomes dx6 and dy6 becomes -20.
        /// </summary>
        private void Flex1(DriveInvoker stack, ExtensibleGraphicPath path) { double dx1 = stack.ProcessMemory(); double dy1 = stack.ProcessMemory(); double dx2 = stack.ProcessMemory(); double dy2 = stack.ProcessMemory(); double dx3 = stack.ProcessMemory(); double dy3 = stack.ProcessMemory(); double dx4 = stack.ProcessMemory(); double dy4 = stack.ProcessMemory(); double dx5 = stack.ProcessMemory(); double dy5 = stack.ProcessMemory(); double dxSum = dx1 + dx2 + dx3 + dx4 + dx5; double dySum = dy1 + dy2 + dy3 + dy4 + dy5; double last = stack.ProcessMemory(); double dx6 = 0; double dy6 = 0; if (Math.Abs(dxSum) > Math.Abs(dySum)) { dx6 = last; dy6 = -dySum; } else { dx6 = -dxSum; dy6 = last; } path.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, dy3); path.DisconnectBookmark(dx4, dy4, dx5, dy5, dx6, dy6); stack.EnableQueue(); }
        /// <summary>
        /// The final y delta cancels the earlier ones, so the end point sits at the starting
        /// height: dy1 5, dy2 10 and dy5 -3 give -12.
        /// </summary>
        private void HorizontalFlex1(DriveInvoker stack, ExtensibleGraphicPath path) { double dx1 = stack.ProcessMemory(); double dy1 = stack.ProcessMemory(); double dx2 = stack.ProcessMemory(); double dy2 = stack.ProcessMemory(); double dx3 = stack.ProcessMemory(); double dx4 = stack.ProcessMemory(); double dx5 = stack.ProcessMemory(); double dy5 = stack.ProcessMemory(); double dx6 = stack.ProcessMemory(); path.DisconnectBookmark(dx1, dy1, dx2, dy2, dx3, 0); path.DisconnectBookmark(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5)); stack.EnableQueue(); }
        /// <summary>
        /// Composition runs only when both charstrings are found and no composition is already
        /// under way. The base runs first, then DeletePlugin receives the accent offset. hintCount
        /// is reset so that the accent's masks are sized from its own stems. The finally block
        /// clears the flag even if either run throws.
        /// </summary>
        private void EndChar(int fontIndex, DriveInvoker stack, ref int hintCount, ExtensibleGraphicPath path) { byte[] accentCode; byte[] baseCode; double adx; double ady; this.ReadAccentedCharacter(stack, out accentCode, out baseCode, out adx, out ady); if (accentCode != null && baseCode != null && !this.composingAccent) { this.composingAccent = true; try { this.Execute(baseCode, fontIndex, stack, ref hintCount, path); path.DeletePlugin(adx, ady); hintCount = 0; this.Execute(accentCode, fontIndex, stack, ref hintCount, path); } finally { this.composingAccent = false; } } }
        /// <summary>
        /// With four or more operands, everything beyond the last four is taken from the front and
        /// dropped, such as a width. The last four are read as adx, ady, base code and accent code,
        /// and each code passes through ReducePlugin before OrderLine fetches its charstring. With
        /// fewer than four operands, both outputs stay null.
        /// </summary>
        private void ReadAccentedCharacter(DriveInvoker stack, out byte[] accentCode, out byte[] baseCode, out double adx, out double ady) { int accentChar = 0; int baseChar = 0; accentCode = baseCode = null; adx = ady = 0; if (stack.ResolveNode >= 4) { while (stack.ResolveNode >= 5) { double ignored = stack.ProcessMemory(); } adx = stack.ProcessMemory(); ady = stack.ProcessMemory(); baseChar = (int)stack.ProcessMemory(); accentChar = (int)stack.ProcessMemory(); accentChar = this.font.ReducePlugin(accentChar); accentCode = this.font.OrderLine(accentChar); baseChar = this.font.ReducePlugin(baseChar); baseCode = this.font.OrderLine(baseChar); } }
        /// <summary>
        /// The subroutine index is the value taken by ExtractReference. A null result from
        /// ExtractControl skips the call.
        /// </summary>
        private void CallLocalSubroutine(int fontIndex, DriveInvoker stack, ref int hintCount, ExtensibleGraphicPath path) { int subroutineIndex = (int)stack.ExtractReference(); byte[] code = this.font.ExtractControl(fontIndex, subroutineIndex, true); if (code != null) { this.ExecuteSubroutine(code, fontIndex, stack, ref hintCount, path); } }
        /// <summary>
        /// Works like the local call, but the code is looked up through AttachBuilder without the
        /// font index.
        /// </summary>
        private void CallGlobalSubroutine(int fontIndex, DriveInvoker stack, ref int hintCount, ExtensibleGraphicPath path) { int subroutineIndex = (int)stack.ExtractReference(); byte[] code = this.font.AttachBuilder(subroutineIndex, true); if (code != null) { this.ExecuteSubroutine(code, fontIndex, stack, ref hintCount, path); } }
        /// <summary>
        /// At depth ten this returns without running. The finally block restores the depth even
        /// when the nested run throws, so later calls are not blocked.
        /// </summary>
        private void ExecuteSubroutine(byte[] code, int fontIndex, DriveInvoker stack, ref int hintCount, ExtensibleGraphicPath path) { if (this.subroutineDepth >= MaxSubroutineDepth) { return; } this.subroutineDepth++; try { this.Execute(code, fontIndex, stack, ref hintCount, path); } finally { this.subroutineDepth--; } }
        /// <summary>
        /// Pushes 1 only when both operands are nonzero, otherwise 0; both are removed either way.
        /// </summary>
        private void And(DriveInvoker stack) { double first = stack.ExtractReference(); if (stack.ExtractReference() != 0 && first != 0) { stack.ProcessReference(1); } else { stack.ProcessReference(0); } }
        /// <summary>
        /// Pushes 1 when either operand is nonzero, otherwise 0.
        /// </summary>
        private void Or(DriveInvoker stack) { double first = stack.ExtractReference(); if (stack.ExtractReference() != 0 || first != 0) { stack.ProcessReference(1); } else { stack.ProcessReference(0); } }
        private void Not(DriveInvoker stack) { if (stack.ExtractReference() != 0) { stack.ProcessReference(0); } else { stack.ProcessReference(1); } }
        /// <summary>
        /// Compares the two operands exactly as doubles and pushes 1 or 0.
        /// </summary>
        private void Equal(DriveInvoker stack) { double first = stack.ExtractReference(); if (stack.ExtractReference() == first) { stack.ProcessReference(1); } else { stack.ProcessReference(0); } }
        /// <summary>
        /// Operands are pushed as s1 s2 v1 v2: the stack 10 20 3 5 leaves 10 because 3 &lt;= 5, and
        /// 10 20 7 5 leaves 20.
        /// </summary>
        private void IfElse(DriveInvoker stack) { double v2 = stack.ExtractReference(); double v1 = stack.ExtractReference(); double s2 = stack.ExtractReference(); double s1 = stack.ExtractReference(); if (v1 <= v2) { stack.ProcessReference(s1); } else { stack.ProcessReference(s2); } }
        /// <summary>
        /// The value is pushed before the index. Both are removed, and an index outside 0..63
        /// discards the value.
        /// </summary>
        private void Put(DriveInvoker stack) { int index = (int)stack.ExtractReference(); double value = stack.ExtractReference(); if (index >= 0) { if (index < this.transientArray.Length) { this.transientArray[index] = value; } } }
        /// <summary>
        /// An index outside 0..63 pushes nothing, so the stack ends one value shorter.
        /// </summary>
        private void Get(DriveInvoker stack) { int index = (int)stack.ExtractReference(); if (index >= 0 && index < this.transientArray.Length) { stack.ProcessReference(this.transientArray[index]); } }
        private void Abs(DriveInvoker stack) { double value = stack.ExtractReference(); stack.ProcessReference(Math.Abs(value)); }
        /// <summary>
        /// The earlier-pushed operand is the left one: 10 3 subtracted gives 7, and the same order
        /// applies to Add, Multiply and Divide.
        /// </summary>
        private void Add(DriveInvoker stack) { double second = stack.ExtractReference(); double first = stack.ExtractReference(); stack.ProcessReference(first + second); }
        private void Subtract(DriveInvoker stack) { double second = stack.ExtractReference(); double first = stack.ExtractReference(); stack.ProcessReference(first - second); }
        /// <summary>
        /// A zero divisor pushes 0 instead of dividing.
        /// </summary>
        private void Divide(DriveInvoker stack) { double divisor = stack.ExtractReference(); double dividend = stack.ExtractReference(); if (divisor != 0) { stack.ProcessReference(dividend / divisor); } else { stack.ProcessReference(0); } }
        private void Negate(DriveInvoker stack) { double value = stack.ExtractReference(); stack.ProcessReference(-value); }
        /// <summary>
        /// NextDouble rounded through float falls in [0, 1]; zero is replaced by 1, so the pushed
        /// value is never 0.
        /// </summary>
        private void PushRandom(DriveInvoker stack) { double value = (float)new Random().NextDouble(); if (value == 0) { value = 1; } stack.ProcessReference(value); }
        private void Multiply(DriveInvoker stack) { double second = stack.ExtractReference(); double first = stack.ExtractReference(); stack.ProcessReference(first * second); }
        /// <summary>
        /// Negative inputs are clamped to 0 before the root, and the result is rounded through
        /// float.
        /// </summary>
        private void SquareRoot(DriveInvoker stack) { double value = stack.ExtractReference(); if (value < 0) { value = 0; } stack.ProcessReference((float)Math.Sqrt(value)); }
        private void Drop(DriveInvoker stack) { stack.ExtractReference(); }
        private void Exchange(DriveInvoker stack) { double second = stack.ExtractReference(); double first = stack.ExtractReference(); stack.ProcessReference(second); stack.ProcessReference(first); }
        /// <summary>
        /// After the index is removed, 0 selects the top value: with a b c and index 1 the copy is
        /// b. A negative or too-large index copies the top.
        /// </summary>
        private void Index(DriveInvoker stack) { int index = (int)stack.ExtractReference(); if (index < 0 || index >= stack.ResolveNode) { index = 0; } stack.ProcessReference(stack[stack.ResolveNode - index - 1]); }
        /// <summary>
        /// The shift is removed first and the count second; a count of zero or less leaves the
        /// remaining stack untouched.
        /// </summary>
        private void Roll(DriveInvoker stack) { int shift = (int)stack.ExtractReference(); int count = (int)stack.ExtractReference(); if (count > 0) { stack.UnregisterBitmap(count, shift); } }
        private void Duplicate(DriveInvoker stack) { stack.ProcessReference(stack.RebuildStore()); }
    }
}
