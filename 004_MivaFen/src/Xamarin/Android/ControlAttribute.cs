/*
 * Pulls text out of a content stream's operators, either as plain decoded strings or, when the
 * extraction options enable extended information, as positioned text fragments with per-glyph
 * corner geometry. HandleOperator tracks the graphics state stack, font selection, marked-content
 * ids and text positioning, and hands each text-showing operator to SearchEditor or to its own
 * array branch. Both paths decode bytes through a StoreManager cached per font dictionary in the
 * shared ActionStack context. AllocateTemplate then lays out glyph corners from font metrics,
 * advances the line matrix, can filter glyphs to an area, and rebuilds the fragment text with
 * separators at wide gaps. Form XObjects are parsed by a nested parser whose results are merged
 * back, and Parent links stop a form from recursing into itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
    //This class extract text fragment and individual characters.
    internal class ControlAttribute : PdfContentParser
    {
        /// <summary>
        /// Positioned fragments collected in extended mode, in the order their text operators run;
        /// a nested form's fragments are appended once that form is parsed. Read through
        /// ReplaceBitmap.
        /// </summary>
        protected List<PdfTextFragment> parentData;
        /// <summary>
        /// Plain decoded strings collected when extended information is off, one entry per
        /// text-showing operator; read through PublishReference.
        /// </summary>
        protected List<string> filterPosition;
        /// <summary>
        /// Replacement text read from a marked-content property list; the next text-showing
        /// operator uses it and sets it back to null, so it applies to one operator only.
        /// </summary>
        private string actualText;
        private PdfContentStreamOperatorType lastOperator;
        /// <summary>
        /// Marked-content id stamped on new fragments; -1 means none is active.
        /// </summary>
        private int markedContentId;
        /// <summary>
        /// Nesting depth, counted only while an id is active, so EndMarkedContent knows when to
        /// clear the id.
        /// </summary>
        private int markedContentDepth;

        /// <summary>
        /// Top-level constructor with no container and no id; the container given to new fragments
        /// can be supplied later through LoadCommand.
        /// </summary>
        public ControlAttribute(byte[] buffer)
            : base((PdfContentStreamContainer)null, buffer)
        {
            parentData = new List<PdfTextFragment>();
            filterPosition = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = -1;
            markedContentDepth = 0;
        }

        /// <summary>
        /// Constructor for nested parsing: starts from a given graphics state and inherits the
        /// enclosing marked-content id, so text inside a form keeps the id of the section that drew
        /// the form.
        /// </summary>
        internal ControlAttribute(PdfContentStreamContainer container, PdfGraphicsState state, int mcid, byte[] buffer)
            :
            base(container, state, buffer)
        {
            parentData = new List<PdfTextFragment>();
            filterPosition = new List<string>();
            lastOperator = PdfContentStreamOperatorType.Stroke;
            markedContentId = mcid;
            markedContentDepth = 0;
        }

        internal List<PdfTextFragment> ReplaceBitmap
        {
            get
            {
                return parentData;
            }
        }

        internal List<string> PublishReference
        {
            get
            {
                return filterPosition;
            }
        }

        /// <summary>
        /// Sets the active marked-content id directly; an EndMarkedContent that leaves the depth at
        /// zero still clears it.
        /// </summary>
        internal void AddEditor(int mcid)
        {
            markedContentId = mcid;
        }
        /// <summary>
        /// Replaces the container passed to every PdfTextFragment created after this call.
        /// </summary>
        internal void LoadCommand(PdfContentStreamContainer container)
        {
            contentStreamContainer = container;
        }

        /// <summary>
        /// Dispatches one operator. Operators failing IsValidOperator are dropped before any state
        /// changes.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            ActionStack trackingContext = context as ActionStack;

            // Branches below change this state in place, so their changes last until a
            // RestoreGraphicsState pops it.
            PdfGraphicsState gState = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state is filled from the current one through UpdateFromGraphicsState
                // before being pushed, and becomes the state later operators change.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(gState);
                graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped here, so an unmatched restore still leaves
                // graphicsState.Peek() with a state to return.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState poppedState = graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage pvi = HandleInlineImage(new PdfContentStreamContainer(trackingContext.ChangeContext as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                trackingContext = context as ActionStack;
                PdfCosDictionary resources = trackingContext.ChangeContext;
                PdfCosName name = objectOperands[0] as PdfCosName;
                // Looks up the named XObject in the current resource dictionary; it is parsed only
                // when the lookup yields a stream that is not already on the Parent chain, which
                // stops a form that draws itself from recursing.
                PdfCosStream cs = PdfContentStreamContainer.FindXmlFile(resources, PdfNames.XObject, name) as PdfCosStream;
                if (cs != null && !IsFormBeingParsed(resources, cs))
                {
                    string subType = cs.AddDialog(DiskStream.ListMemory(439), "");
                    // Only a stream whose subtype equals this string is parsed; other XObject
                    // streams add nothing.
                    if (subType == DiskStream.ListMemory(14555))
                    {
                        PdfCosArray cosForm = cs[PdfNames.Matrix] as PdfCosArray;
                        if (cosForm != null)
                        {
                            PdfMatrix mat = new PdfMatrix(cosForm.RegisterDirectory());
                            // The form matrix is multiplied into the CTM of the state returned by
                            // PdfGraphicsState.Create, and that state is handed to the nested
                            // parser.
                            gState = PdfGraphicsState.Create(gState);
                            gState.CTM.Multiply(mat);
                        }

                        // The nested parser shares this parser's work buffer and inherits the
                        // active marked-content id.
                        OutlineSerializer cpp = new OutlineSerializer(new PdfFormXObject(cs), gState, markedContentId, workBuffer);
                        // Linking the form to the current resources lets IsFormBeingParsed find it
                        // on the Parent chain, and switching ChangeContext makes lookups inside
                        // the form use its own dictionary. Both are undone after parsing so later
                        // operators in this stream see the outer resources again.
                        cs[PdfNames.Parent] = resources;
                        trackingContext.ChangeContext = cs;

                        cpp.Context = trackingContext;
                        cpp.ParseContent(cs.DecodedStream, true, true);

                        cs[PdfNames.Parent] = null;
                        trackingContext.ChangeContext = resources;

                        // Only the list matching the current mode is merged from the nested
                        // parser.
                        if (trackingContext.AttachTreeNode.EnableExtendedInformation)
                        {
                            for (int i = 0; i < cpp.ReplaceBitmap.Count; i++)
                            {
                                parentData.Add(cpp.ReplaceBitmap[i]);
                            }
                        }
                        else
                        {
                            filterPosition.AddRange(cpp.PublishReference);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                trackingContext = context as ActionStack;
                // Operand 1 is the size and operand 0 the font resource name; a non-name operand
                // gives an empty id and a failed lookup.
                gState.FontSize = doubleOperands[1];
                PdfCosName cosFontName = objectOperands[0] as PdfCosName;
                gState.FontDictionaryID = cosFontName != null ? cosFontName.Value : "";
                gState.FontDictionary = PdfContentStreamContainer.FindXmlFile(trackingContext.ChangeContext, PdfNames.Font, cosFontName) as PdfCosDictionary;
                if (gState.FontDictionary == null)
                {
                    //fall back to a standard Type1 font
                    gState.FontDictionary = new PdfCosDictionaryContainer();
                    // When the name is not found in the resources, a synthesized dictionary is
                    // used so later text operators still get a decoder; a new one is built on each
                    // such failure.
                    gState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    gState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    gState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    gState.FontDictionary[PdfNames.BaseFont] = new PdfCosName(DiskStream.ListMemory(23476));
                }
                // Decoders are cached per font dictionary in the shared context, so nested parsers
                // that share the context reuse them.
                if (!trackingContext.OpenConfig.ContainsKey(gState.FontDictionary))
                {
                    trackingContext.OpenConfig[gState.FontDictionary] = new StoreManager(gState.FontDictionary, trackingContext.ExtractStream);
                }
                // Metrics are built only in extended mode and once per dictionary. If
                // RebuildProject returns null nothing is stored, and fragments in that font then
                // get no layout or text from AllocateTemplate.
                if (trackingContext.AttachTreeNode.EnableExtendedInformation)
                {
                    if (!trackingContext.UpdateAssistant.ContainsKey(gState.FontDictionary))
                    {
                        PdfFontMetrics aafm = PdfFontMetrics.RebuildProject(gState.FontDictionary, trackingContext.OpenConfig[gState.FontDictionary].ListMemory);
                        if (aafm != null)
                        {
                            trackingContext.UpdateAssistant[gState.FontDictionary] = aafm;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;
                // Single-string operator: the string is decoded at the current text position with
                // the active id.
                SearchEditor(gState, context as ActionStack, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                //moved to a new line
                HandleMoveStartNextTextLine(gState);

                // The line move happens before the string is shown, so the text lands on the new
                // line.
                PdfCosString text = objectOperands[0] as PdfCosString;
                SearchEditor(gState, context as ActionStack, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Operand 0 sets word spacing and operand 1 character spacing before the move;
                // both stay in the state for later text.
                gState.WordSpacing = doubleOperands[0];
                gState.CharacterSpacing = doubleOperands[1];
                //moved to a new line
                HandleMoveStartNextTextLine(gState);

                PdfCosString text = objectOperands[0] as PdfCosString;
                SearchEditor(gState, context as ActionStack, text, op, markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // Array operand mixing strings and numbers; text is produced only when a font
                // dictionary is set and its decoder is cached.
                PdfCosArray arrText = objectOperands[0] as PdfCosArray;

                trackingContext = context as ActionStack;

                if (gState.FontDictionary != null)
                {
                    if (trackingContext.OpenConfig.ContainsKey(gState.FontDictionary))
                    {
                        StoreManager controller = trackingContext.OpenConfig[gState.FontDictionary];

                        if (trackingContext.AttachTreeNode.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                            // xLocation sums every number seen so far and is written to the first
                            // corner of each glyph of the next string; adjustment sums only the
                            // numbers after the most recent string.
                            double xLocation = 0;
                            double adjustment = 0;

                            for (int i = 0; i < arrText.Length; i++)
                            {
                                if (arrText[i] is PdfCosString)
                                {
                                    List<PdfTextGlyph> stringGlyphs = controller.CheckAddin((arrText[i] as PdfCosString).BinaryValue);
                                    for (int j = 0; j < stringGlyphs.Count; j++)
                                    {
                                        // Example: for an array of str1, -120, str2 the glyphs of
                                        // str1 get 0 and those of str2 get -120.
                                        stringGlyphs[j].GlyphCorners[0].X = xLocation;
                                    }
                                    adjustment = 0;
                                    glyphs.AddRange(stringGlyphs);
                                }
                                else if (arrText[i] is PdfCosNumber)
                                {
                                    adjustment += (arrText[i] as PdfCosNumber).Value;
                                    xLocation += (arrText[i] as PdfCosNumber).Value;
                                }
                            }

                            // The combined CTM and text matrix give the vertical scale used below
                            // for the fragment's effective font size.
                            PdfMatrix matrix = new PdfMatrix(gState.CTM);
                            matrix.Multiply(gState.Tm);

                            PdfPoint scaleFactor = matrix.GetScaleFactor();

                            //Draw text fragment

                            PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
                            fragment.FontSize = gState.FontSize;
                            fragment.PostScriptFontName = gState.PrintTeltanex();
                            fragment.UpdateAssistant = gState.FontDictionary;
                            fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            fragment.MarkedContentIdentifier = markedContentId;
                            parentData.Add(fragment);

                            // Hook for derived classes, run before AllocateTemplate fills in the
                            // fragment's geometry and text.
                            DeployDrive(fragment, gState);

                            if (trackingContext.UpdateAssistant.ContainsKey(gState.FontDictionary))
                            {
                                PdfFontMetrics afm = trackingContext.UpdateAssistant[gState.FontDictionary];
                                double spaceWidth = afm.SpaceWidth;
                                // A zero space width, or invisible rendering, falls back to 128
                                // glyph units as the gap threshold for separator detection.
                                if (spaceWidth == 0 || gState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                                {
                                    spaceWidth = 128;
                                }
                                fragment.OpenConfig(gState.FontSize * scaleFactor.Y, spaceWidth);
                                // Layout advances the line matrix past the laid-out glyphs, so the
                                // translation below adds only the numbers after the last string.
                                AllocateTemplate(fragment, gState, afm, spaceWidth, trackingContext.AttachTreeNode);
                            }

                            if (adjustment != 0)
                            {
                                // Numbers are thousandths of the font size and are subtracted from
                                // the advance. Example: a trailing -200 at font size 10 moves the
                                // line matrix by +2.
                                gState.Tlm.Translate(-adjustment * gState.FontSize / 1000, 0);
                            }

                            // Actual text replaces the decoded text of the whole fragment; a
                            // single glyph takes it too, while several glyphs keep their decoded
                            // texts.
                            if (trackingContext.AttachTreeNode.UseActualTextIfAvailable && actualText != null)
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
                            // Plain mode: actual text, when used, stands in for the whole array,
                            // and numbers in the array are ignored.
                            if (trackingContext.AttachTreeNode.UseActualTextIfAvailable && actualText != null)
                            {
                                filterPosition.Add(actualText);
                                actualText = null;
                            }
                            else
                            {
                                // Strings are decoded one by one and joined with nothing between
                                // them.
                                StringBuilder sb = new StringBuilder();
                                for (int i = 0; i < arrText.Length; i++)
                                {
                                    if (arrText[i] is PdfCosString)
                                    {
                                        string line = controller.UncheckOptions((arrText[i] as PdfCosString).BinaryValue);
                                        sb = sb.Append(line);
                                    }
                                }
                                filterPosition.Add(sb.ToString());
                            }

                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The tag only decides whether ActualText is read; the MCID is read whatever the
                // tag.
                bool isUnicode = false;

                if (objectOperands.Count > 0)
                {
                    PdfCosName tag = objectOperands[0] as PdfCosName;
                    if (tag != null)
                    {
                        isUnicode = tag.Value == DiskStream.ListMemory(81073);
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary props = objectOperands[1] as PdfCosDictionary;
                    if (props != null)
                    {
                        // An outer id wins: a nested MCID is ignored while one is already active.
                        int MCID = props.CloneFile(PdfNames.MCID, -1);

                        if (MCID != -1 && markedContentId == -1)
                        {
                            markedContentId = MCID;
                        }

                        if (isUnicode)
                        {
                            actualText = props.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                // Depth counts only sections opened while an id is active.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A section without properties is counted only inside a counted section, so its
                // end does not close the id early.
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

                // Depth zero clears the id, including one from the constructor or AddEditor; a
                // parser created with id 5 and depth 0 drops to -1 at its first EndMarkedContent.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                }
            }
            else
            {
                // Matrix and text-state operators change the state only in extended mode; plain
                // strings carry no position, so in plain mode these operators are ignored.
                if (trackingContext.AttachTreeNode.EnableExtendedInformation)
                {
                    if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                    {
                        HandleConcatenateMatrix(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.BeginText)
                    {
                        HandleBeginText(gState);
                    }
                    else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                    {
                        HandleSetTextMatrix(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                    {
                        HandleMoveTextPosition(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                    {
                        HandleMoveTextPositionSetLeading(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                    {
                        HandleMoveStartNextTextLine(gState);
                    }
                    else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                    {
                        HandleSetCharacterSpacing(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                    {
                        HandleSetWordSpacing(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                    {
                        HandleSetTextHorizontalScaling(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetTextLeading)
                    {
                        HandleSetTextLeading(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetTextRendering)
                    {
                        HandleSetTextRendering(gState, doubleOperands);
                    }
                    else if (op == PdfContentStreamOperatorType.SetTextRise)
                    {
                        HandleSetTextRise(gState, doubleOperands);
                    }
                }
            }

            lastOperator = op;
        }

        /// <summary>
        /// Handles one string: decodes its bytes through the font's cached StoreManager and either
        /// builds a positioned fragment or appends a plain string. Nothing is produced when no font
        /// dictionary is set or no decoder is cached for it. The mcid argument, not the field, is
        /// stamped on the fragment.
        /// </summary>
        protected internal virtual void SearchEditor(PdfGraphicsState state, ActionStack extractionContext, PdfCosString cosText, PdfContentStreamOperatorType op, int mcid)
        {
            byte[] text = cosText.BinaryValue;

            if (state.FontDictionary != null)
            {
                if (extractionContext.OpenConfig.ContainsKey(state.FontDictionary))
                {
                    StoreManager controller = extractionContext.OpenConfig[state.FontDictionary];

                    if (extractionContext.AttachTreeNode.EnableExtendedInformation)
                    {
                        // Glyphs come from the decoder with their own corner arrays, which
                        // AllocateTemplate rewrites in place.
                        List<PdfTextGlyph> glyphs = controller.CheckAddin(text);
                        PdfMatrix matrix = new PdfMatrix(state.CTM);
                        matrix.Multiply(state.Tm);

                        PdfPoint scaleFactor = matrix.GetScaleFactor();

                        //Draw text fragment
                        PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
                        fragment.FontSize = state.FontSize;
                        fragment.PostScriptFontName = state.PrintTeltanex();
                        fragment.UpdateAssistant = state.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        fragment.MarkedContentIdentifier = mcid;
                        parentData.Add(fragment);
                        DeployDrive(fragment, state);

                        if (extractionContext.UpdateAssistant.ContainsKey(state.FontDictionary))
                        {
                            PdfFontMetrics afm = extractionContext.UpdateAssistant[state.FontDictionary];

                            double spaceWidth = afm.SpaceWidth;
                            if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }
                            // Effective size is font size times the vertical scale factor; size 12
                            // with a scale of 2 gives 24.
                            fragment.OpenConfig(state.FontSize * scaleFactor.Y, spaceWidth);
                            AllocateTemplate(fragment, state, afm, spaceWidth, extractionContext.AttachTreeNode);
                        }

                        if (extractionContext.AttachTreeNode.UseActualTextIfAvailable && actualText != null)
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
                        if (extractionContext.AttachTreeNode.UseActualTextIfAvailable && actualText != null)
                        {
                            filterPosition.Add(actualText);
                            actualText = null;
                        }
                        else
                        {
                            // Without actual text, the decoded string is added even when it is
                            // empty.
                            string line = controller.UncheckOptions(text);
                            filterPosition.Add(line);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook called for each new fragment just after it is added to parentData; derived
        /// classes may override it.
        /// </summary>
        protected virtual void DeployDrive(PdfTextFragment fragment, PdfGraphicsState state)
        {

        }

        //forms being parsed are linked through their Parent entry
        private static bool IsFormBeingParsed(PdfCosDictionary resources, PdfCosDictionary form)
        {
            // Returns true when form appears on the Parent chain that starts at resources. The
            // visited list ends the walk with false if the chain comes back to a dictionary
            // already seen, so a loop without the form cannot spin forever.
            List<PdfCosDictionary> visited = new List<PdfCosDictionary>();
            PdfCosDictionary current = resources;
            while (current != null)
            {
                if (ReferenceEquals(current, form))
                {
                    return true;
                }
                foreach (PdfCosDictionary seen in visited)
                {
                    if (ReferenceEquals(seen, current))
                    {
                        return false;
                    }
                }
                visited.Add(current);
                current = current[PdfNames.Parent] as PdfCosDictionary;
            }
            return false;
        }

        /// <summary>
        /// Lays out each glyph's corner boxes from the font metrics and current state, advances the
        /// line matrix, optionally filters glyphs to an area, and rebuilds fragment.Text. widths
        /// holds one pair per glyph, offset then width, in thousandths of the font size.
        /// </summary>
        protected void AllocateTemplate(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, double spaceWidth, PdfTextExtractionOptions options)
        {
            fragment.FontMetrics = metrics;

            PdfTextGlyphCollection glyphs = fragment.Glyphs;
            double x = 0;
            double y = 0;
            double glyphHeight = 0;
            double glyphWidth = 0;

            //ascent in text space
            double ascent = metrics.Ascent > 1 ? metrics.Ascent : 750;
            // An ascent of 1 or less falls back to 750, and a positive cap height then clamps it.
            // Example: Ascent 0 and CapHeight 300 give 750, which is over twice 300, so 360.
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
            //descent in text space
            double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;
            // A non-negative descent, or one deeper than the ascent, becomes 15% of the ascent
            // below the baseline; with ascent 360 that is -54.
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            }

            // Glyph units to text space: font size 12 gives 0.012.
            double scale = state.FontSize / 1000;

            double[] widths = new double[glyphs.Count * 2];

            //transform all glyphs and calculate their sizes
            PdfMatrix textToUserSpace = new PdfMatrix(state.CTM);
            // Built from the line matrix, not the text matrix, because glyph offsets are measured
            // from the line start, then raised by the text rise.
            textToUserSpace.Multiply(state.Tlm);

            //adjust text to user space for text rise
            textToUserSpace.Translate(0, state.TextRise);

            //make sure we already know the type of text extraction context
            bool extractStream = metrics.ExtractStream;
            // false places glyphs one after another along the first coordinate; true stacks them
            // along the second using per-glyph values from ExitDirectory.
            fragment.ExtractStream = extractStream;

            double glyphOffset = 0;

            //character spacing
            double charSpacing = state.FontSize != 0 ? state.CharacterSpacing * 1000 / state.FontSize : 0;

            // Character spacing is first converted to glyph units: 0.6 at size 12 gives 50, and
            // size 0 gives 0.
            for (int i = 0; i < glyphs.Count; i++)
            {
                PdfPoint[] corners = glyphs[i].GlyphCorners;
                PdfPoint[] typoCorners = glyphs[i].TypographicGlyphCorners;

                if (!extractStream)
                {
                    glyphWidth = metrics.AttachTreeNode(glyphs[i].UpdateFile);

                    //word spacing, only for single-bit form and space character
                    if (glyphs[i].UpdateFile == 32)
                    {
                        // Word spacing is added only to code 32 whose decoded text equals this
                        // string, converted to glyph units like character spacing.
                        if (glyphs[i].Text == DiskStream.ListMemory(17869))
                        {
                            glyphWidth += state.WordSpacing * 1000 / state.FontSize;
                        }
                    }
                    // Offset is the running advance x minus the value already in
                    // corners[0].nextName. Example: widths 500 and 600 with no spacing give pairs
                    // [0,500] and [500,600]; at size 12 and HorizontalScaling 1 the second glyph
                    // starts at 6.
                    widths[i * 2] = x - corners[0].nextName;
                    widths[i * 2 + 1] = glyphWidth;

                    corners[0].nextName = (x - corners[0].nextName) * scale * state.HorizontalScaling;
                    corners[0].firstOutput = 0;

                    corners[1].nextName = corners[0].nextName + glyphWidth * scale * state.HorizontalScaling;
                    corners[1].firstOutput = 0;

                    // The outer box spans baseline to ascent and the typographic box descent to
                    // ascent, both over the same range along the first coordinate.
                    corners[2].nextName = corners[1].nextName;
                    corners[2].firstOutput = ascent * scale;

                    corners[3].nextName = corners[0].nextName;
                    corners[3].firstOutput = ascent * scale;

                    typoCorners[0].nextName = corners[0].nextName;
                    typoCorners[0].firstOutput = descent * scale;

                    typoCorners[1].nextName = corners[1].nextName;
                    typoCorners[1].firstOutput = descent * scale;

                    typoCorners[2].nextName = typoCorners[1].nextName;
                    typoCorners[2].firstOutput = ascent * scale;

                    typoCorners[3].nextName = typoCorners[0].nextName;
                    typoCorners[3].firstOutput = ascent * scale;

                    // Character spacing is added after each glyph, including the last, so it
                    // counts in the advance.
                    x += glyphWidth + charSpacing;
                }
                else
                {
                    // Index 1 is half the width, and indices 0 and 2 set the extents along the
                    // second coordinate; offsets stay 0 in this layout.
                    double[] glyphMetrics = metrics.ExitDirectory(glyphs[i].UpdateFile);
                    glyphWidth = glyphMetrics[1] * 2;
                    widths[i * 2] = 0;
                    widths[i * 2 + 1] = glyphWidth;

                    glyphOffset = corners[0].nextName;

                    //offset the smallest value to 0
                    corners[0].nextName = -glyphMetrics[1] * scale * state.HorizontalScaling;
                    // Centers the box on the first coordinate and places it from the running y,
                    // less the glyph's prior nextName value.
                    corners[0].firstOutput = (-glyphMetrics[2] + y - glyphOffset) * scale;

                    corners[1].nextName = corners[0].nextName + glyphWidth * scale * state.HorizontalScaling;
                    corners[1].firstOutput = corners[0].firstOutput;

                    corners[2].nextName = corners[1].nextName;
                    corners[2].firstOutput = corners[1].firstOutput + glyphMetrics[2] * scale;

                    corners[3].nextName = corners[0].nextName;
                    corners[3].firstOutput = corners[0].firstOutput + glyphMetrics[2] * scale;

                    //scale typographic
                    typoCorners[0].nextName = corners[0].nextName;
                    typoCorners[0].firstOutput = corners[0].firstOutput + (glyphMetrics[0] + glyphMetrics[2]) * scale;

                    typoCorners[1].nextName = corners[1].nextName;
                    typoCorners[1].firstOutput = corners[0].firstOutput + (glyphMetrics[0] + glyphMetrics[2]) * scale;

                    typoCorners[2].nextName = typoCorners[1].nextName;
                    typoCorners[2].firstOutput = corners[2].firstOutput;

                    typoCorners[3].nextName = typoCorners[0].nextName;
                    typoCorners[3].firstOutput = corners[3].firstOutput;

                    // Height falls back to minus index 2 when index 0 is zero; y then moves by
                    // height plus character spacing.
                    double height = glyphMetrics[0];
                    if (height == 0)
                    {
                        height = -glyphMetrics[2];
                    }

                    y += height + charSpacing;
                }

                // Corners are built in text space and only now mapped to user space, so the line
                // matrix, CTM and rise all apply.
                textToUserSpace.TransformPoints(corners);
                textToUserSpace.TransformPoints(typoCorners);
            }

            //advance text cursor past the last glyph
            double advance = 0;
            // Advance is the last offset plus the last width: pairs [0,500],[500,600] at size 12
            // give 1100 × 0.012 = 13.2. With no glyphs the line matrix does not move.
            if (glyphs.Count > 0)
            {
                advance = widths[widths.Length - 2] + widths[widths.Length - 1];
            }
            state.Tlm.Translate(advance * scale * state.HorizontalScaling, 0);

            // Filtering runs after the advance is taken, so glyphs removed here still move the
            // cursor.
            if (options != null)
            {
                if (options.UpdatePlugin != null)
                {
                    //filter characters failed to meet.
                    widths = FilterGlyphsByArea(glyphs, options.UpdatePlugin, options.IncludePartialMatches, widths);
                }
            }

            //recreate text and try to detect space
            StringBuilder sb = new StringBuilder();
            List<int> spacePositions = new List<int>();
            // Gap is the offset minus the previous offset and width; pairs [0,500],[700,600] with
            // spaceWidth 128 give 200, so a separator goes before glyph 1. None is added when
            // either neighbor already is the separator. In the stacked layout the gap is minus the
            // previous width, so a positive spaceWidth adds none.
            for (int i = 0; i < widths.Length; i += 2)
            {
                if (i != 0)
                {
                    //by updating pWidth, we don't actually need
                    //text caret position to detect space.
                    if (widths[i] - (widths[i - 2] + widths[i - 1]) >= spaceWidth)
                    {
                        //avoid duplicated space
                        if (glyphs[i / 2].Text != DiskStream.ListMemory(17869))
                        {
                            if (glyphs[(i - 2) / 2].Text != DiskStream.ListMemory(17869))
                            {
                                sb.Append(DiskStream.ListMemory(17869));
                                spacePositions.Add(i / 2);
                            }
                        }
                    }
                }
                // glyphs[i / 2] relies on the width pairs matching the glyph collection one to
                // one.
                sb.Append(glyphs[i / 2].Text);
            }

            //update geometry of space
            for (int i = 0; i < spacePositions.Count; i++)
            {
                // Positions hold indices from before any insertion; adding i allows for separators
                // already inserted, so positions 2 and 5 become inserts at 2 and 6.
                InsertSpaceGlyph(glyphs, spacePositions[i] + i);
            }

            // Fragment text lists separators in the same order they take in the glyph collection.
            fragment.Text = sb.ToString();
        }

        /// <summary>
        /// Builds a zero-code separator glyph whose box bridges the gap from the previous glyph's
        /// right edge, corners 1 and 2, to the next glyph's left edge, corners 0 and 3; at index 0
        /// it runs from X 0 to the first glyph's left edge. Corners are already in user space here.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            PdfTextGlyph space = new PdfTextGlyph();
            space.InsertTreeNode = true;
            space.Text = DiskStream.ListMemory(17869);
            space.UpdateFile = 0;
            space.ProcessCommand = 1;
            space.GlyphCorners = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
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

                //typographic
                space.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                space.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;

                space.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;

                space.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;

                space.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                space.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }
            glyphs.JoinDrive(index, space);
        }

        /// <summary>
        /// Keeps glyphs whose corners fall in area: all four normally, any one with
        /// includePartialMatches. Glyphs not kept are passed by index to glyphs.ListMemory. Returns
        /// the width pairs of the kept glyphs.
        /// </summary>
        private double[] FilterGlyphsByArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] widths)
        {
            int i, j;
            int count = 0;
            List<double> pWidths = new List<double>(widths.Length);
            // Walking backward and inserting each kept pair at the front keeps pWidths in glyph
            // order.
            for (i = glyphs.Count - 1; i >= 0; i--)
            {
                count = 0;
                for (j = 0; j < glyphs[i].GlyphCorners.Length; j++)
                {
                    if (area.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
                    {
                        count++;
                        // With partial matches the first hit ends the loop, so count is 1.
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }

                if (count == 4 || (count > 0 & includePartialMatches))
                {
                    pWidths.Insert(0, widths[i * 2]);
                    pWidths.Insert(1, widths[i * 2 + 1]);
                }
                else
                {
                    glyphs.ListMemory(i);
                }
            }

            widths = pWidths.ToArray();

            //offset to 0
            if (widths.Length != 0)
            {
                // Offsets are rebased on the first kept glyph: kept offsets 500 and 1100 become 0
                // and 600.
                double firstWidth = widths[0];
                for (i = 0; i < widths.Length; i += 2)
                {
                    widths[i] = widths[i] - firstWidth;
                }
            }

            return widths;
        }
    }
}
