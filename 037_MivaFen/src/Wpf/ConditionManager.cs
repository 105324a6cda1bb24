/*
 * Rewrites a PDF content stream while applying redaction areas to it: each parsed operator is
 * either copied byte for byte from the source stream into outputStream, or re-emitted with the
 * covered parts removed. The areas come from the ConditionScope set as context, whose ToggleStore,
 * OpenAspect, OrderTreeNode and ListCondition lists are read in parallel by area index.
 * Text-showing operators are rebuilt as arrays in which covered glyphs become positioning numbers.
 * Image XObjects have the covered region applied to their decoded pixels and are re-encoded. Form
 * XObjects are parsed by a nested instance whose output replaces the form's stream. With
 * ProcessPane set, images are changed on copies stored under new resource names, and
 * HandleEndParsing passes replaced names that were never drawn unchanged to CloneSymbol.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Core.Security;
using MivaFen.Core.Filters;
using MivaFen.Redaction;

namespace MivaFen.Wpf
{
    /// <summary>
    /// A content parser that writes a redacted copy of the stream it parses into CloneDockingPane.
    /// It relies on base members such as operatorStartIndex, operatorEndIndex, graphicsState,
    /// context and managerList.ExtractIcon (the source stream). HandleOperator expects context to
    /// be a ConditionScope for the XObject paths and HandleEndParsing.
    /// </summary>
    internal class ConditionManager : DockingPaneSerializer
    {
        /// <summary>
        /// Scratch buffer for copying raw operator bytes from the source stream to the output in
        /// pieces of at most 16384 bytes.
        /// </summary>
        private byte[] copyBuffer;
        private PdfBlockStream outputStream;
        /// <summary>
        /// Original XObject name mapped to the name of the redacted copy that replaced it. It is
        /// filled only when ProcessPane is set. If a name is drawn several times, the last copy
        /// wins.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> replacedImageKeys;
        /// <summary>
        /// XObject names drawn at least once with no redaction. HandleEndParsing skips these,
        /// because the content still refers to them.
        /// </summary>
        private HashSet<PdfCosName> retainedImageKeys;

        /// <summary>
        /// Top-level constructor: hands the container to EditTemplate after base(buffer) and starts
        /// with an empty output stream and empty key maps.
        /// </summary>
        internal ConditionManager(PdfContentStreamContainer container, byte[] buffer)
            : base(buffer)
        {
            this.EditTemplate(container);
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageKeys = new Dictionary<PdfCosName, PdfCosName>();
            this.retainedImageKeys = new HashSet<PdfCosName>();
        }
        /// <summary>
        /// Constructor used by RedactForm for a nested form. The starting graphics state is given
        /// to the base, so the form's content is measured against the parent CTM.
        /// </summary>
        internal ConditionManager(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
            : base(container, state, -1, buffer)
        {
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageKeys = new Dictionary<PdfCosName, PdfCosName>();
            this.retainedImageKeys = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// The stream that receives the rewritten content. RedactForm replaces it with a fresh
        /// stream before parsing a form and reads it afterwards.
        /// </summary>
        internal PdfBlockStream CloneDockingPane
        {
            get { return this.outputStream; }
            set { this.outputStream = value; }
        }

        /// <summary>
        /// Dispatches on the operator. Text operators are re-emitted with redacted operands, image
        /// and form XObjects are redacted before their Do is written, and all other operators are
        /// copied verbatim from the source bytes between operatorStartIndex and operatorEndIndex.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator with its operands, taken before any base call
            // that may move the indexes.
            long lenght = operatorEndIndex - operatorStartIndex;

            // These single-string operators go through the base, and CheckOutline receives this
            // operator type when it writes the prefixes for them.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array form of text showing is rewritten here directly from its single array
                // operand, using the current top of the graphics-state stack.
                this.WriteTextArray(this.graphicsState.Peek(), this.context as MenuItemStream, objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // The XObject is looked up in the resources of the current stream context under
                // the name given as the operator's operand.
                PdfCosDictionary resources = (this.context as MenuItemStream).DetachDomain;
                PdfCosName dictionaryKey = objectOperands[0] as PdfCosName;

                PdfCosStream cosStream = PdfContentStreamContainer.BuildReference(resources, PdfNames.XObject, dictionaryKey) as PdfCosStream;

                if (cosStream != null)
                {
                    // The subtype decides between the image path, the form path, or no handling
                    // here.
                    string subType = cosStream.ListMemory(AssemblyDesigner.ViewDomain(510), "");

                    if (subType == AssemblyDesigner.ViewDomain(13389)) // Image
                    {
                        // RedactImage returns the original name when no area touched the image or
                        // when it was changed in place, and returns a new name when a redacted
                        // copy was registered. The Do written next uses whichever name came back.
                        PdfCosName newKey = this.RedactImage(this.graphicsState.Peek(), this.context as ConditionScope, dictionaryKey, cosStream);
                        MethodQueue.ViewDomain(this.outputStream, newKey.Value + AssemblyDesigner.ViewDomain(24312));
                        // Names are recorded only when copies are made, so that HandleEndParsing
                        // can tell an original name that is still used from one that was fully
                        // replaced.
                        if ((this.context as ConditionScope).ProcessPane)
                        {
                            // A name equal to the original means this drawing of the image stays
                            // as it is, so the original resource must be kept.
                            if (newKey.Equals(dictionaryKey))
                            {
                                this.retainedImageKeys.Add(dictionaryKey);
                            }
                            else
                            {
                                this.replacedImageKeys[dictionaryKey] = newKey;
                            }
                        }
                        return;
                    }
                    else if (subType == AssemblyDesigner.ViewDomain(14802)) // Form
                    {
                        // The form stream is rewritten in place, so the Do below keeps the
                        // original name.
                        this.RedactForm(this.graphicsState.Peek(), this.context as ConditionScope, cosStream, ancestors);
                        MethodQueue.ViewDomain(this.outputStream, dictionaryKey.Value + AssemblyDesigner.ViewDomain(24312));
                        return;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // For inline images the base advances the source stream past the image data. The
                // current position therefore marks the true end, and the whole span from the
                // operator start, data included, is copied.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                // operatorEndIndex is overwritten with the position after the inline data, so the
                // length is recomputed from it below.
                this.operatorEndIndex = this.managerList.ExtractIcon.Position;
                this.managerList.ExtractIcon.Position = this.operatorStartIndex;
                lenght = this.operatorEndIndex - this.operatorStartIndex;
                // Copies in chunks and counts down by the bytes actually read, since Read may
                // return fewer than requested.
                while (lenght > 0)
                {
                    int readLength = (int)Math.Min(lenght, this.copyBuffer.Length);
                    readLength = this.managerList.ExtractIcon.Read(this.copyBuffer, 0, readLength);
                    this.outputStream.Write(this.copyBuffer, 0, readLength);
                    lenght -= readLength;
                }
            }
            else
            {
                // Any other operator is parsed by the base for its state effects and then copied
                // unchanged. The source is rewound to the operator start because parsing has moved
                // past it.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                this.managerList.ExtractIcon.Position = this.operatorStartIndex;
                while (lenght > 0)
                {
                    int readLength = (int)Math.Min(lenght, this.copyBuffer.Length);
                    readLength = this.managerList.ExtractIcon.Read(this.copyBuffer, 0, readLength);
                    this.outputStream.Write(this.copyBuffer, 0, readLength);
                    lenght -= readLength;
                }
            }
        }

        /// <summary>
        /// Re-emits a single-string text operator. The string is wrapped in a one-element array and
        /// redacted. When a result comes back, it is written in array form, preceded by whatever
        /// the original operator implied: for ShowText4 the word and character spacing from the
        /// graphics state plus their tokens and a move token, and for ShowText3 only the move
        /// token. Otherwise the original bytes are copied.
        /// </summary>
        protected internal override void CheckOutline(PdfGraphicsState state, MenuItemStream streamContext, PdfCosString text, PdfContentStreamOperatorType operatorType, int index)
        {
            // Wrapping the string lets the same array redaction used for the array form handle
            // this operand.
            PdfCosArray operands = new PdfCosArray(new PdfCosObject[] { text });
            PdfCosArray subText = this.RedactTextArray(state, streamContext, operands);

            if (subText != null)
            {
                // These numbers come from the graphics state after the base has handled the
                // operator, so they hold the spacing values the original operator set.
                if (operatorType == PdfContentStreamOperatorType.ShowText4)
                {
                    MethodQueue.SearchTextFile(this.outputStream, new double[] { state.WordSpacing });
                    MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25074));
                    MethodQueue.SearchTextFile(this.outputStream, new double[] { state.CharacterSpacing });
                    MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25083));
                    MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25065));
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText3)
                {
                    MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25065));
                }
                // The redacted array is serialized through a MethodSet writer aimed directly at
                // the output stream.
                MethodSet writer = new MethodSet(0, this.outputStream, new VectorProvider(), false);
                subText.DisposeForm(writer, 0);
                MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25092));
            }
            else
            {
                // Fallback: copies the original operator bytes unchanged, in the same chunked way
                // as HandleOperator.
                this.managerList.ExtractIcon.Position = this.operatorStartIndex;
                long lenght = this.operatorEndIndex - this.operatorStartIndex;
                while (lenght > 0)
                {
                    int readLength = (int)Math.Min(lenght, this.copyBuffer.Length);
                    readLength = this.managerList.ExtractIcon.Read(this.copyBuffer, 0, readLength);
                    this.outputStream.Write(this.copyBuffer, 0, readLength);
                    lenght -= readLength;
                }
            }

        }

        /// <summary>
        /// Writes the array form of text showing: an opening token, the redacted array, then the
        /// closing token shared with CheckOutline.
        /// </summary>
        private void WriteTextArray(PdfGraphicsState state, MenuItemStream streamContext, PdfCosArray array)
        {
            MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(24582));

            PdfCosArray trueValues = this.RedactTextArray(state, streamContext, array);

            MethodSet writer = new MethodSet(0, this.outputStream, new VectorProvider(), false);

            trueValues.DisposeForm(writer, 0);
            MethodQueue.ViewDomain(this.outputStream, AssemblyDesigner.ViewDomain(25092));
        }

        /// <summary>
        /// Returns a new array in which every glyph inside a text redaction area is removed. Each
        /// removed run is replaced by a negative number equal to its width, so the glyphs that
        /// follow keep their place. The input array is returned unchanged when the font dictionary
        /// is unset, has no decoder in ExitLine, or has no metrics in ExtractPath.
        /// </summary>
        private PdfCosArray RedactTextArray(PdfGraphicsState state, MenuItemStream streamContext, PdfCosArray array)
        {
            PdfCosArray operand = array;

            // Holds pairs of (glyph count of a string element, running total of glyphs). It starts
            // with a (0, 0) pair, so string element n has its count at index 2*(n+1). Example: for
            // [(AB) -120 (CDE)] the list is [0,0,2,2,3,5].
            List<int> subArrayGlyphInfo = new List<int>();

            ConditionScope scope = streamContext as ConditionScope;

            if (state.FontDictionary != null)
            {
                if (streamContext.ExitLine.ContainsKey(state.FontDictionary))
                {
                    TemplateEditor font = streamContext.ExitLine[state.FontDictionary];

                    List<PdfTextGlyph> allGlyphs = new List<PdfTextGlyph>();

                    double startX = 0;
                    double endX = 0;

                    int glyphCount = 0;

                    subArrayGlyphInfo.Add(0);
                    subArrayGlyphInfo.Add(0);

                    // First pass: decodes every string element into glyphs and collects them in
                    // one list, in order, while the numbers are added up.
                    for (int i = 0; i < array.Length; i++)
                    {
                        PdfCosString cosString = array[i] as PdfCosString;

                        if (cosString != null)
                        {
                            List<PdfTextGlyph> glyphs = font.SearchTextFile(cosString.BinaryValue);

                            for (int j = 0; j < glyphs.Count; j++)
                            {
                                // Each glyph's first corner X is set to the sum of the adjustment
                                // numbers that come before its string. In the example above, A and
                                // B get 0, and C, D and E get -120.
                                glyphs[j].GlyphCorners[0].X = startX;
                            }
                            endX = 0;
                            allGlyphs.AddRange(glyphs);

                            glyphCount += glyphs.Count;

                            // Only string elements add a pair here, so the pairs line up with the
                            // string elements in array order, not with array indexes.
                            subArrayGlyphInfo.Add(glyphs.Count);
                            subArrayGlyphInfo.Add(glyphCount);
                        }
                        else
                        {
                            PdfCosNumber cosNumber = array[i] as PdfCosNumber;
                            if (cosNumber != null)
                            {
                                startX += cosNumber.Value;
                                endX += cosNumber.Value;
                            }
                        }
                    }

                    // The combined CTM and text matrix gives the vertical scale used to turn the
                    // font size into the device size below.
                    PdfMatrix matrix = new PdfMatrix(state.CTM);
                    matrix.Multiply(state.Tm);

                    double scaleX, scaleY;
                    matrix.GetScaleFactor(out scaleX, out scaleY);

                    PdfTextFragment textFragment = new PdfTextFragment(this.contentStreamContainer);
                    textFragment.FontSize = state.FontSize;

                    textFragment.Glyphs = new MivaFen.Content.PdfTextGlyphCollection(allGlyphs);

                    // Glyph geometry is only computed, and redaction only attempted, when metrics
                    // exist for the font.
                    if (streamContext.ExtractPath.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics fm = streamContext.ExtractPath[state.FontDictionary];

                        double avgCharWidth = fm.SpaceWidth;

                        // A space width of 0, or an invisible rendering mode, falls back to a
                        // width of 128 for the layout computation.
                        if (avgCharWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            avgCharWidth = 128;
                        }

                        textFragment.ProcessPane(state.FontSize * scaleY, avgCharWidth);
                        this.ListDeployment(textFragment, state, fm, avgCharWidth, null);

                        // Iterates backwards so that removing glyphs with HideActivity set does
                        // not shift the indexes still to be visited.
                        for (int i = textFragment.Glyphs.Count - 1; i >= 0; i--)
                        {
                            if (textFragment.Glyphs[i].HideActivity)
                            {
                                textFragment.Glyphs.ViewDomain(i);
                            }
                        }

                        // Offset in allGlyphs of the first glyph of the current string element.
                        int chunkStartIndex = 0;

                        List<List<int>> indexHandlerArrays = new List<List<int>>();
                        // Second pass: builds one run list per string element, as flat (start,
                        // length) pairs relative to that element. Example: hits on glyphs 1, 2 and
                        // 4 of a five-glyph string give [1,2,4,1].
                        for (int i = 2; i < subArrayGlyphInfo.Count; i += 2)
                        {
                            List<int> indexHandlerArray = new List<int>();
                            indexHandlerArrays.Add(indexHandlerArray);
                            for (int j = chunkStartIndex; j < subArrayGlyphInfo[i] + chunkStartIndex; j++)
                            {
                                // Only areas whose OrderTreeNode flags include Text are tested.
                                // The first area that hits ends the search for this glyph, so a
                                // glyph is counted at most once.
                                for (int k = 0; k < scope.ToggleStore.Count; k++)
                                {
                                    if ((scope.OrderTreeNode[k] & PdfContentRedactType.Text) != 0)
                                    {
                                        bool intersect = false;
                                        // ListCondition picks between the two RegistryHelper tests
                                        // of the area against the glyph's corners.
                                        if (scope.ListCondition[k])
                                        {
                                            if (RegistryHelper.AddDatabase(scope.ToggleStore[k], allGlyphs[j].GlyphCorners))
                                            {
                                                intersect = true;
                                            }
                                        }
                                        else if (RegistryHelper.ExtractIcon(scope.ToggleStore[k], allGlyphs[j].GlyphCorners))
                                        {
                                            intersect = true;
                                        }

                                        if (intersect)
                                        {
                                            if (indexHandlerArray.Count == 0)
                                            {
                                                indexHandlerArray.Add(j - chunkStartIndex);
                                                indexHandlerArray.Add(1);
                                                break;
                                            }
                                            else
                                            {
                                                int lastIndex = indexHandlerArray.Count;
                                                // A hit right after the end of the last run extends
                                                // that run. Otherwise a new run starts.
                                                if (indexHandlerArray[lastIndex - 2] + indexHandlerArray[lastIndex - 1] == j - chunkStartIndex)
                                                {
                                                    indexHandlerArray[lastIndex - 1] = indexHandlerArray[lastIndex - 1] + 1;
                                                    break;
                                                }
                                                else
                                                {
                                                    indexHandlerArray.Add(j - chunkStartIndex);
                                                    indexHandlerArray.Add(1);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            chunkStartIndex += subArrayGlyphInfo[i];
                        }

                        // Third pass: rebuilds the operand array. Numbers pass through unchanged,
                        // and strings with no runs are kept as they are.
                        operand = new PdfCosArray();

                        int arrayIndex = 0;
                        int k1 = 0;
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i].Type == PdfCosObjectType.Number)
                            {
                                operand.Add(array[i]);
                                continue;
                            }
                            if (array[i].Type == PdfCosObjectType.String)
                            {
                                // arrayIndex counts string elements only, matching
                                // indexHandlerArrays and the pair layout of subArrayGlyphInfo,
                                // while k1 is the element's offset into allGlyphs.
                                List<int> indexHandlerArray = indexHandlerArrays[arrayIndex];
                                if (indexHandlerArray.Count > 0)
                                {
                                    PdfCosString cosString = null;
                                    List<byte> bytes = new List<byte>();

                                    double cosNumberValue = 0;

                                    int m = 0;
                                    // For each run, the kept glyphs before it, from m up to the
                                    // run start, become a new string, followed by an adjustment
                                    // for the run's width. m then moves past the run.
                                    for (int p = 0; p < indexHandlerArray.Count; p += 2)
                                    {
                                        int index = indexHandlerArray[p];
                                        int count = indexHandlerArray[p + 1];

                                        bytes.Clear();

                                        for (int q = m + k1; q < index + k1; q++)
                                        {
                                            // Each glyph's code is written out big-endian in
                                            // BatchBuildForm bytes. Example: 2 bytes with code
                                            // 0x0102 start the shift at 8 and give 0x01, then
                                            // 0x02.
                                            int code = (allGlyphs[q].BatchBuildForm - 1) * 8;
                                            for (int r = 0; r < allGlyphs[q].BatchBuildForm; r++)
                                            {
                                                bytes.Add((byte)((allGlyphs[q].CloneXmlFile >> code) & 0xFF));
                                                code -= 8;
                                            }
                                        }

                                        if (bytes.Count > 0)
                                        {
                                            cosString = new PdfCosString();
                                            cosString.BinaryValue = bytes.ToArray();
                                            operand.Add(cosString);
                                        }

                                        cosNumberValue = 0;
                                        for (int q = index + k1; q < index + count + k1; q++)
                                        {
                                            cosNumberValue += allGlyphs[q].Width;
                                        }

                                        if (cosNumberValue > 0)
                                        {
                                            // The summed width of the removed glyphs, scaled by
                                            // 1000 over the absolute transformed font size and
                                            // negated. In an array text operator a negative number
                                            // moves the text position forward, which skips the
                                            // gap.
                                            PdfCosNumber adjustment = new PdfCosNumber(-cosNumberValue * 1000 / Math.Abs(textFragment.TransformedFontSize));
                                            operand.Add(adjustment);
                                        }

                                        m = index + count;
                                    }

                                    cosNumberValue = 0;

                                    bytes.Clear();

                                    // After the last run, the remaining glyphs up to the end of
                                    // this string element are emitted as a final string, if there
                                    // are any.
                                    int end = m + k1;

                                    for (int q = end; q < subArrayGlyphInfo[2 * (arrayIndex + 1)] + k1; q++)
                                    {
                                        int code = (allGlyphs[q].BatchBuildForm - 1) * 8;
                                        for (int r = 0; r < allGlyphs[q].BatchBuildForm; r++)
                                        {
                                            bytes.Add((byte)((allGlyphs[q].CloneXmlFile >> code) & 0xFF));
                                            code -= 8;
                                        }
                                    }

                                    if (bytes.Count > 0)
                                    {
                                        cosString = new PdfCosString();
                                        cosString.BinaryValue = bytes.ToArray();
                                        operand.Add(cosString);
                                    }
                                }
                                else
                                {
                                    operand.Add(array[i]);
                                }
                                // Advances the glyph offset by this string's glyph count, read
                                // from its pair in subArrayGlyphInfo.
                                k1 += subArrayGlyphInfo[2 * (arrayIndex + 1)];
                                arrayIndex++;
                            }
                        }
                    }
                }
            }

            // operand is still the input array when any of the conditions above skipped the
            // redaction.
            return operand;
        }

        /// <summary>
        /// Applies every image-type area to the image. The areas are intersected with the image's
        /// page quadrilateral, mapped into pixel coordinates, and handed to the decoded image
        /// either as a rectangle or as scan-line spans. If any area hit, the image is re-encoded.
        /// Returns the key that the Do operator should use.
        /// </summary>
        private PdfCosName RedactImage(PdfGraphicsState state, ConditionScope scope, PdfCosName imageKey, PdfCosStream imageStream)
        {
            // An image fills the unit square of its own space, so transforming these four corners
            // by the CTM gives its outline on the page.
            PdfPoint[] points = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            state.CTM.TransformPoints(points);

            PdfVisualImage maskImageData = null;
            for (int j = 0; j < scope.ToggleStore.Count; j++)
            {
                if ((scope.OrderTreeNode[j] & PdfContentRedactType.Image) != 0)
                {
                    // AddDatabase returns the intersection polygon of the area with the image
                    // outline. Null or empty means the area misses the image.
                    PdfPoint[] timagePoints = scope.ToggleStore[j].AddDatabase(points);
                    if (timagePoints != null)
                    {
                        if (timagePoints.Length > 0)
                        {
                            // Maps the intersection back into the image's unit square, so the
                            // coordinates run from 0 to 1 across the image.
                            state.CTM.InverseTransformPoints(timagePoints);

                            // The image is decoded once, on the first area that hits, and later
                            // areas reuse that decoded data.
                            if (maskImageData == null)
                            {
                                maskImageData = PdfImageDecoder.OrderMemory(imageStream);
                            }

                            maskImageData.TestCommand(scope.OpenAspect[j]);

                            // The bounding-box extremes start inverted so that the first point
                            // narrows them.
                            int ymin = maskImageData.Height - 1, ymax = 0;
                            int xmin = maskImageData.Width - 1, xmax = 0;
                            for (int k = 0; k < timagePoints.Length; k++)
                            {
                                // X is scaled to a pixel column, rounded and clamped to [0,
                                // Width-1].
                                timagePoints[k].X = ((int)(timagePoints[k].X * (maskImageData.Width - 1) + .5));
                                timagePoints[k].X = timagePoints[k].X < 0 ? 0 : (timagePoints[k].X > maskImageData.Width - 1 ? maskImageData.Width - 1 : timagePoints[k].X);
                                // Y is flipped because image rows run top-down while unit space
                                // runs upward. Example: Height 51 and y 0.2 give (0.8*50)+0.5 =
                                // 40.5, truncated to row 40.
                                timagePoints[k].Y = ((int)((1 - timagePoints[k].Y) * (maskImageData.Height - 1) + .5));
                                timagePoints[k].Y = timagePoints[k].Y < 0 ? 0 : (timagePoints[k].Y > maskImageData.Height - 1 ? maskImageData.Height - 1 : timagePoints[k].Y);
                                if (timagePoints[k].X < xmin)
                                {
                                    xmin = (int)timagePoints[k].X;
                                }
                                if (timagePoints[k].X > xmax)
                                {
                                    xmax = (int)timagePoints[k].X;
                                }
                                if (timagePoints[k].Y < ymin)
                                {
                                    ymin = (int)timagePoints[k].Y;
                                }
                                if (timagePoints[k].Y > ymax)
                                {
                                    ymax = (int)timagePoints[k].Y;
                                }
                            }

                            // A four-point polygon whose diagonals span equal X and Y distances is
                            // handled as a rectangle via its bounding box: FreeMemory is used if
                            // it covers the whole image, ShowComponent otherwise.
                            if (timagePoints.Length == 4)
                            {
                                if (Math.Abs(timagePoints[0].X - timagePoints[2].X) == Math.Abs(timagePoints[1].X - timagePoints[3].X))
                                {
                                    if (Math.Abs(timagePoints[0].Y - timagePoints[2].Y) == Math.Abs(timagePoints[1].Y - timagePoints[3].Y))
                                    {
                                        if (xmin == 0 && xmax == maskImageData.Width - 1 && ymin == 0 && ymax == maskImageData.Height - 1)
                                        {
                                            maskImageData.FreeMemory();
                                        }
                                        else
                                        {
                                            maskImageData.ShowComponent(xmin, ymin, xmax, ymax);
                                        }

                                        continue;
                                    }
                                }
                            }

                            // Any other polygon is rasterized: there is one slot per pixel row
                            // from ymin to ymax, each holding the X values of the edges that cross
                            // it.
                            int[][] allboundPoints = new int[ymax - ymin + 1][];

                            // Each consecutive pair of points forms an edge, and the call after
                            // the loop closes the polygon from the last point back to the first.
                            for (int k = 0; k < timagePoints.Length - 1; k++)
                            {
                                this.AddEdgeToScanLines((int)timagePoints[k].X, (int)timagePoints[k].Y, (int)timagePoints[k + 1].X, (int)timagePoints[k + 1].Y, allboundPoints, ymin);
                            }

                            this.AddEdgeToScanLines((int)timagePoints[timagePoints.Length - 1].X, (int)timagePoints[timagePoints.Length - 1].Y,
                                (int)timagePoints[0].X, (int)timagePoints[0].Y, allboundPoints, ymin);

                            // Rows crossed by no edge stay null and are skipped. Each other row
                            // passes its two X values and its absolute row index to ListDevice.
                            for (int k = 0; k < allboundPoints.Length; k++)
                            {
                                if (allboundPoints[k] != null)
                                {
                                    maskImageData.ListDevice(allboundPoints[k][0], allboundPoints[k][1], k + ymin);
                                }
                            }
                        }
                    }
                }
            }

            // maskImageData is non-null only if at least one area hit the image, so untouched
            // images keep their data and key.
            if (maskImageData != null)
            {
                // In copy mode the image dictionary is copied into a new stream and registered in
                // the resources under a new name, and the changes below go onto that copy.
                if (scope.ProcessPane)
                {
                    PdfContentStreamContainer resources = new PdfContentStreamContainer
                        (scope.DetachDomain as PdfCosDictionaryContainer);

                    imageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageStream.JoinDatabase));

                    imageKey = new PdfCosName(resources.SplitDirectory(imageStream));

                }

                // Single-bit images, meaning image masks or one component at one bit, keep a
                // bilevel encoding when their filter matches either of the two names tested below.
                // All others are Flate-encoded.
                if (maskImageData.IsImageMask || maskImageData.BitsPerComponent * maskImageData.ColorSpace.ColorComponentCount == 1)
                {
                    if (maskImageData.IsImageMask)
                    {
                        // For image masks, the bits of the first strip are inverted in place
                        // before encoding.
                        byte[] bits = (maskImageData.ImageStream as PdfImageStream).Strips[0];
                        for (int i = 0; i < bits.Length; i++)
                        {
                            bits[i] = (byte)~bits[i];
                        }
                    }
                    string strFilter = imageStream.ListMemory(AssemblyDesigner.ViewDomain(25099), "");
                    // The filter entry is searched for either of two filter names. A match
                    // re-encodes the image with CCITT, otherwise it falls through to Flate.
                    if (strFilter.IndexOf(AssemblyDesigner.ViewDomain(25114)) != -1 || strFilter.IndexOf(AssemblyDesigner.ViewDomain(25125)) != -1)
                    {
                        // The result is written with the CCITT filter and the parameters set
                        // below: K -1 selects pure two-dimensional encoding, and BlackIs1 is true.
                        CcittEncoder encoder = new CcittEncoder(maskImageData.Width, maskImageData.Height, maskImageData.ImageStream, true);
                        imageStream.InternalStream = encoder.Encode();
                        imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                        PdfCosDictionary decodeParms = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (decodeParms != null && scope.ProcessPane)
                        {
                            // The copied image gets its own parameters so the original keeps its own.
                            decodeParms = new PdfCosDictionary(new Dictionary<PdfCosName, PdfCosObject>(decodeParms.JoinDatabase));
                            imageStream[PdfNames.DecodeParms] = decodeParms;
                        }
                        // Parameters that are missing or given as an array are replaced by one new
                        // dictionary.
                        if (decodeParms == null)
                        {
                            decodeParms = new PdfCosDictionary();

                            // From an array of parameter dictionaries, the first Columns and the
                            // first Height found in any entry are carried over into the new
                            // dictionary.
                            PdfCosArray decodeParmsArray = imageStream[PdfNames.DecodeParms] as PdfCosArray;
                            if (decodeParmsArray != null)
                            {
                                int columns = -1, rows = -1;
                                for (int i = 0; i < decodeParmsArray.Length; i++)
                                {
                                    PdfCosDictionary tmpdecodeParmsArray = decodeParmsArray[i] as PdfCosDictionary;
                                    if (tmpdecodeParmsArray != null)
                                    {
                                        if (columns == -1)
                                        {
                                            columns = tmpdecodeParmsArray.OpenPlugin(PdfNames.Columns, -1);
                                        }
                                        if (rows == -1)
                                        {
                                            rows = tmpdecodeParmsArray.OpenPlugin(PdfNames.Height, -1);
                                        }
                                    }
                                }

                                if (columns != -1)
                                {
                                    decodeParms[PdfNames.Columns] = new PdfCosNumber(columns);
                                }

                                if (rows != -1)
                                {
                                    decodeParms[PdfNames.Height] = new PdfCosNumber(rows);
                                }
                            }
                            imageStream[PdfNames.DecodeParms] = decodeParms;
                        }
                        // Predictor is set to null alongside the CCITT settings.
                        decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                        decodeParms[PdfNames.Predictor] = null;

                    }
                    else
                    {
                        // The Flate path sets DecodeParms to null as well.
                        imageStream.InternalStream = Filter.Build(maskImageData.ImageStream);
                        imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        imageStream[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    // Images with more than one bit per pixel are Flate-encoded in the same way.
                    imageStream.InternalStream = Filter.Build(maskImageData.ImageStream);
                    imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    imageStream[PdfNames.DecodeParms] = null;
                }
            }

            // The original key, or in copy mode the new name when the image was changed.
            return imageKey;
        }

        /// <summary>
        /// Walks one polygon edge and records, for every pixel row it crosses, an X value in
        /// scanLines[y - yOffset]. The first edge to reach a row fills slot 0 and sets slot 1 to
        /// -1, and a later edge overwrites slot 1. Non-horizontal edges cover rows y0 through y1-1,
        /// so a vertex shared by two edges is not counted twice.
        /// </summary>
        private void AddEdgeToScanLines(int x0, int y0, int x1, int y1, int[][] scanLines, int yOffset)
        {
            // The endpoints are ordered so that y0 is at or above y1, and the walk always steps
            // downward in rows.
            if (y0 > y1)
            {
                int tempy = y0;
                y0 = y1;
                y1 = tempy;
                int tempx = x0;
                x0 = x1;
                x1 = tempx;
            }

            // line equation: x = x0 + (x1 - x0) / (y1 - y0) * (y - y0);

            int deltax;
            // sgndeltax is the direction of the X step. With deltax 0 it is -1, but vertical edges
            // never step X.
            int sgndeltax = (deltax = x1 - x0) > 0 ? 1 : -1;
            int deltay;
            // A horizontal edge records only its start X, on its single row.
            if ((deltay = y1 - y0) <= 0)
            {//horizontal case

                if (scanLines[y1 - yOffset] == null)
                {
                    scanLines[y1 - yOffset] = new int[2];
                    scanLines[y1 - yOffset][0] = x0;
                    scanLines[y1 - yOffset][1] = -1;
                }
                else
                {
                    scanLines[y1 - yOffset][1] = x0;
                }

                return;
            }

            int absdeltax, i;
            // A vertical edge records the same X on every row it covers.
            if ((absdeltax = Math.Abs(deltax)) == 0)
            {// vertical case

                for (i = deltay; i > 0; i--)
                {
                    if (scanLines[y0 - yOffset + deltay - i] == null)
                    {
                        scanLines[y0 - yOffset + deltay - i] = new int[2];
                        scanLines[y0 - yOffset + deltay - i][0] = x0;
                        scanLines[y0 - yOffset + deltay - i][1] = -1;
                    }
                    else
                    {
                        scanLines[y0 - yOffset + deltay - i][1] = x0;
                    }
                }


                return;
            }

            // At a slope of exactly one, X moves by one column per row.
            if (absdeltax == deltay)
            {// slope = 1


                for (i = deltay; i > 0; i--)
                {
                    if (scanLines[y0 - yOffset + deltay - i] == null)
                    {
                        scanLines[y0 - yOffset + deltay - i] = new int[2];
                        scanLines[y0 - yOffset + deltay - i][0] = x0;
                        scanLines[y0 - yOffset + deltay - i][1] = -1;
                    }
                    else
                    {
                        scanLines[y0 - yOffset + deltay - i][1] = x0;
                    }
                    x0 += sgndeltax;
                }


                return;
            }

            int error;
            // For steep edges, Bresenham-style error: X steps one column each time the accumulated
            // absdeltax exceeds deltay. Example: (0,0) to (3,6) records X 0,1,1,2,2,3 on rows 0 to
            // 5.
            if (deltay > absdeltax)
            {

                if (deltax >= 0)
                {
                    error = 0;
                }
                else
                {
                    // Leftward edges start the error at -deltay+1, which shifts when the steps
                    // happen compared with rightward edges.
                    error = (-deltay) + 1;
                }



                for (i = deltay; i > 0; i--)
                {
                    if (scanLines[y0 - yOffset + deltay - i] == null)
                    {
                        scanLines[y0 - yOffset + deltay - i] = new int[2];
                        scanLines[y0 - yOffset + deltay - i][0] = x0;
                        scanLines[y0 - yOffset + deltay - i][1] = -1;
                    }
                    else
                    {
                        scanLines[y0 - yOffset + deltay - i][1] = x0;
                    }
                    if ((error += absdeltax) > 0)
                    {
                        x0 += sgndeltax;
                        error -= deltay;
                    }
                }


                return;
            }

            // For shallow edges, X moves by the whole-column quotient each row and by one more
            // column whenever the remainder error exceeds zero. Example: (0,0) to (7,2) gives step
            // 3, remainder 1, and records X 0 then 4.
            int deltaxOverdeltaY = absdeltax / deltay * sgndeltax;
            int remainder = absdeltax % deltay;

            if (deltax >= 0)
            {
                error = 0;
            }
            else
            {
                error = (-deltay) + 1;
            }



            for (i = deltay; i > 0; i--)
            {
                if (scanLines[y0 - yOffset + deltay - i] == null)
                {
                    scanLines[y0 - yOffset + deltay - i] = new int[2];
                    scanLines[y0 - yOffset + deltay - i][0] = x0;
                    scanLines[y0 - yOffset + deltay - i][1] = -1;
                }
                else
                {
                    scanLines[y0 - yOffset + deltay - i][1] = x0;
                }
                x0 += deltaxOverdeltaY;
                if ((error += remainder) > 0)
                {
                    x0 += sgndeltax;
                    error -= deltay;
                }
            }

        }

        /// <summary>
        /// Redacts a form XObject by parsing its content with a nested ConditionManager under the
        /// same areas. The form stream's data is then replaced with the Flate-encoded result, in
        /// place and under the same key.
        /// </summary>
        private void RedactForm(PdfGraphicsState state, ConditionScope scope, PdfCosStream formStream, HashSet<PdfCosDictionary> ancestors)
        {
            // ancestors holds the forms currently being parsed, so a form that draws itself,
            // directly or through other forms, is skipped instead of recursing forever.
            if (!ancestors.Contains(formStream)) // avoid nested loop;
            {

                bool containsCurrent = ancestors.Add(formStream);

                // The form's /Matrix, if present, is multiplied into the CTM of the state returned
                // by PdfGraphicsState.Create, so the form content is tested in page coordinates.
                PdfCosArray structRoot = formStream[PdfNames.Matrix] as PdfCosArray;
                if (structRoot != null)
                {
                    PdfMatrix matrix = new PdfMatrix(structRoot.CleanStore());
                    state = PdfGraphicsState.Create(state);
                    state.CTM.Multiply(matrix);
                }

                // The nested parser shares workBuffer and is handed the form and the adjusted
                // state.
                ConditionManager parser = new ConditionManager(new PdfFormXObject(formStream), state, this.workBuffer);

                // The nested scope is built on the form stream and copies all four area lists in
                // the same order, keeping their indexes aligned, together with the copy-mode flag.
                ConditionScope tempScope = new ConditionScope(formStream);
                tempScope.ToggleStore.AddRange(scope.ToggleStore);
                tempScope.OpenAspect.AddRange(scope.OpenAspect);
                tempScope.OrderTreeNode.AddRange(scope.OrderTreeNode);
                tempScope.ListCondition.AddRange(scope.ListCondition);
                tempScope.ProcessPane = scope.ProcessPane;
                parser.Context = tempScope;

                // A fresh output stream collects the nested parse, so nothing from the form is
                // written into this parser's output.
                parser.CloneDockingPane = new PdfBlockStream();
                parser.ParseContent(formStream.DecodedStream, true, true, ancestors);

                // The output is rewound before Filter.Build reads it for Flate encoding.
                parser.CloneDockingPane.Position = 0;
                formStream[PdfNames.Filter] = PdfNames.FlateDecode;
                formStream.InternalStream = Filter.Build(parser.CloneDockingPane);

                // Removed after parsing, so the same form can still be redacted when it is drawn
                // again outside this nesting.
                bool removed = ancestors.Remove(formStream);
            }
        }

        /// <summary>
        /// In copy mode, goes through every original image name that was replaced by a redacted
        /// copy. Each one that was never drawn unchanged is passed to CloneSymbol on the XObject
        /// dictionary of this container's resources.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((this.context as ConditionScope).ProcessPane)
            {
                PdfCosDictionary resources = this.contentStreamContainer.EnableDockingPane();
                if (resources != null)
                {
                    PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                    if (xobjects != null)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> keyPair in this.replacedImageKeys)
                        {
                            // Names in retainedImageKeys are still referenced by an unchanged Do
                            // somewhere in the content, so they are left alone.
                            if (!this.retainedImageKeys.Contains(keyPair.Key))
                            {
                                xobjects.CloneSymbol(keyPair.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
