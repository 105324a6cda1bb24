/*
 * Rebuilds a page or form content stream into outputStream while the base parser walks it,
 * applying redaction along the way. Most operators are copied byte for byte from the source,
 * between operatorStartIndex and operatorEndIndex. Text-showing operators are written again with
 * redacted glyphs cut out of their strings and numbers in their place. Image XObjects are
 * re-encoded after their pixels inside redaction areas are changed, and form XObjects are parsed
 * by a nested StreamConverter whose output replaces the form's data. The redaction areas, their
 * kinds and the PublishAction switch come from the WindowStream set as context; with PublishAction
 * set, HandleEndParsing reconciles the XObject dictionary once the whole stream has been read.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;
using System;
using System.Collections.Generic;
using System.Linq;
namespace MivaFen.Mono
{
    /// <summary>
    /// Overrides the parser's operator hooks to produce output; the two image name sets fill up
    /// during one parse and are read at HandleEndParsing.
    /// </summary>
    internal class StreamConverter : XmlFileStream
    {
        /// <summary>
        /// Scratch buffer of 16384 bytes for copying raw operator bytes in chunks, so an operator
        /// longer than the buffer, such as an inline image, is moved over several reads.
        /// </summary>
        private byte[] copyBuffer;
        /// <summary>
        /// Maps an original resource name to the name the redacted copy was registered under; it is
        /// filled only when PublishAction is set.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> replacedImageNames;
        /// <summary>
        /// Names drawn with an image that RedactImage left unchanged; HandleEndParsing keeps these
        /// entries even when the same name was replaced at another Do.
        /// </summary>
        private HashSet<PdfCosName> unchangedImageNames;
        /// <summary>
        /// Receives the rewritten content; RedactForm swaps it through DisposeLine for each nested
        /// converter.
        /// </summary>
        private PdfBlockStream outputStream;

        internal StreamConverter(PdfContentStreamContainer container, byte[] buffer) : base(buffer)
        {
            // The page constructor hands the container to NavigateMenuItem instead of passing it
            // to the base constructor as the state-taking constructor does.
            this.NavigateMenuItem(container);
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
            this.unchangedImageNames = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Used by RedactForm, so a form is parsed starting from the drawing state at the point
        /// where it is invoked, with the form Matrix already applied.
        /// </summary>
        internal StreamConverter(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
            : base(container, state, -1, buffer)
        {
            this.outputStream = new PdfBlockStream();
            this.copyBuffer = new byte[16384];
            this.replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
            this.unchangedImageNames = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Lets a caller give a nested converter a fresh stream, then rewind and read that stream
        /// after parsing.
        /// </summary>
        internal PdfBlockStream DisposeLine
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

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Byte length of the current operator and its operands, taken before any base handler
            // runs; the plain copy at the end of this method uses this value.
            long remaining = this.operatorEndIndex - this.operatorStartIndex;
            // Nothing is copied here for these single-string text operators; they are left to the
            // base handler, and CloneStub is the override that writes output for these operator
            // types.
            if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            // The array form is not copied either: its first operand is redacted and written anew
            // by WriteShowTextArray.
            if (op == PdfContentStreamOperatorType.ShowText2)
            {
                this.WriteShowTextArray(this.graphicsState.Peek(), this.context as TeltanexType, (objectOperands[0] as PdfCosArray));
                return;
            }
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosDictionary resources = (this.context as TeltanexType).NavigateActivity;
                PdfCosName name = (objectOperands[0] as PdfCosName);
                PdfCosStream xObject = (PdfContentStreamContainer.SelectAssembly(resources, PdfNames.XObject, name) as PdfCosStream);
                if (xObject != null)
                {
                    // Subtype is read with an empty-string default, so a stream without that entry
                    // matches neither branch below.
                    string subtype = xObject.DisposeReference(SolutionList.UncheckAction(439), "");
                    if (subtype == SolutionList.UncheckAction(12840))
                    {
                        // RedactImage returns the name to draw: the original, or under
                        // PublishAction possibly a newly registered one; the Do is written with
                        // that name followed by the looked-up operator token.
                        PdfCosName newName = this.RedactImage(this.graphicsState.Peek(), this.context as WindowStream, name, xObject);
                        WindowAttribute.UncheckAction(this.outputStream, newName.Value + SolutionList.UncheckAction(24823));
                        // Under PublishAction every image Do is recorded as either unchanged or
                        // replaced, because HandleEndParsing needs both facts; a later replacement
                        // of the same name overwrites the earlier mapping.
                        if ((this.context as WindowStream).PublishAction)
                        {
                            if (newName.Equals(name))
                            {
                                this.unchangedImageNames.Add(name);
                                return;
                            }
                            this.replacedImageNames[name] = newName;
                            return;
                        }
                    }
                    else if (subtype == SolutionList.UncheckAction(14729))
                    {
                        // Forms are rewritten in place by RedactForm, so the Do keeps its original
                        // name.
                        this.RedactForm(this.graphicsState.Peek(), this.context as WindowStream, xObject, ancestors);
                        WindowAttribute.UncheckAction(this.outputStream, name.Value + SolutionList.UncheckAction(24823));
                        return;
                    }
                }
            }
            else
            {
                if (op == PdfContentStreamOperatorType.BeginImage)
                {
                    // For an inline image the end is taken from the device position after the base
                    // handler has run, covering everything it consumed; the span is recomputed and
                    // the whole image is copied unchanged from its start.
                    base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                    this.operatorEndIndex = this.parentUrl.UncheckDevice.Position;
                    this.parentUrl.UncheckDevice.Position = this.operatorStartIndex;
                    remaining = this.operatorEndIndex - this.operatorStartIndex;
                    // Each pass reads at most copyBuffer.Length bytes and subtracts what Read
                    // actually returned; 40000 bytes go over as 16384, 16384 and 7232.
                    while (remaining > 0L)
                    {
                        int count = (int)System.Math.Min(remaining, (long)this.copyBuffer.Length);
                        count = this.parentUrl.UncheckDevice.Read(this.copyBuffer, 0, count);
                        this.outputStream.Write(this.copyBuffer, 0, count);
                        remaining -= (long)count;
                    }
                    return;
                }
                // Other operators first update parser state through the base handler; the rewind
                // is needed because the device has moved past the operator, whose source bytes are
                // then copied verbatim.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.parentUrl.UncheckDevice.Position = this.operatorStartIndex;
                while (remaining > 0L)
                {
                    int count = (int)System.Math.Min(remaining, (long)this.copyBuffer.Length);
                    count = this.parentUrl.UncheckDevice.Read(this.copyBuffer, 0, count);
                    this.outputStream.Write(this.copyBuffer, 0, count);
                    remaining -= (long)count;
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            // Cleanup only matters when PublishAction caused images to be registered under new
            // names.
            if ((this.context as WindowStream).PublishAction)
            {
                PdfCosDictionary resources = this.contentStreamContainer.AttachStream();
                if (resources != null)
                {
                    PdfCosDictionary xObjects = (resources[PdfNames.XObject] as PdfCosDictionary);
                    if (xObjects != null)
                    {
                        // An original entry is passed to ListClient only if that name was never
                        // drawn unchanged; this runs after parsing because both sets are only
                        // complete then.
                        foreach (KeyValuePair<PdfCosName, PdfCosName> current in this.replacedImageNames)
                        {
                            if (!this.unchangedImageNames.Contains(current.Key))
                            {
                                xObjects.ListClient(current.Key);
                            }
                        }
                    }
                }
            }
        }

        protected internal override void CloneStub(PdfGraphicsState state, TeltanexType pageContext, PdfCosString text, PdfContentStreamOperatorType op, int index)
        {
            // The single string is wrapped in a one-element array so it goes through the same
            // glyph redaction as array operands.
            PdfCosArray textArray = new PdfCosArray(new PdfCosObject[]
            {
                text
            });
            PdfCosArray redacted = this.RedactTextArray(state, pageContext, textArray);
            // RedactTextArray returns the input array itself when the font has no decoder or no
            // metrics, so the text is then written in array form without changes.
            if (redacted != null)
            {
                // ShowText writes nothing before the array; ShowText3 writes one token; ShowText4
                // first writes the state's WordSpacing and CharacterSpacing, each as a number
                // followed by its own token, and then that same single token.
                if (op != PdfContentStreamOperatorType.ShowText4)
                {
                    if (op == PdfContentStreamOperatorType.ShowText3)
                    {
                        WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25576));
                    }
                }
                else
                {
                    WindowAttribute.HidePackage(this.outputStream, new double[]
                    {
                        state.WordSpacing
                    });
                    WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25585));
                    WindowAttribute.HidePackage(this.outputStream, new double[]
                    {
                        state.CharacterSpacing
                    });
                    WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25594));
                    WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25576));
                }
                // Serializes the array through ActivityDesigner and ends it with the same closing
                // token WriteShowTextArray uses.
                ActivityDesigner writer = new ActivityDesigner(0, this.outputStream, new OutlineService(), false);
                redacted.OrderClient(writer, 0L);
                WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25603));
                return;
            }
            // Fallback that copies the original operator bytes when no redacted array comes back.
            this.parentUrl.UncheckDevice.Position = this.operatorStartIndex;
            long remaining = this.operatorEndIndex - this.operatorStartIndex;
            while (remaining > 0L)
            {
                int count = (int)System.Math.Min(remaining, (long)this.copyBuffer.Length);
                count = this.parentUrl.UncheckDevice.Read(this.copyBuffer, 0, count);
                this.outputStream.Write(this.copyBuffer, 0, count);
                remaining -= (long)count;
            }
        }

        private void WriteShowTextArray(PdfGraphicsState state, TeltanexType pageContext, PdfCosArray textArray)
        {
            // Writes the looked-up opening token, then the redacted array, then the closing token
            // shared with CloneStub.
            WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25093));
            PdfCosArray redacted = this.RedactTextArray(state, pageContext, textArray);
            ActivityDesigner writer = new ActivityDesigner(0, this.outputStream, new OutlineService(), false);
            redacted.OrderClient(writer, 0L);
            WindowAttribute.UncheckAction(this.outputStream, SolutionList.UncheckAction(25603));
        }

        /// <summary>
        /// Returns textArray itself unless the font has both a decoder in PrintIcon and metrics in
        /// CopyClient; only then is a new array built. Strings are decoded to glyphs, each glyph is
        /// tested against the text redaction areas, and each string with hit glyphs is split around
        /// them, with numbers standing in for the removed widths.
        /// </summary>
        private PdfCosArray RedactTextArray(PdfGraphicsState state, TeltanexType pageContext, PdfCosArray textArray)
        {
            PdfCosArray result = textArray;
            // Holds a pair of (glyph count, running total) per string, led by a (0, 0) pair;
            // strings of 3 and 2 glyphs give [0, 0, 3, 3, 2, 5], so the count of string s sits at
            // index 2 * (s + 1).
            List<int> stringLengths = new List<int>();
            WindowStream redactContext = (pageContext as WindowStream);

            if (state.FontDictionary != null)
            {
                if (pageContext.PrintIcon.ContainsKey(state.FontDictionary))
                {
                    ServerScope decoder = (pageContext.PrintIcon[state.FontDictionary]);
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                    // Running sum of the numbers met so far in the array; each decoded glyph's
                    // first corner X is set to it.
                    double offset = 0d;
                    int glyphTotal = 0;
                    stringLengths.Add(0);
                    stringLengths.Add(0);
                    for (int i = 0; i < textArray.Length; i++)
                    {
                        PdfCosString str = (textArray[i] as PdfCosString);
                        if (str != null)
                        {
                            List<PdfTextGlyph> decoded = decoder.HidePackage(str.BinaryValue);
                            for (int j = 0; j < decoded.Count; j++)
                            {
                                decoded[j].GlyphCorners[0].X = offset;
                            }
                            glyphs.AddRange(decoded);
                            glyphTotal += decoded.Count;
                            stringLengths.Add(decoded.Count);
                            stringLengths.Add(glyphTotal);
                        }
                        else
                        {
                            PdfCosNumber number = (textArray[i] as PdfCosNumber);
                            if (number != null)
                            {
                                offset += number.Value;
                            }
                        }
                    }
                    // Combines Tm with a matrix built from the CTM; its vertical scale times the
                    // font size is the size passed to the fragment.
                    PdfMatrix matrix = new PdfMatrix(state.CTM);
                    matrix.Multiply(state.Tm);
                    double scaleX, scaleY;

                    matrix.GetScaleFactor(out scaleX, out scaleY);
                    PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                    fragment.FontSize = state.FontSize;
                    fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                    if (pageContext.CopyClient.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics metrics = pageContext.CopyClient[state.FontDictionary];
                        double spaceWidth = metrics.SpaceWidth;
                        // A zero SpaceWidth, or the invisible rendering mode, falls back to a
                        // space width of 128.
                        if (spaceWidth == 0d || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128d;
                        }
                        fragment.PublishAction(state.FontSize * scaleY, spaceWidth);
                        this.ShowAssistant(fragment, state, metrics, spaceWidth, null);
                        // Glyphs flagged GenerateGroup are removed from fragment.Glyphs; walking
                        // from the end keeps the indexes still to be visited valid.
                        for (int glyphIndex = fragment.Glyphs.Count - 1; glyphIndex >= 0; glyphIndex--)
                        {
                            if (fragment.Glyphs[glyphIndex].GenerateGroup)
                            {
                                fragment.Glyphs.UncheckAction(glyphIndex);
                            }
                        }
                        int stringStart = 0;
                        List<List<int>> redactedRuns = new List<List<int>>();
                        // Builds, per string, a list of (start, length) runs of glyphs to remove,
                        // with start relative to the string; stringStart is the index of that
                        // string's first glyph in glyphs.
                        for (int entry = 2; entry < stringLengths.Count; entry += 2)
                        {
                            List<int> runs = new List<int>();
                            redactedRuns.Add(runs);
                            for (int glyphIndex = stringStart; glyphIndex < stringLengths[entry] + stringStart; glyphIndex++)
                            {
                                for (int areaIndex = 0; areaIndex < redactContext.PublishOutline.Count; areaIndex++)
                                {
                                    // Only areas flagged for text apply. With BatchBuildStub set
                                    // for the area, a glyph counts as inside only when JoinServer
                                    // holds for its corners; otherwise UncheckDevice decides.
                                    if ((redactContext.ReplaceSelection[areaIndex] & PdfContentRedactType.Text) != 0)
                                    {
                                        bool inside;
                                        if (!redactContext.BatchBuildStub[areaIndex] || !DeviceSet.JoinServer(redactContext.PublishOutline[areaIndex], glyphs[glyphIndex].GlyphCorners))
                                        {
                                            if (!redactContext.BatchBuildStub[areaIndex])
                                            {
                                                inside = DeviceSet.UncheckDevice(redactContext.PublishOutline[areaIndex], glyphs[glyphIndex].GlyphCorners);
                                            }
                                            else
                                            {
                                                inside = false;
                                            }
                                        }
                                        else
                                        {
                                            inside = true;
                                        }
                                        if (inside)
                                        {
                                            // The first area that hits ends the area loop. A hit
                                            // right after the last run lengthens it, otherwise a
                                            // new run starts; hits on glyphs 1, 2 and 4 of a
                                            // string give [1, 2, 4, 1].
                                            if (runs.Count == 0)
                                            {
                                                runs.Add(glyphIndex - stringStart);
                                                runs.Add(1);
                                                break;
                                            }
                                            int runCount = runs.Count;
                                            if (runs[runCount - 2] + runs[runCount - 1] == glyphIndex - stringStart)
                                            {
                                                runs[runCount - 1] = runs[runCount - 1] + 1;
                                                break;
                                            }
                                            runs.Add(glyphIndex - stringStart);
                                            runs.Add(1);
                                            break;
                                        }
                                    }
                                }
                            }
                            stringStart += stringLengths[entry];
                        }
                        // Numbers are copied as they stand, strings without runs are reused, and a
                        // string with runs becomes kept pieces separated by adjustment numbers.
                        result = new PdfCosArray();
                        int stringIndex = 0;
                        int glyphOffset = 0;
                        for (int itemIndex = 0; itemIndex < textArray.Length; itemIndex++)
                        {
                            if (textArray[itemIndex].Type == PdfCosObjectType.Number)
                            {
                                result.Add(textArray[itemIndex]);
                            }
                            else if (textArray[itemIndex].Type == PdfCosObjectType.String)
                            {
                                List<int> stringRuns = redactedRuns[stringIndex];
                                if (stringRuns.Count > 0)
                                {
                                    PdfCosString part = null;
                                    List<byte> bytes = new List<byte>();
                                    double gap = 0d;
                                    int keepStart = 0;
                                    int runIndex = 0;
                                    while (runIndex < stringRuns.Count)
                                    {
                                        int runStart = stringRuns[runIndex];
                                        int runLength = stringRuns[runIndex + 1];
                                        bytes.Clear();
                                        // Kept glyphs between the previous run's end and this
                                        // run's start are turned back into code bytes:
                                        // ExitAssembly bytes of QuoteFunction, most significant
                                        // first, so a 2-byte code 0x1234 gives 0x12 then 0x34.
                                        for (int keptIndex = keepStart + glyphOffset; keptIndex < runStart + glyphOffset; keptIndex++)
                                        {
                                            int shift = (glyphs[keptIndex].ExitAssembly - 1) * 8;
                                            int byteIndex = 0;
                                            while (byteIndex < glyphs[keptIndex].ExitAssembly)
                                            {
                                                bytes.Add((byte)(glyphs[keptIndex].QuoteFunction >> shift & 255));
                                                shift -= 8;
                                                byteIndex++;
                                            }
                                        }
                                        // An empty kept piece, such as before a run at the very
                                        // start of the string, produces no string.
                                        if (bytes.Count > 0)
                                        {
                                            part = new PdfCosString();
                                            part.BinaryValue = bytes.ToArray();
                                            result.Add(part);
                                        }
                                        gap = 0d;
                                        // The removed glyphs' widths are summed and written as a
                                        // negative number scaled by 1000 over the absolute
                                        // TransformedFontSize; a gap of 6 at size 12 gives -500,
                                        // which in a TJ-style array moves the following text on by
                                        // that width.
                                        for (int removedIndex = runStart + glyphOffset; removedIndex < runStart + runLength + glyphOffset; removedIndex++)
                                        {
                                            gap += glyphs[removedIndex].Width;
                                        }
                                        if (gap > 0d)
                                        {
                                            PdfCosNumber adjustment;
                                            adjustment = new PdfCosNumber(-gap * 1000d / Math.Abs(fragment.TransformedFontSize));
                                            result.Add(adjustment);
                                        }
                                        keepStart = runStart + runLength;
                                        runIndex += 2;
                                    }
                                    gap = 0d;
                                    bytes.Clear();
                                    // Tail of kept glyphs after the last run, up to the string's
                                    // glyph count.
                                    for (int keptIndex = keepStart + glyphOffset; keptIndex < stringLengths[2 * (stringIndex + 1)] + glyphOffset; keptIndex++)
                                    {
                                        int shift = (glyphs[keptIndex].ExitAssembly - 1) * 8;
                                        int byteIndex = 0;
                                        while (byteIndex < glyphs[keptIndex].ExitAssembly)
                                        {
                                            bytes.Add((byte)(glyphs[keptIndex].QuoteFunction >> shift & 255));
                                            shift -= 8;
                                            byteIndex++;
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
                                    result.Add(textArray[itemIndex]);
                                }
                                // glyphOffset moves to the next string's first glyph whether or
                                // not this string had runs, keeping it aligned with stringStart
                                // above.
                                glyphOffset += stringLengths[2 * (stringIndex + 1)];
                                stringIndex++;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Changes the image pixels inside each image redaction area and re-encodes the stream when
        /// any area overlapped; returns the name to draw with, which differs from name only under
        /// PublishAction.
        /// </summary>
        private PdfCosName RedactImage(PdfGraphicsState state, WindowStream redactContext, PdfCosName name, PdfCosStream imageStream)
        {
            // The unit square is image space; through the CTM it becomes the placed image's
            // outline in the same space as the areas.
            PdfPoint[] corners = new PdfPoint[]
            {
                new PdfPoint(0d, 0d),
                new PdfPoint(1d, 0d),
                new PdfPoint(1d, 1d),
                new PdfPoint(0d, 1d)
            };
            state.CTM.TransformPoints(corners);
            PdfVisualImage image = null;
            for (int areaIndex = 0; areaIndex < redactContext.PublishOutline.Count; areaIndex++)
            {
                if ((redactContext.ReplaceSelection[areaIndex] & PdfContentRedactType.Image) != 0)
                {
                    // JoinServer yields the overlap polygon of the area and the image outline; its
                    // points are mapped back into unit image space.
                    PdfPoint[] clipped = redactContext.PublishOutline[areaIndex].JoinServer(corners);
                    if (clipped != null && clipped.Length != 0)
                    {
                        state.CTM.InverseTransformPoints(clipped);
                        // The image is decoded at the first overlapping area only, and later areas
                        // edit the same decoded image.
                        if (image == null)
                        {
                            image = PdfImageDecoder.AddCondition(imageStream);
                        }
                        // CloneSymbol gets the area's ListSolution entry before any pixels of that
                        // area are changed.
                        image.CloneSymbol(redactContext.ListSolution[areaIndex]);
                        int minY = image.Height - 1;
                        int maxY = 0;
                        int minX = image.Width - 1;
                        int maxX = 0;

                        for (int p = 0; p < clipped.Length; p++)
                        {
                            // Unit coordinates become pixel indexes, rounded to nearest and
                            // clamped; y is flipped because unit y grows upward while rows count
                            // down. In a 101 by 101 image, x = 0.25 gives 25.5, truncated to 25,
                            // and y = 0.25 gives row 75.
                            clipped[p].X = (int)(clipped[p].X * (double)(image.Width - 1) + 0.5);
                            clipped[p].X = ((clipped[p].X < 0.0) ? 0.0 : ((clipped[p].X > (double)(image.Width - 1)) ? ((double)(image.Width - 1)) : clipped[p].X));
                            clipped[p].Y = (int)((1.0 - clipped[p].Y) * (double)(image.Height - 1) + 0.5);
                            clipped[p].Y = ((clipped[p].Y < 0.0) ? 0.0 : ((clipped[p].Y > (double)(image.Height - 1)) ? ((double)(image.Height - 1)) : clipped[p].Y));
                            if (clipped[p].X < (double)minX)
                            {
                                minX = (int)clipped[p].X;
                            }
                            if (clipped[p].X > (double)maxX)
                            {
                                maxX = (int)clipped[p].X;
                            }
                            if (clipped[p].Y < (double)minY)
                            {
                                minY = (int)clipped[p].Y;
                            }
                            if (clipped[p].Y > (double)maxY)
                            {
                                maxY = (int)clipped[p].Y;
                            }
                        }
                        // A four-point polygon whose diagonals have equal horizontal and equal
                        // vertical extents is treated as a box: ConnectAspect when it spans every
                        // pixel, otherwise BuildPackage with the bounds.
                        if (clipped.Length == 4)
                        {
                            if (System.Math.Abs(clipped[0].X - clipped[2].X) == System.Math.Abs(clipped[1].X - clipped[3].X))
                            {
                                if (System.Math.Abs(clipped[0].Y - clipped[2].Y) == System.Math.Abs(clipped[1].Y - clipped[3].Y))
                                {
                                    if (minX == 0)
                                    {
                                        if (maxX == image.Width - 1)
                                        {
                                            if (minY == 0)
                                            {
                                                if (maxY == image.Height - 1)
                                                {
                                                    image.ConnectAspect();
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    image.BuildPackage(minX, minY, maxX, maxY);
                                    continue;
                                }
                            }
                        }
                        // Any other shape is scan-filled: one span slot per row from minY to maxY,
                        // filled by tracing each edge, with the last edge closing the polygon back
                        // to the first point.
                        int[][] spans = new int[maxY - minY + 1][];
                        for (int k = 0; k < clipped.Length - 1; k++)
                        {
                            this.TraceEdge((int)clipped[k].X, (int)clipped[k].Y, (int)clipped[k + 1].X, (int)clipped[k + 1].Y, spans, minY);
                        }
                        this.TraceEdge((int)clipped[clipped.Length - 1].X, (int)clipped[clipped.Length - 1].Y, (int)clipped[0].X, (int)clipped[0].Y, spans, minY);
                        // Rows no edge reached stay null and are skipped; each other row passes
                        // its two recorded x values to DisableTemplate.
                        for (int row = 0; row < spans.Length; row++)
                        {
                            if (spans[row] != null)
                            {
                                image.DisableTemplate(spans[row][0], spans[row][1], row + minY);
                            }
                        }
                    }
                }
            }
            if (image != null)
            {
                // With PublishAction the original stream is left alone: a new stream over a copy
                // of its dictionary is registered through ResolveLine, and the new name is
                // returned.
                if (redactContext.PublishAction)
                {
                    PdfContentStreamContainer container = new PdfContentStreamContainer((redactContext.NavigateActivity as PdfCosDictionaryContainer));
                    imageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageStream.QuoteView));
                    name = new PdfCosName(container.ResolveLine(imageStream));
                }
                // One-bit data or an image mask takes the filter-dependent path below; everything
                // else is Flate-encoded with DecodeParms cleared.
                if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
                {
                    if (image.IsImageMask)
                    {
                        // Mask bytes of the first strip are inverted in place before encoding,
                        // which goes with BlackIs1 being set below.
                        byte[] maskBytes = (image.ImageStream as PdfImageStream).Strips[0];
                        for (int o = 0; o < maskBytes.Length; o++)
                        {
                            maskBytes[o] = (byte)~maskBytes[o];
                        }
                    }
                    string filter = imageStream.DisposeReference(SolutionList.UncheckAction(25610), "");
                    // If the existing filter text contains either looked-up name, the data is
                    // re-encoded with CcittEncoder; otherwise it is Flate-encoded.
                    if (filter.IndexOf(SolutionList.UncheckAction(25625)) != -1 || filter.IndexOf(SolutionList.UncheckAction(25636)) != -1)
                    {
                        CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                        imageStream.InternalStream = encoder.Encode();
                        imageStream[PdfNames.Filter] = (PdfNames.CCITTFaxDecode);
                        // DecodeParms may be a dictionary or an array. An array is replaced by a
                        // single dictionary that keeps the first Columns and the first Height
                        // found in it.
                        // With PublishAction the dictionary is still shared with the original
                        // stream, so a new one keeping its Columns and Height is used instead.
                        PdfCosDictionary decodeParms = (imageStream[PdfNames.DecodeParms] as PdfCosDictionary);
                        if (decodeParms != null && redactContext.PublishAction)
                        {
                            PdfCosDictionary sharedParms = decodeParms;
                            decodeParms = new PdfCosDictionary();
                            decodeParms[PdfNames.Columns] = (sharedParms[PdfNames.Columns]);
                            decodeParms[PdfNames.Height] = (sharedParms[PdfNames.Height]);
                            imageStream[PdfNames.DecodeParms] = (decodeParms);
                        }
                        if (decodeParms == null)
                        {
                            decodeParms = new PdfCosDictionary();
                            PdfCosArray parmsArray = (imageStream[PdfNames.DecodeParms] as PdfCosArray);
                            if (parmsArray != null)
                            {
                                int columns = -1;
                                int rows = -1;
                                for (int u = 0; u < parmsArray.Length; u++)
                                {
                                    PdfCosDictionary parms = (parmsArray[u] as PdfCosDictionary);
                                    if (parms != null)
                                    {
                                        if (columns == -1)
                                        {
                                            columns = parms.CleanPlugin(PdfNames.Columns, -1);
                                        }
                                        if (rows == -1)
                                        {
                                            rows = parms.CleanPlugin(PdfNames.Height, -1);
                                        }
                                    }
                                }
                                if (columns != -1)
                                {
                                    decodeParms[PdfNames.Columns] = (new PdfCosNumber((double)columns));
                                }
                                if (rows != -1)
                                {
                                    decodeParms[PdfNames.Height] = (new PdfCosNumber((double)rows));
                                }
                            }
                            imageStream[PdfNames.DecodeParms] = (decodeParms);
                        }
                        decodeParms[PdfNames.BlackIs1] = (PdfCosBoolean.True);
                        // In the PDF CCITT parameters a K of -1 selects pure two-dimensional
                        // (Group 4) coding.
                        decodeParms[PdfNames.K] = (new PdfCosNumber(-1.0));
                        decodeParms[PdfNames.Predictor] = (null);
                    }
                    else
                    {
                        imageStream.InternalStream = Filter.ChangeRegistry(image.ImageStream);
                        imageStream[PdfNames.Filter] = (PdfNames.FlateDecode);
                        imageStream[PdfNames.DecodeParms] = (null);
                    }
                }
                else
                {
                    imageStream.InternalStream = Filter.ChangeRegistry(image.ImageStream);
                    imageStream[PdfNames.Filter] = (PdfNames.FlateDecode);
                    imageStream[PdfNames.DecodeParms] = (null);
                }
            }
            return name;
        }

        /// <summary>
        /// Rasterizes one polygon edge into per-row spans, relative to originY. The endpoints are
        /// ordered so y rises, and rows y0 through y1 - 1 are filled, leaving the lower endpoint's
        /// row to the next edge. The first edge on a row writes its x into slot 0 with -1 in slot
        /// 1; a later edge writes slot 1.
        /// </summary>
        private void TraceEdge(int x0, int y0, int x1, int y1, int[][] spans, int originY)
        {
            if (y0 > y1)
            {
                int tempY = y0;
                y0 = y1;
                y1 = tempY;
                int tempX = x0;
                x0 = x1;
                x1 = tempX;
            }
            int dx;
            int dy;
            int step = ((dx = x1 - x0) > 0) ? 1 : -1;
            // A horizontal edge records only x0, at row y1.
            if ((dy = y1 - y0) <= 0)
            {
                if (spans[y1 - originY] == null)
                {
                    spans[y1 - originY] = new int[2];
                    spans[y1 - originY][0] = x0;
                    spans[y1 - originY][1] = -1;
                }
                else
                {
                    spans[y1 - originY][1] = x0;
                }
                return;
            }
            int absDx;
            // A vertical edge keeps x0 on every row.
            if ((absDx = System.Math.Abs(dx)) == 0)
            {
                for (int k = dy; k > 0; k--)
                {
                    if (spans[y0 - originY + dy - k] == null)
                    {
                        spans[y0 - originY + dy - k] = new int[2];
                        spans[y0 - originY + dy - k][0] = x0;
                        spans[y0 - originY + dy - k][1] = -1;
                    }
                    else
                    {
                        spans[y0 - originY + dy - k][1] = x0;
                    }
                }
                return;
            }
            int error;
            // A 45-degree edge moves one step in x per row.
            if (absDx == dy)
            {
                for (int k = dy; k > 0; k--)
                {
                    if (spans[y0 - originY + dy - k] == null)
                    {
                        spans[y0 - originY + dy - k] = new int[2];
                        spans[y0 - originY + dy - k][0] = x0;
                        spans[y0 - originY + dy - k][1] = -1;
                    }
                    else
                    {
                        spans[y0 - originY + dy - k][1] = x0;
                    }
                    x0 += step;
                }
                return;
            }
            // Steep edges move x by at most one per row using an error term; starting it at -dy +
            // 1 for leftward edges shifts the rounding. For dx = 1 and dy = 3 the rows get x0, x0
            // + 1 and x0 + 1.
            if (dy > absDx)
            {
                if (dx >= 0)
                {
                    error = 0;
                }
                else
                {
                    error = -dy + 1;
                }
                for (int k = dy; k > 0; k--)
                {
                    if (spans[y0 - originY + dy - k] == null)
                    {
                        spans[y0 - originY + dy - k] = new int[2];
                        spans[y0 - originY + dy - k][0] = x0;
                        spans[y0 - originY + dy - k][1] = -1;
                    }
                    else
                    {
                        spans[y0 - originY + dy - k][1] = x0;
                    }
                    if ((error = error + absDx) > 0)
                    {
                        x0 += step;
                        error -= dy;
                    }
                }
                return;
            }
            int remainder;
            // Shallow edges move by the whole quotient of absDx and dy each row, plus one more
            // when the remainder builds up; dx = 7 and dy = 2 give quotient 3 and remainder 1, so
            // the rows get x0 and x0 + 4.
            int wholeStep = System.Math.DivRem(absDx, dy, out remainder) * step;
            if (dx >= 0)
            {
                error = 0;
            }
            else
            {
                error = -dy + 1;
            }
            for (int k = dy; k > 0; k--)
            {
                if (spans[y0 - originY + dy - k] == null)
                {
                    spans[y0 - originY + dy - k] = new int[2];
                    spans[y0 - originY + dy - k][0] = x0;
                    spans[y0 - originY + dy - k][1] = -1;
                }
                else
                {
                    spans[y0 - originY + dy - k][1] = x0;
                }
                x0 += wholeStep;
                if ((error = error + remainder) > 0)
                {
                    x0 += step;
                    error -= dy;
                }
            }
        }

        /// <summary>
        /// Rewrites a form XObject's content in place by running a nested converter over its
        /// decoded data with the same redaction areas, then stores the output Flate-encoded.
        /// </summary>
        private void RedactForm(PdfGraphicsState state, WindowStream redactContext, PdfCosStream form, HashSet<PdfCosDictionary> ancestors)
        {
            // ancestors holds the forms being parsed right now; a form already in it is skipped,
            // which stops a form that draws itself, directly or through others, from recursing
            // without end.
            if (ancestors.Contains(form))
            {
                return;
            }
            ancestors.Add(form);
            // A form Matrix is multiplied into the CTM of a state created from the caller's, so
            // areas are matched against where the form's content lands.
            PdfCosArray matrixArray = (form[PdfNames.Matrix] as PdfCosArray);
            if (matrixArray != null)
            {
                PdfMatrix matrix = new PdfMatrix(matrixArray.ProcessActivity());
                state = PdfGraphicsState.Create(state);
                state.CTM.Multiply(matrix);
            }
            StreamConverter converter;
            converter = new StreamConverter(new PdfFormXObject(form), state, this.workBuffer);
            // The form gets its own WindowStream carrying the caller's areas, their kinds and
            // flags, and PublishAction, so nested images and forms are redacted the same way.
            WindowStream formContext = new WindowStream(form);
            formContext.PublishOutline.AddRange(redactContext.PublishOutline);
            formContext.ListSolution.AddRange(redactContext.ListSolution);
            formContext.ReplaceSelection.AddRange(redactContext.ReplaceSelection);
            formContext.BatchBuildStub.AddRange(redactContext.BatchBuildStub);
            formContext.PublishAction = redactContext.PublishAction;
            converter.Context = formContext;
            converter.DisposeLine = new PdfBlockStream();
            converter.ParseContent(form.DecodedStream, true, true, ancestors);
            // The output is rewound so ChangeRegistry reads it from the start.
            converter.DisposeLine.Position = 0L;
            form[PdfNames.Filter] = (PdfNames.FlateDecode);
            form.InternalStream = Filter.ChangeRegistry(converter.DisposeLine);
            // Removing the form again lets a later Do of the same form, outside this nesting, be
            // processed.
            ancestors.Remove(form);
        }
    }
}
