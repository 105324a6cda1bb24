/*
 * Extracts text from a PDF content stream by handling one operator at a time on top of
 * PdfContentParser, and needs a ReferenceEditor as its context. HandleOperator keeps a
 * graphics-state stack, tracks marked-content identifiers and pending ActualText, and passes
 * text-showing operators to DisableDrive or to the inline TJ branch. When the editor's
 * ToggleQueue.EnableExtendedInformation is set, each text operation becomes a PdfTextFragment
 * whose glyph boxes UncheckNode computes; otherwise each becomes a plain string. Form XObjects are
 * parsed by a nested BookmarkInvoker, and its EditIcon or ToggleForm results are appended here,
 * with the ancestors set stopping self-reference. UncheckNode can filter glyphs through CloneDisk
 * and inserts separator glyphs through CheckPane where gaps are wide enough.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class StreamSite : PdfContentParser
    {
        #region  Fields 

        /// <summary>
        /// Fragments produced in extended mode, in content order, including those taken from nested
        /// form parsers; EditIcon exposes the same list instance.
        /// </summary>
        protected List<PdfTextFragment> outputHeader; 

        /// <summary>
        /// Strings produced when extended information is off, one per text-showing operation or
        /// nested form result; ToggleForm exposes the same list instance.
        /// </summary>
        protected List<string> windowSet; 

        /// <summary>
        /// ActualText taken from a BDC whose tag matches the string from BatchBuildMethod(81730);
        /// the next text operation that produces output uses it and resets it to null, but only
        /// when UseActualTextIfAvailable is set.
        /// </summary>
        private string pendingActualText; 

        /// <summary>
        /// Set to the operator just handled at the end of each HandleOperator call that passes
        /// validation; starts as Stroke.
        /// </summary>
        private PdfContentStreamOperatorType previousOperator; 

        /// <summary>
        /// Identifier stamped on new fragments; -1 means no marked-content sequence with an MCID is
        /// active.
        /// </summary>
        private int markedContentId; 

        /// <summary>
        /// Nesting count of marked-content sequences opened while markedContentId is set; when it
        /// reaches 0 the identifier goes back to -1.
        /// </summary>
        private int markedContentDepth; 
        #endregion 

        #region  Constructors and Destructors 
        /// <summary>
        /// Builds a parser with no container; a container can be assigned later through
        /// HideSolution before fragments are created.
        /// </summary>
        public StreamSite(byte[] workBuffer)
            : base((PdfContentStreamContainer)null, workBuffer) 
        {
            this.outputHeader = new List<PdfTextFragment>();
            this.windowSet = new List<string>();
            this.previousOperator = PdfContentStreamOperatorType.Stroke;

            this.markedContentId = -1;
            this.markedContentDepth = 0;
        }

        /// <summary>
        /// Used for nested parsing: the caller's marked-content identifier is inherited, and depth
        /// starts at 1 when there is one, so marked content opened and closed inside the form nests
        /// under it. Example: contentId 5 gives depth 1; a BMC raises it to 2 and its EMC brings it
        /// back to 1, so 5 stays in force.
        /// </summary>
        internal StreamSite(PdfContentStreamContainer container, PdfGraphicsState state, int contentId, byte[] workBuffer)
            : base(container, state, workBuffer)
        {
            this.outputHeader = new List<PdfTextFragment>();
            this.windowSet = new List<string>();
            this.previousOperator = PdfContentStreamOperatorType.Stroke;

            this.markedContentId = contentId;
            this.markedContentDepth = (contentId != -1) ? 1 : 0;
        } 
        #endregion 

        #region  Properties 
        internal List<PdfTextFragment> EditIcon
        {
            get
            {
                return this.outputHeader;
            }
        }

        internal List<string> ToggleForm
        {
            get
            {
                return this.windowSet;
            }
        } 
        #endregion 

        #region  Methods 
        /// <summary>
        /// Changes only the identifier; markedContentDepth is left as it is.
        /// </summary>
        internal void LoadTreeNode(int contentId)
        {
            this.markedContentId = contentId;
        }

        /// <summary>
        /// Swaps the container that fragments created afterwards are built with.
        /// </summary>
        internal void HideSolution(PdfContentStreamContainer container)
        {
            this.contentStreamContainer = container;
        }

        /// <summary>
        /// Dispatches one operator. Assumes this.context is a ReferenceEditor, because several
        /// branches read editor members, and the last else-if reads editor.ToggleQueue for every
        /// operator not matched earlier.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators failing validation are dropped entirely, so previousOperator is not
            // updated for them either.
            if (!this.IsValidOperator(op, doubleOperands, objectOperands)) 
            {
                return; 
            }

            var editor = this.context as ReferenceEditor;

            // The top of the stack; the text handlers below change this state in place.
            PdfGraphicsState gs = this.graphicsState.Peek();

            // q pushes a copy of the current state, so changes made until the matching Q are
            // thrown away by the pop.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState) 
            {
                var gs2 = new PdfGraphicsState();
                gs2.UpdateFromGraphicsState(gs);
                this.graphicsState.Push(gs2);
            } 
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) 
            {
                // The bottom state is never popped, so an extra Q leaves the base state in place.
                if (this.graphicsState.Count > 1) 
                {
                    this.graphicsState.Pop();
                }
            } 
            else if (op == PdfContentStreamOperatorType.BeginImage) 
            {
                // The inline image is read against a container built on the current resources in
                // editor.SaveQueue.
                PdfVisualImage image = this.HandleInlineImage(
                    new PdfContentStreamContainer(editor.SaveQueue as PdfCosDictionaryContainer), 
                    null, 
                    false, 
                    null);
            } 
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                editor = this.context as ReferenceEditor;

                // Current resources; editor.SaveQueue is switched to the form stream for the
                // nested parse and restored afterwards.
                PdfCosDictionary resources = editor.SaveQueue;

                var xObjectName = objectOperands[0] as PdfCosName;

                // Looks up the named entry in the XObject resources; if nothing is found or it is
                // not a stream, the operator has no effect.
                var xObjectStream = PdfContentStreamContainer.DeleteDialog(resources, PdfNames.XObject, xObjectName) as PdfCosStream;
                if (xObjectStream != null) 
                {
                    // Only streams for which DetachIcon, called with these two generated strings,
                    // gives a match are parsed as forms; any other XObject is skipped.
                    if (xObjectStream.DetachIcon(MemoryInfo.BatchBuildMethod(510), string.Empty) == MemoryInfo.BatchBuildMethod(14802)) 
                    {
                        // A form already being parsed higher up the chain is skipped, so a form
                        // that draws itself cannot recurse without end.
                        if (ancestors.Contains(xObjectStream)) 
                        {
                            return; 
                        }

                        bool added = ancestors.Add(xObjectStream); 

                        // When the form has a Matrix, gs now refers to the state returned by
                        // PdfGraphicsState.Create, with the form matrix multiplied into its CTM,
                        // and that state is handed to the nested parser.
                        var matrixArray = xObjectStream[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix matrix;
                        if (matrixArray != null) 
                        {
                            matrix = new PdfMatrix(matrixArray.CloneView());
                            gs = PdfGraphicsState.Create(gs);
                            gs.CTM.Multiply(matrix);
                        }

                        var formParser = new BookmarkInvoker(new PdfFormXObject(xObjectStream), gs, this.markedContentId, this.workBuffer);
                        // Parent and editor.SaveQueue point at the enclosing resources and the
                        // form only while ParseContent runs; both are reset straight after, so the
                        // order of these lines matters.
                        xObjectStream[PdfNames.Parent] = resources;

                        editor.SaveQueue = xObjectStream;
                        formParser.Context = editor;
                        formParser.ParseContent(xObjectStream.DecodedStream, true, true, ancestors);
                        xObjectStream[PdfNames.Parent] = null;
                        editor.SaveQueue = resources;

                        // Merges the nested parser's output into the list that matches the current
                        // mode.
                        if (editor.ToggleQueue.EnableExtendedInformation) 
                        {
                            for (int k = 0; k < formParser.EditIcon.Count; k++) 
                            {
                                this.outputHeader.Add(formParser.EditIcon[k]);
                            }
                        } 
                        else 
                        {
                            this.windowSet.AddRange(formParser.ToggleForm);
                        }

                        // Taking the form out again lets a later sibling use of the same form be
                        // parsed.
                        bool removed = ancestors.Remove(xObjectStream); 
                    }
                }
            } 
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                editor = this.context as ReferenceEditor;

                // Tf operands are the font resource name and the size.
                gs.FontSize = doubleOperands[1];

                var fontName = objectOperands[0] as PdfCosName;
                // An operand that is not a name leaves an empty identifier.
                gs.FontDictionaryID = fontName != null ? fontName.Value : string.Empty;

                gs.FontDictionary = PdfContentStreamContainer.DeleteDialog(editor.SaveQueue, PdfNames.Font, fontName) as PdfCosDictionary;
                // When the font resource cannot be found, a Type1 dictionary with WinAnsiEncoding
                // and a generated base font name is built, so later text operators still have a
                // font to decode with.
                if (gs.FontDictionary == null) 
                {
                    gs.FontDictionary = new PdfCosDictionaryContainer();
                    gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName(MemoryInfo.BatchBuildMethod(23885));
                }

                // One DeviceEditor is cached per font dictionary; text operators only produce
                // output for fonts present in this map.
                if (!editor.ToggleAspect.ContainsKey(gs.FontDictionary)) 
                {
                    editor.ToggleAspect[gs.FontDictionary] = new DeviceEditor(gs.FontDictionary, editor.CopyDevice);
                }

                if (editor.ToggleQueue.EnableExtendedInformation) 
                {
                    // Metrics are built once per font and only in extended mode; a null result is
                    // not stored, so UncheckNode is later skipped for that font.
                    if (!editor.HideDialog.ContainsKey(gs.FontDictionary)) 
                    {
                        var metrics = PdfFontMetrics.EnableContext(
                            gs.FontDictionary, editor.ToggleAspect[gs.FontDictionary].BatchBuildMethod);
                        if (metrics != null) 
                        {
                            editor.HideDialog[gs.FontDictionary] = metrics;
                        }
                    }
                }
            } 
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                // Tj: shows one string at the current position.
                var textString = objectOperands[0] as PdfCosString;
                this.DisableDrive(gs, this.context as ReferenceEditor, textString, op, this.markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The quote operator moves to the next line before showing the string.
                this.HandleMoveStartNextTextLine(gs);
                var textString = objectOperands[0] as PdfCosString;
                this.DisableDrive(gs, this.context as ReferenceEditor, textString, op, this.markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The double-quote operator sets word spacing from operand 0 and character spacing
                // from operand 1, moves to the next line, then shows the string.
                gs.WordSpacing = doubleOperands[0];
                gs.CharacterSpacing = doubleOperands[1];
                this.HandleMoveStartNextTextLine(gs);
                var textString = objectOperands[0] as PdfCosString;
                this.DisableDrive(gs, this.context as ReferenceEditor, textString, op, this.markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // TJ: the array mixes strings with numeric position adjustments.
                var textArray = objectOperands[0] as PdfCosArray;
                editor = this.context as ReferenceEditor;

                if (gs.FontDictionary != null) 
                {
                    if (editor.ToggleAspect.ContainsKey(gs.FontDictionary)) 
                    {
                        DeviceEditor activator = editor.ToggleAspect[gs.FontDictionary];

                        if (editor.ToggleQueue.EnableExtendedInformation) 
                        {
                            var glyphArray = new List<PdfTextGlyph>();
                            // startWidth sums every adjustment seen so far; currentWidth is
                            // cleared after each string, so at the end it holds only the
                            // adjustments after the last string.
                            double startWidth = 0; 
                            double currentWidth = 0; 

                            for (int i = 0; i < textArray.Length; i++) 
                            {
                                var cosString = textArray[i] as PdfCosString;
                                if (cosString != null) 
                                {
                                    var glyphs = activator.GenerateIcon(cosString.BinaryValue);

                                    for (int k = 0; k < glyphs.Count; k++) 
                                    {
                                        // Each glyph of this string gets the running adjustment in
                                        // GlyphCorners[0].X. Example: for [(AB) -250 (C)], A and B
                                        // get 0 and C gets -250.
                                        glyphs[k].GlyphCorners[0].X = startWidth;
                                    }

                                    currentWidth = 0;

                                    glyphArray.AddRange(glyphs);

                                } 
                                else 
                                {
                                    var size = textArray[i] as PdfCosNumber;
                                    if (size != null) 
                                    {
                                        startWidth += size.Value;
                                        currentWidth += size.Value;
                                    }
                                }
                            }

                            // Scale factors of CTM times Tm; the y factor turns the font size into
                            // an effective height for SaveQueue.
                            var matrix = new PdfMatrix(gs.CTM);
                            matrix.Multiply(gs.Tm);
                            double xScaleFactor;
                            double yScaleFactor;
                            matrix.GetScaleFactor(out xScaleFactor, out yScaleFactor);

                            // The whole TJ array becomes one fragment.
                            var fragment = new PdfTextFragment(this.contentStreamContainer);
                            fragment.FontSize = gs.FontSize;
                            fragment.PostScriptFontName = gs.QuoteSymbol();
                            fragment.ToggleAspect = gs.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphArray);
                            fragment.MarkedContentIdentifier = this.markedContentId;

                            this.outputHeader.Add(fragment);

                            // Subclass hook, called before any glyph geometry is computed.
                            this.SearchTextFile(fragment, gs); 

                            if (editor.HideDialog.ContainsKey(gs.FontDictionary)) 
                            {
                                PdfFontMetrics metrics = editor.HideDialog[gs.FontDictionary];
                                double glyphSpace = metrics.SpaceWidth;
                                // 128 is used when the metrics report no space width.
                                if (glyphSpace == 0) 
                                {
                                    glyphSpace = 128;
                                }

                                fragment.SaveQueue(gs.FontSize * yScaleFactor, glyphSpace);

                                this.UncheckNode(fragment, gs, metrics, glyphSpace, editor.ToggleQueue);
                            }

                            // Adjustments after the last string move Tlm by minus value times size
                            // over 1000. Example: a trailing 500 at size 12 moves it by -6.
                            if (currentWidth != 0) 
                            {
                                gs.Tlm.Translate(-currentWidth * gs.FontSize / 1000, 0);
                            }

                            // ActualText replaces the fragment's text; it goes onto a glyph only
                            // when there is exactly one glyph to take it.
                            if (editor.ToggleQueue.UseActualTextIfAvailable && this.pendingActualText != null) 
                            {
                                fragment.Text = this.pendingActualText;
                                if (fragment.Glyphs.Count == 1) 
                                {
                                    fragment.Glyphs[0].Text = this.pendingActualText;
                                }

                                this.pendingActualText = null;
                            }
                        } 
                        else 
                        {
                            // In plain mode a pending ActualText stands in for the whole array,
                            // and the strings are not decoded.
                            if (editor.ToggleQueue.UseActualTextIfAvailable && this.pendingActualText != null) 
                            {
                                this.windowSet.Add(this.pendingActualText);
                                this.pendingActualText = null;
                            } 
                            else 
                            {
                                // Numeric adjustments are ignored here; only the decoded strings
                                // are joined.
                                var sb = new System.Text.StringBuilder();

                                for (int i = 0; i < textArray.Length; i++) 
                                {
                                    var cosString = textArray[i] as PdfCosString;
                                    if (cosString != null) 
                                    {

                                        string text = activator.AttachEmulator(cosString.BinaryValue);

                                        sb.Append(text);
                                    }
                                }

                                this.windowSet.Add(sb.ToString());
                            }
                        }
                    }
                }
            } 
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // BDC: operand 0 is the tag and operand 1 the property dictionary.
                bool isActualTextSeq = false;

                if (objectOperands.Count > 0)
                {
                    var tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isActualTextSeq = tag.Value == MemoryInfo.BatchBuildMethod(81730);
                    }
                }

                if (objectOperands.Count > 1)
                {
                    var properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // MCID defaults to -1 when absent; it is taken only if no identifier is
                        // active, so an inner MCID does not override an outer one.
                        int identifier = properties.AddQueue(PdfNames.MCID, -1);
                        if (identifier != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = identifier;
                        }

                        if (isActualTextSeq)
                        {
                            // Set to null when the dictionary has no ActualText entry.
                            this.pendingActualText = properties.GetKeyValueAsString(PdfNames.ActualText, null); 
                        }
                    }
                }

                // Depth counts only while an identifier is active. Example: BDC with MCID 3 gives
                // id 3 and depth 1, BMC gives 2, EMC gives 1, and the next EMC gives 0 and resets
                // the id to -1.
                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }
            } 
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC adds nothing to identify; it only deepens an already active sequence.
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

                // Also runs when depth was already 0, so an identifier set through LoadTreeNode
                // alone is cleared by the first EMC.
                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }
            } 
            else if (editor.ToggleQueue.EnableExtendedInformation) 
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix) 
                {
                    this.HandleConcatenateMatrix(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.BeginText) 
                {
                    this.HandleBeginText(gs);
                } 
                else if (op == PdfContentStreamOperatorType.SetTextMatrix) 
                {
                    this.HandleSetTextMatrix(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.MoveTextPosition) 
                {
                    this.HandleMoveTextPosition(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) 
                {
                    this.HandleMoveTextPositionSetLeading(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) 
                {
                    this.HandleMoveStartNextTextLine(gs);
                } 
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing) 
                {
                    this.HandleSetCharacterSpacing(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.SetWordSpacing) 
                {
                    this.HandleSetWordSpacing(gs, doubleOperands); 
                } 
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling) 
                {
                    this.HandleSetTextHorizontalScaling(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.SetTextLeading) 
                {
                    this.HandleSetTextLeading(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.SetTextRendering) 
                {
                    this.HandleSetTextRendering(gs, doubleOperands);
                } 
                else if (op == PdfContentStreamOperatorType.SetTextRise) 
                {
                    this.HandleSetTextRise(gs, doubleOperands);
                }
            }

            // Recorded after every handled operator, including ones no branch matched.
            this.previousOperator = op;
        }

        /// <summary>
        /// Handles one shown string. It produces a fragment in extended mode and a string
        /// otherwise, and does nothing when there is no current font or the font has no cached
        /// DeviceEditor. It mirrors the TJ branch, except that invisible text also forces the
        /// default space width and no trailing adjustment is applied.
        /// </summary>
        protected internal virtual void DisableDrive(PdfGraphicsState gs, ReferenceEditor editor, PdfCosString textString, PdfContentStreamOperatorType op, int contentId)
        {
            byte[] data = textString.BinaryValue;

            if (gs.FontDictionary != null)
            {
                if (editor.ToggleAspect.ContainsKey(gs.FontDictionary))
                {
                    DeviceEditor activator = editor.ToggleAspect[gs.FontDictionary];

                    if (editor.ToggleQueue.EnableExtendedInformation)
                    {
                        // The glyphs keep whatever corner values GenerateIcon gives them; unlike
                        // TJ, no adjustment is written into them.
                        List<PdfTextGlyph> glyphs = activator.GenerateIcon(data);

                        var matrix = new PdfMatrix(gs.CTM);
                        matrix.Multiply(gs.Tm);
                        double xScaleFactor;
                        double yScaleFactor;
                        matrix.GetScaleFactor(out xScaleFactor, out yScaleFactor);

                        var fragment = new PdfTextFragment(this.contentStreamContainer);
                        fragment.FontSize = gs.FontSize;
                        fragment.PostScriptFontName = gs.QuoteSymbol();
                        fragment.ToggleAspect = gs.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = contentId;

                        this.outputHeader.Add(fragment);

                        this.SearchTextFile(fragment, gs);

                        if (editor.HideDialog.ContainsKey(gs.FontDictionary))
                        {
                            PdfFontMetrics metrics = editor.HideDialog[gs.FontDictionary];
                            double glyphSpace = metrics.SpaceWidth;
                            // Text drawn with NoFillNoStrokeText also falls back to 128, as does a
                            // zero space width.
                            if (glyphSpace == 0 || gs.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                glyphSpace = 128;
                            }

                            fragment.SaveQueue(gs.FontSize * yScaleFactor, glyphSpace);

                            this.UncheckNode(fragment, gs, metrics, glyphSpace, editor.ToggleQueue);
                        }

                        // When metrics were missing, the fragment still gets ActualText here, but
                        // its glyphs have no computed boxes.
                        if (editor.ToggleQueue.UseActualTextIfAvailable && this.pendingActualText != null) 
                        {
                            fragment.Text = this.pendingActualText;
                            if (fragment.Glyphs.Count == 1) 
                            {
                                fragment.Glyphs[0].Text = this.pendingActualText;
                            }

                            this.pendingActualText = null;
                        }
                    }
                    else
                    {

                        if (editor.ToggleQueue.UseActualTextIfAvailable && this.pendingActualText != null) 
                        {
                            this.windowSet.Add(this.pendingActualText);
                            this.pendingActualText = null;
                        }
                        else
                        {
                            // Without pending ActualText, the decoded string is stored as it is.
                            string text = activator.AttachEmulator(data);

                            this.windowSet.Add(text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook called after each fragment is added and before UncheckNode; subclasses
        /// override it to inspect fragments.
        /// </summary>
        protected virtual void SearchTextFile(PdfTextFragment fragment, PdfGraphicsState gs) 
        {
            
        }

        /// <summary>
        /// Fills in each glyph's box and typographic box in device space, advances Tlm past the
        /// fragment, optionally drops glyphs outside extractionContext.ConnectPath, then builds
        /// fragment.Text and inserts separator glyphs. Widths are in glyph units of thousandths of
        /// the font size and are scaled by factor.
        /// </summary>
        protected void UncheckNode(PdfTextFragment fragment, PdfGraphicsState gs, PdfFontMetrics fontMetrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            // CopyDevice on the metrics picks the typographic layout path below and is also stored
            // on the fragment.
            bool useTypographicMetrics = fontMetrics.CopyDevice;

            fragment.HideDialog = useTypographicMetrics;
            fragment.FontMetrics = fontMetrics;

            PdfTextGlyphCollection glyphs = fragment.Glyphs;

            double currentWidth = 0;
            double startWidth = 0;
            double glyphWidth = 0;

            // Box height is Ascent, or 750 when Ascent is 1 or less, then clamped against
            // CapHeight. Example: Ascent 1500 and CapHeight 700 gives 1500, which is over 1400, so
            // it becomes 840.
            double glyphHeight = fontMetrics.Ascent > 1 ? fontMetrics.Ascent : 750;
            if (fontMetrics.CapHeight > 0)
            {
                if (glyphHeight < fontMetrics.CapHeight)
                {
                    glyphHeight = fontMetrics.CapHeight;
                }

                if (glyphHeight > 2 * fontMetrics.CapHeight)
                {
                    glyphHeight = fontMetrics.CapHeight * 1.2;
                }
            }

            // Without a negative Descent, descent is -0.15 times the height. Example: height 750
            // gives -112.5.
            double glyphDescent = fontMetrics.Descent < 0 ? fontMetrics.Descent : -0.15 * glyphHeight;

            int i;
            // With BuildPartition set, no usable Ascent and the horizontal path, the height
            // becomes the largest glyph width in the fragment, and the descent is derived from
            // that.
            if (fontMetrics.BuildPartition)
            {
                if (fontMetrics.Ascent < 1 && !useTypographicMetrics)
                {
                    glyphHeight = 0;
                    for (i = 0; i < glyphs.Count; i++)
                    {
                        glyphWidth = fontMetrics.ToggleQueue(glyphs[i].SelectActivator);
                        if (glyphs[i].SelectActivator == 32)
                        {
                            if (glyphs[i].Text == MemoryInfo.BatchBuildMethod(18305))
                            {
                                glyphWidth += gs.WordSpacing * 1000 / gs.FontSize;
                            }
                        }

                        if (glyphWidth > glyphHeight)
                        {
                            glyphHeight = glyphWidth;
                        }
                    }

                    glyphDescent = -0.15 * glyphHeight;
                }
            }

            // Keeps the descent no deeper than the height; otherwise it falls back to -0.15 times
            // the height.
            if (glyphDescent < -glyphHeight)
            {
                glyphDescent = -0.15 * glyphHeight;
            }

            // Turns glyph units into text space. Example: size 12 gives 0.012.
            double factor = gs.FontSize / 1000;

            // One [start, width] pair per glyph in glyph units; these drive the Tlm advance, the
            // rectangle filter and the gap test.
            double[] OriginalParts = new double[glyphs.Count * 2];
            // Corners are mapped through CTM times Tlm, shifted by the text rise, so the boxes are
            // computed before Tlm is advanced below.
            var matrix = new PdfMatrix(gs.CTM);
            matrix.Multiply(gs.Tlm);
            matrix.Translate(0, gs.TextRise);
            double previousX = 0.0; 
            // Character spacing converted to glyph units, and 0 when the font size is 0. Example:
            // 0.5 at size 10 gives 50.
            double characterSpacing = gs.FontSize != 0 ? gs.CharacterSpacing * 1000 / gs.FontSize : 0;

            for (i = 0; i < glyphs.Count; i++)
            {
                PdfPoint[] corners = glyphs[i].GlyphCorners;
                PdfPoint[] typographicCorners = glyphs[i].TypographicGlyphCorners;

                if (!useTypographicMetrics)
                {
                    // Width of the glyph code; code 32 whose text equals the string from
                    // BatchBuildMethod(18305) also gets word spacing in glyph units.
                    glyphWidth = fontMetrics.ToggleQueue(glyphs[i].SelectActivator);
                    if (glyphs[i].SelectActivator == 32)
                    {
                        if (glyphs[i].Text == MemoryInfo.BatchBuildMethod(18305))
                        {
                            glyphWidth += gs.WordSpacing * 1000 / gs.FontSize;
                        }
                    }

                    // The start is the running width minus the value already held in
                    // corners[0].handlerHeader. Example: running width 1000 and a stored -250 give
                    // a start of 1250.
                    OriginalParts[i * 2] = currentWidth - corners[0].handlerHeader;
                    OriginalParts[1 + (i * 2)] = glyphWidth;

                    // Box from start to start plus width, scaled by factor and HorizontalScaling,
                    // with height from 0 to glyphHeight; the typographic box uses the same x
                    // values but starts at the descent.
                    corners[0].handlerHeader = (currentWidth - corners[0].handlerHeader) * factor * gs.HorizontalScaling;
                    corners[0].timerID = 0;
                    corners[1].handlerHeader = corners[0].handlerHeader + (glyphWidth * factor * gs.HorizontalScaling);
                    corners[1].timerID = 0;
                    corners[2].handlerHeader = corners[1].handlerHeader;
                    corners[2].timerID = glyphHeight * factor;
                    corners[3].handlerHeader = corners[0].handlerHeader;
                    corners[3].timerID = glyphHeight * factor;

                    typographicCorners[0].handlerHeader = corners[0].handlerHeader;
                    typographicCorners[0].timerID = glyphDescent * factor;
                    typographicCorners[1].handlerHeader = corners[1].handlerHeader;
                    typographicCorners[1].timerID = glyphDescent * factor;
                    typographicCorners[2].handlerHeader = typographicCorners[1].handlerHeader;
                    typographicCorners[2].timerID = glyphHeight * factor;
                    typographicCorners[3].handlerHeader = typographicCorners[0].handlerHeader;
                    typographicCorners[3].timerID = glyphHeight * factor;

                    // The next glyph starts after this width plus character spacing.
                    currentWidth += glyphWidth + characterSpacing;
                }
                else
                {
                    // Typographic path: each box is centred horizontally on 0 with a width of
                    // twice metrics[1], and glyphs stack downward by startWidth, so every
                    // OriginalParts start is 0.
                    double[] metrics = fontMetrics.CloneDevice(glyphs[i].SelectActivator);

                    glyphWidth = metrics[1] * 2;
                    OriginalParts[i * 2] = 0;
                    OriginalParts[1 + (i * 2)] = glyphWidth;

                    previousX = corners[0].handlerHeader;
                    corners[0].handlerHeader = -metrics[1] * factor * gs.HorizontalScaling;
                    corners[0].timerID = (-metrics[2] + startWidth - previousX) * factor;
                    corners[1].handlerHeader = corners[0].handlerHeader + (glyphWidth * factor * gs.HorizontalScaling);
                    corners[1].timerID = corners[0].timerID;
                    corners[2].handlerHeader = corners[1].handlerHeader;
                    corners[2].timerID = corners[1].timerID + (metrics[2] * factor);
                    corners[3].handlerHeader = corners[0].handlerHeader;
                    corners[3].timerID = corners[0].timerID + (metrics[2] * factor);

                    typographicCorners[0].handlerHeader = corners[0].handlerHeader;
                    typographicCorners[0].timerID = corners[0].timerID + ((metrics[0] + metrics[2]) * factor);
                    typographicCorners[1].handlerHeader = corners[1].handlerHeader;
                    typographicCorners[1].timerID = corners[0].timerID + ((metrics[0] + metrics[2]) * factor);
                    typographicCorners[2].handlerHeader = typographicCorners[1].handlerHeader;
                    typographicCorners[2].timerID = corners[2].timerID;
                    typographicCorners[3].handlerHeader = typographicCorners[0].handlerHeader;
                    typographicCorners[3].timerID = corners[3].timerID;

                    // The step to the next glyph is metrics[0], or minus metrics[2] when
                    // metrics[0] is 0, plus character spacing.
                    double height = metrics[0];
                    if (height == 0)
                    {
                        height = -metrics[2];
                    }

                    startWidth += height + characterSpacing;
                }

                // Both boxes are transformed in place, so glyphs now hold device coordinates.
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typographicCorners);
            }

            // Advance is the last glyph's start plus its width. Example: start 1500 and width 500
            // at size 10 with HorizontalScaling 1 move Tlm by 20. Character spacing after the last
            // glyph is not included.
            double advance = 0;
            if (glyphs.Count > 0)
            {
                advance = OriginalParts[OriginalParts.Length - 2] + OriginalParts[OriginalParts.Length - 1];
            }

            gs.Tlm.Translate(advance * factor * gs.HorizontalScaling, 0);

            // Filtering happens after Tlm has moved, so the advance always covers every glyph,
            // kept or not.
            if (extractionContext != null && extractionContext.ConnectPath != null)
            {
                OriginalParts = this.CloneDisk(glyphs, extractionContext.ConnectPath, extractionContext.IncludePartialMatches, OriginalParts);
            }

            // A gap between a glyph's start and the previous glyph's end of at least spaceWidth
            // adds the separator string, unless either neighbour's text already equals it.
            // Example: previous pair 0 and 500, next start 700, spaceWidth 128 gives a gap of 200,
            // so a separator is added.
            var sb = new System.Text.StringBuilder();
            var indexes = new List<int>();
            for (i = 0; i < OriginalParts.Length; i += 2)
            {
                if (i != 0)
                {
                    if (OriginalParts[i] - (OriginalParts[i - 2] + OriginalParts[i - 1]) >= spaceWidth) 
                    {
                        if (glyphs[i / 2].Text != MemoryInfo.BatchBuildMethod(18305))
                        {
                            if (glyphs[(i - 2) / 2].Text != MemoryInfo.BatchBuildMethod(18305))
                            {
                                sb.Append(MemoryInfo.BatchBuildMethod(18305));
                                indexes.Add(i / 2);
                            }
                        }
                    }
                }

                sb.Append(glyphs[i / 2].Text);
            }

            // Each earlier insertion moves later positions by one, hence indexes[i] + i. Example:
            // indexes 2 and 5 insert at 2 and then at 6.
            for (i = 0; i < indexes.Count; i++)
            {
                this.CheckPane(glyphs, indexes[i] + i);
            }

            fragment.Text = sb.ToString();
        }

        /// <summary>
        /// Builds a separator glyph whose boxes fill the gap between the right edge of glyph
        /// index-1 and the left edge of glyph index, or from x 0 to the first glyph when index is
        /// 0, and inserts it at index. It copies corners already in device space.
        /// </summary>
        private void CheckPane(PdfTextGlyphCollection glyphs, int index)
        {
            var glyph = new PdfTextGlyph();
            glyph.CheckBuilder = true;
            glyph.Text = MemoryInfo.BatchBuildMethod(18305);
            glyph.SelectActivator = 0;
            glyph.CloseConnection = 1;
            glyph.GlyphCorners = new[]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };

            if (index == 0)
            {
                glyph.GlyphCorners[0].X = 0;
                glyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                glyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                glyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                glyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                glyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                glyph.GlyphCorners[3].X = 0;
                glyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

                glyph.TypographicGlyphCorners[0].X = 0;
                glyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                glyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                glyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                glyph.TypographicGlyphCorners[3].X = 0;
                glyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {

                glyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                glyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                glyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                glyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                glyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                glyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                glyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                glyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

                glyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                glyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
                glyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                glyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                glyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
                glyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                glyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.ConnectTemplate(index, glyph);
        }

        /// <summary>
        /// Keeps only glyphs inside the rectangle: all four corners must be inside, or just one
        /// when includePartialMatches is set. It returns the kept [start, width] pairs, rebased so
        /// the first kept start is 0.
        /// </summary>
        private double[] CloneDisk(PdfTextGlyphCollection glyphs, PdfStandardRectangle rectangle, bool includePartialMatches, double[] offsets)
        {
            int pointsInRectangle = 0;

            var originalParts = new List<double>(offsets.Length);

            // Walking backward means removing glyph i leaves the unvisited lower indexes
            // unchanged; kept pairs are inserted at the front so they end up in glyph order.
            for (int i = glyphs.Count - 1; i >= 0; i--)
            {
                pointsInRectangle = 0;

                for (int k = 0; k < glyphs[i].GlyphCorners.Length; k++)
                {
                    if (rectangle.IsPointInRectangle(glyphs[i].GlyphCorners[k]))
                    {
                        pointsInRectangle++;
                        if (includePartialMatches)
                        {
                            // With partial matches the first corner found inside is enough, so the
                            // count stops at 1.
                            break;
                        }
                    }
                }

                // && binds tighter than ||: the glyph stays with four corners inside, or with any
                // corner inside when partial matches are allowed.
                if (pointsInRectangle == 4 || pointsInRectangle > 0 && includePartialMatches)
                {

                    originalParts.Insert(0, offsets[2 * i]);
                    originalParts.Insert(1, offsets[2 * i + 1]);
                }
                else
                {

                    glyphs.BatchBuildMethod(i);
                }
            }

            offsets = originalParts.ToArray();

            if (offsets.Length != 0)
            {
                // Example: kept pairs 300, 500, 800, 400 become 0, 500, 500, 400, so the gap test
                // measures from the first kept glyph.
                double deltaX = offsets[0];
                for (int i = 0; i < offsets.Length; i += 2)
                {
                    offsets[i] = offsets[i] - deltaX;
                }
            }

            return offsets;
        } 
        #endregion
    }
}
