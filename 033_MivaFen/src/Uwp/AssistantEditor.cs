/*
 * Re-parses a page content stream and copies out only the operators inside marked-content sections
 * whose /OC property list has a /Name equal to DisableNetwork, writing them to the UpdatePartition
 * stream. HandleOperator tracks the graphics-state stack, text mode and a nesting depth. When the
 * named section opens, it first writes the saved states and any open text object so the copied
 * operators render as they did on the page, and on the matching EMC it closes them again. Fonts,
 * colour spaces, patterns, ExtGStates, shadings, XObjects and property lists it meets are looked
 * up in the page resources and stored under SortActivity. Inline images are consumed up to their
 * EI and copied while inside the layer.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Content outside the named layer is still parsed, so the graphics state and recorded
    /// resources are current when the layer opens.
    /// </summary>
    internal class AssistantEditor : PdfContentParser
    {
        internal AssistantEditor(PdfContentStreamContainer container, byte[] content) : this(container, new PdfGraphicsState(), content)
        {
        }

        /// <summary>
        /// Builds the output stream, its operand writer and seven empty category dictionaries wired
        /// into one resource dictionary, so recording a resource in a category makes it visible
        /// through SortActivity at once.
        /// </summary>
        internal AssistantEditor(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content) : base(container, initialState, content)
        {
            this.layerContent = new PdfBlockStream();
            this.objectWriter = new PageLoader(0, this.layerContent, new BuilderLoader(), false);
            this.layerDepth = 0;
            this.insideText = false;
            this.xObjects = new PdfCosDictionary();
            this.fonts = new PdfCosDictionary();
            this.colorSpaces = new PdfCosDictionary();
            this.extGStates = new PdfCosDictionary();
            this.shadings = new PdfCosDictionary();
            this.patterns = new PdfCosDictionary();
            this.propertyLists = new PdfCosDictionary();
            this.layerResources = new PdfCosDictionary();
            this.layerResources[PdfNames.XObject] = this.xObjects;
            this.layerResources[PdfNames.Font] = this.fonts;
            this.layerResources[PdfNames.ColorSpace] = this.colorSpaces;
            this.layerResources[PdfNames.ExtGState] = this.extGStates;
            this.layerResources[PdfNames.Shading] = this.shadings;
            this.layerResources[PdfNames.Pattern] = this.patterns;
            this.layerResources[PdfNames.Properties] = this.propertyLists;
        }

        /// <summary>
        /// Layer name compared by ordinal string equality with the /Name of each /OC property list;
        /// it is read whenever a BDC is handled, so set it before parsing.
        /// </summary>
        internal string DisableNetwork
        {
            get
            {
                return this.layerName;
            }
            set
            {
                this.layerName = value;
            }
        }

        /// <summary>
        /// Replacing the stream also rebuilds objectWriter, because operands and inline-image
        /// dictionaries are serialized through that writer and would otherwise still go to the old
        /// stream.
        /// </summary>
        internal PdfBlockStream UpdatePartition
        {
            get
            {
                return this.layerContent;
            }
            set
            {
                this.layerContent = value;
                this.objectWriter = new PageLoader(0, this.layerContent, new BuilderLoader(), false);
            }
        }

        /// <summary>
        /// Setting a new dictionary does not rewire the categories: HandleOperator keeps adding to
        /// the category dictionaries made in the constructor, so a replacement shows those entries
        /// only if it holds the same objects.
        /// </summary>
        internal PdfCosDictionary SortActivity
        {
            get
            {
                return this.layerResources;
            }
            set
            {
                this.layerResources = value;
            }
        }

        /// <summary>
        /// Updates the tracked state for the operator, records any resource it names, then, while
        /// layerDepth is positive, writes the operator and its operands back out; operators with no
        /// branch below only reach that final write. pipeline is the top state before this
        /// operator, so for q it is the state being copied and for Q the one discarded.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            PdfGraphicsState pipeline = base.graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The pushed copy keeps every other setting but restarts from an identity CTM, so
                // each stack level holds only what cm adds after its q; the layer-entry prelude
                // writes the levels in order so they compose back to the page's full transform.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(pipeline);
                base.graphicsState.Push(newState);
                newState.CTM.M11 = 1.0;
                newState.CTM.M12 = 0.0;
                newState.CTM.M21 = 0.0;
                newState.CTM.M22 = 1.0;
                newState.CTM.TX = 0.0;
                newState.CTM.TY = 0.0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                base.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                base.HandleConcatenateMatrix(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                base.HandleSetLineWidth(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                base.HandleSetLineCap(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                base.HandleSetLineJoin(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects and shadings are recorded only when used inside the layer, since
                // nothing outside it is written and the prelude never names them.
                if (this.layerDepth > 0)
                {
                    PdfCosName xobjectName = objectOperands[0] as PdfCosName;
                    PdfCosStream xobject = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;
                    if (xobject != null)
                    {
                        this.xObjects[xobjectName] = xobject;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.insideText = true;
                // The text matrix starts from the identity, so Tm written at layer entry is
                // relative to the CTM written before it.
                pipeline.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.insideText = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                base.HandleSetTextRendering(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                base.HandleSetTextMatrix(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                base.HandleMoveStartNextTextLine(pipeline);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                base.HandleMoveTextPosition(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                base.HandleMoveTextPositionSetLeading(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are recorded even outside the layer because the prelude repeats the
                // current font name in a Tf. The size is read from slot 1 because slot 0 of
                // doubleOperands holds the numeric operand count.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                PdfCosDictionary font = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
                if (font != null)
                {
                    this.fonts[fontName] = font;
                }
                pipeline.FontSize = doubleOperands[1];
                pipeline.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName extGStateName = objectOperands[0] as PdfCosName;
                PdfCosDictionary extGState = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.ExtGState, extGStateName) as PdfCosDictionary;
                if (extGState != null)
                {
                    this.extGStates[extGStateName] = extGState;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour spaces are likewise recorded outside the layer, as the prelude writes the
                // current stroke and fill space names. DeviceRGB, DeviceCMYK and DeviceGray are
                // names defined by PDF itself rather than resource entries, so they are not looked
                // up.
                base.HandleSetStrokeColorSpace(pipeline, base.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName strokeColorSpaceName = objectOperands[0] as PdfCosName;
                pipeline.StrokeColorSpaceID = strokeColorSpaceName.Value;
                if (!(strokeColorSpaceName.Value == "/DeviceRGB") && !(strokeColorSpaceName.Value == "/DeviceCMYK") && !(strokeColorSpaceName.Value == "/DeviceGray"))
                {
                    PdfCosObject strokeColorSpace = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.ColorSpace, strokeColorSpaceName);
                    if (strokeColorSpace != null)
                    {
                        this.colorSpaces[strokeColorSpaceName] = strokeColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                base.HandleSetFillColorSpace(pipeline, base.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName fillColorSpaceName = objectOperands[0] as PdfCosName;
                pipeline.FillColorSpaceID = fillColorSpaceName.Value;
                if (!(fillColorSpaceName.Value == "/DeviceRGB") && !(fillColorSpaceName.Value == "/DeviceCMYK") && !(fillColorSpaceName.Value == "/DeviceGray"))
                {
                    PdfCosObject fillColorSpace = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.ColorSpace, fillColorSpaceName);
                    if (fillColorSpace != null)
                    {
                        this.colorSpaces[fillColorSpaceName] = fillColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                if (this.layerDepth > 0)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary shading = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;
                    if (shading != null)
                    {
                        this.shadings[shadingName] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The image is read here even outside the layer so its data is consumed up to EI.
                // While inside the layer, the dictionary read after BI is written back between BI
                // and ID.
                PdfCosDictionary imageDictionary = base.outputDisposed.DisposeOutline(base.workBuffer, 0, 0);
                if (this.layerDepth > 0)
                {
                    Resource.ConnectView(this.layerContent, "\nBI\n");
                    imageDictionary.JoinDatabase(this.objectWriter, 0);
                    Resource.ConnectView(this.layerContent, "\nID");
                }
                // The single byte after ID separates the keyword from the data; a CR directly
                // followed by LF is taken as one two-byte separator.
                int current = base.outputDisposed.QuotePlugin.ReadByte();
                if (this.layerDepth > 0)
                {
                    this.layerContent.WriteByte((byte)current);
                }
                if (current == 13 && base.outputDisposed.QuotePlugin.Peek() == 10)
                {
                    current = base.outputDisposed.QuotePlugin.ReadByte();
                    if (this.layerDepth > 0)
                    {
                        this.layerContent.WriteByte((byte)current);
                    }
                }
                // A length is computed only for the abbreviated names /RGB, /CMYK and /Gray at 8
                // bits, or 1-bit /Gray or /Mask; any other case leaves zero and the end is found
                // by the EI scan alone. Example: /W 10 /H 4 /BPC 8 /CS /RGB gives 10*4*3 = 120
                // bytes. The long casts keep the product from overflowing int.
                long dataLength = 0;
                int width = imageDictionary.ViewActivity(PdfNames.W, 0);
                int height = imageDictionary.ViewActivity(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.ViewActivity("/BPC", 0);
                string colorSpace = imageDictionary.NavigateDialog("/CS", "/Mask");
                if (width != 0 && height != 0 && bitsPerComponent != 0)
                {
                    if (bitsPerComponent == 8)
                    {
                        if (colorSpace == "/RGB")
                        {
                            dataLength = (long)width * height * 3;
                        }
                        else if (colorSpace == "/CMYK")
                        {
                            dataLength = (long)width * height * 4;
                        }
                        else if (colorSpace == "/Gray")
                        {
                            dataLength = (long)width * height;
                        }
                    }
                    if (bitsPerComponent == 1 && (colorSpace == "/Gray" || colorSpace == "/Mask"))
                    {
                        // One-bit rows are padded to whole bytes: /W 10 /H 4 gives (10+7)/8 = 2
                        // bytes per row, 8 bytes in all.
                        dataLength = ((long)width + 7) / 8 * height;
                    }
                }
                if (dataLength > 0)
                {
                    // Known-length data passes through a buffer of at most 65536 bytes. A short
                    // read is followed by another for the rest, while a read of zero or less stops
                    // early and leaves the EI scan to find the end.
                    byte[] data = new byte[(int)System.Math.Min(dataLength, 65536L)];
                    long remaining = dataLength;
                    while (remaining > 0)
                    {
                        int chunk = (int)System.Math.Min(remaining, (long)data.Length);
                        int read = base.outputDisposed.QuotePlugin.Read(data, 0, chunk);
                        if (read <= 0)
                        {
                            break;
                        }
                        if (this.layerDepth > 0)
                        {
                            this.layerContent.Write(data, 0, read);
                        }
                        remaining -= read;
                    }
                }
                else
                {
                    // With no computed length, the byte after the separator starts the scan.
                    current = base.outputDisposed.QuotePlugin.ReadByte();
                    if (this.layerDepth > 0)
                    {
                        this.layerContent.WriteByte((byte)current);
                    }
                }
                int previous = 0;
                while (current != -1)
                {
                    if (current == 69)
                    {
                        current = base.outputDisposed.QuotePlugin.ReadByte();
                        if (this.layerDepth > 0)
                        {
                            this.layerContent.WriteByte((byte)current);
                        }
                        if (current == 73 && RegistryTable.QuotePlugin(base.outputDisposed.QuotePlugin.Peek()) && (RegistryTable.QuotePlugin(previous) || previous == 62 || previous == 126))
                        {
                            if (this.layerDepth <= 0)
                            {
                                break;
                            }
                            // A newline follows the copied EI so the next operator starts on its
                            // own line; the final write step skips BeginImage, so nothing more is
                            // appended for it.
                            this.layerContent.WriteByte(10);
                            break;
                        }
                    }
                    previous = current;
                    current = base.outputDisposed.QuotePlugin.ReadByte();
                    if (this.layerDepth > 0)
                    {
                        this.layerContent.WriteByte((byte)current);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                base.HandleSetStrokeColor(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                base.HandleSetStrokeColor(pipeline, doubleOperands);
                // The pattern name is optional in SCN and scn; when present it is recorded and
                // kept in the state so the prelude can repeat it.
                if (objectOperands.Count > 0)
                {
                    PdfCosName strokePatternName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary strokePattern = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.Pattern, strokePatternName) as PdfCosDictionary;
                    if (strokePattern != null)
                    {
                        this.patterns[strokePatternName] = strokePattern;
                    }
                    pipeline.StrokePatternColorID = strokePatternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                base.HandleSetFillColor(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                base.HandleSetFillColor(pipeline, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName fillPatternName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary fillPattern = PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.Pattern, fillPatternName) as PdfCosDictionary;
                    if (fillPattern != null)
                    {
                        this.patterns[fillPatternName] = fillPattern;
                    }
                    pipeline.FillPatternColorID = fillPatternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                base.HandleSetRgbStroke(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                base.HandleSetRgbFill(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                base.HandleSetCmykStroke(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                base.HandleSetCmykFill(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                base.HandleSetGrayStroke(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                base.HandleSetGrayFill(pipeline, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // insideLayer starts true when already inside, so every nested BDC deepens
                // layerDepth and its EMC later finds the matching level.
                bool insideLayer = this.layerDepth > 0;
                PdfCosDictionary propertyList = null;
                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName propertyListName = objectOperands[1] as PdfCosName;
                if (propertyListName != null)
                {
                    propertyList = (PdfContentStreamContainer.BuildStore(base.context as PdfCosDictionary, PdfNames.Properties, propertyListName) as PdfCosDictionary);
                }
                // Only an /OC BDC whose named property list has a /Name equal to layerName opens
                // the layer. A property list given inline as a dictionary leaves propertyListName
                // null and is not looked up.
                if (tag.Value == "/OC" && propertyList != null)
                {
                    string title = propertyList.NavigateDialog("/Name", "");
                    if (title == this.layerName)
                    {
                        insideLayer = true;
                        // The prelude is written only on the outermost entry; a same-named layer
                        // nested inside only deepens layerDepth.
                        if (this.layerDepth == 0)
                        {
                            Resource.ConnectView(this.layerContent, "\n");
                            // The stack is popped into bottom-to-top order, and each level below
                            // the top is written followed by q before the stack is pushed back
                            // unchanged. Example: with three levels the output is state0, q,
                            // state1, q, and then the top state is written from pipeline.
                            int count = base.graphicsState.Count;
                            List<PdfGraphicsState> states = new List<PdfGraphicsState>();
                            while (base.graphicsState.Count > 0)
                            {
                                states.Insert(0, base.graphicsState.Pop());
                            }
                            for (int i = 0; i < count - 1; i++)
                            {
                                this.WriteGraphicsState(this.layerContent, states[i]);
                                Resource.ConnectView(this.layerContent, "q\n");
                            }
                            for (int j = 0; j < states.Count; j++)
                            {
                                base.graphicsState.Push(states[j]);
                            }
                            this.WriteGraphicsState(this.layerContent, pipeline);
                            // When the layer opens inside a BT block, the copied text operators
                            // need an open text object, so BT is written with the current font,
                            // rendering mode and text matrix; EMC writes the matching ET.
                            if (this.insideText)
                            {
                                Resource.ConnectView(this.layerContent, "BT\n");
                                if (!string.IsNullOrEmpty(pipeline.FontDictionaryID))
                                {
                                    Resource.ConnectView(this.layerContent, pipeline.FontDictionaryID + " ");
                                    Resource.CloseEmulator((Stream)this.layerContent, new double[]
                                    {
                                        pipeline.FontSize
                                    });
                                    Resource.ConnectView(this.layerContent, "Tf\n");
                                }
                                Resource.QuotePlugin(this.layerContent, new long[]
                                {
                                    (int)pipeline.TextRenderingMode
                                });
                                Resource.ConnectView(this.layerContent, "Tr\n");
                                Resource.CloseEmulator((Stream)this.layerContent, new double[]
                                {
                                    pipeline.Tm.M11,
                                    pipeline.Tm.M12,
                                    pipeline.Tm.M21,
                                    pipeline.Tm.M22,
                                    pipeline.Tm.TX,
                                    pipeline.Tm.TY
                                });
                                Resource.ConnectView(this.layerContent, "Tm\n");
                            }
                        }
                    }
                }
                if (insideLayer)
                {
                    this.layerDepth++;
                }
                // The property list is recorded once the layer is open, including the one that
                // opened it, so the copied BDC operand resolves.
                if (this.layerDepth > 0 && propertyList != null)
                {
                    this.propertyLists[propertyListName] = propertyList;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC has no property list and cannot open the layer; it only deepens it so its
                // EMC is matched.
                if (this.layerDepth > 0)
                {
                    this.layerDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // At depth 1 this EMC closes the layer: an open text object is ended, EMC is
                // written here, and one Q is written per stack level below the top to balance the
                // prelude's q, e.g. two Q for three levels. Since the depth drops to zero before
                // the final write step, this EMC is not written twice.
                if (this.layerDepth == 1)
                {
                    if (this.insideText)
                    {
                        Resource.ConnectView(this.layerContent, "ET\n");
                    }
                    Resource.ConnectView(this.layerContent, "\nEMC\n");
                    for (int k = 0; k < base.graphicsState.Count - 1; k++)
                    {
                        Resource.ConnectView(this.layerContent, "Q\n");
                    }
                }
                if (this.layerDepth > 0)
                {
                    this.layerDepth--;
                }
            }
            // doubleOperands[0] holds the number of numeric operands, which follow from index 1,
            // and each object operand is followed by a space. Example: /F1 12 Tf arrives as [1,
            // 12] and [/F1] and is written as /F1, then 12, then Tf.
            if (this.layerDepth > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // SCN and scn take their numbers before the pattern name, as in 0.5 /P1 scn, while
                // every other operator writes object operands first.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0.0)
                    {
                        Resource.CloseEmulator((Stream)this.layerContent, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                    for (int l = 0; l < objectOperands.Count; l++)
                    {
                        objectOperands[l].ChangeNode(this.objectWriter, 0);
                        this.layerContent.WriteByte(32);
                    }
                }
                else
                {
                    for (int m = 0; m < objectOperands.Count; m++)
                    {
                        objectOperands[m].ChangeNode(this.objectWriter, 0);
                        this.layerContent.WriteByte(32);
                    }
                    if (doubleOperands[0] > 0.0)
                    {
                        Resource.CloseEmulator((Stream)this.layerContent, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }
                // Converts the operator type back to its keyword and ends it with a newline.
                string operatorName = PdfContentStreamOperator.ExtractMenu(op);
                Resource.ConnectView(this.layerContent, operatorName + "\n");
            }
        }

        /// <summary>
        /// Writes one graphics-state level by passing its CTM, line cap, line join, width, miter
        /// limit, stroke and fill colour spaces and colours, and dash to AssistantScope helpers. A
        /// colour space named /Pattern, or one resolved to a pattern type, is written with its
        /// pattern name as well as the components.
        /// </summary>
        private void WriteGraphicsState(Stream stream, PdfGraphicsState state)
        {
            AssistantScope.CleanXmlFile(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
            AssistantScope.SplitCondition(stream, (int)state.LineCap);
            AssistantScope.RebuildSymbol(stream, (int)state.LineJoin);
            AssistantScope.BatchBuildBitmap(stream, state.LineWidth);
            AssistantScope.SortConfig(stream, state.MiterLimit);
            AssistantScope.JoinTextFile(stream, state.StrokeColorSpaceID);
            if (state.StrokeColorSpaceID == "/Pattern" || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                AssistantScope.AddEmulator(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                AssistantScope.InsertBitmap(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            AssistantScope.DisableActivator(stream, state.FillColorSpaceID);
            if (state.FillColorSpaceID == "/Pattern" || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                AssistantScope.FreeTemplate(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                AssistantScope.JoinImage(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }
            AssistantScope.FreeReference(stream, state.DashPattern, state.DashPhase);
            // Tm may only appear inside a text object, so the font, rendering mode and text matrix
            // are written within their own BT and ET.
            Resource.ConnectView(stream, "BT\n");
            if (!string.IsNullOrEmpty(state.FontDictionaryID))
            {
                Resource.ConnectView(stream, state.FontDictionaryID + " ");
                Resource.CloseEmulator(stream, new double[]
                {
                    state.FontSize
                });
                Resource.ConnectView(stream, "Tf\n");
            }
            Resource.QuotePlugin(stream, new long[]
            {
                (int)state.TextRenderingMode
            });
            Resource.ConnectView(stream, "Tr\n");
            Resource.CloseEmulator(stream, new double[]
            {
                state.Tm.M11,
                state.Tm.M12,
                state.Tm.M21,
                state.Tm.M22,
                state.Tm.TX,
                state.Tm.TY
            });
            Resource.ConnectView(stream, "Tm\n");
            Resource.ConnectView(stream, "ET\n");
        }

        private string layerName;

        /// <summary>
        /// Marked-content nesting inside the named layer: 0 outside it, 1 after the opening BDC,
        /// plus one for each BDC or BMC nested within; copying happens only while it is positive.
        /// </summary>
        private int layerDepth;

        /// <summary>
        /// True between BT and ET, so layer entry and exit can open and close a text object around
        /// the copied content.
        /// </summary>
        private bool insideText;

        /// <summary>
        /// Serializes operand objects and inline-image dictionaries into layerContent and is
        /// rebuilt whenever that stream is replaced.
        /// </summary>
        private PageLoader objectWriter;

        private PdfBlockStream layerContent;

        /// <summary>
        /// Outer resource dictionary mapping each category name to one of the dictionaries below,
        /// which are keyed by the operand names used on the page.
        /// </summary>
        private PdfCosDictionary layerResources;

        private PdfCosDictionary xObjects;

        private PdfCosDictionary fonts;

        private PdfCosDictionary colorSpaces;

        private PdfCosDictionary extGStates;

        private PdfCosDictionary shadings;

        private PdfCosDictionary patterns;

        private PdfCosDictionary propertyLists;
    }
}
