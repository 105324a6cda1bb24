/*
 * Turns a byte-coded glyph program into a scaled outline path. DeployCommand fetches the bytes for
 * one code below 256 from the OptionsSite, resets the per-glyph fields, and runs InsertAction with
 * two MethodFactory instances and the caller's ExtensibleGraphicPath. InsertAction decodes numbers
 * from byte ranges and hands them to the first MethodFactory through EnableFile; other bytes
 * dispatch to private helpers that read values back with DetachTeltanex or DeployCommand and issue
 * calls on the path. Subroutine and composed-glyph bytes re-enter InsertAction recursively with
 * the same path, MethodFactory instances and in-progress dictionary. When the program finishes,
 * the path is scaled by 1 / BuildPackage and its BatchBuildIcon result is added to the glyph.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;


 namespace SeldaZo
 {

    /// <summary>
    /// Holds per-glyph interpreter state in fields that DeployCommand resets before each run, so
    /// one instance interprets one glyph at a time and its helpers depend on that shared state.
    /// </summary>
    internal class ResourceLayout
    {
		 /// <summary>
		 /// Subroutine indexes currently being expanded by OpenPath. InsertAction receives it as
		 /// its last argument, and DeployCommand clears it for each glyph.
		 /// </summary>
		 private Dictionary<int, int> queryToken;
        /// <summary>
        /// Nesting depth of CloseSymbol. That method increments it on entry and stops once it
        /// reaches 8, and DeployCommand zeroes it for each glyph.
        /// </summary>
        private int dataInitialized;
		 private byte[] currentNames;
        /// <summary>
        /// Source of byte programs: ReplaceQueue by glyph code, JoinNode by subroutine index and
        /// AddStream by code for the two parts of a composed glyph. Its BuildPackage value is the
        /// divisor for the final scale.
        /// </summary>
        private OptionsSite nextTimer;
		 /// <summary>
		 /// 64-slot value store, written by EnableDomain and read by DeleteForm, each with an index
		 /// bounds check. Unlike the other fields, DeployCommand does not clear it between glyphs.
		 /// </summary>
		 private double[] activeValues;
		 /// <summary>
		 /// When true, the relative-move helpers (RegisterPackage, NavigateIcon, RemoveDevice)
		 /// record a point into queryCount instead of moving the path. DisconnectPlugin case 1 sets
		 /// it and case 0 clears it.
		 /// </summary>
		 private bool parentNames;
		 /// <summary>
		 /// Up to seven recorded points, indexed by managerEnabled. DisconnectPlugin case 0 turns
		 /// them into two curves when managerEnabled equals 7.
		 /// </summary>
		 private PdfPoint[] queryCount;
		 /// <summary>
		 /// Slot in queryCount that the next recorded point goes to. DisconnectPlugin case 2
		 /// advances it, and cases 0 and 1 reset it to 0.
		 /// </summary>
		 private int managerEnabled;

        /// <summary>
        /// Keeps the program source. The fixed arrays are allocated once here and reused for every
        /// glyph this instance interprets.
        /// </summary>
        internal ResourceLayout(OptionsSite queryToken)
        {
            nextTimer = queryToken;

            currentNames = new byte[32];
            activeValues = new double[64];
            queryCount = new PdfPoint[7];

            this.queryToken = new Dictionary<int, int>();
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the code is 256 or more, or when ReplaceQueue
        /// yields null. Otherwise the glyph carries exactly one entry, the built path.
        /// </summary>
        internal GlyphDefinition DeployCommand(int queryToken, ExtensibleGraphicPath dataInitialized)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            if (queryToken >= 256)
            {
                return glyph;
            }

            byte[] charString = nextTimer.ReplaceQueue(queryToken);

            if (charString != null)
            {
                // Resets all per-glyph state before interpreting, because these fields survive
                // from the previous glyph. A stale in-progress index or a leftover recording flag
                // would otherwise change this glyph's outline.
                this.queryToken.Clear();
                this.dataInitialized = 0;
                parentNames = false;
                managerEnabled = 0;

                dataInitialized.ListPath();

                // Fresh instances for each glyph. The first receives every decoded number; the
                // second is passed along for ProcessPlugin and DisconnectPlugin to exchange values
                // with.
                MethodFactory operandStack = new MethodFactory();
                MethodFactory auxStack = new MethodFactory();

                InsertAction(charString, 0, operandStack, auxStack, dataInitialized, this.queryToken);

                // Uniform scale by the reciprocal of BuildPackage with no translation. For
                // example, with BuildPackage 1000 the diagonal entries are 0.001, so a program
                // coordinate of 500 ends up as 0.5.
                PdfMatrix scale = new PdfMatrix(1d / nextTimer.BuildPackage, 0.0d, 0.0d, 1d / nextTimer.BuildPackage, 0.0d, 0.0d);

                dataInitialized.DeployCommand(scale);

                glyph.DeleteMenu.Add(dataInitialized.BatchBuildIcon());
            }

            return glyph;
        }

        /// <summary>
        /// Walks the bytes once from index 0, advancing i past any operand bytes consumed. Each
        /// byte either encodes a number passed to currentNames.EnableFile or selects a helper. The
        /// second parameter is not read here; it only travels on to OpenPath and back.
        /// </summary>
        private void InsertAction(byte[] queryToken, int dataInitialized, MethodFactory currentNames, MethodFactory nextTimer, ExtensibleGraphicPath activeValues, Dictionary<int, int> parentNames)
        {
            bool moveFlag = true;

            int op = 0;

            double value = 0.0d;

            for (int i = 0; i < queryToken.Length; i++)
            {
                op = queryToken[i];

                // One-byte numbers cover -107..107: byte 139 gives 0, byte 32 gives -107, byte 246
                // gives 107.
                if (op >= 32 && op <= 246)
                {
                    value = op - 139;

                    currentNames.EnableFile(value); 
                }
                else if (op >= 247 && op <= 250)
                {
                    // Needs one following byte. Positive two-byte numbers cover 108..1131; for
                    // example 247,0 gives 108 and 250,255 gives 3*256+255+108 = 1131.
                    if ((i + 1) < queryToken.Length)
                    {
                        int nextByte = queryToken[i + 1];

                        value = ((op - 247) * 256) + nextByte + 108;

                        currentNames.EnableFile(value);

                        i++;
                    }
                    else
                    {
                        // A truncated number ends the whole program: InsertAction is called on the
                        // MethodFactory and no later bytes are decoded.
                        currentNames.InsertAction();

                        return;
                    }
                }
                else if (op >= 251 && op <= 254)
                {
                    if ((i + 1) < queryToken.Length)
                    {
                        int nextByte = queryToken[i + 1];

                        // Negative mirror of the previous range, covering -108..-1131. For example
                        // 252,10 gives -256-10-108 = -374.
                        value = (-(op - 251) * 256) - nextByte - 108;

                        currentNames.EnableFile(value);

                        i++;
                    }
                    else
                    {
                        currentNames.InsertAction();

                        return;
                    }
                }
                else
                {
                    switch (op)
                    {
                        // These bytes are consumed with no effect and no operands taken.
                        case 0:
                        case 2:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                        case 20:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 29:

                            break;

                        case 255:

                            // Needs four following bytes. They form a big-endian signed 32-bit
                            // value because the shifts are done on int; 00 00 01 00 gives 256, and
                            // FF FF FF FF wraps to -1.
                            if ((i + 4) < queryToken.Length)
                            {
                                value = ((queryToken[i + 1] << 24) + (queryToken[i + 2] << 16) + (queryToken[i + 3] << 8) + queryToken[i + 4]);
                            }
                            else
                            {
                                // When fewer than four bytes remain, InsertAction is called and
                                // nothing is skipped, so decoding continues with the next byte.
                                currentNames.InsertAction();

                                break;
                            }

                            currentNames.EnableFile(value);

                            i += 4;

                            break;

                        case 28:

                            if ((i + 2) < queryToken.Length)
                            {
                                // Two following bytes read big-endian and cast to short, so the
                                // high bit makes the value negative: 0xFF 0x38 is 65336, which
                                // becomes -200.
                                value = (short)((queryToken[i + 1] << 8) + queryToken[i + 2]);

                                currentNames.EnableFile(value);

                                i += 2;
                            }
                            else
                            {
                                currentNames.InsertAction();
                            }

                            break;

                        case 1:

                            OrderVector(currentNames);

                            break;

                        case 3:

                            GenerateView(currentNames);

                            break;

                        case 4:

                            RemoveDevice(currentNames, activeValues, ref moveFlag);

                            break;

                        case 5:

                            OpenCommand(currentNames, activeValues);

                            break;

                        case 6:

                            OpenDockingPane(currentNames, activeValues);

                            break;

                        case 7:

                            ReduceMenuItem(currentNames, activeValues);

                            break;

                        case 8:

                            DisposeServer(currentNames, activeValues);

                            break;

                        case 9:

                            ListAspect(currentNames, activeValues);

                            break;

                        case 10:

                            // Subroutine call. The start-offset argument, both MethodFactory
                            // instances, the path and the in-progress dictionary are all passed
                            // on, so the subroutine's effects land in the same state.
                            OpenPath(dataInitialized, currentNames, nextTimer, activeValues, parentNames);

                            break;

                        case 11:

                            RegisterClient();

                            break;

                        case 12:

                            // Two-byte selector. A second byte that matches no case is still
                            // skipped by the i++ below, so it never gets decoded as a number.
                            if ((i + 1) < queryToken.Length)
                            {
                                switch (queryToken[i + 1])
                                {
                                    case 1:

                                        ListPath(currentNames);
                                        break;

                                    case 2:

                                        SplitView(currentNames);
                                        break;

                                    case 6:

                                        // Composed glyph. It needs the second MethodFactory and
                                        // the dictionary because CloseSymbol re-enters
                                        // InsertAction for both component programs.
                                        CloseSymbol(currentNames, nextTimer, activeValues, parentNames);
                                        break;

                                    case 7:

                                        EditAssistant(currentNames, activeValues);
                                        break;

                                    case 12:

                                        RebuildClient(currentNames);
                                        break;

                                    case 16:

                                        DisconnectPlugin(currentNames, nextTimer, activeValues);
                                        break;

                                    case 17:

                                        ProcessPlugin(currentNames, nextTimer);
                                        break;

                                    case 33:

                                        DisconnectAspect(currentNames, activeValues);
                                        break;
                                }

                                i++;
                            }
                            else
                            {
                                currentNames.InsertAction();
                            }

                            break;

                        case 13:

                            AttachQueue(currentNames, activeValues);
                            break;

                        case 14:

                            NavigateSolution(currentNames, activeValues);
                            break;

                        case 18:

                            // Same handler as byte 1.
                            OrderVector(currentNames);
                            break;

                        case 21:

                            // The move helpers take moveFlag by reference, but they act only on
                            // the parentNames recording state.
                            RegisterPackage(currentNames, activeValues, ref moveFlag);
                            break;

                        case 22:

                            NavigateIcon(currentNames, activeValues, ref moveFlag);
                            break;

                        case 31:

                            HideReference(currentNames, activeValues);
                            break;

                        case 30:

                            ReplaceDatabase(currentNames, activeValues);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads two values and discards them, then calls InsertAction; the path is not touched.
        /// </summary>
        private void OrderVector(MethodFactory queryToken)
        {
            double dy = queryToken.DetachTeltanex();
            double y = queryToken.DetachTeltanex();

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads six values and discards them, then calls InsertAction; the path is not touched.
        /// </summary>
        private void SplitView(MethodFactory queryToken)
        {
            double dy2 = queryToken.DetachTeltanex();
            double y2 = queryToken.DetachTeltanex();
            double dy1 = queryToken.DetachTeltanex();
            double y1 = queryToken.DetachTeltanex();
            double dy0 = queryToken.DetachTeltanex();
            double y0 = queryToken.DetachTeltanex();

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads two values and discards them, then calls InsertAction. InsertMenuItem and
        /// ConnectFile also call it when InsertAspect is positive.
        /// </summary>
        private void GenerateView(MethodFactory queryToken)
        {
            double dx = queryToken.DetachTeltanex();
            double x = queryToken.DetachTeltanex();

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads six values and discards them, then calls InsertAction; the path is not touched.
        /// </summary>
        private void ListPath(MethodFactory queryToken)
        {
            double dx2 = queryToken.DetachTeltanex();
            double x2 = queryToken.DetachTeltanex();
            double dx1 = queryToken.DetachTeltanex();
            double x1 = queryToken.DetachTeltanex();
            double dx0 = queryToken.DetachTeltanex();
            double x0 = queryToken.DetachTeltanex();

            queryToken.InsertAction();
        }

        /// <summary>
        /// Returns the number of bytes needed to hold one bit per item, rounded up: 0 gives 0, 8
        /// gives (7/8)+1 = 1, 9 gives (8/8)+1 = 2. When InsertAspect is positive it first runs
        /// GenerateView, which reads two values.
        /// </summary>
        private int InsertMenuItem(MethodFactory queryToken, ref int dataInitialized, ref bool currentNames)
        {
            int byteCount = 0;

            if (queryToken.InsertAspect > 0)
            {
                GenerateView(queryToken);
            }

            if (dataInitialized > 0)
            {
                byteCount = ((dataInitialized - 1) / 8) + 1;
            }

            queryToken.InsertAction();

            return byteCount;
        }

        /// <summary>
        /// Same computation as InsertMenuItem: returns ((n-1)/8)+1 for a positive count n, and 0
        /// otherwise.
        /// </summary>
        private int ConnectFile(MethodFactory queryToken, ref int dataInitialized, ref bool currentNames)
        {
            int byteCount = 0;

            if (queryToken.InsertAspect > 0)
            {
                GenerateView(queryToken);
            }

            if (dataInitialized > 0)
            {
                byteCount = ((dataInitialized - 1) / 8) + 1;
            }

            queryToken.InsertAction();

            return byteCount;
        }

        /// <summary>
        /// Reads two values, passes nothing to the path, then calls InsertAction.
        /// </summary>
        private void DisconnectAspect(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double y = queryToken.DetachTeltanex();
            double x = queryToken.DetachTeltanex();

            queryToken.InsertAction();
        }

        /// <summary>
        /// The value read first is ignored. The value read second is passed to path.AttachQueue
        /// with a zero second coordinate.
        /// </summary>
        private void AttachQueue(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double width = queryToken.DetachTeltanex();
            double sideBearing = queryToken.DetachTeltanex();

            dataInitialized.AttachQueue(sideBearing, 0.0d);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Of the four values read, the third and fourth are passed to AttachQueue as its x and y.
        /// The first two are discarded.
        /// </summary>
        private void EditAssistant(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double wy = queryToken.DetachTeltanex();
            double wx = queryToken.DetachTeltanex();
            double sby = queryToken.DetachTeltanex();
            double sbx = queryToken.DetachTeltanex();

            dataInitialized.AttachQueue(sbx, sby);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Values are read in reverse (dy, then dx). While recording, the point goes into the
        /// current queryCount slot; an out-of-range slot falls through to a real relative move on
        /// the path.
        /// </summary>
        private void RegisterPackage(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized, ref bool currentNames)
        {
            double dy = queryToken.DetachTeltanex();
            double dx = queryToken.DetachTeltanex();

            if (parentNames && (managerEnabled >= 0 && managerEnabled < 7))
            {
                queryCount[managerEnabled] = new PdfPoint();
                queryCount[managerEnabled].X = dx;
                queryCount[managerEnabled].Y = dy;
            }
            else
            {
                dataInitialized.NavigateIcon(dx, dy);
            }

            queryToken.InsertAction();
        }

        /// <summary>
        /// Horizontal-only variant of RegisterPackage. The recorded X is narrowed through float, so
        /// it can lose precision that the direct NavigateIcon call keeps.
        /// </summary>
        private void NavigateIcon(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized, ref bool currentNames)
        {
            double dx = queryToken.DetachTeltanex();

            if (parentNames && (managerEnabled >= 0 && managerEnabled < 7))
            {
                queryCount[managerEnabled] = new PdfPoint();
                queryCount[managerEnabled].X = (float)dx;
                queryCount[managerEnabled].Y = 0.0d;
            }
            else
            {
                dataInitialized.NavigateIcon(dx, 0.0d);
            }

            queryToken.InsertAction();
        }

        /// <summary>
        /// Vertical-only variant of RegisterPackage, recording (0, dy) or moving by it.
        /// </summary>
        private void RemoveDevice(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized, ref bool currentNames)
        {
            double dy = queryToken.DetachTeltanex();

            if (parentNames && (managerEnabled >= 0 && managerEnabled < 7))
            {
                queryCount[managerEnabled] = new PdfPoint();
                queryCount[managerEnabled].X = 0.0d;
                queryCount[managerEnabled].Y = dy;
            }
            else
            {
                dataInitialized.NavigateIcon(0.0d, dy);
            }

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads dy before dx, so the value read last becomes the first argument of
        /// path.OpenCommand.
        /// </summary>
        private void OpenCommand(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double dy = queryToken.DetachTeltanex();
            double dx = queryToken.DetachTeltanex();

            dataInitialized.OpenCommand(dx, dy);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Horizontal-only form of OpenCommand, passing a zero vertical component.
        /// </summary>
        private void OpenDockingPane(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double dx = queryToken.DetachTeltanex();

            dataInitialized.OpenCommand(dx, 0.0d);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Vertical-only form, passing a zero horizontal component. Unlike OpenCommand it does not
        /// call InsertAction afterwards.
        /// </summary>
        private void ReduceMenuItem(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double dy = queryToken.DetachTeltanex();

            dataInitialized.OpenCommand(0.0d, dy);
        }

        /// <summary>
        /// Six values are read last-to-first and passed to path.TestFunction in their original
        /// order dx1..dy3.
        /// </summary>
        private void DisposeServer(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double dy3 = queryToken.DetachTeltanex();
            double dx3 = queryToken.DetachTeltanex();
            double dy2 = queryToken.DetachTeltanex();
            double dx2 = queryToken.DetachTeltanex();
            double dy1 = queryToken.DetachTeltanex();
            double dx1 = queryToken.DetachTeltanex();

            dataInitialized.TestFunction(dx1, dy1, dx2, dy2, dx3, dy3);

            queryToken.InsertAction();
        }

        /// <summary>
        /// While InsertAspect is at least 8, it takes groups of six for path.TestFunction, then
        /// takes a final pair for OpenCommand. Assuming each DeployCommand takes one entry, a count
        /// of 14 runs two groups of six (14 to 8 to 2) and leaves the pair.
        /// </summary>
        private void TestFunction(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            while (queryToken.InsertAspect >= 8)
            {
                double d1 = queryToken.DeployCommand();
                double d2 = queryToken.DeployCommand();
                double d3 = queryToken.DeployCommand();
                double d4 = queryToken.DeployCommand();
                double d5 = queryToken.DeployCommand();
                double d6 = queryToken.DeployCommand();
                dataInitialized.TestFunction(d1, d2, d3, d4, d5, d6);
            }

            double x = queryToken.DeployCommand();

            double y = queryToken.DeployCommand();

            dataInitialized.OpenCommand(x, y);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Mirror of TestFunction: pairs go to OpenCommand while at least 8 entries remain, then a
        /// final six go to path.TestFunction. A count of 10 takes two pairs (10 to 8 to 6) before
        /// the six.
        /// </summary>
        private void HideEditor(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            while (queryToken.InsertAspect >= 8)
            {
                double x = queryToken.DeployCommand();
                double y = queryToken.DeployCommand();
                dataInitialized.OpenCommand(x, y);
            }

            double d1 = queryToken.DeployCommand();
            double d2 = queryToken.DeployCommand();
            double d3 = queryToken.DeployCommand();
            double d4 = queryToken.DeployCommand();
            double d5 = queryToken.DeployCommand();
            double d6 = queryToken.DeployCommand();
            dataInitialized.TestFunction(d1, d2, d3, d4, d5, d6);

            queryToken.InsertAction();
        }

        /// <summary>
        /// An odd count supplies a leading value t, used only as the first argument of the first
        /// group. t is reset to 0 after each group. With 5 entries, t is taken and one group of
        /// four follows; with 4, t stays 0.
        /// </summary>
        private void BatchBuildIcon(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double t = 0.0d;

            if ((queryToken.InsertAspect & 1) == 1)
            {
                t = queryToken.DeployCommand();
            }

            while (queryToken.InsertAspect >= 4)
            {
                double d3 = queryToken.DeployCommand();
                double d4 = queryToken.DeployCommand();
                double d5 = queryToken.DeployCommand();
                double d6 = queryToken.DeployCommand();
                dataInitialized.TestFunction(t, d3, d4, d5, 0.0, d6);

                t = 0.0d;
            }

            queryToken.InsertAction();
        }

        /// <summary>
        /// Same shape as BatchBuildIcon, but t goes in the second argument and the zero in the
        /// last. Each group of four becomes (d3, t, d4, d5, d6, 0).
        /// </summary>
        private void BuildPage(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double t = 0.0d;

            if ((queryToken.InsertAspect & 1) == 1)
            {
                t = queryToken.DeployCommand();
            }

            while (queryToken.InsertAspect >= 4)
            {
                double d3 = queryToken.DeployCommand();
                double d4 = queryToken.DeployCommand();
                double d5 = queryToken.DeployCommand();
                double d6 = queryToken.DeployCommand();
                dataInitialized.TestFunction(d3, t, d4, d5, d6, 0.0d);

                t = 0.0d;
            }

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads four values and passes the last-read one first, with zeros in the first and last
        /// argument positions.
        /// </summary>
        private void ReplaceDatabase(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double y = queryToken.DetachTeltanex();
            double x = queryToken.DetachTeltanex();
            double d3 = queryToken.DetachTeltanex();
            double d4 = queryToken.DetachTeltanex();

            dataInitialized.TestFunction(0.0d, d4, d3, x, y, 0.0d);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Reads four values and places them as (d4, 0, d3, x, 0, y), with zeros in the second and
        /// fifth argument positions.
        /// </summary>
        private void HideReference(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double y = queryToken.DetachTeltanex();
            double x = queryToken.DetachTeltanex();
            double d3 = queryToken.DetachTeltanex();
            double d4 = queryToken.DetachTeltanex();
            
            dataInitialized.TestFunction(d4, 0.0d, d3, x, 0.0d, y);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Takes twelve values in order and issues two path.TestFunction calls of six each, reusing
        /// the same locals for the second group.
        /// </summary>
        private void EditBuilder(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double y = queryToken.DeployCommand();
            double x = queryToken.DeployCommand();
            double d3 = queryToken.DeployCommand();
            double d4 = queryToken.DeployCommand();
            double d5 = queryToken.DeployCommand();
            double d6 = queryToken.DeployCommand();

            dataInitialized.TestFunction(y, x, d3, d4, d5, d6);

            y = queryToken.DeployCommand();
            x = queryToken.DeployCommand();
            d3 = queryToken.DeployCommand();
            d4 = queryToken.DeployCommand();
            d5 = queryToken.DeployCommand();
            d6 = queryToken.DeployCommand();

            dataInitialized.TestFunction(y, x, d3, d4, d5, d6);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Seven values are spread over two path.TestFunction calls, with zeros filling the
        /// remaining argument positions.
        /// </summary>
        private void RegisterMenuItem(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double d1 = queryToken.DeployCommand();
            double d2 = queryToken.DeployCommand();
            double d3 = queryToken.DeployCommand();
            double d4 = queryToken.DeployCommand();
            double d5 = queryToken.DeployCommand();
            double d6 = queryToken.DeployCommand();
            double d7 = queryToken.DeployCommand();

            dataInitialized.TestFunction(d1, 0, d2, d3, d4, 0);
            dataInitialized.TestFunction(d5, 0, d6, 0, d7, 0);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Sums the five x-like and five y-like values to choose where the eleventh value goes. For
        /// example, x sum 50 and y sum 10 sends d11 to x6. A tie, or a larger y magnitude, sends it
        /// to y6.
        /// </summary>
        private void HideDisk(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double d1 = queryToken.DeployCommand();
            double d2 = queryToken.DeployCommand();
            double d3 = queryToken.DeployCommand();
            double d4 = queryToken.DeployCommand();
            double d5 = queryToken.DeployCommand();
            double d6 = queryToken.DeployCommand();
            double d7 = queryToken.DeployCommand();
            double d8 = queryToken.DeployCommand();
            double d9 = queryToken.DeployCommand();
            double d10 = queryToken.DeployCommand();
            double sx = d1 + d3 + d5 + d7 + d9;
            double sy = d2 + d4 + d6 + d8 + d10;
            double d11 = queryToken.DeployCommand();
            double x6 = 0;
            double y6 = 0;

            if (Math.Abs(sx) > Math.Abs(sy))
            {
                x6 = d11;
            }
            else
            {
                y6 = d11;
            }

            dataInitialized.TestFunction(d1, d2, d3, d4, d5, d6);
            dataInitialized.TestFunction(d7, d8, d9, d10, x6, y6);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Nine values are spread over two path.TestFunction calls, with zeros in the remaining
        /// positions.
        /// </summary>
        private void DetachActivity(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            double d1 = queryToken.DeployCommand();
            double d2 = queryToken.DeployCommand();
            double d3 = queryToken.DeployCommand();
            double d4 = queryToken.DeployCommand();
            double d5 = queryToken.DeployCommand();
            double d6 = queryToken.DeployCommand();
            double d7 = queryToken.DeployCommand();
            double d8 = queryToken.DeployCommand();
            double d9 = queryToken.DeployCommand();

            dataInitialized.TestFunction(d1, d2, d3, d4, d5, 0);
            dataInitialized.TestFunction(d6, 0, d7, d8, d9, 0);

            queryToken.InsertAction();
        }

        /// <summary>
        /// Calls ListVector on the path without reading any values.
        /// </summary>
        private void ListAspect(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            dataInitialized.ListVector();
        }

        /// <summary>
        /// Same action as ListAspect: only ListVector on the path.
        /// </summary>
        private void NavigateSolution(MethodFactory queryToken, ExtensibleGraphicPath dataInitialized)
        {
            dataInitialized.ListVector();
        }

        /// <summary>
        /// Depth is raised first, so the eighth nested entry (counter 8) returns at once. Shallower
        /// calls return the counter to its previous value at the end.
        /// </summary>
        private void CloseSymbol(MethodFactory queryToken, MethodFactory dataInitialized, ExtensibleGraphicPath currentNames, Dictionary<int, int> nextTimer)
        {
            this.dataInitialized++;

            if (this.dataInitialized >= 8)
            {
                return;
            }

            byte[] accent;
            byte[] baseGlyph;
            double rx;
            double ry;

            // Fills the two byte programs and the offset. Both programs must be non-null,
            // otherwise nothing is drawn.
            NavigateFunction(queryToken, out accent, out baseGlyph, out rx, out ry);

            if (accent != null && baseGlyph != null)
            {
                // Order matters: the base program runs first, then path.EditAssistant applies the
                // (rx, ry) offset, then the accent program runs. All three share the same
                // MethodFactory instances, path and dictionary.
                InsertAction(baseGlyph, 0, queryToken, dataInitialized, currentNames, nextTimer);

                currentNames.EditAssistant(rx, ry);

                InsertAction(accent, 0, queryToken, dataInitialized, currentNames, nextTimer);
            }

            this.dataInitialized--;
        }

        /// <summary>
        /// Outputs stay null and zero unless at least four entries are available. Extra entries are
        /// discarded one by one until four remain; for example, with 5 entries one is dropped.
        /// </summary>
        private void NavigateFunction(MethodFactory queryToken, out byte[] dataInitialized, out byte[] currentNames, out double nextTimer, out double activeValues)
        {
            int accentCode = 0;
            int baseCode = 0;

            nextTimer = activeValues = 0.0d;

            dataInitialized = currentNames = null;

            if (queryToken.InsertAspect >= 4)
            {
                while (queryToken.InsertAspect >= 5)
                {
                    double ih = queryToken.DeployCommand();
                }

                // The remaining four values are taken in order as the x offset, the y offset, the
                // base code and the accent code. The codes are truncated to int before the
                // AddStream lookups.
                nextTimer = queryToken.DeployCommand();
                activeValues = queryToken.DeployCommand();

                baseCode = (int)queryToken.DeployCommand();
                accentCode = (int)queryToken.DeployCommand();

                currentNames = this.nextTimer.AddStream(baseCode);
                dataInitialized = this.nextTimer.AddStream(accentCode);
            }
        }

        private void RegisterClient()
        {
        }

        /// <summary>
        /// Reads the subroutine index and refuses one already being expanded. This stops a
        /// subroutine from re-entering itself, directly or through another subroutine.
        /// </summary>
        private void OpenPath(int queryToken, MethodFactory dataInitialized, MethodFactory currentNames, ExtensibleGraphicPath nextTimer, Dictionary<int, int> activeValues)
        {
            int subrIndex = (int)dataInitialized.DetachTeltanex();

            if (activeValues.ContainsKey(subrIndex))
            {
                return;
            }

            activeValues[subrIndex] = subrIndex;

            byte[] subr = this.nextTimer.JoinNode(subrIndex);

            if (subr != null)
            {
                // Runs the subroutine with the same MethodFactory instances and path, so any
                // values it passes to EnableFile remain visible to the caller.
                InsertAction(subr, queryToken, dataInitialized, currentNames, nextTimer, activeValues);
            }

            // Removes the index after expansion, so a later non-nested call to the same subroutine
            // runs again.
            bool flag = activeValues.Remove(subrIndex);
        }

        /// <summary>
        /// Reads a selector and a second value that is not used further. Selectors other than 0 to
        /// 3 do nothing after those two reads.
        /// </summary>
        private void DisconnectPlugin(MethodFactory queryToken, MethodFactory dataInitialized, ExtensibleGraphicPath currentNames)
        {
            int subrNumber = (int)queryToken.DetachTeltanex();
            double rb = queryToken.DetachTeltanex();

            switch (subrNumber)
            {
                case 0:

                    int first = (int)queryToken.DetachTeltanex();
                    int second = (int)queryToken.DetachTeltanex();
                    double nr = queryToken.DetachTeltanex();

                    // Builds two curves only when exactly seven slots have been advanced through.
                    // The first curve's first point is the sum of recorded points 0 and 1; points
                    // 2 to 6 are used as recorded.
                    if (managerEnabled == 7)
                    {
                        double b0x = queryCount[0].X;
                        double b0y = queryCount[0].Y;
                        double b1x = b0x + queryCount[1].X;
                        double b1y = b0y + queryCount[1].Y;
                        double b2x = queryCount[2].X;
                        double b2y = queryCount[2].Y;
                        double b3x = queryCount[3].X;
                        double b3y = queryCount[3].Y;

                        currentNames.TestFunction(b1x, b1y, b2x, b2y, b3x, b3y);

                        b1x = queryCount[4].X;
                        b1y = queryCount[4].Y;
                        b2x = queryCount[5].X;
                        b2y = queryCount[5].Y;
                        b3x = queryCount[6].X;
                        b3y = queryCount[6].Y;

                        currentNames.TestFunction(b1x, b1y, b2x, b2y, b3x, b3y);
                    }
                   
                    // Recording stops whether or not curves were built. The two extra values read
                    // here are then passed to the second MethodFactory, first before second.
                    parentNames = false;
                    managerEnabled = 0;

                    dataInitialized.EnableFile(first);
                    dataInitialized.EnableFile(second);

                    break;

                case 1:

                    // Starts recording at slot 0. Subsequent relative moves fill queryCount
                    // instead of moving the path.
                    parentNames = true;
                    managerEnabled = 0;

                    break;

                case 2:

                    managerEnabled++;

                    break;

                case 3:

                    // Passes the constant 3 to the second MethodFactory.
                    dataInitialized.EnableFile(3);

                    break;
            }
        }

        /// <summary>
        /// Moves one value from the second MethodFactory to the first, or passes 0 when the second
        /// has no entries.
        /// </summary>
        private void ProcessPlugin(MethodFactory queryToken, MethodFactory dataInitialized)
        {
            if (dataInitialized.InsertAspect > 0)
            {
                double ih = dataInitialized.DetachTeltanex();

                queryToken.EnableFile(ih);
            }
            else
            {
                queryToken.EnableFile(0d);
            }
        }

        /// <summary>
        /// Logical AND: 1 when both values read are non-zero, otherwise 0. The second read happens
        /// inside the condition, after ih.
        /// </summary>
        private void RemoveTemplate(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            if ((queryToken.DetachTeltanex() != 0) && ih != 0)
            {
                queryToken.EnableFile(1);
            }
            else
            {
                queryToken.EnableFile(0);
            }
        }

        /// <summary>
        /// Logical OR: 1 when either value read is non-zero, otherwise 0.
        /// </summary>
        private void ReplaceRegistry(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            if ((queryToken.DetachTeltanex() != 0) || ih != 0)
            {
                queryToken.EnableFile(1);
            }
            else
            {
                queryToken.EnableFile(0);
            }
        }

        /// <summary>
        /// Logical NOT: 0 for a non-zero value, 1 for zero.
        /// </summary>
        private void ExtractForm(MethodFactory queryToken)
        {
            if (queryToken.DetachTeltanex() != 0)
            {
                queryToken.EnableFile(0);
            }
            else
            {
                queryToken.EnableFile(1);
            }
        }

        /// <summary>
        /// Equality test yielding 1 or 0. The comparison is exact on double values.
        /// </summary>
        private void RemoveConfig(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            if (queryToken.DetachTeltanex() == ih)
            {
                queryToken.EnableFile(1);
            }
            else
            {
                queryToken.EnableFile(0);
            }
        }

        /// <summary>
        /// Reads four values. If the second is not greater than the first, the fourth is passed on,
        /// otherwise the third. For example, ih 5 and d 3 select first.
        /// </summary>
        private void UnregisterMenuItem(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();
            double second = queryToken.DetachTeltanex();
            double first = queryToken.DetachTeltanex();

            if (d <= ih)
            {
                queryToken.EnableFile(first);
            }
            else
            {
                queryToken.EnableFile(second);
            }
        }

        /// <summary>
        /// The index is read before the value. An out-of-range index still consumes both values but
        /// stores nothing.
        /// </summary>
        private void EnableDomain(MethodFactory queryToken)
        {
            int index = (int)queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();

            if (index >= 0 && index < activeValues.Length)
            {
                activeValues[index] = d;
            }
        }

        /// <summary>
        /// An out-of-range index consumes the index and passes nothing back.
        /// </summary>
        private void DeleteForm(MethodFactory queryToken)
        {
            int index = (int)queryToken.DetachTeltanex();

            if (index >= 0 && index < activeValues.Length)
            {
                queryToken.EnableFile(activeValues[index]);
            }
        }

        /// <summary>
        /// Passes back the absolute value of the value read.
        /// </summary>
        private void SplitLine(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            queryToken.EnableFile(Math.Abs(ih));
        }

        /// <summary>
        /// Passes back the sum of the two values read.
        /// </summary>
        private void IncreaseClient(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();

            queryToken.EnableFile(d + ih);
        }

        /// <summary>
        /// Subtracts the first-read value from the second: reading 2 then 10 passes 8.
        /// </summary>
        private void ReduceDevice(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();

            queryToken.EnableFile(d - ih);
        }

        /// <summary>
        /// Divides the second-read value by the first: 10 and 4 give 2.5. A zero divisor yields 0
        /// instead of an infinity.
        /// </summary>
        private void RebuildClient(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();

            if (ih == 0)
            {
                queryToken.EnableFile(0);
            }
            else
            {
                queryToken.EnableFile(d / ih);
            }
        }

        /// <summary>
        /// Passes back the negated value.
        /// </summary>
        private void RebuildBitmap(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            queryToken.EnableFile(-ih);
        }

        /// <summary>
        /// Random value narrowed to float. A zero result is replaced by 1, so the value passed lies
        /// in (0, 1].
        /// </summary>
        private void SearchGroup(MethodFactory queryToken)
        {
            double d = (float)new Random().NextDouble();

            if (d == 0)
            {
                d = 1.0;
            }

            queryToken.EnableFile(d);
        }

        /// <summary>
        /// Passes back the product of the two values read.
        /// </summary>
        private void CloseXmlFile(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double d = queryToken.DetachTeltanex();

            queryToken.EnableFile(d * ih);
        }

        /// <summary>
        /// Negative input is clamped to 0 before the square root, so -4 gives 0 and 9 gives 3. The
        /// result is narrowed to float.
        /// </summary>
        private void ReduceToolbox(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();

            if (ih < 0)
            {
                ih = 0.0;
            }

            queryToken.EnableFile((float)Math.Sqrt(ih));
        }

        /// <summary>
        /// Reads one value and discards it.
        /// </summary>
        private void OpenIcon(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
        }

        /// <summary>
        /// Reads two values and passes them back to EnableFile in the order they were read.
        /// </summary>
        private void CloneNode(MethodFactory queryToken)
        {
            double ih = queryToken.DetachTeltanex();
            double y = queryToken.DetachTeltanex();
            queryToken.EnableFile(ih);
            queryToken.EnableFile(y);
        }

        /// <summary>
        /// An index outside 0..InsertAspect-1 falls back to 0. The entry at InsertAspect-j-1 is
        /// then passed back; for example, count 5 and j 1 read index 3.
        /// </summary>
        private void AllocateWindow(MethodFactory queryToken)
        {
            int j = (int)queryToken.DetachTeltanex();

            if (j < 0 || j >= queryToken.InsertAspect)
            {
                j = 0;
            }

            queryToken.EnableFile(queryToken[(queryToken.InsertAspect - j) - 1]);
        }

        /// <summary>
        /// j is read before n. SplitView(n, j) runs only for a positive n; otherwise both values
        /// are simply consumed.
        /// </summary>
        private void EnableRegistry(MethodFactory queryToken)
        {
            int j = (int)queryToken.DetachTeltanex();
            int n = (int)queryToken.DetachTeltanex();

            if (n > 0)
            {
                queryToken.SplitView(n, j);
            }
        }

        /// <summary>
        /// Passes the result of the MethodFactory's own ListVector back to its EnableFile.
        /// </summary>
        private void RegisterPane(MethodFactory queryToken)
        {
            queryToken.EnableFile(queryToken.ListVector());
        }
    }
 }
