/*
 * Extracts text from a PDF content stream, one operator at a time, in one of two modes chosen by
 * the context's InsertWindow.EnableExtendedInformation flag. With the flag on, each text-showing
 * operator becomes a PdfTextFragment with glyph boxes, text and inferred spaces, collected in
 * handlerInitialized. With it off, each becomes a decoded string in namesLength. Form XObjects are
 * parsed by a nested FormFactory that shares the same TreeNodeSet context, and its output is
 * appended to this parser's lists. Marked-content operators keep an MCID that is stamped on
 * fragments, plus an ActualText value that replaces the next text shown. The context must be set
 * before parsing starts, because font decoders, metrics and resources are all read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Content parser whose operator handler fills either a glyph-fragment list or a plain-string
    /// list; the caller reads the one that matches the context options after parsing.
    /// </summary>
    internal class DatabaseManager : PdfContentParser
    {
        /// <summary>
        /// Fragments collected in extended mode, including those merged in from nested forms;
        /// exposed through AllocateConfig.
        /// </summary>
        protected List<PdfTextFragment> handlerInitialized;

        /// <summary>
        /// Decoded strings collected when extended information is off: one per shown string, one
        /// per array, or one per ActualText replacement; exposed through AddDevice.
        /// </summary>
        protected List<string> namesLength;

        /// <summary>
        /// ActualText taken from a marked-content property list. The next text-showing operator
        /// that has a decoder for its font consumes it and sets it back to null, so it replaces at
        /// most one output.
        /// </summary>
        private string actualText;

        private PdfContentStreamOperatorType lastOperator;

        /// <summary>
        /// Marked-content identifier given to new fragments; -1 means no sequence is active.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Nesting depth of marked content, counted only while an identifier is active; the
        /// identifier is cleared when it returns to zero.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Top-level constructor with no container and no identifier, so text stays unmarked until
        /// a property list supplies an MCID; DeployContext can attach a container later.
        /// </summary>
        public DatabaseManager(byte[] workBuffer) : base((PdfContentStreamContainer)null, workBuffer)
        {
            handlerInitialized = new List<PdfTextFragment>();
            namesLength = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = -1;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Used for nested content: starts from a given graphics state and inherits the caller's
        /// identifier, so fragments inside a form keep the outer MCID.
        /// </summary>
        internal DatabaseManager(PdfContentStreamContainer container, PdfGraphicsState state, int mcid, byte[] workBuffer) : base(container, state, workBuffer)
        {
            handlerInitialized = new List<PdfTextFragment>();
            namesLength = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = mcid;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Returns the list field itself, so entries added during parsing are visible through it.
        /// </summary>
        internal List<PdfTextFragment> AllocateConfig
        {
            get
            {
                return handlerInitialized;
            }
        }

        internal List<string> AddDevice
        {
            get
            {
                return namesLength;
            }
        }

        /// <summary>
        /// Replaces the active identifier without changing the depth counter.
        /// </summary>
        internal void ConnectMenuItem(int mcid)
        {
            markedContentId = mcid;
        }

        /// <summary>
        /// Sets the container that later fragments are created with.
        /// </summary>
        internal void DeployContext(PdfContentStreamContainer container)
        {
            contentStreamContainer = container;
        }

        /// <summary>
        /// Dispatches one operator. Operand sets rejected by IsValidOperator are dropped before any
        /// state changes. Text-showing operators go to RebuildDisk, except the array form, which is
        /// handled inline so that all its strings become one fragment.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }
            // Most branches read the context as a TreeNodeSet: its decoder cache (FreeAddin),
            // metrics cache (ConnectDeployment), current resources (ChangeResource) and options
            // (InsertWindow).
            TreeNodeSet textContext = context as TreeNodeSet;
            // Text-state changes below are written into this top-of-stack object in place.
            PdfGraphicsState state = graphicsState.Peek();
            // Pushes a copy of the current state, so changes made before the matching restore are
            // discarded when it is popped.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The last entry is never popped, so an unbalanced restore leaves a state for Peek
                // to return.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState restoredState = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(textContext.ChangeResource as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                textContext = context as TreeNodeSet;
                PdfCosDictionary resources = textContext.ChangeResource;
                // The first object operand names the XObject, which is looked up in the current
                // resource dictionary.
                PdfCosName xobjectName = objectOperands[0] as PdfCosName;
                PdfCosStream xobject = PdfContentStreamContainer.CheckFunction(resources, PdfNames.XObject, xobjectName) as PdfCosStream;
                if (xobject != null)
                {
                    // Only XObjects whose value under the first looked-up key equals the second
                    // looked-up string are parsed; others, and names that do not resolve to a
                    // stream, produce nothing.
                    if (xobject.ReplaceContext(SelectionResolver.NavigateProcess(439), "") == SelectionResolver.NavigateProcess(14871))
                    {
                        // ancestors holds the forms being parsed on the current nesting path, so a
                        // form that invokes itself directly or through other forms is skipped
                        // instead of recursing without end.
                        if (ancestors.Contains(xobject))
                        {
                            return;
                        }
                        bool added = ancestors.Add(xobject);
                        // When the form has a Matrix, it is multiplied into the CTM of the state
                        // returned by PdfGraphicsState.Create, and that state is handed to the
                        // nested parser.
                        PdfCosArray matrixArray = xobject[PdfNames.Matrix] as PdfCosArray;
                        FormFactory formParser;
                        if (matrixArray != null)
                        {
                            PdfMatrix formMatrix = new PdfMatrix(matrixArray.PublishToolbox());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(formMatrix);
                        }
                        // The nested parser inherits the current marked-content identifier and
                        // shares the work buffer.
                        formParser = new FormFactory(new PdfFormXObject(xobject), state, markedContentId, workBuffer);
                        // During parsing the form's Parent entry points to the caller's resources,
                        // and the context's resources are switched to the form. Both are restored
                        // right after ParseContent, so later operators in this stream resolve
                        // names against the caller's resources again.
                        xobject[PdfNames.Parent] = resources;
                        textContext.ChangeResource = xobject;
                        formParser.Context = textContext;
                        formParser.ParseContent(xobject.DecodedStream, true, true, ancestors);
                        xobject[PdfNames.Parent] = null;
                        textContext.ChangeResource = resources;
                        // The form's output is appended in the list that matches the mode, so text
                        // inside the form takes its place in stream order among the caller's
                        // output.
                        if (textContext.InsertWindow.EnableExtendedInformation)
                        {
                            int fragmentIndex = 0;
                            while (fragmentIndex < formParser.AllocateConfig.Count)
                            {
                                handlerInitialized.Add(formParser.AllocateConfig[fragmentIndex]);
                                fragmentIndex++;
                            }
                        }
                        else
                        {
                            namesLength.AddRange(formParser.AddDevice);
                        }
                        // Removing the form once it is done lets the same form be drawn again
                        // later in the stream; only recursion along a single path is blocked.
                        ancestors.Remove(xobject);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                textContext = context as TreeNodeSet;
                // Operand 1 is the font size and object operand 0 is the font's resource name; a
                // missing name leaves an empty font ID.
                state.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                state.FontDictionaryID = fontName != null ? fontName.Value : "";
                // If the name does not resolve to a dictionary, a new Type1 dictionary with
                // WinAnsiEncoding and a looked-up base font name is built, so text shown with this
                // font still has a decoder.
                state.FontDictionary = PdfContentStreamContainer.CheckFunction(textContext.ChangeResource, PdfNames.Font, fontName) as PdfCosDictionary;
                if (state.FontDictionary == null)
                {
                    state.FontDictionary = new PdfCosDictionaryContainer();
                    state.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    state.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    state.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    state.FontDictionary[PdfNames.BaseFont] = new PdfCosName(SelectionResolver.NavigateProcess(24538));
                }
                // Decoders are cached per font dictionary in the shared context, so a font is set
                // up once and reused by nested forms.
                if (!textContext.FreeAddin.ContainsKey(state.FontDictionary))
                {
                    textContext.FreeAddin[state.FontDictionary] = new DeviceType(state.FontDictionary, textContext.NavigateForm);
                }
                // Metrics are needed only for glyph geometry. If CopyPartition returns null,
                // nothing is cached, and fragments in this font skip OrderForm and SearchStream,
                // which leaves them without positions or text.
                if (textContext.InsertWindow.EnableExtendedInformation)
                {
                    if (!textContext.ConnectDeployment.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.CopyPartition(state.FontDictionary, textContext.FreeAddin[state.FontDictionary].NavigateProcess);
                        if (fontMetrics != null)
                        {
                            textContext.ConnectDeployment[state.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                // A single string is shown at the current position.
                PdfCosString text = objectOperands[0] as PdfCosString;
                RebuildDisk(state, context as TreeNodeSet, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // Moves to the start of the next line first, then shows the string the same way.
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                RebuildDisk(state, context as TreeNodeSet, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Word spacing and character spacing are set before the line move and the show, so
                // the new values already apply to this string.
                state.WordSpacing = doubleOperands[0];
                state.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                RebuildDisk(state, context as TreeNodeSet, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array operand mixes strings to show with numeric position adjustments.
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;
                textContext = context as TreeNodeSet;
                if (state.FontDictionary != null)
                {
                    if (textContext.FreeAddin.ContainsKey(state.FontDictionary))
                    {
                        DeviceType fontDecoder = textContext.FreeAddin[state.FontDictionary];
                        // In extended mode, all strings in the array form one fragment; otherwise
                        // the whole array yields one plain string.
                        if (textContext.InsertWindow.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
                            // offset is the running sum of every number seen so far; pendingOffset
                            // is the sum since the last string, which ends up holding what trails
                            // after the final string.
                            double offset = 0;
                            double pendingOffset = 0;
                            double scaleX, scaleY;
                            PdfTextFragment fragment;
                            int itemIndex = 0;
                            while (itemIndex < textArray.Length)
                            {
                                PdfCosString itemString = textArray[itemIndex] as PdfCosString;
                                if (itemString != null)
                                {
                                    List<PdfTextGlyph> itemGlyphs = fontDecoder.DisconnectForm(itemString.BinaryValue);
                                    int glyphIndex = 0;
                                    while (glyphIndex < itemGlyphs.Count)
                                    {
                                        // Each glyph's first corner temporarily holds the
                                        // cumulative adjustment in effect before its string, and
                                        // SearchStream reads it back when placing glyphs. Example:
                                        // for [(A) -120 (B)], A's glyphs get 0 and B's get -120,
                                        // which places B 120 glyph units further along.
                                        itemGlyphs[glyphIndex].GlyphCorners[0].X = offset;
                                        glyphIndex++;
                                    }
                                    // Numbers that come before a string are already carried by its
                                    // glyphs, so only numbers after the last string are left to
                                    // move Tlm.
                                    pendingOffset = 0;
                                    glyphs.AddRange(itemGlyphs);
                                }
                                else
                                {
                                    PdfCosNumber itemNumber = textArray[itemIndex] as PdfCosNumber;
                                    if (itemNumber != null)
                                    {
                                        offset += itemNumber.Value;
                                        pendingOffset += itemNumber.Value;
                                    }
                                }
                                itemIndex++;
                            }
                            // The vertical scale of CTM times Tm, multiplied by the font size,
                            // gives the rendered size passed to OrderForm.
                            PdfMatrix textMatrix = new PdfMatrix(state.CTM);
                            textMatrix.Multiply(state.Tm);
                            textMatrix.GetScaleFactor(out scaleX, out scaleY);
                            fragment = new PdfTextFragment(contentStreamContainer);
                            fragment.FontSize = state.FontSize;
                            fragment.PostScriptFontName = state.JoinView();
                            fragment.ChangeResource = state.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = markedContentId;
                            handlerInitialized.Add(fragment);
                            // Extension hook called before geometry is computed; it does nothing
                            // in this class.
                            UnregisterDevice(fragment, state);
                            if (textContext.ConnectDeployment.ContainsKey(state.FontDictionary))
                            {
                                PdfFontMetrics metrics = textContext.ConnectDeployment[state.FontDictionary];
                                double spaceWidth = metrics.SpaceWidth;
                                // A zero space width falls back to 128. The same value is the gap
                                // threshold SearchStream uses, in glyph units, to insert
                                // separators.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }
                                fragment.OrderForm(state.FontSize * scaleY, spaceWidth);
                                SearchStream(fragment, state, metrics, spaceWidth, textContext.InsertWindow);
                            }
                            // SearchStream has already moved Tlm past the glyphs. Trailing numbers
                            // move it further, along y for vertical fonts and along x otherwise,
                            // converted from thousandths of the font size. Example: a trailing
                            // -200 at size 10 moves Tlm by +2.
                            if (pendingOffset != 0)
                            {
                                if (fragment.FreeAddin)
                                {
                                    state.Tlm.Translate(0, -pendingOffset * state.FontSize / 1000);
                                }
                                else
                                {
                                    state.Tlm.Translate(-pendingOffset * state.FontSize / 1000, 0);
                                }
                            }
                            // ActualText replaces the fragment's text. A glyph's own text is
                            // overwritten only when the fragment has exactly one glyph; with more
                            // glyphs, each keeps its decoded text.
                            if (textContext.InsertWindow.UseActualTextIfAvailable && actualText != null)
                            {
                                fragment.Text = actualText;
                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = actualText;
                                }
                                actualText = null;
                            }
                        }
                        else if (textContext.InsertWindow.UseActualTextIfAvailable && actualText != null)
                        {
                            // In plain mode, pending ActualText is emitted in place of the whole
                            // array, and no bytes are decoded.
                            namesLength.Add(actualText);
                            actualText = null;
                        }
                        else
                        {
                            // Only the string elements are decoded and joined; numeric adjustments
                            // are dropped, so this mode infers no spaces.
                            StringBuilder textBuilder = new StringBuilder();
                            int partIndex = 0;
                            while (partIndex < textArray.Length)
                            {
                                PdfCosString part = textArray[partIndex] as PdfCosString;
                                if (part != null)
                                {
                                    string decoded = fontDecoder.ResolveServer(part.BinaryValue);
                                    StringBuilder appended = textBuilder.Append(decoded);
                                }
                                partIndex++;
                            }
                            namesLength.Add(textBuilder.ToString());
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A property-list marked-content operator may supply an MCID and, when its tag
                // equals the looked-up name, an ActualText value.
                bool isSpan = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isSpan = tag.Value == SelectionResolver.NavigateProcess(82339);
                    }
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        int mcid = properties.ListActivator(PdfNames.MCID, -1);
                        // An active identifier is kept, so a nested sequence with its own MCID
                        // does not replace the outer one.
                        if (mcid != -1 && markedContentId == -1)
                        {
                            markedContentId = mcid;
                        }
                        if (isSpan)
                        {
                            // Overwrites any pending value with the lookup result, even when that
                            // result is null.
                            actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }
                // Depth is counted only while an identifier is active. Example: a property list
                // with MCID 5 sets depth 1, a nested plain sequence raises it to 2, and two ends
                // bring it back to 0, which clears the identifier.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A plain sequence is counted only inside an active one; at depth 0 it is ignored.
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
                // Any end at depth zero clears the identifier, including one set by the
                // constructor or ConnectMenuItem.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }
            }
            else if (textContext.InsertWindow.EnableExtendedInformation)
            {
                // Positioning and text-state operators matter only for glyph geometry, so they are
                // applied only in extended mode; any other operator is ignored.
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
            lastOperator = op;
        }

        /// <summary>
        /// Handles one shown string. Nothing is produced when no font is set or when the font has
        /// no cached decoder. The identifier comes from the mcid argument, while actualText and the
        /// output lists are shared with HandleOperator.
        /// </summary>
        protected internal virtual void RebuildDisk(PdfGraphicsState state, TreeNodeSet textContext, PdfCosString text, PdfContentStreamOperatorType op, int mcid)
        {
            byte[] data = text.BinaryValue;
            if (state.FontDictionary != null)
            {
                if (textContext.FreeAddin.ContainsKey(state.FontDictionary))
                {
                    DeviceType fontDecoder = textContext.FreeAddin[state.FontDictionary];
                    if (textContext.InsertWindow.EnableExtendedInformation)
                    {
                        // Unlike the array path, no per-glyph adjustment is written into the
                        // corners before SearchStream runs.
                        List<PdfTextGlyph> glyphs = fontDecoder.DisconnectForm(data);
                        PdfMatrix textMatrix = new PdfMatrix(state.CTM);
                        textMatrix.Multiply(state.Tm);
                        double scaleX, scaleY;
                        textMatrix.GetScaleFactor(out scaleX, out scaleY);
                        PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
                        fragment.FontSize = state.FontSize;
                        fragment.PostScriptFontName = state.JoinView();
                        fragment.ChangeResource = state.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = mcid;
                        handlerInitialized.Add(fragment);
                        UnregisterDevice(fragment, state);
                        if (textContext.ConnectDeployment.ContainsKey(state.FontDictionary))
                        {
                            PdfFontMetrics metrics = textContext.ConnectDeployment[state.FontDictionary];
                            double spaceWidth = metrics.SpaceWidth;
                            // Text that is neither filled nor stroked also gets the fixed
                            // threshold of 128, whatever its font's space width.
                            if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }
                            fragment.OrderForm(state.FontSize * scaleY, spaceWidth);
                            SearchStream(fragment, state, metrics, spaceWidth, textContext.InsertWindow);
                        }
                        // ActualText replaces the fragment's text and is consumed, as in the array
                        // path.
                        if (textContext.InsertWindow.UseActualTextIfAvailable && actualText != null)
                        {
                            fragment.Text = actualText;
                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = actualText;
                            }
                            actualText = null;
                            return;
                        }
                    }
                    else
                    {
                        // Plain mode emits pending ActualText in place of the decoded bytes.
                        if (textContext.InsertWindow.UseActualTextIfAvailable && actualText != null)
                        {
                            namesLength.Add(actualText);
                            actualText = null;
                            return;
                        }
                        // The decoded string is added even when it is empty.
                        string decoded = fontDecoder.ResolveServer(data);
                        namesLength.Add(decoded);
                    }
                }
            }
        }

        /// <summary>
        /// Extension point called after a fragment is created and listed, but before its geometry
        /// is set; empty here.
        /// </summary>
        protected virtual void UnregisterDevice(PdfTextFragment fragment, PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Computes a fragment's glyph boxes and text. Each glyph gets a box from the baseline to
        /// the ascent (GlyphCorners) and one from the descent to the ascent
        /// (TypographicGlyphCorners). Both are mapped by CTM times Tlm, raised by the text rise,
        /// and Tlm is then advanced past the run. When the context has an area, glyphs outside it
        /// are dropped first. The text is then joined, with separator glyphs added where horizontal
        /// gaps reach spaceWidth.
        /// </summary>
        protected void SearchStream(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            bool vertical = metrics.ConnectDeployment;
            fragment.FreeAddin = vertical;
            fragment.FontMetrics = metrics;
            PdfTextGlyphCollection glyphs = fragment.Glyphs;
            double x = 0;
            double y = 0;
            double advance;
            double width = 0;
            // An ascent of 1 or less falls back to 750. A positive cap height then raises the
            // ascent to at least CapHeight, and an ascent above twice CapHeight becomes 1.2 times
            // CapHeight. Example: ascent 1000 with cap height 400 becomes 480.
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
            // A descent that is not negative is replaced by 15% of the ascent below the baseline,
            // for example -112.5 for an ascent of 750.
            double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;
            double scale;
            double[] positions;
            PdfMatrix matrix;
            double previousX, charSpacing;
            PdfPoint[] corners, typographicCorners;
            double totalAdvance;
            StringBuilder textBuilder;
            List<int> spaceIndexes;
            int index;
            // When ViewTreeNode is set and the reported ascent is below 1 for horizontal text, the
            // largest glyph width in the run, including word spacing where it applies, becomes the
            // ascent instead.
            if (metrics.ViewTreeNode)
            {
                if (metrics.Ascent < 1 && !vertical)
                {
                    ascent = 0;
                    index = 0;
                    while (index < glyphs.Count)
                    {
                        width = metrics.NavigateForm(glyphs[index].BuildPage);
                        if (glyphs[index].BuildPage == 32)
                        {
                            if (glyphs[index].Text == SelectionResolver.NavigateProcess(18973))
                            {
                                width += state.WordSpacing * 1000 / state.FontSize;
                            }
                        }
                        if (width > ascent)
                        {
                            ascent = width;
                        }
                        index++;
                    }
                    descent = -0.15 * ascent;
                }
            }
            // The descent is capped so the box is never deeper than it is tall. Example: ascent
            // 500 with descent -600 gives -75.
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }
            // Glyph metrics are in thousandths of the font size.
            scale = state.FontSize / 1000;
            positions = new double[glyphs.Count * 2];
            matrix = new PdfMatrix(state.CTM);
            // Glyphs are placed from the line matrix Tlm rather than Tm, shifted vertically by the
            // text rise.
            matrix.Multiply(state.Tlm);
            matrix.Translate(0, state.TextRise);
            previousX = 0;
            // Character spacing is converted to glyph units; a zero font size gives zero instead
            // of a division.
            charSpacing = state.FontSize != 0 ? state.CharacterSpacing * 1000 / state.FontSize : 0;
            int glyphIndex = 0;
            while (glyphIndex < glyphs.Count)
            {
                corners = glyphs[glyphIndex].GlyphCorners;
                typographicCorners = glyphs[glyphIndex].TypographicGlyphCorners;
                if (!vertical)
                {
                    width = metrics.NavigateForm(glyphs[glyphIndex].BuildPage);
                    // Word spacing is added only to glyphs with code 32 whose text equals the
                    // looked-up string.
                    if (glyphs[glyphIndex].BuildPage == 32)
                    {
                        if (glyphs[glyphIndex].Text == SelectionResolver.NavigateProcess(18973))
                        {
                            width += state.WordSpacing * 1000 / state.FontSize;
                        }
                    }
                    // positions stores, for each glyph, its start and width in unscaled glyph
                    // units. The start is the pen position minus the stored cumulative adjustment.
                    // Example: pen at 500 with adjustment -120 gives a start of 620.
                    positions[2 * glyphIndex] = x - corners[0].nodeInitialized;
                    positions[2 * glyphIndex + 1] = width;
                    // Corners 0 and 1 lie on the baseline and 2 and 3 at the ascent, going round
                    // the box, scaled by the size factor and horizontal scaling. Each glyph's
                    // stored adjustment is read before it is overwritten here.
                    corners[0].nodeInitialized = (x - corners[0].nodeInitialized) * scale * state.HorizontalScaling;
                    corners[0].nextData = 0;
                    corners[1].nodeInitialized = corners[0].nodeInitialized + width * scale * state.HorizontalScaling;
                    corners[1].nextData = 0;
                    corners[2].nodeInitialized = corners[1].nodeInitialized;
                    corners[2].nextData = ascent * scale;
                    corners[3].nodeInitialized = corners[0].nodeInitialized;
                    corners[3].nextData = ascent * scale;
                    typographicCorners[0].nodeInitialized = corners[0].nodeInitialized;
                    typographicCorners[0].nextData = descent * scale;
                    typographicCorners[1].nodeInitialized = corners[1].nodeInitialized;
                    typographicCorners[1].nextData = descent * scale;
                    typographicCorners[2].nodeInitialized = typographicCorners[1].nodeInitialized;
                    typographicCorners[2].nextData = ascent * scale;
                    typographicCorners[3].nodeInitialized = typographicCorners[0].nodeInitialized;
                    typographicCorners[3].nextData = ascent * scale;
                    // Because the adjustment is cumulative, x advances only by width plus
                    // character spacing, and the adjustment is subtracted per glyph.
                    x = x + width + charSpacing;
                }
                else
                {
                    // For vertical fonts, element 1 doubled is the width, which centres the box on
                    // the pen; element 2 sets the box height and its offset below the pen, and
                    // element 0 is the advance.
                    double[] verticalMetrics = metrics.InsertWindow(glyphs[glyphIndex].BuildPage);
                    width = verticalMetrics[1] * 2;
                    positions[2 * glyphIndex] = 0;
                    positions[2 * glyphIndex + 1] = width;
                    // previousX holds this glyph's stored adjustment. It is subtracted from y here
                    // and, for the last glyph, from the total advance.
                    previousX = corners[0].nodeInitialized;
                    corners[0].nodeInitialized = -verticalMetrics[1] * scale * state.HorizontalScaling;
                    corners[0].nextData = (-verticalMetrics[2] + y - previousX) * scale;
                    corners[1].nodeInitialized = corners[0].nodeInitialized + width * scale * state.HorizontalScaling;
                    corners[1].nextData = corners[0].nextData;
                    corners[2].nodeInitialized = corners[1].nodeInitialized;
                    corners[2].nextData = corners[1].nextData + verticalMetrics[2] * scale;
                    corners[3].nodeInitialized = corners[0].nodeInitialized;
                    corners[3].nextData = corners[0].nextData + verticalMetrics[2] * scale;
                    typographicCorners[0].nodeInitialized = corners[0].nodeInitialized;
                    typographicCorners[0].nextData = corners[0].nextData + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicCorners[1].nodeInitialized = corners[1].nodeInitialized;
                    typographicCorners[1].nextData = corners[0].nextData + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicCorners[2].nodeInitialized = typographicCorners[1].nodeInitialized;
                    typographicCorners[2].nextData = corners[2].nextData;
                    typographicCorners[3].nodeInitialized = typographicCorners[0].nodeInitialized;
                    typographicCorners[3].nextData = corners[3].nextData;
                    advance = verticalMetrics[0];
                    // A zero vertical advance falls back to the negated element 2.
                    if (advance == 0)
                    {
                        advance = -verticalMetrics[2];
                    }
                    y = y + advance + charSpacing;
                }
                // Both boxes are transformed in place by the matrix built above.
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typographicCorners);
                glyphIndex++;
            }
            totalAdvance = 0;
            if (glyphs.Count > 0)
            {
                // Run length in glyph units. Horizontal runs use the last glyph's start plus its
                // width; vertical runs use y minus the trailing character spacing and the last
                // adjustment. Example: widths 500 and 600 with no spacing give 500 + 600 = 1100,
                // so at size 10 Tlm moves by 11 times HorizontalScaling.
                totalAdvance = vertical ? y - charSpacing - previousX : positions[positions.Length - 2] + positions[positions.Length - 1];
            }
            if (vertical)
            {
                state.Tlm.Translate(0, totalAdvance * scale);
            }
            else
            {
                state.Tlm.Translate(totalAdvance * scale * state.HorizontalScaling, 0);
            }
            // Filtering happens after Tlm has advanced over all glyphs, so text outside the area
            // still moves the line position. Gaps are then measured only between kept glyphs.
            if (extractionContext != null && extractionContext.DeleteAddin != null)
            {
                positions = FilterGlyphs(glyphs, extractionContext.DeleteAddin, extractionContext.IncludePartialMatches, positions);
            }
            textBuilder = new StringBuilder();
            spaceIndexes = new List<int>();
            // A separator is added where the gap between a glyph's start and the previous glyph's
            // end reaches spaceWidth, unless either neighbour's text already equals the separator.
            // Example: previous start 0 width 500, next start 700, threshold 128, so the gap is
            // 200 and a separator is inserted.
            for (int position = 0; position < positions.Length; position += 2)
            {
                if (position != 0 && positions[position] - (positions[position - 2] + positions[position - 1]) >= spaceWidth)
                {
                    if (glyphs[position / 2].Text != SelectionResolver.NavigateProcess(18973))
                    {
                        if (glyphs[(position - 2) / 2].Text != SelectionResolver.NavigateProcess(18973))
                        {
                            textBuilder.Append(SelectionResolver.NavigateProcess(18973));
                            spaceIndexes.Add(position / 2);
                        }
                    }
                }
                textBuilder.Append(glyphs[position / 2].Text);
            }
            // Indexes were recorded against the list before any insertion, and each earlier
            // insertion shifts later ones by one, so spaceIndex is added. Example: recorded 3 and
            // 7 are inserted at 3 and 8.
            for (int spaceIndex = 0; spaceIndex < spaceIndexes.Count; spaceIndex++)
            {
                InsertSpaceGlyph(glyphs, spaceIndexes[spaceIndex] + spaceIndex);
            }
            fragment.Text = textBuilder.ToString();
        }

        /// <summary>
        /// Builds a glyph with code 0 and the separator text, whose box spans the gap from the
        /// previous glyph's right edge to the next glyph's left edge, then inserts it at index.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph spaceGlyph = new PdfTextGlyph();
            spaceGlyph.SplitBookmark = true;
            spaceGlyph.Text = SelectionResolver.NavigateProcess(18973);
            spaceGlyph.BuildPage = 0;
            spaceGlyph.ReplaceFile = 1;
            spaceGlyph.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            // At the start of the list, the box runs from x 0 to the first glyph's left edge.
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
            glyphs.BatchBuildLine(index, spaceGlyph);
        }

        /// <summary>
        /// Keeps a glyph when all four corners lie in the area or, with partial matches, when any
        /// corner does; other glyphs are removed from the collection. Returns the kept glyphs'
        /// position pairs with starts rebased.
        /// </summary>
        private double[] FilterGlyphs(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] positions)
        {
            int glyphIndex, cornerIndex;
            int insideCount = 0;
            List<double> kept = new List<double>(positions.Length);
            // Walking from the last glyph to the first means each removal only shifts glyphs that
            // have already been visited.
            glyphIndex = glyphs.Count - 1;
            for (; glyphIndex >= 0; glyphIndex--)
            {
                insideCount = 0;
                for (cornerIndex = 0; cornerIndex < glyphs[glyphIndex].GlyphCorners.Length; cornerIndex++)
                {
                    if (area.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[cornerIndex]))
                    {
                        insideCount++;
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }
                // With partial matches, the corner loop stops at the first corner inside, so
                // insideCount is 1 in that case.
                if (insideCount == 4 || insideCount > 0 & includePartialMatches)
                {
                    // Inserting at the front while walking backwards keeps the pairs in forward
                    // order, with the start before the width.
                    kept.Insert(0, positions[2 * glyphIndex]);
                    kept.Insert(1, positions[2 * glyphIndex + 1]);
                }
                else
                {
                    glyphs.NavigateProcess(glyphIndex);
                }
            }
            positions = kept.ToArray();
            // Starts are rebased so the first kept glyph begins at 0, while widths stay as they
            // are. Example: starts 620 and 1120 become 0 and 500.
            if (positions.Length != 0)
            {
                double origin = positions[0];
                glyphIndex = 0;
                for (; glyphIndex < positions.Length; glyphIndex += 2)
                {
                    positions[glyphIndex] = positions[glyphIndex] - origin;
                }
            }
            return positions;
        }
    }
}
