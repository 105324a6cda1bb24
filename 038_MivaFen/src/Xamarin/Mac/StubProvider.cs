/*
 * Walks a PDF content stream operator by operator and turns its text-showing operators into
 * extracted text. When the context's EnableExtendedInformation is off, the text becomes plain
 * strings; when it is on, it becomes positioned text fragments with per-glyph corner boxes.
 * HandleOperator keeps a stack of graphics states and caches fonts per font dictionary in the
 * shared DeploymentInvoker context. It also tracks marked-content identifiers and a pending
 * ActualText, and recurses into form XObjects through a DomainConverter whose results are merged
 * back. Each show operation decodes glyphs, and AllocateConnection lays them out in glyph units,
 * advances the text line matrix, optionally filters them to a rectangle and inserts spaces at wide
 * gaps. A font must be set on the current state before text is shown, because decoders are looked
 * up by that state's font dictionary.
 */
namespace MivaFen.Xamarin.Mac
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using MivaFen.Content;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Operators;
    using MivaFen.Graphics.Text;

    /// <summary>
    /// Represents text extraction (reading) content stream parser.
    /// </summary>
    internal class StubProvider : PdfContentParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StubProvider"/> class.
        /// </summary>
        /// <param name="data">The PDF content data that must be parsed.</param>
        public StubProvider(byte[] data)
            : base((PdfContentStreamContainer)null, data)
        {
            // Without a container, this parser starts with no marked-content identifier; -1 is the
            // "none" value that the marked-content operators test for.
            this.parentVariable = new List<PdfTextFragment>();
            this.keywordsAvailable = new List<string>();
            this.previousOperator = PdfContentStreamOperatorType.Stroke;
            this.markedContentId = -1;
            this.markedContentDepth = 0;
        }

        /// <summary>
        /// Seeds the marked-content identifier from mcid instead of -1, so text shown before any
        /// BDC is tagged with it; depth still starts at zero, so the first EMC seen at depth zero
        /// resets it to -1.
        /// </summary>
        internal StubProvider(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState graphicsState, int mcid, byte[] parentContentElementTypes)
            : base(contentStreamContainer, graphicsState, parentContentElementTypes)
        {
            this.parentVariable = new List<PdfTextFragment>();
            this.keywordsAvailable = new List<string>();
            this.previousOperator = PdfContentStreamOperatorType.Stroke;
            this.markedContentId = mcid;
            this.markedContentDepth = 0;
        }

        /// <summary>
        /// Fragments collected in extended mode, one per show operation plus any merged from form
        /// XObjects.
        /// </summary>
        protected List<PdfTextFragment> parentVariable = null;

        /// <summary>
        /// Strings collected when extended information is off: one per show operation (decoded text
        /// or ActualText), plus any merged from forms.
        /// </summary>
        protected List<string> keywordsAvailable = null;

        /// <summary>
        /// Gets the text fragments.
        /// </summary>
        /// <value>The text fragments.</value>
        internal List<PdfTextFragment> AddDisk
        {
            get
            {
                // Returns the live list, not a copy, so callers see fragments added later and may
                // change it.
                return this.parentVariable;
            }
        }

        /// <summary>
        /// Gets the strings.
        /// </summary>
        /// <value>The strings.</value>
        internal List<string> CheckServer
        {
            get
            {
                // Returns the live list, not a copy, like AddDisk.
                return this.keywordsAvailable;
            }
        }

        /// <summary>
        /// ActualText read by the latest BDC whose tag matched; the next show operation consumes
        /// and clears it when UseActualTextIfAvailable is on, so it replaces the text of exactly
        /// one show.
        /// </summary>
        private string actualText;

        /// <summary>
        /// Identifier stamped on new fragments; -1 means none. While one is active, a nested BDC
        /// cannot override it.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Nesting count of marked-content sequences opened while an identifier was active; an EMC
        /// that leaves it at zero clears the identifier.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Sets the current MCID.
        /// </summary>
        /// <param name="mcid">
        /// The MCID.
        /// </param>
        internal void AllocateIcon(int mcid)
        {
            // Overwrites the identifier without touching the depth, so an EMC at depth zero still
            // clears it.
            this.markedContentId = mcid;
        }

        internal void DeleteQueue(PdfContentStreamContainer contentStreamContainer)
        {
            // Fragments created after this call are built against the new container.
            this.contentStreamContainer = contentStreamContainer;
        }

        /// <summary>
        /// Last operator that reached the end of HandleOperator; starts as Stroke. Operators
        /// rejected by IsValidOperator, or a form skipped for recursion, return earlier and leave
        /// it unchanged.
        /// </summary>
        private PdfContentStreamOperatorType previousOperator;

        /// <summary>
        /// Called when operator is parsed.
        /// </summary>
        /// <param name="op">The parsed operator type.</param>
        /// <param name="doubleOperands">The double operands.</param>
        /// <param name="objectOperands">The object operands.</param>
        /// <param name="ancestors">The  Form ancestors</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Invalid operators are dropped before any state changes.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // cw is the shared extraction context: its OrderServer is the current resource
            // dictionary and its caches are keyed by font dictionary.
            DeploymentInvoker cw = this.context as DeploymentInvoker;

            // Every later branch reads and writes the top state; SaveGraphicsState pushes a new
            // state filled from it, so changes made after a save are undone by the matching
            // restore.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced restore cannot empty the
                // stack and make the next Peek fail.
                if (this.graphicsState.Count > 1)
                {
                    this.graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage visualImage = this.HandleInlineImage(new PdfContentStreamContainer(cw.OrderServer as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                cw = this.context as DeploymentInvoker;

                PdfCosDictionary resources = cw.OrderServer;

                // The operand is the XObject's resource name, looked up in the XObject
                // subdictionary of the current resources.
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // A result that is not a stream gives null, and the operator then does nothing.
                var xObject = PdfContentStreamContainer.ExtractFunction(resources, PdfNames.XObject, xObjectName) as PdfCosStream;

                if (xObject != null)
                {
                    string subtype = xObject.OrderAssistant(
                        PdfNames.Subtype,
                        string.Empty);

                    if (subtype == PdfNames.Form)
                    {
                        // ancestors holds the forms currently being parsed up the chain; a form
                        // that draws itself directly or indirectly is skipped, which stops endless
                        // recursion.
                        if (ancestors.Contains(xObject))
                        {
                            return;
                        }

                        bool added = ancestors.Add(xObject);

                        // The form's optional Matrix is concatenated onto the CTM of the state
                        // given to the child parser, so glyph positions inside the form include
                        // it.
                        PdfCosArray matrixArray = xObject[PdfNames.Matrix] as PdfCosArray;

                        if (matrixArray != null)
                        {
                            PdfMatrix xObjectMatrix = new PdfMatrix(matrixArray.ShowGroup());
                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(xObjectMatrix);
                        }

                        // The child receives the current identifier, so text inside the form is
                        // tagged with the MCID active at the Do.
                        DomainConverter textExtractionParser = new DomainConverter(new PdfFormXObject(xObject), graphicsState, this.markedContentId, this.workBuffer);
                        // During the child parse the form is the current resource dictionary, with
                        // its Parent set to the outer resources; both are restored right after, so
                        // later operators here resolve names against the outer resources again.
                        xObject[PdfNames.Parent] = resources;
                        cw.OrderServer = xObject;

                        // The child shares this context, so font decoders and metrics cached by
                        // either parser are reused by both.
                        textExtractionParser.Context = cw;
                        textExtractionParser.ParseContent(xObject.DecodedStream, true, true, ancestors);

                        xObject[PdfNames.Parent] = null;
                        cw.OrderServer = resources;

                        // Only the list matching the mode is merged, appended after everything
                        // this parser collected before the Do.
                        if (cw.ResolveMenu.EnableExtendedInformation)
                        {
                            for (int i = 0; i < textExtractionParser.AddDisk.Count; i++)
                            {
                                this.parentVariable.Add(textExtractionParser.AddDisk[i]);
                            }
                        }
                        else
                        {
                            this.keywordsAvailable.AddRange(textExtractionParser.CheckServer);
                        }

                        // Removing the form again lets sibling Do operators draw the same form
                        // later; only recursion through itself is blocked.
                        bool removed = ancestors.Remove(xObject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                cw = this.context as DeploymentInvoker;
                // The size comes from doubleOperands[1] and the font name from objectOperands[0];
                // a missing name gives an empty FontDictionaryID.
                graphicsState.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                graphicsState.FontDictionaryID = fontName != null ? fontName.Value : "";
                graphicsState.FontDictionary = PdfContentStreamContainer.ExtractFunction(cw.OrderServer, PdfNames.Font, fontName) as PdfCosDictionary;
                // When the name is not found in the current Font resources, a Type1 Helvetica
                // dictionary with WinAnsiEncoding is made up so that showing text still finds a
                // decoder.
                if (graphicsState.FontDictionary == null)
                {
                    graphicsState.FontDictionary = new PdfCosDictionaryContainer();
                    graphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    graphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    graphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    graphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");
                }

                // A decoder is built once per font dictionary and kept in the shared context.
                if (!cw.ResolveConnection.ContainsKey(graphicsState.FontDictionary))
                {
                    cw.ResolveConnection[graphicsState.FontDictionary] = new ControlType(graphicsState.FontDictionary, cw.ChangeDrive);
                }

                if (cw.ResolveMenu.EnableExtendedInformation)
                {
                    // Metrics feed only glyph geometry, so they are built only in extended mode; a
                    // null result is not stored, and show operations with that font then skip
                    // AllocateConnection.
                    if (!cw.UpdatePath.ContainsKey(graphicsState.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.ResolveMenu(
                            graphicsState.FontDictionary,
                            cw.ResolveConnection[graphicsState.FontDictionary].AttachToolbar);
                        if (fontMetrics != null)
                        {
                            cw.UpdatePath[graphicsState.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString stringObject = objectOperands[0] as PdfCosString;

                // The current identifier is passed so the fragment carries it.
                this.UnregisterPlugin(graphicsState, this.context as DeploymentInvoker, stringObject, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // Moving to the next line comes before showing, so the string lands on the new
                // line.
                this.HandleMoveStartNextTextLine(graphicsState);

                PdfCosString stringObject = objectOperands[0] as PdfCosString;

                this.UnregisterPlugin(graphicsState, this.context as DeploymentInvoker, stringObject, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Word spacing comes from doubleOperands[0] and character spacing from
                // doubleOperands[1]; both stay in the state for later show operations too.
                graphicsState.WordSpacing = doubleOperands[0];
                graphicsState.CharacterSpacing = doubleOperands[1];
                this.HandleMoveStartNextTextLine(graphicsState);

                PdfCosString stringObject = objectOperands[0] as PdfCosString;

                this.UnregisterPlugin(graphicsState, this.context as DeploymentInvoker, stringObject, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array mixes strings and numbers; each number is a position adjustment in
                // thousandths of a text unit, subtracted from the pen position.
                PdfCosArray arrayObject = objectOperands[0] as PdfCosArray;

                cw = this.context as DeploymentInvoker;
                if (graphicsState.FontDictionary != null)
                {
                    // Without a font that has a cached decoder, nothing is collected for the
                    // array.
                    if (cw.ResolveConnection.ContainsKey(graphicsState.FontDictionary))
                    {
                        ControlType parseFunction = cw.ResolveConnection[graphicsState.FontDictionary];

                        if (cw.ResolveMenu.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                            // textWidth sums every number seen so far and is stamped on each later
                            // glyph's first corner X, which AllocateConnection subtracts from the
                            // pen. Example: [(A) -400 (B)] with A 500 units wide gives B X = -400,
                            // so B starts at 500 - (-400) = 900.
                            double textWidth = 0;
                            // Reset at each string, spacingSum ends up holding only the numbers
                            // after the last string; those touch no glyph and are applied to Tlm
                            // separately below.
                            double spacingSum = 0;

                            for (int i = 0; i < arrayObject.Length; ++i)
                            {
                                PdfCosString stringObject = arrayObject[i] as PdfCosString;
                                if (stringObject != null)
                                {
                                    var partialGlyphs = parseFunction.IncreaseTreeNode(stringObject.BinaryValue);

                                    for (int j = 0; j < partialGlyphs.Count; j++)
                                    {
                                        partialGlyphs[j].GlyphCorners[0].X = textWidth;
                                    }

                                    spacingSum = 0;

                                    glyphs.AddRange(partialGlyphs);
                                }
                                else
                                {
                                    PdfCosNumber numberObject = arrayObject[i] as PdfCosNumber;
                                    if (numberObject != null)
                                    {
                                        textWidth += numberObject.Value;
                                        spacingSum += numberObject.Value;
                                    }
                                }
                            }

                            // The text rendering matrix is CTM times Tm; only its vertical scale
                            // is used, to give OrderBuilder the effective font height.
                            PdfMatrix textRenderingMatrix = new PdfMatrix(graphicsState.CTM);
                            textRenderingMatrix.Multiply(graphicsState.Tm);

                            double xScale;
                            double yScale;
                            textRenderingMatrix.GetScaleFactor(out xScale, out yScale);

                            // One fragment covers the whole array, so all its strings share one
                            // glyph collection and one identifier.
                            PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                            fragment.FontSize = graphicsState.FontSize;
                            fragment.PostScriptFontName = graphicsState.FindPackage();
                            fragment.OrderServer = graphicsState.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = this.markedContentId;
                            this.parentVariable.Add(fragment);

                            // Called before layout, so an override sees the glyphs before
                            // AllocateConnection sets their corners.
                            this.PublishAddin(fragment, graphicsState);

                            if (cw.UpdatePath.ContainsKey(graphicsState.FontDictionary))
                            {
                                var fontMetrics = cw.UpdatePath[graphicsState.FontDictionary];

                                double spaceWidth = fontMetrics.SpaceWidth;
                                // A zero SpaceWidth falls back to 128 glyph units, the gap
                                // threshold for inserting spaces.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }

                                fragment.OrderBuilder(graphicsState.FontSize * yScale, spaceWidth);

                                this.AllocateConnection(fragment, graphicsState,
                                    fontMetrics, spaceWidth, cw.ResolveMenu);
                            }

                            if (spacingSum != 0)
                            {
                                // Trailing numbers move the line matrix after layout has already
                                // advanced it by the glyph run; a trailing 250 at font size 12
                                // moves it 3 units to the left.
                                graphicsState.Tlm.Translate(-spacingSum * graphicsState.FontSize / 1000, 0);
                            }

                            // ActualText replaces the fragment text built by layout; the glyph
                            // text is replaced only when there is exactly one glyph, otherwise the
                            // glyphs keep their decoded text.
                            if (cw.ResolveMenu.UseActualTextIfAvailable && this.actualText != null)
                            {
                                fragment.Text = this.actualText;
                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = this.actualText;
                                }

                                this.actualText = null;
                            }
                        }
                        else
                        {
                            // A pending ActualText is added instead of the decoded strings;
                            // otherwise the decoded strings are joined and numbers are ignored,
                            // giving one string per array.
                            if (cw.ResolveMenu.UseActualTextIfAvailable && this.actualText != null)
                            {
                                this.keywordsAvailable.Add(this.actualText);
                                this.actualText = null;
                            }
                            else
                            {
                                StringBuilder stringToAdd = new StringBuilder();
                                for (int i = 0; i < arrayObject.Length; ++i)
                                {
                                    PdfCosString stringObject = arrayObject[i] as PdfCosString;
                                    if (stringObject != null)
                                    {
                                        string partialString = parseFunction.UnregisterConfig(stringObject.BinaryValue);
                                        stringToAdd.Append(partialString);
                                    }
                                }

                                this.keywordsAvailable.Add(stringToAdd.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The tag name is objectOperands[0] and the property dictionary objectOperands[1];
                // ActualText is read only when the tag equals SpecialFolder.Help.
                bool readActualText = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName typeName = objectOperands[0] as PdfCosName;
                    if (typeName != null)
                    {
                        readActualText = typeName.Value == SpecialFolder.Help;
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        int mcid = properties.ExtractControl(PdfNames.MCID, -1);
                        // An outer identifier wins: a nested MCID is ignored while one is active.
                        if (mcid != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = mcid;
                        }

                        if (readActualText)
                        {
                            this.actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Depth counts only sequences opened while an identifier is active. Example: BDC
                // with MCID 5 sets id 5 and depth 1; a nested BMC makes 2; two EMCs bring it to 0
                // and reset the id to -1.
                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC never starts tracking; it only deepens a sequence that is already tracked.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth--;
                }

                // Reaching zero clears the identifier, including one set through the constructor
                // or AllocateIcon when an EMC comes at depth zero.
                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }
            }
            else if (cw.ResolveMenu.EnableExtendedInformation)
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    this.HandleConcatenateMatrix(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    this.HandleBeginText(graphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    this.HandleSetTextMatrix(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    this.HandleMoveTextPosition(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    this.HandleMoveStartNextTextLine(graphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    this.HandleSetCharacterSpacing(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    this.HandleSetWordSpacing(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    this.HandleSetTextHorizontalScaling(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    this.HandleSetTextLeading(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    this.HandleSetTextRendering(graphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    this.HandleSetTextRise(graphicsState, doubleOperands);
                }
            }

            this.previousOperator = op;
        }

        /// <summary>
        /// Handles a text showing operator with a single string operand.
        /// </summary>
        /// <param name="graphicsState">The current graphics state.</param>
        /// <param name="cw">The extraction context.</param>
        /// <param name="stringObject">The string to show.</param>
        /// <param name="op">The operator type.</param>
        /// <param name="mcid">The marked content identifier.</param>
        protected internal virtual void UnregisterPlugin(PdfGraphicsState graphicsState, DeploymentInvoker cw, PdfCosString stringObject, PdfContentStreamOperatorType op, int mcid)
        {
            byte[] contents = stringObject.BinaryValue;
            // Text is dropped silently when no font is set or its dictionary has no cached
            // decoder.
            if (graphicsState.FontDictionary != null)
            {
                if (cw.ResolveConnection.ContainsKey(graphicsState.FontDictionary))
                {
                    ControlType parseFunction = cw.ResolveConnection[graphicsState.FontDictionary];

                    if (cw.ResolveMenu.EnableExtendedInformation)
                    {
                        // IncreaseTreeNode decodes the bytes into glyphs, whose corners
                        // AllocateConnection fills below.
                        List<PdfTextGlyph> glyphs = parseFunction.IncreaseTreeNode(contents);

                        PdfMatrix textRenderingMatrix = new PdfMatrix(graphicsState.CTM);
                        textRenderingMatrix.Multiply(graphicsState.Tm);

                        double xScale;
                        double yScale;
                        textRenderingMatrix.GetScaleFactor(out xScale, out yScale);

                        PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                        fragment.FontSize = graphicsState.FontSize;
                        fragment.PostScriptFontName = graphicsState.FindPackage();
                        fragment.OrderServer = graphicsState.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = mcid;
                        this.parentVariable.Add(fragment);

                        this.PublishAddin(fragment, graphicsState);

                        if (cw.UpdatePath.ContainsKey(graphicsState.FontDictionary))
                        {
                            var fontMetrics = cw.UpdatePath[graphicsState.FontDictionary];

                            double spaceWidth = fontMetrics.SpaceWidth;
                            // Besides a zero SpaceWidth, invisible text (NoFillNoStrokeText) also
                            // uses 128 as the gap threshold, unlike the array branch in
                            // HandleOperator.
                            if ((spaceWidth == 0) || (graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText))
                            {
                                spaceWidth = 128;
                            }

                            fragment.OrderBuilder(graphicsState.FontSize * yScale, spaceWidth);

                            this.AllocateConnection(fragment, graphicsState,
                                fontMetrics, spaceWidth, cw.ResolveMenu);
                        }

                        if (cw.ResolveMenu.UseActualTextIfAvailable && this.actualText != null)
                        {
                            fragment.Text = this.actualText;
                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = this.actualText;
                            }

                            this.actualText = null;
                            return;
                        }
                    }
                    else
                    {
                        // A pending ActualText replaces the decoded string and is cleared, so it
                        // applies to this one show only.
                        if (cw.ResolveMenu.UseActualTextIfAvailable && this.actualText != null)
                        {
                            this.keywordsAvailable.Add(this.actualText);
                            this.actualText = null;
                            return;
                        }

                        string partialString = parseFunction.UnregisterConfig(contents);
                        this.keywordsAvailable.Add(partialString);
                    }
                }
            }
        }

        /// <summary>
        /// Extension point that receives each new fragment and the current state before layout; it
        /// does nothing here.
        /// </summary>
        protected virtual void PublishAddin(PdfTextFragment fragment, PdfGraphicsState graphicsState)
        {
        }

        /// <summary>
        /// Gives each glyph a baseline box (GlyphCorners) and a descent-to-ascent box
        /// (TypographicGlyphCorners) in glyph units. Both boxes are then mapped through CTM × Tlm
        /// shifted by TextRise, and Tlm is advanced by the run width. Next come optional filtering
        /// to a rectangle and building fragment.Text with spaces at wide gaps. Each glyph's
        /// incoming first-corner X is read as an offset subtracted from its pen position; the array
        /// branch stores its adjustments there.
        /// </summary>
        protected void AllocateConnection(PdfTextFragment fragment, PdfGraphicsState graphicsState, PdfFontMetrics metrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            fragment.FontMetrics = metrics;

            var glyphs = fragment.Glyphs;

            double width = 0;
            double previousSpacingSum = 0;
            double spacingSum = 0;

            // Ascent defaults to 750 units when the metric is 1 or less, then is kept between
            // CapHeight and twice CapHeight: ascent 1900 with CapHeight 700 exceeds 1400 and
            // becomes 840.
            double ascent = metrics.Ascent > 1 ? metrics.Ascent : 750;

            if (metrics.CapHeight > 0)
            {
                if (ascent < metrics.CapHeight)
                {
                    ascent = metrics.CapHeight;
                }

                if (ascent > 2 * metrics.CapHeight)
                {
                    ascent = metrics.CapHeight * 1.2;
                }
            }

            // Descent must be negative and not below -ascent; otherwise 15% of ascent under the
            // baseline is used, e.g. -120 for ascent 800.
            double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;

            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            // Glyph metrics are in thousandths of the font size, so size 12 gives 0.012 per unit.
            double fontSizeScale = graphicsState.FontSize / 1000;

            // Two entries per glyph: even index is the start position, odd is the advance, both in
            // glyph units; the run width, filtering and space detection read them.
            double[] widths = new double[glyphs.Count * 2];

            // Tlm is the base and is advanced at the end of this method, so the next fragment laid
            // out from the same line matrix starts after this one.
            PdfMatrix textTransform = new PdfMatrix(graphicsState.CTM);
            textTransform.Multiply(graphicsState.Tlm);
            textTransform.Translate(0, graphicsState.TextRise);

            // True selects the second layout branch below; the flag is also copied to the
            // fragment.
            bool interM = metrics.ResolveConnection;
            fragment.ResolveConnection = interM;

            double previousWidth = 0;

            // Character spacing is converted from text units to glyph units, e.g. 0.5 at size 10
            // gives 50; a zero font size leaves it 0 instead of dividing by zero.
            double charSpacing = 0;
            if (graphicsState.FontSize != 0)
            {
                charSpacing = graphicsState.CharacterSpacing * 1000 / graphicsState.FontSize;
            }

            for (int i = 0; i < glyphs.Count; i++)
            {
                var graphics = glyphs[i].GlyphCorners;
                var typographicGlyphCorners = glyphs[i].TypographicGlyphCorners;

                if (!interM)
                {
                    // The advance for the glyph's code comes from the metrics; a glyph with code
                    // 32 that decodes to a single space also gets word spacing in glyph units.
                    spacingSum = metrics.UpdatePath(glyphs[i].ToggleBuilder);

                    if (glyphs[i].ToggleBuilder == 32)
                    {
                        if (glyphs[i].Text == " ")
                        {
                            spacingSum += graphicsState.WordSpacing * 1000 / graphicsState.FontSize;
                        }
                    }

                    // Start is the pen position minus the incoming offset. Example at size 10,
                    // scaling 1: "Hi" with advances 722 and 278 gives starts 0 and 722, boxes
                    // 0–7.22 and 7.22–10.0, and a height of 7.5 with the default ascent.
                    widths[2 * i] = width - graphics[0].X;
                    widths[2 * i + 1] = spacingSum;

                    graphics[0].X = (width - graphics[0].X) * fontSizeScale * graphicsState.HorizontalScaling;
                    graphics[0].Y = 0;

                    graphics[1].X = graphics[0].X + spacingSum * fontSizeScale * graphicsState.HorizontalScaling; /* width */
                    graphics[1].Y = 0;

                    // Corners run counter-clockwise from bottom-left: 0 and 1 on the baseline, 2
                    // and 3 at ascent height.
                    graphics[2].X = graphics[1].X;
                    graphics[2].Y = ascent * fontSizeScale;

                    graphics[3].X = graphics[0].X;
                    graphics[3].Y = ascent * fontSizeScale;

                    // The typographic box shares the same X edges but spans descent to ascent.
                    typographicGlyphCorners[0].X = graphics[0].X;
                    typographicGlyphCorners[0].Y = descent * fontSizeScale;

                    typographicGlyphCorners[1].X = graphics[1].X;
                    typographicGlyphCorners[1].Y = descent * fontSizeScale;

                    typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
                    typographicGlyphCorners[2].Y = ascent * fontSizeScale;

                    typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
                    typographicGlyphCorners[3].Y = ascent * fontSizeScale;

                    // The pen moves by advance plus character spacing; the last glyph's spacing is
                    // not part of the run width computed after the loop.
                    width = width + spacingSum + charSpacing;
                }
                else
                {
                    // This branch reads three values per code from metrics.ChangeDrive: the box is
                    // centred on X = 0 with width 2 × item[1], height item[2], and placed along Y
                    // by the running previousSpacingSum.
                    double[] item = metrics.ChangeDrive(glyphs[i].ToggleBuilder);

                    spacingSum = item[1] * 2;

                    // With every start at 0, the later gap test is negative whenever advances and
                    // spaceWidth are positive, so no spaces are inserted in this branch.
                    widths[2 * i] = 0;
                    widths[2 * i + 1] = spacingSum;

                    // Here the incoming offset from corner 0 is subtracted from Y rather than X.
                    previousWidth = graphics[0].X;

                    graphics[0].X = -item[1] * fontSizeScale * graphicsState.HorizontalScaling;
                    graphics[0].Y = (-item[2] + previousSpacingSum - previousWidth) * fontSizeScale;

                    graphics[1].X = graphics[0].X + spacingSum * fontSizeScale * graphicsState.HorizontalScaling;
                    graphics[1].Y = graphics[0].Y;

                    graphics[2].X = graphics[1].X;
                    graphics[2].Y = graphics[1].Y + item[2] * fontSizeScale;

                    graphics[3].X = graphics[0].X;
                    graphics[3].Y = graphics[0].Y + item[2] * fontSizeScale;

                    typographicGlyphCorners[0].X = graphics[0].X;
                    typographicGlyphCorners[0].Y = graphics[0].Y + (item[0] + item[2]) * fontSizeScale;

                    typographicGlyphCorners[1].X = graphics[1].X;
                    typographicGlyphCorners[1].Y = graphics[0].Y + (item[0] + item[2]) * fontSizeScale;

                    typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
                    typographicGlyphCorners[2].Y = graphics[2].Y;

                    typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
                    typographicGlyphCorners[3].Y = graphics[3].Y;

                    // The running Y offset grows by item[0], or by -item[2] when item[0] is 0,
                    // plus character spacing.
                    double wy = item[0];
                    if (wy == 0)
                    {
                        wy = -item[2];
                    }

                    previousSpacingSum = previousSpacingSum + wy + charSpacing;
                }

                // Both boxes are mapped through textTransform only after all glyph-unit math is
                // done.
                textTransform.TransformPoints(graphics);
                textTransform.TransformPoints(typographicGlyphCorners);
            }
            double width2 = 0;
            if (glyphs.Count > 0)
            {
                // Run width is the last start plus the last advance: "Hi" above gives 722 + 278 =
                // 1000, moving Tlm 10 units at size 10. With no glyphs Tlm stays put.
                width2 = widths[widths.Length - 2] + widths[widths.Length - 1];
            }

            // Tlm moves before filtering, so glyphs cut away by the rectangle still advance the
            // position.
            graphicsState.Tlm.Translate(width2 * fontSizeScale * graphicsState.HorizontalScaling, 0);

            if (extractionContext != null)
            {
                if (extractionContext.DeleteNetwork != null)
                {
                    // Filtering returns widths for kept glyphs only, rebased so the first kept
                    // glyph starts at 0; space detection below works on that result.
                    widths = this.FilterGlyphsInArea(glyphs, extractionContext.DeleteNetwork, extractionContext.IncludePartialMatches, widths);
                }
            }

            StringBuilder str = new StringBuilder();

            List<int> spaces = new List<int>();

            int j;

            // A space goes in where the gap from the previous glyph's end to this glyph's start is
            // at least spaceWidth and neither glyph is already a space. Example: spaceWidth 250, A
            // at 0 with advance 500, B at 900: the gap of 400 adds a space.
            for (j = 0; j < widths.Length; j += 2)
            {
                if (j != 0)
                {
                    if ((widths[j] - (widths[j - 2] + widths[j - 1])) >= spaceWidth)
                    {
                        if (glyphs[j / 2].Text != " ")
                        {
                            if (glyphs[(j - 2) / 2].Text != " ")
                            {
                                str.Append(" ");
                                spaces.Add(j / 2);
                            }
                        }
                    }
                }
                str.Append(glyphs[j / 2].Text);
            }

            // Each insertion shifts later positions by one, hence spaces[i] + i: spaces before
            // glyphs 2 and 5 go in at 2 and 6.
            for (int i = 0; i < spaces.Count; i++)
            {
                this.InsertSpaceGlyph(glyphs, spaces[i] + i);
            }

            // This text may still be replaced by ActualText in the callers.
            fragment.Text = str.ToString();
        }

        /// <summary>
        /// Builds a space glyph flagged InsertNetwork with code 0, whose boxes fill the gap from
        /// the previous glyph's right edge (corners 1, 2) to the next glyph's left edge (corners 0,
        /// 3). Position 0 instead stretches from X = 0 to the first glyph's left edge. The glyph is
        /// then handed to glyphs.FormatTemplate at pos. AllocateConnection only passes positions of
        /// 1 or more.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int pos)
        {
            PdfTextGlyph spaceGlyph = new PdfTextGlyph();
            spaceGlyph.InsertNetwork = true;
            spaceGlyph.Text = " ";
            spaceGlyph.ToggleBuilder = 0;
            spaceGlyph.SearchDeployment = 1;
            spaceGlyph.GlyphCorners = new PdfPoint[]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
            };

            if (pos == 0)
            {
                spaceGlyph.GlyphCorners[0].X = 0;
                spaceGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                spaceGlyph.GlyphCorners[3].X = 0;
                spaceGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

                spaceGlyph.TypographicGlyphCorners[0].X = 0;
                spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                spaceGlyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                spaceGlyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                spaceGlyph.TypographicGlyphCorners[3].X = 0;
                spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                spaceGlyph.GlyphCorners[0].X = glyphs[pos - 1].GlyphCorners[1].X;
                spaceGlyph.GlyphCorners[0].Y = glyphs[pos - 1].GlyphCorners[1].Y;
                spaceGlyph.GlyphCorners[1].X = glyphs[pos].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = glyphs[pos].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[2].X = glyphs[pos].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = glyphs[pos].GlyphCorners[3].Y;
                spaceGlyph.GlyphCorners[3].X = glyphs[pos - 1].GlyphCorners[2].X;
                spaceGlyph.GlyphCorners[3].Y = glyphs[pos - 1].GlyphCorners[2].Y;

                spaceGlyph.TypographicGlyphCorners[0].X = glyphs[pos - 1].TypographicGlyphCorners[1].X;
                spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[pos - 1].TypographicGlyphCorners[1].Y;
                spaceGlyph.TypographicGlyphCorners[1].X = glyphs[pos].TypographicGlyphCorners[0].X;
                spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[pos].TypographicGlyphCorners[0].Y;
                spaceGlyph.TypographicGlyphCorners[2].X = glyphs[pos].TypographicGlyphCorners[3].X;
                spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[pos].TypographicGlyphCorners[3].Y;
                spaceGlyph.TypographicGlyphCorners[3].X = glyphs[pos - 1].TypographicGlyphCorners[2].X;
                spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[pos - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.FormatTemplate(pos, spaceGlyph);
        }

        /// <summary>
        /// A glyph is kept when all four GlyphCorners lie in s, or, with partMatchingAllowed, when
        /// any one does (the corner loop stops at the first hit). Other glyphs go to
        /// glyphs.AttachToolbar by index, and their width pair is dropped.
        /// </summary>
        private double[] FilterGlyphsInArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle s, bool partMatchingAllowed, double[] widths)
        {
            int i, j;

            int matchesCount = 0;

            List<double> newWidths = new List<double>(widths.Length);

            // Walking from the last glyph and inserting kept pairs at the front leaves newWidths
            // in the original glyph order.
            for (i = glyphs.Count - 1; i >= 0; i--)
            {
                matchesCount = 0;
                for (j = 0; j < glyphs[i].GlyphCorners.Length; j++)
                {
                    if (s.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
                    {
                        matchesCount++;
                        if (partMatchingAllowed)
                        {
                            break;
                        }
                    }
                }

                if (matchesCount == 4 || (matchesCount > 0 & partMatchingAllowed))
                {
                    newWidths.Insert(0, widths[2 * i]);
                    newWidths.Insert(1, widths[2 * i + 1]);
                }
                else
                {
                    glyphs.AttachToolbar(i);
                }
            }

            widths = newWidths.ToArray();

            // Starts are rebased to the first kept glyph: starts 0, 722, 1000 with the first glyph
            // dropped become 0 and 278.
            if (widths.Length > 0)
            {
                double width = widths[0];
                for (i = 0; i < widths.Length; i += 2)
                {
                    widths[i] = widths[i] - width;
                }
            }

            return widths;
        }
    }
}
