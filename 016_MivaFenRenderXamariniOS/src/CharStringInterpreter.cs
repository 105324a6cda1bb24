/*
 * Turns the Type 2 (CFF) charstring bytes of one glyph into path operations on an
 * ExtensibleGraphicPath and stores the finished outline in a GlyphDefinition. Interpret resolves
 * the glyph number and fetches its charstring and font-dict index from the SymbolTable.
 * InterpretInternal then walks the bytes, pushing decoded numbers onto a BookmarkSerializer
 * operand stack and sending each operator to a handler that takes its operands and passes deltas
 * to the path. Subroutine calls and accented endchar re-enter InterpretInternal with the same
 * stack, stem count and path, limited by subr_depth and in_accent. After the walk, a font matrix,
 * possibly combined with the first FreeActivity entry's matrix, is applied to the path before its
 * result is stored.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// One instance is tied to one SymbolTable. subr_depth and in_accent are reset for each glyph,
    /// but number_stack keeps its values across Interpret calls, and overlapping calls on one
    /// instance would share all of these fields.
    /// </summary>
    class CharStringInterpreter
    {
        /// <summary>
        /// Deepest allowed nesting of callsubr and callgsubr. A call made at this depth is skipped:
        /// its index operand is still consumed, but nothing from that subroutine is drawn.
        /// </summary>
        const int MaxSubrDepth = 10;

        byte[] charstring_buffer;
        SymbolTable font_file;
        /// <summary>
        /// Transient array for the put and get operators, with 64 slots; both operators ignore
        /// indexes outside 0..63.
        /// </summary>
        double[] number_stack;
        /// <summary>
        /// Current subroutine nesting. It is raised and lowered around each call inside a finally
        /// block, so an exception thrown inside a subroutine still restores it.
        /// </summary>
        int subr_depth;
        /// <summary>
        /// Set while endchar draws the two components of an accented glyph, so an endchar inside
        /// those components cannot start another accent composition.
        /// </summary>
        bool in_accent;

        /// <summary>
        /// Only stores the font and allocates the fixed buffers; nothing is read from the font
        /// until Interpret runs.
        /// </summary>
        internal CharStringInterpreter(SymbolTable font_parser)
        {
            font_file = font_parser;
            charstring_buffer = new byte[32];
            number_stack = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the glyph can't be resolved, has no charstring, or
        /// when interpreting or transforming throws. Otherwise exactly one component is added: the
        /// transformed outline.
        /// </summary>
        internal GlyphDefinition Interpret(int glyph, ExtensibleGraphicPath point_path)
        {
            var glyph_definition = new GlyphDefinition();
            // When ToggleToolbox.logDisposed is not ushort.MaxValue and
            // CheckDatabase.nodeAvailable is present, the incoming number is translated through
            // CheckDatabase.RemoveForm instead of being range-checked against ConnectQueue.
            if (font_file.ToggleToolbox.logDisposed != ushort.MaxValue && font_file.CheckDatabase.nodeAvailable != null)
            {
                // Glyph 0 is passed through untranslated; any other number that RemoveForm maps to
                // 0 is treated as absent.
                if (glyph != 0)
                {
                    glyph = font_file.CheckDatabase.RemoveForm((ushort)glyph);
                    if (glyph == 0)
                    {
                        return glyph_definition;
                    }
                }
            }
            else if (glyph >= font_file.ConnectQueue)
            {
                // Without translation, numbers at or beyond ConnectQueue are rejected before any
                // charstring lookup.
                return glyph_definition;
            }

            // A null result means the glyph has no charstring, and the definition comes back
            // empty.
            var charstring_raw = font_file.DeployDatabase(glyph);

            if (charstring_raw != null)
            {

                // fd_index selects the local subroutine set that callsubr uses for this glyph and
                // for every subroutine it calls.
                var fd_index = font_file.IncreaseFile(glyph);
                // stem_count and the operand stack live for one glyph and are shared with every
                // nested subroutine and accent call, so hint counts and pending operands carry
                // across them.
                var stem_count = 0;
                var stack = new BookmarkSerializer();

                subr_depth = 0;
                in_accent = false;

                // CloneConnection runs on the path before any operator writes to it.
                point_path.CloneConnection();

                // Any exception from the walk or the transform is swallowed, leaving the
                // definition without a component; this includes a charstring that ends in the
                // middle of a number.
                try
                {

                    InterpretInternal(charstring_raw, fd_index, stack, ref stem_count, point_path);

                    // Starts from the font's own matrix. When FreeActivity has a non-null first
                    // entry with a matrix, namesDisposed decides whether that matrix is multiplied
                    // onto the font matrix or replaces it outright.
                    var transform_matrix = font_file.ToggleToolbox.cancelInitialized;

                    if (font_file.FreeActivity != null)
                    {
                        if (font_file.FreeActivity.Count > 0)
                        {
                            var private_dict = font_file.FreeActivity[0];
                            if (private_dict != null && private_dict.cancelInitialized != null)
                            {
                                if (font_file.ToggleToolbox.namesDisposed)
                                {
                                    // Multiply works on a new PdfMatrix built from the font's
                                    // matrix, not on the instance held by ToggleToolbox.
                                    transform_matrix = new PdfMatrix(transform_matrix);
                                    transform_matrix.Multiply(private_dict.cancelInitialized);
                                }
                                else
                                {
                                    transform_matrix = private_dict.cancelInitialized;
                                }
                            }
                        }
                    }

                    // Another new PdfMatrix is built from whichever matrix was chosen and handed
                    // to the path, so the path never receives the private_dict or font instance
                    // itself.
                    var combined_matrix = new PdfMatrix(transform_matrix);

                    point_path.IncreasePlugin(combined_matrix);

                    // Only the path's result after the transform is stored, giving one component
                    // per glyph.
                    glyph_definition.QuoteComponent.Add(point_path.UncheckImage());
                }
                catch
                {
                }
            }
            return glyph_definition;
        }

        /// <summary>
        /// Decodes one byte array from start to end and is re-entered for subroutines and accent
        /// components. expect_width is local, so each nested call starts out ready to treat an
        /// extra leading operand as the glyph width.
        /// </summary>
        void InterpretInternal(byte[] charstring, int fd_index, BookmarkSerializer stack, ref int stem_count, ExtensibleGraphicPath rootPath)
        {
            var expect_width = true;
            var value = 0;
            var number_double = 0.0;

            // index also advances past multi-byte operands inside the loop body. Those forms read
            // the following bytes directly, so a charstring that ends mid-number throws and
            // Interpret's catch ends the glyph with no outline.
            for (var index = 0; index < charstring.Length; index++)
            {
                value = charstring[index];

                // Single-byte integers: the byte minus 139 gives -107..107. For example, 139 gives
                // 0, 32 gives -107 and 246 gives 107.
                if (value >= 32 && value <= 246)
                {
                    number_double = value - 139;
                    stack.SortIcon(number_double);
                    continue;
                }

                // Two-byte positive integers from 108 to 1131, computed as (v-247)*256 + next +
                // 108. For example, 247,0 gives 108 and 250,255 gives 3*256+255+108 = 1131.
                if (value >= 247 && value <= 250)
                {
                    var second_part = charstring[index + 1];
                    number_double = (value - 247) * 256 + second_part + 108;
                    stack.SortIcon(number_double);
                    index++;
                    continue;
                }

                // Negative mirror of the previous form, from -1131 to -108. For example, 251,0
                // gives -108 and 252,10 gives -256-10-108 = -374.
                if (value >= 251 && value <= 254)
                {
                    var second_part = charstring[index + 1];
                    number_double = -(value - 251) * 256 - second_part - 108;
                    stack.SortIcon(number_double);
                    index++;
                    continue;
                }

                // 16.16 fixed-point: the first two bytes form a signed integer part and the next
                // two a fraction over 65536. For example, 255,0,1,128,0 gives 1 + 32768/65536 =
                // 1.5, and four bytes are skipped.
                if (value == 255)
                {
                    // Casting the shifted high byte to short makes the integer part signed:
                    // 0xFF,0xFF gives -256 + 255 = -1.
                    var fixed_part = (short)(charstring[index + 1] << 8) + charstring[index + 2];
                    var floating_part = (charstring[index + 3] << 8) + charstring[index + 4];
                    number_double = fixed_part + (float)floating_part / 0x10000;
                    stack.SortIcon(number_double);
                    index += 4;
                    continue;
                }

                // Operator 28 carries a signed 16-bit integer in the next two bytes. For example,
                // 0xFF,0xFE gives -2 and 0x01,0x00 gives 256.
                if (value == 28)
                {
                    number_double = (short)((charstring[index + 1] << 8) + charstring[index + 2]);
                    stack.SortIcon(number_double);
                    index += 2;
                    continue;
                }

                // Every byte not handled above is an operator. Each handler takes its own
                // operands, and the handlers that empty the stack do so themselves.
                switch (value)
                {
                    case 1:  // hstem
                    case 18: // hstemhm
                        Hstem(stack, ref stem_count, ref expect_width);
                        break;
                    case 3:  // vstem
                        Vstem(stack, ref stem_count, ref expect_width);
                        break;
                    case 4:  // vmoveto
                        VMoveTo(stack, rootPath, ref expect_width);
                        break;
                    case 5:  // rlineto
                        RLineTo(stack, rootPath);
                        break;
                    case 6:  // hlineto
                        HLineTo(stack, rootPath);
                        break;
                    case 7:  // vlineto
                        VLineTo(stack, rootPath);
                        break;
                    case 8:  // rrcurveto
                        RRCurveTo(stack, rootPath);
                        break;
                    // hintmask and cntrmask are followed by mask bytes. The handler returns how
                    // many there are so the loop skips them, while the loop's own increment covers
                    // the operator byte.
                    case 19: // hintmask
                        index += HintMask(stack, ref stem_count, ref expect_width);
                        break;
                    case 20: // cntrmask
                        index += CntrMask(stack, ref stem_count, ref expect_width);
                        break;
                    case 21: // rmoveto
                        RMoveTo(stack, rootPath, ref expect_width);
                        break;
                    case 22: // hmoveto
                        HMoveTo(stack, rootPath, ref expect_width);
                        break;
                    case 23: // vstemhm
                        Vstem(stack, ref stem_count, ref expect_width);
                        break;
                    case 24: // rcurveline
                        RCurveLine(stack, rootPath);
                        break;
                    case 25: // rlinecurve
                        RLineCurve(stack, rootPath);
                        break;
                    case 26: // vvcurveto
                        VVCurveTo(stack, rootPath);
                        break;
                    case 27: // hhcurveto
                        HHCurveTo(stack, rootPath);
                        break;
                    case 29: // callgsubr
                        CallGSubr(fd_index, stack, ref stem_count, rootPath);
                        break;
                    case 30: // vhcurveto
                        VHCurveTo(stack, rootPath);
                        break;
                    case 31: // hvcurveto
                        HVCurveTo(stack, rootPath);
                        break;
                    // These codes, including return (11), do nothing. A subroutine simply runs to
                    // the end of its byte array, and any operands already pushed stay on the stack
                    // for the next operator.
                    case 2:  // reserved
                    case 9:  // reserved
                    case 11: // return
                    case 13: // reserved
                    case 15: // reserved
                    case 16: // reserved
                    case 17: // reserved
                        continue;
                    case 10: // callsubr
                        CallSubr(fd_index, stack, ref stem_count, rootPath);
                        break;
                    case 14: // endchar
                        EndChar(fd_index, stack, ref stem_count, rootPath);
                        break;
                    // Two-byte operators: the second byte picks the operation. The index++ below
                    // skips that byte even when it matches no case, so unknown escapes are ignored
                    // and the following bytes are still read in step.
                    case 12: // escape
                        switch (charstring[index + 1])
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
                                RandomValue(stack);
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
                                HFlex(stack, rootPath);
                                break;
                            case 35: // flex
                                Flex(stack, rootPath);
                                break;
                            case 36: // hflex1
                                HFlex1(stack, rootPath);
                                break;
                            case 37: // flex1
                                Flex1(stack, rootPath);
                                break;
                        }
                        index++;
                        break;
                }
            }
        }

        /// <summary>
        /// Uses only the operand count. An odd count while a width is still expected means the
        /// first operand is the width, and each remaining pair adds one stem; for example, 5
        /// operands give a width plus 2 stems. The stem edges themselves are discarded.
        /// </summary>
        void Hstem(BookmarkSerializer stack, ref int stem_count, ref bool expect_width)
        {
            if (expect_width && stack.RemoveForm % 2 == 1)
            {
                var width = stack.IncreasePlugin();
                expect_width = false;
            }

            while(stack.RemoveForm > 0)
            {
                stem_count++;
                var border1 = stack.BuildBuilder();
                var border2 = stack.BuildBuilder();
            }
        }

        /// <summary>
        /// Same counting as Hstem. vstem, vstemhm and the implicit hints before a mask all share
        /// it, so horizontal and vertical stems accumulate in one stem_count, which later sizes the
        /// masks.
        /// </summary>
        void Vstem(BookmarkSerializer stack, ref int stem_count, ref bool expect_width)
        {
            if (expect_width && stack.RemoveForm % 2 == 1)
            {
                var width = stack.IncreasePlugin();
                expect_width = false;
            }

            while (stack.RemoveForm > 0)
            {
                stem_count++;
                stack.BuildBuilder();
                var border2 = stack.BuildBuilder();
            }
        }

        /// <summary>
        /// Operands still on the stack before hintmask are implicit vstem hints and are counted
        /// before the mask length is computed. The mask has one bit per stem, rounded up to whole
        /// bytes: 1 to 8 stems give 1 byte, 9 give 2, and 0 give no bytes.
        /// </summary>
        int HintMask(BookmarkSerializer stack, ref int stem_count, ref bool expect_width)
        {
            if (stack.RemoveForm > 0)
            {
                Vstem(stack, ref stem_count, ref expect_width); // stem hints
            }

            var container_count = 0;

            if (stem_count > 0)
            {
                container_count = ((stem_count - 1) / 8) + 1;
            }

            stack.DisableOutline();
            return container_count;
        }

        /// <summary>
        /// Same as HintMask: cntrmask's bytes are sized by the same stem count and skipped the same
        /// way.
        /// </summary>
        int CntrMask(BookmarkSerializer stack, ref int stem_count, ref bool expect_width)
        {
            if (stack.RemoveForm > 0)
            {
                Vstem(stack, ref stem_count, ref expect_width); // stem hints
            }

            var container_count = 0;

            if (stem_count > 0)
            {
                container_count = ((stem_count - 1) / 8) + 1;
            }

            stack.DisableOutline();
            return container_count;
        }

        /// <summary>
        /// rmoveto takes dx dy, so with three operands and no width seen yet, the first is the
        /// width. AddDevice receives the pair as given, leaving any accumulation into points to the
        /// path.
        /// </summary>
        void RMoveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath, ref bool expect_width)
        {
            if (expect_width)
            {
                if (stack.RemoveForm % 2 == 1)
                {
                    var width = stack.IncreasePlugin();
                    expect_width = false;
                }
            }

            var horizontal = stack.IncreasePlugin();
            var vertical = stack.IncreasePlugin();

            rootPath.AddDevice(horizontal, vertical);

            stack.DisableOutline();
        }

        /// <summary>
        /// hmoveto takes one operand, so a width is present when the count is even; for example, 2
        /// operands mean width then dx. The vertical delta is 0.
        /// </summary>
        void HMoveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath, ref bool expect_width)
        {
            if (expect_width)
            {
                if (stack.RemoveForm % 2 == 0)
                {
                    var width = stack.IncreasePlugin();
                    expect_width = false;
                }
            }

            var horizontal = stack.IncreasePlugin();

            rootPath.AddDevice(horizontal, 0);

            stack.DisableOutline();
        }

        /// <summary>
        /// Vertical counterpart of HMoveTo, with a zero horizontal delta.
        /// </summary>
        void VMoveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath, ref bool expect_width)
        {
            if (expect_width)
            {
                if (stack.RemoveForm % 2 == 0)
                {
                    var width = stack.IncreasePlugin();
                    expect_width = false;
                }
            }

            var vertical = stack.IncreasePlugin();

            rootPath.AddDevice(0, vertical);

            stack.DisableOutline();
        }

        /// <summary>
        /// Draws one line per dx dy pair, in order; a lone leftover operand is dropped by
        /// DisableOutline.
        /// </summary>
        void RLineTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            while (stack.RemoveForm >= 2)
            {
                var dx = stack.IncreasePlugin();
                var dy = stack.IncreasePlugin();

                rootPath.ReduceReference(dx, dy);
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical, starting horizontally. With an odd count, the
        /// first operand is dx and then (dy, dx) pairs follow, so a b c gives h a, v b, h c. With
        /// an even count, the operands are (dx, dy) pairs.
        /// </summary>
        void HLineTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            if (stack.RemoveForm % 2 == 1)
            {
                var dx = stack.IncreasePlugin();

                rootPath.ReduceReference(dx, 0);

                while (stack.RemoveForm > 0)
                {
                    var dy = stack.IncreasePlugin();

                    rootPath.ReduceReference(0, dy);

                    dx = stack.IncreasePlugin();

                    rootPath.ReduceReference(dx, 0);
                }
            }
            else
            {
                while (stack.RemoveForm > 0)
                {
                    var dx = stack.IncreasePlugin();

                    rootPath.ReduceReference(dx, 0);

                    var dy = stack.IncreasePlugin();

                    rootPath.ReduceReference(0, dy);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo that starts with a vertical line: a b c gives v a, h b, v c.
        /// </summary>
        void VLineTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            if (stack.RemoveForm % 2 == 1)
            {
                var dy = stack.IncreasePlugin();

                rootPath.ReduceReference(0, dy);

                while (stack.RemoveForm > 0)
                {
                    var dx = stack.IncreasePlugin();

                    rootPath.ReduceReference(dx, 0);

                    dy = stack.IncreasePlugin();

                    rootPath.ReduceReference(0, dy);
                }
            }
            else
            {
                while (stack.RemoveForm > 0)
                {
                    var dy = stack.IncreasePlugin();

                    rootPath.ReduceReference(0, dy);

                    var dx = stack.IncreasePlugin();

                    rootPath.ReduceReference(dx, 0);
                }
            }
        }

        /// <summary>
        /// Each group of six operands is the six deltas of one rrcurveto segment, passed unchanged
        /// to BuildDatabase. Fewer than six left over are dropped by DisableOutline.
        /// </summary>
        void RRCurveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            while (stack.RemoveForm >= 6)
            {
                var dxa = stack.IncreasePlugin();
                var dya = stack.IncreasePlugin();
                var dxb = stack.IncreasePlugin();
                var dyb = stack.IncreasePlugin();
                var dxc = stack.IncreasePlugin();
                var dyc = stack.IncreasePlugin();

                rootPath.BuildDatabase(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Curves are drawn while at least eight operands remain, so the loop leaves the final two
        /// for the closing line. For example, 8 operands give one curve, then one line.
        /// </summary>
        void RCurveLine(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            while (stack.RemoveForm >= 8)
            {
                var dxa = stack.IncreasePlugin();
                var dya = stack.IncreasePlugin();
                var dxb = stack.IncreasePlugin();
                var dyb = stack.IncreasePlugin();
                var dxc = stack.IncreasePlugin();
                var dyc = stack.IncreasePlugin();

                rootPath.BuildDatabase(dxa, dya, dxb, dyb, dxc, dyc);
            }

            var dx = stack.IncreasePlugin();
            var dy = stack.IncreasePlugin();

            rootPath.ReduceReference(dx, dy);

            stack.DisableOutline();
        }

        /// <summary>
        /// Lines are drawn while at least eight operands remain, leaving six for the closing curve.
        /// For example, 10 operands give two lines, then one curve.
        /// </summary>
        void RLineCurve(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            while (stack.RemoveForm >= 8)
            {
                var dx = stack.IncreasePlugin();
                var dy = stack.IncreasePlugin();

                rootPath.ReduceReference(dx, dy);
            }

            var dxa = stack.IncreasePlugin();
            var dya = stack.IncreasePlugin();
            var dxb = stack.IncreasePlugin();
            var dyb = stack.IncreasePlugin();
            var dxc = stack.IncreasePlugin();
            var dyc = stack.IncreasePlugin();

            rootPath.BuildDatabase(dxa, dya, dxb, dyb, dxc, dyc);

            stack.DisableOutline();
        }

        /// <summary>
        /// Curves that start and end vertically. An odd count adds a leading dx used only by the
        /// first curve. Each group of four then supplies dya dxb dyb dyc, with the end dx fixed at
        /// 0; for example, 5 operands give one curve that starts with dx.
        /// </summary>
        void VVCurveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            double dx = 0;

            if (stack.RemoveForm % 2 == 1)
            {
                dx = stack.IncreasePlugin();
            }

            while (stack.RemoveForm >= 4)
            {
                var dya = stack.IncreasePlugin();
                var dxb = stack.IncreasePlugin();
                var dyb = stack.IncreasePlugin();
                var dyc = stack.IncreasePlugin();

                rootPath.BuildDatabase(dx, dya, dxb, dyb, 0, dyc);

                // Zeroing dx after the first curve makes every later curve start straight up or
                // down.
                dx = 0;
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Horizontal counterpart of VVCurveTo: an optional leading dy for the first curve only,
        /// then groups of dxa dxb dyb dxc with an end dy of 0.
        /// </summary>
        void HHCurveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            double dy = 0;

            if (stack.RemoveForm % 2 == 1)
            {
                dy = stack.IncreasePlugin();
            }

            while (stack.RemoveForm >= 4)
            {
                var dxa = stack.IncreasePlugin();
                var dxb = stack.IncreasePlugin();
                var dyb = stack.IncreasePlugin();
                var dxc = stack.IncreasePlugin();

                rootPath.BuildDatabase(dxa, dy, dxb, dyb, dxc, 0);

                dy = 0;
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Curves alternate between vertical-start and horizontal-start. Counts 4, 5, 12, 13 and so
        /// on begin with a lone vertical-start curve, then pairs; counts 8, 9, 16, 17 and so on are
        /// whole pairs. For example, with 13 operands the first curve uses 4, the loop draws a
        /// horizontal-start curve, sees 5 left, takes the last as d with BuildBuilder and draws the
        /// final curve.
        /// </summary>
        void VHCurveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var arg_count = stack.RemoveForm;

            // The C# remainder keeps its sign, so counts below 4 give a negative result here and
            // fall to the second test. Counts matching neither test draw nothing and are cleared.
            if ((arg_count - 4) % 8 == 0 || (arg_count - 4) % 8 == 1)
            {
                double d = default(double);

                // Only an exact count of five takes the extra operand here; larger odd counts take
                // it inside the loop when five remain.
                if (arg_count == 5)
                {
                    d = stack.BuildBuilder();
                }

                rootPath.BuildDatabase(default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), d);

                while (stack.RemoveForm >= 8)
                {
                    rootPath.BuildDatabase(stack.IncreasePlugin(), default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), default(double), stack.IncreasePlugin());

                    d = stack.RemoveForm == 5 ? stack.BuildBuilder() : default(double);

                    rootPath.BuildDatabase(default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), d);
                }
            }
            else if (arg_count % 8 == 0 || arg_count % 8 == 1)
            {
                while (stack.RemoveForm >= 8)
                {
                    rootPath.BuildDatabase(default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), default(double));

                    var dx = stack.RemoveForm == 5 ? stack.BuildBuilder() : default(double);

                    rootPath.BuildDatabase(stack.IncreasePlugin(), default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), dx, stack.IncreasePlugin());
                }
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Mirrors VHCurveTo with the alternation starting horizontally. The same counts select the
        /// branches, and the extra operand becomes the final curve's end delta along its otherwise
        /// zero axis.
        /// </summary>
        void HVCurveTo(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var arg_count = stack.RemoveForm;

            if ((arg_count - 4) % 8 == 0 || (arg_count - 4) % 8 == 1)
            {
                double d = default(double);

                if (arg_count == 5)
                {
                    d = stack.BuildBuilder();
                }

                rootPath.BuildDatabase(stack.IncreasePlugin(), default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), d, stack.IncreasePlugin());

                while (stack.RemoveForm >= 8)
                {
                    rootPath.BuildDatabase(default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), default(double));

                    d = stack.RemoveForm == 5 ? stack.BuildBuilder() : default(double);

                    rootPath.BuildDatabase(stack.IncreasePlugin(), default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), d, stack.IncreasePlugin());
                }
            }
            else if (arg_count % 8 == 0 || arg_count % 8 == 1)
            {

                while (stack.RemoveForm >= 8)
                {
                    rootPath.BuildDatabase(stack.IncreasePlugin(), default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), default(double), stack.IncreasePlugin());

                    var dy = stack.RemoveForm == 5 ? stack.BuildBuilder() : default(double);

                    rootPath.BuildDatabase(default(double), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), stack.IncreasePlugin(), dy);
                }
            }

            stack.DisableOutline();
        }

        /// <summary>
        /// Draws the first twelve operands as two ordinary curves. Any further operand, such as the
        /// flex depth, is not used and is removed by DisableOutline.
        /// </summary>
        void Flex(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var dxa = stack.IncreasePlugin();
            var dya = stack.IncreasePlugin();
            var dxb = stack.IncreasePlugin();
            var dyb = stack.IncreasePlugin();
            var dxc = stack.IncreasePlugin();
            var dyc = stack.IncreasePlugin();

            rootPath.BuildDatabase(dxa, dya, dxb, dyb, dxc, dyc);

            dxa = stack.IncreasePlugin();
            dya = stack.IncreasePlugin();
            dxb = stack.IncreasePlugin();
            dyb = stack.IncreasePlugin();
            dxc = stack.IncreasePlugin();
            dyc = stack.IncreasePlugin();

            rootPath.BuildDatabase(dxa, dya, dxb, dyb, dxc, dyc);

            stack.DisableOutline();
        }

        /// <summary>
        /// Seven operands give two curves with horizontal start and end tangents. dx3 is the only
        /// vertical offset, and the second curve applies -dx3, so the flex returns to its starting
        /// height; for example, dx3 = 20 goes up 20, then down 20.
        /// </summary>
        void HFlex(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var dx1 = stack.IncreasePlugin();
            var dx2 = stack.IncreasePlugin();
            var dx3 = stack.IncreasePlugin();
            var dx4 = stack.IncreasePlugin();
            var dx5 = stack.IncreasePlugin();
            var dx6 = stack.IncreasePlugin();
            var dx7 = stack.IncreasePlugin();

            rootPath.BuildDatabase(dx1, 0, dx2, dx3, dx4, 0);
            rootPath.BuildDatabase(dx5, 0, dx6, -dx3, dx7, 0);

            stack.DisableOutline();
        }

        /// <summary>
        /// Ten deltas plus a final d6. The axis with the larger total travel receives d6, and the
        /// other axis is brought back to its start.
        /// </summary>
        void Flex1(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var dx1 = stack.IncreasePlugin();
            var dy1 = stack.IncreasePlugin();
            var dx2 = stack.IncreasePlugin();
            var dy2 = stack.IncreasePlugin();
            var dx3 = stack.IncreasePlugin();
            var dy3 = stack.IncreasePlugin();

            var dx4 = stack.IncreasePlugin();
            var dy4 = stack.IncreasePlugin();
            var dx5 = stack.IncreasePlugin();
            var dy5 = stack.IncreasePlugin();

            var dx6 = default(double);
            var dy6 = default(double);

            // y sums the five horizontal deltas and x the five vertical ones, as named here. For
            // example, a horizontal sum of 100 and a vertical sum of 10 gives |100| > |10|, so the
            // last point moves d6 across and -10 vertically, ending level with the start.
            var y = dx1 + dx2 + dx3 + dx4 + dx5;
            var x = dy1 + dy2 + dy3 + dy4 + dy5;

            var d6 = stack.IncreasePlugin();

            if (Math.Abs(y) > Math.Abs(x))
            {
                dx6 = d6;
                dy6 = -x;
            }
            else
            {
                dx6 = -y;
                dy6 = d6;
            }

            rootPath.BuildDatabase(dx1, dy1, dx2, dy2, dx3, dy3);
            rootPath.BuildDatabase(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.DisableOutline();
        }

        /// <summary>
        /// Nine operands: the first curve ends horizontally and the second starts horizontally. The
        /// second curve's final dy is -(dy1+dy2+dy5), so the end height matches the start; for
        /// example, dy1=5, dy2=10, dy5=-3 give -12.
        /// </summary>
        void HFlex1(BookmarkSerializer stack, ExtensibleGraphicPath rootPath)
        {
            var dx1 = stack.IncreasePlugin();
            var dy1 = stack.IncreasePlugin();
            var dx2 = stack.IncreasePlugin();
            var dy2 = stack.IncreasePlugin();
            var dx3 = stack.IncreasePlugin();

            var dx4 = stack.IncreasePlugin();
            var dx5 = stack.IncreasePlugin();
            var dy5 = stack.IncreasePlugin();
            var dx6 = stack.IncreasePlugin();

            rootPath.BuildDatabase(dx1, dy1, dx2, dy2, dx3, 0);
            rootPath.BuildDatabase(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.DisableOutline();
        }

        /// <summary>
        /// With four or more operands, endchar composes an accented glyph from two other
        /// charstrings on the same path. The base (third of the last four operands) is drawn first,
        /// ShowEditor then receives the offset, and the accent (fourth) is drawn last.
        /// </summary>
        void EndChar(int fd_index, BookmarkSerializer stack, ref int stem_count, ExtensibleGraphicPath rootPath)
        {
            byte[] bytes1, bytes2;

            double accent_x, accent_y;

            ReadAccentComponents(stack, out bytes1, out bytes2, out accent_x, out accent_y);

            if (bytes1 != null && bytes2 != null && !in_accent)
            {
                // subr_depth restarts at 0 for the components so their own subroutine calls get
                // the full nesting budget; the finally block restores it.
                var saved_depth = subr_depth;
                in_accent = true;
                subr_depth = 0;
                try
                {
                    InterpretInternal(bytes2, fd_index, stack, ref stem_count, rootPath);

                    rootPath.ShowEditor(accent_x, accent_y);

                    // stem_count restarts for the accent so its hint masks are sized from its own
                    // stems only.
                    stem_count = 0;

                    InterpretInternal(bytes1, fd_index, stack, ref stem_count, rootPath);
                }
                finally
                {
                    in_accent = false;
                    subr_depth = saved_depth;
                }
            }
        }

        /// <summary>
        /// Operands beyond the last four are removed from the front, such as a leftover width when
        /// there are 5 operands. The four are then read as x offset, y offset, base code and accent
        /// code. ShowDevice converts each code before DeployDatabase fetches its charstring, and
        /// either charstring may come back null.
        /// </summary>
        void ReadAccentComponents(BookmarkSerializer stack, out byte[] bytes1, out byte[] bytes2, out double accent_x, out double accent_y)
        {
            var glyph_index1 = 0;
            var glyph_index2 = 0;

            bytes1 = bytes2 = null;

            accent_x = accent_y = default(double);

            if (stack.RemoveForm >= 4)
            {
                while (stack.RemoveForm >= 5)
                {
                    stack.IncreasePlugin();
                }

                accent_x = stack.IncreasePlugin();
                accent_y = stack.IncreasePlugin();

                glyph_index2 = (int)stack.IncreasePlugin();
                glyph_index1 = (int)stack.IncreasePlugin();

                glyph_index1 = font_file.ShowDevice(glyph_index1);

                bytes1 = font_file.DeployDatabase(glyph_index1);

                glyph_index2 = font_file.ShowDevice(glyph_index2);

                bytes2 = font_file.DeployDatabase(glyph_index2);
            }
        }

        /// <summary>
        /// The subroutine number is the top operand, and FreeResource looks it up in the set for
        /// fd_index. The subroutine runs on the same stack, stem count and path, so it reads
        /// operands pushed by the caller and leaves results for it. A null lookup or reaching
        /// MaxSubrDepth skips the call.
        /// </summary>
        void CallSubr(int fd_index, BookmarkSerializer stack, ref int stem_count, ExtensibleGraphicPath rootPath)
        {
            var subr_indx = (int)stack.BuildBuilder();
            var bytes = font_file.FreeResource(fd_index, subr_indx, true);
            if (bytes != null && subr_depth < MaxSubrDepth)
            {
                subr_depth++;
                try
                {
                    InterpretInternal(bytes, fd_index, stack, ref stem_count, rootPath);
                }
                finally
                {
                    subr_depth--;
                }
            }
        }

        /// <summary>
        /// Same as CallSubr, but the lookup through FormatEditor takes no fd_index. fd_index is
        /// still passed on so that local calls inside the global subroutine use this glyph's set.
        /// </summary>
        void CallGSubr(int fd_index, BookmarkSerializer stack, ref int stem_count, ExtensibleGraphicPath rootPath)
        {
            var subr_indx = (int)stack.BuildBuilder();
            var bytes = font_file.FormatEditor(subr_indx, true);
            if (bytes != null && subr_depth < MaxSubrDepth)
            {
                subr_depth++;
                try
                {
                    InterpretInternal(bytes, fd_index, stack, ref stem_count, rootPath);
                }
                finally
                {
                    subr_depth--;
                }
            }
        }

        /// <summary>
        /// Logical operators push 1 for true and 0 for false, treating any nonzero operand as true.
        /// </summary>
        void And(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();

            if (n1 != 0 && n2 != 0)
            {
                stack.SortIcon(1);
            }
            else
            {
                stack.SortIcon(0);
            }
        }

        void Or(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();

            if (n1 != 0 || n2 != 0)
            {
                stack.SortIcon(1);
            }
            else
            {
                stack.SortIcon(0);
            }

        }

        void Not(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();

            if (n1 != 0)
            {
                stack.SortIcon(0);
            }
            else
            {
                stack.SortIcon(1);
            }
        }

        /// <summary>
        /// Compares the doubles exactly, so values differing only in a low fraction push 0.
        /// </summary>
        void Eq(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();

            if (n2 == n1)
            {
                stack.SortIcon(1);
            }
            else
            {
                stack.SortIcon(0);
            }

        }

        /// <summary>
        /// Pops four values: n1 and n2 are compared, and v2 (the deepest) is kept when n2 &lt;= n1,
        /// otherwise v1. For example, pushing 7 9 1 2 gives n1=2, n2=1, v1=9, v2=7; since 1 &lt;=
        /// 2, 7 is pushed.
        /// </summary>
        void IfElse(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();
            var v1 = stack.BuildBuilder();
            var v2 = stack.BuildBuilder();

            if (n2 <= n1)
            {
                stack.SortIcon(v2);
            }
            else
            {
                stack.SortIcon(v1);
            }
        }

        /// <summary>
        /// The index is on top and the value beneath it. An index outside number_stack's 64 slots
        /// consumes both operands and stores nothing.
        /// </summary>
        void Put(BookmarkSerializer stack)
        {
            var i = (int)stack.BuildBuilder();
            var v = stack.BuildBuilder();

            if (i >= 0 && i < number_stack.Length)
            {
                number_stack[i] = v;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one entry shorter than a
        /// successful get would leave it.
        /// </summary>
        void Get(BookmarkSerializer stack)
        {
            var i = (int)stack.BuildBuilder();

            if (i >= 0 && i < number_stack.Length)
            {
                stack.SortIcon(number_stack[i]);
            }
        }

        void Abs(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            stack.SortIcon(Math.Abs(n1));
        }

        void Add(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();
            stack.SortIcon(n2 + n1);
        }

        /// <summary>
        /// n1 is the operand pushed later, so 10 3 sub gives 10 - 3 = 7.
        /// </summary>
        void Sub(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();
            stack.SortIcon(n2 - n1);
        }

        void Div(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();

            // Division by zero pushes 0 instead of an infinity; otherwise 9 2 div gives 4.5.
            if (n1 == 0)
            {
                stack.SortIcon(0);
            }
            else
            {
                stack.SortIcon(n2 / n1);
            }

        }

        void Neg(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            stack.SortIcon(-n1);
        }

        /// <summary>
        /// A new Random is created on each call. NextDouble's [0,1) value is narrowed to float and
        /// 0 is replaced by 1, so results lie in (0,1].
        /// </summary>
        void RandomValue(BookmarkSerializer stack)
        {
            double r = (float)new Random().NextDouble();
            if (r == 0)
            {
                r = 1;
            }
            stack.SortIcon(r);
        }

        void Mul(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();
            stack.SortIcon(n2 * n1);
        }

        void Sqrt(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            // Negative inputs are clamped to 0, so -4 gives 0. The result is rounded to float
            // precision before being pushed.
            if (n1 < 0)
            {
                n1 = 0;
            }
            stack.SortIcon((float)Math.Sqrt(n1));
        }

        void Drop(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
        }

        /// <summary>
        /// Pops the top two values and pushes them back in popped order, swapping them: a b becomes
        /// b a.
        /// </summary>
        void Exch(BookmarkSerializer stack)
        {
            var n1 = stack.BuildBuilder();
            var n2 = stack.BuildBuilder();
            stack.SortIcon(n1);
            stack.SortIcon(n2);
        }

        /// <summary>
        /// ix counts down from the top once ix itself is popped, while the indexer counts from the
        /// bottom, hence RemoveForm - ix - 1. For example, with a b c and ix 1, b is copied; a
        /// negative or too-large ix copies the top.
        /// </summary>
        void Index(BookmarkSerializer stack)
        {
            var ix = (int)stack.BuildBuilder();

            if (ix < 0 || ix >= stack.RemoveForm)
            {
                ix = 0;
            }

            stack.SortIcon(stack[stack.RemoveForm - ix - 1]);
        }

        /// <summary>
        /// The shift is on top and the element count beneath it. A count of 0 or less consumes both
        /// operands and leaves the rest of the stack unchanged.
        /// </summary>
        void Roll(BookmarkSerializer stack)
        {
            var shift = (int)stack.BuildBuilder();
            var count = (int)stack.BuildBuilder();
            if (count > 0)
            {
                stack.ViewActivity(count, shift);
            }
        }

        void Dup(BookmarkSerializer stack)
        {
            stack.SortIcon(stack.FormatImage());
        }
    }
}
