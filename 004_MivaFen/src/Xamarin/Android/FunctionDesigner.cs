/*
 * Rewrites a PDF content stream operator by operator into an output block stream, removing text
 * glyphs and image pixels that fall inside redaction regions held by a PathResolver context.
 * HandleOperator is the dispatch point. Most operators go to the base parser and then have their
 * original bytes copied through unchanged. Text-showing arrays go through DeployEditor, which
 * splits strings around the glyphs that were hit and inserts offsets in their place. Image
 * XObjects go through CloseTemplate, which clears pixels and re-encodes the image, and form
 * XObjects are rewritten recursively by SaveDisk with a nested FunctionDesigner. When the
 * context's SearchView flag is set, edited images are stored under new resource names, and
 * HandleEndParsing reconciles the old names once parsing ends.
 */
namespace MivaFen.Xamarin.Android
{
    using System;
    using System.IO;
    using MivaFen;
    using MivaFen.Content;
    using System.Collections.Generic;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Redaction;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Colors;

    /// <summary>
    /// Subclass of TextFileFactory whose parser callbacks write the edited stream into
    /// valuesHeader; one instance handles one content stream, and SaveDisk creates a fresh instance
    /// for each nested form it rewrites.
    /// </summary>
    internal class FunctionDesigner : TextFileFactory
    {
        /// <summary>
        /// Scratch buffer of 16384 bytes, used to copy original operator bytes from the source
        /// stream into the output in chunks.
        /// </summary>
        private byte[] lineToken;

        /// <summary>
        /// Maps an image XObject name to the name its edited copy was registered under; filled only
        /// while SearchView is set.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> containerDisposed;

        /// <summary>
        /// Names of image XObjects that were drawn at least once under their original name;
        /// HandleEndParsing skips these even if they also appear in containerDisposed.
        /// </summary>
        private HashSet<PdfCosName> fontPosition;

        /// <summary>
        /// Output stream that receives the rewritten content.
        /// </summary>
        private PdfBlockStream valuesHeader;

