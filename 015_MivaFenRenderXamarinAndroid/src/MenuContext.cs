/*
 * Interprets Type 2 (CFF) charstrings into a glyph outline. PrintTeltanex resolves the glyph
 * index, fetches the glyph's charstring bytes from the font and hands them to InterpretCharString.
 * That method decodes operand bytes onto a ReferenceFactory stack and sends each operator byte to
 * a drawing, hint, subroutine, endchar or arithmetic handler. Drawing handlers add relative moves,
 * lines and cubic curves to the supplied path. Afterwards the font matrix, possibly combined with
 * the first SearchTemplate entry's matrix, is applied and the path is added to the returned
 * GlyphDefinition. Stack, stem count and path are passed down through every call, while subroutine
 * depth, the accent flag and the transient array are instance fields shared by all calls on one
 * instance.
 */
using System;
namespace MivaFen.Render.Xamarin.Android
{
    internal class MenuContext
    {
        private byte[] buffer;
        private DatabaseSerializer font;
        /// <summary>
        /// Backing store for the put and get operators. Indexes outside 0..63 make Put do nothing
        /// and make Get push nothing. Only the constructor allocates this array, so stored values
        /// stay in place from one interpreted glyph to the next on the same instance.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Once this many subroutine levels are active, a further callsubr or callgsubr pops its
        /// index operand and then does nothing.
        /// </summary>
        private const int MaxSubrNesting = 10;
        /// <summary>
        /// Count of subroutine interpretations currently active. It is raised and lowered around
        /// each call inside try/finally, and EndChar saves it, zeroes it and restores it while
        /// composing an accent.
        /// </summary>
        private int subrDepth;
        /// <summary>
        /// True while EndChar interprets a base or accent component, so that an endchar inside a
        /// component cannot start another composition.
        /// </summary>
        private bool composingAccent;

        /// <summary>
        /// The font supplies charstrings, subroutines, the glyph count and matrices. The arrays are
        /// allocated once and reused by every glyph this instance interprets.
        /// </summary>
        internal MenuContext(DatabaseSerializer font)
        {
            this.font = font;
            buffer = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Builds the outline for one glyph into path and returns a GlyphDefinition holding it. A
        /// definition with nothing added is returned when the index is rejected, when the font has
        /// no charstring for it, or when interpretation or transformation throws.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition PrintTeltanex(int glyphIndex, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition val = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

            // With lastManager other than 65535 and keywordsInitialized present, the incoming
            // index goes through TestResource.ToggleReference. Otherwise it is range-checked
            // against SearchDirectory.
            if (this.font.BatchBuildDirectory.lastManager != 65535 && this.font.TestResource.keywordsInitialized != null)
            {
                // Index 0 skips the remap and is used as given.
                if (glyphIndex != 0)
                {
                    glyphIndex = this.font.TestResource.ToggleReference((ushort)glyphIndex);

                    // A remap result of 0 counts as no glyph, so the empty definition is returned
                    // before any charstring lookup.
                    if (glyphIndex == 0)
                    {
                        return (val);
                    }
                }
            }
            else
            {
                // Any index at or beyond SearchDirectory returns the empty definition, so
                // FreeDevice is never asked for it.
                if (glyphIndex >= this.font.SearchDirectory)
                {
                    return (val);
                }
            }

            byte[] charString = this.font.FreeDevice(glyphIndex);

            if (charString != null)
            {
                // Font dictionary index used by every local subroutine lookup in this glyph,
                // including those inside accent components.
                int fontDictIndex = this.font.DisconnectMenuItem(glyphIndex);
                // Stem hints are only counted, never stored. The count sets how many mask bytes
                // hintmask and cntrmask skip.
                int stemCount = 0;
                // A fresh operand stack for each glyph, so leftovers from an earlier glyph cannot
                // leak in.
                ReferenceFactory stack = new ReferenceFactory();
                // Called on the path before any drawing command from the charstring reaches it.
                path.DisableForm();

                // Any exception from interpretation is swallowed by the empty catch, including an
                // IndexOutOfRangeException from an operand read past the end of a truncated
                // charstring. The definition is then returned without a path entry, while partial
                // drawing may remain on the caller's path object.
                try
                {
                    InterpretCharString(charString, fontDictIndex, stack, ref stemCount, path);

                    // The starting transform is the font matrix held by BatchBuildDirectory.
                    MivaFen.Graphics.PdfMatrix transform = this.font.BatchBuildDirectory.currentData;

                    if (this.font.SearchTemplate != null)
                    {
                        if (this.font.SearchTemplate.Count > 0)
                        {
                            // Only the first SearchTemplate entry is consulted, and only when it
                            // and its matrix are non-null.
                            ViewStream glyph = this.font.SearchTemplate[0];

                            if (glyph != null && glyph.currentData != null)
                            {
                                // When lastContainer is true, the entry's matrix is combined with
                                // the font matrix. Multiply runs on a new PdfMatrix built from the
                                // font matrix, not on the font's own matrix object. Otherwise the
                                // entry's matrix replaces the font matrix outright.
                                if (this.font.BatchBuildDirectory.lastContainer == true)
                                {
                                    transform = new MivaFen.Graphics.PdfMatrix(transform);
                                    transform.Multiply(glyph.currentData);
                                }
                                else
                                {
                                    transform = glyph.currentData;
                                }
                            }
                        }
                    }

                    // The path receives a new PdfMatrix built from the chosen transform rather
                    // than the transform object itself.
                    MivaFen.Graphics.PdfMatrix reverseTransform = new MivaFen.Graphics.PdfMatrix(transform);
                    path.UpdateStream(reverseTransform);
                    // The path is added only after the transform is applied, so a throw during
                    // transformation leaves AttachSelection empty.
                    val.AttachSelection.Add(path.AllocateIcon());
                }
                catch
                {
                }
            }

            return val;
        }

