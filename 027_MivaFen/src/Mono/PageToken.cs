/*
 * Walks the operators of a PDF content stream, tracks graphics, text and marked-content state, and
 * turns each text-showing operator into extracted text. HandleOperator handles one operator per
 * call. Font selection caches a glyph mapper and, in extended mode, font metrics in the shared
 * TeltanexSettings context. The show-text operators then go through ListBitmap or the inline TJ
 * handling. With settings.InsertStore.EnableExtendedInformation set, output is PdfTextFragment
 * objects whose corners, gap text and text-line-matrix advance are built by CheckToolbox;
 * otherwise decoded strings go to a line list. Form XObjects are parsed by a nested
 * VectorSerializer whose results are merged back, and marked-content operators decide the MCID
 * each fragment carries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Content;




namespace MivaFen.Mono
{
    /// <summary>
    /// Represents PDF content stream parser that is used to extract text from PDF page.
    /// </summary>
    internal class PageToken : PdfContentParser
    {


        #region Private Fields

        /// <summary>
        /// Fragments produced when extended information is enabled, in content-stream order,
        /// including those merged from nested forms; exposed as UncheckSymbol.
        /// </summary>
        protected List<PdfTextFragment> userDataID;
        /// <summary>
        /// Decoded text, one entry per text-showing operator, filled only when extended information
        /// is off; exposed as BuildPartition.
        /// </summary>
        protected List<string> lineCollection;
        /// <summary>
        /// ActualText taken from the latest span BDC; the next text-showing operator uses it in
        /// place of decoded text and sets it back to null, so it applies once.
        /// </summary>
        private string actualText;
        private PdfContentStreamOperatorType lastOperator;
        /// <summary>
        /// MCID stamped on new fragments; -1 means none is active.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Nesting count of marked-content sections opened while an MCID is active; when an EMC
        /// brings it to zero the MCID is cleared.
        /// </summary>
        private int markedContentDepth;
        #endregion // Private Fields.

        #region Constructors
        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="contentData">PDF content stream data.</param>
        public PageToken(byte[] contentData)

        : base(null, contentData)
        {
            this.userDataID = new List<PdfTextFragment>();
            this.lineCollection = new List<string>();
            this.lastOperator = PdfContentStreamOperatorType.Stroke;
            // Starts with no active MCID; the nested-content constructor inherits one instead.
            this.markedContentId = -1;
            this.markedContentDepth = 0;
        }

        /// <summary>
        /// Used for nested content such as forms: takes the caller's graphics state and current
        /// MCID so text inside keeps the enclosing marked-content id.
        /// </summary>
        internal PageToken(PdfContentStreamContainer container, PdfGraphicsState state, int markedContentId, byte[] contentData)
        : base(container, state, contentData)
        {
            this.userDataID = new List<PdfTextFragment>();
            this.lineCollection = new List<string>();
            this.lastOperator = PdfContentStreamOperatorType.Stroke;
            this.markedContentId = markedContentId;
            // Depth starts at zero even with an inherited MCID, so an EMC at this level while
            // depth is zero clears it.
            this.markedContentDepth = 0;
        }

        #endregion // Constructors

        #region Internal Properties & Methods
        /// <summary>
        /// Gets list of text fragments.
        /// </summary>

        internal List<PdfTextFragment> UncheckSymbol
        {
            get
            {
                // Returns the field itself, so callers adding or removing items change this
                // parser's results; HandleOperator reads a nested parser's fragments this way.
                return this.userDataID;
            }
        }

        internal List<string> BuildPartition
        {
            get
            {
                // Also the live list; form handling appends a nested parser's lines into this
                // parser's list with AddRange.
                return this.lineCollection;
            }
        }

        internal void ClearDatabase(int mcid)
        {
            // Replaces the active MCID directly without touching markedContentDepth.
            this.markedContentId = mcid;
        }
        internal void DisconnectBitmap(PdfContentStreamContainer container)
        {
            // Fragments created after this call are constructed with the given container.
            this.contentStreamContainer = container;
        }
        #endregion // Internal Properties & Methods.


        #region Public Members
        /// <summary>
        /// Handles operator.
        /// </summary>
        /// <param name="op">Operator to handle.</param>
        /// <param name="doubleOperands">Array of double operands.</param>
        /// <param name="objectOperands">List of object operands.</param>
        /// <param name="ancestors">Ancestors.</param>

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators failing the base-class check are dropped before any state changes, and
            // lastOperator is not updated for them.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // The context is expected to be a TeltanexSettings; its AttachDialog holds the
            // resource dictionary in scope, and its caches are shared with nested form parsers.
            TeltanexSettings settings = this.context as TeltanexSettings;
            // Top of the graphics state stack; most branches below change this object in place.
            PdfGraphicsState state = graphicsState.Peek();

            // Graphics state operators.

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a new state initialised from the current one, so later changes can be
                // dropped again by Q.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped here, so an unbalanced Q leaves the base state
                // in place and Peek keeps returning a state.
                if (graphicsState.Count > 1)
                {
                    this.graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images go to the base class with a container around the current resource
                // dictionary; no text is collected from them here.
                HandleInlineImage(new PdfContentStreamContainer(settings.AttachDialog as PdfCosDictionaryContainer), null, false, null);
            }



            // Form XObject



            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                settings = this.context as TeltanexSettings;
                // Get resource dictionary.
                PdfCosDictionary resources = settings.AttachDialog;
                // The first operand names the XObject; ExitDockingPane resolves it against the
                // current resources, and anything that is not a stream is skipped.
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = PdfContentStreamContainer.ExitDockingPane(resources, PdfNames.XObject, name) as PdfCosStream;
                if (xobject != null)
                {
                    // extracts from form xobject only.
                    if (xobject.SortActivator(BookmarkList.ProcessBookmark(439), "") == BookmarkList.ProcessBookmark(14729))
                    {
                        // ancestors holds the forms on the current nesting chain; a form already
                        // on it would draw itself again, so the operator is abandoned to stop
                        // endless recursion, also skipping the lastOperator update.
                        if (ancestors.Contains(xobject))
                        {
                            return;

                        }


                        // Marked as on the chain before parsing and taken off again once its
                        // results are merged.
                        ancestors.Add(xobject);

                        // If form has a matrix.
                        PdfCosArray matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;

                        if (matrixArray != null)
                        {
                            // The form Matrix is multiplied into the CTM of the state returned by
                            // PdfGraphicsState.Create, and the nested parser starts from that
                            // state; without a Matrix the current state is passed as is.
                            PdfMatrix matrix = new PdfMatrix(matrixArray.FreeResource());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }

                        // The nested parser gets the form as its container, the current MCID so
                        // form text inherits the enclosing marked content, and this parser's
                        // workBuffer.
                        VectorSerializer formParser = new VectorSerializer(new PdfFormXObject(xobject), state, this.markedContentId, this.workBuffer);

                        // For the nested parse the form becomes the resource dictionary in scope,
                        // with Parent pointing at the outer resources; both are reset right after
                        // ParseContent returns.
                        xobject[PdfNames.Parent] = resources;
                        settings.AttachDialog = xobject;

                        // Parse the form.
                        formParser.Context = settings;
                        // Runs synchronously with the same settings object and ancestors set, so
                        // mappers and metrics cached inside the form stay visible to this parser.
                        formParser.ParseContent(xobject.DecodedStream, true, true, ancestors);

                        // Reset parent.
                        xobject[PdfNames.Parent] = null;

                        // Restore parent.
                        settings.AttachDialog = resources;

                        if (settings.InsertStore.EnableExtendedInformation)
                        {
                            // Extended mode collects the nested fragments and plain mode its
                            // lines, matching how this parser stores its own output.
                            for (int j = 0; j < formParser.UncheckSymbol.Count; j++)
                            {
                           
                                userDataID.Add(formParser.UncheckSymbol[j]);
                            }
                        }
                        else
                        {
                            lineCollection.AddRange(formParser.BuildPartition);
                        }

                      




                        // Once off the chain, the same form may be drawn again at this level
                        // without counting as recursion.
                        ancestors.Remove(xobject);
                    }
                }
            }

            // Text
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {

                settings = this.context as TeltanexSettings;
                // Tf operands: the font name is the first object operand and the size the second
                // double.
                state.FontSize = doubleOperands[1];

                PdfCosName fontName = objectOperands[0] as PdfCosName;
                // A non-name operand gives an empty FontDictionaryID and a null name for the
                // lookup below.
                state.FontDictionaryID = fontName != null ? fontName.Value : "";


                // We need to find font dictionary from resource for bitmap to glyph mapping.
                state.FontDictionary = PdfContentStreamContainer.ExitDockingPane(settings.AttachDialog, PdfNames.Font, fontName) as PdfCosDictionary;

                // If the font can't be resolved, a Type1 dictionary with WinAnsiEncoding and a
                // fixed BaseFont is built, so the mapper and metrics below always have a
                // dictionary to key on.
                if (state.FontDictionary == null)
                {
                    state.FontDictionary = new PdfCosDictionaryContainer();
                    state.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    state.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    state.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    state.FontDictionary[PdfNames.BaseFont] = new PdfCosName(BookmarkList.ProcessBookmark(24396));
                }

                // Mappers are cached per font dictionary in settings.SplitLine, so each dictionary
                // gets one BookmarkSettings shared by later text operators and nested forms using
                // these settings.
                if (!settings.SplitLine.ContainsKey(state.FontDictionary))
                {
                    settings.SplitLine[state.FontDictionary] = new BookmarkSettings(state.FontDictionary, settings.BatchBuildTemplate);
                }

                if (settings.InsertStore.EnableExtendedInformation)
                {
                    // Metrics are computed only in extended mode and cached only when non-null;
                    // without a cached entry, ListBitmap and the TJ branch still create fragments
                    // but skip CheckToolbox.
                    if (!settings.CloneAspect.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.InsertStore(state.FontDictionary, settings.SplitLine[state.FontDictionary].ProcessBookmark);
                        if (fontMetrics != null)
                        {
                            settings.CloneAspect[state.FontDictionary] = fontMetrics;
                        }
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            { // Show text.
                PdfCosString text = objectOperands[0] as PdfCosString;
                // Tj: the string is shown with the current MCID; ListBitmap handles both output
                // modes.
                this.ListBitmap(state, this.context as TeltanexSettings, text, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            { // Move next line and show text.
                // The ' operator moves to the next line before showing, even in plain mode where
                // other positioning operators are ignored.
                this.HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                this.ListBitmap(state, this.context as TeltanexSettings, text, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            { // Move to next line and show text.
                // The " operator sets word spacing and character spacing from its two numbers
                // before the line move and show.
                state.WordSpacing = doubleOperands[0];
                state.CharacterSpacing = doubleOperands[1];
                this.HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                this.ListBitmap(state, this.context as TeltanexSettings, text, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            { // Show text array.
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;

                settings = this.context as TeltanexSettings;

                // Nothing is emitted for TJ without a current font or without a mapper cached for
                // it in settings.SplitLine.
                if (state.FontDictionary != null)
                {
                    if (settings.SplitLine.ContainsKey(state.FontDictionary))
                    {
                        BookmarkSettings mapper = settings.SplitLine[state.FontDictionary];



                        if (settings.InsertStore.EnableExtendedInformation)
                        {
                            // glyphLocation sums every number seen so far in the array; adjustment
                            // holds only the numbers after the latest string, as each string
                            // resets it.
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                            double glyphLocation = 0; // Current glyph location.
                            double adjustment = 0; // Current text adjustment.

                            // Iterate array.
                            for (int j = 0; j < textArray.Length; j++)
                            {
                                // Check is string.
                                PdfCosString item = textArray[j] as PdfCosString;
                                if (item != null)
                                {
                                    // SplitImage maps the string's bytes to glyphs through the
                                    // font's mapper.
                                    List<PdfTextGlyph> itemGlyphs = mapper.SplitImage(item.BinaryValue);

                                    // Fix text bounds.
                                    for (int index = 0; index < itemGlyphs.Count; index++)
                                    {
                                        // Every glyph of this string gets the same X, the
                                        // cumulative number total before it: in [(A) -200 (B)] the
                                        // glyphs of B get X = -200.
                                        itemGlyphs[index].GlyphCorners[0].X = glyphLocation;
                                    }

                                    adjustment = 0;

                                    // Add glyphs.
                                    glyphs.AddRange(itemGlyphs);
                                }
                                else
                                {
                                    // Check is adjustment.
                                    PdfCosNumber number = textArray[j] as PdfCosNumber;
                                    if (number != null)
                                    {
                                        glyphLocation += number.Value;
                                        adjustment += number.Value;
                                    }
                                }
                            }

                            double scaleX, scaleY;

                            // Scale factors of CTM combined with Tm; only scaleY is used, giving
                            // RemoveDatabase the font size scaled vertically, e.g. FontSize 10
                            // with a vertical scale of 2 passes 20.
                            PdfMatrix textMatrix = new PdfMatrix(state.CTM);
                            textMatrix.Multiply(state.Tm);
                            textMatrix.GetScaleFactor(out scaleX, out scaleY);


                            // One fragment covers the whole TJ array and carries the current MCID;
                            // it joins the results before its corners and text are filled in.
                            PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                            fragment.FontSize = state.FontSize;
                            fragment.PostScriptFontName = state.SplitQueue();
                            fragment.AttachDialog = state.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = this.markedContentId;
                            userDataID.Add(fragment);


                            // Extension point called before CheckToolbox runs.
                            this.SelectPage(fragment, state);

                            if (settings.CloneAspect.ContainsKey(state.FontDictionary))
                            {
                                PdfFontMetrics metrics = settings.CloneAspect[state.FontDictionary];

                                double spaceWidth = metrics.SpaceWidth;


                                // A zero space width falls back to 128 glyph-space units (1000 per
                                // font size), the gap CheckToolbox then treats as a word break.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }

                                // CheckToolbox builds the corners, advances Tlm by the shown width
                                // and composes fragment.Text.
                                fragment.RemoveDatabase(state.FontSize * scaleY, spaceWidth);
                                CheckToolbox(fragment, state, metrics, spaceWidth, settings.InsertStore);
                            }

                            // Move glyph location back.
                            if (adjustment != 0)
                            {
                                // Trailing numbers move Tlm by -adjustment * FontSize / 1000:
                                // [(AB) -250] at FontSize 10 translates x by 2.5.
                                state.Tlm.Translate(-adjustment * state.FontSize / 1000, 0);
                            }

                            // Apply actual text.
                            if (settings.InsertStore.UseActualTextIfAvailable && this.actualText != null)
                            {
                                // ActualText replaces the text CheckToolbox composed, then is
                                // consumed.
                                fragment.Text = this.actualText;

                                // Have to apply for single glyph to make copy/ paste work in some cases.
                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = this.actualText;
                                }

                                this.actualText = null;
                            }
                        }
                        else
                        {
                            // Plain mode: pending ActualText stands in for the whole array's
                            // decoded text.
                            if (settings.InsertStore.UseActualTextIfAvailable && this.actualText != null)
                            {
                                this.lineCollection.Add(this.actualText);
                                this.actualText = null;
                            }
                            else
                            {
                                // Only strings are decoded and joined; numbers add nothing, so
                                // plain mode inserts no gap text for large adjustments.
                                StringBuilder builder = new StringBuilder();
                                for (int j = 0; j < textArray.Length; j++)
                                {
                                    // Check is string.
                                    PdfCosString item = textArray[j] as PdfCosString;
                                    if (item != null)
                                    {
                                        string decoded = mapper.PublishTeltanex(item.BinaryValue);
                                        builder.Append(decoded);
                                    }
                                }

                                this.lineCollection.Add(builder.ToString());
                            }
                        }
                    }
                }





            }







            // Marked Content.

            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // BDC: isSpan is true when the tag equals the name from
                // BookmarkList.ProcessBookmark(81573); only then is ActualText read.
                bool isSpan = false;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isSpan = tag.Value == BookmarkList.ProcessBookmark(81573);
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // An MCID is taken only when none is active, so an outer section's id wins
                        // over ids of sections nested inside it.
                        int mcid = properties.ExtractToolbox(PdfNames.MCID, -1);
                        if (mcid != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = mcid;
                        }

                        if (isSpan)
                        {
                            // Read only from an inline property dictionary; a property list given
                            // by name is not a PdfCosDictionary, so it yields nothing.
                            this.actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Depth counts only while an MCID is active. Trace: BDC with MCID 5 gives id 5 and
                // depth 1, BMC depth 2, EMC depth 1, EMC depth 0 and id -1.
                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC never starts tracking on its own; it only deepens a tracked section so the
                // matching EMC doesn't close it early.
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

                // Also runs when depth was already zero, so an EMC outside any tracked section
                // clears the id, including one inherited through the constructor.
                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }
            }

            // Text object.
            else if (settings.InsertStore.EnableExtendedInformation)
            {
                // Text positioning and text state operators are tracked only in extended mode,
                // where glyph positions are used; in plain mode they are ignored here.
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                { // Concatenate matrix.
                    this.HandleConcatenateMatrix(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                { // Start text object
                    this.HandleBeginText(state);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                { // Set text matrix and text line matrix.
                    this.HandleSetTextMatrix(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                { // Move text position.
                    this.HandleMoveTextPosition(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                { // Move text position and set leading.
                    this.HandleMoveTextPositionSetLeading(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                { // Move to start of next text line.
                    this.HandleMoveStartNextTextLine(state);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                { // Set character spacing.
                    this.HandleSetCharacterSpacing(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                { // Set word spacing.
                    this.HandleSetWordSpacing(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                { // Set horizontal scaling.
                    this.HandleSetTextHorizontalScaling(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                { // Set text leading.
                    this.HandleSetTextLeading(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                { // Set text rendering mode.
                    this.HandleSetTextRendering(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                { // Set text rise.
                    this.HandleSetTextRise(state, doubleOperands);
                }
            }

            // Recorded after each handled operator, except those rejected up front or cut short by
            // the form recursion check.
            this.lastOperator = op;
        }

        #endregion // Public Members

        #region Bitmap

        /// <summary>
        /// Handles one string operand for Tj, ' and ". In extended mode it builds one fragment from
        /// the string's glyphs and lays it out with CheckToolbox; otherwise it adds one line from
        /// pending ActualText or the decoded bytes. Nothing is produced without a current font or a
        /// mapper cached for it. Callers pass the current markedContentId as mcid.
        /// </summary>
        protected internal virtual void ListBitmap(PdfGraphicsState state, TeltanexSettings settings, PdfCosString text, PdfContentStreamOperatorType op, int mcid)
        {
            byte[] data = text.BinaryValue;

            if (state.FontDictionary != null)
            {
                if (settings.SplitLine.ContainsKey(state.FontDictionary))
                {
                    BookmarkSettings mapper = settings.SplitLine[state.FontDictionary];

                    if (settings.InsertStore.EnableExtendedInformation)
                    {
                        // Bitmap to glyph.
                        List<PdfTextGlyph> glyphs = mapper.SplitImage(data);




                        // Scale of CTM times Tm; only scaleY is used below.
                        PdfMatrix textMatrix = new PdfMatrix(state.CTM);
                        textMatrix.Multiply(state.Tm);

                        double scaleX, scaleY;

                        textMatrix.GetScaleFactor(out scaleX, out scaleY);


                        // Added to the results before layout; without cached metrics it keeps the
                        // mapped glyphs as they are, since CheckToolbox isn't called.
                        PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                        fragment.FontSize = state.FontSize;
                        fragment.PostScriptFontName = state.SplitQueue();
                        fragment.AttachDialog = state.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = mcid;
                        userDataID.Add(fragment);


                        this.SelectPage(fragment, state);

                        if (settings.CloneAspect.ContainsKey(state.FontDictionary))
                        {
                            PdfFontMetrics metrics = settings.CloneAspect[state.FontDictionary];

                            double spaceWidth = metrics.SpaceWidth;

                            // Invisible text (render mode neither fill nor stroke) also uses 128
                            // instead of the font's space width; the TJ branch in HandleOperator
                            // has no such case.
                            if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }


                            fragment.RemoveDatabase(state.FontSize * scaleY, spaceWidth);
                            this.CheckToolbox(fragment, state, metrics, spaceWidth, settings.InsertStore);
                        }

                        // Apply actual text.
                        if (settings.InsertStore.UseActualTextIfAvailable && this.actualText != null)
                        {
                            fragment.Text = this.actualText;

                            // Have to apply for single glyph to make copy/ paste work in some cases.
                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = this.actualText;
                            }

                            // Consumed so it applies only to the first string shown after the span
                            // BDC.
                            this.actualText = null;
                        }
                    }
                    else
                    {
                        if (settings.InsertStore.UseActualTextIfAvailable && this.actualText != null)
                        {
                            this.lineCollection.Add(this.actualText);
                            this.actualText = null;
                        }
                        else
                        {
                            // PublishTeltanex decodes the bytes through the font mapper; the
                            // result is added as is, one entry per operator.
                            string decoded = mapper.PublishTeltanex(data);
                            this.lineCollection.Add(decoded);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called on each new fragment after it joins the results and before CheckToolbox; the body
        /// is empty, so any extra data comes from overrides.
        /// </summary>
        protected virtual void SelectPage(PdfTextFragment fragment, PdfGraphicsState state)
        {
            // Overwrite if extended information requested.
        }


        /// <summary>
        /// Lays out a fragment's glyphs: computes bitmap and typographic corners in text space,
        /// maps them through CTM, Tlm and text rise, advances Tlm by the shown width, optionally
        /// drops glyphs outside a selection rectangle, then composes fragment.Text with gap text
        /// where two glyphs are at least spaceWidth apart. Widths stay in glyph-space units until
        /// multiplied by scale.
        /// </summary>
        protected void CheckToolbox(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            fragment.FontMetrics = metrics;

            // Build bitmap corners.
            PdfTextGlyphCollection glyphs = fragment.Glyphs;


            double x = 0; // Current glyph location.
            double y = 0; // Current vertical location. 
            double lineOffset; // Offset from beginning of previous line.
            double glyphWidth = 0; // Current glyph width in text space units.

            // Get default ascent and descent.
            double ascent = metrics.Ascent > 1 ? metrics.Ascent : 750;
            // Ascent defaults to 750 when the metric is 1 or less, then is clamped against a
            // positive cap height: raised to it if smaller, cut to 1.2 times it if more than
            // double. Ascent 900 with CapHeight 400 exceeds 800, so it becomes 480.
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

            // A non-negative Descent, or one deeper than the ascent, becomes 15 percent of the
            // ascent below the baseline: with ascent 480 that is -72.
            double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            // Glyph-space to text-space factor; FontSize 12 gives 0.012.
            double scale = state.FontSize / 1000;
            // Two entries per glyph, start and advance width in glyph-space units, used for the
            // Tlm advance, filtering and gap detection.
            double[] positions = new double[glyphs.Count * 2];
            // Built from Tlm rather than Tm, with text rise as a vertical shift, so corners land
            // where the current line's glyphs are drawn.
            PdfMatrix matrix = new PdfMatrix(state.CTM);
            matrix.Multiply(state.Tlm);
            matrix.Translate(0, state.TextRise);

            // Split line.
            bool vertical = metrics.SplitLine;
            // The direction comes from metrics.SplitLine and is copied to the fragment; it picks
            // which branch below lays out each glyph.
            fragment.SplitLine = vertical;
            // previousOffset keeps a vertical glyph's first-corner wrapper before it is
            // overwritten. charSpacing below converts Tc to glyph-space units and is 0 when
            // FontSize is 0: Tc 1 at FontSize 12 gives about 83.3 per glyph.
            double previousOffset = 0; // Previous y.

            // Convert character spacing to PDF units.
            // Character spacing may be equal to zero to write small glyphs.           
            double charSpacing = state.FontSize != 0 ? state.CharacterSpacing * 1000 / state.FontSize : 0;

            // Traverse glyphs and set glyph corners.
            for (int index = 0; index < glyphs.Count; index++)
            {
                PdfPoint[] corners = glyphs[index].GlyphCorners;
                PdfPoint[] typoCorners = glyphs[index].TypographicGlyphCorners;

                // Horizontal: glyphs sit side by side on the baseline, x advancing by width plus
                // charSpacing.
                if (!vertical)
                {
                    // Get width from font.
                    glyphWidth = metrics.CloneAspect(glyphs[index].SearchToolbox);

                    // Adjust space glyphs positions as at some times space is not embedded.
                    if (glyphs[index].SearchToolbox == 32)
                    {                    
                        // Code 32 glyphs whose text equals the BookmarkList.ProcessBookmark(18831)
                        // string get Tw added in glyph-space units: Tw 2 at FontSize 10 adds 200.
                        if (glyphs[index].Text == BookmarkList.ProcessBookmark(18831))
                        {
                            glyphWidth += state.WordSpacing * 1000 / state.FontSize;
                        }
                    }


                    // Build text space coordinates.
                    positions[2 * index] = x - corners[0].wrapper;
                    // The start stored above is x minus the value already in the first corner's
                    // wrapper, so a value placed there before layout shifts both the recorded
                    // start and the box.
                    positions[2 * index + 1] = glyphWidth;


                    // Build user space coordinates guided by:
                    // 1. PDF Reference 1.7 5.3.3 Text space details.
                    // 2. Experiments with various PDF files.

                    // We do not use descent and ascent here. Clients may add descent/ ascent if they need.
                    // Note that bitmap to glyph mapping is not perfect for some fonts, descent is absolute considering composite fonts.


                    // Build bitmap rectangle.                       
                    corners[0].wrapper = (x - corners[0].wrapper) * scale * state.HorizontalScaling;
                    // Bitmap box: bottom edge on the baseline (pathEnabled 0), top at ascent,
                    // width glyphWidth, all scaled by FontSize/1000 and horizontally by
                    // HorizontalScaling.
                    corners[0].pathEnabled = 0;
                    corners[1].wrapper = corners[0].wrapper + glyphWidth * scale * state.HorizontalScaling;
                    corners[1].pathEnabled = 0;
                    corners[2].wrapper = corners[1].wrapper;
                    corners[2].pathEnabled = ascent * scale;
                    corners[3].wrapper = corners[0].wrapper;
                    corners[3].pathEnabled = ascent * scale;


                    // Build typographic glyph as in text space.
                    // Note that bitmap to glyph search may use typographic coordinates.
                    typoCorners[0].wrapper = corners[0].wrapper;
                    // The typographic box shares the bitmap box's x range but spans descent to
                    // ascent, e.g. -72*0.012 to 480*0.012 with the values above.
                    typoCorners[0].pathEnabled = descent * scale;
                    typoCorners[1].wrapper = corners[1].wrapper;
                    typoCorners[1].pathEnabled = descent * scale;
                    typoCorners[2].wrapper = typoCorners[1].wrapper;
                    typoCorners[2].pathEnabled = ascent * scale;
                    typoCorners[3].wrapper = typoCorners[0].wrapper;
                    typoCorners[3].pathEnabled = ascent * scale;

                    // Move right.
                    x += glyphWidth + charSpacing;
                }
                else
                {
                    // Get metrics.
                    double[] verticalMetrics = metrics.BatchBuildTemplate(glyphs[index].SearchToolbox);

                    // Vertical: verticalMetrics[1] is used as half the width, so the box runs from
                    // -[1] to +[1] around the origin.
                    glyphWidth = verticalMetrics[1] * 2;

                    // Build text space coordinates.
                    positions[2 * index] = 0;
                    positions[2 * index + 1] = glyphWidth;

                    // Saved before corners[0] is overwritten; it offsets this glyph's vertical
                    // start.
                    previousOffset = corners[0].wrapper;


                    // Build bitmap rectangle. Assuming height is the same for all glyphs.
                    corners[0].wrapper = -verticalMetrics[1] * scale * state.HorizontalScaling;
                    // Assuming width is equal to height. Glyphs for most baidu languages are sizeless. 
                    // Arabic and Urdu fonts have different sizes but Mivoza does not extract words in reading order so it is better to assume sizeless.
                    corners[0].pathEnabled = (-verticalMetrics[2] + y - previousOffset) * scale;
                    corners[1].wrapper = corners[0].wrapper + glyphWidth * scale * state.HorizontalScaling;
                    corners[1].pathEnabled = corners[0].pathEnabled;
                    corners[2].wrapper = corners[1].wrapper;
                    // Box height is verticalMetrics[2] above the bottom edge.
                    corners[2].pathEnabled = +corners[1].pathEnabled + verticalMetrics[2] * scale;
                    corners[3].wrapper = corners[0].wrapper;
                    corners[3].pathEnabled = +corners[0].pathEnabled + verticalMetrics[2] * scale;

                    // Build typographic glyph as in text space.
                    typoCorners[0].wrapper = corners[0].wrapper;
                    // The typographic bottom is moved from the bitmap bottom by verticalMetrics[0]
                    // plus [2]; its top edge matches the bitmap box.
                    typoCorners[0].pathEnabled = corners[0].pathEnabled + (verticalMetrics[0] + verticalMetrics[2]/*descent*/) * scale;
                    typoCorners[1].wrapper = corners[1].wrapper;
                    typoCorners[1].pathEnabled = corners[0].pathEnabled + (verticalMetrics[0] + verticalMetrics[2]/*descent*/) * scale;
                    typoCorners[2].wrapper = typoCorners[1].wrapper;
                    typoCorners[2].pathEnabled = corners[2].pathEnabled;
                    typoCorners[3].wrapper = typoCorners[0].wrapper;
                    typoCorners[3].pathEnabled = corners[3].pathEnabled;

                    // Move down. Assuming height is the same for all glyphs.
                    lineOffset = verticalMetrics[0];
                    // The vertical advance is verticalMetrics[0], or minus verticalMetrics[2] when
                    // that is zero; y sums it plus charSpacing.
                    if (lineOffset == 0)
                    {
                        lineOffset = -verticalMetrics[2];
                    }

                    y += lineOffset + charSpacing;
                }

                // Transform glyphs.
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typoCorners);
            }


            double totalWidth = 0;
            // Total width is the last glyph's start plus advance, taken before any filtering:
            // starts 0, 600, 1200 with last width 900 give 2100; an empty fragment gives 0.
            if (glyphs.Count > 0)
            {
                totalWidth = positions[positions.Length - 2] + positions[positions.Length - 1];
            }

            // Moves Tlm along the writing direction: horizontally
            // totalWidth*scale*HorizontalScaling, so 2500 at FontSize 12 and scaling 1 moves 30;
            // vertically y*scale.
            state.Tlm.Translate(vertical ? 0 : totalWidth * scale * state.HorizontalScaling, vertical ? y * scale : 0);

            // Filter glyphs that are outside of selected area.
            if (extractionContext != null)
            {
                if (extractionContext.PublishBitmap != null)
                {
                    // Filtering runs after Tlm has moved, so glyphs outside the area still advance
                    // the text position; the returned positions match the glyphs left.
                    positions = this.FilterGlyphsInArea(glyphs, extractionContext.PublishBitmap, extractionContext.IncludePartialMatches, positions); // this also removes elements from glyph collection.
                }
            }




            StringBuilder builder = new StringBuilder();
            List<int> spaceIndexes = new List<int>();
            for (int pos = 0; pos < positions.Length; pos += 2)
            {
                // A gap of at least spaceWidth between a glyph's start and the previous glyph's
                // end adds the marker string unless either neighbour already is it: end 500, next
                // start 700, spaceWidth 128 gives gap 200, so it's added. Vertical starts are all
                // 0, so with a positive spaceWidth no gap text is added.
                if (pos != 0 && positions[pos] - (positions[pos - 2] + positions[pos - 1]) >= spaceWidth)
                {
                    // Skip space.
                    if (glyphs[pos / 2].Text != BookmarkList.ProcessBookmark(18831) && glyphs[(pos - 2) / 2].Text != BookmarkList.ProcessBookmark(18831))
                    {                        
                            builder.Append(BookmarkList.ProcessBookmark(18831));
                            spaceIndexes.Add(pos / 2);                    
                    }
                }

                builder.Append(glyphs[pos / 2].Text);
            }


            // Each earlier insertion shifts later glyphs by one, so the k-th recorded index is
            // offset by k: recorded 2 and 5 become inserts at 2 and 6.
            for (int index = 0; index < spaceIndexes.Count; index++)
            {
                this.InsertSpaceGlyph(glyphs, spaceIndexes[index] + index);
            }

            // Built from positions after filtering, so the text covers only the glyphs kept.
            fragment.Text = builder.ToString();
        }

        /// <summary>
        /// Builds a glyph for inserted gap text whose box spans from the previous glyph's right
        /// edge to the next glyph's left edge, in both corner sets, and inserts it at index with
        /// RebuildXmlFile.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph spaceGlyph = new PdfTextGlyph();
            spaceGlyph.ListActivity = true;

            spaceGlyph.Text = BookmarkList.ProcessBookmark(18831);
            spaceGlyph.SearchToolbox = 0;
            spaceGlyph.SelectToolbox = 1;
            spaceGlyph.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // Leading gap: the left x is 0 and the y values come from glyph 0's corners, as there
            // is no previous glyph.
            if (index == 0)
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
                // Corners 0 and 3 take the previous glyph's corners 1 and 2, and corners 1 and 2
                // take the next glyph's 0 and 3, so the box fills the gap in user space.
                spaceGlyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                spaceGlyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                spaceGlyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                spaceGlyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                spaceGlyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                spaceGlyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

                spaceGlyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
                spaceGlyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
                spaceGlyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
                spaceGlyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.RebuildXmlFile(index, spaceGlyph);
        }

        /// <summary>
        /// Keeps glyphs with all four corners inside area, or any one when includePartialMatches is
        /// set; the rest are passed to glyphs.ProcessBookmark. Returns the surviving position pairs
        /// with starts rebased so the first is 0.
        /// </summary>
        private double[] FilterGlyphsInArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] positions)
        {
            int insideCount = 0;
            List<double> kept = new List<double>(positions.Length);

            // Walks from the end, so if ProcessBookmark removes the glyph at index, the indexes
            // still to visit stay valid; inserting at the front keeps kept in original order.
            for (int index = glyphs.Count - 1; index >= 0; index--)
            {
                insideCount = 0;
                for (int corner = 0; corner < glyphs[index].GlyphCorners.Length; corner++)
                {
                    if (area.IsPointInRectangle(glyphs[index].GlyphCorners[corner]))
                    {
                        insideCount++;

                        // With partial matches the first corner inside is enough and the loop
                        // stops with insideCount 1.
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }

                if (insideCount == 4 || (insideCount > 0 & includePartialMatches))
                {
                    kept.Insert(0, positions[2 * index + 1]);
                    kept.Insert(0, positions[2 * index]);
                }
                else
                {
                    glyphs.ProcessBookmark(index);
                }
            }

            positions = kept.ToArray();

            // Adjust coordinates.
            if (positions.Length != 0)
            {
                // Rebases starts so the first kept glyph starts at 0: starts 300 and 800 become 0
                // and 500; widths stay unchanged, and gap detection is unaffected since it uses
                // differences.
                double offset = positions[0];
                for (int index = 0; index < positions.Length; index += 2)
                {
                    positions[index] = positions[index] - offset;
                }
            }

            return positions;
        }
        #endregion // Bitmap
    }
}
