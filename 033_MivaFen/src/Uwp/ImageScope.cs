/*
 * Walks the operators of a PDF content stream and keeps a stack of graphics states. It copies to
 * an output stream only the operators inside a marked-content section whose optional-content /Name
 * equals ResolveVector. When that section opens, it first writes the saved graphics states as
 * state operators joined by q, so the copied content draws as it would on the page. It then writes
 * each operator while the nesting depth is positive, and at the matching EMC it closes with ET and
 * one Q per q. Resources named by the operators are gathered into the sub-dictionaries of
 * AddReference, and inline images are copied byte by byte, so the output can be paired with its
 * own resources dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Set ResolveVector before the operators are handled, because the match at BDC reads that
    /// value directly. The copied stream is read from SortControl and the gathered resources from
    /// AddReference.
    /// </summary>
    internal class ImageScope : PdfContentParser
    {
        /// <summary>
        /// The optional-content /Name to extract. It is compared with the /Name of each /OC
        /// property list at BDC.
        /// </summary>
        private string firstVariable;
        /// <summary>
        /// The marked-content depth inside the matched section. At 0 the code is outside and
        /// nothing is written. The matching BDC raises it to 1, each nested BDC or BMC adds one,
        /// and each EMC takes one off.
        /// </summary>
        private int valuesToken;
        /// <summary>
        /// True between BT and ET. The BDC prefix uses it to reopen a text object, and the closing
        /// EMC uses it to write ET.
        /// </summary>
        private bool parentUserData;
        /// <summary>
        /// Serialises COS objects into the output. It is built over propStoreInstance and passed to
        /// FindStore and FindPane.
        /// </summary>
        private FunctionService namesEnabled;
        private PdfBlockStream propStoreInstance;
        /// <summary>
        /// The resources dictionary. Its seven entries point at the sub-dictionaries below, so a
        /// name added to any of them appears under the matching resource key.
        /// </summary>
        private PdfCosDictionary currentData;
        /// <summary>
        /// XObjects drawn with Do while the section is open.
        /// </summary>
        private PdfCosDictionary lineMap;
        /// <summary>
        /// Fonts chosen by Tf at any depth. Fonts set outside the section are kept too, because a
        /// later BDC prefix can name the current font.
        /// </summary>
        private PdfCosDictionary parentKeywords;
        /// <summary>
        /// Named, non-device colour spaces from CS and cs, gathered whether or not the section is
        /// open.
        /// </summary>
        private PdfCosDictionary nextLine;
        /// <summary>
        /// ExtGState entries from gs, gathered at any depth.
        /// </summary>
        private PdfCosDictionary cancelHeader;
        /// <summary>
        /// Shadings painted by sh while the section is open.
        /// </summary>
        private PdfCosDictionary parentData;
        /// <summary>
        /// Patterns named by SCN and scn, gathered at any depth.
        /// </summary>
        private PdfCosDictionary previousSyncObject;
        /// <summary>
        /// Property lists of BDC operators met while the section is open, including the matching
        /// one.
        /// </summary>
        private PdfCosDictionary lastVariable;

        /// <summary>
        /// Starts from a new, default graphics state.
        /// </summary>
        internal ImageScope(PdfContentStreamContainer keywordsSet, byte[] handlerInstance)
            : this(keywordsSet, new PdfGraphicsState(), handlerInstance)
        {
        }

        /// <summary>
        /// Creates every resource sub-dictionary empty and links it into the resources dictionary.
        /// The depth starts at 0, so nothing is written until a matching BDC.
        /// </summary>
        internal ImageScope(PdfContentStreamContainer keywordsSet, PdfGraphicsState handlerInstance, byte[] wrapperCollection)
            : base(keywordsSet, handlerInstance, wrapperCollection)
        {
            this.propStoreInstance = new PdfBlockStream();
            // The serialiser is given the stream made on the line above, so it must be created
            // after that stream.
            this.namesEnabled = new FunctionService(0, this.propStoreInstance, new XmlFileTable(), false);
            this.valuesToken = 0;
            this.parentUserData = false;

            this.lineMap = new PdfCosDictionary();
            this.parentKeywords = new PdfCosDictionary();
            this.nextLine = new PdfCosDictionary();
            this.cancelHeader = new PdfCosDictionary();
            this.parentData = new PdfCosDictionary();
            this.previousSyncObject = new PdfCosDictionary();
            this.lastVariable = new PdfCosDictionary();

            this.currentData = new PdfCosDictionary();
            this.currentData[PdfNames.XObject] = this.lineMap;
            this.currentData[PdfNames.Font] = this.parentKeywords;
            this.currentData[PdfNames.ColorSpace] = this.nextLine;
            this.currentData[PdfNames.ExtGState] = this.cancelHeader;
            this.currentData[PdfNames.Shading] = this.parentData;
            this.currentData[PdfNames.Pattern] = this.previousSyncObject;
            this.currentData[PdfNames.Properties] = this.lastVariable;
        }

        /// <summary>
        /// The name a BDC property list must carry for its section to be copied.
        /// </summary>
        internal string ResolveVector
        {
            get
            {
                return this.firstVariable;
            }

            set
            {
                this.firstVariable = value;
            }
        }

        /// <summary>
        /// The stream the copied operators are written to. Read it once the operators have been
        /// handled.
        /// </summary>
        internal PdfBlockStream SortControl
        {
            get
            {
                return this.propStoreInstance;
            }

            set
            {
                this.propStoreInstance = value;
            }
        }

        /// <summary>
        /// The handlers add entries to the seven sub-dictionary fields, not to this dictionary. A
        /// dictionary set here only sees those entries if it holds those same objects.
        /// </summary>
        internal PdfCosDictionary AddReference
        {
            get
            {
                return this.currentData;
            }

            set
            {
                this.currentData = value;
            }
        }

        /// <summary>
        /// In the branch chain, each operator updates the graphics state, records the resources it
        /// names and moves the marked-content depth. Then, while the depth is positive, the
        /// operator is written out with its operands. doubleOperands[0] holds the number of numeric
        /// operands, which are stored from index 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The top of the stack, taken before any push or pop below. Each branch therefore
            // works on the state in force when the operator was read.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The copy inherits every parameter, but its CTM is then set to identity. Each
                // stack level's CTM therefore starts over at its own q, and the BDC prefix
                // rebuilds the nesting by writing each level's CTM followed by q.
                PdfGraphicsState newGraphicsState = new PdfGraphicsState();
                newGraphicsState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newGraphicsState);
                newGraphicsState.CTM.M11 = 1;
                newGraphicsState.CTM.M12 = 0;
                newGraphicsState.CTM.M21 = 0;
                newGraphicsState.CTM.M22 = 1;
                newGraphicsState.CTM.TX = 0;
                newGraphicsState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Discards the top state, so the state below it is in force again.
                PdfGraphicsState graphicsStateFromStack = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Do is recorded only inside the section. ReplaceStub gets the context, the
                // /XObject key and the operand name, and a stream result is stored under that
                // name.
                if (this.valuesToken > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosStream stm = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                    if (stm != null)
                    {
                        this.lineMap[name] = stm;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Marks an open text object, so a BDC met inside BT..ET reopens text in its
                // prefix.
                this.parentUserData = true;
                // The text matrix starts as identity at BT; the transform active at that point is
                // written separately with "cm".
                graphicsState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.parentUserData = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Tf records the font at any depth, because a prefix written at a later BDC names
                // the current font.
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosDictionary fontDictionary = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.Font, name) as PdfCosDictionary;

                if (fontDictionary != null)
                {
                    this.parentKeywords[name] = fontDictionary;
                }

                // doubleOperands[1] is the size, the first numeric operand after the count at
                // index 0. The name's Value becomes the ID that the prefix writes back before Tf.
                graphicsState.FontSize = doubleOperands[1];
                graphicsState.FontDictionaryID = name.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // gs entries are recorded at any depth.
                PdfCosName name = objectOperands[0] as PdfCosName;
                PdfCosDictionary externalGraphicsStateDictionary = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;

                if (externalGraphicsStateDictionary != null)
                {
                    this.cancelHeader[name] = externalGraphicsStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The name is resolved twice: once by the base handler for the state's colour
                // space, and once below to record it as a resource.
                this.HandleSetStrokeColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;

                graphicsState.StrokeColorSpaceID = name.Value;

                // Device colour spaces are not named in a /ColorSpace resource dictionary, so they
                // are not looked up.
                if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" && name.Value != "/DeviceGray")
                {
                    PdfCosObject obj = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                    if (obj != null)
                    {
                        this.nextLine[name] = obj;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;

                graphicsState.FillColorSpaceID = name.Value;

                if (name.Value != "/DeviceRGB" && name.Value != "/DeviceCMYK" && name.Value != "/DeviceGray")
                {
                    PdfCosObject obj = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                    if (obj != null)
                    {
                        this.nextLine[name] = obj;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // sh is recorded only inside the section.
                if (this.valuesToken > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary shadingDictionay = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;

                    if (shadingDictionay != null)
                    {
                        this.parentData[name] = shadingDictionay;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is parsed at any depth, because its data must be
                // consumed to move the reader past EI either way.
                PdfCosDictionary imageDictionary = this.namesMap.FormatDomain(this.workBuffer, 0, 0);
                if (this.valuesToken > 0)
                {
                    // Inside the section, the dictionary is rewritten between BI and ID.
                    PageContext.JoinDeployment(this.propStoreInstance, "\nBI\n");
                    imageDictionary.FindStore(this.namesEnabled, 0);
                    PageContext.JoinDeployment(this.propStoreInstance, "\nID");
                }
                // Reads the single delimiter byte after ID. A CR followed by LF is taken as one
                // delimiter, so the data starts at the byte after them.
                int b = this.namesMap.CloseConfig.ReadByte();
                if (this.valuesToken > 0)
                {
                    this.propStoreInstance.WriteByte((byte)b);
                }
                if (b == 13)
                {
                    if (this.namesMap.CloseConfig.Peek() == 10)
                    {
                        b = this.namesMap.CloseConfig.ReadByte();
                        if (this.valuesToken > 0)
                        {
                            this.propStoreInstance.WriteByte((byte)b);
                        }
                    }
                }
                // The expected data length comes from the abbreviated /W, /H, /BPC and /CS keys.
                // Any combination not handled below leaves it at 0, and the end is then found only
                // by scanning for EI. For example, W 100, H 50, BPC 8 and /RGB give 100*50*3 =
                // 15000 bytes.
                long totalBytes = 0;
                int width = imageDictionary.UncheckCondition(PdfNames.W, 0);
                int height = imageDictionary.UncheckCondition(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.UncheckCondition("/BPC", 0);
                // SavePage is given "/Mask" as its second argument, and the 1-bit branch treats
                // that value like /Gray.
                string colorspace = imageDictionary.SavePage("/CS", "/Mask");
                if ((width > 0) && (height > 0) && (bitsPerComponent != 0))
                {
                    if (bitsPerComponent == 8)
                    {
                        switch (colorspace)
                        {
                            case "/RGB":
                                // The long casts keep width*height*components from overflowing
                                // int.
                                totalBytes = (long)width * height * 3;
                                break;

                            case "/CMYK":
                                totalBytes = (long)width * height * 4;
                                break;

                            case "/Gray":
                                totalBytes = (long)width * height;
                                break;
                        }
                    }
                    if (bitsPerComponent == 1)
                    {
                        if ((colorspace == "/Gray") || (colorspace == "/Mask"))
                        {
                            // 1-bit rows are padded to whole bytes. W 10 gives (10+7)/8 = 2 bytes
                            // per row, so H 20 needs 40 bytes.
                            totalBytes = (((long)width + 7) / 8) * height;
                        }
                    }
                }
                if (totalBytes > 0)
                {
                    // The data is read in chunks of at most 65536 bytes, stopping early if Read
                    // returns nothing. b still holds the delimiter byte, so the EI scan below
                    // starts right after the data.
                    byte[] inlineImageData = new byte[(int)Math.Min(totalBytes, 65536L)];
                    long remaining = totalBytes;
                    while (remaining > 0)
                    {
                        int d = this.namesMap.CloseConfig.Read(inlineImageData, 0, (int)Math.Min(remaining, (long)inlineImageData.Length));
                        if (d <= 0)
                        {
                            break;
                        }
                        if (this.valuesToken > 0)
                        {
                            this.propStoreInstance.Write(inlineImageData, 0, d);
                        }
                        remaining -= d;
                    }
                }
                else
                {
                    // With no known size, one more byte is read and the scan walks through the
                    // data itself.
                    b = this.namesMap.CloseConfig.ReadByte();
                    if (this.valuesToken > 0)
                    {
                        this.propStoreInstance.WriteByte((byte)b);
                    }
                }
                int e = 0;
                while (b != -1)
                {
                    if (b == (int)'E')
                    {
                        b = this.namesMap.CloseConfig.ReadByte();
                        if (this.valuesToken > 0)
                        {
                            this.propStoreInstance.WriteByte((byte)b);
                        }
                        if (b == (int)'I')
                        {
                            if (ImageLayout.CloseConfig(this.namesMap.CloseConfig.Peek()) == true)
                            {
                                if (ImageLayout.CloseConfig(e) == true || e == (int)'>' || e == (int)'~')
                                {
                                    if (this.valuesToken > 0)
                                    {
                                        // A newline is written in place of the peeked byte, which
                                        // stays in the reader. This keeps the next copied operator
                                        // apart from EI.
                                        this.propStoreInstance.WriteByte((byte)'\n');
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    e = b;
                    b = this.namesMap.CloseConfig.ReadByte();
                    if (this.valuesToken > 0)
                    {
                        this.propStoreInstance.WriteByte((byte)b);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN and scn pass their components to the base handler. A trailing name selects a
                // pattern, which is recorded at any depth and kept as the pattern ID that the
                // prefix writes.
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary pattern = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.previousSyncObject[name] = pattern;
                    }

                    graphicsState.StrokePatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary pattern = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.previousSyncObject[name] = pattern;
                    }

                    graphicsState.FillPatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A BDC inside an already open section counts as visible, so the depth rises and
                // its EMC later balances it.
                bool markedContentVisible = this.valuesToken > 0;

                PdfCosDictionary markedContentDictionary = null;

                // obj1 is the tag and obj2 the property-list name. When the second operand is not
                // a name, obj2 is null and no lookup is made.
                PdfCosName obj1 = objectOperands[0] as PdfCosName;
                PdfCosName obj2 = objectOperands[1] as PdfCosName;

                if (obj2 != null)
                {
                    markedContentDictionary = PdfContentStreamContainer.ReplaceStub(this.context as PdfCosDictionary, PdfNames.Properties, obj2) as PdfCosDictionary;
                }

                // actually handle OPCs

                if (obj1.Value == "/OC" && markedContentDictionary != null)
                {
                    // A matching section. The prefix below is written only when the depth is still
                    // 0, so a nested match adds depth without writing it again.
                    if (markedContentDictionary.SavePage("/Name", "") == this.firstVariable)
                    {
                        markedContentVisible = true;

                        // need to introduce opc so on rendering update we output content that is underneath
                        if (this.valuesToken == 0)
                        {
                            PageContext.JoinDeployment(this.propStoreInstance, "\n");

                            // The stack is emptied into a list with the bottom state at index 0.
                            // Each level below the top is written followed by q, and the states
                            // are then pushed back in the same order. With a depth of 3, for
                            // example, states 0 and 1 are each written with q, and EMC later
                            // writes 3 - 1 = 2 Q.
                            int tempStateSize = this.graphicsState.Count;
                            List<PdfGraphicsState> tempState = new List<PdfGraphicsState>();
                            while (this.graphicsState.Count > 0)
                            {
                                tempState.Insert(0, this.graphicsState.Pop());
                            }

                            for (int i = 0; i < (tempStateSize - 1); i++)
                            {
                                this.DeployPath(this.propStoreInstance, tempState[i]);
                                PageContext.JoinDeployment(this.propStoreInstance, "q\n");
                            }

                            for (int i = 0; i < tempState.Count; i++)
                            {
                                this.graphicsState.Push(tempState[i]);
                            }

                            // The top state is written last, without q, so the copied content
                            // starts from it.
                            this.DeployPath(this.propStoreInstance, graphicsState);

                            // output text rendering
                            if (this.parentUserData == true)
                            {
                                PageContext.JoinDeployment(this.propStoreInstance, "BT\n");

                                if (string.IsNullOrEmpty(graphicsState.FontDictionaryID) == false)
                                {
                                    PageContext.JoinDeployment(this.propStoreInstance, graphicsState.FontDictionaryID + " ");
                                    PageContext.OrderPane((Stream)this.propStoreInstance, new double[] { graphicsState.FontSize });
                                    PageContext.JoinDeployment(this.propStoreInstance, "Tf\n");
                                }

                                PageContext.CloseConfig(this.propStoreInstance, new long[] { (int)graphicsState.TextRenderingMode });
                                PageContext.JoinDeployment(this.propStoreInstance, "Tr\n");

                                PageContext.OrderPane((Stream)this.propStoreInstance, new double[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
                                PageContext.JoinDeployment(this.propStoreInstance, "Tm\n");
                            }
                        }
                    }
                }

                if (markedContentVisible == true)
                {
                    this.valuesToken++;
                }

                // now copy the current context
                if (this.valuesToken > 0 && markedContentDictionary != null)
                {
                    this.lastVariable[obj2] = markedContentDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC counts only inside the section, so that its EMC lowers the depth instead of
                // closing the section.
                if (this.valuesToken > 0)
                {
                    this.valuesToken++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // A depth of 1 means this EMC closes the matching section. It closes any open text
                // object and writes EMC itself, since the general write below is skipped once the
                // depth reaches 0. It then writes Q for each level below the top, which matches
                // the prefix's q count only when q and Q balance inside the section.
                if (this.valuesToken == 1)
                {
                    // output text rendering
                    if (this.parentUserData == true)
                    {
                        PageContext.JoinDeployment(this.propStoreInstance, "ET\n");
                    }

                    PageContext.JoinDeployment(this.propStoreInstance, "\nEMC\n");

                    for (int i = 0; i < (this.graphicsState.Count - 1); i++)
                    {
                        PageContext.JoinDeployment(this.propStoreInstance, "Q\n");
                    }
                }

                if (this.valuesToken > 0)
                {
                    this.valuesToken--;
                }
            }

            // Writes the operator while inside the section. BI is left out because its bytes were
            // copied above. The matching BDC is written here, after its prefix, because the depth
            // was raised first.
            if (this.valuesToken > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // SCN and scn write their numeric components before the pattern name. Every other
                // operator writes its object operands first and its numbers after them.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        PageContext.OrderPane((Stream)this.propStoreInstance, doubleOperands, 1, (int)(doubleOperands[0]));
                    }
                    for (int i = 0; i < objectOperands.Count; ++i)
                    {
                        objectOperands[i].FindPane(this.namesEnabled, 0);
                        propStoreInstance.WriteByte((byte)' ');
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; ++i)
                    {
                        objectOperands[i].FindPane(this.namesEnabled, 0);
                        propStoreInstance.WriteByte((byte)' ');
                    }

                    if (doubleOperands[0] > 0)
                    {
                        PageContext.OrderPane((Stream)this.propStoreInstance, doubleOperands, 1, (int)(doubleOperands[0]));
                    }
                }

                // ChangePane supplies the operator text written after the operands.
                string tw = PdfContentStreamOperator.ChangePane(op);

                PageContext.JoinDeployment(this.propStoreInstance, tw + "\n");
            }
        }

        /// <summary>
        /// Writes one graphics state as operators: its CTM, line cap, join, width, miter limit,
        /// stroke and fill colour spaces and colours, and dash pattern. It then writes a BT..ET
        /// block that sets the font, rendering mode and text matrix. A pattern colour space, found
        /// either by its ID or by its parsed type, takes the branch that also passes the pattern
        /// name.
        /// </summary>
        private void DeployPath(Stream keywordsSet, PdfGraphicsState handlerInstance)
        {
            EditorConverter.ReplaceEditor(keywordsSet, handlerInstance.CTM.M11, handlerInstance.CTM.M12, handlerInstance.CTM.M21, handlerInstance.CTM.M22, handlerInstance.CTM.TX, handlerInstance.CTM.TY);
            EditorConverter.DeleteVector(keywordsSet, (int)handlerInstance.LineCap);
            EditorConverter.ViewActivator(keywordsSet, (int)handlerInstance.LineJoin);
            EditorConverter.CloneFunction(keywordsSet, handlerInstance.LineWidth);
            EditorConverter.DisconnectMenuItem(keywordsSet, handlerInstance.MiterLimit);
            EditorConverter.ProcessAddin(keywordsSet, handlerInstance.StrokeColorSpaceID);

            if (handlerInstance.StrokeColorSpaceID == "/Pattern" || (handlerInstance.StrokeColorSpace != null && handlerInstance.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                EditorConverter.SplitTreeNode(keywordsSet, handlerInstance.StrokeColorSpace, handlerInstance.StrokePatternColorID, handlerInstance.StrokeColor, 0, handlerInstance.StrokeColor.Length);
            }
            else
            {
                EditorConverter.AllocateBookmark(keywordsSet, handlerInstance.StrokeColorSpace, handlerInstance.StrokeColor, 0, handlerInstance.StrokeColor.Length);
            }

            EditorConverter.SelectAddin(keywordsSet, handlerInstance.FillColorSpaceID);

            if (handlerInstance.FillColorSpaceID == "/Pattern" || (handlerInstance.FillColorSpace != null && handlerInstance.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                EditorConverter.RemoveVector(keywordsSet, handlerInstance.FillColorSpace, handlerInstance.FillPatternColorID, handlerInstance.FillColor, 0, handlerInstance.FillColor.Length);
            }
            else
            {
                EditorConverter.TestControl(keywordsSet, handlerInstance.FillColorSpace, handlerInstance.FillColor, 0, handlerInstance.FillColor.Length);
            }

            EditorConverter.DeployPackage(keywordsSet, handlerInstance.DashPattern, handlerInstance.DashPhase);

            // output text rendering
            PageContext.JoinDeployment(keywordsSet, "BT\n");

            // The font is set only when Tf recorded an ID.
            if (string.IsNullOrEmpty(handlerInstance.FontDictionaryID) == false)
            {
                PageContext.JoinDeployment(keywordsSet, handlerInstance.FontDictionaryID + " ");
                PageContext.OrderPane(keywordsSet, new double[] { handlerInstance.FontSize });
                PageContext.JoinDeployment(keywordsSet, "Tf\n");
            }

            PageContext.CloseConfig(keywordsSet, new long[] { (int)handlerInstance.TextRenderingMode });
            PageContext.JoinDeployment(keywordsSet, "Tr\n");

            PageContext.OrderPane(keywordsSet, new double[] { handlerInstance.Tm.M11, handlerInstance.Tm.M12, handlerInstance.Tm.M21, handlerInstance.Tm.M22, handlerInstance.Tm.TX, handlerInstance.Tm.TY });
            PageContext.JoinDeployment(keywordsSet, "Tm\n");

            PageContext.JoinDeployment(keywordsSet, "ET\n");
        }
    }
}
