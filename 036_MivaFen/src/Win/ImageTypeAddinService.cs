/*
 * Extracts positioned text from PDF content streams as a list of PdfTextFragment objects, exposed
 * through ProcessPath. The parser base calls HandleOperator for each operator, and that method
 * keeps a stack of graphics states, passes colour, line and text parameters to base handlers, and
 * skips over inline image data. Form XObjects are parsed by a child instance that shares the
 * activeForms list and the context object, and its fragments are appended afterwards. Text-showing
 * operators decode bytes into glyphs using per-font objects cached in the context. AllocateAddin
 * and ShowText2 then build fragments, UncheckCondition assigns a brush and pen, and PrintClient
 * lays out glyph boxes and rebuilds the text.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Win
{
    #region RenderingClasses

    /// <summary>
    /// Text 
    /// </summary>
    internal class ImageTypeAddinService : PdfContentParser
    {
        #region Fields

        /// <summary>
        /// Collected fragments in the order their operators were handled; child form fragments land
        /// after anything gathered before the Do operator.
        /// </summary>
        private List<PdfTextFragment> handler;

        /// <summary>
        /// Form streams currently being parsed on this chain of nested instances. One list object
        /// is handed to every child, so a form that invokes itself directly or through another form
        /// is skipped instead of recursing.
        /// </summary>
        private List<PdfCosStream> activeForms = new List<PdfCosStream>();

        #endregion

        internal ImageTypeAddinService()
        {
            handler = new List<PdfTextFragment>();
        }

        /// <summary>
        /// Starts from a given graphics state, which the form XObject branch uses so a nested form
        /// inherits the caller's CTM, colours and text settings.
        /// </summary>
        internal ImageTypeAddinService(PdfGraphicsState uriHeader)
            : base(uriHeader)
        {
            handler = new List<PdfTextFragment>();
        }

        #region Internal Properties

        /// <summary>
        /// Exposes the live list, not a copy; the parent instance reads a child's list through this
        /// after the child finishes parsing.
        /// </summary>
        internal List<PdfTextFragment> ProcessPath
        {
            get
            {
                return handler;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call reads the current state with Peek, so handlers change the top of the
        /// graphics-state stack in place. Several branches cast context to
        /// PluginOptionsAddinService and use it without a null check, so context must be that type
        /// before parsing starts.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            //convenient variable
            PluginOptionsAddinService keywordsCollection = context as PluginOptionsAddinService;

            //variable to work with, actual state
            PdfGraphicsState localGstate = graphicsState.Peek();

            // Pushes a copy of the top state, so later changes affect only the copy and Restore
            // brings back the earlier values by popping it.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                //make a copy of local state by copy-ctor and push copy to stack
                graphicsState.Push(new PdfGraphicsState(localGstate));

                return;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                //pop from stack back to local variable
                graphicsState.Pop();

                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour-space names are looked up in FormatConfig, which holds the form's
                // dictionary while a form XObject is being parsed.
                HandleSetStrokeColorSpace(localGstate, keywordsCollection.FormatConfig, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(localGstate, keywordsCollection.FormatConfig, objectOperands[0] as PdfCosName);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor ||
                     op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor ||
                    op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Matrix and text-positioning operators mutate localGstate, which is the stack
                // top, so the changes persist until the matching restore.
                HandleConcatenateMatrix(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                HandleBeginText(localGstate);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(localGstate);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
            {
                HandleSetCharacterSpacing(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetWordSpacing)
            {
                HandleSetWordSpacing(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
            {
                HandleSetTextHorizontalScaling(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextLeading)
            {
                HandleSetTextLeading(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRise)
            {
                HandleSetTextRise(localGstate, doubleOperands);
                return;
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Inline images are not extracted. The dictionary is parsed to move the reader
                // past it, and the raw data after it is then consumed byte by byte so the parser
                // resumes after the image.
                PdfCosDictionary inlineImageDictionary = timerCount.EditNetwork(workBuffer, 0L, 0);
                int b1 = timerCount.DisconnectForm.ReadByte();
                // A CR immediately followed by LF is consumed as one line ending, so the scan
                // starts with the LF in b1.
                if (b1 == 0x0D)
                {
                    if (timerCount.DisconnectForm.Peek() == 0x0A)
                    {
                        b1 = timerCount.DisconnectForm.ReadByte();
                    }
                }

                // b2 holds the byte before b1 and starts at zero, so the first byte has no real
                // predecessor.
                int b2 = 0x00;

                // Reading stops at end of stream (-1) if no end marker is found.
                while (b1 != -1)
                {
                    // Byte 0x45 followed by 0x49 (ASCII 'E', 'I') is taken as the end of the image
                    // only when the byte after it passes
                    // ActivatorDictionaryAddinService.EditPlugin. The byte before the 'E' must
                    // also pass that test or be '>' or '~'. Otherwise the pair is treated as image
                    // data and scanning continues.
                    if (b1 == 0x45)
                    {
                        b1 = timerCount.DisconnectForm.ReadByte();
                        if (b1 == 0x49)
                        {
                            if (ActivatorDictionaryAddinService.EditPlugin(timerCount.DisconnectForm.Peek()))
                            {
                                if (ActivatorDictionaryAddinService.EditPlugin(b2))
                                {
                                    break;
                                }
                                else if (b2 == 0x3E) //> symbol
                                {
                                    break;
                                }
                                else if (b2 == 0x7E) //~ symbol
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // After an 'E' is found without a match, b1 already holds the following byte,
                    // so b2 becomes that byte and not the 'E'.
                    b2 = b1;
                    b1 = timerCount.DisconnectForm.ReadByte();
                }


                return;

            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                keywordsCollection = context as PluginOptionsAddinService;

                PdfCosDictionary Resources = keywordsCollection.FormatConfig;
                PdfCosName xFormDictinaryKey = objectOperands[0] as PdfCosName;
                // FindXObjectInResources looks the name up in the current resources; when it
                // yields null the operator is ignored.
                PdfCosStream xFormDictinary = FindXObjectInResources(Resources, xFormDictinaryKey);

                // A form already on activeForms is skipped, which stops a form from parsing itself
                // in a loop.
                if (xFormDictinary != null && !activeForms.Contains(xFormDictinary))
                {
                    // The stream is only parsed when the value OpenDrive returns for the
                    // EditPlugin(775) key equals EditPlugin(1206); other XObjects are ignored.
                    if (xFormDictinary.OpenDrive(VectorSiteAddinService.EditPlugin(775), "") == VectorSiteAddinService.EditPlugin(1206))
                    {
                        PdfCosArray matrixArray = xFormDictinary[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix xFormMatrix;
                        if (matrixArray != null)
                        {
                            // The form's Matrix array is converted with DeleteDevice and
                            // multiplied into the CTM, so coordinates produced inside the form end
                            // up in the caller's space.
                            xFormMatrix = new PdfMatrix(matrixArray.DeleteDevice());
                            localGstate = new PdfGraphicsState(localGstate); //CTM will be modified, but local GraphicsState was no yet pushed to graphicsState stack, therefore we need new instance
                            localGstate.CTM.Multiply(xFormMatrix);
                        }


                        //create new importer, which is initialized with same graphics state
                        ImageTypeAddinService gImporter = new ImageTypeAddinService(localGstate);
                        // The child shares this list, so nested Do operators inside the form see
                        // every form currently open on the chain.
                        gImporter.activeForms = activeForms;
                        // The form is added before parsing and removed in the finally block, so
                        // the list is cleaned up even if parsing throws.
                        activeForms.Add(xFormDictinary);

                        //set xobject dictionary as Parent to XFormDitionary, it is necessary for font modifications
                        xFormDictinary[PdfNames.Parent] = keywordsCollection.FormatConfig;

                        //set it as current working dictionary (for Resources consistence)
                        keywordsCollection.FormatConfig = xFormDictinary;

                        //render xform dictionary
                        gImporter.Context = keywordsCollection;
                        try
                        {
                            gImporter.ParseContent(xFormDictinary.DecodedStream, true, true);
                        }
                        finally
                        {
                            // FormatConfig and Parent are restored only after this block, on
                            // normal completion.
                            activeForms.Remove(xFormDictinary);
                        }

                        //remove parent dictionary reference
                        xFormDictinary[PdfNames.Parent] = null;

                        //revert keywordsCollection.FormatConfig
                        keywordsCollection.FormatConfig = Resources;

                        //add xobject's textPaths into collection
                        for (int i = 0; i < gImporter.ProcessPath.Count; i++)
                        {
                            // Child fragments are appended one by one after the child finishes,
                            // keeping their order.
                            handler.Add(gImporter.ProcessPath[i]);
                        }

                    }
                }


            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {

                keywordsCollection = context as PluginOptionsAddinService;

                // Font size is operand 1 and the font resource name is object operand 0.
                localGstate.FontSize = doubleOperands[1];

                PdfCosName fontDictKey = objectOperands[0] as PdfCosName;
                // The font dictionary found here becomes the key for both per-font caches in the
                // context.
                localGstate.FontDictionary = FindFontInResources(keywordsCollection.FormatConfig, fontDictKey);

                // The glyph decoder for a font is built once per font dictionary and reused by
                // every later text operator in any nested form, since the context is shared.
                if (!keywordsCollection.EditNetwork.ContainsKey(localGstate.FontDictionary))
                {
                    keywordsCollection.EditNetwork[localGstate.FontDictionary] = new ActionFactoryAddinService(localGstate.FontDictionary, keywordsCollection.Unregister);
                }


                // Metrics are cached only when DisableToolbar returns a non-null object. Without
                // them fragments are still produced, but PrintClient never runs, so glyph boxes
                // and Text are left unset.
                if (!keywordsCollection.ChangeIcon.ContainsKey(localGstate.FontDictionary))
                {
                    PdfFontMetrics fm = PdfFontMetrics.DisableToolbar(localGstate.FontDictionary);
                    if (fm != null)
                    {
                        keywordsCollection.ChangeIcon[localGstate.FontDictionary] = fm;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.ShowText)
            {
                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                AllocateAddin(localGstate, context as PluginOptionsAddinService, pdfString);
            }
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // The single-quote style operator moves to the next line before showing the
                // string, using the same path as ShowText.
                HandleMoveStartNextTextLine(localGstate);
                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                AllocateAddin(localGstate, context as PluginOptionsAddinService, pdfString);
            }
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // Operand 0 becomes word spacing and operand 1 character spacing before the line
                // move, so the new spacing applies to this string.
                localGstate.WordSpacing = doubleOperands[0];
                localGstate.CharacterSpacing = doubleOperands[1];
                HandleMoveStartNextTextLine(localGstate);

                PdfCosString pdfString = objectOperands[0] as PdfCosString;
                AllocateAddin(localGstate, context as PluginOptionsAddinService, pdfString);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array mixes strings and numbers. All glyphs go into one fragment, and
                // numbers shift the starting X of the glyphs that follow them.
                PdfCosArray pdfArray = objectOperands[0] as PdfCosArray;

                keywordsCollection = context as PluginOptionsAddinService;

                // Nothing is produced when no decoder was cached for the current font, for example
                // when no font operator ran first.
                if (keywordsCollection.EditNetwork.ContainsKey(localGstate.FontDictionary))
                {
                    List<PdfTextGlyph> completeGlyphsCollection = new List<PdfTextGlyph>();
                    ActionFactoryAddinService ttuStabilizer = keywordsCollection.EditNetwork[localGstate.FontDictionary];
                    // Running sum of the array's numbers. For [(AB) -200 (C)], A and B get X 0 and
                    // C gets X -200; PrintClient later reads these values as offsets.
                    double horizOffset = 0;

                    for (int i = 0; i < pdfArray.Length; i++)
                    {
                        if (pdfArray[i] as PdfCosString != null)
                        {
                            PdfCosString pdfString = pdfArray[i] as PdfCosString;
                            List<PdfTextGlyph> glyphCollection = ttuStabilizer.EditPlugin(pdfString.BinaryValue);
                            for (int j = 0; j < glyphCollection.Count; j++)
                            {
                                // Every glyph of one string receives the same starting X, the
                                // offset accumulated so far.
                                glyphCollection[j].GlyphCorners[0].X = horizOffset;
                            }
                            completeGlyphsCollection.AddRange(glyphCollection);
                        }
                        else if (pdfArray[i] as PdfCosNumber != null)
                        {
                            PdfCosNumber cosNumber = pdfArray[i] as PdfCosNumber;
                            horizOffset += cosNumber.Value;
                        }
                    }

                    //identity
                    PdfPoint identityPoint = localGstate.Tm.Unregister();

                    // The fragment is added to the list before the brush, pen and geometry are
                    // set; those steps modify the same object.
                    PdfTextFragment textPath = new PdfTextFragment();
                    textPath.FontSize = localGstate.FontSize;
                    // TransformedFontSize scales FontSize by the Y of the point returned from
                    // Tm.Unregister().
                    textPath.TransformedFontSize = localGstate.FontSize * identityPoint.Y;
                    textPath.PostScriptFontName = localGstate.ReplaceAction();
                    textPath.Glyphs = new PdfTextGlyphCollection(completeGlyphsCollection);
                    handler.Add(textPath);

                    UncheckCondition(textPath, localGstate);

                    if (keywordsCollection.ChangeIcon.ContainsKey(localGstate.FontDictionary))
                    {
                        PdfFontMetrics fm = keywordsCollection.ChangeIcon[localGstate.FontDictionary];
                        PrintClient(textPath, localGstate, fm);
                    }

                }
            }
        }

        /// <summary>
        /// Decodes one string with the cached decoder for the current font and adds a single
        /// fragment for it. When the font has no decoder entry the string is dropped. This method
        /// is virtual, so subclasses can change how shown text becomes fragments.
        /// </summary>
        protected virtual internal void AllocateAddin(PdfGraphicsState uriHeader, PluginOptionsAddinService keywordsCollection, PdfCosString versionToken)
        {
            byte[] textBytes = versionToken.BinaryValue;

            //add text object
            if (keywordsCollection.EditNetwork.ContainsKey(uriHeader.FontDictionary))
            {
                ActionFactoryAddinService ttuStabilizer = keywordsCollection.EditNetwork[uriHeader.FontDictionary];
                // The decoder turns the raw string bytes into glyph objects, whose AddAddin code
                // and Text are used later by PrintClient.
                List<PdfTextGlyph> glyphCollection = ttuStabilizer.EditPlugin(textBytes);

                //identity
                PdfPoint identityPoint = uriHeader.Tm.Unregister();


                PdfTextFragment textPath = new PdfTextFragment();
                textPath.FontSize = uriHeader.FontSize;
                textPath.TransformedFontSize = uriHeader.FontSize * identityPoint.Y;
                textPath.PostScriptFontName = uriHeader.ReplaceAction();
                textPath.Glyphs = new PdfTextGlyphCollection(glyphCollection);

                handler.Add(textPath);

                // The brush and pen come from the state at the time of showing, so later colour
                // changes do not affect this fragment.
                UncheckCondition(textPath, uriHeader);

                if (keywordsCollection.ChangeIcon.ContainsKey(uriHeader.FontDictionary))
                {
                    PdfFontMetrics fm = keywordsCollection.ChangeIcon[uriHeader.FontDictionary];
                    PrintClient(textPath, uriHeader, fm);
                }
            }
        }
        #endregion

        /// <summary>
        /// The text rendering mode picks what is assigned. Fill modes give a Brush, stroke modes
        /// give a Pen, and fill-and-stroke modes give both. Other modes leave both unset, as does a
        /// missing colour space or colour for a side.
        /// </summary>
        private void UncheckCondition(PdfTextFragment uriHeader, PdfGraphicsState keywordsCollection)
        {
            //brush
            if (keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillText ||
            keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillAndClipText ||
            keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
            keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (keywordsCollection.FillColorSpace != null)
                {
                    if (keywordsCollection.FillColor != null)
                    {
                        uriHeader.Brush = new PdfBrush(keywordsCollection.FillColorSpace.ExtractQueue(keywordsCollection.FillColor));
                    }
                }
            }


            //pen
            if (keywordsCollection.TextRenderingMode == PdfTextRenderingMode.StrokeText ||
                keywordsCollection.TextRenderingMode == PdfTextRenderingMode.StrokeAndClipText ||
                keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeText ||
                keywordsCollection.TextRenderingMode == PdfTextRenderingMode.FillStrokeAndClipText)
            {
                if (keywordsCollection.StrokeColorSpace != null)
                {
                    if (keywordsCollection.StrokeColor != null)
                    {
                        // The pen takes the current line width, cap and join, so stroked text
                        // matches the line settings active at that point.
                        uriHeader.Pen = new PdfPen(keywordsCollection.StrokeColorSpace.ExtractQueue(keywordsCollection.StrokeColor), keywordsCollection.LineWidth);
                        uriHeader.Pen.LineCap = keywordsCollection.LineCap;
                        uriHeader.Pen.LineJoin = keywordsCollection.LineJoin;
                    }
                }
            }
        }

        /// <summary>
        /// Turns each glyph's single X value into a four-corner box in text space and maps it
        /// through Tm. It also rebuilds the fragment's Text, inserting a separator string where the
        /// gap between consecutive glyphs is wide. Widths and gaps are handled in font units of
        /// 1000 per text-space unit before scaling by FontSize / 1000.
        /// </summary>
        protected void PrintClient(PdfTextFragment uriHeader, PdfGraphicsState keywordsCollection, PdfFontMetrics versionToken)
        {
            //this gets rid of the need of a font for a retrieve of geometry info and also it exactly suits the purpose of modifying a textpath objects as we need it to
            PdfTextGlyphCollection glyphCollection = uriHeader.Glyphs;
            double xTranslation = 0;
            double horizOffset = 0;
            // The box height uses the metrics' Ascent when it is above 1, otherwise 750 font
            // units.
            double descent = versionToken.Ascent > 1 ? versionToken.Ascent : 750;
            // For example, a FontSize of 10 gives a fontFactor of 0.01, so a width of 600 units
            // becomes 6 text-space units.
            double fontFactor = keywordsCollection.FontSize / 1000;



            // Holds two values per glyph: the gap offset at index 2i, and the glyph's advance in
            // font units at index 2i+1.
            double[] toMove = new double[glyphCollection.Count * 2];

            for (int i = 0; i < glyphCollection.Count; i++)
            {
                // The advance is the metric width for the glyph code, plus character spacing
                // converted back to font units. With a FontSize of 10 and a CharacterSpacing of
                // 0.5, that adds 50.
                horizOffset = versionToken.UnregisterCondition(glyphCollection[i].AddAddin) + keywordsCollection.CharacterSpacing * 1000 / keywordsCollection.FontSize;

                // Word spacing is added only for code 32 whose Text equals the EditPlugin(3819)
                // string.
                if (glyphCollection[i].AddAddin == 32) //space
                {
                    if (glyphCollection[i].Text == VectorSiteAddinService.EditPlugin(3819))
                    {
                        horizOffset += keywordsCollection.WordSpacing * 1000 / keywordsCollection.FontSize;
                    }
                }


                //the goal is to transform from original (without kerning) coordinates system into the system in which glyphs are places as it while rendering by the use of kerning info
                //thats why x translation to a glyph (x translation by which glyphs are tranlated on rendering) we deduce from x it's position by which it was retrieved
                toMove[2 * i] = xTranslation - glyphCollection[i].GlyphCorners[0].X; //X translation between position from imported source x it's origin from fonttype pdf object
                // The advance is stored before the glyph's corners are overwritten, because the
                // gap test below needs it.
                toMove[2 * i + 1] = horizOffset; //will be used as the position for a next glyph in tranformed by kerning  system
                //we have positions for everything we need, thus we can finally set data
                glyphCollection[i].GlyphCorners[0].X = (xTranslation - glyphCollection[i].GlyphCorners[0].X) * fontFactor * keywordsCollection.HorizontalScaling;
                // Corners 0 and 1 lie on the baseline; corners 2 and 3 sit at the ascent height,
                // giving an upright box of the glyph's advance width.
                glyphCollection[i].GlyphCorners[0].Y = 0;

                // Horizontal scaling multiplies the width directly, so its value must already be a
                // factor and not a percentage.
                glyphCollection[i].GlyphCorners[1].X = glyphCollection[i].GlyphCorners[0].X + horizOffset * fontFactor * keywordsCollection.HorizontalScaling;
                glyphCollection[i].GlyphCorners[1].Y = 0;

                glyphCollection[i].GlyphCorners[2].X = glyphCollection[i].GlyphCorners[1].X;
                glyphCollection[i].GlyphCorners[2].Y = descent * fontFactor;

                glyphCollection[i].GlyphCorners[3].X = glyphCollection[i].GlyphCorners[0].X;
                glyphCollection[i].GlyphCorners[3].Y = descent * fontFactor;

                //prepare position for next character
                xTranslation += horizOffset;

                //for the correct transformation Tm and Ctm must be updated prior to an execution of a next glyph
                keywordsCollection.Tm.TransformPoints(glyphCollection[i].GlyphCorners);
            }

            // The text is rebuilt from glyph Text values, because the original string bytes may
            // not map one-to-one to readable characters.
            StringBuilder builder = new StringBuilder();

            // Steps two entries at a time, so index i refers to glyph i / 2.
            for (int i = 0; i < toMove.Length; i = i + 2)
            {
                // For the first glyph the stored offset is compared with 170 alone, since there is
                // no previous glyph.
                if (i == 0)
                {
                    // For example, a first glyph that starts 200 units into the text is prefixed
                    // with the separator.
                    if (toMove[i] > 170)
                    {
                        builder.Append(VectorSiteAddinService.EditPlugin(3819));
                    }
                }
                else
                {
                    //if equal insert space in case difference between last available x (x2) and x of a current character is greater than spaceDif (we are compating here "entire" string
                    if ((toMove[i] - (toMove[i - 2] + toMove[i - 1])) > 170)
                    {
                        // The gap is the current offset minus the previous offset plus the
                        // previous advance. With offsets 0 and 800 and a previous advance of 600,
                        // the gap is 200, which is over 170. The separator is still skipped if
                        // either glyph's Text already equals it, which avoids doubling.
                        if (glyphCollection[i / 2].Text != VectorSiteAddinService.EditPlugin(3819))
                        {
                            if (glyphCollection[(i - 2) / 2].Text != VectorSiteAddinService.EditPlugin(3819))
                            {
                                builder.Append(VectorSiteAddinService.EditPlugin(3819));
                            }
                        }
                    }
                }
                // Each glyph's Text is appended exactly once, in order, after any separator.
                builder.Append(glyphCollection[i / 2].Text);
            }

            // Overwrites any Text already on the fragment.
            uriHeader.Text = builder.ToString();
        }

    }
    #endregion    
}
