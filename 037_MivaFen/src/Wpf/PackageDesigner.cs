/*
 * Rewrites a PDF content stream into a new byte stream, removing text glyphs and image pixels that
 * fall inside redaction regions held by the parsing context. HandleOperator copies the raw bytes
 * of most operators unchanged into the output buffer. It rebuilds text-showing operands through
 * DisposeSelection, redraws images through SortComponent, and recurses into form XObjects through
 * ListNode with a nested instance. When the context's AllocateComponent flag is set, a redacted
 * image is copied under a new resource name instead of being changed in place. The name mapping
 * and the set of names still drawn unchanged are collected during parsing, so HandleEndParsing can
 * drop originals that no draw in this stream still uses as they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Wpf
{

    internal class PackageDesigner : MenuManager
    {
        /// <summary>
        /// Scratch buffer of 16384 bytes for copying operator bytes from the source stream to the
        /// output in chunks; its length caps each Read call.
        /// </summary>
        private byte[] handlerEnabled;
        /// <summary>
        /// Maps an image XObject name to the name of the redacted copy that replaced it; filled
        /// only when AllocateComponent is set, and read by HandleEndParsing.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> windowHandle;
        /// <summary>
        /// Image XObject names drawn at least once with no region overlapping them, so the original
        /// resource is still needed even if the same name is also a key of windowHandle.
        /// </summary>
        private HashSet<PdfCosName> activeOptions;
        /// <summary>
        /// Output stream that receives the rewritten content; it can be replaced through
        /// UpdateOptions, which ListNode does to collect a form's content separately.
        /// </summary>
        private PdfBlockStream reasonHandle;

        /// <summary>
        /// Used for a top-level container: the base receives only the bytes and the container is
        /// passed to PublishAddin, whereas the other constructor hands both to the base.
        /// </summary>
        internal PackageDesigner(PdfContentStreamContainer activeCancel, byte[] optionsHandle)
            : base(optionsHandle)
        {
            PublishAddin(activeCancel);
            this.reasonHandle = new PdfBlockStream();
            handlerEnabled = new byte[16384];
            windowHandle = new Dictionary<PdfCosName, PdfCosName>();
            activeOptions = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Used by ListNode for a form XObject: the base gets the form container, the graphics
        /// state passed in from the caller and the shared byte buffer, so nested parsing starts
        /// from the outer transformation.
        /// </summary>
        internal PackageDesigner(PdfContentStreamContainer activeCancel, PdfGraphicsState optionsHandle, byte[] handlerToken)
            : base(activeCancel, optionsHandle, -1, handlerToken)
        {
            this.reasonHandle = new PdfBlockStream();
            handlerEnabled = new byte[16384];
            windowHandle = new Dictionary<PdfCosName, PdfCosName>();
            activeOptions = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Gives callers the buffer of rewritten content; ListNode swaps in a fresh buffer for a
        /// nested instance, then reads it back after parsing.
        /// </summary>
        internal PdfBlockStream UpdateOptions
        {
            get { return reasonHandle; }
            set { reasonHandle = value; }
        }

        /// <summary>
        /// Routes each parsed operator: text-showing operators get redacted operands, XObject draws
        /// trigger image or form redaction, and everything else is copied byte for byte from the
        /// source span between operatorStartIndex and operatorEndIndex.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Length of the current operator's source bytes, taken before the base handler runs;
            // the inline-image branch recomputes it because the image data is read after this
            // point.
            long operatorByteCount = operatorEndIndex - operatorStartIndex;

            // These three text operators are left entirely to the base handler and nothing is
            // copied here, so their raw bytes reach the output only through whatever the base
            // handler writes.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                return;
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array operand is replaced by its redacted form; the operator's raw bytes are
                // not copied in this case.
                DisposeDockingPane(graphicsState.Peek(), context as AddinSet, objectOperands[0] as PdfCosArray);

                return;
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Resolves the operand name in the XObject resources of the current context. If
                // the name does not resolve to a stream, or the subtype matches neither branch,
                // nothing is written and the draw disappears from the output.
                PdfCosDictionary updateQueue = (context as AddinSet).PublishFunction;
                PdfCosName aliasBuilder = objectOperands[0] as PdfCosName;
                PdfCosStream xObjectStream = PdfContentStreamContainer.SaveDisk(updateQueue, PdfNames.XObject, aliasBuilder) as PdfCosStream;

                if (xObjectStream != null)
                {
                    // Reads the stream's subtype entry with an empty default, so a missing entry
                    // falls through both comparisons.
                    string subtype = xObjectStream.InsertStub(StubEventArgs.RebuildConfig(510), "");

                    if (subtype == StubEventArgs.RebuildConfig(13389))
                    {
                        // Image branch: SortComponent redacts the pixels and returns the name to
                        // draw, which differs from the operand only when a copy was registered.
                        // The draw is then re-emitted with that name.
                        PdfCosName destinationName = SortComponent(graphicsState.Peek(), context as AssistantScope, aliasBuilder, xObjectStream);

                        AssemblyResolver.RebuildConfig(reasonHandle, destinationName.Value + StubEventArgs.RebuildConfig(23996));

                        // Records whether this draw kept the original resource or moved to a copy,
                        // so HandleEndParsing can decide which originals to remove. Example: an
                        // image drawn twice, once outside all regions and once inside, ends up in
                        // both collections and is kept.
                        if ((context as AssistantScope).AllocateComponent)
                        {
                            if (destinationName.Equals(aliasBuilder))
                            {
                                bool added = activeOptions.Add(aliasBuilder);
                            }
                            else
                            {
                                windowHandle[aliasBuilder] = destinationName;
                            }
                        }
                    }
                    else if (subtype == StubEventArgs.RebuildConfig(14486))
                    {
                        // Form branch: a nested instance rewrites the form's own content in place,
                        // then the draw is re-emitted under its unchanged name.
                        ListNode(graphicsState.Peek(), context as AssistantScope, xObjectStream, ancestors);

                        AssemblyResolver.RebuildConfig(reasonHandle, aliasBuilder.Value + StubEventArgs.RebuildConfig(23996));

                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The base handler reads past the inline image data, so the stream position
                // afterwards marks the real end of the operator; the whole span is then re-read
                // from operatorStartIndex and copied.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                operatorEndIndex = pathCollection.DeleteBookmark.Position;
                pathCollection.DeleteBookmark.Position = operatorStartIndex;
                operatorByteCount = operatorEndIndex - operatorStartIndex;

                // Copy loop: each pass reads at most the buffer length and subtracts the count
                // actually read. Example: 40000 bytes go out as 16384, 16384 and 7232.
                while (operatorByteCount > 0)
                {
                    int count = (int)Math.Min(operatorByteCount, handlerEnabled.Length);

                    count = pathCollection.DeleteBookmark.Read(handlerEnabled, 0, count);

                    reasonHandle.Write(handlerEnabled, 0, count);

                    operatorByteCount -= count;
                }
            }
            else
            {
                // Default case: the base updates its state, then the stream is rewound to the
                // operator's start and its bytes are copied unchanged, so non-redacting operators
                // pass through exactly as in the source.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                pathCollection.DeleteBookmark.Position = operatorStartIndex;

                while (operatorByteCount > 0)
                {
                    int count = (int)Math.Min(operatorByteCount, handlerEnabled.Length);

                    count = pathCollection.DeleteBookmark.Read(handlerEnabled, 0, count);

                    reasonHandle.Write(handlerEnabled, 0, count);

                    operatorByteCount -= count;
                }
            }
        }

        /// <summary>
        /// Redacts a single shown string by wrapping it in a one-element array for DisposeSelection
        /// and writing the result in array form. The operator type decides which spacing and
        /// positioning tokens are written in front of it.
        /// </summary>
        protected internal override void InsertMenuItem(PdfGraphicsState activeCancel, AddinSet optionsHandle, PdfCosString handlerToken, PdfContentStreamOperatorType dataCount, int managerDisposed)
        {
            PdfCosArray operands = new PdfCosArray(new PdfCosObject[] { handlerToken });
            PdfCosArray redactData = DisposeSelection(activeCancel, optionsHandle, operands);

            if (redactData != null)
            {
                // ShowText4 carries word and character spacing, so both values are taken from the
                // graphics state and written before the array, each followed by a fixed token,
                // then the same token that ShowText3 writes.
                if (dataCount == PdfContentStreamOperatorType.ShowText4)
                {
                    AssemblyResolver.DeployPartition(reasonHandle, new[] { activeCancel.WordSpacing });
                    AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24758));
                    AssemblyResolver.DeployPartition(reasonHandle, new[] { activeCancel.CharacterSpacing });
                    AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24767));
                    AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24749));
                }
                else if (dataCount == PdfContentStreamOperatorType.ShowText3)
                {
                    AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24749));
                }

                // The redacted array is serialized through a ToolbarHelper bound to reasonHandle,
                // then the closing token is written.
                ToolbarHelper handler = new ToolbarHelper(0, reasonHandle, new PluginManager(), false);

                redactData.DisposeProcess(handler, 0);

                AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24776));
            }
            else
            {
                pathCollection.DeleteBookmark.Position = operatorStartIndex;
                long operatorByteCount = operatorEndIndex - operatorStartIndex;

                while (operatorByteCount > 0)
                {
                    int count = (int)Math.Min(operatorByteCount, handlerEnabled.Length);

                    count = pathCollection.DeleteBookmark.Read(handlerEnabled, 0, count);

                    reasonHandle.Write(handlerEnabled, 0, count);

                    operatorByteCount -= count;
                }
            }
        }

        /// <summary>
        /// Handles an array operand: writes a fixed opening token, the redacted array and the same
        /// closing token InsertMenuItem uses.
        /// </summary>
        private void DisposeDockingPane(PdfGraphicsState activeCancel, AddinSet optionsHandle, PdfCosArray handlerToken)
        {
            AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24266));

            PdfCosArray redactData = DisposeSelection(activeCancel, optionsHandle, handlerToken);

            ToolbarHelper handler = new ToolbarHelper(0, reasonHandle, new PluginManager(), false);

            redactData.DisposeProcess(handler, 0);

            AssemblyResolver.RebuildConfig(reasonHandle, StubEventArgs.RebuildConfig(24776));
        }

        /// <summary>
        /// Returns a text array with redacted glyphs taken out of its strings and replaced by
        /// positioning numbers of equal width. The input array comes back unchanged when the
        /// current font has no dictionary, no decoder in OpenStore or no metrics in CheckClient.
        /// </summary>
        private PdfCosArray DisposeSelection(PdfGraphicsState activeCancel, AddinSet optionsHandle, PdfCosArray handlerToken)
        {
            PdfCosArray redactData = handlerToken;
            // Per-string bookkeeping stored as pairs: two leading zeros, then for each string its
            // glyph count and the running total. Example: strings of 3 and 2 glyphs give [0, 0, 3,
            // 3, 2, 5], so the count of string i sits at index 2*(i+1).
            List<int> dataCount = new List<int>();
            // The same context is read as an AssistantScope for its region lists.
            AssistantScope managerDisposed = optionsHandle as AssistantScope;

            if (activeCancel.FontDictionary != null)
            {
                if (optionsHandle.OpenStore.ContainsKey(activeCancel.FontDictionary))
                {
                    NetworkCollection background = optionsHandle.OpenStore[activeCancel.FontDictionary];
                    List<PdfTextGlyph> currentText = new List<PdfTextGlyph>();
                    double currentGenerator = 0;
                    double aliasBuilder = 0;
                    int textSerialize = 0;

                    dataCount.Add(0);
                    dataCount.Add(0);

                    // Decode pass: each string becomes glyphs through the font's decoder, and
                    // numbers accumulate into currentGenerator.
                    for (int j = 0; j < handlerToken.Length; j++)
                    {
                        PdfCosString dataContext = handlerToken[j] as PdfCosString;

                        if (dataContext != null)
                        {
                            List<PdfTextGlyph> waitHandle = background.DeployPartition(dataContext.BinaryValue);

                            for (int k = 0; k < waitHandle.Count; k++)
                            {
                                // Every glyph of a string gets the sum of the numbers seen so far
                                // as the X of its first corner, before TogglePackage runs on the
                                // fragment.
                                waitHandle[k].GlyphCorners[0].X = currentGenerator;
                            }

                            aliasBuilder = 0;

                            currentText.AddRange(waitHandle);

                            textSerialize += waitHandle.Count;
                            dataCount.Add(waitHandle.Count);
                            dataCount.Add(textSerialize);
                        }
                        else
                        {
                            // Numbers are summed as they appear; entries that are neither strings
                            // nor numbers are skipped here and are left out of the rebuilt array.
                            PdfCosNumber bgColor = handlerToken[j] as PdfCosNumber;

                            if (bgColor != null)
                            {
                                currentGenerator += bgColor.Value;
                                aliasBuilder += bgColor.Value;
                            }
                        }
                    }

                    // The text matrix is combined with the CTM; the vertical scale of the product
                    // turns the font size into the size passed to AllocateComponent.
                    PdfMatrix ctm = new PdfMatrix(activeCancel.CTM);
                    ctm.Multiply(activeCancel.Tm);
                    PdfPoint scaleFactor = ctm.GetScaleFactor();
                    PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);

                    textFragment.FontSize = activeCancel.FontSize;
                    textFragment.Glyphs = new PdfTextGlyphCollection(currentText);

                    if (optionsHandle.CheckClient.ContainsKey(activeCancel.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = optionsHandle.CheckClient[activeCancel.FontDictionary];
                        double spaceWidth = fontMetrics.SpaceWidth;

                        // A zero space width, or invisible text, falls back to 128, so the
                        // fragment always gets a nonzero space width.
                        if (spaceWidth == 0 || activeCancel.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128;
                        }

                        textFragment.AllocateComponent(activeCancel.FontSize*scaleFactor.Y, spaceWidth);
                        TogglePackage(textFragment, activeCancel, fontMetrics, spaceWidth, null);

                        // Glyphs flagged by AllocateContext are removed from the fragment, walking
                        // backward so removals do not shift the indices still to be visited.
                        for (int k = textFragment.Glyphs.Count - 1; k >= 0; k--)
                        {
                            if (textFragment.Glyphs[k].AllocateContext)
                            {
                                textFragment.Glyphs.RebuildConfig(k);
                            }
                        }

                        // Hit pass: for each string, glyphs that fall in a text region are
                        // gathered into runs stored as (offset within string, length) pairs.
                        // Example: hits on glyphs 1, 2 and 4 give [1, 2, 4, 1].
                        int startIndex = 0;
                        List<List<int>> delCreate = new List<List<int>>(dataCount.Count);
                        
                        for (int m = 2; m < dataCount.Count; m += 2)
                        {
                            List<int> currentCanvas = new List<int>();

                            delCreate.Add(currentCanvas);

                            for (int j = startIndex; j <dataCount[m]+startIndex; j++)
                            {
                                // Only regions marked for text are tested; DeleteFile chooses
                                // which of the two TemplateInfo tests is applied to the glyph
                                // corners.
                                for (int k = 0; k < managerDisposed.QuoteBuilder.Count; k++)
                                {
                                    if ((managerDisposed.UnregisterProcess[k] & PdfContentRedactType.Text) != 0)
                                    {
                                        if ((managerDisposed.DeleteFile[k] && TemplateInfo.DeleteConnection(managerDisposed.QuoteBuilder[k], currentText[j].GlyphCorners)) ||
                                            (!managerDisposed.DeleteFile[k] && TemplateInfo.DeleteBookmark(managerDisposed.QuoteBuilder[k], currentText[j].GlyphCorners)))
                                        {
                                            // A hit either extends the last run when it is
                                            // adjacent to it, or starts a new run.
                                            if (currentCanvas.Count == 0)
                                            {
                                                currentCanvas.Add(j - startIndex);
                                                currentCanvas.Add(1);
                                            }
                                            else
                                            {
                                                int l = currentCanvas.Count;

                                                if (currentCanvas[l-2]+currentCanvas[l-1] == j - startIndex)
                                                {
                                                    currentCanvas[l-1] = currentCanvas[l-1]+1;
                                                }
                                                else
                                                {
                                                    currentCanvas.Add(j - startIndex);
                                                    currentCanvas.Add(1);
                                                }
                                            }
                                            // A glyph is counted once, at the first region that
                                            // hits it.
                                            break;
                                        }
                                    }
                                }
                            }

                            // startIndex holds the position in currentText where the next string's
                            // glyphs begin.
                            startIndex += dataCount[m];
                        }

                        // Rebuild pass: numbers are copied, strings without hits are copied as
                        // they are, and strings with hits are split around each run.
                        redactData = new PdfCosArray();

                        startIndex = 0;
                        int textOffset = 0;

                        for (int j = 0; j < handlerToken.Length; j++)
                        {
                            if (handlerToken[j].Type == PdfCosObjectType.Number)
                            {
                                redactData.Add(handlerToken[j]);
                            }
                            else if (handlerToken[j].Type == PdfCosObjectType.String)
                            {
                                // delCreate has one entry per string, in order, so startIndex here
                                // counts strings while textOffset counts the glyphs that come
                                // before the current string.
                                List<int> edgeVisible = delCreate[startIndex];

                                if (edgeVisible.Count > 0)
                                {
                                    PdfCosString dataContext = null;
                                    List<byte> currentContext = new List<byte>();
                                    double currentDepth = 0;
                                    int currentBackup = 0;

                                    for (int k = 0; k < edgeVisible.Count; k += 2)
                                    {
                                        // For one run, the glyphs between the previous run and
                                        // this one become a new string, and then a number replaces
                                        // the run itself.
                                        int location = edgeVisible[k];
                                        int range = edgeVisible[k + 1];

                                        currentContext.Clear();

                                        for (int m = currentBackup + textOffset; m < location + textOffset; m++)
                                        {
                                            // Each glyph's code is written back as LoadView bytes,
                                            // most significant first. Example: a two-byte code
                                            // 0x0102 gives 0x01 then 0x02.
                                            int l = (currentText[m].LoadView - 1)*8;

                                            for (int n = 0; n < currentText[m].LoadView; n++)
                                            {
                                                currentContext.Add((byte)(currentText[m].PrintResource >> l & 0xff));
                                                l -= 8;
                                            }
                                        }

                                        if (currentContext.Count > 0)
                                        {
                                            dataContext = new PdfCosString();
                                            dataContext.BinaryValue = currentContext.ToArray();
                                            redactData.Add(dataContext);
                                        }

                                        currentDepth = 0;

                                        for (int k2 = location + textOffset; k2 < location + range + textOffset; k2++)
                                        {
                                            currentDepth += currentText[k2].Width;
                                        }

                                        if (currentDepth > 0)
                                        {
                                            // The run's total width becomes a negative adjustment
                                            // in thousandths of the transformed font size; in a
                                            // text array a negative number moves the next glyph
                                            // forward, so the text after the gap keeps its place.
                                            // Example: width 6 at size 12 gives -500.
                                            PdfCosNumber objects = new PdfCosNumber(-currentDepth * 1000 / Math.Abs(textFragment.TransformedFontSize));
                                            redactData.Add(objects);
                                        }

                                        // currentBackup marks the first glyph after this run,
                                        // where the next kept segment starts.
                                        currentBackup = location + range;
                                    }

                                    currentDepth = 0;
                                    currentContext.Clear();

                                    // The glyphs after the last run, up to the end of this string,
                                    // form the trailing string.
                                    for (int k = currentBackup + textOffset; k < dataCount[2 * (startIndex + 1)] + textOffset; k++)
                                    {
                                        int l = (currentText[k].LoadView - 1) * 8;

                                        for (int m = 0; m < currentText[k].LoadView; m++)
                                        {
                                            currentContext.Add((byte)(currentText[k].PrintResource >> l & 0xff));
                                            l -= 8;
                                        }
                                    }

                                    if (currentContext.Count > 0)
                                    {
                                        dataContext = new PdfCosString();
                                        dataContext.BinaryValue = currentContext.ToArray();
                                        redactData.Add(dataContext);
                                    }
                                }
                                else
                                {
                                    redactData.Add(handlerToken[j]);
                                }

                                // Moves the glyph offset past this string, so the next string's
                                // indices into currentText start at its first glyph.
                                textOffset += dataCount[2 * (startIndex + 1)];
                                startIndex++;
                            }
                        }
                    }
                }
            }

            return redactData;
        }

        /// <summary>
        /// Redacts an image XObject, placed by the current CTM, against each image region and
        /// returns the resource name to draw. The image is decoded at most once, and only if a
        /// region overlaps it; when no region overlaps, the stream and the name are returned
        /// untouched.
        /// </summary>
        private PdfCosName SortComponent(PdfGraphicsState activeCancel, AssistantScope optionsHandle, PdfCosName handlerToken, PdfCosStream dataCount)
        {
            // Corners of the unit square, which the CTM maps onto the image's placement on the
            // page.
            PdfPoint[] quad = new[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            activeCancel.CTM.TransformPoints(quad);
            PdfVisualImage context = null;

            for (int k = 0; k < optionsHandle.QuoteBuilder.Count; k++)
            {
                if ((optionsHandle.UnregisterProcess[k] & PdfContentRedactType.Image) != 0)
                {
                    // DeleteConnection gives the overlap of the region with the placed image; a
                    // null or empty result means this region misses it.
                    PdfPoint[] backing = optionsHandle.QuoteBuilder[k].DeleteConnection(quad);

                    if (backing != null && backing.Length > 0)
                    {
                        // The overlap is mapped back into the unit square so it can be scaled to
                        // pixel coordinates.
                        activeCancel.CTM.InverseTransformPoints(backing);

                        if (context == null)
                        {
                            context = PdfImageDecoder.EditStore(dataCount);
                        }

                        // The region's ExtractIcon entry is passed to the image before that
                        // region's pixels are changed.
                        context.AllocateRegistry(optionsHandle.ExtractIcon[k]);

                        // Pixel bounding box, started inverted so that the first point sets both
                        // ends.
                        int vS = context.Height - 1;
                        int vE = 0;
                        int hS = context.Width - 1;
                        int hE = 0;

                        for (int l = 0; l < backing.Length; l++)
                        {
                            // Unit coordinates are scaled to pixel indices, rounded and clamped; Y
                            // is flipped because unit-space Y grows upward while rows count down.
                            // Example: width 100 and x 0.5 give column 50; height 200 and y 0.25
                            // give row 149.
                            backing[l].X = (int)(backing[l].X * (context.Width - 1) + .5);
                            backing[l].X = backing[l].X < 0 ? 0 : backing[l].X > context.Width - 1 ? context.Width - 1 : backing[l].X;
                            backing[l].Y = (int)((1 - backing[l].Y) * (context.Height - 1) + .5);
                            backing[l].Y = backing[l].Y < 0 ? 0 : backing[l].Y > context.Height - 1 ? context.Height - 1 : backing[l].Y;

                            if (backing[l].X < hS)
                            {
                                hS = (int)backing[l].X;
                            }

                            if (backing[l].X > hE)
                            {
                                hE = (int)backing[l].X;
                            }

                            if (backing[l].Y < vS)
                            {
                                vS = (int)backing[l].Y;
                            }

                            if (backing[l].Y > vE)
                            {
                                vE = (int)backing[l].Y;
                            }
                        }

                        // Four points whose diagonals span the same width and height are treated
                        // as a rectangle: the whole image goes through IncreaseEditor when the box
                        // covers every pixel, otherwise FreeBitmap handles just the box.
                        if (backing.Length == 4 && Math.Abs(backing[0].X - backing[2].X) == Math.Abs(backing[1].X - backing[3].X) &&
                            Math.Abs(backing[0].Y - backing[2].Y) == Math.Abs(backing[1].Y - backing[3].Y))
                        {
                            if (hS == 0 && hE == context.Width - 1 && vS == 0 && vE == context.Height - 1)
                            {
                                context.IncreaseEditor();
                            }
                            else
                            {
                                context.FreeBitmap(hS, vS, hE, vE);
                            }
                        }
                        else
                        {
                            // Any other shape is handled by scanline: one slot per row of the
                            // bounding box, each holding X values where polygon edges cross that
                            // row, the closing edge included.
                            int[][] boundery = new int[vE - vS + 1][];

                            for (int l = 0; l < backing.Length - 1; l++)
                            {
                                ConnectRegistry((int)backing[l].X, (int)backing[l].Y, (int)backing[l + 1].X, (int)backing[l + 1].Y, boundery, vS);
                            }

                            ConnectRegistry((int)backing[backing.Length - 1].X, (int)backing[backing.Length - 1].Y, (int)backing[0].X, (int)backing[0].Y, boundery, vS);

                            for (int l = 0; l < boundery.Length; l++)
                            {
                                if (boundery[l] != null)
                                {
                                    // Each row's recorded X pair is passed to SavePartition with
                                    // the absolute row, shifted back by vS.
                                    context.SavePartition(boundery[l][0], boundery[l][1], l + vS);
                                }
                            }
                        }
                    }
                }
            }

            if (context != null)
            {
                // With AllocateComponent set, the original stream is left as it is: its dictionary
                // entries go into a new stream registered in the context's resources, and the name
                // returned is the one that registration produced.
                if (optionsHandle.AllocateComponent)
                {
                    PdfContentStreamContainer newStreamContainer = new PdfContentStreamContainer(optionsHandle.PublishFunction as PdfCosDictionaryContainer);
                    dataCount = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(dataCount.UpdateQueue));
                    handlerToken = new PdfCosName(newStreamContainer.RegisterContext(dataCount));
                }

                // One-bit images and image masks are re-encoded separately from other images.
                if (context.IsImageMask || context.BitsPerComponent*context.ColorSpace.ColorComponentCount == 1)
                {
                    if (context.IsImageMask)
                    {
                        // An image mask's bits are inverted in place in its first strip before it
                        // is encoded.
                        byte[] imageData = (context.ImageStream as PdfImageStream).Strips[0];

                        for (int k = 0; k < imageData.Length; k++)
                        {
                            imageData[k] = (byte)~imageData[k];
                        }
                    }

                    // The filter entry, read with an empty default, decides whether the bilevel
                    // data is written back with CCITT or with Flate.
                    string subtype = dataCount.InsertStub(StubEventArgs.RebuildConfig(24783), "");

                    if (subtype.IndexOf(StubEventArgs.RebuildConfig(24798)) != -1 || subtype.IndexOf(StubEventArgs.RebuildConfig(24809)) != -1)
                    {
                        // CCITT re-encoding: a K of -1 selects pure two-dimensional (Group 4)
                        // coding under the CCITTFaxDecode parameters, BlackIs1 is set to true and
                        // any Predictor is removed.
                        CcittEncoder ccittEncoder = new CcittEncoder(context.Width, context.Height, context.ImageStream, true);

                        dataCount.InternalStream = ccittEncoder.Encode();

                        dataCount[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                        PdfCosDictionary decodeParams = dataCount[PdfNames.DecodeParms] as PdfCosDictionary;

                        if (decodeParams == null)
                        {
                            decodeParams = new PdfCosDictionary();
                            dataCount[PdfNames.DecodeParms] = decodeParams;
                        }

                        decodeParams[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        decodeParams[PdfNames.K] = new PdfCosNumber(-1);
                        decodeParams[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        // Other bilevel data, and all other images, are recompressed with Flate,
                        // and DecodeParms is dropped so no earlier parameters apply to the new
                        // data.
                        dataCount.InternalStream = Filter.FormatResource(context.ImageStream);

                        dataCount[PdfNames.Filter] = PdfNames.FlateDecode;
                        dataCount[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    dataCount.InternalStream = Filter.FormatResource(context.ImageStream);

                    dataCount[PdfNames.Filter] = PdfNames.FlateDecode;
                    dataCount[PdfNames.DecodeParms] = null;
                }
            }

            // This is the operand name unless a copy was registered above.
            return handlerToken;
        }

        /// <summary>
        /// Rasterizes one polygon edge into the per-row boundary table, offset by the first row
        /// currentGenerator, using integer error stepping. Each row slot holds the first X written
        /// and then the latest one, with -1 until a second write arrives.
        /// </summary>
        private void ConnectRegistry(int activeCancel, int optionsHandle, int handlerToken, int dataCount, int[][] managerDisposed, int currentGenerator)
        {
            // Endpoints are swapped so that the edge always runs downward in row order.
            if (optionsHandle > dataCount)
            {
                int tempInt = optionsHandle;
                optionsHandle = dataCount;
                dataCount = tempInt;

                tempInt = activeCancel;
                activeCancel = handlerToken;
                handlerToken = tempInt;
            }

            int xDif;
            int xInc = (xDif = handlerToken - activeCancel) > 0 ? 1 : -1;
            int numPoints;
            int j2;

            // A horizontal edge records only its end X, on its single row.
            if ((numPoints = dataCount - optionsHandle) <= 0)
            {
                if (managerDisposed[dataCount - currentGenerator] == null)
                {
                    managerDisposed[dataCount - currentGenerator] = new int[2];
                    managerDisposed[dataCount - currentGenerator][0] = activeCancel;
                    managerDisposed[dataCount - currentGenerator][1] = -1;
                }
                else
                {
                    managerDisposed[dataCount - currentGenerator][1] = activeCancel;
                }

                return;
            }

            int absXDif;

            // A vertical edge writes the same X on each row from the start row up to, but not
            // including, the end row; the later branches cover the same half-open range.
            if ((absXDif = Math.Abs(xDif)) == 0)
            {
                for (j2 = numPoints; j2 > 0; j2--)
                {
                    if (managerDisposed[optionsHandle - currentGenerator + numPoints - j2] == null)
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2] = new int[2];
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][0] = activeCancel;
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = -1;
                    }
                    else
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = activeCancel;
                    }
                }

                return;
            }

            // A diagonal at exactly one column per row steps X by one on each row.
            if (absXDif == numPoints)
            {
                for (j2 = numPoints; j2 > 0; j2--)
                {
                    if (managerDisposed[optionsHandle - currentGenerator + numPoints - j2] == null)
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2] = new int[2];
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][0] = activeCancel;
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = -1;
                    }
                    else
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = activeCancel;
                    }

                    activeCancel += xInc;
                }

                return;
            }

            int pdx;
            int dPr;

            // Steep edge: X moves by at most one per row, stepping when the error term turns
            // positive; a leftward edge starts the term at 1 minus the row count. Example: (0,0)
            // to (2,4) gives X 0, 1, 1, 2 for rows 0 to 3.
            if (numPoints > absXDif)
            {
                if (xDif >= 0)
                {
                    pdx = 0;
                }
                else
                {
                    pdx = -numPoints + 1;
                }

                for (j2 = numPoints; j2 > 0; j2--)
                {
                    if (managerDisposed[optionsHandle - currentGenerator + numPoints - j2] == null)
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2] = new int[2];
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][0] = activeCancel;
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = -1;
                    }
                    else
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = activeCancel;
                    }

                    if ((pdx += absXDif) > 0)
                    {
                        activeCancel += xInc;
                        pdx -= numPoints;
                    }
                }

                return;
            }

            // Shallow edge: X advances by the whole quotient each row, plus one extra step
            // whenever the remainder accumulates past zero. Example: (0,0) to (7,2) gives quotient
            // 3, remainder 1, and X 0 then 4.
            int dPru = absXDif/numPoints*xInc;

            if ((dPr = absXDif%numPoints) != 0)
            {
                if (xDif >= 0)
                {
                    pdx = 0;
                }
                else
                {
                    pdx = -numPoints + 1;
                }

                for (j2 = numPoints; j2 > 0; j2--)
                {
                    if (managerDisposed[optionsHandle - currentGenerator + numPoints - j2] == null)
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2] = new int[2];
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][0] = activeCancel;
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = -1;
                    }
                    else
                    {
                        managerDisposed[optionsHandle - currentGenerator + numPoints - j2][1] = activeCancel;
                    }

                    activeCancel += dPru;

                    if ((pdx += dPr) > 0)
                    {
                        activeCancel += xInc;
                        pdx -= numPoints;
                    }
                }

                return;
            }

            // With a zero remainder, X moves by exactly the quotient each row.
            for (j2 = 0; j2 < numPoints; ++j2)
            {
                if (managerDisposed[optionsHandle - currentGenerator + j2] == null)
                {
                    managerDisposed[optionsHandle - currentGenerator + j2] = new int[2];
                    managerDisposed[optionsHandle - currentGenerator + j2][0] = activeCancel;
                    managerDisposed[optionsHandle - currentGenerator + j2][1] = -1;
                }
                else
                {
                    managerDisposed[optionsHandle - currentGenerator + j2][1] = activeCancel;
                }

                activeCancel += dPru;
            }
        }

        /// <summary>
        /// Rewrites a form XObject's content in place by running a nested PackageDesigner over it
        /// with the same regions. The ancestors set stops recursion into a form that is already
        /// being processed higher up.
        /// </summary>
        private void ListNode(PdfGraphicsState activeCancel, AssistantScope optionsHandle, PdfCosStream handlerToken, HashSet<PdfCosDictionary> dataCount)
        {
            if (dataCount.Contains(handlerToken)) return;

            bool added = dataCount.Add(handlerToken);

            // A form Matrix is multiplied into the CTM of the state that PdfGraphicsState.Create
            // builds from the caller's state.
            PdfCosArray func = handlerToken[PdfNames.Matrix] as PdfCosArray;

            if (func != null)
            {
                PdfMatrix matrix = new PdfMatrix(func.CleanForm());
                activeCancel = PdfGraphicsState.Create(activeCancel);
                activeCancel.CTM.Multiply(matrix);
            }

            // The nested instance gets a context bound to the form stream, carrying the same
            // region lists and copy flag, plus a fresh output buffer.
            PackageDesigner documentFilter = new PackageDesigner(new PdfFormXObject(handlerToken), activeCancel, workBuffer);
            AssistantScope textBuffer = new AssistantScope(handlerToken);
            textBuffer.QuoteBuilder.AddRange(optionsHandle.QuoteBuilder);
            textBuffer.ExtractIcon.AddRange(optionsHandle.ExtractIcon);
            textBuffer.UnregisterProcess.AddRange(optionsHandle.UnregisterProcess);
            textBuffer.DeleteFile.AddRange(optionsHandle.DeleteFile);
            textBuffer.AllocateComponent = optionsHandle.AllocateComponent;
            documentFilter.Context = textBuffer;
            documentFilter.UpdateOptions = new PdfBlockStream();
            // After parsing, the rewound output replaces the form's stream data compressed with
            // Flate, and the Filter entry is set to match.
            documentFilter.ParseContent(handlerToken.DecodedStream, true, true, dataCount);

            documentFilter.UpdateOptions.Position = 0;

            handlerToken[PdfNames.Filter] = PdfNames.FlateDecode;
            handlerToken.InternalStream = Filter.FormatResource(documentFilter.UpdateOptions);

            // Leaving the set after processing lets the same form be drawn again on a different
            // branch; only cycles are blocked.
            dataCount.Remove(handlerToken);
        }

        /// <summary>
        /// Runs after parsing: when copies were made, each original image name that was replaced by
        /// a copy and never drawn unchanged is removed from the XObject resources through
        /// DisconnectTeltanex. Example: name A mapped to copy B and absent from activeOptions is
        /// removed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((context as AssistantScope).AllocateComponent)
            {
                PdfCosDictionary resources = contentStreamContainer.ShowMenu();

                if (resources != null)
                {
                    PdfCosDictionary updatedResources = resources[PdfNames.XObject] as PdfCosDictionary;

                    if (updatedResources != null)
                    {
                        foreach (var keyValueKey in windowHandle)
                        {
                            if (!activeOptions.Contains(keyValueKey.Key))
                            {
                                updatedResources.DisconnectTeltanex(keyValueKey.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
