/*
 * Turns a glyph's Type 2 charstring into a transformed outline path. OpenToolbar maps the glyph
 * index, fetches its charstring from the font and runs Execute on a fresh operand stack. Execute
 * guards subroutine depth and hands each byte to ExecuteOperators. That method decodes operand
 * numbers onto the stack and dispatches operator bytes to drawing, hint, arithmetic, storage and
 * subroutine handlers, which all write into the shared ExtensibleGraphicPath. Subroutine calls and
 * accented-character composition re-enter Execute with the same stack, hint count and path, so
 * operands and hints carry across calls. Once the bytes are run, OpenToolbar applies the font
 * matrix and stores the finished outline in the glyph.
 */
namespace MivaFen.Render.Mono
{
    using System;
    using System.Linq;

    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;

    /// <summary>
    /// Holds one font plus interpreter state that lives across glyphs: a 64-slot transient array
    /// for put/get and a subroutine depth counter. Create one per font with the constructor, then
    /// call OpenToolbar once per glyph; each call uses its own operand stack and hint count.
    /// </summary>
    internal class WindowStack
    {
        private byte[] buffer;

        /// <summary>
        /// Source of charstrings, subroutines, index mapping and matrices; every lookup in this
        /// class goes through it.
        /// </summary>
        private NetworkContext font;

        /// <summary>
        /// Highest depth at which Execute still runs a charstring; a call that arrives deeper is
        /// skipped.
        /// </summary>
        private const int MaxSubroutineNesting = 10;

        /// <summary>
        /// Storage for the put and get operators. It is sized once in the constructor and never
        /// cleared, so values written while drawing one glyph are still there for the next glyph on
        /// this instance.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// Number of Execute calls currently active on this instance, counting top-level,
        /// subroutine and accent runs together.
        /// </summary>
        private int nestingDepth;

        /// <summary>
        /// Allocates the transient array with 64 slots; Put and Get silently ignore any index
        /// outside 0..63.
        /// </summary>
        internal WindowStack(NetworkContext font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
        }

