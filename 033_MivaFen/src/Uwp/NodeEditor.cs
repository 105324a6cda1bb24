/*
 * Walks a PDF content stream as a PdfContentParser and copies out the operators that fall inside
 * an optional-content marked section whose properties /Name equals RebuildToolbox. HandleOperator
 * updates the graphics state stack and the text-object flag for every operator. While the nesting
 * counter is positive, it also serializes each operator with its operands into the block stream
 * exposed as ClearDirectory. When the matching BDC is met, OrderServer first writes out the state
 * of each stack level, with q between levels, so that the copied operators start under the same
 * matrices, colours and text settings; the closing EMC balances those levels with Q. Resource
 * names referenced along the way are gathered into per-category dictionaries joined under
 * SortProcess.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Uwp
{
    /// <summary>
    /// The parser base supplies graphicsState, context, valuesToken and workBuffer, and the Handle*
    /// helpers that apply individual operators to a state.
    /// </summary>
    internal class NodeEditor : PdfContentParser
    {
        /// <summary>
        /// Layer name compared with the /Name entry of an /OC properties dictionary; only a BDC
        /// whose name matches starts copying.
        /// </summary>
        internal string RebuildToolbox { get => namesDisposed; set => namesDisposed = value; }

        /// <summary>
        /// Receives the copied content: the state prelude, the operators inside the matching marked
        /// section, and the closing ET/EMC/Q sequence.
        /// </summary>
        internal PdfBlockStream ClearDirectory { get => urlAvailable; set => urlAvailable = value; }

        /// <summary>
        /// Resource dictionary for the copied content, holding one sub-dictionary per category,
        /// filled as operators name resources.
        /// </summary>
        internal PdfCosDictionary SortProcess { get => variableEnabled; set => variableEnabled = value; }

        /// <summary>
        /// Starts parsing from a fresh default graphics state.
        /// </summary>
        internal NodeEditor(PdfContentStreamContainer activeCategory, byte[] nextLine) : this(activeCategory, new PdfGraphicsState(), nextLine)
        {

        }

        internal NodeEditor(PdfContentStreamContainer activeCategory, PdfGraphicsState nextLine, byte[] manager)
            : base(activeCategory, nextLine, manager)
        {
            // Output buffer and the serializer bound to it; parentName writes COS objects (inline
            // image dictionaries and operands) into the same stream the text helpers append to.
            urlAvailable = new PdfBlockStream();
            parentName = new CommandInvoker(0, urlAvailable, new PluginSerializer(), false);
            // Zero means nothing is being copied; the matching BDC sets it to 1, and each nested
            // BDC or BMC adds one while copying.
            lastNode = 0;
            // True between BT and ET, so a section that starts or ends inside a text object can
            // reopen or close it.
            rootUserData = false;

            syncObjectCount = new PdfCosDictionary();
            propStoreList = new PdfCosDictionary();
            generatorPosition = new PdfCosDictionary();
            syncObjectDisposed = new PdfCosDictionary();
            parentCategory = new PdfCosDictionary();
            uriCount = new PdfCosDictionary();
            userDataPosition = new PdfCosDictionary();

            // Each category dictionary is stored by reference, so later writes to syncObjectCount
            // and the others show up through SortProcess without rebuilding it.
            variableEnabled = new PdfCosDictionary();
            variableEnabled[PdfNames.XObject] = syncObjectCount;
            variableEnabled[PdfNames.Font] = propStoreList;
            variableEnabled[PdfNames.ColorSpace] = generatorPosition;
            variableEnabled[PdfNames.ExtGState] = syncObjectDisposed;
            variableEnabled[PdfNames.Shading] = parentCategory;
            variableEnabled[PdfNames.Pattern] = uriCount;
            variableEnabled[PdfNames.Properties] = userDataPosition;
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The top of the stack is the state that operators change; the q branch pushes a new
            // top, but activeProfile still refers to the older state for the rest of this call.
            PdfGraphicsState activeProfile = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new level copies the current state, but its CTM is set back to identity, so
                // each stack entry holds only the matrix concatenated since its own q. The BDC
                // prelude relies on this: it writes each level's matrix in order, followed by q,
                // which rebuilds the nesting.
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(activeProfile);
                graphicsState.Push(newState);
                newState.CTM.M11 = 1;
                newState.CTM.M12 = 0;
                newState.CTM.M21 = 0;
                newState.CTM.M22 = 1;
                newState.CTM.TX = 0;
                newState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The popped state is simply dropped; when copying, the Q itself is written by the
                // generic emission at the end of the method.
                PdfGraphicsState state = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                HandleConcatenateMatrix(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects and shadings are registered only while copying, because the prelude
                // never refers to them.
                if (lastNode > 0)
                {
                    PdfCosName senderValue = objectOperands[0] as PdfCosName;
                    PdfCosStream leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.XObject, senderValue) as PdfCosStream;

                    if (leaderComponent != null)
                    {
                        syncObjectCount[senderValue] = leaderComponent;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Tracks the text-object state, so a section that starts mid-text can emit its own
                // BT and one that ends mid-text can emit ET.
                rootUserData = true;
                // PDF resets the text matrix to identity at BT.
                activeProfile.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                rootUserData = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                HandleSetTextRendering(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                HandleSetTextMatrix(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                HandleMoveStartNextTextLine(activeProfile);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                HandleMoveTextPosition(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                HandleMoveTextPositionSetLeading(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Fonts are registered even outside the section, because the prelude can replay a
                // Tf set earlier by name.
                PdfCosName senderValue = objectOperands[0] as PdfCosName;
                PdfCosDictionary leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.Font, senderValue) as PdfCosDictionary;

                if (leaderComponent != null)
                {
                    propStoreList[senderValue] = leaderComponent;
                }

                // Index 0 of doubleOperands holds the count of numeric operands, so the size given
                // with Tf sits at index 1.
                activeProfile.FontSize = doubleOperands[1];
                activeProfile.FontDictionaryID = senderValue.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName senderValue = objectOperands[0] as PdfCosName;
                PdfCosDictionary leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.ExtGState, senderValue) as PdfCosDictionary;

                if (leaderComponent != null)
                {
                    syncObjectDisposed[senderValue] = leaderComponent;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                HandleSetStrokeColorSpace(activeProfile, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName senderValue = objectOperands[0] as PdfCosName;

                activeProfile.StrokeColorSpaceID = senderValue.Value;

                // The three device colour spaces are operator names, not resource entries, so only
                // other names are looked up and registered.
                if (senderValue.Value != "/DeviceRGB" && senderValue.Value != "/DeviceCMYK" && senderValue.Value != "/DeviceGray")
                {
                    PdfCosObject leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.ColorSpace, senderValue);

                    if (leaderComponent != null)
                    {
                        generatorPosition[senderValue] = leaderComponent;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(activeProfile, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName senderValue = objectOperands[0] as PdfCosName;

                activeProfile.FillColorSpaceID = senderValue.Value;

                if (senderValue.Value != "/DeviceRGB" && senderValue.Value != "/DeviceCMYK" && senderValue.Value != "/DeviceGray")
                {
                    PdfCosObject leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.ColorSpace, senderValue);

                    if (leaderComponent != null)
                    {
                        generatorPosition[senderValue] = leaderComponent;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shading resources, like XObjects, are gathered only while copying.
                if (lastNode > 0)
                {
                    PdfCosName senderValue = objectOperands[0] as PdfCosName;
                    PdfCosDictionary leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.Shading, senderValue) as PdfCosDictionary;

                    if (leaderComponent != null)
                    {
                        parentCategory[senderValue] = leaderComponent;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary from the token stream; the raw image bytes
                // that follow are then read directly from valuesToken.DisconnectProject rather
                // than tokenized.
                PdfCosDictionary Completed = valuesToken.FreeQueue(workBuffer, 0, 0);

                // The dictionary is written between BI and ID, so the copied image reproduces the
                // original inline syntax.
                if (lastNode > 0)
                {
                    DeviceCollection.LoadDrive(urlAvailable, "\nBI\n");
                    Completed.FindAction(parentName, 0);
                    DeviceCollection.LoadDrive(urlAvailable, "\nID");
                }

                // Consumes the single byte after ID that separates the keyword from the data.
                int currentByte = valuesToken.DisconnectProject.ReadByte();
                if (lastNode > 0)
                {
                    urlAvailable.WriteByte((byte)currentByte);
                }

                // A CR followed by LF counts as one separator, so the LF is consumed here and not
                // taken as the first data byte.
                if (currentByte == 13)
                {
                    if (valuesToken.DisconnectProject.Peek() == 10) // READ \n
                    {
                        currentByte = valuesToken.DisconnectProject.ReadByte();

                        if (lastNode > 0)
                        {
                            urlAvailable.WriteByte((byte)currentByte);
                        }
                    }
                }

                // Works out the exact data length when possible, so that binary data containing
                // 'E' 'I' is not mistaken for the end marker. It is used only for unfiltered
                // images with positive width, height and bits per component.
                long imageBufferSize = 0;
                int imageWidth = Completed.ReduceView(PdfNames.W, 0);
                int imageHeight = Completed.ReduceView(PdfNames.H, 0);
                int imageBitsPerComponent = Completed.ReduceView("/BPC", 0);
                // A missing /CS defaults to /Mask, so a 1-bit image without a colour space is
                // sized like a stencil mask.
                string imageColorSpace = Completed.ExitReference("/CS", "/Mask");

                // Only the abbreviated inline names /RGB, /CMYK and /Gray are matched; any other
                // colour space leaves the size at 0 and falls back to scanning for EI.
                if (imageWidth > 0 && imageHeight > 0 && imageBitsPerComponent != 0
                    && Completed.ExitReference("/F", "") == "" && Completed.ExitReference("/Filter", "") == "")
                {
                    if (imageBitsPerComponent == 8)
                    {
                        switch (imageColorSpace)
                        {
                            case "/RGB":
                                // Eight bits per component gives one byte per component; for
                                // example, a 100 by 50 RGB image gives 100 * 50 * 3 = 15000 bytes.
                                imageBufferSize = (long)imageWidth * imageHeight * 3;
                                break;
                            case "/CMYK":
                                imageBufferSize = (long)imageWidth * imageHeight * 4;
                                break;
                            case "/Gray":
                                imageBufferSize = (long)imageWidth * imageHeight;
                                break;
                            default:
                                break;
                        }
                    }

                    if (imageBitsPerComponent == 1)
                    {
                        switch (imageColorSpace)
                        {
                            case "/Gray":
                            case "/Mask":
                                // Each row is padded to a whole byte; for example, width 10 and
                                // height 4 gives (10 + 7) / 8 = 2 bytes per row, times 4 rows = 8
                                // bytes.
                                imageBufferSize = ((long)imageWidth + 7) / 8 * imageHeight;
                                break;
                            default:
                                break;
                        }
                    }
                }

                if (imageBufferSize > 0)
                {
                    // Copies in chunks of at most 81920 bytes; the loop stops early if the stream
                    // ends before the computed size is reached.
                    byte[] buffer = new byte[(int)Math.Min(imageBufferSize, 81920L)];
                    long remaining = imageBufferSize;

                    while (remaining > 0)
                    {
                        int readSize = valuesToken.DisconnectProject.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));

                        if (readSize <= 0)
                        {
                            break;
                        }

                        if (lastNode > 0)
                        {
                            urlAvailable.Write(buffer, 0, readSize);
                        }

                        remaining -= readSize;
                    }
                }
                else
                {
                    // With no known size, one more byte is read so the EI scan below starts on the
                    // first data byte.
                    currentByte = valuesToken.DisconnectProject.ReadByte();
                    if (lastNode > 0)
                    {
                        urlAvailable.WriteByte((byte)currentByte);
                    }
                }

                // Scans byte by byte for E then I. A match counts only when the byte after it,
                // peeked without consuming, passes AssistantDesigner.DisconnectProject, and the
                // byte before it passes the same check or is '>' or '~'.
                int prevByte = 0;

                while (currentByte != -1)
                {
                    if (currentByte == 69) //READ E
                    {
                        currentByte = valuesToken.DisconnectProject.ReadByte();
                        if (lastNode > 0)
                        {
                            urlAvailable.WriteByte((byte)currentByte);
                        }

                        if (currentByte == 73)  //READ I     
                        {
                            // Peek leaves the following byte in the stream, so the parser resumes
                            // right after EI.
                            if (AssistantDesigner.DisconnectProject(valuesToken.DisconnectProject.Peek())) //READ NEXT
                            {
                                if (AssistantDesigner.DisconnectProject(prevByte) || prevByte == '>' || prevByte == '~')   //READ PREV WS
                                {
                                    if (lastNode > 0)
                                    {
                                        urlAvailable.WriteByte((byte)10);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    prevByte = currentByte;

                    currentByte = valuesToken.DisconnectProject.ReadByte();

                    if (lastNode > 0)
                    {
                        urlAvailable.WriteByte((byte)currentByte);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(activeProfile, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName senderValue = objectOperands[0] as PdfCosName;
                    PdfCosDictionary leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.Pattern, senderValue) as PdfCosDictionary;

                    if (leaderComponent != null)
                    {
                        uriCount[senderValue] = leaderComponent;
                    }

                    activeProfile.StrokePatternColorID = senderValue.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(activeProfile, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName senderValue = objectOperands[0] as PdfCosName;
                    PdfCosDictionary leaderComponent = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.Pattern, senderValue) as PdfCosDictionary;

                    if (leaderComponent != null)
                    {
                        uriCount[senderValue] = leaderComponent;
                    }

                    activeProfile.FillPatternColorID = senderValue.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(activeProfile, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // A BDC nested inside an active section keeps copying and raises the depth, even
                // when it is not the matching layer.
                bool startRecord = lastNode > 0;
                PdfCosDictionary newProperty = null;

                PdfCosName propertyTagAction = objectOperands[0] as PdfCosName;
                PdfCosName propertyID = objectOperands[1] as PdfCosName;

                // Lookup happens only when the second operand is a name; an inline property
                // dictionary leaves newProperty null and cannot match.
                if (propertyID != null)
                {
                    newProperty = PdfContentStreamContainer.UpdatePackage(context as PdfCosDictionary, PdfNames.Properties, propertyID) as PdfCosDictionary;
                }

                if (propertyTagAction.Value == "/OC" && newProperty != null)
                {
                    string layerName = newProperty.ExitReference("/Name", "");

                    // Matching while already copying only raises the depth; the state prelude
                    // below is written only when copying starts from depth 0.
                    if (layerName == namesDisposed)
                    {
                        startRecord = true;

                        if (lastNode == 0)
                        {
                            DeviceCollection.LoadDrive(urlAvailable, "\n");
                            // Empties the stack into a list ordered bottom first, then pushes the
                            // entries back in the same order, so the stack ends unchanged.
                            int count = graphicsState.Count;
                            List<PdfGraphicsState> states = new List<PdfGraphicsState>();

                            while (graphicsState.Count > 0)
                            {
                                states.Insert(0, graphicsState.Pop());
                            }

                            // Writes every level except the top, each followed by q, so the copied
                            // stream rebuilds the same nesting depth; the top level is written
                            // after the loop from activeProfile.
                            for (int i = 0; i < count - 1; i++)
                            {
                                OrderServer(urlAvailable, states[i]);

                                DeviceCollection.LoadDrive(urlAvailable, "q\n");
                            }

                            for (int i = 0; i < states.Count; i++)
                            {
                                graphicsState.Push(states[i]);
                            }

                            OrderServer(urlAvailable, activeProfile);

                            // When the BDC sits inside a text object, BT and the current font,
                            // rendering mode and text matrix are written so the text operators
                            // that follow are valid and placed correctly.
                            if (rootUserData)
                            {
                                DeviceCollection.LoadDrive(urlAvailable, "BT\n");
                             
                                if (!string.IsNullOrEmpty(activeProfile.FontDictionaryID))
                                {
                                    DeviceCollection.LoadDrive(urlAvailable, activeProfile.FontDictionaryID + " ");
                                    DeviceCollection.IncreaseFunction(urlAvailable, new[] { activeProfile.FontSize });
                                    DeviceCollection.LoadDrive(urlAvailable, "Tf\n");
                                }

                                DeviceCollection.DisconnectProject(urlAvailable, new[] { (long)activeProfile.TextRenderingMode }); //Tr
                                DeviceCollection.LoadDrive(urlAvailable, "Tr\n");

                                DeviceCollection.IncreaseFunction(urlAvailable, new[] { activeProfile.Tm.M11, activeProfile.Tm.M12, activeProfile.Tm.M21, activeProfile.Tm.M22, activeProfile.Tm.TX, activeProfile.Tm.TY });
                                DeviceCollection.LoadDrive(urlAvailable, "Tm\n"); //Tm
                            }
                        }
                    }
                }

                // Incrementing before the generic emission means the starting BDC itself is
                // written to the output with its operands.
                if (startRecord)
                {
                    lastNode++;
                }

                // Property dictionaries are registered only for sections being copied, including
                // the one that starts copying.
                if (lastNode > 0 && newProperty != null)
                {
                    userDataPosition[propertyID] = newProperty;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC is counted only while copying, so its EMC does not end the section early.
                if (lastNode > 0)
                {
                    lastNode++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this EMC closes the matching section: it ends any open text
                // object, writes EMC, then writes one Q for each q from the prelude.
                if (lastNode == 1)
                {
                    if (rootUserData)
                    {
                        DeviceCollection.LoadDrive(urlAvailable, "ET\n");
                    }

                    DeviceCollection.LoadDrive(urlAvailable, "\nEMC\n");

                    // The bottom level was never preceded by a q in the prelude, so stack count
                    // minus one Q operators are written.
                    for (int i = 0; i < graphicsState.Count - 1; i++) //SKIP FIRST
                    {
                        DeviceCollection.LoadDrive(urlAvailable, "Q\n");
                    }
                }
                // After the closing EMC the depth is 0, so the generic emission below skips it;
                // its EMC was already written explicitly.
                if (lastNode > 0)
                {
                    lastNode--;
                }
            }

            // Inline images are skipped here because their bytes were already copied in the BI
            // branch.
            if (lastNode > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // For SCN and scn the numeric components come before the pattern name, matching
                // the operator's operand order.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    if (doubleOperands[0] > 0)
                    {
                        // doubleOperands[0] gives how many numbers follow from index 1; for
                        // example, [3, 0.1, 0.2, 0.3] writes three values.
                        DeviceCollection.IncreaseFunction(urlAvailable, doubleOperands, 1, (int)doubleOperands[0]);
                    }

                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].DeployGroup(parentName, 0);
                        urlAvailable.WriteByte((byte)' ');
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].DeployGroup(parentName, 0);
                        urlAvailable.WriteByte((byte)' ');
                    }

                    // For other operators, names and objects come first, then numbers; this
                    // matches operators such as Tf, where the font name precedes the size.
                    if (doubleOperands[0] > 0)
                    {
                        DeviceCollection.IncreaseFunction(urlAvailable, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                // The operator keyword is looked up from its enum value and ends the line.
                string operatorName = PdfContentStreamOperator.CloneActivator(op);
                DeviceCollection.LoadDrive(urlAvailable, operatorName + '\n');
            }
        }

        /// <summary>
        /// Writes one graphics state to the stream: the CTM, line cap, join, width, miter limit,
        /// dash pattern, and both colour spaces with their colours. A Pattern space (by name, or by
        /// resolved type) also passes the pattern name.
        /// </summary>
        private void OrderServer(Stream activeCategory, PdfGraphicsState nextLine)
        {
            OptionsAttribute.UpdateFile(activeCategory, nextLine.CTM.M11, nextLine.CTM.M12, nextLine.CTM.M21, nextLine.CTM.M22, nextLine.CTM.TX, nextLine.CTM.TY);
            OptionsAttribute.OrderPage(activeCategory, (int)nextLine.LineCap);
            OptionsAttribute.SearchPlugin(activeCategory, (int)nextLine.LineJoin);
            OptionsAttribute.QuoteResource(activeCategory, nextLine.LineWidth);
            OptionsAttribute.BatchBuildComponent(activeCategory, nextLine.MiterLimit);

            OptionsAttribute.ChangeView(activeCategory, nextLine.StrokeColorSpaceID);

            // A pattern colour is written together with its pattern name; any other colour space
            // writes only its components.
            if (nextLine.StrokeColorSpaceID == "/Pattern" || (nextLine.StrokeColorSpace != null && nextLine.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                OptionsAttribute.SortPackage(activeCategory, nextLine.StrokeColorSpace, nextLine.StrokePatternColorID, nextLine.StrokeColor, 0, nextLine.StrokeColor.Length);
            }
            else
            {
                OptionsAttribute.ConnectAspect(activeCategory, nextLine.StrokeColorSpace, nextLine.StrokeColor, 0, nextLine.StrokeColor.Length);
            }

            OptionsAttribute.OpenMemory(activeCategory, nextLine.FillColorSpaceID);

            if (nextLine.FillColorSpaceID == "/Pattern" || (nextLine.FillColorSpace != null && nextLine.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                OptionsAttribute.ClearControl(activeCategory, nextLine.FillColorSpace, nextLine.FillPatternColorID, nextLine.FillColor, 0, nextLine.FillColor.Length);
            }
            else
            {
                OptionsAttribute.SortAssembly(activeCategory, nextLine.FillColorSpace, nextLine.FillColor, 0, nextLine.FillColor.Length);
            }

            OptionsAttribute.BuildActivator(activeCategory, nextLine.DashPattern, nextLine.DashPhase);

            // Font, size and rendering mode can be set only inside a text object, so they are
            // wrapped in BT and ET. A Tf is written only when a font has been selected.
            DeviceCollection.LoadDrive(activeCategory, "BT\n");

            if (!string.IsNullOrEmpty(nextLine.FontDictionaryID))
            {
                DeviceCollection.LoadDrive(activeCategory, nextLine.FontDictionaryID + " ");
                DeviceCollection.IncreaseFunction(activeCategory, new[] { nextLine.FontSize });
                DeviceCollection.LoadDrive(activeCategory, "Tf\n");
            }

            DeviceCollection.DisconnectProject(activeCategory, new[] { (long)nextLine.TextRenderingMode }); //Tr
            DeviceCollection.LoadDrive(activeCategory, "Tr\n");

            DeviceCollection.IncreaseFunction(activeCategory, new[] { nextLine.Tm.M11, nextLine.Tm.M12, nextLine.Tm.M21, nextLine.Tm.M22, nextLine.Tm.TX, nextLine.Tm.TY });
            DeviceCollection.LoadDrive(activeCategory, "Tm\n");

            DeviceCollection.LoadDrive(activeCategory, "ET\n"); //ET
        }

        /// <summary>
        /// Value behind RebuildToolbox, compared with each /OC properties /Name.
        /// </summary>
        private string namesDisposed;
        private PdfBlockStream urlAvailable;
        /// <summary>
        /// Nesting depth of marked content inside the copied section; positive means operators are
        /// being copied.
        /// </summary>
        private int lastNode;
        /// <summary>
        /// Set by BT and cleared by ET.
        /// </summary>
        private bool rootUserData;
        /// <summary>
        /// Serializer that writes COS objects into urlAvailable.
        /// </summary>
        private CommandInvoker parentName;
        /// <summary>
        /// Root resource dictionary exposed through SortProcess; the seven fields below are its
        /// category entries.
        /// </summary>
        private PdfCosDictionary variableEnabled;
        /// <summary>
        /// XObject resources referenced by Do while copying.
        /// </summary>
        private PdfCosDictionary syncObjectCount;
        /// <summary>
        /// Fonts referenced by Tf.
        /// </summary>
        private PdfCosDictionary propStoreList;
        /// <summary>
        /// Non-device colour spaces referenced by CS and cs.
        /// </summary>
        private PdfCosDictionary generatorPosition;
        /// <summary>
        /// ExtGState entries referenced by gs; these are registered whether or not copying is
        /// active.
        /// </summary>
        private PdfCosDictionary syncObjectDisposed;
        private PdfCosDictionary parentCategory;
        /// <summary>
        /// Patterns named by SCN and scn.
        /// </summary>
        private PdfCosDictionary uriCount;
        /// <summary>
        /// Marked-content property dictionaries referenced by BDC while copying.
        /// </summary>
        private PdfCosDictionary userDataPosition;
    }
}
