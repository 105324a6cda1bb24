/*
 * Turns a glyph's charstring bytes into an outline path. CleanFunction maps and bounds-checks the
 * glyph index, fetches the bytes from the font, runs ExecuteCharString over them, then applies the
 * font matrix before storing the path in a GlyphDefinition. ExecuteCharString decodes operands
 * onto one shared operand stack and hands each operator to a Do… or arithmetic helper, which reads
 * its operands from that stack and emits moves, lines and curves on the path. Subroutine calls and
 * accented-character composition re-enter the interpreter through ExecuteNestedCharString, which
 * caps nesting with _nestingDepth. The stem count is threaded through by ref so hint masks know
 * how many bytes to skip, and Put/Get share _transientArray across calls.
 */
using System;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Instances keep _nestingDepth and _transientArray between calls, so two glyphs read at once
    /// through one instance would share that state.
    /// </summary>
    class ServerSerializer
    {
        /// <summary>
        /// The font that supplies charstrings, subroutines, glyph index mapping and the font
        /// matrix; set once by the constructor.
        /// </summary>
        PageToken _font;

        // Ten levels of subroutine nesting plus one level for an accent component.
        const int MaxNestingDepth = 11;

        byte[] _buffer = new byte[32];
        /// <summary>
        /// Storage for Put and Get; both ignore indexes outside 0..63, and stored values persist
        /// across glyphs read by this instance.
        /// </summary>
        double[] _transientArray = new double[64];
        /// <summary>
        /// Count of currently active nested executions (subroutines and accent parts); only
        /// ExecuteNestedCharString raises and restores it.
        /// </summary>
        int _nestingDepth = 0;

        internal ServerSerializer(PageToken font)
        {
            _font = font;
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index is rejected, the charstring is missing
        /// or execution throws; otherwise one path entry is added. When valuesSet differs from
        /// 0xFFFF and QuoteSymbol.nextFilter is set, nonzero indexes are remapped through
        /// ChangeOutline; in every other case the index is only checked against RebuildTreeNode.
        /// </summary>
        internal GlyphDefinition CleanFunction(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();

            if (this._font.ReplaceAssembly.valuesSet != 0xFFFF)
            {
                if (this._font.QuoteSymbol.nextFilter != null)
                {
                    if (glyphIndex != 0)
                    {
                        // A remapped result of 0 means there is no glyph for this index; index 0
                        // itself is never remapped.
                        glyphIndex = this._font.QuoteSymbol.ChangeOutline((ushort)glyphIndex);
                        if (glyphIndex == 0)
                        {
                            return glyphDefinition;
                        }
                    }
                }
                else if (glyphIndex >= this._font.RebuildTreeNode)
                {
                    return glyphDefinition;
                }
            }
            else if (glyphIndex >= this._font.RebuildTreeNode)
            {
                return glyphDefinition;
            }

            // A null charstring skips all execution and the empty definition is returned.
            byte[] cs = this._font.TestNetwork(glyphIndex);
            if (cs != null)
            {
                // ExtractDrive gives the entry index that DoCallSubr later passes to ReduceBuilder
                // when looking up local subroutines for this glyph.
                int entryIndex = this._font.ExtractDrive(glyphIndex);

                // Counts stems across the whole charstring, nested subroutines included, because
                // hint mask lengths depend on the running total.
                int stemCount = 0;

                // One operand stack is shared by the top-level charstring and every subroutine it
                // calls, so values pushed in one can be consumed in another.
                XmlFileAttribute stack = new XmlFileAttribute();
                path.ChangeTreeNode();
                // Any exception in here, such as an operand read past the end of a truncated
                // charstring, is absorbed by the empty catch below, so the glyph comes back
                // without a path instead of failing the caller.
                try
                {
                    ExecuteCharString(cs, entryIndex, stack, ref stemCount, path);
                    // Get font matrix.
                    PdfMatrix matFont = this._font.ReplaceAssembly.childCategory;
                    // Matrix choice: start from ReplaceAssembly.childCategory; if the first
                    // OpenNetwork entry has a matrix, previousVersion decides whether it is
                    // multiplied onto a new PdfMatrix built from the font matrix or used in its
                    // place.
                    if (this._font.OpenNetwork != null)
                    {
                        if (this._font.OpenNetwork.Count > 0)
                        {
                            ActionStack matPriority = this._font.OpenNetwork[0];
                            // Casting to object makes this a reference null check that bypasses
                            // any == operator PdfMatrix may define.
                            if (matPriority != null && (object)matPriority.childCategory != null)
                            {
                                if (this._font.ReplaceAssembly.previousVersion)
                                {
                                    // Multiply runs on a new PdfMatrix, not on the instance held
                                    // by ReplaceAssembly.
                                    matFont = new PdfMatrix(matFont);
                                    matFont.Multiply(matPriority.childCategory);
                                }
                                else
                                {
                                    matFont = matPriority.childCategory;
                                }
                            }
                        }
                    }
                    PdfMatrix matLocal = new PdfMatrix(matFont);
                    path.IncreaseConfig(matLocal);

                    // The finished path is added only after the matrix step succeeds, so a failure
                    // anywhere above leaves the list empty.
                    glyphDefinition.ExtractEditor.Add(path.UncheckDisk());
                }
                catch
                {
                }
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the bytes once: values 32 to 255 start operands pushed with QuoteXmlFile, and the
        /// rest are operators. widthPending is a local, so each nested call for a subroutine or
        /// accent part starts with it true again.
        /// </summary>
        void ExecuteCharString(byte[] data, int entryIndex, XmlFileAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            bool widthPending = true;
            int v = 0;
            double d = 0;
            for (int i = 0; i < data.Length; i++)
            {
                v = data[i];

                // Push the number.
                if (v >= 32 && v <= 246)
                {
                    // One-byte operand: 32 gives -107, 139 gives 0, 246 gives 107.
                    d = v - 139;
                    stack.QuoteXmlFile(d);
                }
                else if (v >= 247 && v <= 250)
                {
                    // Two-byte positive operand: 247 followed by 0 gives 108, and 250 followed by
                    // 255 gives 3*256+255+108 = 1131. Reading data[i + 1] past the end throws.
                    int v1 = data[i + 1];

                    d = ((v - 247) * 256) + v1 + 108;
                    stack.QuoteXmlFile(d);
                    i++;
                }
                else if (v >= 251 && v <= 254)
                {
                    int v1 = data[i + 1];

                    // Negative mirror of the above: 251 followed by 0 gives -108, and 254 followed
                    // by 255 gives -1131.
                    d = (-(v - 251) * 256) - v1 - 108;
                    stack.QuoteXmlFile(d);
                    i++;
                }
                else
                {
                    switch (v)
                    {
                        case 1:
                            DoHStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 3:
                            DoVStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 4:
                            DoVMoveTo(stack, path, ref widthPending);
                            break;
                        case 5:
                            DoRLineTo(stack, path);
                            break;
                        case 6:
                            DoHLineTo(stack, path);
                            break;
                        case 7:
                            DoVLineTo(stack, path);
                            break;
                        case 8:
                            DoRRCurveTo(stack, path);
                            break;
                        case 10:
                            DoCallSubr(entryIndex, stack, ref stemCount, path);
                            break;
                        case 11:
                            // Operator 11 consumes nothing and decoding continues with the next
                            // byte, so a subroutine effectively ends when its bytes run out.
                            continue;
                        case 12:
                            // Two-byte escape operator: the second byte selects the operation, and
                            // the i++ below skips that byte even for values with no case here.
                            switch (data[i + 1])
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
                                    Ifelse(stack);
                                    break;
                                case 23:
                                    Random(stack);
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
                            break;
                        case 14:
                            // Even after DoEndChar has drawn a composite, the loop does not stop
                            // and keeps decoding any bytes that follow.
                            DoEndChar(entryIndex, stack, ref stemCount, path);
                            break;
                        case 18:
                            DoHStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 19:
                            // Hint and counter mask operators are followed by mask bytes; their
                            // count is returned so i jumps over them uninterpreted.
                            i += DoHintMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 20:
                            i += DoCntrMask(stack, ref stemCount, ref widthPending);
                            break;
                        case 21:
                            DoRMoveTo(stack, path, ref widthPending);
                            break;
                        case 22:
                            DoHMoveTo(stack, path, ref widthPending);
                            break;
                        case 23:
                            DoVStem(stack, ref stemCount, ref widthPending);
                            break;
                        case 24:
                            DoRCurveLine(stack, path);
                            break;
                        case 25:
                            DoRLineCurve(stack, path);
                            break;
                        case 26:
                            DoVVCurveTo(stack, path);
                            break;
                        case 27:
                            DoHHCurveTo(stack, path);
                            break;
                        case 28:
                            // Operator 28 carries a 16-bit signed operand: bytes 0xFF 0x38 form
                            // 0xFF38, which the cast to short turns into -200.
                            d = (short)((data[i + 1] << 8) + data[i + 2]);
                            stack.QuoteXmlFile(d);
                            i += 2;
                            break;
                        case 29:
                            DoCallGsubr(entryIndex, stack, ref stemCount, path);
                            break;
                        case 30:
                            DoVHCurveTo(stack, path);
                            break;
                        case 31:
                            DoHVCurveTo(stack, path);
                            break;
                        case 255:
                            // Byte 255 carries a 16.16 fixed-point operand: integer bytes 0x00
                            // 0x01 and fraction bytes 0x80 0x00 give 1 + 32768/65536 = 1.5.
                            short integerPart = (short)((data[i + 1] << 8) + data[i + 2]);
                            int fraction = (data[i + 3] << 8) + data[i + 4];
                            d = integerPart + fraction / 65536f;
                            stack.QuoteXmlFile(d);
                            i += 4;
                            break;
                    }
                }
            }
        }

        void ExecuteNestedCharString(byte[] data, int entryIndex, XmlFileAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Depths 0 through 10 may run, giving eleven nested levels. At the cap the nested
            // charstring is skipped silently and the stack is left untouched, so mutually calling
            // subroutines stop here instead of exhausting the call stack.
            if (_nestingDepth >= MaxNestingDepth)
            {
                return;
            }

            // The finally block restores the depth even when the nested run throws, so later
            // glyphs do not inherit a raised count.
            _nestingDepth++;
            try
            {
                ExecuteCharString(data, entryIndex, stack, ref stemCount, path);
            }
            finally
            {
                _nestingDepth--;
            }
        }

        /// <summary>
        /// At the first width-deciding operator, an odd operand count means a leading advance
        /// width, which is discarded with IncreaseConfig. Each remaining pair, removed with
        /// BuildToolbar, counts as one stem, so 5 operands give a width and 2 stems. Stems are only
        /// counted, never stored.
        /// </summary>
        void DoHStem(XmlFileAttribute stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ChangeOutline % 2 == 1)
                {
                    stack.IncreaseConfig();
                    widthPending = false;
                }
            }

            while (stack.ChangeOutline > 0)
            {
                stemCount++;
                stack.BuildToolbar();
                stack.BuildToolbar();
            }
        }

        /// <summary>
        /// Follows the same width and counting rules as DoHStem.
        /// </summary>
        void DoVStem(XmlFileAttribute stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ChangeOutline % 2 == 1)
                {
                    stack.IncreaseConfig();
                    widthPending = false;
                }
            }

            while (stack.ChangeOutline > 0)
            {
                stemCount++;
                stack.BuildToolbar();
                stack.BuildToolbar();
            }
        }

        /// <summary>
        /// Operands still on the stack before the mask are implicit vertical stem values and are
        /// counted first. The mask takes one byte per 8 stems, rounded up: 8 stems give
        /// (7&gt;&gt;3)+1 = 1 byte, 9 give (8&gt;&gt;3)+1 = 2, and 0 stems give 0.
        /// </summary>
        int DoHintMask(XmlFileAttribute stack, ref int stemCount, ref bool widthPending)
        {
            int num1 = 0;

            if (stack.ChangeOutline > 0)
            {
                DoVStem(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                num1 = ((stemCount - 1) >> 3) + 1;
            }

            stack.LoadSolution();

            return num1;
        }

        /// <summary>
        /// Uses the same implicit-stem and byte-count rules as DoHintMask.
        /// </summary>
        int DoCntrMask(XmlFileAttribute stack, ref int stemCount, ref bool widthPending)
        {
            int num1 = 0;

            if (stack.ChangeOutline > 0)
            {
                DoVStem(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                num1 = ((stemCount - 1) >> 3) + 1;
            }

            stack.LoadSolution();

            return num1;
        }

        /// <summary>
        /// The move takes two operands, so an odd count here carries a leading width; LoadSolution
        /// then clears any leftover values.
        /// </summary>
        void DoRMoveTo(XmlFileAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ChangeOutline % 2 == 1)
                {
                    stack.IncreaseConfig();
                    widthPending = false;
                }
            }

            double dx = stack.IncreaseConfig();
            double dy = stack.IncreaseConfig();

            path.DisconnectIcon(dx, dy);

            stack.LoadSolution();
        }

        /// <summary>
        /// The move takes a single operand, so here an even count, such as 2, signals a leading
        /// width.
        /// </summary>
        void DoHMoveTo(XmlFileAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ChangeOutline % 2 == 0)
                {
                    stack.IncreaseConfig();
                    widthPending = false;
                }
            }

            double dx = stack.IncreaseConfig();

            path.DisconnectIcon(dx, 0);

            stack.LoadSolution();
        }

        /// <summary>
        /// Uses the same even-count width rule as DoHMoveTo, with the single operand used as dy.
        /// </summary>
        void DoVMoveTo(XmlFileAttribute stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if (stack.ChangeOutline % 2 == 0)
                {
                    stack.IncreaseConfig();
                    widthPending = false;
                }
            }

            double dy = stack.IncreaseConfig();

            path.DisconnectIcon(0, dy);

            stack.LoadSolution();
        }

        /// <summary>
        /// Emits one relative line per pair of values; an odd leftover is dropped by LoadSolution.
        /// </summary>
        void DoRLineTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            while (stack.ChangeOutline >= 2)
            {
                double dx = stack.IncreaseConfig();
                double dy = stack.IncreaseConfig();

                path.EnableComponent(dx, dy);
            }
            stack.LoadSolution();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical, starting horizontal in both branches. An odd
        /// count takes the first dx alone and then dy/dx pairs, so 3 operands draw horizontal,
        /// vertical, horizontal; an even count uses dx/dy pairs throughout.
        /// </summary>
        void DoHLineTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            if (stack.ChangeOutline % 2 == 1)
            {
                double dx = stack.IncreaseConfig();
                path.EnableComponent(dx, 0);

                while (stack.ChangeOutline > 0)
                {
                    double dy = stack.IncreaseConfig();
                    path.EnableComponent(0, dy);
                    dx = stack.IncreaseConfig();
                    path.EnableComponent(dx, 0);
                }
            }
            else
            {
                while (stack.ChangeOutline > 0)
                {
                    double dx = stack.IncreaseConfig();
                    path.EnableComponent(dx, 0);
                    double dy = stack.IncreaseConfig();
                    path.EnableComponent(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of DoHLineTo starting vertical: 3 operands draw vertical, horizontal, vertical.
        /// </summary>
        void DoVLineTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            if (stack.ChangeOutline % 2 == 1)
            {
                double dy = stack.IncreaseConfig();
                path.EnableComponent(0, dy);

                while (stack.ChangeOutline > 0)
                {
                    double dx = stack.IncreaseConfig();
                    path.EnableComponent(dx, 0);
                    dy = stack.IncreaseConfig();
                    path.EnableComponent(0, dy);
                }
            }
            else
            {
                while (stack.ChangeOutline > 0)
                {
                    double dy = stack.IncreaseConfig();
                    path.EnableComponent(0, dy);
                    double dx = stack.IncreaseConfig();
                    path.EnableComponent(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six values is one relative Bézier passed to DisposeResource; 13 operands
        /// give two curves and one discarded value.
        /// </summary>
        void DoRRCurveTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            while (stack.ChangeOutline >= 6)
            {
                double x1 = stack.IncreaseConfig();
                double y1 = stack.IncreaseConfig();
                double x2 = stack.IncreaseConfig();
                double y2 = stack.IncreaseConfig();
                double x3 = stack.IncreaseConfig();
                double y3 = stack.IncreaseConfig();

                path.DisposeResource(x1, y1, x2, y2, x3, y3);
            }

            stack.LoadSolution();
        }

        /// <summary>
        /// Curves are taken while at least eight values remain, which leaves the last two for the
        /// closing line: 8 operands give one curve and one line, 14 give two curves and one line.
        /// </summary>
        void DoRCurveLine(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double x1, y1;

            while (stack.ChangeOutline >= 8)
            {
                double dxa = stack.IncreaseConfig();
                double dya = stack.IncreaseConfig();

                double dxb = stack.IncreaseConfig();
                double dyb = stack.IncreaseConfig();

                double dxc = stack.IncreaseConfig();
                double dyc = stack.IncreaseConfig();

                path.DisposeResource(dxa, dya, dxb, dyb, dxc, dyc);
            }

            x1 = stack.IncreaseConfig();
            y1 = stack.IncreaseConfig();
            path.EnableComponent(x1, y1);

            stack.LoadSolution();
        }

        /// <summary>
        /// Lines are taken while at least eight values remain, which leaves six for the closing
        /// curve: 10 operands give two lines and then one curve.
        /// </summary>
        void DoRLineCurve(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            while (stack.ChangeOutline >= 8)
            {
                double dx = stack.IncreaseConfig();
                double dy = stack.IncreaseConfig();

                path.EnableComponent(dx, dy);
            }

            double x1 = stack.IncreaseConfig();
            double y1 = stack.IncreaseConfig();
            double x2 = stack.IncreaseConfig();
            double y2 = stack.IncreaseConfig();
            double x3 = stack.IncreaseConfig();
            double y3 = stack.IncreaseConfig();

            path.DisposeResource(x1, y1, x2, y2, x3, y3);

            stack.LoadSolution();
        }

        /// <summary>
        /// An odd count makes the first value dx1, used for the first curve only. Each curve then
        /// takes four values with dx3 fixed at 0, so 5 operands give one curve of (dx1, dy1, dx2,
        /// dy2, 0, dy3).
        /// </summary>
        void DoVVCurveTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double x1 = 0.0;

            if (stack.ChangeOutline % 2 == 1)
            {
                x1 = stack.IncreaseConfig();
            }

            while (stack.ChangeOutline >= 4)
            {
                double dy1 = stack.IncreaseConfig();

                double dx2 = stack.IncreaseConfig();
                double dy2 = stack.IncreaseConfig();

                double dy3 = stack.IncreaseConfig();

                path.DisposeResource(x1, dy1, dx2, dy2, 0.0, dy3);

                x1 = 0.0;
            }

            stack.LoadSolution();
        }

        /// <summary>
        /// Horizontal counterpart of DoVVCurveTo: an odd count supplies dy1 for the first curve,
        /// and every curve ends with dy3 = 0.
        /// </summary>
        void DoHHCurveTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double y1 = 0.0;

            if (stack.ChangeOutline % 2 == 1)
            {
                y1 = stack.IncreaseConfig();
            }

            while (stack.ChangeOutline >= 4)
            {
                double dx1 = stack.IncreaseConfig();

                double dx2 = stack.IncreaseConfig();
                double dy2 = stack.IncreaseConfig();

                double dx3 = stack.IncreaseConfig();

                path.DisposeResource(dx1, y1, dx2, dy2, dx3, 0.0);

                y1 = 0.0;
            }

            stack.LoadSolution();
        }

        /// <summary>
        /// Curves alternate between a vertical start (dx1 = 0) and a horizontal start (dy1 = 0).
        /// Counts of 8k+4 or 8k+5 begin with a single vertical-start curve, counts of 8k or 8k+1 go
        /// straight to pairs, and any other count draws nothing. When exactly five values remain
        /// before a curve, the last one is taken with BuildToolbar as that curve's final off-axis
        /// delta. Example with 13: one curve leaves 9, then a pair whose second curve gets the
        /// extra value.
        /// </summary>
        void DoVHCurveTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            int rOrC = stack.ChangeOutline;
            if ((rOrC - 4) % 8 == 0 || (rOrC - 4) % 8 == 1)
            {
                double extraArg = 0;
                if (rOrC == 5)
                    extraArg = stack.BuildToolbar();
                // The vertical-start curve gets dx1 = 0, and its dx3 is the optional fifth value
                // or 0.
                path.DisposeResource(0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg);

                while (stack.ChangeOutline >= 8)
                {
                    path.DisposeResource(stack.IncreaseConfig(), 0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), 0.0, stack.IncreaseConfig());
                    extraArg = (stack.ChangeOutline == 5) ? stack.BuildToolbar() : 0.0;
                    path.DisposeResource(0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg);
                }
            }
            else
            {
                if (rOrC % 8 == 0 || rOrC % 8 == 1)
                {
                    while (stack.ChangeOutline >= 8)
                    {
                        path.DisposeResource(0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), 0.0);
                        double extraArg = (stack.ChangeOutline == 5) ? stack.BuildToolbar() : 0.0;
                        path.DisposeResource(stack.IncreaseConfig(), 0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg, stack.IncreaseConfig());
                    }
                }
            }

            stack.LoadSolution();
        }

        /// <summary>
        /// Same counting rules as DoVHCurveTo with the axes swapped, so the sequence begins with a
        /// horizontal-start curve.
        /// </summary>
        void DoHVCurveTo(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            int stackIndex = stack.ChangeOutline;
            if ((stackIndex - 4) % 8 == 0 || (stackIndex - 4) % 8 == 1)
            {
                double extraArg = 0;
                if (stackIndex == 5)
                    extraArg = stack.BuildToolbar();
                path.DisposeResource(stack.IncreaseConfig(), 0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg, stack.IncreaseConfig());
                while (stack.ChangeOutline >= 8)
                {
                    path.DisposeResource(0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), 0.0);
                    extraArg = (stack.ChangeOutline == 5) ? stack.BuildToolbar() : 0.0;
                    path.DisposeResource(stack.IncreaseConfig(), 0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg, stack.IncreaseConfig());
                }
            }
            else
            {
                if (stackIndex % 8 == 0 || stackIndex % 8 == 1)
                {
                    while (stack.ChangeOutline >= 8)
                    {
                        path.DisposeResource(stack.IncreaseConfig(), 0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), 0.0, stack.IncreaseConfig());
                        double extraArg = (stack.ChangeOutline == 5) ? stack.BuildToolbar() : 0.0;
                        path.DisposeResource(0.0, stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), stack.IncreaseConfig(), extraArg);
                    }
                }
            }

            stack.LoadSolution();
        }

        /// <summary>
        /// Reads two six-value curves; any remaining value, such as the depth operand, is cleared
        /// by LoadSolution, so the pair is always drawn as curves.
        /// </summary>
        void Flex(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double x1 = stack.IncreaseConfig();

            double y1 = stack.IncreaseConfig();
            double x2 = stack.IncreaseConfig();
            double y2 = stack.IncreaseConfig();
            double x3 = stack.IncreaseConfig();
            double y3 = stack.IncreaseConfig();

            path.DisposeResource(x1, y1, x2, y2, x3, y3);

            x1 = stack.IncreaseConfig();
            y1 = stack.IncreaseConfig();
            x2 = stack.IncreaseConfig();
            y2 = stack.IncreaseConfig();
            x3 = stack.IncreaseConfig();
            y3 = stack.IncreaseConfig();

            path.DisposeResource(x1, y1, x2, y2, x3, y3);

            stack.LoadSolution();
        }

        /// <summary>
        /// Takes seven operands: the joining point rises by dy2, and the second curve uses -dy2 to
        /// return to the starting height.
        /// </summary>
        void HFlex(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreaseConfig();
            double dx2 = stack.IncreaseConfig();
            double dy2 = stack.IncreaseConfig();
            double dx3 = stack.IncreaseConfig();
            double dx4 = stack.IncreaseConfig();
            double dx5 = stack.IncreaseConfig();
            double dx6 = stack.IncreaseConfig();

            path.DisposeResource(dx1, 0.0, dx2, dy2, dx3, 0.0);
            path.DisposeResource(dx4, 0.0, dx5, -dy2, dx6, 0.0);

            stack.LoadSolution();
        }

        /// <summary>
        /// Takes nine operands. The final y delta is -(dy1 + dy2 + dy5), which brings the end back
        /// to the starting y: dy1 = 10, dy2 = 5 and dy5 = -3 give -12.
        /// </summary>
        void HFlex1(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.IncreaseConfig();
            double dy1 = stack.IncreaseConfig();
            double dx2 = stack.IncreaseConfig();
            double dy2 = stack.IncreaseConfig();
            double dx3 = stack.IncreaseConfig();
            double dx4 = stack.IncreaseConfig();
            double dx5 = stack.IncreaseConfig();
            double dy5 = stack.IncreaseConfig();
            double dx6 = stack.IncreaseConfig();

            path.DisposeResource(dx1, dy1, dx2, dy2, dx3, 0.0);
            path.DisposeResource(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.LoadSolution();
        }

        /// <summary>
        /// The last operand is one delta whose axis depends on the summed displacement of the first
        /// five points. With an x sum of 100 and a y sum of 10, |100| &gt; |10|, so it becomes dx6
        /// and dy6 is 0; on a tie it is used as dy6.
        /// </summary>
        void Flex1(XmlFileAttribute stack, ExtensibleGraphicPath path)
        {
            double x1 = stack.IncreaseConfig();
            double y1 = stack.IncreaseConfig();

            double x2 = stack.IncreaseConfig();
            double y2 = stack.IncreaseConfig();
            double x3 = stack.IncreaseConfig();
            double y3 = stack.IncreaseConfig();
            double x4 = stack.IncreaseConfig();
            double y4 = stack.IncreaseConfig();
            double x5 = stack.IncreaseConfig();
            double y5 = stack.IncreaseConfig();

            double x = x1 + x2 + x3 + x4 + x5;
            double y = y1 + y2 + y3 + y4 + y5;

            double x6 = stack.IncreaseConfig();

            double x7 = 0, y7 = 0;

            if (Math.Abs(x) > Math.Abs(y))
            {
                x7 = x6;
            }
            else
            {
                y7 = x6;
            }

            path.DisposeResource(x1, y1, x2, y2, x3, y3);
            path.DisposeResource(x4, y4, x5, y5, x7, y7);

            stack.LoadSolution();
        }

        /// <summary>
        /// Composite handling runs only when both charstrings resolve. The base runs first,
        /// ReduceBookmark receives (adx, ady), then the accent runs with stemCount reset so its
        /// hint masks are sized from its own stems. Both parts share the stack and each takes one
        /// nesting level.
        /// </summary>
        void DoEndChar(int entryIndex, XmlFileAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] accentData;
            byte[] baseData;
            double adx;
            double ady;

            ReadAccentedCharacter(stack, out accentData, out baseData, out adx, out ady);

            if (accentData != null)
            {
                if (baseData != null)
                {
                    ExecuteNestedCharString(baseData, entryIndex, stack, ref stemCount, path);
                    path.ReduceBookmark(adx, ady);
                    stemCount = 0;
                    ExecuteNestedCharString(accentData, entryIndex, stack, ref stemCount, path);
                }
            }
        }

        /// <summary>
        /// Needs at least four values. Extras are removed with IncreaseConfig until four remain,
        /// then adx, ady, the base code and the accent code are read in that order. Both codes pass
        /// through PrintTeltanex before TestNetwork fetches their charstrings; with fewer than four
        /// values both outputs stay null.
        /// </summary>
        void ReadAccentedCharacter(XmlFileAttribute stack, out byte[] accentData, out byte[] baseData, out double adx, out double ady)
        {
            accentData = baseData = null;
            adx = ady = 0.0;

            if (stack.ChangeOutline >= 4)
            {
                while (stack.ChangeOutline >= 5)
                {
                    stack.IncreaseConfig();
                }

                adx = stack.IncreaseConfig();
                ady = stack.IncreaseConfig();
                int baseChar = (int)stack.IncreaseConfig();
                int accentChar = (int)stack.IncreaseConfig();

                accentChar = _font.PrintTeltanex(accentChar);
                accentData = _font.TestNetwork(accentChar);
                baseChar = _font.PrintTeltanex(baseChar);
                baseData = _font.TestNetwork(baseChar);
            }
        }

        /// <summary>
        /// The subroutine number is taken with BuildToolbar and passed unchanged, together with
        /// entryIndex, to ReduceBuilder; a null result skips the call.
        /// </summary>
        void DoCallSubr(int entryIndex, XmlFileAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.BuildToolbar();
            byte[] v = _font.ReduceBuilder(entryIndex, subrIndex, true);
            if (v != null)
            {
                ExecuteNestedCharString(v, entryIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// UpdateGroup receives no entryIndex, but entryIndex is still passed on for any local
        /// subroutine calls made inside.
        /// </summary>
        void DoCallGsubr(int entryIndex, XmlFileAttribute stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrIndex = (int)stack.BuildToolbar();

            byte[] v = _font.UpdateGroup(subrIndex, true);

            if (v != null)
            {
                ExecuteNestedCharString(v, entryIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// The second operand is taken first; the result is always 1 or 0.
        /// </summary>
        void And(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();

            double d1 = stack.BuildToolbar();

            if (d1 != 0 && d2 != 0)
            {
                stack.QuoteXmlFile(1);
            }
            else
            {
                stack.QuoteXmlFile(0);
            }
        }

        void Or(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();

            double d1 = stack.BuildToolbar();

            if (d1 != 0 || d2 != 0)
            {
                stack.QuoteXmlFile(1);
            }
            else
            {
                stack.QuoteXmlFile(0);
            }
        }

        /// <summary>
        /// Pushes 1 only when the operand equals 0.
        /// </summary>
        void Not(XmlFileAttribute stack)
        {
            double d = stack.BuildToolbar();

            if (d != 0)
            {
                stack.QuoteXmlFile(0);
            }
            else
            {
                stack.QuoteXmlFile(1);
            }
        }

        /// <summary>
        /// Uses exact floating-point equality.
        /// </summary>
        void Eq(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();

            double d1 = stack.BuildToolbar();

            if (d1 == d2)
            {
                stack.QuoteXmlFile(1);
            }
            else
            {
                stack.QuoteXmlFile(0);
            }
        }

        /// <summary>
        /// Takes four values and pushes the first-pushed one when the third is &lt;= the fourth,
        /// otherwise the second; 7 8 2 3 yields 7.
        /// </summary>
        void Ifelse(XmlFileAttribute stack)
        {
            double d4 = stack.BuildToolbar();
            double d3 = stack.BuildToolbar();
            double d2 = stack.BuildToolbar();
            double d1 = stack.BuildToolbar();

            if (d3 <= d4)
            {
                stack.QuoteXmlFile(d1);
            }
            else
            {
                stack.QuoteXmlFile(d2);
            }
        }

        /// <summary>
        /// The first value taken is the index and the next is the value to store; an out-of-range
        /// index consumes both and stores nothing.
        /// </summary>
        void Put(XmlFileAttribute stack)
        {
            int iIndex = (int)stack.BuildToolbar();
            double d = stack.BuildToolbar();

            if (iIndex >= 0 && iIndex < this._transientArray.Length)
            {
                this._transientArray[iIndex] = d;
            }
        }

        /// <summary>
        /// For an out-of-range index nothing is pushed, so the stack ends up one shorter.
        /// </summary>
        void Get(XmlFileAttribute stack)
        {
            int iIndex = (int)stack.BuildToolbar();

            if (iIndex >= 0 && iIndex < this._transientArray.Length)
            {
                stack.QuoteXmlFile(this._transientArray[iIndex]);
            }
        }

        void Abs(XmlFileAttribute stack)
        {
            double d = stack.BuildToolbar();
            stack.QuoteXmlFile(Math.Abs(d));
        }

        void Add(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();
            double d1 = stack.BuildToolbar();
            stack.QuoteXmlFile(d1 + d2);
        }

        void Sub(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();
            double d1 = stack.BuildToolbar();
            stack.QuoteXmlFile(d1 - d2);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of infinity or NaN.
        /// </summary>
        void Div(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();
            double d1 = stack.BuildToolbar();

            if (d2 == 0)
            {
                stack.QuoteXmlFile(0.0);
            }
            else
            {
                stack.QuoteXmlFile(d1 / d2);
            }
        }

        void Neg(XmlFileAttribute stack)
        {
            double d = stack.BuildToolbar();
            stack.QuoteXmlFile(-d);
        }

        /// <summary>
        /// Consumes no operands and pushes a value above 0 and at most 1, because a zero draw is
        /// replaced by 1.
        /// </summary>
        void Random(XmlFileAttribute stack)
        {
            Random r = new Random();

            double d = (float)r.NextDouble();
            if (d == 0)
            {
                d = 1;
            }

            stack.QuoteXmlFile(d);
        }

        void Mul(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();

            double d1 = stack.BuildToolbar();

            stack.QuoteXmlFile(d1 * d2);
        }

        /// <summary>
        /// Negative operands are clamped to 0 so the result is never NaN; the root is rounded to
        /// float precision.
        /// </summary>
        void Sqrt(XmlFileAttribute stack)
        {
            double d = stack.BuildToolbar();

            if (d < 0)
            {
                d = 0;
            }

            stack.QuoteXmlFile((float)Math.Sqrt(d));
        }

        void Drop(XmlFileAttribute stack)
        {
            stack.BuildToolbar();
        }

        void Exch(XmlFileAttribute stack)
        {
            double d2 = stack.BuildToolbar();

            double d1 = stack.BuildToolbar();

            stack.QuoteXmlFile(d2);
            stack.QuoteXmlFile(d1);
        }

        /// <summary>
        /// Negative or out-of-range indexes act as 0. Index i copies the element at ChangeOutline -
        /// i - 1, so with 3 values left, index 0 copies position 2.
        /// </summary>
        void Index(XmlFileAttribute stack)
        {
            int iIndex = (int)stack.BuildToolbar();

            if (iIndex < 0 || iIndex >= stack.ChangeOutline)
            {
                iIndex = 0;
            }

            stack.QuoteXmlFile(stack[stack.ChangeOutline - iIndex - 1]);
        }

        /// <summary>
        /// J is taken before N; a non-positive N skips ChangeDomain, and the stack is still two
        /// values shorter.
        /// </summary>
        void Roll(XmlFileAttribute stack)
        {
            int J = (int)stack.BuildToolbar();

            int N = (int)stack.BuildToolbar();

            if (N > 0)
            {
                stack.ChangeDomain(N, J);
            }
        }

        /// <summary>
        /// Pushes the value SelectOptions returns back onto the stack.
        /// </summary>
        void Dup(XmlFileAttribute stack)
        {
            stack.QuoteXmlFile(stack.SelectOptions());
        }
    }
}
