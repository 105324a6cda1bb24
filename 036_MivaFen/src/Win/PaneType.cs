/*
 * Walks a PDF content stream operator by operator, keeps graphics and text state, and turns
 * text-showing operators into output. When RemoveAssistant.EnableExtendedInformation is on, each
 * shown string becomes a PdfTextFragment whose glyph boxes are placed in page space and whose text
 * gets gap-based word breaks; otherwise only the decoded strings are gathered. Marked-content
 * operators track the current MCID and a pending ActualText, which the next shown string uses up.
 * Fonts are resolved on Tf and cached in the shared EditorInfo context that every text operator
 * reads. Form XObjects are parsed by a nested StoreLoader and its results are merged back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Shading;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Content;

namespace MivaFen.Win
{
    /// <summary>
    /// Content parser that gathers text from a content stream: fragments with geometry in extended
    /// mode, plain strings otherwise. The context must be an EditorInfo, because nearly every
    /// branch casts to it and reads its dictionaries.
    /// </summary>
    class PaneType : PdfContentParser
    {
        #region Data Members

        /// <summary>
        /// Fragments built in extended mode, in the order their showing operators were met,
        /// followed by any merged from nested forms.
        /// </summary>
        protected List<PdfTextFragment> messagePosition;
        /// <summary>
        /// Plain decoded strings gathered when extended information is off, one entry per showing
        /// operator or ActualText replacement.
        /// </summary>
        protected List<string> wrapperID;
        /// <summary>
        /// Pending ActualText set by a matching BDC. The next showing operator consumes it and
        /// resets it to null, so it replaces the text of one string only.
        /// </summary>
        private string outputCache;
        /// <summary>
        /// Operator most recently handled. It is written at the end of HandleOperator, so early
        /// returns (invalid operands, an XObject cycle) leave it unchanged.
        /// </summary>
        private PdfContentStreamOperatorType cancelSet;
        /// <summary>
        /// MCID of the enclosing marked content, or -1 when none is active. It is copied onto each
        /// fragment as MarkedContentIdentifier.
        /// </summary>
        private int previousVariable;
        /// <summary>
        /// Marked-content nesting depth, counted only while an MCID is active. When it returns to
        /// zero, previousVariable is reset to -1.
        /// </summary>
        private int lockPosition;

        #endregion

        #region Constructors


        /// <summary>
        /// Top-level constructor: no container, no inherited MCID and depth zero, so the first BDC
        /// carrying an MCID sets the identifier.
        /// </summary>
        public PaneType(byte[] lastFont)
            : base((PdfContentStreamContainer)null, lastFont)
        {
            messagePosition = new List<PdfTextFragment>();
            wrapperID = new List<string>();

            cancelSet = PdfContentStreamOperatorType.Stroke;

            previousVariable = -1;
            lockPosition = 0;
        }

        /// <summary>
        /// Constructor for nested parsing, such as a form XObject. wrapperCount is the MCID
        /// inherited from the caller. If it is not -1, the depth starts at 1, so one unmatched EMC
        /// inside the stream clears it. For example, MCID 7 gives depth 1; an EMC drops it to 0 and
        /// previousVariable becomes -1.
        /// </summary>
        internal PaneType(PdfContentStreamContainer lastFont, PdfGraphicsState lastPath, int wrapperCount, byte[] propStoreHeader)
            : base(lastFont, lastPath, propStoreHeader)
        {
            messagePosition = new List<PdfTextFragment>();
            wrapperID = new List<string>();

            cancelSet = PdfContentStreamOperatorType.Stroke;

            previousVariable = wrapperCount;
            lockPosition = wrapperCount != -1 ? 1 : 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the live fragment list rather than a copy. The parent parser reads it after
        /// parsing a form XObject.
        /// </summary>
        internal List<PdfTextFragment> DeleteVector
        {
            get
            {
                return messagePosition;
            }           
        }

        /// <summary>
        /// Returns the live list of plain strings. A parent parser appends it to its own list in
        /// non-extended mode.
        /// </summary>
        internal List<string> SearchClient
        {
            get
            {
                return wrapperID;
            }           
        }

        /// <summary>
        /// Overrides the current MCID directly. The nesting depth is left alone, so a later EMC at
        /// depth zero still resets it to -1.
        /// </summary>
        internal void SplitControl(int lastFont)
        {
            previousVariable = lastFont;
        }

        /// <summary>
        /// Replaces the base container. Fragments created afterwards are constructed with this
        /// container.
        /// </summary>
        internal void HidePartition(PdfContentStreamContainer lastFont)
        {
            contentStreamContainer = lastFont;
        }


        /// <summary>
        /// Dispatches one operator. State operators update the top of graphicsState, text operators
        /// produce output through FormatActivator or the TJ branch, and marked-content operators
        /// maintain the MCID and depth. ancestors holds the form streams currently being parsed and
        /// prevents recursive Do loops.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op,
                                            double[] doubleOperands,
                                            List<PdfCosObject> objectOperands,
                                            HashSet<PdfCosDictionary> ancestors)
        {
            if (IsValidOperator(op, doubleOperands, objectOperands) == false)
                return;

            EditorInfo editorInfo = context as EditorInfo;

            // All text and font changes below are made on this top-of-stack state, so q/Q
            // bracketing scopes them.
            PdfGraphicsState currentGS = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy of the current state, so changes made until the matching Q leave
                // the saved one untouched.
                PdfGraphicsState gs = new PdfGraphicsState();
                gs.UpdateFromGraphicsState(currentGS);

                graphicsState.Push(gs);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced Q cannot empty the stack.
                // Peek at the top of the method depends on this.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState gs = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images are parsed with a container built from the current resource
                // dictionary so that the image data is consumed from the stream.
                PdfVisualImage image = HandleInlineImage(new PdfContentStreamContainer(editorInfo.EditDatabase as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                editorInfo = context as EditorInfo;
                PdfCosDictionary document = editorInfo.EditDatabase;
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // Resolves the XObject name through the current resource dictionary. A name that
                // does not resolve to a stream is ignored.
                PdfCosStream xObjectStream = PdfContentStreamContainer.FormatCondition(document, PdfNames.XObject, xObjectName) as PdfCosStream;

                if (xObjectStream != null)
                {
                    // Only streams whose value read through ClearEditor matches the second string
                    // are parsed as nested content; any other XObject is skipped.
                    if (xObjectStream.ClearEditor(ActivatorEditor.ConnectActivity(1103), "") == ActivatorEditor.ConnectActivity(14802))
                    {
                        // A stream already in ancestors is being parsed further up the call chain.
                        // Returning here stops infinite recursion on self-referencing forms.
                        if (ancestors.Contains(xObjectStream))
                            return;

                        ancestors.Add(xObjectStream);

                        PdfCosArray matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            // The form's /Matrix is applied to the CTM of the state returned by
                            // PdfGraphicsState.Create. That state is then handed to the nested
                            // parser, so glyph positions inside the form reflect the matrix.
                            PdfMatrix xobjectMatrix = new PdfMatrix(matrixArray.ExtractCommand());
                            currentGS = PdfGraphicsState.Create(currentGS);
                            currentGS.CTM.Multiply(xobjectMatrix);
                        }

                        // The nested parser inherits the current MCID, so text in the form is
                        // tagged with the enclosing marked content.
                        StoreLoader cc = new StoreLoader(new PdfFormXObject(xObjectStream), currentGS, previousVariable, workBuffer);
                        // For the duration of the nested parse, the form's /Parent and the
                        // context's EditDatabase point at the form, and resource lookups go
                        // through it. Both are restored right after parsing, so the caller's
                        // lookups use the outer dictionary again.
                        xObjectStream[PdfNames.Parent] = document;

                        editorInfo.EditDatabase = xObjectStream;
                        cc.Context = editorInfo;

                        cc.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);

                        xObjectStream[PdfNames.Parent] = null;
                        editorInfo.EditDatabase = document;

                        // The nested results are merged according to the same mode flag the nested
                        // parser used, so only one of its two lists holds data.
                        if (editorInfo.RemoveAssistant.EnableExtendedInformation)
                        {
                            for (int i = 0; i < cc.DeleteVector.Count; i++)
                            {
                                messagePosition.Add(cc.DeleteVector[i]);
                            }
                        }
                        else
                        {
                            wrapperID.AddRange(cc.SearchClient);
                        }

                        // Removing the stream after parsing allows the same form to be drawn again
                        // later, for example by another Do on the page, without being mistaken for
                        // a cycle.
                        bool exit = ancestors.Remove(xObjectStream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                editorInfo = context as EditorInfo;

                // Tf operands: doubleOperands[1] is the size and objectOperands[0] is the font
                // resource name. A missing name gives an empty FontDictionaryID.
                currentGS.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;

                currentGS.FontDictionaryID = fontName != null ? fontName.Value : "";
                currentGS.FontDictionary = PdfContentStreamContainer.FormatCondition(editorInfo.EditDatabase, PdfNames.Font, fontName) as PdfCosDictionary;

                // If the name does not resolve, a Type1 WinAnsi dictionary with a fixed base font
                // is built so that text operators still have a font to map through.
                if (currentGS.FontDictionary == null)
                {
                    currentGS.FontDictionary = new PdfCosDictionaryContainer();
                    currentGS.FontDictionary[PdfNames.Type] = (PdfNames.Font);
                    currentGS.FontDictionary[PdfNames.Subtype] = (PdfNames.Type1);
                    currentGS.FontDictionary[PdfNames.Encoding] = (PdfNames.WinAnsiEncoding);
                    currentGS.FontDictionary[PdfNames.BaseFont] = (new PdfCosName(ActivatorEditor.ConnectActivity(25349)));
                }

                // One DialogSite mapper is created per font dictionary and reused for every later
                // string in that font, across nested forms too, since the context is shared.
                if (!editorInfo.DisposeSymbol.ContainsKey(currentGS.FontDictionary))
                {
                    editorInfo.DisposeSymbol[currentGS.FontDictionary] = new DialogSite(currentGS.FontDictionary, editorInfo.FindSolution);
                }

                if (editorInfo.RemoveAssistant.EnableExtendedInformation)
                {
                    // Metrics are computed once per font dictionary. If SortControl returns null,
                    // nothing is cached, and DeletePlugin is skipped for strings in that font.
                    if (!editorInfo.UpdateTemplate.ContainsKey(currentGS.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.SortControl(currentGS.FontDictionary, editorInfo.DisposeSymbol[currentGS.FontDictionary].ConnectActivity);

                        if (fontMetrics != null)
                        {
                            editorInfo.UpdateTemplate[currentGS.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;

                // Tj shows the string at the current text position, tagged with the current MCID.
                FormatActivator(currentGS, context as EditorInfo, text, op, previousVariable);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // ' moves to the next line before showing, so the move must come first for the
                // glyphs to land on the new line.
                HandleMoveStartNextTextLine(currentGS);

                PdfCosString text = objectOperands[0] as PdfCosString;

                FormatActivator(currentGS, context as EditorInfo, text, op, previousVariable);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // " takes word and character spacing from its two numeric operands. They are
                // stored before the line move and the show, so they apply to this string and
                // persist for later ones.
                currentGS.WordSpacing = doubleOperands[0];
                currentGS.CharacterSpacing = doubleOperands[1];

                HandleMoveStartNextTextLine(currentGS);

                PdfCosString text = objectOperands[0] as PdfCosString;

                FormatActivator(currentGS, context as EditorInfo, text, op, previousVariable);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // TJ: an array of strings and numeric adjustments. As with Tj, nothing is produced
                // unless the current font has a cached mapper.
                PdfCosArray array = objectOperands[0] as PdfCosArray;

                editorInfo = context as EditorInfo;
                if (currentGS.FontDictionary != null)
                {
                    if (editorInfo.DisposeSymbol.ContainsKey(currentGS.FontDictionary))
                    {
                        DialogSite fontGlyphMapper = editorInfo.DisposeSymbol[currentGS.FontDictionary];

                        if (editorInfo.RemoveAssistant.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                            // pos sums every numeric adjustment seen so far, in thousandths of
                            // text space. textLength sums only those after the most recent string,
                            // because each string resets it.
                            double pos = 0;
                            double textLength = 0;

                            for (int i = 0; i < array.Length; i++)
                            {
                                PdfCosString s = array[i] as PdfCosString;

                                if (s != null)
                                {
                                    // Each string's glyphs get GlyphCorners[0].X set to the
                                    // running adjustment total. DeletePlugin subtracts it from the
                                    // advance, so a positive number shifts later glyphs left. In
                                    // [(A) 120 (B)], B starts 120 units before A's end.
                                    List<PdfTextGlyph> ss = fontGlyphMapper.RegisterClient(s.BinaryValue);
                                    for (int j = 0; j < ss.Count; j++)
                                    {
                                        ss[j].GlyphCorners[0].X = pos;
                                    }

                                    textLength = 0;

                                    glyphs.AddRange(ss);
                                }
                                else
                                {
                                    PdfCosNumber num = array[i] as PdfCosNumber;
                                    if (num != null)
                                    {
                                        pos += num.Value;
                                        textLength += num.Value;
                                    }
                                }
                            }

                            // CTM times Tm gives the scale from text space to the page. The
                            // vertical factor sy scales the font size passed to IncreaseSelection.
                            PdfMatrix mat = new PdfMatrix(currentGS.CTM);
                            mat.Multiply(currentGS.Tm);
                            double sx, sy;
                            mat.GetScaleFactor(out sx, out sy);

                            PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);

                            fragment.FontSize = currentGS.FontSize;
                            fragment.PostScriptFontName = currentGS.GenerateDialog();
                            fragment.ConnectMemory = currentGS.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            // The whole TJ array becomes a single fragment tagged with the current
                            // MCID.
                            fragment.MarkedContentIdentifier = previousVariable;

                            messagePosition.Add(fragment);

                            // The hook runs after the fragment is listed but before its geometry
                            // and text are filled in by DeletePlugin.
                            OrderStream(fragment, currentGS);

                            if (editorInfo.UpdateTemplate.ContainsKey(currentGS.FontDictionary))
                            {
                                PdfFontMetrics metrics = editorInfo.UpdateTemplate[currentGS.FontDictionary];
                                double spaceWidth = metrics.SpaceWidth;

                                // A font reporting zero space width falls back to 128 glyph units
                                // as the gap threshold for inserting word breaks.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }

                                fragment.IncreaseSelection(currentGS.FontSize * sy, spaceWidth);
                                // DeletePlugin places the glyph boxes, advances Tlm by the glyph
                                // widths and builds fragment.Text.
                                DeletePlugin(fragment, currentGS, metrics, spaceWidth, editorInfo.RemoveAssistant);
                            }

                            if (textLength != 0)
                            {
                                // Trailing adjustments move Tlm left by number × size / 1000. For
                                // example, [(AB) 50] at size 12 moves it by -0.6.
                                currentGS.Tlm.Translate(-textLength * currentGS.FontSize / 1000, 0);
                            }

                            // ActualText overrides the text computed above. It is also written
                            // onto the glyph when there is just one, since a single glyph can
                            // carry the whole replacement.
                            if (editorInfo.RemoveAssistant.UseActualTextIfAvailable && outputCache != null)
                            {
                                fragment.Text = outputCache;
                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = outputCache;
                                }
                                
                                outputCache = null;
                            }
                        }
                        else if (editorInfo.RemoveAssistant.UseActualTextIfAvailable && outputCache != null)
                        {
                            // In plain mode, a pending ActualText stands in for the whole TJ
                            // array, and its strings are not decoded.
                            wrapperID.Add(outputCache);

                            outputCache = null;
                        }
                        else
                        {
                            // Plain mode decodes each string with the mapper and joins them.
                            // Numeric adjustments are ignored, so no gap-based word breaks are
                            // added here.
                            StringBuilder sb = new StringBuilder();

                            for (int i = 0; i < array.Length; i++)
                            {
                                PdfCosString s = array[i] as PdfCosString;

                                if (s != null)
                                {
                                    string ss = fontGlyphMapper.OrderDockingPane(s.BinaryValue);
                                    sb.Append(ss);
                                }
                            }

                            wrapperID.Add(sb.ToString());
                        }

                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                bool isSettingActualText = false;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        // The tag is compared with a fixed string. Only a matching tag lets the
                        // property list's ActualText become pending.
                        isSettingActualText = tag.Value == ActivatorEditor.ConnectActivity(81821);
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary props = objectOperands[1] as PdfCosDictionary;

                    if (props != null)
                    {
                        // An MCID is taken only when none is active, so the outermost marked
                        // content keeps its identifier through nested BDCs.
                        int mcid = props.SplitCommand(PdfNames.MCID, -1);

                        if (mcid != -1 && previousVariable == -1)
                        {
                            previousVariable = mcid;
                        }

                        if (isSettingActualText)
                        {
                            outputCache = props.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Depth is counted only while an MCID is active. For example, BDC with MCID 5
                // gives depth 1, BMC gives 2, EMC gives 1, and a second EMC gives 0 and clears the
                // MCID.
                if (previousVariable != -1)
                {
                    lockPosition++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no MCID, so it only deepens an already active sequence. That keeps
                // its EMC from ending the outer one early.
                if (lockPosition > 0)
                {
                    lockPosition++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (lockPosition > 0)
                {
                    lockPosition--;
                }

                // Also runs when the depth was already zero, so a stray EMC leaves the MCID at -1.
                if (lockPosition == 0)
                {
                    previousVariable = -1;
                }
            }
            else if (editorInfo.RemoveAssistant.EnableExtendedInformation)
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(currentGS);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(currentGS);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(currentGS, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(currentGS, doubleOperands);
                }
            }

            cancelSet = op;
        }


        /// <summary>
        /// Handles a single-string show. It needs a font dictionary with a cached mapper; otherwise
        /// the string produces no output. handlerHandle is the MCID stamped on the fragment, and
        /// propStoreHeader is not read here.
        /// </summary>
        protected internal virtual void FormatActivator(PdfGraphicsState lastFont, EditorInfo lastPath, PdfCosString wrapperCount, PdfContentStreamOperatorType propStoreHeader, int handlerHandle)
        {
            byte[] bytes = wrapperCount.BinaryValue;

            if (lastFont.FontDictionary != null)
            {
                if (lastPath.DisposeSymbol.ContainsKey(lastFont.FontDictionary))
                {
                    DialogSite fontGlyphMapper = lastPath.DisposeSymbol[lastFont.FontDictionary];

                    if (lastPath.RemoveAssistant.EnableExtendedInformation)
                    {
                        // The mapper turns the raw string bytes into glyphs. Their geometry is
                        // filled in later by DeletePlugin.
                        List<PdfTextGlyph> glyphs = fontGlyphMapper.RegisterClient(bytes);

                        PdfMatrix mat = new PdfMatrix(lastFont.CTM);
                        mat.Multiply(lastFont.Tm);
                        double sx, sy;
                        mat.GetScaleFactor(out sx, out sy);

                        PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);

                        fragment.FontSize = lastFont.FontSize;
                        fragment.PostScriptFontName = lastFont.GenerateDialog();
                        fragment.ConnectMemory = lastFont.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = handlerHandle;

                        messagePosition.Add(fragment);

                        OrderStream(fragment, lastFont);

                        if (lastPath.UpdateTemplate.ContainsKey(lastFont.FontDictionary))
                        {
                            PdfFontMetrics metrics = lastPath.UpdateTemplate[lastFont.FontDictionary];
                            double spaceWidth = metrics.SpaceWidth;

                            // Invisible text (no fill, no stroke) always uses the 128-unit
                            // threshold, whatever width the font reports, so its word breaks are
                            // judged by that fixed gap.
                            if (spaceWidth == 0 || (lastFont.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText))
                            {
                                spaceWidth = 128;
                            }

                            fragment.IncreaseSelection(lastFont.FontSize * sy, spaceWidth);
                            DeletePlugin(fragment, lastFont, metrics, spaceWidth, lastPath.RemoveAssistant);
                        }

                        // A pending ActualText is used up by this string, so later strings in the
                        // same marked content keep their decoded text.
                        if (lastPath.RemoveAssistant.UseActualTextIfAvailable && outputCache != null)
                        {
                            fragment.Text = outputCache;

                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = outputCache;
                            }
                            
                            outputCache = null;
                            return;
                        }
                    }
                    else
                    {
                        // In plain mode, a pending ActualText is added instead of the decoded
                        // string, and decoding is skipped.
                        if (lastPath.RemoveAssistant.UseActualTextIfAvailable && outputCache != null)
                        {
                            wrapperID.Add(outputCache);

                            outputCache = null;
                            return;
                        }
                        string ss = fontGlyphMapper.OrderDockingPane(bytes);

                        wrapperID.Add(ss);
                    }
                }
            }
        }

        /// <summary>
        /// Extension hook for derived parsers. It receives each new fragment with the state it was
        /// shown in, before its geometry and text are set.
        /// </summary>
        protected virtual void OrderStream(PdfTextFragment lastFont, PdfGraphicsState lastPath)
        { 
        }


        /// <summary>
        /// Lays out the fragment's glyphs in page space, advances Tlm by their total width and
        /// builds fragment.Text, inserting the string from ConnectActivity(18305) wherever the gap
        /// between glyphs is at least propStoreHeader. Widths are in thousandths of text space and
        /// are scaled by size/1000 and horizontal scaling. If handlerHandle has a rectangle, glyphs
        /// are filtered by it first.
        /// </summary>
        protected void DeletePlugin(PdfTextFragment lastFont, PdfGraphicsState lastPath, PdfFontMetrics wrapperCount, double propStoreHeader, PdfTextExtractionContext handlerHandle)
        {
            bool isCIDFont = wrapperCount.EditDatabase;

            lastFont.ChangePlugin = isCIDFont;
            lastFont.FontMetrics = wrapperCount;
            PdfTextGlyphCollection glyphs = lastFont.Glyphs;

            double textOffset = 0;
            double textOffset1 = 0;
            double charWidth = 0;

            // Ascent falls back to 750 when the font gives at most 1, then is kept between
            // CapHeight and twice CapHeight. For example, Ascent 1000 with CapHeight 400 exceeds
            // 800, so it becomes 480.
            double ascent = wrapperCount.Ascent > 1 ? wrapperCount.Ascent : 750;
            if (wrapperCount.CapHeight > 0)
            {
                if (ascent < wrapperCount.CapHeight)
                    ascent = wrapperCount.CapHeight;

                if (ascent > 2 * wrapperCount.CapHeight)
                    ascent = wrapperCount.CapHeight * 1.2;
            }

            // Descent is used only if negative; otherwise it is 15% of the ascent below the
            // baseline, -112.5 for an ascent of 750.
            double descent = wrapperCount.Descent < 0 ? wrapperCount.Descent : -0.15 * ascent;

            // calc ascent and descent if not specified in font
            if (wrapperCount.AttachStream)
            {
                // When AttachStream is set and the font gives no usable ascent, the widest glyph
                // width, with word spacing added for the space-coded glyph, is used as the ascent
                // for simple fonts.
                if (wrapperCount.Ascent < 1 && isCIDFont == false)
                {
                    ascent = 0;
                    for (int i = 0; i < glyphs.Count; i++)
                    {
                        charWidth = wrapperCount.DisposeSymbol(glyphs[i].GenerateToolbar);

                        if (glyphs[i].GenerateToolbar == 32)
                        {
                            if (glyphs[i].Text == ActivatorEditor.ConnectActivity(18305))
                            {
                                charWidth += lastPath.WordSpacing * 1000 / lastPath.FontSize;
                            }
                        }

                        if (charWidth > ascent)
                        {
                            ascent = charWidth;
                        }
                    }

                    descent = -0.15 * ascent;
                }
            }

            // A descent deeper than the ascent is replaced by the 15% rule, so the box is never
            // more below the baseline than above it.
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            double glyph_scale = lastPath.FontSize / 1000;

            // positions holds one (start, width) pair per glyph in glyph units. It drives both the
            // Tlm advance and the word-break gap test.
            double[] positions = new double[glyphs.Count * 2];
            PdfMatrix mat = new PdfMatrix(lastPath.CTM);
            // Layout uses Tlm plus TextRise. Glyphs are first built in text-line coordinates, then
            // moved to the page by TransformPoints.
            mat.Multiply(lastPath.Tlm);
            mat.Translate(0, lastPath.TextRise);

            // Character spacing converted into glyph units, for example Tc 0.5 at size 10 gives 50
            // per glyph. A zero font size gives 0 instead of dividing by zero.
            double charSpacingOffset = lastPath.FontSize != 0 ? lastPath.CharacterSpacing * 1000 / lastPath.FontSize : 0;

            for (int k = 0; k < glyphs.Count; k++)
            {
                PdfPoint[] corners = glyphs[k].GlyphCorners;
                PdfPoint[] corners1 = glyphs[k].TypographicGlyphCorners;

                if (isCIDFont == false)
                {
                    charWidth = wrapperCount.DisposeSymbol(glyphs[k].GenerateToolbar); 
                    // Word spacing is added only to the glyph with code 32 whose text equals the
                    // string from ConnectActivity(18305), scaled into glyph units the same way as
                    // character spacing.
                    if (glyphs[k].GenerateToolbar == 32)
                    {
                        if (glyphs[k].Text == ActivatorEditor.ConnectActivity(18305))
                        {
                            charWidth += lastPath.WordSpacing * 1000 / lastPath.FontSize;
                        }
                    }

                    // Start is the running advance minus the TJ adjustment stored in X. At size 10
                    // with scaling 1, a 500-unit glyph at offset 0 spans x 0 to 5.
                    positions[2 * k] = (textOffset - corners[0].lastFont);
                    positions[2 * k + 1] = charWidth;

                    corners[0].lastFont = (textOffset - corners[0].lastFont) * glyph_scale * lastPath.HorizontalScaling;
                    corners[0].lastPath = 0;

                    corners[1].lastFont = corners[0].lastFont + charWidth * glyph_scale * lastPath.HorizontalScaling;
                    corners[1].lastPath = 0;

                    corners[2].lastFont = corners[1].lastFont;
                    // GlyphCorners form a box from the baseline up to the ascent.
                    // TypographicGlyphCorners below span from the descent to the ascent.
                    corners[2].lastPath = ascent * glyph_scale;

                    corners[3].lastFont = corners[0].lastFont;
                    corners[3].lastPath = ascent * glyph_scale;

                    corners1[0].lastFont = corners[0].lastFont;
                    corners1[0].lastPath = descent * glyph_scale;

                    corners1[1].lastFont = corners[1].lastFont;
                    corners1[1].lastPath = descent * glyph_scale;

                    corners1[2].lastFont = corners1[1].lastFont;
                    corners1[2].lastPath = ascent * glyph_scale;

                    corners1[3].lastFont = corners1[0].lastFont;
                    corners1[3].lastPath = ascent * glyph_scale;

                    // The next glyph starts after this width plus character spacing, so Tc widens
                    // every gap the word-break test sees.
                    textOffset += charWidth + charSpacingOffset;
                }
                else
                {
                    // This branch reads three values per glyph from metrics.UpdateTemplate. The
                    // box is centred on x from -rect[1] to +rect[1], and its vertical offset comes
                    // from textOffset1 and the TJ adjustment held in X.
                    double[] rect = wrapperCount.UpdateTemplate(glyphs[k].GenerateToolbar);
                    charWidth = rect[1] * 2;
                    // Every start here is 0, so the gap test in the loop below sees each glyph as
                    // beginning where the fragment begins.
                    positions[2 * k] = 0;
                    positions[2 * k + 1] = charWidth;

                    double prev_left = corners[0].lastFont;
                    corners[0].lastFont = -rect[1] * glyph_scale * lastPath.HorizontalScaling;
                    corners[0].lastPath = (-rect[2] + textOffset1 - prev_left) * glyph_scale;

                    corners[1].lastFont = corners[0].lastFont + charWidth * glyph_scale * lastPath.HorizontalScaling;
                    corners[1].lastPath = corners[0].lastPath;

                    corners[2].lastFont = corners[1].lastFont;
                    corners[2].lastPath = corners[1].lastPath + rect[2] * glyph_scale;

                    corners[3].lastFont = corners[0].lastFont;
                    corners[3].lastPath = corners[0].lastPath + rect[2] * glyph_scale;

                    corners1[0].lastFont = corners[0].lastFont;
                    corners1[0].lastPath = corners[0].lastPath + (rect[0] + rect[2]) * glyph_scale;

                    corners1[1].lastFont = corners[1].lastFont;
                    corners1[1].lastPath = corners[0].lastPath + (rect[0] + rect[2]) * glyph_scale;

                    corners1[2].lastFont = corners1[1].lastFont;
                    corners1[2].lastPath = corners[2].lastPath;

                    corners1[3].lastFont = corners1[0].lastFont;
                    corners1[3].lastPath = corners[3].lastPath;

                    double defaultAdv = rect[0];

                    // A zero rect[0] advance falls back to -rect[2] when moving the running
                    // vertical offset.
                    if (defaultAdv == 0)
                    {
                        defaultAdv = -rect[2];
                    }

                    textOffset1 += defaultAdv + charSpacingOffset;
                }

                // Both corner sets are mapped in place from text-line space to page space.
                mat.TransformPoints(corners);
                mat.TransformPoints(corners1);                
            }

            double tlmx = 0;
            if (glyphs.Count > 0)
            {
                // The advance is the end of the last glyph: its start plus its width. An empty
                // fragment leaves Tlm where it was.
                tlmx = positions[positions.Length - 2] + positions[positions.Length - 1];
            }

            lastPath.Tlm.Translate(tlmx * glyph_scale * lastPath.HorizontalScaling, 0);

            if (handlerHandle != null)
            {
                if (handlerHandle.DisconnectMemory != null)
                {
                    // Clipping runs after Tlm has been advanced, so filtering glyphs does not
                    // change where the next string starts.
                    positions = SearchLine(glyphs, handlerHandle.DisconnectMemory, handlerHandle.IncludePartialMatches, positions);
                }
            }

            StringBuilder sb = new StringBuilder();

            List<int> spaces = new List<int>();
            for (int i = 0; i < positions.Length; i += 2)
            {
                if (i != 0)
                {
                    // A gap of at least the threshold between one glyph's start and the previous
                    // glyph's end adds a break. For example, with threshold 128, a previous pair
                    // (0, 500) and a start of 650 gives a gap of 150, so a break is added.
                    if ((positions[i] - (positions[i - 2] + positions[i - 1])) >= propStoreHeader)
                    {
                        // No break is added next to a glyph whose text already equals the string
                        // from ConnectActivity(18305), so spaces are not doubled.
                        if (glyphs[i / 2].Text != ActivatorEditor.ConnectActivity(18305))
                        {
                            if (glyphs[(i - 2) / 2].Text != ActivatorEditor.ConnectActivity(18305))
                            {
                                sb.Append(ActivatorEditor.ConnectActivity(18305));
                                spaces.Add(i / 2);
                            }
                        }
                    }
                }

                sb.Append(glyphs[i / 2].Text);
            }

            for (int i = 0; i < spaces.Count; i++)
            {
                // Each earlier insertion shifts later indices by one, so the i-th recorded index
                // is offset by i. Breaks at glyphs 2 and 5 are inserted at 2 and 6.
                PrintResource(glyphs, spaces[i] + i);
            }

            lastFont.Text = sb.ToString();
        }

        /// <summary>
        /// Inserts a synthetic glyph for a word break at index lastPath, with both corner sets
        /// spanning the gap between its neighbours.
        /// </summary>
        private void PrintResource(PdfTextGlyphCollection lastFont, int lastPath)
        {
            PdfTextGlyph space_to_add = new PdfTextGlyph();
            space_to_add.FindTemplate = true;
            space_to_add.Text = ActivatorEditor.ConnectActivity(18305);
            // Code 0 and the fixed text make the synthetic glyph distinct from real glyphs.
            // FindTemplate and SelectDisk are set to fixed values.
            space_to_add.GenerateToolbar = 0;
            space_to_add.SelectDisk = 1;
            space_to_add.GlyphCorners = new PdfPoint[] {new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint()};
            // At index 0 there is no previous glyph, so the box runs from x 0 to the left edge of
            // the first glyph, at that glyph's heights.
            if (lastPath == 0)
            {
                space_to_add.GlyphCorners[0].X = 0;
                space_to_add.GlyphCorners[0].Y = lastFont[0].GlyphCorners[0].Y;
                space_to_add.GlyphCorners[1].X = lastFont[0].GlyphCorners[0].X;
                space_to_add.GlyphCorners[1].Y = lastFont[0].GlyphCorners[0].Y;
                space_to_add.GlyphCorners[2].X = lastFont[0].GlyphCorners[3].X;
                space_to_add.GlyphCorners[2].Y = lastFont[0].GlyphCorners[3].Y;
                space_to_add.GlyphCorners[3].X = 0;
                space_to_add.GlyphCorners[3].Y = lastFont[0].GlyphCorners[3].Y;
                space_to_add.TypographicGlyphCorners[0].X = 0;
                space_to_add.TypographicGlyphCorners[0].Y = lastFont[0].TypographicGlyphCorners[0].Y;
                space_to_add.TypographicGlyphCorners[1].X = lastFont[0].TypographicGlyphCorners[0].X;
                space_to_add.TypographicGlyphCorners[1].Y = lastFont[0].TypographicGlyphCorners[0].Y;
                space_to_add.TypographicGlyphCorners[2].X = lastFont[0].TypographicGlyphCorners[3].X;
                space_to_add.TypographicGlyphCorners[2].Y = lastFont[0].TypographicGlyphCorners[3].Y;
                space_to_add.TypographicGlyphCorners[3].X = 0;
                space_to_add.TypographicGlyphCorners[3].Y = lastFont[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // The box runs from the right edge of the previous glyph (corners 1 and 2) to the
                // left edge of the next (corners 0 and 3), filling the gap exactly.
                space_to_add.GlyphCorners[0].X = lastFont[lastPath - 1].GlyphCorners[1].X;
                space_to_add.GlyphCorners[0].Y = lastFont[lastPath - 1].GlyphCorners[1].Y;
                space_to_add.GlyphCorners[1].X = lastFont[lastPath].GlyphCorners[0].X;
                space_to_add.GlyphCorners[1].Y = lastFont[lastPath].GlyphCorners[0].Y;
                space_to_add.GlyphCorners[2].X = lastFont[lastPath].GlyphCorners[3].X;
                space_to_add.GlyphCorners[2].Y = lastFont[lastPath].GlyphCorners[3].Y;
                space_to_add.GlyphCorners[3].X = lastFont[lastPath - 1].GlyphCorners[2].X;
                space_to_add.GlyphCorners[3].Y = lastFont[lastPath - 1].GlyphCorners[2].Y;
                space_to_add.TypographicGlyphCorners[0].X = lastFont[lastPath - 1].TypographicGlyphCorners[1].X;
                space_to_add.TypographicGlyphCorners[0].Y = lastFont[lastPath - 1].TypographicGlyphCorners[1].Y;
                space_to_add.TypographicGlyphCorners[1].X = lastFont[lastPath].TypographicGlyphCorners[0].X;
                space_to_add.TypographicGlyphCorners[1].Y = lastFont[lastPath].TypographicGlyphCorners[0].Y;
                space_to_add.TypographicGlyphCorners[2].X = lastFont[lastPath].TypographicGlyphCorners[3].X;
                space_to_add.TypographicGlyphCorners[2].Y = lastFont[lastPath].TypographicGlyphCorners[3].Y;
                space_to_add.TypographicGlyphCorners[3].X = lastFont[lastPath - 1].TypographicGlyphCorners[2].X;
                space_to_add.TypographicGlyphCorners[3].Y = lastFont[lastPath - 1].TypographicGlyphCorners[2].Y;
            }

            // The glyph is inserted before the glyph that follows the gap, so the glyph order
            // matches the built string.
            lastFont.InsertMethod(lastPath, space_to_add);
        }

        /// <summary>
        /// Keeps the position pairs of glyphs lying in the rectangle and calls ConnectActivity on
        /// the collection for each glyph that does not. With wrapperCount set, one corner inside is
        /// enough; otherwise all four must be. The returned starts are rebased so the first kept
        /// glyph starts at 0.
        /// </summary>
        private double[] SearchLine(PdfTextGlyphCollection lastFont, PdfStandardRectangle lastPath, bool wrapperCount, double[] propStoreHeader)
        {
            int k = 0;            
            List<double> positions = new List<double>(propStoreHeader.Length);

            // The walk runs from the last glyph down, so acting on index i never shifts the
            // indices still to be visited. Kept pairs are inserted at the front, so the output
            // stays in forward order.
            for (int i = lastFont.Count - 1; i >= 0; i--)
            {
                k = 0;
                for (int j = 0; j < lastFont[i].GlyphCorners.Length; j++)
                {
                    if (lastPath.IsPointInRectangle(lastFont[i].GlyphCorners[j]))
                    {
                        k++;

                        // In partial mode the first corner inside decides, so counting stops
                        // there.
                        if (wrapperCount)
                            break;
                    }
                }

                if (k == 4 || ((k > 0) && wrapperCount))
                {
                    // For example, with three glyphs where glyph 1 falls outside: i=2 gives
                    // [s2,w2], i=1 is dropped, and i=0 gives [s0,w0,s2,w2].
                    positions.Insert(0, propStoreHeader[2 * i]);
                    positions.Insert(1, propStoreHeader[2 * i + 1]);                    
                }
                else
                {
                    lastFont.ConnectActivity(i);
                }
            }

            propStoreHeader = positions.ToArray();

            if (propStoreHeader.Length > 0)
            {
                // Starts are shifted so the first kept glyph begins at 0. Widths are left
                // unchanged, so the gaps between kept glyphs are preserved.
                double offset = propStoreHeader[0];

                for (int i = 0; i < propStoreHeader.Length; i += 2)
                {
                    propStoreHeader[i] = propStoreHeader[i] - offset;
                }
            }

            return propStoreHeader;
        }

        #endregion
    }
}
