/*
 * Rewrites a parsed content stream while redacting it. Each operator is either copied byte for
 * byte from the source stream into a block stream, or written again in changed form. Text
 * operators pass through ShowTextArray, which measures glyphs, finds the ones inside redaction
 * areas and replaces each run with a negative number of the same width. XObject draws send image
 * streams to RedactImage, which edits and re-encodes the pixels, and form streams to
 * HandleFormXObject, which redacts the form's own content with a child instance. When
 * ReduceReference is set, the two name collections record renamed images so that HandleEndParsing
 * can act on the originals.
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

namespace MivaFen.Mono
{
    internal class PdfContentStreamRedactContainer : FormSettings
    {
        /// <summary>
        /// Scratch buffer of 16 KiB, reused by every raw-copy loop to move operator bytes from the
        /// source stream to the output in chunks.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// Maps an original XObject resource name to the name of its redacted copy. It is filled
        /// only when ReduceReference is set and RedactImage returned a different name.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> copyXObjectDictionary;
        /// <summary>
        /// Names drawn at least once under their own name while ReduceReference is set, because
        /// RedactImage changed nothing for that draw. HandleEndParsing keeps these entries even if
        /// another draw of the same name produced a copy.
        /// </summary>
        private HashSet<PdfCosName> invertedResources;
        /// <summary>
        /// Receives the rewritten content. HandleFormXObject sets a fresh stream on each child
        /// container before parsing.
        /// </summary>
        private PdfBlockStream outputStream;

        /// <summary>
        /// Constructor for a page. This base constructor takes only the state bytes, so the page is
        /// passed to ShowBookmark instead.
        /// </summary>
        internal PdfContentStreamRedactContainer(PdfContentStreamContainer page, byte[] initialGraphicsStateBytes)
            : base(initialGraphicsStateBytes)
        {
            this.ShowBookmark(page);
            this.outputStream = new PdfBlockStream();
            this.buffer = new byte[16 * 1024];
            this.copyXObjectDictionary = new Dictionary<PdfCosName, PdfCosName>();
            this.invertedResources = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Constructor used by HandleFormXObject for a nested form, with the graphics state given
        /// by the caller.
        /// </summary>
        internal PdfContentStreamRedactContainer(PdfContentStreamContainer page, PdfGraphicsState graphicsState, byte[] initialGraphicsStateBytes)
            : base(page, graphicsState, -1, initialGraphicsStateBytes)
        {
            this.outputStream = new PdfBlockStream();
            this.buffer = new byte[16 * 1024];
            this.copyXObjectDictionary = new Dictionary<PdfCosName, PdfCosName>();
            this.invertedResources = new HashSet<PdfCosName>();
        }

        internal PdfBlockStream OutputStream
        {
            get
            {
                return this.outputStream;
            }

            set
            {
                this.outputStream = value;
            }
        }

        /// <summary>
        /// Called once per parsed operator, with operatorStartIndex and operatorEndIndex marking
        /// its byte range in the source. Single-string text operators go to the base class, array
        /// text is rewritten, and XObject draws are rewritten. Inline images and all other
        /// operators are handled by the base and then copied unchanged. An XObject draw whose name
        /// does not resolve to a stream, or whose subtype matches neither compared string, writes
        /// nothing.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Size of the operator plus its operands in the source. It is taken before any base
            // call, and only the BeginImage branch recomputes it.
            long operatorSize = this.operatorEndIndex - this.operatorStartIndex;
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                // Nothing is copied here. The BuildSelection override, which checks for ShowText3
                // and ShowText4, writes the output for these operators.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array operand is rebuilt and written by HandleShowTextArray, and the
                // original bytes are never copied.
                this.HandleShowTextArray(this.graphicsState.Peek(), this.context as ConditionTree, objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Looks up the operand name in the current resources' XObject dictionary. A
                // missing entry, or one that is not a stream, leaves xobject null.
                PdfCosDictionary resourceDictionary = (this.context as ConditionTree).PrintFile;
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = PdfContentStreamContainer.CloneDomain(resourceDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (xobject != null)
                {
                    // The subtype is read with an empty default and compared against two strings
                    // from ResourceList. The first match is redacted as an image and the second as
                    // a form.
                    string subType = xobject.FormatFunction(ResourceList.FindBuilder(439), "");
                    if (subType == ResourceList.FindBuilder(12840))
                    {
                        // The draw is written again with whatever name RedactImage returned,
                        // followed by a looked-up operator string. So with ReduceReference the
                        // page draws the redacted copy, not the original.
                        PdfCosName newName = this.RedactImage(this.graphicsState.Peek(), this.context as AddinStack, name, xobject);
                        AspectQueue.FindBuilder(this.outputStream, newName.Value + ResourceList.FindBuilder(24823));
                        // Records for HandleEndParsing whether this draw kept the original name or
                        // switched to a copy. A name drawn several times can end up in both
                        // collections.
                        if ((this.context as AddinStack).ReduceReference)
                        {
                            if (newName.Equals(name))
                            {
                                bool b = this.invertedResources.Add(name);
                            }
                            else
                            {
                                this.copyXObjectDictionary[name] = newName;
                            }
                        }
                    }
                    else if (subType == ResourceList.FindBuilder(14729))
                    {
                        // The form's stream is redacted in place, so the draw keeps its original
                        // name.
                        this.HandleFormXObject(this.graphicsState.Peek(), this.context as AddinStack, xobject, ancestors);
                        AspectQueue.FindBuilder(this.outputStream, name.Value + ResourceList.FindBuilder(24823));
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The base call reads past the inline image data. So the real end is taken from
                // the stream position afterwards, and the whole range is rewound and copied.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.operatorEndIndex = this.queryList.ProcessDrive.Position;
                this.queryList.ProcessDrive.Position = this.operatorStartIndex;
                operatorSize = this.operatorEndIndex - this.operatorStartIndex;
                // Copies at most buffer length bytes per pass and subtracts what Read actually
                // returned, until the operator's full length has been written.
                while (operatorSize > 0)
                {
                    int read = (int)Math.Min(operatorSize, this.buffer.Length);
                    read = this.queryList.ProcessDrive.Read(this.buffer, 0, read);
                    this.outputStream.Write(this.buffer, 0, read);
                    operatorSize -= read;
                }
            }
            else
            {
                // The base handles the operator first. The stream is then rewound to the operator
                // start so its exact source bytes are copied, using the size measured before the
                // call.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.queryList.ProcessDrive.Position = this.operatorStartIndex;
                while (operatorSize > 0)
                {
                    int read = (int)Math.Min(operatorSize, this.buffer.Length);
                    read = this.queryList.ProcessDrive.Read(this.buffer, 0, read);
                    this.outputStream.Write(this.buffer, 0, read);
                    operatorSize -= read;
                }
            }
        }

        /// <summary>
        /// Handles text operators with a single string. The string is wrapped in a one-element
        /// array so the same glyph logic as ShowText2 applies. For ShowText4, the state's word
        /// spacing and character spacing are written, each followed by a looked-up token, then one
        /// more token. ShowText3 writes only that last token. Then the resulting array is
        /// serialized and closed with the same token HandleShowTextArray uses.
        /// </summary>
        protected internal override void BuildSelection(PdfGraphicsState state, ConditionTree redactContainer, PdfCosString text, PdfContentStreamOperatorType operatorType, int fontIndex)
        {
            PdfCosArray showTextArray = new PdfCosArray(new PdfCosObject[] { text });
            PdfCosArray array = this.ShowTextArray(state, redactContainer, showTextArray);
            if (array != null)
            {
                if (operatorType == PdfContentStreamOperatorType.ShowText4)
                {
                    AspectQueue.FindCommand(this.outputStream, new double[] { state.WordSpacing });
                    AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25585));
                    AspectQueue.FindCommand(this.outputStream, new double[] { state.CharacterSpacing });
                    AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25594));
                    AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25576));
                }
                else if (operatorType == PdfContentStreamOperatorType.ShowText3)
                {
                    AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25576));
                }

                // Serializes the array into outputStream through a DialogSet writer. A looked-up
                // operator token follows it.
                DialogSet output = new DialogSet(0, this.outputStream, new DomainStream(), false);
                array.FindToolbar(output, 0L);
                AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25603));
                return;
            }

            // Fallback when no array is produced: the operator's source bytes are copied
            // unchanged.
            this.queryList.ProcessDrive.Position = this.operatorStartIndex;
            long operatorSize = this.operatorEndIndex - this.operatorStartIndex;
            while (operatorSize > 0)
            {
                int read = (int)Math.Min(operatorSize, this.buffer.Length);
                read = this.queryList.ProcessDrive.Read(this.buffer, 0, read);
                this.outputStream.Write(this.buffer, 0, read);
                operatorSize -= read;
            }
        }

        /// <summary>
        /// Writes a looked-up opening token, then the possibly rewritten array, then the same
        /// closing token that BuildSelection writes.
        /// </summary>
        private void HandleShowTextArray(PdfGraphicsState state, ConditionTree redactContainer, PdfCosArray showTextArray)
        {
            AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25093));
            PdfCosArray array = this.ShowTextArray(state, redactContainer, showTextArray);
            DialogSet output = new DialogSet(0, this.outputStream, new DomainStream(), false);
            array.FindToolbar(output, 0L);
            AspectQueue.FindBuilder(this.outputStream, ResourceList.FindBuilder(25603));
        }

        /// <summary>
        /// Returns the input array unchanged unless the current font has entries in both
        /// UpdateNetwork and InsertTeltanex. Otherwise it decodes every string into glyphs and lets
        /// LoadMemory place them. It marks the glyphs whose corners hit a text redaction area, then
        /// builds a new array in which each marked run is replaced by a negative number of equal
        /// width. Numbers are kept as they are, so unmarked text keeps its position.
        /// </summary>
        private PdfCosArray ShowTextArray(PdfGraphicsState state, ConditionTree redactContainer, PdfCosArray showTextArray)
        {
            PdfCosArray result = showTextArray;

            // Flat pairs of glyph count and running total, one pair per string element. The
            // leading (0,0) pair lets index 2*(k+1) give the count of the k-th string. Example:
            // "AB", 50, "CDE" gives [0,0,2,2,3,5].
            List<int> glyphLengths = new List<int>();
            AddinStack redactSettings = redactContainer as AddinStack;

            if (state.FontDictionary != null)
            {
                if (redactContainer.UpdateNetwork.ContainsKey(state.FontDictionary))
                {
                    ConfigFactory textMetrics = redactContainer.UpdateNetwork[state.FontDictionary];

                    List<PdfTextGlyph> wordCharacters = new List<PdfTextGlyph>();
                    double currentWordAbsoluteWidth = 0;
                    double currentWordWidth = 0;
                    int wordCharactersCount = 0;
                    glyphLengths.Add(0);
                    glyphLengths.Add(0);

                    for (int i = 0; i < showTextArray.Length; i++)
                    {
                        PdfCosString stringElement = showTextArray[i] as PdfCosString;
                        if (stringElement != null)
                        {
                            // Decodes the raw string bytes into glyphs using the metrics stored
                            // for this font.
                            List<PdfTextGlyph> glyphs = textMetrics.FindCommand(stringElement.BinaryValue);

                            for (int g = 0; g < glyphs.Count; g++)
                            {
                                // Sets the first corner's X of each glyph to the sum of all
                                // numeric adjustments seen so far in the array. These glyphs are
                                // later positioned through textFragment.
                                glyphs[g].GlyphCorners[0].X = currentWordAbsoluteWidth;
                            }

                            currentWordWidth = 0;
                            wordCharacters.AddRange(glyphs);
                            wordCharactersCount += glyphs.Count;
                            glyphLengths.Add(glyphs.Count);
                            glyphLengths.Add(wordCharactersCount);
                        }
                        else
                        {
                            PdfCosNumber numberElement = showTextArray[i] as PdfCosNumber;
                            if (numberElement != null)
                            {
                                currentWordAbsoluteWidth += numberElement.Value;
                                currentWordWidth += numberElement.Value;
                            }
                        }
                    }

                    // Combined CTM and text matrix. Its vertical scale times the font size is
                    // passed to ReduceReference.
                    PdfMatrix textMatrix = new PdfMatrix(state.CTM);
                    textMatrix.Multiply(state.Tm);

                    double scaleFactorX, scaleFactorY;
                    textMatrix.GetScaleFactor(out scaleFactorX, out scaleFactorY);

                    PdfTextFragment textFragment = new PdfTextFragment(this.contentStreamContainer);
                    textFragment.FontSize = state.FontSize;
                    textFragment.Glyphs = new PdfTextGlyphCollection(wordCharacters);

                    if (redactContainer.InsertTeltanex.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = redactContainer.InsertTeltanex[state.FontDictionary];

                        double spaceWidth = fontMetrics.SpaceWidth;

                        // Falls back to 128 when the font reports no space width, or when the
                        // rendering mode is NoFillNoStrokeText.
                        if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128;
                        }

                        textFragment.ReduceReference(state.FontSize * scaleFactorY, spaceWidth);
                        this.LoadMemory(textFragment, state, fontMetrics, spaceWidth, null);

                        // Drops glyphs flagged NavigateImage from the fragment's collection. It
                        // walks backwards so that each removal does not shift indices not yet
                        // visited.
                        for (int j = textFragment.Glyphs.Count - 1; j >= 0; j--)
                        {
                            if (textFragment.Glyphs[j].NavigateImage == true)
                            {
                                textFragment.Glyphs.FindBuilder(j);
                            }
                        }

                        // First pass: for each string element, a flat list of (offset within the
                        // string, length) runs of consecutive glyphs to redact. Example: in a
                        // five-glyph string where glyphs 1, 2 and 4 hit an area, the list is
                        // [1,2,4,1].
                        int start = 0;
                        List<List<int>> redactIntervalsAll = new List<List<int>>();
                        for (int i = 2; i < glyphLengths.Count; i += 2)
                        {
                            List<int> intervals = new List<int>();
                            redactIntervalsAll.Add(intervals);
                            // j indexes wordCharacters across the whole array, and start is the
                            // global index of the current string's first glyph.
                            for (int j = start; j < glyphLengths[i] + start; j++)
                            {
                                // Only areas whose EnableDirectory includes Text are tested.
                                // DeleteActivator picks DisposeDomain or ProcessDrive as the test
                                // against the glyph corners. The first area that matches records
                                // the glyph and breaks, so a glyph is counted once.
                                for (int n = 0; n < redactSettings.ShowBuilder.Count; n++)
                                {
                                    if ((redactSettings.EnableDirectory[n] & PdfContentRedactType.Text) != 0)
                                    {
                                        bool shouldApplyRedact = (redactSettings.DeleteActivator[n] && ComponentTable.DisposeDomain(redactSettings.ShowBuilder[n], wordCharacters[j].GlyphCorners)) ||
                                        (!redactSettings.DeleteActivator[n] && ComponentTable.ProcessDrive(redactSettings.ShowBuilder[n], wordCharacters[j].GlyphCorners));
                                        if (shouldApplyRedact)
                                        {
                                            if (intervals.Count == 0)
                                            {
                                                intervals.Add(j - start);
                                                intervals.Add(1);
                                                break;
                                            }
                                            int index = intervals.Count;
                                            // If the glyph directly follows the last run's end,
                                            // the run grows by one; otherwise a new run starts.
                                            if ((intervals[index - 2] + intervals[index - 1]) == j - start)
                                            {
                                                intervals[index - 1] = intervals[index - 1] + 1;
                                                break;
                                            }
                                            intervals.Add(j - start);
                                            intervals.Add(1);
                                            break;
                                        }
                                    }
                                }
                            }
                            start += glyphLengths[i];
                        }

                        // Second pass: rebuilds the array. Numbers are copied, strings without
                        // runs are copied, and other strings are split into kept byte strings and
                        // negative width numbers.
                        result = new PdfCosArray();
                        start = 0;
                        int wordStart = 0;
                        for (int i = 0; i < showTextArray.Length; i++)
                        {
                            if (showTextArray[i].Type == PdfCosObjectType.Number)
                            {
                                result.Add(showTextArray[i]);
                            }
                            else if (showTextArray[i].Type == PdfCosObjectType.String)
                            {
                                // start now counts string elements. redactIntervalsAll holds
                                // exactly one list per string, in the same order.
                                List<int> redactIntervals = redactIntervalsAll[start];

                                if (redactIntervals.Count > 0)
                                {
                                    PdfCosString tmp = null;
                                    List<byte> bytes = new List<byte>();
                                    double currentWidth = 0;
                                    int prevEnd = 0;
                                    for (int j = 0; j < redactIntervals.Count; j += 2)
                                    {
                                        int offset = redactIntervals[j];
                                        int len = redactIntervals[j + 1];

                                        bytes.Clear();
                                        // Collects the glyphs kept between the previous run's end
                                        // and this run. Each glyph code CloneView is written
                                        // big-endian over SearchBitmap bytes. Example:
                                        // SearchBitmap 2 with CloneView 0x0102 gives bytes 0x01
                                        // and 0x02.
                                        for (int k = prevEnd + wordStart; k < offset + wordStart; k++)
                                        {
                                            int shift = (wordCharacters[k].SearchBitmap - 1) * 8;
                                            for (int v = 0; v < wordCharacters[k].SearchBitmap; v++)
                                            {
                                                bytes.Add((byte)((wordCharacters[k].CloneView >> shift) & 0xff));
                                                shift -= 8;
                                            }
                                        }
                                        if (bytes.Count > 0)
                                        {
                                            tmp = new PdfCosString();
                                            tmp.BinaryValue = bytes.ToArray();
                                            result.Add(tmp);
                                        }

                                        // The removed run's total width is turned into a negative
                                        // number: -width*1000/|TransformedFontSize|. Example:
                                        // width 6 at a transformed size of 12 gives -500, which
                                        // moves the text position past the gap as a TJ adjustment.
                                        // A run of zero width adds no number.
                                        currentWidth = 0;
                                        for (int k = offset + wordStart; k < offset + len + wordStart; k++)
                                        {
                                            currentWidth += wordCharacters[k].Width;
                                        }
                                        if (currentWidth > 0)
                                        {
                                            PdfCosNumber num = new PdfCosNumber(((-currentWidth) * 1000) / Math.Abs(textFragment.TransformedFontSize));
                                            result.Add(num);
                                        }

                                        prevEnd = offset + len;
                                    }

                                    // Trailing glyphs after the last run, up to this string's
                                    // glyph count taken from glyphLengths.
                                    currentWidth = 0;
                                    bytes.Clear();
                                    for (int k = prevEnd + wordStart; k < glyphLengths[2 * (start + 1)] + wordStart; k++)
                                    {
                                        int shift = (wordCharacters[k].SearchBitmap - 1) * 8;
                                        for (int v = 0; v < wordCharacters[k].SearchBitmap; v++)
                                        {
                                            bytes.Add((byte)((wordCharacters[k].CloneView >> shift) & 0xff));
                                            shift -= 8;
                                        }
                                    }

                                    if (bytes.Count > 0)
                                    {
                                        tmp = new PdfCosString();
                                        tmp.BinaryValue = bytes.ToArray();
                                        result.Add(tmp);
                                    }

                                }
                                else
                                {
                                    result.Add(showTextArray[i]);
                                }

                                // Moves wordStart past this string's glyphs so the next string's
                                // offsets map into wordCharacters.
                                wordStart += glyphLengths[2 * (start + 1)];
                                start++;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the image's unit square through the CTM. Each Image-type area's DisposeDomain
        /// result is mapped back to unit space, then to pixel coordinates. The image is decoded
        /// only when some area returns points, and CleanIcon is called with that area's
        /// ViewOutline. Rectangle-like shapes are handled through PrintQueue or IncreaseToolbox,
        /// other shapes are scan-filled row by row, and the pixels are re-encoded into the stream.
        /// Returns the name the draw should use.
        /// </summary>
        private PdfCosName RedactImage(PdfGraphicsState state, AddinStack redactContainer, PdfCosName name, PdfCosStream xobject)
        {
            PdfPoint[] pointsInImageSpace = new PdfPoint[]
            {
                new PdfPoint(0, 0),
                new PdfPoint(1, 0),
                new PdfPoint(1, 1),
                new PdfPoint(0, 1)
            };

            // The corners are transformed in place, since the return value is not used.
            state.CTM.TransformPoints(pointsInImageSpace);

            PdfVisualImage image = null;

            for (int i = 0; i < redactContainer.ShowBuilder.Count; i++)
            {
                if ((redactContainer.EnableDirectory[i] & PdfContentRedactType.Image) != 0)
                {
                    PdfPoint[] pointsInPageSpace = redactContainer.ShowBuilder[i].DisposeDomain(pointsInImageSpace);

                    // A null or empty result means this area is skipped.
                    if (pointsInPageSpace != null && pointsInPageSpace.Length > 0)
                    {
                        state.CTM.InverseTransformPoints(pointsInPageSpace);

                        if (image == null)
                        {
                            image = PdfImageDecoder.CloseConnection(xobject);
                        }

                        image.CleanIcon(redactContainer.ViewOutline[i]);
                        // Bounds start inverted, so the first point always replaces them.
                        int impMinY = image.Height - 1;
                        int impMaxY = 0;
                        int impMinX = image.Width - 1;
                        int impMaxX = 0;

                        for (int i2 = 0; i2 < pointsInPageSpace.Length; i2++)
                        {
                            // Unit X becomes a rounded pixel column clamped to the image. Y is
                            // flipped because pixel row 0 is at the top. Example: width 100 and X
                            // 0.5 give (int)(49.5+0.5)=50; height 200 and Y 0.25 give
                            // (int)(0.75*199+0.5)=149.
                            pointsInPageSpace[i2].X = (int)((pointsInPageSpace[i2].X * (image.Width - 1)) + 0.5);
                            pointsInPageSpace[i2].X = pointsInPageSpace[i2].X < 0 ? 0 : pointsInPageSpace[i2].X > (image.Width - 1) ? (image.Width - 1) : pointsInPageSpace[i2].X;

                            pointsInPageSpace[i2].Y = (int)(((1 - pointsInPageSpace[i2].Y) * (image.Height - 1)) + 0.5);
                            pointsInPageSpace[i2].Y = pointsInPageSpace[i2].Y < 0 ? 0 : pointsInPageSpace[i2].Y > (image.Height - 1) ? (image.Height - 1) : pointsInPageSpace[i2].Y;

                            if (pointsInPageSpace[i2].X < impMinX)
                            {
                                impMinX = (int)pointsInPageSpace[i2].X;
                            }

                            if (pointsInPageSpace[i2].X > impMaxX)
                            {
                                impMaxX = (int)pointsInPageSpace[i2].X;
                            }

                            if (pointsInPageSpace[i2].Y < impMinY)
                            {
                                impMinY = (int)pointsInPageSpace[i2].Y;
                            }

                            if (pointsInPageSpace[i2].Y > impMaxY)
                            {
                                impMaxY = (int)pointsInPageSpace[i2].Y;
                            }
                        }

                        // Four points whose diagonals have equal X spans and equal Y spans are
                        // handled by their bounding box. A box that covers every pixel calls
                        // PrintQueue; any other box calls IncreaseToolbox.
                        if (pointsInPageSpace.Length == 4)
                        {
                            if (Math.Abs(pointsInPageSpace[0].X - pointsInPageSpace[2].X) == Math.Abs(pointsInPageSpace[1].X - pointsInPageSpace[3].X))
                            {
                                if (Math.Abs(pointsInPageSpace[0].Y - pointsInPageSpace[2].Y) == Math.Abs(pointsInPageSpace[1].Y - pointsInPageSpace[3].Y))
                                {
                                    if (impMinX == 0 && impMaxX == (image.Width - 1) && impMinY == 0 && impMaxY == (image.Height - 1))
                                    {
                                        image.PrintQueue();
                                        continue;
                                    }
                                    image.IncreaseToolbox(impMinX, impMinY, impMaxX, impMaxY);
                                    continue;
                                }
                            }
                        }

                        // One entry per pixel row of the bounding box, indexed by y minus impMinY.
                        int[][] scanline = new int[(impMaxY - impMinY) + 1][];

                        // Rasterizes each edge between consecutive points, then the closing edge
                        // from the last point back to the first.
                        for (int i2 = 0; i2 < (pointsInPageSpace.Length - 1); i2++)
                        {
                            this.FillScanline((int)pointsInPageSpace[i2].X, (int)pointsInPageSpace[i2].Y, (int)pointsInPageSpace[i2 + 1].X, (int)pointsInPageSpace[i2 + 1].Y, scanline, impMinY);
                        }

                        this.FillScanline((int)pointsInPageSpace[(pointsInPageSpace.Length - 1)].X, (int)pointsInPageSpace[(pointsInPageSpace.Length - 1)].Y, (int)pointsInPageSpace[0].X, (int)pointsInPageSpace[0].Y, scanline, impMinY);

                        for (int i2 = 0; i2 < scanline.Length; i2++)
                        {
                            // Rows no edge reached stay null and are skipped. A filled row holds
                            // its first and second x, and the second stays -1 when only one edge
                            // reached that row.
                            if (scanline[i2] != null)
                            {
                                image.ProcessSymbol(scanline[i2][0], scanline[i2][1], i2 + impMinY);
                            }
                        }
                    }
                }
            }

            //Applying changes
            if (image != null)
            {
                // With ReduceReference, the original stream is left untouched. A new stream with a
                // copy of its dictionary entries is registered in the resources through
                // DetachReference, and the new name is returned.
                if (redactContainer.ReduceReference)
                {
                    PdfContentStreamContainer container = new PdfContentStreamContainer(redactContainer.PrintFile as PdfCosDictionaryContainer);
                    xobject = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(xobject.RegisterDevice));
                    name = new PdfCosName(container.DetachReference(xobject));
                }

                // Image masks and images with one bit per pixel in total take this branch. For a
                // mask, every byte of the first strip is bit-inverted before encoding.
                if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
                {
                    if (image.IsImageMask)
                    {
                        byte[] maskData = (image.ImageStream as PdfImageStream).Strips[0];
                        for (int k = 0; k < maskData.Length; k++)
                        {
                            maskData[k] = (byte)~maskData[k];
                        }
                    }

                    // If the existing Filter entry contains either looked-up string, the data is
                    // re-encoded with CcittEncoder; otherwise it falls to Flate.
                    string filter = xobject.FormatFunction(ResourceList.FindBuilder(25610), "");
                    if (filter.IndexOf(ResourceList.FindBuilder(25625)) != -1 || filter.IndexOf(ResourceList.FindBuilder(25636)) != -1)
                    {
                        CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                        xobject.InternalStream = encoder.Encode();
                        xobject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // DecodeParms may be a dictionary, which is edited in place, or an array.
                        // For an array, the first Columns and the first Height found in any of its
                        // dictionaries go into a new dictionary that replaces the array.
                        PdfCosDictionary decodeParms = xobject[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (decodeParms == null)
                        {
                            decodeParms = new PdfCosDictionary();
                            PdfCosArray decodeParmsArray = xobject[PdfNames.DecodeParms] as PdfCosArray;
                            if (decodeParmsArray != null)
                            {
                                int columns = -1;
                                int rows = -1;
                                for (int k = 0; k < decodeParmsArray.Length; k++)
                                {
                                    PdfCosDictionary parms = decodeParmsArray[k] as PdfCosDictionary;
                                    if (parms != null)
                                    {
                                        if (columns == -1)
                                        {
                                            columns = parms.ExtractSymbol(PdfNames.Columns, -1);
                                        }

                                        if (rows == -1)
                                        {
                                            rows = parms.ExtractSymbol(PdfNames.Height, -1);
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

                            xobject[PdfNames.DecodeParms] = decodeParms;
                        }

                        // BlackIs1 is set true and K is set to -1, which means Group 4 coding
                        // under the PDF CCITTFaxDecode parameters. Predictor is set to null.
                        decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                        decodeParms[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        // The data is stored with a FlateDecode filter, and DecodeParms is set to
                        // null.
                        xobject.InternalStream = Filter.AllocateProject(image.ImageStream);
                        xobject[PdfNames.Filter] = PdfNames.FlateDecode;
                        xobject[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    xobject.InternalStream = Filter.AllocateProject(image.ImageStream);
                    xobject[PdfNames.Filter] = PdfNames.FlateDecode;
                    xobject[PdfNames.DecodeParms] = null;
                }
            }

            // A new name is returned only when a copy was made; otherwise the original name is
            // returned, including when no area touched the image.
            return name;
        }

        /// <summary>
        /// Rasterizes one polygon edge into per-row x values with integer stepping. Endpoints are
        /// ordered top to bottom. Rows y0 through y1-1 each get one x: the first edge to reach a
        /// row sets slot 0, and later edges set slot 1. A horizontal edge writes only row y1. The
        /// four cases are vertical, 45 degrees, steep with an error term, and shallow with a whole
        /// step plus remainder.
        /// </summary>
        private void FillScanline(int x0, int y0, int x1, int y1, int[][] scanline, int lineOffset)
        {
            if (y0 > y1)
            {
                int tmp = y0;
                y0 = y1;
                y1 = tmp;

                tmp = x0;
                x0 = x1;
                x1 = tmp;
            }

            int width = (x1 - x0);
            // Moves x one pixel per step toward x1.
            int x_inc = width > 0 ? 1 : -1;
            int height = (y1 - y0);

            if (height <= 0)
            {
                if (scanline[y1 - lineOffset] == null)
                {
                    scanline[y1 - lineOffset] = new int[2];
                    scanline[y1 - lineOffset][0] = x0;
                    scanline[y1 - lineOffset][1] = -1;
                }
                else
                {
                    scanline[y1 - lineOffset][1] = x0;
                }

                return;
            }

            int xAbs = Math.Abs(width);

            if (xAbs == 0)
            {
                for (int i = 0; i < height; i++)
                {
                    if (scanline[y0 - lineOffset + i] == null)
                    {
                        scanline[y0 - lineOffset + i] = new int[2];
                        scanline[y0 - lineOffset + i][0] = x0;
                        scanline[y0 - lineOffset + i][1] = -1;
                    }
                    else
                    {
                        scanline[y0 - lineOffset + i][1] = x0;
                    }
                }
            }
            else if (xAbs == height)
            {
                for (int i = 0; i < height; i++)
                {
                    if (scanline[y0 - lineOffset + i] == null)
                    {
                        scanline[y0 - lineOffset + i] = new int[2];
                        scanline[y0 - lineOffset + i][0] = x0;
                        scanline[y0 - lineOffset + i][1] = -1;
                    }
                    else
                    {
                        scanline[y0 - lineOffset + i][1] = x0;
                    }

                    x0 += x_inc;
                }
            }
            else if (height > xAbs)
            {
                int deltaStart;

                if (width >= 0)
                {
                    deltaStart = 0;
                }
                else
                {
                    // Starting the error term at -height+1 delays the step on left-going edges.
                    // Example: x 5 to 3 over 4 rows gives 5,5,4,4, while x 3 to 5 gives 3,4,4,5.
                    deltaStart = -height + 1;
                }

                for (int i = 0; i < height; i++)
                {
                    if (scanline[y0 - lineOffset + i] == null)
                    {
                        scanline[y0 - lineOffset + i] = new int[2];
                        scanline[y0 - lineOffset + i][0] = x0;
                        scanline[y0 - lineOffset + i][1] = -1;
                    }
                    else
                    {
                        scanline[y0 - lineOffset + i][1] = x0;
                    }

                    deltaStart += xAbs;

                    if (deltaStart > 0)
                    {
                        x0 += x_inc;
                        deltaStart -= height;
                    }
                }
            }
            else
            {
                // Shallow edge: x moves by the whole quotient each row, and the remainder feeds
                // the error term. Example: x 0 to 7 over 2 rows gives dy 3 and sy 1, so the rows
                // get x 0 and 4.
                int dy = (xAbs / height) * x_inc;
                int sy = xAbs % height;
                int deltaStart;

                if (width >= 0)
                {
                    deltaStart = 0;
                }
                else
                {
                    deltaStart = -height + 1;
                }

                for (int i = 0; i < height; i++)
                {
                    if (scanline[y0 - lineOffset + i] == null)
                    {
                        scanline[y0 - lineOffset + i] = new int[2];
                        scanline[y0 - lineOffset + i][0] = x0;
                        scanline[y0 - lineOffset + i][1] = -1;
                    }
                    else
                    {
                        scanline[y0 - lineOffset + i][1] = x0;
                    }

                    x0 += dy;

                    deltaStart += sy;

                    if (deltaStart > 0)
                    {
                        x0 += x_inc;
                        deltaStart -= height;
                    }
                }
            }
        }

        /// <summary>
        /// Redacts a form's content in place. A form already in ancestors is skipped, which stops
        /// cycles. The form's Matrix is applied to the state. A child container with copies of the
        /// four area lists parses the form's decoded stream, and the form's stream is replaced with
        /// the child's output under FlateDecode. Removing the form from ancestors at the end lets
        /// sibling draws process it again.
        /// </summary>
        private void HandleFormXObject(PdfGraphicsState state, AddinStack redactContainer, PdfCosStream formXObject, HashSet<PdfCosDictionary> ancestors)
        {
            if (ancestors.Contains(formXObject) == true)
            {
                return;
            }

            bool pushed = ancestors.Add(formXObject);

            PdfCosArray matrix = formXObject[PdfNames.Matrix] as PdfCosArray;

            if (matrix != null)
            {
                PdfMatrix mat = new PdfMatrix(matrix.ExitPage());
                // The Matrix is multiplied into the state returned by PdfGraphicsState.Create, not
                // into the state that was passed in.
                state = PdfGraphicsState.Create(state);
                state.CTM.Multiply(mat);
            }

            PdfContentStreamRedactContainer container = new PdfContentStreamRedactContainer(new PdfFormXObject(formXObject), state, this.workBuffer);
            // The child gets a new AddinStack built over the form, with every element of the four
            // lists and the ReduceReference flag copied over.
            AddinStack redContainerCopy = new AddinStack(formXObject);
            redContainerCopy.ShowBuilder.AddRange(redactContainer.ShowBuilder);
            redContainerCopy.ViewOutline.AddRange(redactContainer.ViewOutline);
            redContainerCopy.EnableDirectory.AddRange(redactContainer.EnableDirectory);
            redContainerCopy.DeleteActivator.AddRange(redactContainer.DeleteActivator);
            redContainerCopy.ReduceReference = redactContainer.ReduceReference;
            container.Context = redContainerCopy;
            container.OutputStream = new PdfBlockStream();
            container.ParseContent(formXObject.DecodedStream, true, true, ancestors);
            // The output is rewound so the encoder reads it from the start.
            container.OutputStream.Position = 0;
            formXObject[PdfNames.Filter] = PdfNames.FlateDecode;
            formXObject.InternalStream = Filter.AllocateProject(container.OutputStream);
            ancestors.Remove(formXObject);
        }

        /// <summary>
        /// After parsing, and only with ReduceReference, each original name that was replaced by a
        /// copy and never drawn under its own name is passed to CloseToolbox on the current XObject
        /// dictionary. Names listed in invertedResources are still drawn, so they are kept.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((this.context as AddinStack).ReduceReference)
            {
                PdfCosDictionary currentResources = this.contentStreamContainer.CloseResource();

                if (currentResources != null)
                {
                    PdfCosDictionary xobjectDictionary = currentResources[PdfNames.XObject] as PdfCosDictionary;

                    if (xobjectDictionary != null)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> kp in this.copyXObjectDictionary)
                        {
                            if (!this.invertedResources.Contains(kp.Key))
                            {
                                xobjectDictionary.CloseToolbox(kp.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
