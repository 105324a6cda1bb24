/*
 * Walks the operators of a PDF content stream and collects the text they show. It produces
 * positioned PdfTextFragment objects when the shared DirectoryQueue context has
 * EnableExtendedInformation set, and plain strings otherwise. The base parser calls HandleOperator
 * once per operator. HandleOperator keeps the graphics state stack and caches font converters and
 * metrics on the context. It also parses form XObjects with a nested DriveCollection and merges
 * that parser's results, and tracks the active marked-content id. Text-showing operators build
 * fragments, then ProcessTeltanex turns glyph codes into device-space boxes, advances the line
 * matrix and inserts synthetic space glyphs where gaps reach the space width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    /// <summary>
    /// The context is expected to be a DirectoryQueue: its FormatBuilder (current resources),
    /// RemoveTemplate (converter cache), EditPath (metrics cache) and SplitResource (options) are
    /// read without a type check.
    /// </summary>
    internal class DockingPaneHelper : PdfContentParser
    {
        /// <summary>
        /// Fragments collected in extended mode, exposed through AddPlugin; a parent parser appends
        /// these after parsing a nested form.
        /// </summary>
        protected List<PdfTextFragment> previousCancel = new List<PdfTextFragment>();
        /// <summary>
        /// Plain strings collected when extended mode is off, exposed through PublishDrive and
        /// merged into a parent parser the same way.
        /// </summary>
        protected List<string> managerDisposed = new List<string>();
        /// <summary>
        /// ActualText captured from the latest Span BDC; the next text-showing operator that finds
        /// a converter for its font uses it and sets it back to null.
        /// </summary>
        private string parentUrl;

        /// <summary>
        /// Holds the operator of the most recent HandleOperator call that passed IsValidOperator.
        /// </summary>
        private PdfContentStreamOperatorType uriLength = PdfContentStreamOperatorType.Stroke;

        /// <summary>
        /// Active marked-content id, or -1 when none; every fragment created while it is set gets
        /// it as MarkedContentIdentifier.
        /// </summary>
        private int windowSet = -1;

        /// <summary>
        /// Marked-content nesting depth, counted only while an id is active; when EMC brings it
        /// back to zero, windowSet is reset to -1.
        /// </summary>
        private int captionHandle = 0;

        /// <summary>
        /// Passes no content stream container, so fragments created here reference null until
        /// ReduceDrive supplies one.
        /// </summary>
        public DockingPaneHelper(byte[] firstFont) : base(null, firstFont)
        {
        }

        /// <summary>
        /// Starts with fontInstance as the active marked-content id, so text shown before any BDC
        /// is tagged with it.
        /// </summary>
        internal DockingPaneHelper(PdfContentStreamContainer firstFont, PdfGraphicsState categoryMap, int fontInstance, byte[] childNode) : base(firstFont, categoryMap, childNode)
        {
            windowSet = fontInstance;
        }

        internal List<PdfTextFragment> AddPlugin
        {
            get { return previousCancel; }
        }

        internal List<string> PublishDrive
        {
            get { return managerDisposed; }
        }

        /// <summary>
        /// Sets the active id without touching captionHandle; while the depth is zero, the first
        /// EMC clears this id again.
        /// </summary>
        internal void DeployAddin(int firstFont)
        {
            windowSet = firstFont;
        }

        /// <summary>
        /// Replaces the container that new PdfTextFragment instances are built with; fragments
        /// created earlier keep the old one.
        /// </summary>
        internal void ReduceDrive(PdfContentStreamContainer firstFont)
        {
            contentStreamContainer = firstFont;
        }
        /// <summary>
        /// Dispatches one operator; text state changes are written into the top graphics state in
        /// place, so they persist until the matching Q pops it.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Rejected operators return before the final assignment, so uriLength is not updated
            // for them.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            DirectoryQueue stateObject = context as DirectoryQueue;
            // The top state is shared by reference: every branch below that mutates state changes
            // the stack entry itself.
            PdfGraphicsState state = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy of the current state, so later changes can be discarded by Q.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so Peek stays valid even when Q operators
                // outnumber q.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState restoredState = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline image data is handed to the base HandleInlineImage with the current
                // resources wrapped in a container.
                PdfVisualImage image = HandleInlineImage(new PdfContentStreamContainer(stateObject.FormatBuilder as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                stateObject = context as DirectoryQueue;
                PdfCosDictionary oldTarget = stateObject.FormatBuilder;
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Resolves the operand name in the XObject subdictionary of the current resources.
                PdfCosStream imageTask = PdfContentStreamContainer.AttachStub(oldTarget, PdfNames.XObject, name) as PdfCosStream;
                // Skips a form that is already on the Parent chain of the current resources, so a
                // form that draws itself, directly or through another form, does not recurse
                // forever.
                if (imageTask != null && !IsFormInProgress(oldTarget, imageTask))
                {
                    // Only streams whose ClearDialog value equals
                    // DirectoryStream.DisconnectOutline(14486) are parsed as forms; any other
                    // XObject is ignored here.
                    if (imageTask.ClearDialog(DirectoryStream.DisconnectOutline(510), "") == DirectoryStream.DisconnectOutline(14486))
                    {
                        // When the form has a Matrix, state is rebound to
                        // PdfGraphicsState.Create(state) and the matrix is multiplied into that
                        // CTM; the rebound state is what the nested parser receives.
                        PdfCosArray matrix = imageTask[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix mtx;
                        if (matrix != null)
                        {
                            mtx = new PdfMatrix(matrix.DetachConnection());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(mtx);
                        }

                        PdfFormXObject formObject = new PdfFormXObject(imageTask);
                        // The nested parser inherits the active marked-content id, so text inside
                        // the form keeps the enclosing MCID.
                        DriveCollection device = new DriveCollection(formObject, state, windowSet, workBuffer);
                        // The Parent link lets IsFormInProgress in the nested parse find the
                        // enclosing resources. Swapping FormatBuilder makes nested resource
                        // lookups use the form's dictionary. Both are put back after ParseContent,
                        // in reverse order.
                        imageTask[PdfNames.Parent] = oldTarget;
                        stateObject.FormatBuilder = imageTask;
                        device.Context = stateObject;
                        device.ParseContent(imageTask.DecodedStream, true, true);
                        imageTask[PdfNames.Parent] = null;
                        stateObject.FormatBuilder = oldTarget;
                        // Results are merged in the same mode they were produced in: fragments in
                        // extended mode, strings otherwise.
                        if (stateObject.SplitResource.EnableExtendedInformation)
                        {
                            int i = 0;
                            while (i < device.AddPlugin.Count)
                            {
                                previousCancel.Add(device.AddPlugin[i]);
                                i++;
                            }
                        }
                        else
                        {
                            managerDisposed.AddRange(device.PublishDrive);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                stateObject = context as DirectoryQueue;
                // Tf takes the size from the second numeric operand and the font name from the
                // first object operand; a non-name operand gives an empty FontDictionaryID.
                state.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                state.FontDictionaryID = fontName != null ? fontName.Value : "";
                state.FontDictionary = PdfContentStreamContainer.AttachStub(stateObject.FormatBuilder, PdfNames.Font, fontName) as PdfCosDictionary;
                // When the name is not found in the resources, a Type1 Helvetica dictionary with
                // WinAnsiEncoding stands in, so text after this Tf still decodes.
                if (state.FontDictionary == null)
                {
                    state.FontDictionary = new PdfCosDictionaryContainer();
                    state.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    state.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    state.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    state.FontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");
                }

                // One converter is cached per font dictionary on the shared context, so later Tf
                // operators and nested form parsers reuse it.
                if (!stateObject.RemoveTemplate.ContainsKey(state.FontDictionary))
                {
                    stateObject.RemoveTemplate[state.FontDictionary] = new TreeNodeQueue(state.FontDictionary, stateObject.IncreaseNode);
                }

                // Metrics are only needed for glyph geometry. If CopyReference returns null
                // nothing is cached, and fragments in this font later skip ProcessTeltanex.
                if (stateObject.SplitResource.EnableExtendedInformation)
                {
                    if (!stateObject.EditPath.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics font = PdfFontMetrics.CopyReference(state.FontDictionary, stateObject.RemoveTemplate[state.FontDictionary].DisconnectOutline);
                        if (font != null)
                        {
                            stateObject.EditPath[state.FontDictionary] = font;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;
                ExtractVector(state, context as DirectoryQueue, text, op, windowSet);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The ' operator moves to the start of the next line before showing its string.
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                ExtractVector(state, context as DirectoryQueue, text, op, windowSet);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word spacing from the first numeric operand and character
                // spacing from the second, then behaves like '.
                state.WordSpacing = doubleOperands[0];
                state.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                ExtractVector(state, context as DirectoryQueue, text, op, windowSet);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;
                stateObject = context as DirectoryQueue;
                // Without a selected font, or without a cached converter for it, the TJ array is
                // dropped.
                if (state.FontDictionary != null)
                {
                    if (stateObject.RemoveTemplate.ContainsKey(state.FontDictionary))
                    {
                        TreeNodeQueue converter = stateObject.RemoveTemplate[state.FontDictionary];
                        if (stateObject.SplitResource.EnableExtendedInformation)
                        {
                            // x accumulates every TJ number seen so far and is stamped on each
                            // following glyph; size is reset after each string, so it ends holding
                            // only the numbers after the last string. For [(A) -200 (B) 50], A
                            // gets 0, B gets -200, and size ends at 50.
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                            double x = 0;
                            double size = 0;
                            int i = 0;
                            while (i < textArray.Length)
                            {
                                PdfCosString text2Show = textArray[i] as PdfCosString;
                                if (text2Show != null)
                                {
                                    List<PdfTextGlyph> currentGlyphs = converter.HideAddin(text2Show.BinaryValue);
                                    for (int j = 0; j < currentGlyphs.Count; j++)
                                    {
                                        // Before ProcessTeltanex runs, corner 0's X temporarily
                                        // carries the running TJ adjustment, and it uses this to
                                        // place each glyph.
                                        currentGlyphs[j].GlyphCorners[0].X = x;
                                    }
                                    size = 0;
                                    glyphs.AddRange(currentGlyphs);
                                }
                                else
                                {
                                    PdfCosNumber tJoffset = textArray[i] as PdfCosNumber;
                                    if (tJoffset != null)
                                    {
                                        x += tJoffset.Value;
                                        size += tJoffset.Value;
                                    }
                                }
                                i++;
                            }
                            // The Y scale of CTM times Tm, multiplied by the font size, gives the
                            // effective text height passed to RemoveTemplate.
                            PdfMatrix tm2 = new PdfMatrix(state.CTM);
                            tm2.Multiply(state.Tm);
                            PdfPoint scaleFactorTm2 = tm2.GetScaleFactor();
                            PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);
                            textFragment.FontSize = state.FontSize;
                            textFragment.PostScriptFontName = state.FormatPartition();
                            textFragment.EditPath = state.FontDictionary;
                            textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            textFragment.MarkedContentIdentifier = windowSet;
                            // The fragment is listed and passed to UpdateAction before its
                            // geometry is computed; ProcessTeltanex then fills it in place.
                            previousCancel.Add(textFragment);
                            UpdateAction(textFragment, state);
                            if (stateObject.EditPath.ContainsKey(state.FontDictionary))
                            {
                                PdfFontMetrics metrics = stateObject.EditPath[state.FontDictionary];
                                double sw = metrics.SpaceWidth;
                                // A zero space width, or invisible text (render mode
                                // NoFillNoStrokeText), falls back to 128 thousandths as the gap
                                // threshold.
                                if (sw == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                                {
                                    sw = 128;
                                }
                                textFragment.RemoveTemplate(state.FontSize * scaleFactorTm2.Y, sw);
                                ProcessTeltanex(textFragment, state, metrics, sw, stateObject.SplitResource);
                            }
                            // ProcessTeltanex advanced Tlm through the last glyph, including
                            // adjustments before it. Numbers after the last string are applied
                            // here: size 50 at font size 12 moves Tlm by -0.6.
                            if (size != 0)
                            {
                                state.Tlm.Translate(((-size * state.FontSize) / 1000), 0);
                            }
                            // ActualText replaces the decoded text of the whole fragment. Only a
                            // single-glyph fragment gets it on the glyph too, since it cannot be
                            // split across several glyphs.
                            if (stateObject.SplitResource.UseActualTextIfAvailable && parentUrl != null)
                            {
                                textFragment.Text = parentUrl;
                                if (textFragment.Glyphs.Count == 1)
                                {
                                    textFragment.Glyphs[0].Text = parentUrl;
                                }
                                parentUrl = null;
                            }
                        }
                        else if (stateObject.SplitResource.UseActualTextIfAvailable && parentUrl != null)
                        {
                            // In plain mode ActualText is recorded instead of decoding the array.
                            managerDisposed.Add(parentUrl);
                            parentUrl = null;
                        }
                        else
                        {
                            // Plain mode concatenates the decoded strings, ignores numeric
                            // adjustments and records one string per TJ.
                            StringBuilder sb = new StringBuilder();
                            int i = 0;
                            while (i < textArray.Length)
                            {
                                PdfCosString text2Show = textArray[i] as PdfCosString;
                                if (text2Show != null)
                                {
                                    string text = converter.PublishStub(text2Show.BinaryValue);
                                    sb.Append(text);
                                }
                                i++;
                            }
                            managerDisposed.Add(sb.ToString());
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Only a Span tag makes the ActualText entry eligible for use.
                bool isActualText = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName mcTag = objectOperands[0] as PdfCosName;
                    if (mcTag != null)
                    {
                        isActualText = mcTag.Value == "Span";
                    }
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary propertiesDictionary = objectOperands[1] as PdfCosDictionary;
                    if (propertiesDictionary != null)
                    {
                        // An MCID is adopted only when no id is active, so an outer id stays in
                        // force through nested BDCs.
                        int mcid = propertiesDictionary.SortRegistry(PdfNames.MCID, -1);
                        if (mcid != -1 && windowSet == -1)
                        {
                            windowSet = mcid;
                        }
                        if (isActualText)
                        {
                            // The assignment also clears any earlier unused ActualText when this
                            // Span has none, because the default is null.
                            parentUrl = propertiesDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }
                // Depth is counted only once an id is active, so BDCs outside any tagged content
                // leave captionHandle at zero.
                if (windowSet != -1)
                {
                    captionHandle++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC only adds depth inside an active sequence, so its EMC is matched and does
                // not end the id early.
                if (captionHandle > 0)
                {
                    captionHandle++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // For BDC(MCID 5), BMC, EMC, EMC the depth goes 1, 2, 1, 0, and the last EMC
                // resets the id to -1.
                if (captionHandle > 0)
                {
                    captionHandle--;
                }
                if (captionHandle == 0)
                {
                    windowSet = -1;
                }
            }
            else if (stateObject.SplitResource.EnableExtendedInformation)
            {
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(state);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(state);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(state, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(state, doubleOperands);
                }
            }

            uriLength = op;
        }

        /// <summary>
        /// Handles one string from Tj, ' or ". The branches match the TJ path, except that no TJ
        /// adjustment is written into the glyphs, so corner 0 X keeps whatever HideAddin set.
        /// </summary>
        protected internal virtual void ExtractVector(PdfGraphicsState firstFont, DirectoryQueue categoryMap, PdfCosString fontInstance, PdfContentStreamOperatorType childNode, int rootFilter)
        {
            byte[] encodedText = fontInstance.BinaryValue;
            // Text is dropped when no font is selected or no converter is cached for it.
            if (firstFont.FontDictionary != null)
            {
                if (categoryMap.RemoveTemplate.ContainsKey(firstFont.FontDictionary))
                {
                    TreeNodeQueue converter = categoryMap.RemoveTemplate[firstFont.FontDictionary];
                    if (categoryMap.SplitResource.EnableExtendedInformation)
                    {
                        List<PdfTextGlyph> glyphs = converter.HideAddin(encodedText);
                        // The Y scale of CTM times Tm, multiplied by the font size, gives the
                        // height passed to RemoveTemplate.
                        PdfMatrix tm2 = new PdfMatrix(firstFont.CTM);
                        tm2.Multiply(firstFont.Tm);
                        PdfPoint scaleFactorTm2 = tm2.GetScaleFactor();
                        PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);
                        textFragment.FontSize = firstFont.FontSize;
                        textFragment.PostScriptFontName = firstFont.FormatPartition();
                        textFragment.EditPath = firstFont.FontDictionary;
                        textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        textFragment.MarkedContentIdentifier = rootFilter;
                        previousCancel.Add(textFragment);
                        UpdateAction(textFragment, firstFont);
                        if (categoryMap.EditPath.ContainsKey(firstFont.FontDictionary))
                        {
                            PdfFontMetrics metrics = categoryMap.EditPath[firstFont.FontDictionary];
                            double sw = metrics.SpaceWidth;
                            // A zero space width, or invisible text, falls back to 128 thousandths
                            // as the gap threshold.
                            if (sw == 0 || firstFont.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                sw = 128;
                            }
                            textFragment.RemoveTemplate(firstFont.FontSize * scaleFactorTm2.Y, sw);
                            ProcessTeltanex(textFragment, firstFont, metrics, sw, categoryMap.SplitResource);
                        }
                        // ActualText overrides the decoded text and is consumed so it applies only
                        // once.
                        if (categoryMap.SplitResource.UseActualTextIfAvailable && parentUrl != null)
                        {
                            textFragment.Text = parentUrl;
                            if (textFragment.Glyphs.Count == 1)
                            {
                                textFragment.Glyphs[0].Text = parentUrl;
                            }
                            parentUrl = null;
                        }
                    }
                    else if (categoryMap.SplitResource.UseActualTextIfAvailable && parentUrl != null)
                    {
                        managerDisposed.Add(parentUrl);
                        parentUrl = null;
                    }
                    else
                    {
                        string text = converter.PublishStub(encodedText);
                        managerDisposed.Add(text);
                    }
                }
            }
        }

        /// <summary>
        /// Hook called with each new fragment and the current state, after the fragment is listed
        /// and before metrics are applied; it does nothing here.
        /// </summary>
        protected virtual void UpdateAction(PdfTextFragment firstFont, PdfGraphicsState categoryMap)
        {
        }

        /// <summary>
        /// Walks the Parent links from current and reports whether form is among them; the visited
        /// set ends the walk if the links form a cycle.
        /// </summary>
        private static bool IsFormInProgress(PdfCosDictionary current, PdfCosDictionary form)
        {
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            while (current != null && visited.Add(current))
            {
                if (ReferenceEquals(current, form))
                {
                    return true;
                }
                current = current[PdfNames.Parent] as PdfCosDictionary;
            }
            return false;
        }

        /// <summary>
        /// Computes the box of each glyph, advances Tlm past the shown text and builds the fragment
        /// text with inferred spaces. childNode is the space-width threshold in thousandths of text
        /// space.
        /// </summary>
        protected void ProcessTeltanex(PdfTextFragment firstFont, PdfGraphicsState categoryMap, PdfFontMetrics fontInstance, double childNode, PdfTextExtractionContext rootFilter)
        {
            firstFont.FontMetrics = fontInstance;
            PdfTextGlyphCollection glyphs = firstFont.Glyphs;
            double xoffset = 0, tJoffset = 0, width = 0;
            // Ascent defaults to 750 when the metrics give 1 or less, and is then kept between
            // CapHeight and 2×CapHeight. Ascent 1500 with CapHeight 700 exceeds 1400, so it
            // becomes 840.
            double ascent = fontInstance.Ascent > 1 ? fontInstance.Ascent : 750;

            if (fontInstance.CapHeight > 0)
            {
                if (ascent < fontInstance.CapHeight)
                {
                    ascent = fontInstance.CapHeight;
                }

                if (ascent > 2 * fontInstance.CapHeight)
                {
                    ascent = fontInstance.CapHeight * 1.2;
                }
            }

            // Descent falls back to 15% of ascent below the baseline when the metrics give none or
            // one deeper than the ascent; ascent 840 gives -126.
            double descent = fontInstance.Descent < 0 ? fontInstance.Descent : -0.15 * ascent;

            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            // Converts thousandths of text space to text units; font size 12 gives 0.012.
            double invTfs = categoryMap.FontSize / 1000;
            // Holds a pair per glyph: its start and its width, both in thousandths, used for gap
            // detection after the loop.
            double[] offsets = new double[glyphs.Count * 2];
            // Boxes are built relative to the line matrix Tlm, raised by TextRise, with xoffset
            // carrying the position along the line.
            PdfMatrix tm2 = new PdfMatrix(categoryMap.CTM);
            tm2.Multiply(categoryMap.Tlm);
            tm2.Translate(0, categoryMap.TextRise);
            bool isVertical = fontInstance.IncreaseNode;
            firstFont.IncreaseNode = isVertical;
            double prevYDisplacement = 0;
            // Character spacing is converted to thousandths so it can be added to advances; a zero
            // font size gives zero.
            double charSpacing1000 = categoryMap.FontSize != 0 ? categoryMap.CharacterSpacing * 1000 / categoryMap.FontSize : 0;

            for (int i = 0; i < glyphs.Count; i++)
            {
                PdfPoint[] cornerPoints = glyphs[i].GlyphCorners;
                PdfPoint[] typoCornerPoints = glyphs[i].TypographicGlyphCorners;
                if (!isVertical)
                {
                    // Code 32 gets word spacing only when it decodes to a single space, which
                    // follows how PDF applies word spacing to the one-byte code 32.
                    width = fontInstance.SplitResource(glyphs[i].NavigateDialog);
                    if (glyphs[i].NavigateDialog == 32)
                    {
                        if (glyphs[i].Text == " ")
                        {
                            width += categoryMap.WordSpacing * 1000 / categoryMap.FontSize;
                        }
                    }

                    // Corner 0 X still holds the TJ adjustment, which is subtracted because TJ
                    // numbers move left; xoffset 500 with adjustment -200 starts the glyph at 700.
                    offsets[2 * i] = xoffset - cornerPoints[0].X;
                    offsets[2 * i + 1] = width;

                    // The glyph box runs from the baseline to the ascent; the typographic box runs
                    // from the descent to the ascent, with the same horizontal extent.
                    cornerPoints[0].X = (xoffset - cornerPoints[0].X) * invTfs * categoryMap.HorizontalScaling;
                    cornerPoints[0].Y = 0;

                    cornerPoints[1].X = cornerPoints[0].X + (width * invTfs * categoryMap.HorizontalScaling);
                    cornerPoints[1].Y = 0;

                    cornerPoints[2].X = cornerPoints[1].X;
                    cornerPoints[2].Y = ascent * invTfs;

                    cornerPoints[3].X = cornerPoints[0].X;
                    cornerPoints[3].Y = ascent * invTfs;

                    typoCornerPoints[0].X = cornerPoints[0].X;
                    typoCornerPoints[0].Y = descent * invTfs;

                    typoCornerPoints[1].X = cornerPoints[1].X;
                    typoCornerPoints[1].Y = descent * invTfs;

                    typoCornerPoints[2].X = typoCornerPoints[1].X;
                    typoCornerPoints[2].Y = ascent * invTfs;

                    typoCornerPoints[3].X = typoCornerPoints[0].X;
                    typoCornerPoints[3].Y = ascent * invTfs;

                    xoffset += width + charSpacing1000;
                }
                else
                {
                    // For vertical fonts, offsetsv[1] is doubled into the width and the box starts
                    // at -offsetsv[1], centring it on the origin. offsetsv[2] is the box height,
                    // and offsetsv[0] is the vertical step, which falls back to -offsetsv[2] when
                    // it is zero.
                    double[] offsetsv = fontInstance.RebuildCondition(glyphs[i].NavigateDialog);
                    width = offsetsv[1];
                    width *= 2;

                    // Starts are all zero here, so the gap test below sees minus the previous
                    // width, and no spaces are inserted for a positive threshold.
                    offsets[2 * i] = 0;
                    offsets[2 * i + 1] = width;

                    // Corner 0 X carries the TJ adjustment on entry, and it is applied to Y
                    // instead.
                    prevYDisplacement = cornerPoints[0].X;
                    cornerPoints[0].X = -offsetsv[1] * invTfs * categoryMap.HorizontalScaling;
                    cornerPoints[0].Y = (-offsetsv[2] + tJoffset - prevYDisplacement) * invTfs;

                    cornerPoints[1].X = cornerPoints[0].X + width * invTfs * categoryMap.HorizontalScaling;
                    cornerPoints[1].Y = cornerPoints[0].Y;

                    cornerPoints[2].X = cornerPoints[1].X;
                    cornerPoints[2].Y = cornerPoints[1].Y + offsetsv[2] * invTfs;

                    cornerPoints[3].X = cornerPoints[0].X;
                    cornerPoints[3].Y = cornerPoints[0].Y + offsetsv[2] * invTfs;

                    typoCornerPoints[0].X = cornerPoints[0].X;
                    typoCornerPoints[0].Y = cornerPoints[0].Y + (offsetsv[0] + offsetsv[2]) * invTfs;

                    typoCornerPoints[1].X = cornerPoints[1].X;
                    typoCornerPoints[1].Y = cornerPoints[0].Y + (offsetsv[0] + offsetsv[2]) * invTfs;

                    typoCornerPoints[2].X = typoCornerPoints[1].X;
                    typoCornerPoints[2].Y = cornerPoints[2].Y;

                    typoCornerPoints[3].X = typoCornerPoints[0].X;
                    typoCornerPoints[3].Y = cornerPoints[3].Y;

                    double yOffset = offsetsv[0];
                    if (yOffset == 0)
                    {
                        yOffset = -offsetsv[2];
                    }

                    tJoffset += yOffset + charSpacing1000;
                }

                // Both boxes go into device space last, so OrderStream and ToggleDirectory work
                // with device coordinates.
                tm2.TransformPoints(cornerPoints);
                tm2.TransformPoints(typoCornerPoints);
            }

            double xostart = 0;
            // Tlm moves by the end of the last glyph. Widths 500 and 600 with no adjustments give
            // 1100, or 13.2 units at size 12 and scaling 1; no glyphs means no move.
            if (glyphs.Count > 0)
            {
                xostart = offsets[offsets.Length - 2] + offsets[offsets.Length - 1];
            }

            categoryMap.Tlm.Translate(xostart * invTfs * categoryMap.HorizontalScaling, 0);

            // Cropping happens after Tlm was advanced, so removing glyphs does not change where
            // following text starts.
            if (rootFilter != null && rootFilter.CheckProcess != null)
            {
                offsets = OrderStream(glyphs, rootFilter.CheckProcess, rootFilter.IncludePartialMatches, offsets);
            }

            StringBuilder sb = new StringBuilder();
            List<int> deletions = new List<int>();
            // A space goes before glyph k when its start minus the previous glyph's end reaches
            // the threshold and neither glyph is already a space. Prev [0,500] and next start 700
            // leave a gap of 200, which reaches 128.
            for (int i = 0; i < offsets.Length; i += 2)
            {
                if (i != 0)
                {
                    if (offsets[i] - (offsets[i - 2] + offsets[i - 1]) >= childNode)
                    {
                        if (glyphs[i / 2].Text != " ")
                        {
                            if (glyphs[(i - 2) / 2].Text != " ")
                            {
                                sb.Append(" ");
                                deletions.Add(i / 2);
                            }
                        }
                    }
                }
                sb.Append(glyphs[i / 2].Text);
            }

            // Each earlier insertion shifts later glyphs right by one, hence index plus i;
            // deletions [2,5] insert at 2 and then at 6.
            for (int i = 0; i < deletions.Count; i++)
            {
                ToggleDirectory(glyphs, deletions[i] + i);
            }

            firstFont.Text = sb.ToString();
        }


        /// <summary>
        /// Builds a space glyph that bridges the gap between the previous glyph's right edge and
        /// this glyph's left edge, in both box kinds, and adds it to the collection at that index.
        /// </summary>
        private void ToggleDirectory(PdfTextGlyphCollection firstFont, int categoryMap)
        {
            PdfTextGlyph spaceGlyph = new PdfTextGlyph();
            spaceGlyph.ChangeDialog = true;
            spaceGlyph.Text = " ";
            spaceGlyph.NavigateDialog = 0;
            spaceGlyph.TestGroup = 1;
            spaceGlyph.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            // At index 0 there is no previous glyph, so the box runs from X 0 to the first glyph's
            // left edge.
            if (categoryMap == 0)
            {
                spaceGlyph.GlyphCorners[0].X = 0;
                spaceGlyph.GlyphCorners[0].Y = firstFont[0].GlyphCorners[0].Y;

                spaceGlyph.GlyphCorners[1].X = firstFont[0].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = firstFont[0].GlyphCorners[0].Y;

                spaceGlyph.GlyphCorners[2].X = firstFont[0].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = firstFont[0].GlyphCorners[3].Y;

                spaceGlyph.GlyphCorners[3].X = 0;
                spaceGlyph.GlyphCorners[3].Y = firstFont[0].GlyphCorners[3].Y;

                spaceGlyph.TypographicGlyphCorners[0].X = 0;
                spaceGlyph.TypographicGlyphCorners[0].Y = firstFont[0].TypographicGlyphCorners[0].Y;

                spaceGlyph.TypographicGlyphCorners[1].X = firstFont[0].TypographicGlyphCorners[0].X;
                spaceGlyph.TypographicGlyphCorners[1].Y = firstFont[0].TypographicGlyphCorners[0].Y;

                spaceGlyph.TypographicGlyphCorners[2].X = firstFont[0].TypographicGlyphCorners[3].X;
                spaceGlyph.TypographicGlyphCorners[2].Y = firstFont[0].TypographicGlyphCorners[3].Y;

                spaceGlyph.TypographicGlyphCorners[3].X = 0;
                spaceGlyph.TypographicGlyphCorners[3].Y = firstFont[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                spaceGlyph.GlyphCorners[0].X = firstFont[categoryMap - 1].GlyphCorners[1].X;
                spaceGlyph.GlyphCorners[0].Y = firstFont[categoryMap - 1].GlyphCorners[1].Y;

                spaceGlyph.GlyphCorners[1].X = firstFont[categoryMap].GlyphCorners[0].X;
                spaceGlyph.GlyphCorners[1].Y = firstFont[categoryMap].GlyphCorners[0].Y;

                spaceGlyph.GlyphCorners[2].X = firstFont[categoryMap].GlyphCorners[3].X;
                spaceGlyph.GlyphCorners[2].Y = firstFont[categoryMap].GlyphCorners[3].Y;

                spaceGlyph.GlyphCorners[3].X = firstFont[categoryMap - 1].GlyphCorners[2].X;
                spaceGlyph.GlyphCorners[3].Y = firstFont[categoryMap - 1].GlyphCorners[2].Y;

                spaceGlyph.TypographicGlyphCorners[0].X = firstFont[categoryMap - 1].TypographicGlyphCorners[1].X;
                spaceGlyph.TypographicGlyphCorners[0].Y = firstFont[categoryMap - 1].TypographicGlyphCorners[1].Y;

                spaceGlyph.TypographicGlyphCorners[1].X = firstFont[categoryMap].TypographicGlyphCorners[0].X;
                spaceGlyph.TypographicGlyphCorners[1].Y = firstFont[categoryMap].TypographicGlyphCorners[0].Y;

                spaceGlyph.TypographicGlyphCorners[2].X = firstFont[categoryMap].TypographicGlyphCorners[3].X;
                spaceGlyph.TypographicGlyphCorners[2].Y = firstFont[categoryMap].TypographicGlyphCorners[3].Y;

                spaceGlyph.TypographicGlyphCorners[3].X = firstFont[categoryMap - 1].TypographicGlyphCorners[2].X;
                spaceGlyph.TypographicGlyphCorners[3].Y = firstFont[categoryMap - 1].TypographicGlyphCorners[2].Y;
            }

            firstFont.ReduceResource(categoryMap, spaceGlyph);
        }

        /// <summary>
        /// Keeps only glyphs inside the crop rectangle, judged by device-space corners. All four
        /// corners must be inside, or any one when partial matches are allowed, which is why the
        /// corner loop stops at the first hit.
        /// </summary>
        private double[] OrderStream(PdfTextGlyphCollection firstFont, PdfStandardRectangle categoryMap, bool fontInstance, double[] childNode)
        {
            int cornersInCropBox = 0;
            List<double> offsets2 = new List<double>(childNode.Length);
            // Walking backwards keeps the indices of unvisited glyphs valid while others are
            // removed, and prepending each kept pair preserves the original order.
            for (int i = firstFont.Count - 1; i >= 0; i--)
            {
                cornersInCropBox = 0;
                for (int j = 0; j < firstFont[i].GlyphCorners.Length; j++)
                {
                    if (categoryMap.IsPointInRectangle(firstFont[i].GlyphCorners[j]))
                    {
                        cornersInCropBox++;
                        if (fontInstance)
                            break;
                    }
                }
                if (cornersInCropBox == 4 || ((cornersInCropBox > 0) && fontInstance))
                {
                    offsets2.Insert(0, childNode[2 * i]);
                    offsets2.Insert(1, childNode[2 * i + 1]);
                    continue;
                }
                firstFont.DisconnectOutline(i);
            }

            childNode = offsets2.ToArray();

            // Offsets are rebased so the first kept glyph starts at 0; all starts shift equally,
            // so the gaps tested afterwards are unchanged.
            if (childNode.Length != 0)
            {
                double xo = childNode[0];
                for (int i = 0; i < childNode.Length; i += 2)
                {
                    childNode[i] -= xo;
                }
            }

            return childNode;
        }
    }
}
