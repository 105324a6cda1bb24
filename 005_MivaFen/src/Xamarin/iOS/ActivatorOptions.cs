/*
 * Walks a content stream operator by operator, keeping a stack of graphics states, and copies into
 * filterID the operators inside a marked-content section whose property entry equals DeleteDialog.
 * When that section opens, every stacked state is written to the output first, so the copied
 * operators start from the same graphics and text setup. From then on, activeNode counts nesting
 * depth until the matching end. While copying, each operator is rebuilt from its parsed operands,
 * except inline images, whose raw bytes are copied as read. Named resources are gathered by
 * category into dictionaries that SelectSymbol exposes as one resource dictionary; XObjects,
 * shadings and properties are gathered only while copying.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class ActivatorOptions : PdfContentParser
    {
        /// <summary>
        /// Value the properties entry of a BeginMarkedContentPropertyList section must equal for
        /// copying to start.
        /// </summary>
        private string nextSyncObject = null;
        /// <summary>
        /// Marked-content depth inside the matched section: 0 means not copying, 1 is the matched
        /// section itself, and higher values are sections nested in it. Every write to filterID is
        /// gated on this being above zero.
        /// </summary>
        private int activeNode = 0;
        /// <summary>
        /// True between BeginText and EndText; decides whether text setup is written in the
        /// prologue and whether the text object is closed at the end of the section.
        /// </summary>
        private bool variableHeader = false;
        /// <summary>
        /// Passed to RebuildResource and ClearProcess when object operands and inline image
        /// parameters are written. It is built over filterID, so the ConnectDrive setter rebuilds
        /// it whenever the stream is replaced.
        /// </summary>
        private ActivityCollection activeVersion;
        private PdfBlockStream filterID = new PdfBlockStream();

        /// <summary>
        /// Resource dictionary whose seven category entries point to the collector dictionaries
        /// below.
        /// </summary>
        private PdfCosDictionary handlerList = null;

        /// <summary>
        /// One collector per resource category, keyed by operand name, so a name used many times is
        /// stored once and a later lookup overwrites the earlier entry.
        /// </summary>
        private PdfCosDictionary valuesEnabled = new PdfCosDictionary();
        private PdfCosDictionary versionSet = new PdfCosDictionary();
        private PdfCosDictionary optionsInstance = new PdfCosDictionary();
        private PdfCosDictionary optionsCollection = new PdfCosDictionary();
        private PdfCosDictionary fontCount = new PdfCosDictionary();
        private PdfCosDictionary firstHandler = new PdfCosDictionary();
        private PdfCosDictionary filterHandle = new PdfCosDictionary();

        /// <summary>
        /// Hands a new default PdfGraphicsState to the base parser as the initial state.
        /// </summary>
        internal ActivatorOptions(PdfContentStreamContainer wrapperHeader, byte[] syncObjectCollection) : this(wrapperHeader, new PdfGraphicsState(), syncObjectCollection) { }

        internal ActivatorOptions(PdfContentStreamContainer wrapperHeader, PdfGraphicsState syncObjectCollection, byte[] urlCount) : base(wrapperHeader, syncObjectCollection, urlCount)
        {
            this.activeVersion = new ActivityCollection(0, this.filterID, new ConfigEditor(), false);
            this.activeNode = 0;
            this.variableHeader = false;

            // Each category key is linked to the same collector object that HandleOperator fills,
            // so entries appear through SelectSymbol with no copy step afterward.
            this.handlerList = new PdfCosDictionary();

            this.handlerList[PdfNames.XObject] = this.valuesEnabled;
            this.handlerList[PdfNames.Font] = this.versionSet;
            this.handlerList[PdfNames.ColorSpace] = this.optionsInstance;
            this.handlerList[PdfNames.ExtGState] = this.optionsCollection;
            this.handlerList[PdfNames.Shading] = this.fontCount;
            this.handlerList[PdfNames.Pattern] = this.firstHandler;
            this.handlerList[PdfNames.Properties] = this.filterHandle;
        }

        internal string DeleteDialog
        {
            get { return this.nextSyncObject; }
            set { this.nextSyncObject = value; }
        }

        internal PdfBlockStream ConnectDrive
        {
            get { return this.filterID; }
            set
            {
                // Rebuilding activeVersion here keeps it paired with the new stream.
                this.filterID = value;
                this.activeVersion = new ActivityCollection(0, this.filterID, new ConfigEditor(), false);
            }
        }

        internal PdfCosDictionary SelectSymbol
        {
            get { return this.handlerList; }
            set { this.handlerList = value; }
        }

        /// <summary>
        /// Updates the graphics state, records resources and moves the copy depth for each
        /// operator, then rebuilds the operator into filterID if activeNode is still above zero.
        /// Operand layout: doubleOperands[0] holds the count of numeric operands, which follow from
        /// index 1, and objectOperands holds the other operands in order.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Taken before any push or pop, so the handlers below work on the state that was
            // current when the operator was read.
            PdfGraphicsState state = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();

                newState.UpdateFromGraphicsState(state);

                this.graphicsState.Push(newState);

                // Resetting the CTM after copying leaves this level without the inherited
                // transform. The prologue writes each level's CTM in stack order, bottom first.
                newState.CTM.M11 = 1;
                newState.CTM.M12 = 0;
                newState.CTM.M21 = 0;
                newState.CTM.M22 = 1;
                newState.CTM.TX = 0;
                newState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The popped state is discarded. A restore with nothing saved is ignored, so the
                // stack keeps its bottom entry for the Peek at the top of the next call.
                if (this.graphicsState.Count > 1)
                {
                    PdfGraphicsState restored_state = this.graphicsState.Pop();
                }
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
                // XObjects are recorded only while copying, unlike fonts, graphics states, color
                // spaces and patterns, which are recorded wherever they occur.
                if (this.activeNode > 0)
                {
                    PdfCosName operand = objectOperands[0] as PdfCosName;

                    PdfCosStream res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.XObject, operand) as PdfCosStream;

                    // A name that does not resolve to a stream is not recorded, but the operator
                    // is still copied by the block at the end of this method.
                    if (res != null)
                    {
                        this.valuesEnabled[operand] = res;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                this.variableHeader = true;

                // The text matrix is reset to identity at BeginText; the CTM already applies
                // to it.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.variableHeader = false;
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
                this.HandleMoveStartNextTextLine(state);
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
                PdfCosName operand = objectOperands[0] as PdfCosName;

                // Fonts are recorded even outside the copied section, so the collection can hold
                // fonts used only before it.
                PdfCosDictionary res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.Font, operand) as PdfCosDictionary;

                if (res != null)
                {
                    this.versionSet[operand] = res;
                }

                // Index 1 is the first numeric operand, the size, because index 0 holds the
                // operand count.
                state.FontSize = doubleOperands[1];
                // The resource name is kept so the font selection can be written again by the
                // prologue and by HideClient.
                state.FontDictionaryID = operand.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName operand = objectOperands[0] as PdfCosName;

                PdfCosDictionary res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.ExtGState, operand) as PdfCosDictionary;

                if (res != null)
                {
                    this.optionsCollection[operand] = res;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                this.HandleSetStrokeColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName operand = objectOperands[0] as PdfCosName;

                state.StrokeColorSpaceID = operand.Value;

                // Names equal to any of these three fixed strings are not looked up as ColorSpace
                // resources; any other name is recorded when it resolves.
                if (operand.Value != ActivatorInfo.CheckClient(15281) && operand.Value != ActivatorInfo.CheckClient(15302) && operand.Value != ActivatorInfo.CheckClient(15258))
                {
                    PdfCosObject res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.ColorSpace, operand);

                    if (res != null)
                    {
                        this.optionsInstance[operand] = res;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                this.HandleSetFillColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName operand = objectOperands[0] as PdfCosName;

                state.FillColorSpaceID = operand.Value;

                if (operand.Value != ActivatorInfo.CheckClient(15281) && operand.Value != ActivatorInfo.CheckClient(15302) && operand.Value != ActivatorInfo.CheckClient(15258))
                {
                    PdfCosObject res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.ColorSpace, operand);

                    if (res != null)
                    {
                        this.optionsInstance[operand] = res;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings, like XObjects, are recorded only while copying.
                if (this.activeNode > 0)
                {
                    PdfCosName operand = objectOperands[0] as PdfCosName;

                    PdfCosDictionary res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.Shading, operand) as PdfCosDictionary;

                    if (res != null)
                    {
                        this.fontCount[operand] = res;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The parameters are parsed whether or not copying, because the image data must be
                // consumed from the source either way before the next operator can be read.
                PdfCosDictionary imgParams = this.addressCache.AddMemory(this.workBuffer, 0, 0);

                if (this.activeNode > 0)
                {
                    // While copying, the parameters are written through ClearProcess between two
                    // fixed strings.
                    ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(623265));
                    imgParams.ClearProcess(this.activeVersion, 0);
                    ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(623274));
                }

                // The byte after the parameters is the separator before the data. It is copied,
                // and a CR followed by LF is taken as one two-byte separator.
                int tp = this.addressCache.LoadConfig.ReadByte();

                if (this.activeNode > 0)
                {
                    this.filterID.WriteByte((byte)tp);
                }

                if (tp == 13) // CR
                {
                    if (this.addressCache.LoadConfig.Peek() == 10)// LF
                    {
                        tp = this.addressCache.LoadConfig.ReadByte();
                        if (this.activeNode > 0)
                        {
                            this.filterID.WriteByte((byte)tp);
                        }
                    }
                }

                // len stays 0 unless the data size follows from W, H, bpc and the tag; 0 means the
                // end marker is found by scanning instead.
                long len = 0;

                int width = imgParams.JoinComponent(PdfNames.W, 0);
                int height = imgParams.JoinComponent(PdfNames.H, 0);
                int bpc = imgParams.JoinComponent(ActivatorInfo.CheckClient(622073), 0);

                string tag = imgParams.BatchBuildStream(ActivatorInfo.CheckClient(451683), ActivatorInfo.CheckClient(454121));

                if (width > 0 && height > 0 && bpc != 0)
                {
                    try
                    {
                        // Example: bpc 8 with the tag that uses a multiplier of 3 and a 100 by 50
                        // image gives 100 * 50 * 3 = 15000 bytes. With bpc 1, each row rounds up
                        // to whole bytes, so width 10 and height 5 give ((10 + 7) / 8) * 5 = 2 * 5
                        // = 10.
                        if (bpc == 8)
                        {
                            if (tag == ActivatorInfo.CheckClient(77855))
                            {
                                // checked makes a product beyond the long range throw, for example
                                // width and height near int.MaxValue times 3. The catch then sets
                                // len to 0, so the scan path is used.
                                len = checked((long)width * height * 3);
                            }
                            else if (tag == ActivatorInfo.CheckClient(77864))
                            {
                                len = checked((long)width * height * 4);
                            }
                            else if (tag == ActivatorInfo.CheckClient(623281))
                            {
                                len = checked((long)width * height);
                            }
                        }
                        if (bpc == 1)
                        {
                            if (tag == ActivatorInfo.CheckClient(623281) || tag == ActivatorInfo.CheckClient(454121))
                            {
                                len = checked((((long)width + 7) / 8) * height);
                            }
                        }
                    }
                    catch (OverflowException)
                    {
                        len = 0;
                    }
                }

                if (len > 0)
                {
                    // The buffer holds at most 65536 bytes, so a large declared size is copied in
                    // chunks rather than through one buffer of that size.
                    byte[] content = new byte[(int)Math.Min(len, 65536L)];

                    long remaining = len;

                    while (remaining > 0)
                    {
                        int count = this.addressCache.LoadConfig.Read(content, 0, (int)Math.Min(remaining, (long)content.Length));

                        // A read returning 0 or less ends the copy early at the end of the source;
                        // the scan below then meets end of stream.
                        if (count <= 0)
                        {
                            break;
                        }

                        if (this.activeNode > 0)
                        {
                            this.filterID.Write(content, 0, count);
                        }

                        remaining -= count;
                    }
                }
                else
                {
                    // Without a known size, the first data byte is read and copied here, so the
                    // scan below starts on data.
                    tp = this.addressCache.LoadConfig.ReadByte();

                    if (this.activeNode > 0)
                    {
                        this.filterID.WriteByte((byte)tp);
                    }
                }

                int prevc = 0;

                // Scans until ReadByte returns -1 or an end marker is found, both after
                // known-length data and instead of it. The marker is byte 69 ('E') then 73 ('I'),
                // with the next byte passing DirectoryAttribute.LoadConfig and the byte before the
                // E passing it too or being '>' or '~'. While copying, every byte read is copied,
                // the marker included.
                while (tp != -1)
                {
                    if (tp == 69)
                    {
                        tp = this.addressCache.LoadConfig.ReadByte();

                        if (this.activeNode > 0)
                        {
                            this.filterID.WriteByte((byte)tp);
                        }

                        if (tp == 73 && DirectoryAttribute.LoadConfig(this.addressCache.LoadConfig.Peek()))
                        {
                            if (DirectoryAttribute.LoadConfig(prevc) || prevc == '>' || prevc == '~')
                            {
                                if (this.activeNode > 0)
                                {
                                    this.filterID.WriteByte((byte)'\n');// insert LF to make sure EI is in correct position
                                }

                                break;
                            }
                        }
                    }

                    prevc = tp;

                    tp = this.addressCache.LoadConfig.ReadByte();

                    if (this.activeNode > 0)
                    {
                        this.filterID.WriteByte((byte)tp);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Numeric components go through HandleSetStrokeColor. An optional name operand is
                // the pattern: it is recorded and kept as StrokePatternColorID for HideClient.
                this.HandleSetStrokeColor(state, doubleOperands);
                if (objectOperands.Count > 0)
                {
                    PdfCosName operand = objectOperands[0] as PdfCosName;

                    PdfCosDictionary res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.Pattern, operand) as PdfCosDictionary;

                    if (res != null)
                    {
                        this.firstHandler[operand] = res;
                    }

                    state.StrokePatternColorID = operand.Value;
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
                    PdfCosName operand = objectOperands[0] as PdfCosName;

                    PdfCosDictionary res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.Pattern, operand) as PdfCosDictionary;

                    if (res != null)
                    {
                        this.firstHandler[operand] = res;
                    }

                    state.FillPatternColorID = operand.Value;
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
                // activate starts true when already copying, so every nested section deepens the
                // count whatever its tag.
                bool activate = this.activeNode > 0;

                PdfCosDictionary res = null;

                // Operand 0 is the tag. Operand 1 is null when it is not a name, and then no
                // lookup is made and the section cannot match.
                PdfCosName tag = objectOperands[0] as PdfCosName;

                PdfCosName operand = objectOperands[1] as PdfCosName;

                if (operand != null)
                {
                    res = PdfContentStreamContainer.AddDrive(this.context as PdfCosDictionary, PdfNames.Properties, operand) as PdfCosDictionary;
                }

                // Only a section whose tag equals a fixed string and whose properties resolve can
                // start copying.
                if (tag.Value == ActivatorInfo.CheckClient(454546) && res != null)
                {
                    string tagid = res.BatchBuildStream(ActivatorInfo.CheckClient(24136), "");

                    if (tagid == this.nextSyncObject)
                    {
                        activate = true;

                        // The prologue is written only on the first match; a matching section
                        // nested inside an active one only deepens the count.
                        if (this.activeNode == 0)
                        {
                            ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(24919));

                            // initState counts every level, the bottom included. Popping with
                            // Insert(0) rebuilds the stack as a list ordered bottom first: levels
                            // A (bottom), B, C (top) pop as C, B, A and end up as [A, B, C].
                            int initState = this.graphicsState.Count;

                            List<PdfGraphicsState> states = new List<PdfGraphicsState>();

                            while (this.graphicsState.Count > 0)
                            {
                                states.Insert(0, this.graphicsState.Pop());
                            }

                            int stackState;

                            // Each level below the top is written with HideClient and then a fixed
                            // string. With three levels these are A and B, giving two fixed
                            // strings, which EndMarkedContent balances by writing its own fixed
                            // string Count - 1 = 2 times.
                            for (stackState = 0; stackState < initState - 1; stackState++)
                            {
                                this.HideClient(this.filterID, states[stackState]);

                                ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(24876));
                            }

                            // Pushing in list order rebuilds the stack exactly as it was, bottom
                            // first.
                            for (int st = 0; st < states.Count; st++)
                            {
                                this.graphicsState.Push(states[st]);
                            }

                            // state is the top level peeked on entry, so the current state is
                            // written last and with no trailing fixed string.
                            this.HideClient(this.filterID, state);

                            // Inside a text object the text setup is written again: font name and
                            // size if a font has been selected, then rendering mode and the six
                            // text matrix values.
                            if (this.variableHeader)
                            {
                                ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(25026));

                                if (!String.IsNullOrEmpty(state.FontDictionaryID))
                                {
                                    ActivitySite.AttachDevice(this.filterID, state.FontDictionaryID + ActivatorInfo.CheckClient(18657));

                                    ActivitySite.LoadConfig((Stream)this.filterID, new double[] { state.FontSize });

                                    ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(25081));
                                }

                                ActivitySite.OrderPage(this.filterID, new long[] { (int)state.TextRenderingMode });

                                ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(25049));

                                ActivitySite.LoadConfig((Stream)this.filterID, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });

                                ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(25033));
                            }
                        }
                    }
                }

                // The increment also happens when already copying, so the matched section and each
                // nested section add one level.
                if (activate)
                {
                    this.activeNode += 1;
                }

                // Properties are recorded only while copying, and that includes the section that
                // has just matched.
                if (this.activeNode > 0 && res != null)
                {
                    this.filterHandle[operand] = res;
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // A section without properties cannot start copying. It only nests inside an
                // active section, so its EndMarkedContent stays balanced.
                if (this.activeNode > 0)
                {
                    this.activeNode += 1;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this ends the matched section. The text object is closed if open,
                // then a fixed string is written, then one fixed string for each level above the
                // bottom. This matches the prologue count when the stack has the same depth as at
                // the start.
                if (this.activeNode == 1)
                {
                    if (this.variableHeader)
                    {
                        ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(25088));
                    }

                    ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(623292));

                    for (int st = 0; st < (this.graphicsState.Count - 1); st++)
                    {
                        ActivitySite.AttachDevice(this.filterID, ActivatorInfo.CheckClient(24658));
                    }
                }

                // The decrement comes before the block below, so this final EndMarkedContent is
                // not copied. The operator that matched was copied, because activeNode had already
                // been raised by then.
                if (this.activeNode > 0)
                {
                    this.activeNode -= 1;
                }
            }

            // Rebuilds the operator from its operands while copying. Inline images are left out
            // because their bytes were already copied as read.
            if (this.activeNode > 0)
            {
                if (op != PdfContentStreamOperatorType.BeginImage)
                {
                    string opString;

                    // For SetStrokeColorN and SetFillColorN the numbers come first and the pattern
                    // name last; for every other operator, object operands are written before
                    // numbers.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                    {
                        if (doubleOperands[0] > 0)
                        {
                            // Writes the count of values held at index 0, starting from index 1.
                            // For components 0.2 0.4 0.6, the array is [3, 0.2, 0.4, 0.6].
                            ActivitySite.LoadConfig((Stream)this.filterID, doubleOperands, 1, (int)doubleOperands[0]);
                        }

                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].RebuildResource(this.activeVersion, 0);
                            // The space separates each object operand from the next token.
                            this.filterID.WriteByte((byte)' ');
                        }
                    }
                    else
                    {
                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].RebuildResource(this.activeVersion, 0);
                            this.filterID.WriteByte((byte)' ');
                        }

                        if (doubleOperands[0] > 0)
                        {
                            ActivitySite.LoadConfig((Stream)this.filterID, doubleOperands, 1, (int)doubleOperands[0]);
                        }
                    }

                    // The operator keyword comes from the enum value and is followed by a fixed
                    // string.
                    opString = PdfContentStreamOperator.ReplacePartition(op);
                    ActivitySite.AttachDevice(this.filterID, opString + ActivatorInfo.CheckClient(24919));
                }
            }
        }

        /// <summary>
        /// Writes one complete graphics state to the given stream: CTM, line cap, join, width and
        /// miter limit, stroke and fill color spaces and colors, dash pattern, then text settings.
        /// The prologue calls it once for each stacked level.
        /// </summary>
        private void HideClient(Stream wrapperHeader, PdfGraphicsState syncObjectCollection)
        {
            PluginScope.SplitQueue(wrapperHeader, syncObjectCollection.CTM.M11, syncObjectCollection.CTM.M12, syncObjectCollection.CTM.M21, syncObjectCollection.CTM.M22, syncObjectCollection.CTM.TX, syncObjectCollection.CTM.TY);

            PluginScope.CloseMenuItem(wrapperHeader, (int)syncObjectCollection.LineCap);
            PluginScope.RegisterActivity(wrapperHeader, (int)syncObjectCollection.LineJoin);
            PluginScope.PublishProject(wrapperHeader, syncObjectCollection.LineWidth);
            PluginScope.PublishTemplate(wrapperHeader, syncObjectCollection.MiterLimit);

            PluginScope.CopyForm(wrapperHeader, syncObjectCollection.StrokeColorSpaceID);

            // The pattern form is chosen when the ID equals a fixed name or the resolved space has
            // Pattern type; it also writes the pattern name kept by SetStrokeColorN.
            if (syncObjectCollection.StrokeColorSpaceID == ActivatorInfo.CheckClient(15325) || (syncObjectCollection.StrokeColorSpace != null && syncObjectCollection.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PluginScope.AddMenuItem(wrapperHeader, syncObjectCollection.StrokeColorSpace, syncObjectCollection.StrokePatternColorID, syncObjectCollection.StrokeColor, 0, syncObjectCollection.StrokeColor.Length);
            }
            else
            {
                PluginScope.ReplaceVector(wrapperHeader, syncObjectCollection.StrokeColorSpace, syncObjectCollection.StrokeColor, 0, syncObjectCollection.StrokeColor.Length);
            }

            PluginScope.OpenAssistant(wrapperHeader, syncObjectCollection.FillColorSpaceID);

            // Fill color follows the same rule, using FillPatternColorID from SetFillColorN.
            if (syncObjectCollection.FillColorSpaceID == ActivatorInfo.CheckClient(15325) || (syncObjectCollection.FillColorSpace != null && syncObjectCollection.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                PluginScope.CleanActivity(wrapperHeader, syncObjectCollection.FillColorSpace, syncObjectCollection.FillPatternColorID, syncObjectCollection.FillColor, 0, syncObjectCollection.FillColor.Length);
            }
            else
            {
                PluginScope.SaveSelection(wrapperHeader, syncObjectCollection.FillColorSpace, syncObjectCollection.FillColor, 0, syncObjectCollection.FillColor.Length);
            }

            PluginScope.DisconnectClient(wrapperHeader, syncObjectCollection.DashPattern, syncObjectCollection.DashPhase);

            // The opening string here and the closing one at the end of this method are the same
            // ones HandleOperator writes when it reopens a text object in the prologue and when it
            // closes that object at the end of the section.
            ActivitySite.AttachDevice(wrapperHeader, ActivatorInfo.CheckClient(25026));

            // The font setting is skipped for a level where no font has been selected, for example
            // before any SetTextFontAndSize.
            if (!String.IsNullOrEmpty(syncObjectCollection.FontDictionaryID))
            {
                ActivitySite.AttachDevice(wrapperHeader, syncObjectCollection.FontDictionaryID + ActivatorInfo.CheckClient(18657));
                ActivitySite.LoadConfig(wrapperHeader, new double[] { syncObjectCollection.FontSize });
                ActivitySite.AttachDevice(wrapperHeader, ActivatorInfo.CheckClient(25081));
            }


            // Rendering mode and the text matrix are written on every call, even outside a text
            // object.
            ActivitySite.OrderPage(wrapperHeader, new long[] { (int)syncObjectCollection.TextRenderingMode });

            ActivitySite.AttachDevice(wrapperHeader, ActivatorInfo.CheckClient(25049));

            ActivitySite.LoadConfig(wrapperHeader, new double[] { syncObjectCollection.Tm.M11, syncObjectCollection.Tm.M12, syncObjectCollection.Tm.M21, syncObjectCollection.Tm.M22, syncObjectCollection.Tm.TX, syncObjectCollection.Tm.TY });

            ActivitySite.AttachDevice(wrapperHeader, ActivatorInfo.CheckClient(25033));

            ActivitySite.AttachDevice(wrapperHeader, ActivatorInfo.CheckClient(25088));
        }
    }
}
