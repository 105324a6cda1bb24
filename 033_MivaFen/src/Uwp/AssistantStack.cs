/*
 * Turns PDF content-stream operators into extracted text, either as positioned text fragments with
 * per-glyph geometry or as plain decoded strings, depending on the context's
 * EnableExtendedInformation flag. HandleOperator is the entry point the base parser calls once per
 * operator; it updates the graphics-state stack, the marked-content state and the pending
 * ActualText, and routes text-showing operators to ViewDatabase or to the inline array handling.
 * FindTextFile then lays out glyph boxes, advances the text line matrix and rebuilds the fragment
 * text with inferred spaces; it uses ViewPage to clip glyphs to a rectangle and SortRegistry to
 * insert synthetic space glyphs. Form XObjects are parsed by a nested BookmarkType parser, and its
 * results are appended to this parser's lists.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
    internal class AssistantStack : PdfContentParser
    {
        /// <summary>
        /// Fragments collected when extended information is enabled, in the order the text-showing
        /// operators were met; exposed through FormatActivator.
        /// </summary>
        protected List<PdfTextFragment> rootPropStore;
        /// <summary>
        /// Plain decoded strings collected when extended information is disabled, one entry per
        /// text-showing operator; exposed through GeneratePane.
        /// </summary>
        protected List<string> previousData;
        /// <summary>
        /// ActualText taken from the most recent /Span marked-content properties; the next
        /// text-showing operator consumes it and sets it back to null.
        /// </summary>
        private string lineSet;
        /// <summary>
        /// Operator handled last; it is overwritten at the end of every HandleOperator call that
        /// passes validation.
        /// </summary>
        private PdfContentStreamOperatorType containerHandle;
        /// <summary>
        /// Marked-content identifier stamped on new fragments, or -1 when none is active.
        /// </summary>
        private int filterHeader;
        /// <summary>
        /// Depth of nested marked-content sections counted while an identifier is active; when it
        /// falls back to 0, filterHeader is reset to -1.
        /// </summary>
        private int wrapperAvailable;

        /// <summary>
        /// Builds a parser with no content container and no active marked-content identifier.
        /// </summary>
        public AssistantStack(byte[] nameMap)
            : base((PdfContentStreamContainer)null, nameMap)
        {
            this.rootPropStore = new List<PdfTextFragment>();
            this.previousData = new List<string>();

            this.containerHandle = PdfContentStreamOperatorType.Stroke;
            this.filterHeader = -1;
            this.wrapperAvailable = 0;
        }

        /// <summary>
        /// Builds a parser that starts from a given graphics state and marked-content identifier,
        /// so text inside a nested stream can keep the identifier of the section that contains it.
        /// </summary>
        internal AssistantStack(PdfContentStreamContainer nameMap, PdfGraphicsState currentHandler, int containerInstance, byte[] pathMap)
            : base(nameMap, currentHandler, pathMap)
        {
            this.rootPropStore = new List<PdfTextFragment>();
            this.previousData = new List<string>();

            this.containerHandle = PdfContentStreamOperatorType.Stroke;
            this.filterHeader = containerInstance;
            this.wrapperAvailable = 0;
        }

        internal List<PdfTextFragment> FormatActivator
        {
            get { return this.rootPropStore; }
        }

        internal List<string> GeneratePane
        {
            get { return this.previousData; }
        }

        /// <summary>
        /// Replaces the active marked-content identifier; an EndMarkedContent reached at depth 0
        /// still resets it to -1.
        /// </summary>
        internal void ChangeDialog(int nameMap)
        {
            this.filterHeader = nameMap;
        }

        /// <summary>
        /// Sets the container that later fragments are created with.
        /// </summary>
        internal void CloneStore(PdfContentStreamContainer nameMap)
        {
            this.contentStreamContainer = nameMap;
        }

        /// <summary>
        /// Dispatches a single operator; after a failed IsValidOperator check it returns at once,
        /// before the last-operator field is updated. Text-state operators reach the final branch
        /// only when extended information is enabled, so with it disabled the text position is not
        /// tracked.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
                return;

            PaneContext context = this.context as PaneContext;
            // gs is the current top of the graphics-state stack; setters below change that state
            // in place.
            PdfGraphicsState gs = this.graphicsState.Peek();

            #region General graphics state

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a new state filled from the current one, so changes made after a save
                // stay on the new top until the matching restore pops it.
                PdfGraphicsState gsn = new PdfGraphicsState();
                gsn.UpdateFromGraphicsState(gs);
                this.graphicsState.Push(gsn);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Keeps the bottom state, so an unmatched restore never empties the stack and the
                // Peek above keeps working on later operators.
                if (this.graphicsState.Count > 1)
                {
                    this.graphicsState.Pop();
                }
            }

            #endregion General graphics state


            #region XObjects and inlined images
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage visualImage = this.HandleInlineImage(new PdfContentStreamContainer(context.DisconnectGroup as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                context = this.context as PaneContext;
                // Resource dictionary of the stream being parsed, used to resolve the XObject name
                // and restored after the nested parse.
                PdfCosDictionary resources = context.DisconnectGroup;

                PdfCosName objectName = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = PdfContentStreamContainer.UpdatePage(resources, PdfNames.XObject, objectName) as PdfCosStream;
                if (xobject != null)
                {
                    // Only form XObjects are parsed here; image XObjects and unresolved names fall
                    // through without effect.
                    if (xobject.OrderComponent("/Subtype", "") == "/Form")
                    {
                        // The ancestors set holds the forms being parsed along the current chain,
                        // so a form that draws itself, directly or through other forms, is skipped
                        // rather than recursing without end.
                        if (ancestors.Contains(xobject))
                        {
                            return;
                        }
                        ancestors.Add(xobject);

                        // A form /Matrix is combined into the CTM of a state built by
                        // PdfGraphicsState.Create, and that state is passed to the nested parser.
                        PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
                        if (matrix != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrix.RegisterQueue());
                            gs = PdfGraphicsState.Create(gs);
                            gs.CTM.Multiply(m);
                        }

                        // The nested parser inherits this parser's marked-content identifier and
                        // work buffer, so fragments from the form are tagged like the text around
                        // it.
                        BookmarkType xfOps = new BookmarkType(new PdfFormXObject(xobject), gs, this.filterHeader, this.workBuffer);

                        // For the duration of the nested parse the form becomes the resource
                        // dictionary, with the caller's resources set as its /Parent; both links
                        // are undone right after, so later lookups at this level see the original
                        // resources again.
                        xobject[PdfNames.Parent] = resources;
                        context.DisconnectGroup = xobject;
                        xfOps.Context = context;
                        xfOps.ParseContent(xobject.DecodedStream, true, true, ancestors);
                        xobject[PdfNames.Parent] = null;
                        context.DisconnectGroup = resources;

                        // Output from the form is merged into whichever list matches the current
                        // mode, after any output already collected here.
                        if (context.ShowStub.EnableExtendedInformation == true)
                        {
                            for (int i = 0; i < xfOps.FormatActivator.Count; i++)
                            {
                                this.rootPropStore.Add(xfOps.FormatActivator[i]);
                            }
                        }
                        else
                        {
                            this.previousData.AddRange(xfOps.GeneratePane);
                        }

                        // Taking the form out of ancestors again allows the same form to be drawn
                        // again later by a sibling operator.
                        bool removed = ancestors.Remove(xobject);
                    }
                }
            }
            #endregion XObjects and inlined images


            #region Text showing

            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                //doubleOperands: size
                //objectOperands: resource name
                context = this.context as PaneContext;

                // Font size is read from the second numeric operand and the resource name from the
                // first object operand.
                gs.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                gs.FontDictionaryID = fontName != null ? fontName.Value : "";
                gs.FontDictionary = PdfContentStreamContainer.UpdatePage(context.DisconnectGroup, PdfNames.Font, fontName) as PdfCosDictionary;
                // With no matching font resource, a Type1 Helvetica dictionary with
                // WinAnsiEncoding is built instead, so text showing still has a font to decode
                // with.
                if (gs.FontDictionary == null)
                {
                    gs.FontDictionary = new PdfCosDictionaryContainer();
                    gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
                }

                // One BitmapToken is kept per font dictionary in the shared context, so repeated
                // font selections reuse the same decoder.
                if (!context.BatchBuildComponent.ContainsKey(gs.FontDictionary))
                {
                    context.BatchBuildComponent[gs.FontDictionary] = new BitmapToken(gs.FontDictionary, context.EditSelection);
                }

                if (context.ShowStub.EnableExtendedInformation == true)
                {
                    // Font metrics are loaded once per dictionary and only in extended mode; when
                    // ShowStub returns null nothing is stored, and later text in that font gets
                    // glyphs but no layout from FindTextFile.
                    if (!context.HideControl.ContainsKey(gs.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.ShowStub(gs.FontDictionary, context.BatchBuildComponent[gs.FontDictionary].DisconnectActivity);
                        if (fontMetrics != null)
                        {
                            context.HideControl[gs.FontDictionary] = fontMetrics;
                        }
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                //objectOperands: string to show
                PdfCosString stringToShow = objectOperands[0] as PdfCosString;
                // Shows a single string with the current state and the active marked-content
                // identifier.
                this.ViewDatabase(gs, this.context as PaneContext, stringToShow, op, this.filterHeader);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // Moves to the next text line before showing the string.
                this.HandleMoveStartNextTextLine(gs);

                //objectOperands: string to show
                PdfCosString stringToShow = objectOperands[0] as PdfCosString;
                this.ViewDatabase(gs, this.context as PaneContext, stringToShow, op, this.filterHeader);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Sets word spacing from the first numeric operand and character spacing from the
                // second before moving to the next line and showing the string.
                gs.WordSpacing = doubleOperands[0];
                gs.CharacterSpacing = doubleOperands[1];

                this.HandleMoveStartNextTextLine(gs);

                //objectOperands: string to show
                PdfCosString stringToShow = objectOperands[0] as PdfCosString;
                this.ViewDatabase(gs, this.context as PaneContext, stringToShow, op, this.filterHeader);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                //objectOperands: array to show
                PdfCosArray arrayToShow = objectOperands[0] as PdfCosArray;
                context = this.context as PaneContext;
                // Without a current font or a decoder registered for it, the array produces no
                // output.
                if (gs.FontDictionary != null)
                {
                    if (context.BatchBuildComponent.ContainsKey(gs.FontDictionary))
                    {
                        BitmapToken fr = context.BatchBuildComponent[gs.FontDictionary];
                        if (context.ShowStub.EnableExtendedInformation == true)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                            // adjustments is the running total of all numbers in the array, while
                            // adjustments2 holds only the numbers seen after the most recent
                            // string.
                            double adjustments = 0;
                            double adjustments2 = 0;
                            for (int i = 0; i < arrayToShow.Length; i++)
                            {
                                PdfCosString cosString = arrayToShow[i] as PdfCosString;
                                if (cosString != null)
                                {
                                    List<PdfTextGlyph> gls = fr.ShowDirectory(cosString.BinaryValue);
                                    for (int j = 0; j < gls.Count; j++)
                                    {
                                        // Every glyph of a string records the running adjustment
                                        // total in its first corner's X; FindTextFile subtracts it
                                        // from the advance, so an array like [(A) -200 (B)] places
                                        // B 200 units (thousandths of the font size) to the right
                                        // of where it would be without the number.
                                        gls[j].GlyphCorners[0].X = adjustments;
                                    }
                                    // Reset on each string, so only numbers that follow the last
                                    // string are left for the line-matrix move below.
                                    adjustments2 = 0;
                                    glyphs.AddRange(gls);
                                }
                                else
                                {
                                    PdfCosNumber number = arrayToShow[i] as PdfCosNumber;
                                    if (number != null)
                                    {
                                        adjustments = adjustments + number.Value;
                                        adjustments2 = adjustments2 + number.Value;
                                    }
                                }
                            }

                            #region adjust scale

                            // Scale factor of the combined CTM and text matrix; its Y part turns
                            // the font size into an effective size for CopyStream.
                            PdfMatrix m = new PdfMatrix(gs.CTM);
                            m.Multiply(gs.Tm);
                            PdfPoint scale = m.GetScaleFactor();

                            #endregion adjust scale

                            // All strings of the array become one fragment, so the inferred-space
                            // pass in FindTextFile sees their glyphs as one run.
                            PdfTextFragment chunk = new PdfTextFragment(this.contentStreamContainer);
                            chunk.FontSize = gs.FontSize;
                            chunk.PostScriptFontName = gs.UnregisterMenu();
                            chunk.DisconnectGroup = gs.FontDictionary;
                            chunk.Glyphs = new PdfTextGlyphCollection(glyphs);
                            chunk.MarkedContentIdentifier = this.filterHeader;
                            this.rootPropStore.Add(chunk);

                            // Subclass hook called once the fragment is built and before any
                            // layout.
                            this.CloneReference(chunk, gs);
                            if (context.HideControl.ContainsKey(gs.FontDictionary))
                            {
                                PdfFontMetrics fontMetrics = context.HideControl[gs.FontDictionary];
                                double spaceWidth = fontMetrics.SpaceWidth;
                                if (spaceWidth == 0)
                                {
                                    // A zero space width from the metrics is replaced by 128
                                    // units, so the gap test in FindTextFile always has a non-zero
                                    // threshold.
                                    spaceWidth = 128;
                                }
                                chunk.CopyStream(gs.FontSize * scale.Y, spaceWidth);
                                this.FindTextFile(chunk, gs, fontMetrics, spaceWidth, context.ShowStub);
                            }

                            if (adjustments2 != 0)
                            {
                                // FindTextFile only advances up to the end of the last glyph, so
                                // trailing numbers are applied here: with -100 after the last
                                // string and a font size of 10, Tlm moves right by 1.
                                gs.Tlm.Translate(-adjustments2 * gs.FontSize / 1000, 0);
                            }

                            if (context.ShowStub.UseActualTextIfAvailable && this.lineSet != null)
                            {
                                // ActualText, when enabled and pending, replaces the text built by
                                // FindTextFile; with a single glyph, that glyph also takes the
                                // whole text.
                                chunk.Text = this.lineSet;
                                if (chunk.Glyphs.Count == 1)
                                {
                                    chunk.Glyphs[0].Text = this.lineSet;
                                }
                                this.lineSet = null;
                            }
                        }
                        else
                        {
                            if (context.ShowStub.UseActualTextIfAvailable && this.lineSet != null)
                            {
                                // ActualText pending in plain mode is used instead of decoding the
                                // array, and the array's strings are not read.
                                this.previousData.Add(this.lineSet);
                                this.lineSet = null;
                            }
                            else
                            {
                                // Decoded strings are joined with nothing in between; the numbers
                                // of the array add no spaces in this mode.
                                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                for (int i = 0; i < arrayToShow.Length; i++)
                                {
                                    PdfCosString cosString = arrayToShow[i] as PdfCosString;
                                    if (cosString != null)
                                    {
                                        string text = fr.CleanSymbol(cosString.BinaryValue);
                                        sb.Append(text);
                                    }
                                }

                                this.previousData.Add(sb.ToString());
                            }
                        }
                    }
                }

            }

            #endregion Text showing


            #region Marked content

            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Only a /Span tag lets the properties dictionary provide ActualText.
                bool isSpan = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName propertiesName = objectOperands[0] as PdfCosName;
                    if (propertiesName != null)
                    {
                        isSpan = propertiesName.Value == "/Span";
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary cosProperties = objectOperands[1] as PdfCosDictionary;
                    if (cosProperties != null)
                    {
                        int markedContentIdentifier = cosProperties.CopyMenuItem(PdfNames.MCID, -1);
                        // An identifier from a nested section does not replace one already active,
                        // so the outermost identifier is kept for everything inside it.
                        if (markedContentIdentifier != -1 && this.filterHeader == -1)
                        {
                            this.filterHeader = markedContentIdentifier;
                        }

                        if(isSpan)
                        {
                            this.lineSet = cosProperties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Depth is counted only while an identifier is active; sections opened with no
                // identifier leave the depth at 0.
                if (this.filterHeader != -1)
                {
                    this.wrapperAvailable++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Nested sections without properties still count toward the depth while an
                // identifier is active, so their end operators do not close the outer section
                // early.
                if (this.wrapperAvailable > 0)
                {
                    this.wrapperAvailable++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (this.wrapperAvailable > 0)
                {
                    this.wrapperAvailable--;
                }

                // Reaching depth 0 ends the identifier, also when the end operator arrives with no
                // section counted.
                if (this.wrapperAvailable == 0)
                {
                    this.filterHeader = -1;
                }
            }

            #endregion


            #region Text information extraction

            else if (context.ShowStub.EnableExtendedInformation)
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(gs);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(gs);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(gs, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(gs, doubleOperands);
                }
            }

            #endregion Text information extraction


            // Remembers the operator just handled.
            this.containerHandle = op;
        }

        /// <summary>
        /// Handles a single string to show: in extended mode it builds a fragment with glyph
        /// geometry, otherwise it appends the decoded string. The string bytes are decoded by the
        /// BitmapToken registered for the current font; without a font or a registered decoder
        /// nothing is produced.
        /// </summary>
        protected internal virtual void ViewDatabase(PdfGraphicsState nameMap, PaneContext currentHandler, PdfCosString containerInstance,
            PdfContentStreamOperatorType pathMap, int handlerList)
        {
            byte[] inputData = containerInstance.BinaryValue;


            if (nameMap.FontDictionary != null)
            {
                if (currentHandler.BatchBuildComponent.ContainsKey(nameMap.FontDictionary))
                {
                    BitmapToken fr = currentHandler.BatchBuildComponent[nameMap.FontDictionary];
                    if (currentHandler.ShowStub.EnableExtendedInformation == true)
                    {
                        // ShowDirectory turns the bytes into glyphs; unlike the array path, their
                        // first-corner X is left as returned, so any value already there acts as
                        // the offset in FindTextFile.
                        List<PdfTextGlyph> glyphs = fr.ShowDirectory(inputData);

                        #region adjust scale

                        PdfMatrix m = new PdfMatrix(nameMap.CTM);
                        m.Multiply(nameMap.Tm);
                        PdfPoint scale = m.GetScaleFactor();

                        #endregion adjust scale

                        PdfTextFragment chunk = new PdfTextFragment(this.contentStreamContainer);
                        chunk.FontSize = nameMap.FontSize;
                        chunk.PostScriptFontName = nameMap.UnregisterMenu();
                        chunk.DisconnectGroup = nameMap.FontDictionary;
                        chunk.Glyphs = new PdfTextGlyphCollection(glyphs);
                        // The identifier passed in is stamped on the fragment, which
                        // HandleOperator takes from filterHeader.
                        chunk.MarkedContentIdentifier = handlerList;
                        this.rootPropStore.Add(chunk);

                        this.CloneReference(chunk, nameMap);
                        if (currentHandler.HideControl.ContainsKey(nameMap.FontDictionary))
                        {
                            PdfFontMetrics fontMetrics = currentHandler.HideControl[nameMap.FontDictionary];
                            double spaceWidth = fontMetrics.SpaceWidth;
                            // Invisible text (no fill and no stroke) also uses the 128-unit space
                            // width in place of the font's own.
                            if (spaceWidth == 0 || nameMap.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }
                            chunk.CopyStream(nameMap.FontSize * scale.Y, spaceWidth);
                            this.FindTextFile(chunk, nameMap, fontMetrics, spaceWidth, currentHandler.ShowStub);
                        }

                        // Applied after FindTextFile, so ActualText wins over the text it built;
                        // the pending value is used once only.
                        if (currentHandler.ShowStub.UseActualTextIfAvailable && this.lineSet != null)
                        {
                            chunk.Text = this.lineSet;
                            if (chunk.Glyphs.Count == 1)
                            {
                                chunk.Glyphs[0].Text = this.lineSet;
                            }
                            this.lineSet = null;
                        }
                    }
                    else
                    {
                        if (currentHandler.ShowStub.UseActualTextIfAvailable && this.lineSet != null)
                        {
                            this.previousData.Add(this.lineSet);
                            this.lineSet = null;
                        }
                        else
                        {
                            // Plain mode appends the decoded string even when it is empty.
                            string text = fr.CleanSymbol(inputData);
                            this.previousData.Add(text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, called with each new fragment and the state it was shown with; it
        /// does nothing here.
        /// </summary>
        protected virtual void CloneReference(PdfTextFragment nameMap, PdfGraphicsState currentHandler)
        {
        }

        /// <summary>
        /// Lays out the fragment's glyphs and builds its text. Widths are kept in thousandths of
        /// the font size, so f = FontSize / 1000 converts them; with size 12, a 500-unit glyph is 6
        /// units wide before horizontal scaling and the matrices. The text line matrix is advanced
        /// by the run width, so consecutive show operators continue from where this one ended.
        /// </summary>
        protected void FindTextFile(PdfTextFragment nameMap, PdfGraphicsState currentHandler, PdfFontMetrics containerInstance, double pathMap,
            PdfTextExtractionContext handlerList)
        {
            nameMap.FontMetrics = containerInstance;
            PdfTextGlyphCollection gdt = nameMap.Glyphs;
            double sx = 0;
            double pw = 0;
            double w0, w1 = 0;
            // A missing or tiny ascent falls back to 750; with a cap height it is kept between the
            // cap height and twice the cap height, so an ascent of 1600 with cap height 700
            // becomes 840.
            double maxAscent = containerInstance.Ascent > 1 ? containerInstance.Ascent : 750;
            if (containerInstance.CapHeight > 0)
            {
                if (maxAscent < containerInstance.CapHeight)
                {
                    maxAscent = containerInstance.CapHeight;
                }
                if (maxAscent > 2 * containerInstance.CapHeight)
                {
                    maxAscent = containerInstance.CapHeight * 1.2;
                }
            }
            // A descent that is not negative, or that reaches below minus the ascent, becomes 15%
            // of the ascent below the baseline, -112.5 for an ascent of 750.
            double maxDescent = containerInstance.Descent < 0 ? containerInstance.Descent : -0.15 * maxAscent;
            if (maxDescent < -maxAscent)
            {
                maxDescent = -0.15 * maxAscent;
            }
            double f = currentHandler.FontSize / 1000;
            // Holds a start offset and width pair for each glyph, in glyph units, for the gap test
            // and the clipping below.
            double[] inputData = new double[gdt.Count * 2];
            // Glyph corners are built in text space relative to the line start and then mapped
            // through the CTM, the text line matrix and the text rise.
            PdfMatrix m = new PdfMatrix(currentHandler.CTM);
            m.Multiply(currentHandler.Tlm);
            m.Translate(0, currentHandler.TextRise);
            bool isV = containerInstance.BatchBuildComponent;
            nameMap.BatchBuildComponent = isV;
            double px = 0;
            // Character spacing converted to glyph units: a spacing of 0.5 at size 10 adds 50
            // units between glyphs; a font size of 0 gives 0 instead of dividing by zero.
            double hsf = currentHandler.FontSize != 0 ? currentHandler.CharacterSpacing * 1000 / currentHandler.FontSize : 0;
            for (int i = 0; i < gdt.Count; i++)
            {
                PdfPoint[] fullFontCorners = gdt[i].GlyphCorners;
                PdfPoint[] charCorners = gdt[i].TypographicGlyphCorners;
                if (!isV)
                {
                    w1 = containerInstance.HideControl(gdt[i].RebuildResource);
                    // Word spacing is added only to code 32 when it decodes to a space, as units
                    // per thousand of the font size.
                    if (gdt[i].RebuildResource == 32)
                    {
                        if (gdt[i].Text == " ")
                        {
                            w1 = w1 + currentHandler.WordSpacing * 1000 / currentHandler.FontSize;
                        }
                    }
                    // The start is the running advance minus the glyph's stored offset, so a -200
                    // adjustment from an array moves the glyph 200 units further along.
                    inputData[2 * i] = sx - fullFontCorners[0].X;
                    inputData[2 * i + 1] = w1;
                    fullFontCorners[0].X = (sx - fullFontCorners[0].X) * f * currentHandler.HorizontalScaling;
                    fullFontCorners[0].Y = 0;
                    fullFontCorners[1].X = fullFontCorners[0].X + w1 * f * currentHandler.HorizontalScaling;
                    fullFontCorners[1].Y = 0;
                    fullFontCorners[2].X = fullFontCorners[1].X;
                    // The outer box spans the baseline to the ascent, and the typographic box
                    // below spans the descent to the ascent, both as wide as the advance.
                    fullFontCorners[2].Y = maxAscent * f;
                    fullFontCorners[3].X = fullFontCorners[0].X;
                    fullFontCorners[3].Y = maxAscent * f;

                    charCorners[0].X = fullFontCorners[0].X;
                    charCorners[0].Y = maxDescent * f;
                    charCorners[1].X = fullFontCorners[1].X;
                    charCorners[1].Y = maxDescent * f;
                    charCorners[2].X = charCorners[1].X;
                    charCorners[2].Y = maxAscent * f;
                    charCorners[3].X = charCorners[0].X;
                    charCorners[3].Y = maxAscent * f;

                    // The next glyph starts after this width plus the character spacing.
                    sx = sx + w1 + hsf;
                }
                else
                {
                    // Vertical layout: the three values from EditSelection give the box; the box
                    // is centered on the origin across, with width twice the second value, and
                    // runs downward by the third value.
                    double[] glyphSpec = containerInstance.EditSelection(gdt[i].RebuildResource);
                    w1 = glyphSpec[1] * 2;
                    // Every start is 0 here, so each gap in the space test is minus the previous
                    // width, and no space is inserted while the space width is positive.
                    inputData[2 * i] = 0;
                    inputData[2 * i + 1] = w1;
                    px = fullFontCorners[0].X;
                    fullFontCorners[0].X = -glyphSpec[1] * f * currentHandler.HorizontalScaling;
                    // pw is the running vertical advance, and px is the offset stored on the
                    // glyph's first corner before it is overwritten.
                    fullFontCorners[0].Y = (-glyphSpec[2] + pw - px) * f;
                    fullFontCorners[1].X = fullFontCorners[0].X + w1 * f * currentHandler.HorizontalScaling;
                    fullFontCorners[1].Y = fullFontCorners[0].Y;
                    fullFontCorners[2].X = fullFontCorners[1].X;
                    fullFontCorners[2].Y = fullFontCorners[1].Y + glyphSpec[2] * f;
                    fullFontCorners[3].X = fullFontCorners[0].X;
                    fullFontCorners[3].Y = fullFontCorners[0].Y + glyphSpec[2] * f;

                    charCorners[0].X = fullFontCorners[0].X;
                    charCorners[0].Y = fullFontCorners[0].Y + (glyphSpec[0] + glyphSpec[2]) * f;
                    charCorners[1].X = fullFontCorners[1].X;
                    charCorners[1].Y = fullFontCorners[0].Y + (glyphSpec[0] + glyphSpec[2]) * f;
                    charCorners[2].X = charCorners[1].X;
                    charCorners[2].Y = fullFontCorners[2].Y;
                    charCorners[3].X = charCorners[0].X;
                    charCorners[3].Y = fullFontCorners[3].Y;

                    w0 = glyphSpec[0];
                    // A zero advance falls back to the negated box height.
                    if (w0 == 0)
                    {
                        w0 = -glyphSpec[2];
                    }
                    pw = pw + w0 + hsf;
                }
                m.TransformPoints(fullFontCorners);
                m.TransformPoints(charCorners);
            }

            double twh = 0;
            if (gdt.Count > 0)
            {
                // Run width is the end of the last glyph, start plus width; with no glyphs it
                // stays 0 and Tlm does not move.
                twh = inputData[inputData.Length - 2] + inputData[inputData.Length - 1];
            }
            currentHandler.Tlm.Translate(twh * f * currentHandler.HorizontalScaling, 0);

            if (handlerList != null)
            {
                if (handlerList.JoinComponent != null)
                {
                    // With a clipping rectangle, glyphs outside it are dropped and the offset
                    // pairs are rebuilt to match the glyphs that remain.
                    inputData = this.ViewPage(gdt, handlerList.JoinComponent, handlerList.IncludePartialMatches, inputData);
                }
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            List<int> spaceIndexes = new List<int>();
            for (int i = 0; i < inputData.Length; i = i + 2)
            {
                // A space is inferred when the gap between this glyph's start and the previous
                // glyph's end reaches the space width: a glyph ending at 500 followed by one
                // starting at 650 leaves 150, which reaches 128. No space is added next to a glyph
                // that is already a space.
                if (i != 0 && inputData[i] - (inputData[i - 2] + inputData[i - 1]) >= pathMap)
                {
                    if (gdt[i / 2].Text != " ")
                    {
                        if (gdt[((i - 2) / 2)].Text != " ")
                        {
                            sb.Append(" ");
                            spaceIndexes.Add(i / 2);
                        }
                    }
                }
                sb.Append(gdt[i / 2].Text);
            }

            for (int i = 0; i < spaceIndexes.Count; i++)
            {
                // Each inserted space shifts the later glyphs by one, so the k-th recorded index
                // is moved by k.
                this.SortRegistry(gdt, spaceIndexes[i] + i);
            }

            // The fragment's text holds the inferred spaces, matching the glyph list after the
            // insertions.
            nameMap.Text = sb.ToString();
        }

        /// <summary>
        /// Inserts a synthetic space glyph at the given index. Its corners bridge the gap, from the
        /// right edge of the glyph before it to the left edge of the glyph that now follows; at
        /// index 0 its left edge is at X 0.
        /// </summary>
        private void SortRegistry(PdfTextGlyphCollection nameMap, int currentHandler)
        {
            PdfTextGlyph space = new PdfTextGlyph();
            space.ReplaceAspect = true;
            space.Text = " ";
            space.RebuildResource = 0;
            space.LoadRegistry = 1;
            space.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            if (currentHandler == 0)
            {
                space.GlyphCorners[0].X = 0;
                space.GlyphCorners[0].Y = nameMap[0].GlyphCorners[0].Y;
                space.GlyphCorners[1].X = nameMap[0].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = nameMap[0].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = nameMap[0].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = nameMap[0].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = 0;
                space.GlyphCorners[3].Y = nameMap[0].GlyphCorners[3].Y;

                space.TypographicGlyphCorners[0].X = 0;
                space.TypographicGlyphCorners[0].Y = nameMap[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[1].X = nameMap[0].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = nameMap[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = nameMap[0].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = nameMap[0].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].X = 0;
                space.TypographicGlyphCorners[3].Y = nameMap[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // Both corner sets have already been transformed, so the space box is built
                // directly from neighboring glyph corners in the same coordinates.
                space.GlyphCorners[0].X = nameMap[currentHandler - 1].GlyphCorners[1].X;
                space.GlyphCorners[0].Y = nameMap[currentHandler - 1].GlyphCorners[1].Y;
                space.GlyphCorners[1].X = nameMap[currentHandler].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = nameMap[currentHandler].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = nameMap[currentHandler].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = nameMap[currentHandler].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = nameMap[currentHandler - 1].GlyphCorners[2].X;
                space.GlyphCorners[3].Y = nameMap[currentHandler - 1].GlyphCorners[2].Y;

                space.TypographicGlyphCorners[0].X = nameMap[currentHandler - 1].TypographicGlyphCorners[1].X;
                space.TypographicGlyphCorners[0].Y = nameMap[currentHandler - 1].TypographicGlyphCorners[1].Y;
                space.TypographicGlyphCorners[1].X = nameMap[currentHandler].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = nameMap[currentHandler].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = nameMap[currentHandler].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = nameMap[currentHandler].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].X = nameMap[currentHandler - 1].TypographicGlyphCorners[2].X;
                space.TypographicGlyphCorners[3].Y = nameMap[currentHandler - 1].TypographicGlyphCorners[2].Y;
            }

            // SplitResource places the space at the index, and the glyph that was there comes
            // after it.
            nameMap.SplitResource(currentHandler, space);
        }

        /// <summary>
        /// Clips glyphs to a rectangle and returns the offset pairs of the glyphs kept. When
        /// partial matches are off, all four corners must lie inside; when they are on, one inside
        /// corner is enough. DisconnectActivity is called for each glyph rejected.
        /// </summary>
        private double[] ViewPage(PdfTextGlyphCollection nameMap, PdfStandardRectangle currentHandler, bool containerInstance, double[] pathMap)
        {
            int i, j;
            int pointsCount = 0;
            List<double> ln = new List<double>(pathMap.Length);
            // Walking from the last glyph lets rejected glyphs be handled without shifting the
            // indexes still to be visited, and inserting at the front keeps the kept pairs in
            // their original order.
            for (i = nameMap.Count - 1; i >= 0; i--)
            {
                pointsCount = 0;
                for (j = 0; j < nameMap[i].GlyphCorners.Length; j++)
                {
                    if (currentHandler.IsPointInRectangle(nameMap[i].GlyphCorners[j]))
                    {
                        pointsCount++;
                        // In partial mode, counting stops at the first inside corner.
                        if (containerInstance == true)
                        {
                            break;
                        }
                    }
                }

                if (pointsCount == 4 || (pointsCount > 0 & containerInstance == true))
                {
                    ln.Insert(0, pathMap[2 * i]);
                    ln.Insert(1, pathMap[2 * i + 1]);
                }
                else
                {
                    nameMap.DisconnectActivity(i);
                }
            }

            pathMap = ln.ToArray();
            // Starts are rebased so the first kept glyph starts at 0: starts of 300, 800 and 1300
            // become 0, 500 and 1000, while widths are left unchanged.
            if (pathMap.Length != 0)
            {
                double xw = pathMap[0];
                for (i = 0; i < pathMap.Length; i = i + 2)
                {
                    pathMap[i] = pathMap[i] - xw;
                }
            }
            return pathMap;
        }


    }
}
