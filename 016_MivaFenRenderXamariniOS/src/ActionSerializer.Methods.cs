/*
 * Decodes CFF Type 2 charstring bytecode for one glyph and replays its drawing operators onto an
 * ExtensibleGraphicPath. ResolveServer looks up the glyph's charstring in the StreamList given to
 * the constructor, interprets it, then applies the font matrix and adds the finished path to a
 * GlyphDefinition. EditAspect wraps InterpretCharString with a depth guard, so subroutine calls
 * (operators 10 and 29) and the two glyphs drawn by endchar (14) recurse through the same stack,
 * hint count and path. Numbers are pushed onto a FileLayout operand stack, and each operator
 * handler consumes them and clears the stack where the operator requires.
 */
using MivaFen.Rendering.Core.Fonts;
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionSerializer
	{
        private byte[] nodeInitialized;
        /// <summary>
        /// Source of charstrings, subroutines, glyph-id mapping and font matrices. Set once by the
        /// constructor and shared by every glyph this instance resolves.
        /// </summary>
        private StreamList nextData;
        /// <summary>
        /// 64 slots for the put and get operators (escape 20 and 21). This is a field, so stored
        /// values outlive a single charstring: nested subroutines and later glyphs on the same
        /// instance see them.
        /// </summary>
        private double[] childId;
        /// <summary>
        /// Current recursion level of EditAspect, incremented on entry and decremented in a finally
        /// block, so it returns to its prior value even when interpretation throws.
        /// </summary>
        private int nestingDepth;

        /// <summary>
        /// EditAspect refuses to run only when nestingDepth is already above this value. Depths 0
        /// through 10 still enter, so the top-level charstring plus ten nested levels are
        /// interpreted, and an eleventh nested call is silently skipped.
        /// </summary>
        private const int MaxNestingDepth = 10;

        internal ActionSerializer(StreamList nodeInitialized)
        {
            nextData = nodeInitialized;
            this.nodeInitialized = new byte[32];
            childId = new double[64];
        }

        /// <summary>
        /// Builds the outline for glyph nodeInitialized onto the given path and returns a
        /// GlyphDefinition holding it. When the id is remapped and maps to 0, or when an unmapped
        /// id is at or beyond FreeNode, the returned definition is empty.
        /// </summary>
        internal GlyphDefinition ResolveServer(int nodeInitialized, ExtensibleGraphicPath nextData)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            // Two cases: when lockSet differs from 65535 and a DisposeImage table exists, nonzero
            // ids go through EditAspect first; otherwise the raw id is only range-checked against
            // FreeNode.
            if (this.nextData.CopySymbol.lockSet != 65535u && this.nextData.DisposeImage.childId != null)
            {
                // Id 0 skips the lookup entirely, so it is never rejected on this branch.
                if (nodeInitialized != 0)
                {
                    nodeInitialized = this.nextData.DisposeImage.EditAspect((ushort)nodeInitialized);
                    if (nodeInitialized == 0)
                    {
                        return glyph;
                    }
                }
            }
            else if (nodeInitialized >= this.nextData.FreeNode)
            {
                return glyph;
            }

            // A null charstring skips interpretation, and the glyph comes back with nothing added
            // to NavigateProcess.
            byte[] charString = this.nextData.UncheckEmulator(nodeInitialized);
            if (charString != null)
            {
                // fontIndex picks the local subroutine set that SortContext (operator 10) passes
                // to ProcessPane.
                int fontIndex = this.nextData.RebuildGroup(nodeInitialized);
                // Counts stem hints across the whole charstring, including its subroutines,
                // because it is passed by ref down every nested call. The hintmask and cntrmask
                // operators need it to know how many mask bytes follow.
                int hintCount = 0;
                FileLayout stack = new FileLayout();

                // Called on the path before any operator runs, so every drawing call from the
                // interpreter lands after it.
                nextData.CloseMenuItem();

                try
                {
                    // Interpretation starts at nesting depth 0 for each glyph. The operand stack
                    // is a fresh FileLayout, so nothing carries over from a previous glyph's
                    // operands.
                    EditAspect(charString, fontIndex, stack, ref hintCount, nextData);

                    // Default matrix comes from CopySymbol. Only the first entry of
                    // AllocateTreeNode is consulted. When childNames is set, its matrix is
                    // multiplied onto a new PdfMatrix built from the default; otherwise it
                    // replaces the default outright.
                    PdfMatrix matrix = this.nextData.CopySymbol.valuesList;
                    if (this.nextData.AllocateTreeNode != null && this.nextData.AllocateTreeNode.Count > 0)
                    {
                        CommandScope fontDict = this.nextData.AllocateTreeNode[0];
                        if (fontDict != null && fontDict.valuesList != null)
                        {
                            if (this.nextData.CopySymbol.childNames)
                            {
                                matrix = new PdfMatrix(matrix);
                                matrix.Multiply(fontDict.valuesList);
                            }
                            else
                            {
                                matrix = fontDict.valuesList;
                            }
                        }
                    }

                    // The path receives its own PdfMatrix instance built from the chosen one,
                    // rather than the chosen reference itself.
                    PdfMatrix glyphMatrix = new PdfMatrix(matrix);
                    nextData.ReplaceFile(glyphMatrix);

                    // Only reached when interpretation and the matrix step complete. Any exception
                    // above jumps to the empty catch, so the glyph is returned without this entry.
                    glyph.NavigateProcess.Add(nextData.SortContext());
                }
                catch
                {
                }
            }

            return glyph;
        }

        /// <summary>
        /// Depth-guarded entry to InterpretCharString. Every recursive path (subroutine calls and
        /// endchar's two component glyphs) goes through here, so the limit covers all of them
        /// together.
        /// </summary>
        private void EditAspect(byte[] nodeInitialized, int nextData, FileLayout childId, ref int sessionLength, ExtensibleGraphicPath containerSet)
        {
            if (nestingDepth > MaxNestingDepth)
            {
                return;
            }

            nestingDepth++;
            try
            {
                InterpretCharString(nodeInitialized, nextData, childId, ref sessionLength, containerSet);
            }
            finally
            {
                nestingDepth--;
            }
        }

        /// <summary>
        /// Walks the bytes once, pushing decoded numbers onto the stack and dispatching operator
        /// bytes. Operators 19 and 20 advance i past their mask bytes. Bytes with no case here (0,
        /// 2, 9, 11, 13, 15 to 17) are ignored, so a subroutine simply ends when its bytes run out.
        /// A truncated multi-byte number or escape stops this charstring only; outer callers
        /// continue.
        /// </summary>
        private void InterpretCharString(byte[] nodeInitialized, int nextData, FileLayout childId, ref int sessionLength, ExtensibleGraphicPath containerSet)
        {
            // Local to this call. Each nested charstring starts with it true again, so width
            // detection in that call begins fresh.
            bool firstStemOperator = true;
            int op = 0;
            double value = 0d;

            for (int i = 0; i < nodeInitialized.Length; i++)
            {
                op = nodeInitialized[i];

                // Single-byte integer: 32 gives -107, 139 gives 0, 246 gives 107.
                if (op >= 32 && op <= 246)
                {
                    value = op - 139;
                    childId.DeleteAddin(value);
                }
                else if (op >= 247 && op <= 250)
                {
                    if (i + 1 >= nodeInitialized.Length)
                    {
                        return;
                    }
                    int b1 = nodeInitialized[i + 1];
                    // Two-byte positive integer from 108 to 1131. Example: op 247 with b1 0 gives
                    // 0*256 + 0 + 108 = 108; op 250 with b1 255 gives 3*256 + 255 + 108 = 1131.
                    value = (op - 247) * 256 + b1 + 108;
                    childId.DeleteAddin(value);
                    i++;
                }
                else if (op >= 251 && op <= 254)
                {
                    if (i + 1 >= nodeInitialized.Length)
                    {
                        return;
                    }
                    int b1 = nodeInitialized[i + 1];
                    // Mirror of the positive form, from -108 to -1131. Example: op 251 with b1 10
                    // gives -0 - 10 - 108 = -118.
                    value = -(op - 251) * 256 - b1 - 108;
                    childId.DeleteAddin(value);
                    i++;
                }
                else
                {
                    switch (op)
                    {
                        case 1:
                            DeleteAddin(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 3:
                            BuildPage(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 4:
                            DisableDrive(childId, containerSet, ref firstStemOperator);
                            break;
                        case 5:
                            DisconnectPartition(childId, containerSet);
                            break;
                        case 6:
                            CloseMenuItem(childId, containerSet);
                            break;
                        case 7:
                            BuildFile(childId, containerSet);
                            break;
                        case 8:
                            UpdateGroup(childId, containerSet);
                            break;
                        case 10:
                            SortContext(nextData, childId, ref sessionLength, containerSet);
                            break;
                        // Escape prefix: the next byte selects the operator. An unknown second
                        // byte does nothing, but i is still advanced past it at the end of this
                        // case.
                        case 12:
                            if (i + 1 >= nodeInitialized.Length)
                            {
                                return;
                            }
                            switch (nodeInitialized[i + 1])
                            {
                                case 3:
                                    OpenPath(childId);
                                    break;
                                case 4:
                                    RemoveCommand(childId);
                                    break;
                                case 5:
                                    ReplaceStub(childId);
                                    break;
                                case 9:
                                    EditActivity(childId);
                                    break;
                                case 10:
                                    DeleteEmulator(childId);
                                    break;
                                case 11:
                                    JoinProject(childId);
                                    break;
                                case 12:
                                    SelectVector(childId);
                                    break;
                                case 14:
                                    GenerateAspect(childId);
                                    break;
                                case 15:
                                    DetachActivator(childId);
                                    break;
                                case 18:
                                    ExtractDockingPane(childId);
                                    break;
                                case 20:
                                    EnableForm(childId);
                                    break;
                                case 21:
                                    ProcessNetwork(childId);
                                    break;
                                case 22:
                                    AttachIcon(childId);
                                    break;
                                case 23:
                                    BatchBuildImage(childId);
                                    break;
                                case 24:
                                    ConnectStub(childId);
                                    break;
                                case 26:
                                    CheckToolbar(childId);
                                    break;
                                case 27:
                                    IncreaseProcess(childId);
                                    break;
                                case 28:
                                    DeployEmulator(childId);
                                    break;
                                case 29:
                                    DisconnectSolution(childId);
                                    break;
                                case 30:
                                    Deploy(childId);
                                    break;
                                case 34:
                                    InsertWindow(childId, containerSet);
                                    break;
                                case 35:
                                    NavigateForm(childId, containerSet);
                                    break;
                                case 36:
                                    CopyPartition(childId, containerSet);
                                    break;
                                case 37:
                                    ViewTreeNode(childId, containerSet);
                                    break;
                            }
                            i++;
                            break;
                        case 14:
                            DisposeServer(nextData, childId, ref sessionLength, containerSet);
                            break;
                        case 18:
                            // hstemhm counts hints exactly like hstem.
                            DeleteAddin(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 19:
                            // hintmask: the handler returns how many mask bytes follow, and the
                            // loop skips them so they are not read as numbers.
                            i += SplitBookmark(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 20:
                            i += ReplaceFile(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 21:
                            BatchBuildTreeNode(childId, containerSet, ref firstStemOperator);
                            break;
                        case 22:
                            UpdateOptions(childId, containerSet, ref firstStemOperator);
                            break;
                        case 23:
                            BuildPage(childId, ref sessionLength, ref firstStemOperator);
                            break;
                        case 24:
                            ExitGroup(childId, containerSet);
                            break;
                        case 25:
                            PrintControl(childId, containerSet);
                            break;
                        case 26:
                            OrderForm(childId, containerSet);
                            break;
                        case 27:
                            ChangeResource(childId, containerSet);
                            break;
                        case 28:
                            // Needs two more bytes. Otherwise interpretation of this charstring
                            // stops.
                            if (i + 2 >= nodeInitialized.Length)
                            {
                                return;
                            }
                            // Signed 16-bit big-endian integer. Bytes 0x01 0x00 give 256, and 0xFF
                            // 0xFF gives -1 through the short cast.
                            value = (short)((nodeInitialized[i + 1] << 8) + nodeInitialized[i + 2]);
                            childId.DeleteAddin(value);
                            i += 2;
                            break;
                        case 29:
                            ReduceOutline(nextData, childId, ref sessionLength, containerSet);
                            break;
                        case 30:
                            FreeAddin(childId, containerSet);
                            break;
                        case 31:
                            ConnectDeployment(childId, containerSet);
                            break;
                        case 255:
                            if (i + 4 >= nodeInitialized.Length)
                            {
                                return;
                            }
                            // 16.16 fixed-point number: a signed high word plus an unsigned
                            // fraction. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5.
                            short integerPart = (short)((nodeInitialized[i + 1] << 8) + nodeInitialized[i + 2]);
                            int fraction = (nodeInitialized[i + 3] << 8) + nodeInitialized[i + 4];
                            value = integerPart + fraction / 65536f;
                            childId.DeleteAddin(value);
                            i += 4;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// hstem (and hstemhm). With firstStemOperator still true, an odd operand count means one
        /// extra leading value, removed via ReplaceFile before pairing. Each remaining pair adds
        /// one hint. Example: 5 operands drop 1, then 4 form 2 pairs, so the count rises by 2 and
        /// the stack ends empty.
        /// </summary>
        private void DeleteAddin(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            if (childId && (((nodeInitialized.EditAspect) % 2) == 1))
            {
                nodeInitialized.ReplaceFile();
                childId = false;
            }

            while ((nodeInitialized.EditAspect) > 0)
            {
                nextData++;
                nodeInitialized.SplitBookmark();
                double p1 = nodeInitialized.SplitBookmark();
            }
        }

        /// <summary>
        /// vstem (and vstemhm). Same counting as the hstem handler: an odd count while the flag is
        /// true drops the leading value, and each pair adds one hint. Also used by the mask
        /// operators for implicit stems.
        /// </summary>
        private void BuildPage(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            if (childId && (((nodeInitialized.EditAspect) % 2) == 1))
            {
                double p1 = nodeInitialized.ReplaceFile();
                childId = false;
            }

            while ((nodeInitialized.EditAspect) > 0)
            {
                nextData++;
                double p1 = nodeInitialized.SplitBookmark();
                nodeInitialized.SplitBookmark();
            }
        }

        /// <summary>
        /// hintmask. Operands left on the stack are treated as implicit vertical stems and counted
        /// first. The return value is the number of mask bytes, one per 8 hints rounded up.
        /// Example: 10 hints give (9 / 8) + 1 = 2 bytes, and 0 hints give 0. The stack is then
        /// cleared.
        /// </summary>
        private int SplitBookmark(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            int numMasks = 0;

            if ((nodeInitialized.EditAspect) > 0)
            {
                BuildPage(nodeInitialized, ref nextData, ref childId);
            }
            if (nextData > 0)
            {
                numMasks = ((nextData - 1) / 8) + 1;
            }

            nodeInitialized.BatchBuildTreeNode();
            return numMasks;
        }

        /// <summary>
        /// cntrmask, with the same byte count and clearing as hintmask.
        /// </summary>
        private int ReplaceFile(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            int numMasks = 0;

            if ((nodeInitialized.EditAspect) > 0)
            {
                BuildPage(nodeInitialized, ref nextData, ref childId);
            }
            if (nextData > 0)
            {
                numMasks = ((nextData - 1) / 8) + 1;
            }

            nodeInitialized.BatchBuildTreeNode();
            return numMasks;
        }

        /// <summary>
        /// rmoveto. While the flag is true, three operands mean a leading extra value, which is
        /// dropped. The next two give the move offsets to FreeAddin, and any remaining operands are
        /// cleared.
        /// </summary>
        private void BatchBuildTreeNode(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            if (childId)
            {
                if (((nodeInitialized.EditAspect) % 2) == 1)
                {
                    double p1 = nodeInitialized.ReplaceFile();

                    childId = false;
                }
            }

            double x = nodeInitialized.ReplaceFile();
            double y = nodeInitialized.ReplaceFile();

            nextData.FreeAddin(x, y);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hmoveto takes one argument, so here an even count (for example 2) is what signals the
        /// extra leading value. The move is passed as (x, 0).
        /// </summary>
        private void UpdateOptions(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            if (childId)
            {
                if (((nodeInitialized.EditAspect) % 2) == 0)
                {
                    double p1 = nodeInitialized.ReplaceFile();
                    childId = false;
                }
            }

            double x = nodeInitialized.ReplaceFile();

            nextData.FreeAddin(x, 0d);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// vmoveto: same width rule as hmoveto, with the single argument passed as (0, x).
        /// </summary>
        private void DisableDrive(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            if (childId)
            {
                if (((nodeInitialized.EditAspect) % 2) == 0)
                {
                    double p1 = nodeInitialized.ReplaceFile();
                    childId = false;
                }
            }

            double x = nodeInitialized.ReplaceFile();

            nextData.FreeAddin(0d, x);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// rlineto: one segment per pair. An odd leftover operand is discarded by the final clear.
        /// </summary>
        private void DisconnectPartition(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            while ((nodeInitialized.EditAspect) >= 2)
            {
                double x = nodeInitialized.ReplaceFile();
                double y = nodeInitialized.ReplaceFile();

                nextData.NavigateForm(x, y);
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hlineto: segments alternate horizontal and vertical, starting horizontal. Example:
        /// operands 10 20 30 produce (10,0), (0,20), (30,0). Both branches read operands until the
        /// stack is empty, so no clear is needed.
        /// </summary>
        private void CloseMenuItem(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            if (((nodeInitialized.EditAspect) % 2) == 1)
            {
                double y = nodeInitialized.ReplaceFile();

                nextData.NavigateForm(y, 0);

                while ((nodeInitialized.EditAspect) > 0)
                {
                    double x = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(0, x);

                    y = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(y, 0);
                }
            }
            else
            {
                while ((nodeInitialized.EditAspect) > 0)
                {
                    double y = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(y, 0);

                    double x = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(0, x);
                }
            }
        }

        /// <summary>
        /// vlineto: the same alternation as hlineto but starting vertical. Example: 10 20 30
        /// produce (0,10), (20,0), (0,30).
        /// </summary>
        private void BuildFile(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            if (((nodeInitialized.EditAspect) % 2) == 1)
            {
                double x = nodeInitialized.ReplaceFile();
                nextData.NavigateForm(0, x);

                while ((nodeInitialized.EditAspect) > 0)
                {
                    double y = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(y, 0);

                    x = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(0, x);
                }
            }
            else
            {
                while ((nodeInitialized.EditAspect) > 0)
                {
                    double x = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(0, x);

                    double y = nodeInitialized.ReplaceFile();
                    nextData.NavigateForm(y, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: one curve per six operands, and any remainder under six is cleared.
        /// </summary>
        private void UpdateGroup(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            while ((nodeInitialized.EditAspect) >= 6)
            {
                double x1 = nodeInitialized.ReplaceFile();
                double y1 = nodeInitialized.ReplaceFile();
                double x2 = nodeInitialized.ReplaceFile();
                double y2 = nodeInitialized.ReplaceFile();
                double x3 = nodeInitialized.ReplaceFile();
                double y3 = nodeInitialized.ReplaceFile();

                nextData.DisposeServer(x1, y1, x2, y2, x3, y3);
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// rcurveline: curves are drawn while eight or more operands remain, which always leaves
        /// the last two for a closing line. Example: 14 operands give two curves (6 + 6) and then a
        /// line from the final 2.
        /// </summary>
        private void ExitGroup(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            while ((nodeInitialized.EditAspect) >= 8)
            {
                double x1 = nodeInitialized.ReplaceFile();
                double y1 = nodeInitialized.ReplaceFile();
                double x2 = nodeInitialized.ReplaceFile();
                double y2 = nodeInitialized.ReplaceFile();
                double x3 = nodeInitialized.ReplaceFile();
                double y3 = nodeInitialized.ReplaceFile();

                nextData.DisposeServer(x1, y1, x2, y2, x3, y3);
            }
            double x = nodeInitialized.ReplaceFile();
            double y = nodeInitialized.ReplaceFile();

            nextData.NavigateForm(x, y);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// rlinecurve: lines are drawn while eight or more remain, which always leaves six for the
        /// closing curve. Example: 10 operands give lines from 2 + 2, then one curve from the last
        /// 6.
        /// </summary>
        private void PrintControl(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            while ((nodeInitialized.EditAspect) >= 8)
            {
                double x1 = nodeInitialized.ReplaceFile();
                double y1 = nodeInitialized.ReplaceFile();

                nextData.NavigateForm(x1, y1);
            }
            double x11 = nodeInitialized.ReplaceFile();
            double y11 = nodeInitialized.ReplaceFile();
            double x12 = nodeInitialized.ReplaceFile();
            double y12 = nodeInitialized.ReplaceFile();
            double x13 = nodeInitialized.ReplaceFile();
            double y13 = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(x11, y11, x12, y12, x13, y13);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// vvcurveto: an odd count supplies a leading x offset for the first curve only. It is
        /// reset to 0 after use. Each curve takes four operands as (x, a, b, c, 0, d), so it starts
        /// and ends vertically.
        /// </summary>
        private void OrderForm(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x = 0d;

            if (((nodeInitialized.EditAspect) % 2) == 1)
            {
                x = nodeInitialized.ReplaceFile();
            }

            while ((nodeInitialized.EditAspect) >= 4)
            {
                // got two 2D points
                double x1 = nodeInitialized.ReplaceFile();
                double y1 = nodeInitialized.ReplaceFile();
                double x2 = nodeInitialized.ReplaceFile();
                double y2 = nodeInitialized.ReplaceFile();

                nextData.DisposeServer(x, x1, y1, x2, 0, y2);

                x = 0;
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hhcurveto: the mirror of vvcurveto. The optional leading value becomes the first curve's
        /// starting y, and each curve is (a, x, b, c, d, 0), so it starts and ends horizontally.
        /// </summary>
        private void ChangeResource(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x = 0d;

            if (((nodeInitialized.EditAspect) % 2) == 1)
            {
                x = nodeInitialized.ReplaceFile();
            }

            while ((nodeInitialized.EditAspect) >= 4)
            {
                // got two 2D points
                double x1 = nodeInitialized.ReplaceFile();
                double y1 = nodeInitialized.ReplaceFile();
                double x2 = nodeInitialized.ReplaceFile();
                double y2 = nodeInitialized.ReplaceFile();

                nextData.DisposeServer(x1, x, y1, x2, y2, 0);
                x = 0;
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// vhcurveto: curves alternate vertical-start and horizontal-start, four operands each,
        /// with an optional fifth on the very last curve. A count of 4 or 5 mod 8 (after the first
        /// four) starts vertical, and 0 or 1 mod 8 starts horizontal. Any other count draws nothing
        /// and is cleared. Example: 6 operands match neither branch.
        /// </summary>
        private void FreeAddin(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            int opsLeft = (nodeInitialized.EditAspect);

            if (((opsLeft - 4) % 8) == 0 || ((opsLeft - 4) % 8) == 1)
            {
                double x = 0d;
                // The optional trailing operand is taken from the top of the stack before the four
                // regular ones, and only when exactly five remain. Inside the loops the same check
                // happens after each first half. Example: 13 operands become 4, then 4 more
                // leaving 5, so the last value is taken and the last curve uses the final 4.
                if (opsLeft == 5)
                {
                    x = nodeInitialized.SplitBookmark();
                }

                nextData.DisposeServer(0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x);

                while ((nodeInitialized.EditAspect) >= 8)
                {
                    nextData.DisposeServer(nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile());

                    x = (nodeInitialized.EditAspect) == 5 ? nodeInitialized.SplitBookmark() : 0;

                    nextData.DisposeServer(0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x);
                }
            }
            else if (((opsLeft) % 8) == 0 || ((opsLeft) % 8) == 1)
            {
                while ((nodeInitialized.EditAspect) >= 8)
                {
                    nextData.DisposeServer(0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), 0);

                    double x = (nodeInitialized.EditAspect) == 5 ? nodeInitialized.SplitBookmark() : 0;

                    nextData.DisposeServer(nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x, nodeInitialized.ReplaceFile());
                }
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hvcurveto: the same operand-count logic as vhcurveto with the alternation reversed. The
        /// first curve starts horizontal, so the optional trailing value becomes the final dx where
        /// the last curve ends horizontal, and the final dy where it ends vertical.
        /// </summary>
        private void ConnectDeployment(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            int opsLeft = (nodeInitialized.EditAspect);

            if (((opsLeft - 4) % 8) == 0 || ((opsLeft - 4) % 8) == 1)
            {
                double x = 0d;
                if (opsLeft == 5)
                {
                    x = nodeInitialized.SplitBookmark();
                }
                nextData.DisposeServer(nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x, nodeInitialized.ReplaceFile());
                while ((nodeInitialized.EditAspect) >= 8)
                {
                    nextData.DisposeServer(0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), 0);

                    x = (nodeInitialized.EditAspect) == 5 ? nodeInitialized.SplitBookmark() : 0;
                    nextData.DisposeServer(nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x, nodeInitialized.ReplaceFile());
                }
            }
            else if (((opsLeft) % 8) == 0 || ((opsLeft) % 8) == 1)
            {
                while ((nodeInitialized.EditAspect) >= 8)
                {
                    nextData.DisposeServer(nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), 0, nodeInitialized.ReplaceFile());

                    double x = (nodeInitialized.EditAspect) == 5 ? nodeInitialized.SplitBookmark() : 0;
                    nextData.DisposeServer(0, nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), nodeInitialized.ReplaceFile(), x);
                }
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// flex: two curves from twelve operands. A thirteenth operand, if present, is not read and
        /// goes with the final clear.
        /// </summary>
        private void NavigateForm(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x1 = nodeInitialized.ReplaceFile();
            double y1 = nodeInitialized.ReplaceFile();
            double x2 = nodeInitialized.ReplaceFile();
            double y2 = nodeInitialized.ReplaceFile();
            double x3 = nodeInitialized.ReplaceFile();
            double y3 = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(x1, y1, x2, y2, x3, y3);

            x1 = nodeInitialized.ReplaceFile();
            y1 = nodeInitialized.ReplaceFile();
            x2 = nodeInitialized.ReplaceFile();
            y2 = nodeInitialized.ReplaceFile();
            x3 = nodeInitialized.ReplaceFile();
            y3 = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(x1, y1, x2, y2, x3, y3);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hflex: seven operands give two curves with zero y except in the middle. The second curve
        /// moves back down by the first curve's vertical rise, so the path returns to its starting
        /// height.
        /// </summary>
        private void InsertWindow(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x1 = nodeInitialized.ReplaceFile();
            double y1 = nodeInitialized.ReplaceFile();
            double x2 = nodeInitialized.ReplaceFile();
            double y2 = nodeInitialized.ReplaceFile();
            double x3 = nodeInitialized.ReplaceFile();
            double x4 = nodeInitialized.ReplaceFile();
            double y4 = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(x1, 0, y1, x2, y2, 0);
            nextData.DisposeServer(x3, 0, x4, -x2, y4, 0);

            nodeInitialized.BatchBuildTreeNode();
        }

        private void ViewTreeNode(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            // flex1 reads eleven operands: five delta pairs, then one final value placed by the
            // rule below.
            double x1 = nodeInitialized.ReplaceFile();
            double y1 = nodeInitialized.ReplaceFile();
            double x2 = nodeInitialized.ReplaceFile();
            double y2 = nodeInitialized.ReplaceFile();
            double x3 = nodeInitialized.ReplaceFile();
            double y3 = nodeInitialized.ReplaceFile();
            double x4 = nodeInitialized.ReplaceFile();
            double y4 = nodeInitialized.ReplaceFile();
            double x5 = nodeInitialized.ReplaceFile();
            double y5 = nodeInitialized.ReplaceFile();

            // The final point moves along whichever axis changed more over the five deltas. For
            // example, sumX 10 and sumY 3 put the last operand on x and move y by -3.
            double sumX = x1 + x2 + x3 + x4 + x5;
            double sumY = y1 + y2 + y3 + y4 + y5;

            double pX = nodeInitialized.ReplaceFile();

            double xAdvance = -sumX;
            double yAdvance = -sumY;

            // Ties go to the else branch, so when the sums have equal magnitude the operand moves
            // y and x is returned by -sumX.
            if (Math.Abs(sumX) > Math.Abs(sumY))
            {
                xAdvance = pX;
            }
            else
            {
                yAdvance = pX;
            }

            nextData.DisposeServer(x1, y1, x2, y2, x3, y3);
            nextData.DisposeServer(x4, y4, x5, y5, xAdvance, yAdvance);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// hflex1: nine operands. The second curve's last y is the negated sum of the three
        /// vertical deltas, so the path ends at its starting height. Example: dy values 5, 0 and -2
        /// give a final dy of -3.
        /// </summary>
        private void CopyPartition(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x1 = nodeInitialized.ReplaceFile();
            double y1 = nodeInitialized.ReplaceFile();
            double x2 = nodeInitialized.ReplaceFile();
            double y2 = nodeInitialized.ReplaceFile();
            double x3 = nodeInitialized.ReplaceFile();
            double y3 = nodeInitialized.ReplaceFile();
            double x4 = nodeInitialized.ReplaceFile();
            double y4 = nodeInitialized.ReplaceFile();
            double x5 = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(x1, y1, x2, y2, x3, 0);
            nextData.DisposeServer(y3, 0, x4, y4, x5, -(y1 + y2 + y4));

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// endchar. When HideTextFile finds at least four operands, two component charstrings are
        /// drawn through the same path: first the one looked up from the third of the last four
        /// operands, then OrderForm receives the first two as offsets, and then the one from the
        /// fourth is drawn. With fewer operands, or a failed lookup, nothing further happens.
        /// </summary>
        private void DisposeServer(int nodeInitialized, FileLayout nextData, ref int childId, ExtensibleGraphicPath sessionLength)
        {
            byte[] mask;
            byte[] textData;

            double ascentSum;
            double descentSum;

            HideTextFile(nextData, out mask, out textData, out ascentSum, out descentSum);

            if (mask != null && textData != null)
            {
                EditAspect(textData, nodeInitialized, nextData, ref childId, sessionLength);
                sessionLength.OrderForm(ascentSum, descentSum);
                // The hint count restarts for the second component, so its hintmask byte counts
                // are based only on its own stems.
                childId = 0;

                EditAspect(mask, nodeInitialized, nextData, ref childId, sessionLength);
            }
        }

        /// <summary>
        /// Of the operands in the order ReplaceFile yields them, all but the last four are
        /// discarded first. The remaining four become two offsets and two codes, each mapped
        /// through SaveMenu and then loaded with UncheckEmulator. Both outputs stay null when fewer
        /// than four operands exist.
        /// </summary>
        private void HideTextFile(FileLayout nodeInitialized, out byte[] nextData, out byte[] childId, out double sessionLength, out double containerSet)
        {
            int dataGlyphId = 0;
            int maskGlyphId = 0;

            nextData = childId = null;
            sessionLength = containerSet = 0;

            if ((nodeInitialized.EditAspect) >= 4)
            {
                while ((nodeInitialized.EditAspect) >= 5)
                {
                    double x = nodeInitialized.ReplaceFile();
                }

                sessionLength = nodeInitialized.ReplaceFile();
                containerSet = nodeInitialized.ReplaceFile();

                maskGlyphId = (int)nodeInitialized.ReplaceFile();
                dataGlyphId = (int)nodeInitialized.ReplaceFile();

                dataGlyphId = this.nextData.SaveMenu(dataGlyphId);
                nextData = this.nextData.UncheckEmulator(dataGlyphId);

                maskGlyphId = this.nextData.SaveMenu(maskGlyphId);
                childId = this.nextData.UncheckEmulator(maskGlyphId);
            }
        }

        /// <summary>
        /// callsubr: pops the subroutine number and fetches it from the set chosen by the glyph's
        /// font index via ProcessPane. A null result skips the call, leaving the stack without that
        /// number.
        /// </summary>
        private void SortContext(int nodeInitialized, FileLayout nextData, ref int childId, ExtensibleGraphicPath sessionLength)
        {
            int fid = (int)nextData.SplitBookmark();

            byte[] subroutineData = this.nextData.ProcessPane(nodeInitialized, fid, true);
            if (subroutineData != null)
            {
                EditAspect(subroutineData, nodeInitialized, nextData, ref childId, sessionLength);
            }
        }

        /// <summary>
        /// callgsubr: like SortContext but fetched through IncreaseTemplate without a font index.
        /// It runs through EditAspect, so it shares the stack, hint count and depth limit.
        /// </summary>
        private void ReduceOutline(int nodeInitialized, FileLayout nextData, ref int childId, ExtensibleGraphicPath sessionLength)
        {
            int fid = (int)nextData.SplitBookmark();

            byte[] subroutineData = this.nextData.IncreaseTemplate(fid, true);
            if (subroutineData != null)
            {
                EditAspect(subroutineData, nodeInitialized, nextData, ref childId, sessionLength);
            }
        }

        private void OpenPath(FileLayout nodeInitialized)
        {
            // logical and
            double left = (nodeInitialized.SplitBookmark());
            double right = (nodeInitialized.SplitBookmark());

            // Nonzero means true, and the result is pushed as 1 or 0.
            nodeInitialized.DeleteAddin((right != 0 && left != 0) ? 1 : 0);
        }

        private void RemoveCommand(FileLayout nodeInitialized)
        {
            // logical or
            double left = (nodeInitialized.SplitBookmark());
            double right = (nodeInitialized.SplitBookmark());

            bool isTrue = (right != 0 || left != 0);

            nodeInitialized.DeleteAddin(isTrue ? 1 : 0);
        }

        private void ReplaceStub(FileLayout nodeInitialized)
        {
            // logical not
            double left = (nodeInitialized.SplitBookmark());

            if (left != 0)
            {
                nodeInitialized.DeleteAddin(0);
            }
            else
            {
                nodeInitialized.DeleteAddin(1);
            }
        }

        /// <summary>
        /// Pushes 1 when the two popped values are exactly equal as doubles, otherwise 0.
        /// </summary>
        private void DetachActivator(FileLayout nodeInitialized)
        {
            // equality test
            double right = (nodeInitialized.SplitBookmark());
            double left = (nodeInitialized.SplitBookmark());

            if (left == right)
            {
                nodeInitialized.DeleteAddin(1);
            }
            else
            {
                nodeInitialized.DeleteAddin(0);
            }
        }

        /// <summary>
        /// ifelse: pops four values, with the last pushed popped first. Pushes pos_1 when left
        /// &lt;= right, else pos_2. Example: stack 10 20 3 5 gives right 5 and left 3, and since 3
        /// &lt;= 5 it pushes 10.
        /// </summary>
        private void AttachIcon(FileLayout nodeInitialized)
        {
            double right = (nodeInitialized.SplitBookmark());
            double left = (nodeInitialized.SplitBookmark());
            double pos_2 = (nodeInitialized.SplitBookmark());
            double pos_1 = (nodeInitialized.SplitBookmark());

            if (left <= right)
            {
                nodeInitialized.DeleteAddin(pos_1);
            }
            else
            {
                nodeInitialized.DeleteAddin(pos_2);
            }

        }

        /// <summary>
        /// put: the index is on top, above the value. Indices outside 0 to 63 discard the value
        /// without error.
        /// </summary>
        private void EnableForm(FileLayout nodeInitialized)
        {
            int k = (int)nodeInitialized.SplitBookmark();

            // cached value
            double x = nodeInitialized.SplitBookmark();

            if (k >= 0 && k < this.childId.Length)
            {
                this.childId[k] = x;
            }
        }

        /// <summary>
        /// get: pushes the stored value for indices 0 to 63. An out-of-range index pushes nothing,
        /// so the stack ends one shorter.
        /// </summary>
        private void ProcessNetwork(FileLayout nodeInitialized)
        {
            int k = (int)nodeInitialized.SplitBookmark();

            if (k >= 0)
            {
                if (k < this.childId.Length)
                {
                    nodeInitialized.DeleteAddin(this.childId[k]);
                }
            }
        }

        /// <summary>
        /// abs: pops one value and pushes its magnitude.
        /// </summary>
        private void EditActivity(FileLayout nodeInitialized)
        {
            var x = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(Math.Abs(x));
        }

        /// <summary>
        /// add: pops two values and pushes their sum.
        /// </summary>
        private void DeleteEmulator(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
            double y = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(y + x);
        }

        /// <summary>
        /// sub: the value on top is subtracted from the one beneath it. Example: 7 3 pushes 4.
        /// </summary>
        private void JoinProject(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
            double y = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(y - x);
        }

        /// <summary>
        /// div: the value beneath is divided by the one on top. A zero divisor pushes 0 instead of
        /// dividing.
        /// </summary>
        private void SelectVector(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
            double y = nodeInitialized.SplitBookmark();
            if (x == 0)
            {
                nodeInitialized.DeleteAddin(0);
            }
            else
            {
                nodeInitialized.DeleteAddin(y / x);
            }


        }

        private void GenerateAspect(FileLayout nodeInitialized)
        {
            // negates value
            double x = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(-x);
        }

        /// <summary>
        /// random: NextDouble returns a value in [0, 1), narrowed to float precision. Zero is
        /// replaced by 1, so the pushed value lies in (0, 1]. A new Random is created on each call.
        /// </summary>
        private void BatchBuildImage(FileLayout nodeInitialized)
        {
            var rng = new Random();

            double x = (float)rng.NextDouble();

            if (x == 0)
            {
                x = 1.0;
            }

            nodeInitialized.DeleteAddin(x);
        }

        /// <summary>
        /// mul: pops two values and pushes their product.
        /// </summary>
        private void ConnectStub(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
            double y = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(y * x);
        }

        /// <summary>
        /// sqrt: negative input is clamped to 0, and the result is narrowed to float precision
        /// before being pushed.
        /// </summary>
        private void CheckToolbar(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();

            if (x < 0)
            {
                x = 0;
            }

            nodeInitialized.DeleteAddin((float)Math.Sqrt(x));
        }

        /// <summary>
        /// drop: pops one value and discards it.
        /// </summary>
        private void ExtractDockingPane(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
        }

        /// <summary>
        /// exch: the former top is pushed back first, so the two values trade places. Example: 1 2
        /// becomes 2 1.
        /// </summary>
        private void DeployEmulator(FileLayout nodeInitialized)
        {
            double x = nodeInitialized.SplitBookmark();
            double y = nodeInitialized.SplitBookmark();
            nodeInitialized.DeleteAddin(x);
            nodeInitialized.DeleteAddin(y);
        }

        /// <summary>
        /// index: after popping i, pushes a copy of the element i places below the top. A negative
        /// or too-large i is treated as 0, which copies the top. Example: stack 5 6 7 with i = 2
        /// reads slot 3 - 2 - 1 = 0 and pushes 5.
        /// </summary>
        private void DisconnectSolution(FileLayout nodeInitialized)
        {
            var rpn_pos = (int)nodeInitialized.SplitBookmark();
            if (rpn_pos < 0 || rpn_pos >= nodeInitialized.EditAspect)
            {
                rpn_pos = 0;
            }
            nodeInitialized.DeleteAddin(nodeInitialized[nodeInitialized.EditAspect - rpn_pos - 1]);
        }


        /// <summary>
        /// roll: the shift amount is on top, above the element count. Rolling is passed to
        /// FileLayout.DisableDrive only for a positive count. Otherwise both values are just
        /// consumed.
        /// </summary>
        private void Deploy(FileLayout nodeInitialized)
        {
            var rpn_pos = (int)nodeInitialized.SplitBookmark();
            var rpn_count = (int)nodeInitialized.SplitBookmark();

            if (rpn_count > 0)
            {
                nodeInitialized.DisableDrive(rpn_count, rpn_pos);
            }
        }

        /// <summary>
        /// Escape operator 27: pushes whatever FileLayout.BuildPage returns.
        /// </summary>
        private void IncreaseProcess(FileLayout nodeInitialized)
        {
            nodeInitialized.DeleteAddin(nodeInitialized.BuildPage());
        }

	}
}
