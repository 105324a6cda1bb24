/*
 * Walks a PDF content stream one operator at a time, keeping a graphics-state stack, and copies
 * into a separate stream the operators that fall inside a marked-content section whose OC
 * properties match FormatOptions. HandleOperator updates the state for every operator. When a
 * matching BDC opens the section, it first writes a prologue through DisconnectComponent that
 * rebuilds the saved-state nesting and the current state, so the copied operators start from the
 * same state. A depth counter follows nested marked content, and when the section closes it writes
 * the Q operators that undo the prologue. Resources that the operators name are looked up in the
 * parser context and gathered into sub-dictionaries of ShowMenuItem.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.IO;

namespace MivaFen.Wpf
{
    class DiskDictionary : PdfContentParser
    {
        /// <summary>
        /// Read through FormatOptions and compared with the OCGs entry of a BDC's property list to
        /// decide where copying starts.
        /// </summary>
        private string parentUri;
        /// <summary>
        /// Marked-content nesting depth inside the selected section: zero means nothing is being
        /// copied, and any positive value means operators are echoed to wrapperCache.
        /// </summary>
        private int categoryInitialized;
        /// <summary>
        /// True between BT and ET, so the section's opening and closing can reopen or end a text
        /// object around the copied operators.
        /// </summary>
        private bool lockPosition;
        /// <summary>
        /// Serialiser built over wrapperCache at construction; inline image dictionaries and object
        /// operands are written through it.
        /// </summary>
        private ToolbarHelper lastCategory;
        /// <summary>
        /// Receives the copied content: prologue, operators and closing Q operators.
        /// </summary>
        private PdfBlockStream wrapperCache;
        private PdfCosDictionary activeId;

        /// <summary>
        /// The seven sub-dictionaries below are linked into activeId under their PDF resource
        /// category names. Each one collects the named resources that the copied content uses.
        /// </summary>
        private PdfCosDictionary uriList;
        private PdfCosDictionary lineDisposed;
        private PdfCosDictionary uriMap;
        private PdfCosDictionary categoryCollection;
        private PdfCosDictionary captionList;
        private PdfCosDictionary outputMap;
        private PdfCosDictionary handlerHandle;

        /// <summary>
        /// Starts the parse from a fresh graphics state.
        /// </summary>
        internal DiskDictionary(PdfContentStreamContainer activeCancel, byte[] optionsHandle)
            : this(activeCancel, new PdfGraphicsState(), optionsHandle)
        {
        }

        internal DiskDictionary(PdfContentStreamContainer activeCancel, PdfGraphicsState optionsHandle, byte[] handlerToken)
            : base(activeCancel, optionsHandle, handlerToken)
        {
            // The serialiser must be built after the stream exists, because it is handed that
            // stream.
            this.wrapperCache = new PdfBlockStream();
            this.lastCategory = new ToolbarHelper(0, wrapperCache, new PluginManager(), false);
            this.categoryInitialized = 0;
            this.lockPosition = false;

            this.uriList = new PdfCosDictionary();
            this.lineDisposed = new PdfCosDictionary();
            this.uriMap = new PdfCosDictionary();
            this.categoryCollection = new PdfCosDictionary();
            this.captionList = new PdfCosDictionary();
            this.outputMap = new PdfCosDictionary();
            this.handlerHandle = new PdfCosDictionary();

            // Plays the role of a resource dictionary: each category key maps to the matching
            // collector created above. Resources are added to the collector fields, so they appear
            // here only while activeId still holds them.
            this.activeId = new PdfCosDictionary();

            activeId[PdfNames.XObject] = uriList;
            activeId[PdfNames.Font] = lineDisposed;
            activeId[PdfNames.ColorSpace] = uriMap;
            activeId[PdfNames.ExtGState] = categoryCollection;
            activeId[PdfNames.Shading] = captionList;
            activeId[PdfNames.Pattern] = outputMap;
            activeId[PdfNames.Properties] = handlerHandle;
        }

        /// <summary>
        /// Selects which marked-content section is copied, by the string compared against a
        /// property list's OCGs value.
        /// </summary>
        internal string FormatOptions
        {
            get
            {
                return parentUri;
            }

            set
            {
                parentUri = value;
            }
        }

        internal PdfBlockStream ToggleStream
        {
            get
            {
                return wrapperCache;
            }

            set
            {
                this.wrapperCache = value;
            }
        }

        /// <summary>
        /// Replacing this dictionary does not redirect collection: HandleOperator keeps filling the
        /// collector fields, which stay linked only into the dictionary built by the constructor.
        /// </summary>
        internal PdfCosDictionary ShowMenuItem
        {
            get
            {
                return this.activeId;
            }

            set
            {
                this.activeId = value;
            }
        }

        /// <summary>
        /// Updates the parser state for every operator and records the resources it names. While
        /// the depth counter is positive, it also re-serialises the operator into wrapperCache.
        /// doubleOperands[0] holds the count of numeric operands, and their values start at index
        /// 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The top of the stack is taken before any branch runs, so for q it is the parent of
            // the state pushed below, and for a BDC it is the state the prologue writes last.
            var graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state copies its parent and then has its CTM set to identity. Each stack
                // level therefore holds only the transform concatenated since its own q, and the
                // prologue's nested replay of the levels composes them back into the full
                // transform.
                var newGraphicsState = new PdfGraphicsState();
                newGraphicsState.UpdateFromGraphicsState(graphicsState);

                this.graphicsState.Push(newGraphicsState);

                //transformation matrix reset
                newGraphicsState.CTM.M11 = 1;
                newGraphicsState.CTM.M12 = 0;
                newGraphicsState.CTM.M21 = 0;
                newGraphicsState.CTM.M22 = 1;
                newGraphicsState.CTM.TX = 0;
                newGraphicsState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                this.graphicsState.Pop();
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
                // Images and forms are recorded only inside the selected section, because only
                // copied Do operators need them.
                if (this.categoryInitialized > 0)
                {
                    var objectName = objectOperands[0] as PdfCosName;

                    // The name is resolved under the XObject category of the current context; a
                    // result that is not a stream is not recorded.
                    var xobject = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.XObject, objectName) as PdfCosStream;

                    if (xobject != null)
                    {
                        this.uriList[objectName] = xobject;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.lockPosition = true;
                // A text object starts with an identity text matrix. A new matrix is made, not
                // shared.
                graphicsState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.lockPosition = false;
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
                // Fonts are recorded even outside the section, because the prologue may re-select
                // the font that is current when the section opens.
                var fontName = objectOperands[0] as PdfCosName;

                var font = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;

                if (font != null)
                {
                    this.lineDisposed[fontName] = font;
                }

                // Tf carries one number, so doubleOperands is {1, size} and the size sits at index
                // 1; the name is kept for the prologue's Tf.
                graphicsState.FontSize = doubleOperands[1];
                graphicsState.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                var graphicsStateName = objectOperands[0] as PdfCosName;

                // Recorded at any depth, like fonts and colour spaces.
                var extGState = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.ExtGState, graphicsStateName) as PdfCosDictionary;

                if (extGState != null)
                {
                    this.categoryCollection[graphicsStateName] = extGState;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The base handler is called first; the name is then stored so DisconnectComponent
                // can re-emit it.
                this.HandleSetStrokeColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                var objectName = objectOperands[0] as PdfCosName;

                graphicsState.StrokeColorSpaceID = objectName.Value;

                // The three device colour spaces need no resource entry, so only other names are
                // looked up under ColorSpace.
                if (!(objectName.Value == PdfNames.DeviceCMYK ||
                      objectName.Value == PdfNames.DeviceGray ||
                      objectName.Value == PdfNames.DeviceRGB))
                {
                    var colorSpace = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.ColorSpace, objectName);

                    if (colorSpace != null)
                    {
                        this.uriMap[objectName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                var objectName = objectOperands[0] as PdfCosName;

                graphicsState.FillColorSpaceID = objectName.Value;

                // Same rule as the stroke case: only non-device colour space names are recorded.
                if (!(objectName.Value == PdfNames.DeviceCMYK ||
                      objectName.Value == PdfNames.DeviceGray ||
                      objectName.Value == PdfNames.DeviceRGB))
                {
                    var colorSpace = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.ColorSpace, objectName);

                    if (colorSpace != null)
                    {
                        this.uriMap[objectName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, are collected only for operators inside the section.
                if (this.categoryInitialized > 0)
                {
                    var objectName = objectOperands[0] as PdfCosName;

                    var shading = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.Shading, objectName) as PdfCosDictionary;

                    if (shading != null)
                    {
                        this.captionList[objectName] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // An inline image is copied by hand: the dictionary is serialised, then raw bytes
                // are read straight from the source stream up to the end marker. This is why the
                // echo block at the end of the method skips BeginImage.
                var imageOptions = this.pathCollection.AllocateContext(this.workBuffer, 0, 0);

                if (this.categoryInitialized > 0)
                {
                    AssemblyResolver.RebuildConfig(this.wrapperCache, "\nBI\n");

                    imageOptions.EditSelection(this.lastCategory, 0);

                    AssemblyResolver.RebuildConfig(this.wrapperCache, "\nID ");
                }

                // One byte after the ID keyword is consumed as the separator. A 0x0D followed by
                // 0x0A is consumed as a pair so the data starts after both bytes.
                int number = this.pathCollection.DeleteBookmark.ReadByte();

                if (this.categoryInitialized > 0)
                {
                    this.wrapperCache.WriteByte((byte)number);
                }

                if (number == 0x0D)
                {
                    if (this.pathCollection.DeleteBookmark.Peek() == 0x0A)
                    {
                        number = this.pathCollection.DeleteBookmark.ReadByte();

                        if (this.categoryInitialized > 0)
                        {
                            this.wrapperCache.WriteByte((byte)number);
                        }
                    }
                }

                long count = 0;

                // A data length is only computed for unfiltered images with nonzero width, height
                // and bits per component. A Filter or F entry, or an unhandled combination, leaves
                // count at 0.
                int width = imageOptions.OrderComponent(PdfNames.W, 0);
                int height = imageOptions.OrderComponent(PdfNames.H, 0);

                int bpc = imageOptions.OrderComponent(PdfNames.BitsPerComponent, 0);

                // The colour space key is read with DeviceRGB as the default, and its value picks
                // the bytes per pixel below.
                string name = imageOptions.InsertStub(PdfNames.ColorSpace, PdfNames.DeviceRGB);

                if (width != 0 && height != 0 && bpc != 0 && imageOptions[PdfNames.F] == null && imageOptions[PdfNames.Filter] == null)
                {
                    // Examples: 8 bits with DeviceRGB at 100x50 gives 100*50*3 = 15000 bytes, and
                    // 1 bit with DeviceGray at width 10 and height 4 gives ((10+7)/8)*4 = 2*4 = 8
                    // bytes, since each row is padded to whole bytes. The long casts keep the
                    // products from overflowing int.
                    if (bpc == 8)
                    {
                        if (name == PdfNames.DeviceRGB)
                        {
                            count = (long)width * height * 3;
                        }
                        else if (name == PdfNames.DeviceCMYK)
                        {
                            count = (long)width * height * 4;
                        }
                        else if (name == PdfNames.DeviceGray)
                        {
                            count = (long)width * height;
                        }
                    }

                    if (bpc == 1)
                    {
                        if (name == PdfNames.DeviceGray || name == PdfNames.DeviceRGB)
                        {
                            count = (((long)width + 7) / 8) * height;
                        }
                    }
                }

                byte[] dataBuffer;

                // With a known length the data is skipped in chunks of at most 4096 bytes. Data
                // bytes that match the end marker cannot end the image early. A short read stops
                // the skip, and the marker scan below continues from wherever the stream is.
                if (count > 0)
                {
                    dataBuffer = new byte[(int)Math.Min(count, 4096L)];

                    long remaining = count;

                    while (remaining > 0)
                    {
                        int bytesRead = this.pathCollection.DeleteBookmark.Read(dataBuffer, 0, (int)Math.Min(remaining, (long)dataBuffer.Length));

                        if (bytesRead <= 0)
                        {
                            break;
                        }

                        if (this.categoryInitialized > 0)
                        {
                            this.wrapperCache.Write(dataBuffer, 0, bytesRead);
                        }

                        remaining -= bytesRead;
                    }
                }
                else
                {
                    // Without a length the scan must start at the first data byte. In the other
                    // path, number still holds the separator byte, and the scan starts from it.
                    number = this.pathCollection.DeleteBookmark.ReadByte();

                    if (this.categoryInitialized > 0)
                    {
                        this.wrapperCache.WriteByte((byte)number);
                    }
                }

                int lastNumber = 0;

                // Searches byte by byte for the pair 0x45 0x49, copying every byte read. The pair
                // counts as the end only if the next byte, peeked and not consumed, passes
                // ContextContext.DeleteBookmark, and the byte before 0x45 passes it too or equals
                // 62 or 126. Otherwise the scan goes on, and the loop stops at end of stream.
                while (number != -1)
                {
                    if (number == 0x45)
                    {
                        number = this.pathCollection.DeleteBookmark.ReadByte();

                        if (this.categoryInitialized > 0)
                        {
                            this.wrapperCache.WriteByte((byte)number);
                        }

                        if (number == 0x49)
                        {
                            if (ContextContext.DeleteBookmark(this.pathCollection.DeleteBookmark.Peek()))
                            {
                                if (ContextContext.DeleteBookmark(lastNumber) || lastNumber == 62 || lastNumber == 126)
                                {
                                    if (this.categoryInitialized > 0)
                                    {
                                        // The end marker itself was already copied byte by byte,
                                        // so only a trailing 0x0A is added to separate it from the
                                        // next operator.
                                        this.wrapperCache.WriteByte(0x0A);
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    // The byte before a candidate 0x45 is remembered for the boundary check; after
                    // a failed 0x45 check it is the byte read after it.
                    lastNumber = number;
                    number = this.pathCollection.DeleteBookmark.ReadByte();

                    if (this.categoryInitialized > 0)
                    {
                        this.wrapperCache.WriteByte((byte)number);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN and scn may end in a pattern name. The pattern is recorded, and its name is
                // stored so the prologue can restore a pattern colour.
                this.HandleSetStrokeColor(graphicsState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;

                    var pattern = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.outputMap[name] = pattern;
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
                    var name = objectOperands[0] as PdfCosName;

                    var pattern = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.outputMap[name] = pattern;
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
                // Inside the section every BDC deepens the nesting, so reset starts true when the
                // counter is already positive.
                var reset = this.categoryInitialized > 0;

                PdfCosDictionary properties = null;

                var markedContentTag = objectOperands[0] as PdfCosName;

                var propertiesName = objectOperands[1] as PdfCosName;

                if (propertiesName != null)
                {
                    properties = PdfContentStreamContainer.SaveDisk(this.context as PdfCosDictionary, PdfNames.Properties, propertiesName) as PdfCosDictionary;
                }

                if (markedContentTag.Value == PdfNames.OC && properties != null)
                {
                    // A section begins only at an OC tag whose property list's OCGs value, read as
                    // a string, equals FormatOptions.
                    if (properties.InsertStub(PdfNames.OCGs, string.Empty) == this.parentUri)
                    {
                        reset = true;

                        // The prologue is written only when copying is not already under way. A
                        // second matching BDC inside the section just increments the depth.
                        if (this.categoryInitialized == 0)
                        {
                            AssemblyResolver.RebuildConfig(this.wrapperCache, "\nq\n");

                            // Example: a stack of A, B and top C pops into l as [A, B, C]. The
                            // loop writes A then q, B then q, and the line after it writes C.
                            // Together with the opening q this makes three q, matched by the three
                            // Q written when the section closes. The states are then pushed back
                            // in the same order, so the stack is unchanged.
                            var count = this.graphicsState.Count;

                            var l = new List<PdfGraphicsState>();

                            while (this.graphicsState.Count > 0)
                            {
                                l.Insert(0, this.graphicsState.Pop());
                            }

                            for (int k = 0; k < count - 1; k++)
                            {
                                this.DisconnectComponent(this.wrapperCache, l[k]);

                                AssemblyResolver.RebuildConfig(this.wrapperCache, "\nq");
                            }

                            for (int j = 0; j < l.Count; j++)
                            {
                                this.graphicsState.Push(l[j]);
                            }

                            this.DisconnectComponent(this.wrapperCache, graphicsState);

                            // If the section opens inside a text object, a new BT with the current
                            // font, rendering mode and text matrix is written. Copied text
                            // operators therefore still run inside a text object with the same
                            // text state, because DisconnectComponent ends its own text object.
                            if (this.lockPosition)
                            {
                                AssemblyResolver.RebuildConfig(this.wrapperCache, "\nBT\n");

                                if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
                                {
                                    AssemblyResolver.RebuildConfig(this.wrapperCache, graphicsState.FontDictionaryID + " ");
                                    AssemblyResolver.DeployPartition((Stream)this.wrapperCache, new double[] { graphicsState.FontSize });
                                    AssemblyResolver.RebuildConfig(this.wrapperCache, " Tf\n");
                                }

                                AssemblyResolver.DeleteBookmark(this.wrapperCache, new long[] { (int)graphicsState.TextRenderingMode });
                                AssemblyResolver.RebuildConfig(this.wrapperCache, " Tr\n");

                                AssemblyResolver.DeployPartition((Stream)this.wrapperCache, new double[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
                                AssemblyResolver.RebuildConfig(this.wrapperCache, " Tm\n");
                            }
                        }
                    }
                }

                if (reset)
                {
                    // The counter rises before the echo block at the end of the method, so the
                    // opening BDC is itself copied after the prologue.
                    this.categoryInitialized++;
                }

                if (this.categoryInitialized > 0)
                {
                    if (properties != null)
                    {
                        // Property lists are collected only when the section is active after this
                        // operator, including the one that opened it.
                        this.handlerHandle[propertiesName] = properties;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Plain BMC sections inside the selected one only deepen the nesting, so their EMC
                // does not close the copy early.
                if (this.categoryInitialized > 0)
                {
                    this.categoryInitialized++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // At depth 1 this EMC closes the section. An open text object is ended first, then
                // one Q plus one for each further stack level is written, matching the q operators
                // of the prologue while the stack depth is the same as at entry.
                if (this.categoryInitialized == 1)
                {
                    if (this.lockPosition)
                    {
                        AssemblyResolver.RebuildConfig(this.wrapperCache, "\nET\n");
                    }

                    AssemblyResolver.RebuildConfig(this.wrapperCache, "\nQ\n");

                    for (int j = 0; j < this.graphicsState.Count - 1; j++)
                    {
                        AssemblyResolver.RebuildConfig(this.wrapperCache, "\nQ");
                    }
                }

                if (this.categoryInitialized > 0)
                {
                    // The counter drops before the echo block, so at depth 1 this EMC is not
                    // copied and copying stops here.
                    this.categoryInitialized--;
                }
            }

            // Rebuilds the operator text from its parsed operands. BeginImage is excluded because
            // its bytes were copied in its own branch.
            if (this.categoryInitialized > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // For SCN and scn the numbers come before the pattern name. Example: "0.5 0.2 /P1
                // scn" arrives as doubleOperands {2, 0.5, 0.2} and objectOperands [/P1], and is
                // written back numbers first, then the name, then the operator.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        AssemblyResolver.DeployPartition((Stream)this.wrapperCache, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int j = 0; j < objectOperands.Count; j++)
                    {
                        objectOperands[j].DisposeProcess(this.lastCategory, 0);
                        this.wrapperCache.WriteByte((byte)' ');
                    }
                }
                else
                {
                    // Every other operator is written with its object operands first and then its
                    // numbers. Example: "/F1 12 Tf" is written as the name, a space, the 12, and
                    // then Tf.
                    for (int j = 0; j < objectOperands.Count; j++)
                    {
                        objectOperands[j].DisposeProcess(this.lastCategory, 0);
                        this.wrapperCache.WriteByte((byte)' ');
                    }

                    if (doubleOperands[0] > 0)
                    {
                        AssemblyResolver.DeployPartition((Stream)this.wrapperCache, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // Converts the operator type back into its content-stream keyword, which ends the
                // rebuilt line.
                var operatorToken = PdfContentStreamOperator.RemoveWindow(op);

                AssemblyResolver.RebuildConfig(this.wrapperCache, operatorToken + "\n");
            }
        }

        /// <summary>
        /// Writes one graphics state to the stream as operators: its CTM, line cap, join, width,
        /// miter limit, stroke and fill colour spaces and colours, and dash settings, each handed
        /// to a TemplateInfo helper. It then writes the font, rendering mode and text matrix inside
        /// its own BT and ET, because those operators belong in a text object. The prologue calls
        /// it once for each stack level.
        /// </summary>
        private void DisconnectComponent(Stream activeCancel, PdfGraphicsState optionsHandle)
        {
            TemplateInfo.DetachDomain(activeCancel, optionsHandle.CTM.M11, optionsHandle.CTM.M12, optionsHandle.CTM.M21, optionsHandle.CTM.M22, optionsHandle.CTM.TX, optionsHandle.CTM.TY);

            TemplateInfo.PublishFunction(activeCancel, (int)optionsHandle.LineCap);

            TemplateInfo.OpenStore(activeCancel, (int)optionsHandle.LineJoin);

            TemplateInfo.DeleteFile(activeCancel, optionsHandle.LineWidth);

            TemplateInfo.AllocateComponent(activeCancel, optionsHandle.MiterLimit);

            TemplateInfo.FreeBitmap(activeCancel, optionsHandle.StrokeColorSpaceID);

            // A colour is written with its pattern name when the colour space ID is Pattern or the
            // parsed colour space is of pattern type. Otherwise only the colour components are
            // written.
            if (optionsHandle.StrokeColorSpaceID == PdfNames.Pattern || ((optionsHandle.StrokeColorSpace != null) && (optionsHandle.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)))
            {
                TemplateInfo.IncreaseComponent(activeCancel, optionsHandle.StrokeColorSpace, optionsHandle.StrokePatternColorID, optionsHandle.StrokeColor, 0, optionsHandle.StrokeColor.Length);
            }
            else
            {
                TemplateInfo.DisconnectProcess(activeCancel, optionsHandle.StrokeColorSpace, optionsHandle.StrokeColor, 0, optionsHandle.StrokeColor.Length);
            }

            TemplateInfo.SavePartition(activeCancel, optionsHandle.FillColorSpaceID);

            if (optionsHandle.FillColorSpaceID == PdfNames.Pattern || ((optionsHandle.FillColorSpace != null) && (optionsHandle.FillColorSpace.Type == PdfColorSpaceType.Pattern)))
            {
                TemplateInfo.FormatMenu(activeCancel, optionsHandle.FillColorSpace, optionsHandle.FillPatternColorID, optionsHandle.FillColor, 0, optionsHandle.FillColor.Length);
            }
            else
            {
                TemplateInfo.QuoteIcon(activeCancel, optionsHandle.FillColorSpace, optionsHandle.FillColor, 0, optionsHandle.FillColor.Length);
            }

            TemplateInfo.CheckClient(activeCancel, optionsHandle.DashPattern, optionsHandle.DashPhase);

            // These text-state values are written even when no text object is open, so the state
            // matches whatever text follows. The closing ET leaves the stream outside a text
            // object.
            AssemblyResolver.RebuildConfig(activeCancel, "\nBT\n");

            if (!String.IsNullOrEmpty(optionsHandle.FontDictionaryID))
            {
                AssemblyResolver.RebuildConfig(activeCancel, optionsHandle.FontDictionaryID + " ");
                AssemblyResolver.DeployPartition(activeCancel, new double[] { optionsHandle.FontSize });
                AssemblyResolver.RebuildConfig(activeCancel, " Tf\n");
            }

            AssemblyResolver.DeleteBookmark(activeCancel, new long[] { (int)optionsHandle.TextRenderingMode });
            AssemblyResolver.RebuildConfig(activeCancel, " Tr\n");

            AssemblyResolver.DeployPartition(activeCancel, new double[] { optionsHandle.Tm.M11, optionsHandle.Tm.M12, optionsHandle.Tm.M21, optionsHandle.Tm.M22, optionsHandle.Tm.TX, optionsHandle.Tm.TY });
            AssemblyResolver.RebuildConfig(activeCancel, " Tm\n");

            AssemblyResolver.RebuildConfig(activeCancel, "\nET\n");
        }
    }
}
