/*
 * Parses a PDF content stream and collects its text in one of two modes chosen by the context's
 * EnableExtendedInformation flag. In extended mode each text-show operator becomes a
 * PdfTextFragment with glyph boxes, font data and inserted space glyphs. Otherwise only decoded
 * strings are kept. HandleOperator is the single entry point: it keeps the graphics-state stack,
 * follows marked-content nesting so each fragment carries an MCID, and recurses into form XObjects
 * through a nested DomainService parser whose results it merges. A pending ActualText value from a
 * /Span property list replaces the decoded text of the next text-show operator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Uwp
{
    internal class LineStack : PdfContentParser
    {
        /// <summary>
        /// Fragments built in extended mode, in content-stream order; nested form results are
        /// appended here after the form is parsed.
        /// </summary>
        protected List<PdfTextFragment> manager;

        /// <summary>
        /// Decoded strings collected when extended information is off; this list stays empty in
        /// extended mode except for what subclasses add.
        /// </summary>
        protected List<string> previousSyncObject;

        /// <summary>
        /// ActualText taken from the last /Span property list; it is used by the next text-show
        /// operator that finds a decoder for its font, then cleared, so it applies to one fragment
        /// or string only.
        /// </summary>
        private string actualText;

        /// <summary>
        /// Set to the operator just handled at the end of each HandleOperator call that passes
        /// validation.
        /// </summary>
        private PdfContentStreamOperatorType lastOperator;

        /// <summary>
        /// MCID of the enclosing marked-content section, or -1 when no section with an id is open.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Counts the marked-content sections opened while an id is active; the id is cleared when
        /// this count drops back to zero.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Returns the field itself, so a caller holding it sees fragments added later.
        /// </summary>
        internal List<PdfTextFragment> NavigateFunction
        {
            get
            {
                return manager;
            }
        }

        /// <summary>
        /// Returns the live string list used in plain-text mode.
        /// </summary>
        internal List<string> ChangeMethod
        {
            get
            {
                return previousSyncObject;
            }
        }

        /// <summary>
        /// Top-level parser with no container, no inherited MCID and a depth of zero.
        /// </summary>
        public LineStack(byte[] content)
            : base((PdfContentStreamContainer)null, content)
        {
            manager = new List<PdfTextFragment>();
            previousSyncObject = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = -1;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Used for nested content such as form XObjects, inheriting the caller's MCID. Starting
        /// the depth at 1 keeps that id alive through balanced BMC/EMC pairs inside the nested
        /// stream; with 0 the first EMC there would reset it to -1.
        /// </summary>
        internal LineStack(PdfContentStreamContainer container, PdfGraphicsState state, int contentId, byte[] content)
            : base(container, state, content)
        {
            manager = new List<PdfTextFragment>();
            previousSyncObject = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = contentId;
            markedContentDepth = (contentId != -1) ? 1 : 0;
        }

        /// <summary>
        /// Sets the active MCID without touching the nesting depth, so the next EMC that brings the
        /// depth to zero still clears it.
        /// </summary>
        internal void BuildWindow(int contentId)
        {
            markedContentId = contentId;
        }

        /// <summary>
        /// Later fragments are created with this container; fragments already built keep the one
        /// they were given.
        /// </summary>
        internal void ChangeComponent(PdfContentStreamContainer container)
        {
            contentStreamContainer = container;
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operators that fail validation are dropped without updating lastOperator.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            ToolbarEventArgs toolbarEventArgs = context as ToolbarEventArgs;
            // The top of the stack is changed in place by most operators below, so saved copies
            // beneath it are unaffected until restore.
            PdfGraphicsState pdfGraphicsState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // A copy is pushed rather than the current object, so q/Q pairs restore the
                // earlier values.
                PdfGraphicsState savedState = new PdfGraphicsState();
                savedState.UpdateFromGraphicsState(pdfGraphicsState);
                graphicsState.Push(savedState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced Q cannot empty the stack that
                // every other operator peeks.
                if (graphicsState.Count > 1)
                {
                    graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage pdfVisualImage = HandleInlineImage(new PdfContentStreamContainer(toolbarEventArgs.ResolveDeployment as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                toolbarEventArgs = (context as ToolbarEventArgs);
                PdfCosDictionary resolveDeployment = toolbarEventArgs.ResolveDeployment;
                PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
                // The name is looked up in the XObject entry of the current resource dictionary;
                // images and missing names fall through with no effect.
                PdfCosStream pdfCosStream = PdfContentStreamContainer.ExtractGroup(resolveDeployment, PdfNames.XObject, pdfCosName) as PdfCosStream;
                if (pdfCosStream != null && pdfCosStream.EnableForm("/Subtype", "") == "/Form")
                {
                    // A form /Matrix is combined into the CTM of the state handed to the nested
                    // parser. Without a /Matrix the current state object itself is passed.
                    PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
                    if (pdfCosArray != null)
                    {
                        PdfMatrix pdfMatrix = new PdfMatrix(pdfCosArray.NavigateNode());
                        pdfGraphicsState = PdfGraphicsState.Create(pdfGraphicsState);
                        pdfGraphicsState.CTM.Multiply(pdfMatrix);
                    }
                    // The nested parser inherits the current MCID, so text inside a form inside a
                    // tagged section keeps that tag.
                    DomainService domainService = new DomainService(new PdfFormXObject(pdfCosStream), pdfGraphicsState, markedContentId, workBuffer);
                    // For the length of the nested parse the form becomes the resource dictionary
                    // and points back to the enclosing one through /Parent; both are undone right
                    // after, so later operators in this stream resolve names against the original
                    // resources.
                    pdfCosStream[PdfNames.Parent] = resolveDeployment;
                    toolbarEventArgs.ResolveDeployment = pdfCosStream;
                    domainService.Context = toolbarEventArgs;
                    domainService.ParseContent(pdfCosStream.DecodedStream, true, true);
                    pdfCosStream[PdfNames.Parent] = null;
                    toolbarEventArgs.ResolveDeployment = resolveDeployment;
                    // The form's results go into whichever list matches the current mode.
                    if (toolbarEventArgs.JoinMenu.EnableExtendedInformation)
                    {
                        for (int i = 0; i < domainService.NavigateFunction.Count; i++)
                        {
                            manager.Add(domainService.NavigateFunction[i]);
                        }
                    }
                    else
                    {
                        previousSyncObject.AddRange(domainService.ChangeMethod);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                toolbarEventArgs = (context as ToolbarEventArgs);
                // The size is read from the second numeric operand and the font name from the
                // first object operand.
                pdfGraphicsState.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                pdfGraphicsState.FontDictionaryID = ((fontName != null) ? fontName.Value : "");
                pdfGraphicsState.FontDictionary = (PdfContentStreamContainer.ExtractGroup(toolbarEventArgs.ResolveDeployment, PdfNames.Font, fontName) as PdfCosDictionary);
                // When the font resource is missing, a Type1 Helvetica dictionary with
                // WinAnsiEncoding is put in its place so later text operators still find a font
                // and can decode.
                if (pdfGraphicsState.FontDictionary == null)
                {
                    pdfGraphicsState.FontDictionary = new PdfCosDictionaryContainer();
                    pdfGraphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    pdfGraphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    pdfGraphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    pdfGraphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
                }
                // One decoder is built per font dictionary and kept in the context, so it is
                // shared by every later operator and by nested forms using the same dictionary.
                if (!toolbarEventArgs.BuildAspect.ContainsKey(pdfGraphicsState.FontDictionary))
                {
                    toolbarEventArgs.BuildAspect[pdfGraphicsState.FontDictionary] = new ToolbarToken(pdfGraphicsState.FontDictionary, toolbarEventArgs.ConnectView);
                }
                // Metrics are only needed for geometry, so they are built only in extended mode
                // and stored only when a value comes back; text in a font without metrics gets no
                // boxes or spacing.
                if (toolbarEventArgs.JoinMenu.EnableExtendedInformation && !toolbarEventArgs.TestNetwork.ContainsKey(pdfGraphicsState.FontDictionary))
                {
                    PdfFontMetrics value = PdfFontMetrics.FreeDeployment(pdfGraphicsState.FontDictionary, toolbarEventArgs.BuildAspect[pdfGraphicsState.FontDictionary].OrderTextFile);
                    if (value != null)
                    {
                        toolbarEventArgs.TestNetwork[pdfGraphicsState.FontDictionary] = value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString pdfCosString = objectOperands[0] as PdfCosString;
                CopyPane(pdfGraphicsState, context as ToolbarEventArgs, pdfCosString, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The ' operator moves to the next line before showing its string.
                HandleMoveStartNextTextLine(pdfGraphicsState);
                PdfCosString nextLineString = objectOperands[0] as PdfCosString;
                CopyPane(pdfGraphicsState, context as ToolbarEventArgs, nextLineString, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word spacing from the first operand and character spacing
                // from the second before moving to the next line, so the new values already apply
                // to its own string.
                pdfGraphicsState.WordSpacing = doubleOperands[0];
                pdfGraphicsState.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(pdfGraphicsState);
                PdfCosString spacedString = objectOperands[0] as PdfCosString;
                CopyPane(pdfGraphicsState, context as ToolbarEventArgs, spacedString, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;
                toolbarEventArgs = (context as ToolbarEventArgs);
                // Text in a font that has no decoder in the context is skipped, and any pending
                // ActualText stays pending.
                if (pdfGraphicsState.FontDictionary != null && toolbarEventArgs.BuildAspect.ContainsKey(pdfGraphicsState.FontDictionary))
                {
                    ToolbarToken toolbarToken = toolbarEventArgs.BuildAspect[pdfGraphicsState.FontDictionary];
                    if (toolbarEventArgs.JoinMenu.EnableExtendedInformation)
                    {
                        List<PdfTextGlyph> glyphList = new List<PdfTextGlyph>();
                        double offset = 0.0;
                        double pendingOffset = 0.0;
                        // Numbers in the array shift the text; offset keeps their running sum for
                        // the whole array, while pendingOffset keeps only the sum after the last
                        // string.
                        for (int j = 0; j < textArray.Length; j++)
                        {
                            PdfCosString textString = textArray[j] as PdfCosString;
                            if (textString != null)
                            {
                                List<PdfTextGlyph> stringGlyphs = toolbarToken.ExitEditor(textString.BinaryValue);
                                for (int k = 0; k < stringGlyphs.Count; k++)
                                {
                                    // Every glyph of a string carries the running offset of all
                                    // numbers before it in its first corner's X.
                                    // DisconnectFunction subtracts this from the advance, so a
                                    // positive number moves text left. In [(AB) -200 (C)], A and B
                                    // carry 0 and C carries -200, which places C 200 units past
                                    // the end of B.
                                    stringGlyphs[k].GlyphCorners[0].X = offset;
                                }
                                // Numbers before a string are now carried by its glyphs, so only
                                // numbers after the last string remain pending.
                                pendingOffset = 0.0;
                                glyphList.AddRange(stringGlyphs);
                            }
                            else
                            {
                                PdfCosNumber pdfCosNumber = textArray[j] as PdfCosNumber;
                                if (pdfCosNumber != null)
                                {
                                    offset += pdfCosNumber.Value;
                                    pendingOffset += pdfCosNumber.Value;
                                }
                            }
                        }
                        // The vertical scale of CTM times Tm turns the font size into the rendered
                        // height given to the fragment.
                        PdfMatrix textMatrix = new PdfMatrix(pdfGraphicsState.CTM);
                        textMatrix.Multiply(pdfGraphicsState.Tm);
                        PdfPoint scaleFactor = textMatrix.GetScaleFactor();
                        PdfTextFragment pdfTextFragment = new PdfTextFragment(contentStreamContainer);
                        pdfTextFragment.FontSize = pdfGraphicsState.FontSize;
                        pdfTextFragment.PostScriptFontName = pdfGraphicsState.JoinLine();
                        pdfTextFragment.TestNetwork = pdfGraphicsState.FontDictionary;
                        pdfTextFragment.Glyphs = new PdfTextGlyphCollection(glyphList);
                        pdfTextFragment.MarkedContentIdentifier = markedContentId;
                        manager.Add(pdfTextFragment);
                        FreeBookmark(pdfTextFragment, pdfGraphicsState);
                        // Without metrics for the font, the fragment keeps its decoded glyphs but
                        // gets no boxes, no text and no advance of the line matrix.
                        if (toolbarEventArgs.TestNetwork.ContainsKey(pdfGraphicsState.FontDictionary))
                        {
                            PdfFontMetrics pdfFontMetrics = toolbarEventArgs.TestNetwork[pdfGraphicsState.FontDictionary];
                            double spaceWidth = pdfFontMetrics.SpaceWidth;
                            // A width of 128 glyph units is the gap threshold when the font gives
                            // no space width, and also for invisible text (render mode 3).
                            if (spaceWidth == 0.0 || pdfGraphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128.0;
                            }
                            pdfTextFragment.BuildAspect(pdfGraphicsState.FontSize * scaleFactor.Y, spaceWidth);
                            DisconnectFunction(pdfTextFragment, pdfGraphicsState, pdfFontMetrics, spaceWidth, toolbarEventArgs.JoinMenu);
                        }
                        // Trailing numbers belong to no glyph, so the line matrix is moved here
                        // instead. A trailing -500 at size 12 moves it 6 units right.
                        if (pendingOffset != 0.0)
                        {
                            pdfGraphicsState.Tlm.Translate(-pendingOffset * pdfGraphicsState.FontSize / 1000.0, 0.0);
                        }
                        // ActualText replaces the fragment's text; it also replaces the glyph's
                        // text when there is exactly one glyph, since the text cannot be shared
                        // among several.
                        if (toolbarEventArgs.JoinMenu.UseActualTextIfAvailable && actualText != null)
                        {
                            pdfTextFragment.Text = actualText;
                            if (pdfTextFragment.Glyphs.Count == 1)
                            {
                                pdfTextFragment.Glyphs[0].Text = actualText;
                            }
                            actualText = null;
                        }
                    }
                    else if (toolbarEventArgs.JoinMenu.UseActualTextIfAvailable && actualText != null)
                    {
                        // In plain mode a pending ActualText stands in for the decoded array and
                        // is consumed.
                        previousSyncObject.Add(actualText);
                        actualText = null;
                    }
                    else
                    {
                        // Numbers in the array are ignored here; the decoded strings are joined
                        // with no spaces between them.
                        StringBuilder stringBuilder = new StringBuilder();
                        for (int l = 0; l < textArray.Length; l++)
                        {
                            PdfCosString textString = textArray[l] as PdfCosString;
                            if (textString != null)
                            {
                                string text = toolbarToken.CloseLine(textString.BinaryValue);
                                stringBuilder.Append(text);
                            }
                        }
                        previousSyncObject.Add(stringBuilder.ToString());
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // ActualText is read only when the tag is /Span; an MCID is read for any tag.
                bool isSpan = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tagName = objectOperands[0] as PdfCosName;
                    if (tagName != null)
                    {
                        isSpan = (tagName.Value == "/Span");
                    }
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary pdfCosDictionary = objectOperands[1] as PdfCosDictionary;
                    if (pdfCosDictionary != null)
                    {
                        int contentId = pdfCosDictionary.ListPage(PdfNames.MCID, -1);
                        // An MCID already active is kept, so text in nested tagged sections
                        // carries the outermost id.
                        if (contentId != -1 && markedContentId == -1)
                        {
                            markedContentId = contentId;
                        }
                        if (isSpan)
                        {
                            actualText = pdfCosDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }
                // Depth counts only once some id is active. In BDC /P <</MCID 5>> BMC EMC EMC the
                // depth goes 1, 2, 1, 0 and the id goes back to -1 at the last EMC.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no id, but it must be counted inside a tagged section so its EMC
                // does not close the outer one early.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                }
                // Reaching zero clears the id, including after an EMC that had nothing to close.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }
            }
            else if (toolbarEventArgs.JoinMenu.EnableExtendedInformation)
            {
                // The text-positioning and matrix operators are tracked only in extended mode; in
                // plain mode the CTM and text matrices are not kept up to date because no geometry
                // is produced.
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(pdfGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(pdfGraphicsState);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(pdfGraphicsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(pdfGraphicsState, doubleOperands);
                }
            }
            lastOperator = op;
        }

        /// <summary>
        /// Handles a single string for Tj, ' and " in the same way as the array branch of
        /// HandleOperator, but with no array offsets: each glyph's first corner X is left as the
        /// decoder produced it, and DisconnectFunction subtracts it from the advance. Virtual so
        /// subclasses can change how a shown string is recorded.
        /// </summary>
        protected internal virtual void CopyPane(PdfGraphicsState state, ToolbarEventArgs eventArgs, PdfCosString textString, PdfContentStreamOperatorType operatorType, int contentId)
        {
            byte[] binaryValue = textString.BinaryValue;
            if (state.FontDictionary != null && eventArgs.BuildAspect.ContainsKey(state.FontDictionary))
            {
                ToolbarToken toolbarToken = eventArgs.BuildAspect[state.FontDictionary];
                if (eventArgs.JoinMenu.EnableExtendedInformation)
                {
                    // The fragment is added before its geometry and text are filled in, so
                    // FreeBookmark and DisconnectFunction both work on the stored object.
                    List<PdfTextGlyph> value = toolbarToken.ExitEditor(binaryValue);
                    PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
                    pdfMatrix.Multiply(state.Tm);
                    PdfPoint scaleFactor = pdfMatrix.GetScaleFactor();
                    PdfTextFragment pdfTextFragment = new PdfTextFragment(contentStreamContainer);
                    pdfTextFragment.FontSize = state.FontSize;
                    pdfTextFragment.PostScriptFontName = state.JoinLine();
                    pdfTextFragment.TestNetwork = state.FontDictionary;
                    pdfTextFragment.Glyphs = new PdfTextGlyphCollection(value);
                    pdfTextFragment.MarkedContentIdentifier = contentId;
                    manager.Add(pdfTextFragment);
                    FreeBookmark(pdfTextFragment, state);
                    // Without metrics for this font the fragment has no text, no boxes and does
                    // not advance the line matrix.
                    if (eventArgs.TestNetwork.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics pdfFontMetrics = eventArgs.TestNetwork[state.FontDictionary];
                        double spaceWidth = pdfFontMetrics.SpaceWidth;
                        if (spaceWidth == 0.0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128.0;
                        }
                        pdfTextFragment.BuildAspect(state.FontSize * scaleFactor.Y, spaceWidth);
                        DisconnectFunction(pdfTextFragment, state, pdfFontMetrics, spaceWidth, eventArgs.JoinMenu);
                    }
                    if (eventArgs.JoinMenu.UseActualTextIfAvailable && actualText != null)
                    {
                        pdfTextFragment.Text = actualText;
                        if (pdfTextFragment.Glyphs.Count == 1)
                        {
                            pdfTextFragment.Glyphs[0].Text = actualText;
                        }
                        actualText = null;
                    }
                }
                else
                {
                    // The return skips decoding because the ActualText replaces the string.
                    if (eventArgs.JoinMenu.UseActualTextIfAvailable && actualText != null)
                    {
                        previousSyncObject.Add(actualText);
                        actualText = null;
                        return;
                    }
                    string decodedText = toolbarToken.CloseLine(binaryValue);
                    previousSyncObject.Add(decodedText);
                }
            }
        }

        /// <summary>
        /// Empty hook called right after a fragment is added and before its geometry is computed.
        /// </summary>
        protected virtual void FreeBookmark(PdfTextFragment fragment, PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Sets each glyph's box and typographic box from the font metrics, moves the text line
        /// matrix past the string, filters by area, and builds the fragment text with spaces
        /// inserted where gaps reach spaceWidth. positions holds a start and a width per glyph, in
        /// thousandths of text space before scaling.
        /// </summary>
        protected void DisconnectFunction(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics fontMetrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            fragment.FontMetrics = fontMetrics;
            PdfTextGlyphCollection glyphs = fragment.Glyphs;
            double advance = 0.0;
            double savedX = 0.0;
            double verticalAdvance;
            double glyphWidth = 0.0;
            // An ascent of 1 or less is treated as missing and replaced by 750. With a cap height,
            // the ascent is raised to at least the cap height and, if above twice it, set to 1.2
            // times it: ascent 1500 with cap height 700 becomes 840.
            double ascent = (fontMetrics.Ascent > 1.0) ? fontMetrics.Ascent : 750.0;
            if (fontMetrics.CapHeight > 0.0)
            {
                if (ascent < fontMetrics.CapHeight)
                {
                    ascent = fontMetrics.CapHeight;
                }
                if (ascent > 2.0 * fontMetrics.CapHeight)
                {
                    ascent = fontMetrics.CapHeight * 1.2;
                }
            }
            // The descent is the font's when negative, otherwise 15 percent of the ascent below
            // the baseline; a descent deeper than the ascent is reset the same way. With ascent
            // 840 the fallback is -126.
            double descent = (fontMetrics.Descent < 0.0) ? fontMetrics.Descent : (-0.15 * ascent);
            if (descent < 0.0 - ascent)
            {
                descent = -0.15 * ascent;
            }
            // Glyph metrics are in thousandths of the font size, so size 12 gives a scale of
            // 0.012.
            double scale = state.FontSize / 1000.0;
            double[] positions = new double[glyphs.Count * 2];
            // Corners are computed relative to the line start and then mapped through one matrix
            // built from the CTM, the text line matrix and the text rise.
            PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
            pdfMatrix.Multiply(state.Tlm);
            pdfMatrix.Translate(0.0, state.TextRise);
            bool verticalMode = fontMetrics.ConnectView;
            fragment.ConnectView = verticalMode;
            double verticalOffset = 0.0;
            // Character spacing is given in text-space units and is converted to glyph units here
            // so it adds directly to widths; a zero font size yields zero instead of dividing by
            // zero.
            double characterSpacing = (state.FontSize != 0.0) ? (state.CharacterSpacing * 1000.0 / state.FontSize) : 0.0;
            for (int i = 0; i < glyphs.Count; i++)
            {
                PdfPoint[] glyphCorners = glyphs[i].GlyphCorners;
                PdfPoint[] typographicGlyphCorners = glyphs[i].TypographicGlyphCorners;
                if (!verticalMode)
                {
                    glyphWidth = fontMetrics.JoinMenu(glyphs[i].FormatAssembly);
                    // Word spacing is added only to glyph code 32 whose text is a space, converted
                    // into glyph units like the character spacing.
                    if (glyphs[i].FormatAssembly == 32 && glyphs[i].Text == " ")
                    {
                        glyphWidth += state.WordSpacing * 1000.0 / state.FontSize;
                    }
                    // The start subtracts the TJ offset stored in the first corner; the corner is
                    // then overwritten with scaled coordinates, so the stored offset is read only
                    // once.
                    positions[2 * i] = advance - glyphCorners[0].X;
                    positions[2 * i + 1] = glyphWidth;
                    // Corners run baseline-left, baseline-right, ascent-right, ascent-left; X is
                    // scaled by the font scale and by HorizontalScaling as a factor, Y by the font
                    // scale only.
                    glyphCorners[0].X = (advance - glyphCorners[0].X) * scale * state.HorizontalScaling;
                    glyphCorners[0].Y = 0.0;
                    glyphCorners[1].X = glyphCorners[0].X + glyphWidth * scale * state.HorizontalScaling;
                    glyphCorners[1].Y = 0.0;
                    glyphCorners[2].X = glyphCorners[1].X;
                    glyphCorners[2].Y = ascent * scale;
                    glyphCorners[3].X = glyphCorners[0].X;
                    glyphCorners[3].Y = ascent * scale;
                    typographicGlyphCorners[0].X = glyphCorners[0].X;
                    typographicGlyphCorners[0].Y = descent * scale;
                    typographicGlyphCorners[1].X = glyphCorners[1].X;
                    typographicGlyphCorners[1].Y = descent * scale;
                    typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
                    typographicGlyphCorners[2].Y = ascent * scale;
                    typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
                    typographicGlyphCorners[3].Y = ascent * scale;
                    // The advance adds width and character spacing but not the TJ offset, because
                    // each glyph carries the running offset sum rather than its own change.
                    advance = advance + glyphWidth + characterSpacing;
                }
                else
                {
                    // In vertical mode the box is centred horizontally at plus and minus the
                    // second metric value, its height is the third value, and each start is
                    // recorded as 0.
                    double[] verticalMetrics = fontMetrics.ProcessFunction(glyphs[i].FormatAssembly);
                    glyphWidth = verticalMetrics[1] * 2.0;
                    positions[2 * i] = 0.0;
                    positions[2 * i + 1] = glyphWidth;
                    // The original X, holding any array offset, shifts this glyph down and is kept
                    // for the line-matrix move after the loop.
                    savedX = glyphCorners[0].X;
                    glyphCorners[0].X = (0.0 - verticalMetrics[1]) * scale * state.HorizontalScaling;
                    glyphCorners[0].Y = (0.0 - verticalMetrics[2] + verticalOffset - savedX) * scale;
                    glyphCorners[1].X = glyphCorners[0].X + glyphWidth * scale * state.HorizontalScaling;
                    glyphCorners[1].Y = glyphCorners[0].Y;
                    glyphCorners[2].X = glyphCorners[1].X;
                    glyphCorners[2].Y = glyphCorners[1].Y + verticalMetrics[2] * scale;
                    glyphCorners[3].X = glyphCorners[0].X;
                    glyphCorners[3].Y = glyphCorners[0].Y + verticalMetrics[2] * scale;
                    typographicGlyphCorners[0].X = glyphCorners[0].X;
                    typographicGlyphCorners[0].Y = glyphCorners[0].Y + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicGlyphCorners[1].X = glyphCorners[1].X;
                    typographicGlyphCorners[1].Y = glyphCorners[0].Y + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
                    typographicGlyphCorners[2].Y = glyphCorners[2].Y;
                    typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
                    typographicGlyphCorners[3].Y = glyphCorners[3].Y;
                    // The vertical advance is the first metric value, or the negated third value
                    // when that is zero.
                    verticalAdvance = verticalMetrics[0];
                    if (verticalAdvance == 0.0)
                    {
                        verticalAdvance = 0.0 - verticalMetrics[2];
                    }
                    verticalOffset = verticalOffset + verticalAdvance + characterSpacing;
                }
                // Mapping into page space is done after the local box is complete, for both box
                // kinds.
                pdfMatrix.TransformPoints(glyphCorners);
                pdfMatrix.TransformPoints(typographicGlyphCorners);
            }
            double totalWidth = 0.0;
            if (glyphs.Count > 0)
            {
                // In horizontal mode the line advance equals the last glyph's start plus its width,
                // so TJ shifts inside the fragment count. Glyphs 0 to 600 and 600 to 1100 give
                // 1100, or 13.2 units at size 12.
                totalWidth = positions[positions.Length - 2] + positions[positions.Length - 1];
            }
            // The line matrix is moved along the writing direction so the next text-show operator
            // starts where this one ended.
            if (verticalMode)
            {
                state.Tlm.Translate(0.0, (verticalOffset - savedX) * scale);
            }
            else
            {
                state.Tlm.Translate(totalWidth * scale * state.HorizontalScaling, 0.0);
            }
            // With an area set, glyphs outside it are dropped and the positions are rebuilt to
            // match before text is assembled.
            if (extractionContext != null && extractionContext.EditAction != null)
            {
                positions = FilterGlyphsByArea(glyphs, extractionContext.EditAction, extractionContext.IncludePartialMatches, positions);
            }
            StringBuilder stringBuilder = new StringBuilder();
            List<int> spaceIndexes = new List<int>();
            for (int l = 0; l < positions.Length; l += 2)
            {
                // A space is added when the gap from the previous glyph's end reaches spaceWidth
                // and neither glyph is already a space. With spaceWidth 250, a glyph at 0 of width
                // 500 followed by one at 800 leaves a gap of 300 and gets a space. In vertical
                // mode every start is 0, so no gap is positive while widths are non-negative.
                if (l != 0 && positions[l] - (positions[l - 2] + positions[l - 1]) >= spaceWidth && glyphs[l / 2].Text != " " && glyphs[(l - 2) / 2].Text != " ")
                {
                    stringBuilder.Append(" ");
                    spaceIndexes.Add(l / 2);
                }
                stringBuilder.Append(glyphs[l / 2].Text);
            }
            // Each insert shifts later glyphs by one, so the m-th recorded index is moved by m:
            // indexes 3 and 7 become inserts at 3 and then 8.
            for (int m = 0; m < spaceIndexes.Count; m++)
            {
                InsertSpaceGlyph(glyphs, spaceIndexes[m] + m);
            }
            fragment.Text = stringBuilder.ToString();
        }

        /// <summary>
        /// Builds a synthetic space glyph that fills the gap between its neighbours, so the glyph
        /// list lines up with the text that gained the space.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph pdfTextGlyph = new PdfTextGlyph();
            pdfTextGlyph.IncreaseServer = true;
            pdfTextGlyph.Text = " ";
            pdfTextGlyph.FormatAssembly = 0;
            pdfTextGlyph.FindMenu = 1;
            pdfTextGlyph.GlyphCorners = new PdfPoint[4]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            // At the front the box runs from X = 0 to the first glyph's left edge, taking its
            // heights from that glyph.
            if (index == 0)
            {
                pdfTextGlyph.GlyphCorners[0].X = 0.0;
                pdfTextGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                pdfTextGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                pdfTextGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                pdfTextGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                pdfTextGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                pdfTextGlyph.GlyphCorners[3].X = 0.0;
                pdfTextGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
                pdfTextGlyph.TypographicGlyphCorners[0].X = 0.0;
                pdfTextGlyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                pdfTextGlyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                pdfTextGlyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                pdfTextGlyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                pdfTextGlyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                pdfTextGlyph.TypographicGlyphCorners[3].X = 0.0;
                pdfTextGlyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // The box's left side comes from the previous glyph's right corners and its right
                // side from the next glyph's left corners, for both box kinds.
                pdfTextGlyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                pdfTextGlyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                pdfTextGlyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                pdfTextGlyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                pdfTextGlyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                pdfTextGlyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                pdfTextGlyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                pdfTextGlyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;
                pdfTextGlyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                pdfTextGlyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
                pdfTextGlyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                pdfTextGlyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
                pdfTextGlyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                pdfTextGlyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
                pdfTextGlyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                pdfTextGlyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }
            glyphs.SplitBuilder(index, pdfTextGlyph);
        }

        /// <summary>
        /// Keeps the glyphs that fall in the area and returns the matching positions, rebased so
        /// the first kept glyph starts at 0. A glyph passes with all four corners inside, or with
        /// any one corner when partial matches are allowed.
        /// </summary>
        private double[] FilterGlyphsByArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] positions)
        {
            List<double> list = new List<double>(positions.Length);
            int cornersInside = 0;
            // Glyphs are visited from the end, so removing a failing one leaves the indexes of the
            // glyphs not yet visited unchanged.
            for (int glyphIndex = glyphs.Count - 1; glyphIndex >= 0; glyphIndex--)
            {
                cornersInside = 0;
                for (int i = 0; i < glyphs[glyphIndex].GlyphCorners.Length; i++)
                {
                    if (area.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[i]))
                    {
                        cornersInside++;
                        // For partial matches one corner is enough, so the check stops at the
                        // first hit.
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }
                if (cornersInside == 4 || (cornersInside > 0 && includePartialMatches))
                {
                    // Each kept pair is put at the front, so after the backward walk the pairs are
                    // back in forward order.
                    list.Insert(0, positions[2 * glyphIndex]);
                    list.Insert(1, positions[2 * glyphIndex + 1]);
                }
                else
                {
                    glyphs.OrderTextFile(glyphIndex);
                }
            }
            positions = list.ToArray();
            // Only starts are shifted and widths stay the same; kept starts 600 and 1100 become 0
            // and 500, so the first gap check measures from the first kept glyph.
            if (positions.Length != 0)
            {
                double firstPosition = positions[0];
                for (int j = 0; j < positions.Length; j += 2)
                {
                    positions[j] -= firstPosition;
                }
            }
            return positions;
        }
    }
}
