/*
 * Rebuilds one marked-content section of a content stream as a standalone stream. As the base
 * parser feeds operators to HandleOperator, the graphics state stack is tracked. When a
 * property-list section whose entry equals ExitAssembly opens, extractDepth becomes nonzero and
 * the current stack and text state are written to outputStream as a prefix. Every following
 * operator is then re-serialized there until the matching end. Resources named along the way are
 * copied into sub-dictionaries of the dictionary exposed as ReplaceMenuItem, so the output and
 * that dictionary together form the extracted content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
    internal class MemoryLayout : PdfContentParser
    {

        #region Fields

        /// <summary>
        /// Value the property list entry must equal for a marked-content section to be extracted;
        /// read and written through ExitAssembly.
        /// </summary>
        private string markedContentId;

        /// <summary>
        /// Nesting counter for the section being copied: 0 means nothing is copied, 1 is the
        /// selected section itself, and each marked-content operator opened inside it adds one
        /// until its end removes it again.
        /// </summary>
        private int extractDepth;

        /// <summary>
        /// True between the text-begin and text-end operators, so the prefix and the closing output
        /// know whether a text object is open.
        /// </summary>
        private bool insideTextObject;

        /// <summary>
        /// Serializes operand objects and inline image dictionaries; it is constructed over the
        /// stream created in the constructor.
        /// </summary>
        private EditorStack objectWriter;

        /// <summary>
        /// Receives the extracted content: the prefix, each re-emitted operator with its operands,
        /// and raw inline image bytes.
        /// </summary>
        private PdfBlockStream outputStream;

        /// <summary>
        /// Root resource dictionary; the constructor links each of the seven sub-dictionaries below
        /// into it under its category name, so entries added to them during parsing show up here.
        /// </summary>
        private PdfCosDictionary resources;

        private PdfCosDictionary xObjects;

        private PdfCosDictionary fonts;

        private PdfCosDictionary colorSpaces;

        private PdfCosDictionary shadings;

        private PdfCosDictionary extGStates;

        private PdfCosDictionary patterns;

        private PdfCosDictionary properties;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts from a fresh PdfGraphicsState as the only initial state.
        /// </summary>
        internal MemoryLayout(PdfContentStreamContainer contentStreamContainer, byte[] contentData)
            : this(contentStreamContainer, new PdfGraphicsState(), contentData)
        {           
        }

        internal MemoryLayout(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialState, byte[] contentData)
            : base(contentStreamContainer, initialState, contentData)
        {
            // The output stream must exist before objectWriter, which is constructed over it.
            this.outputStream = new PdfBlockStream();
            this.objectWriter = new EditorStack(0, this.outputStream, new ActivityTable(), false);

            this.extractDepth = 0;
            this.insideTextObject = false;

            this.xObjects = new PdfCosDictionary();
            this.fonts = new PdfCosDictionary();
            this.colorSpaces = new PdfCosDictionary();
            this.extGStates = new PdfCosDictionary();
            this.shadings = new PdfCosDictionary();
            this.patterns = new PdfCosDictionary();
            this.properties = new PdfCosDictionary();

            // The sub-dictionaries are created first and then linked in, so the fields and the
            // resource dictionary share the same instances.
            this.resources = new PdfCosDictionary();
            this.resources[PdfNames.XObject] = this.xObjects;
            this.resources[PdfNames.Font] = this.fonts;
            this.resources[PdfNames.ColorSpace] = this.colorSpaces;
            this.resources[PdfNames.ExtGState] = this.extGStates;
            this.resources[PdfNames.Shading] = this.shadings;
            this.resources[PdfNames.Pattern] = this.patterns;
            this.resources[PdfNames.Properties] = this.properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Identifier compared against the property list entry when a marked-content section opens;
        /// only a matching section starts extraction, so it must be set before parsing.
        /// </summary>
        internal string ExitAssembly
        {
            get { return this.markedContentId; }
            set { this.markedContentId = value; }
        }

        /// <summary>
        /// Setting this replaces the stream that direct writes go to, but objectWriter is not
        /// rebuilt and keeps the stream it was constructed with.
        /// </summary>
        internal PdfBlockStream InsertOptions
        {
            get { return this.outputStream; }
            set { this.outputStream = value; }
        }

        /// <summary>
        /// Setting this swaps the returned dictionary only; the sub-dictionary fields keep filling
        /// the dictionaries built in the constructor.
        /// </summary>
        internal PdfCosDictionary ReplaceMenuItem
        {
            get { return this.resources; }
            set { this.resources = value; }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Updates the tracked graphics state for each operator, collects the resources it names,
        /// and, while extractDepth is above zero, writes the operator with its operands to
        /// outputStream at the end. doubleOperands[0] holds the count of numeric operands and the
        /// values follow from index 1, which is why the font size is read at index 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Top of the stack before this operator; after a save it still points at the parent
            // state, and after a restore at the popped one.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new level copies the parent state and then resets its CTM to identity, so
                // each level's matrix starts fresh instead of repeating the parent's; the prefix
                // written when extraction starts writes every level's matrix in stack order.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(newState);

                newState.CTM.M11 = 1;
                newState.CTM.M12 = 0;
                newState.CTM.M21 = 0;
                newState.CTM.M22 = 1;
                newState.CTM.TX = 0;
                newState.CTM.TY = 0;
            }
            else if(op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects and shadings are only collected while extracting, whereas fonts,
                // graphics state parameters, color spaces and patterns are collected in any case;
                // font, color space and pattern names kept in the graphics state may be written by
                // the prefix before extraction is under way.
                if (this.extractDepth > 0)
                {
                    PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;
                    PdfCosStream ds = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.XObject, nameOperand1) as PdfCosStream;
                    if (ds != null)
                    {
                        this.xObjects[nameOperand1] = ds;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.insideTextObject = true;

                // The text matrix starts as identity. The CTM is kept and replayed separately, so
                // it is not folded into the text matrix.
                graphicsState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.insideTextObject = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(graphicsState);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // The font resource is recorded whenever it resolves, and the name and size are
                // stored in the state in any case, so the prefix can repeat them later.
                PdfCosName fontSubtypeName = objectOperands[0] as PdfCosName;
                
                PdfCosDictionary fontDictionary = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.Font, fontSubtypeName) as PdfCosDictionary;
                if (fontDictionary != null)
                {
                    this.fonts[fontSubtypeName] = fontDictionary;
                }

                 graphicsState.FontSize = doubleOperands[1];
                 graphicsState.FontDictionaryID = fontSubtypeName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName graphicsStateParametersName1 = objectOperands[0] as PdfCosName;

                PdfCosDictionary graphicsStateParameters = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.ExtGState, graphicsStateParametersName1) as PdfCosDictionary;
                if (graphicsStateParameters != null)
                {
                    this.extGStates[graphicsStateParametersName1] = graphicsStateParameters;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The name becomes the state's stroke color space ID; three names from
                // SolutionSettings are not looked up, and any other name is copied into
                // colorSpaces when it resolves.
                HandleSetStrokeColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;
                graphicsState.StrokeColorSpaceID = nameOperand1.Value;
                if (nameOperand1.Value != SolutionSettings.CloneDialog(15281))
                {
                    if (nameOperand1.Value != SolutionSettings.CloneDialog(15302))
                    {
                        if (nameOperand1.Value != SolutionSettings.CloneDialog(15258))
                        {
                            PdfCosObject csRes = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.ColorSpace, nameOperand1);
                            if (csRes != null)
                            {
                                this.colorSpaces[nameOperand1] = csRes;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same checks as the stroke branch, applied to the fill color space.
                HandleSetFillColorSpace(graphicsState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;
                graphicsState.FillColorSpaceID = nameOperand1.Value;
                if (nameOperand1.Value != SolutionSettings.CloneDialog(15281))
                {
                    if (nameOperand1.Value != SolutionSettings.CloneDialog(15302))
                    {
                        if (nameOperand1.Value != SolutionSettings.CloneDialog(15258))
                        {
                            PdfCosObject csRes = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.ColorSpace, nameOperand1);
                            if (csRes != null)
                            {
                                this.colorSpaces[nameOperand1] = csRes;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // As with XObjects, shadings are only gathered inside the extracted section.
                if (this.extractDepth > 0)
                {
                    PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shadingDictionary = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.Shading, nameOperand1) as PdfCosDictionary;
                    if (shadingDictionary != null)
                    {
                        this.shadings[nameOperand1] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image parameter dictionary from the underlying reader; the data
                // that follows is consumed here byte by byte, and the generic re-emit at the end
                // skips this operator.
                PdfCosDictionary pars = this.parentReason.DisconnectQueue(this.workBuffer, 0L, 0);

                if (this.extractDepth > 0)
                {
                    // When extracting, the dictionary is written between two fixed strings so the
                    // output keeps the image header.
                    MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(623265));
                    pars.InsertImage(this.objectWriter, 0L);
                    MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(623274));
                }

                // Consumes the byte that separates the header from the data; a 13 followed by a 10
                // is consumed as one two-byte separator.
                int symbol = this.parentReason.SaveMethod.ReadByte();

                if (this.extractDepth > 0)
                {
                    this.outputStream.WriteByte((byte)symbol);
                }

                if (symbol == 13)
                {
                    if (this.parentReason.SaveMethod.Peek() == 10)
                    {
                        symbol = this.parentReason.SaveMethod.ReadByte();

                        if (this.extractDepth > 0)
                        {
                            this.outputStream.WriteByte((byte)symbol);
                        }
                    }
                }

                // Expected data size comes from width, height, bits per component and the color
                // space name, which defaults to a SolutionSettings string when absent. For 8 bits,
                // one of three names gives 3, 4 or 1 bytes per pixel, e.g. 10 by 5 at 3 bytes is
                // 150; for 1 bit, rows round up to whole bytes, e.g. width 10 gives (10 + 7) / 8 =
                // 2 bytes per row, 10 bytes for 5 rows. Any other combination leaves 0.
                long imageLength = 0;
                int width = pars.RegisterImage(PdfNames.W, 0);
                int height = pars.RegisterImage(PdfNames.H, 0);
                int bits = pars.RegisterImage(SolutionSettings.CloneDialog(622073), 0);
                string colorSpace = pars.ToggleAspect(SolutionSettings.CloneDialog(451683), SolutionSettings.CloneDialog(454121));
                if (width > 0 && height > 0 && bits != 0)
                {
                    if (bits == 8)
                    {
                        if (colorSpace == SolutionSettings.CloneDialog(77855))
                        {
                            imageLength = (long)width * height * 3;
                        }
                        else if (colorSpace == SolutionSettings.CloneDialog(77864))
                        {
                            imageLength = (long)width * height * 4;
                        }
                        else if (colorSpace == SolutionSettings.CloneDialog(623281))
                        {
                            imageLength = (long)width * height;
                        }
                    }
                    else if (bits == 1)
                    {
                        if (colorSpace == SolutionSettings.CloneDialog(623281) || colorSpace == SolutionSettings.CloneDialog(454121))
                        {
                            imageLength = (((long)width + 7) / 8) * height;
                        }
                    }
                }

                // A size of 0 or above int.MaxValue means the length is unknown, so the data is
                // scanned instead of read by count.
                int channels = (imageLength > 0 && imageLength <= int.MaxValue) ? (int)imageLength : 0;

                if (channels > 0)
                {
                    // Reads the known length in chunks of at most 65536 bytes, copying each chunk
                    // when extracting; a read of zero or less ends the loop early at end of
                    // stream.
                    byte[] buffer = new byte[Math.Min(channels, 65536)];
                    int remaining = channels;

                    while (remaining > 0)
                    {
                        int bytesRead = this.parentReason.SaveMethod.Read(buffer, 0, Math.Min(remaining, buffer.Length));
                        if (bytesRead <= 0)
                        {
                            break;
                        }

                        if (this.extractDepth > 0)
                        {
                            this.outputStream.Write(buffer, 0, bytesRead);
                        }

                        remaining -= bytesRead;
                    }
                }
                else
                {
                    // With an unknown length, the first data byte is read here so the scan below
                    // starts on it.
                    symbol = this.parentReason.SaveMethod.ReadByte();

                    if (this.extractDepth > 0)
                    {
                        this.outputStream.WriteByte((byte)symbol);
                    }
                }

                // Previous byte seen by the scan; 0 before any byte has been read.
                int first = 0;

                // Scans to the end marker: a 69 then a 73, where the peeked byte after the 73
                // passes Dialog.SaveMethod and the byte before the 69 passes it too or is 62 or
                // 126. Every byte read is copied when extracting; on a match a 10 is appended and
                // the reader is left just after the 73. Reaching -1 means end of stream without a
                // marker.
                while (symbol != -1)
                {
                    if (symbol == 69)
                    {
                        symbol = this.parentReason.SaveMethod.ReadByte();

                        if (this.extractDepth > 0)
                        {
                            this.outputStream.WriteByte((byte)symbol);
                        }

                        if (symbol == 73)
                        {
                            if (Dialog.SaveMethod(this.parentReason.SaveMethod.Peek()))
                            {
                                if (Dialog.SaveMethod(first) || first == 62 || first == 126)
                                {
                                    if (this.extractDepth > 0)
                                    {
                                        this.outputStream.WriteByte((byte)10);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    first = symbol;

                    symbol = this.parentReason.SaveMethod.ReadByte();

                    if (this.extractDepth > 0)
                    {
                        this.outputStream.WriteByte((byte)symbol);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Color components are applied first; a trailing name operand selects a pattern,
                // which is collected and stored as the stroke pattern ID.
                HandleSetStrokeColor(graphicsState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;

                    PdfCosDictionary patternDictionary = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.Pattern, nameOperand1) as PdfCosDictionary;
                    if (patternDictionary != null)
                    {
                        this.patterns[nameOperand1] = patternDictionary;
                    }

                    graphicsState.StrokePatternColorID = nameOperand1.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Mirrors the stroke branch, storing the fill pattern ID.
                HandleSetFillColor(graphicsState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName nameOperand1 = objectOperands[0] as PdfCosName;

                    PdfCosDictionary patternDictionary = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.Pattern, nameOperand1) as PdfCosDictionary;
                    if (patternDictionary != null)
                    {
                        this.patterns[nameOperand1] = patternDictionary;
                    }

                    graphicsState.FillPatternColorID = nameOperand1.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A section nested inside one already being copied always deepens extraction;
                // otherwise only the match below turns it on.
                bool overrideClip = this.extractDepth > 0;

                PdfCosDictionary propertyListDict = null;

                // The first operand is the tag and the second the property list name; an inline
                // dictionary in place of the name leaves propertyListDict null, so such a section
                // cannot match.
                PdfCosName propertyTagName = objectOperands[0] as PdfCosName;
                PdfCosName propertyListName = objectOperands[1] as PdfCosName;

                if (propertyListName != null)
                {
                    propertyListDict = PdfContentStreamContainer.PublishPackage(this.context as PdfCosDictionary, PdfNames.Properties, propertyListName) as PdfCosDictionary;
                }

                // Extraction starts only when the tag equals a fixed SolutionSettings string and
                // the property list entry, read with an empty default, equals markedContentId.
                if (propertyTagName.Value == SolutionSettings.CloneDialog(454546) && propertyListDict != null)
                {
                    if (propertyListDict.ToggleAspect(SolutionSettings.CloneDialog(24136), "") == this.markedContentId)
                    {
                        overrideClip = true;

                        // The prefix is written only for the outermost match, when nothing is
                        // being copied yet.
                        if (this.extractDepth == 0)
                        {
                            MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(24919));
                            int stateCount = this.graphicsState.Count;
                            
                            // Pops the whole stack into bottom-to-top order, writes every level
                            // except the top, each followed by a fixed string, then pushes all
                            // back unchanged. With three levels, the bottom and middle are written
                            // with a string after each, and the top follows separately.
                            List<PdfGraphicsState> stackElements = new List<PdfGraphicsState>();
                            while (this.graphicsState.Count > 0)
                            {
                                stackElements.Insert(0, this.graphicsState.Pop());
                            }

                            for (int index = 0; index < stateCount - 1; index++)
                            {
                                this.WriteGraphicsState(this.outputStream, stackElements[index]);
                                MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(24876));
                            }

                            for (int count = 0; count < stackElements.Count; count++)
                            {
                                this.graphicsState.Push(stackElements[count]);
                            }

                            // The top level, which is the current state, is written last and
                            // without the trailing string.
                            this.WriteGraphicsState(this.outputStream, graphicsState);

                            // When the section begins inside a text object, the text state (font
                            // and size when a font is set, rendering mode, text matrix) is written
                            // again after the graphics state.
                            if (this.insideTextObject)
                            {
                                MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(25026));

                                if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
                                {
                                    MethodAttribute.CloneOptions(this.outputStream, graphicsState.FontDictionaryID + SolutionSettings.CloneDialog(18657));
                                    MethodAttribute.CloneDialog((Stream)this.outputStream, new double[] { graphicsState.FontSize });
                                    MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(25081));
                                }

                                MethodAttribute.SplitCommand(this.outputStream, new long[] { (int)graphicsState.TextRenderingMode });
                                MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(25049));
                                MethodAttribute.CloneDialog((Stream)this.outputStream, new double[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
                                MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(25033));
                            }
                        }
                    }
                }

                // Incrementing after the prefix means the generic re-emit below also writes this
                // opening operator into the output.
                if (overrideClip)
                {
                    this.extractDepth++;
                }

                // The property list is only collected while this section is being copied.
                if (this.extractDepth > 0 && propertyListDict != null)
                {
                    this.properties[propertyListName] = propertyListDict;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Untagged sections count only while extracting, so their end operators keep the
                // depth balanced.
                if (this.extractDepth > 0)
                {
                    this.extractDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Closing the selected section writes fixed strings for an open text object and
                // for the section, then one string Count - 1 times, matching the levels the prefix
                // opened only if the section leaves the stack as deep as it found it. After the
                // decrement the depth is 0, so the end operator itself is not re-emitted below.
                if (this.extractDepth == 1)
                {
                    if (this.insideTextObject)
                    {
                        MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(25088));
                    }

                    MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(623292));

                    for (int index = 0; index < this.graphicsState.Count - 1; index++)
                    {
                        MethodAttribute.CloneOptions(this.outputStream, SolutionSettings.CloneDialog(24658));
                    }
                }

                if (this.extractDepth > 0)
                {
                    this.extractDepth--;
                }
            }

            // Re-emits the operator after its handler has run; inline images are excluded because
            // their bytes were already copied.
            if (this.extractDepth > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                string opName;

                // For the N color operators the numeric components come before the name operand;
                // for all others the object operands are written first, each followed by byte 32.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        MethodAttribute.CloneDialog((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int count = 0; count < objectOperands.Count; count++)
                    {
                        objectOperands[count].ViewControl(this.objectWriter, 0L);
                        this.outputStream.WriteByte((byte)32);
                    }
                }
                else
                {
                    for (int count = 0; count < objectOperands.Count; count++)
                    {
                        objectOperands[count].ViewControl(this.objectWriter, 0L);
                        this.outputStream.WriteByte((byte)32);
                    }

                    if (doubleOperands[0] > 0)
                    {
                        MethodAttribute.CloneDialog((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The operator keyword follows its operands, then a fixed string.
                opName = PdfContentStreamOperator.ProcessFunction(op);

                MethodAttribute.CloneOptions(this.outputStream, opName + SolutionSettings.CloneDialog(24919));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Writes one state as graphics operators: CTM, line cap, join, width, miter limit, stroke
        /// and fill color spaces and colors, dash pattern, then a text block with font, rendering
        /// mode and text matrix. StrokeColor and FillColor must be non-null, since their lengths
        /// are read.
        /// </summary>
        private void WriteGraphicsState(Stream data, PdfGraphicsState state)
        {
            DatabaseSerializer.TestImage(data, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
            DatabaseSerializer.JoinAspect(data, (int)state.LineCap);
            DatabaseSerializer.ToggleCommand(data, (int)state.LineJoin);
            DatabaseSerializer.UnregisterStub(data, state.LineWidth);
            DatabaseSerializer.InsertProject(data, state.MiterLimit);
            DatabaseSerializer.ProcessRegistry(data, state.StrokeColorSpaceID);

            // The color is written with its pattern ID when the color space ID equals a fixed
            // string or the resolved color space is of Pattern type; otherwise only the components
            // are written.
            if (state.StrokeColorSpaceID == SolutionSettings.CloneDialog(15325) || state.StrokeColorSpace!=null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                DatabaseSerializer.ChangeForm(data, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                DatabaseSerializer.RebuildSymbol(data, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }

            DatabaseSerializer.PublishAddin(data, state.FillColorSpaceID);

            if (state.FillColorSpaceID == SolutionSettings.CloneDialog(15325) || state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern)
            {
                DatabaseSerializer.ToggleWindow(data, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                DatabaseSerializer.ReduceTextFile(data, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }

            DatabaseSerializer.OrderFile(data, state.DashPattern, state.DashPhase);

            MethodAttribute.CloneOptions(data, SolutionSettings.CloneDialog(25026));

            // The font entry is skipped when no font has been set, while the rest of the text
            // block is still written.
            if (!string.IsNullOrEmpty(state.FontDictionaryID))
            {
                MethodAttribute.CloneOptions(data, state.FontDictionaryID + SolutionSettings.CloneDialog(18657));
                MethodAttribute.CloneDialog(data, new double[] { state.FontSize });
                MethodAttribute.CloneOptions(data, SolutionSettings.CloneDialog(25081));
            }

            MethodAttribute.SplitCommand(data, new long[] { (int)state.TextRenderingMode });
            MethodAttribute.CloneOptions(data, SolutionSettings.CloneDialog(25049));
            MethodAttribute.CloneDialog(data, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
            MethodAttribute.CloneOptions(data, SolutionSettings.CloneDialog(25033));
            MethodAttribute.CloneOptions(data, SolutionSettings.CloneDialog(25088));
        }
        #endregion
    }
}
