/*
 * Replays a parsed content stream and copies out only the part inside property-list marked content
 * whose properties dictionary carries a chosen optional content id, along with the resources that
 * part refers to. PdfContentParser calls HandleOperator once per operator. That method tracks a
 * graphics-state stack, an inside-text flag and a nesting depth, and files referenced fonts, color
 * spaces, patterns and similar entries into per-category dictionaries grouped under one resources
 * dictionary. When the matching marked content begins, the enclosing graphics states are written
 * first so the copied operators run under the same state. Every operator seen while the depth is
 * positive is then re-emitted, and the end that closes the selection writes the balancing tail.
 * The id is set through TestToolbox before parsing; the output and the collected resources are
 * read back through DisableMemory and JoinCondition.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Content;

using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Graphics.Images;
using MivaFen.Graphics.Operators;
using MivaFen.Internal.Fonts;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Uses the graphicsState stack, context, namesHandle and workBuffer inherited from
    /// PdfContentParser, and overrides only HandleOperator.
    /// </summary>
    internal class ContextSerializer : PdfContentParser
    {
        #region private fields

        /// <summary>
        /// Compared with the id read from a properties dictionary in the
        /// BeginMarkedContentPropertyList branch; it is assigned through TestToolbox before
        /// parsing.
        /// </summary>
        string optionalContentId; // cantains optional content id to serialize
        /// <summary>
        /// Zero means outside the selected content. A match sets it to 1, every nested
        /// marked-content begin adds one while it is positive, and each end subtracts one. Example:
        /// a match followed by a nested BeginMarkedContent gives 2; the first end drops it to 1,
        /// and the second, seen at 1, writes the closing output and drops it to 0.
        /// </summary>
        int serializationDepth; // nesting depth of the serialized marked content

        /// <summary>
        /// Set by BeginText and cleared by EndText. It decides whether text state is written again
        /// when serialization starts and whether an extra OpenNode call is made when it closes.
        /// </summary>
        bool insideTextObject;

        /// <summary>
        /// Receives outputStream in its constructor; image dictionaries and object operands are
        /// written through it.
        /// </summary>
        CommandConverter commandConverter;
        PdfBlockStream outputStream;
        /// <summary>
        /// Output resources dictionary. The constructor stores the seven category dictionaries
        /// below in it, so entries added to them during parsing appear here.
        /// </summary>
        PdfCosDictionary resources;

        // resource dictionaries actualy used
        PdfCosDictionary xObjectResources;
        /// <summary>
        /// Font, color space, ExtGState and pattern entries are recorded at any depth, since the
        /// state written at the start of serialization names the current font, color spaces and
        /// pattern ids. XObject, shading and properties entries are recorded only while the depth
        /// is positive.
        /// </summary>
        PdfCosDictionary fontResources;
        PdfCosDictionary colorSpaceResources;
        PdfCosDictionary extGStateResources;
        PdfCosDictionary shadingResources;
        PdfCosDictionary patternResources;
        PdfCosDictionary propertiesResources;

        #endregion // private fields

        #region ctors

        /// <summary>
        /// Starts parsing from a new default graphics state.
        /// </summary>
        internal ContextSerializer(PdfContentStreamContainer container, byte[] content)
            : this(container, new PdfGraphicsState(), content)
        {
        }

        /// <summary>
        /// gs is passed to the parser as its starting state; every field is set here, so only the
        /// optional content id is left to assign before parsing.
        /// </summary>
        internal ContextSerializer(PdfContentStreamContainer container, PdfGraphicsState gs, byte[] content)
            : base(container, gs, content)
        {
            this.outputStream = new PdfBlockStream();
            this.commandConverter = new CommandConverter(0, this.outputStream, new ResourceProvider(), false);

            this.serializationDepth = 0;
            this.insideTextObject = false;

            this.xObjectResources = new PdfCosDictionary();
            this.fontResources = new PdfCosDictionary();
            this.colorSpaceResources = new PdfCosDictionary();
            this.extGStateResources = new PdfCosDictionary();
            this.shadingResources = new PdfCosDictionary();
            this.patternResources = new PdfCosDictionary();
            this.propertiesResources = new PdfCosDictionary();

            this.resources = new PdfCosDictionary();
            this.resources[PdfNames.XObject] = this.xObjectResources;
            this.resources[PdfNames.Font] = this.fontResources;
            this.resources[PdfNames.ColorSpace] = this.colorSpaceResources;
            this.resources[PdfNames.ExtGState] = this.extGStateResources;
            this.resources[PdfNames.Shading] = this.shadingResources;
            this.resources[PdfNames.Pattern] = this.patternResources;
            this.resources[PdfNames.Properties] = this.propertiesResources;
        }

        #endregion // ctors

        #region internal properties

        /// <summary>
        /// Optional content id to extract; it must be set before parsing reaches the marked content
        /// that carries it.
        /// </summary>
        internal string TestToolbox
        {
            get { return this.optionalContentId; }
            set { this.optionalContentId = value; }
        }

        /// <summary>
        /// Stream that receives the extracted operators and state.
        /// </summary>
        internal PdfBlockStream DisableMemory
        {
            get { return this.outputStream; }
            set { this.outputStream = value; }
        }

        /// <summary>
        /// Resources dictionary for the extracted content; its category subdictionaries are filled
        /// during parsing.
        /// </summary>
        internal PdfCosDictionary JoinCondition
        {
            get { return this.resources; }
            set { this.resources = value; }
        }

        #endregion internal properties

        #region public methods

        /// <summary>
        /// Updates the tracked state for one operator, registers any resource it names, and
        /// re-emits the operator while serializationDepth is positive. Marked-content operators
        /// change the depth before the write section at the end runs. As a result, the
        /// property-list operator that starts the selection is already counted and gets written,
        /// while the end that closes it finds the depth at 0. Inline images write their own bytes
        /// and are excluded from that section.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // gs is the state before this operator. SaveGraphicsState pushes a copy of it, and the
            // other branches change it in place.
            var gs = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                var newGs = new PdfGraphicsState();
                newGs.UpdateFromGraphicsState(gs);
                this.graphicsState.Push(newGs);

                #region reset ctm
                // Each saved level's CTM starts from identity, so a level holds only transforms
                // concatenated after its save. The state written when serialization starts emits
                // every level in stack order, so the levels combine instead of the outer transform
                // being applied twice.
                newGs.CTM.M11 = 1;
                newGs.CTM.M12 = 0;
                newGs.CTM.M21 = 0;
                newGs.CTM.M22 = 1;
                newGs.CTM.TX = 0;
                newGs.CTM.TY = 0;
                #endregion // reset ctm
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Popping returns to the level below, which still holds its own CTM.
                this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Forms are needed only when this operator is itself written, so they are
                // registered only inside the selected content.
                if (this.serializationDepth > 0)
                {
                    var name = objectOperands[0] as PdfCosName;

                    var form = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                    if (form != null)
                    {
                        this.xObjectResources[name] = form;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.insideTextObject = true;

                // The text matrix starts as identity. The page transform is written separately
                // through the CTM, so the text state does not include it.
                gs.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.insideTextObject = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(gs);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // The font is registered at any depth, because the state written at the start of
                // serialization uses the font id stored below even if the font was chosen earlier.
                var key = objectOperands[0] as PdfCosName;

                var resource = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.Font, key) as PdfCosDictionary;
                if (resource != null)
                {
                    this.fontResources[key] = resource;
                }

                // doubleOperands[0] holds the count of numbers, so the size is at index 1; for
                // "/F1 12 Tf" the array is {1, 12}.
                gs.FontSize = doubleOperands[1];
                gs.FontDictionaryID = key.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                var key = objectOperands[0] as PdfCosName;

                var resource = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.ExtGState, key) as PdfCosDictionary;

                if (resource != null)
                {
                    this.extGStateResources[key] = resource;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                this.HandleSetStrokeColorSpace(gs, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                #region build color space resource
                var csName = objectOperands[0] as PdfCosName;
                // Stored so WriteGraphicsState can name the stroke color space when serialization
                // starts.
                gs.StrokeColorSpaceID = csName.Value;

                // A name equal to any of these three is not looked up in the ColorSpace resources;
                // any other name that resolves is added.
                if (csName.Value != FunctionResolver.OpenNode(14929) &&
                    csName.Value != FunctionResolver.OpenNode(14950) &&
                    csName.Value != FunctionResolver.OpenNode(14906))
                {
                    var colorSpace = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.ColorSpace, csName);

                    if (colorSpace != null)
                    {
                        this.colorSpaceResources[csName] = colorSpace;
                    }
                }
                #endregion // build color space resource
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(gs, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                #region build color space resource
                var csName = objectOperands[0] as PdfCosName;
                // Fill counterpart of the stroke branch above; it stores FillColorSpaceID and
                // registers the same way.
                gs.FillColorSpaceID = csName.Value;

                if (csName.Value != FunctionResolver.OpenNode(14929) &&
                    csName.Value != FunctionResolver.OpenNode(14950) &&
                    csName.Value != FunctionResolver.OpenNode(14906))
                {
                    var colorSpace = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.ColorSpace, csName);

                    if (colorSpace != null)
                    {
                        this.colorSpaceResources[csName] = colorSpace;
                    }
                }
                #endregion // build color space resource
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // As with forms, shadings are registered only while the operator is being written.
                if (this.serializationDepth > 0)
                {
                    var name = objectOperands[0] as PdfCosName;
                    var shading = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;

                    if (shading != null)
                    {
                        this.shadingResources[name] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The image dictionary is built from workBuffer. This branch then reads the image
                // data itself from namesHandle.OrderMenuItem, up to and including the terminating
                // E and I.
                var image = this.namesHandle.RebuildToolbar(this.workBuffer, 0L, 0);

                #region write image
                // The dictionary is written between two OpenNode calls only inside the selected
                // content. The bytes below are read at any depth but written only while the depth
                // is positive.
                if (this.serializationDepth > 0)
                {
                    ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(623868));
                    image.DetachSymbol(this.commandConverter, 0L);
                    ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(623877));
                }
                #endregion // write image

                #region write image binary content
                // First byte after the dictionary. When it is a CR followed by LF, the LF is
                // consumed too, so the counted data starts after both.
                int c = this.namesHandle.OrderMenuItem.ReadByte();

                if (this.serializationDepth > 0)
                {
                    this.outputStream.WriteByte((byte)c);
                }

                if (c == '\x0D' && this.namesHandle.OrderMenuItem.Peek() == '\x0A')
                {
                    c = this.namesHandle.OrderMenuItem.ReadByte();

                    if (this.serializationDepth > 0)
                    {
                        this.outputStream.WriteByte((byte)c);
                    }
                }

                #region skip image bytes
                // A data size is derived only for the combinations below; anything else leaves 0.
                // Example: w=10, h=5, bpc=8 gives 150, 200 or 50 bytes for the names using 3, 4 or
                // 1 bytes per pixel. With bpc=1, rows are padded to whole bytes, so w=10 gives
                // (10+7)/8 = 2 bytes per row, 10 in all.
                long length = 0;
                int w = image.PublishPartition(PdfNames.W, 0);
                int h = image.PublishPartition(PdfNames.H, 0);
                int bpc = image.PublishPartition(FunctionResolver.OpenNode(622676), 0);
                string csName = image.NavigateControl(FunctionResolver.OpenNode(452307), FunctionResolver.OpenNode(454745));

                if (w != 0 && h != 0 && bpc != 0)
                {
                    if (bpc == 8)
                    {
                        if (csName == FunctionResolver.OpenNode(79151))
                        {
                            length = (long)w * h * 3;
                        }
                        else if (csName == FunctionResolver.OpenNode(79160))
                        {
                            length = (long)w * h * 4;
                        }
                        else if (csName == FunctionResolver.OpenNode(623884))
                        {
                            length = (long)w * h;
                        }
                    }
                    else if (bpc == 1)
                    {
                        if (csName == FunctionResolver.OpenNode(623884) || csName == FunctionResolver.OpenNode(454745))
                        {
                            length = (((long)w + 7) / 8) * h;
                        }
                    }
                }

                if (length > 0)
                {
                    byte[] bytes = new byte[(int)Math.Min(length, 4096L)];
                    long remaining = length;

                    while (remaining > 0)
                    {
                        // Each read requests no more than remains, so no bytes past the counted
                        // data are consumed here.
                        int b = this.namesHandle.OrderMenuItem.Read(bytes, 0, (int)Math.Min(remaining, (long)bytes.Length));
                        if (b <= 0)
                        {
                            break;
                        }

                        if (this.serializationDepth > 0)
                        {
                            this.outputStream.Write(bytes, 0, b);
                        }

                        remaining -= b;
                    }
                }
                else
                {
                    // Without a known size, one more byte is read, so c holds the first data byte
                    // that the scan below examines.
                    c = this.namesHandle.OrderMenuItem.ReadByte();

                    if (this.serializationDepth > 0)
                    {
                        this.outputStream.WriteByte((byte)c);
                    }
                }
                #endregion // skip image bytes

                // Scans for E followed by I. A match is accepted only when the next byte passes
                // FunctionSettings.OrderMenuItem and the byte before E (kept in c2) passes it or
                // is '>' or '~'. Every byte read is copied while the depth is positive, and end of
                // stream (-1) also ends the loop.
                int c2 = 0;
                while (c != -1)
                {
                    if (c == 'E')
                    {
                        c = this.namesHandle.OrderMenuItem.ReadByte();
                        if (this.serializationDepth > 0)
                        {
                            this.outputStream.WriteByte((byte)c);
                        }

                        if (c == 'I')
                        {
                            if (FunctionSettings.OrderMenuItem(this.namesHandle.OrderMenuItem.Peek()))
                            {
                                if (FunctionSettings.OrderMenuItem(c2) || c2 == '>' || c2 == '~')
                                {
                                    if (this.serializationDepth > 0)
                                    {
                                        // Separates the accepted marker from whatever is written
                                        // next.
                                        this.outputStream.WriteByte((byte)'\n');
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    c2 = c;
                    c = this.namesHandle.OrderMenuItem.ReadByte();
                    if (this.serializationDepth > 0)
                    {
                        this.outputStream.WriteByte((byte)c);
                    }
                }
                #endregion // write image binary content
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Numeric components use the same handler as SetStrokeColor. A first object
                // operand is treated as a pattern name: it is registered at any depth and stored
                // as StrokePatternColorID for WriteGraphicsState.
                this.HandleSetStrokeColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;

                    var pattern = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patternResources[name] = pattern;
                    }

                    gs.StrokePatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of the pattern-aware stroke branch above, storing
                // FillPatternColorID.
                this.HandleSetFillColor(gs, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var name = objectOperands[0] as PdfCosName;

                    var pattern = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patternResources[name] = pattern;
                    }

                    gs.FillPatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // check for optional content
                bool beginSerialization = this.serializationDepth > 0;

                // beginSerialization starts true when already inside the selected content, so
                // nested property-list marked content only deepens the count.
                PdfCosDictionary dictResource = null;

                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName properties = objectOperands[1] as PdfCosName;

                if (properties != null)
                {
                    dictResource = PdfContentStreamContainer.AttachTemplate(this.context as PdfCosDictionary, PdfNames.Properties, properties) as PdfCosDictionary;
                }

                // Only this tag, with a properties name that resolves to a dictionary, is checked
                // for the id; the id is read from that dictionary with a default when the entry is
                // absent.
                if (tag.Value == FunctionResolver.OpenNode(455170) && dictResource != null)
                {
                    string id = dictResource.NavigateControl(FunctionResolver.OpenNode(23799), "");
                    if (id == this.optionalContentId)
                    {
                        beginSerialization = true;

                        // The leading state is written only when entering from depth 0; a matching
                        // dictionary nested inside the selection only raises the depth.
                        if (this.serializationDepth == 0)
                        {
                            ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24582));

                            // Pops the whole stack with Insert(0), so states[0] is the bottom
                            // level and states[d-1] the current one. The outer d-1 levels are each
                            // written followed by an OpenNode call, then the stack is pushed back
                            // unchanged. Example: with three levels, two outer states and two
                            // calls are written, then the current state.
                            int d = this.graphicsState.Count;
                            List<PdfGraphicsState> states = new List<PdfGraphicsState>();
                            while (this.graphicsState.Count > 0)
                            {
                                states.Insert(0, this.graphicsState.Pop());
                            }

                            int i;
                            for (i = 0; i < d - 1; i++)
                            {
                                this.WriteGraphicsState(this.outputStream, states[i]);
                                ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24539));
                            }

                            for (i = 0; i < states.Count; i++)
                            {
                                this.graphicsState.Push(states[i]);
                            }

                            // gs was peeked before the stack was emptied and refilled, so it is
                            // still the current level.
                            this.WriteGraphicsState(this.outputStream, gs);

                            // Inside a text object, font, rendering mode and Tm are written again
                            // after the full state, with Tm holding what was set since the last
                            // BeginText.
                            if (this.insideTextObject)
                            {
                                #region write text space state
                                ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24689));

                                if (!String.IsNullOrEmpty(gs.FontDictionaryID))
                                {
                                    ActionDictionary.OpenNode(this.outputStream, gs.FontDictionaryID + FunctionResolver.OpenNode(18305));
                                    ActionDictionary.NavigateMenuItem((Stream)this.outputStream, new double[] { gs.FontSize });
                                    ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24744));
                                }

                                // The rendering mode goes out as an integer through the long[]
                                // overload.
                                ActionDictionary.OrderMenuItem(this.outputStream, new long[] { (int)gs.TextRenderingMode });
                                ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24712));

                                ActionDictionary.NavigateMenuItem((Stream)this.outputStream, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
                                ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24696));
                                #endregion // write text space state
                            }
                        }
                    }
                }

                if (beginSerialization)
                {
                    this.serializationDepth++;
                }

                // Includes the starting dictionary, because the depth was raised just above.
                if (this.serializationDepth > 0 && dictResource != null)
                {
                    this.propertiesResources[properties] = dictResource;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Counted only inside the selection, so its matching end does not close the
                // selection early.
                if (this.serializationDepth > 0)
                {
                    this.serializationDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this end closes the selection. It makes an extra OpenNode call
                // when inside a text object, then a closing call, then one call per stack level
                // below the top. That matches the d-1 written at the start when the stack is as
                // deep as it was then.
                if (this.serializationDepth == 1)
                {
                    if (this.insideTextObject)
                    {
                        ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24751));
                    }

                    ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(623895));

                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        ActionDictionary.OpenNode(this.outputStream, FunctionResolver.OpenNode(24321));
                    }
                }

                // Ends outside any selection leave the depth at 0 instead of making it negative.
                if (this.serializationDepth > 0)
                {
                    this.serializationDepth--;
                }
            }

            #region write operator parameters
            // Re-emits the operator as operands followed by its name; doubleOperands[0] is the
            // number of values that follow it in the array.
            if (this.serializationDepth > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // For the N color operators, numbers come before names, so pattern components
                // precede the pattern name. Other operators put names first, as in "/F1 12 Tf".
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        ActionDictionary.NavigateMenuItem((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        // Each object operand is written through commandConverter and followed by
                        // a space so consecutive tokens stay apart.
                        objectOperands[i].ResolveOutline(this.commandConverter, 0L);
                        this.outputStream.WriteByte((byte)' ');
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].ResolveOutline(this.commandConverter, 0L);
                        this.outputStream.WriteByte((byte)' ');
                    }

                    if (doubleOperands[0] > 0)
                    {
                        ActionDictionary.NavigateMenuItem((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The operator's name comes from its enum value and is written with a trailing
                // OpenNode string.
                string opName = PdfContentStreamOperator.ShowAspect(op);

                ActionDictionary.OpenNode(this.outputStream, opName + FunctionResolver.OpenNode(24582));
            }
            #endregion // write operator parameters
        }

        #endregion // public methods

        #region private methods

        /// <summary>
        /// Writes a full state snapshot for the start of serialization: CTM, line cap, join, width,
        /// miter limit, stroke and fill color spaces and colors, and dash pattern. It ends with a
        /// text block holding font, size, rendering mode and Tm between two OpenNode calls.
        /// </summary>
        private void WriteGraphicsState(Stream stream, PdfGraphicsState gs)
        {
            ActivityContext.SortCommand(stream, gs.CTM.M11, gs.CTM.M12, gs.CTM.M21, gs.CTM.M22, gs.CTM.TX, gs.CTM.TY);
            ActivityContext.AttachAspect(stream, (int)gs.LineCap);
            ActivityContext.SplitTeltanex(stream, (int)gs.LineJoin);
            ActivityContext.SortContext(stream, gs.LineWidth);
            ActivityContext.SearchView(stream, gs.MiterLimit);

            ActivityContext.DisableOptions(stream, gs.StrokeColorSpaceID);
            // When the ID matches this name or the resolved space is a Pattern, the overload
            // taking StrokePatternColorID is used so the pattern name is written with the
            // components.
            if (gs.StrokeColorSpaceID == FunctionResolver.OpenNode(14973) || (gs.StrokeColorSpace != null && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                ActivityContext.DisconnectNetwork(stream, gs.StrokeColorSpace, gs.StrokePatternColorID, gs.StrokeColor, 0, gs.StrokeColor.Length);
            }
            else
            {
                ActivityContext.TestOptions(stream, gs.StrokeColorSpace, gs.StrokeColor, 0, gs.StrokeColor.Length);
            }

            ActivityContext.SplitXmlFile(stream, gs.FillColorSpaceID);
            // Fill counterpart of the stroke check, passing FillPatternColorID.
            if (gs.FillColorSpaceID == FunctionResolver.OpenNode(14973) || (gs.FillColorSpace != null && gs.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                ActivityContext.AttachPartition(stream, gs.FillColorSpace, gs.FillPatternColorID, gs.FillColor, 0, gs.FillColor.Length);
            }
            else
            {
                ActivityContext.DisposeIcon(stream, gs.FillColorSpace, gs.FillColor, 0, gs.FillColor.Length);
            }

            ActivityContext.PrintCommand(stream, gs.DashPattern, gs.DashPhase);

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24689));

            // The font entry is skipped until a font has been set; rendering mode and Tm are
            // always written.
            if (!String.IsNullOrEmpty(gs.FontDictionaryID))
            {
                ActionDictionary.OpenNode(stream, gs.FontDictionaryID + FunctionResolver.OpenNode(18305));
                ActionDictionary.NavigateMenuItem(stream, new double[] { gs.FontSize });
                ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24744));
            }

            ActionDictionary.OrderMenuItem(stream, new long[] { (int)gs.TextRenderingMode });
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24712));

            ActionDictionary.NavigateMenuItem(stream, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24696));

            ActionDictionary.OpenNode(stream, FunctionResolver.OpenNode(24751));
        }

        #endregion // private methods
    }
}
