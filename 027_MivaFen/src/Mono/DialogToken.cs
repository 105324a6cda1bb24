/*
 * Rewrites a PDF content stream operator by operator into an output stream, applying the redaction
 * areas carried by the BuilderInvoker context. Most operators are copied byte for byte from the
 * source. Text-showing arrays are rebuilt by UnregisterOptions: glyphs that fall inside a text
 * area are dropped, and each dropped run becomes a negative spacing number. For XObjects,
 * image-type streams are decoded, painted by RegisterNode and re-encoded. Form-type streams are
 * parsed recursively by a child DialogToken in SearchEditor and replaced with Flate output. When
 * ReduceAssistant is set, edited images get new resource names, and HandleEndParsing deletes the
 * original entries that are no longer used.
 */
namespace MivaFen.Mono {
    using System;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Filters;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Text;
    using MivaFen.Imaging;
    using MivaFen.Redaction;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// A FileOptions subclass that receives each parsed operator through HandleOperator and appends
    /// its rewritten form to lastVariable, which GenerateMethod exposes.
    /// </summary>
    internal class DialogToken : FileOptions {

        #region Private Fields

        /// <summary>
        /// Scratch buffer of 16384 bytes used to copy raw operator bytes from lastFont.OpenPackage
        /// into lastVariable; longer spans are copied in several chunks.
        /// </summary>
        private byte[] rootVersion;
        /// <summary>
        /// Maps an original XObject name to the different name RegisterNode returned for it. It is
        /// filled only under ReduceAssistant and read by HandleEndParsing.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> syncObjectCount;
        /// <summary>
        /// Names of images that were drawn at least once under their own, unchanged name, so
        /// HandleEndParsing keeps them even if another use remapped them.
        /// </summary>
        private HashSet<PdfCosName> lineCollection;
        /// <summary>
        /// Output stream that collects the rewritten content.
        /// </summary>
        private PdfBlockStream lastVariable;

        #endregion // Private Fields

        #region Internal Methods

