/*
 * Turns a byte-encoded glyph program into path commands on an ExtensibleGraphicPath and returns
 * them inside a GlyphDefinition. BatchBuildTreeNode fetches the bytes from the StoreStream and
 * resets the per-glyph state. It then runs UpdateOptions, which decodes numbers into one
 * FileLayout and routes each operator byte to a private handler. Handlers read their operands back
 * with SplitBookmark, make path calls and finish with FileLayout.BatchBuildTreeNode. Bytes 10 and
 * 12 6 load further byte arrays from the StoreStream and interpret them recursively, guarded by a
 * dictionary of active numbers and a depth counter. A buffering mode, switched through
 * ConnectStub, collects moves into seven stored points instead of drawing them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// One instance is tied to one StoreStream, and its fields carry interpreter state across the
    /// recursive UpdateOptions calls of a single glyph, so it is not meant for two glyphs at once.
    /// </summary>
    internal class NetworkTable
    {
        /// <summary>
        /// Holds the numbers of the byte arrays that BatchBuildImage is currently interpreting; it
        /// is cleared per glyph and passed down to UpdateOptions.
        /// </summary>
        private Dictionary<int, int> nodeInitialized;
        /// <summary>
        /// Nesting counter for JoinProject; it is reset to 0 per glyph, and JoinProject gives up
        /// once the counter reaches 8.
        /// </summary>
        private int nextData;
        private byte[] childId;
        /// <summary>
        /// Source of the glyph bytes (UncheckEmulator), of nested byte arrays (UpdateTemplate,
        /// ToggleTreeNode) and of the scale divisor QuoteBuilder.
        /// </summary>
        private StoreStream sessionLength;
        /// <summary>
        /// Sixty-four numbered slots: FreeToolbar writes them and FindLine reads them, and both
        /// ignore indices outside 0 to 63.
        /// </summary>
        private double[] containerSet;
        /// <summary>
        /// When true, the move handlers for bytes 4, 21 and 22 store their point in userDataHeader
        /// instead of calling the path.
        /// </summary>
        private bool syncObjectSet;
        /// <summary>
        /// Buffer of seven points filled in buffering mode and drawn as two curves by ConnectStub
        /// selector 0.
        /// </summary>
        private PdfPoint[] userDataHeader;
        /// <summary>
        /// Slot in userDataHeader that the next buffered move writes; ConnectStub advances it, and
        /// the buffer is drawn only when it equals exactly 7.
        /// </summary>
        private int valuesEnabled;

        internal NetworkTable(StoreStream nodeInitialized)
        {
            this.sessionLength = nodeInitialized;
            this.childId = new byte[32];
            this.containerSet = new double[64];
            this.userDataHeader = new PdfPoint[7];
            this.nodeInitialized = new Dictionary<int, int>();
        }

        /// <summary>
        /// Indices of 256 or more, and indices for which the stream returns no bytes, yield an
        /// empty GlyphDefinition.
        /// </summary>
        internal GlyphDefinition BatchBuildTreeNode(int nodeInitialized, ExtensibleGraphicPath nextData)
        {
            GlyphDefinition a = new GlyphDefinition();
            if (nodeInitialized >= 256)
            {
                return a;
            }

            byte[] b = this.sessionLength.UncheckEmulator(nodeInitialized);
            if (b != null)
            {
                // These resets must come before interpretation, or a previous glyph's active
                // numbers, nesting depth or buffering mode would leak into this one.
                this.nodeInitialized.Clear();
                this.nextData = 0;
                syncObjectSet = false;
                valuesEnabled = 0;
                nextData.CloseMenuItem();
                // c receives the decoded numbers; d is a second layout that ConnectStub selectors
                // 0 and 3 write to and CheckToolbar reads from.
                FileLayout c = new FileLayout();
                FileLayout d = new FileLayout();
                UpdateOptions(b, 0, c, d, nextData, this.nodeInitialized);
                // The uniform scale is the inverse of QuoteBuilder: with QuoteBuilder 1000 the
                // matrix diagonal is 0.001, so a coordinate of 500 becomes 0.5.
                PdfMatrix e = new PdfMatrix(1.0 / this.sessionLength.QuoteBuilder, 0.0, 0.0, 1.0 / this.sessionLength.QuoteBuilder, 0.0, 0.0);
                nextData.ReplaceFile(e);
                // The transform is applied before SortContext is taken, so the added result
                // already carries the scaling.
                a.NavigateProcess.Add(nextData.SortContext());
            }

            return a;
        }

        /// <summary>
        /// Walks the bytes once, left to right. Bytes 32 to 246 and the multi-byte forms starting
        /// with 247 to 255 or 28 are numbers pushed with DeleteAddin. Every other byte is an
        /// operator. The int parameter is passed unchanged to BatchBuildImage, which hands it back
        /// here, so nested calls see the same value. The dictionary is shared through the recursion
        /// so repeated numbers can be detected.
        /// </summary>
        private void UpdateOptions(byte[] nodeInitialized, int nextData, FileLayout childId, FileLayout sessionLength, ExtensibleGraphicPath containerSet, Dictionary<int, int> syncObjectSet)
        {
            bool a = true;
            int b = 0;
            double c = 0.0;
            for (int d = 0; d < nodeInitialized.Length; d++)
            {
                b = (int)nodeInitialized[d];

                // One-byte number: b minus 139, so byte 139 gives 0, 32 gives -107 and 246 gives
                // 107.
                if ((b >= 32) && (b <= 246))
                {
                    c = b - 139;
                    childId.DeleteAddin(c);
                    continue;
                }

                // Two-byte positive number: with b 250 and next byte 255 the value is
                // 3*256+255+108 = 1131, and 247 followed by 0 gives 108.
                if ((b >= 247) && (b <= 250))
                {
                    if (d + 1 < nodeInitialized.Length)
                    {
                        int e = (int)nodeInitialized[d + 1];
                        c = (b - 247) * 256 + e + 108;
                        childId.DeleteAddin(c);
                        d++;
                    }
                    else
                    {
                        // A truncated two-byte number finishes the layout and ends interpretation
                        // of this whole byte array.
                        childId.BatchBuildTreeNode();
                        return;
                    }

                    continue;
                }

                // Two-byte negative number mirroring the positive form: 251 followed by 0 gives
                // -108, and 254 followed by 255 gives -1131.
                if ((b >= 251) && (b <= 254))
                {
                    if (d + 1 < nodeInitialized.Length)
                    {
                        int f = nodeInitialized[d + 1];
                        c = -(b - 251) * 256 - f - 108;
                        childId.DeleteAddin(c);
                        d++;
                    }
                    else
                    {
                        childId.BatchBuildTreeNode();
                        return;
                    }

                    continue;
                }

                // Operator bytes. The ones listed first, and any byte with no case, are skipped
                // without touching the layout.
                switch (b)
                {
                    case 2:
                        continue;

                    case 15:
                        continue;

                    case 16:
                        continue;

                    case 17:
                        continue;

                    case 19:
                        continue;

                    case 20:
                        continue;

                    case 23:
                        continue;

                    case 24:
                        continue;

                    case 25:
                        continue;

                    case 26:
                        continue;

                    case 27:
                        continue;

                    case 29:
                        continue;

                    case 255:
                        // Four following bytes are combined big-endian into a 32-bit int; 0,1,0,0
                        // gives 65536.
                        if (d + 4 < nodeInitialized.Length)
                        {
                            c = ((int)nodeInitialized[d + 1] << 24) + ((int)nodeInitialized[d + 2] << 16) + ((int)nodeInitialized[d + 3] << 8) + (int)nodeInitialized[d + 4];
                        }
                        else
                        {
                            childId.BatchBuildTreeNode();
                            // When fewer than four bytes remain, the layout is finished and the
                            // loop goes on with the next byte without advancing past the missing
                            // operand.
                            continue;
                        }

                        childId.DeleteAddin(c);
                        d += 4;
                        continue;

                    case 28:
                        if (d + 2 < nodeInitialized.Length)
                        {
                            // Two following bytes form a signed 16-bit big-endian value through
                            // the short cast, so 0xFF,0xFE gives -2 rather than 65534.
                            c = (short)(((int)nodeInitialized[d + 1] << 8) + (int)nodeInitialized[d + 2]);
                            childId.DeleteAddin(c);
                            d += 2;
                        }
                        else
                        {
                            childId.BatchBuildTreeNode();
                        }

                        continue;

                    case 1:
                        DisableDrive(childId);
                        continue;

                    case 3:
                        CloseMenuItem(childId);
                        continue;

                    case 4:
                        NavigateForm(childId, containerSet, ref a);
                        continue;

                    case 5:
                        InsertWindow(childId, containerSet);
                        continue;

                    case 6:
                        ViewTreeNode(childId, containerSet);
                        continue;

                    case 7:
                        CopyPartition(childId, containerSet);
                        continue;

                    case 8:
                        DisposeServer(childId, containerSet);
                        continue;

                    case 9:
                        EditActivity(childId, containerSet);
                        continue;

                    case 10:
                        // Runs another byte array selected by the top operand, with the same
                        // layouts and path, so its numbers and drawing continue this glyph's
                        // state.
                        BatchBuildImage(nextData, childId, sessionLength, containerSet, syncObjectSet);
                        continue;

                    case 11:
                        GenerateAspect();
                        continue;

                    case 12:
                        // Two-byte operator: the second byte chooses the handler. Unlisted second
                        // bytes do nothing but are still consumed by the d++ below.
                        if (d + 1 < nodeInitialized.Length)
                        {
                            switch (nodeInitialized[d + 1])
                            {
                                case 1:
                                    BuildFile(childId);
                                    break;

                                case 2:
                                    DisconnectPartition(childId);
                                    break;

                                case 6:
                                    JoinProject(childId, sessionLength, containerSet, syncObjectSet);
                                    break;

                                case 7:
                                    ChangeResource(childId, containerSet);
                                    break;

                                case 12:
                                    OpenNetwork(childId);
                                    break;

                                case 16:
                                    ConnectStub(childId, sessionLength, containerSet);
                                    break;

                                case 17:
                                    CheckToolbar(childId, sessionLength);
                                    break;

                                case 33:
                                    PrintControl(childId, containerSet);
                                    break;
                            }

                            d++;
                        }
                        else
                        {
                            // A trailing 12 with no second byte only finishes the layout.
                            childId.BatchBuildTreeNode();
                        }

                        continue;

                    case 13:
                        OrderForm(childId, containerSet);
                        continue;

                    case 14:
                        DeleteEmulator(childId, containerSet);
                        continue;

                    case 18:
                        DisableDrive(childId);
                        continue;

                    case 21:
                        FreeAddin(childId, containerSet, ref a);
                        continue;

                    case 22:
                        ConnectDeployment(childId, containerSet, ref a);
                        continue;

                    case 30:
                        RemoveCommand(childId, containerSet);
                        continue;

                    case 31:
                        ReplaceStub(childId, containerSet);
                        continue;

                    default:
                        continue;
                }
            }
        }

        /// <summary>
        /// Used for bytes 1 and 18: reads two operands, draws nothing and finishes the layout.
        /// </summary>
        private void DisableDrive(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For 12 2: reads six operands and discards them.
        /// </summary>
        private void DisconnectPartition(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            double c = nodeInitialized.SplitBookmark();
            double d = nodeInitialized.SplitBookmark();
            double e = nodeInitialized.SplitBookmark();
            double f = nodeInitialized.SplitBookmark();
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 3: reads and discards two operands, like DisableDrive.
        /// </summary>
        private void CloseMenuItem(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For 12 1: reads six operands without drawing anything.
        /// </summary>
        private void BuildFile(FileLayout nodeInitialized)
        {
            nodeInitialized.SplitBookmark();
            nodeInitialized.SplitBookmark();
            double a = nodeInitialized.SplitBookmark();
            nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            double c = nodeInitialized.SplitBookmark();
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Returns how many bytes hold nextData bits, rounding up: 9 gives (8/8)+1 = 2, 8 gives 1
        /// and 0 gives 0. Two operands are consumed first when the layout is non-empty.
        /// </summary>
        private int UpdateGroup(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            int a = 0;
            if (nodeInitialized.EditAspect > 0)
            {
                CloseMenuItem(nodeInitialized);
            }

            if (nextData > 0)
            {
                a = (nextData - 1) / 8 + 1;
            }

            nodeInitialized.BatchBuildTreeNode();
            return a;
        }

        /// <summary>
        /// Same computation as UpdateGroup: it consumes two operands when the layout has any and
        /// returns ceil(nextData/8), for example 16 gives 2.
        /// </summary>
        private int ExitGroup(FileLayout nodeInitialized, ref int nextData, ref bool childId)
        {
            int a = 0;
            if (nodeInitialized.EditAspect > 0)
            {
                CloseMenuItem(nodeInitialized);
            }

            if (nextData > 0)
            {
                a = (nextData - 1) / 8 + 1;
            }

            nodeInitialized.BatchBuildTreeNode();
            return a;
        }

        /// <summary>
        /// For 12 33: reads two operands and draws nothing.
        /// </summary>
        private void PrintControl(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            nodeInitialized.SplitBookmark();
            double a = nodeInitialized.SplitBookmark();
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 13: reads two operands and passes the second one read to the path's
        /// PrintControl, with 0 as the other argument.
        /// </summary>
        private void OrderForm(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double b = nodeInitialized.SplitBookmark();
            double a = nodeInitialized.SplitBookmark();
            nextData.PrintControl(a, 0);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For 12 7: of four operands the first read is dropped, and the path gets the fourth and
        /// third in that order.
        /// </summary>
        private void ChangeResource(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            nodeInitialized.SplitBookmark();
            double c = nodeInitialized.SplitBookmark();
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            nextData.PrintControl(b, a);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 21: two operands give a point, and the second one read is the X coordinate.
        /// Each buffered move overwrites the current slot until ConnectStub advances the index.
        /// </summary>
        private void FreeAddin(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            // Buffering applies only while the index is 0 to 6; at 7 or more the move goes
            // straight to the path.
            if ((syncObjectSet) && (valuesEnabled >= 0 && valuesEnabled < 7))
            {
                userDataHeader[valuesEnabled] = new PdfPoint();
                userDataHeader[valuesEnabled].X = b;
                userDataHeader[valuesEnabled].Y = a;
            }
            else
                nextData.FreeAddin(b, a);

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 22: a single operand becomes the X part with Y 0. The buffered X passes through
        /// a float cast, while the direct path call keeps the double.
        /// </summary>
        private void ConnectDeployment(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            double a = nodeInitialized.SplitBookmark();
            if ((syncObjectSet) && (valuesEnabled >= 0 && valuesEnabled < 7))
            {
                userDataHeader[valuesEnabled] = new PdfPoint();
                userDataHeader[valuesEnabled].X = (float)a;
                userDataHeader[valuesEnabled].Y = 0;
            }

            else
                nextData.FreeAddin(a, 0);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 4: a single operand becomes the Y part with X 0, buffered or drawn under the
        /// same rule as FreeAddin.
        /// </summary>
        private void NavigateForm(FileLayout nodeInitialized, ExtensibleGraphicPath nextData, ref bool childId)
        {
            double a = nodeInitialized.SplitBookmark();
            if ((syncObjectSet) && (valuesEnabled >= 0 && valuesEnabled < 7))
            {
                userDataHeader[valuesEnabled] = new PdfPoint();
                userDataHeader[valuesEnabled].X = 0;
                userDataHeader[valuesEnabled].Y = a;
            }

            else
                nextData.FreeAddin(0, a);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 5: two operands go to the path's NavigateForm, the second one read first.
        /// </summary>
        private void InsertWindow(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            nextData.NavigateForm(b, a);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 6: one operand is the first NavigateForm argument, and 0 is the second.
        /// </summary>
        private void ViewTreeNode(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.SplitBookmark();
            nextData.NavigateForm(a, 0);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 7: one operand is the second NavigateForm argument, and 0 is the first.
        /// </summary>
        private void CopyPartition(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.SplitBookmark();
            nextData.NavigateForm(0, a);
        }

        /// <summary>
        /// For byte 8: six operands are passed to the path's DisposeServer in reverse of read
        /// order.
        /// </summary>
        private void DisposeServer(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a, b, c, d, e, f;
            a = nodeInitialized.SplitBookmark();
            b = nodeInitialized.SplitBookmark();
            c = nodeInitialized.SplitBookmark();
            d = nodeInitialized.SplitBookmark();
            e = nodeInitialized.SplitBookmark();
            f = nodeInitialized.SplitBookmark();
            nextData.DisposeServer(f, e, d, c, b, a);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Reads values with ReplaceFile: groups of six go to DisposeServer while eight or more
        /// remain, then a final pair goes to NavigateForm. With 14 values the count goes 14 to 8 to
        /// 2, giving two curves and one line.
        /// </summary>
        private void HideTextFile(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a, b;
            while (nodeInitialized.EditAspect >= 8)
            {
                double c = nodeInitialized.ReplaceFile();
                double d = nodeInitialized.ReplaceFile();
                double e = nodeInitialized.ReplaceFile();
                double f = nodeInitialized.ReplaceFile();

                double g = nodeInitialized.ReplaceFile();
                double h = nodeInitialized.ReplaceFile();
                nextData.DisposeServer(c, d, e, f, g, h);
            }
            a = nodeInitialized.ReplaceFile();
            b = nodeInitialized.ReplaceFile();
            nextData.NavigateForm(a, b);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// The reverse pattern of HideTextFile: pairs go to NavigateForm while eight or more
        /// remain, then six go to one DisposeServer. Ten values give two pairs (10 to 8 to 6) and
        /// then one curve.
        /// </summary>
        private void SortContext(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a, b, c, d, e, f;
            while (nodeInitialized.EditAspect >= 8)
            {
                double g = nodeInitialized.ReplaceFile();
                double h = nodeInitialized.ReplaceFile();
                nextData.NavigateForm(g, h);
            }

            a = nodeInitialized.ReplaceFile();
            b = nodeInitialized.ReplaceFile();
            c = nodeInitialized.ReplaceFile();
            d = nodeInitialized.ReplaceFile();
            e = nodeInitialized.ReplaceFile();
            f = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(a, b, c, d, e, f);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// With an odd count the extra first value goes into the first argument of the first group
        /// only, because a is reset to 0 after each call. Groups of four fill arguments 2, 3, 4 and
        /// 6 with a 0 fifth; five values give one call (a,b,c,d,0,e).
        /// </summary>
        private void ReduceOutline(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = 0;
            if (nodeInitialized.EditAspect % 2 == 1)
            {
                a = nodeInitialized.ReplaceFile();
            }

            while (nodeInitialized.EditAspect >= 4)
            {
                double b = nodeInitialized.ReplaceFile();
                double c = nodeInitialized.ReplaceFile();
                double d = nodeInitialized.ReplaceFile();
                double e = nodeInitialized.ReplaceFile();
                nextData.DisposeServer(a, b, c, d, 0, e);
                a = 0;
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Like ReduceOutline, but the extra odd value becomes the second argument. Each group of
        /// four fills arguments 1, 3, 4 and 5 with a 0 sixth.
        /// </summary>
        private void OpenPath(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = 0;
            if (nodeInitialized.EditAspect % 2 == 1)
            {
                a = nodeInitialized.ReplaceFile();
            }

            while (nodeInitialized.EditAspect >= 4)
            {
                double b = nodeInitialized.ReplaceFile();

                double c = nodeInitialized.ReplaceFile();
                double d = nodeInitialized.ReplaceFile();
                double e = nodeInitialized.ReplaceFile();
                nextData.DisposeServer(b, a, c, d, e, 0);
                a = 0;
            }

            nodeInitialized.BatchBuildTreeNode();
        }

        private void RemoveCommand(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            double c = nodeInitialized.SplitBookmark();
            double d = nodeInitialized.SplitBookmark();
            nextData.DisposeServer(0, d, c, b, a, 0);
            nodeInitialized.BatchBuildTreeNode();
        }

        private void ReplaceStub(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            double c = nodeInitialized.SplitBookmark();
            double d = nodeInitialized.SplitBookmark();
            nextData.DisposeServer(d, 0, c, b, 0, a);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Reads twelve values with ReplaceFile and sends them as two consecutive six-argument
        /// DisposeServer calls in read order.
        /// </summary>
        private void DetachActivator(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a = nodeInitialized.ReplaceFile();
            double b = nodeInitialized.ReplaceFile();
            double c = nodeInitialized.ReplaceFile();
            double d = nodeInitialized.ReplaceFile();
            double e = nodeInitialized.ReplaceFile();
            double f = nodeInitialized.ReplaceFile();
            nextData.DisposeServer(a, b, c, d, e, f);

            a = nodeInitialized.ReplaceFile();
            b = nodeInitialized.ReplaceFile();
            c = nodeInitialized.ReplaceFile();
            d = nodeInitialized.ReplaceFile();
            e = nodeInitialized.ReplaceFile();
            f = nodeInitialized.ReplaceFile();
            nextData.DisposeServer(a, b, c, d, e, f);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Seven values make two curves whose second and sixth arguments are 0. The second curve's
        /// fourth argument is -c, cancelling the c used in the first curve.
        /// </summary>
        private void AttachIcon(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a;
            double b, c, d, e, f, g;
            a = nodeInitialized.ReplaceFile();
            b = nodeInitialized.ReplaceFile();
            c = nodeInitialized.ReplaceFile();
            d = nodeInitialized.ReplaceFile();
            e = nodeInitialized.ReplaceFile();
            f = nodeInitialized.ReplaceFile();
            g = nodeInitialized.ReplaceFile();

            nextData.DisposeServer(a, 0, b, c, d, 0);
            nextData.DisposeServer(e, 0, f, -c, g, 0);
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// Reads eleven values. The first ten become two curves, and x and y sum the values at
        /// alternating positions. The eleventh value goes into whichever final slot matches the
        /// larger sum: with x=10 and y=3 it becomes x1 and y1 is 0. On a tie it goes to y1.
        /// </summary>
        private void EnableForm(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double x, y;

            double k;

            double k0, k1, k2, k3, k4, k5, k7, k8, k9;
            k = nodeInitialized.ReplaceFile();
            k0 = nodeInitialized.ReplaceFile();
            k1 = nodeInitialized.ReplaceFile();
            k2 = nodeInitialized.ReplaceFile();
            k3 = nodeInitialized.ReplaceFile();
            k4 = nodeInitialized.ReplaceFile();
            k5 = nodeInitialized.ReplaceFile();
            k7 = nodeInitialized.ReplaceFile();
            k8 = nodeInitialized.ReplaceFile();
            k9 = nodeInitialized.ReplaceFile();

            x = k + k1 + k3 + k5 + k8;
            y = k0 + k2 + k4 + k7 + k9;
            double dy = nodeInitialized.ReplaceFile();

            double x1;
            double y1;
            if (Math.Abs(x) > Math.Abs(y))
            {
                x1 = dy;
                y1 = 0;
            }
            else
            {
                x1 = 0;
                y1 = dy;
            }

            nextData.DisposeServer(k, k0, k1, k2, k3, k4);
            nextData.DisposeServer(k5, k7, k8, k9, x1, y1);

            nodeInitialized.BatchBuildTreeNode();
        }

        private void ProcessNetwork(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            double a, b, c, d, e, f, x, y;
            a = nodeInitialized.ReplaceFile();
            b = nodeInitialized.ReplaceFile();
            c = nodeInitialized.ReplaceFile();
            d = nodeInitialized.ReplaceFile();
            e = nodeInitialized.ReplaceFile();
            f = nodeInitialized.ReplaceFile();
            x = nodeInitialized.ReplaceFile();
            y = nodeInitialized.ReplaceFile();
            double z = nodeInitialized.ReplaceFile();

            // Nine values form two curves. The vertical start delta is 0 and the end returns to the start y.
            nextData.DisposeServer(a, b, c, d, e, 0);
            nextData.DisposeServer(f, 0, x, y, z, -(b + d + y));
            nodeInitialized.BatchBuildTreeNode();
        }

        /// <summary>
        /// For byte 9: calls the path's BuildPage and leaves the layout untouched.
        /// </summary>
        private void EditActivity(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            nextData.BuildPage();
        }

        /// <summary>
        /// For byte 14: same action as EditActivity, calling BuildPage only.
        /// </summary>
        private void DeleteEmulator(FileLayout nodeInitialized, ExtensibleGraphicPath nextData)
        {
            nextData.BuildPage();
        }

        /// <summary>
        /// For 12 6: the counter rises on entry and falls on exit, so nesting depth stays below 8.
        /// The second selected array is interpreted first, then the path's OrderForm is called with
        /// the two offsets, then the first array is interpreted. Nothing is interpreted unless both
        /// arrays were found.
        /// </summary>
        private void JoinProject(FileLayout nodeInitialized, FileLayout nextData, ExtensibleGraphicPath childId, Dictionary<int, int> sessionLength)
        {
            this.nextData++;
            if (this.nextData >= 8)
            {
                return;
            }

            byte[] nektsubr, nektgsubr;
            double nektx, nekty;
            SelectVector(nodeInitialized, out nektsubr, out nektgsubr, out nektx, out nekty);
            if (nektsubr != null && nektgsubr != null)
            {
                UpdateOptions(nektgsubr, 0, nodeInitialized, nextData, childId, sessionLength);
                childId.OrderForm(nektx, nekty);
                UpdateOptions(nektsubr, 0, nodeInitialized, nextData, childId, sessionLength);
            }

            this.nextData--;
        }

        /// <summary>
        /// Needs at least four values. Extra ones are read and dropped until four remain, then x
        /// offset, y offset and two numbers are read. The numbers pass through an int cast and are
        /// looked up with ToggleTreeNode. With fewer than four values both arrays stay null and
        /// both offsets 0.
        /// </summary>
        private void SelectVector(FileLayout nodeInitialized, out byte[] nextData, out byte[] childId, out double sessionLength, out double containerSet)
        {
            int a1 = 0, a0 = 0;
            sessionLength = containerSet = 0;
            nextData = childId = null;
            if (nodeInitialized.EditAspect >= 4)
            {
                while (nodeInitialized.EditAspect >= 5)
                {
                    double c = nodeInitialized.ReplaceFile();
                }
                sessionLength = nodeInitialized.ReplaceFile();
                containerSet = nodeInitialized.ReplaceFile();
                a1 = (int)nodeInitialized.ReplaceFile();
                a0 = (int)nodeInitialized.ReplaceFile();
                childId = this.sessionLength.ToggleTreeNode(a1);
                nextData = this.sessionLength.ToggleTreeNode(a0);
            }
        }

        /// <summary>
        /// Byte 11 routes here and has no effect.
        /// </summary>
        private void GenerateAspect()
        {
        }

        /// <summary>
        /// The number read first is recorded before the recursive call and removed after it. An
        /// array that reaches itself again, directly or through others, returns at once instead of
        /// recursing forever, while the same number can still be used again in sequence. When the
        /// stream has no array for the number, nothing runs.
        /// </summary>
        private void BatchBuildImage(int nodeInitialized, FileLayout nextData, FileLayout childId, ExtensibleGraphicPath sessionLength, Dictionary<int, int> containerSet)
        {
            int a = (int)nextData.SplitBookmark();
            if (containerSet.ContainsKey(a))
            {
                return;
            }
            containerSet[a] = a;
            byte[] nektcallgsubr = this.sessionLength.UpdateTemplate(a);
            if (nektcallgsubr != null)
            {
                UpdateOptions(nektcallgsubr, nodeInitialized, nextData, childId, sessionLength, containerSet);
            }
            containerSet.Remove(a);
        }

        /// <summary>
        /// For 12 16: the first operand selects the action and the second is read and discarded.
        /// Selector 1 starts buffering at slot 0 and selector 2 advances the slot. Selector 3
        /// pushes 3 onto the second layout, and other selectors do nothing.
        /// </summary>
        private void ConnectStub(FileLayout nodeInitialized, FileLayout nextData, ExtensibleGraphicPath childId)
        {
            int a = (int)nodeInitialized.SplitBookmark();
            double l = nodeInitialized.SplitBookmark();

            switch (a)
            {
                case 0:
                    {
                        int b = (int)nodeInitialized.SplitBookmark();
                        int c = (int)nodeInitialized.SplitBookmark();
                        double o = nodeInitialized.SplitBookmark();

                        // The buffer is drawn only when the index reached exactly 7, so seven
                        // slots have been filled. The first curve starts at the sum of points 0
                        // and 1, and points 4 to 6 form the second curve.
                        if (valuesEnabled == 7)
                        {
                            double p1 = userDataHeader[0].X;
                            double a1 = userDataHeader[0].Y;
                            double p0 = p1 + userDataHeader[1].X;
                            double p2 = a1 + userDataHeader[1].Y;
                            double p3 = userDataHeader[2].X;
                            double p4 = userDataHeader[2].Y;
                            double p5 = userDataHeader[3].X;
                            double p6 = userDataHeader[3].Y;
                            childId.DisposeServer(p0, p2, p3, p4, p5, p6);

                            p0 = userDataHeader[4].X;
                            p2 = userDataHeader[4].Y;
                            p3 = userDataHeader[5].X;
                            p4 = userDataHeader[5].Y;
                            p5 = userDataHeader[6].X;
                            p6 = userDataHeader[6].Y;
                            childId.DisposeServer(p0, p2, p3, p4, p5, p6);
                        }

                        // Selector 0 always ends buffering and resets the index, whether or not
                        // the buffer was drawn, and leaves b and c on the second layout for
                        // CheckToolbar.
                        syncObjectSet = false;
                        valuesEnabled = 0;

                        nextData.DeleteAddin(b);
                        nextData.DeleteAddin(c);
                        return;
                    }
                case 1:
                    syncObjectSet = true;
                    valuesEnabled = 0;
                    return;

                case 2:
                    valuesEnabled++;
                    return;

                case 3:
                    nextData.DeleteAddin(3);
                    return;
            }
        }

        /// <summary>
        /// For 12 17: moves one value from the second layout onto the main one, or pushes 0 when
        /// the second layout is empty. This lets values left by ConnectStub return to the operand
        /// list.
        /// </summary>
        private void CheckToolbar(FileLayout nodeInitialized, FileLayout nextData)
        {
            if (nextData.EditAspect > 0)
            {
                double a = nextData.SplitBookmark();
                nodeInitialized.DeleteAddin(a);
            }
            else
            {
                nodeInitialized.DeleteAddin(0);
            }
        }

        /// <summary>
        /// Pushes 0 if either operand is 0, otherwise 1.
        /// </summary>
        private void ExtractDockingPane(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double a3 = nodeInitialized.SplitBookmark();
            if (a3 == 0 || a == 0)
            {
                nodeInitialized.DeleteAddin(0);
            }
            else
            {
                nodeInitialized.DeleteAddin(1);
            }
        }

        /// <summary>
        /// Pushes 0 only when both operands are 0, otherwise 1.
        /// </summary>
        private void DeployEmulator(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double a3 = nodeInitialized.SplitBookmark();
            if (a3 == 0 && a == 0)
            {
                nodeInitialized.DeleteAddin(0);
            }
            else
            {
                nodeInitialized.DeleteAddin(1);
            }
        }

        /// <summary>
        /// Pushes 1 for an operand of 0 and 0 for anything else.
        /// </summary>
        private void DisconnectSolution(FileLayout nodeInitialized)
        {
            if (nodeInitialized.SplitBookmark() == 0)
            {
                nodeInitialized.DeleteAddin(1);
            }
            else
            {
                nodeInitialized.DeleteAddin(0);
            }
        }

        /// <summary>
        /// Pushes 1 when the two operands are equal, otherwise 0.
        /// </summary>
        private void Deploy(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double a3 = nodeInitialized.SplitBookmark();
            if (a3 == a)
            {
                nodeInitialized.DeleteAddin(1);
            }
            else
            {
                nodeInitialized.DeleteAddin(0);
            }
        }

        /// <summary>
        /// Of four operands read in order a, a1, a0, a3, it pushes a3 when a1 is not greater than a
        /// and a0 otherwise; reads 5, 3, 7, 9 push 9.
        /// </summary>
        private void IncreaseProcess(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double a1 = nodeInitialized.SplitBookmark();
            double a0 = nodeInitialized.SplitBookmark();
            double a3 = nodeInitialized.SplitBookmark();
            if (a1 <= a)
            {
                nodeInitialized.DeleteAddin(a3);
            }
            else
            {
                nodeInitialized.DeleteAddin(a0);
            }
        }

        /// <summary>
        /// Reads the slot index first, then the value, and stores it only for indices 0 to 63; a
        /// fractional index is truncated by the int cast.
        /// </summary>
        private void FreeToolbar(FileLayout nodeInitialized)
        {
            int i0 = (int)nodeInitialized.SplitBookmark();

            double g0 = nodeInitialized.SplitBookmark();
            if (i0 >= 0 && i0 < containerSet.Length)
            {
                containerSet[i0] = g0;
            }
        }

        /// <summary>
        /// Pushes the stored value for an index from 0 to 63; any other index pushes nothing.
        /// </summary>
        private void FindLine(FileLayout nodeInitialized)
        {
            int i0 = (int)nodeInitialized.SplitBookmark();

            if (i0 >= 0)
            {
                if (i0 < containerSet.Length)
                {
                    nodeInitialized.DeleteAddin(containerSet[i0]);
                }
            }
        }

        /// <summary>
        /// Pushes the absolute value of one operand.
        /// </summary>
        private void JoinQueue(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(Math.Abs(a));
        }

        /// <summary>
        /// Pushes the sum of two operands.
        /// </summary>
        private void SplitCommand(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double b = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(b + a);
        }

        /// <summary>
        /// Pushes the second operand read minus the first: reads 2 then 5 push 3.
        /// </summary>
        private void SortCondition(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(b - a);
        }

        /// <summary>
        /// Pushes the second operand read divided by the first, or 0 when the first is 0; reads 4
        /// then 10 push 2.5.
        /// </summary>
        private void OpenNetwork(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double b = nodeInitialized.SplitBookmark();
            if (a == 0)
            {
                nodeInitialized.DeleteAddin(0);
            }
            else
            {
                nodeInitialized.DeleteAddin(b / a);
            }
        }

        /// <summary>
        /// Pushes the negated operand.
        /// </summary>
        private void ExtractDirectory(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            nodeInitialized.DeleteAddin(-a);
        }

        /// <summary>
        /// Pushes a value from a new Random narrowed to float, in the range 0 to 1, with 0 replaced
        /// by 1 so the result is never zero.
        /// </summary>
        private void UncheckGroup(FileLayout nodeInitialized)
        {
            double a = (float)new Random().NextDouble();
            if (a == 0)
                a = 1;
            nodeInitialized.DeleteAddin(a);
        }

        /// <summary>
        /// Pushes the product of two operands.
        /// </summary>
        private void CheckFunction(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();

            double l1 = nodeInitialized.SplitBookmark();
            nodeInitialized.DeleteAddin(l1 * a);
        }

        /// <summary>
        /// Pushes the square root narrowed to float; negative operands count as 0, so -4 pushes 0.
        /// </summary>
        private void PublishToolbox(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            if (a < 0)
                a = 0;
            nodeInitialized.DeleteAddin((float)Math.Sqrt(a));
        }

        /// <summary>
        /// Consumes one operand without pushing anything.
        /// </summary>
        private void TestPackage(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
        }

        /// <summary>
        /// Reads two operands and pushes them back in the order they were read.
        /// </summary>
        private void PublishLine(FileLayout nodeInitialized)
        {
            double a = nodeInitialized.SplitBookmark();
            double a1 = nodeInitialized.SplitBookmark();
            nodeInitialized.DeleteAddin(a);
            nodeInitialized.DeleteAddin(a1);
        }

        /// <summary>
        /// Pushes a copy of an existing element counted from the end: with EditAspect 5 and operand
        /// 2 it reads index 2, and operand 0 reads the last element. Out-of-range operands are
        /// treated as 0.
        /// </summary>
        private void JoinView(FileLayout nodeInitialized)
        {
            int a = (int)nodeInitialized.SplitBookmark();

            if (a < 0 || a >= nodeInitialized.EditAspect)
            {
                a = 0;
            }
            nodeInitialized.DeleteAddin(nodeInitialized[nodeInitialized.EditAspect - a - 1]);
        }

        /// <summary>
        /// Reads a then i2 and calls the layout's DisableDrive(i2, a) only when i2 is positive.
        /// </summary>
        private void CloneDatabase(FileLayout nodeInitialized)
        {
            int a = (int)nodeInitialized.SplitBookmark();
            int i2 = (int)nodeInitialized.SplitBookmark();
            if (i2 > 0)
            {
                nodeInitialized.DisableDrive(i2, a);
            }
        }

        /// <summary>
        /// Pushes the value the layout's BuildPage returns back onto the same layout.
        /// </summary>
        private void UpdateVector(FileLayout nodeInitialized)
        {
            nodeInitialized.DeleteAddin(nodeInitialized.BuildPage());
        }

    }
}
