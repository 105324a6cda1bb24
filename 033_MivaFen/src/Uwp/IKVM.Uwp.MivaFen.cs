/*
 * Extracts text from PDF content streams, either as plain strings or as positioned text fragments
 * with per-glyph bounding boxes. The base parser calls HandleOperator once per operator.
 * HandleOperator keeps a stack of graphics states, the current marked-content identifier and
 * depth, and any pending ActualText replacement. Text-showing operators decode their bytes through
 * a per-font decoder cached in the shared ConnectionSet context. When EnableExtendedInformation is
 * set, ReplaceRegistry lays out each glyph box, advances the text line matrix, clips to an
 * optional rectangle and inserts spaces; otherwise decoded strings are collected. Form XObjects
 * are parsed by a nested parser, and its results are appended here.
 */
namespace MivaFen.Uwp
{
    // This class is required in order to be able to extract the text
    // Client code should not have to use it directly.
    internal class DialogEditor : Content.PdfContentParser
    {
        /// <summary>
        /// Text fragments with glyph geometry, filled only when the context requests extended
        /// information; a parent parser reads them through DeleteConnection.
        /// </summary>
        protected System.Collections.Generic.List<MivaFen.Content.PdfTextFragment> lineSet;
        /// <summary>
        /// Plain decoded strings, one per text-showing operator, filled only when extended
        /// information is off; a parent parser reads them through QuoteDialog.
        /// </summary>
        protected System.Collections.Generic.List<string> fontCount;
        /// <summary>
        /// ActualText taken from the most recent /Span marked-content property list; the next
        /// text-showing operator that runs with UseActualTextIfAvailable consumes it and sets it
        /// back to null.
        /// </summary>
        private string actualText;
        /// <summary>
        /// Set to the last handled operator at the end of HandleOperator; it is not set when an
        /// operator is rejected or a recursive form is skipped.
        /// </summary>
        private Graphics.Operators.PdfContentStreamOperatorType previousOperator;
        /// <summary>
        /// Marked-content identifier stamped on each fragment; -1 means none is active.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Nesting depth counted while a marked-content identifier is active; when an EMC brings it
        /// back to zero, the identifier is cleared.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Top-level parser with no container; it starts with no marked-content identifier.
        /// </summary>
        public DialogEditor(byte[] buffer)
        : base(null, buffer)
        {
            lineSet = new System.Collections.Generic.List<Content.PdfTextFragment>();
            fontCount = new System.Collections.Generic.List<string>();
            previousOperator = Graphics.Operators.PdfContentStreamOperatorType.Stroke;
            markedContentId = -1;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Nested parser for a form XObject: it inherits the caller's graphics state and the
        /// marked-content identifier active at the point where the form is drawn, so glyphs inside
        /// the form keep that identifier.
        /// </summary>
        internal DialogEditor(PdfContentStreamContainer container, Graphics.PdfGraphicsState state, int mcid, byte[] buffer)
        : base(container, state, buffer)
        {
            lineSet = new System.Collections.Generic.List<Content.PdfTextFragment>();
            fontCount = new System.Collections.Generic.List<string>();
            previousOperator = Graphics.Operators.PdfContentStreamOperatorType.Stroke;
            markedContentId = mcid;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Exposes the collected fragments so a parent parser can merge a form's results after
        /// parsing it.
        /// </summary>
        internal System.Collections.Generic.List<Content.PdfTextFragment> DeleteConnection
        {
            get { return lineSet; }
        }

        /// <summary>
        /// Exposes the collected plain strings so a parent parser can merge a form's results after
        /// parsing it.
        /// </summary>
        internal System.Collections.Generic.List<string> QuoteDialog
        {
            get { return fontCount; }
        }

        /// <summary>
        /// Overrides the current marked-content identifier, for example before parsing a content
        /// stream that belongs to a known structure element.
        /// </summary>
        internal void FormatServer(int mcid)
        {
            markedContentId = mcid;
        }

        /// <summary>
        /// Replaces the container assigned to fragments created from now on; fragments already
        /// collected keep their old container.
        /// </summary>
        internal void HideView(PdfContentStreamContainer container)
        {
            contentStreamContainer = container;
        }

        /// <summary>
        /// Dispatches one content-stream operator. The state on top of the stack is fetched once
        /// before the branches run, so each branch changes that state in place. Operators that only
        /// position text are handled only in extended mode, because plain extraction never needs
        /// glyph geometry.
        /// </summary>
        public override void HandleOperator(Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, System.Collections.Generic.List<Core.Cos.PdfCosObject> objectOperands, System.Collections.Generic.HashSet<Core.Cos.PdfCosDictionary> ancestors)
        {
            // Operators whose operands fail validation are dropped here, and previousOperator is
            // not updated for them.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;

            var parseContext = context as ConnectionSet;
            var state = graphicsState.Peek();
            // q pushes a new state initialised from the current one, so changes made before the
            // matching Q are discarded when it is popped.
            if (op == Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState)
            {
                var newState = new Graphics.PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced Q cannot empty the stack that
                // Peek relies on.
                if (graphicsState.Count > 1)
                    graphicsState.Pop();
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images are passed to the base handler with a container built from the
                // current resources.
                HandleInlineImage(new PdfContentStreamContainer(parseContext.UncheckAssembly as Core.Cos.PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject)
            {
                parseContext = context as ConnectionSet;
                var resources = parseContext.UncheckAssembly;
                var xObjectName = objectOperands[0] as Core.Cos.PdfCosName;
                // Looks up the named XObject in the current resources; anything that is not a
                // stream, or that is not found, is ignored.
                var xObject = PdfContentStreamContainer.UncheckOptions(resources, Core.PdfNames.XObject, xObjectName) as Core.Cos.PdfCosStream;
                if (xObject != null)
                {
                    var subtype = xObject.JoinForm("/Subtype", "");
                    if (subtype == "/Form")
                    {
                        // ancestors holds the forms being parsed along the current call chain; a
                        // form that draws itself, directly or through other forms, is skipped here
                        // instead of recursing without end.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }
                        ancestors.Add(xObject);
                        // A form's /Matrix is folded into the CTM before the nested parser takes
                        // the state, so glyph boxes inside the form land in page space.
                        var matrixArray = xObject[Core.PdfNames.Matrix] as Core.Cos.PdfCosArray;
                        if (matrixArray != null)
                        {
                            var matrix = new Graphics.PdfMatrix(matrixArray.DisableDeployment());
                            state = Graphics.PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }

                        // The nested parser receives the current marked-content identifier and
                        // shares the work buffer and context with this parser.
                        var formParser = new XmlFileService(new Graphics.PdfFormXObject(xObject), state, markedContentId, workBuffer);
                        // While the form is parsed, the context's resources point at the form and
                        // the form's /Parent points at the caller's resources. Lookups therefore
                        // start in the form and can fall back to the caller. Both links are undone
                        // straight after parsing.
                        xObject[Core.PdfNames.Parent] = resources;
                        parseContext.UncheckAssembly = xObject;
                        formParser.Context = parseContext;
                        formParser.ParseContent(xObject.DecodedStream, true, true, ancestors);
                        xObject[Core.PdfNames.Parent] = null;
                        parseContext.UncheckAssembly = resources;
                        // Only the list that matches the active mode is merged, because the nested
                        // parser fills only that one.
                        if (parseContext.BuildAction.EnableExtendedInformation)
                        {
                            for (var index = 0; index < formParser.DeleteConnection.Count; index++)
                            {
                                lineSet.Add(formParser.DeleteConnection[index]);
                            }
                        }
                        else
                        {
                            fontCount.AddRange(formParser.QuoteDialog);
                        }

                        // Removing the form once it is done lets later sibling uses of the same
                        // form be drawn again; only true recursion is blocked.
                        ancestors.Remove(xObject);
                    }
                }
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                parseContext = context as ConnectionSet;
                // Tf operands are the font resource name followed by the size, so the size is at
                // index 1.
                state.FontSize = doubleOperands[1];
                var fontName = objectOperands[0] as Core.Cos.PdfCosName;
                state.FontDictionaryID = fontName != null ? fontName.Value : "";
                // The font dictionary is resolved by name in the current resources, which may be a
                // form's resources while a form is being parsed.
                state.FontDictionary = PdfContentStreamContainer.UncheckOptions(parseContext.UncheckAssembly, Core.PdfNames.Font, fontName) as Core.Cos.PdfCosDictionary;

                // for files w/o any font info, set it to the default Helvetica
                if (state.FontDictionary == null)
                {
                    state.FontDictionary = new Core.Cos.PdfCosDictionaryContainer();
                    state.FontDictionary[Core.PdfNames.Type] = Core.PdfNames.Font;
                    state.FontDictionary[Core.PdfNames.Subtype] = Core.PdfNames.Type1;
                    state.FontDictionary[Core.PdfNames.Encoding] = Core.PdfNames.WinAnsiEncoding;
                    state.FontDictionary[Core.PdfNames.BaseFont] = new Core.Cos.PdfCosName("/Helvetica");
                }

                // Decoders are cached per font dictionary in the shared context, so forms and
                // later Tf operators reuse them.
                if (!parseContext.RebuildAssembly.ContainsKey(state.FontDictionary))
                    parseContext.RebuildAssembly[state.FontDictionary] = new MenuStack(state.FontDictionary, parseContext.CleanServer);
                if (parseContext.BuildAction.EnableExtendedInformation)
                {
                    if (!parseContext.ShowPlugin.ContainsKey(state.FontDictionary))
                    {
                        // Font metrics are needed only to lay out glyph boxes, so they are
                        // computed only in extended mode and cached only when they can be built.
                        // Text in a font without metrics still yields a fragment, but
                        // ReplaceRegistry never runs for it.
                        var metrics = Graphics.PdfFontMetrics.EnableXmlFile(state.FontDictionary, parseContext.RebuildAssembly[state.FontDictionary].UnregisterClient);
                        if (metrics != null)
                        {
                            parseContext.ShowPlugin[state.FontDictionary] = metrics;
                        }
                    }
                }
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.ShowText)
            {
                // Tj shows one string at the current text position.
                var text = objectOperands[0] as Core.Cos.PdfCosString;
                FreeCondition(state, context as ConnectionSet, text, op, markedContentId);
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.ShowText3)
            {
                // Move to next line (replaces T* operator)
                HandleMoveStartNextTextLine(state);
                // Show text (the ' operand)
                var text = objectOperands[0] as Core.Cos.PdfCosString;
                // ' has the same effect as T* followed by Tj, so the line is advanced first and
                // the string is shown from the new line start.
                FreeCondition(state, context as ConnectionSet, text, op, markedContentId);
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.ShowText4)
            {
                // " takes the word spacing and character spacing as its two numeric operands and
                // stores them in the state before it advances the line and shows the string.
                state.WordSpacing = doubleOperands[0];
                state.CharacterSpacing = doubleOperands[1];
                // Move to next line (replaces T* operator)
                HandleMoveStartNextTextLine(state);
                // Show text (the " operand)
                var text = objectOperands[0] as Core.Cos.PdfCosString;
                FreeCondition(state, context as ConnectionSet, text, op, markedContentId);
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.ShowText2)
            {
                // TJ mixes strings with number adjustments in thousandths of a text unit. All
                // strings in the array become one fragment.
                var textArray = objectOperands[0] as Core.Cos.PdfCosArray;
                parseContext = context as ConnectionSet;
                // Nothing is produced when there is no font or no cached decoder for it.
                if (state.FontDictionary != null)
                {
                    if (parseContext.RebuildAssembly.ContainsKey(state.FontDictionary))
                    {
                        var decoder = parseContext.RebuildAssembly[state.FontDictionary];

                        if (parseContext.BuildAction.EnableExtendedInformation)
                        {
                            var glyphs = new System.Collections.Generic.List<Content.PdfTextGlyph>();

                            // offset totals every adjustment seen so far. runOffset totals only
                            // the adjustments after the latest string, because it is reset to zero
                            // after each string.
                            var offset = 0.0;
                            var runOffset = 0.0; // store "real offset in text units in between runs

                            for (var index = 0; index < textArray.Length; index++)
                            {
                                var segment = textArray[index] as Core.Cos.PdfCosString;
                                if (segment != null)
                                {
                                    var segmentGlyphs = decoder.EnableClient(segment.BinaryValue);
                                    for (var glyphIndex = 0; glyphIndex < segmentGlyphs.Count; glyphIndex++)
                                    {
                                        var corners = segmentGlyphs[glyphIndex].GlyphCorners;
                                        // Each decoded glyph of a segment is tagged with the
                                        // adjustment total that precedes it. For [(AB) -250 (C)],
                                        // A and B get 0 and C gets -250.
                                        corners[0].X = offset;
                                    }

                                    runOffset = 0.0;

                                    glyphs.AddRange(segmentGlyphs);
                                }
                                else
                                {
                                    var adjustment = textArray[index] as Core.Cos.PdfCosNumber;
                                    if (adjustment != null)
                                    {
                                        offset += adjustment.Value;
                                        runOffset += adjustment.Value;
                                    }
                                }
                            }

                            double scaleX;
                            double scaleY;

                            var textMatrix = new Graphics.PdfMatrix(state.CTM);
                            textMatrix.Multiply(state.Tm);
                            // The vertical scale of CTM times Tm turns the font size into a
                            // device-space height for SortImage.
                            textMatrix.GetScaleFactor(out scaleX, out scaleY);

                            var fragment = new Content.PdfTextFragment(contentStreamContainer);
                            fragment.FontSize = state.FontSize;
                            fragment.PostScriptFontName = (state.EnableProject());
                            fragment.UncheckAssembly = state.FontDictionary;
                            fragment.Glyphs = new Content.PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = markedContentId;
                            // The fragment is stored before its geometry is filled in; CloneDrive
                            // and ReplaceRegistry then work on that same object.
                            lineSet.Add(fragment);
                            CloneDrive(fragment, state);

                            if (parseContext.ShowPlugin.ContainsKey(state.FontDictionary))
                            {
                                var metrics = parseContext.ShowPlugin[state.FontDictionary];
                                var spaceWidth = metrics.SpaceWidth;
                                if (spaceWidth == 0.0)
                                {
                                    // A font that reports a space width of zero falls back to 128
                                    // glyph units as the gap that counts as a word break.
                                    spaceWidth = 128.0;
                                }

                                fragment.SortImage(state.FontSize * scaleY, spaceWidth);
                                ReplaceRegistry(fragment, state, metrics, spaceWidth, parseContext.BuildAction);
                            }

                            // Adjustments after the last string still move the pen. For [(A) 120]
                            // at size 12, runOffset is 120 and Tlm moves by -120 × 12 / 1000 =
                            // -1.44.
                            if (runOffset != 0)
                            {
                                state.Tlm.Translate(-runOffset * (state.FontSize) / 1000.0, 0.0);
                            }

                            // A pending ActualText replaces the decoded text of the whole
                            // fragment. When the fragment has a single glyph, that glyph carries
                            // the full replacement.
                            if (parseContext.BuildAction.UseActualTextIfAvailable && actualText != null)
                            {
                                fragment.Text = actualText;
                                if (fragment.Glyphs.Count == 1)
                                    fragment.Glyphs[0].Text = actualText;
                                actualText = null;
                            }
                        }
                        else
                        {
                            // No extended info required - just extract the text
                            if (parseContext.BuildAction.UseActualTextIfAvailable && actualText != null)
                            {
                                fontCount.Add(actualText);
                                actualText = null;
                            }
                            else
                            {
                                // Number adjustments are skipped here, so plain text from TJ has
                                // no spaces inferred from kerning gaps.
                                var builder = new System.Text.StringBuilder();
                                for (var index = 0; index < textArray.Length; index++)
                                {
                                    var segment = textArray[index] as Core.Cos.PdfCosString;
                                    if (segment != null)
                                    {
                                        var decoded = decoder.ToggleView(segment.BinaryValue);
                                        builder.Append(decoded);
                                    }
                                }

                                fontCount.Add(builder.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Only a /Span tag lets the property list supply ActualText; any BDC may supply an
                // MCID.
                var isSpan = false; // is this ActualText?
                if (objectOperands.Count > 0)
                {
                    var tag = objectOperands[0] as Core.Cos.PdfCosName;
                    if (tag != null)
                        isSpan = tag.Value == "/Span";
                }

                if (objectOperands.Count > 1)
                {
                    var properties = objectOperands[1] as Core.Cos.PdfCosDictionary;
                    if (properties != null)
                        // Get the MarkedContentIdentifier
                    {
                        var mcid = properties.HideIcon(Core.PdfNames.MCID, -1);
                        // An identifier that is already active, whether set by an outer BDC or
                        // passed in by a parent parser, is kept; inner MCIDs do not override it.
                        if (mcid != -1 && markedContentId == -1)
                            markedContentId = mcid;
                        if (isSpan)
                            actualText = properties.GetKeyValueAsString(Core.PdfNames.ActualText);
                    }
                }

                // Depth is counted only while an identifier is active, so BDCs outside identified
                // content leave the depth at zero.
                if (markedContentId != -1)
                    markedContentDepth++;
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Increment counter if BeginMarkedContent
                if (markedContentDepth > 0)
                    markedContentDepth++;
            }
            else if (op == Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent)
            {
                // reset if EndMarkedContent
                if (markedContentDepth > 0)
                    markedContentDepth--;
                // An EMC that arrives at depth zero also clears the identifier, including one
                // received from a parent parser.
                if (markedContentDepth == 0)
                    markedContentId = -1;
            }
            else if (parseContext.BuildAction.EnableExtendedInformation)
            {
                // Additional work only required if extended text extraction was requested
                if (op == Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix)
                    HandleConcatenateMatrix(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.BeginText)
                    HandleBeginText(state);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix)
                    HandleSetTextMatrix(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.MoveTextPosition)
                    HandleMoveTextPosition(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                    HandleMoveTextPositionSetLeading(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine)
                    HandleMoveStartNextTextLine(state);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing)
                    HandleSetCharacterSpacing(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing)
                    HandleSetWordSpacing(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextHorizontalScaling)
                    HandleSetTextHorizontalScaling(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading)
                    HandleSetTextLeading(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextRendering)
                    HandleSetTextRendering(state, doubleOperands);
                else if (op == Graphics.Operators.PdfContentStreamOperatorType.SetTextRise)
                    HandleSetTextRise(state, doubleOperands);
            }

            previousOperator = op;
        }

        // Generate the decoded text, and if extended info is requested create a new
        // fragment and store other infomation
        protected internal virtual void FreeCondition(Graphics.PdfGraphicsState state, ConnectionSet parseContext, Core.Cos.PdfCosString text, Graphics.Operators.PdfContentStreamOperatorType op, int mcid)
        {
            // The raw string bytes go to the decoder cached for the current font.
            var bytes = text.BinaryValue;
            if (state.FontDictionary != null)
            {
                if (parseContext.RebuildAssembly.ContainsKey(state.FontDictionary))
                {
                    var decoder = parseContext.RebuildAssembly[state.FontDictionary];

                    if (parseContext.BuildAction.EnableExtendedInformation)
                    {
                        // Decode the characters from the byte buffer into a collection of glyphs
                        var glyphs = decoder.EnableClient(bytes);

                        // The vertical scale of CTM times Tm gives the rendered font height passed
                        // to SortImage.
                        var matrix = new Graphics.PdfMatrix(state.CTM);
                        matrix.Multiply(state.Tm);
                        double scaleX;
                        double scaleY;
                        matrix.GetScaleFactor(out scaleX, out scaleY);

                        var fragment = new Content.PdfTextFragment(contentStreamContainer);
                        fragment.FontSize = state.FontSize;
                        fragment.PostScriptFontName = (state.EnableProject());
                        fragment.UncheckAssembly = state.FontDictionary;
                        fragment.Glyphs = new Content.PdfTextGlyphCollection(glyphs);
                        // The identifier comes from the mcid argument and not from the field, so a
                        // subclass can pass a different one.
                        fragment.MarkedContentIdentifier = mcid;
                        lineSet.Add(fragment);
                        CloneDrive(fragment, state);

                        if (parseContext.ShowPlugin.ContainsKey(state.FontDictionary))
                        {
                            var metrics = parseContext.ShowPlugin[state.FontDictionary];
                            var spaceWidth = metrics.SpaceWidth;
                            // Besides a zero space width, the invisible rendering mode also forces
                            // the 128-unit gap threshold.
                            if (spaceWidth == 0.0 || state.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128.0;
                            }

                            fragment.SortImage(state.FontSize * scaleY, spaceWidth);
                            ReplaceRegistry(fragment, state, metrics, spaceWidth, parseContext.BuildAction);
                        }

                        // The fragment keeps its decoded glyphs and geometry, and only its text is
                        // replaced by the pending ActualText, which is then consumed.
                        if (parseContext.BuildAction.UseActualTextIfAvailable && actualText != null)
                        {
                            fragment.Text = actualText;
                            if (fragment.Glyphs.Count == 1)
                                fragment.Glyphs[0].Text = actualText;
                            actualText = null;
                            return;
                        }
                    }
                    else
                    {
                        // No extended info required - just extract the text
                        if (parseContext.BuildAction.UseActualTextIfAvailable && actualText != null)
                        {
                            // The pending ActualText replaces the decoded string and is consumed,
                            // so the next string decodes normally.
                            fontCount.Add(actualText);
                            actualText = null;
                            return;
                        }
                        var decoded = decoder.ToggleView(bytes);
                        fontCount.Add(decoded);
                    }
                }
            }
        }

        /// <summary>
        /// Hook called after a fragment is added and before its glyph geometry is computed; it does
        /// nothing here, and subclasses can attach extra data to the fragment.
        /// </summary>
        protected virtual void CloneDrive(Content.PdfTextFragment fragment, Graphics.PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Lays out a run of glyphs. Metrics give each glyph's width in glyph units (1/1000 of the
        /// font size). Boxes are built relative to the line start, mapped to page space through CTM
        /// × Tlm with the text rise, Tlm is moved past the run, and the boxes are optionally
        /// clipped. Finally the fragment text is rebuilt, with spaces inserted at wide gaps.
        /// </summary>
        protected void ReplaceRegistry(Content.PdfTextFragment fragment, Graphics.PdfGraphicsState state, Graphics.PdfFontMetrics fontMetrics, double spaceWidth, Content.PdfTextExtractionContext extractionOptions)
        {
            // This flag from the metrics chooses between the vertical branch and the horizontal
            // one, and it also sets the fragment's own flag.
            var verticalWriting = fontMetrics.ShowPlugin;
            fragment.RebuildAssembly = verticalWriting;
            fragment.FontMetrics = fontMetrics;
            var glyphs = fragment.Glyphs;
            double xOffset = 0; // store previous Ofx so we can compute difference
            double yOffset = 0;
            double advance;
            double width = 0;
            // Calculate the Y metrics top (Ascent) and low watermarks (Descent)
            var ascent = fontMetrics.Ascent > 1.0 ? fontMetrics.Ascent : 750.0;
            if (fontMetrics.CapHeight > 0)
            {
                if (ascent < fontMetrics.CapHeight) ascent = fontMetrics.CapHeight;
                // The Ascent may be incorrectly specified so limit it to something reasonable
                if (ascent > 2.0 * fontMetrics.CapHeight)
                {
                    ascent = fontMetrics.CapHeight * 1.2;
                }
            }

            // Without a negative descent, -0.15 × ascent is used; an ascent of 750 gives -112.5.
            var descent = fontMetrics.Descent < 0 ? fontMetrics.Descent : -0.15 * ascent;

            // Bad metrics? If so estimate maximum bounds
            if (fontMetrics.GenerateServer && fontMetrics.Ascent < 1.0 && !verticalWriting)
            {
                ascent = 0;
                for (var index = 0; index < glyphs.Count; index++)
                {
                    width = fontMetrics.CleanServer(glyphs[index].RegisterView);
                    if (glyphs[index].RegisterView == 32
                        && glyphs[index].Text == " ")
                    {
                        width += state.WordSpacing * 1000.0 / state.FontSize;
                    }

                    if (width > ascent)
                        ascent = width;
                }

                descent = -0.15 * ascent;
            }

            // A descent deeper than the ascent is high is pulled back to -0.15 × ascent.
            if (descent < -ascent)
            {
                // Limit the descent to something reasonable
                descent = -0.15 * ascent;
            }

            // Glyph units become text-space units; at size 12 a width of 500 becomes 500 × 0.012 =
            // 6 before horizontal scaling.
            var scale = state.FontSize / 1000.0;
            // Offset and width of each glyph, in text space units
            var offsets = new double[glyphs.Count * 2];
            // Concatenate matrices to fully transform the glyph boundaries into page (default) space
            var matrix = new Graphics.PdfMatrix(state.CTM);
            // Tlm and not Tm is used, so each run starts from the line matrix, and the translation
            // at the end of this method carries the pen forward for the next run.
            matrix.Multiply(state.Tlm);
            matrix.Translate(0, state.TextRise);
            double originalX = 0;
            // Tc is turned into glyph units so it can be added to widths; Tc 0.6 at size 12 gives
            // 50. A font size of 0 gives no spacing, which avoids a division by zero.
            var charSpacing = (state.FontSize != 0.0) ? (state.CharacterSpacing * 1000.0 / state.FontSize) : 0.0;

            for (var index = 0; index < glyphs.Count; index++)
            {
                var corners = glyphs[index].GlyphCorners;
                var typoCorners = glyphs[index].TypographicGlyphCorners;
                if (!verticalWriting)
                {
                    // Word spacing is added only to a glyph with code 32 whose decoded text is a
                    // single space.
                    width = fontMetrics.CleanServer(glyphs[index].RegisterView);
                    if (glyphs[index].RegisterView == 32
                        && glyphs[index].Text == " ")
                    {
                        width += state.WordSpacing * 1000.0 / state.FontSize;
                    }

                    // Each glyph takes two slots in offsets: its start (the running offset minus
                    // the value read from corners[0].versionID, which TJ sets through
                    // corners[0].X) and its width, both in glyph units. The space detection and
                    // clipping below read these slots.
                    offsets[2 * index] = xOffset - corners[0].versionID;
                    offsets[2 * index + 1] = width;

                    // Top left
                    corners[0].versionID = ((xOffset - corners[0].versionID)) * scale * state.HorizontalScaling;
                    // The box runs from the baseline (0) up to the ascent. The typographic cell
                    // below runs from the descent up to the ascent.
                    corners[0].lastData = 0;
                    // Top right
                    corners[1].versionID = corners[0].versionID + width * scale * state.HorizontalScaling;
                    corners[1].lastData = 0;
                    // Bottom right
                    corners[2].versionID = corners[1].versionID;
                    corners[2].lastData = ascent * scale;
                    // Bottom left
                    corners[3].versionID = corners[0].versionID;
                    corners[3].lastData = ascent * scale;

                    // Top left of typographic cell
                    typoCorners[0].versionID = corners[0].versionID;
                    typoCorners[0].lastData = descent * scale;
                    // Top right of typographic cell
                    typoCorners[1].versionID = corners[1].versionID;
                    typoCorners[1].lastData = descent * scale;
                    // Bottom right of typographic cell
                    typoCorners[2].versionID = typoCorners[1].versionID;
                    typoCorners[2].lastData = ascent * scale;
                    // Bottom left of typographic cell
                    typoCorners[3].versionID = typoCorners[0].versionID;
                    typoCorners[3].lastData = ascent * scale;

                    // Add character space and nonspacing widths to running offset (Tc & T*)
                    xOffset += width + charSpacing;
                }
                // Support CID-keyed fonts here
                else
                {
                    // Vertical writing: the three per-glyph values from the metrics supply the box
                    // width (twice index 1), the box height (index 2) and the advance (index 0).
                    var verticalMetrics = fontMetrics.BuildAction(glyphs[index].RegisterView);
                    // For Chinese text use full character width, for Latin use glyph bounds
                    width = verticalMetrics[1] * 2;
                    // Start slots stay 0 in vertical mode, so no spaces are inferred from gaps
                    // between vertical glyphs.
                    offsets[2 * index] = 0;
                    offsets[2 * index + 1] = width;
                    // The value stored by TJ is read before the corner is overwritten and goes
                    // into the vertical position.
                    originalX = corners[0].versionID;
                    // Top left
                    corners[0].versionID = -verticalMetrics[1] * scale * state.HorizontalScaling;
                    corners[0].lastData = (-verticalMetrics[2] + yOffset - originalX) * scale;
                    // Top right
                    corners[1].versionID = corners[0].versionID + width * scale * state.HorizontalScaling;
                    corners[1].lastData = corners[0].lastData;
                    // Bottom right
                    corners[2].versionID = corners[1].versionID;
                    corners[2].lastData = corners[1].lastData + verticalMetrics[2] * scale;
                    // Bottom left
                    corners[3].versionID = corners[0].versionID;
                    corners[3].lastData = corners[0].lastData + verticalMetrics[2] * scale;

                    // Top left of typographic cell
                    typoCorners[0].versionID = corners[0].versionID;
                    typoCorners[0].lastData = corners[0].lastData + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    // Top right of typographic cell
                    typoCorners[1].versionID = corners[1].versionID;
                    typoCorners[1].lastData = corners[0].lastData + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    // Bottom right of typographic cell
                    typoCorners[2].versionID = typoCorners[1].versionID;
                    typoCorners[2].lastData = corners[2].lastData;
                    // Bottom left of typographic cell
                    typoCorners[3].versionID = typoCorners[0].versionID;
                    typoCorners[3].lastData = corners[3].lastData;

                    // That is what some CJK fonts do (Han)
                    advance = verticalMetrics[0];
                    // A zero advance at index 0 falls back to the negation of index 2.
                    if (advance == 0.0)
                    {
                        advance = -verticalMetrics[2];
                    }

                    // Add character space and nonspacing widths to running offset (Tc & T*)
                    yOffset += advance + charSpacing;
                }

                // Transform the glyph bounding box
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typoCorners);
            }

            // Advance the text line matrix past the last glyph of the run
            double lastAdvance = 0;
            // The line moves to the end of the last glyph, that is its start plus its width; an
            // empty run leaves Tlm where it was. The move is made before clipping, so clipped
            // glyphs still advance the pen.
            if (glyphs.Count > 0)
            {
                lastAdvance = offsets[offsets.Length - 2] + offsets[offsets.Length - 1];
            }

            state.Tlm.Translate(lastAdvance * scale * state.HorizontalScaling, 0);

            // Process the rectangle
            if (extractionOptions != null)
            {
                // When a clip rectangle is set, glyphs outside it are dropped and the offsets are
                // rebased, so glyphs and offsets stay aligned for the loop below.
                if (extractionOptions.RebuildActivity != null)
                {
                    offsets = ClipGlyphsToRectangle(glyphs, extractionOptions.RebuildActivity, extractionOptions.IncludePartialMatches, offsets);
                }
            }

            // Text must be able to be extracted from glyph boundary info after clipping
            var builder = new System.Text.StringBuilder();
            var spaceIndices = new System.Collections.Generic.List<int>();
            for (var index = 0; index < offsets.Length; index += 2)
            {
                // Insert a space where the gap between consecutive glyphs reaches the space width
                if (index != 0 && (offsets[index] - (offsets[index - 2] + offsets[index - 1])) >= spaceWidth && (glyphs[index / 2].Text != " ") && (glyphs[(index - 2) / 2].Text != " "))
                {
                    builder.Append(" ");
                    // Each index is recorded against the glyph list as it was before any
                    // insertions.
                    spaceIndices.Add(index / 2);
                }

                builder.Append(glyphs[index / 2].Text);
            }

            // Insert missing space characters
            for (var index = 0; index < spaceIndices.Count; index++)
            {
                // Each earlier insertion shifts the later positions by one, so the loop counter is
                // added. Recorded indices [2, 5] become insertions at 2 and then at 6.
                InsertSpaceGlyph(glyphs, spaceIndices[index] + index);
            }

            // The text is built from the glyphs' decoded text, so it includes the inferred spaces
            // but excludes clipped glyphs.
            fragment.Text = builder.ToString();
        }

        // Insert a (virtual) space character into the glyph collection
        private void InsertSpaceGlyph(Content.PdfTextGlyphCollection glyphs, int index)
        {
            // The glyph is marked with ExtractResource and code 0, so it can be told apart from
            // spaces decoded from the content.
            var spaceGlyph = new Content.PdfTextGlyph();
            spaceGlyph.ExtractResource = true;
            spaceGlyph.Text = " ";
            spaceGlyph.RegisterView = 0;
            spaceGlyph.Allocate = 1; // Size of 1 byte
            spaceGlyph.GlyphCorners = new Graphics.PdfPoint[] {new Graphics.PdfPoint(), new Graphics.PdfPoint(), new Graphics.PdfPoint(), new Graphics.PdfPoint()};

            // At the start of the run the box spans from X = 0 to the left edge of the first glyph
            // and takes that glyph's Y values.
            if (index == 0)
            {
                    // Top left
                    spaceGlyph.GlyphCorners[0].X = 0;
                    spaceGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                    // Top right
                    spaceGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                    spaceGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                    // Bottom right
                    spaceGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                    spaceGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                    // Bottom left
                    spaceGlyph.GlyphCorners[3].X = 0;
                    spaceGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
                    // Top left of typographic cell
                    spaceGlyph.TypographicGlyphCorners[0].X = 0;
                    spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                    // Top right of typographic cell
                    spaceGlyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                    spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                    // Bottom right of typographic cell
                    spaceGlyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                    spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                    // Bottom left of typographic cell
                    spaceGlyph.TypographicGlyphCorners[3].X = 0;
                    spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                    // Top left
                    spaceGlyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                    spaceGlyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                    // Top right
                    spaceGlyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                    spaceGlyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                    // Bottom right
                    spaceGlyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                    spaceGlyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                    // Bottom left
                    spaceGlyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                    spaceGlyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;
                    // Top left of typographic cell
                    spaceGlyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                    spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
                    // Top right of typographic cell
                    spaceGlyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                    spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
                    // Bottom right of typographic cell
                    spaceGlyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                    spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
                    // Bottom left of typographic cell
                    spaceGlyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                    spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }

            // The space is inserted at index, before the glyph that follows the gap.
            glyphs.ConnectDatabase(index, spaceGlyph);
        }

        /// <summary>
        /// Drops glyphs whose page-space boxes fall outside the rectangle and returns the offsets
        /// of the glyphs that remain, rebased so that the first one starts at 0.
        /// </summary>
        private double[] ClipGlyphsToRectangle(Content.PdfTextGlyphCollection glyphs, Graphics.PdfStandardRectangle rectangle, bool includePartialMatches, double[] offsets)
        {
            int glyphIndex, cornerIndex;
            var insideCount = 0;
            var kept = new System.Collections.Generic.List<double>(offsets.Length);
            // The walk runs from the last glyph to the first, so glyph indices not yet visited are
            // unaffected by removals at higher indices.
            glyphIndex = glyphs.Count - 1;
            for (; glyphIndex >= 0; glyphIndex--)
            {
                insideCount = 0;
                // With partial matches allowed, the scan stops at the first corner inside the
                // rectangle; otherwise all four corners must be inside.
                for (cornerIndex = 0; cornerIndex < glyphs[glyphIndex].GlyphCorners.Length; cornerIndex ++)
                {
                    if (rectangle.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[cornerIndex]))
                    {
                            insideCount++;
                            if (includePartialMatches)
                                break;
                    }
                }

                // & evaluates both sides, with the same result as && here.
                if (insideCount == 4 || ((insideCount > 0) & includePartialMatches))
                {
                    // Because the walk runs backwards, inserting each kept pair at the front
                    // leaves the pairs in forward glyph order.
                    kept.Insert(0, offsets[2 * glyphIndex]);
                    kept.Insert(1, offsets[2 * glyphIndex + 1]);
                }
                else
                {
                    // Glyphs that fail the test are removed from the collection.
                    glyphs.UnregisterClient(glyphIndex);
                }
            }

            offsets = kept.ToArray();

            // Make the offsets relative to the first remaining glyph
            if (offsets.Length != 0)
            {
                var firstOffset = offsets[0];
                for (glyphIndex = 0; glyphIndex < offsets.Length; glyphIndex += 2)
                {
                    // Only start slots are shifted and widths are kept; kept pairs [1200, 500,
                    // 1700, 500] become [0, 500, 500, 500]. When nothing is kept the result is
                    // empty, and no text is built.
                    offsets[glyphIndex] = offsets[glyphIndex] - firstOffset;
                }
            }

            return offsets;
        }
    }
}
