/*
 * Extracts text from a PDF content stream, either as positioned text fragments with per-glyph
 * boxes or as plain strings, depending on the extraction options. HandleOperator tracks graphics,
 * text and marked-content state and sends each text-showing operator to CloneAction or to the
 * inline array handling. Both paths call ClearStore, which lays out glyph boxes, moves the text
 * line matrix and rebuilds the text with inferred spaces. Form XObjects are parsed by a nested
 * ActivatorToken that shares the FormStack context, and its results are merged into this parser's
 * lists. A pending ActualText string from a /Span marked-content sequence is consumed by the next
 * text-showing operator.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Content-stream parser that collects extracted text while walking the operators of a page or
    /// form.
    /// </summary>
    internal class ToolboxToken : PdfContentParser
    {
        /// <summary>
        /// Positioned fragments built when extended information is enabled; read through
        /// TestPartition.
        /// </summary>
        protected List<PdfTextFragment> lastName;
        /// <summary>
        /// Plain strings built when extended information is disabled; read through SaveComponent.
        /// </summary>
        protected List<string> childFont;
        /// <summary>
        /// ActualText captured from the latest /Span BDC; it replaces the decoded text of the next
        /// shown string or array and is then cleared.
        /// </summary>
        private string syncObjectInitialized;
        /// <summary>
        /// Operator handled last; written at the end of HandleOperator, so an early return leaves
        /// it unchanged.
        /// </summary>
        private PdfContentStreamOperatorType wrapperPosition;
        /// <summary>
        /// Marked-content identifier stamped on new fragments; -1 means no MCID is active.
        /// </summary>
        private int nodeLength;
        /// <summary>
        /// Nesting depth of marked-content sequences counted since an MCID became active; when it
        /// drops back to 0 the MCID is cleared.
        /// </summary>
        private int nodeCollection;

        /// <summary>
        /// Top-level constructor: no content container and no inherited MCID.
        /// </summary>
        public ToolboxToken(byte[] activeCategory) : base((PdfContentStreamContainer)null, activeCategory) 
        {
            lastName = new List<PdfTextFragment>();
            childFont = new List<string>();
            wrapperPosition = PdfContentStreamOperatorType.Stroke;
            nodeLength = -1;
            nodeCollection = 0;
        }

        /// <summary>
        /// Constructor used for nested forms: takes the container and graphics state to start from,
        /// plus the MCID inherited from the caller. The depth still starts at 0, so an EMC reached
        /// before any BDC clears the inherited MCID.
        /// </summary>
        internal ToolboxToken(PdfContentStreamContainer activeCategory, PdfGraphicsState nextLine, int manager, byte[] idToken) : base(activeCategory, nextLine, idToken) 
        {
            lastName = new List<PdfTextFragment>();
            childFont = new List<string>();
            wrapperPosition = PdfContentStreamOperatorType.Stroke;
            nodeLength = manager;
            nodeCollection = 0;
        }

        /// <summary>
        /// Returns the live fragment list itself, so callers see later additions too.
        /// </summary>
        internal List<PdfTextFragment> TestPartition
        {
            get { return lastName; }
        }

        internal List<string> SaveComponent
        {
            get { return childFont; }
        }

        /// <summary>
        /// Overrides the active MCID directly without touching the nesting depth.
        /// </summary>
        internal void ToggleMemory(int activeCategory)
        {
            nodeLength = activeCategory;
        }

        /// <summary>
        /// Replaces the container that fragments created from now on are attached to.
        /// </summary>
        internal void FindVector(PdfContentStreamContainer activeCategory)
        {
            contentStreamContainer = activeCategory;
        }

        /// <summary>
        /// Dispatches one parsed operator. Every branch works on the top of the graphics-state
        /// stack, so q/Q nesting decides which state a change affects. Text-positioning operators
        /// are tracked only when extended information is on, because plain-string output needs no
        /// geometry.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            // The context must be a FormStack: most branches dereference it without a null check.
            FormStack formStack = context as FormStack;
            PdfGraphicsState currentGraphicsState = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState graphicsState = new PdfGraphicsState();
                graphicsState.UpdateFromGraphicsState(currentGraphicsState);

                this.graphicsState.Push(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced Q cannot empty the stack that
                // Peek relies on above.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage image = HandleInlineImage(new PdfContentStreamContainer(formStack.OrderPage as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Resolves the XObject name against the resources of the current
                // FormStack.OrderPage, which becomes the form itself while a form is being parsed.
                formStack = context as FormStack;
                PdfCosDictionary orderPage = formStack.OrderPage;
                PdfCosName deleteServer = objectOperands[0] as PdfCosName;

                PdfCosStream stream = PdfContentStreamContainer.UpdatePackage(orderPage, PdfNames.XObject, deleteServer) as PdfCosStream;
                if (stream != null)
                {
                    string subType = stream.ExitReference("/Subtype", "");
                    if (subType == "/Form")
                    {
                        // The ancestors set blocks a form that draws itself, directly or through
                        // other forms, which would otherwise recurse without end.
                        if (ancestors.Contains(stream))
                        {
                            return;
                        }

                        ancestors.Add(stream);

                        PdfCosArray matrix = stream[PdfNames.Matrix] as PdfCosArray;

                        // The form's /Matrix is applied to the CTM of the state handed to the
                        // nested parser, so text inside the form is placed in page space.
                        if (matrix != null)
                        {
                            PdfMatrix matrix2 = new PdfMatrix(matrix.ChangeIcon());

                            currentGraphicsState = PdfGraphicsState.Create(currentGraphicsState);
                            currentGraphicsState.CTM.Multiply(matrix2);
                        }

                        // The nested parser inherits the current MCID, so text inside a form drawn
                        // within a marked-content sequence keeps that identifier.
                        ActivatorToken enumerationToken = new ActivatorToken(new PdfFormXObject(stream), currentGraphicsState, nodeLength, workBuffer);

                        // The Parent link and OrderPage are switched to the form only for the
                        // duration of the nested parse and restored right after, so later lookups
                        // in this stream resolve against the original resources again.
                        stream[PdfNames.Parent] = orderPage;

                        formStack.OrderPage = stream;

                        enumerationToken.Context = formStack;
                        enumerationToken.ParseContent(stream.DecodedStream, true, true, ancestors);

                        stream[PdfNames.Parent] = null;

                        formStack.OrderPage = orderPage;

                        // Only one of the two result lists is filled, depending on the same option
                        // the nested parser checks, so only that list is merged.
                        if (formStack.SelectFile.EnableExtendedInformation)
                        {
                            for (int i = 0; i < enumerationToken.TestPartition.Count; i++)
                            {
                                lastName.Add(enumerationToken.TestPartition[i]);
                            }
                        }
                        else
                        {
                            childFont.AddRange(enumerationToken.SaveComponent);
                        }

                        // Removed again after parsing, so only recursion is blocked and the same
                        // form can still be drawn several times in sequence.
                        ancestors.Remove(stream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                formStack = context as FormStack;

                // Tf operands are a font resource name followed by a size; the size is in operand
                // index 1 of the numeric array.
                currentGraphicsState.FontSize = doubleOperands[1];

                PdfCosName safetyToolbox = objectOperands[0] as PdfCosName;

                currentGraphicsState.FontDictionaryID = safetyToolbox != null ? safetyToolbox.Value : "";
                currentGraphicsState.FontDictionary = PdfContentStreamContainer.UpdatePackage(formStack.OrderPage, PdfNames.Font, safetyToolbox) as PdfCosDictionary;

                // If the name does not resolve, a Helvetica Type1 WinAnsi dictionary is made so
                // that text using that name can still be decoded.
                if (currentGraphicsState.FontDictionary == null)
                {
                    currentGraphicsState.FontDictionary = new PdfCosDictionaryContainer();
                    currentGraphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    currentGraphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    currentGraphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    currentGraphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
                }

                // One AssistantSite decoder is cached per font dictionary in the shared FormStack,
                // so forms and pages that use the same font share it.
                if (!formStack.SearchPlugin.ContainsKey(currentGraphicsState.FontDictionary))
                {
                    formStack.SearchPlugin[currentGraphicsState.FontDictionary] = new AssistantSite(currentGraphicsState.FontDictionary, formStack.UpdateFile);
                }

                if (formStack.SelectFile.EnableExtendedInformation)
                {
                    // Font metrics are cached once per font dictionary; when OrderDevice returns
                    // null nothing is stored, and ClearStore is skipped for that font later.
                    if (!formStack.BuildActivator.ContainsKey(currentGraphicsState.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.OrderDevice(currentGraphicsState.FontDictionary, formStack.SearchPlugin[currentGraphicsState.FontDictionary].LoadDrive);
                        if (fontMetrics != null)
                        {
                            formStack.BuildActivator[currentGraphicsState.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString stringOperand = objectOperands[0] as PdfCosString;

                CloneAction(currentGraphicsState, context as FormStack, stringOperand, op, nodeLength);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The ' operator moves to the next line first and then shows its string like Tj.
                HandleMoveStartNextTextLine(currentGraphicsState);

                PdfCosString stringOperand = objectOperands[0] as PdfCosString;

                CloneAction(currentGraphicsState, context as FormStack, stringOperand, op, nodeLength);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word spacing from operand 0 and character spacing from
                // operand 1 before moving to the next line and showing the string.
                currentGraphicsState.WordSpacing = doubleOperands[0];
                currentGraphicsState.CharacterSpacing = doubleOperands[1];

                HandleMoveStartNextTextLine(currentGraphicsState);

                PdfCosString stringOperand = objectOperands[0] as PdfCosString;

                CloneAction(currentGraphicsState, context as FormStack, stringOperand, op, nodeLength);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // TJ takes an array that mixes strings with numeric adjustments in thousandths of
                // text space.
                PdfCosArray arrayOperand = objectOperands[0] as PdfCosArray;

                formStack = context as FormStack;

                if (currentGraphicsState.FontDictionary != null)
                {
                    if (formStack.SearchPlugin.ContainsKey(currentGraphicsState.FontDictionary))
                    {
                        AssistantSite assistantSite = formStack.SearchPlugin[currentGraphicsState.FontDictionary];

                        if (formStack.SelectFile.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                            // leftAlignment sums every adjustment seen so far and is stored on
                            // each glyph of the following string; widthOperand keeps only the
                            // adjustments after the last string. For [(A) 120 (B) -50], glyphs of
                            // A get 0, glyphs of B get 120, and widthOperand ends at -50.
                            double leftAlignment = 0;
                            double widthOperand = 0;

                            for (int i = 0; i < arrayOperand.Length; i++)
                            {
                                PdfCosString activeTk = arrayOperand[i] as PdfCosString;
                                if (activeTk != null)
                                {
                                    List<PdfTextGlyph> findDispacement = assistantSite.IncreaseFunction(activeTk.BinaryValue);

                                    for (int j = 0; j < findDispacement.Count; j++)
                                    {
                                        // ClearStore reads GlyphCorners[0].X as this adjustment
                                        // and subtracts it from the pen position, so a positive
                                        // number moves the next glyphs left.
                                        findDispacement[j].GlyphCorners[0].X = leftAlignment;
                                    }

                                    // Reset on every string, so only adjustments after the final
                                    // string remain for the shift of the text line matrix below.
                                    widthOperand = 0;

                                    glyphs.AddRange(findDispacement);
                                }
                                else
                                {
                                    PdfCosNumber maxWidth = arrayOperand[i] as PdfCosNumber;

                                    if (maxWidth != null)
                                    {
                                        leftAlignment += maxWidth.Value;
                                        widthOperand += maxWidth.Value;
                                    }
                                }
                            }

                            PdfMatrix cropToHook = new PdfMatrix(currentGraphicsState.CTM);
                            cropToHook.Multiply(currentGraphicsState.Tm);

                            double pDFMatrixXScaleFactor;
                            double pDFMatrixYScaleFactor;

                            // The Y scale of CTM times Tm converts the font size into the
                            // effective size on the page.
                            cropToHook.GetScaleFactor(out pDFMatrixXScaleFactor, out pDFMatrixYScaleFactor);

                            PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);

                            fragment.FontSize = currentGraphicsState.FontSize;
                            fragment.PostScriptFontName = currentGraphicsState.DeleteToolbox();

                            fragment.OrderPage = currentGraphicsState.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);

                            fragment.MarkedContentIdentifier = nodeLength;

                            lastName.Add(fragment);

                            SearchDockingPane(fragment, currentGraphicsState);

                            if (formStack.BuildActivator.ContainsKey(currentGraphicsState.FontDictionary))
                            {
                                PdfFontMetrics fontMetrics = formStack.BuildActivator[currentGraphicsState.FontDictionary];

                                double spaceWidth = fontMetrics.SpaceWidth;

                                // A font without a space width falls back to 128 glyph units as
                                // the gap threshold for inferring spaces.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }

                                // ClearStore runs only when metrics are cached for the font;
                                // without them the fragment keeps no laid-out glyph boxes or
                                // rebuilt text from here and the text line matrix is not moved.
                                fragment.BatchBuildComponent(currentGraphicsState.FontSize * pDFMatrixYScaleFactor, spaceWidth);

                                ClearStore(fragment, currentGraphicsState, fontMetrics, spaceWidth, formStack.SelectFile);
                            }

                            // Trailing adjustments move the text line matrix after ClearStore has
                            // advanced it past the glyphs. With widthOperand -50 and font size 12
                            // the move is +0.6 in X.
                            if (widthOperand != 0)
                            {
                                currentGraphicsState.Tlm.Translate(-widthOperand * currentGraphicsState.FontSize / 1000, 0);
                            }

                            // ActualText replaces the decoded text of the fragment; with exactly
                            // one glyph, that glyph carries it too.
                            if (formStack.SelectFile.UseActualTextIfAvailable && syncObjectInitialized != null)
                            {
                                fragment.Text = syncObjectInitialized;

                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = syncObjectInitialized;
                                }

                                syncObjectInitialized = null;
                            }
                        }
                        else 
                        {
                            // Plain-string mode: pending ActualText replaces the whole array;
                            // otherwise the strings are decoded and joined, and numeric
                            // adjustments add no spaces.
                            if (formStack.SelectFile.UseActualTextIfAvailable && syncObjectInitialized != null)
                            {
                                childFont.Add(syncObjectInitialized);
                                syncObjectInitialized = null;
                            }
                            else
                            {
                                StringBuilder text = new StringBuilder();
                                for (int i = 0; i < arrayOperand.Length; i++)
                                {
                                    PdfCosString activeTk = arrayOperand[i] as PdfCosString;
                                    if (activeTk != null)
                                    {
                                        string updateChild = assistantSite.DisconnectProject(activeTk.BinaryValue);
                                        text.Append(updateChild);
                                    }
                                }
                                childFont.Add(text.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Only a /Span tag makes this BDC supply ActualText; any tag can supply an MCID.
                bool spanTag = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        spanTag = tag.Value == "/Span";
                    }
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        int mcid = properties.ReduceView(PdfNames.MCID, -1);
                        if (mcid != -1)
                        {
                            // An MCID that is already active is kept, so the outermost identified
                            // sequence wins over nested ones.
                            if (nodeLength == -1)
                            {
                                nodeLength = mcid;
                            }
                        }
                        if (spanTag)
                        {
                            syncObjectInitialized = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }
                // Depth is counted only while an MCID is active, so EMC pairs from sequences
                // opened before it do not clear it early.
                if (nodeLength != -1)
                {
                    nodeCollection++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no MCID; it only deepens an active sequence so that its EMC is
                // balanced.
                if (nodeCollection > 0)
                {
                    nodeCollection++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (nodeCollection > 0)
                {
                    nodeCollection--;
                }
                // Also reached when the depth was already 0, so any EMC at depth 0 clears the
                // MCID, including one inherited through the constructor.
                if (nodeCollection == 0)
                {
                    nodeLength = -1;
                }
            }
            else if (formStack.SelectFile.EnableExtendedInformation)
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(currentGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(currentGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(currentGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(currentGraphicsState, doubleOperands);
                }
            }

            wrapperPosition = op;
        }

        /// <summary>
        /// Handles one shown string for Tj, ' and ". Nothing is emitted and pending ActualText
        /// stays pending if the font dictionary is missing or has no cached decoder. The last
        /// parameter is the MCID written to the fragment.
        /// </summary>
        protected internal virtual void CloneAction(PdfGraphicsState activeCategory, FormStack nextLine, PdfCosString manager, PdfContentStreamOperatorType idToken, int userDataToken)
        {
            byte[] sourceFormatMark = manager.BinaryValue;
            if (activeCategory.FontDictionary != null)
            {
                if (nextLine.SearchPlugin.ContainsKey(activeCategory.FontDictionary))
                {
                    AssistantSite assistantSite = nextLine.SearchPlugin[activeCategory.FontDictionary];

                    if (nextLine.SelectFile.EnableExtendedInformation)
                    {
                        // The decoder turns the string bytes into glyphs; their corners are
                        // overwritten with page coordinates by ClearStore.
                        List<PdfTextGlyph> glyphs = assistantSite.IncreaseFunction(sourceFormatMark);

                        PdfMatrix cropToHook = new PdfMatrix(activeCategory.CTM);
                        cropToHook.Multiply(activeCategory.Tm);

                        double pDFMatrixXScaleFactor;
                        double pDFMatrixYScaleFactor;
                        cropToHook.GetScaleFactor(out pDFMatrixXScaleFactor, out pDFMatrixYScaleFactor);

                        PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);

                        fragment.FontSize = activeCategory.FontSize;
                        fragment.PostScriptFontName = activeCategory.DeleteToolbox();

                        fragment.OrderPage = activeCategory.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);

                        fragment.MarkedContentIdentifier = userDataToken;

                        lastName.Add(fragment);

                        SearchDockingPane(fragment, activeCategory);

                        if (nextLine.BuildActivator.ContainsKey(activeCategory.FontDictionary))
                        {
                            PdfFontMetrics fontMetrics = nextLine.BuildActivator[activeCategory.FontDictionary];

                            double spaceWidth = fontMetrics.SpaceWidth;

                            // Text in mode NoFillNoStrokeText is invisible, so the font's own
                            // space width is not used and 128 is the gap threshold instead.
                            if (spaceWidth == 0 || activeCategory.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }

                            fragment.BatchBuildComponent(activeCategory.FontSize * pDFMatrixYScaleFactor, spaceWidth);

                            ClearStore(fragment, activeCategory, fontMetrics, spaceWidth, nextLine.SelectFile);
                        }

                        // Applied after ClearStore has set Text, so ActualText overrides the
                        // rebuilt string.
                        if (nextLine.SelectFile.UseActualTextIfAvailable && syncObjectInitialized != null)
                        {
                            fragment.Text = syncObjectInitialized;

                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = syncObjectInitialized;
                            }

                            syncObjectInitialized = null;

                            return;
                        }
                    }
                    else 
                    {
                        if (nextLine.SelectFile.UseActualTextIfAvailable && syncObjectInitialized != null)
                        {
                            childFont.Add(syncObjectInitialized);
                            syncObjectInitialized = null;

                            return;
                        }

                        string text = assistantSite.DisconnectProject(sourceFormatMark);

                        childFont.Add(text);
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook called after each fragment is added and before its layout, for subclasses to
        /// inspect or adjust the fragment and state.
        /// </summary>
        protected virtual void SearchDockingPane(PdfTextFragment activeCategory, PdfGraphicsState nextLine)
        {

        }

        /// <summary>
        /// Lays out the glyphs of a fragment, advances the text line matrix and rebuilds the
        /// fragment text. Widths are measured in glyph units of 1000 per em and scaled by
        /// FontSize/1000. idToken is the space width used as the gap threshold and userDataToken
        /// supplies the optional clipping rectangle.
        /// </summary>
        protected void ClearStore(PdfTextFragment activeCategory, PdfGraphicsState nextLine, PdfFontMetrics manager, double idToken, PdfTextExtractionContext userDataToken)
        {
            // This metrics flag picks the layout branch below; the second branch stacks glyphs
            // along Y and advances the pen through actionDataBase instead of OrderToken.
            bool updateCarouselPlugin = manager.BuildActivator;
            activeCategory.SearchPlugin = updateCarouselPlugin;
            activeCategory.FontMetrics = manager;
            PdfTextGlyphCollection orderModel = activeCategory.Glyphs;

            double OrderToken = 0, mouseLane = 0;
            double advance, originY;
            double updateViewButton;
            double OrderHolder = 0;
            // Ascent is taken from the metrics when above 1, else 750, then held between CapHeight
            // and twice CapHeight. Example: Ascent 1900 and CapHeight 700 gives 1900 > 1400, so
            // 840 is used.
            double vectorizerItem = manager.Ascent > 1 ? manager.Ascent : 750;
            if (manager.CapHeight > 0)
            {
                if (vectorizerItem < manager.CapHeight)
                {
                    vectorizerItem = manager.CapHeight;
                }
                if (vectorizerItem > 2 * manager.CapHeight)
                {
                    vectorizerItem = manager.CapHeight * 1.2;
                }
            }
            // A non-negative Descent is replaced by 15% of the ascent below the baseline; ascent
            // 750 gives -112.5.
            double indexNode = manager.Descent < 0 ? manager.Descent : -0.15 * vectorizerItem;

            // When this flag is set, the horizontal branch is used and Ascent is below 1, the
            // tallest value becomes the largest glyph advance in the fragment, counting word
            // spacing on spaces.
            if (manager.DisposeClient)
            {
                if (manager.Ascent < 1 && !updateCarouselPlugin)
                {
                    vectorizerItem = 0;

                    for (int i = 0; i < orderModel.Count; i++)
                    {
                        OrderHolder = manager.UpdateFile(orderModel[i].NavigateEditor);

                        if (orderModel[i].NavigateEditor == 32)
                        {
                            if (orderModel[i].Text == " ")
                            {
                                OrderHolder += nextLine.WordSpacing * 1000 / nextLine.FontSize;
                            }
                        }

                        if (OrderHolder > vectorizerItem)
                        {
                            vectorizerItem = OrderHolder;
                        }
                    }

                    indexNode = -0.15 * vectorizerItem;
                }
            }

            // A descent deeper than the ascent is treated as bad data and replaced; ascent 750
            // with descent -900 becomes -112.5.
            if (indexNode < -vectorizerItem)
            {
                indexNode = -0.15 * vectorizerItem;
            }

            advance = (nextLine.FontSize / 1000);

            // Holds one pair per glyph, start and width in glyph units, used for the final
            // advance, rectangle filtering and the space gap test.
            double[] toolboxView = new double[orderModel.Count * 2];
            // Boxes are built relative to the text line matrix and then mapped to page space with
            // CTM times Tlm, lifted by the text rise.
            PdfMatrix widthContainer = new PdfMatrix(nextLine.CTM);
            widthContainer.Multiply(nextLine.Tlm);
            widthContainer.Translate(0, nextLine.TextRise);

            double actionDataBase = 0;
            // Character spacing converted to glyph units; a zero font size yields 0 instead of a
            // division by zero. The word-spacing conversions below are not guarded this way.
            double containerData = nextLine.FontSize != 0 ? nextLine.CharacterSpacing * 1000 / nextLine.FontSize : 0;

            for (int i = 0; i < orderModel.Count; i++)
            {
                PdfPoint[] glyph = orderModel[i].GlyphCorners;
                PdfPoint[] indication = orderModel[i].TypographicGlyphCorners;

                if (!updateCarouselPlugin)
                {
                    OrderHolder = manager.UpdateFile(orderModel[i].NavigateEditor);

                    // Word spacing applies only to code 32 when it decodes to a single space,
                    // matching PDF's rule for single-byte code 32.
                    if (orderModel[i].NavigateEditor == 32)
                    {
                        if (orderModel[i].Text == " ")
                        {
                            OrderHolder += nextLine.WordSpacing * 1000 / nextLine.FontSize;
                        }
                    }

                    // The start is the pen position minus the TJ adjustment stored in
                    // GlyphCorners[0].X. Example with size 12, width 500, no spacing and scaling
                    // 1: first glyph spans x 0 to 6; with 120 before the second, it starts at 380
                    // and spans x 4.56 to 10.56.
                    toolboxView[2 * i] = OrderToken - glyph[0].X;
                    toolboxView[2 * i + 1] = OrderHolder;

                    glyph[0].X = (OrderToken - glyph[0].X) * advance * nextLine.HorizontalScaling;
                    glyph[0].Y = 0;
                    glyph[1].X = glyph[0].X + OrderHolder * advance * nextLine.HorizontalScaling;
                    glyph[1].Y = 0;
                    glyph[2].X = glyph[1].X;
                    // The glyph box runs from the baseline to the ascent, while the typographic
                    // box below also reaches down to the descent.
                    glyph[2].Y = vectorizerItem * advance;
                    glyph[3].X = glyph[0].X;
                    glyph[3].Y = vectorizerItem * advance;

                    indication[0].X = glyph[0].X;
                    indication[0].Y = indexNode * advance;
                    indication[1].X = glyph[1].X;
                    indication[1].Y = indexNode * advance;
                    indication[2].X = indication[1].X;
                    indication[2].Y = vectorizerItem * advance;
                    indication[3].X = indication[0].X;
                    indication[3].Y = vectorizerItem * advance;

                    OrderToken = OrderToken + OrderHolder + containerData;
                }
                else
                {
                    // This branch reads three values per glyph: index 1 is half the box width,
                    // index 2 places the box vertically, and index 0 (or -index 2 when 0) advances
                    // the pen in Y.
                    double[] width = manager.SelectFile(orderModel[i].NavigateEditor);

                    OrderHolder = width[1] * 2;

                    // The start is always 0 here, so the width alone decides the end position used
                    // by the gap test.
                    toolboxView[2 * i] = 0;
                    toolboxView[2 * i + 1] = OrderHolder;

                    mouseLane = glyph[0].X;

                    // The box is centred on the pen, from -width[1] to +width[1] before scaling.
                    glyph[0].X = -width[1] * advance * nextLine.HorizontalScaling;
                    glyph[0].Y = (-width[2] + actionDataBase - mouseLane) * advance;
                    glyph[1].X = glyph[0].X + OrderHolder * advance * nextLine.HorizontalScaling;
                    glyph[1].Y = glyph[0].Y;
                    glyph[2].X = glyph[1].X;
                    glyph[2].Y = glyph[1].Y + width[2] * advance;
                    glyph[3].X = glyph[0].X;
                    glyph[3].Y = glyph[0].Y + width[2] * advance;

                    indication[0].X = glyph[0].X;
                    indication[0].Y = glyph[0].Y + (width[0] + width[2]) * advance;
                    indication[1].X = glyph[1].X;
                    indication[1].Y = glyph[0].Y + (width[0] + width[2]) * advance;
                    indication[2].X = indication[1].X;
                    indication[2].Y = glyph[2].Y;
                    indication[3].X = indication[0].X;
                    indication[3].Y = glyph[3].Y;

                    originY = width[0];
                    if (originY == 0)
                    {
                        originY = -width[2];
                    }

                    actionDataBase = actionDataBase + originY + containerData;
                }

                widthContainer.TransformPoints(glyph);
                widthContainer.TransformPoints(indication);
            }

            // The line advance is the end of the last glyph, start plus width; an empty fragment
            // gives 0 and leaves Tlm where it is. The move is along X in both branches.
            updateViewButton = 0;
            if (orderModel.Count > 0)
            {
                updateViewButton = toolboxView[toolboxView.Length - 2] + toolboxView[toolboxView.Length - 1];
            }
            nextLine.Tlm.Translate(updateViewButton * advance * nextLine.HorizontalScaling, 0);

            if (userDataToken != null)
            {
                if (userDataToken.DeleteNetwork != null)
                {
                    // Glyphs outside the rectangle are dropped and the start/width pairs are
                    // shrunk and rebased to match, so the gap test works only on kept glyphs.
                    toolboxView = OrderResource(orderModel, userDataToken.DeleteNetwork, userDataToken.IncludePartialMatches, toolboxView);
                }
            }

            StringBuilder text = new StringBuilder();
            List<int> spacePositions = new List<int>();

            for (int i = 0; i < toolboxView.Length; i += 2)
            {
                // A space is inserted when the gap between this glyph's start and the previous
                // glyph's end reaches the space width and neither glyph is already a space.
                // Example: previous 0 plus 500, next at 700, threshold 128 gives a gap of 200, so
                // a space is added.
                if (i != 0 && toolboxView[i] - (toolboxView[i - 2] + toolboxView[i - 1]) >= idToken)
                {
                    if (orderModel[i / 2].Text != " ")
                    {
                        if (orderModel[(i - 2) / 2].Text != " ")
                        {
                            text.Append(" ");
                            spacePositions.Add(i / 2);
                        }
                    }
                }

                text.Append(orderModel[i / 2].Text);
            }

            // Each earlier insertion shifts later indices by one, hence the + i. Positions 3 and 7
            // become insertions at 3 and 8.
            for (int i = 0; i < spacePositions.Count; i++)
            {
                ViewDatabase(orderModel, spacePositions[i] + i);
            }

            activeCategory.Text = text.ToString();
        }

        /// <summary>
        /// Builds a synthetic space glyph filling the gap before the glyph at the given index and
        /// inserts it there through JoinTemplate.
        /// </summary>
        private void ViewDatabase(PdfTextGlyphCollection activeCategory, int nextLine)
        {
            PdfTextGlyph manager = new PdfTextGlyph();
            manager.FreeQueue = true;
            manager.Text = " ";
            manager.NavigateEditor = 0;
            manager.JoinToolbox = 1;
            manager.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            // At index 0 the space spans from x 0 to the left edge of the first glyph; ClearStore
            // inserts only after the first glyph, so it does not use this case.
            if (nextLine == 0)
            {
                manager.GlyphCorners[0].X = 0;
                manager.GlyphCorners[0].Y = activeCategory[0].GlyphCorners[0].Y;
                manager.GlyphCorners[1].X = activeCategory[0].GlyphCorners[0].X;
                manager.GlyphCorners[1].Y = activeCategory[0].GlyphCorners[0].Y;
                manager.GlyphCorners[2].X = activeCategory[0].GlyphCorners[3].X;
                manager.GlyphCorners[2].Y = activeCategory[0].GlyphCorners[3].Y;
                manager.GlyphCorners[3].X = 0;
                manager.GlyphCorners[3].Y = activeCategory[0].GlyphCorners[3].Y;

                manager.TypographicGlyphCorners[0].X = 0;
                manager.TypographicGlyphCorners[0].Y = activeCategory[0].TypographicGlyphCorners[0].Y;
                manager.TypographicGlyphCorners[1].X = activeCategory[0].TypographicGlyphCorners[0].X;
                manager.TypographicGlyphCorners[1].Y = activeCategory[0].TypographicGlyphCorners[0].Y;
                manager.TypographicGlyphCorners[2].X = activeCategory[0].TypographicGlyphCorners[3].X;
                manager.TypographicGlyphCorners[2].Y = activeCategory[0].TypographicGlyphCorners[3].Y;
                manager.TypographicGlyphCorners[3].X = 0;
                manager.TypographicGlyphCorners[3].Y = activeCategory[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // The space runs from the right edge of the previous glyph (corners 1 and 2) to
                // the left edge of the next glyph (corners 0 and 3), for both box kinds.
                manager.GlyphCorners[0].X = activeCategory[nextLine - 1].GlyphCorners[1].X;
                manager.GlyphCorners[0].Y = activeCategory[nextLine - 1].GlyphCorners[1].Y;
                manager.GlyphCorners[1].X = activeCategory[nextLine].GlyphCorners[0].X;
                manager.GlyphCorners[1].Y = activeCategory[nextLine].GlyphCorners[0].Y;
                manager.GlyphCorners[2].X = activeCategory[nextLine].GlyphCorners[3].X;
                manager.GlyphCorners[2].Y = activeCategory[nextLine].GlyphCorners[3].Y;
                manager.GlyphCorners[3].X = activeCategory[nextLine - 1].GlyphCorners[2].X;
                manager.GlyphCorners[3].Y = activeCategory[nextLine - 1].GlyphCorners[2].Y;

                manager.TypographicGlyphCorners[0].X = activeCategory[nextLine - 1].TypographicGlyphCorners[1].X;
                manager.TypographicGlyphCorners[0].Y = activeCategory[nextLine - 1].TypographicGlyphCorners[1].Y;
                manager.TypographicGlyphCorners[1].X = activeCategory[nextLine].TypographicGlyphCorners[0].X;
                manager.TypographicGlyphCorners[1].Y = activeCategory[nextLine].TypographicGlyphCorners[0].Y;
                manager.TypographicGlyphCorners[2].X = activeCategory[nextLine].TypographicGlyphCorners[3].X;
                manager.TypographicGlyphCorners[2].Y = activeCategory[nextLine].TypographicGlyphCorners[3].Y;
                manager.TypographicGlyphCorners[3].X = activeCategory[nextLine - 1].TypographicGlyphCorners[2].X;
                manager.TypographicGlyphCorners[3].Y = activeCategory[nextLine - 1].TypographicGlyphCorners[2].Y;
            }

            activeCategory.JoinTemplate(nextLine, manager);
        }

        /// <summary>
        /// Keeps only glyphs whose page-space corners fall in the rectangle and returns matching
        /// start/width pairs. With partial matching one corner inside is enough; otherwise all four
        /// corners must be inside.
        /// </summary>
        private double[] OrderResource(PdfTextGlyphCollection activeCategory, PdfStandardRectangle nextLine, bool manager, double[] idToken)
        {
            int i, j;
            int navigationCounter = 0;
            List<double> containerDataBase = new List<double>(idToken.Length);

            // Walking backwards lets LoadDrive remove index i without shifting glyphs not yet
            // visited, and inserting each kept pair at the front keeps the pairs in glyph order.
            for (i = activeCategory.Count - 1; i >= 0; i--)
            {
                navigationCounter = 0;
                for (j = 0; j < activeCategory[i].GlyphCorners.Length; j++)
                {
                    if (nextLine.IsPointInRectangle(activeCategory[i].GlyphCorners[j]))
                    {
                        navigationCounter++;
                        if (manager)
                        {
                            // With partial matching, one corner inside is already enough, so the
                            // other corners are not checked.
                            break;
                        }
                    }
                }

                if (navigationCounter == 4 || (navigationCounter > 0 & manager))
                {
                    containerDataBase.Insert(0, idToken[2 * i]);
                    containerDataBase.Insert(1, idToken[2 * i + 1]);
                }
                else
                {
                    activeCategory.LoadDrive(i);
                }
            }

            idToken = containerDataBase.ToArray();

            // Starts are rebased so the first kept glyph begins at 0. Example: kept starts 500 and
            // 1000 become 0 and 500; widths are left as they are.
            if (idToken.Length != 0)
            {
                double activeItem = idToken[0];
                for (i = 0; i < idToken.Length; i += 2)
                {
                    idToken[i] = idToken[i] - activeItem;
                }
            }

            return idToken;
        }
}
}
