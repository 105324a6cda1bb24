/*
 * Walks a PDF content stream operator by operator, keeping its own graphics-state stack, and
 * copies out only the operators inside a marked-content section whose property list entry equals
 * PublishFile. Opening that section at depth zero first writes the stacked graphics states into
 * the output stream, so the copied operators start from the same state. Closing it writes one
 * closing string per stacked level. While inside, each operator except inline images is
 * re-serialized into CloneConfig, and inline image bytes are copied as read. Resources the
 * operators name are gathered into the seven sub-dictionaries of ReplaceWindow, keyed by the names
 * used in the stream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Win
{
    /// <summary>
    /// Overrides HandleOperator of the base parser and uses the base graphicsState stack, context,
    /// syncObjectHeader and workBuffer; the fields below carry state from one operator call to the
    /// next.
    /// </summary>
    internal class GroupCollection : PdfContentParser
    {
        /// <summary>
        /// Text a marked-content property list must carry to open the copied section; set through
        /// PublishFile before parsing.
        /// </summary>
        string lockMap;
        /// <summary>
        /// Stream that receives the copied operators, image bytes and graphics-state strings.
        /// </summary>
        PdfBlockStream currentFilter;
        /// <summary>
        /// Serializer for COS objects, that is inline image dictionaries and object operands; it is
        /// built on currentFilter in the constructor.
        /// </summary>
        ClientEditor wrapperToken;
        /// <summary>
        /// Marked-content depth inside the selected section: 0 outside, 1 directly inside, raised
        /// by each nested BDC or BMC and lowered by each EMC; operators are copied only while it is
        /// above 0.
        /// </summary>
        int activeUrl;
        /// <summary>
        /// True between BeginText and EndText; decides whether text-state strings are written at
        /// the section start and end.
        /// </summary>
        bool variable;
        /// <summary>
        /// Resource dictionary exposed as ReplaceWindow; its seven entries are the dictionaries
        /// below, held by reference, so adding to a field adds to the matching entry.
        /// </summary>
        PdfCosDictionary addressToken;
        /// <summary>
        /// Per-category collections of named resources, in field order: XObjects, fonts, color
        /// spaces, ExtGStates, shadings, patterns and marked-content properties.
        /// </summary>
        PdfCosDictionary nodeLength;
        PdfCosDictionary timerCount;
        PdfCosDictionary managerID;
        PdfCosDictionary previousCaption;
        PdfCosDictionary handlerInstance;
        PdfCosDictionary currentValues;
        PdfCosDictionary lastSyncObject;

        /// <summary>
        /// Starts from a fresh default graphics state.
        /// </summary>
        internal GroupCollection(PdfContentStreamContainer reasonSet, byte[] wrapperSet)
            : this(reasonSet, new PdfGraphicsState(), wrapperSet)
        {
        }

        /// <summary>
        /// Creates an empty output stream, its serializer and empty resource dictionaries; the
        /// depth starts at 0 and text mode is off.
        /// </summary>
        internal GroupCollection(PdfContentStreamContainer reasonSet, PdfGraphicsState wrapperSet, byte[] queryID)
            : base(reasonSet, wrapperSet, queryID)
        {
            currentFilter = new PdfBlockStream();
            // The serializer is given currentFilter, so serialized operands land in the same
            // stream as the raw strings.
            wrapperToken = new ClientEditor(0, currentFilter, new Memory(), false);
            activeUrl = 0;
            variable = false;

            nodeLength = new PdfCosDictionary();
            timerCount = new PdfCosDictionary();
            managerID = new PdfCosDictionary();
            previousCaption = new PdfCosDictionary();
            handlerInstance = new PdfCosDictionary();
            currentValues = new PdfCosDictionary();
            lastSyncObject = new PdfCosDictionary();

            // Linking the sub-dictionaries here means ReplaceWindow reflects each resource
            // recorded later without any merge step.
            addressToken = new PdfCosDictionary();
            addressToken[PdfNames.XObject] = nodeLength;
            addressToken[PdfNames.Font] = timerCount;
            addressToken[PdfNames.ColorSpace] = managerID;
            addressToken[PdfNames.ExtGState] = previousCaption;
            addressToken[PdfNames.Shading] = handlerInstance;
            addressToken[PdfNames.Pattern] = currentValues;
            addressToken[PdfNames.Properties] = lastSyncObject;
        }

        /// <summary>
        /// Section selector compared in the BeginMarkedContentPropertyList branch; changing it does
        /// not reset activeUrl, so an open section stays open.
        /// </summary>
        internal string PublishFile
        {
            get { return lockMap; }
            set { lockMap = value; }
        }

        /// <summary>
        /// Stream holding the copied content; read it after parsing.
        /// </summary>
        internal PdfBlockStream CloneConfig
        {
            get { return currentFilter; }
            set { currentFilter = value; }
        }

        /// <summary>
        /// Collected resources; a dictionary set here is not linked to the seven category fields,
        /// which keep filling the dictionaries created in the constructor.
        /// </summary>
        internal PdfCosDictionary ReplaceWindow
        {
            get { return addressToken; }
            set { addressToken = value; }
        }

        /// <summary>
        /// Updates the graphics state or records a resource for op, then, when inside the selected
        /// section, writes op with its operands to currentFilter. doubleOperands[0] holds the count
        /// of numeric operands and the values start at index 1, so a line width of 2 arrives as {1,
        /// 2}.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // The local shadows the field, so the stack itself is reached through
            // this.graphicsState; handlers below change this top state in place.
            PdfGraphicsState graphicsState = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The copy becomes the new top; since this same object is pushed, the CTM reset
                // below changes the stacked state.
                PdfGraphicsState graphicsStateCopy = new PdfGraphicsState();
                graphicsStateCopy.UpdateFromGraphicsState(graphicsState);
                this.graphicsState.Push(graphicsStateCopy);
                //изменяем текущую матрицу для обработчика, т.к. обработчик обрабатывает полученные от его уже обработанные координаты, 
                //если бы мы не применили матрицу преобразования - полученные координаты повторно бы обработались графическим состоянием главного PdfMerger 
                graphicsStateCopy.CTM.M11 = 1.0;
                graphicsStateCopy.CTM.M12 = 0.0;
                graphicsStateCopy.CTM.M21 = 0.0;
                graphicsStateCopy.CTM.M22 = 1.0;
                graphicsStateCopy.CTM.TX = 0.0;
                graphicsStateCopy.CTM.TY = 0.0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Pop discards the top, so the state from before the matching save becomes current
                // again, with its own CTM.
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
                // XObjects and shadings are recorded only inside the section; fonts, ExtGStates,
                // color spaces and patterns are recorded at any depth.
                if (activeUrl > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    // The as-cast yields null for a lookup that is missing or is not a stream, so
                    // only stream XObjects are kept under their name.
                    PdfCosStream value = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                    if (value != null)
                    {
                        nodeLength[name] = value;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Marks that text state must be written at the section start and a text closing
                // string at its end.
                variable = true;
                // Text matrix starts from identity on each BeginText.
                graphicsState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                variable = false;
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
                // Fonts are recorded at any depth, because the section start writes the current
                // FontDictionaryID, which can name a font selected before the section opened.
                PdfCosName fName = objectOperands[0] as PdfCosName;
                PdfCosDictionary fontValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.Font, fName) as PdfCosDictionary;
                if (fontValue != null)
                {
                    timerCount[fName] = fontValue;
                }
                // doubleOperands[1] is the first numeric value, the size; the font name travels in
                // objectOperands.
                graphicsState.FontSize = doubleOperands[1];
                graphicsState.FontDictionaryID = fName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                // ExtGState dictionaries are recorded under their resource name at any depth.
                PdfCosName gsName = objectOperands[0] as PdfCosName;
                PdfCosDictionary gsValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.ExtGState, gsName) as PdfCosDictionary;
                if (gsValue != null)
                {
                    previousCaption[gsName] = gsValue;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The base handler updates the color space first; the name is then kept as an ID
                // so TogglePlugin can write it back later.
                HandleSetStrokeColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName csName = objectOperands[0] as PdfCosName;
                graphicsState.StrokeColorSpaceID = csName.Value;
                // Three names from ProcessAttribute.JoinLine are not looked up in the resources;
                // any other name is recorded when the lookup finds it.
                if (csName.Value != ProcessAttribute.JoinLine(14929) && csName.Value != ProcessAttribute.JoinLine(14950) && csName.Value != ProcessAttribute.JoinLine(14906))
                {
                    PdfCosObject csValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.ColorSpace, csName);
                    if (csValue != null)
                    {
                        managerID[csName] = csValue;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same steps as the stroke branch, for the fill color space and FillColorSpaceID.
                HandleSetFillColorSpace(graphicsState, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
                PdfCosName csName = objectOperands[0] as PdfCosName;
                graphicsState.FillColorSpaceID = csName.Value;
                if (csName.Value != ProcessAttribute.JoinLine(14929) && csName.Value != ProcessAttribute.JoinLine(14950) && csName.Value != ProcessAttribute.JoinLine(14906))
                {
                    PdfCosObject csValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.ColorSpace, csName);
                    if (csValue != null)
                    {
                        managerID[csName] = csValue;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings are recorded only for operators that will be copied.
                if (activeUrl > 0)
                {
                    PdfCosName shName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary shValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.Shading, shName) as PdfCosDictionary;
                    if (shValue != null)
                    {
                        handlerInstance[shName] = shValue;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                //Вычисляем длину данных переданных образу
                PdfCosDictionary imageDictionary = syncObjectHeader.ProcessResource(workBuffer, 0L, 0);
                // The image dictionary is framed by two strings and serialized here; the trailing
                // operator writer skips BeginImage, so this branch alone writes the inline image.
                if (activeUrl > 0)
                {
                    MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(643911));
                    imageDictionary.HideStore(wrapperToken, 0L);
                    MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(643920));
                }

                // Consumes the byte after the dictionary; a CR directly followed by LF is consumed
                // as one two-byte separator, so the data starts at the right byte.
                int b = syncObjectHeader.CloneStore.ReadByte();
                if (activeUrl > 0)
                {
                    currentFilter.WriteByte((byte)b);
                }

                if (b == 0x0D)
                {
                    if (syncObjectHeader.CloneStore.Peek() == 0x0A)
                    {
                        b = syncObjectHeader.CloneStore.ReadByte();
                        if (activeUrl > 0)
                        {
                            currentFilter.WriteByte((byte)b);
                        }
                    }
                }

                // A length is derived only for the listed bit depths and color spaces; any other
                // case stays 0 and falls back to scanning for the end marker. Example: width 10,
                // height 4, 8 bits and the three-component case give 120 bytes; 1 bit gives ((10 +
                // 7) / 8) * 4 = 8 bytes, since each row is padded to whole bytes.
                long imageDataLength = 0;
                // Missing entries default to 0, which fails the check below and leaves the length
                // at 0.
                int width = imageDictionary.ConnectFile(PdfNames.W, 0);
                int height = imageDictionary.ConnectFile(PdfNames.H, 0);
                int bitsPerComponent = imageDictionary.ConnectFile(ProcessAttribute.JoinLine(643927), 0);
                string colorSpace = imageDictionary.CloneRegistry(ProcessAttribute.JoinLine(486984), ProcessAttribute.JoinLine(489194));
                if (width > 0 && height > 0 && bitsPerComponent != 0)
                {
                    if (bitsPerComponent == 0x08)
                    {
                        if (colorSpace == ProcessAttribute.JoinLine(35353))
                        {
                            imageDataLength = (long)width * height * 3;
                        }
						else if (colorSpace == ProcessAttribute.JoinLine(35362))
                        {
                            imageDataLength = (long)width * height * 4;
                        }
						else if (colorSpace == ProcessAttribute.JoinLine(643936))
                        {
                            imageDataLength = (long)width * height;
                        }
                    }

                    if (bitsPerComponent == 0x01)
                    {
						if (colorSpace == ProcessAttribute.JoinLine(643936) || colorSpace == ProcessAttribute.JoinLine(489194))
                        {
                            imageDataLength = (((long)width + 7) / 8) * height;
                        }
                    }
                }

                // Known length: exactly that many bytes are copied through a buffer of at most
                // 4096 bytes, so 10000 bytes arrive as 4096, 4096 and 1808; a read of 0 or less
                // ends the copy early at end of stream.
                if (imageDataLength > 0)
                {
                    byte[] imageData = new byte[(int)Math.Min(imageDataLength, 4096L)];
                    long remaining = imageDataLength;
                    while (remaining > 0)
                    {
                        int l = syncObjectHeader.CloneStore.Read(imageData, 0, (int)Math.Min(remaining, (long)imageData.Length));
                        if (l <= 0)
                        {
                            break;
                        }
                        if (activeUrl > 0)
                        {
                            currentFilter.Write(imageData, 0, l);
                        }
                        remaining -= l;
                    }
                }
                else
                {
                    // Unknown length: one more byte is read to start the marker scan.
                    b = syncObjectHeader.CloneStore.ReadByte();
                    if (activeUrl > 0)
                    {
                        currentFilter.WriteByte((byte)b);
                    }
                }

                // Scans for 'E' then 'I' where the next byte passes ActionQueue.CloneStore and the
                // byte before 'E' passes it or is '>' or '~'; an 'E' 'I' pair that fails these
                // tests is treated as image data. Each byte read is copied while inside the
                // section.
                int previous = 0;
                while (b != -1)
                {
                    if (b == 0x45)
                    {
                        b = syncObjectHeader.CloneStore.ReadByte();
                        if (activeUrl > 0)
                        {
                            currentFilter.WriteByte((byte)b);
                        }
                        if (b == 0x49)
                        {
                            if (ActionQueue.CloneStore(syncObjectHeader.CloneStore.Peek()))
                            {
                                if (ActionQueue.CloneStore(previous) || previous == 0x3E || previous == 0x7E)
                                {
                                    if (activeUrl > 0)
                                    {
                                        // A line feed follows the marker, so the next copied
                                        // operator starts on a new line.
                                        currentFilter.WriteByte((byte)0x0A);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // previous keeps the byte before the current one, for the test before 'E'.
                    previous = b;
                    b = syncObjectHeader.CloneStore.ReadByte();
                    if (activeUrl > 0)
                    {
                        currentFilter.WriteByte((byte)b);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Components go to the base handler; a name operand marks a pattern, which is
                // recorded and kept as StrokePatternColorID for TogglePlugin.
                HandleSetStrokeColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
                    if (patternValue != null)
                    {
                        currentValues[patternName] = patternValue;
                    }
                    graphicsState.StrokePatternColorID = patternName.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(graphicsState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same steps as the stroke branch, kept as FillPatternColorID.
                HandleSetFillColor(graphicsState, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternValue = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
                    if (patternValue != null)
                    {
                        currentValues[patternName] = patternValue;
                    }
                    graphicsState.FillPatternColorID = patternName.Value;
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
                // Inside the section every BDC deepens it; at depth 0 only the match below opens
                // it.
                bool connectFile = activeUrl > 0;
                PdfCosDictionary timeFocus = null;

                PdfCosName eName = objectOperands[0] as PdfCosName;
                // The second operand can be an inline dictionary, not a name; then dicName is
                // null, no lookup is done, and only a named property list can open the section.
                PdfCosName dicName = objectOperands[1] as PdfCosName;

                if (dicName != null)
                {
                    timeFocus = PdfContentStreamContainer.EditBitmap(context as PdfCosDictionary, PdfNames.Properties, dicName) as PdfCosDictionary;
                }

                // Opens when the tag equals a ProcessAttribute.JoinLine string and the property
                // list's entry under another such key equals lockMap; a missing entry reads as the
                // empty string.
                if (eName.Value == ProcessAttribute.JoinLine(489553) && timeFocus != null)
                {
                    if (timeFocus.CloneRegistry(ProcessAttribute.JoinLine(23799), "") == lockMap)
                    {
                        connectFile = true;
                        // Saved states are written only when opening from depth 0; a match already
                        // inside only deepens the section.
                        if (activeUrl == 0)
                        {
                            MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(23853));
                            // Сохраняем все состояния в стеке, чтобы после их вывода восстановить сохраненные состояния 
                            int graphicsStateCount = base.graphicsState.Count;
                            List<PdfGraphicsState> graphicsStateList = new List<PdfGraphicsState>();
                            while (base.graphicsState.Count > 0)
                            {
                                // Insert at 0 reverses the pop order, so index 0 is the bottom of
                                // the stack and the last index is the current top.
                                graphicsStateList.Insert(0, base.graphicsState.Pop());
                            }

                            // Проходим по всем сохраненным графическим состояниям (кроме последнего), чтобы учесть всю видимую часть контента
                            for (int i = 0; i < graphicsStateCount - 1; i++)
                            {
                                // Each state below the top is written and followed by a string;
                                // with 3 stacked states, states 0 and 1 are written here and the
                                // top one after the restore.
                                TogglePlugin(currentFilter, graphicsStateList[i]);
                                MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(25994));
                            }

                            // Восстанавливаем графические состояния
                            int e = 0;
                            while (e < graphicsStateList.Count)
                            {
                                // Pushing from index 0 rebuilds the stack in its original order,
                                // so Peek again returns the same top object.
                                base.graphicsState.Push(graphicsStateList[e]);
                                e = e + 1;
                            }

                            // graphicsState is the local top taken at method start, the same
                            // object as the list's last entry.
                            TogglePlugin(currentFilter, graphicsState);

                            // Дописываем свойства текста
                            if (variable)
                            {
                                // Inside a text object, text state is written again after
                                // TogglePlugin's own text part, opened by the same string
                                // TogglePlugin starts its text part with; EndMarkedContent writes
                                // the closing string TogglePlugin ends with when still inside
                                // text.
                                MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(26141));
                                if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
                                {
                                    MenuSettings.JoinLine(currentFilter, graphicsState.FontDictionaryID + ProcessAttribute.JoinLine(18305));
                                    MenuSettings.SortTeltanex((System.IO.Stream)currentFilter, new double[] { graphicsState.FontSize });
                                    MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(26196));
                                }

                                // Render mode is written as an integer, then the six text matrix
                                // values.
                                MenuSettings.CloneStore(currentFilter, new long[] { (int)graphicsState.TextRenderingMode });
                                MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(26164));
                                MenuSettings.SortTeltanex((System.IO.Stream)currentFilter, new double[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
                                MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(26148));
                            }
                        }
                    }
                }

                // The increment comes after the checks, so the trailing writer sees depth 1 and
                // copies this BDC itself.
                if (connectFile)
                {
                    activeUrl++;
                }

                // Properties are recorded only for copied BDCs, under the name used in the stream.
                if (activeUrl > 0)
                {
                    if (timeFocus != null)
                    {
                        lastSyncObject[dicName] = timeFocus;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // BMC has no property list, so it can only deepen an open section, keeping each
                // later EMC paired with its own begin.
                if (activeUrl > 0)
                {
                    activeUrl++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this EMC closes the section: closing strings are written, then the
                // depth drops to 0, so the trailing writer does not copy this EMC; inner EMCs are
                // copied.
                if (activeUrl == 1)
                {
                    if (variable)
                    {
                        MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(26203));
                    }

                    MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(643947));
                    int i = 0;
                    // One string per stack level below the top, for example 2 with 3 stacked
                    // states, matching the count written at the section start when the stack depth
                    // is unchanged.
                    while (i < this.graphicsState.Count - 1)
                    {
                        MenuSettings.JoinLine(currentFilter, ProcessAttribute.JoinLine(25776));
                        i = i + 1;
                    }
                }

                if (activeUrl > 0)
                {
                    activeUrl--;
                }
            }

            // Trailing writer: inside the section each operator other than BeginImage is written
            // back as its operands, then its name from BuildXmlFile and a string.
            if (activeUrl > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // Color operators with a pattern name take numbers before the name; all others
                // take object operands first, as in a font selection whose name precedes its size.
                if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                {
                    // A count of 0 means no numeric operands, so no numbers are written.
                    if (doubleOperands[0] > 0)
                    {
                        MenuSettings.SortTeltanex((System.IO.Stream)currentFilter, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                    for (int c = 0; c < objectOperands.Count; c++)
                    {
                        objectOperands[c].DeployBuilder(wrapperToken, 0L);
                        // A space separates each serialized object operand from the next token.
                        currentFilter.WriteByte((byte)0x20);
                    }
                }
                else
                {
                    for (int i = 0; i < objectOperands.Count; i++)
                    {
                        objectOperands[i].DeployBuilder(wrapperToken, 0L);
                        currentFilter.WriteByte((byte)0x20);
                    }
                    if (doubleOperands[0] > 0)
                    {
                        MenuSettings.SortTeltanex((System.IO.Stream)currentFilter, doubleOperands, 1, (int)doubleOperands[0]);
                    }
                }

                string commandName = PdfContentStreamOperator.BuildXmlFile(op);
                MenuSettings.JoinLine(currentFilter, commandName + ProcessAttribute.JoinLine(23853));
            }
        }

        /// <summary>
        /// Writes a whole graphics state to the stream: CTM, line cap, join, width, miter limit,
        /// stroke and fill color spaces and colors, dash, then text state framed by strings; used
        /// both for the stacked states and for the current one at the section start.
        /// </summary>
        void TogglePlugin(System.IO.Stream reasonSet, PdfGraphicsState wrapperSet)
        {
            DockingPaneResolver.ListFile(reasonSet, wrapperSet.CTM.M11, wrapperSet.CTM.M12, wrapperSet.CTM.M21, wrapperSet.CTM.M22, wrapperSet.CTM.TX, wrapperSet.CTM.TY);
            DockingPaneResolver.NavigateMemory(reasonSet, (int)wrapperSet.LineCap);
            DockingPaneResolver.IncreaseControl(reasonSet, (int)wrapperSet.LineJoin);
            DockingPaneResolver.DisconnectClient(reasonSet, wrapperSet.LineWidth);
            DockingPaneResolver.ExtractConfig(reasonSet, wrapperSet.MiterLimit);

            DockingPaneResolver.ProcessDockingPane(reasonSet, wrapperSet.StrokeColorSpaceID);
            // A pattern ID or a Pattern-type color space goes to the pattern writer, which also
            // takes the pattern's resource name; any other color gets only its components.
            if (wrapperSet.StrokeColorSpaceID == ProcessAttribute.JoinLine(14973) || (wrapperSet.StrokeColorSpace != null && wrapperSet.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                DockingPaneResolver.AddVector(reasonSet, wrapperSet.StrokeColorSpace, wrapperSet.StrokePatternColorID, wrapperSet.StrokeColor, 0, wrapperSet.StrokeColor.Length);
            }
            else
            {
                DockingPaneResolver.GeneratePackage(reasonSet, wrapperSet.StrokeColorSpace, wrapperSet.StrokeColor, 0, wrapperSet.StrokeColor.Length);
            }

            DockingPaneResolver.DeleteMenu(reasonSet, wrapperSet.FillColorSpaceID);
            // Same choice as for stroke, for the fill color.
            if (wrapperSet.FillColorSpaceID == ProcessAttribute.JoinLine(14973) || (wrapperSet.FillColorSpace != null && wrapperSet.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                DockingPaneResolver.RegisterMethod(reasonSet, wrapperSet.FillColorSpace, wrapperSet.FillPatternColorID, wrapperSet.FillColor, 0, wrapperSet.FillColor.Length);
            }
            else
            {
                DockingPaneResolver.FormatOutline(reasonSet, wrapperSet.FillColorSpace, wrapperSet.FillColor, 0, wrapperSet.FillColor.Length);
            }

            DockingPaneResolver.OrderOptions(reasonSet, wrapperSet.DashPattern, wrapperSet.DashPhase);

            MenuSettings.JoinLine(reasonSet, ProcessAttribute.JoinLine(26141));
            // Font name and size are written only when a font was selected; the size follows the
            // name.
            if (!string.IsNullOrEmpty(wrapperSet.FontDictionaryID))
            {
                MenuSettings.JoinLine(reasonSet, wrapperSet.FontDictionaryID + ProcessAttribute.JoinLine(18305));
                MenuSettings.SortTeltanex(reasonSet, new double[] { wrapperSet.FontSize });
                MenuSettings.JoinLine(reasonSet, ProcessAttribute.JoinLine(26196));
            }
            // Render mode is written as an integer, then the six text matrix values between
            // strings.
            MenuSettings.CloneStore(reasonSet, new long[] { (int)wrapperSet.TextRenderingMode });
            MenuSettings.JoinLine(reasonSet, ProcessAttribute.JoinLine(26164));
            MenuSettings.SortTeltanex(reasonSet, new double[] { wrapperSet.Tm.M11, wrapperSet.Tm.M12, wrapperSet.Tm.M21, wrapperSet.Tm.M22, wrapperSet.Tm.TX, wrapperSet.Tm.TY});
            MenuSettings.JoinLine(reasonSet, ProcessAttribute.JoinLine(26148));

            // Closing string, the same one EndMarkedContent writes when the section ends inside a
            // text object.
            MenuSettings.JoinLine(reasonSet, ProcessAttribute.JoinLine(26203));
        }
    }
}
