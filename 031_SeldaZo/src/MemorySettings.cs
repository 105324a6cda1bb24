/*
 * Decodes CFF Type 2 charstrings from the font held in _font into glyph outlines on an
 * ExtensibleGraphicPath. OrderTeltanex resolves the glyph index, fetches the charstring bytes with
 * PrintPane and runs ExecuteCharString. ExecuteCharString pushes operands onto a SelectionEditor
 * and sends each operator to a helper that reads its operands and appends moves, lines or Bézier
 * segments to the path. Subroutine calls and accent composition re-enter ExecuteCharString with
 * the same stack, hint count and path, bounded by _subroutineDepth and _composingAccent. Hint
 * operators only count stems, so mask bytes can be skipped, and the advance width operand is read
 * and dropped.
 */
using System;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


namespace SeldaZo
{
    internal class MemorySettings
    {
        /// <summary>
        /// Font source for charstrings, subroutines, glyph-index mapping and matrices.
        /// </summary>
        private BookmarkScope _font;
        /// <summary>
        /// Storage for the put and get operators, allocated once in the constructor, so values
        /// stored while decoding one glyph remain visible to later glyphs decoded by the same
        /// instance.
        /// </summary>
        private double[] _transientArray;
        /// <summary>
        /// Upper bound on nested local plus global subroutine calls, so a subroutine that calls
        /// itself stops after ten levels instead of overflowing the call stack.
        /// </summary>
        private const int MaxSubroutineDepth = 10;
        /// <summary>
        /// Current nesting level of subroutine calls, shared by local and global calls and restored
        /// in their finally blocks.
        /// </summary>
        private int _subroutineDepth;
        /// <summary>
        /// Set while a base and accent pair is being drawn, so an endchar inside either part cannot
        /// start another composition.
        /// </summary>
        private bool _composingAccent;

        internal MemorySettings(BookmarkScope font)
        {
            _font = font;
            // 64 slots; Put and Get ignore indices outside 0 to 63.
            _transientArray = new double[64];
        }

