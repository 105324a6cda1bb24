/*
 * Copies the part of a page content stream that lies inside one selected marked-content sequence
 * into a separate byte stream, and gathers a resource dictionary holding the named resources that
 * copy may need. HandleOperator is given each parsed operator: it keeps the graphics-state stack
 * current and counts marked-content nesting in _markedContentLevel. When a sequence whose property
 * dictionary value equals SaveMenu opens at level zero, it writes the saved graphics states so the
 * copy starts from the same state, then copies each operator with its operands until the matching
 * end closes the sequence. Inline images are read directly from the parser's input and copied byte
 * for byte. SaveMenu needs to be set before operators arrive; UncheckView and AllocateOutline hold
 * the results.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// Subclass of PdfContentParser that overrides HandleOperator and uses the base members
    /// graphicsState, context, cancelDisposed and workBuffer.
    /// </summary>
    internal class ViewProvider : PdfContentParser
    {
        #region Fields

        /// <summary>
        /// Value a property dictionary must carry for its sequence to be selected; read and written
        /// through SaveMenu.
        /// </summary>
        private string _layerName;

        /// <summary>
        /// Zero outside the selected sequence; 1 inside it, plus one for each marked-content
        /// sequence opened within it. Content is copied only while it is above zero.
        /// </summary>
        private int _markedContentLevel;

        /// <summary>
        /// True between BeginText and EndText, so a selection that starts or ends inside a text
        /// object can write the matching text-state markers.
        /// </summary>
        private bool _isText;

        /// <summary>
        /// Serializes COS objects (inline image dictionaries and object operands) into
        /// _visualContent.
        /// </summary>
        private NodeInvoker _visualXmlWriter;

        /// <summary>
        /// Receives the copied content.
        /// </summary>
        private PdfBlockStream _visualContent;

        /// <summary>
        /// Root resource dictionary returned by AllocateOutline; each category dictionary below is
        /// linked into it by name.
        /// </summary>
        private PdfCosDictionary _resources;

        /// <summary>
        /// XObjects painted inside the selection, keyed by their operand name.
        /// </summary>
        private PdfCosDictionary _xObjects;

        /// <summary>
        /// Fonts set anywhere in the stream, since the state written at the selection start can
        /// name the current font.
        /// </summary>
        private PdfCosDictionary _fonts;

        /// <summary>
        /// Named color spaces set anywhere in the stream, except three names that are not looked
        /// up.
        /// </summary>
        private PdfCosDictionary _colorSpaces;

        /// <summary>
        /// Graphics-state parameter dictionaries named anywhere in the stream.
        /// </summary>
        private PdfCosDictionary _extGStates;

        /// <summary>
        /// Shadings painted inside the selection.
        /// </summary>
        private PdfCosDictionary _shadings;

        /// <summary>
        /// Patterns named by SetStrokeColorN or SetFillColorN anywhere in the stream.
        /// </summary>
        private PdfCosDictionary _patterns;

        /// <summary>
        /// Property dictionaries of sequences opened inside the selection, including the one that
        /// opens it.
        /// </summary>
        private PdfCosDictionary _properties;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts from a fresh PdfGraphicsState when no inherited state is given.
        /// </summary>
        internal ViewProvider(PdfContentStreamContainer container, byte[] content) : this(container, new PdfGraphicsState(), content) { }

        internal ViewProvider(PdfContentStreamContainer container, PdfGraphicsState graphicsState, byte[] content)
            : base(container, graphicsState, content)
        {
            // Created before _visualXmlWriter, which is bound to this stream.
            this._visualContent = new PdfBlockStream();

            this._visualXmlWriter = new NodeInvoker(0, this._visualContent, new ClientOptions(), false);

            this._markedContentLevel = 0;

            this._isText = false;

            // Each category dictionary is created empty and linked below, so entries added while
            // parsing appear under AllocateOutline without further copying.
            this._xObjects = new PdfCosDictionary();
            this._fonts = new PdfCosDictionary();
            this._colorSpaces = new PdfCosDictionary();
            this._extGStates = new PdfCosDictionary();
            this._shadings = new PdfCosDictionary();
            this._patterns = new PdfCosDictionary();
            this._properties = new PdfCosDictionary();
            this._resources = new PdfCosDictionary();

            this._resources[PdfNames.XObject] = this._xObjects;
            this._resources[PdfNames.Font] = this._fonts;
            this._resources[PdfNames.ColorSpace] = this._colorSpaces;
            this._resources[PdfNames.ExtGState] = this._extGStates;
            this._resources[PdfNames.Shading] = this._shadings;
            this._resources[PdfNames.Pattern] = this._patterns;
            this._resources[PdfNames.Properties] = this._properties;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Updates state for the operator first and only then, if the selection is open, appends
        /// the operator and its operands to _visualContent. Because of this order the operator that
        /// opens the selection is itself copied, while the one that closes it is not. Operators
        /// without a branch below are only copied.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Taken before any push or pop, so for SaveGraphicsState it is the state being copied
            // and for other operators the state they change.
            PdfGraphicsState gstate = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state copies the current one, then gets an identity matrix, so each
                // stack entry holds only what was concatenated since its save; the selection start
                // writes each entry's matrix in stack order.
                PdfGraphicsState newGstate = new PdfGraphicsState();
                newGstate.UpdateFromGraphicsState(gstate);
                this.graphicsState.Push(newGstate);
                newGstate.CTM.M11 = 1;
                newGstate.CTM.M12 = 0;
                newGstate.CTM.M21 = 0;
                newGstate.CTM.M22 = 1;

                newGstate.CTM.TX = 0;
                newGstate.CTM.TY = 0;

            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Discards the top entry, returning to the state saved before it.
                PdfGraphicsState oldGstate = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(gstate, doubleOperands);
            }

            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Recorded only inside the selection; a use outside it never reaches the copy.
                if (this._markedContentLevel > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    // Looks the name up in the XObject category of the current resource context; a
                    // result that is not a stream is not recorded.
                    PdfCosStream xObjectStream = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                    if (xObjectStream != null)
                    {
                        this._xObjects[name] = xObjectStream;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Tracked so the selection start and end know whether a text object is open.
                this._isText = true;
                // The text matrix starts from identity at the start of each text
                // object.
                gstate.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this._isText = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(gstate);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;

                // Recorded at any level, because the state written when the selection opens
                // includes the current font name, which has to resolve in the collected resources.
                PdfCosDictionary font = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.Font, name) as PdfCosDictionary;

                if (font != null)
                {
                    this._fonts[name] = font;
                }

                // The size is the only numeric operand, so it sits at index 1, after the count at
                // index 0.
                gstate.FontSize = doubleOperands[1];
                gstate.FontDictionaryID = name.Value;

            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Recorded at any level, unlike XObjects and shadings.
                PdfCosName name = objectOperands[0] as PdfCosName;

                PdfCosDictionary extGState = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;

                if (extGState != null)
                {
                    this._extGStates[name] = extGState;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The base handler resolves the color space into gstate; the name is also kept so
                // WriteGraphicsState can write it back.
                this.HandleSetStrokeColorSpace(gstate, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;

                gstate.StrokeColorSpaceID = name.Value;

                // Names equal to any of these three values are not looked up; every other name
                // found in the resources is recorded, whatever the nesting level.
                if (name.Value != SelectionResolver.NavigateProcess(15597))
                {
                    if (name.Value != SelectionResolver.NavigateProcess(15618))
                    {
                        if (name.Value != SelectionResolver.NavigateProcess(15574))
                        {
                            PdfCosObject knownColorSpace = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                            if (knownColorSpace != null)
                            {
                                this._colorSpaces[name] = knownColorSpace;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same steps as SetStrokeColorSpace, for the fill side.
                this.HandleSetFillColorSpace(gstate, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName name = objectOperands[0] as PdfCosName;

                gstate.FillColorSpaceID = name.Value;

                if (name.Value != SelectionResolver.NavigateProcess(15597))
                {
                    if (name.Value != SelectionResolver.NavigateProcess(15618))
                    {
                        if (name.Value != SelectionResolver.NavigateProcess(15574))
                        {
                            PdfCosObject knownColorSpace = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                            if (knownColorSpace != null)
                            {
                                this._colorSpaces[name] = knownColorSpace;
                            }
                        }
                    }
                }
            }

            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Like XObjects, shadings are recorded only when painted inside the selection.
                if (this._markedContentLevel > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shadingDictionary = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;

                    if (shadingDictionary != null)
                    {
                        this._shadings[name] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary from the parser's input; the byte reads below
                // continue from where it stops.
                PdfCosDictionary _imageDictionary = this.cancelDisposed.SplitBookmark(this.workBuffer, 0L, 0);

                if (this._markedContentLevel > 0)
                {
                    // Inside the selection the dictionary is written between two fixed markers,
                    // serialized through _visualXmlWriter.
                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(623889));

                    _imageDictionary.FindTreeNode(this._visualXmlWriter, 0L);

                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(623898));
                }

                // Consumes the single separator byte after the dictionary; a CR followed by LF is
                // taken as one separator, so the data starts on the next byte.
                int currentByte = this.cancelDisposed.ResolveServer.ReadByte();

                // Bytes are always read to advance the input; they reach the copy only inside the
                // selection.
                if (this._markedContentLevel > 0)
                {
                    this._visualContent.WriteByte((byte)currentByte);
                }

                if (currentByte == '\r')
                {
                    if (this.cancelDisposed.ResolveServer.Peek() == '\n')
                    {
                        currentByte = this.cancelDisposed.ResolveServer.ReadByte();
                        if (this._markedContentLevel > 0)
                        {
                            this._visualContent.WriteByte((byte)currentByte);
                        }
                    }
                }

                // Expected data size in bytes; it stays 0 when the dictionary gives no size the
                // code can compute, and the end is then found only by scanning.
                long imageBytesLength = 0;

                // Missing entries fall back to 0, which the check below treats as an unknown size.
                int width = _imageDictionary.ListActivator(PdfNames.W, 0);

                int height = _imageDictionary.ListActivator(PdfNames.H, 0);

                int bitsPerComponent = _imageDictionary.ListActivator(SelectionResolver.NavigateProcess(622697), 0);

                // When the color space entry is absent the fallback is NavigateProcess(454745),
                // which the 1-bit case accepts, so such an image is sized at one bit per pixel.
                string colorSpaceType = _imageDictionary.ReplaceContext(SelectionResolver.NavigateProcess(452307), SelectionResolver.NavigateProcess(454745));

                // Any other bit depth or color space leaves the size at 0.
                if (width > 0 && height > 0 && bitsPerComponent != 0)
                {
                    if (bitsPerComponent == 8)
                    {
                        if (colorSpaceType == SelectionResolver.NavigateProcess(78171))
                        {
                            // Example: 8 bits and 10 by 20 pixels give 10 * 20 * 3 = 600 bytes
                            // here, 800 in the next case and 200 in the one after. The cast to
                            // long keeps the product from overflowing int.
                            imageBytesLength = (long)width * height * 3;
                        }
                        else if (colorSpaceType == SelectionResolver.NavigateProcess(78180))
                        {
                            imageBytesLength = (long)width * height * 4;
                        }
                        else if (colorSpaceType == SelectionResolver.NavigateProcess(623905))
                        {
                            imageBytesLength = (long)width * height;
                        }
                    }
                    if (bitsPerComponent == 1)
                    {
                        if (colorSpaceType == SelectionResolver.NavigateProcess(623905) || colorSpaceType == SelectionResolver.NavigateProcess(454745))
                        {
                            // Rows are padded to whole bytes: a width of 10 gives (10 + 7) / 8 = 2
                            // bytes per row, so 20 rows take 40 bytes.
                            imageBytesLength = ((width + 7L) / 8) * (height);
                        }
                    }
                }

                // Skipping a known size keeps the end scan from matching the end sequence inside
                // binary image data.
                if (imageBytesLength > 0)
                {
                    // The buffer is at most 4096 bytes: 600 bytes take one read, 10000 take reads
                    // of up to 4096, 4096 and 1808 bytes.
                    byte[] bytes = new byte[(int)Math.Min(imageBytesLength, 4096L)];

                    long remaining = imageBytesLength;

                    while (remaining > 0)
                    {
                        int read = this.cancelDisposed.ResolveServer.Read(bytes, 0, (int)Math.Min(remaining, (long)bytes.Length));

                        // An early end of input stops the copy; the scan below then continues from
                        // the current position.
                        if (read <= 0)
                        {
                            break;
                        }

                        if (this._markedContentLevel > 0)
                        {
                            this._visualContent.Write(bytes, 0, read);
                        }

                        remaining -= read;
                    }
                }
                else
                {
                    // With no known size the first data byte is read here so the scan starts on
                    // it; after a sized read, currentByte still holds the separator read earlier.
                    currentByte = this.cancelDisposed.ResolveServer.ReadByte();

                    if (this._markedContentLevel > 0)
                    {
                        this._visualContent.WriteByte((byte)currentByte);
                    }
                }

                int prevByte = 0;

                // Scans until end of input or the end sequence: an 'E' directly followed by 'I',
                // where the byte after the 'I' passes ImageSettings.ResolveServer and the byte
                // before the 'E' passes it or is '>' or '~'.
                while (currentByte != -1)
                {
                    if (currentByte == 'E')
                    {
                        currentByte = this.cancelDisposed.ResolveServer.ReadByte();

                        if (this._markedContentLevel > 0)
                        {
                            this._visualContent.WriteByte((byte)currentByte);
                        }

                        if (currentByte == 'I')
                        {
                            // Peek leaves the byte after the end sequence in the input for the
                            // parser.
                            if (ImageSettings.ResolveServer(this.cancelDisposed.ResolveServer.Peek()))
                            {
                                if (ImageSettings.ResolveServer(prevByte) || (prevByte == '>') || (prevByte == '~'))
                                {
                                    if (this._markedContentLevel > 0)
                                    {
                                        // Separates the copied end sequence from whatever is
                                        // copied next, since the generic copy step below skips
                                        // this operator.
                                        this._visualContent.WriteByte((byte)'\n');
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    // Reached when the current byte does not complete a matching end sequence.
                    prevByte = currentByte;

                    currentByte = this.cancelDisposed.ResolveServer.ReadByte();

                    if (this._markedContentLevel > 0)
                    {
                        this._visualContent.WriteByte((byte)currentByte);
                    }
                }

            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Numeric components go through the base handler; a trailing name operand selects
                // a pattern, recorded at any level and kept in gstate for the state dump.
                this.HandleSetStrokeColor(gstate, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary pattern = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this._patterns[name] = pattern;
                    }

                    // Written by WriteGraphicsState when the stroke side is in pattern mode.
                    gstate.StrokePatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of SetStrokeColorN.
                this.HandleSetFillColor(gstate, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary pattern = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this._patterns[name] = pattern;
                    }

                    gstate.FillPatternColorID = name.Value;
                }
            }

            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(gstate, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A sequence opened while the selection is already open always counts as nesting,
                // whatever its tag.
                bool isOptionalContent = this._markedContentLevel > 0;

                PdfCosDictionary propertyDictionary = null;

                // objectOperands[0] is the tag and objectOperands[1] the property name; a property
                // operand that is not a name leaves propertyDictionary null, so that sequence
                // cannot start the selection.
                PdfCosName tagName = objectOperands[0] as PdfCosName;
                PdfCosName propertyDictionaryName = objectOperands[1] as PdfCosName;

                if (propertyDictionaryName != null)
                {
                    propertyDictionary = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.Properties, propertyDictionaryName) as PdfCosDictionary;
                }

                // Only sequences with this fixed tag can start the selection.
                if (tagName.Value == SelectionResolver.NavigateProcess(455170))
                {
                    if (propertyDictionary != null)
                    {
                        // The dictionary's value for this key is compared with ordinal string
                        // equality to SaveMenu; string.Empty is passed as the fallback.
                        if (propertyDictionary.ReplaceContext(SelectionResolver.NavigateProcess(24452), string.Empty) == this._layerName)
                        {
                            isOptionalContent = true;

                            // A match nested inside an open selection only adds nesting; the state
                            // dump happens only at the outermost match.
                            if (this._markedContentLevel == 0)
                            {
                                NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25235));

                                // Empties the stack into a list in bottom-to-top order, so the
                                // states can be written from the outermost level inward and then
                                // pushed back unchanged.
                                int save = this.graphicsState.Count;

                                List<PdfGraphicsState> gstates = new List<PdfGraphicsState>();

                                while (this.graphicsState.Count > 0)
                                {
                                    gstates.Insert(0, this.graphicsState.Pop());
                                }

                                // Writes every level below the top, each followed by a fixed
                                // marker; with a stack of 3, entries 0 and 1 are written with two
                                // markers and the top follows at 659. The selection end writes
                                // Count - 1 closing markers, which balances only if the depth is
                                // the same there.
                                for (int i = 0; i < (save - 1); i++)
                                {
                                    this.WriteGraphicsState(this._visualContent, gstates[i]);

                                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25192));
                                }

                                for (int i = 0; i < gstates.Count; i++)
                                {
                                    this.graphicsState.Push(gstates[i]);
                                }

                                // gstate is the top entry, so this completes the dump with the
                                // current state.
                                this.WriteGraphicsState(this._visualContent, gstate);

                                // Inside a text object, writes the same text-state sequence as
                                // WriteGraphicsState but leaves off its final marker; the
                                // selection end writes that marker if _isText is still true.
                                if (this._isText)
                                {
                                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25342));
                                    if (!string.IsNullOrEmpty(gstate.FontDictionaryID))
                                    {
                                        NodeEditor.NavigateProcess(this._visualContent, gstate.FontDictionaryID + SelectionResolver.NavigateProcess(18973));
                                        NodeEditor.DisconnectForm((Stream)this._visualContent, new double[] { gstate.FontSize });
                                        NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25397));
                                    }
                                    NodeEditor.ResolveServer(this._visualContent, new long[] { (int)gstate.TextRenderingMode });
                                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25365));
                                    NodeEditor.DisconnectForm((Stream)this._visualContent, new double[] { gstate.Tm.M11, gstate.Tm.M12, gstate.Tm.M21, gstate.Tm.M22, gstate.Tm.TX, gstate.Tm.TY });
                                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25349));
                                }
                            }
                        }
                    }
                }
                // Raises the level for the selecting sequence and any sequence nested in the
                // selection; sequences outside it leave the level at 0.
                if (isOptionalContent)
                {
                    this._markedContentLevel++;
                }

                // Checked after the increment so the selecting sequence's own property dictionary
                // is recorded.
                if (this._markedContentLevel > 0)
                {
                    if (propertyDictionary != null)
                    {
                        this._properties[propertyDictionaryName] = propertyDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Without a property dictionary this operator can only add nesting inside an open
                // selection.
                if (this._markedContentLevel > 0)
                {
                    this._markedContentLevel++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Level 1 means this end closes the selection: the marker left off at 661 is
                // written if _isText is true, a fixed marker follows, and one closing marker is
                // written per saved level below the top, balancing the loop at 647.
                if (this._markedContentLevel == 1)
                {
                    if (this._isText)
                    {
                        NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(25404));
                    }

                    NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(623916));

                    for (int i = 0; i < (this.graphicsState.Count - 1); i++)
                    {
                        NodeEditor.NavigateProcess(this._visualContent, SelectionResolver.NavigateProcess(24974));
                    }
                }

                // Ends outside the selection keep the level at 0 instead of going negative.
                if (this._markedContentLevel > 0)
                {
                    this._markedContentLevel--;
                }
            }

            // Copies the operator while the selection is open; BeginImage is excluded because its
            // branch already copied its dictionary and bytes.
            if ((this._markedContentLevel > 0) && (op != PdfContentStreamOperatorType.BeginImage))
            {
                // For the N color operators numbers precede the pattern name: operands 0.5, 0.2,
                // 0.1 and a name are written as the three numbers, then the name.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // doubleOperands[0] holds the count of numeric operands, which follow at
                    // indexes 1 to count.
                    if (doubleOperands[0] > 0)
                    {
                        NodeEditor.DisconnectForm((Stream)this._visualContent, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].ExtractDockingPane(this._visualXmlWriter, 0L);
                        // A space byte (32) separates each serialized object from the next token.
                        this._visualContent.WriteByte((byte)32);
                    }
                }
                else
                {
                    // For other operators object operands come first, then numbers, as with a font
                    // name followed by its size.
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].ExtractDockingPane(this._visualXmlWriter, 0L);
                        this._visualContent.WriteByte((byte)32);
                    }

                    if (doubleOperands[0] > 0)
                    {
                        NodeEditor.DisconnectForm((Stream)this._visualContent, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // Converts the operator type back to its operator text, written after the operands
                // with a fixed terminator.
                string name = PdfContentStreamOperator.AddDirectory(op);

                NodeEditor.NavigateProcess(this._visualContent, name + SelectionResolver.NavigateProcess(25235));
            }
        }

        /// <summary>
        /// Writes a whole graphics state in a fixed order: transform matrix, line cap, join, width,
        /// miter limit, stroke and fill color spaces and colors, dash pattern, then the text-state
        /// sequence with font, rendering mode and text matrix.
        /// </summary>
        private void WriteGraphicsState(Stream writer, PdfGraphicsState gstate)
        {
            FileManager.FreeAddin(writer, gstate.CTM.M11, gstate.CTM.M12, gstate.CTM.M21, gstate.CTM.M22, gstate.CTM.TX, gstate.CTM.TY);
            FileManager.PrintControl(writer, (int)gstate.LineCap);
            FileManager.OrderForm(writer, (int)gstate.LineJoin);
            FileManager.UpdateGroup(writer, gstate.LineWidth);
            FileManager.ExitGroup(writer, gstate.MiterLimit);

            FileManager.DisposeServer(writer, gstate.StrokeColorSpaceID);

            // The pattern variant also writes the pattern name; it is chosen when the color space
            // ID equals this fixed value or the resolved color space is of pattern type.
            if (gstate.StrokeColorSpaceID == SelectionResolver.NavigateProcess(15641) || (gstate.StrokeColorSpace != null && gstate.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                FileManager.ReduceOutline(writer, gstate.StrokeColorSpace, gstate.StrokePatternColorID, gstate.StrokeColor, 0, gstate.StrokeColor.Length);
            }
            else
            {
                FileManager.SortContext(writer, gstate.StrokeColorSpace, gstate.StrokeColor, 0, gstate.StrokeColor.Length);
            }

            FileManager.HideTextFile(writer, gstate.FillColorSpaceID);

            // Same choice as for stroke, using the fill ID, space and pattern name.
            if (gstate.FillColorSpaceID == SelectionResolver.NavigateProcess(15641) || (gstate.FillColorSpace != null && gstate.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                FileManager.RemoveCommand(writer, gstate.FillColorSpace, gstate.FillPatternColorID, gstate.FillColor, 0, gstate.FillColor.Length);
            }
            else
            {
                FileManager.OpenPath(writer, gstate.FillColorSpace, gstate.FillColor, 0, gstate.FillColor.Length);
            }

            FileManager.ChangeResource(writer, gstate.DashPattern, gstate.DashPhase);

            NodeEditor.NavigateProcess(writer, SelectionResolver.NavigateProcess(25342));
            // The font is written only if one has been set; rendering mode and text matrix are
            // always written.
            if (!string.IsNullOrEmpty(gstate.FontDictionaryID))
            {
                NodeEditor.NavigateProcess(writer, gstate.FontDictionaryID + SelectionResolver.NavigateProcess(18973));
                NodeEditor.DisconnectForm(writer, new double[] { gstate.FontSize });
                NodeEditor.NavigateProcess(writer, SelectionResolver.NavigateProcess(25397));
            }
            NodeEditor.ResolveServer(writer, new long[] { (int)gstate.TextRenderingMode });
            NodeEditor.NavigateProcess(writer, SelectionResolver.NavigateProcess(25365));
            NodeEditor.DisconnectForm(writer, new double[] { gstate.Tm.M11, gstate.Tm.M12, gstate.Tm.M21, gstate.Tm.M22, gstate.Tm.TX, gstate.Tm.TY });
            NodeEditor.NavigateProcess(writer, SelectionResolver.NavigateProcess(25349));

            // Ends with the same marker the selection end writes for an open text object.
            NodeEditor.NavigateProcess(writer, SelectionResolver.NavigateProcess(25404));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Value the selection is matched against; set before operators arrive.
        /// </summary>
        internal string SaveMenu
        {
            get { return this._layerName; }
            set { this._layerName = value; }
        }

        /// <summary>
        /// The copied content; object operands and inline image dictionaries go through
        /// _visualXmlWriter, which was bound in the constructor to the stream created there.
        /// </summary>
        internal PdfBlockStream UncheckView
        {
            get
            {
                return this._visualContent;
            }
            set
            {
                this._visualContent = value;
            }
        }

        /// <summary>
        /// Root resource dictionary linking the category dictionaries filled while parsing.
        /// </summary>
        internal PdfCosDictionary AllocateOutline
        {
            get
            {
                return this._resources;
            }
            set
            {
                this._resources = value;
            }
        }

        #endregion
    }
}
