/*
 * Rewrites a content stream while parsing it, so that text glyphs, image pixels and nested form
 * content inside the areas held by the context's FunctionTable are removed from the output.
 * HandleOperator copies each operator's source bytes from lineInitialized.NavigateTemplate into
 * outputStream, except for text and XObject operators. Text arrays are rebuilt by RedactTextArray,
 * which replaces covered glyphs with spacing numbers. XObject draws go through RedactImage (with
 * AddEdge for polygon rows) or RedactFormXObject, depending on their subtype; the latter re-parses
 * the form with a child NodeSet. When the table's HideReference flag is set, redacted images get
 * new resource names, which are recorded while parsing and used by HandleEndParsing afterwards.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// One instance handles one content stream. Nested forms get their own instance, so the two
    /// name tables only cover images drawn directly by this stream.
    /// </summary>
    internal class NodeSet : MethodStream
    {
        /// <summary>
        /// Scratch buffer for the chunked byte copies: each pass reads at most 16384 bytes, so a
        /// 40000-byte operator is copied as 16384 + 16384 + 7232.
        /// </summary>
        byte[] copyBuffer;
        /// <summary>
        /// Maps an original image resource name to the name RedactImage returned for it. It is only
        /// filled while HideReference is set, and a later draw of the same name overwrites the
        /// earlier entry.
        /// </summary>
        Dictionary<PdfCosName, PdfCosName> replacedImageNames;
        /// <summary>
        /// Image names drawn at least once with no area touching them, where RedactImage returned
        /// the same name; HandleEndParsing leaves these out of its pass over replacedImageNames.
        /// </summary>
        HashSet<PdfCosName> keptImageNames;
        /// <summary>
        /// Destination for the rewritten content; RedactFormXObject swaps it through TestMemory for
        /// a nested form's processor.
        /// </summary>
        PdfBlockStream outputStream;

        /// <summary>
        /// Used for a top-level stream: SelectBitmap gets the container before the output stream
        /// and name tables are set up.
        /// </summary>
        internal NodeSet(PdfContentStreamContainer container, byte[] buffer)
            : base(buffer)
        {
            this.SelectBitmap(container);
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
            this.keptImageNames = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Used by RedactFormXObject: the base gets the form container, a state that may already
        /// carry the form matrix, -1 and the shared work buffer.
        /// </summary>
        internal NodeSet(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
            : base(container, state, -1, buffer)
        {
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
            this.keptImageNames = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Lets RedactFormXObject give a child processor a fresh stream and read the child's
        /// rewritten content back after parsing.
        /// </summary>
        internal PdfBlockStream TestMemory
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
        /// its bytes in the source stream. Each branch either rebuilds the operator into
        /// outputStream or copies its source bytes there, so the output keeps the source's operator
        /// order.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the operator in the source; for example, start 120 and end 135 give
            // 15 bytes to copy.
            System.Int64 remaining = this.operatorEndIndex - this.operatorStartIndex;
            // These three text operators are not copied here; in this class their redacted form is
            // written by UncheckDirectory, whose operator-type checks cover ShowText3 and
            // ShowText4.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else
            {
                if (op == PdfContentStreamOperatorType.ShowText2)
                {
                    // The array operand is rebuilt by WriteTextArray instead of being copied, so
                    // covered glyphs become spacing numbers.
                    this.WriteTextArray(this.graphicsState.Peek(), this.context as ActivatorLoader, ((PdfCosObject)objectOperands[0]) as PdfCosArray);
                }
                else
                {
                    if (op == PdfContentStreamOperatorType.DisplayXObject)
                    {
                        // The XObject is looked up by the operand name in the ShowDatabase
                        // dictionary of the current context.
                        PdfCosDictionary resources = ((ActivatorLoader)this.context).ShowDatabase;
                        PdfCosName imageName = ((PdfCosObject)objectOperands[0]) as PdfCosName;
                        PdfCosStream xobject = PdfContentStreamContainer.AddTeltanex(resources, PdfNames.XObject, imageName) as PdfCosStream;
                        if (xobject != null)
                        {
                            // The subtype string chooses the path: the first constant leads to
                            // pixel redaction, the second to re-parsing the form's own content.
                            String subtype = xobject.HideFunction(MethodContext.EditConnection(439), "");
                            if (subtype == MethodContext.EditConnection(12840))
                            {
                                // RedactImage returns either the same name or, when HideReference
                                // is set and some area hit the image, the name of a redacted copy.
                                // The draw is written with whichever name came back, followed by
                                // the 24649 constant.
                                PdfCosName newName = this.RedactImage(this.graphicsState.Peek(), this.context as FunctionTable, imageName, xobject);
                                ToolboxStream.EditConnection(this.outputStream, newName.Value + MethodContext.EditConnection(24649));
                                // Bookkeeping for HandleEndParsing: an unchanged name means this
                                // draw still uses the original resource, while a different name
                                // means this draw was redirected to a copy.
                                if ((this.context as FunctionTable).HideReference)
                                {
                                    if (newName.Equals(imageName))
                                    {
                                        this.keptImageNames.Add(imageName);
                                    }
                                    else
                                    {
                                        this.replacedImageNames[imageName] = newName;
                                    }
                                }
                            }
                            else if (subtype == MethodContext.EditConnection(14555))
                            {
                                // The form stream is rewritten in place, so the draw keeps its
                                // original name.
                                this.RedactFormXObject(this.graphicsState.Peek(), this.context as FunctionTable, xobject, ancestors);
                                ToolboxStream.EditConnection(this.outputStream, imageName.Value + MethodContext.EditConnection(24649));
                            }
                        }
                    }
                    else
                    {
                        if (op == PdfContentStreamOperatorType.BeginImage)
                        {
                            // The base call runs first; the end index is then reset to wherever it
                            // left the stream, so the copy covers every byte the base consumed for
                            // this operator, not just the span recorded before it.
                            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                            this.operatorEndIndex = this.lineInitialized.NavigateTemplate.Position;
                            this.lineInitialized.NavigateTemplate.Position = this.operatorStartIndex;
                            remaining = this.operatorEndIndex - this.operatorStartIndex;
                            while (remaining > 0)
                            {
                                // Chunks are bounded by copyBuffer. Read's return value drives
                                // both the write and the countdown, so a short read just causes
                                // another pass.
                                System.Int32 count = (System.Int32)(Math.Min(remaining, this.copyBuffer.Length));
                                count = this.lineInitialized.NavigateTemplate.Read(this.copyBuffer, 0, count);
                                this.outputStream.Write(this.copyBuffer, 0, count);
                                remaining -= count;
                            }
                        }
                        else
                        {
                            // Every other operator goes to the base first and then has its source
                            // bytes copied verbatim.
                            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                            // The rewind is needed because the base call may have moved the
                            // stream; after the loop the position sits at the operator's end.
                            this.lineInitialized.NavigateTemplate.Position = this.operatorStartIndex;
                            while (remaining > 0)
                            {
                                System.Int32 count = (System.Int32)(Math.Min(remaining, this.copyBuffer.Length));
                                count = this.lineInitialized.NavigateTemplate.Read(this.copyBuffer, 0, count);
                                this.outputStream.Write(this.copyBuffer, 0, count);
                                remaining -= count;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Show text.
        /// </summary>
        protected internal override void UncheckDirectory(PdfGraphicsState state, ActivatorLoader loader, PdfCosString text, PdfContentStreamOperatorType operatorType, System.Int32 index)
        {
            // A single string is wrapped in a one-element array so it can share RedactTextArray
            // with the array operator; the result is always written in array form.
            PdfCosArray textArray = new PdfCosArray(new PdfCosObject[] { text });
            PdfCosArray redactedArray = this.RedactTextArray(state, loader, textArray);
            if (redactedArray != null)
            {
                // For ShowText4, the state's word spacing and character spacing are each written
                // as an operand followed by its own constant. After them comes the 25391 constant
                // that ShowText3 also emits, all ahead of the rebuilt array.
                if (operatorType == PdfContentStreamOperatorType.ShowText4)
                {
                    ToolboxStream.OrderImage(this.outputStream, new double[] { state.WordSpacing });
                    ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25400));
                    ToolboxStream.OrderImage(this.outputStream, new double[] { state.CharacterSpacing });
                    ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25409));
                    ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25391));
                }
                else
                {
                    if (operatorType == PdfContentStreamOperatorType.ShowText3)
                    {
                        ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25391));
                    }
                }
                // The array is passed to AttachMenuItem with a CommandInvoker built over
                // outputStream and then closed with the 25418 constant, the same sequence
                // WriteTextArray uses.
                CommandInvoker writer = new CommandInvoker(0, this.outputStream, new ToolbarInfo(), false);
                redactedArray.AttachMenuItem(writer, 0);
                ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25418));
            }
            else
            {
                this.lineInitialized.NavigateTemplate.Position = this.operatorStartIndex;
                System.Int64 remaining = this.operatorEndIndex - this.operatorStartIndex;
                while (remaining > 0)
                {
                    System.Int32 count = (System.Int32)(Math.Min(remaining, this.copyBuffer.Length));
                    count = this.lineInitialized.NavigateTemplate.Read(this.copyBuffer, 0, count);
                    this.outputStream.Write(this.copyBuffer, 0, count);
                    remaining -= count;
                }
            }
        }

        /// <summary>
        /// RedactTextArray hands back the input array itself when it cannot redact, so in that case
        /// the original elements are written between the 24919 and 25418 constants.
        /// </summary>
        void WriteTextArray(PdfGraphicsState state, ActivatorLoader loader, PdfCosArray textArray)
        {
            ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(24919));
            PdfCosArray redactedArray = this.RedactTextArray(state, loader, textArray);
            CommandInvoker writer = new CommandInvoker(0, this.outputStream, new ToolbarInfo(), false);
            redactedArray.AttachMenuItem(writer, 0);
            ToolboxStream.EditConnection(this.outputStream, MethodContext.EditConnection(25418));
        }

        /// <summary>
        /// Returns textArray unchanged unless the current font has entries in both LoadNetwork and
        /// CopyDevice. Otherwise it decodes every string into glyphs, lets ProcessDialog work on
        /// them, marks glyphs inside text areas, and builds a new array in which each run of
        /// covered glyphs becomes a number of the same width.
        /// </summary>
        PdfCosArray RedactTextArray(PdfGraphicsState state, ActivatorLoader loader, PdfCosArray textArray)
        {
            PdfCosArray result = textArray;
            // Flat list of pairs: a leading 0,0 pair, then for each string its glyph count and the
            // running total. For example, strings of 3 and 2 glyphs give 0,0,3,3,2,5, and string
            // k's count sits at index 2*(k+1).
            List<int> glyphCounts = new List<int>();
            // Holds the areas; its parallel lists ResolveReference, AttachConfig and
            // DisconnectImage are all read with the same area index.
            FunctionTable table = loader as FunctionTable;
            if (state.FontDictionary != null)
            {
                if (loader.LoadNetwork.ContainsKey(state.FontDictionary))
                {
                    ActivatorManager decoder = loader.LoadNetwork[state.FontDictionary];
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                    double offset = 0.0d;
                    double lastOffset = 0.0d;
                    int totalGlyphs = 0;
                    glyphCounts.Add(0);
                    glyphCounts.Add(0);
                    // create text glyphs
                    for (int itemIndex = 0; itemIndex < textArray.Length; itemIndex++)
                    {
                        // Only strings and numbers are used. Other elements are skipped here and,
                        // since the rebuild only adds numbers and strings, they are dropped
                        // whenever the array is rebuilt.
                        PdfCosString str = textArray[itemIndex] as PdfCosString;
                        if (str != null)
                        {
                            // Each glyph of a string gets, as the X of its first corner, the sum
                            // of all numbers met before that string.
                            List<PdfTextGlyph> stringGlyphs = decoder.OrderImage(str.BinaryValue);
                            for (int g = 0; g < stringGlyphs.Count; g++)
                            {
                                stringGlyphs[g].GlyphCorners[0].X = offset;
                            }
                            lastOffset = 0.0d;
                            glyphs.AddRange(stringGlyphs);
                            totalGlyphs += stringGlyphs.Count;
                            glyphCounts.Add(stringGlyphs.Count);
                            glyphCounts.Add(totalGlyphs);
                        }
                        else
                        {
                            PdfCosNumber number = textArray[itemIndex] as PdfCosNumber;
                            if (number != null)
                            {
                                // Numbers only shift the offset given to glyphs of the strings
                                // that follow.
                                offset += number.Value;
                                lastOffset += number.Value;
                            }
                        }
                    }

                    // The size given to fragment.HideReference is the font size times the Y scale
                    // of the CTM combined with the text matrix; for example, size 10 with a Y
                    // scale of 2 gives 20.
                    PdfMatrix matrix = new PdfMatrix(state.CTM);
                    matrix.Multiply(state.Tm);
                    PdfPoint scale = matrix.GetScaleFactor();

                    PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                    fragment.FontSize = state.FontSize;
                    fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                    if (loader.CopyDevice.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics metrics = loader.CopyDevice[state.FontDictionary];
                        double spaceWidth = metrics.SpaceWidth;
                        // A zero space width, or the rendering mode with neither fill nor stroke,
                        // falls back to 128.
                        if (spaceWidth == 0.0d || state.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128d;
                        }
                        fragment.HideReference(state.FontSize * scale.Y, spaceWidth);
                        this.ProcessDialog(fragment, state, metrics, spaceWidth, null);

                        // Walking backwards keeps the indices of glyphs not yet visited valid
                        // while entries with RebuildAddin set are removed from the fragment's
                        // collection.
                        for (System.Int32 removeIndex = fragment.Glyphs.Count - 1; removeIndex >= 0; removeIndex--)
                        {
                            if (fragment.Glyphs[removeIndex].RebuildAddin)
                            {
                                fragment.Glyphs.EditConnection(removeIndex);
                            }
                        }

                        // start is the index in glyphs of the current string's first glyph.
                        int start = 0;
                        List<List<int>> redactedRanges = new List<List<int>>();
                        // start from 2 because first index is always 0
                        for (int countIndex = 2; countIndex < glyphCounts.Count; countIndex += 2)
                        {
                            // Each string gets exactly one ranges list, in string order, holding
                            // flat pairs of (first covered glyph relative to the string, run
                            // length).
                            List<int> ranges = new List<int>();
                            redactedRanges.Add(ranges);
                            // glyphCounts[countIndex] is this string's glyph count, so the loop
                            // visits exactly its glyphs.
                            for (int glyphIndex = start; glyphIndex < glyphCounts[countIndex] + start; glyphIndex++)
                            {
                                for (int areaIndex = 0; areaIndex < table.ResolveReference.Count; areaIndex++)
                                {
                                    // Only areas whose AttachConfig has the Text flag count;
                                    // DisconnectImage picks which of the two XmlFileService tests
                                    // compares the area with the glyph corners.
                                    if ((table.AttachConfig[areaIndex] & Redaction.PdfContentRedactType.Text) != 0)
                                    {
                                        if (
                                            (
                                            (table.DisconnectImage[areaIndex] && XmlFileService.SplitStore(table.ResolveReference[areaIndex], glyphs[glyphIndex].GlyphCorners))
                                            ||
                                            (!table.DisconnectImage[areaIndex] && XmlFileService.NavigateTemplate(table.ResolveReference[areaIndex], glyphs[glyphIndex].GlyphCorners))
                                            )
                                            )
                                        {
                                            // need to insert, check if can append
                                            if (ranges.Count == 0)
                                            {
                                                // The first hit starts a run of length 1; the break
                                                // stops at the first matching area, so a glyph is
                                                // counted only once.
                                                ranges.Add(glyphIndex - start);
                                                ranges.Add(1);
                                                break;
                                            }
                                            else
                                            {
                                                System.Int32 rangeCount = ranges.Count;
                                                // A hit directly after the last run extends that
                                                // run; otherwise a new pair starts. For example,
                                                // covered glyphs 1, 2 and 4 of a string give
                                                // 1,2,4,1.
                                                if (ranges[rangeCount - 2] + ranges[rangeCount - 1] == glyphIndex - start)
                                                {
                                                    ranges[rangeCount - 1] = ranges[rangeCount - 1] + 1;
                                                }
                                                else
                                                {
                                                    ranges.Add(glyphIndex - start);
                                                    ranges.Add(1);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Moves start to the next string's first glyph.
                            start += glyphCounts[countIndex];
                        }

                        // rebuild string array
                        result = new PdfCosArray();
                        // stringIndex and glyphStart follow the strings in the same order as the
                        // first loop, so redactedRanges and glyphCounts line up with each string
                        // met here.
                        int stringIndex = 0;
                        int glyphStart = 0;

                        for (int objectIndex = 0; objectIndex < textArray.Length; objectIndex++)
                        {
                            // Numbers are kept as they are, so the original spacing stays around
                            // the rebuilt strings.
                            if (textArray[objectIndex].Type == PdfCosObjectType.Number)
                            {
                                result.Add(textArray[objectIndex]);
                            }
                            else
                            {
                                if (textArray[objectIndex].Type == PdfCosObjectType.String)
                                {
                                    // A string with no covered glyphs, including one that decoded
                                    // to no glyphs, is added back as the same object.
                                    List<int> stringRanges = redactedRanges[stringIndex];
                                    // there is text left
                                    if (stringRanges.Count > 0)
                                    {

                                        PdfCosString part = null;
                                        List<byte> bytes = new List<byte>();
                                        double width = 0.0d;
                                        int position = 0;
                                        // For each run, the uncovered glyphs before it become a
                                        // string and the run itself becomes a number; position
                                        // then moves past the run.
                                        for (int rangeIndex = 0; rangeIndex < stringRanges.Count; )
                                        {
                                            int rangeStart = stringRanges[rangeIndex];
                                            int rangeLength = stringRanges[rangeIndex + 1];

                                            bytes.Clear();
                                            for (int copyIndex = position + glyphStart; copyIndex < rangeStart + glyphStart; copyIndex++)
                                            {
                                                // A glyph's code is written as RebuildTextFile
                                                // bytes, highest first: with 2 bytes and code
                                                // 0x0102, shift starts at 8 and yields 0x01 and then
                                                // 0x02.
                                                int shift = (glyphs[copyIndex].RebuildTextFile - 1) * 8;
                                                for (int byteIndex = 0; byteIndex < glyphs[copyIndex].RebuildTextFile; byteIndex++)
                                                {
                                                    bytes.Add((Byte)(glyphs[copyIndex].ShowQueue >> shift & 0xFF));
                                                    shift -= 8;
                                                }
                                            }
                                            // When a run starts right at position, no string is
                                            // added for the empty gap.
                                            if (bytes.Count > 0)
                                            {
                                                part = new PdfCosString();
                                                part.BinaryValue = bytes.ToArray();
                                                result.Add(part);
                                            }

                                            width = 0.0d;
                                            // Sums the widths of the covered glyphs in this run.
                                            for (int widthIndex = rangeStart + glyphStart; widthIndex < rangeStart + rangeLength + glyphStart; widthIndex++)
                                            {
                                                width += glyphs[widthIndex].Width;
                                            }

                                            if (width > 0)
                                            {
                                                // The run width becomes -width*1000 /
                                                // |TransformedFontSize|; for example, width 6 with a
                                                // transformed size of 12 gives -500.
                                                PdfCosNumber kerning = new PdfCosNumber(-width * 1000 / System.Math.Abs(fragment.TransformedFontSize));
                                                result.Add(kerning);
                                            }

                                            position = rangeStart + rangeLength;
                                            rangeIndex += 2;
                                        }

                                        width = 0.0d;
                                        bytes.Clear();
                                        // After the last run, the glyphs from position to the end
                                        // of the string form the tail;
                                        // glyphCounts[2*(stringIndex+1)] is the string's count.
                                        for (int tailIndex = position + glyphStart; tailIndex < glyphCounts[2 * (stringIndex + 1)] + glyphStart; tailIndex++)
                                        {
                                            int tailShift = (glyphs[tailIndex].RebuildTextFile - 1) * 8;

                                            for (int tailByte = 0; tailByte < glyphs[tailIndex].RebuildTextFile; tailByte++)
                                            {
                                                bytes.Add((Byte)(glyphs[tailIndex].ShowQueue >> tailShift & 0xFF));
                                                tailShift -= 8;
                                            }
                                        }
                                        if (bytes.Count > 0)
                                        {
                                            part = new PdfCosString();
                                            part.BinaryValue = bytes.ToArray();
                                            result.Add(part);
                                        }

                                    }
                                    else
                                    {
                                        result.Add(textArray[objectIndex]);
                                    }

                                    // Advances to the next string's glyphs, whether or not this
                                    // string was changed.
                                    glyphStart += glyphCounts[2 * (stringIndex + 1)];
                                    stringIndex++;
                                }
                            }
                        }
                    }
                }
            }
            // Either the original array or the rebuilt one, so it is null only if textArray was.
            return result;

        }

        /// <summary>
        /// Marks the covered pixels for each image area overlapping the image, then re-encodes it.
        /// The name returned differs from imageName only when HideReference is set and some area
        /// hit the image.
        /// </summary>
        PdfCosName RedactImage(PdfGraphicsState state, FunctionTable table, PdfCosName imageName, PdfCosStream imageStream)
        {
            // An image fills the unit square of its own space, so these corners mapped by the CTM
            // give its outline in the areas' space.
            PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            state.CTM.TransformPoints(corners);

            PdfVisualImage image = null;
            for (int areaIndex = 0; areaIndex < table.ResolveReference.Count; areaIndex++)
            {
                if ((table.AttachConfig[areaIndex] & Redaction.PdfContentRedactType.Image) != 0)
                {
                    // SplitStore on the area returns points for the overlap; null or empty means
                    // this area misses the image.
                    PdfPoint[] points = table.ResolveReference[areaIndex].SplitStore(corners);

                    if (points != null && points.Length > 0)
                    {
                        // Maps the points back to unit-square coordinates so they can be scaled to
                        // pixel indices.
                        state.CTM.InverseTransformPoints(points);

                        if (image == null)
                        {
                            // The image is decoded lazily and reused for later areas, so an image
                            // that no area touches is never decoded or re-encoded.
                            image = PdfImageDecoder.FindView(imageStream);
                        }
                        image.RemoveBitmap(table.DetachMenuItem[areaIndex]);
                        // The minima start at the far edges and the maxima at 0, so the first
                        // point sets all four.
                        int minY = image.Height - 1;
                        int maxY = 0;
                        int minX = image.Width - 1;
                        int maxX = 0;

                        for (int p = 0; p < points.Length; p++)
                        {
                            // X maps 0..1 to columns 0..Width-1, rounded and clamped; for example,
                            // Width 101 and x 0.254 give (int)(25.4+0.5) = 25.
                            points[p].X = (int)(points[p].X * (image.Width - 1) + 0.5);
                            points[p].X = points[p].X < 0 ? 0 : points[p].X > image.Width - 1 ? image.Width - 1 : points[p].X;

                            // Y is flipped because row 0 is the top of the image while y = 0 is
                            // the bottom of the unit square; for example, Height 201 and y 0.25
                            // give (int)(150+0.5) = 150.
                            points[p].Y = (int)((1 - points[p].Y) * (image.Height - 1) + 0.5);
                            points[p].Y = points[p].Y < 0 ? 0 : points[p].Y > image.Height - 1 ? image.Height - 1 : points[p].Y;

                            if (points[p].X < minX)
                            {
                                minX = (int)points[p].X;
                            }
                            if (points[p].X > maxX)
                            {
                                maxX = (int)points[p].X;
                            }
                            if (points[p].Y < minY)
                            {
                                minY = (int)points[p].Y;
                            }
                            if (points[p].Y > maxY)
                            {
                                maxY = (int)points[p].Y;
                            }
                        }

                        // A four-point region whose opposite corners span equal widths and equal
                        // heights is handled as its bounding box. For example,
                        // (10,20),(50,20),(50,80),(10,80) has both X spans equal to 40 and both Y
                        // spans equal to 60.
                        if (points.Length == 4)
                        {
                            if (System.Math.Abs(points[0].X - points[2].X) == System.Math.Abs(points[1].X - points[3].X))
                            {
                                if (System.Math.Abs(points[0].Y - points[2].Y) == System.Math.Abs(points[1].Y - points[3].Y))
                                {
                                    // A box covering every pixel goes to DisconnectCondition and a
                                    // smaller one goes to InsertCommand with inclusive bounds;
                                    // continue skips the row-by-row path.
                                    if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
                                    {
                                        image.DisconnectCondition();
                                    }
                                    else
                                    {
                                        image.InsertCommand(minX, minY, maxX, maxY);
                                    }

                                    continue;
                                }
                            }
                        }

                        // One slot per row from minY to maxY, indexed by row - minY; AddEdge
                        // records in each slot the x values where edges cross that row.
                        int[][] edges = new int[maxY - minY + 1][];
                        for (int edge = 0; edge < points.Length - 1; edge++)
                        {
                            this.AddEdge((int)points[edge].X, (int)points[edge].Y, (int)points[edge + 1].X, (int)points[edge + 1].Y, edges, minY);
                        }

                        // The closing edge runs from the last point back to the first.
                        this.AddEdge((int)points[points.Length - 1].X, (int)points[points.Length - 1].Y, (int)points[0].X, (int)points[0].Y, edges, minY);

                        for (int row = 0; row < edges.Length; row++)
                        {
                            if (edges[row] != null)
                            {
                                // Each filled row passes its two recorded x values and its image
                                // row to EditIcon.
                                image.EditIcon(edges[row][0], edges[row][1], row + minY);
                            }
                        }
                    }
                }
            }

            // Re-encoding happens only when some area hit the image; otherwise imageStream and
            // imageName are returned as given.
            if (image != null)
            {
                if (table.HideReference)
                {
                    // The copy gets a dictionary built from the original's entries and is
                    // registered through DeleteXmlFile, whose returned string becomes the new
                    // name; from here on only the copy is changed.
                    PdfContentStreamContainer resourcesContainer = new PdfContentStreamContainer(table.ShowDatabase as PdfCosDictionaryContainer);
                    imageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageStream.CloseReference));
                    imageName = new PdfCosName(resourcesContainer.DeleteXmlFile(imageStream));
                }

                // Image masks and images with one bit per pixel take the bilevel path; everything
                // else is Flate-compressed.
                if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
                {
                    if (image.IsImageMask)
                    {
                        // invert all bytes
                        Byte[] data = (image.ImageStream as PdfImageStream).Strips[0];
                        for (int b = 0; b < data.Length; b++)
                        {
                            data[b] = (Byte)~data[b];
                        }
                    }

                    // If the existing filter entry contains either constant, the data is
                    // re-encoded with CcittEncoder; otherwise it is Flate-compressed.
                    String filters = imageStream.HideFunction(MethodContext.EditConnection(25425), "");
                    if (filters.IndexOf(MethodContext.EditConnection(25440)) != -1 || filters.IndexOf(MethodContext.EditConnection(25451)) != -1)
                    {
                        Core.Filters.CcittEncoder encoder = new Core.Filters.CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                        imageStream.InternalStream = encoder.Encode();
                        imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        PdfCosDictionary decodeParms = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (decodeParms == null)
                        {
                            decodeParms = new PdfCosDictionary();
                            imageStream[PdfNames.DecodeParms] = decodeParms;
                        }
                        // In PDF decode parameters, K -1 selects pure two-dimensional (Group 4)
                        // coding and BlackIs1 true makes 1 bits black; Predictor is cleared.
                        decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                        decodeParms[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        // Flate output replaces the data, and DecodeParms is cleared so no earlier
                        // parameters apply to it.
                        imageStream.InternalStream = Core.Filters.Filter.RegisterAssembly(image.ImageStream);
                        imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                        imageStream[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    // Images with more than one bit per pixel always get Flate data and cleared
                    // DecodeParms, whatever their old filter was.
                    imageStream.InternalStream = Core.Filters.Filter.RegisterAssembly(image.ImageStream);
                    imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    imageStream[PdfNames.DecodeParms] = null;
                }

            }

            return imageName;
        }

        /// <summary>
        /// Records the x where an edge crosses each row, in rows[y - top]. The first crossing fills
        /// slot 0 and sets slot 1 to -1, and any later crossing overwrites slot 1. A sloped edge
        /// covers rows from its smaller y up to, but not including, its larger y.
        /// </summary>
        void AddEdge(int x1, int y1, int x2, int y2, int[][] rows, int top)
        {
            // Swapping both ends makes y1 <= y2, so every loop below walks rows from y1 downward
            // in the image.
            if (y1 > y2)
            {
                int tempY = y1;
                y1 = y2;
                y2 = tempY;
                int tempX = x1;
                x1 = x2;
                x2 = tempX;
            }

            int dx = x2 - x1;
            int stepX = dx > 0 ? 1 : -1;
            int dy = y2 - y1;
            // After the swap, dy is 0 only for a horizontal edge, which records just x1 on its
            // single row.
            if (dy <= 0)
            {
                if (rows[y2 - top] == null)
                {
                    rows[y2 - top] = new int[2];
                    rows[y2 - top][0] = x1;
                    rows[y2 - top][1] = -1;
                }
                else
                {
                    rows[y2 - top][1] = x1;
                }
            }
            else
            {
                int absDx = Math.Abs(dx);
                if (absDx == 0)
                {
                    // process vertical line
                    for (int step = dy; step > 0; step--)
                    {
                        // As step counts down from dy, the index runs from y1 - top up to y2 - 1 -
                        // top.
                        if (rows[y1 - top + dy - step] == null)
                        {
                            rows[y1 - top + dy - step] = new int[2];
                            rows[y1 - top + dy - step][0] = x1;
                            rows[y1 - top + dy - step][1] = -1;
                        }
                        else
                        {
                            rows[y1 - top + dy - step][1] = x1;
                        }
                    }
                }
                else
                {
                    // A 45-degree edge moves x by one pixel on every row.
                    if (absDx == dy)
                    {
                        // diagonal line
                        for (int step = dy; step > 0; step--)
                        {
                            if (rows[y1 - top + dy - step] == null)
                            {
                                rows[y1 - top + dy - step] = new int[2];
                                rows[y1 - top + dy - step][0] = x1;
                                rows[y1 - top + dy - step][1] = -1;
                            }
                            else
                            {
                                rows[y1 - top + dy - step][1] = x1;
                            }

                            x1 += stepX;
                        }
                    }
                    else
                    {
                        // A steep edge moves x at most one pixel per row, stepped by an error
                        // term. For example, dx 2 and dy 4 from x 0 record 0, 1, 1, 2.
                        if (dy > absDx)
                        {
                            // many lines for 1 pixel

                            int error = 0;
                            if (dx >= 0)
                            {
                                error = 0;
                            }
                            else
                            {
                                // Leftward edges start the error at -dy + 1 instead of 0, which
                                // delays their first x step.
                                error = -dy + 1;
                            }

                            for (int step = dy; step > 0; step--)
                            {
                                if (rows[y1 - top + dy - step] == null)
                                {
                                    rows[y1 - top + dy - step] = new int[2];
                                    rows[y1 - top + dy - step][0] = x1;
                                    rows[y1 - top + dy - step][1] = -1;
                                }
                                else
                                {
                                    rows[y1 - top + dy - step][1] = x1;
                                }
                                if ((error += absDx) > 0)
                                {
                                    x1 += stepX;
                                    error -= dy;
                                }
                            }
                        }
                        else
                        {
                            // line in many pixels
                            int wholeStep = absDx / dy * stepX;
                            // A shallow edge moves x by absDx / dy whole pixels per row, plus one
                            // more when the remainder's error passes 0. For example, dx 7 and dy 3
                            // from x 0 give wholeStep 2 and remainder 1 and record 0, 3, 5.
                            int remainder = absDx % dy;

                            int error = 0;
                            if (dx >= 0)
                            {
                                error = 0;
                            }
                            else
                            {
                                error = -dy + 1;
                            }

                            for (int step = dy; step > 0; step--)
                            {
                                if (rows[y1 - top + dy - step] == null)
                                {
                                    rows[y1 - top + dy - step] = new int[2];
                                    rows[y1 - top + dy - step][0] = x1;
                                    rows[y1 - top + dy - step][1] = -1;
                                }
                                else
                                {
                                    rows[y1 - top + dy - step][1] = x1;
                                }
                                x1 += wholeStep;

                                if ((error += remainder) > 0)
                                {
                                    x1 += stepX;
                                    error -= dy;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-parses a form's content with a child NodeSet that uses the same areas, then replaces
        /// the form's stream with the child's Flate-compressed output; ancestors holds the forms
        /// currently being processed on this path.
        /// </summary>
        void RedactFormXObject(PdfGraphicsState state, FunctionTable table, PdfCosStream form, HashSet<PdfCosDictionary> ancestors)
        {
            // A form already on the path is skipped, so a form that draws itself, directly or
            // through others, ends the descent instead of looping.
            if (ancestors.Contains(form))
            {
                // imitate recursion exit
                return;
            }
            // The form is removed again at the end, so the same form reached through a separate
            // path is processed again.
            ancestors.Add(form);

            // A form Matrix is multiplied into the CTM of a state from PdfGraphicsState.Create, so
            // the child works in the space where the form is drawn.
            PdfCosArray matrixArray = form[PdfNames.Matrix] as PdfCosArray;
            if (matrixArray != null)
            {
                PdfMatrix matrix = new PdfMatrix(matrixArray.RemovePartition());
                state = PdfGraphicsState.Create(state);
                state.CTM.Multiply(matrix);
            }

            // The child shares this processor's work buffer.
            NodeSet processor = new NodeSet(new PdfFormXObject(form), state, this.workBuffer);
            // The child's table is built from the form itself and copies the four parallel area
            // lists and the HideReference flag.
            FunctionTable formTable = new FunctionTable(form);
            formTable.ResolveReference.AddRange(table.ResolveReference);
            formTable.DetachMenuItem.AddRange(table.DetachMenuItem);
            formTable.AttachConfig.AddRange(table.AttachConfig);
            formTable.DisconnectImage.AddRange(table.DisconnectImage);
            formTable.HideReference = table.HideReference;
            processor.Context = formTable;

            // A fresh output stream keeps the form's rewritten content apart from this processor's
            // output.
            processor.TestMemory = new PdfBlockStream();
            processor.ParseContent(form.DecodedStream, true, true, ancestors);
            // Rewinds the child's output so RegisterAssembly is given it from its start.
            processor.TestMemory.Position = 0;
            // reset all old filters
            form[PdfNames.Filter] = PdfNames.FlateDecode;
            // With Filter set to Flate and DecodeParms cleared, the dictionary matches the
            // compressed data written next.
            form[PdfNames.DecodeParms] = null;
            form.InternalStream = Core.Filters.Filter.RegisterAssembly(processor.TestMemory);

            ancestors.Remove(form);
            // recursion end
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            // Acts only when HideReference is set, the only case in which RedactImage hands out
            // new names.
            if (((FunctionTable)base.context).HideReference)
            {
                // DisposeTextFile on the container supplies the resources dictionary whose XObject
                // entries are handled below.
                PdfCosDictionary resources = base.contentStreamContainer.DisposeTextFile();
                if (resources != null)
                {
                    PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                    if (xobjects != null)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> pair in this.replacedImageNames)
                        {
                            // A name drawn at least once with no change still needs its original
                            // entry, so only names redirected on every draw are passed to
                            // InsertBuilder. For example, an image drawn twice, once inside an
                            // area and once outside, is in both tables and is left out.
                            if (!this.keptImageNames.Contains(pair.Key))
                            {
                                xobjects.InsertBuilder(pair.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