        /// <summary>
        /// Builds the glyph for glyphIndex into path and returns it; an index that fails the checks
        /// below, a missing charstring or any exception during decoding returns a GlyphDefinition
        /// with no outline added.
        /// </summary>
        internal GlyphDefinition OrderTeltanex(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When addressInitialized is not 65535u and lastCaption is set, the index is remapped
            // through DisableMemory, and a result of 0 ends with an empty glyph; otherwise the
            // index is only bounds-checked against NavigateLine. Index 0 skips the remapping.
            if ((_font.DisposeOptions.addressInitialized != 65535u) && (_font.ProcessPath.lastCaption != null))
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = _font.ProcessPath.DisableMemory((ushort)glyphIndex);
                    if (glyphIndex == 0) return glyph;
                }
            }
            else if (glyphIndex >= _font.NavigateLine) return glyph;
            byte[] charString = _font.PrintPane(glyphIndex);
            if (charString != null)
            {
                // hintCount starts at zero for each glyph because mask lengths depend on the stems
                // declared so far in this glyph only.
                int fdIndex = _font.EnableProcess(glyphIndex); int hintCount = 0;
                // A fresh operand stack per glyph; subroutine calls and accent parts share it
                // rather than getting their own.
                SelectionEditor stack = new SelectionEditor();
                // Called on the path before any drawing operator runs for this glyph.
                path.ReduceServer();
                try
                {
                    ExecuteCharString(charString, fdIndex, stack, ref hintCount, path);
                    // The matrix defaults to the one in DisposeOptions and is only replaced or
                    // combined when the first entry of ExtractCondition carries its own matrix.
                    PdfMatrix fontMatrix = _font.DisposeOptions.propStoreID, glyphMatrix;
                    if (_font.ExtractCondition != null)
                    {
                        if (_font.ExtractCondition.Count > 0)
                        {
                            ToolbarContext fontDict = _font.ExtractCondition[0];
                            if ((fontDict != null) && ((object)fontDict.propStoreID != null))
                            {
                                if (_font.DisposeOptions.lockSet)
                                {
                                    // Multiply is applied to a new PdfMatrix built from fontMatrix
                                    // rather than to the DisposeOptions instance, and the result
                                    // combines both matrices; without lockSet the dictionary
                                    // matrix replaces the font matrix outright.
                                    fontMatrix = new PdfMatrix(fontMatrix); fontMatrix.Multiply(fontDict.propStoreID);
                                }
                                else
                                {
                                    fontMatrix = fontDict.propStoreID;
                                }
                            }
                        }
                    }
                    // The chosen matrix is wrapped in a new PdfMatrix before being handed to the
                    // path, and the finished outline from ClearControl becomes the glyph's only
                    // added entry.
                    glyphMatrix = new PdfMatrix(fontMatrix); path.IncreasePackage(glyphMatrix);
                    glyph.SelectPage.Add(path.ClearControl());
                }
                catch { }
            }
            return glyph;
        }
        /// <summary>
        /// Interprets one charstring; every branch either pushes a number or runs an operator, and
        /// each number form moves i past the extra bytes it reads so the for loop lands on the next
        /// token. widthPending starts true for every call, including subroutine and accent calls.
        /// </summary>
        private void ExecuteCharString(byte[] code, int fdIndex, SelectionEditor stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            bool widthPending = true; int op = 0;
            for (int i = 0; i < code.Length; i++)
            {
                op = code[i];
                // Single-byte integers: value is op minus 139, so 32 gives -107, 139 gives 0 and
                // 246 gives 107.
                if (op >= 32 && op <= 246)
                {
                    double number = op - 139; stack.CleanServer(number);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive integers from 108 to 1131: bytes 247, 0 give 108 and 250,
                    // 255 give 3*256+255+108 = 1131.
                    int next = code[i + 1]; double positive = (op - 247) * 256 + next + 108; stack.CleanServer(positive);
                    i++;
                }
                else if (op >= 251 && op <= 254)
                {
                    // Two-byte negative integers from -108 to -1131: bytes 251, 0 give -108 and
                    // 254, 255 give -1131.
                    int next = code[i + 1]; double negative = -(op - 251) * 256 - next - 108; stack.CleanServer(negative);
                    i++;
                }
                else
                {
                    // Inside this switch, continue moves straight to the next byte of the for
                    // loop; only operator 31 uses break, which reaches the HVCurveTo call after
                    // the switch.
                    switch (op)
                    {
                        // Operators 2, 9, 11, 13, 15, 16 and 17 are skipped with no stack change;
                        // 11 (return) needs no action because a subroutine ends when
                        // ExecuteCharString reaches the end of its bytes.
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
                            // 16.16 fixed-point number: a signed 16-bit integer part and an
                            // unsigned 16-bit fraction, so bytes 0x00 0x01 0x80 0x00 give 1 +
                            // 32768/65536 = 1.5; i += 4 skips the four data bytes.
                            short integerPart = (short)((code[i + 1] << 8) + code[i + 2]);
                            int fractionPart = (code[i + 3] << 8) + code[i + 4];
                            double fixedValue = integerPart + fractionPart / 65536f; stack.CleanServer(fixedValue);
                            i += 4; continue;
                        case 28:
                            // Signed 16-bit integer in the next two bytes, so 0xFF 0xFE gives -2
                            // through the cast to short.
                            double shortValue = (short)((code[i + 1] << 8) + code[i + 2]); stack.CleanServer(shortValue);
                            i += 2; continue;
                        case 1:
                            HorizontalStems(stack, ref hintCount, ref widthPending);
                            continue;
                        case 3:
                            VerticalStems(stack, ref hintCount, ref widthPending);
                            continue;
                        case 4:
                            VMoveTo(stack, path, ref widthPending);
                            continue;
                        case 5:
                            RLineTo(stack, path); continue;
                        case 6:
                            HLineTo(stack, path); continue;
                        case 7:
                            VLineTo(stack, path); continue;
                        case 8:
                            RRCurveTo(stack, path); continue;
                        case 10:
                            CallSubroutine(fdIndex, stack, ref hintCount, path);
                            continue;
                        case 12:
                            // Escape operator: the next byte selects the two-byte operator, and
                            // the i++ below skips it whatever it is, including unrecognised
                            // values.
                            switch (code[i + 1])
                            {
                                case 3:
                                    And(stack); break;
                                case 4:
                                    Or(stack); break;
                                case 5:
                                    Not(stack); break;
                                case 9:
                                    Abs(stack); break;
                                case 10:
                                    Add(stack); break;
                                case 11:
                                    Sub(stack); break;
                                case 12:
                                    Div(stack); break;
                                case 14:
                                    Neg(stack); break;
                                case 15:
                                    Equal(stack); break;
                                case 18:
                                    Drop(stack); break;
                                case 20:
                                    Put(stack); break;
                                case 21:
                                    Get(stack); break;
                                case 22:
                                    IfElse(stack); break;
                                case 23:
                                    PushRandom(stack); break;
                                case 24:
                                    Mul(stack); break;
                                case 26:
                                    Sqrt(stack); break;
                                case 27:
                                    Dup(stack); break;
                                case 28:
                                    Exchange(stack); break;
                                case 29:
                                    Index(stack); break;
                                case 30:
                                    Roll(stack); break;
                                case 34:
                                    HFlex(stack, path); break;
                                case 35:
                                    Flex(stack, path); break;
                                case 36:
                                    HFlex1(stack, path); break;
                                case 37:
                                    Flex1(stack, path); break;
                                default: break;
                            }
                            i++; continue;
                        case 14:
                            // Drawing does not stop here; the loop keeps reading any bytes that
                            // follow.
                            EndChar(fdIndex, stack, ref hintCount, path);
                            continue;
                        case 18:
                            HorizontalStems(stack, ref hintCount, ref widthPending);
                            continue;
                        case 19:
                            // The return value is the number of mask bytes that follow the
                            // operator; adding it to i, plus the loop's own i++, skips the mask.
                            i += HintMask(stack, ref hintCount, ref widthPending);
                            continue;
                        case 20:
                            i += CounterMask(stack, ref hintCount, ref widthPending);
                            continue;
                        case 21:
                            RMoveTo(stack, path, ref widthPending);
                            continue;
                        case 22:
                            HMoveTo(stack, path, ref widthPending);
                            continue;
                        case 23:
                            VerticalStems(stack, ref hintCount, ref widthPending);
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
                            CallGlobalSubroutine(fdIndex, stack, ref hintCount, path);
                            continue;
                        case 30:
                            VHCurveTo(stack, path);
                            continue;
                        case 31:
                            break;
                        default:
                            continue;
                    }
                    HVCurveTo(stack, path);
                }
            }
        }
        /// <summary>
        /// Stem operators only count stems for mask sizing; stem positions are popped in pairs and
        /// discarded. Stems come in pairs, so an odd operand count means the first-used operand is
        /// the advance width, which is taken only while widthPending is still true.
        /// </summary>
        void HorizontalStems(SelectionEditor stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && stack.DisableMemory % 2 == 1)
            {
                double width = stack.IncreasePackage();
                widthPending = false;
            }
            // Each pass takes two values and adds one stem, so six operands count three stems; an
            // odd leftover after the width has been taken is consumed as a pair member with the
            // last pass.
            while (stack.DisableMemory > 0)
            {
                hintCount++; double stemStart = stack.IncreasePage();
                double stemSize = stack.IncreasePage();
            }
        }
        void VerticalStems(SelectionEditor stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && stack.DisableMemory % 2 == 1)
            {
                stack.IncreasePackage(); widthPending = false;
            }
            while (stack.DisableMemory > 0)
            {
                hintCount++; double stemStart = stack.IncreasePage();
                double stemSize = stack.IncreasePage();
            }
        }
        /// <summary>
        /// Returns the mask length in bytes, one bit per stem rounded up to whole bytes: 10 stems
        /// give (10-1)/8+1 = 2 bytes and 8 stems give 1. Operands before the mask are treated as
        /// implicit vertical stems first, so they are counted before the length is computed.
        /// </summary>
        int HintMask(SelectionEditor stack, ref int hintCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.DisableMemory > 0) VerticalStems(stack, ref hintCount, ref widthPending);
            if (hintCount > 0) maskLength = (hintCount - 1) / 8 + 1;
            stack.SplitAspect(); return maskLength;
        }
        /// <summary>
        /// Same sizing as HintMask: operands before the mask are counted as vertical stems, and the
        /// return value is the byte count the caller skips.
        /// </summary>
        int CounterMask(SelectionEditor stack, ref int hintCount, ref bool widthPending)
        {
            int maskLength = 0;
            if (stack.DisableMemory > 0) VerticalStems(stack, ref hintCount, ref widthPending);
            if (hintCount > 0) maskLength = (hintCount - 1) / 8 + 1;
            stack.SplitAspect(); return maskLength;
        }
        /// <summary>
        /// rmoveto takes two operands, so a third means a leading width, which is removed first
        /// with IncreasePackage so that dx and dy are read from the operands that follow it.
        /// </summary>
        void RMoveTo(SelectionEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.DisableMemory % 2 == 1)
                {
                    double width = stack.IncreasePackage(); widthPending = false;
                }
            }
            double dx = stack.IncreasePackage();
            double dy = stack.IncreasePackage();
            path.DisconnectClient(dx, dy); stack.SplitAspect();
        }
        /// <summary>
        /// hmoveto takes one operand, so an even count such as 2 means a leading width to discard
        /// before dx is read.
        /// </summary>
        void HMoveTo(SelectionEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.DisableMemory % 2 == 0)
                {
                    double width = stack.IncreasePackage(); widthPending = false;
                }
            }
            double dx = stack.IncreasePackage();
            path.DisconnectClient(dx, 0.0); stack.SplitAspect();
        }
        /// <summary>
        /// vmoveto takes one operand, so an even count means a leading width to discard before dy
        /// is read.
        /// </summary>
        void VMoveTo(SelectionEditor stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.DisableMemory % 2 == 0)
                {
                    stack.IncreasePackage(); widthPending = false;
                }
            }
            double dy = stack.IncreasePackage();
            path.DisconnectClient(0.0, dy); stack.SplitAspect();
        }
        /// <summary>
        /// Draws one relative line per dx, dy pair; a single odd leftover value is dropped when the
        /// stack is cleared.
        /// </summary>
        void RLineTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            while (stack.DisableMemory >= 2)
            {
                double dx = stack.IncreasePackage();
                double dy = stack.IncreasePackage();
                path.LoadConnection(dx, dy);
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Lines alternate horizontal and vertical starting with horizontal. Operands 10, 20, 30
        /// are odd in count, so the path gets dx 10, then dy 20, then dx 30; an even count goes
        /// through the second loop, which emits dx then dy for each pair.
        /// </summary>
        void HLineTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            if (stack.DisableMemory % 2 == 1)
            {
                double dx = stack.IncreasePackage();
                path.LoadConnection(dx, 0.0);
                while (stack.DisableMemory > 0)
                {
                    double dy = stack.IncreasePackage();
                    path.LoadConnection(0.0, dy);
                    dx = stack.IncreasePackage();
                    path.LoadConnection(dx, 0.0);
                }
            }
            else
            {
                while (stack.DisableMemory > 0)
                {
                    double dx = stack.IncreasePackage();
                    path.LoadConnection(dx, 0.0);
                    double dy = stack.IncreasePackage();
                    path.LoadConnection(0.0, dy);
                }
            }
        }
        /// <summary>
        /// Mirror of HLineTo that starts with a vertical line: operands 10, 20, 30 give dy 10, dx
        /// 20, dy 30.
        /// </summary>
        void VLineTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            if (stack.DisableMemory % 2 == 1)
            {
                double dy = stack.IncreasePackage();
                path.LoadConnection(0.0, dy);
                while (stack.DisableMemory > 0)
                {
                    double dx = stack.IncreasePackage();
                    path.LoadConnection(dx, 0.0);
                    dy = stack.IncreasePackage();
                    path.LoadConnection(0.0, dy);
                }
            }
            else
            {
                while (stack.DisableMemory > 0)
                {
                    double dy = stack.IncreasePackage();
                    path.LoadConnection(0.0, dy);
                    double dx = stack.IncreasePackage();
                    path.LoadConnection(dx, 0.0);
                }
            }
        }
        /// <summary>
        /// Each group of six operands is one relative curve; up to five leftover values are dropped
        /// by the clear.
        /// </summary>
        void RRCurveTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            while (stack.DisableMemory >= 6)
            {
                double dx1 = stack.IncreasePackage();
                double dy1 = stack.IncreasePackage();
                double dx2 = stack.IncreasePackage();
                double dy2 = stack.IncreasePackage();
                double dx3 = stack.IncreasePackage();
                double dy3 = stack.IncreasePackage();
                path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Curves are read while at least eight values remain, so the last two always form the
        /// closing line: 8 operands give one curve and a line, 14 give two curves and a line.
        /// </summary>
        void RCurveLine(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            while (stack.DisableMemory >= 8)
            {
                double dx1 = stack.IncreasePackage();
                double dy1 = stack.IncreasePackage();
                double dx2 = stack.IncreasePackage();
                double dy2 = stack.IncreasePackage();
                double dx3 = stack.IncreasePackage();
                double dy3 = stack.IncreasePackage();
                path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double lineX = stack.IncreasePackage();
            double lineY = stack.IncreasePackage();
            path.LoadConnection(lineX, lineY); stack.SplitAspect();
        }
        /// <summary>
        /// Lines are read while at least eight values remain, leaving six for the closing curve: 8
        /// operands give one line and one curve, 10 give two lines and one curve.
        /// </summary>
        void RLineCurve(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            while (stack.DisableMemory >= 8)
            {
                double dx = stack.IncreasePackage();
                double dy = stack.IncreasePackage();
                path.LoadConnection(dx, dy);
            }
            double dx1 = stack.IncreasePackage();
            double dy1 = stack.IncreasePackage();
            double dx2 = stack.IncreasePackage();
            double dy2 = stack.IncreasePackage();
            double dx3 = stack.IncreasePackage();
            double dy3 = stack.IncreasePackage();
            path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SplitAspect();
        }
        /// <summary>
        /// Vertical-start curves; an odd count means the first value is dx1 for the first curve
        /// only, after which x resets to 0. Operands 5, 10, 20, 30, 40 give the curve (5, 10, 20,
        /// 30, 0, 40).
        /// </summary>
        void VVCurveTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double x = 0.0;
            if (stack.DisableMemory % 2 == 1) x = stack.IncreasePackage();
            while (stack.DisableMemory >= 4)
            {
                double dy1 = stack.IncreasePackage();
                double dx2 = stack.IncreasePackage();
                double dy2 = stack.IncreasePackage();
                double dy3 = stack.IncreasePackage();
                path.ExitVector(x, dy1, dx2, dy2, 0.0, dy3);
                x = 0.0;
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Horizontal counterpart of VVCurveTo: an odd leading value is dy1 for the first curve
        /// only, and every curve ends with dy3 = 0.
        /// </summary>
        void HHCurveTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double y = 0.0;
            if (stack.DisableMemory % 2 == 1) y = stack.IncreasePackage();
            while (stack.DisableMemory >= 4)
            {
                double dx1 = stack.IncreasePackage();
                double dx2 = stack.IncreasePackage();
                double dy2 = stack.IncreasePackage();
                double dx3 = stack.IncreasePackage();
                path.ExitVector(dx1, y, dx2, dy2, dx3, 0.0);
                y = 0.0;
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Curves alternate between starting vertical and starting horizontal. The branch is chosen
        /// by count: 4, 5, 12, 13 and similar counts start with a vertical-start curve, while 8, 9,
        /// 16, 17 start with pairs. Any other count draws nothing and the stack is just cleared.
        /// The argument lists rely on C# evaluating arguments left to right, so the IncreasePackage
        /// calls consume operands in order.
        /// </summary>
        void VHCurveTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            int count = stack.DisableMemory;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                // With exactly five operands the odd final value is popped from the top with
                // IncreasePage before the other four are read, and becomes dy3 of the only curve.
                double last = 0.0; if (count == 5) last = stack.IncreasePage();
                path.ExitVector(0.0, stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), last);
                while (stack.DisableMemory >= 8)
                {
                    path.ExitVector(stack.IncreasePackage(), 0.0, stack.IncreasePackage(), stack.IncreasePackage(), 0.0, stack.IncreasePackage());
                    // After four of the pair's eight operands are read, exactly five left means
                    // this is the last pair and carries the odd final value, popped from the top
                    // first. For 13 operands: 4 go to the first curve, 4 to the next, then 5
                    // remain, the extra one is popped, and the last 4 finish the final curve.
                    last = (stack.DisableMemory == 5) ? stack.IncreasePage() : 0.0;
                    path.ExitVector(0.0, stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), last);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // Counts such as 8 or 9 go here; for 9, five values remain after the first curve,
                // so the extra final value is popped from the top and used as dx3 of the
                // horizontal-end curve.
                while (stack.DisableMemory >= 8)
                {
                    path.ExitVector(0.0, stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), 0.0);
                    double last = (stack.DisableMemory == 5) ? stack.IncreasePage() : 0.0;
                    path.ExitVector(stack.IncreasePackage(), 0.0, stack.IncreasePackage(), stack.IncreasePackage(), last, stack.IncreasePackage());
                }
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Same layout as VHCurveTo with the two curve directions swapped: the first curve starts
        /// horizontal and ends vertical, and an odd final value becomes dx3 on horizontal-end
        /// curves and dy3 on vertical-end ones.
        /// </summary>
        void HVCurveTo(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            int count = stack.DisableMemory;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double last = 0.0; if (count == 5) last = stack.IncreasePage();
                path.ExitVector(stack.IncreasePackage(), 0.0, stack.IncreasePackage(), stack.IncreasePackage(), last, stack.IncreasePackage());
                while (stack.DisableMemory >= 8)
                {
                    path.ExitVector(0.0, stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), 0.0);
                    last = (stack.DisableMemory == 5) ? stack.IncreasePage() : 0.0;
                    path.ExitVector(stack.IncreasePackage(), 0.0, stack.IncreasePackage(), stack.IncreasePackage(), last, stack.IncreasePackage());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.DisableMemory >= 8)
                {
                    path.ExitVector(stack.IncreasePackage(), 0.0, stack.IncreasePackage(), stack.IncreasePackage(), 0.0, stack.IncreasePackage());
                    double last = (stack.DisableMemory == 5) ? stack.IncreasePage() : 0.0;
                    path.ExitVector(0.0, stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), stack.IncreasePackage(), last);
                }
            }
            stack.SplitAspect();
        }
        /// <summary>
        /// Flex reads twelve operands as two relative curves; any further operands, including the
        /// flex depth, are dropped by the clear.
        /// </summary>
        void Flex(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreasePackage();
            double dy1 = stack.IncreasePackage();
            double dx2 = stack.IncreasePackage();
            double dy2 = stack.IncreasePackage();
            double dx3 = stack.IncreasePackage();
            double dy3 = stack.IncreasePackage();
            path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            dx1 = stack.IncreasePackage();
            dy1 = stack.IncreasePackage();
            dx2 = stack.IncreasePackage();
            dy2 = stack.IncreasePackage();
            dx3 = stack.IncreasePackage();
            dy3 = stack.IncreasePackage();
            path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.SplitAspect();
        }
        /// <summary>
        /// hflex takes seven operands; the second curve uses -dy2 so the path returns to the height
        /// it started at, and all the other y offsets are zero.
        /// </summary>
        void HFlex(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreasePackage();
            double dx2 = stack.IncreasePackage();
            double dy2 = stack.IncreasePackage();
            double dx3 = stack.IncreasePackage();
            double dx4 = stack.IncreasePackage();
            double dx5 = stack.IncreasePackage();
            double dx6 = stack.IncreasePackage();
            path.ExitVector(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.ExitVector(dx4, 0.0, dx5, -dy2, dx6, 0.0);
            stack.SplitAspect();
        }
        /// <summary>
        /// flex1 takes eleven operands. The last one is dx6 or dy6, chosen by which of the summed x
        /// or y offsets of the first five points is larger in magnitude, and the other coordinate
        /// is set to cancel its sum. For sums (100, 10), d6 becomes dx6 and dy6 is -10, so the
        /// curve ends back at the starting y.
        /// </summary>
        void Flex1(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreasePackage();
            double dy1 = stack.IncreasePackage();
            double dx2 = stack.IncreasePackage();
            double dy2 = stack.IncreasePackage();
            double dx3 = stack.IncreasePackage();
            double dy3 = stack.IncreasePackage();
            double dx4 = stack.IncreasePackage();
            double dy4 = stack.IncreasePackage();
            double dx5 = stack.IncreasePackage();
            double dy5 = stack.IncreasePackage();
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
            double sumY = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = stack.IncreasePackage();
            double dx6 = 0.0; double dy6 = 0.0;
            if (System.Math.Abs(sumX) > System.Math.Abs(sumY)) { dx6 = d6; dy6 = -sumY; }
            else { dx6 = -sumX; dy6 = d6; }
            path.ExitVector(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ExitVector(dx4, dy4, dx5, dy5, dx6, dy6);
            stack.SplitAspect();
        }
        /// <summary>
        /// hflex1 takes nine operands; the final dy is -(dy1 + dy2 + dy5), bringing the end point
        /// back to the starting height.
        /// </summary>
        void HFlex1(SelectionEditor stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreasePackage();
            double dy1 = stack.IncreasePackage();
            double dx2 = stack.IncreasePackage();
            double dy2 = stack.IncreasePackage();
            double dx3 = stack.IncreasePackage();
            double dx4 = stack.IncreasePackage();
            double dx5 = stack.IncreasePackage();
            double dy5 = stack.IncreasePackage();
            double dx6 = stack.IncreasePackage();
            path.ExitVector(dx1, dy1, dx2, dy2, dx3, 0.0);
            path.ExitVector(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.SplitAspect();
        }
        /// <summary>
        /// If the operands describe a base and accent pair and no composition is already running,
        /// draws the base glyph, moves by the offset and then draws the accent into the same path.
        /// Otherwise the stack is left as ReadAccentedCharacter left it.
        /// </summary>
        void EndChar(int fdIndex, SelectionEditor stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            byte[] accentCode; byte[] baseCode; double offsetX, offsetY;
            ReadAccentedCharacter(stack, out accentCode, out baseCode, out offsetX, out offsetY);
            if (accentCode != null && baseCode != null && !_composingAccent)
            {
                _composingAccent = true;
                try
                {
                    ExecuteCharString(baseCode, fdIndex, stack, ref hintCount, path);
                    // hintCount is reset because the accent's charstring declares its own stems
                    // and its mask lengths must count only those.
                    path.NavigateConnection(offsetX, offsetY); hintCount = 0;
                    ExecuteCharString(accentCode, fdIndex, stack, ref hintCount, path);
                }
                finally
                {
                    _composingAccent = false;
                }
            }
        }
        /// <summary>
        /// Expects the four composition operands offsetX, offsetY, base code and accent code at the
        /// end of the stack; with fewer than four, both outputs stay null and nothing is composed.
        /// Any extra leading values are taken with IncreasePackage and discarded until exactly four
        /// remain.
        /// </summary>
        void ReadAccentedCharacter(SelectionEditor stack, out byte[] accentCode, out byte[] baseCode, out double offsetX, out double offsetY)
        {
            int accentChar = 0; int baseChar = 0;
            accentCode = baseCode = null; offsetX = offsetY = 0.0;
            if (stack.DisableMemory >= 4)
            {
                while (stack.DisableMemory >= 5)
                {
                    double width = stack.IncreasePackage();
                }
                offsetX = stack.IncreasePackage();
                offsetY = stack.IncreasePackage();
                baseChar = (int)stack.IncreasePackage(); accentChar = (int)stack.IncreasePackage();
                // Each code goes through JoinTeltanex before PrintPane fetches its charstring; a
                // null result for either part disables composition in EndChar.
                accentChar = _font.JoinTeltanex(accentChar);
                accentCode = _font.PrintPane(accentChar);
                baseChar = _font.JoinTeltanex(baseChar);
                baseCode = _font.PrintPane(baseChar);
            }
        }
        /// <summary>
        /// The index is popped before the depth check, so when the call is skipped for depth or a
        /// missing subroutine, the index is still consumed and the rest of the stack is unchanged.
        /// </summary>
        void CallSubroutine(int fdIndex, SelectionEditor stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.IncreasePage();
            if (_subroutineDepth >= MaxSubroutineDepth) return;
            // Local subroutines come from ViewEmulator for the glyph's fdIndex, while global ones
            // come from FormatVector without it.
            byte[] subroutine = _font.ViewEmulator(fdIndex, subroutineIndex, true);
            if (subroutine == null) return;
            _subroutineDepth++;
            try
            {
                ExecuteCharString(subroutine, fdIndex, stack, ref hintCount, path);
            }
            finally
            {
                // Restored in finally so an exception thrown inside the subroutine does not leave
                // the depth raised for later glyphs decoded by this instance.
                _subroutineDepth--;
            }
        }
        /// <summary>
        /// Same flow as CallSubroutine but through FormatVector; both share _subroutineDepth, so
        /// mixed local and global nesting counts toward the same limit of ten.
        /// </summary>
        void CallGlobalSubroutine(int fdIndex, SelectionEditor stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.IncreasePage();
            if (_subroutineDepth >= MaxSubroutineDepth) return;
            byte[] subroutine = _font.FormatVector(subroutineIndex, true);
            if (subroutine == null) return;
            _subroutineDepth++;
            try
            {
                ExecuteCharString(subroutine, fdIndex, stack, ref hintCount, path);
            }
            finally
            {
                _subroutineDepth--;
            }
        }
        /// <summary>
        /// Logical operators push 1.0 or 0.0 and treat any nonzero operand as true.
        /// </summary>
        void And(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            if ((stack.IncreasePage() != 0.0) && (second != 0.0)) stack.CleanServer(1.0);
            else stack.CleanServer(0.0);
        }
        void Or(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            if ((stack.IncreasePage() != 0.0) || (second != 0.0)) stack.CleanServer(1.0);
            else stack.CleanServer(0.0);
        }
        void Not(SelectionEditor stack)
        {
            if (stack.IncreasePage() != 0.0) stack.CleanServer(0.0);
            else stack.CleanServer(1.0);
        }
        void Equal(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            if (stack.IncreasePage() == second) stack.CleanServer(1.0);
            else stack.CleanServer(0.0);
        }
        /// <summary>
        /// Operands are s1 s2 v1 v2 from bottom to top; pushes s1 when v1 &lt;= v2, otherwise s2.
        /// With 5 7 3 4 on the stack it pushes 5.
        /// </summary>
        void IfElse(SelectionEditor stack)
        {
            double value2 = stack.IncreasePage();
            double value1 = stack.IncreasePage();
            double second = stack.IncreasePage();
            double first = stack.IncreasePage();
            if (value1 <= value2) stack.CleanServer(first);
            else stack.CleanServer(second);
        }
        /// <summary>
        /// Stores the value below the index on top; an index outside 0 to 63 pops both and stores
        /// nothing.
        /// </summary>
        void Put(SelectionEditor stack)
        {
            int index = (int)stack.IncreasePage();
            double value = stack.IncreasePage();
            if ((index >= 0) && (index < _transientArray.Length)) _transientArray[index] = value;
        }
        /// <summary>
        /// An index outside the array pops the index and pushes nothing, so the stack shrinks by
        /// one.
        /// </summary>
        void Get(SelectionEditor stack)
        {
            int index = (int)stack.IncreasePage();
            if ((index >= 0) && (index < _transientArray.Length)) stack.CleanServer(_transientArray[index]);
        }
        void Abs(SelectionEditor stack)
        {
            double value = stack.IncreasePage();
            stack.CleanServer(System.Math.Abs(value));
        }
        void Add(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            double first = stack.IncreasePage();
            stack.CleanServer(first + second);
        }
        void Sub(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            double first = stack.IncreasePage();
            stack.CleanServer(first - second);
        }
        /// <summary>
        /// Division by zero pushes 0.0 instead of an infinity or NaN.
        /// </summary>
        void Div(SelectionEditor stack)
        {
            double divisor = stack.IncreasePage();
            double dividend = stack.IncreasePage();

            if (divisor == 0.0)
            {
                stack.CleanServer(0.0);
                return;
            }

            stack.CleanServer(dividend / divisor);
        }
        void Neg(SelectionEditor stack)
        {
            double value = stack.IncreasePage();
            stack.CleanServer(-value);
        }
        /// <summary>
        /// Pushes a value in the range from 0 up to 1, rounded to float, with an exact zero
        /// replaced by 1.0 so the result is never zero.
        /// </summary>
        void PushRandom(SelectionEditor stack)
        {
            double value = (float)(new System.Random()).NextDouble();
            if (value == 0.0) value = 1.0;
            stack.CleanServer(value);
        }
        void Mul(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            double first = stack.IncreasePage();
            stack.CleanServer(first * second);
        }
        /// <summary>
        /// Negative inputs are clamped to 0, so the result is never NaN.
        /// </summary>
        void Sqrt(SelectionEditor stack)
        {
            double value = stack.IncreasePage();
            if (value < 0) value = 0.0;
            stack.CleanServer((float)System.Math.Sqrt(value));
        }
        void Drop(SelectionEditor stack) { double value = stack.IncreasePage(); }
        void Exchange(SelectionEditor stack)
        {
            double second = stack.IncreasePage();
            double first = stack.IncreasePage();
            stack.CleanServer(second); stack.CleanServer(first);
        }
        /// <summary>
        /// An index outside the current stack range falls back to 0. The entry read is
        /// stack[DisableMemory - index - 1]: with 5 entries left after the pop, index 0 reads
        /// stack[4] and index 2 reads stack[2].
        /// </summary>
        void Index(SelectionEditor stack)
        {
            int index = (int)stack.IncreasePage();
            if ((index < 0) || (index >= stack.DisableMemory)) index = 0;
            stack.CleanServer(stack[stack.DisableMemory - index - 1]);
        }
        /// <summary>
        /// The shift is on top and the count below it; a count of zero or less pops both and rolls
        /// nothing.
        /// </summary>
        void Roll(SelectionEditor stack)
        {
            int shift = (int)stack.IncreasePage();
            int count = (int)stack.IncreasePage();
            if (count > 0) stack.UncheckBookmark(count, shift);
        }
        void Dup(SelectionEditor stack) { stack.CleanServer(stack.HideStub()); }
    }
}
