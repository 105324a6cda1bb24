#if !SILVERLIGHT && !UNIVERSAL

using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
	internal class XmlFileDesigner : PdfContentParser
	{
        #region Protected fields.

        protected List<PdfTextFragment> valuesLength;
        protected List<string> windowCache;

        #endregion

        #region Private fields.

        private string actualText;
        private PdfContentStreamOperatorType lastOperator = PdfContentStreamOperatorType.Stroke;
        private int markedContentId = -1;
        private int markedContentDepth;

        #endregion

        #region Public constructors.

        public XmlFileDesigner(byte[] content)
            : base(null, content)
		{
            this.valuesLength = new List<PdfTextFragment>();
            this.windowCache = new List<string>();

		}

		#endregion

        #region Internal constructors.

        internal XmlFileDesigner(PdfContentStreamContainer container, PdfGraphicsState state, int markedContentIdentifier, byte[] buffer)
            : base(container, state, buffer)
        {
            this.valuesLength = new List<PdfTextFragment>();
            this.windowCache = new List<string>();

            this.markedContentId = markedContentIdentifier;
        }

        #endregion

        #region Internal properties.

        /// <summary>
        /// Gets a collection of PdfTextFragment items representing extracted text.
        /// </summary>
        internal List<PdfTextFragment> HidePage
        {
            get { return this.valuesLength; }
        }

        internal List<string> ExitActivity
        {
            get { return this.windowCache; }   
        }

        #endregion

        #region Internal methods.

		internal void DetachProject(int markedContentIdentifier)
        {
            this.markedContentId = markedContentIdentifier;
        }

        internal void ReplaceComponent(PdfContentStreamContainer container)
		{
            this.contentStreamContainer = container;
		}

        #endregion

        #region Public methods.

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
            if (!this.IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            }

            PackageDesigner context = this.context as PackageDesigner;
            PdfGraphicsState currState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState state = new PdfGraphicsState();
                state.UpdateFromGraphicsState(currState);
                this.graphicsState.Push(state);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState state = this.graphicsState.Pop();
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                this.HandleInlineImage(new PdfContentStreamContainer(context.OrderComponent as PdfCosDictionaryContainer), null, false, null);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                context = this.context as PackageDesigner;
                PdfCosDictionary xobjectForms = context.OrderComponent;

                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosStream formStream = PdfContentStreamContainer.ReduceTextFile(xobjectForms, PdfNames.XObject, name) as PdfCosStream;

                if (formStream != null)
                {
                    if (formStream.EnableComponent(ConditionToken.NavigateActivity(1103), "") == ConditionToken.NavigateActivity(14486))
                    {
                        PdfCosArray matrix = formStream[PdfNames.Matrix] as PdfCosArray;

                        if (matrix != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrix.ReplaceBuilder());
                            currState = PdfGraphicsState.Create(currState);
                            currState.CTM.Multiply(m);
                        }

                        PathScope glyphItem = new PathScope(new PdfFormXObject(formStream), currState, this.markedContentId, this.workBuffer);
                        formStream[PdfNames.Parent] = xobjectForms;
                        context.OrderComponent = formStream;
                        glyphItem.Context = context;
                        glyphItem.ParseContent(formStream.DecodedStream, true, true);
                        formStream[PdfNames.Parent] = null;
                        context.OrderComponent = xobjectForms;

                        if (context.DeleteOptions.EnableExtendedInformation)
                        {
                            for (int d = 0; d < glyphItem.HidePage.Count; d++)
                            {
                                this.valuesLength.Add(glyphItem.HidePage[d]);
                            }
                        }
                        else
                        {
                            this.windowCache.AddRange(glyphItem.ExitActivity);
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                context = this.context as PackageDesigner;
                currState.FontSize = doubleOperands[1];
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                currState.FontDictionaryID = fontName != null ? fontName.Value : "";
                currState.FontDictionary = PdfContentStreamContainer.ReduceTextFile(context.OrderComponent, PdfNames.Font, fontName) as PdfCosDictionary;

                // Font may not exists or fall back font should be used.
                if (currState.FontDictionary == null)
                {
                    currState.FontDictionary = new PdfCosDictionaryContainer();
                    currState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    currState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    currState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    currState.FontDictionary[PdfNames.BaseFont] = new PdfCosName(ConditionToken.NavigateActivity(25033));
                }

                if (!context.CheckActivity.ContainsKey(currState.FontDictionary))
                {
                    context.CheckActivity[currState.FontDictionary] = new ViewStream(currState.FontDictionary, context.RegisterPage);
                }

                if (context.DeleteOptions.EnableExtendedInformation)
                {
                    if (!context.EditComponent.ContainsKey(currState.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.FindMenuItem(currState.FontDictionary, context.CheckActivity[currState.FontDictionary].NavigateActivity);

                        if (fontMetrics != null)
                        {
                            context.EditComponent[currState.FontDictionary] = fontMetrics;
                        }
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                this.InsertMemory(currState, this.context as PackageDesigner, pdfString, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                this.HandleMoveStartNextTextLine(currState);
                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                this.InsertMemory(currState, this.context as PackageDesigner, pdfString, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                currState.WordSpacing = doubleOperands[0];
                currState.CharacterSpacing = doubleOperands[1];
                this.HandleMoveStartNextTextLine(currState);
                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                this.InsertMemory(currState, this.context as PackageDesigner, pdfString, op, this.markedContentId);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                PdfCosArray pdfStringArray = objectOperands[0] as PdfCosArray;
                context = this.context as PackageDesigner;

                if (currState.FontDictionary != null)
                {
                    if (context.CheckActivity.ContainsKey(currState.FontDictionary))
                    {
                        ViewStream fontinfo = context.CheckActivity[currState.FontDictionary];

                        if (context.DeleteOptions.EnableExtendedInformation)
                        {
                            List<PdfTextGlyph> actualGlyphs = new List<PdfTextGlyph>();
                            double startPoint = 0;
                            double totalWidth = 0;

                            for (int arrayItemIndex = 0; arrayItemIndex < pdfStringArray.Length; arrayItemIndex++)
                            {
                                PdfCosString pdfStringArrayItem = pdfStringArray[arrayItemIndex] as PdfCosString;
                                if (pdfStringArrayItem != null)
                                {
                                    List<PdfTextGlyph> glyphs = fontinfo.AttachFile(pdfStringArrayItem.BinaryValue);
                                    for (int i = 0; i < glyphs.Count; i++)
                                    {
                                        glyphs[i].GlyphCorners[0].X = startPoint;
                                    }
                                    totalWidth = 0;
                                    actualGlyphs.AddRange(glyphs);
                                }
                                else
                                {
                                    PdfCosNumber number = pdfStringArray[arrayItemIndex] as PdfCosNumber;

                                    if (number != null)
                                    {
                                        startPoint += number.Value;
                                        totalWidth += number.Value;
                                    }
                                }
                            }

                            PdfMatrix matrix = new PdfMatrix(currState.CTM);
                            matrix.Multiply(currState.Tm);
                            PdfPoint rs = matrix.GetScaleFactor();

                            PdfTextFragment se = new PdfTextFragment(this.contentStreamContainer);
                            se.FontSize = currState.FontSize;
                            se.PostScriptFontName = currState.DisposeNode();
                            se.OrderComponent = currState.FontDictionary;
                            se.Glyphs = new PdfTextGlyphCollection(actualGlyphs);
                            se.MarkedContentIdentifier = this.markedContentId;

                            this.valuesLength.Add(se);

                            this.RegisterDrive(se, currState);

                            if (context.EditComponent.ContainsKey(currState.FontDictionary))
                            {
                                PdfFontMetrics fm = context.EditComponent[currState.FontDictionary];
                                double spaceWidth = fm.SpaceWidth;
                                if (spaceWidth == 0 || currState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                                {
                                    spaceWidth = 128;
                                }
                                se.UpdateMenuItem(currState.FontSize * rs.Y, spaceWidth);
                                this.EditPane(se, currState, fm, spaceWidth, context.DeleteOptions);
                            }

                            if (totalWidth != 0)
                            {
                                currState.Tlm.Translate(-totalWidth * currState.FontSize / 1000, 0.0);
                            }

                            if (context.DeleteOptions.UseActualTextIfAvailable && actualText != null)
                            {
                                se.Text = actualText;

                                if (se.Glyphs.Count == 1)
                                {
                                    se.Glyphs[0].Text = actualText;
                                }

                                actualText = null;
                            }

                        }
                        else
                        {
                            if (context.DeleteOptions.UseActualTextIfAvailable && actualText != null)
                            {
                                this.windowCache.Add(actualText);
                                actualText = null;
                            }
                            else
                            {
                                StringBuilder sb = new StringBuilder();

                                for (int i = 0; i < pdfStringArray.Length; i++)
                                {
                                    PdfCosString item = pdfStringArray[i] as PdfCosString;

                                    if (item != null)
                                    {
                                        string s = fontinfo.ReduceNetwork(item.BinaryValue);
                                        sb.Append(s);
                                    }
                                }
                                this.windowCache.Add(sb.ToString());
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                bool? actualTextInProperties = null;

                if (objectOperands.Count > 0)
                {
                    PdfCosName type = objectOperands[0] as PdfCosName;

                    if (type != null)
                    {
                        if (type.Value == ConditionToken.NavigateActivity(81505))
                        {
                            actualTextInProperties = false;
                        }
                    }
                }

                if (objectOperands.Count > 1)
                {
                    PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

                    if (properties != null)
                    {
                        int id = properties.RegisterMemory(PdfNames.MCID, -1);

                        if (id != -1 && this.markedContentId == -1)
                        {
                            this.markedContentId = id;
                        }

                        if (actualTextInProperties == false)
                        {
                            this.actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
                        }
                    }
                }

                if (this.markedContentId != -1)
                {
                    this.markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Some PDF internal artifacts (background images for example) may had no MCID,
                // but still may contain marked content with MCID from content streams inside XForms.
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

                if (this.markedContentDepth == 0)
                {
                    this.markedContentId = -1;
                }
            }
            else if (context.DeleteOptions.EnableExtendedInformation)
            {
                // Graphics state operations.
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    this.HandleConcatenateMatrix(currState, doubleOperands);
                }

                // Text state operations.
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    this.HandleBeginText(currState);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    this.HandleSetTextMatrix(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    this.HandleMoveTextPosition(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    this.HandleMoveTextPositionSetLeading(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    this.HandleMoveStartNextTextLine(currState);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    this.HandleSetCharacterSpacing(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    this.HandleSetWordSpacing(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    this.HandleSetTextHorizontalScaling(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    this.HandleSetTextLeading(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    this.HandleSetTextRendering(currState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    this.HandleSetTextRise(currState, doubleOperands);
                }    
        }

            this.lastOperator = op;
        }

        #endregion

        #region Protected and internal methods.

		protected internal virtual void InsertMemory(PdfGraphicsState state, PackageDesigner designer, PdfCosString text, PdfContentStreamOperatorType op, int markedContentIdentifier)
		{
            byte[] characters = text.BinaryValue;

            if (state.FontDictionary != null)
            {
                if (designer.CheckActivity.ContainsKey(state.FontDictionary))
                {
                    ViewStream fontinfo = designer.CheckActivity[state.FontDictionary];

                    if (designer.DeleteOptions.EnableExtendedInformation)
                    {
                        List<PdfTextGlyph> actualGlyphs = fontinfo.AttachFile(characters);

                        PdfMatrix matrix = new PdfMatrix(state.CTM);
                        matrix.Multiply(state.Tm);
                        PdfPoint rs = matrix.GetScaleFactor();

                        PdfTextFragment se = new PdfTextFragment(this.contentStreamContainer);
                        se.FontSize = state.FontSize;
                        se.PostScriptFontName = state.DisposeNode();
                        se.OrderComponent = state.FontDictionary;
                        se.Glyphs = new PdfTextGlyphCollection(actualGlyphs);
                        se.MarkedContentIdentifier = markedContentIdentifier;

                        this.valuesLength.Add(se);

                        this.RegisterDrive(se, state);

                        if (designer.EditComponent.ContainsKey(state.FontDictionary))
                        {
                            PdfFontMetrics fm = designer.EditComponent[state.FontDictionary];
                            double spaceWidth = fm.SpaceWidth;
                            if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                spaceWidth = 128;
                            }
                            se.UpdateMenuItem(state.FontSize * rs.Y, spaceWidth);
                            this.EditPane(se, state, fm, spaceWidth, designer.DeleteOptions);
                        }

                        if (designer.DeleteOptions.UseActualTextIfAvailable && this.actualText != null)
                        {
                            se.Text = actualText;

                            if (se.Glyphs.Count == 1)
                            {
                                se.Glyphs[0].Text = actualText;
                            }

                            this.actualText = null;
                        }
                    }
                    else
                    {
                        if (designer.DeleteOptions.UseActualTextIfAvailable && this.actualText != null)
                        {
                            this.windowCache.Add(actualText);
                            this.actualText = null;
                        }
                        else
                        {
                            string s = fontinfo.ReduceNetwork(characters);
                            this.windowCache.Add(s);
                        }
                    }
                }
            }
		}

        protected virtual void RegisterDrive(PdfTextFragment fragment, PdfGraphicsState state)
        {
        }

        protected void EditPane(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics fontMetrics, double spaceWidth, PdfTextExtractionContext options)
        {
            fragment.FontMetrics = fontMetrics;
            PdfTextGlyphCollection glyphs = fragment.Glyphs;

            double offsetX = 0;
            double offsetY = 0;
            double lastGlyphWidth = 0;

            // The font typographic ascender value.
            double typographicAscent = fontMetrics.Ascent > 1 ? fontMetrics.Ascent : 750;
            if (fontMetrics.CapHeight > 0)
            {
                if (typographicAscent < fontMetrics.CapHeight)
                {
                    typographicAscent = fontMetrics.CapHeight;
                }

                if (typographicAscent > 2 * fontMetrics.CapHeight)
                {
                    typographicAscent = fontMetrics.CapHeight * 1.2;
                }
            }

            // The font typographic descender value.
            double typographicDescent = fontMetrics.Descent < 0 ? fontMetrics.Descent : -0.15 * typographicAscent;
            if (typographicDescent < -typographicAscent)
            {
                typographicDescent = -0.15 * typographicAscent;
            }

            // Font size converted from per 1000 text space units to text space size.
            double fontSize = state.FontSize / 1000;

            // Array of glyphs widths for layout analysis.
            double[] glyphSizes = new double[2 * glyphs.Count];

            // Cloned CTM and Tlm matrices.
            PdfMatrix matrix = new PdfMatrix(state.CTM);
            matrix.Multiply(state.Tlm);
            matrix.Translate(0, state.TextRise);

            bool vertical = fontMetrics.CheckActivity;
            fragment.CheckActivity = vertical;

            double cachedX = 0;
            
            // The Tc * 1000 / Tfs
            double charSpaceNormalizedValue = state.FontSize != 0 ? (state.CharacterSpacing * 1000) / state.FontSize : 0;

            // Calculate glyphs locations.
            for (int i = 0; i < glyphs.Count; i++)
            {
                PdfPoint[] gc = glyphs[i].GlyphCorners;
                PdfPoint[] tc = glyphs[i].TypographicGlyphCorners;

                if (!vertical)
                {
                    // Text is horizontal, in Latin script from left to right.

                    lastGlyphWidth = fontMetrics.EditComponent(glyphs[i].LoadRegistry); // Default width in 1000th of a text space unit.

                    if (glyphs[i].LoadRegistry == (char)32)
                    {
                        if (glyphs[i].Text == ConditionToken.NavigateActivity(17989))
                        {
                            lastGlyphWidth += (state.WordSpacing * 1000) / state.FontSize;
                        }
                    }

                    glyphSizes[2 * i] = offsetX - gc[0].X;
                    glyphSizes[2 * i + 1] = lastGlyphWidth;

                    gc[0].X = (offsetX - gc[0].X) * fontSize * state.HorizontalScaling;
                    gc[0].Y = 0;

                    gc[1].X = gc[0].X + lastGlyphWidth * fontSize * state.HorizontalScaling;
                    gc[1].Y = 0;

                    gc[2].X = gc[1].X;
                    gc[2].Y = typographicAscent * fontSize;

                    gc[3].X = gc[0].X;
                    gc[3].Y = typographicAscent * fontSize;

                    tc[0].X = gc[0].X;
                    tc[0].Y = typographicDescent * fontSize;

                    tc[1].X = gc[1].X;
                    tc[1].Y = typographicDescent * fontSize;

                    tc[2].X = tc[1].X;
                    tc[2].Y = typographicAscent * fontSize;

                    tc[3].X = tc[0].X;
                    tc[3].Y = typographicAscent * fontSize;

                    offsetX += lastGlyphWidth + charSpaceNormalizedValue;
                }
                else
                {
                    // Text is vertical.
                    double[] verticalWidths = fontMetrics.RegisterPage(glyphs[i].LoadRegistry);

                    lastGlyphWidth = verticalWidths[1] * 2; // Graphics for vertical text can be calculated from center of em square.

                    glyphSizes[2 * i] = 0;
                    glyphSizes[2 * i + 1] = lastGlyphWidth;

                    cachedX = gc[0].X;

                    gc[0].X = -verticalWidths[1] * fontSize * state.HorizontalScaling; // Move to left of the em square by half em width.
                    gc[0].Y = (-verticalWidths[2] + offsetY - cachedX) * fontSize; // Move to by half ascent of glyph.

                    gc[1].X = gc[0].X + lastGlyphWidth * fontSize * state.HorizontalScaling;
                    gc[1].Y = gc[0].Y;

                    gc[2].X = gc[1].X;
                    gc[2].Y = gc[1].Y + verticalWidths[2] * fontSize;

                    gc[3].X = gc[0].X;
                    gc[3].Y = gc[0].Y + verticalWidths[2] * fontSize;

                    tc[0].X = gc[0].X;
                    tc[0].Y = gc[0].Y + (verticalWidths[0] + verticalWidths[2]) * fontSize;
                    
                    tc[1].X = gc[1].X;
                    tc[1].Y = gc[0].Y + (verticalWidths[0] + verticalWidths[2]) * fontSize;
                    
                    tc[2].X = tc[1].X;
                    tc[2].Y = gc[2].Y;
                    
                    tc[3].X = tc[0].X;
                    tc[3].Y = gc[3].Y;

                    double offsetWidth = verticalWidths[0];
                    if (offsetWidth == 0)
                    {
                        offsetWidth = -verticalWidths[2];
                    }

                    offsetY += offsetWidth + charSpaceNormalizedValue;
                }

                matrix.TransformPoints(gc);
                matrix.TransformPoints(tc);
            }

            double lastGlyphOffset = 0;

            if (glyphs.Count > 0)
            {
                lastGlyphOffset = glyphSizes[glyphSizes.Length - 2] + glyphSizes[glyphSizes.Length - 1];
            }

            state.Tlm.Translate((lastGlyphOffset * fontSize * state.HorizontalScaling), 0.0);

            if (options != null)
            {
                if (options.AllocateRegistry != null)
                {
                    glyphSizes = this.FilterGlyphsInArea(glyphs, options.AllocateRegistry, options.IncludePartialMatches, glyphSizes);
                }
            }

            StringBuilder text = new StringBuilder();
            List<int> whitespaceIndex = new List<int>();

            for (int i = 0; i < glyphSizes.Length; i += 2)
            {
                if (i != 0 && glyphSizes[i] - (glyphSizes[i - 2] + glyphSizes[i - 1]) >= spaceWidth)
                {
                    if (!(glyphs[i / 2].Text == ConditionToken.NavigateActivity(17989)) && !(glyphs[(i - 2) / 2].Text == ConditionToken.NavigateActivity(17989)))
                    {
                        text.Append(ConditionToken.NavigateActivity(17989));
                        whitespaceIndex.Add(i / 2);
                    }
                }

                text.Append(glyphs[i / 2].Text);
            }

            for (int i = 0; i < whitespaceIndex.Count; i++)
            {
                this.InsertWhitespaceGlyph(glyphs, whitespaceIndex[i] + i);
            }

            fragment.Text = text.ToString();
        }

        private void InsertWhitespaceGlyph(PdfTextGlyphCollection glyphs, int index)
        {
            // Add white space manually the the space was not found in text.

            PdfTextGlyph book = new PdfTextGlyph();
            book.AddOutline = true;
            book.Text = ConditionToken.NavigateActivity(17989);
            book.LoadRegistry = 0;
            book.ReduceMemory = 1;

            book.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

            if (index == 0) // If white space at the start of the line.
            {
                book.GlyphCorners[0].X = 0;
                book.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;

                book.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
                book.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;

                book.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
                book.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;

                book.GlyphCorners[3].X = 0;
                book.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

                book.TypographicGlyphCorners[0].X = 0;
                book.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;

                book.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
                book.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;

                book.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
                book.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;

                book.TypographicGlyphCorners[3].X = 0;
                book.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
            }
            else
            {
                book.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
                book.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;

                book.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
                book.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;

                book.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
                book.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;

                book.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
                book.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

                book.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
                book.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;

                book.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
                book.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;

                book.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
                book.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;

                book.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
                book.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
            }

            glyphs.ListClient(index, book);
        }

        private double[] FilterGlyphsInArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] glyphSizes)
        {
            int partIndex = 0;

            List<double> dereference = new List<double>(glyphSizes.Length);
            
            for (int i = glyphs.Count - 1; i >= 0; i--)
            {
                partIndex = 0;

                for (int c = 0; c < glyphs[i].GlyphCorners.Length; c++)
                {
                    if (area.IsPointInRectangle(glyphs[i].GlyphCorners[c]))
                    {
                        partIndex++;

                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }

                if (partIndex == 4 || (partIndex > 0 & includePartialMatches))
                {
                    dereference.Insert(0, glyphSizes[2 * i]);
                    dereference.Insert(1, glyphSizes[2 * i + 1]);
                }
                else
                {
                    glyphs.NavigateActivity(i);
                }
            }

            glyphSizes = dereference.ToArray();

            if (glyphSizes.Length != 0)
            {
                double d = glyphSizes[0];

                for (int i = 0; i < glyphSizes.Length; i += 2)
                {
                    glyphSizes[i] = glyphSizes[i] - d;
                }
            }
            return glyphSizes;
        }

        #endregion
	}
}

#endif
