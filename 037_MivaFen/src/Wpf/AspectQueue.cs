/*
 * Parses a content stream while tracking the graphics state, and copies out the part that lies
 * inside marked content whose properties match the name set through AllocateBuilder. When such a
 * block opens, the saved graphics states and the current one are written to outputStream, so the
 * copied operators start from the same state they had in place. Each operator inside the block is
 * then echoed with its operands, and the end of the block writes closing strings. Named resources
 * used along the way are gathered into the resources dictionary. markedContentLevel counts nesting
 * and stays zero outside a matching block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Wpf
{
    internal class AspectQueue : PdfContentParser
    {
        /// <summary>
        /// Name compared with the properties entry of each tagged marked-content block; a block is
        /// copied only when the two strings are equal.
        /// </summary>
        string optionalContentName;
        /// <summary>
        /// Nesting depth inside the copied block: zero outside it, raised by marked-content openers
        /// once inside and lowered by EndMarkedContent. Every write to outputStream is guarded by
        /// it being above zero, except the block's prefix and suffix.
        /// </summary>
        int markedContentLevel;
        /// <summary>
        /// True between BeginText and EndText, so a block that starts or ends inside a text object
        /// can reopen and close one in the output.
        /// </summary>
        bool insideTextObject;
        /// <summary>
        /// Serializes COS objects, the inline image dictionary and object operands, into the
        /// output.
        /// </summary>
        ComponentTable cosWriter;
        PdfBlockStream outputStream;
        PdfCosDictionary resources;
        PdfCosDictionary xObjects;
        PdfCosDictionary fonts;
        PdfCosDictionary colorSpaces;
        PdfCosDictionary extGStates;
        PdfCosDictionary shadings;
        PdfCosDictionary patterns;
        PdfCosDictionary properties;

        #region Constructors

        /// <summary>
        /// Starts from a default PdfGraphicsState.
        /// </summary>
        internal AspectQueue(PdfContentStreamContainer container, byte[] contentData) : this(container, new PdfGraphicsState(), contentData)
        {
        }

        internal AspectQueue(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] contentData) : base(container, initialState, contentData)
        {
            this.outputStream = new PdfBlockStream();
            this.cosWriter = new ComponentTable(0, outputStream, new ImageInvoker(), false);
            this.markedContentLevel = 0;
            this.insideTextObject = false;

            // Each resource category gets its own dictionary held in a field, so handlers add
            // entries to it directly; resources maps the standard category names to these seven.
            this.xObjects = new PdfCosDictionary();
            this.fonts = new PdfCosDictionary();
            this.colorSpaces = new PdfCosDictionary();
            this.extGStates = new PdfCosDictionary();
            this.shadings = new PdfCosDictionary();
            this.patterns = new PdfCosDictionary();
            this.properties = new PdfCosDictionary();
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
        internal string AllocateBuilder
        {
            get
            {
                return this.optionalContentName;
            }
            set
            {
                this.optionalContentName = value;
            }
        }

        /// <summary>
        /// Receives the copied content.
        /// </summary>
        internal PdfBlockStream EditPane
        {
            get
            {
                return this.outputStream;
            }
            set
            {
                this.outputStream = value;
            }
        }

        /// <summary>
        /// Resources collected for the copied content. Replacing it does not retarget the category
        /// fields, which keep filling the dictionaries created in the constructor.
        /// </summary>
        internal PdfCosDictionary DisposeCondition
        {
            get
            {
                return this.resources;
            }
            set
            {
                this.resources = value;
            }
        }

        /// <summary>
        /// Called for each parsed operator. Numeric operands arrive with their count in
        /// doubleOperands[0] and the values from index 1, as the echo at the end shows; for "/F1 12
        /// Tf" that is [1, 12], so FontSize is read from index 1. The operator first updates the
        /// tracked state or collects resources, and is then written out if the level is above zero.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The top of the stack; handlers change it in place.
            PdfGraphicsState currentState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newGraphicsState = new PdfGraphicsState();
                newGraphicsState.UpdateFromGraphicsState(currentState);
                this.graphicsState.Push(newGraphicsState);
                // After copying, the CTM is reset to identity, so each level holds only the
                // matrices concatenated after its own save. When the levels are written one after
                // another at the start of a block, each with a save in between, the transform is
                // therefore not applied twice.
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
                HandleConcatenateMatrix(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects and shadings are only drawn and are never part of the written state, so
                // they are recorded only when used inside the copied block.
                if (this.markedContentLevel > 0)
                {
                    var xObjectName = objectOperands[0] as PdfCosName;
                    // Resolves the name under the XObject category of this.context; if nothing is
                    // found or the result is not a stream, nothing is recorded.
                    var xObject = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                    if (xObject != null)
                    {
                        this.xObjects[xObjectName] = xObject;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.insideTextObject = true;
                // Tm starts from identity, so a restated text matrix does not repeat the page
                // transform already written with cm.
                currentState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.insideTextObject = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(currentState);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are recorded at any level, because the state written when a block opens
                // names the current font through FontDictionaryID.
                var fontName = objectOperands[0] as PdfCosName;
                PdfCosDictionary font = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
                if (font != null)
                {
                    this.fonts[fontName] = font;
                }
                currentState.FontSize = doubleOperands[1];
                currentState.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Graphics state dictionaries are recorded at any level.
                var graphicsStateName = objectOperands[0] as PdfCosName;
                var graphicsStateDictionary = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.ExtGState, graphicsStateName) as PdfCosDictionary;
                if (graphicsStateDictionary != null)
                {
                    this.extGStates[graphicsStateName] = graphicsStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The state handler runs first; the name is then kept as StrokeColorSpaceID, which
                // WriteGraphicsState writes back.
                HandleSetStrokeColorSpace(currentState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                var colorSpaceName = objectOperands[0] as PdfCosName;

                currentState.StrokeColorSpaceID = colorSpaceName.Value;

                // Names equal to any of three fixed strings are not looked up as resources. Every
                // other name is copied to colorSpaces at any level, because a state written later
                // may refer to it.
                if (colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14929) && colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14950) && colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14906))
                {
                    var colorSpace = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);

                    if (colorSpace != null)
                    {
                        this.colorSpaces[colorSpaceName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same as the stroke case, for the fill side.
                HandleSetFillColorSpace(currentState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                var colorSpaceName = objectOperands[0] as PdfCosName;

                currentState.FillColorSpaceID = colorSpaceName.Value;

                if (colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14929) && colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14950) && colorSpaceName.Value != MemoryInfo.BatchBuildMethod(14906))
                {
                    var colorSpace = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.ColorSpace, colorSpaceName);

                    if (colorSpace != null)
                    {
                        this.colorSpaces[colorSpaceName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                if (this.markedContentLevel > 0)
                {
                    var shadingName = objectOperands[0] as PdfCosName;
                    var shading = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;

                    if (shading != null)
                    {
                        this.shadings[shadingName] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Parses the inline image dictionary; the raw bytes after it are then read
                // directly from outputList.AttachEmulator.
                PdfCosDictionary imageParameters = this.outputList.CheckBuilder(this.workBuffer, 0, 0);
                if (this.markedContentLevel > 0)
                {
                    // Inside the block, the dictionary is written between two fixed strings, and
                    // every raw byte read below is copied as well.
                    PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(610995));
                    imageParameters.ToggleActivity(this.cosWriter, 0);
                    PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(611004));
                }

                // The separator byte after the dictionary. A CR (13) followed by LF (10) is
                // consumed as one two-byte separator, so the LF is not taken as image data.
                int valueByte = this.outputList.AttachEmulator.ReadByte();

                if (this.markedContentLevel > 0)
                {
                    this.outputStream.WriteByte((byte)valueByte);
                }

                if (valueByte == 13)
                {
                    if (this.outputList.AttachEmulator.Peek() == 10)
                    {
                        valueByte = this.outputList.AttachEmulator.ReadByte();
                        if (this.markedContentLevel > 0)
                        {
                            this.outputStream.WriteByte((byte)valueByte);
                        }
                    }
                }

                // Zero means the data length is unknown, and the end is then found only by
                // scanning.
                long imageDataLength = 0;

                int width = imageParameters.AddQueue(PdfNames.W, 0);
                int height = imageParameters.AddQueue(PdfNames.H, 0);
                // W, H and the bits-per-component value default to 0 when absent, and any zero
                // leaves the length unknown. The long arithmetic keeps width times height from
                // overflowing int.
                int bitsPerComponent = imageParameters.AddQueue(MemoryInfo.BatchBuildMethod(610986), 0);
                string filter = imageParameters.DetachIcon(MemoryInfo.BatchBuildMethod(453827), MemoryInfo.BatchBuildMethod(456152));

                if (width != 0 && height != 0 && bitsPerComponent != 0)
                {
                    // With 8 bits, three fixed values of the name entry give 3, 4 or 1 bytes per
                    // pixel; for example, width 100 and height 50 at 3 bytes give 15000 bytes. Any
                    // other value leaves the length at 0.
                    if (bitsPerComponent == 8)
                    {
                        if (filter == MemoryInfo.BatchBuildMethod(35137))
                        {
                            imageDataLength = (long)width * height * 3;
                        }
                        else if (filter == MemoryInfo.BatchBuildMethod(35146))
                        {
                            imageDataLength = (long)width * height * 4;
                        }
                        else if (filter == MemoryInfo.BatchBuildMethod(611011))
                        {
                            imageDataLength = (long)width * height;
                        }
                    }

                    // With 1 bit, rows are padded to whole bytes: width 10 and height 4 give ((10
                    // + 7) / 8) * 4 = 8 bytes.
                    if (bitsPerComponent == 1)
                    {
                        if (filter == MemoryInfo.BatchBuildMethod(611011) || filter == MemoryInfo.BatchBuildMethod(456152))
                        {
                            imageDataLength = (((long)width + 7) / 8) * height;
                        }
                    }
                }

                if (imageDataLength > 0)
                {
                    // A known length is read through a buffer of at most 65536 bytes, and each
                    // chunk is copied out inside the block. A read returning zero or less ends the
                    // loop before the length is reached.
                    byte[] imageData = new byte[(int)Math.Min(imageDataLength, 65536L)];
                    long remaining = imageDataLength;
                    while (remaining > 0)
                    {
                        int bytesRead = this.outputList.AttachEmulator.Read(imageData, 0, (int)Math.Min(remaining, (long)imageData.Length));
                        if (bytesRead <= 0)
                        {
                            break;
                        }
                        if (this.markedContentLevel > 0)
                        {
                            this.outputStream.Write(imageData, 0, bytesRead);
                        }
                        remaining -= bytesRead;
                    }
                }
                else
                {
                    // With no known length, one byte is read to start the scan below.
                    valueByte = this.outputList.AttachEmulator.ReadByte();
                    if (this.markedContentLevel > 0)
                    {
                        this.outputStream.WriteByte((byte)valueByte);
                    }
                }

                // Holds the byte before the current one, so the end marker is accepted only after
                // a byte passing PathSite.AttachEmulator, or after '>' (62) or '~' (126).
                int prevByte = 0;

                // Scans byte by byte until the ASCII pair 'E' (69) 'I' (73) appears, with a byte
                // after it that passes PathSite.AttachEmulator and a qualifying byte before it;
                // end of stream (-1) also stops the scan. After data of known length, the scan
                // starts just past that data.
                while (valueByte != -1)
                {
                    if (valueByte == 69)
                    {
                        valueByte = this.outputList.AttachEmulator.ReadByte();
                        if (this.markedContentLevel > 0)
                        {
                            this.outputStream.WriteByte((byte)valueByte);
                        }
                        if (valueByte == 73)
                        {
                            if (PathSite.AttachEmulator(this.outputList.AttachEmulator.Peek()))
                            {
                                if (PathSite.AttachEmulator(prevByte) || prevByte == 62 || prevByte == 126)
                                {
                                    if (this.markedContentLevel > 0)
                                    {
                                        // The byte after 'I' is only peeked and not consumed, so a
                                        // newline is written in its place to end the copied
                                        // operator.
                                        this.outputStream.WriteByte((byte)'\n');
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    prevByte = valueByte;

                    valueByte = this.outputList.AttachEmulator.ReadByte();
                    if (this.markedContentLevel > 0)
                    {
                        this.outputStream.WriteByte((byte)valueByte);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN may carry a pattern name after the numbers. That name is recorded at any
                // level and stored on the state, so WriteGraphicsState can write the pattern
                // colour back.
                HandleSetStrokeColor(currentState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var patternColorName = objectOperands[0] as PdfCosName;
                    var pattern = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.Pattern, patternColorName) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patterns[patternColorName] = pattern;
                    }

                    currentState.StrokePatternColorID = patternColorName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of the pattern case above.
                HandleSetFillColor(currentState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    var patternColorName = objectOperands[0] as PdfCosName;
                    var pattern = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.Pattern, patternColorName) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patterns[patternColorName] = pattern;
                    }

                    currentState.FillPatternColorID = patternColorName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A block already being copied stays on for any nested property-list marked
                // content, so the level rises and stays balanced with EndMarkedContent.
                bool isToggledOn = this.markedContentLevel > 0;
                PdfCosDictionary content = null;
                var tag = objectOperands[0] as PdfCosName;
                var propertiesName = objectOperands[1] as PdfCosName;


                if (propertiesName != null)
                {
                    content = PdfContentStreamContainer.DeleteDialog(this.context as PdfCosDictionary, PdfNames.Properties, propertiesName) as PdfCosDictionary;
                }

                // A new copy starts only for the fixed tag whose properties dictionary has a
                // value, under a fixed key, equal to optionalContentName. A properties name that
                // does not resolve never matches.
                if (tag.Value == MemoryInfo.BatchBuildMethod(456564) && content != null && content.DetachIcon(MemoryInfo.BatchBuildMethod(23799), MemoryInfo.BatchBuildMethod(30485)) == this.optionalContentName)
                {
                    isToggledOn = true;

                    // Only the outermost match writes the prefix; a match nested inside a copied
                    // block just raises the level.
                    if (this.markedContentLevel == 0)
                    {
                        PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24582));

                        // The stack is emptied into tempState bottom first, because it can only be
                        // read from the top. Every level except the top is written, each followed
                        // by a fixed string; the stack is then refilled in the same order, and the
                        // top is written last as currentState. With three levels, the output is
                        // state, string, state, string, state.
                        int levels = this.graphicsState.Count;
                        List<PdfGraphicsState> tempState = new List<PdfGraphicsState>();
                        while (this.graphicsState.Count > 0)
                        {
                            tempState.Insert(0, this.graphicsState.Pop());
                        }

                        int k;

                        for (k = 0; k < levels - 1; k++)
                        {
                            this.WriteGraphicsState(this.outputStream, tempState[k]);
                            PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24539));
                        }

                        for (int i = 0; i < tempState.Count; i++)
                        {
                            this.graphicsState.Push(tempState[i]);
                        }

                        this.WriteGraphicsState(this.outputStream, currentState);

                        // If the block starts inside a text object, a text object is reopened and
                        // the current font, rendering mode and text matrix are restated;
                        // EndMarkedContent closes it at the end of the block.
                        if (this.insideTextObject)
                        {
                            PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24689));
                            if (!string.IsNullOrEmpty(currentState.FontDictionaryID))
                            {
                                PackageInvoker.BatchBuildMethod(this.outputStream, currentState.FontDictionaryID + MemoryInfo.BatchBuildMethod(18305));
                                PackageInvoker.GenerateIcon((Stream)this.outputStream, new double[] { currentState.FontSize });
                                PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24744));
                            }
                            PackageInvoker.AttachEmulator(this.outputStream, new long[] { (int)currentState.TextRenderingMode });
                            PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24712));
                            PackageInvoker.GenerateIcon((Stream)this.outputStream, new double[] { currentState.Tm.M11, currentState.Tm.M12, currentState.Tm.M21, currentState.Tm.M22, currentState.Tm.TX, currentState.Tm.TY });
                            PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24696));
                        }
                    }
                }

                // The level rises when the block is already on or a new match was found; otherwise
                // it stays zero. Because the level is raised first, this opening operator is also
                // echoed below.
                if (isToggledOn)
                {
                    this.markedContentLevel++;
                }

                // Properties are recorded only for marked content inside the copied block.
                if (this.markedContentLevel > 0 && content != null)
                {
                    this.properties[propertiesName] = content;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Marked content without properties counts only inside the block, which keeps it
                // paired with EndMarkedContent.
                if (this.markedContentLevel > 0)
                {
                    this.markedContentLevel++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Closing the outermost level: an open text object is closed, a fixed string
                // follows, and one more fixed string is written for each stack level above the
                // base. This matches the strings written at the start when the stack has the same
                // depth. The level drops to zero before the echo, so this EndMarkedContent is not
                // itself copied.
                if (this.markedContentLevel == 1)
                {
                    if (this.insideTextObject)
                    {
                        PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24751));
                    }
                    PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(611022));

                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        PackageInvoker.BatchBuildMethod(this.outputStream, MemoryInfo.BatchBuildMethod(24321));
                    }
                }

                if (this.markedContentLevel > 0)
                {
                    this.markedContentLevel--;
                }
            }


            // Echoes the operator while inside the block. BeginImage is excluded because its
            // dictionary and data were already copied byte by byte. Operands come before the
            // operator name: for SCN numbers precede the pattern name, and for every other
            // operator object operands precede numbers, as a font name precedes its size.
            if (this.markedContentLevel > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // doubleOperands[0] is the count of numeric values, which start at index 1.
                    if (doubleOperands[0] > 0)
                    {
                        PackageInvoker.GenerateIcon((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].ConnectClient(this.cosWriter, 0);
                        this.outputStream.WriteByte((byte)' ');
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].ConnectClient(this.cosWriter, 0);
                        this.outputStream.WriteByte((byte)' ');
                    }

                    if (doubleOperands[0] > 0)
                    {
                        PackageInvoker.GenerateIcon((Stream)this.outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The keyword for the operator type, followed by a fixed string.
                string opName = PdfContentStreamOperator.SplitPartition(op);

                PackageInvoker.BatchBuildMethod(this.outputStream, opName + MemoryInfo.BatchBuildMethod(24582));
            }
        }

        /// <summary>
        /// Writes one PdfGraphicsState as operators: CTM, line cap, join, width and miter limit,
        /// stroke and fill colour spaces and colours, dash pattern, then the text state.
        /// HandleOperator calls it for every stack level when a block opens.
        /// </summary>
        void WriteGraphicsState(Stream stream, PdfGraphicsState state)
        {
            PathManager.CopyDevice(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
            PathManager.SaveQueue(stream, (int)state.LineCap);
            PathManager.ToggleAspect(stream, (int)state.LineJoin);
            PathManager.OpenDevice(stream, state.LineWidth);
            PathManager.OpenToolbar(stream, state.MiterLimit);

            PathManager.ChangeEditor(stream, state.StrokeColorSpaceID);
            // The pattern form carries the pattern name as well as the components. It is chosen
            // when the ID equals a fixed name or the resolved colour space is of Pattern type.
            if (state.StrokeColorSpaceID == MemoryInfo.BatchBuildMethod(14973) || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PathManager.ResolveSolution(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                PathManager.ReduceDisk(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }

            PathManager.ToggleSelection(stream, state.FillColorSpaceID);
            // Same choice for the fill side, using FillPatternColorID.
            if (state.FillColorSpaceID == MemoryInfo.BatchBuildMethod(14973) || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PathManager.SelectFunction(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                PathManager.UnregisterTreeNode(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }

            PathManager.HideDialog(stream, state.DashPattern, state.DashPhase);

            // Text state is written between the same opening and closing strings that
            // HandleOperator uses around a reopened text object, and the font only when a font
            // name is set.
            PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24689));
            if (!string.IsNullOrEmpty(state.FontDictionaryID))
            {
                PackageInvoker.BatchBuildMethod(stream, state.FontDictionaryID + MemoryInfo.BatchBuildMethod(18305));

                PackageInvoker.GenerateIcon(stream, new double[] { state.FontSize });
                PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24744));
            }
            PackageInvoker.AttachEmulator(stream, new long[] { (int)state.TextRenderingMode });
            PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24712));
            PackageInvoker.GenerateIcon(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
            PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24696));

            PackageInvoker.BatchBuildMethod(stream, MemoryInfo.BatchBuildMethod(24751));
        }
    }
}
