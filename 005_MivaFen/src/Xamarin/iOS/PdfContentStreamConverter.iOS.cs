/*
 * Parses a PDF content stream and copies out only the operators that lie inside one chosen
 * marked-content section, together with the resources those operators name. The PdfContentParser
 * base calls HandleOperator once per operator. It keeps a stack of graphics states up to date
 * throughout, and a depth counter tells whether the current operator is inside the selected
 * section. When the outermost matching section begins, the whole graphics-state stack is written
 * ahead of it so the copied content draws as it did in place, and closing tokens are written when
 * the section ends. Set DetachContext before parsing; afterwards InsertEmulator holds the
 * extracted bytes and CleanResource the resources that go with them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using System.IO;
using System.Runtime.CompilerServices;

namespace MivaFen.Xamarin.iOS
{
    class MenuItemQueue : PdfContentParser
    {
        #region Fields

        /// <summary>
        /// Value compared with one entry of each BDC properties dictionary to pick the section to
        /// extract; exposed through DetachContext.
        /// </summary>
        private string markedContentName;
        /// <summary>
        /// Nesting depth inside the selected section: 0 means outside, and every operator handled
        /// while it is above 0 is echoed to outputStream. Only a matching BDC raises it from 0; BMC
        /// and nested BDC raise it only when already inside, so each EMC lowers it in step.
        /// </summary>
        private int markedContentDepth;
        /// <summary>
        /// True between BT and ET; decides whether the section preamble and the closing step also
        /// write text state.
        /// </summary>
        private bool insideTextObject;

        /// <summary>
        /// Serializer for COS objects (operands, inline image dictionaries), built around
        /// outputStream so they land in the same output as the tokens written through
        /// DialogDesigner.
        /// </summary>
        private MemoryInvoker contentWriter;
        private PdfBlockStream outputStream;

        /// <summary>
        /// Resource dictionary for the extracted content; the constructor registers each
        /// per-category dictionary below under its category name, and HandleOperator fills those as
        /// names are resolved.
        /// </summary>
        private PdfCosDictionary usedResources;
        private PdfCosDictionary usedXObjects;
        private PdfCosDictionary usedFonts;
        private PdfCosDictionary usedColorSpaces;
        private PdfCosDictionary usedExtGStates;
        private PdfCosDictionary usedShadings;
        private PdfCosDictionary usedPatterns;
        private PdfCosDictionary usedProperties;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemQueue" /> class.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <param name="contentStream">The content stream.</param>
        internal MenuItemQueue(PdfContentStreamContainer resources, byte[] contentStream)
            : this(resources, new PdfGraphicsState(), contentStream)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemQueue" /> class.
        /// </summary>
        /// <param name="resources">The resources.</param>
        /// <param name="graphicsState">The graphics state.</param>
        /// <param name="contentStream">The content stream.</param>
        internal MenuItemQueue(PdfContentStreamContainer resources, PdfGraphicsState graphicsState, byte[] contentStream)
            : base(resources, graphicsState, contentStream)
        {
            outputStream = new PdfBlockStream();
            contentWriter = new MemoryInvoker(0, outputStream, new TeltanexToken(), false);
            markedContentDepth = 0;
            insideTextObject = false;
            usedXObjects = new PdfCosDictionary();
            usedFonts = new PdfCosDictionary();
            usedColorSpaces = new PdfCosDictionary();
            usedExtGStates = new PdfCosDictionary();
            usedShadings = new PdfCosDictionary();
            usedPatterns = new PdfCosDictionary();
            usedProperties = new PdfCosDictionary();
            usedResources = new PdfCosDictionary();
            // Each category is registered once here; HandleOperator only adds entries through the
            // category fields, so a name resolved twice just overwrites the same key.
            usedResources[PdfNames.XObject] = usedXObjects;
            usedResources[PdfNames.Font] = usedFonts;
            usedResources[PdfNames.ColorSpace] = usedColorSpaces;
            usedResources[PdfNames.ExtGState] = usedExtGStates;
            usedResources[PdfNames.Shading] = usedShadings;
            usedResources[PdfNames.Pattern] = usedPatterns;
            usedResources[PdfNames.Properties] = usedProperties;
        }

        /// <summary>
        /// Name of the section to extract; it is read each time a BDC is handled, so it must be set
        /// before parsing starts.
        /// </summary>
        internal string DetachContext
        {
            get
            {
                return markedContentName;
            }
            set
            {
                markedContentName = value;
            }
        }

        /// <summary>
        /// Output of the extraction; complete only after the whole stream has been parsed.
        /// </summary>
        internal PdfBlockStream InsertEmulator
        {
            get
            {
                return outputStream;
            }
            set
            {
                outputStream = value;
            }
        }

        /// <summary>
        /// Resources named by the extracted content, grouped by category.
        /// </summary>
        internal PdfCosDictionary CleanResource
        {
            get
            {
                return usedResources;
            }
            set
            {
                usedResources = value;
            }
        }

        /// <summary>
        /// Handles the operator.
        /// </summary>
        /// <param name="op">The op.</param>
        /// <param name="doubleOperands">The double operands.</param>
        /// <param name="objectOperands">The object operands.</param>
        /// <param name="ancestors">The ancestors.</param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Top of the stack before this operator runs; the handlers below update it in place,
            // and the preamble writes it as the innermost level.
            var state = graphicsState.Peek();
            // q
            //SAVEGRAPHICSSTATE
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new level starts as a copy of the current one but with an identity CTM, so
                // each level's CTM holds only what cm concatenates at that level rather than the
                // absolute transform. The BDC preamble writes every level's CTM in order, bottom
                // to top, and relies on this.
                var newGraphicsState = new PdfGraphicsState();
                newGraphicsState.UpdateFromGraphicsState(state);

                graphicsState.Push(newGraphicsState);
                newGraphicsState.CTM.M11 = 1;
                newGraphicsState.CTM.M12 = 0;
                newGraphicsState.CTM.M21 = 0;
                newGraphicsState.CTM.M22 = 1;
                newGraphicsState.CTM.TX = 0;
                newGraphicsState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Q drops the innermost level; the state it held is not used.
                var gs = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are recorded only when drawn inside the selected section, since nothing
                // outside it is copied; a name that does not resolve to a stream is skipped.
                if (markedContentDepth > 0)
                {
                    PdfCosName xobject = objectOperands[0] as PdfCosName;
                    PdfCosStream form = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.XObject, xobject) as PdfCosStream;
                    if (form != null)
                    {
                        usedXObjects[xobject] = form;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                insideTextObject = true;
                // BT starts with a fresh text matrix; the preamble writes this Tm if a section
                // opens inside the text object.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                insideTextObject = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(state);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are recorded at any depth because the preamble writes the current font
                // name, which must resolve in the new resources even if Tf ran before the section.
                // doubleOperands[0] holds the count of numbers, so for '/F1 12 Tf' doubleOperands
                // is {1, 12} and the size is at index 1.
                PdfCosName fontId = objectOperands[0] as PdfCosName;
                PdfCosDictionary font = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.Font, fontId) as PdfCosDictionary;
                if (font != null)
                {
                    usedFonts[fontId] = font;
                }
                state.FontSize = doubleOperands[1];
                state.FontDictionaryID = fontId.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // ExtGState names are recorded at any depth, if they resolve.
                PdfCosName paramId = objectOperands[0] as PdfCosName;
                PdfCosDictionary param = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.ExtGState, paramId) as PdfCosDictionary;
                if (param != null)
                {
                    usedExtGStates[paramId] = param;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // Colour-space names are recorded at any depth because WriteGraphicsState writes
                // StrokeColorSpaceID in the preamble. A name equal to any of the three PaneToken
                // values is not looked up in the ColorSpace resources; any other name is recorded
                // only if it resolves.
                HandleSetStrokeColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName value = objectOperands[0] as PdfCosName;
                state.StrokeColorSpaceID = value.Value;
                if (value.Value != PaneToken.SplitClient(15597) 
                    && value.Value != PaneToken.SplitClient(15618) 
                    && value.Value != PaneToken.SplitClient(15574))
                {
                    PdfCosObject model = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.ColorSpace, value);
                    if (model != null)
                    {
                        usedColorSpaces[value] = model;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same rules as the stroke branch, applied to the fill colour space.
                HandleSetFillColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName value = objectOperands[0] as PdfCosName;
                state.FillColorSpaceID = value.Value;
                if (value.Value != PaneToken.SplitClient(15597) 
                    && value.Value != PaneToken.SplitClient(15618) 
                    && value.Value != PaneToken.SplitClient(15574))
                {
                    PdfCosObject model = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.ColorSpace, value);
                    if (model != null)
                    {
                        usedColorSpaces[value] = model;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings painted by sh are recorded only inside the selected section.
                if (markedContentDepth > 0)
                {
                    PdfCosName shadingId = objectOperands[0] as PdfCosName;
                    PdfCosDictionary shading = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.Shading, shadingId) as PdfCosDictionary;
                    if (shading != null)
                    {
                        usedShadings[shadingId] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image is consumed here directly from nameMap.AttachServer, so its
                // dictionary, data and end marker are copied byte for byte as they are read, and
                // the generic echo at the end skips BeginImage.
                var imageDictionary = nameMap.LoadDialog(workBuffer, 0, 0);
                if (markedContentDepth > 0)
                {
                    // Inside the section the dictionary is written between two fixed tokens.
                    DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(623889));
                    imageDictionary.HideActivity(contentWriter, 0);
                    DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(623898));
                }
                // Reads the separator byte after the dictionary; a CR followed by LF is taken as
                // one two-byte separator, so the data starts after both.
                var current = nameMap.AttachServer.ReadByte();
                if (markedContentDepth > 0)
                {
                    outputStream.WriteByte((byte)current);
                }
                if (current == '\r')
                {
                    if (nameMap.AttachServer.Peek() == '\n')
                    {
                        current = nameMap.AttachServer.ReadByte();
                        if (markedContentDepth > 0)
                        {
                            outputStream.WriteByte((byte)current);
                        }
                    }
                }

                // A data length is computed only for unfiltered images (neither Filter nor its
                // short form F) with nonzero W, H and bits per component, and only for the listed
                // colour-space tokens; the colour space defaults to PaneToken.SplitClient(454745)
                // when absent. Example: 100 x 50 at 8 bits with the first token gives 100 * 50 * 3
                // = 15000 bytes; width 10, height 4 at 1 bit gives (10 + 7) / 8 = 2 bytes per row,
                // so 8 bytes.
                long imageLength = 0;
                int width = imageDictionary.TestBookmark(PdfNames.W, 0);
                int height = imageDictionary.TestBookmark(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.TestBookmark(PaneToken.SplitClient(622697), 0);
                var colorSpace = imageDictionary.BatchBuildMenuItem(PaneToken.SplitClient(452307), PaneToken.SplitClient(454745));
                bool hasFilter = imageDictionary[PdfNames.Filter] != null || imageDictionary[PdfNames.F] != null;
                if (!hasFilter && width != 0 && height != 0 && bitsPerComponent != 0)
                {
                    if (bitsPerComponent == 8)
                    {
                        if (colorSpace == PaneToken.SplitClient(78171))
                        {
                            imageLength = (long)width * height * 3;
                        }
                        else if (colorSpace == PaneToken.SplitClient(78180))
                        {
                            imageLength = (long)width * height * 4;
                        }
                        else if (colorSpace == PaneToken.SplitClient(623905))
                        {
                            imageLength = (long)width * height;
                        }
                    }
                    if (bitsPerComponent == 1)
                    {
                        if (colorSpace == PaneToken.SplitClient(623905) || colorSpace == PaneToken.SplitClient(454745))
                        {
                            imageLength = ((width + 7L) / 8 * height);
                        }
                    }
                }

                // With a known length the data is passed over by count, in chunks of at most 64
                // KiB, so bytes inside the data that look like EI cannot end the image early; a
                // read returning 0 or less stops the copy.
                if (imageLength > 0)
                {
                    var buffer = new byte[(int)Math.Min(imageLength, 65536L)];
                    long remaining = imageLength;
                    while (remaining > 0)
                    {
                        int read = nameMap.AttachServer.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));
                        if (read <= 0)
                        {
                            break;
                        }
                        if (markedContentDepth > 0)
                        {
                            outputStream.Write(buffer, 0, read);
                        }
                        remaining -= read;
                    }
                }
                else
                {
                    // Without a length, this read starts the byte-by-byte scan below at the first
                    // data byte.
                    current = nameMap.AttachServer.ReadByte();
                    if (markedContentDepth > 0)
                    {
                        outputStream.WriteByte((byte)current);
                    }
                }

                // Scans for E then I, where the byte after I (peeked, not consumed) passes
                // TeltanexConverter.AttachServer and the byte before E passes it too or is '>' or
                // '~'; a candidate failing these checks is treated as data. After a known-length
                // copy the scan starts from the separator byte, so it only has to find the EI
                // after the data. End of stream (-1) also ends the loop.
                var prev = 0;
                while (current != -1)
                {
                    if (current == 'E')
                    {
                        current = nameMap.AttachServer.ReadByte();
                        if (markedContentDepth > 0)
                        {
                            outputStream.WriteByte((byte)current);
                        }
                        if (current == 'I')
                        {
                            if (TeltanexConverter.AttachServer(nameMap.AttachServer.Peek()))
                            {
                                if (TeltanexConverter.AttachServer(prev) || prev == '>' || prev == '~')
                                {
                                    if (markedContentDepth > 0)
                                    {
                                        // The byte after EI was only peeked and stays unread, so a
                                        // newline is written to keep EI apart from the next echoed
                                        // operator.
                                        outputStream.WriteByte((byte)'\n');
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // prev keeps the byte before a possible E for the check above.
                    prev = current;
                    current = nameMap.AttachServer.ReadByte();
                    if (markedContentDepth > 0)
                    {
                        outputStream.WriteByte((byte)current);
                    }
                }
            }
            //SC 
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN may end with a pattern name; it is recorded at any depth because
                // WriteGraphicsState passes StrokePatternColorID when it writes a pattern colour.
                HandleSetStrokeColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternId = objectOperands[0] as PdfCosName;
                    PdfCosDictionary pattern = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.Pattern, patternId) as PdfCosDictionary;
                    if (pattern != null)
                    {
                        usedPatterns[patternId] = pattern;
                    }
                    state.StrokePatternColorID = patternId.Value;
                }
            }
            //sc        
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as SCN, for the fill side, feeding FillPatternColorID.
                HandleSetFillColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternId = objectOperands[0] as PdfCosName;
                    PdfCosDictionary pattern = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.Pattern, patternId) as PdfCosDictionary;
                    if (pattern != null)
                    {
                        usedPatterns[patternId] = pattern;
                    }
                    state.FillPatternColorID = patternId.Value;
                }
            }
            //RG
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
            }
            //rg
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
            }
            //K
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
            }
            //k
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
            }
            //G
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
            }
            //g
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A BDC nested inside an already selected section is selected too, whatever its
                // tag.
                bool selected = markedContentDepth > 0;
                
                PdfCosDictionary markedContent = null;
                PdfCosName tag = objectOperands[0] as PdfCosName;
                // propertiesId is null when the second operand is not a name, for example an
                // inline dictionary, and then no properties are looked up.
                PdfCosName propertiesId = objectOperands[1] as PdfCosName;
                if (propertiesId != null)
                {
                    markedContent = PdfContentStreamContainer.SortDisk(context as PdfCosDictionary, PdfNames.Properties, propertiesId) as PdfCosDictionary;
                }
                // Matches only when the tag equals the PaneToken.SplitClient(455170) value and the
                // properties entry read with key PaneToken.SplitClient(24452), defaulting to the
                // empty string, equals markedContentName.
                if (tag.Value == PaneToken.SplitClient(455170) && markedContent != null)
                {
                    if (markedContent.BatchBuildMenuItem(PaneToken.SplitClient(24452), "") == this.markedContentName)
                    {
                        selected = true;
                        // The preamble is written only for the outermost match; nested matches
                        // just deepen the section.
                        if (markedContentDepth == 0)
                        {    
                            DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25235));
                        
                            // The stack is popped into a list ordered bottom to top (Insert at 0
                            // reverses the pop order). Every level except the top is written, each
                            // followed by the PaneToken.SplitClient(25192) token, and the list is
                            // pushed back in the same order so the stack ends unchanged. For
                            // levels s0, s1, s2 this writes s0, token, s1, token, then s2 through
                            // the call below, since state is the top level peeked at the start.
                            int count = graphicsState.Count;
                            var states = new List<PdfGraphicsState>();
                            while (graphicsState.Count > 0)
                            {
                                states.Insert(0, graphicsState.Pop());
                            }
                            for (int i = 0; i < count - 1; i++)
                            {
                                this.WriteGraphicsState(outputStream, states[i]);
                                DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25192));
                            }
                            for (int i = 0; i < states.Count; i++)
                            {
                                graphicsState.Push(states[i]);
                            }
                                        
                            WriteGraphicsState(outputStream, state);
                        
                            // When the section opens between BT and ET, the text state is written
                            // again with the token sequence WriteGraphicsState ends with, but
                            // without its last PaneToken.SplitClient(25404) token; the EMC branch
                            // writes that token if insideTextObject is still set when the section
                            // ends.
                            if (this.insideTextObject)
                            {
                                DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25342));
                                if (!string.IsNullOrEmpty(state.FontDictionaryID))
                                {
                                    DialogDesigner.SplitClient(outputStream, state.FontDictionaryID + PaneToken.SplitClient(18973));
                                    DialogDesigner.UncheckTemplate((Stream)outputStream, new double[] { state.FontSize });
                                    DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25397));
                                }
                                DialogDesigner.AttachServer(outputStream, new long[] { (int)state.TextRenderingMode });
                                DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25365));
                                DialogDesigner.UncheckTemplate((Stream)outputStream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
                                DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25349));
                            }    
                        }
                    }                  
                }
                // Depth is raised before the echo at the end, so the BDC that opens the section is
                // itself copied.
                if (selected)
                {
                    markedContentDepth++;
                }
                // Properties are recorded for every BDC inside the section, including the one that
                // opens it.
                if (markedContentDepth > 0 && markedContent != null)
                {
                    usedProperties[propertiesId] = markedContent;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC only counts nesting inside the section, so its EMC cannot end the section
                // early.
                if (markedContentDepth > 0)
                {
                    markedContentDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {                
                // Depth 1 means this EMC closes the outermost selected section. One
                // PaneToken.SplitClient(24974) token is written per stack level below the top,
                // counted from the stack height at this EMC, to match the tokens the preamble
                // wrote. The EMC itself is not echoed, because depth falls to 0 before the echo
                // below.
                if (markedContentDepth == 1)
                {                    
                    if (this.insideTextObject)
                    {
                        DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(25404));
                    }
                    DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(623916));
                    for (int i = 0; i < graphicsState.Count - 1; i++)
                    {                   
                        DialogDesigner.SplitClient(outputStream, PaneToken.SplitClient(24974));
                    }                    
                }
                if (markedContentDepth > 0)
                {
                    markedContentDepth--;
                }
            }
            // Every operator inside the section is echoed as operands followed by the operator
            // name, including operators with no branch above. doubleOperands[0] is read for every
            // echoed operator as the count of numbers stored from index 1.
            if (markedContentDepth > 0)
            {
                if (op != PdfContentStreamOperatorType.BeginImage)
                {
                    // SCN and scn write numbers before the name, matching their order where a
                    // pattern name comes last, as in '0.5 0.2 /P1 scn'. Other operators write
                    // names first, as in '/F1 12 Tf'.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                    {
                        if (doubleOperands[0] > 0)
                        {
                            DialogDesigner.UncheckTemplate((Stream)outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                        }

                        for (int i = 0; i < objectOperands.Count; i++)
                        {                            
                            objectOperands[i].HideClient(contentWriter, 0);
                            outputStream.WriteByte((byte)' ');
                        }
                    }
                    else
                    {
                        for (int i = 0; i < objectOperands.Count; i++)
                        { 
                            objectOperands[i].HideClient(contentWriter, 0);
                            outputStream.WriteByte((byte)' ');
                        }
                        if (doubleOperands[0] > 0)
                        {
                            DialogDesigner.UncheckTemplate((Stream)outputStream, doubleOperands, 1, (int)doubleOperands[0]);
                        }
                    }
                    // The operator keyword from InsertNetwork is followed by the
                    // PaneToken.SplitClient(25235) token.
                    var op_name = PdfContentStreamOperator.InsertNetwork(op);
                    DialogDesigner.SplitClient(outputStream, op_name + PaneToken.SplitClient(25235));
                }
            }
        }

        /// <summary>
        /// Writes one stack level through SymbolManager and DialogDesigner calls: CTM, line cap,
        /// join, width, miter limit, stroke and fill colour spaces and colours, dash, then a
        /// text-state block ending with PaneToken.SplitClient(25404). The preamble calls it for
        /// every level, so text state is written once per level.
        /// </summary>
        private void WriteGraphicsState(Stream stream, PdfGraphicsState state)
        {
            SymbolManager.EnableAction(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
            SymbolManager.DetachQueue(stream, (int)state.LineCap);
            SymbolManager.SplitLine(stream, (int)state.LineJoin);
            SymbolManager.NavigateAction(stream, state.LineWidth);
            SymbolManager.ResolveReference(stream, state.MiterLimit);
            SymbolManager.BuildSymbol(stream, state.StrokeColorSpaceID);
            // The colour goes through the pattern call, which also receives the pattern name, when
            // the space name equals PaneToken.SplitClient(15641) or the resolved space has Pattern
            // type; otherwise only the components are written.
            if (state.StrokeColorSpaceID == PaneToken.SplitClient(15641) || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                SymbolManager.ExtractDockingPane(stream, state.StrokeColorSpace, state.StrokePatternColorID,
                                        state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                SymbolManager.DisableTreeNode(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            SymbolManager.RebuildSelection(stream, state.FillColorSpaceID);
            // Same choice for the fill colour, using FillPatternColorID.
            if (state.FillColorSpaceID == PaneToken.SplitClient(15641) || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                SymbolManager.NavigateToolbar(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                SymbolManager.ExitEditor(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }

            SymbolManager.BatchBuildReference(stream, state.DashPattern, state.DashPhase);

            DialogDesigner.SplitClient(stream, PaneToken.SplitClient(25342));
            // Font name and size are written only when a font has been set; rendering mode and Tm
            // are always written.
            if (!string.IsNullOrEmpty(state.FontDictionaryID))
            {
                DialogDesigner.SplitClient(stream, state.FontDictionaryID + PaneToken.SplitClient(18973));
                DialogDesigner.UncheckTemplate(stream, new double[] { state.FontSize });
                DialogDesigner.SplitClient(stream, PaneToken.SplitClient(25397));
            }          
            DialogDesigner.AttachServer(stream, new long[] { (int)state.TextRenderingMode });
            DialogDesigner.SplitClient(stream, PaneToken.SplitClient(25365));
            DialogDesigner.UncheckTemplate(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
            DialogDesigner.SplitClient(stream, PaneToken.SplitClient(25349));
            DialogDesigner.SplitClient(stream, PaneToken.SplitClient(25404));
        }
    }
}
