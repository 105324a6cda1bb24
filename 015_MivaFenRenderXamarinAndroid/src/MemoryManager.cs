/*
 * Interprets Type 2 charstring programs into glyph outlines. CheckAddin resolves a glyph index
 * through the MenuItemService held in m_Mark, fetches the glyph's program bytes and runs
 * ExecuteCharString. ExecuteCharString pushes decoded numbers onto a DriveAttribute operand stack
 * and sends each drawing operator's deltas to the ExtensibleGraphicPath context. Subroutine calls
 * and the two accent programs of endchar re-enter ExecuteCharString with the same stack, stem
 * count and context, bounded by the shared m_Depth counter. After the program finishes, CheckAddin
 * applies a transform to the path and stores it in the returned glyph.
 */
using System;
using System.Linq;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// m_Depth and m_State are instance fields that every call reads and writes, so two glyphs
    /// interpreted at the same time on one instance would share them.
    /// </summary>
    internal class MemoryManager
    {
        private byte[] m_Memory; // allocated memory
        /// <summary>
        /// Source of glyph programs (UncheckGroup), local and global subroutines (GenerateSolution,
        /// UnregisterDomain), index mapping and the matrices that CheckAddin applies.
        /// </summary>
        private MenuItemService m_Mark;
        /// <summary>
        /// Storage for put and get, with 64 slots; indexes outside 0 to 63 are ignored. It is never
        /// cleared, so a value written while one glyph runs is still visible to later glyphs on the
        /// same instance.
        /// </summary>
        private double[] m_State;
        /// <summary>
        /// A call that would go deeper than this is skipped rather than run, and interpretation
        /// goes on with the next byte.
        /// </summary>
        private const int MaxSubrNesting = 10; // nesting limit of the Type 2 charstring format
        /// <summary>
        /// Incremented before each nested run and decremented in a finally block, so an exception
        /// thrown inside a subroutine still restores it.
        /// </summary>
        private int m_Depth; // current nesting level of called programs
        /// <summary>
        /// mark must not be null, because CheckAddin reads m_Mark.ProcessPane outside its try
        /// block.
        /// </summary>
        internal MemoryManager(MenuItemService mark)
        {
            this.m_Mark = mark;
            this.m_Memory = new byte[32];
            this.m_State = new double[64];
        }

        /// <summary>
        /// Returns a new GlyphDefinition on every call, and its ListMemory gets a path only when a
        /// program exists and runs without an exception. When the glyph has a mapping (childManager
        /// is not ushort.MaxValue and an optionsHandle is present), a nonzero index is mapped
        /// through UncheckOptions and a mapped result of 0 yields the empty glyph, while index 0 is
        /// used as it is. Without a mapping, an index at or past ConnectRegistry yields the empty
        /// glyph.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition CheckAddin(int index, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

            if ((this.m_Mark.ProcessPane.childManager != ushort.MaxValue) && (this.m_Mark.JoinFile.optionsHandle != null))
            {
                if (index != 0)
                {
                    index = this.m_Mark.JoinFile.UncheckOptions((ushort)index);
                    if (index == 0)
                        return glyph;
                }
            }
            else if (index >= this.m_Mark.ConnectRegistry)
                return glyph;

            byte[] message = this.m_Mark.UncheckGroup(index);

            if (message != null)
            {
                // The LoadWindow result is passed into every nested ExecuteCharString call as
                // fileLen, and CallSubr hands it to GenerateSolution to fetch local subroutines.
                int old = this.m_Mark.LoadWindow(index);
                // Stem count for the glyph. It starts at 0 and is shared with nested calls by ref,
                // so a hint mask inside a subroutine is sized from all the stems declared so far.
                int index2 = 0;

                DriveAttribute postscriptStack = new DriveAttribute();
                context.QuoteDrive();

                try
                {
                    // Any exception here or in the matrix steps below, such as an
                    // IndexOutOfRangeException from an operand cut off at the end of the bytes,
                    // goes to the empty catch, and the glyph is returned with no path.
                    this.ExecuteCharString(message, old, postscriptStack, ref index2, context);

                    // The matrix starts as ProcessPane.nodeCollection. If the first
                    // UnregisterContext entry has a matrix, it is multiplied in when wrapperSet is
                    // true and replaces the start matrix otherwise.
                    MivaFen.Graphics.PdfMatrix matrix = this.m_Mark.ProcessPane.nodeCollection;

                    if ((this.m_Mark.UnregisterContext != null) && (this.m_Mark.UnregisterContext.Count > 0))
                    {
                        ClientConverter converter = this.m_Mark.UnregisterContext[0];

                        if ((converter != null) && (converter.nodeCollection != null))
                        {
                            if (this.m_Mark.ProcessPane.wrapperSet)
                            {
                                // Multiply is called on a new PdfMatrix built from the pane's
                                // matrix, not on the object ProcessPane holds.
                                matrix = new MivaFen.Graphics.PdfMatrix(matrix);
                                matrix.Multiply(converter.nodeCollection);
                            }
                            else
                            {
                                matrix = converter.nodeCollection;
                            }
                        }
                    }

                    // The context receives its own PdfMatrix built from the chosen one, not the
                    // object held by the pane or the converter.
                    MivaFen.Graphics.PdfMatrix glyphMatrix = new MivaFen.Graphics.PdfMatrix(matrix);
                    context.ProcessCommand(glyphMatrix);

                    // ViewDomain is read after ProcessCommand has been given the matrix, so the
                    // path is stored only once the transform step has run.
                    glyph.ListMemory.Add(context.ViewDomain());
                }
                catch
                {
                }
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once, left to right. Bytes 32 to 255 and byte 28 are numbers pushed with
        /// UpdatePlugin, and the other bytes below 32 are operators, with byte 12 taking one extra
        /// byte. Operators take operands from the stack the caller passed in, so a subroutine can
        /// use values pushed before the call. The stem count place is shared through ref, but
        /// clearAfterFill starts as true in every call, nested ones included.
        /// </summary>
        private void ExecuteCharString(byte[] message, int fileLen, DriveAttribute stack,
          ref int place, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            // Stays true until a stem or move operator finds and removes the optional leading
            // width operand.
            bool clearAfterFill = true;
            int v;
            double number = 0;

            for (int n = 0; n < message.Length; n++)
            {
                v = message[n];

                // One-byte numbers: byte 139 gives 0, byte 32 gives -107 and byte 246 gives 107.
                if ((v >= 32) && (v <= 246))
                {
                    number = v - 139;

                    stack.UpdatePlugin(number);
                    continue;
                }
                else if ((v >= 247) && (v <= 250))
                {
                    // Two-byte positive numbers: bytes 247 and 0 give 108, and bytes 250 and 255
                    // give 3*256 + 255 + 108 = 1131. The n++ below skips the second byte.
                    int v2 = message[n + 1];
                    number = ((v - 247) * 256) + v2 + 108;

                    stack.UpdatePlugin(number);
                    n++;
                    continue;
                }
                else if ((v >= 251) && (v <= 254))
                {
                    // Mirror of the positive range: bytes 251 and 0 give -108, and bytes 254 and
                    // 255 give -1131.
                    int v2 = message[n + 1];
                    number = -((v - 251) * 256) - v2 - 108;

                    stack.UpdatePlugin(number);
                    n++;
                    continue;
                }

                switch (v)
                {
                    case 28:
                        // Byte 28 is followed by a big-endian 16-bit value, and the short cast
                        // makes 0xFF 0xFF give -1 rather than 65535.
                        number = (short)((message[n + 1] << 8) + message[n + 2]);

                        stack.UpdatePlugin(number);
                        n += 2;
                        break;
                    case 255:
                        // Byte 255 is followed by a 16.16 fixed value: two bytes for the signed
                        // integer part and two for the fraction. For 0x00 0x01 0x80 0x00 the
                        // result is 1 + 32768/65536 = 1.5.
                        short i = (short)((message[n + 1] << 8) + message[n + 2]);
                        int ii = (message[n + 3] << 8) + message[n + 4];
                        number = i + (ii / 65536f);

                        stack.UpdatePlugin(number);
                        n += 4;
                        break;
                    case 1: //hstem
                        this.HStem(stack, ref place, ref clearAfterFill);
                        break;
                    case 3: //vstem
                        this.VStem(stack, ref place, ref clearAfterFill);
                        break;
                    case 4: //vmoveto
                        this.VMoveTo(stack, context, ref clearAfterFill);
                        break;
                    case 5: //rlineto
                        this.RLineTo(stack, context);
                        break;
                    case 6: //hlineto
                        this.HLineTo(stack, context);
                        break;
                    case 7: //vlineto
                        this.VLineTo(stack, context);
                        break;
                    case 8: //rrcurveto
                        this.RRCurveTo(stack, context);
                        break;
                    case 10: //callsubr
                        this.CallSubr(fileLen, stack, ref place, context);
                        break;
                    case 12: //escape
                        // The byte after 12 selects the two-byte operator. An unknown value runs
                        // nothing, and the n++ after this switch skips the selector byte in every
                        // case.
                        switch (message[n + 1])
                        {
                            case 3: //and
                                this.And(stack);
                                break;
                            case 4: //or
                                this.Or(stack);
                                break;
                            case 5: //not
                                this.Not(stack);
                                break;
                            case 9: //abs - absolute
                                this.Abs(stack);
                                break;
                            case 10: //add - addition
                                this.Add(stack);
                                break;
                            case 11: //sub - subtraction
                                this.Sub(stack);
                                break;
                            case 12: //div - division
                                this.Div(stack);
                                break;
                            case 14: //neg - negation
                                this.Neg(stack);
                                break;
                            case 15: //eq - equal
                                this.Eq(stack);
                                break;
                            case 18: //drop - remove an item on the stack
                                this.Drop(stack);
                                break;
                            case 20: //put - store a number in a temporal registry
                                this.Put(stack);
                                break;
                            case 21: //get
                                this.Get(stack);
                                break;
                            case 22: //ifelse
                                this.IfElse(stack);
                                break;
                            case 23: //random
                                this.RandomNumber(stack);
                                break;
                            case 24: //mul
                                this.Mul(stack);
                                break;
                            case 26: //sqrt
                                this.Sqrt(stack);
                                break;
                            case 27: //dup
                                this.Dup(stack);
                                break;
                            case 28: //exch
                                this.Exch(stack);
                                break;
                            case 29: //index
                                this.Index(stack);
                                break;
                            case 30: //roll
                                this.Roll(stack);
                                break;
                            case 34: //hflex
                                this.HFlex(stack, context);
                                break;
                            case 35: //flex
                                this.Flex(stack, context);
                                break;
                            case 36: //hflex1
                                this.HFlex1(stack, context);
                                break;
                            case 37: //flex1
                                this.Flex1(stack, context);
                                break;
                        }
                        n++;
                        break;
                    case 14: //endchar
                        this.EndChar(fileLen, stack, ref place, context);
                        break;
                    case 18: //hstemhm
                        this.HStem(stack, ref place, ref clearAfterFill);
                        break;
                    case 19: //hintmask
                        // HintMask returns the byte length of the mask that follows the operator.
                        // Adding it to n skips those bytes, so they are not read as numbers or
                        // operators.
                        n += this.HintMask(stack, ref place, ref clearAfterFill);
                        break;
                    case 20: //cntrmask
                        n += this.CntrMask(stack, ref place, ref clearAfterFill);
                        break;
                    case 21: //rmoveto
                        this.RMoveTo(stack, context, ref clearAfterFill);
                        break;
                    case 22: //hmoveto
                        this.HMoveTo(stack, context, ref clearAfterFill);
                        break;
                    case 23: //vstemhm
                        this.VStem(stack, ref place, ref clearAfterFill);
                        break;
                    case 24: //rcurveline
                        this.RCurveLine(stack, context);
                        break;
                    case 25: //rlinecurv
                        this.RLineCurve(stack, context);
                        break;
                    case 26: //vvcurveto
                        this.VVCurveTo(stack, context);
                        break;
                    case 27: //hhcurveto
                        this.HHCurveTo(stack, context);
                        break;
                    case 29: //callgsubr
                        this.CallGSubr(fileLen, stack, ref place, context);
                        break;
                    case 30: //vhcurveto
                        this.VHCurveTo(stack, context);
                        break;
                    case 31: //hvcurveto
                        this.HVCurveTo(stack, context);
                        break;
                    // Any other byte, 11 included, runs nothing and leaves the stack as it is. A
                    // called program ends when its bytes run out.
                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Each loop pass takes a pair of values and counts one stem in place. The hint values are
        /// discarded, because only the count is used, for hint-mask sizes. While the width check is
        /// pending, an odd count means a width comes before the pairs, and it is taken and dropped.
        /// For example, five operands give a dropped width and two stems.
        /// </summary>
        private void HStem(DriveAttribute stack, ref int place, ref bool clearAfterFill)
        {
            if (clearAfterFill)
            {
                if (((stack.UncheckOptions % 2) == 1))
                {
                    double c = stack.ProcessCommand();
                    clearAfterFill = false;
                }
            }

            while (stack.UncheckOptions > 0)
            {
                place++;
                double dx = stack.InsertTreeNode();
                double dy = stack.InsertTreeNode();
            }

        }

        /// <summary>
        /// Works like HStem. HintMask and CntrMask also call it for stem pairs placed just before a
        /// mask.
        /// </summary>
        private void VStem(DriveAttribute stack, ref int place, ref bool clearAfterFill)
        {
            if (clearAfterFill)
            {
                if (((stack.UncheckOptions % 2) == 1))
                {
                    double c = stack.ProcessCommand();
                    clearAfterFill = false;
                }
            }

            while (stack.UncheckOptions > 0)
            {
                place++;
                double dx = stack.InsertTreeNode();
                stack.InsertTreeNode();
            }
        }

        /// <summary>
        /// Operands still on the stack are counted as vertical stems before the mask size is worked
        /// out. Example: 9 stems give ((9 - 1) / 8) + 1 = 2 mask bytes and 8 stems give 1. With no
        /// stems the size is 0 and no bytes are skipped.
        /// </summary>
        private int HintMask(DriveAttribute stack, ref int place, ref bool clearAfterFill)
        {
            int maskSize = 0;

            if (stack.UncheckOptions > 0)
                this.VStem(stack, ref place, ref clearAfterFill);

            if (place > 0)
                maskSize = ((place - 1) / 8) + 1;

            stack.SearchAssistant();

            return maskSize;
        }

        /// <summary>
        /// Sized and skipped in the same way as HintMask; the mask bits are never read.
        /// </summary>
        private int CntrMask(DriveAttribute stack, ref int place, ref bool clearAfterFill)
        {
            int maskSize = 0;

            if (stack.UncheckOptions > 0)
                this.VStem(stack, ref place, ref clearAfterFill);

            if (place > 0)
                maskSize = ((place - 1) / 8) + 1;

            stack.SearchAssistant();

            return maskSize;
        }

        /// <summary>
        /// While the width check is pending, three operands mean the first is a width, which is
        /// taken and dropped. The next two are the x and y deltas of the move passed to
        /// ExitDirectory.
        /// </summary>
        private void RMoveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context, ref bool clearAfterFill)
        {
            if (clearAfterFill)
            {
                if (((stack.UncheckOptions % 2) == 1))
                {
                    double c = stack.ProcessCommand();
                    clearAfterFill = false;
                }
            }

            double x = stack.ProcessCommand();
            double y = stack.ProcessCommand();
            context.ExitDirectory(x, y);
            stack.SearchAssistant();
        }

        /// <summary>
        /// The width test here is for an even count, because the move itself has one operand: two
        /// operands mean a width and then dx.
        /// </summary>
        private void HMoveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context, ref bool clearAfterFill)
        {
            if (clearAfterFill)
            {
                if (((stack.UncheckOptions % 2) == 0))
                {
                    double c = stack.ProcessCommand();
                    clearAfterFill = false;
                }
            }

            double dx = stack.ProcessCommand();
            context.ExitDirectory(dx, 0);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Same pattern as HMoveTo, with the single delta on the y axis.
        /// </summary>
        private void VMoveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context, ref bool clearAfterFill)
        {
            if (clearAfterFill)
            {
                if (((stack.UncheckOptions % 2) == 0))
                {
                    double c = stack.ProcessCommand();
                    clearAfterFill = false;
                }
            }

            double dy = stack.ProcessCommand();
            context.ExitDirectory(0, dy);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Each pair of operands draws one relative line, so 6 operands draw three lines. A single
        /// odd operand left over is not drawn.
        /// </summary>
        private void RLineTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            while (stack.UncheckOptions >= 2)
            {
                double x = stack.ProcessCommand();
                double y = stack.ProcessCommand();

                context.BatchBuildFile(x, y);

            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. With an odd count, a single horizontal
        /// line comes first and then vertical and horizontal pairs: a b c give (a,0), (0,b), (c,0).
        /// With an even count the pairs start horizontal: a b c d give (a,0), (0,b), (c,0), (0,d).
        /// </summary>
        private void HLineTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            if ((stack.UncheckOptions % 2) == 1)
            {
                double x = stack.ProcessCommand();
                context.BatchBuildFile(x, 0);

                while (stack.UncheckOptions > 0)
                {
                    double y = stack.ProcessCommand();
                    context.BatchBuildFile(0, y);

                    x = stack.ProcessCommand();
                    context.BatchBuildFile(x, 0);
                }
            }
            else
            {
                while (stack.UncheckOptions > 0)
                {
                    double x = stack.ProcessCommand();
                    context.BatchBuildFile(x, 0);

                    double y = stack.ProcessCommand();
                    context.BatchBuildFile(0, y);
                }
            }
        }

        /// <summary>
        /// Mirror of HLineTo that starts vertical: a b c give (0,a), (b,0), (0,c).
        /// </summary>
        private void VLineTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            if ((stack.UncheckOptions % 2) == 1)
            {
                double y = stack.ProcessCommand();
                context.BatchBuildFile(0, y);

                while (stack.UncheckOptions > 0)
                {
                    double x = stack.ProcessCommand();
                    context.BatchBuildFile(x, 0);

                    y = stack.ProcessCommand();
                    context.BatchBuildFile(0, y);
                }
            }
            else
            {
                while (stack.UncheckOptions > 0)
                {

                    double y = stack.ProcessCommand();
                    context.BatchBuildFile(0, y);

                    double x = stack.ProcessCommand();
                    context.BatchBuildFile(x, 0);

                }
            }
        }

        /// <summary>
        /// Six operands per curve, in the order dxa dya dxb dyb dxc dyc, each taken relative to the
        /// point before it. Twelve operands draw two curves.
        /// </summary>
        private void RRCurveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            while (stack.UncheckOptions >= 6)
            {
                double dxa = stack.ProcessCommand();
                double dya = stack.ProcessCommand();
                double dxb = stack.ProcessCommand();
                double dyb = stack.ProcessCommand();
                double dxc = stack.ProcessCommand();
                double dyc = stack.ProcessCommand();

                context.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Curves are drawn while at least eight operands remain, which leaves the last two for the
        /// closing line. With 14 operands, two curves are drawn (14 to 8, then 8 to 2) and then one
        /// line.
        /// </summary>
        private void RCurveLine(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            while (stack.UncheckOptions >= 8)
            {
                double dxa = stack.ProcessCommand();
                double dya = stack.ProcessCommand();
                double dxb = stack.ProcessCommand();
                double dyb = stack.ProcessCommand();
                double dxc = stack.ProcessCommand();
                double dyc = stack.ProcessCommand();

                context.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);
            }

            double dx = stack.ProcessCommand();
            double dy = stack.ProcessCommand();

            context.BatchBuildFile(dx, dy);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Lines are drawn while at least eight operands remain, which leaves six for the final
        /// curve. Ten operands give two lines (10 to 8, then 8 to 6) and one curve.
        /// </summary>
        private void RLineCurve(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            while (stack.UncheckOptions >= 8)
            {
                double dx = stack.ProcessCommand();
                double dy = stack.ProcessCommand();

                context.BatchBuildFile(dx, dy);
            }

            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            double dxb = stack.ProcessCommand();
            double dyb = stack.ProcessCommand();
            double dxc = stack.ProcessCommand();
            double dyc = stack.ProcessCommand();

            context.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);

            stack.SearchAssistant();
        }

        /// <summary>
        /// An odd count means the first operand is the x delta of the first curve's start, and it
        /// is reset to 0 after that curve. Each curve takes four operands and ends with a zero x
        /// delta. Five operands a b c d e give one curve (a, b, c, d, 0, e).
        /// </summary>
        private void VVCurveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dxa = 0;

            if ((stack.UncheckOptions % 2) == 1)
                dxa = stack.ProcessCommand();

            while (stack.UncheckOptions >= 4)
            {
                double dya = stack.ProcessCommand();
                double dxb = stack.ProcessCommand();
                double dyb = stack.ProcessCommand();
                double dyc = stack.ProcessCommand();

                context.TestConnection(dxa, dya, dxb, dyb, 0, dyc);

                dxa = 0;
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Mirror of VVCurveTo: an odd leading operand is the first curve's start y delta, and each
        /// curve ends with a zero y delta. Operands a b c d e give (b, a, c, d, e, 0).
        /// </summary>
        private void HHCurveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dya = 0;

            if ((stack.UncheckOptions % 2) == 1)
                dya = stack.ProcessCommand();

            while (stack.UncheckOptions >= 4)
            {
                double dxa = stack.ProcessCommand();
                double dxb = stack.ProcessCommand();
                double dyb = stack.ProcessCommand();
                double dxc = stack.ProcessCommand();

                context.TestConnection(dxa, dya, dxb, dyb, dxc, 0);
                dya = 0;
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Curves alternate between starting vertical and starting horizontal. Counts 4, 5, 12, 13
        /// and so on take the first branch, which opens with one vertical-start curve. Counts 8, 9,
        /// 16, 17 and so on take the second, where curves come in pairs. A fifth leftover operand
        /// is taken with InsertTreeNode and fills the last curve's final y delta if that curve
        /// starts vertical, or its final x delta if it starts horizontal. Any other count draws
        /// nothing.
        /// </summary>
        private void VHCurveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            int command = stack.UncheckOptions;

            if (((command - 4) % 8 == 0) || ((command - 4) % 8 == 1))
            {
                double dx = 0;

                // Only an exact count of 5 takes the extra value here. For 13, it is picked up
                // inside the loop when five operands remain.
                if (command == 5)
                    dx = stack.InsertTreeNode();

                // C# evaluates arguments left to right, so the four ProcessCommand calls fill dya,
                // dxb, dyb and dxc in that order.
                context.TestConnection(0, stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), dx);

                while (stack.UncheckOptions >= 8)
                {
                    context.TestConnection(stack.ProcessCommand(), 0, stack.ProcessCommand(), stack.ProcessCommand(), 0, stack.ProcessCommand());

                    // After the horizontal-start curve has taken four operands, exactly five left
                    // means the closing vertical-start curve carries an extra final value.
                    if (stack.UncheckOptions == 5)
                        dx = stack.InsertTreeNode();
                    else
                        dx = 0;

                    context.TestConnection(0, stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), dx);
                }
            }
            else if (((command % 8 == 0) || (command % 8 == 1)))
            {

                while (stack.UncheckOptions >= 8)
                {
                    context.TestConnection(0, stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), 0);

                    double dx;

                    if (stack.UncheckOptions == 5)
                        dx = stack.InsertTreeNode();
                    else
                        dx = 0;

                    context.TestConnection(stack.ProcessCommand(), 0, stack.ProcessCommand(), stack.ProcessCommand(), dx, stack.ProcessCommand());
                }
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Mirror of VHCurveTo in which the first branch opens with a horizontal-start curve. The
        /// optional fifth value again becomes the final x delta of a horizontal-start curve or the
        /// final y delta of a vertical-start one.
        /// </summary>
        private void HVCurveTo(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            int command = stack.UncheckOptions;

            if (((command - 4) % 8 == 0) || ((command - 4) % 8 == 1))
            {
                double dy = 0;

                if (command == 5)
                    dy = stack.InsertTreeNode();

                context.TestConnection(stack.ProcessCommand(), 0, stack.ProcessCommand(), stack.ProcessCommand(), dy, stack.ProcessCommand());

                while (stack.UncheckOptions >= 8)
                {
                    context.TestConnection(0, stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), 0);

                    if (stack.UncheckOptions == 5)
                        dy = stack.InsertTreeNode();
                    else
                        dy = 0;

                    context.TestConnection(stack.ProcessCommand(), 0, stack.ProcessCommand(), stack.ProcessCommand(), dy, stack.ProcessCommand());
                }
            }
            else if (((command % 8 == 0) || (command % 8 == 1)))
            {

                while (stack.UncheckOptions >= 8)
                {
                    context.TestConnection(stack.ProcessCommand(), 0, stack.ProcessCommand(), stack.ProcessCommand(), 0, stack.ProcessCommand());

                    double dy;

                    if (stack.UncheckOptions == 5)
                        dy = stack.InsertTreeNode();
                    else
                        dy = 0;

                    context.TestConnection(0, stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), stack.ProcessCommand(), dy);
                }
            }

            stack.SearchAssistant();
        }

        /// <summary>
        /// Twelve operands make two six-operand curves. Any further operand, which the Type 2
        /// format uses as the flex depth, is not read by this method.
        /// </summary>
        private void Flex(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dxa = stack.ProcessCommand();
            double dya = stack.ProcessCommand();
            double dxb = stack.ProcessCommand();
            double dyb = stack.ProcessCommand();
            double dxc = stack.ProcessCommand();
            double dyc = stack.ProcessCommand();

            context.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);

            dxa = stack.ProcessCommand();
            dya = stack.ProcessCommand();
            dxb = stack.ProcessCommand();
            dyb = stack.ProcessCommand();
            dxc = stack.ProcessCommand();
            dyc = stack.ProcessCommand();

            context.TestConnection(dxa, dya, dxb, dyb, dxc, dyc);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Seven operands make two curves. The first curve takes its off-axis value from the third
        /// operand, the second curve takes its negation, and every other y delta is fixed at 0.
        /// </summary>
        private void HFlex(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dx1 = stack.ProcessCommand();
            double dx2 = stack.ProcessCommand();
            double dx3 = stack.ProcessCommand();
            double dx4 = stack.ProcessCommand();
            double dx5 = stack.ProcessCommand();
            double dx6 = stack.ProcessCommand();
            double dy = stack.ProcessCommand();

            context.TestConnection(dx1, 0, dx2, dx3, dx4, 0);
            // The value held in dy fills the x slot of the second curve's end point.
            context.TestConnection(dx5, 0, dx6, -dx3, dy, 0);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Eleven operands: five delta pairs and one final value, d6. Before the comparison, dx6
        /// and dy6 are set to cancel the summed deltas, so only the axis that d6 does not take
        /// returns to the start.
        /// </summary>
        private void Flex1(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dx1 = stack.ProcessCommand();
            double dy1 = stack.ProcessCommand();
            double dx2 = stack.ProcessCommand();
            double dy2 = stack.ProcessCommand();
            double dx3 = stack.ProcessCommand();
            double dy3 = stack.ProcessCommand();
            double dx4 = stack.ProcessCommand();
            double dy4 = stack.ProcessCommand();
            double dx5 = stack.ProcessCommand();
            double dy5 = stack.ProcessCommand();

            // If |dX| equals |dY|, the else branch wins and d6 becomes the y delta.
            double dX = dx1 + dx2 + dx3 + dx4 + dx5;
            double dY = dy1 + dy2 + dy3 + dy4 + dy5;

            double d6 = stack.ProcessCommand();

            double dx6 = -dX;
            double dy6 = -dY;

            // d6 applies along the axis where the first five deltas travelled further, and the
            // other axis returns to the start. For example, a sum of 10 across and 3 up makes d6
            // an x delta with y = -3.
            if (Math.Abs(dX) > Math.Abs(dY))
                dx6 = d6;
            else
                dy6 = d6;


            context.TestConnection(dx1, dy1, dx2, dy2, dx3, dy3);
            context.TestConnection(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.SearchAssistant();
        }

        /// <summary>
        /// Nine operands make two curves. The first curve ends flat, and the second curve returns
        /// the path to its starting height.
        /// </summary>
        private void HFlex1(DriveAttribute stack, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            double dx1 = stack.ProcessCommand();
            double dy1 = stack.ProcessCommand();
            double dx2 = stack.ProcessCommand();
            double dy2 = stack.ProcessCommand();
            double dx3 = stack.ProcessCommand();
            double dx4 = stack.ProcessCommand();
            double dx5 = stack.ProcessCommand();
            double dy5 = stack.ProcessCommand();
            double dx6 = stack.ProcessCommand();

            context.TestConnection(dx1, dy1, dx2, dy2, dx3, 0);
            // Example: dy1 = 2, dy2 = 3 and dy5 = -1 make the last y delta -4, and 2 + 3 - 1 - 4 =
            // 0.
            context.TestConnection(dx4, 0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

            stack.SearchAssistant();
        }

        /// <summary>
        /// The int named message holds the fileLen value and is passed unchanged to both accent
        /// runs. Nothing is drawn unless GetAccentPrograms finds both programs and the nesting
        /// limit leaves room. With fewer than four operands, both programs are null.
        /// </summary>
        private void EndChar(int message, DriveAttribute stack, ref int place, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            byte[] message1;
            byte[] message2;

            double w;
            double h;

            this.GetAccentPrograms(stack, out message1, out message2, out w, out h);

            if (message1 != null)
            {
                if ((message2 != null) && (this.m_Depth < MaxSubrNesting))
                {
                    this.m_Depth++;
                    try
                    {
                        // The program for the fourth value from the top runs first. ExtractStream
                        // then receives the width and height operands before the program for the
                        // top value runs. The stem count is reset before each program so it sizes
                        // its hint masks from its own stems.
                        place = 0;
                        this.ExecuteCharString(message2, message, stack, ref place, context);
                        context.ExtractStream(w, h);
                        place = 0;
                        this.ExecuteCharString(message1, message, stack, ref place, context);
                    }
                    finally
                    {
                        this.m_Depth--;
                    }
                }
            }
        }

        /// <summary>
        /// With fewer than four operands, every output keeps its default of null or 0. Otherwise,
        /// operands beyond four are taken first with ProcessCommand and dropped. Each character
        /// code is mapped to a glyph index with ProcessFunction, and its program is fetched with
        /// UncheckGroup.
        /// </summary>
        private void GetAccentPrograms(DriveAttribute stack, out byte[] backgroundProgram, out byte[] foregroundProgram, out double width, out double height)
        {
            int backgroundChar = 0;
            int foregroundChar = 0;

            backgroundProgram = null;
            foregroundProgram = null;
            width = 0;
            height = 0;

            if (stack.UncheckOptions >= 4)
            {
                //just in case there are more than 4 elements on stack clear the unrelated elements
                while (stack.UncheckOptions >= 5)
                {
                    double dItem = stack.ProcessCommand();
                }

                //now stack should have 4 elements: width, height, foregroundchar, backgroundchar
                width = stack.ProcessCommand();
                height = stack.ProcessCommand();
                // The int cast truncates toward zero, so 65.7 becomes 65.
                foregroundChar = (int)stack.ProcessCommand();
                backgroundChar = (int)stack.ProcessCommand();

                backgroundChar = this.m_Mark.ProcessFunction(backgroundChar);
                backgroundProgram = this.m_Mark.UncheckGroup(backgroundChar);

                foregroundChar = this.m_Mark.ProcessFunction(foregroundChar);
                foregroundProgram = this.m_Mark.UncheckGroup(foregroundChar);

            }
        }

        /// <summary>
        /// The subroutine number is taken with InsertTreeNode and passed, together with message, to
        /// GenerateSolution. A null program, or reaching MaxSubrNesting, skips the call with no
        /// error, and the number has been taken from the stack either way. Because place is passed
        /// by ref, stems declared inside the subroutine count toward later hint masks.
        /// </summary>
        private void CallSubr(int message, DriveAttribute stack, ref int place, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            int index = (int)stack.InsertTreeNode();
            byte[] message2 = this.m_Mark.GenerateSolution(message, index, true);

            if ((message2 != null) && (this.m_Depth < MaxSubrNesting))
            {
                this.m_Depth++;
                try
                {
                    this.ExecuteCharString(message2, message, stack, ref place, context);
                }
                finally
                {
                    this.m_Depth--;
                }
            }
        }

        /// <summary>
        /// Same as CallSubr, but the program comes from UnregisterDomain, which does not receive
        /// message. Here message is only passed on to the nested run.
        /// </summary>
        private void CallGSubr(int message, DriveAttribute stack, ref int place, MivaFen.Rendering.Core.ExtensibleGraphicPath context)
        {
            int index = (int)stack.InsertTreeNode();
            byte[] message2 = this.m_Mark.UnregisterDomain(index, true);

            if ((message2 != null) && (this.m_Depth < MaxSubrNesting))
            {
                this.m_Depth++;
                try
                {
                    this.ExecuteCharString(message2, message, stack, ref place, context);
                }
                finally
                {
                    this.m_Depth--;
                }
            }
        }

        /// <summary>
        /// Any nonzero value counts as true, and 1 or 0 is pushed. Two operands are taken and one
        /// pushed, so the stack shrinks by one.
        /// </summary>
        private void And(DriveAttribute stack)
        {
            double a = stack.InsertTreeNode();
            double b = stack.InsertTreeNode();

            if ((a != 0) && (b != 0))
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        /// <summary>
        /// Same rules as And: nonzero is true, and the result is 1 or 0.
        /// </summary>
        private void Or(DriveAttribute stack)
        {
            double a = stack.InsertTreeNode();
            double b = stack.InsertTreeNode();

            if ((a != 0) || (b != 0))
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        /// <summary>
        /// A 0 becomes 1, and any nonzero value, negatives and fractions included, becomes 0.
        /// </summary>
        private void Not(DriveAttribute stack)
        {
            double a = stack.InsertTreeNode();

            if (a != 0)
                stack.UpdatePlugin(0);
            else
                stack.UpdatePlugin(1);
        }

        /// <summary>
        /// Compares doubles exactly, so 0.5 and 0.50001 push 0.
        /// </summary>
        private void Eq(DriveAttribute stack)
        {
            double a = stack.InsertTreeNode();
            double b = stack.InsertTreeNode();

            if (b == a)
                stack.UpdatePlugin(1);
            else
                stack.UpdatePlugin(0);
        }

        /// <summary>
        /// Four operands are taken and one is pushed. If b, the second value taken, is less than or
        /// equal to a, the first, then d is pushed, otherwise c. Example: values taken in the order
        /// 3, 2, 10, 20 push 20, since 2 &lt;= 3.
        /// </summary>
        private void IfElse(DriveAttribute stack)
        {
            double a = stack.InsertTreeNode();
            double b = stack.InsertTreeNode();
            double c = stack.InsertTreeNode();
            double d = stack.InsertTreeNode();

            if (b <= a)
                stack.UpdatePlugin(d);
            else
                stack.UpdatePlugin(c);
        }

        /// <summary>
        /// The index is taken first and then the value. An index outside 0 to 63 still uses up both
        /// operands but stores nothing, and truncation makes 2.9 write slot 2.
        /// </summary>
        private void Put(DriveAttribute stack)
        {
            int index = (int)stack.InsertTreeNode();
            double val = stack.InsertTreeNode();

            if ((index >= 0) && (index < this.m_State.Length))
                this.m_State[index] = val;
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one element shorter than after
        /// an in-range get. Slots never written read as 0.
        /// </summary>
        private void Get(DriveAttribute stack)
        {
            int index = (int)stack.InsertTreeNode();

            if ((index >= 0) && (index < this.m_State.Length))
                stack.UpdatePlugin(this.m_State[index]);
        }

        private void Abs(DriveAttribute stack)
        {
            double num = stack.InsertTreeNode();
            stack.UpdatePlugin(Math.Abs(num));
        }

        private void Add(DriveAttribute stack)
        {
            double num1 = stack.InsertTreeNode();
            double num2 = stack.InsertTreeNode();
            stack.UpdatePlugin(num2 + num1);
        }

        /// <summary>
        /// Pushes the second value taken minus the first, so taking 3 and then 10 pushes 7.
        /// </summary>
        private void Sub(DriveAttribute stack)
        {
            double num1 = stack.InsertTreeNode();
            double num2 = stack.InsertTreeNode();
            stack.UpdatePlugin(num2 - num1);
        }

        /// <summary>
        /// A zero divisor pushes 0 rather than infinity or NaN. Taking 4 and then 10 pushes 2.5.
        /// </summary>
        private void Div(DriveAttribute stack)
        {
            double num1 = stack.InsertTreeNode();
            double num2 = stack.InsertTreeNode();

            if (num1 != 0)
                stack.UpdatePlugin(num2 / num1);
            else
                stack.UpdatePlugin(0);
        }

        private void Neg(DriveAttribute stack)
        {
            double num = stack.InsertTreeNode();
            stack.UpdatePlugin(-num);
        }

        /// <summary>
        /// The result lies in (0, 1], because a zero draw is replaced by 1, and it is rounded to
        /// float precision before the push. A new Random is created on every call.
        /// </summary>
        private void RandomNumber(DriveAttribute stack)
        {
            Random rnd = new Random();
            double num = (float)rnd.NextDouble();

            if (num == 0)
                num = 1;

            stack.UpdatePlugin(num);
        }

        private void Mul(DriveAttribute stack)
        {
            double num1 = stack.InsertTreeNode();
            double num2 = stack.InsertTreeNode();

            stack.UpdatePlugin(num2 * num1);
        }

        /// <summary>
        /// A negative input is treated as 0, so -4 pushes 0. The root is rounded to float
        /// precision.
        /// </summary>
        private void Sqrt(DriveAttribute stack)
        {
            double num = stack.InsertTreeNode();

            if (num < 0)
                num = 0;

            stack.UpdatePlugin((float)Math.Sqrt(num));
        }

        private void Drop(DriveAttribute stack)
        {
            double num = stack.InsertTreeNode();
        }

        /// <summary>
        /// The two values are pushed back in the order they were taken, so the first one taken goes
        /// in first and the pair trades places.
        /// </summary>
        private void Exch(DriveAttribute stack)
        {
            double num1 = stack.InsertTreeNode();
            double num2 = stack.InsertTreeNode();

            stack.UpdatePlugin(num1);
            stack.UpdatePlugin(num2);

        }

        /// <summary>
        /// An index below 0, or not less than the count left after it is taken, is treated as 0.
        /// The pushed value is stack[count - index - 1]: with three values left and index 1, it
        /// reads stack[1].
        /// </summary>
        private void Index(DriveAttribute stack)
        {
            int index = (int)stack.InsertTreeNode();

            if ((index < 0) || (index >= stack.UncheckOptions))
                index = 0;

            //push num
            stack.UpdatePlugin(stack[stack.UncheckOptions - index - 1]);
        }

        /// <summary>
        /// The shift is taken first and then the number of values. A number of 0 or less does
        /// nothing beyond using up both operands.
        /// </summary>
        private void Roll(DriveAttribute stack)
        {
            int roll = (int)stack.InsertTreeNode();
            int nStack = (int)stack.InsertTreeNode();

            if (nStack > 0)
                stack.DeletePlugin(nStack, roll);
        }

        /// <summary>
        /// Pushes the value that UpdateFile returns, so the stack grows by one element.
        /// </summary>
        private void Dup(DriveAttribute stack)
        {
            stack.UpdatePlugin(stack.UpdateFile());
        }
    }
}
