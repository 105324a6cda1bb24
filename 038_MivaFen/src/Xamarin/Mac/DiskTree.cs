/*
 * Extracts text from a PDF content stream by overriding the parser's operator handler. Each
 * text-showing operator is decoded through a per-font decoder cached on the shared ViewFactory
 * context. The result goes either into a list of positioned PdfTextFragment objects or into a
 * plain list of strings, chosen by the context's EnableExtendedInformation flag. HandleOperator
 * keeps the graphics-state stack, resolves fonts and their metrics, recurses into form streams
 * through a child IconDesigner and merges its results, and tracks marked-content identifiers and
 * ActualText replacements. UncheckWindow and the ShowText2 branch build fragments, and
 * SaveDatabase lays out glyph boxes, advances the text line matrix, optionally filters glyphs by a
 * rectangle, and rebuilds the fragment text.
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

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// State carried across operators: actualText holds a pending replacement until a text operator
    /// consumes it, markedContentId is stamped on each new fragment with -1 meaning none, and
    /// markedContentDepth counts nested marked-content sections so the identifier is cleared only
    /// when the outermost counted section ends.
    /// </summary>
    internal class DiskTree : PdfContentParser
    {
        /// <summary>
        /// Positioned fragments, filled only when extended information is enabled; exposed as
        /// FindSolution, which returns this same list, and a parent parser appends a child's
        /// entries to its own after parsing a form.
        /// </summary>
        protected List<PdfTextFragment> addressCount;
        /// <summary>
        /// Decoded strings, one entry per text-showing operator, filled only when extended
        /// information is disabled; exposed as DisposeSelection.
        /// </summary>
        protected List<String> namesList;

        /// <summary>
        /// Set by BeginMarkedContentPropertyList and cleared by the next text operator that reaches
        /// a decoder while UseActualTextIfAvailable is on, so one replacement applies to one
        /// fragment or string.
        /// </summary>
        private String actualText;
        private PdfContentStreamOperatorType lastOperator;
        /// <summary>
        /// -1 means no identifier; any other value is copied onto every fragment built while it is
        /// set.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Incremented only while an identifier is active, so EndMarkedContent can tell when the
        /// section that set it has closed.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Top-level parser with no container; markedContentId starts at -1, so fragments carry no
        /// identifier until a property list supplies one.
        /// </summary>
        public DiskTree(byte[] buffer)
            : base((PdfContentStreamContainer)null, buffer)
        {
            addressCount = new List<PdfTextFragment>();
            namesList = new List<String>();

            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = -1;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Used for nested content: takes the caller's graphics state and marked-content
        /// identifier, so text inside inherits the caller's tagging. Depth starts at 0, so an
        /// EndMarkedContent seen before any begin resets the identifier to -1.
        /// </summary>
        internal DiskTree(PdfContentStreamContainer container, PdfGraphicsState state, int markedContentIdentifier, byte[] buffer)
            : base(container, state, buffer)
        {
            addressCount = new List<PdfTextFragment>();
            namesList = new List<String>();

            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = markedContentIdentifier;
            markedContentDepth = 0;
        }

        internal List<PdfTextFragment> FindSolution
        {
            get { return addressCount; } }
        internal List<String> DisposeSelection
        {
            get { return namesList; } }

        /// <summary>
        /// Replaces the identifier stamped on later fragments without changing the depth counter.
        /// </summary>
        internal void EnableFunction(int identifier)
        {
            markedContentId = identifier;
        }
        /// <summary>
        /// Fragments created after this call are constructed with the new container.
        /// </summary>
        internal void RebuildOptions(PdfContentStreamContainer container)
        { contentStreamContainer = container; }

        /// <summary>
        /// Dispatches one parsed operator. Operators failing IsValidOperator return before anything
        /// changes, including lastOperator. Graphics-state, marked-content, form, font and
        /// text-showing operators are handled in every mode; matrix and spacing operators are
        /// applied only when extended information is enabled, because only the fragment path reads
        /// them. ShowText3 and ShowText4 still move to the next line in either mode.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (IsValidOperator(op, doubleOperands, objectOperands) == false)
            {
                return;
            }

            ViewFactory textContext = context as ViewFactory;
            // Branches below change this top-of-stack object in place, so their changes last until
            // the matching RestoreGraphicsState pops it.
            PdfGraphicsState state = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushing a copy lets a later RestoreGraphicsState drop every change made after
                // this point.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unbalanced restore still leaves a state
                // for graphicsState.Peek on the next operator.
                if (graphicsState.Count > 1)
                {
                    graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                HandleInlineImage(new PdfContentStreamContainer(textContext.AllocateReference as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                textContext = context as ViewFactory;
                PdfCosDictionary resources = textContext.AllocateReference;
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Looks up the operand name under XObject in the current resources; anything that
                // is not a stream makes this operator do nothing.
                PdfCosStream stream = PdfContentStreamContainer.DetachConnection(resources, PdfNames.XObject, name) as PdfCosStream;
                if (stream != null)
                {
                    // Only streams whose entry named by FileCollection.DetachQueue(439), read with
                    // an empty default, equals FileCollection.DetachQueue(14871) are parsed as
                    // nested content; any other stream is ignored.
                    if (stream.AddDomain(FileCollection.DetachQueue(439), "") == FileCollection.DetachQueue(14871))
                    {
                        // ancestors holds every form being parsed on the current path, so a form
                        // that reaches itself is skipped instead of recursing forever; it is
                        // removed at the end so the same form can still appear again later as a
                        // sibling.
                        if (ancestors.Contains(stream) == true)
                        {
                            return;
                        }
                        ancestors.Add(stream);
                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                        IconDesigner formParser;
                        // The form's Matrix is multiplied into the CTM of the state returned by
                        // PdfGraphicsState.Create, and that rebound state is what the child parser
                        // receives.
                        if (matrixArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(matrixArray.SelectDialog());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }
                        formParser = new IconDesigner(new PdfFormXObject(stream), state, markedContentId, workBuffer);
                        // While the child parses, the form's Parent points at the caller's
                        // resources and the context resolves names through the form; both are put
                        // back right after ParseContent returns.
                        stream[PdfNames.Parent] = resources;
                        textContext.AllocateReference = stream;
                        formParser.Context = textContext;
                        formParser.ParseContent(stream.DecodedStream, true, true, ancestors);
                        stream[PdfNames.Parent] = null;
                        textContext.AllocateReference = resources;
                        // Child results go into the list matching the current mode, the same test
                        // the child uses to decide what it collects.
                        if (textContext.CloseResource.EnableExtendedInformation)
                        {
                            for (int index = 0; index < formParser.FindSolution.Count; index++)
                            {
                                addressCount.Add(formParser.FindSolution[index]);
                            }
                        }
                        else
                        {
                            namesList.AddRange(formParser.DisposeSelection);
                        }
                        ancestors.Remove(stream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                textContext = context as ViewFactory;
                // Font size is the second numeric operand and the resource name the first object
                // operand; a non-name operand leaves FontDictionaryID empty.
                state.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                state.FontDictionaryID = fontName != null ? fontName.Value : "";
                state.FontDictionary = PdfContentStreamContainer.DetachConnection(textContext.AllocateReference, PdfNames.Font, fontName) as PdfCosDictionary;
                // With no font resource, a Type1 dictionary with WinAnsiEncoding and the base font
                // name from FileCollection.DetachQueue(24538) is built so the text operators that
                // follow still find a font and decoder.
                if (state.FontDictionary == null)
                {
                    state.FontDictionary = new PdfCosDictionaryContainer();
                    state.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    state.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    state.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    state.FontDictionary[PdfNames.BaseFont] = new PdfCosName(FileCollection.DetachQueue(24538));
                }
                // Decoders are cached per font dictionary on the shared context, so selecting the
                // same dictionary again, here or in a nested form, reuses one decoder.
                if (textContext.EnableMemory.ContainsKey(state.FontDictionary) == false)
                {
                    textContext.EnableMemory[state.FontDictionary] = new SolutionSerializer(state.FontDictionary, textContext.NavigateConnection);
                }
                if (textContext.CloseResource.EnableExtendedInformation)
                {
                    // Metrics are built once per dictionary and stored only when BuildConnection
                    // returns non-null. Without stored metrics, fragments are still built but
                    // SaveDatabase is skipped, so their glyphs get no layout and their text is set
                    // only from ActualText.
                    if (textContext.BatchBuildTemplate.ContainsKey(state.FontDictionary) == false)
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.BuildConnection(state.FontDictionary, textContext.EnableMemory[state.FontDictionary].DetachQueue);
                        if (fontMetrics != null)
                        {
                            textContext.BatchBuildTemplate[state.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;
                UncheckWindow(state, context as ViewFactory, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3) 
            {
                // Moves to the start of the next line before showing, so the string is placed on
                // the new line.
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                UncheckWindow(state, context as ViewFactory, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Word spacing comes from the first operand and character spacing from the second;
                // both stay in the state for later text, and both are set before the line move and
                // the show.
                state.WordSpacing = doubleOperands[0];
                state.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(state);
                PdfCosString text = objectOperands[0] as PdfCosString;
                UncheckWindow(state, context as ViewFactory, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray array = objectOperands[0] as PdfCosArray;

                textContext = context as ViewFactory;

                if (state.FontDictionary != null)
                {
                    if (textContext.EnableMemory.ContainsKey(state.FontDictionary))
                    {
                        SolutionSerializer decoder = textContext.EnableMemory[state.FontDictionary];

                        if (textContext.CloseResource.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                            // offset sums every number in the array; pendingShift sums only the
                            // numbers after the most recent string because it is reset after each
                            // string. Example: for (A) -100 (B) 50, glyphs of A get 0, glyphs of B
                            // get -100, and pendingShift ends at 50.
                            double offset = 0;
                            double pendingShift = 0;
                            double scaleX, scaleY;

                            PdfTextFragment fragment;

                            for (int index = 0; index < array.Length; index++)
                            {
                                PdfCosString str = array[index] as PdfCosString;
                                if (str != null)
                                {
                                    List<PdfTextGlyph> stringGlyphs = decoder.ExtractWindow(str.BinaryValue);

                                    for (int glyphIndex = 0; glyphIndex < stringGlyphs.Count; glyphIndex++)
                                    {
                                        // All glyphs decoded from one string receive the same
                                        // running offset in the X of their first corner.
                                        stringGlyphs[glyphIndex].GlyphCorners[0].X = offset;
                                    }

                                    pendingShift = 0;

                                    glyphs.AddRange(stringGlyphs);
                                }
                                else
                                {
                                    PdfCosNumber number = array[index] as PdfCosNumber;
                                    if (number != null)
                                    {
                                        offset += number.Value;
                                        pendingShift += number.Value;
                                    }
                                }
                            }

                            // The vertical scale of CTM times Tm, taken here, gives the effective
                            // height passed to AllocateResource below.
                            PdfMatrix matrix = new PdfMatrix(state.CTM);
                            matrix.Multiply(state.Tm);
                            matrix.GetScaleFactor(out scaleX, out scaleY);

                            fragment = new PdfTextFragment(contentStreamContainer);
                            fragment.FontSize = state.FontSize;
                            fragment.PostScriptFontName = state.PublishPage();
                            fragment.AllocateReference = state.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = markedContentId;

                            addressCount.Add(fragment);

                            // Subclass hook: it runs after the fragment has its font, glyphs and
                            // identifier, and before layout.
                            CopySymbol(fragment, state);

                            if (textContext.BatchBuildTemplate.ContainsKey(state.FontDictionary))
                            {
                                PdfFontMetrics metrics = textContext.BatchBuildTemplate[state.FontDictionary];

                                double spaceWidth = metrics.SpaceWidth;

                                // Zero falls back to 128 glyph units; with a width of 0, the gap
                                // test in SaveDatabase would succeed for every pair of glyphs that
                                // do not overlap.
                                if (spaceWidth == 0)
                                {
                                    spaceWidth = 128;
                                }

                                fragment.AllocateResource(state.FontSize * scaleY, spaceWidth);

                                SaveDatabase(fragment, state, metrics, spaceWidth, textContext.CloseResource);
                            }

                            // Numbers after the last string are not part of the width SaveDatabase
                            // advances by, so the line matrix is moved by them here. Example: a
                            // trailing 50 at font size 10 translates it by -0.5.
                            if (pendingShift != 0)
                            {
                                state.Tlm.Translate(-pendingShift * state.FontSize / 1000.0, 0);
                            }

                            // ActualText replaces the whole fragment text; a single glyph also
                            // takes it as its own text, while several glyphs keep their decoded
                            // text because the replacement cannot be split among them.
                            if (textContext.CloseResource.UseActualTextIfAvailable && actualText != null)
                            {
                                fragment.Text = actualText;

                                if (fragment.Glyphs.Count == 1)
                                {
                                    fragment.Glyphs[0].Text = actualText;
                                }

                                actualText = null;
                            }
                        }
                        else
                        {
                            // ActualText replaces the text of the whole array; otherwise the
                            // decoded strings are joined with the numbers ignored, giving one
                            // entry per operator.
                            if (textContext.CloseResource.UseActualTextIfAvailable && actualText != null)
                            {
                                namesList.Add(actualText);

                                actualText = null;
                            }
                            else
                            {
                                StringBuilder builder = new StringBuilder();
                                for (int index = 0; index < array.Length; index++)
                                {
                                    PdfCosString str = array[index] as PdfCosString;

                                    if (str != null)
                                    {
                                        string decoded = decoder.JoinPlugin(str.BinaryValue);

                                        builder.Append(decoded);
                                    }
                                }
                                namesList.Add(builder.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The tag is compared with FileCollection.DetachQueue(82339) to decide whether the
                // ActualText entry of the property dictionary is read.
                bool isActualText = false;
                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isActualText = tag.Value == FileCollection.DetachQueue(82339);
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;
                    if (properties != null)
                    {
                        // An MCID is adopted only when no identifier is active, so an identifier
                        // from an enclosing section, or one passed to the constructor, wins over
                        // nested ones.
                        int mcid = properties.OrderStub(PdfNames.MCID, -1);
                        if (mcid != -1 && markedContentId == -1)
                        {
                            markedContentId = mcid;
                        }

                        if (isActualText == true)
                        {
                            // With no ActualText entry this stores the null default, dropping any
                            // replacement still pending.
                            actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Example: a section with MCID 5 gives id 5 and depth 1; a nested
                // BeginMarkedContent raises depth to 2; two EndMarkedContent operators bring it to
                // 0 and reset the id to -1.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A plain section is counted only inside a counted one, so its EndMarkedContent
                // balances and does not close the outer section early.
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

                // Reaching 0 clears the identifier; an EndMarkedContent with nothing counted also
                // lands here.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }
            }

            else
            {
                // textContext is still the cast from the top of the method; the matrix, position
                // and spacing handlers run only for fragment output.
                if (textContext.CloseResource.EnableExtendedInformation)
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
            }


            // Recorded only for operators that passed validation, after their handling.
            lastOperator = op;
        }
        /// <summary>
        /// Handles one string operand: decodes it with the decoder cached for the current font and
        /// either builds a positioned fragment or appends the decoded text. Nothing is produced
        /// when no font is set or SetTextFontAndSize cached no decoder for it. Virtual so
        /// subclasses can change how a single string becomes output.
        /// </summary>
        protected internal virtual void UncheckWindow(PdfGraphicsState state, ViewFactory textContext, PdfCosString text, PdfContentStreamOperatorType op, int markedContentIdentifier)
        {
            byte[] data = text.BinaryValue;
            if (state.FontDictionary != null)
            {
                if (textContext.EnableMemory.ContainsKey(state.FontDictionary))
                {
                    SolutionSerializer decoder = textContext.EnableMemory[state.FontDictionary];
                    if (textContext.CloseResource.EnableExtendedInformation)
                    {
                        // Glyphs come back without final positions; SaveDatabase sets and
                        // transforms their corners.
                        List<PdfTextGlyph> glyphs = decoder.ExtractWindow(data);

                        PdfMatrix matrix = new PdfMatrix(state.CTM);
                        matrix.Multiply(state.Tm);

                        double scaleX, scaleY;
                        matrix.GetScaleFactor(out scaleX, out scaleY);

                        PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
                        fragment.FontSize = state.FontSize;
                        fragment.PostScriptFontName = state.PublishPage();
                        fragment.AllocateReference = state.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = markedContentIdentifier;

                        addressCount.Add(fragment);

                        CopySymbol(fragment, state);

                        if (textContext.BatchBuildTemplate.ContainsKey(state.FontDictionary))
                        {
                            PdfFontMetrics metrics = textContext.BatchBuildTemplate[state.FontDictionary];

                            double spaceWidth = metrics.SpaceWidth;

                            // Besides a zero metric, invisible text (NoFillNoStrokeText) also uses
                            // the 128 fallback, which loosens the gap threshold for it.
                            if (spaceWidth == 0 || state.TextRenderingMode == Graphics.Text.PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }

                            // Effective height is font size times the vertical scale of CTM times
                            // Tm; e.g. size 12 under a scale of 2 gives 24.
                            fragment.AllocateResource(state.FontSize * scaleY, spaceWidth);

                            SaveDatabase(fragment, state, metrics, spaceWidth, textContext.CloseResource);
                        }

                        if (textContext.CloseResource.UseActualTextIfAvailable && actualText != null)
                        {
                            fragment.Text = actualText;

                            if (fragment.Glyphs.Count == 1)
                            {
                                fragment.Glyphs[0].Text = actualText;
                            }

                            actualText = null;
                        }
                    }
                    else
                    {
                        if (textContext.CloseResource.UseActualTextIfAvailable && actualText != null)
                        {
                            namesList.Add(actualText);

                            actualText = null;
                        }
                        else
                        {
                            string decoded = decoder.JoinPlugin(data);

                            namesList.Add(decoded);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hook for subclasses, called after a fragment has its font and glyphs and before
        /// SaveDatabase lays it out; the base does nothing.
        /// </summary>
        protected virtual void CopySymbol(PdfTextFragment fragment, PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Lays out glyphs in glyph units, thousandths of the font size, and transforms their boxes
        /// by CTM times the text line matrix. Then it advances that matrix past the fragment,
        /// optionally drops glyphs outside a rectangle, and rebuilds fragment.Text with gap strings
        /// between glyphs spaced at least spaceWidth apart. Both callers run it once per fragment,
        /// right after CopySymbol.
        /// </summary>
        protected void SaveDatabase(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, double spaceWidth, PdfTextExtractionContext extractionContext)
        {
            bool isVertical = metrics.BatchBuildTemplate;

            fragment.EnableMemory = isVertical;
            fragment.FontMetrics = metrics;

            PdfTextGlyphCollection glyphs = fragment.Glyphs;

            double x = 0;
            double y = 0;
            double advance;

            double width = 0;
            // Ascent defaults to 750 when the metric is 1.0 or less; with a positive CapHeight it
            // is raised to at least CapHeight and cut to 1.2 times CapHeight when above twice it.
            // Example: ascent 2000 with CapHeight 700 becomes 840.
            double ascent = metrics.Ascent > 1.0 ? metrics.Ascent : 750;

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

            // A negative metric descent is kept; otherwise it is 15 percent of the ascent below
            // the baseline, e.g. -120 for ascent 800.
            double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;

            // For horizontal fonts flagged ProcessMenu that report an ascent below 1.0, the widest
            // glyph in this fragment becomes the ascent, and the descent is recomputed from it.
            if (metrics.ProcessMenu)
            {
                if (metrics.Ascent < 1.0 && isVertical == false)
                {
                    ascent = 0;

                    for (var index = 0; index < glyphs.Count; index++)
                    {
                        width = metrics.NavigateConnection(glyphs[index].PrintServer);

                        if (glyphs[index].PrintServer == 32)
                        {
                            if (glyphs[index].Text == FileCollection.DetachQueue(18973))
                            {
                                // Converts word spacing to glyph units by multiplying by 1000 and
                                // dividing by font size, e.g. spacing 2 at size 10 adds 200; this
                                // applies only to code 32 glyphs whose text matches.
                                width += state.WordSpacing * 1000.0 / state.FontSize;
                            }
                        }

                        if (width > ascent)
                        {
                            ascent = width;
                        }
                    }

                    descent = -0.15 * ascent;
                }
            }

            // A descent deeper than the ascent is reset to 15 percent of the ascent.
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            // Converts glyph units to text units, e.g. 0.012 per unit at size 12.
            double scale = state.FontSize / 1000;

            double[] positions = new double[glyphs.Count * 2];

            PdfMatrix matrix = new PdfMatrix(state.CTM);
            // x starts at 0 for every fragment because the text line matrix itself is advanced
            // below after each fragment; the text rise shifts every box vertically.
            matrix.Multiply(state.Tlm);
            matrix.Translate(0, state.TextRise);

            double previousY = 0;
            // Character spacing in glyph units, added after each glyph; 0 when font size is 0,
            // which avoids dividing by it.
            double charSpacing = state.FontSize != 0 ? state.CharacterSpacing * 1000.0 / state.FontSize : 0;

            for (var index = 0; index < glyphs.Count; index++)
            {
                PdfPoint[] corners = glyphs[index].GlyphCorners;
                PdfPoint[] typographicCorners = glyphs[index].TypographicGlyphCorners;

                if (isVertical == false)
                {
                    width = metrics.NavigateConnection(glyphs[index].PrintServer);

                    if (glyphs[index].PrintServer == 32)
                    {
                        if (glyphs[index].Text == FileCollection.DetachQueue(18973))
                        {
                            width += state.WordSpacing * 1000.0 / state.FontSize;
                        }
                    }

                    // positions holds start and width pairs in glyph units; a start is the running
                    // x minus the first corner's incoming addressInstance.
                    positions[2 * index] = x - corners[0].addressInstance;
                    positions[2 * index + 1] = width;

                    // Corners run counter-clockwise from the bottom left: 0 and 1 on the baseline,
                    // 2 and 3 at ascent height; the typographic box spans descent to ascent.
                    // Horizontal scaling applies to x only.
                    corners[0].addressInstance = (x - corners[0].addressInstance) * scale * state.HorizontalScaling;
                    corners[0].queryHeader = 0;
                    corners[1].addressInstance = corners[0].addressInstance + width * scale * state.HorizontalScaling;
                    corners[1].queryHeader = 0;
                    corners[2].addressInstance = corners[1].addressInstance;
                    corners[2].queryHeader = ascent * scale;
                    corners[3].addressInstance = corners[0].addressInstance;
                    corners[3].queryHeader = ascent * scale;

                    typographicCorners[0].addressInstance = corners[0].addressInstance;
                    typographicCorners[0].queryHeader = descent * scale;
                    typographicCorners[1].addressInstance = corners[1].addressInstance;
                    typographicCorners[1].queryHeader = descent * scale;
                    typographicCorners[2].addressInstance = typographicCorners[1].addressInstance;
                    typographicCorners[2].queryHeader = ascent * scale;
                    typographicCorners[3].addressInstance = typographicCorners[0].addressInstance;
                    typographicCorners[3].queryHeader = ascent * scale;

                    // Example: widths 500 and 600 with no character spacing give starts 0 and 500;
                    // at size 10 and scaling 1 the second box begins at 5 before transformation.
                    x = x + width + charSpacing;
                }
                else
                {
                    // As used here, index 1 is half the box width, index 2 the box height placed
                    // downward from y, and index 0 the vertical advance.
                    double[] verticalMetrics = metrics.CloseResource(glyphs[index].PrintServer);

                    width = verticalMetrics[1] * 2;

                    positions[2 * index] = 0;
                    positions[2 * index + 1] = width;

                    // The incoming first-corner value offsets the box vertically; the last one
                    // also feeds the line-matrix advance after the loop.
                    previousY = corners[0].addressInstance;

                    corners[0].addressInstance = -verticalMetrics[1] * scale * state.HorizontalScaling;
                    corners[0].queryHeader = (-verticalMetrics[2] + y - previousY) * scale;
                    corners[1].addressInstance = corners[0].addressInstance + width * scale * state.HorizontalScaling;
                    corners[1].queryHeader = corners[0].queryHeader;
                    corners[2].addressInstance = corners[1].addressInstance;
                    corners[2].queryHeader = corners[1].queryHeader + verticalMetrics[2] * scale;
                    corners[3].addressInstance = corners[0].addressInstance;
                    corners[3].queryHeader = corners[0].queryHeader + verticalMetrics[2] * scale;

                    typographicCorners[0].addressInstance = corners[0].addressInstance;
                    typographicCorners[0].queryHeader = corners[0].queryHeader + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicCorners[1].addressInstance = corners[1].addressInstance;
                    typographicCorners[1].queryHeader = corners[0].queryHeader + (verticalMetrics[0] + verticalMetrics[2]) * scale;
                    typographicCorners[2].addressInstance = typographicCorners[1].addressInstance;
                    typographicCorners[2].queryHeader = corners[2].queryHeader;
                    typographicCorners[3].addressInstance = typographicCorners[0].addressInstance;
                    typographicCorners[3].queryHeader = corners[3].queryHeader;

                    advance = verticalMetrics[0];
                    // A zero advance falls back to the negated box height so glyphs still stack;
                    // e.g. height 1000 moves y by -1000.
                    if (advance == 0)
                    {
                        advance = -verticalMetrics[2];
                    }

                    y = y + advance + charSpacing;
                }

                // Both boxes go from text-line space to the space of the CTM in one step, after
                // their local coordinates are final.
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typographicCorners);
            }

            double totalWidth = 0;

            // The last start plus its width; character spacing after the last glyph is not
            // included. Example: starts 0 and 500 with widths 500 and 600 give 1100, so at size 10
            // and scaling 1 the matrix moves 11.
            if (glyphs.Count > 0)
            {
                totalWidth = positions[positions.Length - 2] + positions[positions.Length - 1];
            }

            // The text line matrix advances by the full width, or by the full vertical advance for
            // vertical fonts, before filtering. A clip rectangle therefore never changes where the
            // next text is placed. With no glyphs, totalWidth and y stay 0 and the matrix does not
            // move.
            if (isVertical)
            {
                state.Tlm.Translate(0, (y - previousY) * scale);
            }
            else
            {
                state.Tlm.Translate(totalWidth * scale * state.HorizontalScaling, 0);
            }

            // Filtering runs after the matrix advance, and the glyphs it removes disappear from
            // fragment.Glyphs as well as from positions.
            if (extractionContext != null)
            {
                if (extractionContext.ChangeNode != null)
                {
                    positions = FilterGlyphs(glyphs, extractionContext.ChangeNode, extractionContext.IncludePartialMatches, positions);
                }
            }

            StringBuilder text = new StringBuilder();
            List<int> spaceIndices = new List<int>();

            // A gap string is added before a glyph when the distance from the previous glyph's end
            // to its start is at least spaceWidth, unless either glyph's text already equals that
            // string. Example: previous start 0 and width 500, next start 800, spaceWidth 250
            // gives a gap of 300, so one is added.
            for (var index = 0; index < positions.Length; index += 2)
            {
                if (index != 0)
                {
                    if (positions[index] - (positions[index - 2] + positions[index - 1]) >= spaceWidth)
                    {
                        if (glyphs[index / 2].Text != FileCollection.DetachQueue(18973))
                        {
                            if (glyphs[(index - 2) / 2].Text != FileCollection.DetachQueue(18973))
                            {
                                text.Append(FileCollection.DetachQueue(18973));

                                spaceIndices.Add(index / 2);
                            }
                        }
                    }
                }

                text.Append(glyphs[index / 2].Text);
            }

            // Insertions wait until the text is built, and each recorded index is shifted by the
            // number already inserted because every insertion moves later glyphs one place;
            // recorded 2 and 5 become 2 and 6.
            for (var index = 0; index < spaceIndices.Count; index++)
            {
                InsertSpaceGlyph(glyphs, spaceIndices[index] + index);
            }

            fragment.Text = text.ToString();
        }
        /// <summary>
        /// Builds a gap glyph whose box runs from the previous glyph's right edge to the next
        /// glyph's left edge, taking its corner coordinates from those edges, and inserts it at
        /// index. At index 0 the box starts at x 0. A glyph must exist at index, and also at index
        /// - 1 when index is above 0.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph space = new PdfTextGlyph();

            space.ConnectActivity = true;
            space.Text = FileCollection.DetachQueue(18973);
            space.PrintServer = 0;
            space.ProcessLine = 1;
            space.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            if (index == 0)
            {
                space.GlyphCorners[0].X = 0;
                space.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                space.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = 0;
                space.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

                space.TypographicGlyphCorners[0].X = 0;
                space.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].X = 0;
                space.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                space.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                space.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
                space.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                space.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

                space.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                space.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
                space.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                space.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.GeneratePlugin(index, space);
        }
        /// <summary>
        /// Keeps glyphs with all four corners inside the rectangle, or any corner when partial
        /// matches are allowed, removes the rest from the collection, and returns the kept start
        /// and width pairs.
        /// </summary>
        private double[] FilterGlyphs(PdfTextGlyphCollection glyphs, PdfStandardRectangle rectangle, bool includePartialMatches, double[] positions)
        {
            int glyphIndex, cornerIndex;
            int insideCount = 0;
            List<double> filtered = new List<double>(positions.Length);

            // Walking backwards keeps indices still to visit valid after a removal; kept pairs are
            // inserted at the front, restoring forward order.
            for (glyphIndex = glyphs.Count - 1; glyphIndex >= 0; glyphIndex--)
            {
                insideCount = 0;

                for (cornerIndex = 0; cornerIndex < glyphs[glyphIndex].GlyphCorners.Length; cornerIndex++)
                {
                    if (rectangle.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[cornerIndex]))
                    {
                        insideCount++;

                        // One inside corner already qualifies, so counting stops early.
                        if (includePartialMatches == true)
                        {
                            break;
                        }
                    }
                }

                if (insideCount == 4 || insideCount > 0 && includePartialMatches == true)
                {
                    filtered.Insert(0, positions[2 * glyphIndex]);
                    filtered.Insert(1, positions[2 * glyphIndex + 1]);
                }
                else
                {
                    glyphs.DetachQueue(glyphIndex);
                }
            }

            positions = filtered.ToArray();

            // Starts are rebased so the first kept glyph starts at 0, e.g. 500 and 1100 become 0
            // and 600; widths are untouched.
            if (positions.Length != 0)
            {
                var offset = positions[0];
                for (glyphIndex = 0; glyphIndex < positions.Length; glyphIndex += 2)
                {
                    positions[glyphIndex] -= offset;
                }
            }

            return positions;
        }
    }
}
