/*
 * Reads a PDF content stream token by token, groups the tokens into operators with their operands,
 * and passes each operator to an overridable callback. It also offers helpers that apply common
 * operators to a graphics state. ParseContent fills a shared work buffer from a RegistryConverter.
 * It collects numbers in a counted double array and other objects in a list until an operator
 * token arrives, then calls HandleOperator and empties both. HandleInlineImage reads through the
 * tokenizer of the parse in progress, so it only works while ParseContent is running, for example
 * from inside HandleOperator.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Content
{
    /// <summary>
    /// Base content-stream walker that does nothing with operators itself; all behaviour comes from
    /// overrides of HandleOperator and HandleEndParsing, which can use IsValidOperator and the
    /// HandleX helpers.
    /// </summary>
    public class PdfContentParser
    {
        /// <summary>
        /// Container supplied at construction; the shown code only stores it, while the
        /// colour-space and inline-image helpers take their container as an argument instead.
        /// </summary>
        protected PdfContentStreamContainer contentStreamContainer;
        /// <summary>
        /// Graphics state stack. Both constructors leave exactly one state on it, and
        /// ResetGraphicsState restores that single-entry shape; pushing and popping is left to
        /// derived classes.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;

        /// <summary>
        /// Tokenizer for the stream being parsed. ParseContent creates a new one per call and sets
        /// it back to null when its loop ends, and HandleInlineImage reads through it.
        /// </summary>
        internal RegistryConverter tokenizer;
        /// <summary>
        /// Set by Stop and read at the top of every parse iteration; volatile so a write from
        /// another thread is seen by the loop. ParseContent never clears it, so once set, later
        /// calls on the same instance leave the loop at once.
        /// </summary>
        private volatile bool stopFlag;
        /// <summary>
        /// Caller value exposed through Context; the parser itself never reads it.
        /// </summary>
        protected object context;

        /// <summary>
        /// Stream positions bracketing the latest operator. The start is where the previous
        /// operator ended, so the range also covers this operator's operands; both restart at 0
        /// with each ParseContent call.
        /// </summary>
        protected long operatorStartIndex;
        protected long operatorEndIndex;

        /// <summary>
        /// Non-numeric operands of the pending operator, in stream order, cleared after each
        /// operator. Numbers go to doubleOperands instead, so the relative order of numbers and
        /// objects is not kept.
        /// </summary>
        private List<PdfCosObject> operandsList = new List<PdfCosObject>();
        /// <summary>
        /// Counted array of numeric operands: element 0 holds the count and elements 1..count hold
        /// the values, so 257 slots fit at most 256 numbers. For "1 0 0 1 50 700 cm" it holds {6,
        /// 1, 0, 0, 1, 50, 700}. The count is stored as a double and cast to int when used as an
        /// index.
        /// </summary>
        private double[] doubleOperands = new double[257];
        /// <summary>
        /// Scratch buffer each token is read into; the next token overwrites it, so any bytes kept
        /// beyond one token must be copied out.
        /// </summary>
        protected byte[] workBuffer;

        #region Constructors

        /// <summary>
        /// Starts with a single fresh graphics state. A null workBuffer is replaced by a new
        /// 1,048,576-byte buffer; passing one in lets callers share a buffer between parsers.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
        {
            this.graphicsState = new Stack<PdfGraphicsState>();
            this.graphicsState.Push(new PdfGraphicsState());
            this.doubleOperands[0] = 0;
            this.stopFlag = false;
            if (workBuffer == null)
                workBuffer = new byte[1048576];

            this.workBuffer = workBuffer;
            this.contentStreamContainer = contentStreamContainer;
        }

        /// <summary>
        /// Same as the other constructor, except that the bottom state is a new PdfGraphicsState
        /// filled through UpdateFromGraphicsState from initialGraphicsState, so the instance passed
        /// in is not itself the one on the stack.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
        {
            this.graphicsState = new Stack<PdfGraphicsState>();
            var gs = new PdfGraphicsState();
            gs.UpdateFromGraphicsState(initialGraphicsState);
            this.graphicsState.Push(gs);
            this.doubleOperands[0] = 0;
            if (workBuffer == null)
                workBuffer = new byte[1048576];

            this.workBuffer = workBuffer;
            this.contentStreamContainer = contentStreamContainer;
        }

        #endregion

        #region Public Instance Members

        /// <summary>
        /// Object carried along with the parser for use by overrides; the base class stores and
        /// returns it without looking at it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Context
        {
            get
            {
                return this.context;
            }
            set
            {
                this.context = value;
            }
        }

        /// <summary>
        /// Parses one content stream to its end, reading tokens until the tokenizer reports a
        /// filterAvailable or logID token or Stop is called. When clearOperandsList is false,
        /// operands left from an earlier call are kept and join the first operator of this stream,
        /// so one operator can span consecutive streams. ancestors is passed unchanged to
        /// HandleOperator. HandleEndParsing runs only when notifyEndParsing is true and the parse
        /// was not stopped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
        {
            PluginStack tokenType;
            int length = 0;
            bool stop = false;
            PdfCosObject operand;

            this.operatorStartIndex = this.operatorEndIndex = 0;

            if (clearOperandsList)
            {
                this.operandsList.Clear();
                this.doubleOperands[0] = 0;
            }

            operand = null;

            // A fresh tokenizer is created for each call; HandleInlineImage, when called from
            // HandleOperator, reads the image data through this same instance.
            this.tokenizer = new RegistryConverter(stream);

            while (stop == false)
            {
                // Checked before each token, so Stop takes effect between tokens, not in the
                // middle of an operator handler.
                if (this.stopFlag) break;

                // Reads the next token's bytes into workBuffer and returns their count; the kind
                // of token comes back in tokenType.
                length = this.tokenizer.EditAspect.UpdateOptions(this.workBuffer, out tokenType);

                // A negative length means no token could be read. The message gets up to 32 bytes
                // of nearby text starting 16 bytes before the current position, clamped at 0: at
                // position 10 the snippet starts at byte 0, and at position 100 it spans bytes 84
                // to 115. Reading the snippet moves the stream, which is of no consequence because
                // the method throws right after.
                if (length < 0)
                {
                    long snippetStart = stream.Position - 16;
                    if (snippetStart < 0)
                        snippetStart = 0;

                    byte[] snippet = new byte[32];
                    stream.Position = snippetStart;
                    int snippetLength = stream.Read(snippet, 0, snippet.Length);
                    string snippetText = Encoding.UTF8.GetString(snippet, 0, snippetLength);
                    throw new PdfInvalidPageContentException(SelectionResolver.NavigateProcess(623471) + snippetText);
                }

                switch (tokenType)
                {
                    // Both of these token kinds end the loop; filterAvailable falls through to
                    // share the stop assignment.
                    case PluginStack.filterAvailable:

                    case PluginStack.logID:

                        stop = true;
                        break;

                    // This token kind and lineHandle are handed to the tokenizer's BuildPage and
                    // SplitBookmark respectively, and the object each returns becomes one object
                    // operand.
                    case PluginStack.currentCancel:

                        operand = this.tokenizer.BuildPage(this.workBuffer, 0, 0);
                        this.operandsList.Add(operand);
                        break;

                    case PluginStack.lineHandle:

                        operand = this.tokenizer.SplitBookmark(this.workBuffer, 0, 0);
                        this.operandsList.Add(operand);
                        break;

                    // The token bytes are turned into text by ImageInfo.ReduceOutline.FreeAddin,
                    // prefixed with a fixed string, and resolved through PdfNames.GetMatchingName
                    // into a name operand.
                    case PluginStack.nodeDisposed:

                        operand = PdfNames.GetMatchingName(SelectionResolver.NavigateProcess(131) + ImageInfo.ReduceOutline.FreeAddin(this.workBuffer, 0, length));
                        this.operandsList.Add(operand);
                        break;

                    // Both of these token kinds are numbers, parsed from the buffer by
                    // ConditionTable.SplitBookmark and stored after the current count. The guard
                    // rejects a number once 256 are pending, before the increment would move past
                    // the last slot; with a count of 256 the next number throws.
                    case PluginStack.nodeInitialized:

                    case PluginStack.nextData:

                        if (this.doubleOperands[0] >= this.doubleOperands.Length - 1)
                        {
                            throw new PdfInvalidPageContentException("Too many numeric operands in page content.");
                        }

                        this.doubleOperands[0]++;
                        this.doubleOperands[(int)(this.doubleOperands)[0]] = ConditionTable.SplitBookmark(this.workBuffer, 0, length);
                        break;

                    // The bytes are copied out because workBuffer is reused by the next token; the
                    // string keeps only these raw bytes as its BinaryValue.
                    case PluginStack.firstGenerator:

                        var hexString = new byte[length];
                        Array.Copy(this.workBuffer, hexString, length);
                        operand = new PdfCosString();
                        (operand as PdfCosString).BinaryValue = hexString;
                        this.operandsList.Add(operand);
                        break;

                    // An operator token: all operands gathered since the previous operator belong
                    // to it. The positions are updated first, so HandleOperator can read this
                    // operator's range from operatorStartIndex and operatorEndIndex.
                    case PluginStack.childNames:

                        this.operatorStartIndex = this.operatorEndIndex;
                        this.operatorEndIndex = stream.Position;

                        // FindContext maps the operator bytes in the buffer to a
                        // PdfContentStreamOperatorType.
                        PdfContentStreamOperatorType op = PdfContentStreamOperator.FindContext(this.workBuffer, length);

                        // The handler receives the live fields, not copies; they are emptied right
                        // after it returns, so an override must copy any operand it wants to keep.
                        this.HandleOperator(op, this.doubleOperands, this.operandsList, ancestors);

                        // Clearing after every operator keeps operands from leaking into the next
                        // one; setting the count to 0 marks the numeric array empty without
                        // zeroing its old values.
                        this.operandsList.Clear();
                        this.doubleOperands[0] = 0;

                        break;
                }
            }

            // A stopped parse gets no end notification even when notifyEndParsing is true.
            if (notifyEndParsing && !this.stopFlag)
            {
                this.HandleEndParsing();
            }

            // From here until the next ParseContent call, HandleInlineImage has no tokenizer to
            // read from.
            this.tokenizer = null;
        }

        /// <summary>
        /// Called once per operator with the numeric operands in counted form (count at index 0)
        /// and the object operands in stream order. The base version ignores them, and derived
        /// classes decide what each operator does, for instance by checking IsValidOperator and
        /// calling a matching HandleX helper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
        }

        /// <summary>
        /// Called after a complete parse when ParseContent was asked to notify; empty in this
        /// class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleEndParsing()
        {
        }

        /// <summary>
        /// Asks ParseContent to stop before reading its next token. It can be called from a handler
        /// or from another thread, and the flag then stays set for the life of the instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Stop()
        {
            this.stopFlag = true;
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Replaces the whole stack with the given state and drops any saved states. Unlike the
        /// second constructor, the instance passed in is pushed itself, so changes made through the
        /// stack alter that object.
        /// </summary>
        internal void ResetGraphicsState(PdfGraphicsState gs)
        {
            this.graphicsState.Clear();
            this.graphicsState.Push(gs);
        }

        #endregion

        #region Protected Instance Members

        /// <summary>
        /// Checks only the shape of the pending operands: an exact count of numbers and, where one
        /// is required, a single object of a given type. For SetTextMatrix, six numbers and no
        /// objects pass, while seven numbers or an extra name fail. Operator types not listed here
        /// always return true, so a true result does not mean the operator is known.
        /// </summary>
        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            bool result = true;

            switch (op)
            {
                // Each text-state operator here takes one number and no objects; SetTextMatrix
                // below needs the six matrix entries.
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;

                // Line style operators take a single number each.
                case PdfContentStreamOperatorType.SetLineWidth:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;

                // A point is two numbers: MoveTo and LineTo take one point (2), CCurveTo three
                // points (6), and VCurveTo and YCurveTo two points (4).
                case PdfContentStreamOperatorType.MoveTo:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;

                // Colour operators take one number per component of their device space: 4 for
                // CMYK, 3 for RGB and 1 for gray. Flatness is also a single number.
                case PdfContentStreamOperatorType.SetCmykStroke:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    result = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;

                // Operators that only name a resource need exactly one PdfCosName and no numbers.
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;

                // Both text positioning forms take an x and a y offset.
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    result = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                // Font selection takes the font resource name as its object and the size as its
                // one number.
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;

                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                // ShowText and ShowText3 take one string and ShowText2 one array; ShowText4 takes
                // two numbers along with its string, all of which must be pending together.
                case PdfContentStreamOperatorType.ShowText:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosArray;
                    break;
                case PdfContentStreamOperatorType.ShowText3:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
            }

            return result;
        }

        #endregion

        #region Protected Type Specific Handling

        // These methods directly handle content stream actions.
        // They are protected so that derived classes can use them.

        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            // Builds a matrix from elements 1 to 6, skipping the count, and combines it into the
            // current transformation matrix in place through PdfMatrix.Multiply. Six numbers must
            // be pending, as IsValidOperator checks; otherwise values left from an earlier
            // operator are read.
            var m = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            gs.CTM.Multiply(m);
        }

        /// <summary>
        /// Sets the stroke colour space from a name operand. The ID is first set to the raw name.
        /// If the name is found under ColorSpace in container, a colour space object is built from
        /// the entry and, for device types, the ID is replaced and the colour reset to a starting
        /// value. Names not found there are compared with the fixed strings used in the device and
        /// pattern cases, and an unmatched name leaves only the ID changed.
        /// </summary>
        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            gs.StrokeColorSpaceID = colorSpaceID.Value;

            // CheckFunction looks the name up under the ColorSpace key of container; a null result
            // sends control to the fixed-name branch below.
            PdfCosObject colorSpace = PdfContentStreamContainer.CheckFunction(container, PdfNames.ColorSpace, colorSpaceID);
            if (colorSpace != null)
            {
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                // When CreateFromCosColorSpace returns null, the colour space is left null and the
                // ID stays the resource name.
                if (gs.StrokeColorSpace != null)
                {
                    // Records on the colour space object the resource name it was found under.
                    gs.StrokeColorSpace.ConnectDeployment = colorSpaceID.Value;

                    // Device cases swap the resource name for a fixed ID string and set a starting
                    // colour: all zeros for RGB and gray, and 0,0,0,1 for CMYK, which is black in
                    // each of these spaces. Calibrated, Lab, Separation and DeviceN spaces keep
                    // the current colour array.
                    switch (gs.StrokeColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15597);
                            gs.StrokeColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15618);
                            gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15574);
                            gs.StrokeColor = new double[1];
                            break;
                        case PdfColorSpaceType.CalGray:
                            break;
                        case PdfColorSpaceType.CalRgb:
                            break;
                        case PdfColorSpaceType.Lab:
                            break;
                        // The starting colour follows the ICC profile's alternate space: 3, 4 or 1
                        // components with the same starting values as the device spaces. Any other
                        // alternate keeps the current colour.
                        case PdfColorSpaceType.IccBased:
                            PdfIccColorSpace iccProfile = gs.StrokeColorSpace as PdfIccColorSpace;
                            if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.StrokeColor = new double[3];
                            }
                            else if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.StrokeColor = new double[1];
                            }
                            break;
                        // An indexed space is initialised as soon as it is selected, before any
                        // colour index is set.
                        case PdfColorSpaceType.Indexed:
                            (gs.StrokeColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        // The pattern ID is set to the same fixed string the resource-free pattern
                        // branch uses; StrokeColor is left unchanged.
                        case PdfColorSpaceType.Pattern:
                            gs.StrokePatternColorID = SelectionResolver.NavigateProcess(15641);
                            break;
                        case PdfColorSpaceType.Separation:
                            break;
                        case PdfColorSpaceType.DeviceN:
                            break;
                    }
                }
            }
            else
            {
                // Without a resource entry, only the fixed names used above for pattern, RGB, CMYK
                // and gray are recognised. The pattern branch creates a new PdfPatternColorSpace
                // with no base space, while the device branches reuse each space's shared
                // Instance.
                if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15641))
                {
                    gs.StrokePatternColorID = SelectionResolver.NavigateProcess(15641);
                    gs.StrokeColorSpace = new PdfPatternColorSpace(null);
                    gs.StrokeColorSpace.ConnectDeployment = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15597))
                {
                    gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15597);
                    gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
                    gs.StrokeColor = new double[3];
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15618))
                {
                    gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15618);
                    gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
                    gs.StrokeColor = new double[] { 0, 0, 0, 1 };
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15574))
                {
                    gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15574);
                    gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
                    gs.StrokeColor = new double[1];
                }
            }
        }

        /// <summary>
        /// Fill counterpart of HandleSetStrokeColorSpace, with the same lookup order, fallback
        /// names and starting colours, writing the Fill fields instead of the Stroke ones.
        /// </summary>
        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            gs.FillColorSpaceID = colorSpaceID.Value;

            PdfCosObject colorSpace = PdfContentStreamContainer.CheckFunction(container, PdfNames.ColorSpace, colorSpaceID);
            if (colorSpace != null)
            {
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                if (gs.FillColorSpace != null)
                {
                    gs.FillColorSpace.ConnectDeployment = colorSpaceID.Value;

                    // Same per-type starting colours as the stroke version: zeros for RGB and
                    // gray, 0,0,0,1 for CMYK.
                    switch (gs.FillColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15597);
                            gs.FillColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15618);
                            gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15574);
                            gs.FillColor = new double[1];
                            break;
                        case PdfColorSpaceType.CalGray:
                            break;
                        case PdfColorSpaceType.CalRgb:
                            break;
                        case PdfColorSpaceType.Lab:
                            break;
                        case PdfColorSpaceType.IccBased:
                            // The ICC case sizes the fill colour by the profile's alternate space,
                            // as the stroke version does.
                            PdfIccColorSpace iccProfile = gs.FillColorSpace as PdfIccColorSpace;
                            if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.FillColor = new double[3];
                            }
                            else if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccProfile.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.FillColor = new double[1];
                            }
                            break;
                        case PdfColorSpaceType.Indexed:
                            (gs.FillColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        case PdfColorSpaceType.Pattern:
                            gs.FillPatternColorID = SelectionResolver.NavigateProcess(15641);
                            break;
                        case PdfColorSpaceType.Separation:
                            break;
                        case PdfColorSpaceType.DeviceN:
                            break;
                    }
                }
            }
            else
            {
                // Fixed-name fallback for fill, matching the stroke branch name for name.
                if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15641))
                {
                    gs.FillPatternColorID = SelectionResolver.NavigateProcess(15641);
                    gs.FillColorSpace = new PdfPatternColorSpace(null);
                    gs.FillColorSpace.ConnectDeployment = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15597))
                {
                    gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15597);
                    gs.FillColorSpace = PdfRgbColorSpace.Instance;
                    gs.FillColor = new double[3];
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15618))
                {
                    gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15618);
                    gs.FillColorSpace = PdfCmykColorSpace.Instance;
                    gs.FillColor = new double[] { 0, 0, 0, 1 };
                }
                else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15574))
                {
                    gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15574);
                    gs.FillColorSpace = PdfGrayColorSpace.Instance;
                    gs.FillColor = new double[1];
                }
            }
        }

        /// <summary>
        /// Sets the stroke colour from the pending numbers in the current colour space and clears
        /// any pattern ID. The array length comes from the count, so {3, 0.1, 0.2, 0.3} gives
        /// StrokeColor {0.1, 0.2, 0.3}, and no numbers gives an empty array. The colour space is
        /// neither changed nor checked against the count.
        /// </summary>
        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokePatternColorID = "";
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.StrokeColor), 0, gs.StrokeColor.Length);
        }

        /// <summary>
        /// Fill counterpart of HandleSetStrokeColor, with the same count-driven array length.
        /// </summary>
        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            gs.FillPatternColorID = "";
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.FillColor), 0, gs.FillColor.Length);
        }

        /// <summary>
        /// Switches the stroke space to the shared RGB instance and its fixed ID, then copies the
        /// numbers. The length follows the operand count rather than being fixed at 3, so
        /// IsValidOperator's exact count is what keeps it a triple. Unlike HandleSetStrokeColor,
        /// this leaves the pattern ID as it was.
        /// </summary>
        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15597);
            gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.StrokeColor), 0, gs.StrokeColor.Length);
        }

        /// <summary>
        /// RGB fill version of HandleSetRgbStroke; the length again comes from the count.
        /// </summary>
        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15597);
            gs.FillColorSpace = PdfRgbColorSpace.Instance;
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.FillColor), 0, gs.FillColor.Length);
        }

        /// <summary>
        /// CMYK stroke: shared CMYK instance, fixed ID, and as many components as are pending,
        /// normally 4.
        /// </summary>
        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15618);
            gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.StrokeColor), 0, gs.StrokeColor.Length);
        }

        /// <summary>
        /// CMYK fill version of HandleSetCmykStroke.
        /// </summary>
        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15618);
            gs.FillColorSpace = PdfCmykColorSpace.Instance;
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.FillColor), 0, gs.FillColor.Length);
        }

        /// <summary>
        /// Gray stroke: shared gray instance, fixed ID, and a colour array sized by the count,
        /// normally 1.
        /// </summary>
        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = SelectionResolver.NavigateProcess(15574);
            gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.StrokeColor), 0, gs.StrokeColor.Length);
        }

        /// <summary>
        /// Gray fill version of HandleSetGrayStroke.
        /// </summary>
        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = SelectionResolver.NavigateProcess(15574);
            gs.FillColorSpace = PdfGrayColorSpace.Instance;
            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, (gs.FillColor), 0, gs.FillColor.Length);
        }

        /// <summary>
        /// Reads the single number at index 1, since index 0 holds the count.
        /// </summary>
        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            gs.LineWidth = operands[1];
        }

        /// <summary>
        /// The number is truncated to int before the enum cast, so 1.7 selects value 1; an integer
        /// outside the enum's named values is stored as it is.
        /// </summary>
        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            gs.LineCap = (PdfLineCap)((int)operands[1]);
        }

        /// <summary>
        /// Truncated to int before the cast, as in HandleSetLineCap.
        /// </summary>
        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            gs.LineJoin = (PdfLineJoin)((int)operands[1]);
        }

        /// <summary>
        /// The first pending number is taken as the phase and the first object as the dash array.
        /// The phase changes only when at least one number is pending, and the pattern only when an
        /// object is pending, so a missing part keeps its earlier value. Each element is read with
        /// GetElementAsNumber, so [3 2] with phase 0 gives DashPattern {3, 2} and DashPhase 0.
        /// </summary>
        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
        {
            int n;

            n = (int)operands[0];

            if (n > 0)
            {
                gs.DashPhase = operands[1];
            }

            if (objectOperands.Count > 0)
            {
                PdfCosArray array = objectOperands[0] as PdfCosArray;
                double[] dashPattern = new double[array.Length];

                for (int i = 0; i < dashPattern.Length; i++)
                {
                    dashPattern[i] = array.GetElementAsNumber(i);
                }

                gs.DashPattern = dashPattern;
            }
        }

        /// <summary>
        /// Gives Tm and Tlm two separate new default PdfMatrix instances, so later in-place changes
        /// to Tm do not reach Tlm.
        /// </summary>
        protected void HandleBeginText(PdfGraphicsState gs)
        {
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }

        /// <summary>
        /// Tlm gets its own copy of Tm, so later in-place translations of Tm leave the line matrix
        /// as set here.
        /// </summary>
        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        /// <summary>
        /// Translates Tm in place by the offsets in elements 1 and 2, then copies it into Tlm so
        /// both describe the start of the new line.
        /// </summary>
        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        /// <summary>
        /// Moves like HandleMoveTextPosition and stores the negated y offset as the leading: an
        /// offset of (0, -14) sets TextLeading to 14, which HandleMoveStartNextTextLine then uses.
        /// </summary>
        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            this.HandleMoveTextPosition(gs, operands);
            gs.TextLeading = -operands[2];
        }

        /// <summary>
        /// Moves down one line by the stored leading: with TextLeading 14, Tm is translated by (0,
        /// -14) and then copied into Tlm.
        /// </summary>
        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            gs.Tm.Translate(0, -gs.TextLeading);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        /// <summary>
        /// Stores the single pending number.
        /// </summary>
        protected void HandleSetCharacterSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.CharacterSpacing = operands[1];
        }

        protected void HandleSetWordSpacing(PdfGraphicsState gs, double[] operands)
        {
            gs.WordSpacing = operands[1];
        }

        /// <summary>
        /// The operand is a percentage stored as a factor: 100 gives 1.0 and 50 gives 0.5.
        /// </summary>
        protected void HandleSetTextHorizontalScaling(PdfGraphicsState gs, double[] operands)
        {
            gs.HorizontalScaling = (operands[1] / 100d);
        }

        /// <summary>
        /// Stores the leading directly, the value HandleMoveStartNextTextLine moves by.
        /// </summary>
        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            gs.TextLeading = operands[1];
        }

        /// <summary>
        /// Truncated to int before the enum cast, as with the line cap.
        /// </summary>
        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRenderingMode = (PdfTextRenderingMode)((int)operands[1]);
        }

        /// <summary>
        /// Stores the single pending number as the rise.
        /// </summary>
        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRise = operands[1];
        }

        /// <summary>
        /// Reads an inline image that follows its dictionary in the content stream and leaves the
        /// stream after the closing EI marker, or at its end if none is found. It reads through the
        /// current tokenizer, so it only works during ParseContent. Abbreviated dictionary keys are
        /// rewritten to full names. With decodeImageData the data is decoded into a PdfVisualImage;
        /// otherwise it is only skipped over.
        /// </summary>
        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, Imaging.PdfImageDecoderContext imageDecoderContext)
        {
            int n, c, next;
            PdfCosStream imageStream;
            PdfCosName csn;
            PdfCosObject csd;
            long s1, s2;
            PdfVisualImage pvi;

            // A null dictionary is read here from the tokenizer with the same call the parser uses
            // for lineHandle tokens.
            if (imageDictionary == null)
            {
                imageDictionary = this.tokenizer.SplitBookmark(this.workBuffer, 0, 0);
            }

            // Skips the single whitespace byte after the ID marker plus a following LF, so CR LF,
            // LF LF and space LF are each taken as one separator, as is space CR LF. Afterwards n
            // is the last byte consumed, or the peeked byte when nothing was skipped.
            n = this.tokenizer.ResolveServer.Peek();

            if (n == 13 || n == 10 || n == 32)
            {
                this.tokenizer.ResolveServer.ReadByte();
                next = this.tokenizer.ResolveServer.Peek();

                if (next == 10)
                {
                    n = this.tokenizer.ResolveServer.ReadByte();
                }
                else if (n == 32 && next == 13)
                {
                    this.tokenizer.ResolveServer.ReadByte();
                    next = this.tokenizer.ResolveServer.Peek();

                    if (next == 10)
                    {
                        n = this.tokenizer.ResolveServer.ReadByte();
                    }
                }
            }

            // The dictionary becomes a stream object whose entries are rewritten in place below.
            imageStream = imageDictionary.DisableConfig();

            // inline image dictionaries use abbreviated keys
            if (imageStream[PdfNames.CS] != null)
            {
                imageStream[PdfNames.ColorSpace] = imageStream[PdfNames.CS];
                imageStream[PdfNames.CS] = null;
            }
            // Runs after the CS rename, so only the full key is looked at. A name found in
            // container's colour space resources is replaced by the resource object; otherwise the
            // name stays.
            csn = imageStream[PdfNames.ColorSpace] as PdfCosName;
            if (csn != null)
            {
                csd = container.GetColorSpaceResource(csn);
                if (csd != null)
                {
                    imageStream[PdfNames.ColorSpace] = csd;
                }
            }

            // Each abbreviated key is moved to its full name and the short key set to null, so
            // later readers see only the full key.
            if (imageStream[PdfNames.W] != null)
            {
                imageStream[PdfNames.Width] = imageStream[PdfNames.W];
                imageStream[PdfNames.W] = null;
            }
            if (imageStream[PdfNames.H] != null)
            {
                imageStream[PdfNames.Height] = imageStream[PdfNames.H];
                imageStream[PdfNames.H] = null;
            }
            // This key and the one below come from fixed strings and are moved to BitsPerComponent
            // and ImageMask in the same way.
            if (imageStream[SelectionResolver.NavigateProcess(622697)] != null)
            {
                imageStream[PdfNames.BitsPerComponent] = imageStream[SelectionResolver.NavigateProcess(622697)];
                imageStream[SelectionResolver.NavigateProcess(622697)] = null;
            }
            if (imageStream[PdfNames.D] != null)
            {
                imageStream[PdfNames.Decode] = imageStream[PdfNames.D];
                imageStream[PdfNames.D] = null;
            }
            if (imageStream[SelectionResolver.NavigateProcess(623550)] != null)
            {
                imageStream[PdfNames.ImageMask] = imageStream[SelectionResolver.NavigateProcess(623550)];
                imageStream[SelectionResolver.NavigateProcess(623550)] = null;
            }
            if (imageStream[PdfNames.DP] != null)
            {
                imageStream[PdfNames.DecodeParms] = imageStream[PdfNames.DP];
                imageStream[PdfNames.DP] = null;
            }
            if (imageStream[PdfNames.F] != null)
            {
                imageStream[PdfNames.Filter] = imageStream[PdfNames.F];
                imageStream[PdfNames.F] = null;
            }

            c = 0;
            pvi = null;

            if (decodeImageData)
            {
                // The decoder reads straight from the tokenizer's stream, starting right after the
                // separator.
                imageStream.InternalStream = this.tokenizer.ResolveServer;
                imageStream.QuoteFile = true;

                s1 = this.tokenizer.ResolveServer.Position;
                pvi = PdfImageDecoder.Decode(imageStream, true, true, false, imageDecoderContext);
                s2 = this.tokenizer.ResolveServer.Position;

                // If decoding did not advance the stream, the data is skipped by the decoded
                // stream's length so the scan starts after it.
                if (s1 == s2)
                {
                    this.tokenizer.ResolveServer.Position += pvi.ImageStream.Length;
                }

                // Prepares the EI search. If the next byte is 'I', n is set as though 'E' had just
                // been read; if it is 'E', it is consumed. Either way c becomes a space, so the
                // byte-before-'E' check below passes.
                n = this.tokenizer.ResolveServer.Peek();

                if (n == 'I')
                {
                    n = 'E';
                    c = 32;
                }
                else if (n == 'E')
                {
                    c = 32;
                    this.tokenizer.ResolveServer.ReadByte();
                }
            }
            else
            {
                // Without a filter the raw data size can be worked out and skipped: ceil(w/8)
                // bytes per row at 1 bit per component, and w times the component count at 8 bits.
                // For w 10, h 5 and bpc 1 that is 2 bytes per row, so 10 bytes are skipped; w 10
                // at 8 bits with 3 components gives 30 bytes per row. Other depths give 0, so
                // nothing is skipped. With a filter the scan below walks through the data instead.
                if (imageStream[PdfNames.Filter] == null)
                {
                    int w = imageStream.ListActivator(PdfNames.Width, 0);
                    int h = imageStream.ListActivator(PdfNames.Height, 0);
                    int bpc = imageStream.ListActivator(PdfNames.BitsPerComponent, 0);
                    // One component is assumed when there is no ColorSpace entry; cc only affects
                    // the 8-bit case.
                    int cc = 1;
                    int bc = 0;

                    if (imageStream[PdfNames.ColorSpace] != null)
                    {
                        cc = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]).ColorComponentCount;
                    }

                    switch (bpc)
                    {
                        case 1:
                            bc = (w + 7) / 8; // bc = ceil(w/8)
                            break;

                        case 8:
                            bc = w * cc;
                            break;
                    }

                    this.tokenizer.ResolveServer.Position += (h * bc);
                    // n is set to a space so the scan begins with the first byte after the skipped
                    // data.
                    n = 32;
                }
            }

            // Byte-by-byte search for the EI marker. After 'E' the next byte must be 'I'. The byte
            // after 'I' must pass ImageSettings.ResolveServer and be nonzero, and the byte before
            // 'E', kept in c, must pass the same check without being 12, or else be '>' or '~'.
            // The byte after 'I' is only peeked, so a match leaves the stream just after 'I'; a
            // failed candidate continues from the following byte.
            while (n != -1)
            {
                if (n == 'E')
                {
                    n = this.tokenizer.ResolveServer.ReadByte();

                    if (n == 'I')
                    {
                        int nn = this.tokenizer.ResolveServer.Peek();

                        if (ImageSettings.ResolveServer(nn) && nn != 0)
                        {
                            if ((ImageSettings.ResolveServer(c) && c != 12) || (c == '>') || (c == '~'))
                            {
                                break;
                            }
                        }
                    }
                }

                c = n;
                n = this.tokenizer.ResolveServer.ReadByte();
            }

            // Null when decodeImageData is false.
            return pvi;
        }

        #endregion
    }
}
