/*
 * Walks a content stream while tracking the graphics and text state, and turns each text-showing
 * operator into a PdfTextFragment holding decoded glyphs, their page-space boxes and the text. Tf
 * loads the font's decoder and metrics into the shared context. Tj, ', " and TJ decode bytes into
 * glyphs and build a fragment. LayoutFragment then places the glyphs, advances the line matrix,
 * optionally filters by a rectangle and inserts space glyphs at wide gaps. Form XObjects are
 * parsed by a nested StyledTextExtractionParser that shares the context and the set of forms in
 * progress, and its fragments are appended here.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.NetCore
{
    internal class TextExtractionParser : PdfContentParser
    {
        /// <summary>
        /// Fragments in the order their operators were met, including those appended from nested
        /// forms.
        /// </summary>
        protected System.Collections.Generic.List<PdfTextFragment> fragments;

        private PdfContentStreamOperatorType lastOperator;

        /// <summary>
        /// Forms currently being parsed along the nesting chain. The same set is shared with every
        /// nested parser, so a form that draws itself, directly or through other forms, is skipped.
        /// </summary>
        private System.Collections.Generic.HashSet<PdfCosStream> activeForms;

        public TextExtractionParser()
        {
            this.fragments = new System.Collections.Generic.List<PdfTextFragment>();
            this.lastOperator = PdfContentStreamOperatorType.Stroke;
            this.activeForms = new System.Collections.Generic.HashSet<PdfCosStream>();
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but the base parser starts from the given
        /// state; form handling passes the caller's state this way.
        /// </summary>
        internal TextExtractionParser(PdfGraphicsState state) : base(state)
        {
            this.fragments = new System.Collections.Generic.List<PdfTextFragment>();
            this.lastOperator = PdfContentStreamOperatorType.Stroke;
            this.activeForms = new System.Collections.Generic.HashSet<PdfCosStream>();
        }

        internal System.Collections.Generic.List<PdfTextFragment> Fragments
        {
            get { return fragments; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands,
            System.Collections.Generic.List<PdfCosObject> objectOperands)
        {
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            TextExtractionContext textContext = context as TextExtractionContext;
            // Changes go to the top of the state stack, so q/Q brackets undo them.
            PdfGraphicsState textState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q pushes a copy, so later changes do not alter the saved state.
                graphicsState.Push(new PdfGraphicsState(textState));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unmatched Q is ignored.
                if (graphicsState.Count > 1)
                {
                    graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(textState);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(textState);
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(textState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                PdfVisualImage inlineImage = HandleInlineImage(
                    new PdfContentStreamContainer(textContext.Resources as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                textContext = context as TextExtractionContext;
                PdfCosDictionary resources = textContext.Resources;
                PdfCosName xobName = objectOperands[0] as PdfCosName;
                // The name is looked up in whatever Resources currently holds, which is the form's
                // dictionary inside a form.
                PdfCosStream xobject = FindXObjectInResources(resources, xobName);
                // A form already in activeForms is being parsed further up the chain, so drawing
                // it again here would recurse without end.
                if (xobject != null && !activeForms.Contains(xobject))
                {
                    // insert the paged XObject only if it is a form for text extraction purpose
                    string subtype = xobject.GetKeyValueAsString("/Subtype", "");
                    if (subtype == "/Form")
                    {
                        // Update CTM
                        PdfCosArray matrix = xobject[PdfNames.Matrix] as PdfCosArray;
                        // The form's /Matrix is applied to a copy of the state, so the caller's
                        // CTM is unchanged after the form. Without a /Matrix, the current state
                        // object is passed as is.
                        if (matrix != null)
                        {
                            PdfMatrix formMatrix = new PdfMatrix(matrix.ToDoubleArray());
                            textState = new PdfGraphicsState(textState);
                            textState.CTM.Multiply(formMatrix);
                        }

                        // The nested parser is always the styled kind, so fragments from forms
                        // carry a brush and pen even when this parser is the plain base class.
                        StyledTextExtractionParser formExtractor = new StyledTextExtractionParser(textState);
                        ((TextExtractionParser)formExtractor).activeForms = activeForms;
                        // The form is added before parsing so that any reference to it from inside
                        // is caught by the check above.
                        activeForms.Add(xobject);
                        try
                        {
                            // During parsing, the form's /Parent points to the outer resources and
                            // the context reads the form's dictionary; both are set back once
                            // parsing returns.
                            xobject[PdfNames.Parent] = resources;
                            textContext.Resources = xobject;
                            formExtractor.Context = textContext;
                            formExtractor.ParseContent(xobject.DecodedStream, true, true);
                            xobject[PdfNames.Parent] = null;
                            textContext.Resources = resources;
                        }
                        finally
                        {
                            // The form is removed even if parsing throws, so later sibling uses of
                            // the same form are still drawn.
                            activeForms.Remove(xobject);
                        }

                        // The form's fragments go after those already collected, which keeps
                        // drawing order.
                        int index = 0;
                        while (index < formExtractor.Fragments.Count)
                        {
                            fragments.Add(formExtractor.Fragments[index]);
                            index += 1;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                textContext = context as TextExtractionContext;
                // For Tf, the size is operand 1 and the font name is object operand 0.
                textState.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                textState.FontDictionaryID = fontName != null ? fontName.Value : "";
                // If no font is found, FontDictionary is null and later show-text operators
                // produce no fragment until another Tf succeeds.
                textState.FontDictionary = FindFontInResources(textContext.Resources, fontName);
                if (textState.FontDictionary != null)
                {
                    if (!textContext.FontDecoders.ContainsKey(textState.FontDictionary))
                    {
                        textContext.FontDecoders[textState.FontDictionary] =
                            new FontEncodingResolver(textState.FontDictionary, textContext.Encodings);
                    }

                    if (!textContext.FontMetrics.ContainsKey(textState.FontDictionary))
                    {
                        // Metrics are built from the decoder's encoding, so the decoder must exist
                        // first. A null result is not cached, so it is tried again on every Tf of
                        // that font.
                        PdfFontMetrics fontMetrics = PdfFontMetrics.CreateFontMetrics(textState.FontDictionary,
                            textContext.FontDecoders[textState.FontDictionary].Encoding);
                        if (fontMetrics != null)
                        {
                            textContext.FontMetrics[textState.FontDictionary] = fontMetrics;
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString text = objectOperands[0] as PdfCosString;
                HandleShowText(textState, context as TextExtractionContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The ' operator moves to the next line before showing the string.
                HandleMoveStartNextTextLine(textState);
                PdfCosString text = objectOperands[0] as PdfCosString;
                HandleShowText(textState, context as TextExtractionContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word spacing from operand 0 and character spacing from
                // operand 1, then moves to the next line and shows the string.
                textState.WordSpacing = doubleOperands[0];
                textState.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(textState);
                PdfCosString text = objectOperands[0] as PdfCosString;
                HandleShowText(textState, context as TextExtractionContext, text, op);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // TJ joins every string in the array into a single fragment. The numbers between
                // strings only shift the glyphs that follow them.
                PdfCosArray textArray = objectOperands[0] as PdfCosArray;
                textContext = context as TextExtractionContext;
                if (textState.FontDictionary != null)
                {
                    if (textContext.FontDecoders.ContainsKey(textState.FontDictionary))
                    {
                        System.Collections.Generic.List<PdfTextGlyph> glyphsList =
                            new System.Collections.Generic.List<PdfTextGlyph>();
                        FontEncodingResolver decoder = textContext.FontDecoders[textState.FontDictionary];
                        // offset is the sum of all numbers seen so far in the array.
                        // pendingAdjustment holds only the numbers after the last string. For [(A)
                        // 120 (B) -30 (C) 50], A gets offset 0, B gets 120 and C gets 90, and
                        // pendingAdjustment ends at 50.
                        double offset = 0.0d;
                        double pendingAdjustment = 0.0d;
                        int index;
                        for (index = 0; index < textArray.Length; index++)
                        {
                            PdfCosString textString = textArray[index] as PdfCosString;
                            if (textString != null)
                            {
                                System.Collections.Generic.List<PdfTextGlyph> glyphs =
                                    decoder.GetChars(textString.BinaryValue);
                                int glyphIndex = 0;
                                while (glyphIndex < glyphs.Count)
                                {
                                    // Corner 0's X carries the running TJ adjustment into
                                    // LayoutFragment, which subtracts it from the pen position;
                                    // positive numbers move following glyphs left.
                                    glyphs[glyphIndex].GlyphCorners[0].X = offset;
                                    glyphIndex += 1;
                                }

                                // Numbers before this string are already carried in offset, so
                                // only those after it remain pending.
                                pendingAdjustment = 0.0d;
                                glyphsList.AddRange(glyphs);
                            }
                            else
                            {
                                PdfCosNumber adjustment = textArray[index] as PdfCosNumber;
                                if (adjustment != null)
                                {
                                    offset += adjustment.Value;
                                    pendingAdjustment += adjustment.Value;
                                }
                            }
                        }

                        // The transformed font size is FontSize scaled by the Y component that CTM
                        // times Tm gives for a unit width, which is the size as it appears on the
                        // page.
                        PdfMatrix matrix = new PdfMatrix(textState.CTM);
                        matrix.Multiply(textState.Tm);
                        PdfPoint scale = matrix.GetTransformedLineWidth();
                        PdfTextFragment fragment = new PdfTextFragment();
                        fragment.FontSize = textState.FontSize;
                        fragment.TransformedFontSize = textState.FontSize * scale.Y;
                        fragment.PostScriptFontName = textState.GetFontName();
                        fragment.FontDictionary = textState.FontDictionary;
                        fragment.Glyphs = new PdfTextGlyphCollection(glyphsList);
                        fragments.Add(fragment);
                        // OnFragmentExtracted runs before layout, so a subclass sees the state
                        // before the line matrix advances.
                        OnFragmentExtracted(fragment, textState);
                        // Without cached metrics the fragment keeps its raw glyphs, has no text
                        // and does not advance the line matrix; only a trailing adjustment below
                        // still moves it.
                        if (textContext.FontMetrics.ContainsKey(textState.FontDictionary))
                        {
                            PdfFontMetrics fontMetrics = textContext.FontMetrics[textState.FontDictionary];
                            LayoutFragment(fragment, textState, fontMetrics, textContext.TextExtractionOptions);
                        }

                        // A trailing adjustment has no glyph to carry it, so it is applied to the
                        // line matrix directly, scaled by size/1000 and the horizontal scaling.
                        if (pendingAdjustment != 0.0d)
                        {
                            // With pendingAdjustment 50, size 10 and HorizontalScaling 1, the line
                            // matrix moves by -0.5 along x.
                            textState.Tlm.Translate(-pendingAdjustment * textState.FontSize / 1000.0 * textState.HorizontalScaling, 0.0);
                        }
                    }
                }
            }

            lastOperator = op;
        }

        /// <summary>
        /// Used by Tj, ' and "; it builds one fragment in the same way as TJ, but with no
        /// adjustments. No fragment is made unless the current font has a decoder in the context.
        /// </summary>
        protected internal virtual void HandleShowText(PdfGraphicsState state, TextExtractionContext textContext,
            PdfCosString text, PdfContentStreamOperatorType operatorType)
        {
            byte[] data = text.BinaryValue;
            if (state.FontDictionary != null)
            {
                if (textContext.FontDecoders.ContainsKey(state.FontDictionary))
                {
                    System.Collections.Generic.List<PdfTextGlyph> glyphs =
                        textContext.FontDecoders[state.FontDictionary].GetChars(data);
                    PdfMatrix matrix = new PdfMatrix(state.CTM);
                    matrix.Multiply(state.Tm);
                    PdfPoint scale = matrix.GetTransformedLineWidth();
                    PdfTextFragment fragment = new PdfTextFragment();
                    fragment.FontSize = state.FontSize;
                    fragment.TransformedFontSize = state.FontSize * scale.Y;
                    fragment.PostScriptFontName = state.GetFontName();
                    fragment.FontDictionary = state.FontDictionary;
                    fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                    fragments.Add(fragment);
                    OnFragmentExtracted(fragment, state);
                    if (textContext.FontMetrics.ContainsKey(state.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = textContext.FontMetrics[state.FontDictionary];
                        LayoutFragment(fragment, state, fontMetrics, textContext.TextExtractionOptions);
                    }
                }
            }
        }

        /// <summary>
        /// This method is invoked for each extracted text fragment.
        /// </summary>
        /// <param name="fragment">The text fragment.</param>
        /// <param name="state">The graphic state.</param>
        protected virtual void OnFragmentExtracted(PdfTextFragment fragment, PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Places each glyph of a fragment on the page, advances the line matrix past the fragment,
        /// optionally drops glyphs outside the extraction rectangle, and sets the fragment text
        /// with spaces added at wide gaps. Positions are kept in glyph-space thousandths and
        /// multiplied by scale, which is FontSize / 1000. The widths array holds one pair per
        /// glyph: start position and advance width.
        /// </summary>
        protected void LayoutFragment(PdfTextFragment fragment, PdfGraphicsState state,
            PdfFontMetrics fontMetrics, PdfTextExtractionOptions options)
        {
            PdfTextGlyphCollection glyphs = fragment.Glyphs;
            // A zero space width, or text drawn with neither fill nor stroke, falls back to 128 so
            // that the fragment still has a usable space width.
            double spaceGlyphWidth = fontMetrics.GetCharWidth(32);
            if (spaceGlyphWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
            {
                spaceGlyphWidth = 128;
            }

            fragment.SetScaledFontSize(fragment.TransformedFontSize, spaceGlyphWidth);
            double position = 0.0d;
            double width = 0.0d;
            // Ascent falls back to 750 when the metrics give 1 or less.
            double ascent = fontMetrics.Ascent > 1 ? fontMetrics.Ascent : 750;
            // The typographic box reaches down to the descent; without a negative descent, or with
            // one deeper than the ascent, 15% of the ascent below the baseline is used.
            double descent = fontMetrics.Descent < 0 && fontMetrics.Descent >= -ascent ? fontMetrics.Descent : -0.15 * ascent;
            double scale = state.FontSize / 1000.0d;
            double[] widths = new double[glyphs.Count * 2];
            // Boxes are built in text space and then mapped to the page by CTM times the line
            // matrix, shifted up by TextRise.
            PdfMatrix matrix = new PdfMatrix(state.CTM);
            matrix.Multiply(state.Tlm);
            matrix.Translate(0.0d, state.TextRise);
            PdfPoint[] corners = null;
            PdfPoint[] typographicCorners = null;
            int index = 0;
            while (index < glyphs.Count)
            {
                corners = glyphs[index].GlyphCorners;
                typographicCorners = glyphs[index].TypographicGlyphCorners;
                width = fontMetrics.GetCharWidth(glyphs[index].FontIndex);
                // Word spacing is added only to code 32 when it decodes to a space, converted to
                // thousandths. For example, Tw 2 at size 10 adds 200.
                if (glyphs[index].FontIndex == 32)
                {
                    if (glyphs[index].Text == " ")
                    {
                        width += state.WordSpacing * 1000.0 / state.FontSize;
                    }
                }

                // The stored start subtracts the glyph's TJ offset, which LayoutFragment reads
                // from corner 0 before overwriting it below.
                widths[2 * index] = position - corners[0].X;
                widths[2 * index + 1] = width;
                // With size 10, HorizontalScaling 1, widths 500 and 600 and no spacing, the first
                // glyph spans x 0 to 5 and the second spans 5 to 11.
                corners[0].X =
                    (position - corners[0].X) * scale * state.HorizontalScaling;
                // The ink box runs from the baseline up to the ascent; the typographic box runs
                // from the descent up to the ascent.
                corners[0].Y = 0.0d;
                corners[1].X = corners[0].X + width * scale * state.HorizontalScaling;
                corners[1].Y = 0.0d;
                corners[2].X = corners[1].X;
                corners[2].Y = ascent * scale;
                corners[3].X = corners[0].X;
                corners[3].Y = ascent * scale;
                typographicCorners[0].X = corners[0].X;
                typographicCorners[0].Y = descent * scale;
                typographicCorners[1].X = corners[1].X;
                typographicCorners[1].Y = descent * scale;
                typographicCorners[2].X = corners[1].X;
                typographicCorners[2].Y = ascent * scale;
                typographicCorners[3].X = corners[0].X;
                typographicCorners[3].Y = ascent * scale;
                // Character spacing is converted to thousandths: Tc 1 at size 10 adds 100 after
                // every glyph.
                position = position + width + state.CharacterSpacing * 1000.0 / state.FontSize;
                matrix.TransformPoints(corners);
                matrix.TransformPoints(typographicCorners);
                index += 1;
            }

            double advance = 0.0d;
            if (glyphs.Count > 0)
            {
                // The advance is the start of the last glyph plus its width, so trailing character
                // spacing is not included. In the example above it is 500 + 600 = 1100, which
                // gives 11 units.
                advance = widths[widths.Length - 2] + widths[widths.Length - 1];
            }

            // The line matrix moves by the end of the last glyph, start plus width, times
            // size/1000 and the horizontal scaling, before filtering, so text outside the
            // rectangle still advances the pen.
            state.Tlm.Translate(advance * scale * state.HorizontalScaling, 0.0d);
            // Filtering keeps glyphs and width pairs aligned index for index, which the space
            // insertion below relies on.
            if (options != null)
            {
                if (options.StandardExtractionBounds != null)
                {
                    widths = FilterGlyphs(glyphs, options.StandardExtractionBounds, options.IncludePartialMatches, widths);
                }
            }

            System.Text.StringBuilder text = new System.Text.StringBuilder();
            System.Collections.Generic.List<int> spacePositions = new System.Collections.Generic.List<int>();
            int i;
            for (i = 0; i < widths.Length; i += 2)
            {
                // A gap of more than 170 thousandths between the end of one glyph and the start of
                // the next adds a space, unless either glyph is already a space. A glyph at 0 with
                // width 500 followed by one starting at 700 leaves a gap of 200, so a space is
                // added. After filtering, gaps across removed glyphs count as well.
                if (i != 0 && widths[i] - (widths[i - 2] + widths[i - 1]) > 170)
                {
                    if (glyphs[i / 2].Text != " ")
                    {
                        if (glyphs[(i - 2) / 2].Text != " ")
                        {
                            text.Append(" ");
                            spacePositions.Add(i / 2);
                        }
                    }
                }

                text.Append(glyphs[i / 2].Text);
            }

            // Each insertion shifts the later glyphs right by one, so the j-th position is offset
            // by j. Positions 2 and 5 become inserts at 2 and at 6.
            int j = 0;
            while (j < spacePositions.Count)
            {
                InsertSpaceGlyph(glyphs, spacePositions[j] + j);
                j += 1;
            }

            fragment.Text = text.ToString();
        }

        /// <summary>
        /// Builds a synthetic space glyph whose boxes fill the gap between the previous glyph's
        /// right edge and the next glyph's left edge, then inserts it at that position. Callers
        /// pass positions of 1 or more.
        /// </summary>
        private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int position)
        {
            PdfTextGlyph space = new PdfTextGlyph();
            space.Text = " ";
            space.FontIndex = 0;
            space.WidthIndex = 1;
            space.GlyphCorners = new[]
            {
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint(),
                new PdfPoint()
            };
            if (position == 0)
            {
                space.GlyphCorners[0].X = 0;
                space.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
                space.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = 0;
                space.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
                space.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                // Previous glyph corners 1 and 2 form the space's left side; the next glyph's
                // corners 0 and 3 form its right side.
                space.GlyphCorners[0].X = glyphs[position - 1].GlyphCorners[1].X;
                space.GlyphCorners[0].Y = glyphs[position - 1].GlyphCorners[1].Y;
                space.GlyphCorners[1].X = glyphs[position].GlyphCorners[0].X;
                space.GlyphCorners[1].Y = glyphs[position].GlyphCorners[0].Y;
                space.GlyphCorners[2].X = glyphs[position].GlyphCorners[3].X;
                space.GlyphCorners[2].Y = glyphs[position].GlyphCorners[3].Y;
                space.GlyphCorners[3].X = glyphs[position - 1].GlyphCorners[2].X;
                space.GlyphCorners[3].Y = glyphs[position - 1].GlyphCorners[2].Y;
                space.TypographicGlyphCorners[0].X = glyphs[position - 1].TypographicGlyphCorners[1].X;
                space.TypographicGlyphCorners[0].Y = glyphs[position - 1].TypographicGlyphCorners[1].Y;
                space.TypographicGlyphCorners[1].X = glyphs[position].TypographicGlyphCorners[0].X;
                space.TypographicGlyphCorners[1].Y = glyphs[position].TypographicGlyphCorners[0].Y;
                space.TypographicGlyphCorners[2].X = glyphs[position].TypographicGlyphCorners[3].X;
                space.TypographicGlyphCorners[2].Y = glyphs[position].TypographicGlyphCorners[3].Y;
                space.TypographicGlyphCorners[3].X = glyphs[position - 1].TypographicGlyphCorners[2].X;
                space.TypographicGlyphCorners[3].Y = glyphs[position - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.InsertGlyph(position, space);
        }

        /// <summary>
        /// This method eliminates glyphs not inside filter and returns the widths of the remaining glyphs,
        /// with positions made relative to the first remaining glyph.
        /// </summary>
        /// <param name="glyphs">the glyph collection</param>
        /// <param name="filter">the filter used for text extraction</param>
        /// <param name="includePartialMatches">True to accept partial matches, false otherwise</param>
        /// <param name="widths">the glyph widths</param>
        /// <returns>the widths of the glyphs that were kept</returns>
        private double[] FilterGlyphs(PdfTextGlyphCollection glyphs, PdfStandardRectangle filter,
            bool includePartialMatches, double[] widths)
        {
            // Drops glyphs whose box is outside the rectangle and returns the width pairs of the
            // kept glyphs in their original order. An empty result stays empty.
            int count = 0;
            System.Collections.Generic.List<double> tmp = new System.Collections.Generic.List<double>(widths.Length);
            int i;
            // Iterating from the end lets RemoveGlyphAt work without shifting indices that are not
            // yet visited, and inserting at the front keeps the pairs in order.
            for (i = glyphs.Count - 1; i >= 0; i -= 1)
            {
                count = 0;
                int j = 0;
                while (j < glyphs[i].GlyphCorners.Length)
                {
                    // In partial mode the first corner inside is enough, so the loop stops there.
                    // Otherwise all four corners must be inside.
                    if (filter.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
                    {
                        count += 1;
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }

                    j += 1;
                }

                if (count == 4 || count > 0 & includePartialMatches)
                {
                    tmp.Insert(0, widths[2 * i]);
                    tmp.Insert(1, widths[2 * i + 1]);
                }
                else
                {
                    glyphs.RemoveGlyphAt(i);
                }
            }

            widths = tmp.ToArray();
            // Starts are made relative to the first kept glyph: kept starts 1000 and 1500 become 0
            // and 500. Widths are unchanged, so the gap test in LayoutFragment gives the same
            // results.
            if (widths.Length != 0)
            {
                double first = widths[0];
                i = 0;
                for (; i < widths.Length; i += 2)
                {
                    widths[i] -= first;
                }
            }

            return widths;
        }
    }
}
