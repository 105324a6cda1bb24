/*
 * Interprets charstring byte code for one glyph and turns it into an outline. Allocate fetches the
 * program from the DockingPaneResolver, resets the per-glyph state and passes the program to
 * RemoveProject. RemoveProject walks the bytes, hands decoded numbers to opStack through
 * RebuildActivity, and dispatches each operator byte to a handler. Each handler reads its operands
 * back with ExtractResource or Allocate and draws on the ExtensibleGraphicPath. Subroutine calls
 * and the escape-6 composite re-enter RemoveProject with the same opStack, psArguments and path,
 * so every nested program draws into one outline. The flex fields are shared between the moveto
 * handlers, which collect points, and SelectView, which emits those points as curves.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal class FunctionService
    {
        /// <summary>
        /// Supplies glyph programs (ClosePartition), subroutines (AddToolbar), composite parts
        /// (RemoveContext) and the ReplaceDockingPane divisor that scales the finished path.
        /// </summary>
        private readonly DockingPaneResolver _engineRegistry;

        /// <summary>
        /// Subroutine numbers currently on the call chain. It is passed to RemoveProject as
        /// executedProcedures so DisablePane can refuse a call that is already running, and
        /// Allocate clears it for each glyph.
        /// </summary>
        private readonly Dictionary<int, int> _aasFaceId = new Dictionary<int, int>();
        private readonly byte[] _billCollected = new byte[32];

        /// <summary>
        /// Nesting depth of CloneIcon composite calls; Allocate sets it back to 0 for each glyph.
        /// </summary>
        private int _blockNumber;
        /// <summary>
        /// Sixty-four storage slots, written by RebuildAction and read by IncreaseAssistant;
        /// indexes outside 0..63 are ignored by both.
        /// </summary>
        private readonly double[] _declIdentification = new double[64];

        /// <summary>
        /// True between othersubr 1 and othersubr 0. While it is set, the moveto handlers record
        /// points in _gibbers instead of moving the path.
        /// </summary>
        private bool _findKeyword;

        /// <summary>
        /// The seven flex points collected while _findKeyword is set. SelectView turns them into
        /// curves only when _hyphenWord is exactly 7.
        /// </summary>
        private readonly PdfPoint[] _gibbers = new PdfPoint[7];

        /// <summary>
        /// Index of the next flex slot in _gibbers, advanced by othersubr 2; the moveto handlers
        /// skip storing when it falls outside 0..6.
        /// </summary>
        private int _hyphenWord;

        internal FunctionService(DockingPaneResolver engineRegistry)
        {
            _engineRegistry = engineRegistry;
        }

        /// <summary>
        /// Builds the GlyphDefinition for one glyph code. Codes of 256 and above, and codes for
        /// which ClosePartition gives null, return an empty GlyphDefinition with nothing added.
        /// Otherwise the path is prepared with BatchBuildDrive, interpreted, scaled, and its Deploy
        /// result is added to UnregisterClient.
        /// </summary>
        internal GlyphDefinition Allocate(int functionType, ExtensibleGraphicPath path)
        {
            var result = new GlyphDefinition();

            if (functionType >= 256) return result;

            var func = _engineRegistry.ClosePartition(functionType);

            if (func != null)
            {
                // Per-glyph state must start fresh, because leftover subroutine marks, composite
                // depth or a half-collected flex from the previous glyph would change how this
                // glyph is drawn.
                _aasFaceId.Clear();
                _blockNumber = 0;
                _findKeyword = false;
                _hyphenWord = 0;

                path.BatchBuildDrive();

                // New stores for each glyph, shared by every nested subroutine and composite call
                // made during this interpretation.
                var opStack = new StoreLayout();
                var psArguments = new StoreLayout();

                RemoveProject(func, 0, opStack, psArguments, path, _aasFaceId);

                // Scales both axes by the reciprocal of ReplaceDockingPane with no offset; with
                // ReplaceDockingPane at 1000, a point at (500, 700) ends up at (0.5, 0.7).
                var mtx = new PdfMatrix(1d/_engineRegistry.ReplaceDockingPane, 0, 0, 1d/_engineRegistry.ReplaceDockingPane, 0, 0);

                path.Allocate(mtx);

                result.UnregisterClient.Add(path.Deploy());
            }

            return result;
        }

        /// <summary>
        /// Runs one program over the shared stores, with pos starting at 0. Bytes 32-255 and byte
        /// 28 encode numbers; other bytes are operators, and 12 introduces a two-byte escape
        /// operator. When a number or escape is cut off by the end of the code, RemoveProject is
        /// called on opStack; the 247-254 forms then return at once, while the other forms go on
        /// with the next byte.
        /// </summary>
        private void RemoveProject(byte[] code, int start, StoreLayout opStack, StoreLayout psArguments, ExtensibleGraphicPath path, Dictionary<int, int> executedProcedures)
        {
            var flag = true;
            var pos = 0;
            double num; //is used to get real or integer value   
            while (pos < code.Length)
            {
                //check for integer value
                var op = (int) code[pos];
                // Single-byte number equal to the byte minus 139, so 32 gives -107, 139 gives 0
                // and 246 gives 107.
                if (op >= 32 && op <= 246)
                {
                    //get the number
                    num = op - 139;
                    opStack.RebuildActivity(num);
                }
                else if (op >= 247 && op <= 250)
                {
                    if (pos + 1 < code.Length)
                    {
                        var op2 = (int) code[pos + 1];

                        // Positive two-byte number from 108 to 1131: 247 followed by 0 gives 108,
                        // and 250 followed by 255 gives 3*256 + 255 + 108 = 1131.
                        num = (op - 247)*256 + op2 + 108;
                        opStack.RebuildActivity(num);
                        // Skips the second byte here; the pos++ at the end of the loop skips the
                        // first one.
                        pos++;
                    }
                    else
                    {
                        opStack.RemoveProject();
                        return;
                    }
                }
                else if (op >= 251 && op <= 254)
                {
                    if (pos + 1 < code.Length)
                    {
                        var op2 = (int) code[pos + 1];

                        // Negative counterpart of the range above: 251 followed by 0 gives -108,
                        // and 254 followed by 255 gives -1131.
                        num = -((op - 251)*256) - op2 - 108;
                        opStack.RebuildActivity(num);
                        pos++;
                    }
                    else
                    {
                        opStack.RemoveProject();
                        return;
                    }
                }
                else
                {
                    //operator
                    switch (op)
                    {
                        case 255: //32-bit integer        
                            if (pos + 4 < code.Length)
                            {
                                // Big-endian value from the next four bytes; the bytes 0, 0, 1, 0
                                // give 256.
                                num = (code[pos + 1] << 24) + (code[pos + 2] << 16) + (code[pos + 3] << 8) + code[pos + 4];
                            }
                            else
                            {
                                opStack.RemoveProject();
                                break;
                            }

                            opStack.RebuildActivity(num);
                            pos += 4;
                            break;
                        case 28: //16-bit integer     
                            if (pos + 2 < code.Length)
                            {
                                // The cast to short makes the two big-endian bytes signed, so 0xFF
                                // 0xFE gives -2, not 65534.
                                short value = (short) ((code[pos + 1] << 8) + code[pos + 2]);
                                num = value;
                                opStack.RebuildActivity(num);
                                pos += 2;
                            }
                            else
                            {
                                opStack.RemoveProject();
                            }

                            break;

                        case 1: //hstem
                            // Stem hint values are read and discarded; the hint operators never
                            // reach the path.
                            ClearStub(opStack);
                            break;
                        case 18: //hstemhm
                            ClearStub(opStack);
                            break;
                        case 3: // vstem
                            SelectLine(opStack);
                            break;
                        case 4: //vmoveto
                            BuildAction(opStack, path, ref flag);
                            break;
                        case 5: //rlineto
                            GenerateServer(opStack, path);
                            break;
                        case 6: //hlineto
                            EnableXmlFile(opStack, path);
                            break;
                        case 7: //vlineto
                            EditToolbar(opStack, path);
                            break;
                        case 8: //rrcurveto
                            DisconnectBookmark(opStack, path);
                            break;
                        case 9: //closepath
                            AddTextFile(opStack, path);
                            break;
                        case 10: //callsubrt
                            DisablePane(pos, opStack, psArguments, path, executedProcedures);
                            break;
                        case 11: //return
                            BatchBuildDatabase();
                            break;
                        // The byte after 12 selects the real operator. Escape codes not listed
                        // here do nothing, but their byte is still skipped by the pos++ after the
                        // inner switch.
                        case 12:
                            if (pos + 1 < code.Length)
                            {
                                var escOp = (int) code[pos + 1];
                                switch (escOp)
                                {
                                    case 1:
                                        BatchBuildDrive(opStack);
                                        break;
                                    case 2:
                                        SelectBitmap(opStack);
                                        break;
                                    case 6:
                                        CloneIcon(opStack, psArguments, path, executedProcedures);
                                        break;
                                    case 7:
                                        RebuildAssembly(opStack, path);
                                        break;
                                    case 12: //div
                                        NavigateNode(opStack);
                                        break;
                                    case 16: //callothersubr
                                        SelectView(opStack, psArguments, path);
                                        break;
                                    case 17: //pop
                                        UncheckConnection(opStack, psArguments);
                                        break;
                                    case 33: //setcurrentpoint
                                        SortImage(opStack, path);
                                        break;
                                }

                                pos++;
                            }
                            else
                            {
                                opStack.RemoveProject();
                            }

                            break;
                        case 13: //hsbw
                            UncheckAssembly(opStack, path);
                            break;
                        case 14: //endchar
                            ChangeComponent(opStack, path);
                            break;
                        case 21: ////rmoveto
                            ShowPlugin(opStack, path, ref flag);
                            break;
                        case 22: //hmoveto
                            CleanServer(opStack, path, ref flag);
                            break;
                        case 30: //vhcurveto
                            SplitAssistant(opStack, path);
                            break;
                        case 31: //hvcurveto
                            SortWindow(opStack, path);
                            break;

                        case 2: //reserved
                        case 15: //reserved
                        case 16: //reserved
                        case 17: //reserved
                        case 19: //reserved
                        case 20: //reserved
                        case 23: //reserved
                        case 24: //reserved
                        case 25: //reserved
                        case 26: //reserved
                        case 27: //reserved
                        case 29: //reserved
                        default:
                            break;
                    }
                }

                // Steps past the operator byte or the last byte of a number.
                pos++;
            }
        }


        /// <summary>
        /// Reads two values and calls RemoveProject without drawing. Both horizontal stem operators
        /// use it.
        /// </summary>
        private void ClearStub(StoreLayout opStack)
        {
            var x1 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();

            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads six values and draws nothing.
        /// </summary>
        private void SelectBitmap(StoreLayout opStack)
        {
            var x1 = opStack.ExtractResource();
            var y1 = opStack.ExtractResource();

            var x2 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();

            var x3 = opStack.ExtractResource();
            var y3 = opStack.ExtractResource();

            opStack.RemoveProject();
        }

        private void SelectLine(StoreLayout opStack)
        {
            var x1 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();

            opStack.RemoveProject();
        }

        /// <summary>
        /// Like SelectBitmap, reads six values and draws nothing; only the local names differ.
        /// </summary>
        private void BatchBuildDrive(StoreLayout opStack)
        {
            var x2 = opStack.ExtractResource();
            var x3 = opStack.ExtractResource();

            var y1 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();

            var x1 = opStack.ExtractResource();
            var y3 = opStack.ExtractResource();

            opStack.RemoveProject();
        }

        /// <summary>
        /// Returns flex divided into groups of eight, rounded up by integer division: flex 0 gives
        /// 0, 8 gives 1 and 9 gives 2. When HideRegistry is positive, SelectLine first reads two
        /// values.
        /// </summary>
        private int UnregisterStub(StoreLayout opStack, ref int flex, ref bool column3)
        {
            int nStems = 0;
            if (opStack.HideRegistry > 0)
            {
                SelectLine(opStack);
            }

            if (flex > 0)
            {
                nStems = (flex - 1)/8 + 1;
            }

            opStack.RemoveProject();
            return nStems;
        }

        /// <summary>
        /// Performs the same steps as UnregisterStub and returns the same count.
        /// </summary>
        private int ReduceComponent(StoreLayout opStack, ref int flex, ref bool column3)
        {
            int nStems = 0;
            if (opStack.HideRegistry > 0)
            {
                SelectLine(opStack);
            }

            if (flex > 0)
            {
                nStems = (flex - 1)/8 + 1;
            }

            opStack.RemoveProject();
            return nStems;
        }

        /// <summary>
        /// Reads two values and draws nothing, so the path keeps the point reached by earlier
        /// operators.
        /// </summary>
        private void SortImage(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var y = opStack.ExtractResource();
            var x = opStack.ExtractResource();

            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads two values and passes only the second one read to path.UncheckAssembly, with 0 as
        /// the other argument.
        /// </summary>
        private void UncheckAssembly(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x = opStack.ExtractResource();
            var y = opStack.ExtractResource();
            path.UncheckAssembly(y, 0);
            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads four values; only the last two read, taken as x2 then y2, reach
        /// path.UncheckAssembly.
        /// </summary>
        private void RebuildAssembly(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x1 = opStack.ExtractResource();
            var y1 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();

            path.UncheckAssembly(x2, y2);
            opStack.RemoveProject();
        }

        /// <summary>
        /// Relative move by (x, y), with y read first. During flex collection with a slot in range,
        /// the point is stored in _gibbers instead, so it only shapes the flex curves drawn later.
        /// </summary>
        private void ShowPlugin(StoreLayout opStack, ExtensibleGraphicPath path, ref bool column3)
        {
            var y = opStack.ExtractResource();
            var x = opStack.ExtractResource();

            if (_findKeyword && _hyphenWord >= 0 && _hyphenWord < 7)
            {
                _gibbers[_hyphenWord] = new PdfPoint();
                _gibbers[_hyphenWord].X = x;
                _gibbers[_hyphenWord].Y = y;
            }
            else
            {
                path.CleanServer(x, y);
            }

            opStack.RemoveProject();
        }

        /// <summary>
        /// Horizontal variant of ShowPlugin: one value becomes (x, 0), either stored as a flex
        /// point or passed to path.CleanServer.
        /// </summary>
        private void CleanServer(StoreLayout opStack, ExtensibleGraphicPath path, ref bool column3)
        {
            double x = opStack.ExtractResource();

            if (_findKeyword && _hyphenWord >= 0 && _hyphenWord < 7)
            {
                _gibbers[_hyphenWord] = new PdfPoint();
                _gibbers[_hyphenWord].X = (float) x;
                _gibbers[_hyphenWord].Y = 0;
            }
            else
            {
                path.CleanServer(x, 0);
            }

            opStack.RemoveProject();
        }

        /// <summary>
        /// Vertical variant of ShowPlugin: one value becomes (0, y).
        /// </summary>
        private void BuildAction(StoreLayout opStack, ExtensibleGraphicPath path, ref bool fFlex)
        {
            var y = opStack.ExtractResource();

            if (_findKeyword && _hyphenWord >= 0 && _hyphenWord < 7)
            {
                _gibbers[_hyphenWord] = new PdfPoint();
                _gibbers[_hyphenWord].X = 0;
                _gibbers[_hyphenWord].Y = y;
            }
            else
            {
                path.CleanServer(0, y);
            }

            opStack.RemoveProject();
        }

        /// <summary>
        /// Relative line by (x, y), with y read first.
        /// </summary>
        private void GenerateServer(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var y = opStack.ExtractResource();
            var x = opStack.ExtractResource();

            path.GenerateServer(x, y);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Relative line along x only, with y fixed at 0.
        /// </summary>
        private void EnableXmlFile(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x = opStack.ExtractResource();
            path.GenerateServer(x, 0);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Relative line along y only, with x fixed at 0.
        /// </summary>
        private void EditToolbar(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var y = opStack.ExtractResource();
            path.GenerateServer(0, y);
        }

        /// <summary>
        /// The six values are read in reverse, y3 first and x1 last, and are passed to
        /// path.PublishReference in x1..y3 order.
        /// </summary>
        private void DisconnectBookmark(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var y3 = opStack.ExtractResource();
            var x3 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();
            var y1 = opStack.ExtractResource();
            var x1 = opStack.ExtractResource();

            path.PublishReference(x1, y1, x2, y2, x3, y3);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads with Allocate instead of ExtractResource. While HideRegistry is 8 or more, each
        /// pass takes six values for a curve; the two values taken after the loop give a final
        /// line.
        /// </summary>
        private void PublishReference(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            while (opStack.HideRegistry >= 8)
            {
                var x1 = opStack.Allocate();
                var y1 = opStack.Allocate();
                var x2 = opStack.Allocate();
                var y2 = opStack.Allocate();
                var x3 = opStack.Allocate();
                var y3 = opStack.Allocate();

                path.PublishReference(x1, y1, x2, y2, x3, y3);
            }

            double x = opStack.Allocate();
            double y = opStack.Allocate();

            path.GenerateServer(x, y);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Counterpart of PublishReference: while HideRegistry is 8 or more, each pass takes two
        /// values for a line, and then six more values give a final curve.
        /// </summary>
        private void CloneProcess(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            while (opStack.HideRegistry >= 8)
            {
                var xb = opStack.Allocate();
                var yb = opStack.Allocate();

                path.GenerateServer(xb, yb);
            }

            var x = opStack.Allocate();
            var y = opStack.Allocate();
            var x1 = opStack.Allocate();
            var y1 = opStack.Allocate();
            var x2 = opStack.Allocate();
            var y2 = opStack.Allocate();

            path.PublishReference(x, y, x1, y1, x2, y2);

            opStack.RemoveProject();
        }

        /// <summary>
        /// An odd HideRegistry means one extra leading value, which becomes the first argument of
        /// the first curve only. Each pass, while 4 or more remain, takes four values and puts 0 in
        /// the fifth argument. With 5 values, firstArg is taken, one curve is drawn, and firstArg
        /// returns to 0.
        /// </summary>
        private void Deploy(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            double firstArg = 0;
            if (opStack.HideRegistry%2 == 1)
            {
                firstArg = opStack.Allocate();
            }
            while (opStack.HideRegistry >= 4)
            {
                double x = opStack.Allocate();
                double y = opStack.Allocate();
                double x1 = opStack.Allocate();
                double y1 = opStack.Allocate();

                path.PublishReference(firstArg, x, y, x1, 0, y1);
                firstArg = 0;
            }
            opStack.RemoveProject();
        }

        /// <summary>
        /// Follows the same pattern as Deploy, but the extra value goes into the second argument
        /// and the sixth argument is 0.
        /// </summary>
        private void ClearPlugin(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            double firstArg = 0;
            if (opStack.HideRegistry%2 == 1)
            {
                firstArg = opStack.Allocate();
            }
            while (opStack.HideRegistry >= 4)
            {
                double x = opStack.Allocate();
                double y = opStack.Allocate();
                double x1 = opStack.Allocate();
                double y1 = opStack.Allocate();

                path.PublishReference(x, firstArg, y, x1, y1, 0);
                firstArg = 0;
            }
            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads four values in reverse and draws a curve with 0 in the first and last argument
        /// positions.
        /// </summary>
        private void SplitAssistant(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var y3 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();
            var x1 = opStack.ExtractResource();
            path.PublishReference(0, x1, y2, x2, y3, 0);
            opStack.RemoveProject();
        }

        /// <summary>
        /// Reads four values in reverse and draws a curve with 0 in the second and fifth argument
        /// positions.
        /// </summary>
        private void SortWindow(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x3 = opStack.ExtractResource();
            var x2 = opStack.ExtractResource();
            var y2 = opStack.ExtractResource();
            var y1 = opStack.ExtractResource();
            path.PublishReference(y1, 0, y2, x2, 0, x3);
            opStack.RemoveProject();
        }

        /// <summary>
        /// Takes twelve values with Allocate and draws two curves of six values each.
        /// </summary>
        private void InsertCommand(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x1 = opStack.Allocate();
            var y1 = opStack.Allocate();
            var x2 = opStack.Allocate();
            var y2 = opStack.Allocate();
            var x3 = opStack.Allocate();
            var y3 = opStack.Allocate();

            path.PublishReference(x1, y1, x2, y2, x3, y3);

            x1 = opStack.Allocate();
            y1 = opStack.Allocate();
            x2 = opStack.Allocate();
            y2 = opStack.Allocate();
            x3 = opStack.Allocate();
            y3 = opStack.Allocate();

            path.PublishReference(x1, y1, x2, y2, x3, y3);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Seven values give two curves. The second curve passes -y1 as its fourth argument,
        /// cancelling the y1 given as the first curve's fourth argument.
        /// </summary>
        private void ShowContext(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var a = opStack.Allocate();
            var x1 = opStack.Allocate();
            var y1 = opStack.Allocate();
            var x2 = opStack.Allocate();
            var y2 = opStack.Allocate();
            var x3 = opStack.Allocate();
            var y3 = opStack.Allocate();

            path.PublishReference(a, 0, x1, y1, x2, 0);
            path.PublishReference(y2, 0, x3, -y1, y3, 0);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Eleven values: ten for five point pairs and one extra. The last point closes the flex on
        /// the axis that moved less. If the x deltas sum to 100 and the y deltas to 20, the last
        /// point is (diff, -20), bringing y back to its start; otherwise it is (-sumX, diff).
        /// </summary>
        private void SearchDrive(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var buf1 = opStack.Allocate();
            var buf2 = opStack.Allocate();
            var buf3 = opStack.Allocate();
            var buf4 = opStack.Allocate();
            var buf5 = opStack.Allocate();
            var buf6 = opStack.Allocate();
            var buf7 = opStack.Allocate();
            var buf8 = opStack.Allocate();
            var buf9 = opStack.Allocate();
            var buf10 = opStack.Allocate();

            var result_x = buf1 + buf3 + buf5 + buf7 + buf9;
            var result_y = buf2 + buf4 + buf6 + buf8 + buf10;
            var diff = opStack.Allocate();

            double flex_delta_x = 0;
            double flex_delta_y = 0;

            if (Math.Abs(result_x) > Math.Abs(result_y))
            {
                flex_delta_x = diff;
                flex_delta_y = -result_y;
            }
            else
            {
                flex_delta_x = -result_x;
                flex_delta_y = diff;
            }

            path.PublishReference(buf1, buf2, buf3, buf4, buf5, buf6);
            path.PublishReference(buf7, buf8, buf9, buf10, flex_delta_x, flex_delta_y);

            opStack.RemoveProject();
        }

        /// <summary>
        /// Nine values give two curves. The second curve's final argument, -(y1 + y2 + y5), cancels
        /// the other y offsets, so the path ends at the height where it began.
        /// </summary>
        private void CheckIcon(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            var x1 = opStack.Allocate();
            var y1 = opStack.Allocate();
            var x2 = opStack.Allocate();
            var y2 = opStack.Allocate();
            var x3 = opStack.Allocate();

            var y4 = opStack.Allocate();
            var x5 = opStack.Allocate();
            var y5 = opStack.Allocate();
            var x6 = opStack.Allocate();

            path.PublishReference(x1, y1, x2, y2, x3, 0);
            path.PublishReference(y4, 0, x5, y5, x6, -(y1 + y2 + y5));

            opStack.RemoveProject();
        }

        /// <summary>
        /// Only calls path.RegisterView and leaves opStack untouched.
        /// </summary>
        private void AddTextFile(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            path.RegisterView();
        }

        /// <summary>
        /// Handled exactly like AddTextFile: a single path.RegisterView call.
        /// </summary>
        private void ChangeComponent(StoreLayout opStack, ExtensibleGraphicPath path)
        {
            path.RegisterView();
        }


        /// <summary>
        /// Draws a composite. It runs the second program that ConnectDrive finds, calls
        /// path.RebuildAssembly with the two offsets, then runs the first program, all into the
        /// same path. _blockNumber is raised on entry, and once it reaches 8 the call returns at
        /// once without drawing. Nothing is drawn when either lookup gives null.
        /// </summary>
        private void CloneIcon(StoreLayout opStack, StoreLayout psArguments, ExtensibleGraphicPath path, Dictionary<int, int> executedProcedures)
        {
            _blockNumber++;

            if (_blockNumber >= 8)
            {
                return;
            }

            byte[] func1;
            byte[] func2;
            double num1;
            double num2;
            ConnectDrive(opStack, out func1, out func2, out num1, out num2);

            if (func1 != null && func2 != null)
            {
                //execute function2
                RemoveProject(func2, 0, opStack, psArguments, path, executedProcedures);

                path.RebuildAssembly(num1, num2);

                //execute function1
                RemoveProject(func1, 0, opStack, psArguments, path, executedProcedures);
            }

            _blockNumber--;
        }

        /// <summary>
        /// Needs HideRegistry of at least 4, otherwise the outputs stay 0 and null. Extra values
        /// are discarded with Allocate until four remain; those give num1, num2, the second program
        /// index and then the first, in that order.
        /// </summary>
        private void ConnectDrive(StoreLayout opStack, out byte[] func1, out byte[] func2, out double num1, out double num2)
        {
            int funcIndex1 = 0, funcIndex2 = 0;

            num1 = num2 = 0;
            func1 = func2 = null;

            if (opStack.HideRegistry >= 4)
            {
                while (opStack.HideRegistry >= 5)
                {
                    double unused = opStack.Allocate();
                }

                num1 = opStack.Allocate();
                num2 = opStack.Allocate();

                funcIndex2 = (int) opStack.Allocate();
                funcIndex1 = (int) opStack.Allocate();

                func2 = _engineRegistry.RemoveContext(funcIndex2);
                func1 = _engineRegistry.RemoveContext(funcIndex1);
            }
        }

        /// <summary>
        /// Does nothing; a nested RemoveProject returns to its caller only after reaching its last
        /// byte or a cut-off number.
        /// </summary>
        private void BatchBuildDatabase()
        {
        }

        /// <summary>
        /// Runs subroutine procNumber on the same stores and path. A number already in
        /// executedProcedures is skipped, so a subroutine that reaches itself, directly or through
        /// others, is not run again. The mark is removed afterward, so later calls to the same
        /// subroutine still run.
        /// </summary>
        private void DisablePane(int pos, StoreLayout opStack, StoreLayout psArguments, ExtensibleGraphicPath path, Dictionary<int, int> executedProcedures)
        {
            //get number from stack specifyes which procedure should be executed
            int procNumber = (int) opStack.ExtractResource();

            //check did we execute this procedure before
            if (executedProcedures.ContainsKey(procNumber)) return;

            executedProcedures[procNumber] = procNumber;

            var proc = _engineRegistry.AddToolbar(procNumber);

            if (proc != null)
            {
                RemoveProject(proc, pos, opStack, psArguments, path, executedProcedures);
            }

            executedProcedures.Remove(procNumber);
        }

        /// <summary>
        /// Reads the othersubr number and one more value, then updates the flex state or
        /// psArguments. Any number other than 0 to 3 does nothing beyond those two reads.
        /// </summary>
        private void SelectView(StoreLayout opStack, StoreLayout psArguments, ExtensibleGraphicPath path)
        {
            int othersubrNumber = (int) opStack.ExtractResource();
            double val = opStack.ExtractResource();

            switch (othersubrNumber)
            {
                case 0: //end flex and output results   
                    var argCount = (int) opStack.ExtractResource();
                    var startIndex = (int) opStack.ExtractResource();

                    double y = opStack.ExtractResource();

                    // Only a complete set of seven flex points is drawn, as two curves. The first
                    // control point is point 0 plus point 1: with point 0 at (10, 0) and point 1
                    // at (5, 2), it lands at (15, 2).
                    if (_hyphenWord == 7)
                    {
                        var x1 = _gibbers[0].X;
                        var y1 = _gibbers[0].Y;
                        var x2 = x1 + _gibbers[1].X;
                        var y2 = y1 + _gibbers[1].Y;
                        var x3 = _gibbers[2].X;
                        var y3 = _gibbers[2].Y;
                        var x4 = _gibbers[3].X;
                        var y4 = _gibbers[3].Y;
                        path.PublishReference(x2, y2, x3, y3, x4, y4);

                        x2 = _gibbers[4].X;
                        y2 = _gibbers[4].Y;
                        x3 = _gibbers[5].X;
                        y3 = _gibbers[5].Y;
                        x4 = _gibbers[6].X;
                        y4 = _gibbers[6].Y;
                        path.PublishReference(x2, y2, x3, y3, x4, y4);
                    }

                    // Flex state is cleared whether or not the curves were drawn.
                    _findKeyword = false;
                    _hyphenWord = 0;

                    // Stores argCount and startIndex in psArguments, where escape 17
                    // (UncheckConnection) moves them back into opStack.
                    psArguments.RebuildActivity(argCount);
                    psArguments.RebuildActivity(startIndex);

                    break;

                case 1: //start flex
                    _findKeyword = true;
                    _hyphenWord = 0;

                    break;

                case 2: //add flex point and continue
                    _hyphenWord++;
                    break;

                case 3: //replace top of stack with prev. stack size
                    // Places 3 in psArguments for a later escape 17 to read.
                    psArguments.RebuildActivity(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from psArguments to opStack; when psArguments is empty, it supplies 0
        /// instead.
        /// </summary>
        private void UncheckConnection(StoreLayout opStack, StoreLayout psArguments)
        {
            if (psArguments.HideRegistry > 0)
            {
                double val = psArguments.ExtractResource();
                opStack.RebuildActivity(val);
            }
            else
            {
                opStack.RebuildActivity(0);
            }
        }

        /// <summary>
        /// Logical and: gives 1 only when both values read are nonzero, otherwise 0.
        /// </summary>
        private void EditView(StoreLayout opStack)
        {
            var arg2 = opStack.ExtractResource();
            var arg1 = opStack.ExtractResource();

            if (arg1 != 0 && arg2 != 0)
            {
                opStack.RebuildActivity(1);
            }
            else
            {
                opStack.RebuildActivity(0);
            }
        }

        /// <summary>
        /// Logical or: gives 1 when either value read is nonzero, otherwise 0.
        /// </summary>
        private void CheckEditor(StoreLayout opStack)
        {
            var arg2 = opStack.ExtractResource();
            var arg1 = opStack.ExtractResource();

            if (arg1 != 0 || arg2 != 0)
            {
                opStack.RebuildActivity(1);
            }
            else
            {
                opStack.RebuildActivity(0);
            }
        }

        /// <summary>
        /// Logical not: 0 becomes 1, and any other value becomes 0.
        /// </summary>
        private void ViewDialog(StoreLayout opStack)
        {
            var arg = opStack.ExtractResource();

            if (arg != 0)
            {
                opStack.RebuildActivity(0);
            }
            else
            {
                opStack.RebuildActivity(1);
            }
        }

        /// <summary>
        /// Gives 1 when the two values read are equal, otherwise 0.
        /// </summary>
        private void RemoveDomain(StoreLayout opStack)
        {
            var arg1 = opStack.ExtractResource();
            var arg2 = opStack.ExtractResource();

            if (arg1 == arg2)
            {
                opStack.RebuildActivity(1);
            }
            else
            {
                opStack.RebuildActivity(0);
            }
        }

        /// <summary>
        /// Reads four values. When the second value read is at most the first, the fourth is given
        /// back, otherwise the third; reading 5 then 3 gives back arg4, since 3 &lt;= 5.
        /// </summary>
        private void PublishActivity(StoreLayout opStack)
        {
            var arg1 = opStack.ExtractResource();
            var arg2 = opStack.ExtractResource();
            var arg3 = opStack.ExtractResource();
            var arg4 = opStack.ExtractResource();

            if (arg2 <= arg1)
            {
                opStack.RebuildActivity(arg4);
            }
            else
            {
                opStack.RebuildActivity(arg3);
            }
        }

        /// <summary>
        /// The index is read before the value, and an index outside 0..63 stores nothing.
        /// </summary>
        private void RebuildAction(StoreLayout opStack)
        {
            int index = (int) opStack.ExtractResource();
            var val = opStack.ExtractResource();

            if (index >= 0 && index < _declIdentification.Length)
            {
                _declIdentification[index] = val;
            }
        }

        /// <summary>
        /// An index outside 0..63 gives nothing back to opStack.
        /// </summary>
        private void IncreaseAssistant(StoreLayout opStack)
        {
            int index = (int) opStack.ExtractResource();

            if (index >= 0 && index < _declIdentification.Length)
            {
                opStack.RebuildActivity(_declIdentification[index]);
            }
        }

        private void ResolveTemplate(StoreLayout opStack)
        {
            double val = opStack.ExtractResource();
            double res = Math.Abs(val);

            opStack.RebuildActivity(res);
        }

        /// <summary>
        /// Gives back the sum of the two values read.
        /// </summary>
        private void QuoteMenuItem(StoreLayout opStack)
        {
            var arg1 = opStack.ExtractResource();
            var arg2 = opStack.ExtractResource();

            opStack.RebuildActivity(arg2 + arg1);
        }

        /// <summary>
        /// Subtracts the first value read from the second: reading 3 then 10 gives 7.
        /// </summary>
        private void BuildStore(StoreLayout opStack)
        {
            double arg1 = opStack.ExtractResource();
            double arg2 = opStack.ExtractResource();

            opStack.RebuildActivity(arg2 - arg1);
        }

        /// <summary>
        /// Divides the second value read by the first: reading 4 then 10 gives 2.5. A zero divisor
        /// gives 0 instead of an infinity.
        /// </summary>
        private void NavigateNode(StoreLayout opStack)
        {
            var arg1 = opStack.ExtractResource();
            var arg2 = opStack.ExtractResource();

            if (arg1 == 0)
            {
                opStack.RebuildActivity(0);
            }
            else
            {
                opStack.RebuildActivity(arg2/arg1);
            }
        }

        /// <summary>
        /// Gives back the negated value.
        /// </summary>
        private void UncheckOptions(StoreLayout opStack)
        {
            double val = opStack.ExtractResource();
            opStack.RebuildActivity(-val);
        }

        /// <summary>
        /// Gives a pseudo-random value in (0, 1]: a NextDouble result of 0 is replaced by 1. A new
        /// Random is created on every call.
        /// </summary>
        private void DisableDeployment(StoreLayout opStack)
        {
            var random = new Random();
            var val = (float) random.NextDouble();
            if (val == 0)
            {
                val = 1;
            }
            opStack.RebuildActivity(val);
        }

        /// <summary>
        /// Gives back the product of the two values read.
        /// </summary>
        private void ShowTeltanex(StoreLayout opStack)
        {
            var x = opStack.ExtractResource();
            var y = opStack.ExtractResource();
            opStack.RebuildActivity(y*x);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so Math.Sqrt never yields NaN here.
        /// </summary>
        private void AllocateReference(StoreLayout opStack)
        {
            var val1 = opStack.ExtractResource();
            if (val1 < 0) val1 = 0;

            opStack.RebuildActivity((float) Math.Sqrt(val1));
        }

        /// <summary>
        /// Reads one value and discards it.
        /// </summary>
        private void EnableProject(StoreLayout opStack)
        {
            var pos = opStack.ExtractResource();
        }

        /// <summary>
        /// Reads two values and hands them back in the order they were read.
        /// </summary>
        private void PublishMethod(StoreLayout opStack)
        {
            var count = opStack.ExtractResource();
            var index = opStack.ExtractResource();

            opStack.RebuildActivity(count);
            opStack.RebuildActivity(index);
        }

        /// <summary>
        /// Copies an element counted from the end, where index 0 is the element at HideRegistry -
        /// 1. An index below 0, or not below HideRegistry, falls back to 0.
        /// </summary>
        private void JoinResource(StoreLayout opStack)
        {
            int index = (int) opStack.ExtractResource();

            if (index < 0 || index >= opStack.HideRegistry)
            {
                index = 0;
            }

            var element = opStack[opStack.HideRegistry - index - 1];
            opStack.RebuildActivity(element);
        }

        /// <summary>
        /// Reads index and then amount, and calls SelectBitmap(amount, index) only when amount is
        /// positive.
        /// </summary>
        private void ToggleMethod(StoreLayout opStack)
        {
            int index = (int) opStack.ExtractResource();
            int amount = (int) opStack.ExtractResource();

            if (amount > 0)
            {
                opStack.SelectBitmap(amount, index);
            }
        }

        /// <summary>
        /// Hands back whatever RegisterView on opStack returns.
        /// </summary>
        private void UncheckToolbox(StoreLayout opStack)
        {
            opStack.RebuildActivity(opStack.RegisterView());
        }
    }
}
