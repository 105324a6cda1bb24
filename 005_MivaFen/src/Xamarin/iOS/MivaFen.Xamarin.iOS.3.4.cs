/*
 * Copies one marked-content section of a PDF content stream into a separate stream, along with the
 * graphics state and resources it needs to be drawn on its own. FunctionToken receives each parsed
 * operator in HandleOperator and keeps the graphics-state stack and the open-text flag current.
 * When a tagged BeginMarkedContentPropertyList whose properties entry equals PrintReference
 * arrives, it writes the saved state levels to FreeNetwork, then re-emits the operators and their
 * operands until the matching EndMarkedContent. Resources named by handled operators are resolved
 * through the base parser's context and stored in category dictionaries hung under EditVector.
 * Inline images are copied byte for byte, using a computed data length when possible and a search
 * for the EI token otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// The graphicsState stack, the context resource dictionary, and the inline-image source
    /// lineInitialized with workBuffer come from PdfContentParser; this class adds the capture
    /// depth, the text flag and the output.
    /// </summary>
    internal class FunctionToken : PdfContentParser
    {
        /// <summary>
        /// Set through PrintReference and compared with an entry of each tagged properties
        /// dictionary to decide where capture starts.
        /// </summary>
        string pattern;

        /// <summary>
        /// Marked-content depth inside the captured section. 0 means nothing is being captured; the
        /// matching BeginMarkedContentPropertyList raises it to 1, nested marked content raises it
        /// further, and each EndMarkedContent lowers it. Output and the XObject, shading and
        /// properties records are gated on it being above 0.
        /// </summary>
        int widget;

        /// <summary>
        /// True between BeginText and EndText, so capture start and capture end know whether a text
        /// section has to be written or closed.
        /// </summary>
        bool position;

        /// <summary>
        /// Serializer built over reader; COS objects such as operands and inline image dictionaries
        /// go through it so they land in the same output as the raw bytes.
        /// </summary>
        CommandInvoker group;

        /// <summary>
        /// Output stream that receives the captured content; exposed as FreeNetwork.
        /// </summary>
        PdfBlockStream reader;

        /// <summary>
        /// Resource dictionary for the captured content; the constructor hangs the seven category
        /// dictionaries below under it, so entries added to those fields appear here.
        /// </summary>
        PdfCosDictionary frame;

        /// <summary>
        /// Category dictionaries filled as names are resolved. Fonts, ExtGStates, color spaces and
        /// patterns are recorded whenever used, while XObjects, shadings and marked-content
        /// properties are recorded only during capture.
        /// </summary>
        PdfCosDictionary xobjectDict;

        /// <summary>
        /// Fonts are recorded even before capture because the state replay at capture start names
        /// the current font, which may have been selected earlier.
        /// </summary>
        PdfCosDictionary fontDict;

        PdfCosDictionary colorSpaceDict;

        PdfCosDictionary extGStateDict;

        PdfCosDictionary shadingDict;

        PdfCosDictionary patternDict;

        PdfCosDictionary propertiesDict;

        /// <summary>
        /// Starts from a fresh default graphics state.
        /// </summary>
        internal FunctionToken(PdfContentStreamContainer container, byte[] content)
            : this(container, new PdfGraphicsState(), content)
        {
        }

        /// <summary>
        /// Creates an empty output stream and empty resource dictionaries; capture depth starts at
        /// 0 and no text object is open.
        /// </summary>
        internal FunctionToken(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content) : 
                base(container, initialState, content)
        {
            reader = new PdfBlockStream();

            // group must wrap the same stream as reader; FreeNetwork's setter rebuilds it for that
            // reason.
            group = new CommandInvoker(0, reader, new ToolbarInfo(), false);

            widget = 0;

            position = false;

            frame = new PdfCosDictionary();

            xobjectDict = new PdfCosDictionary();

            fontDict = new PdfCosDictionary();

            colorSpaceDict = new PdfCosDictionary();

            extGStateDict = new PdfCosDictionary();

            shadingDict = new PdfCosDictionary();

            patternDict = new PdfCosDictionary();

            propertiesDict = new PdfCosDictionary();

            // Linking the category dictionaries here lets frame expose every recorded resource
            // without a merge step. Replacing frame through EditVector does not relink them, so
            // the fields keep filling these original dictionaries.
            frame[PdfNames.XObject] = xobjectDict;
            frame[PdfNames.Font] = fontDict;
            frame[PdfNames.ColorSpace] = colorSpaceDict;
            frame[PdfNames.ExtGState] = extGStateDict;
            frame[PdfNames.Shading] = shadingDict;
            frame[PdfNames.Pattern] = patternDict;
            frame[PdfNames.Properties] = propertiesDict;
        }

        /// <summary>
        /// Must be set before parsing reaches the target marked content, because the comparison
        /// happens when its BeginMarkedContentPropertyList is handled.
        /// </summary>
        internal string PrintReference
        {
            get 
            {
                return pattern;
            }
            set 
            {
                pattern = value;
            }
        }

        internal PdfBlockStream FreeNetwork
        {
            get 
            {
                return reader;
            }
            set 
            {
                reader = value;

                // Rebuilding group keeps serialized operands and image dictionaries going to the
                // new stream instead of the old one.
                group = new CommandInvoker(0, reader, new ToolbarInfo(), false);
            }
        }

        internal PdfCosDictionary EditVector
        {
            get 
            {
                return frame;
            }
            set 
            {
                frame = value;
            }
        }
        /// <summary>
        /// Works in two phases. First, the branch for op updates the state, the text flag, the
        /// capture depth and the recorded resources. Then, if capture is active, the operands and
        /// operator are written to reader. doubleOperands[0] holds the count of numeric operands,
        /// which follow from index 1; for example, the font size of SetTextFontAndSize is read at
        /// index 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // state is the level that was current before this operator; branches that change state
            // modify it in place.
            PdfGraphicsState state = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The pushed copy becomes the current level, so later changes leave the saved
                // level below it untouched until a restore pops back to it.
                PdfGraphicsState saveGraphicsState = new PdfGraphicsState();

                saveGraphicsState.UpdateFromGraphicsState(state);

                this.graphicsState.Push(saveGraphicsState);

                // The new level's CTM is reset to identity, so each stack entry keeps only what is
                // concatenated after its save rather than the inherited total; capture start
                // writes every level's CTM in turn through WriteGraphicsState.
                saveGraphicsState.CTM.M11 = 1;
                saveGraphicsState.CTM.M12 = 0;
                saveGraphicsState.CTM.M21 = 0;
                saveGraphicsState.CTM.M22 = 1;
                saveGraphicsState.CTM.TX = 0;
                saveGraphicsState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Popping discards the current level and makes the one below it current again.
                PdfGraphicsState restoredGraphicsState = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are resolved and recorded only while capturing; when the result is not
                // a stream, the cast yields null and nothing is recorded.
                if (this.widget > 0)
                {
                    PdfCosName xobjectName = objectOperands[0] as PdfCosName;

                    PdfCosStream xobjectStream = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;

                    if (xobjectStream != null)
                    {
                        xobjectDict[xobjectName] = xobjectStream;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                position = true;

                // A text object's matrix starts as identity; the current transform applies under it.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                // Capture end checks this flag to decide whether the text section opened at
                // capture start must be closed.
                position = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(state);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // The font name and size (doubleOperands[1]) are kept in the state so a later
                // capture start can write them back.
                PdfCosName fontName = objectOperands[0] as PdfCosName;

                PdfCosDictionary fontDictionary = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;

                if (fontDictionary != null)
                {
                    fontDict[fontName] = fontDictionary;
                }
                state.FontSize = doubleOperands[1];
                state.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // ExtGState resources are recorded regardless of capture depth.
                PdfCosName extGStateName = objectOperands[0] as PdfCosName;

                PdfCosDictionary extGStateDictionary = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.ExtGState, extGStateName) as PdfCosDictionary;

                if (extGStateDictionary != null)
                {
                    extGStateDict[extGStateName] = extGStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The color space name is kept in the state for replay. Three names returned by
                // MethodContext.EditConnection are not looked up as ColorSpace resources; any
                // other name is copied into colorSpaceDict when the context resolves it.
                this.HandleSetStrokeColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName strokeColorSpaceName = objectOperands[0] as PdfCosName;

                state.StrokeColorSpaceID = strokeColorSpaceName.Value;

                if (strokeColorSpaceName.Value != MethodContext.EditConnection(15281))
                {
                    if (strokeColorSpaceName.Value != MethodContext.EditConnection(15302))
                    {
                        if (strokeColorSpaceName.Value != MethodContext.EditConnection(15258))
                        {
                            PdfCosObject colorSpaceValue = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.ColorSpace, strokeColorSpaceName);

                            if (colorSpaceValue != null)
                            {
                                colorSpaceDict[strokeColorSpaceName] = colorSpaceValue;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same handling as the stroke branch, applied to the fill color space.
                this.HandleSetFillColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName fillColorSpaceName = objectOperands[0] as PdfCosName;

                state.FillColorSpaceID = fillColorSpaceName.Value;

                if (fillColorSpaceName.Value != MethodContext.EditConnection(15281))
                {
                    if (fillColorSpaceName.Value != MethodContext.EditConnection(15302))
                    {
                        if (fillColorSpaceName.Value != MethodContext.EditConnection(15258))
                        {
                            PdfCosObject colorSpaceValue = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.ColorSpace, fillColorSpaceName);

                            if (colorSpaceValue != null)
                            {
                                colorSpaceDict[fillColorSpaceName] = colorSpaceValue;
                            }
                        }
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings painted by this operator are recorded only while capturing.
                if (this.widget > 0)
                {
                    PdfCosName shName = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shadingDictionary = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.Shading, shName) as PdfCosDictionary;

                    if (shadingDictionary != null)
                    {
                        shadingDict[shName] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary that follows the operator. While capturing, it
                // is written between two fixed strings through group, so the copy keeps the same
                // image parameters.
                PdfCosDictionary imageParameters = lineInitialized.RebuildAddin(workBuffer, 0, 0);

                if (this.widget > 0)
                {
                    //Write Image Dictionary
                    ToolboxStream.EditConnection(reader, MethodContext.EditConnection(623573));
                    imageParameters.ProcessAspect(group, 0);
                    ToolboxStream.EditConnection(reader, MethodContext.EditConnection(623582));
                }

                // The byte separating the dictionary from the data is consumed and copied; a CR
                // followed by LF is taken as one two-byte separator so the LF is not treated as
                // image data.
                int b = lineInitialized.NavigateTemplate.ReadByte();

                if (this.widget > 0)
                {
                    reader.WriteByte((byte)b);
                }

                if (b == 0x0d)
                { //013

                    if (lineInitialized.NavigateTemplate.Peek() == 0x0a)
                    { //010
                        b = lineInitialized.NavigateTemplate.ReadByte();

                        if (this.widget > 0)
                        {
                            reader.WriteByte((byte)b);
                        }
                    }
                }

                // sourceLen stays 0 unless the data size can be computed; 0 makes the code fall
                // back to scanning for EI from the first data byte.
                int sourceLen = 0;

                int imageWidth = imageParameters.RemovePackage(PdfNames.W, 0);

                int imageHeight = imageParameters.RemovePackage(PdfNames.H, 0);

                int bitsPerComponent = imageParameters.RemovePackage(MethodContext.EditConnection(622381), 0);

                // Only the few values of this entry compared below give a computable size; any
                // other value leaves sourceLen at 0.
                string imageFilter = imageParameters.HideFunction(MethodContext.EditConnection(451991), MethodContext.EditConnection(454429));


                // A width or height that is 0 or negative, or a bits-per-component of 0, skips the
                // size calculation.
                if (imageWidth > 0 && imageHeight > 0 && bitsPerComponent != 0)
                {
                    //bits per component of 16 is implicitly not valid in this implementation
                    if (bitsPerComponent == 8)
                    {
                        // At 8 bits per component, the three recognised values give 3, 4 or 1
                        // bytes per sample; for example, a 100 by 50 image at 3 bytes per sample
                        // needs 15000 bytes.
                        if (imageFilter == MethodContext.EditConnection(77855))
                        {
                            sourceLen = GetImageDataLength(imageWidth, imageHeight, 3);
                        }
                        else if (imageFilter == MethodContext.EditConnection(77864))
                        {
                            sourceLen = GetImageDataLength(imageWidth, imageHeight, 4);
                        }
                        else if (imageFilter == MethodContext.EditConnection(623589))
                        {
                            sourceLen = GetImageDataLength(imageWidth, imageHeight, 1);
                        }
                    }

                    // At 1 bit per component each row is padded to a whole byte: width 10 gives
                    // (10 + 7) / 8 = 2 bytes per row, so a height of 5 needs 10 bytes. The long
                    // cast keeps width + 7 from overflowing int.
                    if (bitsPerComponent == 1)
                    {
                        if (imageFilter == MethodContext.EditConnection(623589) || imageFilter == MethodContext.EditConnection(454429))
                        {
                            sourceLen = GetImageDataLength(((long)imageWidth + 7) / 8, imageHeight, 1);
                        }
                    }
                }

                if (sourceLen > 0)
                {
                    // The buffer is capped at 4096 bytes, so large images are copied in chunks.
                    byte[] imageBits = new byte[Math.Min(sourceLen, 4096)];

                    int remaining = sourceLen;

                    while (remaining > 0)
                    {
                        int bytesRead = lineInitialized.NavigateTemplate.Read(imageBits, 0, Math.Min(remaining, imageBits.Length));

                        // A read of zero or fewer bytes means the stream ended early, and the copy
                        // stops rather than looping.
                        if (bytesRead <= 0)
                        {
                            break;
                        }

                        if (this.widget > 0)
                        {
                            reader.Write(imageBits, 0, bytesRead);
                        }

                        remaining -= bytesRead;
                    }
                }
                else
                {

                    //Write the image content octets
                    b = lineInitialized.NavigateTemplate.ReadByte();

                    if (this.widget > 0)
                    {
                        reader.WriteByte((byte)b);
                    }
                }

                // lastb holds the byte read just before the current one; when an E is found, it is
                // the byte preceding that E.
                int lastb = 0;

                // Reads until end of stream (-1) or until the end token is accepted. While
                // capturing, every byte read is copied to reader, so the EI operator itself
                // reaches the output this way.
                while (b != -1)
                {
                    //Search for EI End Image Token
                    if (b == 0x45)
                    { //69 E

                        b = lineInitialized.NavigateTemplate.ReadByte();

                        if (this.widget > 0)
                        {
                            reader.WriteByte((byte)b);
                        }

                        if (b == 0x49)
                        { // I

                            int nextbyte = lineInitialized.NavigateTemplate.Peek();

                            if (LineHelper.NavigateTemplate(nextbyte))
                            {

                                if (LineHelper.NavigateTemplate(lastb) || lastb == 0x3e || lastb == 0x7e)
                                {  //This is a cheat to prevent the accidental detection of the EI that is typically found as a part of the image ASCII sequence

                                    // A 0x0A byte is appended after the copied EI, so the next
                                    // operator written to the output does not run into it.
                                    if (this.widget > 0)
                                    {
                                        reader.WriteByte((byte)0x0A);
                                    }

                                    break;
                                }
                            }
                        }
                    }

                    lastb = b;

                    b = lineInitialized.NavigateTemplate.ReadByte();

                    if (this.widget > 0)
                    {
                        reader.WriteByte((byte)b);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Components are applied first. A trailing name operand is a pattern: it is
                // resolved under Pattern, recorded, and its name kept in the state so
                // WriteGraphicsState can name it during replay.
                this.HandleSetStrokeColor(state, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName strokePatternColorName = objectOperands[0] as PdfCosName;

                    PdfCosDictionary strokePatternDictionary = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.Pattern, strokePatternColorName) as PdfCosDictionary;

                    if (strokePatternDictionary != null)
                    {
                        patternDict[strokePatternColorName] = strokePatternDictionary;
                    }
                    state.StrokePatternColorID = strokePatternColorName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same handling as SetStrokeColorN, applied to the fill color and fill pattern.
                this.HandleSetFillColor(state, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName fillPatternColorName = objectOperands[0] as PdfCosName;

                    PdfCosDictionary fillPatternDictionary = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.Pattern, fillPatternColorName) as PdfCosDictionary;

                    if (fillPatternDictionary != null)
                    {
                        patternDict[fillPatternColorName] = fillPatternDictionary;
                    }
                    state.FillPatternColorID = fillPatternColorName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // minfo starts true when capture is already active, so a nested
                // BeginMarkedContentPropertyList deepens the capture like any nested marked
                // content.
                bool minfo = this.widget > 0;

                PdfCosDictionary mcProperties = null;

                PdfCosName mtype, mid;

                // objectOperands[0] is the tag and objectOperands[1] the properties operand. The
                // properties operand is resolved only when it is a name, so an inline dictionary
                // leaves mcProperties null and cannot start capture.
                mtype = objectOperands[0] as PdfCosName;
                mid = objectOperands[1] as PdfCosName;



                if (mid != null)
                {
                    mcProperties = PdfContentStreamContainer.AddTeltanex(context as PdfCosDictionary, PdfNames.Properties, mid) as PdfCosDictionary;


                }

                // Capture starts only for the tag returned by EditConnection(454854) whose
                // properties entry equals pattern.
                if (mtype.Value == MethodContext.EditConnection(454854) && mcProperties != null)
                {
                    if (mcProperties.HideFunction(MethodContext.EditConnection(24136), "") == pattern)
                    {
                        minfo = true;

                        // On the first match, before any operator of the section is emitted, the
                        // whole saved graphics-state stack is written, so the extracted content
                        // draws with the state it had in place.
                        if (this.widget == 0)
                        {
                            ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(24919));

                            // Insert(0, ...) drains the stack so gsStack[0] is the bottom level
                            // and the last element is the current one. For a depth of 3, levels 0
                            // and 1 are written, each followed by a separator string, and then all
                            // three are pushed back in their original order.
                            int gsCount = this.graphicsState.Count;

                            List<PdfGraphicsState> gsStack = new List<PdfGraphicsState>();

                            while (this.graphicsState.Count > 0)
                            {
                                gsStack.Insert(0, this.graphicsState.Pop());
                            }

                            for (int i = 0; i < gsCount - 1; ++i)
                            {
                                this.WriteGraphicsState(this.reader, gsStack[i]);
                                ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(24876));
                            }

                            for (int i = 0; i < gsStack.Count; ++i)
                            {
                                this.graphicsState.Push(gsStack[i]);
                            }

                            // The current level is written last and without a separator; state is
                            // the same object as gsStack's last element.
                            this.WriteGraphicsState(this.reader, state);

                            // If a text object is open, a text section is started again with the
                            // current font, rendering mode and text matrix, so the captured text
                            // operators have their context. The section stays open and is closed
                            // by EndMarkedContent.
                            if (this.position)
                            {
                                ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(25026));

                                if (!string.IsNullOrEmpty(state.FontDictionaryID))
                                {
                                    ToolboxStream.EditConnection(this.reader, state.FontDictionaryID + MethodContext.EditConnection(18657));
                                    ToolboxStream.OrderImage(reader, new double[] { state.FontSize });
                                    ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(25081));
                                }

                                ToolboxStream.NavigateTemplate(this.reader, new long[] { (int)state.TextRenderingMode });
                                ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(25049));
                                ToolboxStream.OrderImage(reader, new double[] { (double)state.Tm.M11, (double)state.Tm.M12, (double)state.Tm.M21, (double)state.Tm.M22, (double)state.Tm.TX, (double)state.Tm.TY });
                                ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(25033));
                            }

                        }


                    }

                }

                // widget becomes 1 on a first match, or goes up by one for any
                // BeginMarkedContentPropertyList inside capture.
                if (minfo)
                {
                    this.widget++;
                }

                // Properties are recorded from the matching operator onward, including the one
                // that started capture.
                if (this.widget > 0)
                {
                    if (mcProperties != null)
                    {
                        propertiesDict[mid] = mcProperties;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Untagged marked content counts only while capturing, which keeps the depth
                // matched with the EndMarkedContent that lowers it; outside capture, both are
                // ignored.
                if (this.widget > 0)
                {
                    this.widget++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // At depth 1 this operator closes the captured section. An open text section is
                // closed, a closing string is written, and then one string follows per stack level
                // below the top. This matches the separators written at capture start when the
                // stack depth is the same at both points.
                if (this.widget == 1)
                {
                    if (this.position)
                    {
                        ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(25088));
                    }

                    ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(623600));

                    for (int i = 0; i < this.graphicsState.Count - 1; ++i)
                    {
                        ToolboxStream.EditConnection(this.reader, MethodContext.EditConnection(24658));
                    }
                }

                // The decrement comes before the emission below, so the EndMarkedContent that ends
                // capture is not copied, while the operator that started it was.
                if (this.widget > 0)
                {
                    this.widget--;
                }
            }

            // BeginImage is excluded because its dictionary, data and EI were already copied byte
            // by byte above.
            if (this.widget > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // For SCN and scn the numeric components are written before the object operands,
                // so a pattern name follows its components. For every other operator the objects
                // come first: a font selection with name F1 and size 12 becomes the name, a space
                // byte, then 12.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // A count of 0 in doubleOperands[0] means no numeric operands are written.
                    if (doubleOperands[0] > 0)
                    {
                        ToolboxStream.OrderImage(reader, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; ++i)
                    {
                        objectOperands[i].AttachMenuItem(this.group, 0);

                        this.reader.WriteByte((byte)32); //space
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; ++i)
                    {
                        objectOperands[i].AttachMenuItem(this.group, 0);

                        this.reader.WriteByte((byte)32); //space
                    }

                    if (doubleOperands[0] > 0)
                    {
                        ToolboxStream.OrderImage(reader, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The operator keyword follows its operands, then a fixed string.
                string operationString = PdfContentStreamOperator.QuoteMenu(op);

                ToolboxStream.EditConnection(reader, operationString + MethodContext.EditConnection(24919));
            }
        }

        /// <summary>
        /// Multiplies in long and returns 0 when the size is empty or negative, or when the byte
        /// count would exceed int.MaxValue. For example, 50000 by 50000 at 1 byte gives 2.5
        /// billion, over the limit, so 0 is returned and the caller scans for EI instead.
        /// </summary>
        private static int GetImageDataLength(long rowLength, int height, int bytesPerSample)
        {
            long samples = rowLength * height;

            if (samples <= 0 || samples > int.MaxValue / bytesPerSample)
            {
                return 0;
            }

            return (int)(samples * bytesPerSample);
        }

        /// <summary>
        /// Writes one graphics-state level in a fixed order: CTM, line cap, join, width, miter
        /// limit, stroke then fill color space and color, dash pattern, and a text section with
        /// font, rendering mode and text matrix. The text section opens with the same string
        /// capture start uses and ends with the string EndMarkedContent writes, so it leaves
        /// nothing open.
        /// </summary>
        void WriteGraphicsState(Stream output, PdfGraphicsState gs)
        {
            //////ctm
            XmlFileService.CleanAssistant(output, gs.CTM.M11, gs.CTM.M12, gs.CTM.M21, gs.CTM.M22, gs.CTM.TX, gs.CTM.TY);

            //////LineCap
            XmlFileService.ShowDatabase(output, (int)gs.LineCap);

            //////LineJoin
            XmlFileService.LoadNetwork(output, (int)gs.LineJoin);

            //////LineWidth
            XmlFileService.DisconnectImage(output, gs.LineWidth);

            //////MiterLimit
            XmlFileService.HideReference(output, gs.MiterLimit);

            //////SetStrokeColorSpaceID
            XmlFileService.EditIcon(output, gs.StrokeColorSpaceID);

            //////stroke color or pattern component values that are set by the previous context

            if (gs.StrokeColorSpaceID == MethodContext.EditConnection(15325) ||
                (gs.StrokeColorSpace != null && gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                // A stroke color space whose ID equals EditConnection(15325), or one resolved to
                // the Pattern type, is written together with the pattern name from
                // StrokePatternColorID; any other is written from its component values alone.
                XmlFileService.NavigateDrive(output, gs.StrokeColorSpace,
                    gs.StrokePatternColorID,
                    gs.StrokeColor, 0, gs.StrokeColor.Length);
            }
            else
            {
                XmlFileService.ClosePane(output, gs.StrokeColorSpace,
                    gs.StrokeColor, 0, gs.StrokeColor.Length);
            }

            //////SetFiilColorSpaceID
            XmlFileService.ReduceAddin(output, gs.FillColorSpaceID);

            //////fill color or pattern component values that are set by the previous context

            if (gs.FillColorSpaceID == MethodContext.EditConnection(15325) ||
                (gs.FillColorSpace != null && gs.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                // Same choice as for stroke, using FillPatternColorID for the pattern case.
                XmlFileService.PrintDatabase(output, gs.FillColorSpace,
                    gs.FillPatternColorID,
                    gs.FillColor, 0, gs.FillColor.Length);
            }
            else
            {
                XmlFileService.CloseContext(output, gs.FillColorSpace,
                    gs.FillColor, 0, gs.FillColor.Length);
            }

            //////Dash;
            XmlFileService.CopyDevice(output, gs.DashPattern, gs.DashPhase);


            // The font entry is written only when a font has been selected, while rendering mode
            // and text matrix are always written.
            ToolboxStream.EditConnection(output, MethodContext.EditConnection(25026));

            if (!string.IsNullOrEmpty(gs.FontDictionaryID))
            {
                ToolboxStream.EditConnection(output, gs.FontDictionaryID + MethodContext.EditConnection(18657));
                ToolboxStream.OrderImage(output, new double[] { gs.FontSize });
                ToolboxStream.EditConnection(output, MethodContext.EditConnection(25081));
            }

            ToolboxStream.NavigateTemplate(output, new long[] { (int)gs.TextRenderingMode });
            ToolboxStream.EditConnection(output, MethodContext.EditConnection(25049));
            ToolboxStream.OrderImage(output, new double[] { (double)gs.Tm.M11, (double)gs.Tm.M12, (double)gs.Tm.M21, (double)gs.Tm.M22, (double)gs.Tm.TX, (double)gs.Tm.TY });
            ToolboxStream.EditConnection(output, MethodContext.EditConnection(25033));
            ToolboxStream.EditConnection(output, MethodContext.EditConnection(25088));
        }
    }
}