        /// <summary>
        /// Returns a GlyphDefinition that is left empty when the index is rejected, the charstring
        /// is missing or execution throws; otherwise it holds one finished outline.
        /// </summary>
        internal GlyphDefinition OpenToolbar(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Two index rules. When ToggleOutline.reasonInstance is not ushort.MaxValue and
            // CheckMemory has a variableCache, a nonzero index is mapped through
            // CheckMemory.ClearSymbol, and a mapped result of 0 gives an empty glyph. Index 0
            // passes through unmapped. Otherwise the index must be below LoadDeployment.
            if (this.font.ToggleOutline.reasonInstance != ushort.MaxValue
                && this.font.CheckMemory.variableCache != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.font.CheckMemory.ClearSymbol((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }
            }
            else
            {
                if (glyphIndex >= this.font.LoadDeployment)
                {
                    return glyph;
                }
            }

            // A null charstring skips execution entirely, so the glyph comes back with no outline
            // rather than throwing.
            byte[] charString = this.font.DeleteEditor(glyphIndex);
            if (charString != null)
            {
                // The font-dict index picks which local subroutine set CallSubr searches; it stays
                // fixed for the whole glyph, including subroutines and accent parts.
                int fontDictIndex = this.font.ResolveSolution(glyphIndex);
                int hintCount = 0;

                // A fresh operand stack for each glyph. Subroutines and accent components share
                // it, because a caller's operands must reach the code it calls.
                PluginContext stack = new PluginContext();

                // Called before any drawing operator runs, so the path is prepared before the
                // first move or line.
                path.AttachMethod();

                // Any exception from decoding is swallowed here: the path is not transformed and
                // nothing is added, so a malformed charstring gives an empty glyph, not an error.
                try
                {
                    this.Execute(charString, fontDictIndex, stack, ref hintCount, path);

                    // Default transform is the matrix from ToggleOutline.timerLength. Only the
                    // first CloneAssistant entry is checked for a font-dict matrix.
                    MivaFen.Graphics.PdfMatrix matrix = this.font.ToggleOutline.timerLength;

                    if (this.font.CloneAssistant != null 
                        && this.font.CloneAssistant.Count > 0)
                    {
                        MenuAttribute fontDict = this.font.CloneAssistant[0];
                        if (fontDict != null && fontDict.timerLength != null)
                        {
                            // With ToggleOutline.fontLength set, a new PdfMatrix built from the
                            // font matrix is multiplied by the font-dict matrix. Otherwise the
                            // font-dict matrix is used on its own in place of the font matrix.
                            if (this.font.ToggleOutline.fontLength)
                            {
                                matrix = new MivaFen.Graphics.PdfMatrix(matrix);
                                matrix.Multiply(fontDict.timerLength);
                            }
                            else
                            {
                                matrix = fontDict.timerLength;
                            }
                        }
                    }

                    // The path is given a new PdfMatrix built from the chosen matrix, not the
                    // chosen matrix object itself.
                    MivaFen.Graphics.PdfMatrix transform = new MivaFen.Graphics.PdfMatrix(matrix);
                    
                    path.UpdateCommand(transform);

                    // Only after the transform is applied is the finished path collected with
                    // DisconnectOptions and added to the glyph.
                    glyph.OrderToolbar.Add(path.DisconnectOptions());
                }
                catch
                {
                }
            }

            return glyph;
        }

        /// <summary>
        /// Entry for every charstring run: the top-level glyph, each subroutine and each accent
        /// component. It enforces the depth limit. With depth starting at 0, calls are accepted
        /// while depthAtEntry is at most 10, so up to 11 runs can be active at once; a deeper call
        /// returns silently and leaves stack and path untouched.
        /// </summary>
        private void Execute(byte[] charString, int fontDictIndex, PluginContext stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            if (this.nestingDepth > MaxSubroutineNesting)
            {
                return;
            }

            this.nestingDepth++;
            // The finally block restores the counter even when an exception unwinds to
            // OpenToolbar's catch. Without it, one failed glyph would leave the counter raised and
            // shrink the depth allowed for every later glyph on this instance.
            try
            {
                this.ExecuteOperators(charString, fontDictIndex, stack, ref hintCount, path);
            }
            finally
            {
                this.nestingDepth--;
            }
        }

        /// <summary>
        /// Walks the bytes once. Number encodings push values onto the shared stack, and operator
        /// bytes consume them. widthPending is a local, so each run, including every subroutine,
        /// starts with it set and lets the first stem or move operator take an odd leading operand
        /// as the width.
        /// </summary>
        private void ExecuteOperators(byte[] charString, int fontDictIndex, PluginContext stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            bool widthPending = true;

            int code = 0;
            double value = 0d;
            // Multi-byte operands and masks move position forward inside the body, and the for
            // loop's own increment then steps past the last consumed byte.
            for (int position = 0; position < charString.Length; position++)
            {
                code = charString[position];

                if ((code >= 32) && (code <= 246))
                {
                    // Single-byte integers: byte 139 gives 0, 32 gives -107, 246 gives 107.
                    value = code - 139;
                    stack.GenerateRegistry(value);
                }
                else if ((code >= 247) && (code <= 250))
                {
                    int next = charString[position + 1];
                    // Two-byte positive integers: 247,0 gives 108; 250,255 gives 3*256+255+108 =
                    // 1131.
                    value = (((code - 247) * 256) + next) + 108;
                    stack.GenerateRegistry(value);
                    position++;
                }
                else if ((code >= 251) && (code <= 254))
                {
                    int next = charString[position + 1];
                    // Two-byte negative integers, mirroring the positive range: 251,0 gives -108;
                    // 254,255 gives -(768)-255-108 = -1131.
                    value = -((code - 251) * 256) - next - 108;
                    stack.GenerateRegistry(value);
                    position++;
                }
                else
                {
                    switch (code)
                    {
                        // These operator bytes are accepted with no effect on stack, path or
                        // position.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            {
                                break;
                            }

                        // A 16.16 fixed-point operand in the next four bytes. The high two bytes
                        // are cast to short so the integer part keeps its sign: bytes 00 01 80 00
                        // give 1 + 32768/65536 = 1.5, and FF FF 00 00 give -1.
                        case 255:
                            {
                                short integerPart = (short)((charString[position + 1] << 8) + charString[position + 2]);
                                int fractionPart = (charString[position + 3] << 8) + charString[position + 4];

                                value = integerPart + (fractionPart / 65536f);
                                stack.GenerateRegistry(value);
                                position += 4;

                                break;
                            }

                        // A signed 16-bit operand in the next two bytes: FF 38 is 65336, which the
                        // short cast turns into -200.
                        case 28:
                            {
                                value = (short)((charString[position + 1] << 8) + charString[position + 2]);
                                stack.GenerateRegistry(value);
                                position += 2;

                                break;
                            }

                        // Operators 1 and 18 are both handled as horizontal stems; only the hint
                        // count and the width matter here.
                        case 1:
                            {
                                this.HStem(stack, ref hintCount, ref widthPending);

                                break;
                            }

                        // Operators 3 and 23 are both handled as vertical stems.
                        case 3:
                        case 23:
                            {
                                this.VStem(stack, ref hintCount, ref widthPending);

                                break;
                            }

                        case 30:
                            {
                                this.VHCurveTo(stack, path);

                                break;
                            }

                        case 31:
                            {
                                this.HVCurveTo(stack, path);
 
                                break;
                            }

                        case 21:
                            {
                                this.RMoveTo(stack, path, ref widthPending);

                                break;
                            }

                        case 27:
                            {
                                this.HHCurveTo(stack, path);

                                break;
                            }

                        case 26:
                            {
                                this.VVCurveTo(stack, path);

                                break;
                            }

                        case 14:
                            {
                                this.EndChar(fontDictIndex, stack, ref hintCount, path);

                                break;
                            }

                        // CallSubr and CallGSubr re-enter Execute on the same stack, so the
                        // subroutine sees the caller's remaining operands and leaves its results
                        // for the caller.
                        case 10:
                            {
                                this.CallSubr(fontDictIndex, stack, ref hintCount, path);

                                break;
                            }

                        case 29:
                            {
                                this.CallGSubr(fontDictIndex, stack, ref hintCount, path);

                                break;
                            }

                        case 18:
                            {
                                this.HStem(stack, ref hintCount, ref widthPending);

                                break;
                            }

                        // The mask operator returns how many mask bytes follow it; adding that
                        // count skips the bytes so they are not decoded as numbers.
                        case 19:
                            {
                                position += this.HintMask(stack, ref hintCount, ref widthPending);

                                break;
                            }

                        case 20:
                            {
                                position += this.CntrMask(stack, ref hintCount, ref widthPending);

                                break;
                            }

                        case 22:
                            {
                                this.HMoveTo(stack, path, ref widthPending);

                                break;
                            }

                        case 24:
                            {
                                this.RCurveLine(stack, path);
 
                                break;
                            }

                        case 25:
                            {
                                this.RLineCurve(stack, path);

                                break;
                            }

                        case 4:
                            {
                                this.VMoveTo(stack, path, ref widthPending);

                                break;
                            }

                        case 5:
                            {
                                this.RLineTo(stack, path);

                                break;
                            }

                        case 6:
                            {
                                this.HLineTo(stack, path);

                                break;
                            }

                        case 8:
                            {
                                this.RRCurveTo(stack, path);

                                break;
                            }

                        case 7:
                            {
                                this.VLineTo(stack, path);

                                break;
                            }

                        // Two-byte operator: the second byte picks the operation. An unknown
                        // second byte does nothing, but the position++ below still skips it.
                        case 12:
                            {
                                byte escapeOperator = charString[position + 1];

                                switch (escapeOperator)
                                {
                                    case 3:
                                        {
                                            this.And(stack);

                                            break;
                                        }

                                    case 4:
                                        {
                                            this.Or(stack);

                                            break;
                                        }

                                    case 5:
                                        {
                                            this.Not(stack);

                                            break;
                                        }

                                    case 9:
                                        {
                                            this.Abs(stack);

                                            break;
                                        }

                                    case 10:
                                        {
                                            this.Add(stack);

                                            break;
                                        }

                                    case 11:
                                        {
                                            this.Sub(stack);

                                            break;
                                        }

                                    case 12:
                                        {
                                            this.Div(stack);

                                            break;
                                        }

                                    case 14:
                                        {
                                            this.Neg(stack);

                                            break;
                                        }

                                    case 15:
                                        {
                                            this.Eq(stack);

                                            break;
                                        }

                                    case 18:
                                        {
                                            this.Drop(stack);

                                            break;
                                        }

                                    case 20:
                                        {
                                            this.Put(stack);

                                            break;
                                        }

                                    case 21:
                                        {
                                            this.Get(stack);

                                            break;
                                        }

                                    case 22:
                                        {
                                            this.IfElse(stack);

                                            break;
                                        }

                                    case 23:
                                        {
                                            this.Random(stack);

                                            break;
                                        }

                                    case 24:
                                        {
                                            this.Mul(stack);

                                            break;
                                        }

                                    case 26:
                                        {
                                            this.Sqrt(stack);

                                            break;
                                        }

                                    case 27:
                                        {
                                            this.Dup(stack);

                                            break;
                                        }

                                    case 28:
                                        {
                                            this.Exch(stack);

                                            break;
                                        }

                                    case 29:
                                        {
                                            this.Index(stack);

                                            break;
                                        }

                                    case 30:
                                        {
                                            this.Roll(stack);

                                            break;
                                        }

                                    case 34:
                                        {
                                            this.HFlex(stack, path);

                                            break;
                                        }

                                    case 35:
                                        {
                                            this.Flex(stack, path);

                                            break;
                                        }

                                    case 36:
                                        {
                                            this.HFlex1(stack, path);

                                            break;
                                        }

                                    case 37:
                                        {
                                            this.Flex1(stack, path);

                                            break;
                                        }
                                }

                                // Skips the escape's second byte that was read above.
                                position++;

                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Takes an odd leading operand as the width when one is still pending, then counts one
        /// hint per remaining pair. The edge and delta values are only read off the stack; the
        /// count matters because mask operators size their masks from it. Example: 5 operands give
        /// a width plus 2 hints.
        /// </summary>
        private void HStem(PluginContext stack, ref int hintCount, ref bool widthPending) 
        {
            if (widthPending && stack.ClearSymbol % 2 == 1)
            {
                double width = stack.UpdateCommand();
                widthPending = false;
            }
            
            while (stack.ClearSymbol > 0)
            {
                hintCount++;
                double edge = stack.CopyActivity();
                double delta = stack.CopyActivity();                
            }
        }

        /// <summary>
        /// Same counting as HStem. It is also called by the mask operators to take any stems left
        /// on the stack before the mask.
        /// </summary>
        private void VStem(PluginContext stack, ref int hintCount, ref bool widthPending)
        {
            if (widthPending && stack.ClearSymbol % 2 == 1)
            {
                double width = stack.UpdateCommand();
                widthPending = false;
            }

            while (stack.ClearSymbol > 0)
            {
                hintCount++;
                double edge = stack.CopyActivity();
                double delta = stack.CopyActivity();
            }
        }

        /// <summary>
        /// Any operands still on the stack are counted as vertical stems first, because the mask
        /// length depends on the full hint count. Example: 9 hints give ((9-1)/8)+1 = 2 mask bytes,
        /// 8 hints give 1, and 0 hints give 0.
        /// </summary>
        private int HintMask(PluginContext stack, ref int hintCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.ClearSymbol > 0)
            {
                this.VStem(stack, ref hintCount, ref widthPending);
            }

            if (hintCount > 0)
            {
                maskBytes = ((hintCount - 1) / 8) + 1;
            }

            // The stack is emptied after the mask, so leftover operands never reach the next
            // operator.
            stack.AllocateToolbar();

            return maskBytes;
        }

        /// <summary>
        /// Works the same way as HintMask: it counts any pending stems, returns the mask byte count
        /// to skip, and empties the stack.
        /// </summary>
        private int CntrMask(PluginContext stack, ref int hintCount, ref bool widthPending)
        {
            int maskBytes = 0;
            if (stack.ClearSymbol > 0)
            {
                this.VStem(stack, ref hintCount, ref widthPending);
            }

            if (hintCount > 0)
            {
                maskBytes = ((hintCount - 1) / 8) + 1;
            }

            stack.AllocateToolbar();

            return maskBytes;
        }

        /// <summary>
        /// rmoveto needs two operands, so an odd count means the first one is the width. Relative
        /// dx, dy are then read in stack order and start a new subpath at that offset.
        /// </summary>
        private void RMoveTo(PluginContext stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ClearSymbol % 2 == 1)
                {
                    double width = stack.UpdateCommand();
                    widthPending = false;
                }
            }

            double dx = stack.UpdateCommand();
            double dy = stack.UpdateCommand();

            path.JoinContext(dx, dy);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// hmoveto needs one operand, so an even count such as 2 means the first is the width. Only
        /// dx is used and the vertical offset is 0.
        /// </summary>
        private void HMoveTo(PluginContext stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ClearSymbol % 2 == 0)
                {
                    double width = stack.UpdateCommand();
                    widthPending = false;
                }
            }

            double dx = stack.UpdateCommand();

            path.JoinContext(dx, 0d);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// vmoveto needs one operand, so an even count means the first one is the width. Only dy is
        /// used and the horizontal offset is 0.
        /// </summary>
        private void VMoveTo(PluginContext stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ClearSymbol % 2 == 0)
                {
                    double width = stack.UpdateCommand();
                    widthPending = false;
                }
            }

            double dy = stack.UpdateCommand();

            path.JoinContext(0d, dy);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Draws one relative line per operand pair while at least two remain. An odd leftover is
        /// discarded when the stack is emptied.
        /// </summary>
        private void RLineTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            while (stack.ClearSymbol >= 2)
            {
                double dx = stack.UpdateCommand();
                double dy = stack.UpdateCommand();

                path.BuildDrive(dx, dy);
            }

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical. An odd count starts with a lone horizontal line
        /// and then takes dy,dx pairs: 3 operands draw horizontal, vertical, horizontal. An even
        /// count draws horizontal then vertical for each pair.
        /// </summary>
        private void HLineTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            if (stack.ClearSymbol % 2 == 1)
            {
                double dx = stack.UpdateCommand();
                path.BuildDrive(dx, 0d);

                while (stack.ClearSymbol > 0)
                {
                    double dy = stack.UpdateCommand();
                    path.BuildDrive(0d, dy);

                    dx = stack.UpdateCommand();
                    path.BuildDrive(dx, 0d);
                }
            }
            else
            {
                while (stack.ClearSymbol > 0)
                {
                    double dx = stack.UpdateCommand();
                    path.BuildDrive(dx, 0d);

                    double dy = stack.UpdateCommand();
                    path.BuildDrive(0d, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo starting with vertical: an odd count draws a lone vertical line and
        /// then dx,dy pairs, and an even count takes dy,dx pairs.
        /// </summary>
        private void VLineTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            if (stack.ClearSymbol % 2 == 1)
            {
                double dy = stack.UpdateCommand();
                path.BuildDrive(0d, dy);

                while (stack.ClearSymbol > 0)
                {
                    double dx = stack.UpdateCommand();
                    path.BuildDrive(dx, 0d);

                    dy = stack.UpdateCommand();
                    path.BuildDrive(0d, dy);
                }
            }
            else
            {
                while (stack.ClearSymbol > 0)
                {
                    double dy = stack.UpdateCommand();
                    path.BuildDrive(0d, dy);

                    double dx = stack.UpdateCommand();
                    path.BuildDrive(dx, 0d);
                }
            }
        }

        /// <summary>
        /// Draws one relative curve per group of six operands, in stack order, while six remain.
        /// Fewer than six draw nothing and are cleared.
        /// </summary>
        private void RRCurveTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            while (stack.ClearSymbol >= 6)
            {
                double dx1 = stack.UpdateCommand();
                double dy1 = stack.UpdateCommand();
                double dx2 = stack.UpdateCommand();
                double dy2 = stack.UpdateCommand();
                double dx3 = stack.UpdateCommand();
                double dy3 = stack.UpdateCommand();

                path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Curves run while at least eight operands remain, which always leaves the final two for a
        /// closing line. Example: 14 operands give curve, curve, then a line from the last 2.
        /// </summary>
        private void RCurveLine(PluginContext stack, ExtensibleGraphicPath path)
        {
            while (stack.ClearSymbol >= 8)
            {
                double dx1 = stack.UpdateCommand();
                double dy1 = stack.UpdateCommand();
                double dx2 = stack.UpdateCommand();
                double dy2 = stack.UpdateCommand();
                double dx3 = stack.UpdateCommand();
                double dy3 = stack.UpdateCommand();

                path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dx = stack.UpdateCommand();
            double dy = stack.UpdateCommand();

            path.BuildDrive(dx, dy);
            stack.AllocateToolbar();
        }

        /// <summary>
        /// Lines run while at least eight operands remain, which leaves the final six for one
        /// closing curve. Example: 10 operands give line (8 left), line (6 left), then the curve.
        /// </summary>
        private void RLineCurve(PluginContext stack, ExtensibleGraphicPath path)
        {
            while (stack.ClearSymbol >= 8)
            {
                double dx = stack.UpdateCommand();
                double dy = stack.UpdateCommand();

                path.BuildDrive(dx, dy);
            }

            double dx1 = stack.UpdateCommand();
            double dy1 = stack.UpdateCommand();
            double dx2 = stack.UpdateCommand();
            double dy2 = stack.UpdateCommand();
            double dx3 = stack.UpdateCommand();
            double dy3 = stack.UpdateCommand();

            path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.AllocateToolbar();
        }

        /// <summary>
        /// An odd count supplies a leading dx1 for the first curve only; dx1 is then reset to 0.
        /// Each further curve takes four operands, with the end point's x fixed at 0, so each
        /// segment ends straight above or below its start.
        /// </summary>
        private void VVCurveTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0d;

            if (stack.ClearSymbol % 2 == 1)
            {
                dx1 = stack.UpdateCommand();
            }

            while (stack.ClearSymbol >= 4)
            {            
                double dy1 = stack.UpdateCommand();
                double dx2 = stack.UpdateCommand();
                double dy2 = stack.UpdateCommand();
                double dy3 = stack.UpdateCommand();

                path.DisconnectPackage(dx1, dy1, dx2, dy2, 0d, dy3);
                dx1 = 0d;
            }

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Mirror of VVCurveTo on the other axis: an optional leading dy1 applies to the first
        /// curve only, and every curve ends with y offset 0.
        /// </summary>
        private void HHCurveTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            double dy1 = 0d;

            if (stack.ClearSymbol % 2 == 1)
            {
                dy1 = stack.UpdateCommand();
            }

            while (stack.ClearSymbol >= 4)
            {                    
                double dx1 = stack.UpdateCommand();
                double dx2 = stack.UpdateCommand();
                double dy2 = stack.UpdateCommand();
                double dx3 = stack.UpdateCommand();

                path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, 0d);
                dy1 = 0d;
            }

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Curves alternate between starting vertical and starting horizontal. C# evaluates
        /// arguments left to right, so the UpdateCommand calls fill the control points in operand
        /// order. A count of 4 plus a multiple of 8 (for example 4, 12, 20), or one more than that,
        /// starts with a vertical-start curve. A count that is a multiple of 8, or one more, goes
        /// straight to pairs. Any other count draws nothing and is cleared, for example 3.
        /// </summary>
        private void VHCurveTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            int count = stack.ClearSymbol;

            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double operandX = 0d;
                // With exactly five operands, the extra one is read with CopyActivity and used as
                // the end x offset of the single curve.
                if (count == 5)
                {
                    operandX = stack.CopyActivity();
                }

                path.DisconnectPackage(0d, stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), operandX);

                while (stack.ClearSymbol >= 8)
                {
                    path.DisconnectPackage(stack.UpdateCommand(), 0d, stack.UpdateCommand(), stack.UpdateCommand(), 0d, stack.UpdateCommand());

                    // When exactly five operands remain, the extra one becomes the last curve's
                    // final offset; otherwise that offset is 0.
                    operandX = stack.ClearSymbol == 5 ? stack.CopyActivity() : 0d;
                    path.DisconnectPackage(0d, stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), operandX);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.ClearSymbol >= 8)
                {
                    path.DisconnectPackage(0d, stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), 0d);

                    double operandX = stack.ClearSymbol == 5 ? stack.CopyActivity() : 0d;
                    path.DisconnectPackage(stack.UpdateCommand(), 0d, stack.UpdateCommand(), stack.UpdateCommand(), operandX, stack.UpdateCommand());
                }
            }

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Mirror of VHCurveTo that begins with a horizontal-start curve. It uses the same count
        /// rules and the same handling of a trailing fifth operand.
        /// </summary>
        private void HVCurveTo(PluginContext stack, ExtensibleGraphicPath path)
        {
            int count = stack.ClearSymbol;

            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double operandX = 0d;
                if (count == 5)
                {
                    operandX = stack.CopyActivity();
                }

                path.DisconnectPackage(stack.UpdateCommand(), 0d, stack.UpdateCommand(), stack.UpdateCommand(), operandX, stack.UpdateCommand());

                while (stack.ClearSymbol >= 8)
                {
                    path.DisconnectPackage(0d, stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), 0d);

                    operandX = stack.ClearSymbol == 5 ? stack.CopyActivity() : 0d;
                    path.DisconnectPackage(stack.UpdateCommand(), 0d, stack.UpdateCommand(), stack.UpdateCommand(), operandX, stack.UpdateCommand());
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (stack.ClearSymbol >= 8)
                {
                    path.DisconnectPackage(stack.UpdateCommand(), 0d, stack.UpdateCommand(), stack.UpdateCommand(), 0d, stack.UpdateCommand());

                    double operandX = stack.ClearSymbol == 5 ? stack.CopyActivity() : 0d;
                    path.DisconnectPackage(0d, stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), stack.UpdateCommand(), operandX);
                }                
            }
            
