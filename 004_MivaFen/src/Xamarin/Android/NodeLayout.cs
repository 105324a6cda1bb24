/*
 * Extracts text from a PDF content stream, one operator at a time, into either positioned text
 * fragments (ShowBuilder) or plain strings (OrderBitmap), depending on the context's
 * EnableExtendedInformation flag. HandleOperator keeps a graphics-state stack and tracks the
 * active font and its cached decoder and metrics in the shared ConfigContext. It follows Form
 * XObjects through a child parser whose output is merged back, and it tracks marked-content ids
 * and ActualText from BDC/EMC pairs. For each text-showing operator, CleanCommand or the TJ branch
 * decodes glyphs, and BuildStub lays out glyph boxes, advances the line matrix, applies an
 * optional area filter and inserts synthetic spaces at wide gaps.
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
    /// <summary>
    /// Both lists start empty and only grow, so one instance gathers the output of a whole stream,
    /// including any forms it invokes.
    /// </summary>
    internal class NodeLayout : PdfContentParser
    {
        #region Ctor

        /// <summary>
        /// The base receives no container, so fragments built before PrintProcess is called get
        /// whatever contentStreamContainer holds at that time; no marked-content sequence is open.
        /// </summary>
        public NodeLayout(byte[] buffer)
            : base((PdfContentStreamContainer)null, buffer)
        {
            reasonList = new List<MivaFen.Content.PdfTextFragment>();
            pathMap = new List<string>();

            lastOperator = MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke;
            // -1 means no marked-content id is active; fragments then carry -1 as their
            // identifier.
            markedContentId = -1;

            markedContentDepth = 0;
        } // end ctor()

        /// <summary>
        /// Builds the parser for a Form XObject, which starts from the caller's graphics state and
        /// marked-content id so the form's text is tagged like the enclosing sequence.
        /// </summary>
        internal NodeLayout(PdfContentStreamContainer container, MivaFen.Graphics.PdfGraphicsState state, int mcid, byte[] buffer)
            : base(container, state, buffer)
        {
            reasonList = new List<MivaFen.Content.PdfTextFragment>();
            pathMap = new List<string>();

            lastOperator = MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke;
            markedContentId = mcid;

            // An inherited id counts as one open sequence, so balanced pairs inside the form keep it.
            markedContentDepth = (mcid != -1) ? 1 : 0;
        } // end ctor()

        #endregion

        #region Public and Internal Properties

        /// <summary>
        /// Fragments gathered when extended information is on, including those merged from nested
        /// forms.
        /// </summary>
        internal List<MivaFen.Content.PdfTextFragment> ShowBuilder
        {
            get
            {
                return reasonList;
            } // end get
        } // end ShowBuilder

        /// <summary>
        /// Decoded strings gathered when extended information is off, one entry per text-showing
        /// operator or per ActualText replacement.
        /// </summary>
        internal List<string> OrderBitmap
        {
            get
            {
                return pathMap;
            } // end get
        } // end OrderBitmap
        #endregion

        /// <summary>
        /// Only the id changes, not the depth. With depth 0, a later BDC raises the depth to 1
        /// because an id is now active, and its EMC clears the id: HideSelection(5), BDC, EMC
        /// leaves -1.
        /// </summary>
        internal void HideSelection(int mcid)
        {
            markedContentId = mcid;
        } // end HideSelection()

        /// <summary>
        /// Call this before parsing so fragments created afterwards refer to this container.
        /// </summary>
        internal void PrintProcess(MivaFen.Content.PdfContentStreamContainer container)
        {
            contentStreamContainer = container;
        } // end PrintProcess()


        #region Methods

        /// <summary>
        /// Dispatches one parsed operator. Graphics-state, form, font, text-showing and
        /// marked-content operators are handled in every mode; text-positioning operators are
        /// handled only when extended information is requested, because plain-string output needs
        /// no geometry.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operators whose operands fail the base check are dropped whole, so lastOperator
            // keeps the previous value.
            if (!IsValidOperator(op, doubleOperands, objectOperands))
            {
                return;
            } // end if()

            ConfigContext ctx = context as ConfigContext;

            // Handlers work on the top of the stack in place, so a change made between q and Q is
            // dropped when Q pops it.
            PdfGraphicsState gsState = graphicsState.Peek();

            // q pushes a copy so later changes can be undone by Q.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newGSState = new PdfGraphicsState();
                newGSState.UpdateFromGraphicsState(gsState);

                graphicsState.Push(newGSState);
            } 
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The bottom state is never popped, so an unmatched Q leaves the initial state in
                // place and Peek stays valid.
                if (graphicsState.Count > 1)
                {
                    PdfGraphicsState lastGsState = graphicsState.Pop();
                }
            } 
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image is read through the base handler so its data is consumed from
                // the stream; the result is not used for text.
                PdfVisualImage img = HandleInlineImage(new PdfContentStreamContainer(ctx.ProcessClient as PdfCosDictionaryContainer), null, false, null);
            } 
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                ctx = context as ConfigContext;
                PdfCosDictionary resources = ctx.ProcessClient;

                // name of the txObject
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The XObject is looked up by name in the resources currently being parsed, which
                // during a nested form are that form's stream.
                PdfCosStream xObject =  PdfContentStreamContainer.AttachXmlFile(resources, PdfNames.XObject, name) as PdfCosStream;

                // Skipping an XObject already on the Parent chain stops a form that invokes
                // itself, directly or through an enclosing form, from recursing without end.
                if ((xObject != null) && !IsInResourceChain(resources, xObject))
                {
                    // convert XObject subtype from cos to string
                    string subtype = xObject.ShowFile(ReferenceTable.OpenDisk(439), "");

                    if (subtype == ReferenceTable.OpenDisk(14555))
                    {
                        #region Get Stream Matrix (Optional)

                        // The optional form matrix must change only the form's CTM, so the state
                        // is cloned before multiplying; without a matrix the caller's state object
                        // is passed on as it is.
                        PdfCosArray matrix = xObject[PdfNames.Matrix] as PdfCosArray;

                        if (matrix != null)
                        {
                            PdfMatrix xObjectMatrix = new PdfMatrix(matrix.BatchBuildBuilder());

                            // new state is not needed since new clone state is only created here..
                            // new clone gstate required since matrix is belonging to xobject resource
                            gsState = PdfGraphicsState.Create(gsState);

                            // modify CTM
                            gsState.CTM.Multiply(xObjectMatrix);                            
                        } // if (matrix != null)

                        #endregion

                        // create temporary content parser for xObject
                        NetworkSet xObjectParser = new NetworkSet(new PdfFormXObject(xObject), gsState, markedContentId, workBuffer);

                        // Linking the form to its caller's resources lets IsInResourceChain walk
                        // outward from a deeper form, and setting ProcessClient makes name lookups
                        // inside the form use the form's own resources.
                        xObject[PdfNames.Parent] = resources;
                        ctx.ProcessClient = xObject;

                        // parse XObject content without any textExtractionFilter
                        xObjectParser.Context = ctx;
                        // The child shares this context, so fonts, decoders and metrics cached
                        // while parsing the form are kept for the rest of the page.
                        xObjectParser.ParseContent(xObject.DecodedStream, true, true);

                        // Both links are undone so lookups after the Do use the caller's resources
                        // again and the form dictionary is left without the temporary Parent
                        // entry.
                        xObject[PdfNames.Parent] = null;
                        ctx.ProcessClient = resources;

                        // save PdfText fragments created by visitor
                        if (ctx.ExtractBuilder.EnableExtendedInformation)
                        {
                            // Fragments are merged in the child's order, after any fragments this
                            // parser already holds, which keeps reading order.
                            for (int itemCounter = 0; itemCounter < xObjectParser.ShowBuilder.Count; itemCounter++)
                            {
                                reasonList.Add(xObjectParser.ShowBuilder[itemCounter]);
                            } // end for()
                        } // end if()
                        else
                        {
                            pathMap.AddRange(xObjectParser.OrderBitmap);
                        }  // end else

                    } // end if(subtype)
                } // end if(xObject != null)
            } 
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                ctx = context as ConfigContext;
                // Tf takes the font resource name first and the size second.
                gsState.FontSize = doubleOperands[1];

                PdfCosName fontName = objectOperands[0] as PdfCosName;
                gsState.FontDictionaryID = (fontName != null) ? fontName.Value : "";

                // Resolved in the current resources; a missing entry gets a fallback Type1
                // dictionary with WinAnsiEncoding so that text still decodes.
                gsState.FontDictionary = PdfContentStreamContainer.AttachXmlFile(ctx.ProcessClient, PdfNames.Font, fontName) as PdfCosDictionary;
                if (gsState.FontDictionary == null)
                {
                    gsState.FontDictionary = new PdfCosDictionaryContainer();
                    gsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
                    gsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                    gsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    gsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName(ReferenceTable.OpenDisk(23569));
                } // end if()

                // Decoders are cached per font dictionary in the shared context and reused by
                // every later Tf that resolves to the same dictionary.
                if (!ctx.GenerateOptions.ContainsKey(gsState.FontDictionary))
                {
                    ctx.GenerateOptions[gsState.FontDictionary] = new SolutionCollection(gsState.FontDictionary, ctx.DisconnectNode);
                } // end if()

                // build font metrics
                if (ctx.ExtractBuilder.EnableExtendedInformation)
                {
                    // Metrics are built once per font dictionary; when BatchBuildTemplate returns
                    // null nothing is cached and the attempt repeats at the next Tf, and text
                    // shown with this font then gets no geometry or text from BuildStub.
                    if (!ctx.ResolveDirectory.ContainsKey(gsState.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = PdfFontMetrics.BatchBuildTemplate(gsState.FontDictionary, ctx.GenerateOptions[gsState.FontDictionary].OpenDisk);

                        if (fontMetrics != null)
                        {
                            ctx.ResolveDirectory[gsState.FontDictionary] = fontMetrics;
                        } // end if()
                    } // end if()
                } // end if()
            } 
            else if (op == PdfContentStreamOperatorType.ShowText)
            {                
                // Tj passes the current marked-content id so the fragment records the sequence it
                // belongs to.
                PdfCosString stringOperand = objectOperands[0] as PdfCosString;
                CleanCommand(gsState, context as ConfigContext, stringOperand, op, markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText3)
            {
                // equivalent of MoveTextposition and ShowText
                HandleMoveStartNextTextLine(gsState);

                // The ' operator moves to the next line first, so the string is placed against the
                // new line matrix.
                PdfCosString stringOperand = objectOperands[0] as PdfCosString;
                CleanCommand(gsState, context as ConfigContext, stringOperand, op, markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText4)
            {
                // The " operator sets word and character spacing from its two numbers before the
                // move, so both already apply to this string.
                gsState.WordSpacing = doubleOperands[0];
                gsState.CharacterSpacing = doubleOperands[1];

                // equivalent of MoveTextposition and ShowText
                HandleMoveStartNextTextLine(gsState);

                PdfCosString stringOperand = objectOperands[0] as PdfCosString;
                CleanCommand(gsState, context as ConfigContext, stringOperand, op, markedContentId);
            } 
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // TJ mixes strings and numbers; strings give glyphs and numbers shift the
                // positions of the glyphs that follow.
                PdfCosArray arrayOperand = objectOperands[0] as PdfCosArray;

                ctx = context as ConfigContext;

                // With no font set, or no decoder cached for it, the TJ array is skipped and
                // nothing is recorded.
                if ((gsState.FontDictionary != null))
                {
                    if (ctx.GenerateOptions.ContainsKey(gsState.FontDictionary))
                    {
                        SolutionCollection stringDecoder = ctx.GenerateOptions[gsState.FontDictionary];

                        // build text fragment
                        if (ctx.ExtractBuilder.EnableExtendedInformation)
                        {
                            List<MivaFen.Content.PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                            // originPointX sums every number seen so far; lastAddedSpacing sums
                            // only the numbers after the last string, so it holds the trailing
                            // adjustment.
                            double originPointX = 0;                            
                            double lastAddedSpacing = 0;

                            #region Decode glyphs for Tj operator

                            for (int operandCounter = 0; operandCounter < arrayOperand.Length; operandCounter++)
                            {
                                PdfCosString stringArrayOperand = arrayOperand[operandCounter] as PdfCosString;

                                // get word on index
                                if (stringArrayOperand != null)
                                {
                                    // Each string is decoded on its own; the glyphs from all
                                    // strings go into one fragment.
                                    List<PdfTextGlyph> validGlyphsInWord = stringDecoder.SplitDirectory(stringArrayOperand.BinaryValue);

                                    // offset in text array will become space in status 
                                    for (int glyphCounter = 0; glyphCounter < validGlyphsInWord.Count; glyphCounter++)
                                    {
                                        // Every glyph of a string gets the running adjustment in
                                        // its first corner's X. For [(A) -200 (B)] the glyphs of A
                                        // get 0 and those of B get -200.
                                        validGlyphsInWord[glyphCounter].GlyphCorners[0].X = originPointX;
                                    } // end for()

                                    // A string resets the trailing sum, so only numbers after the
                                    // last string remain.
                                    lastAddedSpacing = 0;
                                    glyphs.AddRange(validGlyphsInWord);
                                } // end if(strObj != null)
                                else
                                {
                                    // Position adjustment - Tj operator
                                    PdfCosNumber numberArrayOperand = arrayOperand[operandCounter] as PdfCosNumber;

                                    if (numberArrayOperand != null)
                                    {
                                        originPointX += numberArrayOperand.Value;
                                        lastAddedSpacing += numberArrayOperand.Value;
                                    } // end if(numObj != null)
                                } // end if(strObj != null)
                            } // end for(int j = 0; j < obj.Length; j++)

                            #endregion

                            // CTM times the text matrix gives the scale that turns the font size
                            // into a rendered height for GenerateOptions.
                            PdfMatrix glyphMatrix = new PdfMatrix(gsState.CTM);
                            glyphMatrix.Multiply(gsState.Tm);

                            PdfPoint scaleFactor = glyphMatrix.GetScaleFactor();

                            // The fragment is added before its metrics are known, so with no
                            // cached metrics it still appears, without the geometry and text that
                            // BuildStub sets.
                            PdfTextFragment shownTextFragment = new PdfTextFragment(contentStreamContainer);
                            shownTextFragment.FontSize = gsState.FontSize;
                            shownTextFragment.PostScriptFontName = gsState.DetachXmlFile();
                            shownTextFragment.ResolveDirectory = gsState.FontDictionary;
                            shownTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                            shownTextFragment.MarkedContentIdentifier = markedContentId;

                            reasonList.Add(shownTextFragment);

                            // Hook for derived parsers; it runs after the fragment is added and
                            // before BuildStub moves the line matrix.
                            SortDrive(shownTextFragment, gsState);

                            // // set metrics and text build
                            if (ctx.ResolveDirectory.ContainsKey(gsState.FontDictionary))
                            {
                                PdfFontMetrics fontMetrics = ctx.ResolveDirectory[gsState.FontDictionary];

                                // The font's space width becomes the gap threshold in glyph units
                                // that BuildStub uses to insert spaces; 0, or invisible text,
                                // falls back to 128.
                                double maxHeight = fontMetrics.SpaceWidth;
                                if (maxHeight == 0 || gsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                                {
                                    maxHeight = 128;
                                } // end if()

                                // append text with spaces into fragment text
                                shownTextFragment.GenerateOptions(gsState.FontSize * scaleFactor.Y, maxHeight);
                                BuildStub(shownTextFragment, gsState, fontMetrics, maxHeight, ctx.ExtractBuilder);
                            }

                            // Position adjustment - Tj operator
                            if (lastAddedSpacing != 0)
                            {                                
                                // A trailing adjustment is applied to the line matrix after
                                // BuildStub has advanced it; at font size 12 a trailing -250 moves
                                // it by 250 * 12 / 1000 = 3 units.
                                gsState.Tlm.Translate(-lastAddedSpacing * gsState.FontSize / 1000, 0);
                            }

                            // ActualText replaces the decoded text of this fragment only; it is
                            // cleared afterwards, so later text in the same sequence keeps its
                            // decoded text.
                            if ((ctx.ExtractBuilder.UseActualTextIfAvailable) && (actualText != null))
                            {
                                shownTextFragment.Text = actualText;
                                if (shownTextFragment.Glyphs.Count == 1)
                                {
                                    shownTextFragment.Glyphs[0].Text = actualText;
                                } // end if()
                                actualText = null;
                            } // end if()
                        } // end if()
                        else // only text build is required
                        {
                            // add "true" text in text holder - just concatenate text objects
                            if ((ctx.ExtractBuilder.UseActualTextIfAvailable) && (actualText != null))
                            {
                                pathMap.Add(actualText);
                                actualText = null;
                            } // end if()
                            else
                            {
                                // Plain mode concatenates the decoded strings and ignores the
                                // numbers, so a TJ adjustment never becomes a space here.
                                StringBuilder strBuilder = new StringBuilder();
                                for (int i = 0; i < arrayOperand.Length; i++)
                                {
                                    PdfCosString strObj = arrayOperand[i] as PdfCosString;

                                    if (strObj != null)
                                    {
                                        string txt = stringDecoder.FreeConfig(strObj.BinaryValue);
                                        strBuilder.Append(txt);
                                    } // end if(strObj != null)                                
                                } // end for()                                

                                pathMap.Add(strBuilder.ToString());
                            } // end else
                        } // end else
                    } // end if
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // The tag check decides whether an ActualText entry in the property dictionary is
                // read.
                bool isActualTextTag = false;
                if (objectOperands.Count > 0)
                {
                    // first operand is tag
                    PdfCosName containerTypeName = objectOperands[0] as PdfCosName;
                    if (containerTypeName != null)
                    {
                        isActualTextTag = (containerTypeName.Value == ReferenceTable.OpenDisk(81371));
                    } // end if()
                } // end if(objectOperands.Count > 0)

                if (objectOperands.Count > 1)
                {
                    // second operand is property dictionary, resources
                    PdfCosDictionary propDictionary = objectOperands[1] as PdfCosDictionary;

                    // filter on given identifier is set
                    if (propDictionary != null)
                    {
                        // An MCID is adopted only when none is active, so the outermost sequence's
                        // id stays in force for nested sequences and for forms that inherit it.
                        int textContainerMCID = propDictionary.SelectPackage(PdfNames.MCID, -1);
                        if ((textContainerMCID != -1) && (markedContentId == -1))
                        {
                            markedContentId = textContainerMCID;
                        } // end if()

                        // actualText is only set on begin of BDC marked content sequence
                        if (isActualTextTag)
                        {
                            // A property list given as a name rather than an inline dictionary
                            // fails the cast above, so no MCID or ActualText is read from it.
                            actualText = propDictionary.GetKeyValueAsString(PdfNames.ActualText, null);
                        } // end if()
                    } // end if(propDictionary != null)
                } // end if(objectOperands.Count > 1)

                // Depth counts only while an id is active, so a BDC with no MCID outside any
                // tracked sequence leaves the depth at 0.
                if (markedContentId != -1)
                {
                    markedContentDepth++;
                } // end if()
            } // end if()
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC carries no properties; it is counted only inside a tracked sequence so that
                // its EMC does not close the sequence early.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                } // end if()
            } // end if()              
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // With BDC(MCID 4), BMC, EMC, EMC the depth goes 1, 2, 1, 0 and the id returns to
                // -1 only at the last EMC.
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                } // end if()

                // Depth 0 clears the id, including an EMC with no matching begin. That also drops
                // an id set through HideSelection, and one from the constructor at an unmatched EMC.
                if (markedContentDepth == 0)
                {
                    markedContentId = -1;
                } // end if()
            }
            else if (ctx.ExtractBuilder.EnableExtendedInformation)  // *************** extended *************
            {
                // These operators only update text and graphics state, which is needed only to
                // position glyphs in extended mode.
                if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
                {
                    HandleConcatenateMatrix(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.BeginText)
                {
                    HandleBeginText(gsState);
                }
                else if (op == PdfContentStreamOperatorType.SetTextMatrix)
                {
                    HandleSetTextMatrix(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPosition)
                {
                    HandleMoveTextPosition(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
                {
                    HandleMoveTextPositionSetLeading(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
                {
                    HandleMoveStartNextTextLine(gsState);
                }
                else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
                {
                    HandleSetCharacterSpacing(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetWordSpacing)
                {
                    HandleSetWordSpacing(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
                {
                    HandleSetTextHorizontalScaling(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextLeading)
                {
                    HandleSetTextLeading(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRendering)
                {
                    HandleSetTextRendering(gsState, doubleOperands);
                }
                else if (op == PdfContentStreamOperatorType.SetTextRise)
                {
                    HandleSetTextRise(gsState, doubleOperands);
                }
            } // end extended

            lastOperator = op;
        } // end HandleOperator()



        /// <summary>
        /// Handles one string for Tj, ' and ". It decodes it with the decoder cached for the
        /// current font and records either a positioned fragment or a plain string; with no font or
        /// no cached decoder the string is dropped. mcid is taken as a parameter so derived parsers
        /// can pass a different id.
        /// </summary>
        protected internal virtual void CleanCommand(PdfGraphicsState gsState, ConfigContext ctx, PdfCosString stringOperand, PdfContentStreamOperatorType op, int mcid)
        {
            byte[] bytes = stringOperand.BinaryValue;

            if ((gsState.FontDictionary != null))
            {
                if (ctx.GenerateOptions.ContainsKey(gsState.FontDictionary))
                {
                    SolutionCollection decoder = ctx.GenerateOptions[gsState.FontDictionary];

                    // build text fragment
                    if (ctx.ExtractBuilder.EnableExtendedInformation)
                    {
                        // One glyph list per string; unlike TJ, no position adjustment is written
                        // into the glyphs before BuildStub.
                        List<MivaFen.Content.PdfTextGlyph> glyphs = decoder.SplitDirectory(bytes);

                        // create text matrix
                        PdfMatrix glyphMatrix = new PdfMatrix(gsState.CTM);
                        glyphMatrix.Multiply(gsState.Tm);

                        PdfPoint scaleFactor = glyphMatrix.GetScaleFactor();

                        PdfTextFragment shownTextFragment = new PdfTextFragment(contentStreamContainer);
                        shownTextFragment.FontSize = gsState.FontSize;
                        shownTextFragment.PostScriptFontName = gsState.DetachXmlFile();
                        shownTextFragment.ResolveDirectory = gsState.FontDictionary;
                        shownTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                        shownTextFragment.MarkedContentIdentifier = mcid;

                        reasonList.Add(shownTextFragment);

                        // Called after the fragment is in the list and before its geometry and
                        // text are set.
                        SortDrive(shownTextFragment, gsState);

                        // // set metrics and text build
                        if (ctx.ResolveDirectory.ContainsKey(gsState.FontDictionary))
                        {
                            PdfFontMetrics fontMetrics = ctx.ResolveDirectory[gsState.FontDictionary];
                            // Same threshold rule as for TJ: space width in glyph units, or 128
                            // when that is 0 or the text is invisible.
                            double maxHeight = fontMetrics.SpaceWidth;
                            if (maxHeight == 0 || gsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                            {
                                maxHeight = 128;
                            } // end if()
                            shownTextFragment.GenerateOptions(gsState.FontSize * scaleFactor.Y, maxHeight);
                            BuildStub(shownTextFragment, gsState, fontMetrics, maxHeight, ctx.ExtractBuilder);
                        }

                        if ((ctx.ExtractBuilder.UseActualTextIfAvailable) && (actualText != null))
                        {
                            shownTextFragment.Text = actualText;
                            if (shownTextFragment.Glyphs.Count == 1)
                            {
                                shownTextFragment.Glyphs[0].Text = actualText;
                            } // end if()
                            // Cleared so the replacement applies to one fragment only.
                            actualText = null;
                        } // end if()
                    } // end if()
                    else // only text build is required
                    {
                        // add "true" text in text holder
                        if ((ctx.ExtractBuilder.UseActualTextIfAvailable) && (actualText != null))
                        {
                            // The ActualText stands in for the decoded string and is then cleared.
                            pathMap.Add(actualText);
                            actualText = null;
                        } // end if()
                        else
                        {
                            string txt = decoder.FreeConfig(bytes);
                            pathMap.Add(txt);
                        } // end else
                    } // /end else
                } // end if
            }

            return;
        } // end CleanCommand()

        /// <summary>
        /// Extension point called once per new fragment; this class does nothing here.
        /// </summary>
        protected virtual void SortDrive(MivaFen.Content.PdfTextFragment textFragment, MivaFen.Graphics.PdfGraphicsState gsState)
        {
            // nothing should happen here
        } // end SortDrive()

        /// <summary>
        /// Fills in a fragment's glyph boxes, its text and the line-matrix advance. Widths in glyph
        /// units (thousandths of text space) become per-glyph start and width pairs, the corners
        /// are mapped through CTM times Tlm, the line matrix moves past the run, and then an
        /// optional area filter and gap-based space insertion run on those pairs. spaceThreshold is
        /// in glyph units.
        /// </summary>
        protected void BuildStub(MivaFen.Content.PdfTextFragment textFragment, MivaFen.Graphics.PdfGraphicsState gsState, MivaFen.Graphics.PdfFontMetrics fontMetrics, double spaceThreshold, MivaFen.Content.PdfTextExtractionContext extractionContext)
        {
            // set font metrics
            textFragment.FontMetrics = fontMetrics;

            // reset text space
            PdfTextGlyphCollection glyphs = textFragment.Glyphs;
            double textGlyphWidth = 0;
            double abstractSpacing = 0;
            double singleTextGlyphWidth;
            double abstractSpaceWidth = 0;

            // Ascent defaults to 750 when the metrics give 1 or less, and is then kept between the
            // cap height and twice it: ascent 2000 with cap height 700 becomes 840, ascent 500
            // becomes 700.
            double ascent = fontMetrics.Ascent > 1 ? fontMetrics.Ascent : 750;
            if (fontMetrics.CapHeight > 0)
            {
                if (ascent < fontMetrics.CapHeight)
                {
                    ascent = fontMetrics.CapHeight;
                } // end if()

                if (ascent > 2 * fontMetrics.CapHeight)
                {
                    ascent = fontMetrics.CapHeight * 1.2;
                } // end if()
            }

            // A non-negative descent is replaced by 15% of the ascent below the baseline, and so
            // is one deeper than the ascent is high: ascent 800 gives -120.
            double descent = fontMetrics.Descent < 0 ? fontMetrics.Descent : -0.15 * ascent;
            if (descent < -ascent)
            {
                descent = -0.15 * ascent;
            } // end if()

            // Converts glyph units to text space; at size 12 a width of 500 is 6 units.
            double fontScale = gsState.FontSize / 1000;

            // symbolSpace is array of TextGlyph geometry separated in two space - e.g. ch00, space1, ch01, space2, ....
            double[] symbolSpace = new double[glyphs.Count * 2];

            // combine CTM and Tm and scale it to 1
            PdfMatrix glyphMatrix = new PdfMatrix(gsState.CTM);

            // The line matrix is used, not the text matrix, so the run starts where the line
            // matrix stands; the advance at the end moves it on.
            glyphMatrix.Multiply(gsState.Tlm);
            // Text rise shifts every box up or down without changing any advance.
            glyphMatrix.Translate(0, gsState.TextRise);

            bool isVerticalFont = fontMetrics.DisconnectNode;

            textFragment.DisconnectNode = isVerticalFont;

            double previousWidth = 0;
            // Character spacing is given in text space and is converted to glyph units to add to
            // advances; Tc 0.5 at size 10 gives 50. Size 0 gives 0 instead of dividing by zero.
            double characterSpacing = gsState.FontSize != 0 ? gsState.CharacterSpacing * 1000 / gsState.FontSize : 0;
            
            //calculate XMin and Width, set YMin and Height  -  TextGlyphs geometry
            for (int textGlyphCounter = 0; textGlyphCounter < glyphs.Count; textGlyphCounter++)
            {
                PdfPoint[] glyphCorner = glyphs[textGlyphCounter].GlyphCorners;
                PdfPoint[] typeCorner = glyphs[textGlyphCounter].TypographicGlyphCorners;

                if (!isVerticalFont)
                {
                    // Width in glyph units for this glyph's code.
                    abstractSpaceWidth = fontMetrics.ExtractBuilder(glyphs[textGlyphCounter].GenerateResource);

                    // calculate space before and space after of the symbol
                    if (glyphs[textGlyphCounter].GenerateResource == (int)' ')
                    {
                        string glyphText = glyphs[textGlyphCounter].Text;

                        // Word spacing is added only to code 32 whose decoded text equals this
                        // table string; Tw 2 at size 10 adds 200 units.
                        if (glyphText == ReferenceTable.OpenDisk(17989))
                        {
                            abstractSpaceWidth += gsState.WordSpacing * 1000 / gsState.FontSize;
                        } // end if()
                    } // end if()

                    // aggregate expected symbols space into array
                    symbolSpace[2 * textGlyphCounter] = textGlyphWidth - glyphCorner[0].firstWindow;
                    // Each glyph has a start and a width in symbolSpace. With widths 500 and 600,
                    // Tc 0 and zero first-corner offsets, the pairs are (0, 500) and (500, 600).
                    symbolSpace[2 * textGlyphCounter + 1] = abstractSpaceWidth;

                    // calculate geometry
                    glyphCorner[0].firstWindow = (textGlyphWidth - glyphCorner[0].firstWindow) * fontScale * gsState.HorizontalScaling;
                    // Horizontal boxes run from the baseline (0) to the ascent; the typographic
                    // boxes below run from descent to ascent over the same x range.
                    glyphCorner[0].currentSession = 0;

                    // At size 10 those pairs give x from 0 to 5 and from 5 to 11, each multiplied
                    // by the horizontal scaling.
                    glyphCorner[1].firstWindow = glyphCorner[0].firstWindow + abstractSpaceWidth * fontScale * gsState.HorizontalScaling;
                    glyphCorner[1].currentSession = 0;

                    glyphCorner[2].firstWindow = glyphCorner[1].firstWindow;
                    glyphCorner[2].currentSession = ascent * fontScale;

                    glyphCorner[3].firstWindow = glyphCorner[0].firstWindow;
                    glyphCorner[3].currentSession = ascent * fontScale;

                    typeCorner[0].firstWindow = glyphCorner[0].firstWindow;
                    typeCorner[0].currentSession = descent * fontScale;

                    typeCorner[1].firstWindow = glyphCorner[1].firstWindow;
                    typeCorner[1].currentSession = descent * fontScale;

                    typeCorner[2].firstWindow = typeCorner[1].firstWindow;
                    typeCorner[2].currentSession = ascent * fontScale;

                    typeCorner[3].firstWindow = typeCorner[0].firstWindow;
                    typeCorner[3].currentSession = ascent * fontScale;


                    // increase text extent
                    textGlyphWidth += (abstractSpaceWidth + characterSpacing);
                } // end if()
                else
                {
                    // vertical text
                    double[] widths = fontMetrics.ResolveTreeNode(glyphs[textGlyphCounter].GenerateResource);

                    // Vertical glyphs use the three values from ResolveTreeNode; the box spans
                    // widths[1] to each side of the origin, so its width is twice widths[1].
                    singleTextGlyphWidth = widths[1] * 2;
                    // A vertical glyph's start is 0, so the later gap test yields minus the
                    // previous width and inserts no space for a positive threshold.
                    symbolSpace[2 * textGlyphCounter] = 0;
                    symbolSpace[2 * textGlyphCounter + 1] = singleTextGlyphWidth;

                    // The incoming first-corner value is read before it is overwritten and goes
                    // into this glyph's y position.
                    previousWidth = glyphCorner[0].firstWindow;

                    glyphCorner[0].firstWindow = -widths[1] * fontScale * gsState.HorizontalScaling;
                    // abstractSpacing holds the vertical distance advanced so far by earlier
                    // glyphs.
                    glyphCorner[0].currentSession = (-widths[2] + abstractSpacing - previousWidth) * fontScale;

                    glyphCorner[1].firstWindow = glyphCorner[0].firstWindow + singleTextGlyphWidth * fontScale * gsState.HorizontalScaling;
                    glyphCorner[1].currentSession = glyphCorner[0].currentSession;

                    glyphCorner[2].firstWindow = glyphCorner[1].firstWindow;
                    glyphCorner[2].currentSession = glyphCorner[1].currentSession + widths[2] * fontScale;

                    glyphCorner[3].firstWindow = glyphCorner[0].firstWindow;
                    glyphCorner[3].currentSession = glyphCorner[0].currentSession + widths[2] * fontScale;

                    typeCorner[0].firstWindow = glyphCorner[0].firstWindow;
                    typeCorner[0].currentSession = glyphCorner[0].currentSession + (widths[0] + widths[2]) * fontScale;

                    typeCorner[1].firstWindow = glyphCorner[1].firstWindow;
                    typeCorner[1].currentSession = glyphCorner[0].currentSession + (widths[0] + widths[2]) * fontScale;

                    typeCorner[2].firstWindow = typeCorner[1].firstWindow;
                    typeCorner[2].currentSession = glyphCorner[2].currentSession;

                    typeCorner[3].firstWindow = typeCorner[0].firstWindow;
                    typeCorner[3].currentSession = glyphCorner[3].currentSession;

                    // The advance is widths[0], or -widths[2] when widths[0] is 0, plus character
                    // spacing.
                    double advance = widths[0];
                    if (advance == 0)
                    {
                        advance = -widths[2];
                    } // end if()

                    abstractSpacing = abstractSpacing + advance + characterSpacing;
                } // end else

                // Corners are computed in text space and then mapped to page space by CTM times
                // Tlm with rise.
                glyphMatrix.TransformPoints(glyphCorner);
                glyphMatrix.TransformPoints(typeCorner);
            } // end for

            // update text matrix
            double val = 0;
            if (glyphs.Count > 0)
            {
                // The run ends at the last glyph's start plus its width; for (0, 500), (500, 600)
                // that is 1100, so at size 10 the line matrix moves 11 units times the horizontal
                // scaling. An empty run leaves it in place.
                val = symbolSpace[symbolSpace.Length - 2] + symbolSpace[symbolSpace.Length - 1];
            } // end if()

            // The advance is applied before filtering, so text after this run is placed correctly
            // even if the filter drops glyphs.
            gsState.Tlm.Translate(val * fontScale * gsState.HorizontalScaling, 0);

            #region Filter: filter characters by geometry

            if (extractionContext != null)
            {
                /* BEGIN FILTER CODE */
                if (extractionContext.OpenPath != null)
                {
                    // Runs after the advance and before space insertion, so spaces are judged on
                    // the kept glyphs only, with starts rebased to 0.
                    symbolSpace = HideServer(glyphs, extractionContext.OpenPath, extractionContext.IncludePartialMatches, symbolSpace);
                } // end if()
                /* END FILTER CODE */
            } // end if()

            #endregion

            #region Add SPACE in text if space in text output is bigger than second param value

            /* BEGIN Code to add SPACE char at text and reset text space */
            StringBuilder strBuilder = new StringBuilder();
            List<int> spaceIndices = new List<int>();

            // A gap is the next start minus the end of the previous glyph. With pairs (0, 500) and
            // (800, 400) and threshold 250 the gap is 300, so a space goes before the second glyph
            // unless either glyph's text already equals the table string.
            for (int i = 0; i < symbolSpace.Length; i += 2)
            {
                // i != 0 ?? first glyph can be big after filter operation
                if ((i != 0) && (symbolSpace[i] - (symbolSpace[i - 2] + symbolSpace[i - 1]) >= spaceThreshold))
                {
                    if (glyphs[i / 2].Text != ReferenceTable.OpenDisk(17989))
                    {
                        if (glyphs[(i - 2) / 2].Text != ReferenceTable.OpenDisk(17989))
                        {
                            // The space enters the text at once, while the glyph is recorded to be
                            // added after the loop so the indices used by the loop stay fixed.
                            strBuilder.Append(ReferenceTable.OpenDisk(17989));
                            spaceIndices.Add(i / 2);
                        } // end if()
                    } // end if()                    
                } // end if()

                strBuilder.Append(glyphs[i / 2].Text);
            } // end for

            for (int i = 0; i < spaceIndices.Count; i++)
            {
                // Adding i to each recorded index keeps it aligned when every earlier call has
                // added one glyph ahead of it: recorded 3 and 7 become 3 and 8.
                AllocateControl(glyphs, spaceIndices[i] + i);
            } //  end for()

            #endregion

            // The text is glyph texts in order with the inserted spaces; with ActualText the
            // callers replace it afterwards.
            textFragment.Text = strBuilder.ToString();
        } // end BuildStub()

        #region Funcs

        /// <summary>
        /// Walks the Parent links from resources outward and reports whether candidate is one of
        /// them by reference. The visited set ends the walk if the links form a loop, and a null
        /// Parent ends it with false.
        /// </summary>
        private static bool IsInResourceChain(PdfCosDictionary resources, PdfCosDictionary candidate)
        {
            HashSet<PdfCosDictionary> visited = new HashSet<PdfCosDictionary>();
            PdfCosDictionary current = resources;
            while ((current != null) && visited.Add(current))
            {
                if (ReferenceEquals(current, candidate))
                {
                    return true;
                } // end if()
                current = current[PdfNames.Parent] as PdfCosDictionary;
            } // end while()
            return false;
        } // end IsInResourceChain()

        /// <summary>
        /// Builds a synthetic space glyph filling the gap before glyphs[index] and hands it to the
        /// collection at that index. Its corners take the right edge of the previous glyph and the
        /// left edge of the next; at index 0 the box starts at x 0.
        /// </summary>
        private void AllocateControl(PdfTextGlyphCollection glyphs, int index)
        {
            MivaFen.Content.PdfTextGlyph spaceGlyph = new MivaFen.Content.PdfTextGlyph();
            spaceGlyph.TogglePane = true;
            spaceGlyph.Text = ReferenceTable.OpenDisk(17989);
            spaceGlyph.GenerateResource = 0;
            spaceGlyph.OpenTextFile = 1;
            spaceGlyph.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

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
            } // end if()
            else
            {
                // Corners 1 and 2 of the previous glyph are its right side, and corners 0 and 3 of
                // the next glyph are its left side, so the space box spans exactly the gap.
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
            } // end else

            glyphs.DisableClient(index, spaceGlyph);
        } // end AllocateControl()

        /// <summary>
        /// Keeps only the glyphs whose corners lie in area: all four, or any one when
        /// includePartialMatches is set. Glyphs failing the test go to glyphs.OpenDisk and their
        /// pair is left out, so the returned pairs stay in line with the kept glyphs.
        /// </summary>
        private double[] HideServer(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartialMatches, double[] symbolSpace)
        {
            int h, i;

            int pointsInTC = 0;

            // Capacity only; the list starts empty and receives one pair per kept glyph.
            List<double> visiblePosition = new List<double>(symbolSpace.Length);

            // Walking from the last glyph down keeps lower indices valid while glyphs are dropped,
            // and inserting each pair at the front rebuilds forward order.
            for (h = glyphs.Count - 1; h >= 0; h--)
            {
                pointsInTC = 0;
                for (i = 0; i < glyphs[h].GlyphCorners.Length; i++)
                {
                    if (area.IsPointInRectangle(glyphs[h].GlyphCorners[i]))
                    {
                        pointsInTC++;
                        // In partial mode the first corner inside is enough, so the count stops at
                        // 1.
                        if (includePartialMatches)
                        {
                            // means any point, so break
                            break;
                        } // end if()
                    } // end if
                } // end for

                // for all points must be in annot
                if ((pointsInTC == 4) || ((pointsInTC > 0) & includePartialMatches))
                {
                    // valid symbol for given text geometry
                    visiblePosition.Insert(0, symbolSpace[2 * h]);
                    visiblePosition.Insert(1, symbolSpace[2 * h + 1]);
                } // end if()
                else
                {
                    // Only the glyph is handed to OpenDisk here; its pair is not copied, which
                    // drops it from the result.
                    glyphs.OpenDisk(h);
                } // end else
            } // end for

            symbolSpace = visiblePosition.ToArray();

            // set new text begin values
            if (symbolSpace.Length != 0)
            {
                // Starts are rebased so the first kept glyph begins at 0; starts 300 and 800
                // become 0 and 500, and widths are unchanged.
                double x0 = symbolSpace[0];
                for (i = 0; i < symbolSpace.Length; i += 2)
                {
                    symbolSpace[i] = symbolSpace[i] - x0;
                } // end for
            } // end if()

            // Empty when no glyph is kept; BuildStub then builds an empty text.
            return symbolSpace;
        } // end HideServer()        

        #endregion Funcs

        #endregion Methods

        #region Fields
        // private Properties
        protected List<MivaFen.Content.PdfTextFragment> reasonList;
        /// <summary>
        /// Plain-mode output; each entry stands for one text-showing operator or one ActualText
        /// replacement.
        /// </summary>
        protected List<string> pathMap;

        /// <summary>
        /// Set at a BDC with the matching tag and cleared by the next text shown, so it replaces
        /// only that text.
        /// </summary>
        private string actualText;

        private MivaFen.Graphics.Operators.PdfContentStreamOperatorType lastOperator;
        #endregion Private Properties

        /// <summary>
        /// -1 when no marked-content sequence with an MCID is active; otherwise the id given to new
        /// fragments and passed to nested form parsers.
        /// </summary>
        private int markedContentId;

        /// <summary>
        /// Number of marked-content sequences open since an id became active, counting BMC as well
        /// as BDC; reaching 0 at an EMC clears the id.
        /// </summary>
        private int markedContentDepth;
    }
}
