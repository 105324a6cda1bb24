/*
 * Turns a character code into glyph outline data by interpreting the byte program that
 * MethodResolver returns for it, in the Type 1 charstring style. Operand bytes are decoded into
 * numbers on a PageStack, and operator bytes dispatch to handler methods that read those numbers
 * and draw into an ExtensibleGraphicPath. ExtractDisk resets the per-glyph state, runs BuildLine,
 * scales the path by the reciprocal of the resolver's CloseActivator and stores the result in a
 * GlyphDefinition. Subroutine operators re-enter BuildLine recursively on the same stacks and
 * path, guarded by the _subrs set and the _subrDepth counter. Flex points are buffered in
 * _flexPoints and emitted as two curves when ReduceRegistry ends a group that holds seven points.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Represents a PDF Type 1 font handler.
    /// </summary>
    internal class DockingPaneToken
    {
        /// <summary>
        /// Subroutine numbers currently being run through ClearLine. An entry is added before the
        /// nested BuildLine and removed after it, so a subroutine reached again while it is still
        /// running is skipped instead of recursing without end. ExtractDisk clears it for each
        /// glyph.
        /// </summary>
        private Dictionary<int, int> _subrs;
        /// <summary>
        /// Nesting counter for JoinConfig. It is incremented on entry, and once the incremented
        /// value reaches 8, JoinConfig returns without running either charstring. ExtractDisk sets
        /// it back to 0 for each glyph.
        /// </summary>
        private int _subrDepth;

        private byte[] _result;
        private MethodResolver _resolver;

        /// <summary>
        /// Sixty-four value slots written by ClonePath and read by UpdateOptions. Both ignore
        /// indices outside 0..63. ExtractDisk does not clear these slots, so values carry over from
        /// one glyph to the next.
        /// </summary>
        private double[] _tempStore;

        /// <summary>
        /// While true, the move handlers AllocateTemplate, RemoveQueue and RegisterMethod store
        /// their point in _flexPoints instead of calling path.RemoveQueue. ReduceRegistry case 1
        /// sets it, and case 0 and ExtractDisk clear it.
        /// </summary>
        private bool _flexGroup;
        /// <summary>
        /// Seven slots filled at _flexCurrIndx by the move handlers. ReduceRegistry case 0 reads
        /// all seven only when _flexCurrIndx has reached 7.
        /// </summary>
        private PdfPoint[] _flexPoints;
        /// <summary>
        /// Slot index for the next flex point. Only ReduceRegistry case 2 advances it, so several
        /// moves made before the next advance overwrite the same slot.
        /// </summary>
        private int _flexCurrIndx;

        /// <summary>
        /// The resolver supplies every byte program this class runs (OpenActivator for glyphs,
        /// DeployView and JoinMenu for subroutines) and the CloseActivator scale divisor.
        /// </summary>
        internal DockingPaneToken(MethodResolver resolver)
        {
            _resolver = resolver;
            _result = new byte[32];
            _tempStore = new double[64];

            _flexPoints = new PdfPoint[7];

            _subrs = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns a GlyphDefinition with nothing added to InsertForm when charCode is above 255 or
        /// the resolver has no program for it. Otherwise the path is filled by interpretation,
        /// scaled and added as one entry.
        /// </summary>
        internal GlyphDefinition ExtractDisk(int charCode, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Codes above 255 are never looked up. Negative codes pass this test and reach
            // OpenActivator.
            if (charCode <= 255)
            {
                byte[] charString = _resolver.OpenActivator(charCode);

                if (charString != null)
                {
                    // Resets the subroutine and flex bookkeeping, so an unfinished flex group or
                    // subroutine entry from an earlier glyph cannot affect this one.
                    _subrs.Clear();
                    _subrDepth = 0;
                    _flexGroup = false;
                    _flexCurrIndx = 0;

                    path.ExtractReference();

                    // stack holds the operands. callStack carries values from ReduceRegistry
                    // (cases 0 and 3) to ProcessServer, which moves them back onto stack.
                    PageStack stack = new PageStack();
                    PageStack callStack = new PageStack();

                    BuildLine(charString, 0, stack, callStack, path, _subrs);

                    // A pure scale matrix. With a CloseActivator of 1000 both axes are multiplied
                    // by 0.001, so a point at (500, 700) ends at (0.5, 0.7). Because 1d forces
                    // double division, a CloseActivator of 0 yields an infinite factor rather than
                    // an exception.
                    PdfMatrix matrix = new PdfMatrix(1d / _resolver.CloseActivator, 0, 0, 1d / _resolver.CloseActivator, 0, 0);
                    path.ExtractDisk(matrix);

                    glyph.InsertForm.Add(path.LoadWindow());
                }
            }

            return glyph;
        }

        /// <summary>
        /// Decodes bytes from index 0 of charString, whatever position is; position is only
        /// forwarded to ClearLine and from there to nested runs. Numbers are added to stack, and
        /// operator bytes call the handlers below, which share stack, callStack, path and subrs
        /// with any nested run.
        /// </summary>
        private void BuildLine(byte[] charString, int position, PageStack stack, PageStack callStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            bool firstOperation = true;

            int byteValue = 0;

            double number = 0;


            for (int i = 0; i < charString.Length; i++)
            {
                byteValue = charString[i];

                // Single-byte operand: the value is the byte minus 139, so 139 gives 0, 32 gives
                // -107 and 246 gives 107.
                if (byteValue >= 32 && byteValue <= 246)
                {
                    number = byteValue - 139;
                    stack.QuoteForm(number);
                }
                else
                {
                    if (byteValue >= 247 && byteValue <= 250)
                    {
                        // Two-byte positive operand: (b0 - 247) * 256 + b1 + 108. For example
                        // 247,0 gives 108 and 250,255 gives 3*256 + 255 + 108 = 1131. If the
                        // second byte is missing, the stack is passed to BuildLine and this
                        // program stops.
                        if ((i + 1) < charString.Length)
                        {
                            int byteValue1 = charString[i + 1];

                            number = (byteValue - 247) * 256 + byteValue1 + 108;
                            stack.QuoteForm(number);
                            i++;
                        }
                        else
                        {
                            stack.BuildLine();
                            return;
                        }
                    }
                    else
                    {
                        if (byteValue >= 251 && byteValue <= 254)
                        {
                            if ((i + 1) < charString.Length)
                            {
                                int byteValue1 = charString[i + 1];

                                // Two-byte negative operand, mirroring the positive range: 251,0
                                // gives -108 and 254,255 gives -1131.
                                number = -(byteValue - 251) * 256 - byteValue1 - 108;
                                stack.QuoteForm(number);
                                i++;
                            }
                            else
                            {
                                stack.BuildLine();

                                return;
                            }
                        }
                        else
                        {
                            // Bytes 0 to 31 and 255 remain. The codes listed with a bare break are
                            // accepted and do nothing, and 0 matches no case at all.
                            switch (byteValue)
                            {
                                case 2:
                                    break;
                                case 15:
                                    break;

                                case 16:
                                    break;

                                case 17:
                                    break;

                                case 19:
                                    break;

                                case 20:
                                    break;

                                case 23:
                                    break;

                                case 24:
                                    break;

                                case 25:
                                    break;

                                case 26:
                                    break;

                                case 27:
                                    break;

                                case 29:
                                    break;

                                case 255:

                                    // Four-byte big-endian integer. For example 0,0,1,0 gives 256,
                                    // and a first byte of 128 or more sets bit 31, so the int is
                                    // negative. If fewer than four bytes follow, BuildLine is
                                    // called and the loop moves on to the next byte without
                                    // skipping any.
                                    if ((i + 4) < charString.Length)
                                    {
                                        number = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                                    }
                                    else
                                    {
                                        stack.BuildLine();
                                        continue;
                                    }

                                    stack.QuoteForm(number);
                                    i += 4;

                                    break;
                                case 28:

                                    if ((i + 2) < charString.Length)
                                    {
                                        // Two-byte operand read as a signed 16-bit value through
                                        // the short cast. For example 255,254 forms 65534, which
                                        // becomes -2.
                                        number = (short)((charString[i + 1] << 8) + charString[i + 2]);
                                        stack.QuoteForm(number);

                                        i += 2;
                                    }
                                    else
                                    {
                                        stack.BuildLine();
                                        continue;
                                    }

                                    break;
                                // Byte 1, and byte 18 further down, both go to AttachNetwork.
                                case 1:
                                    AttachNetwork(stack);
                                    break;
                                case 3:
                                    ProcessMemory(stack);
                                    break;
                                case 4:
                                    RegisterMethod(stack, path, ref firstOperation);
                                    break;
                                case 5:
                                    DisableMethod(stack, path);
                                    break;
                                case 6:
                                    SplitTeltanex(stack, path);
                                    break;
                                case 7:
                                    FreeForm(stack, path);
                                    break;
                                case 8:
                                    LoadBuilder(stack, path);
                                    break;
                                case 9:
                                    SelectStub(stack, path);
                                    break;
                                case 10:
                                    // Subroutine call. The subroutine's bytes run in a nested
                                    // BuildLine on the same stack and path before this loop
                                    // continues.
                                    ClearLine(position, stack, callStack, path, subrs);
                                    break;
                                case 11:
                                    OrderReference();
                                    break;
                                case 12:

                                    // Two-byte operator: the following byte selects the handler.
                                    // i++ skips that byte even when it matches no case. If the
                                    // second byte is missing, only BuildLine runs.
                                    if ((i + 1) < charString.Length)
                                    {
                                        switch (charString[i + 1])
                                        {
                                            case 1:
                                                ExtractReference(stack);
                                                break;

                                            case 2:
                                                SelectPage(stack);
                                                break;
                                            case 6:
                                                // Runs two charstrings obtained from JoinMenu around
                                                // a path.LoadMenu call.
                                                JoinConfig(stack, callStack, path, subrs);
                                                break;
                                            case 7:
                                                LoadMenu(stack, path);
                                                break;
                                            case 12:
                                                ExitDirectory(stack);
                                                break;
                                            case 16:
                                                // Flex control and the value exchange with
                                                // callStack. 12 17 (ProcessServer) reads what 12 16
                                                // left on callStack.
                                                ReduceRegistry(stack, callStack, path);
                                                break;
                                            case 17:
                                                ProcessServer(stack, callStack);
                                                break;
                                            case 33:
                                                ClearMenuItem(stack, path);
                                                break;
                                        }

                                        i++;
                                    }
                                    else
                                    {
                                        stack.BuildLine();
                                    }

                                    break;
                                case 13:
                                    ExitToolbox(stack, path);
                                    break;
                                case 14:
                                    RegisterDisk(stack, path);
                                    break;
                                case 18:
                                    AttachNetwork(stack);
                                    break;
                                case 21:
                                    AllocateTemplate(stack, path, ref firstOperation);
                                    break;
                                case 22:
                                    RemoveQueue(stack, path, ref firstOperation);
                                    break;
                                case 30:
                                    ShowReference(stack, path);
                                    break;
                                case 31:
                                    ClearEmulator(stack, path);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes two operands and hands the stack to BuildLine. Nothing is drawn.
        /// </summary>
        private void AttachNetwork(PageStack stack)
        {
            double dyb = stack.FreeAssistant();
            double dxb = stack.FreeAssistant();
            stack.BuildLine();
        }
        /// <summary>
        /// Takes six operands and hands the stack to BuildLine. Nothing is drawn.
        /// </summary>
        private void SelectPage(PageStack stack)
        {
            double d3 = stack.FreeAssistant();
            double d2 = stack.FreeAssistant();
            double d1 = stack.FreeAssistant();
            double d0 = stack.FreeAssistant();
            double dxa = stack.FreeAssistant();
            double dya = stack.FreeAssistant();
            stack.BuildLine();
        }
        /// <summary>
        /// Takes two operands and hands the stack to BuildLine. PrintIcon and PublishTreeNode call
        /// it as well.
        /// </summary>
        private void ProcessMemory(PageStack stack)
        {
            stack.FreeAssistant();
            double dya = stack.FreeAssistant();
            stack.BuildLine();
        }
        /// <summary>
        /// Takes six operands and hands the stack to BuildLine. Nothing is drawn.
        /// </summary>
        private void ExtractReference(PageStack stack)
        {
            double dya = stack.FreeAssistant();
            double dxa = stack.FreeAssistant();
            stack.FreeAssistant();
            double dy5 = stack.FreeAssistant();
            double dx5 = stack.FreeAssistant();
            double dy4 = stack.FreeAssistant();
            stack.BuildLine();
        }
        /// <summary>
        /// When the stack is not empty, ProcessMemory takes two values first. The return value is
        /// the number of groups of eight in numHints, rounding up with integer division: 8 gives (7
        /// / 8) + 1 = 1, 9 gives 2, and 0 or less gives 0. Neither ref argument is changed.
        /// </summary>
        private int PrintIcon(PageStack stack, ref int numHints, ref bool firstOp)
        {
            int explicitStemOpCount = 0;
            if (stack.UpdateReference > 0)
            {
                ProcessMemory(stack);
            }
            if (numHints > 0)
            {
                explicitStemOpCount = (numHints - 1) / 8 + 1;
            }
            stack.BuildLine();
            return explicitStemOpCount;
        }
        /// <summary>
        /// Computes the same count as PrintIcon and has the same effect on the stack.
        /// </summary>
        private int PublishTreeNode(PageStack stack, ref int numHints, ref bool firstOp)
        {
            int explicitStemOpCount = 0;
            if (stack.UpdateReference > 0)
            {
                ProcessMemory(stack);
            }
            if (numHints > 0)
            {
                explicitStemOpCount = (numHints - 1) / 8 + 1;
            }
            stack.BuildLine();
            return explicitStemOpCount;
        }
        /// <summary>
        /// Takes two operands and hands the stack to BuildLine. The path is not touched.
        /// </summary>
        private void ClearMenuItem(PageStack stack, ExtensibleGraphicPath path)
        {
            double y = stack.FreeAssistant();
            double x = stack.FreeAssistant();
            stack.BuildLine();
        }
        /// <summary>
        /// The first value read goes into x and the second into y. Only y reaches path.ExitToolbox,
        /// as its first argument, with 0 as the second.
        /// </summary>
        private void ExitToolbox(PageStack stack, ExtensibleGraphicPath path)
        {
            double x = stack.FreeAssistant();
            double y = stack.FreeAssistant();
            path.ExitToolbox(y, 0);
            stack.BuildLine();
        }
        /// <summary>
        /// Takes four values. Only the last two read (x0, y0) go to path.ExitToolbox.
        /// </summary>
        private void LoadMenu(PageStack stack, ExtensibleGraphicPath path)
        {
            double y1 = stack.FreeAssistant();
            double x1 = stack.FreeAssistant();
            double y0 = stack.FreeAssistant();
            double x0 = stack.FreeAssistant();
            path.ExitToolbox(x0, y0);
            stack.BuildLine();
        }
        /// <summary>
        /// Takes two values, y first. Inside a flex group with a slot index in 0..6, they are
        /// stored as a point. Otherwise, including once the index has reached 7, they go straight
        /// to path.RemoveQueue.
        /// </summary>
        private void AllocateTemplate(PageStack stack, ExtensibleGraphicPath path, ref bool firstOp)
        {
            double y = stack.FreeAssistant();
            double x = stack.FreeAssistant();
            if (_flexGroup && _flexCurrIndx >= 0 && _flexCurrIndx < 7)
            {
                _flexPoints[_flexCurrIndx] = new PdfPoint();
                _flexPoints[_flexCurrIndx].X = x;
                _flexPoints[_flexCurrIndx].Y = y;
            }
            else
            {
                path.RemoveQueue(x, y);
            }
            stack.BuildLine();
        }
        /// <summary>
        /// Takes one value. In a flex slot it becomes X, cast through float, with Y set to 0.
        /// Outside a group it goes to path.RemoveQueue as (dy, 0).
        /// </summary>
        private void RemoveQueue(PageStack stack, ExtensibleGraphicPath path, ref bool firstOp)
        {
            double dy = stack.FreeAssistant();
            if (_flexGroup && _flexCurrIndx >= 0 && _flexCurrIndx < 7)
            {
                _flexPoints[_flexCurrIndx] = new PdfPoint();
                _flexPoints[_flexCurrIndx].X = (float)dy;
                _flexPoints[_flexCurrIndx].Y = 0;
            }
            else
            {
                path.RemoveQueue(dy, 0);
            }
            stack.BuildLine();
        }
        /// <summary>
        /// Takes one value, which becomes Y with X set to 0, either in the flex slot or in
        /// path.RemoveQueue(0, dx).
        /// </summary>
        private void RegisterMethod(PageStack stack, ExtensibleGraphicPath path, ref bool firstOp)
        {
            double dx = stack.FreeAssistant();

            if (_flexGroup && _flexCurrIndx >= 0 && _flexCurrIndx < 7)
            {
                _flexPoints[_flexCurrIndx] = new PdfPoint();
                _flexPoints[_flexCurrIndx].X = 0;
                _flexPoints[_flexCurrIndx].Y = dx;
            }
            else
            {
                path.RemoveQueue(0, dx);
            }
            stack.BuildLine();
        }
        /// <summary>
        /// Takes two values, y read first, and passes them to path.DisableMethod as (x, y).
        /// </summary>
        private void DisableMethod(PageStack stack, ExtensibleGraphicPath path)
        {
            double y = stack.FreeAssistant();
            double x = stack.FreeAssistant();

            path.DisableMethod(x, y);
            stack.BuildLine();
        }
        /// <summary>
        /// Takes one value, which goes to path.DisableMethod as the first argument with 0 as the
        /// second.
        /// </summary>
        private void SplitTeltanex(PageStack stack, ExtensibleGraphicPath path)
        {
            double dy = stack.FreeAssistant();
            path.DisableMethod(dy, 0);
            stack.BuildLine();
        }
        /// <summary>
        /// Takes one value, which goes to path.DisableMethod as the second argument with 0 as the
        /// first.
        /// </summary>
        private void FreeForm(PageStack stack, ExtensibleGraphicPath path)
        {
            double dx = stack.FreeAssistant();
            path.DisableMethod(0, dx);
        }
        /// <summary>
        /// The six values are read last-named first (dy3 down to dx1) and passed to path.QuoteGroup
        /// in dx1..dy3 order.
        /// </summary>
        private void LoadBuilder(PageStack stack, ExtensibleGraphicPath path)
        {
            double dy3 = stack.FreeAssistant();
            double dx3 = stack.FreeAssistant();
            double dy2 = stack.FreeAssistant();
            double dx2 = stack.FreeAssistant();
            double dy1 = stack.FreeAssistant();
            double dx1 = stack.FreeAssistant();
            path.QuoteGroup(dx1, dy1, dx2, dy2, dx3, dy3);
            stack.BuildLine();
        }
        /// <summary>
        /// Reads values with ExtractDisk: one six-value curve per pass while at least eight remain,
        /// then one two-value DisableMethod. For example, 8 values give one curve and one line.
        /// With 10 values, one curve leaves 4, the line takes 2, and BuildLine receives the
        /// remaining 2.
        /// </summary>
        private void QuoteGroup(PageStack stack, ExtensibleGraphicPath path)
        {
            double dy;
            double dx;

            while (stack.UpdateReference >= 8)
            {
                double dx1 = stack.ExtractDisk();
                double dy1 = stack.ExtractDisk();

                double dx2 = stack.ExtractDisk();
                double dy2 = stack.ExtractDisk();

                double dx3 = stack.ExtractDisk();
                double dy3 = stack.ExtractDisk();

                path.QuoteGroup(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            dx = stack.ExtractDisk();
            dy = stack.ExtractDisk();
            path.DisableMethod(dx, dy);
            stack.BuildLine();
        }
        /// <summary>
        /// The reverse arrangement of QuoteGroup: two-value DisableMethod calls while at least
        /// eight values remain, then a final six-value curve. For example, 10 values give lines at
        /// counts 10 and 8, which leaves 6 for the curve.
        /// </summary>
        private void ToggleTextFile(PageStack stack, ExtensibleGraphicPath path)
        {
            double dy2;
            double dx2;
            double dy1;
            double dx1;
            double dy0;
            double dx0;

            while (stack.UpdateReference >= 8)
            {
                double dx0_ = stack.ExtractDisk();
                double dy0_ = stack.ExtractDisk();
                path.DisableMethod(dx0_, dy0_);
            }

            dx0 = stack.ExtractDisk();
            dy0 = stack.ExtractDisk();

            dx1 = stack.ExtractDisk();
            dy1 = stack.ExtractDisk();

            dx2 = stack.ExtractDisk();
            dy2 = stack.ExtractDisk();
            path.QuoteGroup(dx0, dy0, dx1, dy1, dx2, dy2);
            stack.BuildLine();
        }
        /// <summary>
        /// An odd count means the first value is dxa, which applies to the first curve only and is
        /// reset to 0 afterwards. Each later group of four values makes one curve. For example, 5
        /// values give dxa plus one curve.
        /// </summary>
        private void LoadWindow(PageStack stack, ExtensibleGraphicPath path)
        {
            double dxa = 0;

            if (stack.UpdateReference % 2 == 1)
            {
                dxa = stack.ExtractDisk();
            }

            while (stack.UpdateReference >= 4)
            {
                double dyb = stack.ExtractDisk();
                double dyc = stack.ExtractDisk();
                double dxb = stack.ExtractDisk();
                double dxc = stack.ExtractDisk();

                path.QuoteGroup(dxa, dyb, dyc, dxb, 0, dxc);
                dxa = 0;
            }
            stack.BuildLine();
        }
        /// <summary>
        /// Same grouping as LoadWindow, except that the leading odd value becomes dya, which
        /// likewise applies to the first curve only.
        /// </summary>
        private void OrderStream(PageStack stack, ExtensibleGraphicPath path)
        {
            double dya = 0;
            if (stack.UpdateReference % 2 == 1)
            {
                dya = stack.ExtractDisk();
            }
            while (stack.UpdateReference >= 4)
            {
                double dxb = stack.ExtractDisk();
                double dyb = stack.ExtractDisk();
                double dyc = stack.ExtractDisk();
                double dxc = stack.ExtractDisk();

                path.QuoteGroup(dxb, dya, dyb, dyc, dxc, 0);
                dya = 0;
            }
            stack.BuildLine();
        }
        /// <summary>
        /// Takes four values with FreeAssistant and passes them to one curve in a different order,
        /// filling the first x and the last y with 0.
        /// </summary>
        private void ShowReference(PageStack stack, ExtensibleGraphicPath path)
        {
            double dxa = stack.FreeAssistant();
            double dy1 = stack.FreeAssistant();
            double dx2 = stack.FreeAssistant();
            double dy2 = stack.FreeAssistant();

            path.QuoteGroup(0, dy2, dx2, dy1, dxa, 0);
            stack.BuildLine();
        }
        /// <summary>
        /// Takes four values and rearranges them into one curve, with zeros in the second and fifth
        /// arguments.
        /// </summary>
        private void ClearEmulator(PageStack stack, ExtensibleGraphicPath path)
        {
            double dya = stack.FreeAssistant();
            double dx2 = stack.FreeAssistant();
            double dy2 = stack.FreeAssistant();
            double dyb = stack.FreeAssistant();

            path.QuoteGroup(dyb, 0, dy2, dx2, 0, dya);
            stack.BuildLine();
        }
        /// <summary>
        /// Reads twelve values with ExtractDisk, six per curve, and draws two curves in a row.
        /// </summary>
        private void CheckForm(PageStack stack, ExtensibleGraphicPath path)
        {
            double dx0;
            double dy0;
            double dx1;
            double dy1;
            double dx2;
            double dy2;

            dx0 = stack.ExtractDisk();
            dy0 = stack.ExtractDisk();
            dx1 = stack.ExtractDisk();
            dy1 = stack.ExtractDisk();
            dx2 = stack.ExtractDisk();
            dy2 = stack.ExtractDisk();
            path.QuoteGroup(dx0, dy0, dx1, dy1, dx2, dy2);
            dx0 = stack.ExtractDisk();
            dy0 = stack.ExtractDisk();
            dx1 = stack.ExtractDisk();
            dy1 = stack.ExtractDisk();
            dx2 = stack.ExtractDisk();
            dy2 = stack.ExtractDisk();
            path.QuoteGroup(dx0, dy0, dx1, dy1, dx2, dy2);
            stack.BuildLine();
        }
        /// <summary>
        /// Reads seven values into two curves. dy2 is the only vertical offset; every other y
        /// argument is 0.
        /// </summary>
        private void CloneRegistry(PageStack stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ExtractDisk();

            double dx2 = stack.ExtractDisk();
            double dy2 = stack.ExtractDisk();
            double dx3 = stack.ExtractDisk();

            double dx4 = stack.ExtractDisk();
            double dx5 = stack.ExtractDisk();
            double dx6 = stack.ExtractDisk();

            path.QuoteGroup(dx1, 0, dx2, dy2, dx3, 0);
            path.QuoteGroup(dx4, 0, dx5, 0, dx6, 0);
            stack.BuildLine();
        }
        /// <summary>
        /// Reads eleven values. The first ten form five point pairs, and their summed offsets
        /// decide where the eleventh goes. If |dx| &gt; |dy| it becomes the final x, otherwise the
        /// final y. For example, sums dx = 100 and dy = 20 make it the x offset, and a tie makes it
        /// the y offset.
        /// </summary>
        private void CheckGroup(PageStack stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ExtractDisk();
            double dy1 = stack.ExtractDisk();
            double dx2 = stack.ExtractDisk();
            double dy2 = stack.ExtractDisk();
            double dx3 = stack.ExtractDisk();
            double dy3 = stack.ExtractDisk();
            double dx4 = stack.ExtractDisk();
            double dy4 = stack.ExtractDisk();
            double dx5 = stack.ExtractDisk();
            double dy5 = stack.ExtractDisk();

            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;

            double d6 = stack.ExtractDisk();
            double dfinalx = 0;
            double dfinaly = 0;

            if (Math.Abs(dx) > Math.Abs(dy))
            {
                dfinalx = d6;
            }
            else
            {
                dfinaly = d6;
            }

            path.QuoteGroup(dx1, dy1, dx2, dy2, dx3, dy3);
            path.QuoteGroup(dx4, dy4, dx5, dy5, dfinalx, dfinaly);
            stack.BuildLine();
        }

        /// <summary>
        /// Reads nine values into two curves, with zeros filling the y arguments that are not read.
        /// </summary>
        private void TestContext(PageStack stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.ExtractDisk();
            double dy1 = stack.ExtractDisk();
            double dx2 = stack.ExtractDisk();
            double dy2 = stack.ExtractDisk();
            double dx3 = stack.ExtractDisk();
            double dx4 = stack.ExtractDisk();
            double dy4 = stack.ExtractDisk();
            double dx5 = stack.ExtractDisk();
            double dy5 = stack.ExtractDisk();
            path.QuoteGroup(dx1, dy1, dx2, dy2, dx3, 0);
            path.QuoteGroup(dx4, 0, dy4, dx5, dy5, 0);

            stack.BuildLine();
        }
        /// <summary>
        /// Byte 9 calls path.CleanAspect and leaves the stack as it is.
        /// </summary>
        private void SelectStub(PageStack stack, ExtensibleGraphicPath path)
        {
            path.CleanAspect();
        }
        /// <summary>
        /// Byte 14 calls path.CleanAspect and leaves the stack as it is.
        /// </summary>
        private void RegisterDisk(PageStack stack, ExtensibleGraphicPath path)
        {
            path.CleanAspect();
        }
        /// <summary>
        /// Nothing runs unless HideNetwork finds both charstrings. The other charstring runs first,
        /// then path.LoadMenu(v1, v0), then the subroutine charstring, all on the same stack and
        /// path.
        /// </summary>
        private void JoinConfig(PageStack stack, PageStack callStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            _subrDepth++;

            if (_subrDepth >= 8)
            {
                return;
            }

            byte[] subrCharString;
            byte[] otherSubrCharString;

            double dx1;
            double dy1;

            double dv1;
            double dv0;

            HideNetwork(stack, out subrCharString, out otherSubrCharString, out dv1, out dv0);

            if (subrCharString != null && otherSubrCharString != null)
            {
                BuildLine(otherSubrCharString, 0, stack, callStack, path, subrs);

                dx1 = dv1;
                dy1 = dv0;

                path.LoadMenu(dx1, dy1);
                BuildLine(subrCharString, 0, stack, callStack, path, subrs);
            }

            _subrDepth--;
        }
        /// <summary>
        /// Needs at least four values. Values beyond four are read with ExtractDisk and dropped,
        /// and the remaining four fill v1, v0 and the two JoinMenu numbers in that order. With
        /// fewer than four values, both charstrings stay null and v1 and v0 stay 0.
        /// </summary>
        private void HideNetwork(PageStack stack, out byte[] subrCharString, out byte[] otherSubrCharString, out double v1, out double v0)
        {
            int otherSubrNumber = 0;
            int numArgs = 0;

            v1 = v0 = 0;

            subrCharString = null;
            otherSubrCharString = null;

            if (stack.UpdateReference >= 4)
            {
                while (stack.UpdateReference >= 5)
                {
                    double x = stack.ExtractDisk();
                }

                v1 = stack.ExtractDisk();
                v0 = stack.ExtractDisk();

                otherSubrNumber = (int)stack.ExtractDisk();
                numArgs = (int)stack.ExtractDisk();

                otherSubrCharString = _resolver.JoinMenu(otherSubrNumber);
                subrCharString = _resolver.JoinMenu(numArgs);
            }
        }
        private void OrderReference()
        {
            //for rasterizing, we dont need this command.
        }
        /// <summary>
        /// Takes the subroutine number. A number already in subrs returns at once, so a cycle such
        /// as A calling B calling A skips the second A. The entry is removed after the nested run,
        /// including when DeployView returns null, so later calls to the same subroutine still
        /// work.
        /// </summary>
        private void ClearLine(int position, PageStack stack, PageStack callStack, ExtensibleGraphicPath path, Dictionary<int, int> subrs)
        {
            int subrNumber = (int)stack.FreeAssistant();

            if (subrs.ContainsKey(subrNumber))
            {
                return;
            }

            subrs[subrNumber] = subrNumber;

            byte[] subrCharStrings = _resolver.DeployView(subrNumber);

            if (subrCharStrings != null)
            {
                BuildLine(subrCharStrings, position, stack, callStack, path, subrs);
            }

            bool ok = subrs.Remove(subrNumber);
        }
        /// <summary>
        /// Takes two values: the case selector first, then a second value. Case 1 opens a flex
        /// group at slot 0. Case 2 advances the slot. Case 0 takes three more values, draws the
        /// flex when seven points were stored, closes the group and leaves fd and isEmpty on
        /// callStack. Case 3 leaves 3 on callStack. Points are stored before each advance, so a
        /// full group needs seven case-2 advances to reach index 7.
        /// </summary>
        private void ReduceRegistry(PageStack stack, PageStack callStack, ExtensibleGraphicPath path)
        {
            int otherSubrIndex = (int)stack.FreeAssistant();
            double index = stack.FreeAssistant();

            switch (otherSubrIndex)
            {
                case 0:

                    int fd = (int)stack.FreeAssistant();
                    int isEmpty = (int)stack.FreeAssistant();
                    double reserved = stack.FreeAssistant();

                    if (_flexCurrIndx == 7)
                    {
                        // Only point 1 is offset by point 0, so point 0's displacement is folded
                        // into the first control point. Every other stored point is passed as it
                        // stands.
                        double x0 = _flexPoints[0].X,
                           y0 = _flexPoints[0].Y,
                           x1 = x0 + _flexPoints[1].X,
                           y1 = y0 + _flexPoints[1].Y,
                           x2 = _flexPoints[2].X,
                           y2 = _flexPoints[2].Y,
                           x3 = _flexPoints[3].X,
                           y3 = _flexPoints[3].Y;

                        path.QuoteGroup(x1, y1, x2, y2, x3, y3);

                        x1 = _flexPoints[4].X;
                        y1 = _flexPoints[4].Y;
                        x2 = _flexPoints[5].X;
                        y2 = _flexPoints[5].Y;
                        x3 = _flexPoints[6].X;
                        y3 = _flexPoints[6].Y;
                        path.QuoteGroup(x1, y1, x2, y2, x3, y3);
                    }

                    _flexGroup = false;
                    _flexCurrIndx = 0;

                    callStack.QuoteForm(fd);
                    callStack.QuoteForm(isEmpty);

                    break;
                case 1:

                    _flexGroup = true;
                    _flexCurrIndx = 0;

                    break;
                case 2:

                    _flexCurrIndx++;

                    break;
                case 3:
                    callStack.QuoteForm(3);
                    break;
            }
        }
        /// <summary>
        /// Moves one value from callStack onto stack, or puts 0 there when callStack is empty.
        /// </summary>
        private void ProcessServer(PageStack stack, PageStack callStack)
        {
            if (callStack.UpdateReference > 0)
            {
                double z = callStack.FreeAssistant();

                stack.QuoteForm(z);
            }
            else
            {
                stack.QuoteForm(0);
            }
        }
        /// <summary>
        /// Logical AND: puts 1 on the stack when both values read are nonzero, otherwise 0.
        /// </summary>
        private void ClearServer(PageStack stack)
        {
            double x = stack.FreeAssistant();

            if (stack.FreeAssistant() != 0 && x != 0)
            {
                stack.QuoteForm(1);
            }
            else
            {
                stack.QuoteForm(0);
            }
        }
        /// <summary>
        /// Logical OR: puts 1 on the stack when either value read is nonzero, otherwise 0.
        /// </summary>
        private void ProcessActivator(PageStack stack)
        {
            double x = stack.FreeAssistant();

            if (stack.FreeAssistant() != 0 || x != 0)
            {
                stack.QuoteForm(1);
            }
            else
            {
                stack.QuoteForm(0);
            }
        }
        /// <summary>
        /// Logical NOT: a nonzero value gives 0 and zero gives 1.
        /// </summary>
        private void QuoteActivity(PageStack stack)
        {
            double a = stack.FreeAssistant();

            if (a != 0)
            {
                stack.QuoteForm(0);
            }
            else
            {
                stack.QuoteForm(1);
            }
        }
        /// <summary>
        /// Puts 1 on the stack when the two values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void CloseStore(PageStack stack)
        {
            double x = stack.FreeAssistant();

            double y = stack.FreeAssistant();

            if (y == x)
            {
                stack.QuoteForm(1);
            }
            else
            {
                stack.QuoteForm(0);
            }
        }
        /// <summary>
        /// Reads w1, w2, v1 and v2 in that order. If w2 &lt;= w1 it puts v2 on the stack, otherwise
        /// v1. For example, w1 = 5 and w2 = 3 select v2.
        /// </summary>
        private void PrintWindow(PageStack stack)
        {
            double w1 = stack.FreeAssistant();
            double w2 = stack.FreeAssistant();
            double v1 = stack.FreeAssistant();
            double v2 = stack.FreeAssistant();

            if (w2 <= w1)
            {
                stack.QuoteForm(v2);
            }
            else
            {
                stack.QuoteForm(v1);
            }
        }
        /// <summary>
        /// Reads the slot number first, then the value. An out-of-range slot discards the value.
        /// </summary>
        private void ClonePath(PageStack stack)
        {
            int tn = (int)stack.FreeAssistant();
            double x = stack.FreeAssistant();

            if (tn >= 0 && tn < _tempStore.Length)
            {
                _tempStore[tn] = x;
            }
        }
        /// <summary>
        /// An out-of-range slot puts nothing on the stack, so the stack ends up one value shorter.
        /// </summary>
        private void UpdateOptions(PageStack stack)
        {
            int tn = (int)stack.FreeAssistant();

            if (tn >= 0 && tn < _tempStore.Length)
            {
                stack.QuoteForm(_tempStore[tn]);
            }
        }
        private void DisableDockingPane(PageStack stack)
        {
            double x = stack.FreeAssistant();
            stack.QuoteForm(Math.Abs(x));
        }
        private void SplitDrive(PageStack stack)
        {
            double x = stack.FreeAssistant();
            double y = stack.FreeAssistant();

            stack.QuoteForm(y + x);
        }
        /// <summary>
        /// Reads y first, then x, and computes x - y. For example, y = 3 and x = 10 give 7.
        /// </summary>
        private void CloseOptions(PageStack stack)
        {
            double y = stack.FreeAssistant();
            double x = stack.FreeAssistant();
            stack.QuoteForm(x - y);
        }
        /// <summary>
        /// A zero divisor gives 0 instead of an infinite or NaN result.
        /// </summary>
        private void ExitDirectory(PageStack stack)
        {
            double den = stack.FreeAssistant();
            double num = stack.FreeAssistant();

            if (den == 0)
            {
                stack.QuoteForm(0);
            }
            else
            {
                stack.QuoteForm(num / den);
            }
        }
        private void AttachIcon(PageStack stack)
        {
            double y = stack.FreeAssistant();

            stack.QuoteForm(-y);
        }
        /// <summary>
        /// A new Random is created on each call. NextDouble's 0 is replaced by 1, and the cast to
        /// float can round values just below 1 up to 1, so the value put on the stack lies in (0,
        /// 1].
        /// </summary>
        private void BuildToolbar(PageStack stack)
        {
            double random = (float)new Random().NextDouble();

            if (random == 0)
            {
                random = 1;
            }

            stack.QuoteForm(random);
        }
        private void SelectDomain(PageStack stack)
        {
            double y = stack.FreeAssistant();
            double x = stack.FreeAssistant();

            stack.QuoteForm(x * y);
        }
        /// <summary>
        /// Negative inputs are clamped to 0 before the square root, so -4 gives 0. The result is
        /// narrowed to float.
        /// </summary>
        private void ProcessDrive(PageStack stack)
        {
            double x = stack.FreeAssistant();

            if (x < 0)
            {
                x = 0;
            }

            stack.QuoteForm((float)Math.Sqrt(x));
        }
        /// <summary>
        /// Discards one value.
        /// </summary>
        private void SearchDialog(PageStack stack)
        {
            double x = stack.FreeAssistant();
        }
        /// <summary>
        /// Reads two values and puts them back in the order they were read.
        /// </summary>
        private void DisableFunction(PageStack stack)
        {
            double val1 = stack.FreeAssistant();
            double val2 = stack.FreeAssistant();
            stack.QuoteForm(val1);
            stack.QuoteForm(val2);
        }
        /// <summary>
        /// An index outside 0..count-1 falls back to 0. The value at stack[count - i - 1] is added
        /// to the stack; for example, count 5 and i = 1 read stack[3].
        /// </summary>
        private void ReplaceClient(PageStack stack)
        {
            int i = (int)stack.FreeAssistant();

            if (i < 0 || i >= stack.UpdateReference)
            {
                i = 0;
            }

            stack.QuoteForm(stack[stack.UpdateReference - i - 1]);
        }
        /// <summary>
        /// Reads N first, then J. stack.SelectPage(J, N) is called only when J is positive;
        /// otherwise both values are simply consumed.
        /// </summary>
        private void ProcessStub(PageStack stack)
        {
            int N = (int)stack.FreeAssistant();
            int J = (int)stack.FreeAssistant();

            if (J > 0)
            {
                stack.SelectPage(J, N);
            }
        }
        private void RegisterProject(PageStack stack)
        {
            // Puts the value returned by stack.CleanAspect back onto the same stack.
            stack.QuoteForm(stack.CleanAspect());
        }
    }
}