            stack.AllocateToolbar();
        }

        /// <summary>
        /// Draws two consecutive relative curves from twelve operands. This handler never reads a
        /// thirteenth operand; the stack is emptied after the two curves.
        /// </summary>
        private void Flex(PluginContext stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.UpdateCommand();
            double dy1 = stack.UpdateCommand();
            double dx2 = stack.UpdateCommand();
            double dy2 = stack.UpdateCommand();
            double dx3 = stack.UpdateCommand();
            double dy3 = stack.UpdateCommand();

            path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.UpdateCommand();
            dy1 = stack.UpdateCommand();
            dx2 = stack.UpdateCommand();
            dy2 = stack.UpdateCommand();
            dx3 = stack.UpdateCommand();
            dy3 = stack.UpdateCommand();

            path.DisconnectPackage(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Seven operands give two curves. The second curve's middle control point uses -dy2, so
        /// the flex ends back at its starting height.
        /// </summary>
        private void HFlex(PluginContext stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.UpdateCommand();
            double dx2 = stack.UpdateCommand();

            double dy2 = stack.UpdateCommand();
            double dx3 = stack.UpdateCommand();
            double dx4 = stack.UpdateCommand();
            double dx5 = stack.UpdateCommand();
            double dx6 = stack.UpdateCommand();

            path.DisconnectPackage(dx1, 0d, dx2, dy2, dx3, 0d);
            path.DisconnectPackage(dx4, 0d, dx5, -dy2, dx6, 0d);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// The last operand's axis is chosen from the summed movement of the first five points.
        /// Example: dx sum 100 and dy sum 5 give |100| &gt; |5|, so the last operand becomes dx6
        /// and dy6 = -5, which returns the end point to the start height. Otherwise the end point
        /// returns to the start x.
        /// </summary>
        private void Flex1(PluginContext stack, ExtensibleGraphicPath path)
        {
            double operand1 = stack.UpdateCommand();
            double operand2 = stack.UpdateCommand();

            double operand3 = stack.UpdateCommand();
            double operand4 = stack.UpdateCommand();

            double operand5 = stack.UpdateCommand();
            double operand6 = stack.UpdateCommand();

            double operand7 = stack.UpdateCommand();
            double operand8 = stack.UpdateCommand();
            double operand9 = stack.UpdateCommand();
            double operand10 = stack.UpdateCommand();

            double deltaX = operand1 + operand3 + operand5 + operand7 + operand9;
            double deltaY = operand2 + operand4 + operand6 + operand8 + operand10;

            double lastDelta = stack.UpdateCommand();

            double dx6 = 0d;
            double dy6 = 0d;

            if (System.Math.Abs(deltaX) > System.Math.Abs(deltaY))
            {
                dx6 = lastDelta;
                dy6 = -deltaY;
            }
            else
            {
                dx6 = -deltaX;
                dy6 = lastDelta;
            }

            path.DisconnectPackage(operand1, operand2, operand3, operand4, operand5, operand6);
            path.DisconnectPackage(operand7, operand8, operand9, operand10, dx6, dy6);

            stack.AllocateToolbar();
        }

        /// <summary>
        /// Nine operands give two curves. The final dy is -(operand2 + operand4 + operand8),
        /// cancelling every vertical offset in the flex so the path ends at the starting height.
        /// </summary>
        private void HFlex1(PluginContext stack, ExtensibleGraphicPath path)
        {
            double operand1 = stack.UpdateCommand();
            double operand2 = stack.UpdateCommand();

            double operand3 = stack.UpdateCommand();
            double operand4 = stack.UpdateCommand();

            double operand5 = stack.UpdateCommand();

            double operand6 = stack.UpdateCommand();

            double operand7 = stack.UpdateCommand();
            double operand8 = stack.UpdateCommand();
            double operand9 = stack.UpdateCommand();

            path.DisconnectPackage(operand1, operand2, operand3, operand4, operand5, 0d);
            path.DisconnectPackage(operand6, 0d, operand7, operand8, operand9, -(operand2 + operand4 + operand8));

            stack.AllocateToolbar();
        }

        /// <summary>
        /// With enough operands this composes an accented glyph. The base charstring runs first,
        /// CloseDisk is called with the accent offset, and then the accent charstring runs. Hints
        /// are counted again from zero for the accent. If either component cannot be found, nothing
        /// is drawn.
        /// </summary>
        private void EndChar(int fontDictIndex, PluginContext stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            byte[] baseCharString, accentCharString;
            double offsetX, offsetY;

            // Reads the offset and the two component codes, and resolves each code to its
            // charstring through the font.
            this.ReadAccentedCharacter(stack, out accentCharString, out baseCharString, out offsetX, out offsetY);

            if (accentCharString != null && baseCharString != null)
            {
                // Both components go through Execute, so they count toward the same depth limit
                // and write into the same stack and path.
                this.Execute(baseCharString, fontDictIndex, stack, ref hintCount, path);
                path.CloseDisk(offsetX, offsetY);

                // The count is reset so the accent's mask operators size their masks from the
                // accent's own stems only.
                hintCount = 0;
                this.Execute(accentCharString, fontDictIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Needs at least four operands. Extra ones at the front are discarded until four remain,
        /// and those are read in stack order as offsetX, offsetY, base code and accent code. Each
        /// code is mapped with DetachOutline before its charstring is fetched. With fewer than four
        /// operands both outputs stay null and the offsets stay 0.
        /// </summary>
        private void ReadAccentedCharacter(PluginContext stack, out byte[] accentCharString, out byte[] baseCharString, out double offsetX, out double offsetY)
        {
            int accentCode = 0;
            int baseCode = 0;

            accentCharString = baseCharString = null;
            offsetX = offsetY = 0d;

            if (stack.ClearSymbol >= 4)
            {
                while (stack.ClearSymbol >= 5)
                {
                    double ignored = stack.UpdateCommand();
                }

                offsetX = stack.UpdateCommand();
                offsetY = stack.UpdateCommand();

                baseCode = (int)stack.UpdateCommand();
                accentCode = (int)stack.UpdateCommand();

                accentCode = this.font.DetachOutline(accentCode);
                accentCharString = this.font.DeleteEditor(accentCode);

                baseCode = this.font.DetachOutline(baseCode);
                baseCharString = this.font.DeleteEditor(baseCode);
            }
        }

        /// <summary>
        /// The subroutine number is read with CopyActivity and looked up in the local set chosen by
        /// the glyph's font-dict index. When no subroutine is found, the call does nothing and the
        /// operand is already consumed.
        /// </summary>
        private void CallSubr(int fontDictIndex, PluginContext stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int operand = (int)stack.CopyActivity();

            byte[] subroutine = this.font.ListDatabase(fontDictIndex, operand, true);

            if (subroutine != null)
            {
                this.Execute(subroutine, fontDictIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Same as CallSubr, but the lookup goes to the font-wide set through ProcessForm, without
        /// the font-dict index.
        /// </summary>
        private void CallGSubr(int fontDictIndex, PluginContext stack, ref int hintCount, ExtensibleGraphicPath path)
        {
            int operand = (int)stack.CopyActivity();

            byte[] subroutine = this.font.ProcessForm(operand, true);

            if (subroutine != null)
            {
                this.Execute(subroutine, fontDictIndex, stack, ref hintCount, path);
            }
        }

        /// <summary>
        /// Any nonzero value counts as true. This pushes 1 only when both operands are nonzero, and
        /// 0 otherwise.
        /// </summary>
        private void And(PluginContext stack)
        {
            double arg1 = stack.CopyActivity();
            double arg = stack.CopyActivity();

            if (arg == 0 || arg1 == 0)
            {
                stack.GenerateRegistry(0d);
            }
            else
            {
                stack.GenerateRegistry(1d);
            }
        }

        /// <summary>
        /// Pushes 0 only when both operands are zero; any nonzero operand gives 1.
        /// </summary>
        private void Or(PluginContext stack)
        {
            double arg1 = stack.CopyActivity();
            double arg = stack.CopyActivity();

            if (arg == 0 && arg1 == 0)
            {
                stack.GenerateRegistry(0d);
            }
            else
            {
                stack.GenerateRegistry(1d);
            }
        }

        /// <summary>
        /// Zero becomes 1 and any nonzero value becomes 0.
        /// </summary>
        private void Not(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            if (arg == 0)
            {
                stack.GenerateRegistry(1d);
            }
            else
            {
                stack.GenerateRegistry(0d);
            }
        }

        /// <summary>
        /// Exact double comparison: pushes 1 when the two values are equal, else 0.
        /// </summary>
        private void Eq(PluginContext stack)
        {
            double arg1 = stack.CopyActivity();
            double arg = stack.CopyActivity();

            if (arg == arg1)
            {
                stack.GenerateRegistry(1d);
            }
            else
            {
                stack.GenerateRegistry(0d);
            }
        }

        /// <summary>
        /// Reads four operands. The first two read are compared, and the pushed result is one of
        /// the last two. Example: with arg2=5 and arg3=3, 3 &lt;= 5 holds, so arg (the fourth value
        /// read) is pushed; with arg3=7, arg1 is pushed.
        /// </summary>
        private void IfElse(PluginContext stack)
        {
            double arg2 = stack.CopyActivity();
            double arg3 = stack.CopyActivity();
            double arg1 = stack.CopyActivity();
            double arg = stack.CopyActivity();

            if (arg3 <= arg2)
            {
                stack.GenerateRegistry(arg);
            }
            else
            {
                stack.GenerateRegistry(arg1);
            }
        }

        /// <summary>
        /// The index is read first, then the value. An index outside 0..63 drops the value without
        /// storing it.
        /// </summary>
        private void Put(PluginContext stack)
        {
            int operand = (int)stack.CopyActivity();
            double arg = stack.CopyActivity();

            if (operand >= 0 && operand < this.transientArray.Length)
            {
                this.transientArray[operand] = arg;
            }
        }

        /// <summary>
        /// Pushes the stored value for a valid index. An out-of-range index pushes nothing, so the
        /// stack ends one shorter than callers might count on.
        /// </summary>
        private void Get(PluginContext stack)
        {
            int operand = (int)stack.CopyActivity();

            if (operand >= 0 && operand < this.transientArray.Length)
            {
                stack.GenerateRegistry(this.transientArray[operand]);
            }
        }

        private void Abs(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            stack.GenerateRegistry(System.Math.Abs(arg));
        }

        /// <summary>
        /// The first value read is the right-hand operand and the second is the left-hand operand,
        /// so the sum order matches Sub and Div.
        /// </summary>
        private void Add(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            double arg1 = stack.CopyActivity();

            stack.GenerateRegistry(arg1 + arg);
        }

        /// <summary>
        /// Subtracts the first value read from the second: reading 3 then 10 pushes 10 - 3 = 7.
        /// </summary>
        private void Sub(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            double arg1 = stack.CopyActivity();

            stack.GenerateRegistry(arg1 - arg);
        }

        /// <summary>
        /// Divides the second value read by the first. Division by zero pushes 0 instead of
        /// infinity or NaN.
        /// </summary>
        private void Div(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            double arg1 = stack.CopyActivity();

            if (arg == 0d)
            {
                stack.GenerateRegistry(0d);
            }
            else
            {
                stack.GenerateRegistry(arg1 / arg);
            }
        }

        private void Neg(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            stack.GenerateRegistry(-arg);
        }

        /// <summary>
        /// Pushes a value from a new System.Random, rounded to float precision. An exact 0 is
        /// replaced by 1, so the result is always above 0 and at most 1.
        /// </summary>
        private void Random(PluginContext stack)
        {
            double arg1 = (float)new System.Random().NextDouble();

            if (arg1 == 0)
            {
                arg1 = 1;
            }

            stack.GenerateRegistry(arg1);
        }

        /// <summary>
        /// Multiplies the two values read and pushes the product.
        /// </summary>
        private void Mul(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            double arg1 = stack.CopyActivity();

            stack.GenerateRegistry(arg1 * arg);
        }

        /// <summary>
        /// A negative input is clamped to 0, so the result is never NaN. The root is rounded to
        /// float precision before it is pushed.
        /// </summary>
        private void Sqrt(PluginContext stack)
        {
            double arg = stack.CopyActivity();

            if (arg < 0d)
            {
                arg = 0d;
            }

            stack.GenerateRegistry((float)System.Math.Sqrt(arg));
        }

        /// <summary>
        /// Removes one value and discards it.
        /// </summary>
        private void Drop(PluginContext stack)
        {
            stack.CopyActivity();
        }

        /// <summary>
        /// Pushes the two values back in the order they were read, so they come back in reverse.
        /// </summary>
        private void Exch(PluginContext stack)
        {
            double arg = stack.CopyActivity();
            double arg1 = stack.CopyActivity();

            stack.GenerateRegistry(arg);
            stack.GenerateRegistry(arg1);
        }

        /// <summary>
        /// An index that is negative, or not smaller than the remaining count, is treated as 0. The
        /// value at indexer position ClearSymbol - operand - 1 is pushed again: with 5 values left
        /// and operand 2, stack[2] is copied.
        /// </summary>
        private void Index(PluginContext stack)
        {
            int operand = (int)stack.CopyActivity();

            if (operand < 0 || operand >= stack.ClearSymbol)
            {
                operand = 0;
            }

            stack.GenerateRegistry(stack[stack.ClearSymbol - operand - 1]);
        }

        /// <summary>
        /// Reads two operands and applies the roll through DeployControl only when the second one
        /// read is positive. Otherwise both operands are just consumed.
        /// </summary>
        private void Roll(PluginContext stack)
        {
            int operand1 = (int)stack.CopyActivity();
            int arg = (int)stack.CopyActivity();

            if (arg > 0)
            {
                stack.DeployControl(arg, operand1);
            }
        }

        /// <summary>
        /// Pushes a second copy of the value Uncheck returns.
        /// </summary>
        private void Dup(PluginContext stack)
        {
            stack.GenerateRegistry(stack.Uncheck());
        }
    }
}