        /// <summary>
        /// Used with a container and a byte buffer only: the container is handed to RemoveStub
        /// before the fields are set up. SearchEditor uses the other constructor, which also passes
        /// a starting graphics state.
        /// </summary>
        internal DialogToken(PdfContentStreamContainer activeUserData, byte[] generatorHandle)
            : base(generatorHandle) {
            RemoveStub(activeUserData);

            this.lastVariable = new PdfBlockStream();

            this.rootVersion = new byte[1024 * 16];
            this.syncObjectCount = new Dictionary<PdfCosName, PdfCosName>();
            this.lineCollection = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Used by SearchEditor for a nested form: the caller's graphics state, already multiplied
        /// by the form matrix, and the shared work buffer go to the base.
        /// </summary>
        internal DialogToken(PdfContentStreamContainer activeUserData, PdfGraphicsState generatorHandle, byte[] filterList)
            : base(activeUserData, generatorHandle, -1, filterList) {
            this.lastVariable = new PdfBlockStream();

            this.rootVersion = new byte[1024 * 16];
            this.syncObjectCount = new Dictionary<PdfCosName, PdfCosName>();
            this.lineCollection = new HashSet<PdfCosName>();
        }

        #endregion // Internal Methods

        #region Internal Properties

        /// <summary>
        /// SearchEditor gives each child a fresh stream here, then rewinds it to position 0 before
        /// compressing the child's output.
        /// </summary>
        internal PdfBlockStream GenerateMethod { get { return this.lastVariable; } set { this.lastVariable = value; } }

        #endregion // Internal Properties

        #region Protected Methods

        /// <summary>
        /// Dispatches on operator type. Every branch either writes a replacement to lastVariable or
        /// copies the operator's source bytes. A Do whose XObject lookup fails, or whose subtype
        /// matches neither constant, produces no output at all.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
            // Byte span of the current operator in the source. It is used unchanged by the final
            // branch and recomputed by the BeginImage branch after the base call moves the end.
            long length = this.operatorEndIndex - this.operatorStartIndex;
            // Single-string text operators return right after the base call, so none of their raw
            // bytes are copied here. BuildGroup is the override that receives these operator types
            // and writes their replacement.
            if (op == PdfContentStreamOperatorType.ShowText ||
                op == PdfContentStreamOperatorType.ShowText3 ||
                op == PdfContentStreamOperatorType.ShowText4) {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            else if (op == PdfContentStreamOperatorType.ShowText2) {
                // The array form is not passed to the base; EnableEditor alone writes the rebuilt
                // array.
                EnableEditor(this.graphicsState.Peek(), this.context as TreeNodeTree, objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject) {
                // The name operand is resolved in the XObject subdictionary of the current
                // resource dictionary.
                PdfCosDictionary resources = (this.context as TreeNodeTree).DisconnectDomain;
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream form = PdfContentStreamContainer.OpenAspect(resources, PdfNames.XObject, name) as PdfCosStream;
                if (form != null) {
                    // Reads a name entry of the stream dictionary, defaulting to an empty string,
                    // and compares it with two fixed constants.
                    string formType = form.ReplaceSolution(EmulatorEventArgs.EditComponent(439), "");
                    if (formType == EmulatorEventArgs.EditComponent(12840)) {
                        // RegisterNode may paint and re-encode the image and may return a new
                        // name. The Do operator is re-emitted with that returned name followed by
                        // a fixed suffix.
                        PdfCosName newName = RegisterNode(this.graphicsState.Peek(), this.context as BuilderInvoker, name, form);
                        TemplateToken.EditComponent(this.lastVariable, newName.Value + EmulatorEventArgs.EditComponent(24823));
                        if ((this.context as BuilderInvoker).ReduceAssistant) {
                            // Under ReduceAssistant, RegisterNode returns the original name only
                            // when no image area touched this image. Such a name is recorded as
                            // still in use; any other result is recorded as a remapping.
                            if (newName.Equals(name)) {
                                bool added = lineCollection.Add(name);
                            }
                            else {
                                // If the same image is remapped more than once, the last new name
                                // overwrites the earlier one.
                                this.syncObjectCount[name] = newName;
                            }
                        }
                    }
                    else if (formType == EmulatorEventArgs.EditComponent(14729)) {
                        // The form stream is rewritten in place, so the Do operator keeps the
                        // original name.
                        SearchEditor(this.graphicsState.Peek(), this.context as BuilderInvoker, form, ancestors);
                        TemplateToken.EditComponent(this.lastVariable, name.Value + EmulatorEventArgs.EditComponent(24823));
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage) {
                // Inline image: after the base call the source position sits past the image data.
                // That position becomes the new end, and the whole inline image, data included, is
                // copied unchanged.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.operatorEndIndex = this.lastFont.OpenPackage.Position;
                this.lastFont.OpenPackage.Position = this.operatorStartIndex;
                length = this.operatorEndIndex - this.operatorStartIndex;
                // Chunked copy. For example, 40000 bytes are copied as 16384, 16384 and 7232. Each
                // pass subtracts the count Read actually returned.
                while (length > 0) {
                    int readLength = (int)Math.Min(length, this.rootVersion.Length);
                    readLength = this.lastFont.OpenPackage.Read(this.rootVersion, 0, readLength);
                    this.lastVariable.Write(this.rootVersion, 0, readLength);
                    length -= readLength;
                }
            }
            else {
                // For every other operator the base updates its state, then the original bytes are
                // reproduced exactly.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                this.lastFont.OpenPackage.Position = this.operatorStartIndex;
                while (length > 0) {
                    int readLength = (int)Math.Min(length, this.rootVersion.Length);
                    readLength = this.lastFont.OpenPackage.Read(this.rootVersion, 0, readLength);
                    this.lastVariable.Write(this.rootVersion, 0, readLength);
                    length -= readLength;
                }
            }
        }

        /// <summary>
        /// Wraps the single string in a one-element array so it goes through the same glyph
        /// filtering as array operands.
        /// </summary>
        protected internal override void BuildGroup(PdfGraphicsState activeUserData, TreeNodeTree generatorHandle, PdfCosString filterList, PdfContentStreamOperatorType optionsToken, int uriMap) {
            PdfCosArray tempArray = new PdfCosArray(new PdfCosObject[] { filterList });
            PdfCosArray newArray = UnregisterOptions(activeUserData, generatorHandle, tempArray);
            if (newArray != null) {
                // For this operator type, the word spacing and character spacing are re-emitted
                // from the graphics state. Each number is followed by its own fixed token, and
                // then comes the token also used in the ShowText3 branch.
                if (optionsToken == PdfContentStreamOperatorType.ShowText4) {
                    TemplateToken.ClearPlugin(this.lastVariable, new double[] { activeUserData.WordSpacing, });
                    TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25585));
                    TemplateToken.ClearPlugin(this.lastVariable, new double[] { activeUserData.CharacterSpacing });
                    TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25594));
                    TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25576));
                }
                else if (optionsToken == PdfContentStreamOperatorType.ShowText3) {
                    TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25576));
                }
                // The rebuilt array is serialized into lastVariable and closed with the same
                // trailing token EnableEditor uses.
                AssistantScope scope = new AssistantScope(0, this.lastVariable, new ActivatorScope(), false);
                newArray.SplitAssembly(scope, 0);
                TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25603));
            }
            else {
                this.lastFont.OpenPackage.Position = this.operatorStartIndex;
                long length = this.operatorEndIndex - this.operatorStartIndex;
                while (length > 0) {
                    int readLength = (int)Math.Min(length, this.rootVersion.Length);
                    readLength = this.lastFont.OpenPackage.Read(this.rootVersion, 0, readLength);
                    this.lastVariable.Write(this.rootVersion, 0, readLength);
                    length -= readLength;
                }
            }
        }

        #endregion // Protected Methods

        #region Private Methods

        /// <summary>
        /// Writes a fixed leading token, then the filtered array, then the trailing token that
        /// BuildGroup also uses.
        /// </summary>
        private void EnableEditor(PdfGraphicsState activeUserData, TreeNodeTree generatorHandle, PdfCosArray filterList) {
            TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25093));
            PdfCosArray array = UnregisterOptions(activeUserData, generatorHandle, filterList);
            AssistantScope scope = new AssistantScope(0, this.lastVariable, new ActivatorScope(), false);
            array.SplitAssembly(scope, 0);
            TemplateToken.EditComponent(this.lastVariable, EmulatorEventArgs.EditComponent(25603));
        }

        /// <summary>
        /// Returns the input array unchanged when there is no font dictionary, the font is absent
        /// from OpenXmlFile, or no metrics exist in ReduceEditor. Otherwise it decodes every string
        /// to glyphs, tests each glyph against the text areas, and builds a new array in which the
        /// hit runs are removed.
        /// </summary>
        private PdfCosArray UnregisterOptions(PdfGraphicsState activeUserData, TreeNodeTree generatorHandle, PdfCosArray filterList) {
            PdfCosArray result = filterList;
            // Holds pairs of glyph count and running total, starting with 0 and 0. For a string of
            // 3 glyphs, a number, then a string of 2 glyphs, the list is 0,0,3,3,2,5, so
            // lengths[2*(k+1)] is the glyph count of the k-th string.
            List<int> lengths = new List<int>();
            BuilderInvoker redactRemover = generatorHandle as BuilderInvoker;
            if (activeUserData.FontDictionary != null) {
                if (generatorHandle.OpenXmlFile.ContainsKey(activeUserData.FontDictionary)) {
                    PackageToken font = generatorHandle.OpenXmlFile[activeUserData.FontDictionary];
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                    double wordOffsetX = 0;
                    double charOffsetX = 0;
                    int lengthSum = 0;
                    lengths.Add(0);
                    lengths.Add(0);
                    // Numbers add into wordOffsetX. Elements that are neither strings nor numbers
                    // are skipped and get no entry in lengths.
                    for (int i = 0; i < filterList.Length; i++) {
                        PdfCosString part = filterList[i] as PdfCosString;
                        if (part != null) {
                            List<PdfTextGlyph> newGlyphs = font.ClearPlugin(part.BinaryValue);
                            for (int j = 0; j < newGlyphs.Count; j++) {
                                // Only the first corner's X of each glyph is set, and every glyph
                                // in the string gets the same value: the sum of all numbers seen
                                // so far in the array.
                                newGlyphs[j].GlyphCorners[0].X = wordOffsetX;
                            }
                            charOffsetX = 0;
                            glyphs.AddRange(newGlyphs);
                            lengthSum += newGlyphs.Count;
                            lengths.Add(newGlyphs.Count);
                            lengths.Add(lengthSum);
                        }
                        else {
                            PdfCosNumber offset = filterList[i] as PdfCosNumber;
                            if (offset != null) {
                                wordOffsetX += offset.Value;
                                charOffsetX += offset.Value;
                            }
                        }
                    }

                    double pixelsPerUnitX;
                    double pixelsPerUnitY;
                    // Text matrix combined with the CTM. Its vertical scale turns the font size
                    // into device units for ReduceAssistant.
                    PdfMatrix ctm = new PdfMatrix(activeUserData.CTM);
                    ctm.Multiply(activeUserData.Tm);
                    ctm.GetScaleFactor(out pixelsPerUnitX, out pixelsPerUnitY);

                    PdfTextFragment line = new PdfTextFragment(this.contentStreamContainer);
                    line.FontSize = activeUserData.FontSize;
                    line.Glyphs = new PdfTextGlyphCollection(glyphs);
                    if (generatorHandle.ReduceEditor.ContainsKey(activeUserData.FontDictionary)) {
                        PdfFontMetrics fontMetrics = generatorHandle.ReduceEditor[activeUserData.FontDictionary];
                        double referenceWidth = fontMetrics.SpaceWidth;
                        // Falls back to 128.0 when the font reports no space width or the text is
                        // drawn with the invisible rendering mode.
                        if (referenceWidth == 0 || activeUserData.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText) {
                            referenceWidth = 128.0;
                        }
                        line.ReduceAssistant(activeUserData.FontSize * pixelsPerUnitY, referenceWidth);
                        SplitStub(line, activeUserData, fontMetrics, referenceWidth, null);
                        // Walks backwards so that removing an entry does not shift the indices
                        // still to be visited.
                        for (int i = line.Glyphs.Count - 1; i >= 0; i--) {
                            if (line.Glyphs[i].FindContext) {
                                line.Glyphs.EditComponent(i);
                            }
                        }

                        int length = 0;
                        // One list per string, holding pairs of start and count, relative to that
                        // string, for glyphs inside a text area. If glyphs 1, 2 and 4 of a string
                        // are hit, its list is 1,2,4,1.
                        List<List<int>> ranges = new List<List<int>>(lengths.Count / 2);
                        for (int i = 2; i < lengths.Count; i += 2) {
                            List<int> range = new List<int>();
                            ranges.Add(range);
                            // j is a global index into glyphs; length is the global index of the
                            // string's first glyph, so j - length is the position within the
                            // string.
                            for (int j = length; j < lengths[i] + length; j++) {
                                for (int t = 0; t < redactRemover.RemoveFunction.Count; t++) {
                                    // Only areas flagged for text are considered. ToggleAspect
                                    // chooses which of the two SelectionQueue tests is applied to
                                    // the glyph's corners.
                                    if ((redactRemover.ExtractTemplate[t] & PdfContentRedactType.Text) != 0) {
                                        if ((redactRemover.ToggleAspect[t] && SelectionQueue.FormatActivity(
                                             redactRemover.RemoveFunction[t], glyphs[j].GlyphCorners)) ||
                                            (!redactRemover.ToggleAspect[t] && SelectionQueue.OpenPackage(
                                             redactRemover.RemoveFunction[t], glyphs[j].GlyphCorners))) {
                                            if (range.Count == 0) {
                                                range.Add(j - length);
                                                range.Add(1);
                                            }
                                            else {
                                                int count = range.Count;
                                                // A hit directly after the last run extends it; any
                                                // gap starts a new pair.
                                                if (range[count - 2] + range[count - 1] == j - length) {
                                                    range[count - 1] = range[count - 1] + 1;
                                                }
                                                else {
                                                    range.Add(j - length);
                                                    range.Add(1);
                                                }
                                            }
                                            // Stops at the first matching area so that a glyph is
                                            // counted at most once.
                                            break;
                                        }
                                    }
                                }
                            }
                            // Moves to the first glyph of the next string.
                            length += lengths[i];
                        }

                        // Second pass: numbers are copied, strings without hits are copied as they
                        // are, and strings with hits are split. From here on, length is the string
                        // index into ranges and counter is the global index of that string's first
                        // glyph.
                        result = new PdfCosArray();
                        length = 0;
                        int counter = 0;
                        for (int i = 0; i < filterList.Length; i++) {
                            if (filterList[i].Type == PdfCosObjectType.Number) {
                                result.Add(filterList[i]);
                            }
                            else if (filterList[i].Type == PdfCosObjectType.String) {
                                List<int> range = ranges[length];
                                if (range.Count > 0) {
                                    PdfCosString str = null;
                                    List<byte> bytes = new List<byte>();
                                    double offset = 0;
                                    int subLength = 0;
                                    for (int j = 0; j < range.Count; j += 2) {
                                        int rangeStart = range[j];
                                        int rangeLength = range[j + 1];
                                        bytes.Clear();
                                        // Re-encodes the kept glyphs before the run, writing each
                                        // code in ClearBitmap as EnablePath bytes, most
                                        // significant first. With EnablePath 2 and code 0x1234,
                                        // the bytes are 0x12 and 0x34.
                                        for (int m = subLength + counter; m < rangeStart + counter; m++) {
                                            int shift = (glyphs[m].EnablePath - 1) * 8;
                                            for (int n = 0; n < glyphs[m].EnablePath; n++) {
                                                bytes.Add((byte)((glyphs[m].ClearBitmap >> shift) & 0x00ff));
                                                shift -= 8;
                                            }
                                        }
                                        if (bytes.Count > 0) {
                                            str = new PdfCosString();
                                            str.BinaryValue = bytes.ToArray();
                                            result.Add(str);
                                        }
                                        offset = 0;
                                        // The removed run is replaced by its total width as a
                                        // negative adjustment, so later glyphs keep their place.
                                        // Widths summing to 6 with a transformed font size of 12
                                        // give -500. A zero total emits no number.
                                        for (int m = rangeStart + counter; m < rangeStart + rangeLength + counter; m++) {
                                            offset += glyphs[m].Width;
                                        }
                                        if (offset > 0) {
                                            PdfCosNumber num = new PdfCosNumber(-offset * 1000 / Math.Abs(line.TransformedFontSize));
                                            result.Add(num);
                                        }
                                        // Marks where the next kept segment of this string starts.
                                        subLength = rangeStart + rangeLength;
                                    }
                                    offset = 0;
                                    bytes.Clear();
                                    // Emits the glyphs after the last run, up to this string's
                                    // glyph count.
                                    for (int m = subLength + counter; m < lengths[2 * (length + 1)] + counter; m++) {
                                        int shift = (glyphs[m].EnablePath - 1) * 8;
                                        for (int n = 0; n < glyphs[m].EnablePath; n++) {
                                            bytes.Add((byte)((glyphs[m].ClearBitmap >> shift) & 0x00ff));
                                            shift -= 8;
                                        }
                                    }
                                    if (bytes.Count > 0) {
                                        str = new PdfCosString();
                                        str.BinaryValue = bytes.ToArray();
                                        result.Add(str);
                                    }
                                }
                                else {
                                    result.Add(filterList[i]);
                                }
                                // Advances to the next string's glyphs and its entry in ranges.
                                counter += lengths[2 * (length + 1)];
                                length += 1;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the image's unit square through the CTM and intersects it with each area flagged
        /// for images. Each overlap is converted to pixel coordinates and painted into the decoded
        /// image, and the image is then re-encoded. Returns the name under which the result should
        /// be drawn.
        /// </summary>
        private PdfCosName RegisterNode(PdfGraphicsState activeUserData, BuilderInvoker generatorHandle, PdfCosName filterList, PdfCosStream optionsToken) {
            PdfPoint[] corners = new PdfPoint[] {
                new PdfPoint(0, 0),
                new PdfPoint(1, 0),
                new PdfPoint(1, 1),
                new PdfPoint(0, 1)
            };
            activeUserData.CTM.TransformPoints(corners);
            PdfVisualImage image = null;
            for (int i = 0; i < generatorHandle.RemoveFunction.Count; i++) {
                if ((generatorHandle.ExtractTemplate[i] & PdfContentRedactType.Image) != 0) {
                    PdfPoint[] points = generatorHandle.RemoveFunction[i].FormatActivity(corners);
                    if ((points != null) && (points.Length > 0)) {
                        activeUserData.CTM.InverseTransformPoints(points);
                        if (image == null) {
                            // The image is decoded only once, and only when the first overlap is
                            // found.
                            image = PdfImageDecoder.SortPane(optionsToken);
                        }
                        // Called with the area's IncreaseCommand entry before that area's region
                        // is painted.
                        image.HideSymbol(generatorHandle.IncreaseCommand[i]);
                        int minY = image.Height - 1;
                        int maxY = 0;
                        int minX = image.Width - 1;
                        int maxX = 0;
                        for (int j = 0; j < points.Length; j++) {
                            // Unit coordinates become pixel indices with Y flipped, then clamped.
                            // With width and height 101, x 0.25 becomes 25 and y 0.25 becomes 75.
                            points[j].X = (int)(points[j].X * (image.Width - 1) + 0.5);
                            points[j].X = (points[j].X < 0) ? 0 : (points[j].X > image.Width - 1) ? image.Width - 1 : points[j].X;
                            points[j].Y = (int)((1 - points[j].Y) * (image.Height - 1) + 0.5);
                            points[j].Y = (points[j].Y < 0) ? 0 : (points[j].Y > image.Height - 1) ? image.Height - 1 : points[j].Y;
                            if (points[j].X < minX) {
                                minX = (int)points[j].X;
                            }
                            if (points[j].X > maxX) {
                                maxX = (int)points[j].X;
                            }
                            if (points[j].Y < minY) {
                                minY = (int)points[j].Y;
                            }
                            if (points[j].Y > maxY) {
                                maxY = (int)points[j].Y;
                            }
                        }
                        // Four points with matching diagonal extents are handled as a rectangle.
                        // If its bounding box spans the whole image, ExitEditor is used; otherwise
                        // SortDomain fills the box. Any other shape is filled by scanning its
                        // edges.
                        if ((points.Length == 4) && ((Math.Abs(points[0].X - points[2].X) == Math.Abs(points[1].X - points[3].X)) &&
                                                     (Math.Abs(points[0].Y - points[2].Y) == Math.Abs(points[1].Y - points[3].Y))) &&
                            (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)) {
                            image.ExitEditor();
                        }
                        else if ((points.Length == 4) && ((Math.Abs(points[0].X - points[2].X) == Math.Abs(points[1].X - points[3].X)) &&
                                                          (Math.Abs(points[0].Y - points[2].Y) == Math.Abs(points[1].Y - points[3].Y)))) {
                            image.SortDomain(minX, minY, maxX, maxY);
                        }
                        else {
                            // One slot per row from minY to maxY. Each edge records its X
                            // crossings, and every row that got a slot is passed to ConnectAddin.
                            // A row touched by only one crossing keeps -1 as its second value.
                            int[][] valueRanges = new int[maxY - minY + 1][];
                            // scan polygon edges as Bresenham lines
                            for (int j = 0; j < points.Length - 1; j++) {
                                this.GenerateDeployment((int)points[j].X, (int)points[j].Y, (int)points[j + 1].X, (int)points[j + 1].Y, valueRanges, minY);
                            }
                            this.GenerateDeployment((int)points[points.Length - 1].X, (int)points[points.Length - 1].Y, (int)points[0].X, (int)points[0].Y, valueRanges, minY);
                            for (int j = 0; j < valueRanges.Length; j++) {
                                if (valueRanges[j] != null) {
                                    image.ConnectAddin(valueRanges[j][0], valueRanges[j][1], j + minY);
                                }
                            }
                        }
                    }
                }
            }
            if (image != null) {
                if (generatorHandle.ReduceAssistant) {
                    // Under ReduceAssistant, a copy of the stream dictionary is registered in the
                    // resources and re-encoded. The original stream object is left as it was, and
                    // the returned name refers to the copy.
                    PdfContentStreamContainer form = new PdfContentStreamContainer(generatorHandle.DisconnectDomain as PdfCosDictionaryContainer);
                    optionsToken = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(optionsToken.InsertToolbar));

                    filterList = new PdfCosName(form.HideStub(optionsToken));
                }
                // Masks, and images with one bit per pixel, may be re-encoded with CCITT; mask
                // bytes in the first strip are inverted first.
                if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1) {
                    if (image.IsImageMask) {
                        byte[] buffer = (image.ImageStream as PdfImageStream).Strips[0];
                        for (int i = 0; i < buffer.Length; i++) {
                            buffer[i] = (byte)~buffer[i];
                        }
                    }
                    // The current Filter value is read as a string, and CCITT is chosen if it
                    // contains either of two fixed constants.
                    string filter = optionsToken.ReplaceSolution(EmulatorEventArgs.EditComponent(25610), "");
                    if ((filter.IndexOf(EmulatorEventArgs.EditComponent(25625)) != -1) ||
                        (filter.IndexOf(EmulatorEventArgs.EditComponent(25636)) != -1)) {
                        CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                        optionsToken.InternalStream = encoder.Encode();
                        optionsToken[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        // An existing DecodeParms dictionary is reused. If DecodeParms is an
                        // array, the first Columns and the first Height found among its
                        // dictionaries are copied into a new dictionary.
                        PdfCosDictionary decodeParms = optionsToken[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (decodeParms == null) {
                            decodeParms = new PdfCosDictionary();
                            PdfCosArray parmsArray = optionsToken[PdfNames.DecodeParms] as PdfCosArray;
                            if (parmsArray != null) {
                                int columns = -1;
                                int rows = -1;
                                for (int i = 0; i < parmsArray.Length; i++) {
                                    if (parmsArray[i] as PdfCosDictionary != null) {
                                        if (columns == -1) {
                                            columns = (parmsArray[i] as PdfCosDictionary).FreeDisk(PdfNames.Columns, -1);
                                        }
                                        if (rows == -1) {
                                            rows = (parmsArray[i] as PdfCosDictionary).FreeDisk(PdfNames.Height, -1);
                                        }
                                    }
                                }
                                if (columns != -1) {
                                    decodeParms[PdfNames.Columns] = new PdfCosNumber(columns);
                                }
                                if (rows != -1) {
                                    decodeParms[PdfNames.Height] = new PdfCosNumber(rows);
                                }
                            }
                            optionsToken[PdfNames.DecodeParms] = decodeParms;
                        }
                        decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        // K of -1 selects pure two-dimensional Group 4 coding for the data
                        // CcittEncoder produced.
                        decodeParms[PdfNames.K] = new PdfCosNumber(-1);
                        decodeParms[PdfNames.Predictor] = null;
                    }
                    else {
                        // Every other case is Flate-compressed, and any DecodeParms is removed.
                        optionsToken.InternalStream = Filter.UpdateTreeNode(image.ImageStream);
                        optionsToken[PdfNames.Filter] = PdfNames.FlateDecode;
                        optionsToken[PdfNames.DecodeParms] = null;
                    }
                }
                else {
                    optionsToken.InternalStream = Filter.UpdateTreeNode(image.ImageStream);
                    optionsToken[PdfNames.Filter] = PdfNames.FlateDecode;
                    optionsToken[PdfNames.DecodeParms] = null;
                }
            }
            // Returns the original name unless a copy was registered under ReduceAssistant.
            return filterList;
        }

        /// <summary>
        /// Traces one polygon edge row by row. In each row it touches, the first crossing goes into
        /// slot 0 with -1 in slot 1, and later crossings overwrite slot 1. A sloped edge records
        /// rows y1 through y2-1; a horizontal edge records only row y2.
        /// </summary>
        private void GenerateDeployment(int x1, int y1, int x2, int y2, int[][] values, int minY) {
            // Orders the end points so the edge is walked downward in row index.
            if (y1 > y2) {
                int tmp = y1;
                y1 = y2;
                y2 = tmp;
                tmp = x1;
                x1 = x2;
                x2 = tmp;
            }
            int incx;
            int deltax;
            int step;
            // incx is the X direction taken per step along the edge.
            if ((deltax = (x2 - x1)) > 0) { ; incx = 1; }
            else { ; incx = -1; }
            int deltay;
            if ((deltay = (y2 - y1)) <= 0) {
                if (values[(y2 - minY)] == null) {
                    values[(y2 - minY)] = new int[2];
                    values[(y2 - minY)][0] = x1;
                    values[(y2 - minY)][1] = -1;
                }
                else {
                    values[(y2 - minY)][1] = x1;
                }
                return;
            }
            int errx;
            // Vertical edge: the same X is recorded for each row.
            if ((errx = Math.Abs(deltax)) == 0) {
                for (int i = deltay; i > 0; i--) {
                    if (values[(y1 - minY) + (deltay - i)] == null) {
                        values[(y1 - minY) + (deltay - i)] = new int[2];
                        values[(y1 - minY) + (deltay - i)][0] = x1;
                        values[(y1 - minY) + (deltay - i)][1] = -1;
                    }
                    else {
                        values[(y1 - minY) + (deltay - i)][1] = x1;
                    }
                }
                return;
            }
            // Diagonal edge: X moves by one on each row.
            if (errx == deltay) {
                for (int i = deltay; i > 0; i--) {
                    if (values[(y1 - minY) + (deltay - i)] == null) {
                        values[(y1 - minY) + (deltay - i)] = new int[2];
                        values[(y1 - minY) + (deltay - i)][0] = x1;
                        values[(y1 - minY) + (deltay - i)][1] = -1;
                    }
                    else {
                        values[(y1 - minY) + (deltay - i)][1] = x1;
                    }
                    x1 += incx;
                }
                return;
            }
            // Steep edge: an error sum adds errx on each row and moves X once it turns positive.
            // For deltax 2 and deltay 5 from x, the rows get x, x+1, x+1, x+2, x+2. Leftward edges
            // start the sum at -deltay+1.
            if (deltay > errx) {
                if (deltax >= 0) {
                    step = 0;
                }
                else {
                    step = -deltay + 1;
                }
                for (int i = deltay; i > 0; i--) {
                    if (values[(y1 - minY) + (deltay - i)] == null) {
                        values[(y1 - minY) + (deltay - i)] = new int[2];
                        values[(y1 - minY) + (deltay - i)][0] = x1;
                        values[(y1 - minY) + (deltay - i)][1] = -1;
                    }
                    else {
                        values[(y1 - minY) + (deltay - i)][1] = x1;
                    }
                    if ((step = step + errx) > 0) {
                        x1 += incx;
                        step -= deltay;
                    }
                }
            }
            else {
                // Shallow edge: X advances errx/deltay whole steps per row, plus one extra step
                // when the remainder sum turns positive. For deltax 7 and deltay 3, the rows get
                // x, x+3, x+5.
                int rem;
                int deltarem = (errx / deltay) * incx;
                rem = errx % deltay;
                if (deltax >= 0) {
                    step = 0;
                }
                else {
                    step = -deltay + 1;
                }
                for (int i = deltay; i > 0; i--) {
                    if (values[(y1 - minY) + (deltay - i)] == null) {
                        values[(y1 - minY) + (deltay - i)] = new int[2];
                        values[(y1 - minY) + (deltay - i)][0] = x1;
                        values[(y1 - minY) + (deltay - i)][1] = -1;
                    }
                    else {
                        values[(y1 - minY) + (deltay - i)][1] = x1;
                    }
                    x1 += deltarem;
                    if ((step = (step + rem)) > 0) {
                        x1 += incx;
                        step -= deltay;
                    }
                }
            }
        }

        /// <summary>
        /// Redacts a form XObject by parsing its content with a child DialogToken and replacing its
        /// stream with the compressed result. The ancestors set stops recursion when a form is
        /// already being processed higher up.
        /// </summary>
        private void SearchEditor(PdfGraphicsState activeUserData, BuilderInvoker generatorHandle, PdfCosStream filterList, HashSet<PdfCosDictionary> optionsToken) {
            if (optionsToken.Contains(filterList)) {
                return;
            }
            bool added = optionsToken.Add(filterList);

            // Works on a copy of the graphics state, so the caller's CTM is unchanged when the
            // form's Matrix is applied.
            PdfCosArray formMatrix = filterList[PdfNames.Matrix] as PdfCosArray;
            if (formMatrix != null) {
                PdfMatrix matrix = new PdfMatrix(formMatrix.FormatPlugin());
                activeUserData = PdfGraphicsState.Create(activeUserData);
                activeUserData.CTM.Multiply(matrix);
            }

            // The child shares the work buffer and gets its own BuilderInvoker for this form. That
            // invoker holds copies of the area lists and the ReduceAssistant flag, so remappings
            // are registered in the form's resources.
            DialogToken dialog = new DialogToken(new PdfFormXObject(filterList), activeUserData, this.workBuffer);
            BuilderInvoker tempRedact = new BuilderInvoker(filterList);
            tempRedact.RemoveFunction.AddRange(generatorHandle.RemoveFunction);
            tempRedact.IncreaseCommand.AddRange(generatorHandle.IncreaseCommand);
            tempRedact.ExtractTemplate.AddRange(generatorHandle.ExtractTemplate);
            tempRedact.ToggleAspect.AddRange(generatorHandle.ToggleAspect);
            tempRedact.ReduceAssistant = generatorHandle.ReduceAssistant;
            dialog.Context = tempRedact;
            dialog.GenerateMethod = new PdfBlockStream();
            dialog.ParseContent(filterList.DecodedStream, true, true, optionsToken);
            dialog.GenerateMethod.Position = 0;

            // The rewritten content replaces the form's stream in place as Flate data, and
            // DecodeParms is dropped.
            filterList[PdfNames.Filter] = PdfNames.FlateDecode;
            filterList[PdfNames.DecodeParms] = null;
            filterList.InternalStream = Filter.UpdateTreeNode(dialog.GenerateMethod);

            // Taken off the set after the rewrite, so another, non-nested use of the same form is
            // processed again.
            bool removed = optionsToken.Remove(filterList);
        }

        #endregion // Private Methods

        #region Public Methods

        /// <summary>
        /// Under ReduceAssistant, removes from the XObject resources each original image name that
        /// was remapped and never drawn unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing() {
            if ((this.context as BuilderInvoker).ReduceAssistant) {
                PdfCosDictionary resources = contentStreamContainer.ChangeMethod();
                if (resources != null) {
                    PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
                    if (xobjects != null) {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> pair in this.syncObjectCount) {
                            if (!this.lineCollection.Contains(pair.Key)) {
                                xobjects.ExitPage(pair.Key);
                            }
                        }
                    }
                }
            }
        }

        #endregion // Public Methods
    }
}
