/*
 * Decodes Type 2 (CFF) charstrings into glyph outlines on an ExtensibleGraphicPath. DeleteBookmark
 * is the entry point: it resolves the glyph index through the parent PageToken, fetches the
 * glyph's bytes, runs ExecuteCharstring, applies the font matrix and adds the finished path to a
 * GlyphDefinition. ExecuteCharstring decodes each byte into either an operand, which goes onto the
 * shared ActivityDesigner, or an operator, which a handler method carries out by consuming those
 * operands and drawing on the path. A stem-hint count passed by ref from DeleteBookmark through
 * every handler sizes the hintmask and cntrmask data. Subroutine and accent calls re-enter
 * ExecuteCharstring with the same operand stack, path and count, with nesting bounded by
 * _subrDepth.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    // Charstring Interpreter
    class Bookmark
    {
        /// <summary>
        /// Caps how deeply callsubr, callgsubr and endchar accent calls may nest. At a depth of 10,
        /// further calls are skipped, so a subroutine that calls itself stops there instead of
        /// exhausting the call stack.
        /// </summary>
        private const int MaxSubrNesting = 10;

        byte[] _charstring;
        PageToken _parentToken;
        /// <summary>
        /// Transient storage of 64 slots, written by the put operator and read by get; it is
        /// separate from the operand stack.
        /// </summary>
        double[] _stack;
        /// <summary>
        /// Current nesting depth. Each nested ExecuteCharstring call increments it and decrements
        /// it in a finally block, so an exception inside a subroutine still restores the count.
        /// </summary>
        private int _subrDepth;

        /// <summary>
        /// Keeps the token that supplies glyph bytes, subroutines, index mappings and matrices, and
        /// allocates the put/get storage.
        /// </summary>
        internal Bookmark(PageToken parentToken)
        {
            _parentToken = parentToken;
            _charstring = new byte[32];
            _stack = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index maps to nothing, is out of range or has
        /// no bytes; otherwise the definition carries one transformed path.
        /// </summary>
        internal GlyphDefinition DeleteBookmark(int gIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyphDefinition = new GlyphDefinition();
            bool isCidFont = false;
            // The index is remapped only when currentHandler is not 0xFFFF and ListNode has a
            // handlerToken; every other case uses gIndex unchanged.
            if (_parentToken.SortComponent.currentHandler != 0xFFFF)
            {
                if (_parentToken.ListNode.handlerToken != null)
                {
                    isCidFont = true;
                    // Index 0 is used without mapping. A non-zero index that maps to 0 ends the
                    // call with an empty result.
                    if (gIndex != 0)
                    {
                        gIndex = _parentToken.ListNode.DeleteConnection((ushort)gIndex);
                        if (gIndex == 0)
                        {
                            return glyphDefinition;
                        }
                    }
                }
            }

            // The ReplaceDomain bound applies only to unmapped indices; a mapped index skips this
            // check.
            if (!isCidFont && gIndex >= _parentToken.ReplaceDomain)
                return glyphDefinition;

            // A null byte array means no outline, and the empty definition is returned.
            byte[] c = _parentToken.PrintGroup(gIndex);
            if (c != null)
            {
                // This value is not a start position in the bytes. It is passed unchanged to
                // CallSubr and EndChar, and CallSubr hands it to TogglePackage when looking up a
                // local subroutine.
                int offset = _parentToken.JoinAction(gIndex);

                // Counts stem hints across the whole glyph, including hints declared inside
                // subroutines, because the same variable is passed by ref into every nested call.
                int dataCount = 0;
                ActivityDesigner stackCount = new ActivityDesigner();

                // Called before decoding, so the decoded outline lands on a path that
                // DisconnectProcess later hands back.
                path.UnregisterProcess();
                // The empty catch swallows any exception, such as an index past the end of a
                // truncated charstring. The glyph then comes back without a path, because the Add
                // call is the last step in the try.
                try
                {
                    ExecuteCharstring(c, offset, stackCount, ref dataCount, path);

                    // Starts from the font-level matrix. A matrix from the first ConnectRegistry
                    // entry either combines with it or replaces it.
                    PdfMatrix oldMatrix = _parentToken.SortComponent.childId;

                    if (_parentToken.ConnectRegistry != null)
                    {
                        if (_parentToken.ConnectRegistry.Count > 0)
                        {
                            MethodProvider pp = _parentToken.ConnectRegistry[0];
                            if (pp != null)
                            {
                                if (pp.childId != null)
                                {
                                    // When colorMap is set, Multiply runs on a new PdfMatrix built
                                    // from the font matrix, not on the SortComponent.childId
                                    // instance itself. When colorMap is clear, the entry's matrix
                                    // is used alone.
                                    if (_parentToken.SortComponent.colorMap)
                                    {
                                        oldMatrix = new PdfMatrix(oldMatrix);
                                        oldMatrix.Multiply(pp.childId);
                                    }
                                    else
                                    {
                                        oldMatrix = pp.childId;
                                    }
                                }
                            }
                        }
                    }

                    // LoadView receives its own PdfMatrix instance rather than the object held by
                    // SortComponent or ConnectRegistry.
                    PdfMatrix newMatrix = new PdfMatrix(oldMatrix);

                    path.LoadView(newMatrix);

                    // The matrix is applied before DisconnectProcess, so the path stored in
                    // RebuildConfig already carries the transform.
                    glyphDefinition.RebuildConfig.Add(path.DisconnectProcess());
                }
                catch { }
            }

            return glyphDefinition;
        }

        /// <summary>
        /// Walks the bytes from index 0 to the end. Each byte either adds one operand or runs one
        /// operator, and the operator consumes what has piled up since the previous operator.
        /// Multi-byte tokens advance i past their extra bytes inside the loop body.
        /// </summary>
        private void ExecuteCharstring(byte[] charstring, int offset, ActivityDesigner argumentStack, ref int localSubrsCount, ExtensibleGraphicPath path)
        {
            // Width handling: the first stem or move operator may carry one extra leading operand.
            // Once a handler consumes it, this flag becomes false for the rest of this call.
            bool firstStack = true;
            int c;
            double current;
            for (int i = 0; i < charstring.Length; i++)
            {
                c = charstring[i];
                // Single-byte operand: the value is byte minus 139. For example, 139 gives 0, 32
                // gives -107 and 246 gives 107.
                if (c >= 32 && c <= 246)
                {
                    current = c - 139;
                    argumentStack.OrderAssistant(current);
                }
                else if (c >= 247 && c <= 250)
                {
                    // Two-byte positive operand: (b0-247)*256 + b1 + 108. For example, 247,0 gives
                    // 108 and 250,255 gives 3*256+255+108 = 1131.
                    int b1 = charstring[i + 1];
                    current = ((c - 247) * 256) + b1 + 108;
                    argumentStack.OrderAssistant(current);
                    i++;
                }
                else if (c >= 251 && c <= 254)
                {
                    // Two-byte negative operand: -(b0-251)*256 - b1 - 108. For example, 251,0
                    // gives -108 and 254,255 gives -1131.
                    int b1 = charstring[i + 1];
                    current = -(c - 251) * 256 - b1 - 108;
                    argumentStack.OrderAssistant(current);
                    i++;
                }
                else
                {
                    // Bytes 0 to 31 are operators. Codes without a case, such as 0, fall through
                    // and do nothing, so any operands already pushed remain for the next operator.
                    switch (c)
                    {
                        // Codes 2, 9, 11, 13, 15, 16 and 17 are accepted and ignored without
                        // consuming operands.
                        case 2:
                            break;

                        case 9:
                            break;

                        case 11:
                            break;

                        case 13:
                            break;

                        case 15:
                            break;

                        case 16:
                            break;

                        case 17:
                            break;

                        case 255:
                            // 16.16 fixed-point operand from the next four bytes. The signed high
                            // word is the integer part and the low word is the fraction over
                            // 65536; for example, 0x0001 then 0x8000 gives 1 + 32768/65536 = 1.5.
                            // i advances by 4 to skip them.
                            short shortValue = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
                            int intValue = ((charstring[i + 3] << 8) + charstring[i + 4]);
                            current = shortValue + intValue / (float)0x10000;
                            argumentStack.OrderAssistant(current);
                            i += 4;
                            break;

                        case 28:
                            // Signed 16-bit big-endian integer from the next two bytes; for
                            // example, 0xFF,0xFE gives -2.
                            current = (short)((charstring[i + 1] << 8) + charstring[i + 2]);
                            argumentStack.OrderAssistant(current);
                            i += 2;
                            break;
                        
                        case 1: //hstem
                            // hstem and hstemhm share one handler, as do vstem and vstemhm. Each
                            // one only counts hints and discards coordinates.
                            HStem(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 3: //vstem
                            VStem(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 4: //vmoveto
                            VMoveTo(argumentStack, path, ref firstStack);
                            break;

                        case 5: //rlineto
                            RLineTo(argumentStack, path);
                            break;

                        case 6: //hlineto
                            HLineTo(argumentStack, path);
                            break;

                        case 7: //vlineto
                            VLineTo(argumentStack, path);
                            break;

                        case 8: //rrcurveto
                            RRCurveTo(argumentStack, path);
                            break;

                        case 10: //callsubr
                            // Uses the value pushed just before this byte as the subroutine
                            // number.
                            CallSubr(offset, argumentStack, ref localSubrsCount, path);
                            break;

                        case 12: //this is command that needs to be parsed separately
                            // Escape operator: the second byte selects the operation. The i++
                            // below skips it even when no case matches.
                            int b0 = charstring[i + 1];
                            switch (b0)
                            {
                                case 3: //and
                                    And(argumentStack);
                                    break;

                                case 4: //or
                                    Or(argumentStack);
                                    break;

                                case 5: //not
                                    Not(argumentStack);
                                    break;

                                case 9: //abs
                                    Abs(argumentStack);
                                    break;

                                case 10: // add
                                    Add(argumentStack);
                                    break;

                                case 11: //sub
                                    Sub(argumentStack);
                                    break;

                                case 12: //div
                                    Div(argumentStack);
                                    break;

                                case 14: //neg
                                    Neg(argumentStack);
                                    break;

                                case 15: //eq
                                    Eq(argumentStack);
                                    break;

                                case 18: //drop
                                    Drop(argumentStack);
                                    break;

                                case 20: //put
                                    Put(argumentStack);
                                    break;

                                case 21: //get
                                    Get(argumentStack);
                                    break;

                                case 22: //ifelse
                                    IfElse(argumentStack);
                                    break;

                                case 23: //random
                                    PushRandom(argumentStack);
                                    break;

                                case 24: //mul
                                    Mul(argumentStack);
                                    break;

                                case 26: //sqrt
                                    Sqrt(argumentStack);
                                    break;

                                case 27: //dup
                                    Dup(argumentStack);
                                    break;

                                case 28: //exch
                                    Exch(argumentStack);
                                    break;

                                case 29: //index
                                    Index(argumentStack);
                                    break;

                                case 30: //roll
                                    Roll(argumentStack);
                                    break;

                                case 34: //hflex
                                    HFlex(argumentStack, path);
                                    break;

                                case 35: //flex
                                    Flex(argumentStack, path);
                                    break;

                                case 36: //hflex1
                                    HFlex1(argumentStack, path);
                                    break;

                                case 37: //flex1
                                    Flex1(argumentStack, path);
                                    break;
                            }
                            i++;
                            break;

                        case 14: //endchar
                            // The loop keeps running after endchar; any bytes that follow are
                            // still decoded.
                            EndChar(offset, argumentStack, ref localSubrsCount, path);
                            break;

                        case 18: //hstemhm
                            HStem(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 19: //hintmask
                            // The handler returns the number of mask bytes, which are skipped here
                            // so that they are not decoded as operators.
                            i += HintMask(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 20: //cntrmask
                            i += CntrMask(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 21: //rmoveto
                            RMoveTo(argumentStack, path, ref firstStack);
                            break;

                        case 22: //hmoveto
                            HMoveTo(argumentStack, path, ref firstStack);
                            break;

                        case 23: //vstemhm
                            VStem(argumentStack, ref localSubrsCount, ref firstStack);
                            break;

                        case 24: //rcurveline
                            RCurveLine(argumentStack, path);
                            break;

                        case 25: //rlinecurve
                            RLineCurve(argumentStack, path);
                            break;

                        case 26: //vvcurveto
                            VVCurveTo(argumentStack, path);
                            break;

                        case 27: //hhcurveto
                            HHCurveTo(argumentStack, path);
                            break;

                        case 29: //callgsubr
                            CallGSubr(offset, argumentStack, ref localSubrsCount, path);
                            break;

                        case 30: //vhcurveto
                            VHCurveTo(argumentStack, path);
                            break;

                        case 31: //hvcurveto
                            HVCurveTo(argumentStack, path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Counts one hint per operand pair. localSubrsCount is incremented once per loop pass, and
        /// each pass reads two values with AllocateContext until DeleteConnection reaches zero.
        /// </summary>
        private void HStem(ActivityDesigner argumentStack, ref int localSubrsCount, ref bool firstStack)
        {
            // An odd count on the first stem operator means a leading width value; it is read and
            // discarded. With an even count, firstStack stays true.
            if (firstStack && ((argumentStack.DeleteConnection % 2) == 1))
            {
                double height = argumentStack.LoadView();
                firstStack = false;
            }
            double x, y;
            while (argumentStack.DeleteConnection > 0)
            {
                // Example: four operands after the width give two passes, raising the count by 2,
                // which is what HintMask later sizes its bytes from.
                localSubrsCount = localSubrsCount + 1;
                x = argumentStack.AllocateContext();
                y = argumentStack.AllocateContext();
            }
        }

        /// <summary>
        /// Same counting as HStem. It is also called from HintMask and CntrMask for stem pairs that
        /// appear just before a mask operator.
        /// </summary>
        private void VStem(ActivityDesigner argumentStack, ref int localSubrsCount, ref bool firstStack)
        {
            if (firstStack && ((argumentStack.DeleteConnection % 2) == 1))
            {
                double height = argumentStack.LoadView();
                firstStack = false;
            }
            double x, y;
            while (argumentStack.DeleteConnection > 0)
            {
                localSubrsCount = localSubrsCount + 1;
                x = argumentStack.AllocateContext();
                y = argumentStack.AllocateContext();
            }
        }

        /// <summary>
        /// Operands left on the stack before hintmask are treated as implicit vstem pairs and
        /// counted first. The mask length is one byte per eight hints, rounded up.
        /// </summary>
        private int HintMask(ActivityDesigner argumentStack, ref int localSubrsCount, ref bool firstStack)
        {
            int numBytes = 0;
            if (argumentStack.DeleteConnection > 0)
            {
                VStem(argumentStack, ref localSubrsCount, ref firstStack);
            }
            if (localSubrsCount > 0)
            {
                // Example: 9 hints give (8/8)+1 = 2 bytes, 8 hints give 1 byte and 0 hints give 0
                // bytes, so nothing is skipped.
                numBytes = ((localSubrsCount - 1) / 8) + 1;
            }
            argumentStack.FormatResource();
            return numBytes;
        }

        /// <summary>
        /// Same sizing as HintMask; the caller skips the returned number of cntrmask bytes in the
        /// same way.
        /// </summary>
        private int CntrMask(ActivityDesigner argumentStack, ref int localSubrsCount, ref bool firstStack)
        {
            int numBytes = 0;
            if (argumentStack.DeleteConnection > 0)
            {
                VStem(argumentStack, ref localSubrsCount, ref firstStack);
            }
            if (localSubrsCount > 0)
            {
                numBytes = ((localSubrsCount - 1) / 8) + 1;
            }
            argumentStack.FormatResource();
            return numBytes;
        }

        /// <summary>
        /// Relative move by dx, dy. Operands are read with LoadView in the order the operator lists
        /// them, dx before dy; any leftovers are cleared afterwards with FormatResource.
        /// </summary>
        private void RMoveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path, ref bool firstStack)
        {
            if (firstStack)
            {
                // rmoveto normally takes two operands, so an odd count (three) on the first
                // operator means a leading width is present.
                if ((argumentStack.DeleteConnection % 2) == 1)
                {
                    double width = argumentStack.LoadView();
                    firstStack = false;
                }
            }
            double dX = argumentStack.LoadView();
            double dY = argumentStack.LoadView();

            path.DetachDomain(dX, dY);

            argumentStack.FormatResource();
        }

        /// <summary>
        /// Horizontal move: dx goes to DetachDomain with a zero dy, the same call rmoveto uses.
        /// </summary>
        private void HMoveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path, ref bool firstStack)
        {
            if (firstStack)
            {
                // hmoveto takes one operand, so an even count (two) on the first operator signals
                // a width.
                if ((argumentStack.DeleteConnection % 2) == 0)
                {
                    double width = argumentStack.LoadView();
                    firstStack = false;
                }
            }
            double dX = argumentStack.LoadView();

            path.DetachDomain(dX, 0);

            argumentStack.FormatResource();
        }

        /// <summary>
        /// Vertical move: a zero dx with the read dy, using the same width rule as hmoveto.
        /// </summary>
        private void VMoveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path, ref bool firstStack)
        {
            if (firstStack)
            {
                if ((argumentStack.DeleteConnection % 2) == 0)
                {
                    double width = argumentStack.LoadView();
                    firstStack = false;
                }
            }
            double dY = argumentStack.LoadView();

            path.DetachDomain(0, dY);

            argumentStack.FormatResource();
        }

        /// <summary>
        /// Draws one line per operand pair. An odd trailing value is left over and cleared by
        /// FormatResource.
        /// </summary>
        private void RLineTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            while (argumentStack.DeleteConnection >= 2)
            {
                double dXa = argumentStack.LoadView();
                double dYa = argumentStack.LoadView();

                path.ConnectPartition(dXa, dYa);
            }
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Lines alternate horizontal and vertical, starting horizontal. Example: operands a b c
        /// produce (a,0), (0,b), (c,0), and a b c d produce (a,0), (0,b), (c,0), (0,d).
        /// </summary>
        private void HLineTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            // With an odd count, one horizontal line is drawn first, leaving an even remainder for
            // the alternating loop. The even branch loops in pairs directly.
            if ((argumentStack.DeleteConnection % 2) == 1)
            {
                double dY = argumentStack.LoadView();
                path.ConnectPartition(dY, 0);

                double dXa, dYa;
                while (argumentStack.DeleteConnection > 0)
                {
                    dXa = argumentStack.LoadView();
                    path.ConnectPartition(0, dXa);

                    dYa = argumentStack.LoadView();
                    path.ConnectPartition(dYa, 0);
                }
            }
            else
            {
                while (argumentStack.DeleteConnection > 0)
                {
                    double dX = argumentStack.LoadView();
                    path.ConnectPartition(dX, 0);

                    double dY = argumentStack.LoadView();
                    path.ConnectPartition(0, dY);
                }
            }
        }

        /// <summary>
        /// Same as HLineTo but starting vertical. Example: a b c produce (0,a), (b,0), (0,c).
        /// </summary>
        private void VLineTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            if ((argumentStack.DeleteConnection % 2) == 1)
            {
                double dX = argumentStack.LoadView();
                path.ConnectPartition(0, dX);

                double dYa, dXa;
                while (argumentStack.DeleteConnection > 0)
                {
                    dYa = argumentStack.LoadView();
                    path.ConnectPartition(dYa, 0);

                    dXa = argumentStack.LoadView();
                    path.ConnectPartition(0, dXa);
                }
            }
            else
            {
                while (argumentStack.DeleteConnection > 0)
                {
                    double dY = argumentStack.LoadView();
                    path.ConnectPartition(0, dY);

                    double dX = argumentStack.LoadView();
                    path.ConnectPartition(dX, 0);
                }
            }
        }

        /// <summary>
        /// One curve per six operands, passed as three relative control-point deltas. Example: 13
        /// operands give two curves, and the 13th value is cleared by FormatResource.
        /// </summary>
        private void RRCurveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            while (argumentStack.DeleteConnection >= 6)
            {
                double dXa = argumentStack.LoadView();
                double dYa = argumentStack.LoadView();
                double dXb = argumentStack.LoadView();
                double dYb = argumentStack.LoadView();
                double dXc = argumentStack.LoadView();
                double dYc = argumentStack.LoadView();

                path.FreeBitmap(dXa, dYa, dXb, dYb, dXc, dYc);
            }
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Curves continue while at least eight operands remain, which leaves the final two for the
        /// closing line. Example: 14 operands give a curve, then another curve, then a line from
        /// the last 2.
        /// </summary>
        private void RCurveLine(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            while (argumentStack.DeleteConnection >= 8)
            {
                double dXa = argumentStack.LoadView();
                double dYa = argumentStack.LoadView();
                double dXb = argumentStack.LoadView();
                double dYb = argumentStack.LoadView();
                double dXc = argumentStack.LoadView();
                double dYc = argumentStack.LoadView();
                path.FreeBitmap(dXa, dYa, dXb, dYb, dXc, dYc);
            }
            // Runs once unconditionally after the loop, so at least two operands must remain here.
            double dX6 = argumentStack.LoadView();
            double dY6 = argumentStack.LoadView();
            path.ConnectPartition(dX6, dY6);
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Lines continue while at least eight operands remain, leaving six for the closing curve.
        /// Example: 10 operands give two lines (10, then 8) and a curve from the last 6.
        /// </summary>
        private void RLineCurve(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            while (argumentStack.DeleteConnection >= 8)
            {
                double dX1 = argumentStack.LoadView();
                double dX2 = argumentStack.LoadView();
                path.ConnectPartition(dX1, dX2);
            }
            double dX3 = argumentStack.LoadView();
            double dY1 = argumentStack.LoadView();
            double dX4 = argumentStack.LoadView();
            double dY2 = argumentStack.LoadView();
            double dX5 = argumentStack.LoadView();
            double dY3 = argumentStack.LoadView();
            path.FreeBitmap(dX3, dY1, dX4, dY2, dX5, dY3);
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Vertical-start curves from groups of four. An optional leading value supplies the first
        /// curve's starting dx.
        /// </summary>
        private void VVCurveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dX1 = 0;
            // An odd count means a leading dx1 is present. Example: 5 operands give dx1 plus one
            // curve (dx1, dya, dxb, dyb, 0, dyc).
            if ((argumentStack.DeleteConnection % 2) == 1)
            {
                dX1 = argumentStack.LoadView();
            }
            while (argumentStack.DeleteConnection >= 4)
            {
                double dYa = argumentStack.LoadView();
                double dXb = argumentStack.LoadView();
                double dYb = argumentStack.LoadView();
                double dYc = argumentStack.LoadView();
                path.FreeBitmap(dX1, dYa, dXb, dYb, 0, dYc);
                // Reset after the first curve so later curves start purely vertically.
                dX1 = 0;
            }
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Mirror of VVCurveTo: the odd leading value becomes the first curve's starting dy, and
        /// each group ends horizontally with a zero final dy.
        /// </summary>
        private void HHCurveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dY1 = 0;
            if ((argumentStack.DeleteConnection % 2) == 1)
            {
                dY1 = argumentStack.LoadView();
            }
            while (argumentStack.DeleteConnection >= 4)
            {
                double dXa = argumentStack.LoadView();
                double dXb = argumentStack.LoadView();
                double dYb = argumentStack.LoadView();
                double dXc = argumentStack.LoadView();
                path.FreeBitmap(dXa, dY1, dXb, dYb, dXc, 0);
                dY1 = 0;
            }
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Curves alternate between starting vertical and starting horizontal. The operand count,
        /// stored in the local named offset, decides which branch runs; counts that fit neither
        /// branch, such as 6 or 7, draw nothing and are just cleared.
        /// </summary>
        private void VHCurveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            int offset = argumentStack.DeleteConnection;
            // Counts of 4, 5, 12, 13 and so on take this branch. Example: 4 operands a b c d give
            // one curve (0,a,b,c,d,0).
            if ((((offset - 4) % 8) == 0) || (((offset - 4) % 8) == 1))
            {
                double dYf = 0;
                // With exactly five operands, the extra value is taken first with AllocateContext
                // and placed in the curve's last slot; every other count leaves it 0.
                if (offset == 5)
                {
                    dYf = argumentStack.AllocateContext();
                }
                double dY1 = argumentStack.LoadView();
                double dX2 = argumentStack.LoadView();
                double dY2 = argumentStack.LoadView();
                double dX3 = argumentStack.LoadView();
                path.FreeBitmap(0, dY1, dX2, dY2, dX3, dYf);
                while (argumentStack.DeleteConnection >= 8)
                {
                    double dXa = argumentStack.LoadView();
                    double dXb = argumentStack.LoadView();
                    double dYb = argumentStack.LoadView();
                    double dYc = argumentStack.LoadView();
                    path.FreeBitmap(dXa, 0, dXb, dYb, 0, dYc);
                    // Inside the loop, the extra final value is taken only when exactly five
                    // operands remain at this point.
                    dYf = argumentStack.DeleteConnection == 5 ? argumentStack.AllocateContext() : 0;
                    double dYd = argumentStack.LoadView();
                    double dXe = argumentStack.LoadView();
                    double dYe = argumentStack.LoadView();
                    double dXf = argumentStack.LoadView();
                    path.FreeBitmap(0, dYd, dXe, dYe, dXf, dYf);
                }
            }
            else if ((((offset % 8) == 0) || ((offset % 8) == 1)))
            {
                // Counts of 8, 9, 16, 17 and so on take this branch. Example: 8 operands a to h
                // give (0,a,b,c,d,0), then 4 remain (not 5) so the extra is 0, then (e,0,f,g,0,h).
                while (argumentStack.DeleteConnection >= 8)
                {
                    double dYa = argumentStack.LoadView();
                    double dXb = argumentStack.LoadView();
                    double dYb = argumentStack.LoadView();
                    double dXc = argumentStack.LoadView();
                    path.FreeBitmap(0, dYa, dXb, dYb, dXc, 0);
                    double dXf = argumentStack.DeleteConnection == 5 ? argumentStack.AllocateContext() : 0;
                    double dXd = argumentStack.LoadView();
                    double dXe = argumentStack.LoadView();
                    double dYe = argumentStack.LoadView();
                    double dYf = argumentStack.LoadView();
                    path.FreeBitmap(dXd, 0, dXe, dYe, dXf, dYf);
                }
            }
            // Any operands the branches did not use are dropped here.
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Mirror of VHCurveTo with the first curve starting horizontal. The count selects the
        /// branch, and the extra final value is taken only when exactly five operands are present
        /// at that point.
        /// </summary>
        private void HVCurveTo(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            int offset = argumentStack.DeleteConnection;
            if ((((offset - 4) % 8) == 0) || (((offset - 4) % 8) == 1))
            {
                double dXf = 0;
                if (offset == 5)
                {
                    dXf = argumentStack.AllocateContext();
                }
                double dX1 = argumentStack.LoadView();
                double dX2 = argumentStack.LoadView();
                double dY2 = argumentStack.LoadView();
                double dY3 = argumentStack.LoadView();
                path.FreeBitmap(dX1, 0, dX2, dY2, dXf, dY3);
                while (argumentStack.DeleteConnection >= 8)
                {
                    double dYa = argumentStack.LoadView();
                    double dXb = argumentStack.LoadView();
                    double dYb = argumentStack.LoadView();
                    double dXc = argumentStack.LoadView();
                    path.FreeBitmap(0, dYa, dXb, dYb, dXc, 0);
                    dXf = argumentStack.DeleteConnection == 5 ? argumentStack.AllocateContext() : 0;
                    double dXd = argumentStack.LoadView();
                    double dXe = argumentStack.LoadView();
                    double dYe = argumentStack.LoadView();
                    double dYf = argumentStack.LoadView();
                    path.FreeBitmap(dXd, 0, dXe, dYe, dXf, dYf);
                }
            }
            else if ((((offset % 8) == 0) || ((offset % 8) == 1)))
            {
                while (argumentStack.DeleteConnection >= 8)
                {
                    double dXa = argumentStack.LoadView();
                    double dXb = argumentStack.LoadView();
                    double dYb = argumentStack.LoadView();
                    double dYc = argumentStack.LoadView();
                    path.FreeBitmap(dXa, 0, dXb, dYb, 0, dYc);
                    double dYf = argumentStack.DeleteConnection == 5 ? argumentStack.AllocateContext() : 0;
                    double dYd = argumentStack.LoadView();
                    double dXe = argumentStack.LoadView();
                    double dYe = argumentStack.LoadView();
                    double dXf = argumentStack.LoadView();
                    path.FreeBitmap(0, dYd, dXe, dYe, dXf, dYf);
                }
            }
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Draws two curves from twelve operands read in order. Anything remaining, such as a
        /// thirteenth value, is cleared by FormatResource.
        /// </summary>
        private void Flex(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dXa = argumentStack.LoadView();
            double dYa = argumentStack.LoadView();
            double dXb = argumentStack.LoadView();
            double dYb = argumentStack.LoadView();
            double dXc = argumentStack.LoadView();
            double dYc = argumentStack.LoadView();
            path.FreeBitmap(dXa, dYa, dXb, dYb, dXc, dYc);
            dXa = argumentStack.LoadView();
            dYa = argumentStack.LoadView();
            dXb = argumentStack.LoadView();
            dYb = argumentStack.LoadView();
            dXc = argumentStack.LoadView();
            dYc = argumentStack.LoadView();
            path.FreeBitmap(dXa, dYa, dXb, dYb, dXc, dYc);
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Reads seven values v1 to v7 and draws (v1,0,v2,v3,v4,0), then (v5,0,v6,-v3,v7,0).
        /// Negating v3 in the second curve cancels the rise of the first, so the path ends at its
        /// starting height.
        /// </summary>
        private void HFlex(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dXa = argumentStack.LoadView();
            double dYa = argumentStack.LoadView();
            double dXb = argumentStack.LoadView();
            double dYb = argumentStack.LoadView();
            double dXc = argumentStack.LoadView();
            double dYc = argumentStack.LoadView();
            double dXd = argumentStack.LoadView();
            path.FreeBitmap(dXa, 0, dYa, dXb, dYb, 0);
            path.FreeBitmap(dXc, 0, dYc, -dXb, dXd, 0);
            argumentStack.FormatResource();
        }

        private void Flex1(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dXa = argumentStack.LoadView();
            double dYa = argumentStack.LoadView();
            double dXb = argumentStack.LoadView();
            double dYb = argumentStack.LoadView();
            double dXc = argumentStack.LoadView();
            double dYc = argumentStack.LoadView();
            double dXd = argumentStack.LoadView();
            double dYd = argumentStack.LoadView();
            double dXe = argumentStack.LoadView();
            double dYe = argumentStack.LoadView();
            // The summed deltas of the five control pairs decide which axis the final value
            // applies to. The final value moves along whichever of x and y has the larger span,
            // and the other axis returns to its starting value.
            double x = dXa + dXb + dXc + dXd + dXe;
            double y = dYa + dYb + dYc + dYd + dYe;
            // Example: if the dx values sum to 100 and the dy values sum to 10, the final point
            // becomes (fd, -10), moving by fd horizontally and returning y to its start.
            double fd = argumentStack.LoadView();
            double fdx = -x;
            double fdy = -y;
            if (Math.Abs(x) > Math.Abs(y))
            {
                fdx = fd;
            }
            else
            {
                fdy = fd;
            }
            path.FreeBitmap(dXa, dYa, dXb, dYb, dXc, dYc);
            path.FreeBitmap(dXd, dYd, dXe, dYe, fdx, fdy);
            argumentStack.FormatResource();
        }

        /// <summary>
        /// Reads nine values v1 to v9 and draws (v1,v2,v3,v4,v5,0), then
        /// (v6,0,v7,v8,v9,-(v2+v4+v8)).
        /// </summary>
        private void HFlex1(ActivityDesigner argumentStack, ExtensibleGraphicPath path)
        {
            double dXa1 = argumentStack.LoadView();
            double dYa1 = argumentStack.LoadView();
            double dXa2 = argumentStack.LoadView();
            double dYa2 = argumentStack.LoadView();
            double dXa3 = argumentStack.LoadView();
            double dXb1 = argumentStack.LoadView();
            double dXb2 = argumentStack.LoadView();
            double dYb1 = argumentStack.LoadView();
            double dYb2 = argumentStack.LoadView();
            path.FreeBitmap(dXa1, dYa1, dXa2, dYa2, dXa3, 0);
            // The last dy cancels every earlier vertical delta: v2+v4+v8 minus their sum is 0, so
            // the second curve ends at the starting height.
            path.FreeBitmap(dXb1, 0, dXb2, dYb1, dYb2, -(dYa1 + dYa2 + dYb1));
            argumentStack.FormatResource();
        }

        /// <summary>
        /// endchar with accent operands builds a composite: the base glyph is drawn, DetachDomain
        /// is not used, OpenStore receives the accent offset, and then the accent glyph is drawn on
        /// the same path. Without both glyphs, or at the depth cap, nothing happens.
        /// </summary>
        private void EndChar(int offset, ActivityDesigner argumentStack, ref int localSubrsCount, ExtensibleGraphicPath path)
        {
            byte[] accentCharstring, baseCharstring;
            double accentX, accentY;
            ReadAccentArguments(argumentStack, out accentCharstring, out baseCharstring, out accentX, out accentY);
            // Both charstrings must be found. Depth is checked so that an accent whose own endchar
            // names another accent cannot recurse without end.
            if (accentCharstring != null && baseCharstring != null && _subrDepth < MaxSubrNesting)
            {
                _subrDepth++;
                try
                {
                    ExecuteCharstring(baseCharstring, offset, argumentStack, ref localSubrsCount, path);
                    path.OpenStore(accentX, accentY);
                    // Reset before the accent so its hintmask byte counts depend only on hints
                    // declared within the accent's own charstring.
                    localSubrsCount = 0;
                    ExecuteCharstring(accentCharstring, offset, argumentStack, ref localSubrsCount, path);
                }
                finally
                {
                    _subrDepth--;
                }
            }
        }

        /// <summary>
        /// With fewer than four operands, every output stays null or 0, so EndChar does nothing.
        /// </summary>
        private void ReadAccentArguments(ActivityDesigner argumentStack, out byte[] accentCharstring, out byte[] baseCharstring, out double accentX, out double accentY)
        {
            int accentIndex = 0;
            int baseIndex = 0;
            accentCharstring = baseCharstring = null;
            accentX = accentY = 0;
            if (argumentStack.DeleteConnection >= 4)
            {
                // Extra leading values, such as a width, are discarded until exactly four remain.
                // The four are then read in order as accent x, accent y, base code and accent
                // code.
                while (argumentStack.DeleteConnection >= 5)
                {
                    argumentStack.LoadView();
                }
                accentX = argumentStack.LoadView();
                accentY = argumentStack.LoadView();
                baseIndex = (int)argumentStack.LoadView();
                accentIndex = (int)argumentStack.LoadView();
                // Each code goes through UpdateToolbar before PrintGroup supplies the bytes; a
                // null result on either side makes EndChar skip the composite.
                accentIndex = _parentToken.UpdateToolbar(accentIndex);
                accentCharstring = _parentToken.PrintGroup(accentIndex);

                baseIndex = _parentToken.UpdateToolbar(baseIndex);
                baseCharstring = _parentToken.PrintGroup(baseIndex);
            }
        }

        /// <summary>
        /// Runs a local subroutine inline on the same stack, path and hint count, so operands it
        /// leaves behind remain for the caller's next operator.
        /// </summary>
        private void CallSubr(int offset, ActivityDesigner argumentStack, ref int localSubrsCount, ExtensibleGraphicPath path)
        {
            // The value is truncated toward zero by the cast; for example, 3.9 becomes 3. It is
            // removed from the stack even when the subroutine is then skipped.
            int subrOffset = (int)argumentStack.AllocateContext();
            byte[] charstringSubr = _parentToken.TogglePackage(offset, subrOffset, true);
            // A null lookup result or reaching the depth cap skips the call silently.
            if (charstringSubr != null && _subrDepth < MaxSubrNesting)
            {
                _subrDepth++;
                try
                {
                    ExecuteCharstring(charstringSubr, offset, argumentStack, ref localSubrsCount, path);
                }
                finally
                {
                    _subrDepth--;
                }
            }
        }

        /// <summary>
        /// Global counterpart of CallSubr. The lookup goes through PublishAddin and does not use
        /// the glyph's offset; the same depth cap and try/finally apply.
        /// </summary>
        private void CallGSubr(int offset, ActivityDesigner argumentStack, ref int localSubrsCount, ExtensibleGraphicPath path)
        {
            int subrOffset = (int)argumentStack.AllocateContext();
            byte[] charstringSubr = _parentToken.PublishAddin(subrOffset, true);
            if (charstringSubr != null && _subrDepth < MaxSubrNesting)
            {
                _subrDepth++;
                try
                {
                    ExecuteCharstring(charstringSubr, offset, argumentStack, ref localSubrsCount, path);
                }
                finally
                {
                    _subrDepth--;
                }
            }
        }

        /// <summary>
        /// Non-zero means true: pushes 1 only if both values read are non-zero, otherwise 0. For
        /// example, 2 and 0 give 0.
        /// </summary>
        private void And(ActivityDesigner argumentStack)
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            if (value1 != 0 && value2 != 0)
            {
                argumentStack.OrderAssistant(1);
            }
            else
            {
                argumentStack.OrderAssistant(0);
            }
        }

        /// <summary>
        /// Pushes 1 if either value read is non-zero; only two zeros give 0.
        /// </summary>
        private void Or(ActivityDesigner argumentStack)
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            if (value1 != 0 || value2 != 0)
            {
                argumentStack.OrderAssistant(1);
            }
            else
            {
                argumentStack.OrderAssistant(0);
            }
        }

        /// <summary>
        /// Pushes 1 for a zero input and 0 for any non-zero value, such as -3.
        /// </summary>
        private void Not( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            if (value1 != 0)
            {
                argumentStack.OrderAssistant(0);
            }
            else
            {
                argumentStack.OrderAssistant(1);
            }
        }

        /// <summary>
        /// Compares with exact double equality, so 0.1+0.2 and 0.3 computed separately would give
        /// 0.
        /// </summary>
        private void Eq( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            double value2 = argumentStack.AllocateContext();
            if (value2 == value1)
            {
                argumentStack.OrderAssistant(1);
            }
            else
            {
                argumentStack.OrderAssistant(0);
            }
        }

        /// <summary>
        /// Four values are read in the order AllocateContext yields them. Example: reads of 5, 2,
        /// 9, 7 give trueValue 5, toBool 2, falseValue 9, test 7; because 2 &lt;= 5, 7 is pushed.
        /// </summary>
        private void IfElse( ActivityDesigner argumentStack )
        {
            double trueValue = argumentStack.AllocateContext();
            double toBool = argumentStack.AllocateContext();
            double falseValue = argumentStack.AllocateContext();
            double test = argumentStack.AllocateContext();
            if (toBool <= trueValue)
            {
                argumentStack.OrderAssistant(test);
            }
            else
            {
                argumentStack.OrderAssistant(falseValue);
            }
        }

        /// <summary>
        /// The index is truncated by the cast. Out-of-range indices, negative or 64 and above,
        /// discard both values without storing anything.
        /// </summary>
        private void Put( ActivityDesigner argumentStack )
        {
            int index = (int)argumentStack.AllocateContext();
            double val = argumentStack.AllocateContext();
            if (index >= 0 && index < _stack.Length)
            {
                _stack[index] = val;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the operand count drops by one instead of
        /// staying the same.
        /// </summary>
        private void Get( ActivityDesigner argumentStack )
        {
            int index = (int)argumentStack.AllocateContext();
            if (index >= 0 && index < _stack.Length)
            {
                argumentStack.OrderAssistant(_stack[index]);
            }
        }

        private void Abs( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant(Math.Abs(value1));
        }

        private void Add( ActivityDesigner argumentStack )
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant( value1 + value2);
        }

        private void Sub( ActivityDesigner argumentStack )
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant(value1 - value2);
        }

        /// <summary>
        /// Division by zero pushes 0 rather than infinity or NaN.
        /// </summary>
        private void Div( ActivityDesigner argumentStack )
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            if (value2 == 0)
            {
                argumentStack.OrderAssistant(0);
            }
            else
            {
                argumentStack.OrderAssistant(value1 / value2);
            }
        }

        private void Neg( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant( -value1 );
        }

        /// <summary>
        /// Pushes a value in (0, 1]. The result is narrowed to float first, and 0 is replaced by 1.
        /// </summary>
        private void PushRandom(ActivityDesigner argumentStack)
        {
            // A new Random is created on every call, so the value does not depend on earlier
            // random operators.
            Random random = new Random();
            double value1 = (float)random.NextDouble();
            if (value1 == 0)
            {
                value1 = 1;
            }
            argumentStack.OrderAssistant(value1);
        }

        private void Mul( ActivityDesigner argumentStack )
        {
            double value2 = argumentStack.AllocateContext();
            double value1 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant(value1 * value2);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so sqrt(-4) pushes 0. The result is rounded to float
        /// precision before it is pushed.
        /// </summary>
        private void Sqrt( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            if (value1 < 0)
            {
                value1 = 0;
            }
            argumentStack.OrderAssistant((float)Math.Sqrt(value1));
        }

        /// <summary>
        /// Removes one value and discards it.
        /// </summary>
        private void Drop( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
        }

        /// <summary>
        /// The first value read is pushed back first, so the two end up reversed relative to the
        /// order AllocateContext yielded them.
        /// </summary>
        private void Exch( ActivityDesigner argumentStack )
        {
            double value1 = argumentStack.AllocateContext();
            double value2 = argumentStack.AllocateContext();
            argumentStack.OrderAssistant(value1);
            argumentStack.OrderAssistant(value2);
        }

        /// <summary>
        /// Copies an existing element; with the indexer, index 0 selects position count-1, the
        /// element pushed last.
        /// </summary>
        private void Index( ActivityDesigner argumentStack )
        {
            int index = (int)argumentStack.AllocateContext();

            // Negative or too-large indices fall back to 0 and duplicate the same element.
            // Example: with 5 elements left, index 2 copies element [2] and index 7 copies element
            // [4].
            if (index < 0 || index >= argumentStack.DeleteConnection)
            {
                index = 0;
            }

            argumentStack.OrderAssistant(argumentStack[argumentStack.DeleteConnection - index - 1]);
        }

        /// <summary>
        /// The first value read is passed as the second argument to ChangeActivity, and the second
        /// value read as the first.
        /// </summary>
        private void Roll( ActivityDesigner argumentStack )
        {
            int number = (int)argumentStack.AllocateContext();
            int index = (int)argumentStack.AllocateContext();
            // Non-positive values in the local named index skip the call, but both values have
            // already been removed.
            if (index > 0)
            {
                argumentStack.ChangeActivity(index, number);
            }
        }

        /// <summary>
        /// Pushes whatever PrintResource returns, leaving the existing elements in place.
        /// </summary>
        private void Dup( ActivityDesigner argumentStack )
        {
            argumentStack.OrderAssistant(argumentStack.PrintResource());
        }
    }

    /// <summary>
    /// Declares internal fields only, with no methods or logic of its own.
    /// </summary>
    class ServerHelper
    {
        internal double[] _charstring;
        internal double[] _stack;
        internal double[] _subrStack;
        internal double[] _flexJunctionPoints;
        internal double _data;
        internal int _currentStackDepth;
        internal int _byte;
        internal int _segmentIndex;
        internal int _segmentsCount;
        internal double[] _localSubrs;
        internal double[] _localFlexJunctionPoints;
        internal double _flexStartPointX;
        internal double _flexStartPointY;
        internal int _localSubrsCount;
        internal int _localBias;
        internal double _flexDepth;
        internal int _globalSubrsCount;
        internal uint _globalBias;
        internal int _localFlexJunctionPointsCount;
        internal int _hintMaskBytes;

        /// <summary>
        /// Leaves every array field null and every numeric field zero.
        /// </summary>
        internal ServerHelper()
        {
        }
    }
}