        /// <summary>
        /// Runs one byte sequence as charstring code: a glyph, a subroutine, or an accent
        /// component. Operands pile up on the shared stack until an operator byte consumes them.
        /// Nested calls from CallSubr, CallGlobalSubr and EndChar reuse the same stack, stem count
        /// and path, so operands and stems carry across subroutine boundaries.
        /// </summary>
        private void InterpretCharString(byte[] charString, int fontDictIndex, ReferenceFactory stack, ref int stemCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            // Set until the first stem or move operator has had its chance to drop a leading width
            // operand. Because it is local to this call, each nested subroutine or component
            // begins with it set again.
            bool clearStackOnClear = true;
            int v = 0;
            double val = 0;

            for (int i = 0; i < charString.Length; i++)
            {
                v = charString[i];

                // One-byte integer in the range -107..107. For example, byte 139 gives 0 and byte
                // 32 gives -107.
                if (v >= 32 && v <= 246)
                {
                    val = v - 139;
                    stack.TogglePath(val);
                }
                else if (v >= 247 && v <= 250)
                {
                    // Two-byte positive integer in the range 108..1131. For example, bytes 247,0
                    // give 108 and bytes 250,255 give 3*256+255+108 = 1131. The i++ below skips
                    // the second byte.
                    int w = charString[i + 1];
                    val = (v - 247) * 256 + w + 108;
                    stack.TogglePath(val);
                    i++;
                }
                else if (v >= 251 && v <= 254)
                {
                    // Mirror of the positive form, giving -108..-1131. For example, bytes 251,0
                    // give -108.
                    int w = charString[i + 1];
                    val = -(v - 251) * 256 - w - 108;
                    stack.TogglePath(val);
                    i++;
                }
                else
                {
                    switch (v)
                    {
                        // These operator bytes are consumed with no effect on the stack, hints or
                        // path, and scanning goes on with the next byte.
                        case 2:
                            {
                                break;
                            }
                        case 9:
                            {
                                break;
                            }
                        case 11:
                            {
                                break;
                            }
                        case 13:
                            {
                                break;
                            }
                        case 15:
                            {
                                break;
                            }
                        case 16:
                            {
                                break;
                            }
                        case 17:
                            {
                                break;
                            }
                        case 255:
                            {
                                // 16.16 fixed-point number: a signed 16-bit integer part followed
                                // by an unsigned 16-bit fraction, both big-endian. For example,
                                // bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
                                int x = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                int y = (charString[i + 3] << 8) + charString[i + 4];
                                // Dividing an int by 65536.0f yields a float, so the fraction is
                                // computed in single precision before being widened into val.
                                val = x + y / 65536.0f;
                                stack.TogglePath(val);
                                i += 4;
                                break;
                            }
                        case 28:
                            {
                                // Signed 16-bit big-endian integer. For example, bytes 0xFF,0xFE
                                // give -2. The two operand bytes are skipped afterwards.
                                val = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                stack.TogglePath(val);
                                i += 2;
                                break;
                            }
                        case 1:
                            {
                                HStem(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 3:
                            {
                                VStem(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 4:
                            {
                                VMoveTo(stack, path, ref clearStackOnClear);
                                break;
                            }
                        case 5:
                            {
                                RLineTo(stack, path);
                                break;
                            }
                        case 6:
                            {
                                HLineTo(stack, path);
                                break;
                            }
                        case 7:
                            {
                                VLineTo(stack, path);
                                break;
                            }
                        case 8:
                            {
                                RRCurveTo(stack, path);
                                break;
                            }
                        case 10:
                            {
                                CallSubr(fontDictIndex, stack, ref stemCount, path);
                                break;
                            }
                        // Escape operator. The next byte selects the operation and is skipped by
                        // the i++ below whether or not it is recognised.
                        case 12:
                            {
                                switch (charString[i + 1])
                                {
                                    case 3:
                                        {
                                            And(stack);

                                            break;
                                        }
                                    case 4:
                                        {
                                            Or(stack);

                                            break;
                                        }
                                    case 5:
                                        {
                                            Not(stack);

                                            break;
                                        }
                                    case 9:
                                        {
                                            Abs(stack);

                                            break;
                                        }
                                    case 10:
                                        {
                                            Add(stack);

                                            break;
                                        }
                                    case 11:
                                        {
                                            Sub(stack);

                                            break;
                                        }
                                    case 12:
                                        {
                                            Div(stack);

                                            break;
                                        }
                                    case 14:
                                        {
                                            Neg(stack);

                                            break;
                                        }
                                    case 15:
                                        {
                                            Eq(stack);

                                            break;
                                        }
                                    case 18:
                                        {
                                            Drop(stack);

                                            break;
                                        }
                                    case 20:
                                        {
                                            Put(stack);

                                            break;
                                        }
                                    case 21:
                                        {
                                            Get(stack);

                                            break;
                                        }
                                    case 22:
                                        {
                                            IfElse(stack);

                                            break;
                                        }
                                    case 23:
                                        {
                                            RandomValue(stack);

                                            break;
                                        }
                                    case 24:
                                        {
                                            Mul(stack);

                                            break;
                                        }
                                    case 26:
                                        {
                                            Sqrt(stack);

                                            break;
                                        }
                                    case 27:
                                        {
                                            Dup(stack);

                                            break;
                                        }
                                    case 28:
                                        {
                                            Exch(stack);

                                            break;
                                        }
                                    case 29:
                                        {
                                            Index(stack);

                                            break;
                                        }
                                    case 30:
                                        {
                                            Roll(stack);

                                            break;
                                        }
                                    case 34:
                                        {
                                            HFlex(stack, path);

                                            break;
                                        }
                                    case 35:
                                        {
                                            Flex(stack, path);

                                            break;
                                        }
                                    case 36:
                                        {
                                            HFlex1(stack, path);

                                            break;
                                        }
                                    case 37:
                                        {
                                            Flex1(stack, path);

                                            break;
                                        }
                                }

                                i++;
                                break;
                            }
                        case 14:
                            {
                                // Reads accent-composition operands if enough are present.
                                // Scanning does not stop here: any bytes after endchar are still
                                // interpreted.
                                EndChar(fontDictIndex, stack, ref stemCount, path);
                                break;
                            }
                        case 18:
                            {
                                HStem(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 19:
                            {
                                // Hintmask and cntrmask are followed by inline mask bytes. Adding
                                // their count to i skips them, and the loop's own i++ then moves
                                // past the last one.
                                i += HintMask(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 20:
                            {
                                i += CntrMask(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 21:
                            {
                                RMoveTo(stack, path, ref clearStackOnClear);
                                break;
                            }
                        case 22:
                            {
                                HMoveTo(stack, path, ref clearStackOnClear);
                                break;
                            }
                        case 23:
                            {
                                VStem(stack, ref stemCount, ref clearStackOnClear);
                                break;
                            }
                        case 24:
                            {
                                RCurveLine(stack, path);
                                break;
                            }
                        case 25:
                            {
                                RLineCurve(stack, path);
                                break;
                            }
                        case 26:
                            {
                                VVCurveTo(stack, path);
                                break;
                            }
                        case 27:
                            {
                                HHCurveTo(stack, path);
                                break;
                            }
                        case 29:
                            {
                                CallGlobalSubr(fontDictIndex, stack, ref stemCount, path);
                                break;
                            }
                        case 30:
                            {
                                VHCurveTo(stack, path);
                                break;
                            }
                        case 31:
                            {
                                HVCurveTo(stack, path);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Counts horizontal stem hints two operands at a time and discards their values. When the
        /// flag is still set and the operand count is odd, the bottom operand is taken as the width
        /// and dropped first.
        /// </summary>
        private void HStem(ReferenceFactory stack, ref int stemCount, ref bool checkWidth)
        {
            if (checkWidth && (stack.ToggleReference % 2) == 1)
            {
                // Width is the oldest operand, so it is taken from the bottom while the stem pairs
                // are popped from the top.
                stack.UpdateStream();
                checkWidth = false;
            }

            // Each pair adds one stem. For example, operands w,10,20,30,40 with the flag set drop
            // w, leave four values and add 2 stems.
            while (stack.ToggleReference > 0)
            {
                stemCount = stemCount + 1;
                double x0 = stack.DisableQueue();
                double y0 = stack.DisableQueue();
            }
        }

        /// <summary>
        /// Same counting as HStem, for vertical stems. Also reached from hintmask and cntrmask when
        /// operands precede them.
        /// </summary>
        private void VStem(ReferenceFactory stack, ref int stemCount, ref bool checkWidth)
        {
            if (checkWidth && (stack.ToggleReference % 2) == 1)
            {
                double vertical = stack.UpdateStream();
                checkWidth = false;
            }

            while (stack.ToggleReference > 0)
            {
                stemCount = stemCount + 1;
                double horizontal = stack.DisableQueue();
                double vertical = stack.DisableQueue();
            }
        }

        /// <summary>
        /// Returns the number of mask bytes that follow the operator, which is ceil(stemCount/8).
        /// Leftover operands are first counted as implicit vertical stems. For example, 9 stems
        /// give (9-1)/8+1 = 2 bytes, and 0 stems give 0, so nothing is skipped.
        /// </summary>
        private int HintMask(ReferenceFactory stack, ref int stemCount, ref bool checkWidth)
        {
            int tmp = 0;

            if (stack.ToggleReference > 0)
            {
                VStem(stack, ref stemCount, ref checkWidth);
            }

            if (stemCount > 0)
            {
                tmp = (stemCount - 1) / 8 + 1;
            }

            // Clears the stack after the hints are counted, so no operand survives into the next
            // operator.
            stack.SaveView();

            return tmp;
        }

        /// <summary>
        /// Same stem counting and mask-length calculation as HintMask, for the cntrmask operator.
        /// </summary>
        private int CntrMask(ReferenceFactory stack, ref int stemCount, ref bool checkWidth)
        {
            int tmp = 0;

            if (stack.ToggleReference > 0)
            {
                VStem(stack, ref stemCount, ref checkWidth);
            }

            if (stemCount > 0)
            {
                tmp = (stemCount - 1) / 8 + 1;
            }

            stack.SaveView();

            return tmp;
        }

        /// <summary>
        /// Relative move taking dx then dy from the bottom of the stack. A width is present only
        /// when the count is odd, for example 3 operands w,dx,dy.
        /// </summary>
        private void RMoveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth == true && (stack.ToggleReference % 2) == 1)
            {
                stack.UpdateStream();
                checkWidth = false;
            }

            double dx = stack.UpdateStream();
            double dy = stack.UpdateStream();

            path.RegisterAddin(dx, dy);
            stack.SaveView();
        }

        /// <summary>
        /// Horizontal move with one operand. A width shows up as an even count, here 2 operands, so
        /// the parity test is the reverse of RMoveTo's.
        /// </summary>
        private void HMoveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth == true && (stack.ToggleReference % 2) == 0)
            {
                double empty = stack.UpdateStream();
                checkWidth = false;
            }

            double dx = stack.UpdateStream();
            path.RegisterAddin(dx, 0);
            stack.SaveView();
        }

        /// <summary>
        /// Vertical counterpart of HMoveTo. An even operand count means the bottom value is a width
        /// and is dropped.
        /// </summary>
        private void VMoveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool checkWidth)
        {
            if (checkWidth == true && (stack.ToggleReference % 2) == 0)
            {
                double empty = stack.UpdateStream();
                checkWidth = false;
            }

            double dy = stack.UpdateStream();
            path.RegisterAddin(0, dy);

            stack.SaveView();
        }

        /// <summary>
        /// Draws one relative line per dx,dy pair from the bottom up. A leftover odd operand is
        /// removed by the clear.
        /// </summary>
        private void RLineTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.ToggleReference >= 2)
            {
                double dxa = stack.UpdateStream();
                double dxb = stack.UpdateStream();
                path.AttachMethod(dxa, dxb);
            }

            stack.SaveView();
        }

        /// <summary>
        /// Alternating horizontal and vertical lines that always start horizontal. An odd count
        /// such as dx1,dy2,dx3 draws the single dx first and then dy/dx pairs. An even count draws
        /// dx/dy pairs. Both loops drain the stack, so no clear follows.
        /// </summary>
        private void HLineTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            if ((stack.ToggleReference % 2) == 1)
            {
                double dx = stack.UpdateStream();
                path.AttachMethod(dx, 0);

                while (stack.ToggleReference > 0)
                {
                    double dy = stack.UpdateStream();
                    path.AttachMethod(0, dy);
                    dx = stack.UpdateStream();
                    path.AttachMethod(dx, 0);
                }
            }
            else
            {
                while (stack.ToggleReference > 0)
                {
                    double empty = stack.UpdateStream();
                    path.AttachMethod(empty, 0);
                    double empty1 = stack.UpdateStream();
                    path.AttachMethod(0, empty1);
                }
            }
        }

        /// <summary>
        /// Alternating vertical and horizontal lines that always start vertical, mirroring
        /// HLineTo's odd and even handling.
        /// </summary>
        private void VLineTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            if ((stack.ToggleReference % 2) == 1)
            {
                double dy = stack.UpdateStream();
                path.AttachMethod(0, dy);

                while (stack.ToggleReference > 0)
                {
                    double dx = stack.UpdateStream();
                    path.AttachMethod(dx, 0);
                    dy = stack.UpdateStream();
                    path.AttachMethod(0, dy);
                }
            }
            else
            {
                while (stack.ToggleReference > 0)
                {
                    double empty = stack.UpdateStream();
                    path.AttachMethod(0, empty);
                    double empty1 = stack.UpdateStream();
                    path.AttachMethod(empty1, 0);
                }
            }
        }

        /// <summary>
        /// Draws one relative cubic per six operands in the order dxa,dya,dxb,dyb,dxc,dyc. Fewer
        /// than six leftover operands are dropped by the clear.
        /// </summary>
        private void RRCurveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.ToggleReference >= 6)
            {
                double dxa = stack.UpdateStream();
                double dya = stack.UpdateStream();
                double dxb = stack.UpdateStream();
                double dyb = stack.UpdateStream();
                double dxc = stack.UpdateStream();
                double dyc = stack.UpdateStream();
                path.FreeComponent(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.SaveView();
        }

        /// <summary>
        /// Curves while at least eight operands remain, then one line from the last two. For
        /// example, 8 operands give one curve and one line, and 14 give two curves and one line.
        /// </summary>
        private void RCurveLine(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.ToggleReference >= 8)
            {
                double dxa = stack.UpdateStream();
                double dya = stack.UpdateStream();
                double dxb = stack.UpdateStream();
                double dyb = stack.UpdateStream();
                double dxc = stack.UpdateStream();
                double dyc = stack.UpdateStream();
                path.FreeComponent(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dx = stack.UpdateStream();
            double dy = stack.UpdateStream();
            path.AttachMethod(dx, dy);

            stack.SaveView();
        }

        /// <summary>
        /// Lines while at least eight operands remain, then one curve from the last six. For
        /// example, 10 operands give two lines: 10 drops to 8, 8 drops to 6, and those six make the
        /// curve.
        /// </summary>
        private void RLineCurve(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.ToggleReference >= 8)
            {
                double dxa = stack.UpdateStream();
                double dya = stack.UpdateStream();
                path.AttachMethod(dxa, dya);
            }

            double dxb = stack.UpdateStream();
            double dyb = stack.UpdateStream();
            double dxc = stack.UpdateStream();
            double dyc = stack.UpdateStream();
            double dxd = stack.UpdateStream();
            double dyd = stack.UpdateStream();
            path.FreeComponent(dxb, dyb, dxc, dyc, dxd, dyd);

            stack.SaveView();
        }

        /// <summary>
        /// Curves that start and end vertically. An odd count puts an initial dx on the bottom that
        /// applies only to the first curve. For example, 10,20,30,40,50 draws a curve with deltas
        /// (10,20),(30,40),(0,50).
        /// </summary>
        private void VVCurveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dxStart = 0;

            if ((stack.ToggleReference % 2) == 1)
            {
                dxStart = stack.UpdateStream();
            }

            while (stack.ToggleReference >= 4)
            {
                double dya = stack.UpdateStream();
                double dxb = stack.UpdateStream();
                double dyb = stack.UpdateStream();
                double dyc = stack.UpdateStream();
                path.FreeComponent(dxStart, dya, dxb, dyb, 0, dyc);
                // Zeroed so that only the first curve gets the optional leading dx.
                dxStart = 0;
            }

            stack.SaveView();
        }

        /// <summary>
        /// Curves that start and end horizontally. An odd count supplies a leading dy for the first
        /// curve only. For example, 5,10,20,30,40 draws (10,5),(20,30),(40,0).
        /// </summary>
        private void HHCurveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dyStart = 0;

            if ((stack.ToggleReference % 2) == 1)
            {
                dyStart = stack.UpdateStream();
            }

            while (stack.ToggleReference >= 4)
            {
                double dxa = stack.UpdateStream();
                double dxb = stack.UpdateStream();
                double dyb = stack.UpdateStream();
                double dxc = stack.UpdateStream();
                path.FreeComponent(dxa, dyStart, dxb, dyb, dxc, 0);
                dyStart = 0;
            }

            stack.SaveView();
        }

        /// <summary>
        /// Alternating curves that start vertical and then horizontal. Counts of 4, 5, 12, 13 and
        /// so on take the first branch, beginning with a single vertical-start curve. Counts of 8,
        /// 9, 16, 17 and so on take the second branch and go in pairs. Any other count draws
        /// nothing, and the stack is cleared.
        /// </summary>
        private void VHCurveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int v = stack.ToggleReference;

            if ((v - 4) % 8 == 0 || (v - 4) % 8 == 1)
            {
                double dyStart = 0;

                // With exactly five operands, the trailing optional value is popped from the top
                // first, so the remaining four are read in order from the bottom. For example,
                // a,b,c,d,e draws (0,a),(b,c),(d,e).
                if (v == 5)
                {
                    dyStart = stack.DisableQueue();
                }

                // C# evaluates arguments left to right, so the four UpdateStream calls read
                // operands in stack order.
                path.FreeComponent(0, stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), dyStart);

                while (stack.ToggleReference >= 8)
                {
                    path.FreeComponent(stack.UpdateStream(), 0, stack.UpdateStream(), stack.UpdateStream(), 0, stack.UpdateStream());
                    // When exactly five remain after a curve, the extra top value becomes the
                    // final delta of the last curve. Otherwise that delta is 0.
                    dyStart = (stack.ToggleReference == 5) ? stack.DisableQueue() : 0;
                    path.FreeComponent(0, stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), dyStart);
                }
            }
            else if (v % 8 == 0 || v % 8 == 1)
            {
                while (stack.ToggleReference >= 8)
                {
                    path.FreeComponent(0, stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), 0);
                    double dyStart = (stack.ToggleReference == 5) ? stack.DisableQueue() : 0;
                    // Here the optional trailing value fills the fifth argument, the x delta of
                    // the last curve's end point.
                    path.FreeComponent(stack.UpdateStream(), 0, stack.UpdateStream(), stack.UpdateStream(), dyStart, stack.UpdateStream());
                }
            }

            stack.SaveView();
        }

