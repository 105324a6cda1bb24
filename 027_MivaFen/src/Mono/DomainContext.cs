/*
 * Rewrites a parsed PDF content stream into the output stream nodePosition, changing whatever
 * falls inside the redaction areas held by the FunctionScope context. HandleOperator copies most
 * operators byte for byte from the source. Array text operators go through FreeProject, which
 * drops glyphs inside the areas and puts spacing numbers in their place. An XObject draw goes
 * either to BatchBuildAction, which edits an image's pixels, or to GeneratePartition, which
 * re-parses a form with a child DomainContext and writes the new content back into the form
 * stream. When the context's FindPlugin flag is set, changed images get new resource names, which
 * are recorded in optionsLength and outputList and used by HandleEndParsing after parsing ends.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;
using MivaFen.Content;

namespace MivaFen.Mono
{
    /// <summary>
    /// GeneratePartition creates a separate instance for each form, so a form's output and name
    /// maps never mix with those of the stream that draws it.
    /// </summary>
    internal class DomainContext : ComponentService
    {
        /// <summary>
        /// Scratch buffer of 16384 bytes for copying source operator bytes into nodePosition in
        /// chunks; a longer span is copied over several reads.
        /// </summary>
        private byte[] lastCaption;

        /// <summary>
        /// Maps the name an image XObject was drawn under to the name its edited copy was
        /// registered under; it is filled only when FindPlugin is set and the image changed.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> optionsLength;

        /// <summary>
        /// Names of image XObjects that were drawn under FindPlugin and came back from
        /// BatchBuildAction with the same name; HandleEndParsing skips these names.
        /// </summary>
        private HashSet<PdfCosName> outputList;

        /// <summary>
        /// Output content stream. Every rewritten or copied operator is appended here in parse
        /// order, and GeneratePartition reads a child's copy of it once that child has finished
        /// parsing.
        /// </summary>
        private PdfBlockStream nodePosition;

        /// <summary>
        /// Exposes the output stream so a caller can put in a fresh stream before parsing, as
        /// GeneratePartition does for its child.
        /// </summary>
        internal PdfBlockStream AllocateDialog
        {
            get
            {
                return nodePosition;
            }
            set
            {
                nodePosition = value;
            }
        }

        /// <summary>
        /// Top-level constructor: it hands the buffer to the base and binds the content stream
        /// container through ClearReference before building the per-instance state.
        /// </summary>
        internal DomainContext(PdfContentStreamContainer syncObjectHandle, byte[] firstNode)
            : base(firstNode)
        {
            ClearReference(syncObjectHandle);
            nodePosition = new PdfBlockStream();
            lastCaption = new byte[16384];
            optionsLength = new Dictionary<PdfCosName, PdfCosName>();
            outputList = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Constructor for nested forms: the inherited graphics state goes to the base, so text and
        /// images in the form are measured against the parent's CTM. This constructor does not call
        /// ClearReference.
        /// </summary>
        internal DomainContext(PdfContentStreamContainer syncObjectHandle, PdfGraphicsState firstNode, byte[] nodeInstance)
            : base(syncObjectHandle, firstNode, -1, nodeInstance)
        {
            nodePosition = new PdfBlockStream();
            lastCaption = new byte[16384];
            optionsLength = new Dictionary<PdfCosName, PdfCosName>();
            outputList = new HashSet<PdfCosName>();
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Length of the current operator's bytes in the source, taken before any base call;
            // the branches that copy raw bytes rely on it.
            long num = operatorEndIndex - operatorStartIndex;
            // These single-string text operators write nothing here, so their output depends
            // entirely on the base handler.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            // The array form of text showing is rebuilt from its operand through RegisterProcess
            // instead of being copied.
            if (op == PdfContentStreamOperatorType.ShowText2)
            {
                RegisterProcess(graphicsState.Peek(), context as PluginStream, objectOperands[0] as PdfCosArray);
                return;
            }
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // The named XObject is looked up in the scope's resource dictionary. If it is
                // missing or is not a stream, nothing is written, so the draw does not appear in
                // the output.
                PdfCosDictionary disableDevice = (context as PluginStream).DisableDevice;
                PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
                PdfCosStream pdfCosStream = PdfContentStreamContainer.InsertEmulator(disableDevice, PdfNames.XObject, pdfCosName) as PdfCosStream;
                if (pdfCosStream != null)
                {
                    // The value under a fixed key picks the case: one value routes to image
                    // editing and another to form re-parsing. Any other value leaves the draw out
                    // of the output.
                    string text = pdfCosStream.ViewCommand(ClientSettings.CloneDirectory(439), "");
                    if (text == ClientSettings.CloneDirectory(12840))
                    {
                        // The image may be edited in place or, under FindPlugin, copied under a
                        // new name; the returned name is the one written into the rebuilt draw
                        // operator.
                        PdfCosName deployDatabaseInfo = BatchBuildAction(graphicsState.Peek(), context as FunctionScope, pdfCosName, pdfCosStream);
                        BookmarkInvoker.CloneDirectory(nodePosition, deployDatabaseInfo.Value + ClientSettings.CloneDirectory(24823));
                        // Records whether this use kept its name or was redirected, so
                        // HandleEndParsing can act on the old entry. If one name is drawn twice
                        // and changed both times, the map keeps the later new name.
                        if ((context as FunctionScope).FindPlugin)
                        {
                            if (deployDatabaseInfo.Equals(pdfCosName))
                            {
                                outputList.Add(pdfCosName);
                            }
                            else
                            {
                                optionsLength[pdfCosName] = deployDatabaseInfo;
                            }
                        }
                    }
                    else if (text == ClientSettings.CloneDirectory(14729))
                    {
                        // The form's own content stream is rewritten in place, so the draw keeps
                        // its original name.
                        GeneratePartition(graphicsState.Peek(), context as FunctionScope, pdfCosStream, ancestors);
                        BookmarkInvoker.CloneDirectory(nodePosition, pdfCosName.Value + ClientSettings.CloneDirectory(24823));
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // After the base handler reads the inline image, the source position marks its
                // end. The whole image, data included, is then copied verbatim, and its pixels are
                // not edited by this class.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                operatorEndIndex = firstLine.DeployDatabase.Position;
                // Rewinds to the operator start and copies in chunks of at most
                // lastCaption.Length. For example, a 40000-byte span is copied as 16384, 16384 and
                // 7232 bytes. Read may return fewer bytes than asked, so num falls by the count
                // actually read.
                firstLine.DeployDatabase.Position = operatorStartIndex;
                num = operatorEndIndex - operatorStartIndex;
                while (num > 0)
                {
                    int num2 = (int)Math.Min(num, lastCaption.Length);
                    num2 = firstLine.DeployDatabase.Read(lastCaption, 0, num2);
                    nodePosition.Write(lastCaption, 0, num2);
                    num -= num2;
                }
            }
            else
            {
                // Any other operator is passed to the base for state tracking, then copied
                // unchanged from the source bytes of the span measured on entry.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                firstLine.DeployDatabase.Position = operatorStartIndex;
                while (num > 0)
                {
                    int num3 = (int)Math.Min(num, lastCaption.Length);
                    num3 = firstLine.DeployDatabase.Read(lastCaption, 0, num3);
                    nodePosition.Write(lastCaption, 0, num3);
                    num -= num3;
                }
            }
        }

        /// <summary>
        /// Rebuilds a single-string text operator as an array operator. The string is wrapped in a
        /// one-element array, filtered by FreeProject, and written between fixed tokens.
        /// </summary>
        protected internal override void ExtractDatabase(PdfGraphicsState syncObjectHandle, PluginStream firstNode, PdfCosString nodeInstance, PdfContentStreamOperatorType handlerID, int nodeID)
        {
            PdfCosArray firstNode2 = new PdfCosArray(new PdfCosObject[] { nodeInstance });
            PdfCosArray pdfCosArray = FreeProject(syncObjectHandle, firstNode, firstNode2);
            if (pdfCosArray != null)
            {
                // For ShowText4, the current word spacing and character spacing from the graphics
                // state are emitted first, each followed by a fixed token, ahead of the array.
                // ShowText3 gets only the leading fixed token.
                if (handlerID == PdfContentStreamOperatorType.ShowText4)
                {
                    BookmarkInvoker.Register((Stream)nodePosition, new double[] { syncObjectHandle.WordSpacing });
                    BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25585));
                    BookmarkInvoker.Register((Stream)nodePosition, new double[] { syncObjectHandle.CharacterSpacing });
                    BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25594));
                    BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25576));
                }
                else if (handlerID == PdfContentStreamOperatorType.ShowText3)
                {
                    BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25576));
                }
                // The filtered array is serialized straight into nodePosition, starting at offset
                // zero of the FunctionContext.
                FunctionContext functionContext = new FunctionContext(0, nodePosition, new ConfigEventArgs(), false);
                pdfCosArray.OpenMenuItem(functionContext, 0L);
                BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25603));
            }
            else
            {
                // Fallback: copies the operator's original bytes unchanged.
                firstLine.DeployDatabase.Position = operatorStartIndex;
                long num = operatorEndIndex - operatorStartIndex;
                while (num > 0)
                {
                    int num2 = (int)Math.Min(num, lastCaption.Length);
                    num2 = firstLine.DeployDatabase.Read(lastCaption, 0, num2);
                    nodePosition.Write(lastCaption, 0, num2);
                    num -= num2;
                }
            }
        }

        /// <summary>
        /// Writes a fixed token, then the filtered array, then a closing token, so the array
        /// operator keeps its shape while redacted glyphs become spacing numbers.
        /// </summary>
        private void RegisterProcess(PdfGraphicsState syncObjectHandle, PluginStream firstNode, PdfCosArray nodeInstance)
        {
            BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25093));
            PdfCosArray pdfCosArray = FreeProject(syncObjectHandle, firstNode, nodeInstance);
            FunctionContext functionContext = new FunctionContext(0, nodePosition, new ConfigEventArgs(), false);
            pdfCosArray.OpenMenuItem(functionContext, 0L);
            BookmarkInvoker.CloneDirectory(nodePosition, ClientSettings.CloneDirectory(25603));
        }

        /// <summary>
        /// Returns a copy of a text array in which glyphs inside text areas are removed, each
        /// removed run replaced by a negative number equal to its width. If the state has no font,
        /// the font has no entry in NavigateLine, or it has no metrics in ExitActivity, the input
        /// array is returned as it is.
        /// </summary>
        private PdfCosArray FreeProject(PdfGraphicsState syncObjectHandle, PluginStream firstNode, PdfCosArray nodeInstance)
        {
            PdfCosArray pdfCosArray = nodeInstance;
            // After a leading (0,0) pair, list holds one pair per string operand: its glyph count,
            // then the running total. Only the counts, at even indexes from 2 on, are read later.
            List<int> list = new List<int>();
            FunctionScope functionScope = firstNode as FunctionScope;
            if (syncObjectHandle.FontDictionary == null)
            {
                return pdfCosArray;
            }
            if (!firstNode.NavigateLine.ContainsKey(syncObjectHandle.FontDictionary))
            {
                return pdfCosArray;
            }
            FunctionSettings functionSettings = firstNode.NavigateLine[syncObjectHandle.FontDictionary];
            List<PdfTextGlyph> list2 = new List<PdfTextGlyph>();
            // Running sum of the numeric adjustments seen so far in the array.
            double num = 0.0;
            int num3 = 0;
            list.Add(0);
            list.Add(0);
            for (int i = 0; i < nodeInstance.Length; i++)
            {
                if (nodeInstance[i] is PdfCosString)
                {
                    // Each string is decoded into glyphs with the font's FunctionSettings. The
                    // first corner's X of every glyph is seeded with the adjustment sum before
                    // layout.
                    List<PdfTextGlyph> list3 = functionSettings.Register(((PdfCosString)nodeInstance[i]).BinaryValue);
                    for (int j = 0; j < list3.Count; j++)
                    {
                        list3[j].GlyphCorners[0].X = num;
                    }
                    list2.AddRange(list3);
                    num3 += list3.Count;
                    list.Add(list3.Count);
                    list.Add(num3);
                }
                else if (nodeInstance[i] is PdfCosNumber)
                {
                    num += ((PdfCosNumber)nodeInstance[i]).Value;
                }
            }
            double x;
            double y;
            // Combined matrix of CTM and text matrix; its vertical scale y turns the font size
            // into a device height for layout.
            PdfMatrix pdfMatrix = new PdfMatrix(syncObjectHandle.CTM);
            pdfMatrix.Multiply(syncObjectHandle.Tm);
            pdfMatrix.GetScaleFactor(out x, out y);
            PdfTextFragment pdfTextFragment = new PdfTextFragment(contentStreamContainer);
            pdfTextFragment.FontSize = syncObjectHandle.FontSize;
            pdfTextFragment.Glyphs = new PdfTextGlyphCollection(list2);
            if (firstNode.ExitActivity.ContainsKey(syncObjectHandle.FontDictionary))
            {
                PdfFontMetrics pdfFontMetrics = firstNode.ExitActivity[syncObjectHandle.FontDictionary];
                double num4 = pdfFontMetrics.SpaceWidth;
                // A zero space width, or text drawn in the invisible rendering mode, falls back to
                // a space width of 128.
                if (num4 == 0.0 || syncObjectHandle.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                {
                    num4 = 128.0;
                }
                pdfTextFragment.FindPlugin(syncObjectHandle.FontSize * y, num4);
                DetachView(pdfTextFragment, syncObjectHandle, pdfFontMetrics, num4, null);
                // Glyphs flagged DisposeMethod are removed from the fragment, walking backwards so
                // a removal does not shift indexes still to be visited.
                for (int num5 = pdfTextFragment.Glyphs.Count - 1; num5 >= 0; num5--)
                {
                    if (pdfTextFragment.Glyphs[num5].DisposeMethod)
                    {
                        pdfTextFragment.Glyphs.CloneDirectory(num5);
                    }
                }
                // For each string, list4 gets run pairs of (local start, length) for glyphs hit by
                // a text area; for example, hits at local glyphs 2, 3 and 5 give [2, 2, 5, 1].
                // num6 is the global index of the string's first glyph.
                int num6 = 0;
                List<List<int>> list4 = new List<List<int>>();
                for (int k = 2; k < list.Count; k += 2)
                {
                    List<int> list5 = new List<int>();
                    list4.Add(list5);
                    for (int l = num6; l < list[k] + num6; l++)
                    {
                        for (int m = 0; m < functionScope.CloneTextFile.Count; m++)
                        {
                            // Only areas flagged for text are tested, and UncheckGroup picks which
                            // of the two VectorLoader tests compares the area with the glyph
                            // corners. A glyph is counted once, at the first area that matches it.
                            if ((functionScope.ReplaceGroup[m] & PdfContentRedactType.Text) != 0)
                            {
                                bool flag = functionScope.UncheckGroup[m]
                                    ? VectorLoader.AddOutline(functionScope.CloneTextFile[m], list2[l].GlyphCorners)
                                    : VectorLoader.DeployDatabase(functionScope.CloneTextFile[m], list2[l].GlyphCorners);
                                if (flag)
                                {
                                    if (list5.Count == 0)
                                    {
                                        list5.Add(l - num6);
                                        list5.Add(1);
                                        break;
                                    }
                                    int num7 = list5.Count;
                                    // A hit directly after the last run extends that run;
                                    // otherwise it starts a new run.
                                    if (list5[num7 - 2] + list5[num7 - 1] == l - num6)
                                    {
                                        list5[num7 - 1] = list5[num7 - 1] + 1;
                                        break;
                                    }
                                    list5.Add(l - num6);
                                    list5.Add(1);
                                    break;
                                }
                            }
                        }
                    }
                    num6 += list[k];
                }
                // A second pass rebuilds the array. Numbers are kept, operands that are neither
                // numbers nor strings are left out, and strings without hits are kept whole. num9
                // is the global index of the current string's first glyph in list2.
                pdfCosArray = new PdfCosArray();
                num6 = 0;
                int num9 = 0;
                for (int n = 0; n < nodeInstance.Length; n++)
                {
                    if (nodeInstance[n].Type == PdfCosObjectType.Number)
                    {
                        pdfCosArray.Add(nodeInstance[n]);
                        continue;
                    }
                    if (nodeInstance[n].Type != PdfCosObjectType.String)
                    {
                        continue;
                    }
                    List<int> list8 = list4[num6];
                    if (list8.Count > 0)
                    {
                        PdfCosString pdfCosString = null;
                        List<byte> list9 = new List<byte>();
                        double num10 = 0.0;
                        int num11 = 0;
                        for (int num12 = 0; num12 < list8.Count; num12 += 2)
                        {
                            int num13 = list8[num12];
                            int num14 = list8[num12 + 1];
                            list9.Clear();
                            // Glyphs between the end of the previous run and the start of this run
                            // are re-encoded as a new string.
                            for (int num15 = num11 + num9; num15 < num13 + num9; num15++)
                            {
                                // Each glyph code is written as SelectTreeNode bytes, most
                                // significant first; for example, code 0x0102 with a length of 2
                                // gives 0x01 then 0x02.
                                int num16 = (list2[num15].SelectTreeNode - 1) * 8;
                                for (int num17 = 0; num17 < list2[num15].SelectTreeNode; num17++)
                                {
                                    list9.Add((byte)((list2[num15].DisconnectFile >> num16) & 0xFF));
                                    num16 -= 8;
                                }
                            }
                            if (list9.Count > 0)
                            {
                                pdfCosString = new PdfCosString();
                                pdfCosString.BinaryValue = list9.ToArray();
                                pdfCosArray.Add(pdfCosString);
                            }
                            num10 = 0.0;
                            // The widths of the removed glyphs are summed and written as a
                            // negative number in thousandths of the font size; for example, a
                            // width of 5 with TransformedFontSize 10 gives -500. In PDF array
                            // text, a negative number moves the next glyph forward by that amount.
                            // A zero total adds no number.
                            for (int num18 = num13 + num9; num18 < num13 + num14 + num9; num18++)
                            {
                                num10 += list2[num18].Width;
                            }
                            if (num10 > 0.0)
                            {
                                PdfCosNumber pdfCosNumber = new PdfCosNumber((0.0 - num10) * 1000.0 / Math.Abs(pdfTextFragment.TransformedFontSize));
                                pdfCosArray.Add(pdfCosNumber);
                            }
                            num11 = num13 + num14;
                        }
                        list9.Clear();
                        // Glyphs after the last run, up to the string's glyph count
                        // list[2*(num6+1)], form the closing string.
                        for (int num19 = num11 + num9; num19 < list[2 * (num6 + 1)] + num9; num19++)
                        {
                            int num20 = (list2[num19].SelectTreeNode - 1) * 8;
                            for (int num21 = 0; num21 < list2[num19].SelectTreeNode; num21++)
                            {
                                list9.Add((byte)((list2[num19].DisconnectFile >> num20) & 0xFF));
                                num20 -= 8;
                            }
                        }
                        if (list9.Count > 0)
                        {
                            pdfCosString = new PdfCosString();
                            pdfCosString.BinaryValue = list9.ToArray();
                            pdfCosArray.Add(pdfCosString);
                        }
                    }
                    else
                    {
                        pdfCosArray.Add(nodeInstance[n]);
                    }
                    // Advances to the next string's glyphs whether or not it had hits, so list4
                    // and list stay aligned with the string operands.
                    num9 += list[2 * (num6 + 1)];
                    num6++;
                }
            }
            return pdfCosArray;
        }

        /// <summary>
        /// Edits an image XObject's pixels inside each image area, re-encodes the image, and
        /// returns the name the draw should use. The parameters optionsLength and outputList hide
        /// the fields of the same names, so here they are the drawn name and the image stream, not
        /// the maps.
        /// </summary>
        private PdfCosName BatchBuildAction(PdfGraphicsState syncObjectHandle, FunctionScope firstNode, PdfCosName optionsLength, PdfCosStream outputList)
        {
            // The image fills the unit square in its own space, so transforming the four corners
            // by the CTM gives its quad in the coordinates the areas use.
            PdfPoint[] array = new PdfPoint[4]{
                new PdfPoint(0.0, 0.0),
                new PdfPoint(1.0, 0.0),
                new PdfPoint(1.0, 1.0),
                new PdfPoint(0.0, 1.0)
            };
            syncObjectHandle.CTM.TransformPoints(array);
            PdfVisualImage pdfVisualImage = null;
            for (int i = 0; i < firstNode.CloneTextFile.Count; i++)
            {
                if ((firstNode.ReplaceGroup[i] & PdfContentRedactType.Image) == 0)
                {
                    continue;
                }
                // AddOutline gives the part of the area that overlaps the quad; an area with no
                // overlap is skipped.
                PdfPoint[] array2 = firstNode.CloneTextFile[i].AddOutline(array);
                if (array2 == null || array2.Length == 0)
                {
                    continue;
                }
                // The overlap is mapped back to unit-square coordinates so it can be scaled to
                // pixels.
                syncObjectHandle.CTM.InverseTransformPoints(array2);
                if (pdfVisualImage == null)
                {
                    // The image is decoded once, at the first overlapping area. If no area
                    // overlaps it stays null, and the stream is left untouched.
                    pdfVisualImage = PdfImageDecoder.BatchBuildTeltanex(outputList);
                }
                pdfVisualImage.NavigatePage(firstNode.ResolveActivity[i]);
                // The pixel bounding box starts inverted, with each minimum at the far edge and
                // each maximum at zero, so the first point sets it.
                int num = pdfVisualImage.Height - 1;
                int num2 = 0;
                int num3 = pdfVisualImage.Width - 1;
                int num4 = 0;
                for (int j = 0; j < array2.Length; j++)
                {
                    // X is scaled to 0..Width-1 and rounded. Y is flipped because row 0 is the
                    // top. For example, with Width 101 and Height 201, the point (0.5, 0.25)
                    // becomes column 50 (50.5 truncated) and row 150. Both values are clamped to
                    // the image.
                    array2[j].X = (int)(array2[j].X * (double)(pdfVisualImage.Width - 1) + 0.5);
                    array2[j].X = ((array2[j].X < 0.0) ? 0.0 : ((array2[j].X > (double)(pdfVisualImage.Width - 1)) ? ((double)(pdfVisualImage.Width - 1)) : array2[j].X));
                    array2[j].Y = (int)((1.0 - array2[j].Y) * (double)(pdfVisualImage.Height - 1) + 0.5);
                    array2[j].Y = ((array2[j].Y < 0.0) ? 0.0 : ((array2[j].Y > (double)(pdfVisualImage.Height - 1)) ? ((double)(pdfVisualImage.Height - 1)) : array2[j].Y));
                    if (array2[j].X < (double)num3)
                    {
                        num3 = (int)array2[j].X;
                    }
                    if (array2[j].X > (double)num4)
                    {
                        num4 = (int)array2[j].X;
                    }
                    if (array2[j].Y < (double)num)
                    {
                        num = (int)array2[j].Y;
                    }
                    if (array2[j].Y > (double)num2)
                    {
                        num2 = (int)array2[j].Y;
                    }
                }
                // Four points whose two diagonals span equal widths and heights are treated as a
                // rectangle. A box covering the whole image goes to CleanSolution; any other box
                // goes to SortBuilder.
                if (array2.Length == 4 && Math.Abs(array2[0].X - array2[2].X) == Math.Abs(array2[1].X - array2[3].X) && Math.Abs(array2[0].Y - array2[2].Y) == Math.Abs(array2[1].Y - array2[3].Y))
                {
                    if (num3 == 0 && num4 == pdfVisualImage.Width - 1 && num == 0 && num2 == pdfVisualImage.Height - 1)
                    {
                        pdfVisualImage.CleanSolution();
                    }
                    else
                    {
                        pdfVisualImage.SortBuilder(num3, num, num4, num2);
                    }
                    continue;
                }
                // Any other polygon is scanned row by row. array3 holds, for each row counted from
                // the top of the box, the x ends that ShowForm finds on every edge, including the
                // closing edge from the last point back to the first. Each row with an entry then
                // goes to ClearServer.
                int[][] array3 = new int[num2 - num + 1][];
                for (int k = 0; k < array2.Length - 1; k++)
                {
                    ShowForm((int)array2[k].X, (int)array2[k].Y, (int)array2[k + 1].X, (int)array2[k + 1].Y, array3, num);
                }
                ShowForm((int)array2[array2.Length - 1].X, (int)array2[array2.Length - 1].Y, (int)array2[0].X, (int)array2[0].Y, array3, num);
                for (int n = 0; n < array3.Length; n++)
                {
                    if (array3[n] != null)
                    {
                        pdfVisualImage.ClearServer(array3[n][0], array3[n][1], n + num);
                    }
                }
            }
            if (pdfVisualImage != null)
            {
                // With FindPlugin, the edited image goes into a new stream copied from the
                // original dictionary and registered in the container's resources. The original
                // XObject stays as it was, and the new name is returned.
                if (firstNode.FindPlugin)
                {
                    PdfContentStreamContainer pdfContentStreamContainer = new PdfContentStreamContainer(firstNode.DisableDevice as PdfCosDictionaryContainer);
                    outputList = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(outputList.UncheckDomain));
                    optionsLength = new PdfCosName(pdfContentStreamContainer.FreeServer(outputList));
                }
                // Bilevel images (masks, or one bit per pixel) may be CCITT encoded; all other
                // images are Flate encoded with DecodeParms set to null.
                if (pdfVisualImage.IsImageMask || pdfVisualImage.BitsPerComponent * pdfVisualImage.ColorSpace.ColorComponentCount == 1)
                {
                    // For an image mask, the bytes of the first strip are inverted before
                    // encoding.
                    if (pdfVisualImage.IsImageMask)
                    {
                        byte[] array4 = ((PdfImageStream)pdfVisualImage.ImageStream).Strips[0];
                        for (int k = 0; k < array4.Length; k++)
                        {
                            array4[k] = (byte)(~array4[k]);
                        }
                    }
                    // If the value under a fixed key contains either of two fixed substrings, the
                    // data is CCITT encoded; otherwise it is Flate encoded.
                    string text = outputList.ViewCommand(ClientSettings.CloneDirectory(25610), "");
                    if (text.IndexOf(ClientSettings.CloneDirectory(25625)) != -1 || text.IndexOf(ClientSettings.CloneDirectory(25636)) != -1)
                    {
                        CcittEncoder ccittEncoder = new CcittEncoder(pdfVisualImage.Width, pdfVisualImage.Height, pdfVisualImage.ImageStream, true);
                        outputList.InternalStream = ccittEncoder.Encode();
                        outputList[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        PdfCosDictionary pdfCosDictionary = outputList[PdfNames.DecodeParms] as PdfCosDictionary;
                        // When DecodeParms is an array rather than a dictionary, it is replaced by
                        // one dictionary holding the first Columns and the first Height found
                        // among its dictionary entries. A value that is never found is left out.
                        if (pdfCosDictionary == null)
                        {
                            pdfCosDictionary = new PdfCosDictionary();
                            if (outputList[PdfNames.DecodeParms] is PdfCosArray)
                            {
                                int num5 = -1;
                                int num6 = -1;
                                for (int l = 0; l < ((PdfCosArray)outputList[PdfNames.DecodeParms]).Length; l++)
                                {
                                    PdfCosDictionary pdfCosDictionary2 = ((PdfCosArray)outputList[PdfNames.DecodeParms])[l] as PdfCosDictionary;
                                    if (pdfCosDictionary2 != null)
                                    {
                                        if (num5 == -1)
                                        {
                                            num5 = pdfCosDictionary2.ChangeConnection(PdfNames.Columns, -1);
                                        }
                                        if (num6 == -1)
                                        {
                                            num6 = pdfCosDictionary2.ChangeConnection(PdfNames.Height, -1);
                                        }
                                    }
                                }
                                if (num5 != -1)
                                {
                                    pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber(num5);
                                }
                                if (num6 != -1)
                                {
                                    pdfCosDictionary[PdfNames.Height] = new PdfCosNumber(num6);
                                }
                            }
                            outputList[PdfNames.DecodeParms] = pdfCosDictionary;
                        }
                        // BlackIs1 is set to true and K to -1, which in the PDF CCITTFaxDecode
                        // parameters means pure two-dimensional coding; Predictor is set to null.
                        pdfCosDictionary[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        pdfCosDictionary[PdfNames.K] = new PdfCosNumber(-1.0);
                        pdfCosDictionary[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        outputList.InternalStream = Filter.UncheckNode(pdfVisualImage.ImageStream);
                        outputList[PdfNames.Filter] = PdfNames.FlateDecode;
                        outputList[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    outputList.InternalStream = Filter.UncheckNode(pdfVisualImage.ImageStream);
                    outputList[PdfNames.Filter] = PdfNames.FlateDecode;
                    outputList[PdfNames.DecodeParms] = null;
                }
            }
            return optionsLength;
        }

        /// <summary>
        /// Walks one polygon edge in integer steps and records, for each row it crosses, where it
        /// meets that row in dataGrid[row - internalData]. The first edge to reach a row stores [x,
        /// -1], and any later edge overwrites slot 1. Sloped and vertical edges cover rows from the
        /// smaller y up to one before the larger y.
        /// </summary>
        private void ShowForm(int firstNode, int attrID, int maximum, int viewItem, int[][] dataGrid, int internalData)
        {
            // The endpoints are swapped so the walk always moves toward larger y.
            if (attrID > viewItem)
            {
                int num = attrID;
                attrID = viewItem;
                viewItem = num;
                int num2 = firstNode;
                firstNode = maximum;
                maximum = num2;
            }
            int num3 = maximum - firstNode;
            int num4 = (num3 > 0) ? 1 : (-1);
            int num5 = viewItem - attrID;
            // A horizontal edge marks only its own row, at the x of its first endpoint.
            if (num5 <= 0)
            {
                if (dataGrid[viewItem - internalData] == null)
                {
                    dataGrid[viewItem - internalData] = new int[2];
                    dataGrid[viewItem - internalData][0] = firstNode;
                    dataGrid[viewItem - internalData][1] = -1;
                }
                else
                {
                    dataGrid[viewItem - internalData][1] = firstNode;
                }
                return;
            }
            int num6 = Math.Abs(num3);
            // A vertical edge keeps the same x on every row.
            if (num6 == 0)
            {
                for (int num7 = num5; num7 > 0; num7--)
                {
                    if (dataGrid[attrID - internalData + num5 - num7] == null)
                    {
                        dataGrid[attrID - internalData + num5 - num7] = new int[2];
                        dataGrid[attrID - internalData + num5 - num7][0] = firstNode;
                        dataGrid[attrID - internalData + num5 - num7][1] = -1;
                    }
                    else
                    {
                        dataGrid[attrID - internalData + num5 - num7][1] = firstNode;
                    }
                }
                return;
            }
            // A 45-degree edge moves x by one step per row.
            if (num6 == num5)
            {
                for (int num8 = num5; num8 > 0; num8--)
                {
                    if (dataGrid[attrID - internalData + num5 - num8] == null)
                    {
                        dataGrid[attrID - internalData + num5 - num8] = new int[2];
                        dataGrid[attrID - internalData + num5 - num8][0] = firstNode;
                        dataGrid[attrID - internalData + num5 - num8][1] = -1;
                    }
                    else
                    {
                        dataGrid[attrID - internalData + num5 - num8][1] = firstNode;
                    }
                    firstNode += num4;
                }
                return;
            }
            // A steep edge uses an error term: |dx| is added each row, and x steps when the term
            // turns positive. For example, (0,0) to (3,6) gives x 0,1,1,2,2,3 on rows 0 to 5. For
            // leftward edges the term starts at 1-dy.
            if (num5 > num6)
            {
                int num9;
                if (num3 >= 0)
                {
                    num9 = 0;
                }
                else
                {
                    num9 = -num5 + 1;
                }
                for (int num10 = num5; num10 > 0; num10--)
                {
                    if (dataGrid[attrID - internalData + num5 - num10] == null)
                    {
                        dataGrid[attrID - internalData + num5 - num10] = new int[2];
                        dataGrid[attrID - internalData + num5 - num10][0] = firstNode;
                        dataGrid[attrID - internalData + num5 - num10][1] = -1;
                    }
                    else
                    {
                        dataGrid[attrID - internalData + num5 - num10][1] = firstNode;
                    }
                    if ((num9 += num6) > 0)
                    {
                        firstNode += num4;
                        num9 -= num5;
                    }
                }
                return;
            }
            // A shallow edge moves by the whole quotient |dx|/dy each row, plus one extra step
            // when the remainder's error term turns positive. For example, (0,0) to (7,2) gives x
            // 0 on row 0 and x 4 on row 1.
            int num11 = num6 / num5 * num4;
            int num12 = num6 % num5;
            int num13;
            if (num3 >= 0)
            {
                num13 = 0;
            }
            else
            {
                num13 = -num5 + 1;
            }
            for (int num14 = num5; num14 > 0; num14--)
            {
                if (dataGrid[attrID - internalData + num5 - num14] == null)
                {
                    dataGrid[attrID - internalData + num5 - num14] = new int[2];
                    dataGrid[attrID - internalData + num5 - num14][0] = firstNode;
                    dataGrid[attrID - internalData + num5 - num14][1] = -1;
                }
                else
                {
                    dataGrid[attrID - internalData + num5 - num14][1] = firstNode;
                }
                firstNode += num11;
                if ((num13 += num12) > 0)
                {
                    firstNode += num4;
                    num13 -= num5;
                }
            }
        }

        /// <summary>
        /// Re-parses a form XObject's content with a child DomainContext that carries the same
        /// areas and flags, then replaces the form's stream data with the Flate-compressed result.
        /// </summary>
        private void GeneratePartition(PdfGraphicsState syncObjectHandle, FunctionScope nodeInstance, PdfCosStream handlerID, HashSet<PdfCosDictionary> nodeID)
        {
            // ancestors holds the forms already open on the current path, so a form that appears
            // inside itself is skipped. The form is removed again on exit, so separate draws of
            // the same form are each processed.
            if (nodeID.Contains(handlerID))
            {
                return;
            }
            nodeID.Add(handlerID);
            // A form Matrix is applied to a copy of the graphics state, so the parent's CTM is
            // left unchanged.
            if (handlerID[PdfNames.Matrix] is PdfCosArray)
            {
                PdfMatrix change = new PdfMatrix(((PdfCosArray)handlerID[PdfNames.Matrix]).UnregisterSymbol());
                syncObjectHandle = PdfGraphicsState.Create(syncObjectHandle);
                syncObjectHandle.CTM.Multiply(change);
            }
            // The child shares workBuffer but works on its own FunctionScope, whose area lists are
            // filled from the parent's lists.
            DomainContext domainContext = new DomainContext(new PdfFormXObject(handlerID), syncObjectHandle, workBuffer);
            FunctionScope functionScope = new FunctionScope(handlerID);
            functionScope.CloneTextFile.AddRange(nodeInstance.CloneTextFile);
            functionScope.ResolveActivity.AddRange(nodeInstance.ResolveActivity);
            functionScope.ReplaceGroup.AddRange(nodeInstance.ReplaceGroup);
            functionScope.UncheckGroup.AddRange(nodeInstance.UncheckGroup);
            functionScope.FindPlugin = nodeInstance.FindPlugin;
            domainContext.Context = functionScope;
            // The child's output starts empty. After parsing it is rewound and becomes the form's
            // new data, with Filter set to FlateDecode and DecodeParms set to null to match.
            domainContext.AllocateDialog = new PdfBlockStream();
            domainContext.ParseContent(handlerID.DecodedStream, true, true, nodeID);
            domainContext.nodePosition.Position = 0L;
            handlerID[PdfNames.Filter] = PdfNames.FlateDecode;
            handlerID[PdfNames.DecodeParms] = null;
            handlerID.InternalStream = Filter.UncheckNode(domainContext.nodePosition);
            nodeID.Remove(handlerID);
        }

        /// <summary>
        /// Once the whole stream has been parsed under FindPlugin, each old XObject name that was
        /// swapped for a new one is passed to FindDeployment on the resource XObject dictionary,
        /// except names in outputList. Nothing happens if the container has no resource dictionary
        /// or no XObject dictionary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((context as FunctionScope).FindPlugin)
            {
                PdfCosDictionary pdfCosDictionary = contentStreamContainer.ClearControl();
                if (pdfCosDictionary != null)
                {
                    PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.XObject] as PdfCosDictionary;
                    if (pdfCosDictionary2 != null)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> option in optionsLength)
                        {
                            if (!outputList.Contains(option.Key))
                            {
                                pdfCosDictionary2.FindDeployment(option.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
