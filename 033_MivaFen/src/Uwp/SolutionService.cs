/*
 * Walks a content stream's operators and copies out the part that lies inside an optional content
 * group whose /Name matches ViewAssistant. HandleOperator updates graphics and text state for
 * every operator. A depth counter turns on when the matching /OC marked-content sequence begins,
 * and from then until its closing EMC each operator is written out to DetachCommand. On entry the
 * saved graphics states are replayed with q, so the copied fragment draws in the same state, and
 * on exit matching Q operators close them. Resources referenced along the way are gathered into
 * per-category dictionaries reachable through CleanDomain.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Uwp
{
    internal class SolutionService : PdfContentParser
    {
        private string nodeDisposed;
        /// <summary>
        /// Name compared with the /Name entry of an /OC property list; only a group whose name is
        /// equal by string comparison starts the copy.
        /// </summary>
        internal string ViewAssistant
        {
            get
            {
                return nodeDisposed;
            }
            set
            {
                nodeDisposed = value;
            }
        }

        /// <summary>
        /// Marked-content nesting depth inside the matching group; zero means operators are not
        /// copied, and it never drops below zero because it is decremented only when positive.
        /// </summary>
        private int firstHandler;

        /// <summary>
        /// True between BT and ET, so the copy can reopen a text object when the group starts
        /// mid-text and close it when the group ends.
        /// </summary>
        private bool userDataDisposed;

        /// <summary>
        /// Built over dataToken and passed to the COS objects' serialization calls, so operands and
        /// inline image dictionaries land in the same output as the operator text.
        /// </summary>
        private GroupSet lineCollection;

        /// <summary>
        /// Output that the copied operators are written to.
        /// </summary>
        private PdfBlockStream dataToken;

        /// <summary>
        /// Resource dictionary whose seven entries are the category dictionaries below; those are
        /// filled in place, so entries added later show through it.
        /// </summary>
        private PdfCosDictionary categoryList;

        /// <summary>
        /// XObjects named by Do, recorded only while inside the group.
        /// </summary>
        private PdfCosDictionary nameAvailable;

        /// <summary>
        /// Fonts named by Tf, recorded at any depth.
        /// </summary>
        private PdfCosDictionary lastCategory;

        /// <summary>
        /// Color spaces other than the three device spaces named by CS or cs, recorded at any
        /// depth.
        /// </summary>
        private PdfCosDictionary queryHeader;

        /// <summary>
        /// Graphics state parameter dictionaries named by gs, recorded at any depth.
        /// </summary>
        private PdfCosDictionary nextUserData;

        /// <summary>
        /// Shadings named by sh, recorded only inside the group.
        /// </summary>
        private PdfCosDictionary firstData;

        /// <summary>
        /// Patterns named by SCN or scn, recorded at any depth.
        /// </summary>
        private PdfCosDictionary categoryDisposed;

        /// <summary>
        /// Marked-content property lists named by BDC, recorded once the depth is positive.
        /// </summary>
        private PdfCosDictionary variableHandle;

        internal PdfBlockStream DetachCommand
        {
            get
            {
                return dataToken;
            }
            set
            {
                dataToken = value;
            }
        }

        internal PdfCosDictionary CleanDomain
        {
            get
            {
                return categoryList;
            }
            set
            {
                categoryList = value;
            }
        }

        /// <summary>
        /// Starts from a fresh graphics state.
        /// </summary>
        internal SolutionService(PdfContentStreamContainer versionID, byte[] lastData) : this(versionID, new PdfGraphicsState(), lastData)
        {
        }

        /// <summary>
        /// Creates an empty output and one empty dictionary per resource category, then links each
        /// under its PDF resource key in categoryList; the depth starts at zero, so nothing is
        /// copied until a matching /OC sequence appears.
        /// </summary>
        internal SolutionService(PdfContentStreamContainer versionID, PdfGraphicsState lastData, byte[] colorInitialized) : base(versionID, lastData, colorInitialized)
        {
            dataToken = new PdfBlockStream();
            lineCollection = new GroupSet(0, dataToken, new FileInfo(), false);
            firstHandler = 0;
            userDataDisposed = false;
            nameAvailable = new PdfCosDictionary();
            lastCategory = new PdfCosDictionary();
            queryHeader = new PdfCosDictionary();
            nextUserData = new PdfCosDictionary();
            firstData = new PdfCosDictionary();
            categoryDisposed = new PdfCosDictionary();
            variableHandle = new PdfCosDictionary();
            categoryList = new PdfCosDictionary();
            categoryList[PdfNames.XObject] = nameAvailable;
            categoryList[PdfNames.Font] = lastCategory;
            categoryList[PdfNames.ColorSpace] = queryHeader;
            categoryList[PdfNames.ExtGState] = nextUserData;
            categoryList[PdfNames.Shading] = firstData;
            categoryList[PdfNames.Pattern] = categoryDisposed;
            categoryList[PdfNames.Properties] = variableHandle;
        }

        /// <summary>
        /// Updates the parsing state for op first, then writes op and its operands to dataToken if
        /// the depth is positive. doubleOperands holds the count of numeric operands at index 0,
        /// followed by the values, so for "/F1 12 Tf" it is [1, 12] and objectOperands holds /F1.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Taken before the operator runs, so in the q branch it is the parent of the pushed
            // state, and in the BDC branch it is still the top of the stack.
            PdfGraphicsState currentState = graphicsState.Peek();
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The copy's CTM is reset to identity, so each stack level starts its CTM from
                // identity at its own q; the replay in the BDC branch writes every level's CTM
                // followed by q, so the levels compose again in the same order.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(currentState);
                graphicsState.Push(newState);
                newState.CTM.M11 = 1.0;
                newState.CTM.M12 = 0.0;
                newState.CTM.M21 = 0.0;
                newState.CTM.M22 = 1.0;
                newState.CTM.TX = 0.0;
                newState.CTM.TY = 0.0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                graphicsState.Pop();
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
                // XObjects are recorded only inside the group, where their Do is also copied; a
                // name that is missing from the resources or does not name a stream is skipped.
                if (firstHandler > 0)
                {
                    PdfCosName xObjectName = (objectOperands[0] as PdfCosName);
                    PdfCosStream xObjectStream = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;
                    if (xObjectStream != null)
                    {
                        nameAvailable[xObjectName] = xObjectStream;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Lets a group that opens before ET reopen BT and restore the text state.
                userDataDisposed = true;
                // The text matrix starts from the identity; the CTM is kept and written separately.
                currentState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                userDataDisposed = false;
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
                // The font is recorded at any depth; FontDictionaryID keeps the name with its
                // slash, e.g. "/F1", so the later replay of Tf can write it as is, and FontSize
                // reads index 1, the first value after the count.
                PdfCosName fontName = (objectOperands[0] as PdfCosName);
                PdfCosDictionary fontDictionary = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
                if (fontDictionary != null)
                {
                    lastCategory[fontName] = fontDictionary;
                }
                currentState.FontSize = doubleOperands[1];
                currentState.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName extGStateName = (objectOperands[0] as PdfCosName);
                PdfCosDictionary extGStateDictionary = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.ExtGState, extGStateName) as PdfCosDictionary;
                if (extGStateDictionary != null)
                {
                    nextUserData[extGStateName] = extGStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                HandleSetStrokeColorSpace(currentState, context as PdfCosDictionary, (objectOperands[0] as PdfCosName));
                PdfCosName strokeColorSpaceName = (objectOperands[0] as PdfCosName);
                currentState.StrokeColorSpaceID = strokeColorSpaceName.Value;
                // The three device color space names are not resource entries, so only other names
                // are looked up and recorded.
                if (!(strokeColorSpaceName.Value == "/DeviceRGB") && !(strokeColorSpaceName.Value == "/DeviceCMYK") && !(strokeColorSpaceName.Value == "/DeviceGray"))
                {
                    PdfCosObject strokeColorSpace = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.ColorSpace, strokeColorSpaceName);
                    if (strokeColorSpace != null)
                    {
                        queryHeader[strokeColorSpaceName] = strokeColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(currentState, context as PdfCosDictionary, (objectOperands[0] as PdfCosName));
                PdfCosName fillColorSpaceName = (objectOperands[0] as PdfCosName);
                currentState.FillColorSpaceID = fillColorSpaceName.Value;
                if (!(fillColorSpaceName.Value == "/DeviceRGB") && !(fillColorSpaceName.Value == "/DeviceCMYK") && !(fillColorSpaceName.Value == "/DeviceGray"))
                {
                    PdfCosObject fillColorSpace = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.ColorSpace, fillColorSpaceName);
                    if (fillColorSpace != null)
                    {
                        queryHeader[fillColorSpaceName] = fillColorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings are recorded only inside the group.
                if (firstHandler > 0)
                {
                    PdfCosName shadingName = (objectOperands[0] as PdfCosName);
                    PdfCosDictionary shadingDictionary = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;
                    if (shadingDictionary != null)
                    {
                        firstData[shadingName] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image dictionary is parsed from the raw stream before ID, and the
                // bytes up to EI are consumed whatever the depth, keeping the stream position in
                // step for the next operator.
                PdfCosDictionary imageDictionary = rootLock.ExtractResource(workBuffer, 0L, 0);
                if (firstHandler > 0)
                {
                    // Inside the group the dictionary is written between BI and ID directly; for
                    // this reason the generic operand output at the end skips BeginImage.
                    ControlFactory.UnregisterClient(dataToken, "\nBI\n");
                    imageDictionary.UncheckToolbox(lineCollection, 0L);
                    ControlFactory.UnregisterClient(dataToken, "\nID");
                }
                // Consumes the single whitespace byte after ID, taking a CR LF pair (13, 10) as
                // one separator.
                int currentByte = rootLock.CloseConnection.ReadByte();
                if (firstHandler > 0)
                {
                    dataToken.WriteByte((byte)currentByte);
                }
                if (currentByte == 13 && rootLock.CloseConnection.Peek() == 10)
                {
                    currentByte = rootLock.CloseConnection.ReadByte();
                    if (firstHandler > 0)
                    {
                        dataToken.WriteByte((byte)currentByte);
                    }
                }
                // Known-length cases for uncompressed data are 8 bits per component with RGB, CMYK
                // or Gray, and 1 bit with Gray or Mask, each row padded to a whole byte. For W 10,
                // H 3, BPC 1 the length is (10 + 7) / 8 * 3 = 6 bytes; a 100 by 50 RGB image at 8
                // bits gives 15000. Every other case, including a zero or missing W, H or BPC,
                // leaves 0.
                long imageDataLength = 0;
                int width = imageDictionary.HideIcon(PdfNames.W, 0);
                int height = imageDictionary.HideIcon(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.HideIcon("/BPC", 0);
                string colorSpace = imageDictionary.JoinForm("/CS", "/Mask");
                if (width > 0 && height > 0 && bitsPerComponent != 0)
                {
                    if (bitsPerComponent == 8)
                    {
                        switch (colorSpace)
                        {
                            case "/RGB":
                                imageDataLength = (long)width * height * 3;
                                break;
                            case "/CMYK":
                                imageDataLength = (long)width * height * 4;
                                break;
                            case "/Gray":
                                imageDataLength = (long)width * height;
                                break;
                        }
                    }
                    if (bitsPerComponent == 1 && (colorSpace == "/Gray" || colorSpace == "/Mask"))
                    {
                        imageDataLength = ((long)width + 7) / 8 * height;
                    }
                }
                // Lengths beyond int.MaxValue are treated as unknown and fall through to the scan
                // for EI.
                if (imageDataLength > int.MaxValue)
                {
                    imageDataLength = 0;
                }
                if (imageDataLength > 0)
                {
                    // Data of known length is copied through a buffer of at most 65536 bytes,
                    // reused chunk by chunk until remaining reaches zero.
                    byte[] imageData = new byte[(int)Math.Min(imageDataLength, 65536L)];
                    long remaining = imageDataLength;
                    while (remaining > 0)
                    {
                        int chunk = (int)Math.Min(remaining, (long)imageData.Length);
                        rootLock.CloseConnection.Read(imageData, 0, chunk);
                        if (firstHandler > 0)
                        {
                            dataToken.Write(imageData, 0, chunk);
                        }
                        remaining -= chunk;
                    }
                }
                else
                {
                    // With no known length, the scan starts at the next byte.
                    currentByte = rootLock.CloseConnection.ReadByte();
                    if (firstHandler > 0)
                    {
                        dataToken.WriteByte((byte)currentByte);
                    }
                }
                // Scans byte by byte for E (69) then I (73), copying each byte read while inside
                // the group. A match counts as EI only when TeltanexQueue.ToggleView accepts the
                // byte after it, and either accepts the byte before it or that byte is '>' (62) or
                // '~' (126); otherwise scanning goes on. The loop also stops at the end of the
                // stream, where ReadByte returns -1.
                int previousByte = 0;
                while (currentByte != -1)
                {
                    if (currentByte == 69)
                    {
                        currentByte = rootLock.CloseConnection.ReadByte();
                        if (firstHandler > 0)
                        {
                            dataToken.WriteByte((byte)currentByte);
                        }
                        if (currentByte == 73 && TeltanexQueue.ToggleView(rootLock.CloseConnection.Peek()) && (TeltanexQueue.ToggleView(previousByte) || previousByte == 62 || previousByte == 126))
                        {
                            if (firstHandler > 0)
                            {
                                // A newline follows the copied EI, so the next operator starts on
                                // its own line.
                                dataToken.WriteByte(10);
                                break;
                            }
                            break;
                        }
                    }
                    previousByte = currentByte;
                    currentByte = rootLock.CloseConnection.ReadByte();
                    if (firstHandler > 0)
                    {
                        dataToken.WriteByte((byte)currentByte);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(currentState, doubleOperands);
                // Operands after the numbers name a pattern; it is recorded at any depth and kept
                // as the pattern color for replay.
                if (objectOperands.Count > 0)
                {
                    PdfCosName strokePatternName = (objectOperands[0] as PdfCosName);
                    PdfCosDictionary strokePattern = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.Pattern, strokePatternName) as PdfCosDictionary;
                    if (strokePattern != null)
                    {
                        categoryDisposed[strokePatternName] = strokePattern;
                    }
                    currentState.StrokePatternColorID = strokePatternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(currentState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(currentState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName fillPatternName = (objectOperands[0] as PdfCosName);
                    PdfCosDictionary fillPattern = PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.Pattern, fillPatternName) as PdfCosDictionary;
                    if (fillPattern != null)
                    {
                        categoryDisposed[fillPatternName] = fillPattern;
                    }
                    currentState.FillPatternColorID = fillPatternName.Value;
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
                // A BDC inside the group counts as one more level whatever its tag, so its EMC is
                // matched.
                bool includeContent = firstHandler > 0;
                PdfCosDictionary properties = null;
                PdfCosName tag = (objectOperands[0] as PdfCosName);
                PdfCosName propertiesName = (objectOperands[1] as PdfCosName);
                if (propertiesName != null)
                {
                    properties = (PdfContentStreamContainer.UncheckOptions(context as PdfCosDictionary, PdfNames.Properties, propertiesName) as PdfCosDictionary);
                }
                // The group starts here: tag /OC whose property list's /Name equals ViewAssistant.
                // A missing property list, or one given inline rather than by name, never matches.
                if (tag.Value == "/OC" && properties != null && properties.JoinForm("/Name", "") == nodeDisposed)
                {
                    includeContent = true;
                    // Only the outermost entry writes the prefix; a matching group nested inside
                    // the copied part only adds depth.
                    if (firstHandler == 0)
                    {
                        ControlFactory.UnregisterClient(dataToken, "\n");
                        // Pops every state so they can be written bottom first, then pushes them
                        // back in the same order. For a stack of three, levels 0 and 1 are each
                        // written followed by q, and the top, currentState, is written last
                        // without q; the EMC branch later writes Count - 1 = 2 Q operators to
                        // close them.
                        int stateCount = graphicsState.Count;
                        List<PdfGraphicsState> states = new List<PdfGraphicsState>();
                        while (graphicsState.Count > 0)
                        {
                            states.Insert(0, graphicsState.Pop());
                        }
                        for (int i = 0; i < stateCount - 1; i++)
                        {
                            ShowAssembly(dataToken, states[i]);
                            ControlFactory.UnregisterClient(dataToken, "q\n");
                        }
                        for (int j = 0; j < states.Count; j++)
                        {
                            graphicsState.Push(states[j]);
                        }
                        ShowAssembly(dataToken, currentState);
                        // ShowAssembly ends with ET, so when the group opens inside a text object,
                        // BT is reopened and the font, rendering mode and text matrix are written
                        // again.
                        if (userDataDisposed)
                        {
                            ControlFactory.UnregisterClient(dataToken, "BT\n");
                            if (!string.IsNullOrEmpty(currentState.FontDictionaryID))
                            {
                                ControlFactory.UnregisterClient(dataToken, currentState.FontDictionaryID + " ");
                                ControlFactory.EnableClient(dataToken, new double[]
                                {
                                    currentState.FontSize
                                });
                                ControlFactory.UnregisterClient(dataToken, "Tf\n");
                            }
                            ControlFactory.ToggleView(dataToken, new long[]
                            {
                                (int)currentState.TextRenderingMode
                            });
                            ControlFactory.UnregisterClient(dataToken, "Tr\n");
                            ControlFactory.EnableClient(dataToken, new double[]
                            {
                                currentState.Tm.M11,
                                currentState.Tm.M12,
                                currentState.Tm.M21,
                                currentState.Tm.M22,
                                currentState.Tm.TX,
                                currentState.Tm.TY
                            });
                            ControlFactory.UnregisterClient(dataToken, "Tm\n");
                        }
                    }
                }
                // Depth rises for the matching group or for any BDC already inside it; the BDC
                // itself is then written by the generic output below.
                if (includeContent)
                {
                    firstHandler++;
                }
                // The property list is recorded once the depth is positive, including the /OC list
                // that opened the group.
                if (firstHandler > 0 && properties != null)
                {
                    variableHandle[propertiesName] = properties;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC adds depth only inside the group, so nested sequences keep their EMC inside
                // the copy.
                if (firstHandler > 0)
                {
                    firstHandler++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Closing the outermost level ends an open text object, writes EMC itself, and
                // writes one Q for each stack level above the bottom, matching the q operators
                // from the prefix when the group's own q and Q pairs balance.
                if (firstHandler == 1)
                {
                    if (userDataDisposed)
                    {
                        ControlFactory.UnregisterClient(dataToken, "ET\n");
                    }
                    ControlFactory.UnregisterClient(dataToken, "\nEMC\n");
                    int k = 0;
                    while (k < graphicsState.Count - 1)
                    {
                        ControlFactory.UnregisterClient(dataToken, "Q\n");
                        k++;
                    }
                }
                // After this decrement the depth is 0 for the outermost EMC, so the generic output
                // below does not write it a second time; nested EMCs are written there.
                if (firstHandler > 0)
                {
                    firstHandler--;
                }
            }
            // Generic output for operators seen at positive depth, which includes the BDC that
            // just opened the group; inline images were already written byte for byte.
            if (firstHandler > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // For SCN and scn the numbers come first and the pattern name last, e.g. "0.5 /P1
                // scn".
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0.0)
                    {
                        ControlFactory.EnableClient(dataToken, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                    int i = 0;
                    while (i < objectOperands.Count)
                    {
                        objectOperands[i].SelectView(lineCollection, 0L);
                        dataToken.WriteByte(32);
                        i++;
                    }
                }
                else
                {
                    // Every other operator writes names before numbers, e.g. "/F1 12 Tf" or "/OC
                    // /MC0 BDC", each name followed by a space.
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].SelectView(lineCollection, 0L);
                        dataToken.WriteByte(32);
                    }
                    if (doubleOperands[0] > 0.0)
                    {
                        ControlFactory.EnableClient(dataToken, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }
                // The operator keyword ends the line.
                string operatorName = PdfContentStreamOperator.AddConfig(op);
                ControlFactory.UnregisterClient(dataToken, operatorName + "\n");
            }
        }

        /// <summary>
        /// Writes a graphics state as content stream operators: the CTM, line cap, join, width,
        /// miter limit, stroke and fill color spaces with their colors, and the dash, then a BT ...
        /// ET block setting font, rendering mode and text matrix.
        /// </summary>
        private void ShowAssembly(Stream versionID, PdfGraphicsState lastData)
        {
            SolutionCollection.ShowPlugin(versionID, lastData.CTM.M11, lastData.CTM.M12, lastData.CTM.M21, lastData.CTM.M22, lastData.CTM.TX, lastData.CTM.TY);
            SolutionCollection.SortImage(versionID, (int)lastData.LineCap);
            SolutionCollection.UncheckAssembly(versionID, (int)lastData.LineJoin);
            SolutionCollection.UnregisterStub(versionID, lastData.LineWidth);
            SolutionCollection.ReduceComponent(versionID, lastData.MiterLimit);
            SolutionCollection.DisconnectBookmark(versionID, lastData.StrokeColorSpaceID);
            // A pattern color space, chosen by the name /Pattern or by a resolved space of Pattern
            // type, is written with the pattern name as well as the components.
            if (lastData.StrokeColorSpaceID == "/Pattern" || (lastData.StrokeColorSpace != null && lastData.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                SolutionCollection.Deploy(versionID, lastData.StrokeColorSpace, lastData.StrokePatternColorID, lastData.StrokeColor, 0, lastData.StrokeColor.Length);
            }
            else
            {
                SolutionCollection.CloneProcess(versionID, lastData.StrokeColorSpace, lastData.StrokeColor, 0, lastData.StrokeColor.Length);
            }
            SolutionCollection.PublishReference(versionID, lastData.FillColorSpaceID);
            if (lastData.FillColorSpaceID == "/Pattern" || (lastData.FillColorSpace != null && lastData.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                SolutionCollection.SplitAssistant(versionID, lastData.FillColorSpace, lastData.FillPatternColorID, lastData.FillColor, 0, lastData.FillColor.Length);
            }
            else
            {
                SolutionCollection.ClearPlugin(versionID, lastData.FillColorSpace, lastData.FillColor, 0, lastData.FillColor.Length);
            }
            SolutionCollection.RebuildAssembly(versionID, lastData.DashPattern, lastData.DashPhase);
            // The text operators sit in their own BT and ET; the font line is left out when no Tf
            // has set a font name.
            ControlFactory.UnregisterClient(versionID, "BT\n");
            if (!string.IsNullOrEmpty(lastData.FontDictionaryID))
            {
                ControlFactory.UnregisterClient(versionID, lastData.FontDictionaryID + " ");
                ControlFactory.EnableClient(versionID, new double[]
                {
                    lastData.FontSize
                });
                ControlFactory.UnregisterClient(versionID, "Tf\n");
            }
            ControlFactory.ToggleView(versionID, new long[]
            {
                (int)lastData.TextRenderingMode
            });
            ControlFactory.UnregisterClient(versionID, "Tr\n");
            ControlFactory.EnableClient(versionID, new double[]
            {
                lastData.Tm.M11,
                lastData.Tm.M12,
                lastData.Tm.M21,
                lastData.Tm.M22,
                lastData.Tm.TX,
                lastData.Tm.TY
            });
            ControlFactory.UnregisterClient(versionID, "Tm\n");
            ControlFactory.UnregisterClient(versionID, "ET\n");
        }
    }
}
