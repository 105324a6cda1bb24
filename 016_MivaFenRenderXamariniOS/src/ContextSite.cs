/*
 * Interprets Type 2 (CFF) charstring bytecode for one glyph and replays it as moves, lines and
 * curves on an ExtensibleGraphicPath. ShowVector resolves the glyph index through the font
 * program, fetches the charstring and its font dict index, runs Execute, then attaches a transform
 * matrix and adds the finished path to the returned GlyphDefinition. Execute decodes operands onto
 * an ActivityTree stack and sends each operator to a private handler. The subroutine and endchar
 * handlers re-enter Execute on the same stack, path and stem count. The callDepth counter and the
 * transient array are instance fields, so every nested call and every glyph drawn through one
 * instance shares them.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ContextSite
    {
        /// <summary>
        /// Caps how deeply subroutine and accent runs can nest. When ten are active, a further call
        /// is skipped rather than run, so a charstring that calls itself cannot recurse without
        /// bound.
        /// </summary>
        const int MaxCallDepth = 10;
        MethodLoader fontProgram;
        byte[] buffer;
        /// <summary>
        /// Storage for the put and get operators. It has 64 slots: indexes outside 0..63 are
        /// ignored on write and push nothing on read. Values persist between glyphs drawn by the
        /// same instance.
        /// </summary>
        double[] transientArray;
        /// <summary>
        /// Counts the Execute calls currently nested through subroutines or endchar. It is
        /// incremented before each nested run and decremented in a finally block, so it returns to
        /// zero even when a nested run throws.
        /// </summary>
        int callDepth;
        internal ContextSite(MethodLoader fontProgram)
        {
            this.fontProgram = fontProgram;
            buffer = new byte[32];
            transientArray = new double[64];
        }
        /// <summary>
        /// Returns an empty GlyphDefinition when the glyph can't be resolved or has no charstring.
        /// Otherwise the definition gets one added path.
        /// </summary>
        internal GlyphDefinition ShowVector(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();
            // When currentQuery is not 65535 and FindDialog has a generatorList, a nonzero index
            // is translated through FindDialog.AttachNode, and a translated result of 0 ends with
            // an empty glyph. Index 0 passes through untouched. In the other case the index is
            // only range-checked against JoinAssembly.
            if (fontProgram.OpenReference.currentQuery != 65535 && fontProgram.FindDialog.generatorList != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = fontProgram.FindDialog.AttachNode((ushort)glyphIndex); if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }
            }
            else 
            {
                if (glyphIndex >= fontProgram.JoinAssembly)
                {
                    return glyph;
                }
            }
            byte[] charString = fontProgram.TogglePackage(glyphIndex); if (charString != null)
            {
                int fontDictIndex = fontProgram.DeployOutline(glyphIndex);
                // stemCount starts at zero for each glyph because hint-mask lengths depend on how
                // many stems the charstring has declared so far.
                int stemCount = 0; ActivityTree stack = new ActivityTree(); path.EditMethod(); try
                {
                    // After execution, the default matrix comes from OpenReference. If the first
                    // RegisterOutline entry carries its own matrix, that matrix is either
                    // multiplied into a copy of the default (when outputLength is true) or used in
                    // place of it. The copy keeps Multiply from altering OpenReference's own
                    // matrix.
                    Execute(charString, fontDictIndex, stack, ref stemCount, path); PdfMatrix matrix = fontProgram.OpenReference.nextSyncObject; PdfMatrix glyphMatrix; if (fontProgram.RegisterOutline != null && fontProgram.RegisterOutline.Count > 0)
                    {
                        DatabaseInvoker fontDict = fontProgram.RegisterOutline[0]; if (fontDict != null && fontDict.nextSyncObject != null)
                        {
                            if (fontProgram.OpenReference.outputLength)
                            {
                                matrix = new PdfMatrix(matrix); matrix.Multiply(fontDict.nextSyncObject);
                            }
                            else 
                            {
                                matrix = fontDict.nextSyncObject;
                            }
                        }
                    }
                    // A fresh PdfMatrix is built from whichever matrix was chosen before it is
                    // handed to the path. The empty catch swallows any exception from execution or
                    // transforming, so a malformed charstring yields a glyph without the path
                    // entry instead of an error.
                    glyphMatrix = new PdfMatrix(matrix); path.AddConnection(glyphMatrix); glyph.ShowVector.Add(path.RegisterWindow());
                }
                catch
                {
                }
            }
            return glyph;
        }
        /// <summary>
        /// Decodes one charstring byte by byte: operand bytes push numbers, and operator bytes call
        /// handlers that consume them. The index i is moved past any extra bytes an encoding uses,
        /// including the hint-mask bytes counted by HintMask and CounterMask. checkWidth is local,
        /// so each Execute call, nested ones included, looks once for an optional leading width.
        /// </summary>
        void Execute(byte[] code, int fontDictIndex, ActivityTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            bool checkWidth = true; int op = 0; double value = 0.0; for (int i = 0; i < code.Length; i++)
            {
                op = code[i]; if (op >= 32 && op <= 246)
                {
                    // Single-byte integers map 32..246 to -107..107. For example, byte 139 gives 0
                    // and byte 32 gives -107.
                    value = op - 139; stack.ProcessAction(value);
                }
                else if (op >= 247 && op <= 250)
                {
                    // Two-byte positive integers cover 108..1131. Byte 247 followed by 0 gives
                    // 108, and 250 followed by 255 gives 3*256+255+108 = 1131. The i++ skips the
                    // extra byte.
                    int next = code[i + 1]; value = ((op - 247) * 256) + next + 108; stack.ProcessAction(value); i++;
                }
                else if (op >= 251 && op <= 254)
                {
                    // Mirror of the positive form, covering -108..-1131. For example, 252 followed
                    // by 10 gives -256-10-108 = -374.
                    int next = code[i + 1]; value = -(op - 251) * 256 - next - 108; stack.ProcessAction(value); i++;
                }
                else 
                {
                    switch (op)
                    {
                        // These operator codes are accepted with no effect. Nothing is popped, so
                        // their operands stay on the stack.
                        case 2:
                            break; case 9:
                            break; case 11:
                            break; case 13:
                            break; case 15:
                            break; case 16:
                            break; case 17:
                            break; case 12:
                            switch (code[i + 1])
                            {
                                // Two-byte escape operators: the byte after 12 picks the
                                // operation, and unlisted escape codes do nothing.
                                case 3:
                                    And(stack); break; case 4:
                                    Or(stack); break; case 5:
                                    Not(stack); break; case 9:
                                    Abs(stack); break; case 10:
                                    Add(stack); break; case 11:
                                    Sub(stack); break; case 12:
                                    Div(stack); break; case 14:
                                    Neg(stack); break; case 15:
                                    Eq(stack); break; case 18:
                                    Drop(stack); break; case 20:
                                    Put(stack); break; case 21:
                                    Get(stack); break; case 22:
                                    IfElse(stack); break; case 23:
                                    PushRandom(stack); break; case 24:
                                    Mul(stack); break; case 26:
                                    Sqrt(stack); break; case 27:
                                    Dup(stack); break; case 28:
                                    Exch(stack); break; case 29:
                                    Index(stack); break; case 30:
                                    Roll(stack); break; case 34:
                                    HFlex(stack, path); break; case 35:
                                    Flex(stack, path); break; case 36:
                                    HFlex1(stack, path); break; case 37:
                                    Flex1(stack, path); break;
                            }
                            // The i++ steps over the escape's second byte. In the main switch,
                            // codes 1 and 18 share the horizontal stem handler, and 3 and 23 share
                            // the vertical one. The hintmask and cntrmask handlers return their
                            // mask size, which is added to i so that the mask bytes are not
                            // decoded as operators.
                            i++; break; case 1:
                            HorizontalStems(stack, ref stemCount, ref checkWidth); break; case 3:
                            VerticalStems(stack, ref stemCount, ref checkWidth); break; case 4:
                            VMoveTo(stack, path, ref checkWidth); break; case 5:
                            RLineTo(stack, path); break; case 6:
                            HLineTo(stack, path); break; case 7:
                            VLineTo(stack, path); break; case 8:
                            RRCurveTo(stack, path); break; case 10:
                            CallSubroutine(fontDictIndex, stack, ref stemCount, path); break; case 14:
                            EndChar(fontDictIndex, stack, ref stemCount, path); break; case 18:
                            HorizontalStems(stack, ref stemCount, ref checkWidth); break; case 19:
                            i += HintMask(stack, ref stemCount, ref checkWidth); break; case 20:
                            i += CounterMask(stack, ref stemCount, ref checkWidth); break; case 21:
                            RMoveTo(stack, path, ref checkWidth); break; case 22:
                            HMoveTo(stack, path, ref checkWidth); break; case 23:
                            VerticalStems(stack, ref stemCount, ref checkWidth); break; case 24:
                            RCurveLine(stack, path); break; case 25:
                            RLineCurve(stack, path); break; case 26:
                            VVCurveTo(stack, path); break; case 27:
                            HHCurveTo(stack, path); break; case 29:
                            CallGlobalSubroutine(fontDictIndex, stack, ref stemCount, path); break; case 30:
                            VHCurveTo(stack, path); break; default:
                            if (op == 255)
                            {
                                // Code 255 is a 16.16 fixed-point number: a signed 16-bit integer
                                // part followed by a 16-bit fraction. For example, bytes 00 01 80
                                // 00 give 1 + 32768/65536 = 1.5. The four data bytes are then
                                // skipped.
                                short integerPart = (short)((code[i + 1] << 8) + code[i + 2]); int fraction = (code[i + 3] << 8) + code[i + 4]; value = integerPart + (fraction / 65536.0f); stack.ProcessAction(value); i += 4;
                            }
                            else if (op == 28)
                            {
                                // Code 28 pushes a signed 16-bit integer from the next two bytes.
                                // The cast to short wraps, so FF FF gives -1 rather than 65535.
                                value = (short)((code[i + 1] << 8) + code[i + 2]); stack.ProcessAction(value); i += 2;
                            }
                            else if (op == 31)
                            {
                                HVCurveTo(stack, path);
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Counts stem hints without storing them: each pair of operands adds one to stemCount and
        /// is discarded. On the first width-bearing operator, an odd operand count means an extra
        /// leading advance width. That width is taken with AddConnection before counting, and
        /// checkWidth is then turned off.
        /// </summary>
        void HorizontalStems(ActivityTree stack, ref int stemCount, ref bool checkWidth)
        {
            if (checkWidth && stack.AttachNode % 2 == 1)
            { stack.AddConnection(); checkWidth = false; } while (stack.AttachNode > 0)
            {
                stemCount++; double position = stack.SortQueue();
                double size = stack.SortQueue();
            }
        }
        /// <summary>
        /// Counts stems exactly as HorizontalStems does. Direction makes no difference because only
        /// stemCount is kept.
        /// </summary>
        void VerticalStems(ActivityTree stack, ref int stemCount, ref bool checkWidth)
        {
            if (checkWidth && stack.AttachNode % 2 == 1)
            { double advanceWidth = stack.AddConnection(); checkWidth = false; } while (stack.AttachNode > 0)
            {
                stemCount++; double position = stack.SortQueue();
                double size = stack.SortQueue();
            }
        }
        /// <summary>
        /// Operands left before hintmask are implied vertical stems and are counted first. The
        /// return value is the mask size in bytes, one bit per stem rounded up: 8 stems give 1
        /// byte, and 9 give (8/8)+1 = 2. With no stems it returns 0 and no bytes are skipped.
        /// </summary>
        int HintMask(ActivityTree stack, ref int stemCount, ref bool checkWidth)
        {
            int maskLength = 0; if (stack.AttachNode > 0)
            {
                VerticalStems(stack, ref stemCount, ref checkWidth);
            }
            if (stemCount > 0)
            {
                maskLength = ((stemCount - 1) / 8 + 1);
            }
            stack.PrintCondition(); return maskLength;
        }
        /// <summary>
        /// Counter masks use the same byte count as hint masks, which keeps Execute's read position
        /// in step with the bytes that follow.
        /// </summary>
        int CounterMask(ActivityTree stack, ref int stemCount, ref bool checkWidth)
        {
            int maskLength = 0; if (stack.AttachNode > 0)
            {
                VerticalStems(stack, ref stemCount, ref checkWidth);
            }
            if (stemCount > 0)
            {
                maskLength = ((stemCount - 1) / 8 + 1);
            }
            stack.PrintCondition(); return maskLength;
        }
        /// <summary>
        /// rmoveto takes two operands, so an odd count on the first move means an extra leading
        /// width.
        /// </summary>
        void RMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth)
            {
                if (stack.AttachNode % 2 == 1)
                {
                    double advanceWidth = stack.AddConnection(); checkWidth = false;
                }
            }
            double dx = stack.AddConnection();
            double dy = stack.AddConnection();
            path.DisposePane(dx, dy); stack.PrintCondition();
        }
        /// <summary>
        /// hmoveto takes one operand, so here an even count, such as 2, is what signals the leading
        /// width.
        /// </summary>
        void HMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth)
            {
                if (stack.AttachNode % 2 == 0)
                {
                    double advanceWidth = stack.AddConnection(); checkWidth = false;
                }
            }
            double dx = stack.AddConnection();
            path.DisposePane(dx, 0); stack.PrintCondition();
        }
        /// <summary>
        /// The vertical counterpart of HMoveTo, with the same even-count width rule.
        /// </summary>
        void VMoveTo(ActivityTree stack, ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth)
            {
                if (stack.AttachNode % 2 == 0)
                {
                    stack.AddConnection(); checkWidth = false;
                }
            }
            double dy = stack.AddConnection();
            path.DisposePane(0, dy); stack.PrintCondition();
        }
        /// <summary>
        /// Each operand pair becomes one relative line, and a leftover single operand draws
        /// nothing.
        /// </summary>
        void RLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 2)
            {
                double dx = stack.AddConnection();
                double dy = stack.AddConnection(); path.ExitOutline(dx, dy);
            } stack.PrintCondition();
        }
        /// <summary>
        /// Draws alternating lines that always start horizontal. An odd count draws one horizontal
        /// line, then vertical/horizontal pairs. An even count draws horizontal/vertical pairs. For
        /// example, operands a b c draw (a,0), (0,b), (c,0).
        /// </summary>
        void HLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            if (stack.AttachNode % 2 == 1)
            {
                double dx = stack.AddConnection(); path.ExitOutline(dx, 0); while (stack.AttachNode > 0)
                {
                    double dy = stack.AddConnection(); path.ExitOutline(0, dy);
                    dx = stack.AddConnection(); path.ExitOutline(dx, 0);
                }
            }
            else 
            {
                while (stack.AttachNode > 0)
                {
                    double dx = stack.AddConnection(); path.ExitOutline(dx, 0);
                    double dy = stack.AddConnection(); path.ExitOutline(0, dy);
                }
            }
        }
        /// <summary>
        /// The vertical-first counterpart of HLineTo: operands a b c draw (0,a), (b,0), (0,c).
        /// </summary>
        void VLineTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            if (stack.AttachNode % 2 == 1)
            {
                double dy = stack.AddConnection(); path.ExitOutline(0, dy); while (stack.AttachNode > 0)
                {
                    double dx = stack.AddConnection(); path.ExitOutline(dx, 0);
                    dy = stack.AddConnection(); path.ExitOutline(0, dy);
                }
            }
            else 
            {
                while (stack.AttachNode > 0)
                {
                    double dy = stack.AddConnection(); path.ExitOutline(0, dy);
                    double dx = stack.AddConnection(); path.ExitOutline(dx, 0);
                }
            }
        }
        /// <summary>
        /// Consumes six operands per curve, so 12 operands draw two curves.
        /// </summary>
        void RRCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 6)
            {
                double dxa = stack.AddConnection();
                double dya = stack.AddConnection();
                double dxb = stack.AddConnection();
                double dyb = stack.AddConnection();
                double dxc = stack.AddConnection();
                double dyc = stack.AddConnection(); path.HideMethod(dxa, dya, dxb, dyb, dxc, dyc);
            } stack.PrintCondition();
        }
        /// <summary>
        /// All but the last two operands form curves of six, and the last two form a closing line.
        /// With 14 operands, the loop goes from 14 to 8 to 2, drawing two curves, then the line.
        /// </summary>
        void RCurveLine(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 8)
            {
                double dxa = stack.AddConnection();
                double dya = stack.AddConnection();
                double dxb = stack.AddConnection();
                double dyb = stack.AddConnection();
                double dxc = stack.AddConnection();
                double dyc = stack.AddConnection(); path.HideMethod(dxa, dya, dxb, dyb, dxc, dyc);
            }
            double dx = stack.AddConnection();
            double dy = stack.AddConnection(); path.ExitOutline(dx, dy); stack.PrintCondition();
        }
        /// <summary>
        /// Lines come first, two operands each, until fewer than 8 remain, and the last six make
        /// the closing curve. For example, 10 operands draw two lines (10 to 8 to 6) and then one
        /// curve.
        /// </summary>
        void RLineCurve(ActivityTree stack, ExtensibleGraphicPath path)
        {
            while (stack.AttachNode >= 8)
            {
                double dx = stack.AddConnection();
                double dy = stack.AddConnection(); path.ExitOutline(dx, dy);
            }
            double dxa = stack.AddConnection();
            double dya = stack.AddConnection();
            double dxb = stack.AddConnection();
            double dyb = stack.AddConnection();
            double dxc = stack.AddConnection();
            double dyc = stack.AddConnection(); path.HideMethod(dxa, dya, dxb, dyb, dxc, dyc); stack.PrintCondition();
        }
        /// <summary>
        /// An odd count carries an extra first dx that only the first curve uses. After that it is
        /// reset to 0, and every curve ends with dx 0. For example, operands d a b c e draw the
        /// curve (d, a, b, c, 0, e).
        /// </summary>
        void VVCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dxa = 0.0; if (stack.AttachNode % 2 == 1)
            {
                dxa = stack.AddConnection();
            }
            while (stack.AttachNode >= 4)
            {
                double dya = stack.AddConnection();
                double dxb = stack.AddConnection();
                double dyb = stack.AddConnection();
                double dyc = stack.AddConnection(); path.HideMethod(dxa, dya, dxb, dyb, 0, dyc); dxa = 0.0;
            } stack.PrintCondition();
        }
        /// <summary>
        /// The horizontal counterpart of VVCurveTo: an odd leading operand is the first curve's dy,
        /// and every curve ends with dy 0.
        /// </summary>
        void HHCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dya = 0.0; if (stack.AttachNode % 2 == 1)
            {
                dya = stack.AddConnection();
            }
            while (stack.AttachNode >= 4)
            {
                double dxa = stack.AddConnection();
                double dxb = stack.AddConnection();
                double dyb = stack.AddConnection();
                double dxc = stack.AddConnection(); path.HideMethod(dxa, dya, dxb, dyb, dxc, 0); dya = 0.0;
            } stack.PrintCondition();
        }
        /// <summary>
        /// Alternates curves that start vertical and end horizontal with curves that start
        /// horizontal and end vertical. Counts of 4+8n or 5+8n begin with a single vertical-start
        /// curve, and counts of 8n or 8n+1 begin directly with pairs. Other counts draw nothing.
        /// Any extra operand becomes the last curve's off-axis end delta. Trace for 13 operands:
        /// (13-4)%8 is 1, the first curve takes 4 leaving 9, and the loop takes 4 leaving 5. The
        /// top operand is then popped as lastDelta, and the final 4 finish the pair.
        /// </summary>
        void VHCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            int count = stack.AttachNode; if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double lastDelta = 0.0; if (count == 5)
                {
                    lastDelta = stack.SortQueue();
                }
                // The inline AddConnection calls rely on C# evaluating arguments left to right, so
                // each slot receives operands in the order the code lists them.
                path.HideMethod(0, stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), lastDelta); while (stack.AttachNode >= 8)
                {
                    path.HideMethod(stack.AddConnection(), 0, stack.AddConnection(), stack.AddConnection(), 0, stack.AddConnection()); lastDelta = stack.AttachNode == 5 ? stack.SortQueue() : 0; path.HideMethod(0, stack.AddConnection(),
                    stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), lastDelta);
                }
            }
            else 
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.AttachNode >= 8)
                    {
                        path.HideMethod(0, stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), 0); double lastDelta = stack.AttachNode == 5 ? stack.SortQueue() : 0; path.HideMethod(stack.AddConnection(), 0, stack.AddConnection(), stack.AddConnection(),
                        lastDelta, stack.AddConnection());
                    }
                }
            }
            stack.PrintCondition();
        }
        /// <summary>
        /// Accepts the same operand counts as VHCurveTo with the orientation reversed: the first
        /// curve starts horizontal and ends vertical. The extra operand therefore lands in the last
        /// curve's dx end slot when that curve ends vertical, or in its dy slot when it ends
        /// horizontal.
        /// </summary>
        void HVCurveTo(ActivityTree stack, ExtensibleGraphicPath path)
        {
            int count = stack.AttachNode; if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double lastDelta = 0.0; if (count == 5)
                {
                    lastDelta = stack.SortQueue();
                }
                path.HideMethod(stack.AddConnection(), 0, stack.AddConnection(), stack.AddConnection(), lastDelta, stack.AddConnection()); while (stack.AttachNode >= 8)
                {
                    path.HideMethod(0, stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), stack.AddConnection(), 0); lastDelta = stack.AttachNode == 5 ? stack.SortQueue() : 0; path.HideMethod(stack.AddConnection(), 0, stack.AddConnection(), stack.AddConnection(), lastDelta,
                    stack.AddConnection());
                }
            }
            else 
            {
                if (count % 8 == 0 || count % 8 == 1)
                {
                    while (stack.AttachNode >= 8)
                    {
                        path.HideMethod(stack.AddConnection(), 0, stack.AddConnection(), stack.AddConnection(), 0, stack.AddConnection()); double lastDelta = stack.AttachNode == 5 ? stack.SortQueue() : 0; path.HideMethod(0, stack.AddConnection(), stack.AddConnection(), stack.AddConnection(),
                        stack.AddConnection(), lastDelta);
                    }
                }
            }
            stack.PrintCondition();
        }
        /// <summary>
        /// flex draws two curves from twelve operands read in order. A flex-depth operand after
        /// them is not read.
        /// </summary>
        void Flex(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.AddConnection();
            double dy1 = stack.AddConnection();
            double dx2 = stack.AddConnection();
            double dy2 = stack.AddConnection();
            double dx3 = stack.AddConnection();
            double dy3 = stack.AddConnection(); path.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3); dx1 = stack.AddConnection();
            dy1 = stack.AddConnection();
            dx2 = stack.AddConnection();
            dy2 = stack.AddConnection();
            dx3 = stack.AddConnection();
            dy3 = stack.AddConnection(); path.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3); stack.PrintCondition();
        }
        /// <summary>
        /// hflex reads seven operands. The second curve's middle dy is -dy2, so the path ends at
        /// its starting height: for example, dy2 = 20 rises 20 in the first curve and drops 20 in
        /// the second.
        /// </summary>
        void HFlex(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.AddConnection();
            double dx2 = stack.AddConnection();
            double dy2 = stack.AddConnection();
            double dx3 = stack.AddConnection();
            double dx4 = stack.AddConnection();
            double dx5 = stack.AddConnection();
            double dx6 = stack.AddConnection(); path.HideMethod(dx1, 0, dx2, dy2, dx3, 0); path.HideMethod(dx4, 0, dx5, -dy2, dx6, 0); stack.PrintCondition();
        }
        /// <summary>
        /// Reads ten deltas and one final operand. Which axis the final operand fills is decided
        /// from the summed deltas below, and the other axis is set so the two curves return to
        /// their starting coordinate on it.
        /// </summary>
        void Flex1(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.AddConnection();
            double dy1 = stack.AddConnection();
            double dx2 = stack.AddConnection();
            double dy2 = stack.AddConnection();
            double dx3 = stack.AddConnection();
            double dy3 = stack.AddConnection();
            double dx4 = stack.AddConnection();
            double dy4 = stack.AddConnection();
            double dx5 = stack.AddConnection();
            double dy5 = stack.AddConnection();
            // Flex1 ends on either the x or the y axis, whichever moved further in total, e.g.
            // sumX 30 and sumY -10 put the last operand into dx6 with dy6 at 10.
            double sumX = dx1 + dx2 + dx3 + dx4 + dx5; double sumY = dy1 + dy2 + dy3 + dy4 + dy5; double last = stack.AddConnection(); double dx6 = 0; double dy6 = 0; if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                dx6 = last;
                dy6 = -sumY;
            }
            else 
            {
                dx6 = -sumX;
                dy6 = last;
            }
            path.HideMethod(dx1, dy1, dx2, dy2, dx3, dy3); path.HideMethod(dx4, dy4, dx5, dy5, dx6, dy6); stack.PrintCondition();
        }
        /// <summary>
        /// hflex1 reads nine operands. The first curve ends level and the second starts level, and
        /// the final dy -(dy1+dy2+dy5) cancels the vertical travel. For example, dy1 5, dy2 10 and
        /// dy5 -3 give -12.
        /// </summary>
        void HFlex1(ActivityTree stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.AddConnection();
            double dy1 = stack.AddConnection();
            double dx2 = stack.AddConnection();
            double dy2 = stack.AddConnection();
            double dx3 = stack.AddConnection();
            double dx4 = stack.AddConnection();
            double dx5 = stack.AddConnection();
            double dy5 = stack.AddConnection();
            double dx6 = stack.AddConnection(); path.HideMethod(dx1, dy1, dx2, dy2, dx3, 0); path.HideMethod(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5)); stack.PrintCondition();
        }
        /// <summary>
        /// With four or more operands, endchar acts as a composite. The base glyph runs first,
        /// DisconnectDialog receives the accent offset, and then the accent runs. stemCount is
        /// reset in between so the accent's hint masks are sized by its own stems. Both runs share
        /// the stack and path and count toward MaxCallDepth. With fewer operands, or when either
        /// glyph lacks a charstring, nothing more is drawn.
        /// </summary>
        void EndChar(int fontDictIndex, ActivityTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] accentCharString; byte[] baseCharString; double adx; double ady; ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out adx, out ady); if (accentCharString != null && baseCharString != null && callDepth < MaxCallDepth)
            {
                callDepth++; try
                {
                    Execute(baseCharString, fontDictIndex, stack, ref stemCount, path); path.DisconnectDialog(adx, ady); stemCount = 0; Execute(accentCharString, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// Operands are read with AddConnection and dropped until four remain, such as a leading
        /// width when there are five. The remaining four are read as adx, ady, base code and accent
        /// code, and each code goes through DetachAssistant before its charstring is fetched. With
        /// fewer than four operands, every output stays null or zero.
        /// </summary>
        void ReadAccentedCharacter(ActivityTree stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
        {
            int accentCode = 0; int baseCode = 0; accentCharString = baseCharString = null; adx = ady = 0.0; if (stack.AttachNode >= 4)
            {
                while (stack.AttachNode >= 5)
                {
                    double ignored = stack.AddConnection();
                } adx = stack.AddConnection(); ady = stack.AddConnection(); baseCode = (int)stack.AddConnection(); accentCode = (int)stack.AddConnection(); accentCode = fontProgram.DetachAssistant(accentCode); accentCharString = fontProgram.TogglePackage(accentCode); baseCode = fontProgram.DetachAssistant(baseCode); baseCharString = fontProgram.TogglePackage(baseCode);
            }
        }
        /// <summary>
        /// Local subroutine call: the index is taken with SortQueue and looked up with
        /// fontDictIndex through GenerateDirectory. The subroutine runs on the same stack, so it
        /// can use operands the caller pushed and leave results behind. A null lookup or the depth
        /// limit skips the call.
        /// </summary>
        void CallSubroutine(int fontDictIndex, ActivityTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.SortQueue(); byte[] subroutine = fontProgram.GenerateDirectory(fontDictIndex, subroutineIndex, true); if (subroutine != null && callDepth < MaxCallDepth)
            {
                callDepth++; try
                {
                    Execute(subroutine, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// The global counterpart of CallSubroutine, with the same stack sharing and depth limit.
        /// The FreeAssistant lookup does not use fontDictIndex.
        /// </summary>
        void CallGlobalSubroutine(int fontDictIndex, ActivityTree stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subroutineIndex = (int)stack.SortQueue(); byte[] subroutine = fontProgram.FreeAssistant(subroutineIndex, true); if (subroutine != null && callDepth < MaxCallDepth)
            {
                callDepth++; try
                {
                    Execute(subroutine, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    callDepth--;
                }
            }
        }
        /// <summary>
        /// The logical operators push 1 or 0, and any nonzero operand counts as true. The first
        /// value taken is held in second before the other is read.
        /// </summary>
        void And(ActivityTree stack)
        {
            double second = stack.SortQueue(); if (stack.SortQueue() == 0 || second == 0)
            {
                stack.ProcessAction(0);
            }
            else 
            {
                stack.ProcessAction(1);
            }
        }
        void Or(ActivityTree stack)
        {
            double second = stack.SortQueue(); if (stack.SortQueue() == 0 && second == 0)
            {
                stack.ProcessAction(0);
            }
            else 
            {
                stack.ProcessAction(1);
            }
        }
        void Not(ActivityTree stack)
        {
            if (stack.SortQueue() == 0)
            {
                stack.ProcessAction(1);
            }
            else 
            {
                stack.ProcessAction(0);
            }
        }
        /// <summary>
        /// Pushes 1 only on exact floating-point equality.
        /// </summary>
        void Eq(ActivityTree stack)
        {
            double second = stack.SortQueue(); if (stack.SortQueue() == second)
            {
                stack.ProcessAction(1);
            }
            else 
            {
                stack.ProcessAction(0);
            }
        }
        /// <summary>
        /// ifelse: for operands s1 s2 v1 v2 pushed in that order, it pushes s1 when v1 &lt;= v2 and
        /// s2 otherwise. For example, 10 20 3 5 pushes 10.
        /// </summary>
        void IfElse(ActivityTree stack)
        {
            double v2 = stack.SortQueue();
            double v1 = stack.SortQueue();
            double s2 = stack.SortQueue();
            double s1 = stack.SortQueue(); if (v1 <= v2)
            {
                stack.ProcessAction(s1);
            }
            else 
            {
                stack.ProcessAction(s2);
            }
        }
        /// <summary>
        /// put takes the index first, then the value; an out-of-range index drops the value.
        /// </summary>
        void Put(ActivityTree stack)
        {
            int index = (int)stack.SortQueue();
            double value = stack.SortQueue(); if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = value;
            }
        }
        /// <summary>
        /// With an out-of-range index, get consumes the index and pushes nothing, so the stack
        /// shrinks by one.
        /// </summary>
        void Get(ActivityTree stack)
        {
            int index = (int)stack.SortQueue(); if (index >= 0 && index < transientArray.Length)
            {
                stack.ProcessAction(transientArray[index]);
            }
        }
        void Abs(ActivityTree stack)
        {
            double value = stack.SortQueue(); stack.ProcessAction(Math.Abs(value));
        }
        void Add(ActivityTree stack)
        {
            double num2 = stack.SortQueue();
            double num1 = stack.SortQueue(); stack.ProcessAction(num1 + num2);
        }
        void Sub(ActivityTree stack)
        {
            double num2 = stack.SortQueue();
            double num1 = stack.SortQueue(); stack.ProcessAction(num1 - num2);
        }
        /// <summary>
        /// Division by zero pushes 0 rather than an infinity or NaN.
        /// </summary>
        void Div(ActivityTree stack)
        {
            double num2 = stack.SortQueue();
            double num1 = stack.SortQueue(); if (num2 == 0)
            {
                stack.ProcessAction(0);
            }
            else 
            {
                stack.ProcessAction(num1 / num2);
            }
        }
        void Neg(ActivityTree stack)
        {
            double value = stack.SortQueue(); stack.ProcessAction(-value);
        }
        /// <summary>
        /// Pushes a value in (0, 1]: a result of exactly 0 becomes 1. A new Random is created on
        /// each call.
        /// </summary>
        void PushRandom(ActivityTree stack)
        {
            double value = (float)new Random().NextDouble(); if (value == 0)
            {
                value = 1;
            } stack.ProcessAction(value);
        }
        void Mul(ActivityTree stack)
        {
            double num2 = stack.SortQueue();
            double num1 = stack.SortQueue(); stack.ProcessAction(num1 * num2);
        }
        /// <summary>
        /// Negative inputs are clamped to 0 so the result is never NaN, and the root is rounded to
        /// float precision.
        /// </summary>
        void Sqrt(ActivityTree stack)
        {
            double value = stack.SortQueue(); if (value < 0)
            {
                value = 0;
            } stack.ProcessAction((float)System.Math.Sqrt(value));
        }
        void Drop(ActivityTree stack)
        {
            double value = stack.SortQueue();
        }
        /// <summary>
        /// Pushing the old top first leaves the old second item on top, which swaps the two.
        /// </summary>
        void Exch(ActivityTree stack)
        {
            double top = stack.SortQueue();
            double second = stack.SortQueue(); stack.ProcessAction(top); stack.ProcessAction(second);
        }
        /// <summary>
        /// Copies the item that lies index places below the top, so 0 copies the top; negative or
        /// too-large indexes fall back to 0. For example, with 7 8 9 remaining after the index 1 is
        /// popped, it pushes stack[3-1-1], which is 8.
        /// </summary>
        void Index(ActivityTree stack)
        {
            int index = (int)stack.SortQueue(); if (index < 0 || index >= stack.AttachNode)
            {
                index = 0;
            } stack.ProcessAction(stack[stack.AttachNode - index - 1]);
        }
        /// <summary>
        /// The shift is taken first and then the count. UncheckPlugin runs only when count is
        /// positive; otherwise just those two operands are consumed.
        /// </summary>
        void Roll(ActivityTree stack)
        {
            int shift = (int)stack.SortQueue(); int count = (int)stack.SortQueue(); if (count > 0)
            {
                stack.UncheckPlugin(count, shift);
            }
        }
        void Dup(ActivityTree stack)
        {
            stack.ProcessAction(stack.SearchClient());
        }
    }
}