        /// <summary>
        /// Mirror of VHCurveTo, starting with a horizontal-start curve. The same operand-count
        /// patterns choose the branch, and the optional trailing value becomes the fifth argument
        /// of the last horizontal-start curve.
        /// </summary>
        private void HVCurveTo(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int v = stack.ToggleReference;

            if ((v - 4) % 8 == 0 || (v - 4) % 8 == 1)
            {
                double dyStart = 0;

                if (v == 5)
                {
                    dyStart = stack.DisableQueue();
                }

                path.FreeComponent(stack.UpdateStream(), 0, stack.UpdateStream(), stack.UpdateStream(), dyStart, stack.UpdateStream());

                while (stack.ToggleReference >= 8)
                {
                    path.FreeComponent(0, stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), 0);
                    dyStart = (stack.ToggleReference == 5) ? stack.DisableQueue() : 0;
                    path.FreeComponent(stack.UpdateStream(), 0, stack.UpdateStream(), stack.UpdateStream(), dyStart, stack.UpdateStream());
                }
            }
            else if (v % 8 == 0 || v % 8 == 1)
            {
                while (stack.ToggleReference >= 8)
                {
                    path.FreeComponent(stack.UpdateStream(), 0, stack.UpdateStream(), stack.UpdateStream(), 0, stack.UpdateStream());
                    double dyStart = (stack.ToggleReference == 5) ? stack.DisableQueue() : 0;
                    path.FreeComponent(0, stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), stack.UpdateStream(), dyStart);
                }
            }

