/*
 * Walks a PDF content stream token by token, collecting numeric operands into a counted array and
 * all other operands into a list. It hands each completed operator and its operands to the virtual
 * HandleOperator, which subclasses override to act on them. ParseContent drives the loop through a
 * ToolboxFactory built on the stream, and that reader exists only during the call.
 * HandleInlineImage reads through the same reader, so it works only from inside HandleOperator
 * while parsing runs. The protected helpers check operand shapes and apply graphics and text state
 * operators to a given PdfGraphicsState. Stop sets a volatile flag that ends the loop before the
 * next token and suppresses HandleEndParsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Win;

namespace MivaFen.Content
{
    /// <summary>
    /// Content parser parses content stream objects and fires operators events.
    /// </summary>
    public class PdfContentParser
    {
        /// <summary>
        /// Stored by both constructors for subclasses; nothing in this class reads it after
        /// construction.
        /// </summary>
        protected PdfContentStreamContainer contentStreamContainer;

        /// <summary>
        /// Each constructor pushes exactly one state, so the stack starts with a current state;
        /// DeployWindow replaces the whole stack with a single given state.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;

        /// <summary>
        /// Token reader over the stream being parsed. It is created at the start of each
        /// ParseContent call and set back to null at the end of the loop, so HandleInlineImage,
        /// which reads image bytes through it, only works while a parse is running.
        /// </summary>
        internal ToolboxFactory containerToken;

        /// <summary>
        /// Volatile so that a Stop call made from another thread is seen by the parse loop, which
        /// checks the flag before reading each token.
        /// </summary>
        private volatile bool stopParsing;

        /// <summary>
        /// Provides a way to send parsing context information to the HandleOperator method
        /// </summary>
        protected object context;

        /// <summary>
        /// Index to content stream where the previous operator completed.
        /// </summary>
        protected long operatorStartIndex;

        /// <summary>
        /// Index to content stream where the current content operator ends.
        /// </summary>
        protected long operatorEndIndex;

        /// <summary>
        /// Non-numeric operands of the operator being collected, in stream order; the same list
        /// instance is passed to HandleOperator and cleared straight after it returns.
        /// </summary>
        private List<PdfCosObject> objectOperands;

        /// <summary>
        /// Numeric operands with a count prefix: element 0 holds how many numbers have been read
        /// and elements 1..256 hold the values, so for the tokens 10 20 followed by an operator the
        /// array starts 2, 10, 20.
        /// </summary>
        private double[] doubleOperands;

        /// <summary>
        /// Scratch buffer that the tokenizer fills with each token's bytes; the next token
        /// overwrites it, which is why string tokens are copied out before they are kept.
        /// </summary>
        protected byte[] workBuffer;

        /// <summary>
        /// Constructs content stream parser.
        /// </summary>
        /// <param name="contentStreamContainer"></param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
        {
            // Seed the stack with one default state so handlers always have a current state to
            // work on.
            this.graphicsState = new Stack<PdfGraphicsState>();
            this.graphicsState.Push(new PdfGraphicsState());

            this.objectOperands = new List<PdfCosObject>();
            // 257 slots: one count slot at index 0 plus room for 256 numeric operands;
            // ParseContent throws once a 257th number would be added.
            this.doubleOperands = new double[257]; //256 + 1 container
            this.doubleOperands[0] = 0.0;

            this.stopParsing = false;

            // Passing null gives this parser its own 1 MiB buffer; passing an array lets the
            // caller supply the buffer instead.
            if (workBuffer == null)
            {
                workBuffer = new byte[1024 * 1024];
            }

            this.workBuffer = workBuffer;
            this.contentStreamContainer = contentStreamContainer;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
        {
            this.graphicsState = new Stack<PdfGraphicsState>();
            // The object pushed is a new state filled from initialGraphicsState through
            // UpdateFromGraphicsState, not initialGraphicsState itself.
            PdfGraphicsState gstate = new PdfGraphicsState();
            gstate.UpdateFromGraphicsState(initialGraphicsState);
            this.graphicsState.Push(gstate);

            this.objectOperands = new List<PdfCosObject>();
            this.doubleOperands = new double[257]; //256 + 1 container
            this.doubleOperands[0] = 0.0;

            if (workBuffer == null)
            {
                workBuffer = new byte[1024 * 1024];
            }

            this.workBuffer = workBuffer;
            this.contentStreamContainer = contentStreamContainer;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public object Context
        {
            // Opaque value for subclasses to read inside HandleOperator; the parser itself never
            // inspects it.
            get { return this.context; }
            set { this.context = value; }
        }

        /// <summary>
        /// Reads content stream contents and fires parser events.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="clearOperandsList"></param>        
        /// <param name="notifyEndParsing"></param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
        {
            // Reads tokens until the tokenizer reports an ending token type or Stop is called,
            // accumulating operands and dispatching them to HandleOperator at each operator token.
            int tokenLength = 0;
            bool end = false;
            // Operator offsets restart at zero for every stream, so the first operator's range
            // begins at the stream start.
            this.operatorStartIndex = this.operatorEndIndex = 0;

            // When clearOperandsList is false, operands left over from the previous call are kept
            // and are delivered together with the first operator of this stream.
            if (clearOperandsList == true)
            {
                this.objectOperands.Clear();
                // Zeroing the count empties the numeric operands; stale values above the count are
                // ignored by every reader that respects it.
                this.doubleOperands[0] = 0.0;
            }

            PdfCosObject operand = null;
            // A fresh reader for each call; it is dropped at the end so it does not outlive this
            // parse.
            this.containerToken = new ToolboxFactory(stream);

            while (end == false)
            {
                // Checked before each token, so Stop takes effect between tokens and any operands
                // already gathered are never delivered.
                if (this.stopParsing == true)
                {
                    break;
                }

                ConfigStream tokenType;

                // ReduceGroup writes the token bytes into workBuffer and returns their length; a
                // negative length means the content could not be tokenized.
                tokenLength = this.containerToken.SelectSolution.ReduceGroup(this.workBuffer, out tokenType);

                if (tokenLength < 0)
                {
                    // Builds a 32-byte excerpt starting 16 bytes before the current position,
                    // clamped at zero, so the exception text shows the bytes around the failure;
                    // at position 10 the excerpt starts at 0.
                    long errorPosition = stream.Position - 16;

                    if (errorPosition < 0)
                    {
                        errorPosition = 0;
                    }

                    byte[] errorContents = new byte[32];

                    stream.Position = errorPosition;

                    // Fewer than 32 bytes may be left near the end of the stream, so only
                    // bytesRead bytes are decoded.
                    int bytesRead = stream.Read(errorContents, 0, errorContents.Length);

                    string err = System.Text.Encoding.UTF8.GetString(errorContents, 0, bytesRead);


                    throw new PdfInvalidPageContentException("Invalid page content: " + err);
                }

                switch (tokenType)
                {
                    // Either of these token types ends the loop; operands still pending are not
                    // passed to any operator.
                    case ConfigStream.nameHandle:
                    case ConfigStream.userDataCollection:

                        end = true;
                        break;

                    case ConfigStream.currentReason:

                        // The object returned by GenerateToolbar is kept as one object operand.
                        operand = this.containerToken.GenerateToolbar(this.workBuffer, 0, 0);
                        this.objectOperands.Add(operand);
                        break;

                    case ConfigStream.sessionPosition:


                        // FindTemplate builds the object operand for this token type;
                        // HandleInlineImage uses the same call to read an image dictionary.
                        operand = this.containerToken.FindTemplate(this.workBuffer, 0, 0);
                        this.objectOperands.Add(operand);
                        break;

                    case ConfigStream.parentId:

                        // The token bytes are turned into text and prefixed with a slash before
                        // GetMatchingName maps them to a name object.
                        operand = PdfNames.GetMatchingName("/" + MemoryEditor.RemoveAssistant.EditDatabase(this.workBuffer, 0, tokenLength));
                        this.objectOperands.Add(operand);
                        break;

                    case ConfigStream.lastFont:
                    case ConfigStream.lastPath:


                        // With 256 numbers already stored the count equals Length - 1, so the next
                        // number throws instead of writing past the array.
                        if (doubleOperands[0] >= doubleOperands.Length - 1)
                        {
                            throw new PdfInvalidPageContentException("Invalid page content: too many operands");
                        }

                        // The count is raised first and the value is stored at that index, so the
                        // first number lands in element 1 and the count stays in element 0.
                        doubleOperands[0]++;
                        // RegistryCollection.FindTemplate converts the token bytes into the stored
                        // double.
                        doubleOperands[(int)doubleOperands[0]] = RegistryCollection.FindTemplate(this.workBuffer, 0, tokenLength);


                        break;


                    case ConfigStream.queryToken:

                        // Copied out of workBuffer because the next token overwrites it; the
                        // string operand keeps its own raw bytes.
                        byte[] rawString = new byte[tokenLength];
                        Array.Copy(this.workBuffer, rawString, tokenLength);
                        operand = new PdfCosString();
                        (operand as PdfCosString).BinaryValue = rawString;

                        this.objectOperands.Add(operand);
                        break;
                    case ConfigStream.versionEnabled:


                        // The previous operator's end becomes this one's start, and the new end is
                        // the stream position after the operator token is read, so the range
                        // covers this operator together with its operands.
                        this.operatorStartIndex = this.operatorEndIndex;
                        this.operatorEndIndex = stream.Position;
                        



                        // Maps the operator token bytes to an operator type.
                        PdfContentStreamOperatorType op = PdfContentStreamOperator.IncreasePage(this.workBuffer, tokenLength);


                        // Handlers receive the live array and list; both are reset right after the
                        // call, so an override must copy any operand it needs to keep.
                        this.HandleOperator(op, this.doubleOperands, this.objectOperands, ancestors);
                        this.objectOperands.Clear();
                        this.doubleOperands[0] = 0.0;
                        break;
                }
            }

            // End notification is skipped when parsing was stopped.
            if (notifyEndParsing == true && this.stopParsing == false)
            {
                this.HandleEndParsing();
            }

            this.containerToken = null;
        }

        /// <summary>
        /// Called once per operator token with the operands read since the previous operator. The
        /// base does nothing; subclasses override it and may use IsValidOperator and the protected
        /// Handle helpers.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {

        }

        /// <summary>
        /// Called after the loop ends on an ending token when the caller asked for notification and
        /// Stop was not called; the base does nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void HandleEndParsing()
        {

        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Stop()
        {
            // Only raises the flag, so a HandleOperator call already running finishes and the loop
            // exits before the next token.
            this.stopParsing = true;
        }

        internal void DeployWindow(PdfGraphicsState state)
        {
            // Drops all saved states, leaving the given state as the only entry.
            this.graphicsState.Clear();
            this.graphicsState.Push(state);
        }

        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Checks operand shape for the listed operators: doubleOperands[0] must equal the
            // expected count of numbers, and objectOperands must hold the expected objects.
            // Rectangle with 4 numbers and no objects passes, and with 3 numbers fails. Operators
            // not listed are reported valid.
            bool isValid = true;

            switch (op)
            {
                case PdfContentStreamOperatorType.ConcatenateMatrix:

                    // Matrix operators take exactly six numbers, one per matrix entry.
                    isValid = ((doubleOperands[0] == 6) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.DisplayXObject:

                    // Operators that select a named resource take no numbers and exactly one name
                    // object.
                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.CCurveTo:

                    isValid = ((doubleOperands[0] == 6) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.LineTo:

                    isValid = ((doubleOperands[0] == 2) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.MoveTextPosition:

                    isValid = ((doubleOperands[0] == 2) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:

                    isValid = ((doubleOperands[0] == 2) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.MoveTo:

                    isValid = ((doubleOperands[0] == 2) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.Rectangle:

                    isValid = ((doubleOperands[0] == 4) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetCharacterSpacing:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetCmykFill:

                    isValid = ((doubleOperands[0] == 4) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetCmykStroke:

                    isValid = ((doubleOperands[0] == 4) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetFillColorSpace:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.SetFlatnessTolerance:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetGrayFill:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetGraphicsState:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.SetGrayStroke:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetLineCap:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetLineJoin:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetLineWidth:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetMiterLimit:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetRgbFill:

                    isValid = ((doubleOperands[0] == 3) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetRgbStroke:

                    isValid = ((doubleOperands[0] == 3) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetShading:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.SetStrokeColorSpace:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.SetTextFontAndSize:

                    // SetTextFontAndSize mixes both kinds: one name object and one number.
                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosName));
                    break;

                case PdfContentStreamOperatorType.SetTextHorizontalScaling:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetTextLeading:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetTextMatrix:

                    isValid = ((doubleOperands[0] == 6) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetTextRendering:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetTextRise:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.SetWordSpacing:

                    isValid = ((doubleOperands[0] == 1) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.ShowText:

                    // The show-text forms take no numbers, except ShowText4, which takes two
                    // numbers ahead of its string; ShowText2 expects an array instead of a string.
                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString));
                    break;

                case PdfContentStreamOperatorType.ShowText2:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosArray));
                    break;

                case PdfContentStreamOperatorType.ShowText3:

                    isValid = ((doubleOperands[0] == 0) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString));
                    break;

                case PdfContentStreamOperatorType.ShowText4:

                    isValid = ((doubleOperands[0] == 2) && (objectOperands.Count == 1) && (objectOperands[0] is PdfCosString));
                    break;

                case PdfContentStreamOperatorType.VCurveTo:

                    // VCurveTo and YCurveTo take four numbers, two fewer than CCurveTo.
                    isValid = ((doubleOperands[0] == 4) && (objectOperands.Count == 0));
                    break;

                case PdfContentStreamOperatorType.YCurveTo:

                    isValid = ((doubleOperands[0] == 4) && (objectOperands.Count == 0));
                    break;
            }

            return isValid;
        }

		#region Graphics State Operators

        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            // Uses the six numeric operands in stream order. Call this only after six numbers are
            // confirmed, because elements past the count may still hold values from earlier
            // operators.
            PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            // Multiplies the new matrix into the state's CTM in place.
            gs.CTM.Multiply(matrix);
        }

        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // The name is recorded first, so it stays the ID whenever none of the branches below
            // replaces it.
            gs.StrokeColorSpaceID = colorSpaceID.Value;

            // Looks colorSpaceID up among the ColorSpace resources of container; null means no
            // such resource, and only the built-in names are then tried.
            PdfCosObject colorSpace = PdfContentStreamContainer.FormatCondition(container, PdfNames.ColorSpace, colorSpaceID);

            if (colorSpace != null)
            {
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

                // If CreateFromCosColorSpace gives null, the ID stays the resource name and the
                // stroke color is left as it was.
                if (gs.StrokeColorSpace != null)
                {
                    gs.StrokeColorSpace.EditDatabase = colorSpaceID.Value;

                    // Device families normalize the ID to the device name and reset the color to
                    // its initial value: zeros for RGB and gray, and 0, 0, 0, 1 (black) for CMYK.
                    switch (gs.StrokeColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.StrokeColorSpaceID = PdfNames.DeviceRGB;
                            gs.StrokeColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.StrokeColorSpaceID = PdfNames.DeviceCMYK;
                            gs.StrokeColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.StrokeColorSpaceID = PdfNames.DeviceGray;
                            gs.StrokeColor = new double[1];
                            break;
                        // Indexed spaces are initialized here, but the current stroke color is
                        // left untouched.
                        case PdfColorSpaceType.Indexed:
                            ((PdfIndexedColorSpace)gs.StrokeColorSpace).Init();
                            break;
                        case PdfColorSpaceType.IccBased:
                            // ICC spaces keep the resource name as the ID and size the color by
                            // the alternate space; any other alternate leaves the color as it was.
                            PdfIccColorSpace iccColorSpace = gs.StrokeColorSpace as PdfIccColorSpace;

                            if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.StrokeColor = new double[3];
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.StrokeColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.StrokeColor = new double[1];
                            }
                            break;
                        // Pattern spaces only set the pattern color ID; the color array is
                        // unchanged.
                        case PdfColorSpaceType.Pattern:
                            gs.StrokePatternColorID = PdfNames.Pattern;
                            break;
                    }
                }
            }
            else
            {
                // Without a resource entry, only Pattern and the three device names are
                // recognized; any other name changes just the ID recorded above.
                if (colorSpaceID.Value == PdfNames.Pattern)
                {
                    gs.StrokePatternColorID = PdfNames.Pattern;
                    gs.StrokeColorSpace = new PdfPatternColorSpace(null);
                    gs.StrokeColorSpace.EditDatabase = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == PdfNames.DeviceRGB)
                {
                    gs.StrokeColorSpaceID = PdfNames.DeviceRGB;
                    gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
                    gs.StrokeColor = new double[3];
                }
                else if (colorSpaceID.Value == PdfNames.DeviceCMYK)
                {
                    gs.StrokeColorSpaceID = PdfNames.DeviceCMYK;
                    gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
                    gs.StrokeColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                }
                else if (colorSpaceID.Value == PdfNames.DeviceGray)
                {
                    gs.StrokeColorSpaceID = PdfNames.DeviceGray;
                    gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
                    gs.StrokeColor = new double[1];
                }
            }
        }

        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // Fill-side twin of HandleSetStrokeColorSpace: the same lookup, normalization and
            // default colors, applied to the fill fields.
            gs.FillColorSpaceID = colorSpaceID.Value;

            PdfCosObject colorSpace = PdfContentStreamContainer.FormatCondition(container, PdfNames.ColorSpace, colorSpaceID);

            if (colorSpace != null)
            {
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);

                if (gs.FillColorSpace != null)
                {
                    gs.FillColorSpace.EditDatabase = colorSpaceID.Value;

                    switch (gs.FillColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.FillColorSpaceID = PdfNames.DeviceRGB;
                            gs.FillColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.FillColorSpaceID = PdfNames.DeviceCMYK;
                            gs.FillColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.FillColorSpaceID = PdfNames.DeviceGray;
                            gs.FillColor = new double[1];
                            break;
                        case PdfColorSpaceType.Indexed:
                            ((PdfIndexedColorSpace)gs.FillColorSpace).Init();
                            break;
                        case PdfColorSpaceType.IccBased:
                            PdfIccColorSpace iccColorSpace = gs.FillColorSpace as PdfIccColorSpace;

                            if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.FillColor = new double[3];
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.FillColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.FillColor = new double[1];
                            }
                            break;
                        case PdfColorSpaceType.Pattern:
                            gs.FillPatternColorID = PdfNames.Pattern;
                            break;
                    }
                }
            }
            else
            {
                if (colorSpaceID.Value == PdfNames.Pattern)
                {
                    gs.FillPatternColorID = PdfNames.Pattern;
                    gs.FillColorSpace = new PdfPatternColorSpace(null);
                    gs.FillColorSpace.EditDatabase = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == PdfNames.DeviceRGB)
                {
                    gs.FillColorSpaceID = PdfNames.DeviceRGB;
                    gs.FillColorSpace = PdfRgbColorSpace.Instance;
                    gs.FillColor = new double[3];
                }
                else if (colorSpaceID.Value == PdfNames.DeviceCMYK)
                {
                    gs.FillColorSpaceID = PdfNames.DeviceCMYK;
                    gs.FillColorSpace = PdfCmykColorSpace.Instance;
                    gs.FillColor = new double[4] { 0.0, 0.0, 0.0, 1.0 };
                }
                else if (colorSpaceID.Value == PdfNames.DeviceGray)
                {
                    gs.FillColorSpaceID = PdfNames.DeviceGray;
                    gs.FillColorSpace = PdfGrayColorSpace.Instance;
                    gs.FillColor = new double[1];
                }
            }
        }

        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            // Resets the pattern color ID, because an explicit color replaces any pattern
            // selection.
            gs.StrokePatternColorID = string.Empty;

            // operands[0] is the count, so the new array has exactly as many entries as numbers
            // were read; count 3 with 0.1 0.2 0.3 gives a three-element color.
            gs.StrokeColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            // Fill-side twin of HandleSetStrokeColor.
            gs.FillPatternColorID = string.Empty;

            gs.FillColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            // Switches the stroke space to device RGB before copying the numbers.
            gs.StrokeColorSpaceID = PdfNames.DeviceRGB;
            gs.StrokeColorSpace = PdfRgbColorSpace.Instance;

            // The size comes from the operand count, not from the space; IsValidOperator is what
            // holds it at three.
            gs.StrokeColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            // Fill-side twin of HandleSetRgbStroke.
            gs.FillColorSpaceID = PdfNames.DeviceRGB;
            gs.FillColorSpace = PdfRgbColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            // Same pattern for device CMYK; IsValidOperator expects four numbers.
            gs.StrokeColorSpaceID = PdfNames.DeviceCMYK;
            gs.StrokeColorSpace = PdfCmykColorSpace.Instance;

            gs.StrokeColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = PdfNames.DeviceCMYK;
            gs.FillColorSpace = PdfCmykColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        /// <summary>
        /// Same pattern for device gray; IsValidOperator expects one number.
        /// </summary>
        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = PdfNames.DeviceGray;
            gs.StrokeColorSpace = PdfGrayColorSpace.Instance;

            gs.StrokeColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = PdfNames.DeviceGray;
            gs.FillColorSpace = PdfGrayColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];

            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            // Reads only the first number; any extra operands are ignored.
            gs.LineWidth = operands[1];
        }

        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            // The number is truncated to an int before the enum cast, so 2.7 becomes 2.
            gs.LineCap = (PdfLineCap)(int)operands[1];
        }

        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            gs.LineJoin = (PdfLineJoin)(int)operands[1];
        }

        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
        {
            // The phase comes from the first number, if there is one. A part that is missing
            // leaves the old value in place.
            if (operands[0] > 0)
            {
                gs.DashPhase = operands[1];
            }

            if (objectOperands.Count > 0)
            {
                // The first object operand is read as an array whose entries become dash lengths
                // through GetElementAsNumber; an empty array gives an empty pattern.
                PdfCosArray pattern = objectOperands[0] as PdfCosArray;
                double[] pat = new double[pattern.Length];

                for (int i = 0; i < pat.Length; i++)
                {
                    pat[i] = pattern.GetElementAsNumber(i);
                }

                gs.DashPattern = pat;
            }
        }

		#endregion

		#region Text Operators

        protected void HandleBeginText(PdfGraphicsState gs)
        {
            // Gives Tm and Tlm fresh, separate PdfMatrix instances, so later changes to one do not
            // affect the other.
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }

        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
            // Tlm gets a copy of the new Tm, so later moves of Tm do not also change Tlm.
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            // Translates Tm by the two operands, then stores a copy in Tlm so both mark the start
            // of the new line.
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            // The move happens first; the leading is the negated vertical offset, so moving by 0
            // -14 sets TextLeading to 14.
            HandleMoveTextPosition(gs, operands);
            gs.TextLeading = -operands[2];
        }

        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            // Moves down by the current leading: with TextLeading 14 the matrix is translated by
            // 0, -14.
            gs.Tm.Translate(0, -gs.TextLeading);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleSetCharacterSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.CharacterSpacing = operands[1];
        }

        protected void HandleSetWordSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.WordSpacing = operands[1];
        }

        protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
        {
            // The operand is a percentage stored as a factor: 50 becomes 0.5 and 100 becomes 1.
            gs.HorizontalScaling = operands[1] / 100.0;
        }

        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            gs.TextLeading = operands[1];
        }

        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            // Truncated to an int before the enum cast, as for line cap.
            gs.TextRenderingMode = (PdfTextRenderingMode)(int)operands[1];
        }

        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRise = operands[1];
        }
        #endregion

		#region Inline Image operator

        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
        {
            // Reads an inline image: skips the separator after the dictionary, rewrites
            // abbreviated keys, optionally decodes the data, then scans to the closing EI so
            // parsing can resume after it. Returns the image, or null when decodeImageData is
            // false. With no dictionary given, it is read here with the same FindTemplate call
            // ParseContent uses.
            if (imageDictionary == null)
            {
                imageDictionary = this.containerToken.FindTemplate(this.workBuffer, 0, 0);
            }

            // A single CR, LF or space after the dictionary is consumed. A CR LF pair, or a space
            // followed by CR LF, is consumed as a whole, so the data starts at the next byte.
            int image = this.containerToken.OrderDockingPane.Peek();

            if (image == '\r' || image == '\n' || image == ' ')
            {
                this.containerToken.OrderDockingPane.ReadByte();

                int nextCh = this.containerToken.OrderDockingPane.Peek();

                if (image == '\r' && nextCh == '\n')
                {
                    image = this.containerToken.OrderDockingPane.ReadByte();
                }
                else if (image == ' ' && nextCh == '\r')
                {
                    this.containerToken.OrderDockingPane.ReadByte();

                    nextCh = this.containerToken.OrderDockingPane.Peek();

                    if (nextCh == '\n')
                    {
                        image = this.containerToken.OrderDockingPane.ReadByte();
                    }
                }
            }


            //Create Working Dictionary
            PdfCosStream workingDictionary = imageDictionary.CloneAction();

            //Now Handle CS
            if (workingDictionary[PdfNames.CS] != null)
            {
                // Each abbreviated key is copied to its full name and the short key is set to
                // null, so only the full names remain in the working dictionary.
                workingDictionary[PdfNames.ColorSpace] = workingDictionary[PdfNames.CS];
                workingDictionary[PdfNames.CS] = null;
            }

            PdfCosName csID;
            // A named color space is replaced by the resource object when container defines it; an
            // unknown name is kept as is.
            if ((csID = workingDictionary[PdfNames.ColorSpace] as PdfCosName) != null)
            {
                PdfCosObject colorSpace = container.GetColorSpaceResource(csID);
                if (colorSpace != null)
                {
                    workingDictionary[PdfNames.ColorSpace] = colorSpace;
                }
            }

            //Handle W
            if (workingDictionary[PdfNames.W] != null)
            {
                workingDictionary[PdfNames.Width] = workingDictionary[PdfNames.W];
                workingDictionary[PdfNames.W] = null;
            }

            //Handle H
            if (workingDictionary[PdfNames.H] != null)
            {
                workingDictionary[PdfNames.Height] = workingDictionary[PdfNames.H];
                workingDictionary[PdfNames.H] = null;
            }


            //Handle BPC
            if (workingDictionary[PdfNames.BPC] != null)
            {
                workingDictionary[PdfNames.BitsPerComponent] = workingDictionary[PdfNames.BPC];
                workingDictionary[PdfNames.BPC] = null;
            }

            //Handle D
            if (workingDictionary[PdfNames.D] != null)
            {
                workingDictionary[PdfNames.Decode] = workingDictionary[PdfNames.D];
                workingDictionary[PdfNames.D] = null;
            }

            //Handle IM
            if (workingDictionary[PdfNames.IM] != null)
            {
                workingDictionary[PdfNames.ImageMask] = workingDictionary[PdfNames.IM];
                workingDictionary[PdfNames.IM] = null;
            }

            //Handle DP
            if (workingDictionary[PdfNames.DP] != null)
            {
                workingDictionary[PdfNames.DecodeParms] = workingDictionary[PdfNames.DP];
                workingDictionary[PdfNames.DP] = null;
            }

            //Handle F

            if (workingDictionary[PdfNames.F] != null)
            {
                // Filter is rewritten last; below, its presence decides whether undecoded data can
                // be skipped by size.
                workingDictionary[PdfNames.Filter] = workingDictionary[PdfNames.F];
                workingDictionary[PdfNames.F] = null;
            }

            // previous holds the byte before a candidate E during the EI scan; image holds the
            // current byte, or a value set up to steer the scan's first pass.
            int previous = 0;
            PdfVisualImage xImage = null;

            if (decodeImageData == true)
            {
                // The decoder reads straight from the content stream, starting at the first data
                // byte.
                workingDictionary.InternalStream = this.containerToken.OrderDockingPane;

                workingDictionary.ReduceToolbar = true;

                long startPosition = this.containerToken.OrderDockingPane.Position;
                xImage = PdfImageDecoder.Decode(workingDictionary, true, true, false, imageDecoderContext);

                long positionAfter = this.containerToken.OrderDockingPane.Position;

                // If decoding did not move the stream, the decoded ImageStream length is skipped
                // by hand, so the EI scan starts after the data.
                if (startPosition == positionAfter)
                {
                    this.containerToken.OrderDockingPane.Position = this.containerToken.OrderDockingPane.Position + xImage.ImageStream.Length;
                }

                image = this.containerToken.OrderDockingPane.Peek();

                if (image == 'I')
                {
                    image = 'E';
                    previous = ' ';
                }
                else if (image == 'E')
                {
                    // The peeked E is consumed while image keeps the value E, so the next loop
                    // pass reads the byte after it, expecting I.
                    previous = ' ';
                    int rawValue = this.containerToken.OrderDockingPane.ReadByte();
                }
            }
            else
            {
                // Without decoding, only unfiltered data has a size that can be computed; filtered
                // data is left for the byte scan to step over.
                if (workingDictionary[PdfNames.Filter] == null)
                {
                    //calculate size


                    int width = workingDictionary.SplitCommand(PdfNames.Width, 0);
                    int height = workingDictionary.SplitCommand(PdfNames.Height, 0);
                    int bpc = workingDictionary.SplitCommand(PdfNames.BitsPerComponent, 0);

                    // Defaults to one component when the dictionary has no ColorSpace; otherwise
                    // the count comes from the space built from that entry, possibly already
                    // resolved above.
                    int nComponents = 1;

                    if (workingDictionary[PdfNames.ColorSpace] != null)
                    {
                        nComponents = PdfColorSpace.CreateFromCosColorSpace(workingDictionary[PdfNames.ColorSpace]).ColorComponentCount;
                    }

                    int sizePerRow = 0;

                    // Only depths 1 and 8 are sized. A 1-bit row rounds up to whole bytes, so
                    // width 10 gives 2 bytes. An 8-bit row takes width times components, so width
                    // 4 with three components gives 12. Any other depth leaves the size at 0, and
                    // nothing is skipped.
                    switch (bpc)
                    {
                        case 1:
                            sizePerRow = (width + 7) / 8;
                            break;
                        case 8:
                            sizePerRow = width * nComponents;
                            break;
                    }

                    //move stream by size
                    this.containerToken.OrderDockingPane.Position += height * sizePerRow;

                    // Setting image to a space makes the scan begin by reading fresh bytes rather
                    // than matching a leftover E.
                    image = ' ';
                }
            }

            while (image != -1)
            {
                if (image == 'E')
                {
                    image = this.containerToken.OrderDockingPane.ReadByte();

                    if (image == 'I')
                    {
                        int suffix = this.containerToken.OrderDockingPane.Peek();

                        if (PaneAttribute.OrderDockingPane(suffix) == true && suffix != 0)
                        {
                            if ((PaneAttribute.OrderDockingPane(previous) && previous != 0x0C) || previous == '>' || previous == '~')
                            {
                                break;
                            }
                        }
                    }
                }

                // On a failed match the scan continues; the byte after a lone E becomes previous,
                // so an E that follows is tested against it.
                previous = image;
                image = this.containerToken.OrderDockingPane.ReadByte();
            }

            // The stream is left just past EI, so ParseContent's next token read continues from
            // there.
            return xImage;
        }

        #endregion

    }
}
