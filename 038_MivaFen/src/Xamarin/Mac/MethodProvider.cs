/*
 * Walks a content stream one operator at a time, tracking the graphics state stack, whether a text
 * object is open and how deeply marked content is nested. It copies one marked content sequence,
 * chosen by DetachCommand, into the stream exposed as CloseWindow. When the matching sequence
 * opens, it first writes the saved graphics states and the current one. It then re-serializes
 * every operator and its operands until the sequence closes. Resources those operators name are
 * looked up in the source resources and gathered by category into the dictionary exposed as
 * DetachQueue. DetachCommand must be set before operators are handled, and both outputs are read
 * afterward.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Mac
{
    // copies a marked content sequence and the resources it uses into a separate content stream
    internal class MethodProvider : PdfContentParser
    {
        /// <summary>
        /// Compared with an entry from the properties dictionary of each
        /// BeginMarkedContentPropertyList whose tag equals a fixed name; a match starts the copy.
        /// </summary>
        private String markedContentId;
        /// <summary>
        /// Zero while outside the chosen sequence, otherwise the nesting level inside it. Example:
        /// the matching operator gives 1, a nested BeginMarkedContent gives 2, its EndMarkedContent
        /// brings it back to 1, and the final EndMarkedContent gives 0, which ends copying. Writes
        /// to contentStream depend on this being above zero, except for the prefix written just as
        /// the sequence starts.
        /// </summary>
        private int markedContentDepth;
        /// <summary>
        /// Set by BeginText and cleared by EndText. It decides whether the prefix reopens a text
        /// object and whether the closing tokens close one.
        /// </summary>
        private bool inTextObject;
        /// <summary>
        /// Serializes operand objects into contentStream for the general copy step.
        /// </summary>
        private PluginProvider objectWriter;
        private PdfBlockStream contentStream;
        private PdfCosDictionary resources;
        private PdfCosDictionary xObjects;
        private PdfCosDictionary fonts;
        private PdfCosDictionary colorSpaces;
        private PdfCosDictionary extGStates;
        private PdfCosDictionary shadings;
        private PdfCosDictionary patterns;
        private PdfCosDictionary propertyLists;

        // description:
        //    constructor
        //
        // parameters:        
        //    content - PDF content stream
        // 
        internal MethodProvider(PdfContentStreamContainer container, byte[] content) :
            this(container, new PdfGraphicsState(), content)
        {
        }
        
        // description:
        //    constructor
        //
        // parameters:        
        //    initialState - initial graphics state
        //    content - PDF content stream
        internal MethodProvider(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content) :
            base(container, initialState, content)
        {
            // Created before objectWriter, which is built over this same stream on the next line.
            this.contentStream = new PdfBlockStream();

            this.objectWriter = new PluginProvider(0, this.contentStream, new ComponentContext(), false);

            this.markedContentDepth = 0;

            this.inTextObject = false;

            this.xObjects = new PdfCosDictionary();
            this.fonts = new PdfCosDictionary();
            this.colorSpaces = new PdfCosDictionary();
            this.extGStates = new PdfCosDictionary();
            this.shadings = new PdfCosDictionary();
            this.patterns = new PdfCosDictionary();
            this.propertyLists = new PdfCosDictionary();

            // The seven category dictionaries are placed under their resource keys here and filled
            // as operators name resources.
            this.resources = new PdfCosDictionary();
            this.resources[PdfNames.XObject] = this.xObjects;
            this.resources[PdfNames.Font] = this.fonts;
            this.resources[PdfNames.ColorSpace] = this.colorSpaces;
            this.resources[PdfNames.ExtGState] = this.extGStates;
            this.resources[PdfNames.Shading] = this.shadings;
            this.resources[PdfNames.Pattern] = this.patterns;
            this.resources[PdfNames.Properties] = this.propertyLists;
        }                
        
        // description:
        //    identifier of the marked content sequence to copy
        internal String DetachCommand
        {
            get
            {
                return this.markedContentId;
            }

            set
            {
                // Takes effect only for BeginMarkedContentPropertyList operators handled after it
                // is set, because the comparison happens only when such an operator is seen.
                this.markedContentId = value;
            }
        }  
        
        // description:
        //    serialized content stream
        internal PdfBlockStream CloseWindow
        {
            get
            {
                // Holds the prefix, the copied operators and the closing tokens once handling is
                // done.
                return this.contentStream;
            }

            set
            {
                this.contentStream = value;
            }
        }

        // description:
        //    resource (object) collection
        internal PdfCosDictionary DetachQueue
        {
            get
            {
                // Holds the XObject, Font, ColorSpace, ExtGState, Shading, Pattern and Properties
                // dictionaries filled during handling.
                return this.resources;
            }

            set
            {
                this.resources = value;
            }
        }
        
        // description:
        //    handles content stream operator
        // 
        // parameters:        
        //    op - content stream operator type
        //    doubleOperands - numeric operands (element 0 holds the operand count)
        //    objectOperands - operand object list
        //    
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)        {
            // Peeked once, before any push or pop below, so every handler in this call works on
            // the level that was current when the operator was read.
            PdfGraphicsState graphics = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new level copies the current one and is pushed, then its CTM is reset.
                // Matrices concatenated after this save therefore stay apart from the level below,
                // which WriteGraphicsState later writes level by level.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(graphics);
                this.graphicsState.Push(newState);
                
                // reset to identity matrix after saving graphics state
                newState.CTM.M11 = 1;
                newState.CTM.M12 = 0;

                newState.CTM.M21 = 0;
                newState.CTM.M22 = 1;

                newState.CTM.TX = 0;
                newState.CTM.TY = 0;
            }

            if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Discards the top level, so later operators update the level that was saved.
                PdfGraphicsState restoredState = this.graphicsState.Pop();
            }            

            if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(graphics, doubleOperands);
            }
            
            if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(graphics, doubleOperands);
            }
                            
            if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are gathered only inside the chosen sequence. A name that CopyImage
                // cannot resolve leaves the dictionary unchanged.
                if (this.markedContentDepth > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosStream xObject = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                    if (xObject != null)
                    {
                        // Keyed by the operand name, so the copied operator still refers to it
                        // unchanged. Repeated use of one name overwrites the same entry.
                        this.xObjects[name] = xObject;
                    }
                }
            }

            // -- Text Operators (Begin)

            if (op == PdfContentStreamOperatorType.BeginText)
            {      
                // Tracked so that a copy starting inside a text object can reopen it in the prefix
                // and close it when the sequence ends.
                this.inTextObject = true;

                // The text matrix starts as identity at BeginText.
                graphics.Tm = new PdfMatrix();
            }

            if (op == PdfContentStreamOperatorType.EndText)
            {
                this.inTextObject = false;
            }

            if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(graphics);
            }

            if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are gathered at any depth, because the font name kept in the graphics
                // state is written again by WriteGraphicsState and by the text prefix when copying
                // begins.
                PdfCosName fontID = objectOperands[0] as PdfCosName;

                PdfCosDictionary font = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.Font, fontID) as PdfCosDictionary;

                if (font != null)
                {
                    this.fonts[fontID] = font;
                }

                // Element 0 holds the operand count, so element 1 is the size. For /F1 12 Tf the
                // numeric array is [1, 12].
                graphics.FontSize = doubleOperands[1];

                // The name's Value text is kept here; the prefix later writes it followed by a
                // fixed token, ahead of the size.
                graphics.FontDictionaryID = fontID.Value;
            }
            
            // -- Text Operators (End)
                        
            if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // ExtGState dictionaries are gathered regardless of nesting depth, keyed by the
                // operand name.
                PdfCosName name = objectOperands[0] as PdfCosName;

                PdfCosDictionary extGState = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;

                if (extGState != null)
                {
                    this.extGStates[name] = extGState;
                }
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The handler is given the source resources along with the name. Afterwards the
                // name itself is kept as StrokeColorSpaceID, which WriteGraphicsState writes back.
                this.HandleSetStrokeColorSpace(graphics, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);             

                PdfCosName name = objectOperands[0] as PdfCosName;

                graphics.StrokeColorSpaceID = name.Value;

                // Three fixed names are not looked up; any other name is resolved under
                // ColorSpace. This runs at any depth, because the stored name is written again
                // when copying begins.
                if (name.Value != ProcessTable.HideMenu(15281))
                {
                    if (name.Value != ProcessTable.HideMenu(15302))
                    {
                        if (name.Value != ProcessTable.HideMenu(15258))
                        {
                            PdfCosObject colorSpace = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                            if (colorSpace != null)
                            {
                                this.colorSpaces[name] = colorSpace;
                            }
                        }
                    }
                }
            }

            if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same rule as the stroke branch, with the name kept as FillColorSpaceID.
                this.HandleSetFillColorSpace(graphics, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;

                graphics.FillColorSpaceID = name.Value;

                if (name.Value != ProcessTable.HideMenu(15281))
                {
                    if (name.Value != ProcessTable.HideMenu(15302))
                    {
                        if (name.Value != ProcessTable.HideMenu(15258))
                        {
                            PdfCosObject colorSpace = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);

                            if (colorSpace != null)
                            {
                                this.colorSpaces[name] = colorSpace;
                            }
                        }
                    }
                }
            }
            
            if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, are gathered only while copying.
                if (this.markedContentDepth > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shading = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;

                    if (shading != null)
                    {
                        this.shadings[name] = shading;
                    }
                }
            }

            // Inline image data sits in the content stream itself. This branch therefore reads the
            // parameter dictionary, the data and the closing EI straight from the source bytes,
            // copying each part when inside the sequence. The general step at the end skips
            // BeginImage.
            if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // inline image

                PdfCosDictionary imageDictionary = this.uri.IncreasePartition(this.workBuffer, 0, 0);

                // The parsed dictionary is written between two fixed tokens; the raw bytes read
                // below follow it unchanged.
                if (this.markedContentDepth > 0)
                {
                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(623265));
                    imageDictionary.EditBookmark(this.objectWriter, 0);
                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(623274));
                }

                // The byte after the dictionary is read and copied before the data. A carriage
                // return followed by a line feed is consumed as a pair, so the data starts after
                // both.
                int current = this.uri.ProcessTeltanex.ReadByte();

                if (this.markedContentDepth > 0)
                {
                    this.contentStream.WriteByte((byte)current);
                }

                if (current == '\r')
                {
                    if (this.uri.ProcessTeltanex.Peek() == '\n')
                    {
                        current = this.uri.ProcessTeltanex.ReadByte();

                        if (this.markedContentDepth > 0)
                        {
                            this.contentStream.WriteByte((byte)current);
                        }
                    }
                }

                // The length stays 0 unless it can be worked out from width, height, bits per
                // component and color space. Zero means the end is found only by scanning for EI.
                long dataLength = 0;
                int width = imageDictionary.FindFunction(PdfNames.W, 0);
                int height = imageDictionary.FindFunction(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.FindFunction(ProcessTable.HideMenu(622073), 0);
                // The second argument passed here is the same value that the one-bit branch below
                // accepts.
                String colorSpace = imageDictionary.UncheckMenu(ProcessTable.HideMenu(451683), ProcessTable.HideMenu(454121));

                if (width != 0)
                {
                    if (height != 0)
                    {
                        if (bitsPerComponent != 0)
                        {
                            // With 8 bits, three fixed color space names map to 3, 4 or 1 bytes
                            // per pixel. For example, width 10 and height 2 with the first name
                            // give 10 * 2 * 3 = 60 bytes. Any other name leaves the length at 0.
                            if (bitsPerComponent == 8)
                            {
                                if (colorSpace == ProcessTable.HideMenu(77855))
                                {
                                    // The cast to long makes the multiplication happen in 64 bits,
                                    // so large width and height values do not overflow int.
                                    dataLength = (long)width * height * 3;
                                }
                                else if (colorSpace == ProcessTable.HideMenu(77864))
                                {
                                    dataLength = (long)width * height * 4;
                                }
                                else if (colorSpace == ProcessTable.HideMenu(623281))
                                {
                                    dataLength = (long)width * height;
                                }
                            }

                            if (bitsPerComponent == 1)
                            {
                                if (colorSpace == ProcessTable.HideMenu(623281) || colorSpace == ProcessTable.HideMenu(454121))
                                {
                                    // One-bit rows are padded to whole bytes. Width 10 needs (10 +
                                    // 7) / 8 = 2 bytes per row, so height 3 gives 6 bytes.
                                    dataLength = (((long)width + 7) / 8) * height;
                                }
                            }
                        }
                    }
                }

                if (dataLength > 0)
                {                    
                    // At most 4096 bytes are held at once. A 60-byte image uses a 60-byte buffer,
                    // while a 10000-byte image is read in chunks of 4096, 4096 and 1808.
                    byte[] buffer = new byte[(int)Math.Min(dataLength, 4096L)];

                    long remaining = dataLength;

                    // Stops as soon as Peek reports -1, so a declared length longer than the
                    // remaining source ends the loop.
                    while (remaining > 0 && this.uri.ProcessTeltanex.Peek() != -1)
                    {
                        int count = (int)Math.Min(remaining, (long)buffer.Length);

                        this.uri.ProcessTeltanex.Read(buffer, 0, count);

                        if (this.markedContentDepth > 0)
                        {
                            this.contentStream.Write(buffer, 0, count);
                        }

                        remaining -= count;
                    }
                }
                else
                {
                    // Without a known length, one more byte is consumed, so the scan below starts
                    // on data rather than on the separator.
                    current = this.uri.ProcessTeltanex.ReadByte();

                    if (this.markedContentDepth > 0)
                    {
                        this.contentStream.WriteByte((byte)current);
                    }
                }

                // After a known-length read, current still holds the separator byte. It becomes
                // previous before the first byte after the data is read, so the scan starts just
                // past the data.
                int previous = 0;

                while (current != -1)
                {
                    if (current == 'E')
                    {
                        current = this.uri.ProcessTeltanex.ReadByte();

                        if (this.markedContentDepth > 0)
                        {
                            this.contentStream.WriteByte((byte)current);
                        }

                        // stop at the EI operator
                        if (current == 'I')
                        {
                            if (PackageManager.ProcessTeltanex(this.uri.ProcessTeltanex.Peek()) == true)
                            {
                                if (PackageManager.ProcessTeltanex(previous) == true || previous == '>' || previous == '~')
                                {
                                    if (this.markedContentDepth > 0)
                                    {
                                        // A byte 10 is written after the copied EI. The byte that
                                        // followed EI was only peeked, so it is left for the
                                        // parser.
                                        this.contentStream.WriteByte((byte)10);
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    previous = current;

                    current = this.uri.ProcessTeltanex.ReadByte();

                    if (this.markedContentDepth > 0)
                    {
                        this.contentStream.WriteByte((byte)current);
                    }
                }
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                this.HandleSetStrokeColor(graphics, doubleOperands);

                // A name operand follows the components only for pattern colors. It is looked up
                // under Pattern at any depth and kept as StrokePatternColorID, which
                // WriteGraphicsState writes back.
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary pattern = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patterns[name] = pattern;
                    }

                    graphics.StrokePatternColorID = name.Value;
                }
            }

            if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(graphics, doubleOperands);

                // Fill counterpart of the stroke branch above; the name is kept as
                // FillPatternColorID.
                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary pattern = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;

                    if (pattern != null)
                    {
                        this.patterns[name] = pattern;
                    }

                    graphics.FillPatternColorID = name.Value;
                }
            }

            if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(graphics, doubleOperands);
            }

            if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(graphics, doubleOperands);
            }

            // -- Marked Content Operators (Begin)

            if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A marked content operator nested inside the chosen sequence always raises the
                // depth, whether or not it matches.
                bool doAdd = this.markedContentDepth > 0;

                PdfCosDictionary properties = null;

                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName propertiesName = objectOperands[1] as PdfCosName;

                // The second operand can be an inline dictionary rather than a name. In that case
                // the cast gives null, no properties are looked up and the sequence cannot match.
                if (propertiesName != null)
                {
                    properties = PdfContentStreamContainer.CopyImage(this.context as PdfCosDictionary, PdfNames.Properties, propertiesName) as PdfCosDictionary;
                }

                // Copying starts only when the tag equals a fixed name and the properties entry
                // under a fixed key equals markedContentId.
                if (tag.Value == ProcessTable.HideMenu(454546))
                {
                    if (properties != null)
                    {
                        if (properties.UncheckMenu(ProcessTable.HideMenu(24136), "") == this.markedContentId)
                        {
                            doAdd = true;

                            // The prefix is written only for the outermost match. A second match
                            // while already copying only raises the depth.
                            if ((this.markedContentDepth == 0))
                            {                                
                                ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(24919));

                                // The stack is emptied into a list, oldest level first because
                                // each popped state is inserted at index 0. It is later pushed
                                // back in the same order, leaving the stack as it was.
                                int wCountSnapshot = this.graphicsState.Count;
                                List<PdfGraphicsState> wStackSnapshot = new List<PdfGraphicsState>();
                                while (this.graphicsState.Count > 0)
                                {
                                    wStackSnapshot.Insert(0, this.graphicsState.Pop());
                                }
                                // Every level except the top is written, each followed by a fixed
                                // token, so the copy opens one nested level per saved state. With
                                // three levels, two are written here and the top one is written
                                // after the restore loop.
                                for (int i = 0; i < (wCountSnapshot - 1); i++)
                                {
                                    // push all graphics state before text object
                                    this.WriteGraphicsState(this.contentStream, wStackSnapshot[i]);
                                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(24876));
                                }
                                for (int i = 0; i < wStackSnapshot.Count; i++)
                                {
                                    this.graphicsState.Push(wStackSnapshot[i]);
                                }
                                // push text state and object state
                                this.WriteGraphicsState(this.contentStream, graphics);
                                // Inside a text object the copy reopens one and repeats font,
                                // size, rendering mode and text matrix, but leaves out the token
                                // WriteGraphicsState ends with. EndMarkedContent writes that token
                                // when the sequence closes.
                                if (this.inTextObject == true)
                                {
                                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(25026));
                                    if (!string.IsNullOrEmpty(graphics.FontDictionaryID))
                                    {
                                        ConditionQueue.DisposeSymbol(this.contentStream, graphics.FontDictionaryID + ProcessTable.HideMenu(18657));

                                        ConditionQueue.HideMenu((System.IO.Stream)this.contentStream, new double[] { graphics.FontSize });

                                        ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(25081));
                                    }
                                    // The rendering mode is written as an integer value, unlike
                                    // the size and matrix, which are written as doubles.
                                    ConditionQueue.SelectTeltanex(this.contentStream, new long[] { (int)graphics.TextRenderingMode });
                                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(25049));

                                    ConditionQueue.HideMenu((System.IO.Stream)this.contentStream, new double[] { graphics.Tm.M11, graphics.Tm.M12, graphics.Tm.M21, graphics.Tm.M22, graphics.Tm.TX, graphics.Tm.TY });

                                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(25033));
                                }                                

                            }
                        }
                    }
                }
                
                // Raising the depth only after the prefix lets the general step below copy this
                // operator itself as the first one of the sequence.
                if (doAdd == true)
                {
                    this.markedContentDepth++;
                }

                // Property lists are kept only inside the sequence, which includes the matching
                // operator's own properties because the depth was just raised.
                if (this.markedContentDepth > 0)
                {
                    if (properties != null)
                    {
                        this.propertyLists[propertiesName] = properties;
                    }
                }
            }

            if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // An untagged sequence counts toward nesting only while copying, so its
                // EndMarkedContent lowers the depth instead of ending the copy early.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth++;
                }
            }

            if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this operator closes the chosen sequence. The open text object is
                // closed if there is one, a fixed token is written, then one token for each level
                // below the top. This mirrors the levels written when copying began, provided the
                // stack is as deep now as it was then.
                if (this.markedContentDepth == 1)
                {
                    if (this.inTextObject == true)
                    {
                        ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(25088));
                    }

                    ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(623292));

                    // pop all graphics state after text object
                    for (int i = 0; i < (this.graphicsState.Count - 1); i++)
                    {
                        ConditionQueue.DisposeSymbol(this.contentStream, ProcessTable.HideMenu(24658));
                    }         
                }

                // After closing, the depth reaches 0, so the general step below does not copy this
                // EndMarkedContent; only the tokens above are written for it.
                if (this.markedContentDepth > 0)
                {
                    this.markedContentDepth--;
                }
            }

            // General copy step for every operator inside the sequence, including those with no
            // branch above: operands, then the operator name and a fixed suffix token.
            if (this.markedContentDepth > 0)
            {
                // BeginImage is skipped because its dictionary and data were already copied byte
                // for byte in its own branch.
                if (op != PdfContentStreamOperatorType.BeginImage)
                {
                    // For SetStrokeColorN and SetFillColorN the numbers go first, since a pattern
                    // name follows the color components in the operator's syntax. For example, 0.5
                    // /P1 followed by the operator is written as 0.5, then /P1, then the operator
                    // name.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                    {
                        if (doubleOperands[0] > 0)
                        {
                            ConditionQueue.HideMenu((System.IO.Stream)this.contentStream, doubleOperands, 1, (int)doubleOperands[0]);
                        }

                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].FreeSelection(this.objectWriter, 0);
                            this.contentStream.WriteByte((byte)' ');
                        }
                    }
                    else
                    {
                        // Other operators write objects first, then numbers, as with the font name
                        // before its size for SetTextFontAndSize.
                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].FreeSelection(this.objectWriter, 0);
                            this.contentStream.WriteByte((byte)' ');
                        }

                        // Element 0 is the count and writing starts at element 1. For a matrix
                        // concatenation the array [6, 1, 0, 0, 1, 50, 50] writes the six values
                        // after the count.
                        if (doubleOperands[0] > 0)
                        {
                            ConditionQueue.HideMenu((System.IO.Stream)this.contentStream, doubleOperands, 1, (int)doubleOperands[0]);
                        }
                    }
               
                    // The operator text is produced from the operator type rather than taken from
                    // the source bytes.
                    string operatorName = PdfContentStreamOperator.HideDialog(op);
                    ConditionQueue.DisposeSymbol(this.contentStream, operatorName + ProcessTable.HideMenu(24919));
                }
            }
        }

        /// <summary>
        /// Writes one graphics state in a fixed order: CTM, line cap, join, width, miter limit,
        /// stroke and fill color, and dash. It ends with a text block of font, size, rendering mode
        /// and text matrix between fixed opening and closing tokens. The prefix calls it for each
        /// saved level and for the current one.
        /// </summary>
        private void WriteGraphicsState(System.IO.Stream stream, PdfGraphicsState state)
        {
            //
            // CTM 
            //
            PartitionType.ShowReference(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);

            //
            // line cap
            //
            PartitionType.RebuildTreeNode(stream, (int)state.LineCap);

            //
            // line join
            //
            PartitionType.CleanFile(stream, (int)state.LineJoin);

            //
            // line width
            //            
            PartitionType.CloneRegistry(stream, state.LineWidth);

            //
            // line miter
            //            
            PartitionType.ExtractAssistant(stream, state.MiterLimit);

            //
            // stroke color space
            //

            PartitionType.RebuildActivity(stream, state.StrokeColorSpaceID);

            // Pattern colors are written along with the pattern name. This path is taken when the
            // ID equals a fixed name or the resolved color space has Pattern type, and the whole
            // color array is passed from index 0.
            if (state.StrokeColorSpaceID == ProcessTable.HideMenu(15325) || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PartitionType.RemoveCondition(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                PartitionType.ProcessControl(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }

            //
            // fill color space
            //

            PartitionType.SaveActivator(stream, state.FillColorSpaceID);

            // Fill counterpart of the stroke choice above, using FillPatternColorID for pattern
            // colors.
            if (state.FillColorSpaceID == ProcessTable.HideMenu(15325) || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PartitionType.FindComponent(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                PartitionType.FreeGroup(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }

            //
            // line dash
            //

            PartitionType.RebuildIcon(stream, state.DashPattern, state.DashPhase);

            //
            // text (start)
            //
            
            //
            // current font
            //            

            ConditionQueue.DisposeSymbol(stream, ProcessTable.HideMenu(25026));

            // The font and size are written only when a font has been set; the tokens opening and
            // closing the text block are written either way.
            if (!string.IsNullOrEmpty(state.FontDictionaryID))
            {
                ConditionQueue.DisposeSymbol(stream, state.FontDictionaryID + ProcessTable.HideMenu(18657));

                ConditionQueue.HideMenu(stream, new double[] { state.FontSize });

                ConditionQueue.DisposeSymbol(stream, ProcessTable.HideMenu(25081));
            }

            //
            // text mode
            //

            ConditionQueue.SelectTeltanex(stream, new long[] { (int)state.TextRenderingMode });
            ConditionQueue.DisposeSymbol(stream, ProcessTable.HideMenu(25049));

            //
            // text matrix
            //
            
            ConditionQueue.HideMenu(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });

            ConditionQueue.DisposeSymbol(stream, ProcessTable.HideMenu(25033));

            // (end)            
            ConditionQueue.DisposeSymbol(stream, ProcessTable.HideMenu(25088));
        }
    }
}