        /// <summary>
        /// Builds a designer for a content stream container; ReducePlugin receives the container
        /// before the fields below are set up.
        /// </summary>
        internal FunctionDesigner(PdfContentStreamContainer versionCache, byte[] rootContainer)
            : base(rootContainer)
        {
            ReducePlugin(versionCache);

            this.valuesHeader = new PdfBlockStream();
            this.lineToken = new byte[16384];
            this.containerDisposed = new Dictionary<PdfCosName, PdfCosName>();
            this.fontPosition = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Builds a designer that starts from a given graphics state, passing it and -1 to the base
        /// constructor; SaveDisk uses this form with the outer designer's work buffer.
        /// </summary>
        internal FunctionDesigner(PdfContentStreamContainer versionCache, PdfGraphicsState rootContainer, byte[] containerCache)
            : base(versionCache, rootContainer, -1, containerCache)
        {
            this.valuesHeader = new PdfBlockStream();
            this.lineToken = new byte[16384];
            this.containerDisposed = new Dictionary<PdfCosName, PdfCosName>();
            this.fontPosition = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Output stream; SaveDisk swaps in an empty one for a nested designer, then rewinds and
        /// compresses it after parsing.
        /// </summary>
        internal PdfBlockStream CleanProject
        {
            get
            {
                return this.valuesHeader;
            }

            set
            {
                this.valuesHeader = value;
            }
        }

        /// <summary>
        /// Called for each parsed operator, with operatorStartIndex and operatorEndIndex bounding
        /// its bytes in the source stream; each branch either regenerates the operator into
        /// valuesHeader or copies its original bytes, so the output keeps the source's operator
        /// order.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator as parsed; the inline image branch recomputes
            // it, because the image data lies past this end.
            long duration = this.operatorEndIndex - this.operatorStartIndex;
            // These show-text forms are only handed to the base parser; this branch writes nothing
            // itself.
            if (PdfContentStreamOperatorType.ShowText == op || PdfContentStreamOperatorType.ShowText3 == op || PdfContentStreamOperatorType.ShowText4 == op)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (PdfContentStreamOperatorType.ShowText2 == op)
            {
                // The array form of text showing is regenerated by EditTemplate from the current
                // graphics state instead of being copied.
                this.EditTemplate(this.graphicsState.Peek(), this.context as DirectoryService, objectOperands[0] as PdfCosArray);
            }
            else if (PdfContentStreamOperatorType.DisplayXObject == op)
            {
                // Looks up the operand name in the XObject subdictionary of the context's
                // resources; a missing entry, or one that is not a stream, leaves nothing written
                // for this operator.
                DirectoryService threadName = this.context as DirectoryService;
                PdfCosDictionary buildValues = threadName.AttachAspect;
                PdfCosName template = objectOperands[0] as PdfCosName;
                PdfCosStream whisperItem = PdfContentStreamContainer.AttachTemplate(buildValues, PdfNames.XObject, template) as PdfCosStream;
                if (null != whisperItem)
                {
                    // A string entry of the stream dictionary, defaulting to empty, selects one of
                    // two handling paths; a value matching neither writes nothing.
                    string categoryKind = whisperItem.NavigateControl(FunctionResolver.OpenNode(439), string.Empty);
                    if (categoryKind == FunctionResolver.OpenNode(12840))
                    {
                        // CloseTemplate clears the covered pixels and returns the name to draw:
                        // either the original name or a new one for an edited copy.
                        PdfCosName modelValue = this.CloseTemplate(this.graphicsState.Peek(), this.context as PathResolver, template, whisperItem);
                        ActionDictionary.OpenNode(this.valuesHeader, modelValue.Value + FunctionResolver.OpenNode(24312));
                        // With SearchView set, records whether the original name is still drawn as
                        // is or was replaced, so HandleEndParsing can decide which original
                        // entries to pass to EnableSymbol.
                        if ((this.context as PathResolver).SearchView)
                        {
                            if (modelValue.Equals(template))
                            {
                                bool isLoad = this.fontPosition.Add(template);
                            }
                            else
                            {
                                this.containerDisposed[template] = modelValue;
                            }
                        }
                    }
                    else if (categoryKind == FunctionResolver.OpenNode(14871))
                    {
                        // Form streams are rewritten in place by SaveDisk, so the original name is
                        // written back unchanged.
                        this.SaveDisk(this.graphicsState.Peek(), this.context as PathResolver, whisperItem, ancestors);
                        ActionDictionary.OpenNode(this.valuesHeader, template.Value + FunctionResolver.OpenNode(24312));
                    }
                }
            }
            else if (PdfContentStreamOperatorType.BeginImage == op)
            {
                // The base parser reads past the inline image data, so the stream position
                // afterwards marks the real end of the operator; the position is then rewound so
                // the whole block can be copied verbatim.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.operatorEndIndex = this.namesHandle.OrderMenuItem.Position;
                this.namesHandle.OrderMenuItem.Position = this.operatorStartIndex;
                duration = this.operatorEndIndex - this.operatorStartIndex;
                while (duration > 0)
                {
                    // Chunk size is capped at the buffer length, and the loop subtracts what Read
                    // actually returned. Example: 40000 bytes with full reads are copied as 16384,
                    // 16384 and 7232.
                    int quoteLink = (int)Math.Min(duration, this.lineToken.Length);
                    quoteLink = this.namesHandle.OrderMenuItem.Read(this.lineToken, 0, quoteLink);
                    this.valuesHeader.Write(this.lineToken, 0, quoteLink);
                    duration -= quoteLink;
                }
            }
            else
            {
                // Any other operator goes to the base parser and is then copied byte for byte,
                // using the length measured before the call.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.namesHandle.OrderMenuItem.Position = this.operatorStartIndex;
                while (duration > 0)
                {
                    int quoteLink = (int)Math.Min(duration, this.lineToken.Length);
                    quoteLink = this.namesHandle.OrderMenuItem.Read(this.lineToken, 0, quoteLink);
                    this.valuesHeader.Write(this.lineToken, 0, quoteLink);
                    duration -= quoteLink;
                }
            }
        }

        /// <summary>
        /// Rewrites one string operand of a show-text operator by wrapping it in a one-element
        /// array and running it through DeployEditor, which returns the rewritten array.
        /// </summary>
        protected internal override void QuoteLine(PdfGraphicsState versionCache, DirectoryService rootContainer, PdfCosString containerCache, PdfContentStreamOperatorType cancelEnabled, int outputList)
        {
                PdfCosArray argsEnabled = new PdfCosArray(new PdfCosObject[] { containerCache });
                PdfCosArray requestValues = this.DeployEditor(versionCache, rootContainer, argsEnabled);
                
                CommandConverter sureName;
                
                if (null != requestValues)
                {
                    // For ShowText4, the graphics state's word spacing and character spacing are
                    // written out, each followed by a fixed operator string, and then a further
                    // fixed string; for ShowText3 only that last string is written.
                    if (PdfContentStreamOperatorType.ShowText4 == cancelEnabled)
                    {
                        ActionDictionary.NavigateMenuItem((Stream)this.valuesHeader, new double[] { versionCache.WordSpacing });
                        ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25063));
                        ActionDictionary.NavigateMenuItem((Stream)this.valuesHeader, new double[] { versionCache.CharacterSpacing });
                        ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25072));
                        ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25054));
                    }
                    else if (PdfContentStreamOperatorType.ShowText3 == cancelEnabled)
                    {
                        ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25054));
                    }

                    // The converter targets valuesHeader, so ResolveOutline writes the rewritten
                    // array there; a fixed suffix string then closes the operator.
                    sureName = new CommandConverter(0, this.valuesHeader, new ResourceProvider(), false);
                    requestValues.ResolveOutline(sureName, 0);
                    ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25081));
                }
                else
                {
                    // Copies the original operator bytes when no rewritten array is available.
                    this.namesHandle.OrderMenuItem.Position = this.operatorStartIndex;
                    long duration = this.operatorEndIndex - this.operatorStartIndex;
                    while (duration > 0)
                    {
                        int quoteLink = (int)Math.Min(duration, this.lineToken.Length);
                        quoteLink = this.namesHandle.OrderMenuItem.Read(this.lineToken, 0, quoteLink);
                        this.valuesHeader.Write(this.lineToken, 0, quoteLink);
                        duration -= quoteLink;
                    }
                }
            } 

        /// <summary>
        /// Writes a fixed prefix string, then the array rewritten by DeployEditor, then the same
        /// fixed suffix that QuoteLine uses.
        /// </summary>
        private void EditTemplate(PdfGraphicsState versionCache, DirectoryService rootContainer, PdfCosArray containerCache)
        {
            ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(24582));
            PdfCosArray requestValues = this.DeployEditor(versionCache, rootContainer, containerCache);
            CommandConverter sureName = new CommandConverter(0, this.valuesHeader, new ResourceProvider(), false);
            requestValues.ResolveOutline(sureName, 0);
            ActionDictionary.OpenNode(this.valuesHeader, FunctionResolver.OpenNode(25081));
        }

        /// <summary>
        /// Returns the show-text array with the glyphs inside text redaction regions removed. The
        /// input array comes back unchanged if the current font is not in SplitTeltanex or has no
        /// metrics in PrintCommand. Each removed run is replaced by a negative number so that the
        /// glyphs after it keep their position.
        /// </summary>
        private PdfCosArray DeployEditor(PdfGraphicsState versionCache, DirectoryService rootContainer, PdfCosArray containerCache)
        {
            PdfCosArray newProject = containerCache;
            // Holds one pair per string operand: its glyph count, then the running glyph total.
            // The leading 0, 0 pair puts the count of string n at index 2*(n+1).
            List<int> lastTopItem = new List<int>();
            PathResolver move_item = rootContainer as PathResolver;
            if (null != versionCache.FontDictionary)
            {
                if (rootContainer.SplitTeltanex.ContainsKey(versionCache.FontDictionary))
                {
                    NetworkStack clearValue = rootContainer.SplitTeltanex[versionCache.FontDictionary];
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                    double horizontalOffset = 0;
                    double horizontalOffset2 = 0;
                    int glyphOffset = 0;
                    lastTopItem.Add(0);
                    lastTopItem.Add(0);
                    // Decodes each string operand into glyphs; number operands only add to the
                    // running adjustment.
                    for (int i = 0; i < containerCache.Length; i++)
                    {
                        PdfCosString content_element = containerCache[i] as PdfCosString;
                        if (null != content_element)
                        {
                            List<PdfTextGlyph> itemIndex = clearValue.NavigateMenuItem(content_element.BinaryValue);
                            for (int j = 0; j < itemIndex.Count; j++)
                            {
                                // Stores the running sum of the array numbers seen so far in the X
                                // of each glyph's first corner for this string.
                                itemIndex[j].GlyphCorners[0].X = horizontalOffset;
                            }

                            horizontalOffset2 = 0;
                            glyphs.AddRange(itemIndex);
                            glyphOffset += itemIndex.Count;
                            // Example: strings of 3 and 2 glyphs give 0, 0, 3, 3, 2, 5.
                            lastTopItem.Add(itemIndex.Count);
                            lastTopItem.Add(glyphOffset);
                        }
                        else
                        {
                            PdfCosNumber kRgb = containerCache[i] as PdfCosNumber;
                            if (null != kRgb)
                            {
                                horizontalOffset += kRgb.Value;
                                horizontalOffset2 += kRgb.Value;
                            }
                        }
                    }

                    // The CTM multiplied by the text matrix gives the scale factors; the second
                    // one, midMessage, scales the font size passed to SearchView.
                    PdfMatrix fetchRes = new PdfMatrix(versionCache.CTM);
                    fetchRes.Multiply(versionCache.Tm);
                    double fullMessage, midMessage;
                    fetchRes.GetScaleFactor(out fullMessage, out midMessage);

                    PdfTextFragment scribbleCommand = new PdfTextFragment(this.contentStreamContainer);
                    scribbleCommand.FontSize = versionCache.FontSize;
                    scribbleCommand.Glyphs = new PdfTextGlyphCollection(glyphs);
                    if (rootContainer.PrintCommand.ContainsKey(versionCache.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = rootContainer.PrintCommand[versionCache.FontDictionary];
                        double newSpaceWidth = fontMetrics.SpaceWidth;
                        // A zero space width, or the no-fill-no-stroke rendering mode, falls back
                        // to 128.
                        if (newSpaceWidth == 0 || versionCache.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            newSpaceWidth = 128;
                        }

                        // SearchView and ListCommand receive the scaled font size, the metrics and
                        // the space width before the glyph corners are tested below.
                        scribbleCommand.SearchView(versionCache.FontSize * midMessage, newSpaceWidth);
                        this.ListCommand(scribbleCommand, versionCache, fontMetrics, newSpaceWidth, null);

                        // Glyphs flagged RebuildToolbar are removed from the fragment's
                        // collection, iterating backwards so a removal does not shift indices not
                        // yet visited; the loops below index the glyphs list, not this collection.
                        for (int i = scribbleCommand.Glyphs.Count - 1; i >= 0; i--)
                        {
                            if (scribbleCommand.Glyphs[i].RebuildToolbar)
                            {
                                scribbleCommand.Glyphs.OpenNode(i);
                            }
                        }

                        int qCount = 0;

                        // Gets one list per string operand, holding (start, length) runs of glyphs
                        // to remove, with each start relative to that string.
                        List<List<int>> positionCount = new List<List<int>>();
                        for (int i = 2; i < lastTopItem.Count; i += 2)
                        {
                            List<int> newList = new List<int>();
                            positionCount.Add(newList);
                            for (int j = qCount; j < lastTopItem[i] + qCount; j++)
                            {
                                // Only regions flagged for text are tested, and SortContext
                                // chooses which ActivityContext test is applied to the glyph
                                // corners; the first region that hits ends the search for that
                                // glyph.
                                for (int k = 0; k < move_item.ExtractMethod.Count; k++)
                                {
                                    if ((move_item.OpenTreeNode[k] & PdfContentRedactType.Text) != 0)
                                    {
                                        bool setResult;
                                        if (move_item.SortContext[k])
                                        {
                                            setResult = ActivityContext.QuoteSolution(move_item.ExtractMethod[k], glyphs[j].GlyphCorners);
                                        }
                                        else
                                        {
                                            setResult = ActivityContext.OrderMenuItem(move_item.ExtractMethod[k], glyphs[j].GlyphCorners);
                                        }

                                        if (setResult)
                                        {
                                            // A hit extends the last run when it follows it
                                            // directly and otherwise starts a new run. Example:
                                            // hits at 2, 3 and 5 give 2, 2, 5, 1.
                                            if (newList.Count == 0)
                                            {
                                                newList.Add(j - qCount);
                                                newList.Add(1);
                                                break;
                                            }
                                            else
                                            {
                                                int outputList = newList.Count;
                                                if (newList[outputList - 2] + newList[outputList - 1] == j - qCount)
                                                {
                                                    newList[outputList - 1]++;
                                                    break;
                                                }
                                                else
                                                {
                                                    newList.Add(j - qCount);
                                                    newList.Add(1);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Moves qCount to the first glyph of the next string.
                            qCount += lastTopItem[i];
                        }

                        // Second pass builds a new array. Numbers are copied, strings without runs
                        // are kept as they are, strings with runs are split around them, and
                        // elements of any other type are not copied. allocateInfo is the index in
                        // glyphs of the current string's first glyph.
                        newProject = new PdfCosArray();
                        qCount = 0;
                        int allocateInfo = 0;
                        for (int i = 0; i < containerCache.Length; i++)
                        {
                            if (containerCache[i].Type == PdfCosObjectType.Number)
                            {
                                newProject.Add(containerCache[i]);
                            }
                            else if (containerCache[i].Type == PdfCosObjectType.String)
                            {
                                List<int> nodeMenu = positionCount[qCount]; // this is the list of the replaced tokens.
                                if (nodeMenu.Count > 0)
                                {
                                    PdfCosString navigateImage = null;
                                    List<byte> enableCount = new List<byte>();
                                    double bufferValues = 0;
                                    int messageCount = 0;
                                    for (int j = 0; j < nodeMenu.Count; j += 2)
                                    {
                                        int removeFocus = nodeMenu[j];
                                        int offsetValue = nodeMenu[j + 1];
                                        enableCount.Clear();
                                        // Collects the character codes of the glyphs between the
                                        // previous run and this one.
                                        for (int k = messageCount + allocateInfo; k < removeFocus + allocateInfo; k++)
                                        {
                                            // add charcodes for blocks that do not require edit
                                            int drawOptions = (glyphs[k].NavigateRegistry - 1) * 8;
                                            // Each code is NavigateRegistry bytes long and is
                                            // taken from EnableMenu high byte first. Example:
                                            // length 2 and value 0x0102 give byte 0x01, then 0x02.
                                            for (int codeLength = 0; codeLength < glyphs[k].NavigateRegistry; codeLength++)
                                            {
                                                enableCount.Add((byte)((glyphs[k].EnableMenu >> drawOptions) & 0xff));
                                                drawOptions -= 8;
                                            }
                                        }

                                        if (enableCount.Count > 0)
                                        {
                                            navigateImage = new PdfCosString();
                                            navigateImage.BinaryValue = enableCount.ToArray();
                                            newProject.Add(navigateImage);
                                        }

                                        bufferValues = 0;
                                        // Sums the widths of the removed run.
                                        for (int k = removeFocus + allocateInfo; k < removeFocus + offsetValue + allocateInfo; k++)
                                        {
                                            bufferValues += glyphs[k].Width;
                                        }

                                        if (bufferValues > 0)
                                        {
                                            // Converts the removed width to thousandths of the
                                            // transformed font size and negates it, since in PDF a
                                            // negative array number moves the next glyph forward.
                                            // Example: width 12 at size 24 gives -500.
                                            PdfCosNumber horizontalOffset3 = new PdfCosNumber(-(bufferValues * 1000 / Math.Abs(scribbleCommand.TransformedFontSize)));
                                            newProject.Add(horizontalOffset3);
                                        }

                                        // The next untouched block starts right after this run.
                                        messageCount = removeFocus + offsetValue;
                                    }

                                    bufferValues = 0;
                                    enableCount.Clear();
                                    // Collects the codes after the last run up to the end of this
                                    // string, whose glyph count comes from lastTopItem.
                                    for (int k = messageCount + allocateInfo; k < lastTopItem[2 * (qCount + 1)] + allocateInfo; k++)
                                    {
                                        // add charcodes for blocks that do not require edit
                                        int drawOptions = (glyphs[k].NavigateRegistry - 1) * 8;
                                        for (int codeLength = 0; codeLength < glyphs[k].NavigateRegistry; codeLength++)
                                        {
                                            enableCount.Add((byte)((glyphs[k].EnableMenu >> drawOptions) & 0xff));
                                            drawOptions -= 8;
                                        }
                                    }

                                    if (enableCount.Count > 0)
                                    {
                                        navigateImage = new PdfCosString();
                                        navigateImage.BinaryValue = enableCount.ToArray();
                                        newProject.Add(navigateImage);
                                    }
                                }
                                else
                                {
                                    newProject.Add(containerCache[i]);
                                }

                                // Advances to the first glyph of the next string.
                                allocateInfo += lastTopItem[2 * (qCount + 1)];
                                qCount++;
                            }
                        }
                    }
                }
            }

            return newProject;
        }

        /// <summary>
        /// Clears the parts of an image XObject covered by image redaction regions and re-encodes
        /// it. Returns the name the draw operator should use: a new name for a registered copy when
        /// SearchView is set and the image was decoded, and the given name otherwise. The image is
        /// decoded once, for the first region that intersects it, and every later region edits that
        /// same decoded image.
        /// </summary>
        private PdfCosName CloseTemplate(PdfGraphicsState versionCache, PathResolver rootContainer, PdfCosName containerCache, PdfCosStream cancelEnabled)
        {
            // The image fills the unit square in its own space; mapping the corners through the
            // CTM gives its outline in the space of the regions.
            PdfPoint[] transformOffset = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            versionCache.CTM.TransformPoints(transformOffset);
            PdfVisualImage qValid = null;
            for (int i = 0; i < rootContainer.ExtractMethod.Count; i++)
            {
                if ((rootContainer.OpenTreeNode[i] & PdfContentRedactType.Image) != 0)
                {
                    // QuoteSolution yields the part of the region that overlaps this outline; the
                    // inverse CTM maps it back to unit-square coordinates inside the image.
                    PdfPoint[] formatCalled = rootContainer.ExtractMethod[i].QuoteSolution(transformOffset);
                    if (null != formatCalled && formatCalled.Length > 0)
                    {
                        versionCache.CTM.InverseTransformPoints(formatCalled);
                        if (null == qValid)
                        {
                            qValid = PdfImageDecoder.FreeDialog(cancelEnabled);
                        }

                        // The region's OpenReference entry is passed to the decoded image before
                        // its pixels are changed.
                        qValid.NavigateDrive(rootContainer.OpenReference[i]);
                        // The pixel bounding box starts inverted (top at the last row, right at
                        // column 0), so the first point sets it.
                        int tokenPosition = qValid.Height - 1;
                        int namePosition = 0;
                        int valuesPosition = qValid.Width - 1;
                        int frameValue = 0;
                        for (int j = 0; j < formatCalled.Length; j++)
                        {
                            // Scales to pixel indices with rounding and clamps them to the image;
                            // Y is flipped because unit-space Y grows upward while pixel rows grow
                            // downward. Example: width 101 and X 0.5 give column 50; height 101
                            // and Y 0.25 give row 75.
                            formatCalled[j].X = (int)(formatCalled[j].X * (qValid.Width - 1) + 0.5);
                            formatCalled[j].X = formatCalled[j].X < 0 ? 0 : formatCalled[j].X > (qValid.Width - 1) ? (qValid.Width - 1) : formatCalled[j].X;
                            formatCalled[j].Y = (int)((1 - formatCalled[j].Y) * (qValid.Height - 1) + 0.5);
                            formatCalled[j].Y = formatCalled[j].Y < 0 ? 0 : formatCalled[j].Y > (qValid.Height - 1) ? (qValid.Height - 1) : formatCalled[j].Y;
                            if (formatCalled[j].X < valuesPosition)
                            {
                                valuesPosition = (int)formatCalled[j].X;
                            }

                            if (formatCalled[j].X > frameValue)
                            {
                                frameValue = (int)formatCalled[j].X;
                            }

                            if (formatCalled[j].Y < tokenPosition)
                            {
                                tokenPosition = (int)formatCalled[j].Y;
                            }

                            if (formatCalled[j].Y > namePosition)
                            {
                                namePosition = (int)formatCalled[j].Y;
                            }
                        }

                        // Four points whose diagonals span equal widths and equal heights are
                        // handled by their bounding box: a box covering the whole image calls
                        // FreeConfig, and a smaller one calls AllocateDevice with the box.
                        if (4 == formatCalled.Length)
                        {
                            // parallelogram
                            if (Math.Abs(formatCalled[0].X - formatCalled[2].X) == Math.Abs(formatCalled[1].X - formatCalled[3].X))
                            {
                                if (Math.Abs(formatCalled[0].Y - formatCalled[2].Y) == Math.Abs(formatCalled[1].Y - formatCalled[3].Y))
                                {
                                    if (0 == valuesPosition && frameValue == qValid.Width - 1 && 0 == tokenPosition && namePosition == qValid.Height - 1)
                                    {
                                        // no change
                                        qValid.FreeConfig();
                                    }
                                    else
                                    {
                                        // modified
                                        qValid.AllocateDevice(valuesPosition, tokenPosition, frameValue, namePosition);
                                    }

                                    continue;
                                }
                            }
                        }

                        // very complex shape or so
                        int[][] functionMenu = new int[namePosition - tokenPosition + 1][];
                        // Other shapes are filled row by row. ClearOptions traces each edge,
                        // including the closing edge from the last point back to the first, into
                        // functionMenu, which has one slot per row from tokenPosition to
                        // namePosition holding up to two x values.
                        for (int j = 0; j < formatCalled.Length - 1; j++)
                        {
                            this.ClearOptions((int)formatCalled[j].X, (int)formatCalled[j].Y, (int)formatCalled[j + 1].X, (int)formatCalled[j + 1].Y, functionMenu, tokenPosition);
                        }

                        this.ClearOptions((int)formatCalled[formatCalled.Length - 1].X, (int)formatCalled[formatCalled.Length - 1].Y, (int)formatCalled[0].X, (int)formatCalled[0].Y, functionMenu, tokenPosition);

                        // Each row an edge touched goes to DisableOptions with its two x values; a
                        // row crossed only once has -1 as its second value.
                        for (int j = 0; j < functionMenu.Length; j++)
                        {
                            if (null != functionMenu[j])
                            {
                                qValid.DisableOptions(functionMenu[j][0], functionMenu[j][1], j + tokenPosition);
                            }
                        }
                    }
                }
            }

            if (null != qValid)
            {
                // With SearchView set, the stream dictionary's entries are copied into a new
                // stream, and a DecodeParms dictionary is copied one level deeper, since the
                // encoding steps below assign into it.
                if (rootContainer.SearchView)
                {
                    PdfContentStreamContainer changesList = new PdfContentStreamContainer(rootContainer.AttachAspect as PdfCosDictionaryContainer);
                    Dictionary<PdfCosName, PdfCosObject> buildValues = new Dictionary<PdfCosName, PdfCosObject>(cancelEnabled.RebuildDatabase);
                    cancelEnabled = new PdfCosStream(buildValues);
                    PdfCosDictionary sharedParms = cancelEnabled[PdfNames.DecodeParms] as PdfCosDictionary;
                    if (null != sharedParms)
                    {
                        PdfCosDictionary parmsCopy = new PdfCosDictionary();
                        foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in sharedParms.RebuildDatabase)
                        {
                            parmsCopy[entry.Key] = entry.Value;
                        }

                        cancelEnabled[PdfNames.DecodeParms] = parmsCopy;
                    }
                    // ConnectToolbar receives the copy and returns the name that is used for it
                    // from then on.
                    string keySearch = changesList.ConnectToolbar(cancelEnabled);
                    containerCache = new PdfCosName(keySearch);
                }

                // Image masks and one-bit-per-pixel images take the two-level path; all other
                // images are Flate compressed.
                if (qValid.IsImageMask || (qValid.BitsPerComponent * qValid.ColorSpace.ColorComponentCount) == 1)
                {
                    // mask or mono image compress image using ccitt

                    // need to invert image's bits before save as encoding
                    if (qValid.IsImageMask)
                    {
                        // Inverts every byte of the first strip in place.
                        byte[] bits = (qValid.ImageStream as PdfImageStream).Strips[0];
                        for (int i = 0; i < bits.Length; i++)
                        {
                            bits[i] = (byte)(~bits[i]);
                        }
                    }

                    // CCITT encoding is used only when a string entry of the stream dictionary
                    // contains one of two fixed substrings; otherwise the image is Flate
                    // compressed.
                    string replaceSegment = cancelEnabled.NavigateControl(FunctionResolver.OpenNode(25088), string.Empty);
                    if (replaceSegment.IndexOf(FunctionResolver.OpenNode(25103)) != -1 || replaceSegment.IndexOf(FunctionResolver.OpenNode(25114)) != -1) 
                    {
                        CcittEncoder progressMenu = new CcittEncoder(qValid.Width, qValid.Height, qValid.ImageStream, true);
                        cancelEnabled.InternalStream = progressMenu.Encode();
                        cancelEnabled[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                        // we need to update decode parm
                        PdfCosDictionary buildNote = cancelEnabled[PdfNames.DecodeParms] as PdfCosDictionary;
                        // When DecodeParms is not a dictionary, a new one is built, taking the
                        // first Columns and the first Height found among the dictionaries of a
                        // DecodeParms array.
                        if (null == buildNote)
                        {
                            // for some reason we get the array.
                            buildNote = new PdfCosDictionary();
                            PdfCosArray activeFocus = cancelEnabled[PdfNames.DecodeParms] as PdfCosArray;
                            if (null != activeFocus)
                            {
                                int optionModel = -1;
                                int namesOffset = -1;
                                for (int i = 0; i < activeFocus.Length; i++)
                                {
                                    PdfCosDictionary fooSure = activeFocus[i] as PdfCosDictionary;
                                    if (null != fooSure)
                                    {
                                        if (-1 == optionModel)
                                        {
                                            optionModel = fooSure.PublishPartition(PdfNames.Columns, -1);
                                        }

                                        if (-1 == namesOffset)
                                        {
                                            namesOffset = fooSure.PublishPartition(PdfNames.Height, -1);
                                        }
                                    }
                                }

                                if (-1 != optionModel)
                                {
                                    buildNote[PdfNames.Columns] = new PdfCosNumber(optionModel);
                                }

                                if (-1 != namesOffset)
                                {
                                    buildNote[PdfNames.Height] = new PdfCosNumber(namesOffset);
                                }
                            }

                            cancelEnabled[PdfNames.DecodeParms] = buildNote;
                        }

                        // Under the PDF CCITTFaxDecode rules, a K below zero selects pure
                        // two-dimensional Group 4 coding; Predictor is cleared.
                        buildNote[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        buildNote[PdfNames.K] = new PdfCosNumber(-1);
                        buildNote[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        // The Flate path drops DecodeParms, so no parameters of the old filter
                        // apply to the new data.
                        cancelEnabled.InternalStream = Filter.RemoveStream(qValid.ImageStream);
                        cancelEnabled[PdfNames.Filter] = PdfNames.FlateDecode;
                        cancelEnabled[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    cancelEnabled.InternalStream = Filter.RemoveStream(qValid.ImageStream);
                    cancelEnabled[PdfNames.Filter] = PdfNames.FlateDecode;
                    cancelEnabled[PdfNames.DecodeParms] = null;
                }
            }

            return containerCache;
        }

        /// <summary>
        /// Rasterizes one polygon edge into outputList, where pixel row r is stored at index r
        /// minus activeCancel. The first x recorded for a row goes to slot 0 with -1 in slot 1, and
        /// each later x overwrites slot 1.
        /// </summary>
        private void ClearOptions(int versionCache, int rootContainer, int containerCache, int cancelEnabled, int[][] outputList, int activeCancel)
            {
                // Orders the endpoints so the edge runs from the smaller row to the larger one.
                if (rootContainer > cancelEnabled)
                {
                    int intent = rootContainer;
                    rootContainer = cancelEnabled;
                    cancelEnabled = intent;
                    intent = versionCache;
                    versionCache = containerCache;
                    containerCache = intent;
                }

                int xs = containerCache - versionCache;
                int push = xs > 0 ? 1 : -1;
                int ys = cancelEnabled - rootContainer;
                // A flat edge records only the x of its second endpoint, at its row.
                if (ys <= 0)
                {
                    // on one pixel
                    if (null == outputList[cancelEnabled - activeCancel])
                    {
                        outputList[cancelEnabled - activeCancel] = new int[2];
                        outputList[cancelEnabled - activeCancel][0] = versionCache;
                        outputList[cancelEnabled - activeCancel][1] = -1;
                    }
                    else
                    {
                        outputList[cancelEnabled - activeCancel][1] = versionCache;
                    }

                    return;
                }

                int xabs = Math.Abs(xs);
                // Rows from the start row up to, but not including, the end row each get one x
                // value.
                if (0 == xabs)
                {
                    // simple vertical
                    for (int i = ys; i > 0; i--)
                    {
                        if (null == outputList[rootContainer - activeCancel + ys - i])
                        {
                            outputList[rootContainer - activeCancel + ys - i] = new int[2];
                            outputList[rootContainer - activeCancel + ys - i][0] = versionCache;
                            outputList[rootContainer - activeCancel + ys - i][1] = -1;
                        }
                        else
                        {
                            outputList[rootContainer - activeCancel + ys - i][1] = versionCache;
                        }
                    }
                }
                else if (xabs == ys)
                {
                    // 45 degree
                    for (int i = ys; i > 0; i--)
                    {
                        if (null == outputList[rootContainer - activeCancel + ys - i])
                        {
                            outputList[rootContainer - activeCancel + ys - i] = new int[2];
                            outputList[rootContainer - activeCancel + ys - i][0] = versionCache;
                            outputList[rootContainer - activeCancel + ys - i][1] = -1;
                        }
                        else
                        {
                            outputList[rootContainer - activeCancel + ys - i][1] = versionCache;
                        }

                        // A 45-degree edge moves one column per row.
                        versionCache += push;
                    }
                }
                else if (ys > xabs)
                {
                    // Steep edge: a Bresenham error term steps x by one column when it turns
                    // positive, and leftward edges start it at -ys+1. Example: with ys 4 and xabs
                    // 1, a rightward edge steps after its first row, a leftward one only after its
                    // fourth.
                    int e;
                    if (xs >= 0)
                    {
                        e = 0;
                    }
                    else
                    {
                        e = -ys + 1;
                    }

                    for (int i = ys; i > 0; i--)
                    {
                        if (null == outputList[rootContainer - activeCancel + ys - i])
                        {
                            outputList[rootContainer - activeCancel + ys - i] = new int[2];
                            outputList[rootContainer - activeCancel + ys - i][0] = versionCache;
                            outputList[rootContainer - activeCancel + ys - i][1] = -1;
                        }
                        else
                        {
                            outputList[rootContainer - activeCancel + ys - i][1] = versionCache;
                        }

                        if ((e = e + xabs) > 0)
                        {
                            versionCache += push;
                            e -= ys;
                        }
                    }
                }
                else
                {
                    // horizontal or >45degree
                    int ycollection = (xabs / ys) * push;
                    // Shallow edge: x moves by the whole quotient each row, plus one column
                    // whenever the remainder's error term turns positive. Example: from column 0
                    // to column 10 over 2 rows records 0, then 5.
                    int rAsset = xabs % ys;
                    int e;
                    if (xs >= 0)
                    {
                        e = 0;
                    }
                    else
                    {
                        e = -ys + 1;
                    }

                    for (int i = ys; i > 0; i--)
                    {
                        if (null == outputList[rootContainer - activeCancel + ys - i])
                        {
                            outputList[rootContainer - activeCancel + ys - i] = new int[2];
                            outputList[rootContainer - activeCancel + ys - i][0] = versionCache;
                            outputList[rootContainer - activeCancel + ys - i][1] = -1;
                        }
                        else
                        {
                            outputList[rootContainer - activeCancel + ys - i][1] = versionCache;
                        }

                        versionCache += ycollection;
                        if ((e = e + rAsset) > 0)
                        {
                            versionCache += push;
                            e -= ys;
                        }
                    }
                }
            } 

            /// <summary>
            /// Rewrites a form XObject's content with a nested FunctionDesigner and stores the
            /// result, Flate compressed, in the same stream. cancelEnabled holds the forms
            /// currently being rewritten: a form already in it is skipped, and it is removed again
            /// at the end so the same form can be rewritten when it is drawn elsewhere.
            /// </summary>
            private void SaveDisk(PdfGraphicsState versionCache, PathResolver rootContainer, PdfCosStream containerCache, HashSet<PdfCosDictionary> cancelEnabled)
            {
                if (cancelEnabled.Contains(containerCache))
                {
                    return;
                }

                bool isLoad = cancelEnabled.Add(containerCache);

                {
                    // A form Matrix is applied to a state built by PdfGraphicsState.Create from
                    // the current one.
                    PdfCosArray activeCancel = containerCache[PdfNames.Matrix] as PdfCosArray;
                    if (null != activeCancel)
                    {
                        PdfMatrix outputList = new PdfMatrix(activeCancel.DeleteBuilder());
                        versionCache = PdfGraphicsState.Create(versionCache);
                        versionCache.CTM.Multiply(outputList);
                    }

                    // The nested designer shares this instance's work buffer and gets its own
                    // PathResolver carrying the same regions, flags and SearchView setting.
                    FunctionDesigner pLoad = new FunctionDesigner(new PdfFormXObject(containerCache), versionCache, this.workBuffer);
                    PathResolver regionSelector = new PathResolver(containerCache);

                    // shallow copy is much faster
                    regionSelector.ExtractMethod.AddRange(rootContainer.ExtractMethod);
                    regionSelector.OpenReference.AddRange(rootContainer.OpenReference);
                    regionSelector.OpenTreeNode.AddRange(rootContainer.OpenTreeNode);
                    regionSelector.SortContext.AddRange(rootContainer.SortContext);
                    regionSelector.SearchView = rootContainer.SearchView;
                    pLoad.Context = regionSelector;
                    pLoad.CleanProject = new PdfBlockStream();
                    // Parses the decoded form content; the output is then rewound and compressed
                    // into the form stream, replacing its old data and filter.
                    pLoad.ParseContent(containerCache.DecodedStream, true, true, cancelEnabled);
                    pLoad.CleanProject.Position = 0;
                    containerCache[PdfNames.Filter] = PdfNames.FlateDecode;
                    containerCache.InternalStream = Filter.RemoveStream(pLoad.CleanProject);
                }

                bool y = cancelEnabled.Remove(containerCache);
            }

            /// <summary>
            /// Runs once parsing ends; with SearchView set, each replaced original image name that
            /// was never also drawn unchanged is passed to EnableSymbol on the XObject dictionary
            /// reached through FormatForm.
            /// </summary>
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((this.context as PathResolver).SearchView)
            {
                PdfCosDictionary resources = this.contentStreamContainer.FormatForm();
                if (null != resources)
                {
                    PdfCosDictionary properties = resources[PdfNames.XObject] as PdfCosDictionary;
                    if (null != properties)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> v in this.containerDisposed)
                        {
                            if (false == this.fontPosition.Contains(v.Key))
                            {
                                properties.EnableSymbol(v.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