            stack.SaveView();
        }

        /// <summary>
        /// Draws two curves from twelve operands. A thirteenth operand, if present, is left on the
        /// stack and removed by the clear.
        /// </summary>
        private void Flex(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dxa = stack.UpdateStream();
            double dya = stack.UpdateStream();
            double dxb = stack.UpdateStream();
            double dyb = stack.UpdateStream();
            double dxc = stack.UpdateStream();
            double dyc = stack.UpdateStream();
            path.FreeComponent(dxa, dya, dxb, dyb, dxc, dyc);

            dxa = stack.UpdateStream();
            dya = stack.UpdateStream();
            dxb = stack.UpdateStream();
            dyb = stack.UpdateStream();
            dxc = stack.UpdateStream();
            dyc = stack.UpdateStream();
            path.FreeComponent(dxa, dya, dxb, dyb, dxc, dyc);

            stack.SaveView();
        }

        /// <summary>
        /// Two curves from seven operands. The second curve's middle dy is -dy2, so the end point
        /// returns to the starting height. For example, dy2 = 10 gives the second curve a y change
        /// of -10, for a net change of 0.
        /// </summary>
        private void HFlex(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1 = stack.UpdateStream();
            double dx2 = stack.UpdateStream();
            double dy2 = stack.UpdateStream();
            double dx3 = stack.UpdateStream();
            double dx4 = stack.UpdateStream();
            double dx5 = stack.UpdateStream();
            double dx6 = stack.UpdateStream();
            path.FreeComponent(dx1, 0, dx2, dy2, dx3, 0);
            path.FreeComponent(dx4, 0, dx5, -dy2, dx6, 0);
            stack.SaveView();
        }

        /// <summary>
        /// Two curves whose last point is derived from the sums of the first five delta pairs. The
        /// eleventh operand fills in whichever end coordinate is not fixed.
        /// </summary>
        private void Flex1(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dxa = stack.UpdateStream();
            double dya = stack.UpdateStream();
            double dxb = stack.UpdateStream();
            double dyb = stack.UpdateStream();
            double dxc = stack.UpdateStream();
            double dyc = stack.UpdateStream();
            double dxd = stack.UpdateStream();
            double dyd = stack.UpdateStream();
            double dxe = stack.UpdateStream();
            double dye = stack.UpdateStream();
            double x = dxa + dxb + dxc + dxd + dxe;
            double y = dya + dyb + dyc + dyd + dye;
            double lastDelta = stack.UpdateStream();
            double dxf = 0;
            double dyf = 0;

            // When the total x travel is larger, the last operand is the final dx and the final dy
            // cancels the y travel. For example, x = 100 and y = 5 give dxf = last operand and dyf
            // = -5. Equal magnitudes take the else branch.
            if (Math.Abs(x) > Math.Abs(y))
            {
                dxf = lastDelta;
                dyf = -y;
            }
            else
            {
                dxf = -x;
                dyf = lastDelta;
            }

            path.FreeComponent(dxa, dya, dxb, dyb, dxc, dyc);
            path.FreeComponent(dxd, dyd, dxe, dye, dxf, dyf);

            stack.SaveView();
        }

        /// <summary>
        /// Two curves from nine operands. The final dy is minus the sum of the three y deltas, so
        /// the end point is at the starting height. For example, dy1 = 5, dy2 = 10, dy5 = -3 give a
        /// final dy of -12.
        /// </summary>
        private void HFlex1(ReferenceFactory stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1 = stack.UpdateStream();
            double dy1 = stack.UpdateStream();
            double dx2 = stack.UpdateStream();
            double dy2 = stack.UpdateStream();
            double dx3 = stack.UpdateStream();
            double dx4 = stack.UpdateStream();
            double dx5 = stack.UpdateStream();
            double dy5 = stack.UpdateStream();
            double dx6 = stack.UpdateStream();

            path.FreeComponent(dx1, dy1, dx2, dy2, dx3, 0);
            path.FreeComponent(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));
            stack.SaveView();
        }

        /// <summary>
        /// Handles endchar's accent form by drawing the base glyph and then the accent, shifted by
        /// adx,ady, into the same path. Stem counts restart at 0 for each component. Subroutine
        /// depth starts from 0 inside them and is restored afterwards even if a component throws.
        /// </summary>
        private void EndChar(int fontDictIndex, ReferenceFactory stack, ref int stemCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            ReadAccentComponents(stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady);

            // Composition needs both charstrings and is refused while another composition is in
            // progress, which stops an endchar inside a component from recursing.
            if (accentCharString != null && !composingAccent)
            {
                if (baseCharString != null)
                {
                    int savedDepth = subrDepth;
                    composingAccent = true;
                    subrDepth = 0;

                    try
                    {
                        stemCount = 0;
                        InterpretCharString(baseCharString, fontDictIndex, stack, ref stemCount, path);
                        // Applies the adx,ady offset between the base and the accent, so it
                        // affects only what the accent adds to the path.
                        path.CheckStore(adx, ady);
                        stemCount = 0;
                        InterpretCharString(accentCharString, fontDictIndex, stack, ref stemCount, path);
                    }
                    finally
                    {
                        composingAccent = false;
                        subrDepth = savedDepth;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the endchar operands when at least four are present. Extra operands below the last
        /// four, such as a width, are discarded from the bottom. The remaining four, in order, are
        /// adx, ady, the base code and the accent code. Each code goes through FreeAssistant and
        /// then FreeDevice, the call PrintTeltanex uses to get a glyph's charstring. With fewer
        /// than four operands, both outputs are null and nothing is composed.
        /// </summary>
        private void ReadAccentComponents(ReferenceFactory stack, out byte[] accentCharString, out byte[] baseCharString, out double adx, out double ady)
        {
            int subr1 = 0;
            int subr2 = 0;
            accentCharString = baseCharString = null;
            adx = ady = 0;

            if (stack.ToggleReference >= 4)
            {
                while (stack.ToggleReference >= 5)
                {
                    double z = stack.UpdateStream();
                }

                adx = stack.UpdateStream();
                ady = stack.UpdateStream();
                subr2 = (int)stack.UpdateStream();
                subr1 = (int)stack.UpdateStream();
                subr1 = this.font.FreeAssistant(subr1);
                accentCharString = this.font.FreeDevice(subr1);
                subr2 = this.font.FreeAssistant(subr2);
                baseCharString = this.font.FreeDevice(subr2);
            }
        }

        /// <summary>
        /// Runs a local subroutine in the current font dictionary. The index is popped from the top
        /// before the depth check, so it is consumed even when the call is skipped. The
        /// subroutine's bytes run to their end on the shared stack and path.
        /// </summary>
        private void CallSubr(int fontDictIndex, ReferenceFactory stack, ref int stemCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int gid = (int)stack.DisableQueue();
            if (subrDepth >= MaxSubrNesting)
            {
                return;
            }

            byte[] subr = this.font.DeleteAssembly(fontDictIndex, gid, true);

            if (subr != null)
            {
                subrDepth++;

                try
                {
                    InterpretCharString(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        /// <summary>
        /// Same as CallSubr for global subroutines, which are looked up without the font dictionary
        /// index.
        /// </summary>
        private void CallGlobalSubr(int fontDictIndex, ReferenceFactory stack, ref int stemCount, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int gid = (int)stack.DisableQueue();
            if (subrDepth >= MaxSubrNesting)
            {
                return;
            }

            byte[] subr = this.font.PrintMemory(gid, true);

            if (subr != null)
            {
                subrDepth++;

                try
                {
                    InterpretCharString(subr, fontDictIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }

        /// <summary>
        /// Pushes 1 when both top values are nonzero, otherwise 0.
        /// </summary>
        private void And(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            if (val1 != 0 && val2 != 0)
            {
                stack.TogglePath(1);
            }
            else
            {
                stack.TogglePath(0);
            }
        }

        /// <summary>
        /// Pushes 0 only when both top values are zero, otherwise 1.
        /// </summary>
        private void Or(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            if (val1 == 0 && val2 == 0)
            {
                stack.TogglePath(0);
            }
            else
            {
                stack.TogglePath(1);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero value and 0 for anything else.
        /// </summary>
        private void Not(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();

            if (val2 == 0)
            {
                stack.TogglePath(1);
            }
            else
            {
                stack.TogglePath(0);
            }
        }

        /// <summary>
        /// Exact double equality, with no tolerance.
        /// </summary>
        private void Eq(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            if (val1 == val2)
            {
                stack.TogglePath(1);
            }
            else
            {
                stack.TogglePath(0);
            }
        }

        /// <summary>
        /// Operands a,b,c,d pushed in that order are popped d first. The result is a when c &lt;= d
        /// and b otherwise. For example, 10 20 3 5 leaves 10, and 10 20 7 5 leaves 20.
        /// </summary>
        private void IfElse(ReferenceFactory stack)
        {
            double to_value = stack.DisableQueue();
            double from_value = stack.DisableQueue();
            double v1 = stack.DisableQueue();
            double v2 = stack.DisableQueue();

            if (from_value <= to_value)
            {
                stack.TogglePath(v2);
            }
            else
            {
                stack.TogglePath(v1);
            }
        }

        /// <summary>
        /// Pops the index and then the value. Both are consumed even when the index is outside the
        /// array and nothing is stored.
        /// </summary>
        private void Put(ReferenceFactory stack)
        {
            int index = (int)stack.DisableQueue();
            double val = stack.DisableQueue();

            if (index >= 0 && index < transientArray.Length)
            {
                transientArray[index] = val;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends up one shorter.
        /// </summary>
        private void Get(ReferenceFactory stack)
        {
            int index = (int)stack.DisableQueue();

            if (index >= 0 && index < transientArray.Length)
            {
                stack.TogglePath(transientArray[index]);
            }
        }

        private void Abs(ReferenceFactory stack)
        {
            double val = stack.DisableQueue();

            stack.TogglePath(Math.Abs(val));
        }

        private void Add(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            stack.TogglePath(val1 + val2);
        }

        private void Sub(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            stack.TogglePath(val1 - val2);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of an infinite or NaN value.
        /// </summary>
        private void Div(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            if (val2 == 0)
            {
                stack.TogglePath(0);
            }
            else
            {
                stack.TogglePath(val1 / val2);
            }
        }

        private void Neg(ReferenceFactory stack)
        {
            double val = stack.DisableQueue();
            stack.TogglePath(-val);
        }

        /// <summary>
        /// A new Random is seeded on every call. The value from [0,1) is narrowed to float, and an
        /// exact 0 is replaced by 1 so the result is never zero.
        /// </summary>
        private void RandomValue(ReferenceFactory stack)
        {
            Random r = new Random();
            double val = (float)r.NextDouble();

            if (val == 0)
            {
                val = 1;
            }

            stack.TogglePath(val);
        }

        private void Mul(ReferenceFactory stack)
        {
            double val2 = stack.DisableQueue();
            double val1 = stack.DisableQueue();

            stack.TogglePath(val1 * val2);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the root is taken, and the result is narrowed to
        /// float.
        /// </summary>
        private void Sqrt(ReferenceFactory stack)
        {
            double val = stack.DisableQueue();

            if (val < 0)
            {
                val = 0;
            }

            stack.TogglePath((float)Math.Sqrt(val));
        }

        private void Drop(ReferenceFactory stack)
        {
            double val = stack.DisableQueue();
        }

        /// <summary>
        /// Swaps the top two values. With 1,2 on the stack, the result is 2,1.
        /// </summary>
        private void Exch(ReferenceFactory stack)
        {
            double v2 = stack.DisableQueue();
            double v1 = stack.DisableQueue();

            stack.TogglePath(v2);
            stack.TogglePath(v1);
        }

        /// <summary>
        /// Copies the value that many places below the top, after popping the index. For example,
        /// stack 1,2,3 with index 1 pushes stack[3-1-1] = 2. A negative or too-large index is
        /// treated as 0 and copies the top value.
        /// </summary>
        private void Index(ReferenceFactory stack)
        {
            int index = (int)stack.DisableQueue();

            if (index < 0 || index >= stack.ToggleReference)
            {
                index = 0;
            }

            stack.TogglePath(stack[stack.ToggleReference - index - 1]);
        }

        /// <summary>
        /// Pops the shift amount J first and then the element count N, and rotates only when N is
        /// positive. Both operands are consumed either way.
        /// </summary>
        private void Roll(ReferenceFactory stack)
        {
            int val1 = (int)stack.DisableQueue();
            int val2 = (int)stack.DisableQueue();

            if (val2 > 0)
            {
                stack.DisableDisk(val2, val1);
            }
        }

        /// <summary>
        /// Duplicates the top value through SaveReference and pushes the copy.
        /// </summary>
        private void Dup(ReferenceFactory stack)
        {
            stack.TogglePath(stack.SaveReference());
        }
    }
}
