/*
 * Walks a page content stream as a parser subclass, tracking graphics and text state per operator,
 * and copies out the operators inside one marked-content section whose property dictionary has a
 * value equal to ChangeConfig. When that section opens, the saved graphics-state stack and the
 * current state are written first into IncreaseEmulator. Each operator inside the section is then
 * re-serialized there, inline image data is copied byte for byte, and closing strings are written
 * when the section ends. Resources named by operators are looked up in the current context and
 * recorded into per-kind dictionaries gathered under ReduceSymbol, some only while copying.
 * ChangeConfig must be set before parsing reaches the section, since it is compared when the
 * section opens.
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
    /// <summary>
    /// Content-stream handler whose state lives across calls to HandleOperator; one instance holds
    /// one output stream and one set of recorded resources.
    /// </summary>
    internal class Activity : PdfContentParser
    {
        /// <summary>
        /// Value that a marked-content property dictionary must carry for copying to start; it is
        /// compared only when a section with a property-list name opens.
        /// </summary>
        private string colorToken;
        /// <summary>
        /// Marked-content nesting depth since copying started; zero means not copying. Every check
        /// of the form greater-than-zero gates writing to the output stream, and dropping back to
        /// zero at an end operator stops copying.
        /// </summary>
        private int firstTimer = 0;
        /// <summary>
        /// True between the begin-text and end-text operators; decides whether text-state strings
        /// are written when copying starts and ends.
        /// </summary>
        private bool colorInstance = false;

        /// <summary>
        /// Serializer for COS objects, built over the output stream; used to write operand objects
        /// and the inline image dictionary.
        /// </summary>
        private MethodSet valuesLength;
        /// <summary>
        /// Receives all copied output; the constructor hands this instance to the serializer.
        /// </summary>
        private PdfBlockStream filterCache = new PdfBlockStream();
        /// <summary>
        /// Resource dictionary whose seven entries are the per-kind dictionaries below, linked in
        /// by the constructor.
        /// </summary>
        private PdfCosDictionary sessionMap = null;
        /// <summary>
        /// XObjects drawn while copying; when the lookup gives null or a non-stream, nothing is
        /// added.
        /// </summary>
        private PdfCosDictionary cancelPosition = new PdfCosDictionary();
        /// <summary>
        /// Fonts selected by the font operator, recorded whether or not copying is active.
        /// </summary>
        private PdfCosDictionary activeAddress = new PdfCosDictionary();
        /// <summary>
        /// Named color spaces from either color-space operator, except three fixed names, recorded
        /// at all times.
        /// </summary>
        private PdfCosDictionary previousCancel = new PdfCosDictionary();
        /// <summary>
        /// Graphics-state parameter dictionaries, recorded at all times.
        /// </summary>
        private PdfCosDictionary fontToken = new PdfCosDictionary();
        /// <summary>
        /// Shadings painted while copying.
        /// </summary>
        private PdfCosDictionary parentWindow = new PdfCosDictionary();
        /// <summary>
        /// Patterns named by the pattern color operators, recorded at all times.
        /// </summary>
        private PdfCosDictionary parentLock = new PdfCosDictionary();
        /// <summary>
        /// Marked-content property dictionaries, recorded once copying has started, including the
        /// one that starts it.
        /// </summary>
        private PdfCosDictionary propStoreCollection = new PdfCosDictionary();

        /// <summary>
        /// Starts from a fresh graphics state.
        /// </summary>
        internal Activity(PdfContentStreamContainer valuesEnabled, byte[] optionsCollection)
            : this(valuesEnabled, new PdfGraphicsState(), optionsCollection)
        {
        }

        /// <summary>
        /// Builds the serializer over the output stream and links the collecting dictionaries into
        /// sessionMap.
        /// </summary>
        internal Activity(PdfContentStreamContainer valuesEnabled, PdfGraphicsState optionsCollection, byte[] currentMessage)
            : base(valuesEnabled, optionsCollection, currentMessage)
        {
            // Created over filterCache as it stands here, which its field initializer has already
            // set.
            this.valuesLength = new MethodSet(0, this.filterCache, new VectorProvider(), false);
            this.sessionMap = new PdfCosDictionary();
            // Links the collecting dictionaries by reference, so later additions to the fields
            // show up in sessionMap.
            this.sessionMap[PdfNames.XObject] = cancelPosition;
            this.sessionMap[PdfNames.Font] = activeAddress;
            this.sessionMap[PdfNames.ColorSpace] = previousCancel;
            this.sessionMap[PdfNames.ExtGState] = fontToken;
            this.sessionMap[PdfNames.Shading] = parentWindow;
            this.sessionMap[PdfNames.Pattern] = parentLock;
            this.sessionMap[PdfNames.Properties] = propStoreCollection;
        }

        /// <summary>
        /// Match value for the marked-content property; set before parsing reaches the section.
        /// </summary>
        internal string ChangeConfig
        {
            get { return this.colorToken; }
            set { this.colorToken = value; }
        }

        /// <summary>
        /// Output stream for copied content.
        /// </summary>
        internal PdfBlockStream IncreaseEmulator
        {
            get { return this.filterCache; }
            set { this.filterCache = value; }
        }

        /// <summary>
        /// Collected resources; the handler adds to the dictionaries held in its own fields, so a
        /// dictionary assigned here only sees additions if it holds those same objects.
        /// </summary>
        internal PdfCosDictionary ReduceSymbol
        {
            get { return this.sessionMap; }
            set { this.sessionMap = value; }
        }

        /// <summary>
        /// Updates state for one operator, records any resource it names, and while copying
        /// re-serializes it to the output. The operator-specific branch runs first, so an operator
        /// that starts copying is itself written, and the end operator that stops copying is not
        /// echoed by the generic code at the end.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Top of the stack before this operator pushes or pops; the branches below change this
            // object.
            PdfGraphicsState currentGState = graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The copy is pushed and then its CTM is reset to identity, so each level's CTM
                // starts fresh and holds only what later operators set on it; the copy-start code
                // writes each level's CTM separately.
                PdfGraphicsState newGState = new PdfGraphicsState();
                newGState.UpdateFromGraphicsState(currentGState);
                graphicsState.Push(newGState);
                newGState.CTM.M11 = 1;
                newGState.CTM.M12 = 0;
                newGState.CTM.M21 = 0;
                newGState.CTM.M22 = 1;
                newGState.CTM.TX = 0;
                newGState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // The popped state is discarded; the next operator reads the new top.
                PdfGraphicsState restoredGState = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                this.HandleSetLineWidth(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                this.HandleSetLineCap(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                this.HandleSetLineJoin(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects are recorded only while copying.
                if (this.firstTimer > 0)
                {
                    PdfCosName xobjectName = objectOperands[0] as PdfCosName;

                    // Looks the name up in the XObject resources of the current context; an entry
                    // that is not a stream is not recorded.
                    PdfCosStream xobjectElt = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;
                    if (xobjectElt != null)
                    {
                        this.cancelPosition[xobjectName] = xobjectElt;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Marks being inside a text object for the copy-start and copy-end code.
                this.colorInstance = true;
                // The text matrix starts at identity at the start of every text object.
                currentGState.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.colorInstance = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(currentGState);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Font and ExtGState names are recorded even outside copying, unlike XObjects and
                // shadings.
                PdfCosName fontName = objectOperands[0] as PdfCosName;
                PdfCosDictionary dict = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
                if (dict != null)
                {
                    this.activeAddress[fontName] = dict;
                }

                // Index 1 holds the size, since the echo code below treats index 0 of the numeric
                // operands as their count.
                currentGState.FontSize = doubleOperands[1];
                // Kept so the text state can be rewritten when copying starts.
                currentGState.FontDictionaryID = fontName.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName graphicsDictName = objectOperands[0] as PdfCosName;
                PdfCosDictionary dict = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.ExtGState, graphicsDictName) as PdfCosDictionary;
                if (dict != null)
                {
                    this.fontToken[graphicsDictName] = dict;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The base handler runs first; the name is then kept on the state for
                // SaveGraphicsState to write.
                this.HandleSetStrokeColorSpace(currentGState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;
                currentGState.StrokeColorSpaceID = name.Value;

                // Three fixed names are not looked up as resources; any other name is recorded
                // from the ColorSpace resources.
                if (name.Value != AssemblyDesigner.ViewDomain(14929) && name.Value != AssemblyDesigner.ViewDomain(14950) && name.Value != AssemblyDesigner.ViewDomain(14906))
                {
                    PdfCosObject cs = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);
                    if (cs != null)
                    {
                        this.previousCancel[name] = cs;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                // Same steps as the stroke branch, for the fill side.
                this.HandleSetFillColorSpace(currentGState, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName name = objectOperands[0] as PdfCosName;
                currentGState.FillColorSpaceID = name.Value;

                if (name.Value != AssemblyDesigner.ViewDomain(14929) && name.Value != AssemblyDesigner.ViewDomain(14950) && name.Value != AssemblyDesigner.ViewDomain(14906))
                {
                    PdfCosObject cs = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.ColorSpace, name);
                    if (cs != null)
                    {
                        this.previousCancel[name] = cs;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shadings are recorded only while copying.
                if (this.firstTimer > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shadingDictionary = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;
                    if (shadingDictionary != null)
                    {
                        this.parentWindow[name] = shadingDictionary;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary from the underlying reader; the image data
                // after it is consumed here rather than by the generic parser, which is why the
                // generic echo skips this operator.
                PdfCosDictionary dict = this.managerList.HideActivity(this.workBuffer, 0, 0);

                if (this.firstTimer > 0)
                {
                    // While copying, the dictionary is written between two fixed strings.
                    MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(610995));
                    dict.DisableXmlFile(this.valuesLength, 0);
                    MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(611004));
                }
                // Consumes the single byte after the dictionary; if it is 13 followed by 10, both
                // are consumed so the data starts right after them.
                int b = this.managerList.ExtractIcon.ReadByte();

                if (this.firstTimer > 0)
                {
                    this.filterCache.WriteByte((byte)b);
                }

                if (b == 13)
                {
                    if (this.managerList.ExtractIcon.Peek() == 10)
                    {
                        b = this.managerList.ExtractIcon.ReadByte();

                        if (this.firstTimer > 0)
                        {
                            this.filterCache.WriteByte((byte)b);
                        }
                    }
                }

                //                dump raw data
                long t = 0;

                // The variable names do not match the keys: t is computed from the W value, the H
                // value and a third key. Nothing is computed when any of them is zero.
                int bitsPerComponent = dict.OpenPlugin(PdfNames.W, 0);
                int w = dict.OpenPlugin(PdfNames.H, 0);
                int h = dict.OpenPlugin(AssemblyDesigner.ViewDomain(610986), 0);
                string nm = dict.ListMemory(AssemblyDesigner.ViewDomain(453827), AssemblyDesigner.ViewDomain(456152));

                if (bitsPerComponent != 0 && w != 0 && h != 0)
                {
                    // When the third value is 8, t is W*H times 3, 4 or 1 depending on the name
                    // read above; other names leave t at zero. Example: W 4, H 2 and the first
                    // name give 4*2*3 = 24 bytes.
                    if (h == 8)
                    {
                        if (nm == AssemblyDesigner.ViewDomain(35137))
                        {
                            t = (long)bitsPerComponent * w * 3;
                        }
                        else if (nm == AssemblyDesigner.ViewDomain(35146))
                        {
                            t = (long)bitsPerComponent * w * 4;
                        }
                        else if (nm == AssemblyDesigner.ViewDomain(611011))
                        {
                            t = (long)bitsPerComponent * w;
                        }
                    }

                    // When the third value is 1, each row takes W rounded up to whole bytes: W 10,
                    // H 5 gives ((10+7)/8)*5 = 2*5 = 10 bytes.
                    if (h == 1)
                    {
                        if ((nm == AssemblyDesigner.ViewDomain(611011)) || (nm == AssemblyDesigner.ViewDomain(456152)))
                        {
                            t = (((long)bitsPerComponent + 7) / 8) * w;
                        }
                    }
                }

                // A known length is copied in chunks of at most 4096 bytes; a read that returns
                // nothing stops the loop with bytes still counted as remaining.
                if (t > 0)
                {
                    // The buffer is no larger than needed for small images, so t = 24 gives a
                    // 24-byte buffer.
                    byte[] buffer = new byte[(int)Math.Min(t, 4096L)];
                    long remaining = t;

                    while (remaining > 0)
                    {
                        int count = this.managerList.ExtractIcon.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));
                        if (count <= 0)
                        {
                            break;
                        }

                        if (this.firstTimer > 0)
                        {
                            this.filterCache.Write(buffer, 0, count);
                        }

                        remaining -= count;
                    }
                }
                else
                {
                    // Without a known length, one byte is read to prime the scan below.
                    b = this.managerList.ExtractIcon.ReadByte();

                    if (this.firstTimer > 0)
                    {
                        this.filterCache.WriteByte((byte)b);
                    }
                }

                // Previous byte, used to require a suitable byte before the terminator.
                int a = 0;

                // Scans forward for the terminator: byte 69 then 73, with the following byte
                // passing ProcessConverter.ExtractIcon and the byte before the 69 passing it or
                // being 62 or 126. While copying, every byte read is copied, terminator included;
                // the loop also ends at end of stream.
                while (b != -1)
                {
                    if (b == 69)
                    {
                        // a is not updated before this read, so it still holds the byte before the
                        // 69.
                        b = this.managerList.ExtractIcon.ReadByte();

                        if (this.firstTimer > 0)
                        {
                            this.filterCache.WriteByte((byte)b);
                        }

                        if (b == 73)
                        {
                            // Peek leaves the following byte in the stream for the next operator.
                            if (ProcessConverter.ExtractIcon(this.managerList.ExtractIcon.Peek()))
                            {
                                if (ProcessConverter.ExtractIcon(a) || a == 62 || a == 126)
                                {
                                    if (this.firstTimer > 0)
                                    {
                                        // Byte 10 is written after the terminator in place of the
                                        // peeked byte, which stays in the stream.
                                        this.filterCache.WriteByte((byte)10);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // When the byte after 69 is not 73, it becomes the previous byte and scanning
                    // goes on from the next byte.
                    a = b;
                    b = this.managerList.ExtractIcon.ReadByte();

                    if (this.firstTimer > 0)
                    {
                        this.filterCache.WriteByte((byte)b);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                this.HandleSetStrokeColor(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // Numeric components are handled as for the plain color operator; a name operand,
                // if present, is recorded as a pattern and kept on the state.
                this.HandleSetStrokeColor(currentGState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternElt = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;
                    if (patternElt != null)
                    {
                        this.parentLock[name] = patternElt;
                    }

                    // Kept for the pattern branch of SaveGraphicsState.
                    currentGState.StrokePatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                this.HandleSetFillColor(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same steps as the stroke pattern branch, for the fill side.
                this.HandleSetFillColor(currentGState, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName name = objectOperands[0] as PdfCosName;
                    PdfCosDictionary patternElt = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.Pattern, name) as PdfCosDictionary;
                    if (patternElt != null)
                    {
                        this.parentLock[name] = patternElt;
                    }

                    currentGState.FillPatternColorID = name.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                this.HandleSetRgbStroke(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                this.HandleSetRgbFill(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                this.HandleSetCmykStroke(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                this.HandleSetCmykFill(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                this.HandleSetGrayStroke(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                this.HandleSetGrayFill(currentGState, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Copying continues if already active; otherwise only a matching section can start
                // it.
                bool sentinel = (this.firstTimer > 0);

                PdfCosDictionary props = null;
                // Operand 0 is the tag and operand 1 the property-list name; an inline dictionary
                // fails the name cast and leaves props null, so it cannot start copying.
                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName props_name = objectOperands[1] as PdfCosName;
                if (props_name != null)
                {
                    props = PdfContentStreamContainer.BuildReference(this.context as PdfCosDictionary, PdfNames.Properties, props_name) as PdfCosDictionary;
                }

                // Start condition: a fixed tag name plus a property value equal to colorToken; a
                // missing key reads as an empty string.
                if (tag.Value == AssemblyDesigner.ViewDomain(456564) && props != null)
                {
                    if (props.ListMemory(AssemblyDesigner.ViewDomain(23799), "") == this.colorToken)
                    {
                        sentinel = true;

                        // Only the outermost match writes the prelude; a matching section nested
                        // inside an active copy only deepens the count.
                        if (this.firstTimer == 0)
                        {
                            // The prelude begins with the same fixed string that ends each echoed
                            // operator.
                            MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24582));

                            // The stack is emptied into gs bottom-first, since Insert at 0
                            // reverses pop order, so gs[0] is the oldest saved state and the last
                            // entry is the current one.
                            int stackCount = this.graphicsState.Count;

                            List<PdfGraphicsState> gs = new List<PdfGraphicsState>();
                            while (this.graphicsState.Count > 0)
                            {
                                gs.Insert(0, this.graphicsState.Pop());
                            }

                            // Each saved level below the top is written and followed by a fixed
                            // string; with a stack of 3, two levels are written, each with its
                            // string.
                            for (int i = 0; i < stackCount - 1; i++)
                            {
                                // build save graphics state
                                this.SaveGraphicsState(this.filterCache, gs[i]);

                                MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24539));
                            }

                            // Pushes back in the same order, leaving the stack as it was.
                            for (int i = 0; i < gs.Count; i++)
                            {
                                this.graphicsState.Push(gs[i]);
                            }

                            // The top state is written last, with no string after it.
                            this.SaveGraphicsState(this.filterCache, currentGState);

                            // If the section opens inside a text object, the text state is written
                            // again after an opening string, so copied text operators have a font,
                            // rendering mode and text matrix.
                            if (this.colorInstance)
                            {
                                MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24689));
                                if (string.IsNullOrEmpty(currentGState.FontDictionaryID) == false)
                                {
                                    MethodQueue.ViewDomain(this.filterCache, currentGState.FontDictionaryID + AssemblyDesigner.ViewDomain(18305));
                                    MethodQueue.SearchTextFile((Stream)this.filterCache, currentGState.FontSize);
                                    MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24744));
                                }
                                MethodQueue.ExtractIcon(this.filterCache, (long)currentGState.TextRenderingMode);
                                MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24712));
                                MethodQueue.SearchTextFile((Stream)this.filterCache, currentGState.Tm.M11, currentGState.Tm.M12, currentGState.Tm.M21, currentGState.Tm.M22, currentGState.Tm.TX, currentGState.Tm.TY);
                                MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24696));
                            }
                        }
                    }
                }

                // The count rises for a match and for every property-list section while copying,
                // so nested sections balance against their end operators.
                if (sentinel == true)
                {
                    this.firstTimer++;
                }

                // Checked after the increment, so the starting section's own properties are
                // recorded.
                if (this.firstTimer > 0)
                {
                    if (props != null)
                    {
                        this.propStoreCollection[props_name] = props;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Plain marked-content sections only count while copying.
                if (this.firstTimer > 0)
                {
                    this.firstTimer++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // At depth 1 this end operator closes the copied section: a closing string for an
                // open text object, a fixed string, then one string per stack level below the top.
                // Example: a stack of depth 3 gives two, matching the prelude if the depth is the
                // same as when copying began.
                if (this.firstTimer == 1)
                {
                    // end
                    if (this.colorInstance)
                    {
                        MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24751));
                    }

                    MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(611022));

                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        MethodQueue.ViewDomain(this.filterCache, AssemblyDesigner.ViewDomain(24321));
                    }
                }

                // Dropping to zero here stops copying before the echo below, so this operator is
                // not echoed.
                if (this.firstTimer > 0)
                {
                    this.firstTimer--;
                }
            }

            // Echoes the operator while copying; inline images were already copied byte for byte.
            if (this.firstTimer > 0)
            {
                if (op != PdfContentStreamOperatorType.BeginImage)
                {
                    // For the pattern color operators the numbers are written before the name
                    // operand, for the others object operands come first; each object is followed
                    // by byte 32.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
                    {                        
                        // Index 0 is read as the count of numbers that follow from index 1; a
                        // count of zero writes none.
                        if (doubleOperands[0] > 0)
                        {
                            MethodQueue.SearchTextFile((Stream)this.filterCache, doubleOperands, 1, (int)doubleOperands[0]);
                        }

                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].DisposeForm(this.valuesLength, 0);
                            this.filterCache.WriteByte((byte)32);
                        } // end for (int i = 0; i < objectOperands.Count; i++)                    
                    }
                    else
                    {
                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].DisposeForm(this.valuesLength, 0);
                            this.filterCache.WriteByte((byte)32);
                        }

                        if (doubleOperands[0] > 0)
                        {
                            MethodQueue.SearchTextFile((Stream)this.filterCache, doubleOperands, 1, (int)doubleOperands[0]);
                        }
                    }

                    // The operator name is followed by the same fixed string used as the prelude's
                    // first write.
                    string value = PdfContentStreamOperator.DisconnectToolbar(op);
                    MethodQueue.ViewDomain(this.filterCache, value + AssemblyDesigner.ViewDomain(24582));
                }
            }
        }

        /// <summary>
        /// Writes one graphics state to the stream: CTM, line cap, join, width, miter limit, stroke
        /// and fill color spaces with their colors, dash, then text state. Called for every stack
        /// level when copying starts.
        /// </summary>
        private void SaveGraphicsState(Stream valuesEnabled, PdfGraphicsState optionsCollection)
        {
            // build CTM matrix
            RegistryHelper.SortBuilder(valuesEnabled, optionsCollection.CTM.M11, optionsCollection.CTM.M12, optionsCollection.CTM.M21, optionsCollection.CTM.M22, optionsCollection.CTM.TX, optionsCollection.CTM.TY);
            RegistryHelper.DetachDomain(valuesEnabled, (int)optionsCollection.LineCap);
            RegistryHelper.ExitLine(valuesEnabled, (int)optionsCollection.LineJoin);
            RegistryHelper.ListCondition(valuesEnabled, optionsCollection.LineWidth);
            RegistryHelper.ProcessPane(valuesEnabled, optionsCollection.MiterLimit);

            // -- build stroking color
            RegistryHelper.ListDevice(valuesEnabled, optionsCollection.StrokeColorSpaceID);

            // A fixed color space name or a Pattern-type space takes the pattern path, which also
            // writes the pattern name; other spaces write only the components.
            if (optionsCollection.StrokeColorSpaceID == AssemblyDesigner.ViewDomain(14973) || (optionsCollection.StrokeColorSpace != null && optionsCollection.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                RegistryHelper.ExitProject(valuesEnabled, optionsCollection.StrokeColorSpace, optionsCollection.StrokePatternColorID, optionsCollection.StrokeColor, 0, optionsCollection.StrokeColor.Length);
            }
            else
            {
                RegistryHelper.JoinToolbox(valuesEnabled, optionsCollection.StrokeColorSpace, optionsCollection.StrokeColor, 0, optionsCollection.StrokeColor.Length);
            }
            // -- build stroking color ends

            // -- build filling color 
            RegistryHelper.ShowDomain(valuesEnabled, optionsCollection.FillColorSpaceID);

            // Same choice for the fill side.
            if (optionsCollection.FillColorSpaceID == AssemblyDesigner.ViewDomain(14973) || (optionsCollection.FillColorSpace != null && optionsCollection.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                RegistryHelper.TestProcess(valuesEnabled, optionsCollection.FillColorSpace, optionsCollection.FillPatternColorID, optionsCollection.FillColor, 0, optionsCollection.FillColor.Length);
            }
            else
            {
                RegistryHelper.PrintNode(valuesEnabled, optionsCollection.FillColorSpace, optionsCollection.FillColor, 0, optionsCollection.FillColor.Length);
            }
            // -- build filling color end

            RegistryHelper.ExtractPath(valuesEnabled, optionsCollection.DashPattern, optionsCollection.DashPhase);
            // Text state is wrapped in the same opening and closing strings used for a text object
            // at copy start and end, and the font is written only when one was set.
            MethodQueue.ViewDomain(valuesEnabled, AssemblyDesigner.ViewDomain(24689));
            if (string.IsNullOrEmpty(optionsCollection.FontDictionaryID) == false)
            {
                MethodQueue.ViewDomain(valuesEnabled, optionsCollection.FontDictionaryID + AssemblyDesigner.ViewDomain(18305));
                MethodQueue.SearchTextFile(valuesEnabled, optionsCollection.FontSize);
                MethodQueue.ViewDomain(valuesEnabled, AssemblyDesigner.ViewDomain(24744));
            }

            // Rendering mode and text matrix are always written, even without a font.
            MethodQueue.ExtractIcon(valuesEnabled, (long)optionsCollection.TextRenderingMode);

            MethodQueue.ViewDomain(valuesEnabled, AssemblyDesigner.ViewDomain(24712));
            MethodQueue.SearchTextFile(valuesEnabled, optionsCollection.Tm.M11, optionsCollection.Tm.M12, optionsCollection.Tm.M21, optionsCollection.Tm.M22, optionsCollection.Tm.TX, optionsCollection.Tm.TY);
            MethodQueue.ViewDomain(valuesEnabled, AssemblyDesigner.ViewDomain(24696));
            MethodQueue.ViewDomain(valuesEnabled, AssemblyDesigner.ViewDomain(24751));
        }
        
    } // public class
}
