/*
 * Walks the operators of a PDF content stream and collects the text they show, in one of two modes
 * chosen by ResolveTeltanex.EnableExtendedInformation on the shared DirectoryCollection context.
 * In extended mode it builds positioned PdfTextFragment objects in activeLine; otherwise it builds
 * plain strings in sessionHeader. HandleOperator keeps the graphics-state stack, font selection
 * and text matrices current, tracks marked-content ids and any pending ActualText, and recurses
 * into form XObjects through a child PathService whose results are merged back. ExtractStub and
 * the TJ branch build fragments, then AllocateRegistry lays out glyph boxes, advances the text
 * line matrix and assembles the text, with ShowWindow filtering glyphs to a rectangle and
 * BuildClient inserting synthetic separator glyphs.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Win
{
    /// <summary>
    /// Content parser that extracts text from PDF content streams.
    /// </summary>
    internal class ActionHelper : PdfContentParser
    {
        /// <summary>
        /// Data collector for character information.
        /// </summary>
        protected List<PdfTextFragment> activeLine = new List<PdfTextFragment>();

        /// <summary>
        /// Data cache for characters in an extracted session.
        /// </summary>
        protected List<string> sessionHeader = new List<string>();

        /// <summary>
        /// The actual text of the current marked content sequence.
        /// </summary>
        private string urlHandle;
        /// <summary>
        /// Records the last operator handled; it is assigned at the end of HandleOperator after
        /// each operator that passes validation.
        /// </summary>
        private PdfContentStreamOperatorType currentOutput = PdfContentStreamOperatorType.Stroke;
        /// <summary>
        /// Marked-content id stamped on each new fragment; -1 means none is active. It can be
        /// preset by the internal constructor or Show, or taken from an MCID in a BDC property
        /// list.
        /// </summary>
        private int propStoreCollection = -1;
        /// <summary>
        /// Nesting depth of marked-content sequences, counted only while a marked-content id is
        /// active; when it drops back to zero the id is cleared.
        /// </summary>
        private int addressDisposed = 0;
        /// <inheritdoc />
        public ActionHelper(byte[] reasonSet) : base((PdfContentStreamContainer)null, reasonSet)
        {
        }

        /// <summary>
        /// Builds a parser for a nested stream, such as a form XObject, that starts from a given
        /// graphics state and inherits the caller's marked-content id, so text inside the form is
        /// tagged like the surrounding content.
        /// </summary>
        internal ActionHelper(PdfContentStreamContainer reasonSet, PdfGraphicsState wrapperSet,
            int queryID, byte[] containerHeader) : base(reasonSet, wrapperSet, containerHeader)
        {
            propStoreCollection = queryID;

        }
        /// <summary>
        /// Fragments gathered in extended mode; a parent parser reads this after parsing a form
        /// XObject and appends them to its own list.
        /// </summary>
        internal List<PdfTextFragment> ProcessMenuItem
        {
            get { return activeLine; }
        }
        /// <summary>
        /// Strings gathered in plain mode; a parent parser appends these to its own list after
        /// parsing a form XObject.
        /// </summary>
        internal List<string> CopyView
        {
            get { return sessionHeader; }
        }



        /// <summary>
        /// Sets the marked-content id used for fragments built from here on, until a later EMC
        /// clears it.
        /// </summary>
        internal void Show(int reasonSet)
        {
            propStoreCollection = reasonSet;
        }

        /// <summary>
        /// Replaces the container that newly created PdfTextFragment objects are constructed with;
        /// fragments already built keep the earlier one.
        /// </summary>
        internal void CopyBitmap(PdfContentStreamContainer reasonSet)
        {
            contentStreamContainer = reasonSet;
        }

        /// <inheritdoc />
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Operators that fail validation are dropped before any state changes, so
            // currentOutput is not updated for them either.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
                return;
            var context = this.context as DirectoryCollection;
            // The top of the graphics-state stack; operators below modify it in place unless a
            // branch replaces the local reference.
            var gs = graphicsState.Peek();

            // q pushes a new state initialised from the current one, so changes made before the
            // matching Q are discarded when it is popped.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                var newGs = new PdfGraphicsState();
                newGs.UpdateFromGraphicsState(gs);
                graphicsState.Push(newGs);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Keeps at least one state on the stack, so an unbalanced Q cannot leave
                // graphicsState.Peek with nothing to return.
                if (graphicsState.Count > 1) // Don't remove last one
                    graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Extract image properties.
                var csc = new PdfContentStreamContainer(context.ListFile as PdfCosDictionaryContainer);
                // Inline image data is handed to HandleInlineImage with a container built over the
                // current resource dictionary.
                PdfVisualImage image = HandleInlineImage(csc, null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                context = this.context as DirectoryCollection;
                PdfCosDictionary parentDict = context.ListFile;
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Resolves the XObject name operand through the XObject entry of the current
                // resource dictionary; a name that does not resolve to a stream is ignored.
                PdfCosStream xobj = PdfContentStreamContainer.EditBitmap(parentDict, PdfNames.XObject, name) as PdfCosStream;
                if (xobj != null)
                {
                    string subType = xobj.CloneRegistry(ProcessAttribute.JoinLine(1103), "");
                    // Only form XObjects are parsed; other subtypes, such as images, fall through
                    // without effect.
                    if (subType == ProcessAttribute.JoinLine(14802) /* /Subtype /Form */)
                    {
                        // handle circular references.
                        if (ancestors.Contains(xobj))
                            return;

                        // ancestors holds the forms currently being parsed on this call chain; a
                        // form that draws itself, directly or through another form, returns at the
                        // check above instead of recursing.
                        ancestors.Add(xobj);

                        // Apply Matrix to CTM
                        PdfCosArray matrixArray = xobj[PdfNames.Matrix] as PdfCosArray;
                        if (matrixArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(matrixArray.ListPartition());
                            // The form's Matrix is applied to the state object returned by Create
                            // rather than to gs directly, and that state is what the child parser
                            // starts from.
                            gs = PdfGraphicsState.Create(gs); // Create the graphics state for applying the Form XObject.
                            gs.CTM.Multiply(matrix);
                        }

                        // The child parser shares the current marked-content id and workBuffer, so
                        // text in the form carries the same id as its caller's marked-content
                        // sequence.
                        PathService parser = new PathService(new PdfFormXObject(xobj), gs, propStoreCollection, workBuffer);
                        xobj[PdfNames.Parent] = parentDict;
                        // While the form is parsed, its stream is the current resource dictionary,
                        // with Parent pointing back to the caller's resources; both are restored
                        // right after parsing.
                        context.ListFile = xobj;
                        parser.Context = context;
                        parser.ParseContent(xobj.DecodedStream, true, true, ancestors);
                        xobj[PdfNames.Parent] = null; // Parent no longer needed.
                        context.ListFile = parentDict;
                        // The child's results are merged according to the same mode flag, so
                        // fragments or strings land in the same list this parser would have used.
                        if (context.ResolveTeltanex.EnableExtendedInformation)
                        {
                            for (var i = 0; i < parser.ProcessMenuItem.Count; i++)
                                activeLine.Add(parser.ProcessMenuItem[i]);
                        }
                        else
                        {
                            sessionHeader.AddRange(parser.CopyView);
                        }
                        // Removing the form afterwards lets the same form be drawn again elsewhere
                        // on the page; only self-nesting is blocked.
                        ancestors.Remove(xobj);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                context = this.context as DirectoryCollection;
                // Tf operands are the font resource name followed by the size, so the size is
                // operand 1 and the name operand 0.
                gs.FontSize = doubleOperands[1];
                PdfCosName name = objectOperands[0] as PdfCosName;
                gs.FontDictionaryID = name != null ? name.Value : "";
                gs.FontDictionary = PdfContentStreamContainer.EditBitmap(context.ListFile, PdfNames.Font, name) as PdfCosDictionary;
                // When the name is missing from the Font resources, a Type1 placeholder with
                // WinAnsiEncoding is used so that later text operators still find a font
                // dictionary to decode with.
                if (gs.FontDictionary == null)
                {
                    // Create a place-holder font.
                    gs.FontDictionary = new PdfCosDictionaryContainer();
                    gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName(ProcessAttribute.JoinLine(25349));
                }
                // ResolveConfig caches one DeploymentContext per font dictionary on the shared
                // context, so each font is set up once and reused by later Tf operators and nested
                // forms.
                if (!context.ResolveConfig.ContainsKey(gs.FontDictionary))
                    context.ResolveConfig[gs.FontDictionary] = new DeploymentContext(gs.FontDictionary, context.ListClient);
                if (context.ResolveTeltanex.EnableExtendedInformation)
                {
                    // Font metrics are built only in extended mode and cached only when AddVector
                    // returns a value; text in a font without cached metrics gets no layout in
                    // AllocateRegistry.
                    if (!context.FormatDisk.ContainsKey(gs.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.AddVector(gs.FontDictionary, context.ResolveConfig[gs.FontDictionary].JoinLine);

                        if(fontMetrics != null)
                            context.FormatDisk[gs.FontDictionary] = fontMetrics;
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString str = objectOperands[0] as PdfCosString;
                // Tj shows its string at the current position with no line change.
                ExtractStub(gs, this.context as DirectoryCollection, str, op, propStoreCollection);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The ' operator moves to the next line before showing its string.
                HandleMoveStartNextTextLine(gs);
                PdfCosString str = objectOperands[0] as PdfCosString;
                ExtractStub(gs, this.context as DirectoryCollection, str, op, propStoreCollection);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word spacing from operand 0 and character spacing from
                // operand 1, then moves to the next line and shows the string.
                gs.WordSpacing = doubleOperands[0];
                gs.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(gs);
                PdfCosString str = objectOperands[0] as PdfCosString;
                ExtractStub(gs, this.context as DirectoryCollection, str, op, propStoreCollection);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray array = objectOperands[0] as PdfCosArray;
                context = this.context as DirectoryCollection;
                // A TJ array produces nothing unless a font is selected and has a cached
                // DeploymentContext.
                if (gs.FontDictionary != null)
                {
                    if (context.ResolveConfig.ContainsKey(gs.FontDictionary))
                    {
                        var fontManager = context.ResolveConfig[gs.FontDictionary];
                        if (context.ResolveTeltanex.EnableExtendedInformation)
                        {
                            var hosts = new List<PdfTextGlyph>();
                            // x accumulates the array's numeric adjustments and is written into
                            // corner 0 of each glyph decoded from the next string, which
                            // AllocateRegistry then subtracts from that glyph's running position.
                            double x = 0;
                            double lastKern = 0;
                            for (int i = 0; i < array.Length; i++)
                            {
                                PdfCosString str = array[i] as PdfCosString;
                                if (str != null)
                                {
                                    var glyphs = fontManager.SortTeltanex(str.BinaryValue);
                                    for (int j = 0; j < glyphs.Count; j++)
                                    {
                                        glyphs[j].GlyphCorners[0].X = x;
                                    }
                                    // lastKern is reset after each string, so after the loop it
                                    // holds only the numbers that trail the final string.
                                    lastKern = 0;
                                    hosts.AddRange(glyphs);
                                }
                                else
                                {
                                    PdfCosNumber num = array[i] as PdfCosNumber;
                                    if (num != null)
                                    {
                                        x += (num.Value);
                                        lastKern += (num.Value);
                                    }
                                }
                            }
                            var tm = new PdfMatrix(gs.CTM);
                            tm.Multiply(gs.Tm);
                            double sx, sy;
                            tm.GetScaleFactor(out sx, out sy);
                            // All strings of the TJ array are combined into one fragment, built
                            // the same way ExtractStub builds one for a single string.
                            var glyph = new PdfTextFragment(contentStreamContainer);
                            glyph.FontSize = gs.FontSize;
                            glyph.PostScriptFontName = gs.RebuildImage();
                            glyph.IncreaseControl = gs.FontDictionary;
                            glyph.Glyphs = new PdfTextGlyphCollection(hosts);
                            glyph.MarkedContentIdentifier = propStoreCollection;
                            activeLine.Add(glyph);
                            BuildPlugin(glyph, gs);
                            if (context.FormatDisk.ContainsKey(gs.FontDictionary))
                            {
                                var fontMetrics = context.FormatDisk[gs.FontDictionary];
                                var spaceWidth = fontMetrics.SpaceWidth;
                                // A metrics space width of zero is replaced by 128 so the word-gap
                                // test in AllocateRegistry has a usable threshold.
                                if (spaceWidth == 0)
                                    spaceWidth = 128;
                                glyph.NavigateMemory(gs.FontSize * sy, spaceWidth);
                                AllocateRegistry(glyph, gs, fontMetrics, spaceWidth, context.ResolveTeltanex);
                            }
                            if (lastKern != 0)
                            {
                                // Trailing adjustments move the text line matrix by -lastKern *
                                // FontSize / 1000; for example a trailing -200 at size 10 shifts
                                // it 2 units to the right.
                                gs.Tlm.Translate(-lastKern * gs.FontSize / 1000, 0);
                            }
                            // A pending ActualText replaces the decoded text of this fragment, and
                            // of its single glyph if there is exactly one, then is cleared so it
                            // applies to one text operator only.
                            if (context.ResolveTeltanex.UseActualTextIfAvailable && urlHandle != null)
                            {
                                glyph.Text = urlHandle;
                                if (glyph.Glyphs.Count == 1)
                                {
                                    glyph.Glyphs[0].Text = urlHandle;
                                }
                                urlHandle = null;
                            }
                        }
                        else
                        {
                            // In plain mode a pending ActualText is emitted instead of the decoded
                            // strings and then cleared.
                            if (context.ResolveTeltanex.UseActualTextIfAvailable && urlHandle != null)
                            {
                                sessionHeader.Add(urlHandle);
                                urlHandle = null;
                            }
                            else
                            {
                                // We just get the characters in text.
                                var sb = new StringBuilder();
                                // Numbers in the array are skipped here; only the decoded strings
                                // are concatenated, so plain mode inserts no spaces for kerning
                                // gaps.
                                for (int i = 0; i < array.Length; i++)
                                {
                                    PdfCosString str = array[i] as PdfCosString;
                                    if (str != null)
                                    {
                                        var text = fontManager.CloneStore(str.BinaryValue);
                                        sb.Append(text);
                                    }
                                }
                                sessionHeader.Add(sb.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // containsText is set when the BDC tag name equals the string from
                // JoinLine(81821); only then is ActualText read from the property list.
                bool containsText = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    if (name != null)
                        containsText = name.Value == ProcessAttribute.JoinLine(81821);
                }
                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary propertyDict = objectOperands[1] as PdfCosDictionary;
                    if (propertyDict != null)
                    {
                        int mcid = propertyDict.ConnectFile(PdfNames.MCID, -1);
                        // An MCID is taken only when no id is active, so a nested BDC keeps the
                        // outer sequence's id.
                        if (mcid != -1 && propStoreCollection == -1)
                            propStoreCollection = mcid;
                        if (containsText)
                            urlHandle = propertyDict.GetKeyValueAsString(PdfNames.ActualText, null);
                    }
                }
                // The depth count starts only once an id is active; for example BDC with MCID 3,
                // then BMC, then EMC, EMC counts 1, 2, 1, 0 and clears the id at the last EMC.
                if (propStoreCollection != -1)
                    addressDisposed += 1;
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC adds nesting depth only inside an active sequence, so that its EMC does not
                // end the outer sequence early.
                if (addressDisposed > 0)
                    addressDisposed += 1;
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                if (addressDisposed > 0)
                    addressDisposed -= 1;
                // An EMC seen while the counter is already zero also resets the id, including one
                // set by the constructor or Show.
                if (addressDisposed == 0)
                {
                    propStoreCollection = -1;
                }
            }
        else if (context.ResolveTeltanex.EnableExtendedInformation)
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
            currentOutput = op;
        }
        /// <summary>
        /// Turns one string operand into output for the current font: a laid-out fragment in
        /// extended mode or a decoded string in plain mode. Nothing is produced when the state has
        /// no font dictionary or the font has no cached DeploymentContext.
        /// </summary>
        protected internal virtual void ExtractStub(PdfGraphicsState reasonSet, DirectoryCollection wrapperSet,
            PdfCosString queryID, PdfContentStreamOperatorType containerHeader, int valuesSet)
        {
            var textBytes = queryID.BinaryValue;
            if (reasonSet.FontDictionary != null)
            {
                if (wrapperSet.ResolveConfig.ContainsKey(reasonSet.FontDictionary))
                {
                    var fontManager = wrapperSet.ResolveConfig[reasonSet.FontDictionary];
                    if (wrapperSet.ResolveTeltanex.EnableExtendedInformation)
                    {
                        var glyphCollection = fontManager.SortTeltanex(textBytes);
                        // The vertical scale factor of CTM multiplied by the text matrix converts
                        // the font size into a displayed size for NavigateMemory.
                        var tm = new PdfMatrix(reasonSet.CTM);
                        tm.Multiply(reasonSet.Tm);
                        double sx, sy;
                        tm.GetScaleFactor(out sx, out sy);
                        var glyph = new PdfTextFragment(contentStreamContainer);
                        glyph.FontSize = reasonSet.FontSize;
                        glyph.PostScriptFontName = reasonSet.RebuildImage();
                        glyph.IncreaseControl = reasonSet.FontDictionary;
                        glyph.Glyphs = new PdfTextGlyphCollection(glyphCollection);
                        glyph.MarkedContentIdentifier = valuesSet;
                        // The fragment is added to activeLine before its layout is computed;
                        // BuildPlugin runs next, before AllocateRegistry sets the glyph boxes and
                        // the Text.
                        activeLine.Add(glyph);
                        BuildPlugin(glyph, reasonSet);
                        if (wrapperSet.FormatDisk.ContainsKey(reasonSet.FontDictionary))
                        {
                            var fontMetrics = wrapperSet.FormatDisk[reasonSet.FontDictionary];
                            var spaceWidth = fontMetrics.SpaceWidth;
                            // Text drawn in rendering mode NoFillNoStrokeText also gets the 128
                            // threshold in place of the font's space width.
                            if (spaceWidth == 0 || reasonSet.TextRenderingMode ==
                                    PdfTextRenderingMode.NoFillNoStrokeText) // this is not a visible text, like metadata text.
                                spaceWidth = 128;
                            glyph.NavigateMemory(reasonSet.FontSize * sy,
                                spaceWidth);
                            AllocateRegistry(glyph, reasonSet, fontMetrics, spaceWidth, wrapperSet.ResolveTeltanex);
                        }
                        // ActualText pending from the enclosing BDC overrides the text that
                        // AllocateRegistry assembled, and is consumed by this one fragment.
                        if (wrapperSet.ResolveTeltanex.UseActualTextIfAvailable && urlHandle != null)
                        {
                            glyph.Text = urlHandle;
                            if (glyph.Glyphs.Count == 1)
                            {
                                glyph.Glyphs[0].Text = urlHandle;
                            }
                            urlHandle = null;
                        }
                    }
                    else
                    {
                        if (wrapperSet.ResolveTeltanex.UseActualTextIfAvailable && urlHandle != null)
                        {
                            sessionHeader.Add(urlHandle);
                            urlHandle = null;
                        }
                        else
                        {
                            string text = fontManager.CloneStore(textBytes);
                            sessionHeader.Add(text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, called once per new fragment after it is added to activeLine and
        /// before layout; it does nothing here.
        /// </summary>
        protected virtual void BuildPlugin(PdfTextFragment reasonSet, PdfGraphicsState wrapperSet)
        {
        }

        /// <summary>
        /// Lays out each glyph of a fragment in text space, transforms its boxes to device space,
        /// advances the text line matrix by the run's width and assembles the fragment's Text with
        /// separators where gaps reach the space-width threshold given as containerHeader. Widths
        /// are in 1/1000 text-space units until scaled by FontSize / 1000.
        /// </summary>
        protected void AllocateRegistry(PdfTextFragment reasonSet, PdfGraphicsState wrapperSet, PdfFontMetrics queryID,
            double containerHeader, PdfTextExtractionContext valuesSet)
        {
            var vertical = queryID.ListFile;
            reasonSet.OrderOptions = vertical;
            reasonSet.FontMetrics = queryID;
            var glyphs = reasonSet.Glyphs;
            double xpos = 0;

            double glyphAdvanceX = 0;
            double glyphAdvanceY = 0;
            // Ascent falls back to 750 when the metrics give 1 or less, then is bounded by
            // CapHeight: raised to it if lower, and cut to 1.2 times it if above twice it; for
            // example Ascent 1500 with CapHeight 700 becomes 840.
            double ascent = queryID.Ascent > 1 ? queryID.Ascent : 750;
            if (queryID.CapHeight > 0)
            {
                if (ascent < queryID.CapHeight)
                    ascent = queryID.CapHeight;
                if(ascent > 2*queryID.CapHeight)
                    ascent = queryID.CapHeight * 1.2; // it's probably too much.
            }
            // A non-negative descent is replaced by 15 percent of the ascent below the baseline,
            // for example -112.5 for an ascent of 750.
            double descent = queryID.Descent < 0 ? queryID.Descent : -0.15 * ascent;
            if (queryID.GeneratePackage)
            {
                // For horizontal fonts of this kind with no usable ascent, the height is taken
                // from the largest value ResolveConfig returns for the glyphs in this run, with
                // word spacing added for space glyphs.
                if (queryID.Ascent < 1 && !vertical)
                {
                    ascent = 0;
                    for (int i = 0; i < glyphs.Count; i++)
                    {
                        glyphAdvanceY = queryID.ResolveConfig(glyphs[i].IncreaseStream);
                        if (glyphs[i].IncreaseStream == 32 /* space */)
                        {
                            if (glyphs[i].Text == ProcessAttribute.JoinLine(18305) /* space */)
                                glyphAdvanceY += wrapperSet.WordSpacing * 1000 / wrapperSet.FontSize;
                        }
                        if (glyphAdvanceY > ascent)
                            ascent = glyphAdvanceY;
                    }
                    descent = -0.15 * ascent;
                }
            }
            // A descent deeper than the ascent is high is also replaced by -0.15 times the ascent.
            if (descent < -ascent)
                descent = -0.15 * ascent;
            double fsScale = wrapperSet.FontSize / 1000;
            // kerns holds two values per glyph: its start offset and its advance, both in 1/1000
            // units; the word-gap test and the final line advance read them.
            double[] kerns = new double[glyphs.Count * 2];
            PdfMatrix ctm = new PdfMatrix(wrapperSet.CTM);
            // Boxes are built relative to the text line matrix rather than Tm, with text rise
            // applied as a vertical offset before transforming.
            ctm.Multiply(wrapperSet.Tlm);
            ctm.Translate(0, wrapperSet.TextRise);
            double xposLast = 0;
            // Character spacing is converted into 1/1000 units; for example Tc 0.5 at size 10
            // gives 50, added after every glyph advance. A zero font size gives 0 instead of
            // dividing.
            double charSpacing = wrapperSet.FontSize != 0 ? (wrapperSet.CharacterSpacing * 1000) / wrapperSet.FontSize : 0;
            for (int j = 0; j < glyphs.Count; j++)
            {
                PdfPoint[] quads = glyphs[j].GlyphCorners;
                PdfPoint[] typoQuads = glyphs[j].TypographicGlyphCorners;
                if (!vertical)
                {
                    glyphAdvanceX = queryID.ResolveConfig(glyphs[j].IncreaseStream);
                    if (glyphs[j].IncreaseStream == 32) // space
                    {
                        if (glyphs[j].Text == ProcessAttribute.JoinLine(18305))
                            glyphAdvanceX += wrapperSet.WordSpacing * 1000 / wrapperSet.FontSize;
                    }
                    // The start offset subtracts the value preset in corner 0, which the TJ branch
                    // sets to the accumulated array adjustment.
                    kerns[2 * j] = xpos - quads[0].reasonSet;
                    kerns[2 * j + 1] = glyphAdvanceX;
                    // With FontSize 12 and an advance of 500, fsScale is 0.012 and the box is 6
                    // units wide before horizontal scaling; the glyph box spans baseline to ascent
                    // and the typographic box spans descent to ascent.
                    quads[0].reasonSet = (xpos - quads[0].reasonSet) * fsScale * wrapperSet.HorizontalScaling;
                    quads[0].wrapperSet = 0;
                    quads[1].reasonSet = quads[0].reasonSet + glyphAdvanceX * fsScale * wrapperSet.HorizontalScaling;
                    quads[1].wrapperSet = 0;
                    quads[2].reasonSet = quads[1].reasonSet;
                    quads[2].wrapperSet = (ascent * fsScale);
                    quads[3].reasonSet = quads[0].reasonSet;
                    quads[3].wrapperSet = (ascent * fsScale);
                    typoQuads[0].reasonSet = quads[0].reasonSet;
                    typoQuads[0].wrapperSet = (descent * fsScale);
                    typoQuads[1].reasonSet = quads[1].reasonSet;
                    typoQuads[1].wrapperSet = (descent * fsScale);
                    typoQuads[2].reasonSet = typoQuads[1].reasonSet;
                    typoQuads[2].wrapperSet = ascent * fsScale;
                    typoQuads[3].reasonSet = typoQuads[0].reasonSet;
                    typoQuads[3].wrapperSet = ascent * fsScale;
                    xpos = xpos + glyphAdvanceX + charSpacing;
                }
                else
                {
                    var metrics = queryID.FormatDisk(glyphs[j].IncreaseStream);
                    // In the vertical branch the box width is twice metrics[1] and is centred on
                    // the origin by starting it at -metrics[1].
                    glyphAdvanceY = metrics[1] * 2;
                    kerns[2 * j] = 0;
                    kerns[2 * j + 1] = glyphAdvanceY;
                    xposLast = quads[0].reasonSet;
                    quads[0].reasonSet = -metrics[1] * fsScale * wrapperSet.HorizontalScaling;
                    quads[0].wrapperSet = (-metrics[2] + xpos - xposLast) * fsScale;
                    quads[1].reasonSet = quads[0].reasonSet + glyphAdvanceY * fsScale * wrapperSet.HorizontalScaling;
                    quads[1].wrapperSet = quads[0].wrapperSet;
                    quads[2].reasonSet = quads[1].reasonSet;
                    quads[2].wrapperSet = quads[1].wrapperSet + (metrics[2] * fsScale);
                    quads[3].reasonSet = quads[0].reasonSet;
                    quads[3].wrapperSet = quads[0].wrapperSet + (metrics[2] * fsScale);

                    typoQuads[0].reasonSet = quads[0].reasonSet;
                    typoQuads[0].wrapperSet = quads[0].wrapperSet + ((metrics[0] + metrics[2]) * fsScale);
                    typoQuads[1].reasonSet = quads[1].reasonSet;
                    typoQuads[1].wrapperSet = quads[0].wrapperSet + ((metrics[0] + metrics[2]) * fsScale);
                    typoQuads[2].reasonSet = typoQuads[1].reasonSet;
                    typoQuads[2].wrapperSet = quads[2].wrapperSet;
                    typoQuads[3].reasonSet = typoQuads[0].reasonSet;
                    typoQuads[3].wrapperSet = quads[3].wrapperSet;
                    // The running position advances by metrics[0], or by -metrics[2] when that is
                    // zero, plus character spacing.
                    double advance = metrics[0];
                    if (advance == 0)
                        advance = -metrics[2];
                    xpos = xpos + advance + charSpacing;
                }
                ctm.TransformPoints(quads);
                ctm.TransformPoints(typoQuads);
            }
            double len = 0;
            if (glyphs.Count > 0)
                len = kerns[kerns.Length - 2] + kerns[kerns.Length - 1];
            wrapperSet.Tlm.Translate(len * fsScale * wrapperSet.HorizontalScaling, 0);

            if (valuesSet != null)
            {
                // When the context carries a rectangle, glyphs outside it are filtered and kerns
                // is replaced by the rebased offsets of the kept glyphs.
                if (valuesSet.InsertOutline != null)
                {
                    kerns = ShowWindow(glyphs, valuesSet.InsertOutline, valuesSet.IncludePartialMatches, kerns);
                }
            }

            var sb = new StringBuilder();
            var builders = new List<int>();
            for (int j = 0; j < kerns.Length; j += 2)
            {
                if (j != 0)
                    if (kerns[j] - (kerns[j - 2] + kerns[j - 1]) >= containerHeader)
                        // this is the threshold for words separated by space.
                        if (glyphs[j / 2].Text != ProcessAttribute.JoinLine(18305))
                        {
                            if (glyphs[(j - 2) / 2].Text != ProcessAttribute.JoinLine(18305))
                            {
                                sb.Append(ProcessAttribute.JoinLine(18305));
                                builders.Add(j / 2); // add space glyphs for positioning.
                            }
                        }
                // Every glyph's own text is appended, so the separators come only from the gap
                // test above.
                sb.Append(glyphs[j / 2].Text);
            }
            for (int j = 0; j < builders.Count; j++)
            {
                // builders holds indices from before any insertion; adding j moves each past the j
                // separator glyphs placed by earlier calls, so stored indices 2 and 5 become 2 and
                // 6.
                BuildClient(glyphs, builders[j] + j);
            }
            reasonSet.Text = sb.ToString();
        }

        /// <summary>
        /// Builds a synthetic separator glyph, marked with ProcessResource, character code 0 and
        /// DetachPane 1, whose boxes fill the gap before the glyph at wrapperSet and passes it to
        /// AttachEditor at that index.
        /// </summary>
        private void BuildClient(PdfTextGlyphCollection reasonSet, int wrapperSet)
        {
            var glyph = new PdfTextGlyph();
            glyph.ProcessResource = true;
            glyph.Text = ProcessAttribute.JoinLine(18305);
            glyph.IncreaseStream = 0;
            glyph.DetachPane = 1;
            glyph.GlyphCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            // At index 0 there is no previous glyph, so the box runs from X 0 to the left edge of
            // the first glyph, using that glyph's corner heights.
            if (wrapperSet == 0)
            {
                glyph.GlyphCorners[0].X = 0;
                glyph.GlyphCorners[0].Y = reasonSet[0].GlyphCorners[0].Y;
                glyph.GlyphCorners[1].X = reasonSet[0].GlyphCorners[0].X;
                glyph.GlyphCorners[1].Y = reasonSet[0].GlyphCorners[0].Y;
                glyph.GlyphCorners[2].X = reasonSet[0].GlyphCorners[3].X;
                glyph.GlyphCorners[2].Y = reasonSet[0].GlyphCorners[3].Y;
                glyph.GlyphCorners[3].X = 0;
                glyph.GlyphCorners[3].Y = reasonSet[0].GlyphCorners[3].Y;

                glyph.TypographicGlyphCorners[0].X = 0;
                glyph.TypographicGlyphCorners[0].Y = reasonSet[0].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[1].X = reasonSet[0].TypographicGlyphCorners[0].X;
                glyph.TypographicGlyphCorners[1].Y = reasonSet[0].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[2].X = reasonSet[0].TypographicGlyphCorners[3].X;
                glyph.TypographicGlyphCorners[2].Y = reasonSet[0].TypographicGlyphCorners[3].Y;
                glyph.TypographicGlyphCorners[3].X = 0;
                glyph.TypographicGlyphCorners[3].Y = reasonSet[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // Otherwise the box joins the right edge of the previous glyph, corners 1 and 2,
                // to the left edge of the following glyph, corners 0 and 3, for both the glyph and
                // typographic boxes.
                glyph.GlyphCorners[0].X = reasonSet[wrapperSet - 1].GlyphCorners[1].X;
                glyph.GlyphCorners[0].Y = reasonSet[wrapperSet - 1].GlyphCorners[1].Y;
                glyph.GlyphCorners[1].X = reasonSet[wrapperSet].GlyphCorners[0].X;
                glyph.GlyphCorners[1].Y = reasonSet[wrapperSet].GlyphCorners[0].Y;
                glyph.GlyphCorners[2].X = reasonSet[wrapperSet].GlyphCorners[3].X;
                glyph.GlyphCorners[2].Y = reasonSet[wrapperSet].GlyphCorners[3].Y;
                glyph.GlyphCorners[3].X = reasonSet[wrapperSet - 1].GlyphCorners[2].X;
                glyph.GlyphCorners[3].Y = reasonSet[wrapperSet - 1].GlyphCorners[2].Y;

                glyph.TypographicGlyphCorners[0].X = reasonSet[wrapperSet - 1].TypographicGlyphCorners[1].X;
                glyph.TypographicGlyphCorners[0].Y = reasonSet[wrapperSet - 1].TypographicGlyphCorners[1].Y;
                glyph.TypographicGlyphCorners[1].X = reasonSet[wrapperSet].TypographicGlyphCorners[0].X;
                glyph.TypographicGlyphCorners[1].Y = reasonSet[wrapperSet].TypographicGlyphCorners[0].Y;
                glyph.TypographicGlyphCorners[2].X = reasonSet[wrapperSet].TypographicGlyphCorners[3].X;
                glyph.TypographicGlyphCorners[2].Y = reasonSet[wrapperSet].TypographicGlyphCorners[3].Y;
                glyph.TypographicGlyphCorners[3].X = reasonSet[wrapperSet - 1].TypographicGlyphCorners[2].X;
                glyph.TypographicGlyphCorners[3].Y = reasonSet[wrapperSet - 1].TypographicGlyphCorners[2].Y;
            }
            reasonSet.AttachEditor(wrapperSet, glyph);
        }

        /// <summary>
        /// Keeps the glyphs whose boxes lie in the rectangle and returns their offset and advance
        /// pairs with offsets rebased to zero; for each glyph not kept JoinLine is called on the
        /// collection.
        /// </summary>
        private double[] ShowWindow(PdfTextGlyphCollection reasonSet, PdfStandardRectangle wrapperSet, bool filterOptions,
            double[] containerHeader)
        {
            var count = 0;

            var vector = new List<double>(containerHeader.Length);
            // Glyphs are visited from the last to the first and each kept pair is inserted at the
            // front, so the result stays in glyph order and the indices of glyphs not yet visited
            // do not shift.
            for (int i = reasonSet.Count - 1; i >= 0; i--)
            {
                count = 0;
                for (int j = 0; j < reasonSet[i].GlyphCorners.Length; j++)
                {
                    if (wrapperSet.IsPointInRectangle(reasonSet[i].GlyphCorners[j]))
                    {
                        count++;
                        if (filterOptions)
                            break;
                    }
                }
                // Without partial matching all four corners must be inside; with it, the loop
                // stops at the first corner inside and that single hit is enough.
                if (count == 4 || (count > 0 && filterOptions))
                {
                    vector.Insert(0, containerHeader[2 * i]);
                    vector.Insert(1, containerHeader[2 * i + 1]);
                }
                else
                {
                    reasonSet.JoinLine(i);
                }
            }

            // Adjust positions, remove leading space.
            containerHeader = vector.ToArray();
            // Only offsets, at even indices, are shifted so the first kept glyph starts at 0; for
            // example offsets 300 and 800 become 0 and 500, while advances are unchanged.
            if (containerHeader.Length != 0)
            {
                double reset = containerHeader[0];
                for (int i = 0; i < containerHeader.Length; i += 2)
                {
                    containerHeader[i] = containerHeader[i] - reset;
                }

            }
            return containerHeader;
        }
    }
}
