/*
 * Copies one marked-content section out of a parsed PDF content stream: the operators inside it go
 * to the ProcessBookmark stream, and the resources they name are gathered under ViewStream.
 * JoinWindow must be set before parsing, because each section is checked against it as the section
 * starts. HandleOperator keeps a stack of graphics states and a nesting depth (lastTimer) for
 * every operator. When the chosen section opens, every saved state level is written first, plus
 * the text state if a text object is open, so the copied operators draw the same without the
 * content before them. At the section's end, closing output is written, and from then on operators
 * are only tracked and not copied.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Win
{
    internal class ServerInfo : PdfContentParser
    {
        /// <summary>
        /// Starts the base parser from a fresh PdfGraphicsState as the initial graphics state.
        /// </summary>
        internal ServerInfo(PdfContentStreamContainer namesList, byte[] nextUri)
            : this(namesList, new PdfGraphicsState(), nextUri)
        {
        }

        internal ServerInfo(PdfContentStreamContainer namesList, PdfGraphicsState nextUri, byte[] nameInstance)
            : base(namesList, nextUri, nameInstance)
        {
            // childSession wraps this same stream, so COS objects written through it (inline image
            // dictionaries, operands) land in the same output as the text written through Disk.
            this.rootWrapper = new PdfBlockStream();
            this.childSession = new BookmarkTree(0, this.rootWrapper, new StoreStream(), false);

            // Depth zero means outside the chosen section: nothing is written until a matching
            // marked-content start raises it.
            this.lastTimer = 0;
            this.windowCount = false;

            // Each resource category has its own sub-dictionary, and each resource the copied
            // operators use is stored under its original name, so names in the output still
            // resolve against ViewStream.
            this.propStoreID = new PdfCosDictionary();
            this.urlAvailable = new PdfCosDictionary();
            this.namesInstance = new PdfCosDictionary();
            this.previousPropStore = new PdfCosDictionary();
            this.colorHeader = new PdfCosDictionary();
            this.colorID = new PdfCosDictionary();
            this.nameEnabled = new PdfCosDictionary();

            // The fields above stay the live sub-dictionaries that HandleOperator fills, and this
            // dictionary links them under their category keys.
            this.firstSession = new PdfCosDictionary();
            this.firstSession[PdfNames.XObject] = this.propStoreID;
            this.firstSession[PdfNames.Font] = this.urlAvailable;
            this.firstSession[PdfNames.ColorSpace] = this.namesInstance;
            this.firstSession[PdfNames.ExtGState] = this.previousPropStore;
            this.firstSession[PdfNames.Shading] = this.colorHeader;
            this.firstSession[PdfNames.Pattern] = this.colorID;
            this.firstSession[PdfNames.Properties] = this.nameEnabled;
        }

        /// <summary>
        /// Compared with a fixed key of each candidate section's properties dictionary; a value
        /// that no section matches leaves the output stream empty.
        /// </summary>
        internal String JoinWindow
        {
            get { return this.previousMessage; }
            set { this.previousMessage = value; }
        }

        internal PdfBlockStream ProcessBookmark
        {
            get { return this.rootWrapper; }
            set { this.rootWrapper = value; }
        }

        internal PdfCosDictionary ViewStream
        {
            get { return this.firstSession; }
            set { this.firstSession = value; }
        }

        /// <summary>
        /// Each operator first updates the tracked graphics state, depth or resource maps, and then
        /// the final step re-emits it if the depth is above zero. doubleOperands[0] holds the count
        /// of numeric operands and the numbers start at index 1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // This is the top level before the operator runs; a push or pop below does not change
            // which object the rest of this call uses.
            PdfGraphicsState state = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new level copies every parameter but restarts its CTM at identity, so it
                // holds only what is applied at this level; CloseStub writes each level's CTM in
                // turn when the section opens, nesting them back together.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                this.graphicsState.Push(newState);

                newState.CTM.M11 = 1;
                newState.CTM.M12 = 0;
                newState.CTM.M21 = 0;
                newState.CTM.M22 = 1;
                newState.CTM.TX = 0;
                newState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Popping brings back the previous level's parameters; nothing is written here,
                // and the operator itself is copied by the final step when inside.
                PdfGraphicsState oldState = this.graphicsState.Pop();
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
                // XObjects are recorded only inside the section, the only place their Do operator
                // is copied.
                if (this.lastTimer > 0)
                {
                    PdfCosName xobjectID = objectOperands[0] as PdfCosName;
                    PdfCosStream xobject = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.XObject, xobjectID) as PdfCosStream;
                    if (xobject != null)
                    {
                        this.propStoreID[xobjectID] = xobject;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // windowCount decides whether the opening code writes text state and whether
                // EndMarkedContent writes a text-closing string.
                this.windowCount = true;
                // The text matrix starts as identity. The transform in effect is written separately
                // when the section opens, so the Tm written then must not include it.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.windowCount = false;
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
                // Fonts are recorded whatever the depth, because a font chosen before the section
                // opens is written by the opening code through FontDictionaryID and must resolve
                // in ViewStream too.
                PdfCosName fontID = objectOperands[0] as PdfCosName;
                PdfCosDictionary fontDictionary = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.Font, fontID) as PdfCosDictionary;
                if (fontDictionary != null)
                {
                    this.urlAvailable[fontID] = fontDictionary;
                }
                // A font name with size 12 arrives as doubleOperands {1, 12}: the count, then the
                // value, so index 1 is the size.
                state.FontSize = doubleOperands[1];
                state.FontDictionaryID = fontID.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // Graphics-state dictionaries are recorded whatever the depth.
                PdfCosName gsID = objectOperands[0] as PdfCosName;
                PdfCosDictionary gs = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.ExtGState, gsID) as PdfCosDictionary;
                if (gs != null)
                {
                    this.previousPropStore[gsID] = gs;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // HandleSetStrokeColorSpace updates the state's colour space, and the name is kept
                // so that CloseStub can write it later.
                this.HandleSetStrokeColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName strokeColorSpaceID = objectOperands[0] as PdfCosName;
                state.StrokeColorSpaceID = strokeColorSpaceID.Value;

                // Three fixed names skip the lookup; any other name is resolved in the ColorSpace
                // resources and recorded whatever the depth, since the opening code may write it
                // from the state.
                if ((strokeColorSpaceID.Value != DeploymentList.DeleteControl(14613)) && (strokeColorSpaceID.Value != DeploymentList.DeleteControl(14634)) && (strokeColorSpaceID.Value != DeploymentList.DeleteControl(14590)))
                {
                    PdfCosObject strokeColorSpace = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.ColorSpace, strokeColorSpaceID);
                    if (strokeColorSpace != null)
                    {
                        this.namesInstance[strokeColorSpaceID] = strokeColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same steps as the stroke case, for the fill colour space.
                this.HandleSetFillColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName fillColorSpaceID = objectOperands[0] as PdfCosName;
                state.FillColorSpaceID = fillColorSpaceID.Value;

                if ((fillColorSpaceID.Value != DeploymentList.DeleteControl(14613)) && (fillColorSpaceID.Value != DeploymentList.DeleteControl(14634)) && (fillColorSpaceID.Value != DeploymentList.DeleteControl(14590)))
                {
                    PdfCosObject fillColorSpace = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.ColorSpace, fillColorSpaceID);
                    if (fillColorSpace != null)
                    {
                        this.namesInstance[fillColorSpaceID] = fillColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings are recorded only inside the section, where the operator that uses them
                // is copied.
                if (this.lastTimer > 0)
                {
                    PdfCosName shadingID = objectOperands[0] as PdfCosName;
                    PdfCosDictionary shading = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.Shading, shadingID) as PdfCosDictionary;
                    if (shading != null)
                    {
                        this.colorHeader[shadingID] = shading;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is parsed from the input first. All image bytes are
                // read and copied within this branch, which is why the final output step skips
                // BeginImage.
                PdfCosDictionary imageDictionary = this.lastName.Allocate(this.workBuffer, 0, 0);

                if (this.lastTimer > 0)
                {
                    // Inside the section, the parsed dictionary is written between two fixed
                    // strings through childSession.
                    Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(643595));
                    imageDictionary.ExtractTemplate(this.childSession, 0);
                    Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(643604));
                }

                // One delimiter byte follows the dictionary and is copied as read.
                int b = this.lastName.JoinIcon.ReadByte();
                if (this.lastTimer > 0)
                {
                    this.rootWrapper.WriteByte((byte)b);
                }

                // check for carriage return + line feed combinations
                if (b == 13)
                {
                    // A carriage return followed by a line feed counts as a single delimiter, so
                    // both are consumed before the data starts.
                    if (this.lastName.JoinIcon.Peek() == 10)
                    {
                        b = this.lastName.JoinIcon.ReadByte();
                        if (this.lastTimer > 0)
                        {
                            this.rootWrapper.WriteByte((byte)b);
                        }
                    }
                }

                // The length stays 0 unless the image has positive width and height, a nonzero
                // depth, and no F or Filter entry; only then is the raw length known and read as a
                // block, so data bytes cannot be taken for the end marker.
                long bytesToRead = 0;
                int imageWidth = imageDictionary.AttachGroup(PdfNames.W, 0);
                int imageHeight = imageDictionary.AttachGroup(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.AttachGroup(DeploymentList.DeleteControl(643611), 0);
                // An absent colour space gets a fixed default name, which the 1-bit case below
                // accepts.
                string imageColorSpace = imageDictionary.UnregisterTextFile(DeploymentList.DeleteControl(486655), DeploymentList.DeleteControl(488878));

                // compute length of inline image data
                if ((imageWidth > 0) && (imageHeight > 0) && (bitsPerComponent != 0) && (imageDictionary[PdfNames.F] == null) && (imageDictionary[PdfNames.Filter] == null))
                {
                    // At 8 bits, the colour space name chooses 3, 4 or 1 bytes per pixel; for
                    // example, 10 × 5 at 4 bytes gives 200. The long casts keep the product from
                    // overflowing int, and an unknown name leaves the length 0.
                    if (bitsPerComponent == 8)
                    {
                        if (imageColorSpace == DeploymentList.DeleteControl(35037))
                        {
                            bytesToRead = (long)imageWidth * imageHeight * 3;
                        }
                        else if (imageColorSpace == DeploymentList.DeleteControl(35046))
                        {
                            bytesToRead = (long)imageWidth * imageHeight * 4;
                        }
                        else if (imageColorSpace == DeploymentList.DeleteControl(643620))
                        {
                            bytesToRead = (long)imageWidth * imageHeight;
                        }
                    }
                    else if (bitsPerComponent == 1)
                    {
                        if ((imageColorSpace == DeploymentList.DeleteControl(643620)) || (imageColorSpace == DeploymentList.DeleteControl(488878)))
                        {
                            // Rows are padded to whole bytes: a width of 10 gives (10 + 7) / 8 = 2
                            // bytes per row, so a height of 5 gives 10 bytes.
                            bytesToRead = (((long)imageWidth + 7) / 8) * imageHeight;
                        }
                    }
                }

                if (bytesToRead > 0)
                {
                    // The buffer holds at most 65536 bytes and is reused for each chunk; a smaller
                    // image gets a buffer of exactly its length.
                    byte[] buffer = new byte[(int)Math.Min(bytesToRead, 65536L)];
                    long remaining = bytesToRead;
                    while (remaining > 0)
                    {
                        int numBytesRead = this.lastName.JoinIcon.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));
                        // A stream that ends before the computed length stops the copy instead of
                        // looping.
                        if (numBytesRead <= 0)
                        {
                            break;
                        }
                        if (this.lastTimer > 0)
                        {
                            this.rootWrapper.Write(buffer, 0, numBytesRead);
                        }
                        remaining -= numBytesRead;
                    }
                }
                else
                {
                    // When the length is unknown, scanning starts from the next byte.
                    b = this.lastName.JoinIcon.ReadByte();
                    if (this.lastTimer > 0)
                    {
                        this.rootWrapper.WriteByte((byte)b);
                    }
                }

                // prevByte is the byte read before the current one, checked when a possible end
                // marker is found; it starts at 0.
                int prevByte = 0;

                // Reads until end of stream (-1), looking for byte 69 followed by 73. The marker
                // counts only when the byte after it passes PluginInvoker.JoinIcon and the byte
                // before it passes too or is 62 or 126. Each byte read is copied while inside.
                while (b != -1)
                {
                    if (b == 69)
                    {
                        b = this.lastName.JoinIcon.ReadByte();
                        if (this.lastTimer > 0)
                        {
                            this.rootWrapper.WriteByte((byte)b);
                        }

                        if (b == 73)
                        {
                            if (PluginInvoker.JoinIcon(this.lastName.JoinIcon.Peek()))
                            {
                                if (PluginInvoker.JoinIcon(prevByte) || prevByte == 62 || prevByte == 126)
                                {
                                    if (this.lastTimer > 0)
                                    {
                                        // After the marker, a single 0x0a byte is written; the
                                        // peeked byte stays unread in the input for the parser.
                                        this.rootWrapper.WriteByte((byte)0x0a);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    prevByte = b;
                    b = this.lastName.JoinIcon.ReadByte();
                    if (this.lastTimer > 0)
                    {
                        this.rootWrapper.WriteByte((byte)b);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Colour components go to the state as for SetStrokeColor; an optional pattern
                // name is resolved and recorded whatever the depth, and kept on the state for
                // CloseStub.
                this.HandleSetStrokeColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName pattern = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternDict = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.Pattern, pattern) as PdfCosDictionary;
                    if (patternDict != null)
                    {
                        this.colorID[pattern] = patternDict;
                    }

                    state.StrokePatternColorID = pattern.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                this.HandleSetFillColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName pattern = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternDict = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.Pattern, pattern) as PdfCosDictionary;
                    if (patternDict != null)
                    {
                        this.colorID[pattern] = patternDict;
                    }

                    state.FillPatternColorID = pattern.Value;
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
                // Starting true when already inside makes every nested section, matching or not,
                // deepen the count.
                bool foundMarkedContentID = this.lastTimer > 0;
                PdfCosDictionary properties = null;

                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName propertiesID = objectOperands[1] as PdfCosName;

                // A second operand that is not a name leaves properties null, so such a section
                // can never match.
                if (propertiesID != null)
                {
                    properties = PdfContentStreamContainer.BatchBuildForm(this.context as PdfCosDictionary, PdfNames.Properties, propertiesID) as PdfCosDictionary;
                }

                // A section matches only if it has a fixed tag and its properties dictionary's
                // fixed key equals JoinWindow; an absent key is read as an empty string.
                if (tag.Value == DeploymentList.DeleteControl(489237))
                {
                    if ((properties != null) && (properties.UnregisterTextFile(DeploymentList.DeleteControl(23483), "") == this.previousMessage))
                    {
                        foundMarkedContentID = true;

                        // Opening output is written only at depth 0, so a matching section nested
                        // inside an already open one is just counted.
                        if (this.lastTimer == 0)
                        {
                            Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(23537));

                            int stateCount = this.graphicsState.Count;
                            List<PdfGraphicsState> states = new List<PdfGraphicsState>();

                            // Popping every level and inserting each at index 0 orders the list
                            // bottom to top; pushing in the same order then restores the stack
                            // unchanged. With three levels, the two lower ones are each written
                            // and followed by a fixed string, then the top level (state) is
                            // written.
                            while (this.graphicsState.Count > 0)
                            {
                                states.Insert(0, this.graphicsState.Pop());
                            }

                            for (int i = 0; i < stateCount - 1; i++)
                            {
                                this.CloseStub(this.rootWrapper, states[i]);
                                Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25678));
                            }

                            for (int i = 0; i < states.Count; i++)
                            {
                                this.graphicsState.Push(states[i]);
                            }
                            this.CloseStub(this.rootWrapper, state);

                            // Inside a text object, the object is reopened with the current font,
                            // rendering mode and text matrix, so the copied text operators that
                            // follow keep their meaning.
                            if (this.windowCount == true)
                            {
                                Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25825));

                                if (String.IsNullOrEmpty(state.FontDictionaryID) == false)
                                {
                                    Disk.DeleteControl(this.rootWrapper, state.FontDictionaryID + DeploymentList.DeleteControl(17989));
                                    Disk.SelectConnection((Stream)this.rootWrapper, state.FontSize);
                                    Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25880));
                                }

                                Disk.JoinIcon(this.rootWrapper, (int)state.TextRenderingMode);
                                Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25848));

                                Disk.SelectConnection((Stream)this.rootWrapper, state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY);
                                Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25832));
                            }
                        }
                    }
                }

                // Raising the depth before the final output step makes the opening operator itself
                // part of the copy.
                if (foundMarkedContentID == true)
                {
                    this.lastTimer++;
                }

                // Properties dictionaries are recorded only while inside, including those of
                // nested sections.
                if ((this.lastTimer > 0) && (properties != null))
                {
                    this.nameEnabled[propertiesID] = properties;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A plain section inside the chosen one is counted, so that its end does not close
                // the chosen section early; outside, it is ignored.
                if (this.lastTimer > 0)
                {
                    this.lastTimer++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this end closes the chosen section. It closes any open text
                // object, writes a fixed string, then one string per level below the top; with
                // three levels that is two, the same count the opening wrote if the depth is
                // unchanged.
                if (this.lastTimer == 1)
                {
                    if (this.windowCount == true)
                    {
                        Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25887));
                    }

                    Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(643631));

                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        Disk.DeleteControl(this.rootWrapper, DeploymentList.DeleteControl(25460));
                    }
                }

                // Lowering the depth here leaves it at 0 for the final step, so the section's
                // closing operator is not copied.
                if (this.lastTimer > 0)
                {
                    this.lastTimer--;
                }
            }

            // Re-emits the operator with its operands in source order, followed by the operator
            // text.
            if ((this.lastTimer > 0) && (op != PdfContentStreamOperatorType.BeginImage))
            {
                // For the colour-N operators, the numbers come first and the names (such as a
                // pattern) after; every other operator writes names first, then numbers. Each
                // object operand is followed by byte 0x20.
                if ((op == PdfContentStreamOperatorType.SetStrokeColorN) || (op == PdfContentStreamOperatorType.SetFillColorN))
                {
                    if (doubleOperands[0] > 0)
                    {
                        Disk.SelectConnection((Stream)this.rootWrapper, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].HideRegistry(this.childSession, 0);
                        this.rootWrapper.WriteByte(0x20);
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].HideRegistry(this.childSession, 0);
                        this.rootWrapper.WriteByte(0x20);
                    }

                    if (doubleOperands[0] > 0)
                    {
                        Disk.SelectConnection((Stream)this.rootWrapper, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The operator text is followed by a fixed terminating string.
                string operatorText = PdfContentStreamOperator.ListMemory(op);
                Disk.DeleteControl(this.rootWrapper, operatorText + DeploymentList.DeleteControl(23537));
            }
        }

        /// <summary>
        /// Writes one graphics state level in full: CTM, line settings, stroke and fill colour
        /// spaces and colours, and dash. The text settings come after, between the same fixed
        /// strings that open and close text elsewhere in HandleOperator. It is used both for the
        /// lower levels and for the top level when the section opens.
        /// </summary>
        private void CloseStub(Stream namesList, PdfGraphicsState nextUri)
        {
            AssistantAttribute.EnableDevice(namesList, nextUri.CTM.M11, nextUri.CTM.M12, nextUri.CTM.M21, nextUri.CTM.M22, nextUri.CTM.TX, nextUri.CTM.TY);

            AssistantAttribute.AddDomain(namesList, (int)nextUri.LineCap);
            AssistantAttribute.UpdateTreeNode(namesList, (int)nextUri.LineJoin);
            AssistantAttribute.InsertStream(namesList, nextUri.LineWidth);
            AssistantAttribute.SaveNode(namesList, nextUri.MiterLimit);

            AssistantAttribute.JoinForm(namesList, nextUri.StrokeColorSpaceID);

            // The pattern path is taken when the ID equals a fixed name or the resolved space has
            // type Pattern, so the pattern name is written together with the components.
            if (nextUri.StrokeColorSpaceID == DeploymentList.DeleteControl(14657) ||
                (nextUri.StrokeColorSpace != null && nextUri.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                AssistantAttribute.PublishVector(namesList, nextUri.StrokeColorSpace, nextUri.StrokePatternColorID, nextUri.StrokeColor, 0, nextUri.StrokeColor.Length);
            }
            else
            {
                AssistantAttribute.FindProcess(namesList, nextUri.StrokeColorSpace, nextUri.StrokeColor, 0, nextUri.StrokeColor.Length);
            }

            AssistantAttribute.UncheckResource(namesList, nextUri.FillColorSpaceID);

            // Same choice as for stroke, using the fill colour space and fill pattern name.
            if (nextUri.FillColorSpaceID == DeploymentList.DeleteControl(14657) ||
                (nextUri.FillColorSpace != null && nextUri.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                AssistantAttribute.FreePartition(namesList, nextUri.FillColorSpace, nextUri.FillPatternColorID, nextUri.FillColor, 0, nextUri.FillColor.Length);
            }
            else
            {
                AssistantAttribute.ViewMemory(namesList, nextUri.FillColorSpace, nextUri.FillColor, 0, nextUri.FillColor.Length);
            }

            AssistantAttribute.ReduceCondition(namesList, nextUri.DashPattern, nextUri.DashPhase);

            Disk.DeleteControl(namesList, DeploymentList.DeleteControl(25825));

            // The font line is written only when a font has been set on this level.
            if (String.IsNullOrEmpty(nextUri.FontDictionaryID) == false)
            {
                Disk.DeleteControl(namesList, nextUri.FontDictionaryID + DeploymentList.DeleteControl(17989));
                Disk.SelectConnection(namesList, nextUri.FontSize);
                Disk.DeleteControl(namesList, DeploymentList.DeleteControl(25880));
            }

            Disk.JoinIcon(namesList, (int)nextUri.TextRenderingMode);
            Disk.DeleteControl(namesList, DeploymentList.DeleteControl(25848));

            // Tm is identity after BeginText unless a text matrix or move operator changed it.
            Disk.SelectConnection(namesList, nextUri.Tm.M11, nextUri.Tm.M12, nextUri.Tm.M21, nextUri.Tm.M22, nextUri.Tm.TX, nextUri.Tm.TY);
            Disk.DeleteControl(namesList, DeploymentList.DeleteControl(25832));

            Disk.DeleteControl(namesList, DeploymentList.DeleteControl(25887));
        }

        /// <summary>
        /// Backing field of JoinWindow, compared as each section opens.
        /// </summary>
        private String previousMessage;
        /// <summary>
        /// Serializer that writes COS objects into rootWrapper.
        /// </summary>
        private BookmarkTree childSession;
        private PdfBlockStream rootWrapper;

        /// <summary>
        /// Resource dictionary exposed by ViewStream; the seven fields after it are its category
        /// entries.
        /// </summary>
        private PdfCosDictionary firstSession;
        private PdfCosDictionary propStoreID;
        private PdfCosDictionary urlAvailable;
        private PdfCosDictionary namesInstance;
        private PdfCosDictionary previousPropStore;
        private PdfCosDictionary colorHeader;
        private PdfCosDictionary colorID;
        private PdfCosDictionary nameEnabled;

        /// <summary>
        /// Nesting depth inside the chosen section: 0 outside, raised by each section start once
        /// inside and lowered by each section end.
        /// </summary>
        private int lastTimer;
        /// <summary>
        /// True from BeginText until EndText.
        /// </summary>
        private bool windowCount;
    }
}
