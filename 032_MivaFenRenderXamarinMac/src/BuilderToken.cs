/*
 * Interprets CFF Type 2 charstrings to build glyph outlines. IncreaseDevice gets the charstring
 * for a glyph from the owning ViewTable, runs it, transforms the resulting path by a font matrix
 * and stores the saved path in a GlyphDefinition. ExecuteCharString walks the bytes, sending
 * decoded numbers to a StreamHelper operand stack and passing each operator byte to a handler,
 * which reads its operands from that stack and calls move, line or curve methods on the
 * ExtensibleGraphicPath. Hint operators only count stems, because that count decides how many mask
 * bytes to skip. Subroutine calls and the four-operand form of endchar rerun ExecuteCharString on
 * other byte strings with the same stack, stem count and path, up to a nesting limit.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class BuilderToken
    {
        #region ctor

        /// <summary>
        /// Keeps the ViewTable that supplies charstrings, subroutines and matrices. The transient
        /// array is allocated once here, so values stored by Put stay visible to Get across every
        /// glyph this instance builds.
        /// </summary>
        internal BuilderToken(ViewTable _pdf)
        {
            owner = _pdf;
            buffer = new byte[32];
            transientArray = new double[64];
        }

        #endregion

        #region methods


        /// <summary>
        /// Returns an empty GlyphDefinition when the glyph is rejected or has no charstring;
        /// otherwise one path entry is added to ClearVector. Each call makes a fresh StreamHelper,
        /// so operands never carry over between glyphs, and the stem count starts at zero.
        /// </summary>
        internal GlyphDefinition IncreaseDevice(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition charDef = new GlyphDefinition();
            // In this branch a non-zero glyphIndex is remapped through RebuildView.CheckNode, and
            // a mapped result of 0 ends the call; index 0 passes through unmapped. In the other
            // branch the index is only range-checked against OrderPackage, so with OrderPackage
            // 100, index 100 returns empty.
            if (this.owner.PublishDomain.logInitialized != 0xffff && this.owner.RebuildView.messageCount != null)
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = this.owner.RebuildView.CheckNode((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return charDef;
                    }
                }
            }
            else if (glyphIndex >= this.owner.OrderPackage)
            {
                return charDef;
            }

            byte[] charstring = this.owner.DisposeFile(glyphIndex);
            if (charstring != null)
            {
                // This value is passed down as fontIndex to every local subroutine lookup for this
                // glyph, including lookups inside nested runs.
                int privSubrsBias = this.owner.OpenToolbox(glyphIndex);
                int executed = 0;

                StreamHelper _is = new StreamHelper();
                // Called on the path before any operator runs, so the moves, lines and curves that
                // follow are added after this call.
                path.PrintXmlFile();

                // The empty catch turns any exception into an early return of charDef, for example
                // an index read past the end of a truncated charstring. Because the Add is the
                // last step, ClearVector then gets no entry for this glyph.
                try
                {
                    this.ExecuteCharString(charstring, privSubrsBias, _is, ref executed, path);

                    // The base matrix comes from PublishDomain. When the first LoadControl entry
                    // has its own queryToken, it either multiplies into the base (idHandle true)
                    // or replaces it (idHandle false).
                    PdfMatrix totalmatrix = this.owner.PublishDomain.queryToken;
                    if (this.owner.LoadControl != null)
                    {
                        if (this.owner.LoadControl.Count > 0)
                        {
                            MethodSet _font = this.owner.LoadControl[0];
                            if (_font != null && _font.queryToken != null)
                            {
                                if (this.owner.PublishDomain.idHandle)
                                {
                                    // Multiply is applied to a new PdfMatrix built from
                                    // totalmatrix, not to PublishDomain.queryToken itself.
                                    totalmatrix = new PdfMatrix(totalmatrix);
                                    totalmatrix.Multiply(_font.queryToken);
                                }
                                else
                                {
                                    totalmatrix = _font.queryToken;
                                }
                            }
                        }
                    }

                    // The path is transformed with its own PdfMatrix instance built from the
                    // chosen matrix, and SavePane's result then becomes the glyph's entry.
                    PdfMatrix imgMatrix = new PdfMatrix(totalmatrix);
                    path.NavigateGroup(imgMatrix);

                    charDef.ClearVector.Add(path.SavePane());
                }
                catch
                { }
            }
            return charDef;
        }

        /// <summary>
        /// Walks the bytes once, from left to right: operand bytes go to the stack through
        /// OrderMenuItem, and operator bytes run a handler. _first starts true in every call,
        /// nested subroutine runs included, and the handlers that may take an extra leading operand
        /// clear it. Multi-byte operands and escape operators move i past their extra bytes.
        /// </summary>
        private void ExecuteCharString(byte[] charString, int fontIndex, StreamHelper stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            bool _first = true;
            int item = 0;
            double val = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                item = charString[i];
                // One-byte operands: values 32 to 246 map to item - 139, so 32 gives -107, 139
                // gives 0 and 246 gives 107.
                if (item >= 32 && item <= 246)
                {
                    val = item - 139;
                    stack.OrderMenuItem(val);
                }
                else if (item >= 247 && item <= 250)
                {
                    // Two-byte positive operand computed as (item - 247) * 256 + next + 108, so
                    // the pair 247,0 gives 108 and the pair 250,255 gives 1131.
                    int z = charString[i + 1];
                    val = (((item - 247) * 256) + z + 108);
                    stack.OrderMenuItem(val);
                    i += 1;
                }
                else if (item >= 251 && item <= 254)
                {
                    // Two-byte negative operand, the mirror of the case above: 251,0 gives -108
                    // and 254,255 gives -1131.
                    int z = charString[i + 1];
                    val = (-((item - 251) * 256) - z - 108);
                    stack.OrderMenuItem(val);
                    i += 1;
                }
                else
                {
                    switch (item)
                    {
                        // These operator bytes are ignored; no operands are consumed and no
                        // following bytes are skipped for them.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            continue;
                        case 28:
                            // Byte 28 reads the next two bytes as a big-endian signed 16-bit
                            // value; the short cast turns 0xFF 0xFE into -2.
                            val = ((short)((charString[i + 1] << 8) + charString[i + 2]));
                            stack.OrderMenuItem(val);
                            i += 2;
                            break;
                        case 255:
                            // Byte 255 reads four bytes as a 16.16 fixed-point number: a signed
                            // integer part, then a fraction over 65536. So 00 01 80 00 gives 1 +
                            // 32768/65536 = 1.5, and the float cast rounds the result to single
                            // precision.
                            short s = (short)((charString[i + 1] << 8) + charString[i + 2]);
                            int r = ((charString[i + 3] << 8) + charString[i + 4]);
                            val = (float)(s + (r / (float)65536));
                            stack.OrderMenuItem(val);
                            i += 4;
                            break;
                        case 1: //hstem
                            this.ProcessHorizontalStems(stack, ref stemCount, ref _first);
                            break;
                        case 3:
                            this.ProcessVerticalStems(stack, ref stemCount, ref _first);
                            break;
                        case 18:
                            this.ProcessHorizontalStems(stack, ref stemCount, ref _first);
                            break;
                        case 23:
                            this.ProcessVerticalStems(stack, ref stemCount, ref _first);
                            break;
                        case 19:
                            // The mask handlers return the number of mask bytes that follow the
                            // operator. Adding that number to i skips those bytes so they are not
                            // read as operands or operators.
                            i += this.ProcessHintMask(stack, ref stemCount, ref _first);
                            break;
                        case 20:
                            i += this.ProcessCounterMask(stack, ref stemCount, ref _first);
                            break;
                        case 4:
                            this.VerticalMoveTo(stack, path, ref _first);
                            break;
                        case 21:
                            this.MoveTo(stack, path, ref _first);
                            break;
                        case 22:
                            this.HorizontalMoveTo(stack, path, ref _first);
                            break;
                        case 5:
                            this.LineTo(stack, path);
                            break;
                        case 6:
                            this.HorizontalLineTo(stack, path);
                            break;
                        case 7:
                            this.VerticalLineTo(stack, path);
                            break;
                        case 24:
                            this.CurveLine(stack, path);
                            break;
                        case 8:
                            this.CurveTo(stack, path);
                            break;
                        case 25:
                            this.LineCurve(stack, path);
                            break;
                        case 26:
                            this.VerticalVerticalCurveTo(stack, path);
                            break;
                        case 27:
                            this.HorizontalHorizontalCurveTo(stack, path);
                            break;
                        case 10:
                            this.CallSubroutine(fontIndex, stack, ref stemCount, path);
                            break;
                        case 29:
                            this.CallGlobalSubroutine(fontIndex, stack, ref stemCount, path);
                            break;
                        case 14:
                            this.EndChar(fontIndex, stack, ref stemCount, path);
                            break;
                        case 30:
                            this.VerticalHorizontalCurveTo(stack, path);
                            break;
                        case 31:
                            this.HorizontalVerticalCurveTo(stack, path);
                            break;
                        case 12:
                            // Escape operator: the next byte selects the operation. Unknown values
                            // do nothing, and in every case i still moves past that byte.
                            switch (charString[i + 1])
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
                                case 9: //abs
                                    this.Abs(stack);
                                    break;
                                case 10: //add
                                    this.Add(stack);
                                    break;
                                case 11: //sub
                                    this.Subtract(stack);
                                    break;
                                case 12: //div
                                    this.Divide(stack);
                                    break;
                                case 14: //neg
                                    this.Negate(stack);
                                    break;
                                case 15: //eq
                                    this.Equal(stack);
                                    break;
                                case 18: //drop
                                    this.Drop(stack);
                                    break;
                                case 20: //put
                                    this.Put(stack);
                                    break;
                                case 21: //get
                                    this.Get(stack);
                                    break;
                                case 22: //ifelse
                                    this.IfElse(stack);
                                    break;
                                case 23: //random
                                    this.RandomValue(stack);
                                    break;
                                case 24: //mul
                                    this.Multiply(stack);
                                    break;
                                case 26: //sqrt
                                    this.SquareRoot(stack);
                                    break;
                                case 27: //dup
                                    this.Duplicate(stack);
                                    break;
                                case 28: //exch
                                    this.Exchange(stack);
                                    break;
                                case 29: //index
                                    this.Index(stack);
                                    break;
                                case 30: //roll
                                    this.Roll(stack);
                                    break;
                                case 34: //hflex
                                    this.HorizontalFlex(stack, path);
                                    break;
                                case 35: //flex
                                    this.Flex(stack, path);
                                    break;
                                case 36: //hflex1
                                    this.HorizontalFlex1(stack, path);
                                    break;
                                case 37: //flex1
                                    this.Flex1(stack, path);
                                    break;
                                default:
                                    break;
                            }
                            i += 1; //go 2-byte already processed
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Each pair of operands is one stem, and only the count is kept, added to stemCount for
        /// the mask-size calculation. CheckNode is treated as the number of operands on the stack.
        /// When firstCall is set and that count is odd, one extra leading operand is removed first
        /// and firstCall is cleared; Type 2 uses that operand for the glyph width, which is not
        /// kept here. With an even count firstCall stays set for a later operator.
        /// </summary>
        private void ProcessHorizontalStems(StreamHelper stack, ref int stemCount, ref bool firstCall)
        {
            if (firstCall && (stack.CheckNode % 2 != 0))
            {
                double initialpos = stack.NavigateGroup();
                firstCall = false;
            }
            int movepos = 0;
            while (stack.CheckNode > 0)
            {
                movepos += 1;
                double pos = stack.CheckVector();
                double height = stack.CheckVector();
            }
            stemCount += movepos;
        }

        /// <summary>
        /// Counts stems exactly as ProcessHorizontalStems does; vertical and horizontal stems add
        /// to the same stemCount.
        /// </summary>
        private void ProcessVerticalStems(StreamHelper stack, ref int stemCount, ref bool firstCall)
        {
            if (firstCall /*only first call*/ && (stack.CheckNode % 2 != 0))
            {
                double initialpos = stack.NavigateGroup();
                firstCall = false;
            }
            int movepos = 0;
            while (stack.CheckNode > 0)
            {
                movepos += 1;
                double val1 = stack.CheckVector();
                double val2 = stack.CheckVector();
            }
            stemCount += movepos;
        }

        /// <summary>
        /// Any operands left before the mask operator are counted as vertical stems first. The mask
        /// holds one bit per stem rounded up to whole bytes, (stemCount - 1) / 8 + 1: 1 to 8 stems
        /// give 1 byte, 9 give 2, and 0 stems give 0.
        /// </summary>
        private int ProcessHintMask(StreamHelper stack, ref int stemCount, ref bool firstCall)
        {
            int w = 0;

            if (stack.CheckNode > 0)
            {
                this.ProcessVerticalStems(stack, ref stemCount, ref firstCall);
            }
            if (stemCount > 0)
            {
                w = (stemCount - 1) / 8 + 1;
            }
            stack.FindPane();
            return w;
        }

        /// <summary>
        /// Computes the mask length the same way as ProcessHintMask; the caller skips those bytes
        /// without reading them.
        /// </summary>
        private int ProcessCounterMask(StreamHelper stack, ref int stemCount, ref bool firstCall)
        {
            int w = 0;
            if (stack.CheckNode > 0)
            {
                this.ProcessVerticalStems(stack, ref stemCount, ref firstCall);
            }
            if (stemCount > 0)
            {
                w = (stemCount - 1) / 8 + 1;
            }
            stack.FindPane();
            return w;
        }

        /// <summary>
        /// Takes two operands as the relative move. An odd count on the first call means one extra
        /// leading operand, which is read and dropped before them.
        /// </summary>
        private void MoveTo(StreamHelper stack, ExtensibleGraphicPath path, ref bool firstCall)
        {
            if (firstCall /*first only*/ && stack.CheckNode % 2 != 0)
            {
                double initialpos = stack.NavigateGroup();
                firstCall = false;
            }
            double dx1 = stack.NavigateGroup();
            double dy1 = stack.NavigateGroup();

            path.DetachQueue(dx1, dy1);
            stack.FindPane();
        }

        /// <summary>
        /// Takes a single operand, so here an even count signals the extra leading operand. For
        /// example, 2 operands on the first call drop one and move along x by the other.
        /// </summary>
        private void HorizontalMoveTo(StreamHelper stack, ExtensibleGraphicPath path, ref bool firstCall)
        {
            if (firstCall /*first only*/ && stack.CheckNode % 2 == 0)
            {
                double initialpos = stack.NavigateGroup();
                firstCall = false;
            }
            double dx1 = stack.NavigateGroup();

            path.DetachQueue(dx1, 0);
            stack.FindPane();
        }

        /// <summary>
        /// Mirror of HorizontalMoveTo, with the single operand applied to y.
        /// </summary>
        private void VerticalMoveTo(StreamHelper stack, ExtensibleGraphicPath path, ref bool firstCall)
        {
            if (firstCall /*first only*/ && stack.CheckNode % 2 == 0)
            {
                double initialpos = stack.NavigateGroup();
                firstCall = false;
            }
            double dy1 = stack.NavigateGroup();

            path.DetachQueue(0, dy1);
            stack.FindPane();
        }

        /// <summary>
        /// Draws one relative line per pair while at least two operands remain; a single leftover
        /// operand is not drawn.
        /// </summary>
        private void LineTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            while (stack.CheckNode >= 2)
            {
                double dx1 = stack.NavigateGroup();
                double dy1 = stack.NavigateGroup();

                path.ReduceSymbol(dx1, dy1);
            }
            stack.FindPane();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. An odd count starts with a lone
        /// horizontal line and then takes vertical/horizontal pairs. An even count takes
        /// horizontal/vertical pairs, so 4 operands draw x, y, x, y segments.
        /// </summary>
        private void HorizontalLineTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            if (stack.CheckNode % 2 != 0)
            {
                double dx1 = stack.NavigateGroup();
                path.ReduceSymbol(dx1, 0);
                while (stack.CheckNode > 0)
                {
                    double dy2 = stack.NavigateGroup();
                    path.ReduceSymbol(0, dy2);
                    dx1 = stack.NavigateGroup();
                    path.ReduceSymbol(dx1, 0);
                }
            }
            else
            {
                while (stack.CheckNode > 0)
                {
                    double dx1 = stack.NavigateGroup();
                    path.ReduceSymbol(dx1, 0);
                    double dy2 = stack.NavigateGroup();
                    path.ReduceSymbol(0, dy2);
                }
            }
        }

        /// <summary>
        /// Same alternation as HorizontalLineTo but starting vertical: an odd count draws a lone
        /// vertical line and then horizontal/vertical pairs, an even count draws
        /// vertical/horizontal pairs.
        /// </summary>
        private void VerticalLineTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            if (stack.CheckNode % 2 != 0)
            {
                double dx1 = stack.NavigateGroup();
                path.ReduceSymbol(0, dx1);
                while (stack.CheckNode > 0)
                {
                    double dy2 = stack.NavigateGroup();
                    path.ReduceSymbol(dy2, 0);
                    dx1 = stack.NavigateGroup();
                    path.ReduceSymbol(0, dx1);
                }
            }
            else
            {
                while (stack.CheckNode > 0)
                {
                    double dy1 = stack.NavigateGroup();
                    path.ReduceSymbol(0, dy1);
                    double dx2 = stack.NavigateGroup();
                    path.ReduceSymbol(dx2, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is one curve given as three relative points; if fewer than
        /// six are left, they are not drawn.
        /// </summary>
        private void CurveTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            while (stack.CheckNode >= 6)
            {
                double dx1 = stack.NavigateGroup();
                double dy1 = stack.NavigateGroup();
                double dx2 = stack.NavigateGroup();
                double dy2 = stack.NavigateGroup();
                double dx3 = stack.NavigateGroup();
                double dy3 = stack.NavigateGroup();

                path.OpenTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            stack.FindPane();
        }

        /// <summary>
        /// Curves are drawn while at least eight operands remain, which leaves the last two for a
        /// closing line. For example, 14 operands give two curves and then one line.
        /// </summary>
        private void CurveLine(StreamHelper stack, ExtensibleGraphicPath path)
        {
            while (stack.CheckNode >= 8)
            {
                double dx1 = stack.NavigateGroup();
                double dy1 = stack.NavigateGroup();
                double dx2 = stack.NavigateGroup();
                double dy2 = stack.NavigateGroup();
                double dx3 = stack.NavigateGroup();
                double dy3 = stack.NavigateGroup();

                path.OpenTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dxa = stack.NavigateGroup();
            double dya = stack.NavigateGroup();
            path.ReduceSymbol(dxa, dya);
            stack.FindPane();
        }

        /// <summary>
        /// The reverse of CurveLine: lines are drawn while eight or more operands remain, leaving
        /// six for a final curve. For example, 10 operands give two lines and one curve.
        /// </summary>
        private void LineCurve(StreamHelper stack, ExtensibleGraphicPath path)
        {
            while (stack.CheckNode >= 8)
            {
                double dxa = stack.NavigateGroup();
                double dya = stack.NavigateGroup();
                path.ReduceSymbol(dxa, dya);
            }
            double dx1 = stack.NavigateGroup();
            double dy1 = stack.NavigateGroup();
            double dx2 = stack.NavigateGroup();
            double dy2 = stack.NavigateGroup();
            double dx3 = stack.NavigateGroup();
            double dy3 = stack.NavigateGroup();

            path.OpenTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.FindPane();
        }

        /// <summary>
        /// An odd count supplies a leading dx for the first curve only. Each group of four then
        /// gives a curve whose first point uses that dx (0 after the first curve) and whose end
        /// point has x 0. For example, 5 operands draw one curve with the leading value as its
        /// first dx.
        /// </summary>
        private void VerticalVerticalCurveTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dx1 = 0.0f;
            if (stack.CheckNode % 2 != 0)
            {
                dx1 = stack.NavigateGroup();
            }
            while (stack.CheckNode >= 4)
            {
                double dy1 = stack.NavigateGroup();
                double dx2 = stack.NavigateGroup();
                double dy2 = stack.NavigateGroup();
                double dy3 = stack.NavigateGroup();

                path.OpenTreeNode(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }
            stack.FindPane();
        }

        /// <summary>
        /// An odd count supplies a leading value used as the second argument of the first curve
        /// only. Each group of four values a, b, c, d is passed as OpenTreeNode(a, lead, b, c, d,
        /// 0), with lead reset to 0 after the first curve.
        /// </summary>
        private void HorizontalHorizontalCurveTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dy2 = 0.0f;
            if (stack.CheckNode % 2 != 0)
            {
                dy2 = stack.NavigateGroup();
            }
            while (stack.CheckNode >= 4)
            {
                double dx1 = stack.NavigateGroup();
                double dx2 = stack.NavigateGroup();
                double dy2_ = stack.NavigateGroup();
                double dy3 = stack.NavigateGroup();

                path.OpenTreeNode(dx1, dy2, dx2, dy2_, dy3, 0);
                dy2 = 0;
            }
            stack.FindPane();
        }

        /// <summary>
        /// The operand count picks the pattern. When (count - 4) is 0 or 1 modulo 8, a curve
        /// starting vertically comes first and pairs follow; when count is 0 or 1 modulo 8, only
        /// pairs follow; any other count draws nothing. If exactly five operands remain before the
        /// last curve, one extra value is taken through CheckVector for that curve's end. For
        /// example, 5 gives one curve with the extra, 12 gives one curve plus one pair, and 9 gives
        /// one pair whose second curve takes the extra.
        /// </summary>
        private void VerticalHorizontalCurveTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            int _flexRecordCollection = stack.CheckNode;

            if ((_flexRecordCollection - 4) % 8 == 0 || (_flexRecordCollection - 4) % 8 == 1)
            {
                double dx6 = 0.0f;
                if (_flexRecordCollection == 5)
                {
                    dx6 = stack.CheckVector();
                }
                // C# evaluates arguments from left to right, so the four NavigateGroup calls fill
                // the parameters in the order written.
                path.OpenTreeNode(0, stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), dx6);

                while (stack.CheckNode >= 8)
                {
                    path.OpenTreeNode(stack.NavigateGroup(), 0, stack.NavigateGroup(), stack.NavigateGroup(), 0, stack.NavigateGroup());

                    // After the first curve of a pair, five remaining operands mean the next curve
                    // is the last one and carries the extra value.
                    dx6 = stack.CheckNode == 5 ? stack.CheckVector() : 0;

                    path.OpenTreeNode(0, stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), dx6);
                }
            }
            else if (_flexRecordCollection % 8 == 0 || _flexRecordCollection % 8 == 1)
            {
                while (stack.CheckNode >= 8)
                {
                    path.OpenTreeNode(0, stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), 0);

                    double dx6 = stack.CheckNode == 5 ? stack.CheckVector() : 0;

                    path.OpenTreeNode(stack.NavigateGroup(), 0, stack.NavigateGroup(), stack.NavigateGroup(), dx6, stack.NavigateGroup());
                }
            }

            stack.FindPane();
        }

        /// <summary>
        /// Same counting rules as VerticalHorizontalCurveTo, but the single curve and each pair
        /// start horizontally. The extra value goes to whichever curve ends the sequence: as the
        /// fifth argument for a curve that starts horizontally, and as the sixth for one that
        /// starts vertically.
        /// </summary>
        private void HorizontalVerticalCurveTo(StreamHelper stack, ExtensibleGraphicPath path)
        {
            int _flexRecordCollection = stack.CheckNode;

            if ((_flexRecordCollection - 4) % 8 == 0 || (_flexRecordCollection - 4) % 8 == 1)
            {
                double dx6 = 0.0f;
                if (_flexRecordCollection == 5)
                {
                    dx6 = stack.CheckVector();
                }
                path.OpenTreeNode(stack.NavigateGroup(), 0, stack.NavigateGroup(), stack.NavigateGroup(), dx6, stack.NavigateGroup());
                while (stack.CheckNode >= 8)
                {
                    path.OpenTreeNode(0, stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), 0);

                    dx6 = stack.CheckNode == 5 ? stack.CheckVector() : 0;

                    path.OpenTreeNode(stack.NavigateGroup(), 0, stack.NavigateGroup(), stack.NavigateGroup(), dx6, stack.NavigateGroup());

                }
            }
            else if (_flexRecordCollection % 8 == 0 || _flexRecordCollection % 8 == 1)
            {
                while (stack.CheckNode >= 8)
                {
                    path.OpenTreeNode(stack.NavigateGroup(), 0, stack.NavigateGroup(), stack.NavigateGroup(), 0, stack.NavigateGroup());

                    double dx6 = stack.CheckNode == 5 ? stack.CheckVector() : 0;

                    path.OpenTreeNode(0, stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), stack.NavigateGroup(), dx6);

                }
            }

            stack.FindPane();
        }

        /// <summary>
        /// Reads twelve operands as two consecutive curves of three relative points each; any
        /// operand after the twelfth is not read here.
        /// </summary>
        private void Flex(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dx4 = stack.NavigateGroup();
            double dy4 = stack.NavigateGroup();
            double dx5 = stack.NavigateGroup();
            double dy5 = stack.NavigateGroup();
            double dx6 = stack.NavigateGroup();
            double dy6 = stack.NavigateGroup();

            path.OpenTreeNode(dx4, dy4, dx5, dy5, dx6, dy6);

            dx4 = stack.NavigateGroup();
            dy4 = stack.NavigateGroup();
            dx5 = stack.NavigateGroup();
            dy5 = stack.NavigateGroup();
            dx6 = stack.NavigateGroup();
            dy6 = stack.NavigateGroup();

            path.OpenTreeNode(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.FindPane();
        }

        /// <summary>
        /// Seven operands describe two curves in which every point has y 0 except the middle ones,
        /// which use dy2 and then -dy2. So the second curve ends at the starting y.
        /// </summary>
        private void HorizontalFlex(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateGroup();
            double dx2 = stack.NavigateGroup();
            double dy2 = stack.NavigateGroup();
            double dx3 = stack.NavigateGroup();
            double dx4 = stack.NavigateGroup();
            double dx5 = stack.NavigateGroup();
            double dx6 = stack.NavigateGroup();

            path.OpenTreeNode(dx1, 0, dx2, dy2, dx3, 0);
            path.OpenTreeNode(dx4, 0, dx5, -dy2, dx6, 0);

            stack.FindPane();
        }

        /// <summary>
        /// Eleven operands: five points are given in full and the sixth by a single value. dx and
        /// dy sum the first five points. If the x travel is larger, the last point is (dx6, -dy),
        /// returning to the starting y; otherwise it is (-dx, dx6), returning to the starting x.
        /// For example, dx 100, dy 10 and a last value of 20 give a final point of (20, -10).
        /// </summary>
        private void Flex1(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateGroup();
            double dy1 = stack.NavigateGroup();
            double dx2 = stack.NavigateGroup();
            double dy2 = stack.NavigateGroup();
            double dx3 = stack.NavigateGroup();
            double dy3 = stack.NavigateGroup();
            double dx4 = stack.NavigateGroup();
            double dy4 = stack.NavigateGroup();
            double dx5 = stack.NavigateGroup();
            double dy5 = stack.NavigateGroup();
            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;
            double dx6 = stack.NavigateGroup();
            double dy6 = 0;
            double dx6_ = 0;

            if (System.Math.Abs(dx) > System.Math.Abs(dy))
            {
                dy6 = -dy;
                dx6_ = dx6;
            }
            else
            {
                dy6 = dx6;
                dx6_ = -dx;
            }

            path.OpenTreeNode(dx1, dy1, dx2, dy2, dx3, dy3);
            path.OpenTreeNode(dx4, dy4, dx5, dy5, dx6_, dy6);

            stack.FindPane();
        }

        /// <summary>
        /// Reads nine operands in the order listed and draws two curves. The last argument of the
        /// second curve is the negated sum of the second, fourth and eighth values read.
        /// </summary>
        private void HorizontalFlex1(StreamHelper stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.NavigateGroup();
            double dx2 = stack.NavigateGroup();
            double dy2 = stack.NavigateGroup();
            double dx3 = stack.NavigateGroup();
            double dx4 = stack.NavigateGroup();
            double dy4 = stack.NavigateGroup();
            double dx5 = stack.NavigateGroup();
            double dy5 = stack.NavigateGroup();
            double dx6 = stack.NavigateGroup();

            path.OpenTreeNode(dx1, dx2, dy2, dx3, dx4, 0);
            path.OpenTreeNode(dy4, 0, dx5, dy5, dx6, -(dx2 + dx3 + dy5));

            stack.FindPane();
        }

        /// <summary>
        /// Acts only when ReadAccentedChar returns both byte strings. The one named
        /// privateCharString runs first, AddStub receives the two width values, stemCount resets to
        /// 0, and then the other string runs, all on the same stack and path.
        /// </summary>
        private void EndChar(int fontIndex, StreamHelper stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] charString;
            byte[] privateCharString;
            double nominalWidthX;
            double defaultWidthX;

            this.ReadAccentedChar(stack, out charString, out privateCharString, out nominalWidthX, out defaultWidthX);

            if ((charString != null) && (privateCharString != null))
            {
                this.ExecuteNestedCharString(privateCharString, fontIndex, stack, ref stemCount, path);
                path.AddStub(nominalWidthX, defaultWidthX);
                stemCount = 0;
                this.ExecuteNestedCharString(charString, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Limits recursion through subroutines and endchar: at MaxNestingDepth the call returns
        /// without running anything. The finally restores the depth even when the nested run
        /// throws.
        /// </summary>
        private void ExecuteNestedCharString(byte[] charString, int fontIndex, StreamHelper stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            if (this.nestingDepth >= MaxNestingDepth)
            {
                return;
            }
            this.nestingDepth++;
            try
            {
                this.ExecuteCharString(charString, fontIndex, stack, ref stemCount, path);
            }
            finally
            {
                this.nestingDepth--;
            }
        }

        /// <summary>
        /// Needs at least four operands; otherwise every output stays null or 0 and EndChar does
        /// nothing. Extra operands are read and dropped until four remain, so five operands drop
        /// one. The last two of the four read are each mapped through owner.Connect and then passed
        /// to DisposeFile to get the byte strings.
        /// </summary>
        private void ReadAccentedChar(StreamHelper stack, out byte[] _charString, out byte[] _privateCharString, out double _nominalWidthX, out double _defaultWidthX)
        {
            int subroutineIndex = 0;
            int privateSubroutineIndex = 0;
            _charString = _privateCharString = null;
            _nominalWidthX = _defaultWidthX = 0;

            if (stack.CheckNode >= 4)
            {
                while (stack.CheckNode >= 5)
                {
                    double _cidIdOffset = stack.NavigateGroup();
                }

                _nominalWidthX = stack.NavigateGroup();
                _defaultWidthX = stack.NavigateGroup();
                privateSubroutineIndex = (int)stack.NavigateGroup();
                subroutineIndex = (int)stack.NavigateGroup();

                subroutineIndex = this.owner.Connect(subroutineIndex);
                _charString = this.owner.DisposeFile(subroutineIndex);
                privateSubroutineIndex = this.owner.Connect(privateSubroutineIndex);
                _privateCharString = this.owner.DisposeFile(privateSubroutineIndex);
            }
        }

        /// <summary>
        /// Takes the subroutine number with CheckVector and looks it up through DeleteAction, using
        /// the glyph's value from OpenToolbox. A null result skips the call.
        /// </summary>
        private void CallSubroutine(int fontIndex, StreamHelper stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subIndex = (int)stack.CheckVector();

            byte[] charString = this.owner.DeleteAction(fontIndex, subIndex, true);
            if (charString != null)
            {
                this.ExecuteNestedCharString(charString, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// Same as CallSubroutine, except the lookup goes through OpenDisk and does not use
        /// fontIndex.
        /// </summary>
        private void CallGlobalSubroutine(int fontIndex, StreamHelper stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subIndex = (int)stack.CheckVector();

            byte[] charString = this.owner.OpenDisk(subIndex, true);
            if (charString != null)
            {
                this.ExecuteNestedCharString(charString, fontIndex, stack, ref stemCount, path);
            }
        }

        /// <summary>
        /// The boolean operators push 1 or 0, and any non-zero value counts as true.
        /// </summary>
        private void And(StreamHelper stack)
        {
            double num2 = stack.CheckVector();
            if ((stack.CheckVector() != 0) && (num2 != 0))
            {
                stack.OrderMenuItem(1);
            }
            else
            {
                stack.OrderMenuItem(0);
            }
        }

        private void Or(StreamHelper stack)
        {
            double num2 = stack.CheckVector();
            if ((stack.CheckVector() == 0) && (num2 == 0))
            {
                stack.OrderMenuItem(0);
            }
            else
            {
                stack.OrderMenuItem(1);
            }
        }

        private void Not(StreamHelper stack)
        {
            double num = stack.CheckVector();
            if (num != 0)
            {
                stack.OrderMenuItem(0);
            }
            else
            {
                stack.OrderMenuItem(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values read are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void Equal(StreamHelper stack)
        {
            double num = stack.CheckVector();
            if (stack.CheckVector() == num)
            {
                stack.OrderMenuItem(1);
            }
            else
            {
                stack.OrderMenuItem(0);
            }
        }

        /// <summary>
        /// Four values are read. The fourth one read is pushed if the second read is at most the
        /// first; otherwise the third one read is pushed.
        /// </summary>
        private void IfElse(StreamHelper stack)
        {
            double num = stack.CheckVector();
            double num4 = stack.CheckVector();
            double num2 = stack.CheckVector();
            double num3 = stack.CheckVector();
            if (num4 <= num)
            {
                stack.OrderMenuItem(num3);
            }
            else
            {
                stack.OrderMenuItem(num2);
            }
        }

        /// <summary>
        /// The index is read before the value, and both are consumed even when the index is outside
        /// 0 to 63 and nothing is stored.
        /// </summary>
        private void Put(StreamHelper stack)
        {
            int index = (int)stack.CheckVector();
            double val = stack.CheckVector();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                this.transientArray[index] = val;
            }
        }

        /// <summary>
        /// An index outside the array pushes nothing, so the stack ends up one value shorter than
        /// on success.
        /// </summary>
        private void Get(StreamHelper stack)
        {
            int index = (int)stack.CheckVector();
            if ((index >= 0) && (index < this.transientArray.Length))
            {
                stack.OrderMenuItem(this.transientArray[index]);
            }
        }

        private void Abs(StreamHelper stack)
        {
            double num = stack.CheckVector();
            stack.OrderMenuItem(System.Math.Abs(num));
        }

        private void Add(StreamHelper stack)
        {
            double num = stack.CheckVector();
            double num2 = stack.CheckVector();
            stack.OrderMenuItem(num2 + num);
        }

        private void Subtract(StreamHelper stack)
        {
            double num = stack.CheckVector();
            double num2 = stack.CheckVector();
            stack.OrderMenuItem(num2 - num);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of infinity or NaN.
        /// </summary>
        private void Divide(StreamHelper stack)
        {
            double num = stack.CheckVector();
            double num2 = stack.CheckVector();
            if (num == 0)
            {
                stack.OrderMenuItem(0);
            }
            else
            {
                stack.OrderMenuItem(num2 / num);
            }
        }

        private void Negate(StreamHelper stack)
        {
            double num = stack.CheckVector();
            stack.OrderMenuItem(-num);
        }

        /// <summary>
        /// A new Random is created on each call. A result of 0 becomes 1, so after the float cast
        /// the pushed value lies in (0, 1].
        /// </summary>
        private void RandomValue(StreamHelper stack)
        {
            double num = (float)new System.Random().NextDouble();

            if (num == 0)
                num = 1;

            stack.OrderMenuItem(num);
        }

        private void Multiply(StreamHelper stack)
        {
            double num = stack.CheckVector();
            double num2 = stack.CheckVector();
            stack.OrderMenuItem(num2 * num);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so the pushed result is never NaN.
        /// </summary>
        private void SquareRoot(StreamHelper stack)
        {
            double num = stack.CheckVector();

            if (num < 0d)
                num = 0d;

            stack.OrderMenuItem((float)System.Math.Sqrt(num));
        }

        private void Drop(StreamHelper stack)
        {
            double un = stack.CheckVector();
        }

        /// <summary>
        /// The two values are pushed back in the order they were read.
        /// </summary>
        private void Exchange(StreamHelper stack)
        {
            double first, second;

            first = stack.CheckVector();
            second = stack.CheckVector();

            stack.OrderMenuItem(first);
            stack.OrderMenuItem(second);
        }

        /// <summary>
        /// The index is read first; a negative index, or one at or beyond the remaining count,
        /// becomes 0. The copied element is stack[CheckNode - a - 1], so a = 0 copies
        /// stack[CheckNode - 1].
        /// </summary>
        private void Index(StreamHelper stack)
        {
            int a = (int)stack.CheckVector();
            if (a < 0 || a >= stack.CheckNode)
                a = 0;

            stack.OrderMenuItem(stack[stack.CheckNode - a - 1]);
        }

        /// <summary>
        /// n is read first, then j. DisableComponent(j, n) runs only when j is positive; otherwise
        /// the two values are just consumed.
        /// </summary>
        private void Roll(StreamHelper stack)
        {
            int n = (int)stack.CheckVector();
            int j = (int)stack.CheckVector();

            if (j > 0)
            {
                stack.DisableComponent(j, n);
            }
        }

        private void Duplicate(StreamHelper stack)
        {
            stack.OrderMenuItem(stack.BuildAspect());
        }

        #endregion

        #region fields

        /// <summary>
        /// Limit for ExecuteNestedCharString: at most ten levels of subroutine or endchar runs
        /// below the top charstring.
        /// </summary>
        private const int MaxNestingDepth = 10;

        private byte[] buffer;
        /// <summary>
        /// Source of the charstrings, subroutines, glyph mapping and matrices used for every glyph.
        /// </summary>
        private ViewTable owner;
        /// <summary>
        /// Storage for Put and Get, allocated once per instance with 64 slots and never cleared in
        /// this class.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Current nesting level, raised and lowered around each nested run.
        /// </summary>
        private int nestingDepth;

        #endregion
    }
}
