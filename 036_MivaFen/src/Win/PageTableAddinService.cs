/*
 * Walks the operators of a PDF content stream and keeps the graphics state stack up to date. When
 * it finds a marked-content block whose tag and property-dictionary value match the identifier in
 * AllocatePackage, it starts copying the stream into the sessionSet output. It first writes a
 * preamble that rebuilds the current graphics and text state. Then it echoes each operator with
 * its operands until the matching end marker. Along the way, resources referenced in the stream
 * are gathered into per-category dictionaries, which ReduceConfig exposes as one resource map.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Uses state inherited from the base parser: the graphicsState stack, context (passed to each
    /// resource lookup as the current resource dictionary), timerCount and workBuffer.
    /// </summary>
    internal class PageTableAddinService : PdfContentParser
    {

        /// <summary>
        /// Compared with a value read from each marked-content property dictionary; an equal value
        /// starts the copy.
        /// </summary>
        private string idInitialized;

        /// <summary>
        /// Depth of marked-content nesting counted since the copy started; any value above zero
        /// means operators are being copied, zero means idle.
        /// </summary>
        private int captionCount;
        /// <summary>
        /// True between BeginText and EndText, so the preamble and closing writes know whether the
        /// copy starts or ends inside a text object.
        /// </summary>
        private bool firstFilter;
        /// <summary>
        /// Object serializer built over sessionSet, so COS objects and direct byte writes land in
        /// the same output.
        /// </summary>
        private TreeNodeManagerAddinService versionList;
        /// <summary>
        /// Output that receives the preamble, the copied operators and the raw inline image bytes.
        /// </summary>
        private TreeNodeLoaderAddinService sessionSet;

        /// <summary>
        /// One dictionary per resource category, keyed by the resource name as used in the stream;
        /// an entry added again under the same name replaces the earlier one.
        /// </summary>
        private PdfCosDictionary childId, containerMap, categoryCollection, nameLength, childLock, fontInstance, nextCancel, generatorHandle;

        /// <summary>
        /// Starts from a fresh default graphics state.
        /// </summary>
        internal PageTableAddinService() : this(new PdfGraphicsState())
        {
        }

        internal PageTableAddinService(PdfGraphicsState uriHeader) : base(uriHeader)
        {
            // sessionSet must exist before versionList is built, because the serializer is created
            // over it.
            this.sessionSet = new TreeNodeLoaderAddinService();
            this.versionList = new TreeNodeManagerAddinService(0, this.sessionSet, new DatabaseResolverAddinService(), false);

            this.captionCount = 0;
            this.firstFilter = false;

            this.categoryCollection = new PdfCosDictionary();
            this.nameLength = new PdfCosDictionary();
            this.childId = new PdfCosDictionary();
            this.childLock = new PdfCosDictionary();
            this.fontInstance = new PdfCosDictionary();
            this.nextCancel = new PdfCosDictionary();
            this.generatorHandle = new PdfCosDictionary();

            // Holds the category dictionaries themselves, so resources added to them later appear
            // through this map as well.
            this.containerMap = new PdfCosDictionary();
            this.containerMap[PdfNames.XObject] = this.categoryCollection;
            this.containerMap[PdfNames.Font] = this.nameLength;
            this.containerMap[PdfNames.ColorSpace] = this.childId;
            this.containerMap[PdfNames.ExtGState] = this.childLock;
            this.containerMap[PdfNames.Shading] = this.fontInstance;
            this.containerMap[PdfNames.Pattern] = this.nextCancel;
            this.containerMap[PdfNames.Properties] = this.generatorHandle;
        }

        /// <summary>
        /// Set this before parsing; it is compared at every BeginMarkedContentPropertyList
        /// operator.
        /// </summary>
        internal String AllocatePackage
        {
            get
            {
                return this.idInitialized;
            }
            set
            {
                this.idInitialized = value;
            }
        }

        /// <summary>
        /// The setter also rebuilds versionList, so serialized objects and direct writes both go to
        /// the new output.
        /// </summary>
        internal TreeNodeLoaderAddinService NavigateCondition
        {
            get
            {
                return this.sessionSet;
            }
            set
            {
                this.sessionSet = value;
                this.versionList = new TreeNodeManagerAddinService(0, this.sessionSet, new DatabaseResolverAddinService(), false);
            }
        }

        /// <summary>
        /// The setter replaces only the outer map; parsing keeps filling the category fields
        /// created in the constructor.
        /// </summary>
        internal PdfCosDictionary ReduceConfig
        {
            get
            {
                return this.containerMap;
            }
            set
            {
                this.containerMap = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="op"></param>
        /// <param name="doubleOperands"></param>
        /// <param name="objectOperands"></param>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Top of the stack; the handlers below change it in place.
            PdfGraphicsState state = this.graphicsState.Peek();

            //////////////////////////////////
            // General graphics state operators
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a copy, so changes made after the save are dropped by the matching
                // restore.
                this.graphicsState.Push(new PdfGraphicsState(state));
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The popped state is discarded; the next operator peeks at the state that was
                // saved below it.
                PdfGraphicsState tempState = this.graphicsState.Pop();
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
                // XObjects are recorded only while a copy is running.
                if (this.captionCount > 0)
                {
                    PdfCosName xObjectName = objectOperands[0] as PdfCosName;
                    PdfCosStream xObject = FindXObjectInResources(this.context as PdfCosDictionary, xObjectName);
                    if (xObject != null)
                    {
                        this.categoryCollection[xObjectName] = xObject;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Lets a copy that starts here include the text state in its preamble.
                this.firstFilter = true;

                // Each text object starts with its text matrix set to identity; the current
                // transformation matrix already applies to it.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                // From here on, a preamble or closing write treats the stream as outside a text
                // object.
                this.firstFilter = false;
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
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) //fonts
            {
                // Example: "/F1 12 Tf" gives objectOperands [/F1] and doubleOperands [1, 12],
                // because index 0 holds the count of numeric operands.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                // Locate the font dictionary in resources.
                PdfCosDictionary resFontDictionary = FindFontInResources(this.context as PdfCosDictionary, fontName);
                // Fonts are recorded whether or not a copy is running; ExtGStates and color spaces
                // below are recorded the same way.
                if (resFontDictionary != null)
                {
                    this.nameLength[fontName] = resFontDictionary;
                }
                state.FontSize = doubleOperands[1];

                // The font name is kept so a preamble written inside a text object can select the
                // same font again.
                state.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState) //ExtGStates
            {
                PdfCosName extGStateName = objectOperands[0] as PdfCosName;
                // Locate the ExtGState dictionary in resources.
                PdfCosDictionary extGStateDictionary = FindExtGStateInResources(this.context as PdfCosDictionary, extGStateName);
                if (extGStateDictionary != null)
                {
                    this.childLock[extGStateName] = extGStateDictionary;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) //ColorSpaces
            {
                // The handler updates the stroke color space in the state; the name is also stored
                // as an ID for the preamble.
                HandleSetStrokeColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;
                state.StrokeColorSpaceID = colorSpaceName.Value;

                // Three names returned by VectorSiteAddinService.EditPlugin are not looked up; any
                // other name is recorded if the resources hold it.
                if (colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3571) && colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3592) && colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3615))
                {

                    PdfCosObject colorSpace = FindColorSpaceInResources(this.context as PdfCosDictionary, colorSpaceName);

                    if (colorSpace != null)
                    {
                        this.childId[colorSpaceName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)//ColorSpaces
            {
                // Mirrors the stroke case, but for the fill color space and its ID.
                HandleSetFillColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName colorSpaceName = objectOperands[0] as PdfCosName;

                state.FillColorSpaceID = colorSpaceName.Value;

                if (colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3571) && colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3592) && colorSpaceName.Value != VectorSiteAddinService.EditPlugin(3615))
                {

                    PdfCosObject colorSpace = FindColorSpaceInResources(this.context as PdfCosDictionary, colorSpaceName);

                    if (colorSpace != null)
                    {
                        this.childId[colorSpaceName] = colorSpace;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, are recorded only while a copy is running.
                if (this.captionCount > 0)
                {
                    PdfCosName shadingName = objectOperands[0] as PdfCosName;
                    // Locate the shading dictionary in resources.
                    PdfCosDictionary shadingDictionary = FindShadingInResources(this.context as PdfCosDictionary, shadingName);
                    if (shadingDictionary != null)
                    {
                        this.fontInstance[shadingName] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage) //images
            {
                if (this.captionCount > 0)
                {
                    // Reads the inline image dictionary through timerCount, then writes it between
                    // two fixed strings. The operator echo at the end skips BeginImage, so this is
                    // the only output for the image.
                    PdfCosDictionary imageStream = this.timerCount.EditNetwork(this.workBuffer, 0L, 0);

                    SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3782));
                    imageStream.ListBitmap(this.versionList, 0L);
                    SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3791));

                    // Reads the byte after the dictionary; if it is 13 and the next byte is 10,
                    // both are read. Bytes read here are not written out.
                    int cInt = this.timerCount.DisconnectForm.ReadByte();
                    if (cInt == 13)
                    {
                        if (this.timerCount.DisconnectForm.Peek() == 10)
                        {
                            cInt = this.timerCount.DisconnectForm.ReadByte();
                        }
                    }
                    // Byte read just before the current one, needed by the end-of-data test.
                    int lastInt = 0;
                    while (cInt != -1)
                    {
                        // A byte 69 is written before this branch is reached; the byte read and
                        // written next is then tested as the second byte of the delimiter.
                        if (cInt == 69)
                        {
                            cInt = this.timerCount.DisconnectForm.ReadByte();
                            this.sessionSet.WriteByte((byte)cInt);
                            // Stops after byte 73 has been written, but only if the peeked next
                            // byte passes ActivatorDictionaryAddinService.EditPlugin and the byte
                            // before 69 passes it or is 62 or 126. Example: bytes 62, 69, 73
                            // followed by a passing byte end the copy with 73 as the last byte
                            // written.
                            if (cInt == 73 && (ActivatorDictionaryAddinService.EditPlugin(this.timerCount.DisconnectForm.Peek()) && (ActivatorDictionaryAddinService.EditPlugin(lastInt) || lastInt == 62 || lastInt == 126)))
                            {
                                break;
                            }
                        }

                        // Every byte is written as soon as it is read, so the data reaches the
                        // output in order, ending with the delimiter.
                        lastInt = cInt;
                        cInt = this.timerCount.DisconnectForm.ReadByte();
                        this.sessionSet.WriteByte((byte)cInt);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // With a name operand, only the pattern resource is recorded and the stroke color
                // is left unchanged; without one, the numbers are handled as a plain stroke color.
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                    // Locate the pattern dictionary in resources.
                    PdfCosDictionary patternDictionary = FindPatternInResources(this.context as PdfCosDictionary, patternName);
                    if (patternDictionary != null)
                    {
                        this.nextCancel[patternName] = patternDictionary;
                    }
                }
                else
                {
                    HandleSetStrokeColor(state, doubleOperands);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same split as the stroke case: a name records a pattern, and numbers set the
                // fill color.
                if (objectOperands.Count > 0)
                {
                    PdfCosName patternName = objectOperands[0] as PdfCosName;
                    // Locate the pattern dictionary in resources.
                    PdfCosDictionary patternDictionary = FindPatternInResources(this.context as PdfCosDictionary, patternName);
                    if (patternDictionary != null)
                    {
                        this.nextCancel[patternName] = patternDictionary;
                    }
                }
                else
                {
                    HandleSetFillColor(state, doubleOperands);
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) // MarkedContent
            {
                // Already true during a running copy, so nested blocks also raise the depth and
                // their end markers stay balanced.
                bool capturing = this.captionCount > 0;

                PdfCosName contentType = objectOperands[0] as PdfCosName;
                PdfCosName contentIndex = objectOperands[1] as PdfCosName;

                PdfCosDictionary contentDictionary = FindPropertyInResources(this.context as PdfCosDictionary, contentIndex);

                // Needs both the tag to equal a fixed name and the property dictionary to be found
                // in resources; OpenDrive returns string.Empty when its key is missing.
                if (contentType.Value == VectorSiteAddinService.EditPlugin(3800) && contentDictionary != null)
                {
                    string contentPageIndex = contentDictionary.OpenDrive(VectorSiteAddinService.EditPlugin(2584), string.Empty);
                    if (contentPageIndex == this.idInitialized)
                    {
                        capturing = true;
                        // The preamble is written only for the outermost match; a matching block
                        // inside a running copy just adds depth.
                        if (this.captionCount == 0)
                        {
                            SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(1925));

                            // Writes one string per saved state above the base; for example, with
                            // graphicsState.Count 3 it writes twice.
                            for (int z = 0; z < this.graphicsState.Count - 1; z++)
                            {
                                SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3807));
                            }

                            // Writes the six CTM components, then line cap, join, width and miter
                            // limit, the stroke and fill color-space IDs with their colors, and
                            // finally the dash pattern and phase.
                            StoreTreeAddinService.GenerateBookmark(this.sessionSet, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);

                            StoreTreeAddinService.ExtractQueue(this.sessionSet, (int)state.LineCap);

                            StoreTreeAddinService.IncreaseStore(this.sessionSet, (int)state.LineJoin);

                            StoreTreeAddinService.UnregisterCondition(this.sessionSet, state.LineWidth);

                            StoreTreeAddinService.DisableToolbar(this.sessionSet, state.MiterLimit);

                            StoreTreeAddinService.ListPage(this.sessionSet, state.StrokeColorSpaceID);

                            StoreTreeAddinService.HideRegistry(this.sessionSet, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);

                            StoreTreeAddinService.UnregisterSolution(this.sessionSet, state.FillColorSpaceID);

                            StoreTreeAddinService.DisablePath(this.sessionSet, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);

                            StoreTreeAddinService.CheckMethod(this.sessionSet, state.DashPattern, state.DashPhase);

                            // Inside a text object, the preamble also carries the font name and
                            // size (only when a font was set), then the rendering mode and the
                            // text matrix.
                            if (this.firstFilter)
                            {
                                SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3812));

                                if (!string.IsNullOrEmpty(state.FontDictionaryID))
                                {
                                    SolutionListAddinService.DisconnectForm(this.sessionSet, state.FontDictionaryID + VectorSiteAddinService.EditPlugin(3819));

                                    SolutionListAddinService.FormatConfig(this.sessionSet, new double[] { state.FontSize });
                                    SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3822));
                                }

                                SolutionListAddinService.EditNetwork(this.sessionSet, new long[] { (int)state.TextRenderingMode });
                                SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3829));

                                SolutionListAddinService.FormatConfig(this.sessionSet, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
                                SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3836));
                            }
                        }
                    }
                }

                // Increment capturing value.
                if (capturing)
                {
                    // Runs before the echo at the end, so the operator that starts the copy is
                    // itself copied.
                    this.captionCount++;
                }

                // Property dictionaries are recorded for the starting block and every block nested
                // in it; blocks outside a copy are not.
                if (this.captionCount > 0  && contentDictionary != null)
                {
                    this.generatorHandle[contentIndex] = contentDictionary;
                }

            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // We finished capturing the text.
                if (this.captionCount == 1)
                {
                    // Reached only when this end marker closes the block that started the copy; if
                    // a text object is still open, a closing string is written first.
                    if (this.firstFilter)
                    {
                        SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3843));
                    }

                    SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3850));

                    // Clean state from possible tweaks made inside marked content property list scopes.
                    for (int z = 0; z < this.graphicsState.Count - 1; z++)
                    {
                        // Uses the current stack depth, which differs from the depth at the start
                        // if saves and restores inside the copy were unbalanced.
                        SolutionListAddinService.DisconnectForm(this.sessionSet, VectorSiteAddinService.EditPlugin(3861));
                    }
                }

                // Decrement capturing value.
                if (this.captionCount > 0)
                {
                    // This guard keeps a stray end marker outside a copy from driving the depth
                    // below zero.
                    this.captionCount--;
                }
            }

            // Write down operands/operator.
            if (this.captionCount > 0 && op != PdfContentStreamOperatorType.BeginImage)
            {
                // Runs after the depth update, so the closing end marker is not copied. Each
                // object operand is serialized and followed by a byte 32.
                for (int i = 0; i < objectOperands.Count; i++)
                {
                    objectOperands[i].AllocateVector(this.versionList, 0L);
                    this.sessionSet.WriteByte((byte)32);
                }

                // doubleOperands[0] is the number count; for "1 0 0 1 50 100 cm" it is 6, and the
                // six values from index 1 are written.
                if (doubleOperands[0] > 0)
                {
                    SolutionListAddinService.FormatConfig(this.sessionSet, doubleOperands, 1, (int)doubleOperands[0]);
                }

                // The operator's name comes from FreeIcon and is followed by a fixed string.
                string opname = PdfContentStreamOperator.FreeIcon(op);
                SolutionListAddinService.DisconnectForm(this.sessionSet, opname + VectorSiteAddinService.EditPlugin(1925));
            }
        }

    }
}
