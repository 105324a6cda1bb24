/*
 * Parses a PDF page content stream token by token and passes each operator, with the operands
 * collected since the previous operator, to overridable hooks, plus helpers that apply common
 * operators to a PdfGraphicsState. ParseContent reads tokens through a NetworkScope built over the
 * stream into the shared workBuffer. It stores numbers in numericOperands, with the count in slot
 * 0, and other objects in cosOperands, then calls HandleOperator and clears both. Subclasses
 * override HandleOperator and HandleEndParsing, may check operand shapes with IsValidOperator, and
 * call the Handle* helpers to update state. HandleInlineImage reads through rootLock, which is
 * only set while ParseContent runs.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using System.Text;
using MivaFen.Uwp;

namespace MivaFen.Content
{
    /// <summary>
    /// Does nothing with operators by itself: HandleOperator and HandleEndParsing are empty, so a
    /// subclass supplies all behaviour and decides which graphics state the helpers update.
    /// </summary>
    public class PdfContentParser
    {
        #region Protected Fields

        /// <summary>
        /// Set by both constructors and kept for subclasses; none of the methods here read it.
        /// </summary>
        protected PdfContentStreamContainer contentStreamContainer;
        /// <summary>
        /// The constructors and ClosePartition leave exactly one state on this stack, and nothing
        /// here pushes or pops, so saving and restoring states is left to subclasses.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;
        /// <summary>
        /// Set at the start of ParseContent and reset to null when it returns normally, so
        /// HandleInlineImage can only be used while a parse is running.
        /// </summary>
        internal NetworkScope rootLock;
        /// <summary>
        /// Volatile so that a Stop call from another thread is seen by the parse loop, which checks
        /// it once per token. ParseContent never resets it, so once stopped, later ParseContent
        /// calls on the same instance exit before reading any token.
        /// </summary>
        private volatile bool stopRequested = false;
        /// <summary>
        /// Holds an object of the caller's choosing for the Context property; nothing here reads
        /// it.
        /// </summary>
        protected object context;
        /// <summary>
        /// Stream positions bounding the current operator. Start is the end of the previous
        /// operator, or 0 for the first one. End is the position just after the operator token, so
        /// the range also covers that operator's operands.
        /// </summary>
        protected long operatorStartIndex = 0L;
        protected long operatorEndIndex = 0L;
        /// <summary>
        /// Non-numeric operands collected since the last operator, in stream order.
        /// </summary>
        private List<PdfCosObject> cosOperands;
        /// <summary>
        /// The count is stored in slot 0 as a double and the values in slots 1 to count. With 257
        /// slots, at most 256 numbers fit per operator.
        /// </summary>
        private double[] numericOperands;
        /// <summary>
        /// Overwritten with each token's bytes, so anything kept past the next token must be copied
        /// out, as the string case in ParseContent does.
        /// </summary>
        protected byte[] workBuffer;

        #endregion

        //================================

        #region Public Methods and Constructors

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
        {
            // Starts with a single default graphics state on the stack.
            graphicsState = new Stack<PdfGraphicsState>();
            graphicsState.Push(new PdfGraphicsState());
            cosOperands = new List<PdfCosObject>();
            // One slot for the count plus 256 values; slot 0 starts at zero operands.
            numericOperands = new double[257];
            numericOperands[0] = 0;
            stopRequested = false;

            // A caller may pass a buffer to share; otherwise each instance allocates its own
            // 1048576-byte buffer.
            if (workBuffer == null)
            {
                workBuffer = new byte[1048576];
            }

            this.workBuffer = workBuffer;

            this.contentStreamContainer = contentStreamContainer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
        {
            graphicsState = new Stack<PdfGraphicsState>();
            // Pushes a new state filled from initialGraphicsState rather than the caller's object
            // itself.
            var gs = new PdfGraphicsState();
            gs.UpdateFromGraphicsState(initialGraphicsState);
            graphicsState.Push(gs);
            cosOperands = new List<PdfCosObject>();
            numericOperands = new double[257];
            numericOperands[0] = 0;
            if (workBuffer == null)
            {
                workBuffer = new byte[1048576];
            }

            this.workBuffer = workBuffer;

            this.contentStreamContainer = contentStreamContainer;
        }
        /// <summary>
        /// Stores and returns the caller's object unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Context
        {
            get { return context; }
            set { context = value; }
        }

        /// <summary>
        /// Runs until rootLock reports one of the two end token types, a stop is seen, or an
        /// invalid token throws PdfInvalidPageContentException. ancestors is passed untouched to
        /// every HandleOperator call. When clearOperandsList is false, operands left from an
        /// earlier call stay in the lists and are delivered with this stream's first operator.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseContent(MivaFen.Core.PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
        {
            PaneScope tokenType;
            int resultLength = 0;
            bool done = false;
            // Both indices restart at 0 for every stream, so the first operator's range begins at
            // the stream's start.
            operatorStartIndex = operatorEndIndex = 0;

            if (clearOperandsList)
            {
                cosOperands.Clear();
                numericOperands[0] = 0;
            }

            PdfCosObject operand = null;
            // A fresh NetworkScope is created for each call; HandleInlineImage reads the same
            // object while an operator handler runs.
            rootLock = new NetworkScope(stream);
            while (!done)
            {
                // Checked before each token, so Stop takes effect only after the current handler
                // returns, and a stopped parse skips HandleEndParsing.
                if (stopRequested)
                {
                    break;
                }
                // Fills workBuffer with the next token's bytes, returns their length and sets
                // tokenType; a negative length means the token could not be read.
                resultLength = rootLock.HideRegistry.RemoveProject(workBuffer, out tokenType);

                if (resultLength < 0)
                {
                    // For the error text, steps back up to 16 bytes and reads up to 32 from there,
                    // so the message shows the bytes around the failure. Near the start the window
                    // is clamped: at position 10 it reads from 0.
                    long pos = stream.Position - 16;
                    if (pos < 0)
                    {
                        pos = 0;
                    }

                    byte[] exceptionbuffer = new byte[32];
                    stream.Position = pos;
                    var count = stream.Read(exceptionbuffer, 0, exceptionbuffer.Length);
                    string exceptionString = Encoding.UTF8.GetString(exceptionbuffer, 0, count);
                    throw new PdfInvalidPageContentException("Invalid token in page content stream.\r\n" + exceptionString);
                }

                switch (tokenType)
                {
                    // Either of these token types ends the loop; a token type not listed in this
                    // switch is read and ignored.
                    case PaneScope.addressInitialized:
                    case PaneScope.wrapperToken:
                        done = true;
                        break;
                    case PaneScope.versionID:
                    case PaneScope.lastData:
                        // Rejects a 257th number: with 256 stored, 256 + 1 >= 257 throws, so slot
                        // 256 is the last one filled.
                        if ((int)numericOperands[0] + 1 >= numericOperands.Length)
                        {
                            throw new PdfInvalidPageContentException("Too many numeric operands in page content stream.");
                        }
                        numericOperands[0] = numericOperands[0] + 1;
                        // The count in slot 0 is incremented first and then used as the index, so
                        // the first number lands in slot 1.
                        numericOperands[(int)numericOperands[0]] = WindowTree.RegisterView(this.workBuffer, 0, resultLength);
                        break;
                    case PaneScope.activeNode:
                        // These two token kinds are built by RegisterView and ExtractResource on
                        // rootLock rather than from the buffered bytes, so resultLength is not
                        // used.
                        operand = rootLock.RegisterView(this.workBuffer, 0, 0);
                        cosOperands.Add(operand);
                        break;
                    case PaneScope.timerToken:
                        operand = rootLock.ExtractResource(this.workBuffer, 0, 0);
                        cosOperands.Add(operand);
                        break;
                    case PaneScope.nodeCollection:
                        // A leading slash is added to the text decoded from the buffer, and
                        // PdfNames.GetMatchingName supplies the operand object for that name.
                        operand = PdfNames.GetMatchingName("/" + StreamTree.CloneProcess.RebuildAssembly(workBuffer, 0, resultLength));
                        cosOperands.Add(operand);
                        break;
                    case PaneScope.idCount:
                        operand = new PdfCosString();
                        // Copies exactly resultLength bytes out of workBuffer because the next
                        // token overwrites it; an empty string gives a zero-length array.
                        byte[] bytes = new byte[resultLength];
                        Array.Copy(workBuffer, bytes, resultLength);
                        (operand as PdfCosString).BinaryValue = bytes;
                        cosOperands.Add(operand);
                        break;
                    case PaneScope.childUri:
                        // The new range starts where the previous operator ended and ends at the
                        // stream position after this operator token.
                        operatorStartIndex = operatorEndIndex;
                        operatorEndIndex = stream.Position;
                        PdfContentStreamOperatorType op = PdfContentStreamOperator.BuildToolbar(this.workBuffer, resultLength);
                        // The handler receives the live lists, which are cleared as soon as it
                        // returns, so a subclass that keeps operands must copy them during the
                        // call.
                        HandleOperator(op, numericOperands, cosOperands, ancestors);
                        // clear operands for next operator
                        cosOperands.Clear();
                        // Resetting slot 0 is enough: values in higher slots stay in place and are
                        // overwritten from slot 1 by later numbers.
                        numericOperands[0] = 0;
                        break;
                }
            }

            // The end hook runs only when requested and when the loop ended without Stop; an
            // exception skips it too.
            if (notifyEndParsing && !stopRequested)
            {
                HandleEndParsing();
            }

            rootLock = null;
        }

        /// <summary>
        /// Operand counts and types are not checked before this call. An override that reads fixed
        /// slots can call IsValidOperator first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
        }

        /// <summary>
        /// Called once after a parse that was not stopped, and only when ParseContent's
        /// notifyEndParsing is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleEndParsing()
        {

        }

        /// <summary>
        /// Only sets the flag. The loop notices it before its next token, and a Stop issued before
        /// ParseContent starts makes that call read nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Stop()
        {
            stopRequested = true;
        }
        #endregion
        //--------------------------------

        #region Internal Methods

        // this method must be called before initial parsing content
        internal void ClosePartition(PdfGraphicsState gs)
        {
            // Clearing first makes gs the only entry. gs is pushed as is, so changes made to the
            // stack's state are made to the caller's object.
            graphicsState.Clear();
            graphicsState.Push(gs);
        }

        #endregion

        //================================

        #region Protected Methods
        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Operators not listed below pass with any operands. Each listed case demands an exact
            // numeric count in slot 0 and an exact count and type of object operands. For example,
            // "10 20 100 50 re" passes as Rectangle with count 4 and no objects, while "10 20 100
            // re" fails.
            bool result = true;

            switch (op)
            {
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.Rectangle:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                    // Operators that refer to a named resource need no numbers and exactly one
                    // PdfCosName.
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.LineTo:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTextPosition:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.MoveTo:
                    result = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykStroke:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGrayFill:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetGraphicsState:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetGrayStroke:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineCap:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineJoin:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetLineWidth:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetMiterLimit:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                    result = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbStroke:
                    result = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetShading:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    result = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // Needs one number and one name; the order in which they appeared in the
                    // stream is not checked, since the two kinds are kept in separate lists.
                    result = doubleOperands[0] == 1 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextMatrix:
                    result = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRendering:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetTextRise:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetWordSpacing:
                    result = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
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
                    // Unlike the other text-showing cases, this one needs two numbers before its
                    // string.
                    result = doubleOperands[0] == 2 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.VCurveTo:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.YCurveTo:
                    result = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
            }

            return result;
        }

        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            // Reads slots 1 to 6, since slot 0 is the count, so exactly six numbers must be
            // present, as IsValidOperator checks for ConcatenateMatrix.
            var translationMatrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
            gs.CTM.Multiply(translationMatrix);
        }

        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // The requested name is recorded first. It stays when the name is neither a resource
            // nor one of the device names below, and in that case the color space object is left
            // unchanged.
            gs.StrokeColorSpaceID = colorSpaceID.Value;
            // UncheckOptions looks colorSpaceID up with the container dictionary and
            // PdfNames.ColorSpace; a null result sends the name to the device-space branch below.
            var colourSpace = PdfContentStreamContainer.UncheckOptions(container, PdfNames.ColorSpace, colorSpaceID);
            if (colourSpace != null)
            {
                // If CreateFromCosColorSpace returns null, StrokeColorSpace becomes null and the
                // ID keeps the resource name.
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colourSpace);
                if (gs.StrokeColorSpace != null)
                {
                    gs.StrokeColorSpace.ShowPlugin = colorSpaceID.Value;
                    switch (gs.StrokeColorSpace.Type)
                    {
                        // Resources that resolve to a device space are recorded under the device
                        // name, and the color is reset to its initial value: zeros for RGB and
                        // gray, and 0 0 0 1 (black) for CMYK.
                        case PdfColorSpaceType.Rgb:
                            gs.StrokeColorSpaceID = "/DeviceRGB";
                            gs.StrokeColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.StrokeColorSpaceID = "/DeviceCMYK";
                            gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.StrokeColorSpaceID = "/DeviceGray";
                            gs.StrokeColor = new double[1];
                            break;
                        case PdfColorSpaceType.CalGray:
                            break;
                        case PdfColorSpaceType.CalRgb:
                            break;
                        case PdfColorSpaceType.Lab:
                            break;
                        case PdfColorSpaceType.Indexed:
                            (gs.StrokeColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        case PdfColorSpaceType.Separation:
                            break;
                        case PdfColorSpaceType.DeviceN:
                            break;
                        // ICC spaces keep the resource name as ID and size the color array from
                        // the alternate space; any other alternate leaves the previous color array
                        // in place.
                        case PdfColorSpaceType.IccBased:
                            var iccColorSpace = gs.StrokeColorSpace as PdfIccColorSpace;
                            if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.StrokeColor = new double[3];
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.StrokeColor = new double[1];
                            }

                            break;
                        // Only the pattern ID is set; StrokeColor keeps its previous value.
                        case PdfColorSpaceType.Pattern:
                            gs.StrokePatternColorID = "/Pattern";
                            break;
                    }
                }
            }
            else
            {
                // handle device colour spaces
                if (colorSpaceID.Value == "/Pattern")
                {
                    // A bare /Pattern with no matching resource gets a pattern color space built
                    // from null.
                    gs.StrokePatternColorID = "/Pattern";
                    gs.StrokeColorSpace = new PdfPatternColorSpace(null);
                    gs.StrokeColorSpace.ShowPlugin = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == "/DeviceRGB")
                {
                    // Device names reset the color in the same way as the resource case above.
                    gs.StrokeColorSpaceID = "/DeviceRGB";
                    gs.StrokeColorSpace = PdfRgbColorSpace.Instance;
                    gs.StrokeColor = new double[3];
                }
                else if (colorSpaceID.Value == "/DeviceCMYK")
                {
                    gs.StrokeColorSpaceID = "/DeviceCMYK";
                    gs.StrokeColorSpace = PdfCmykColorSpace.Instance;
                    gs.StrokeColor = new double[4] { 0, 0, 0, 1 };
                }
                else if (colorSpaceID.Value == "/DeviceGray")
                {
                    gs.StrokeColorSpaceID = "/DeviceGray";
                    gs.StrokeColorSpace = PdfGrayColorSpace.Instance;
                    gs.StrokeColor = new double[1];
                }
            }
        }

        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            // Same steps as HandleSetStrokeColorSpace, applied to the fill members; the two
            // methods mirror each other line for line.
            gs.FillColorSpaceID = colorSpaceID.Value;
            var colourSpace = PdfContentStreamContainer.UncheckOptions(container, PdfNames.ColorSpace, colorSpaceID);
            if (colourSpace != null)
            {
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colourSpace);
                if (gs.FillColorSpace != null)
                {
                    gs.FillColorSpace.ShowPlugin = colorSpaceID.Value;
                    switch (gs.FillColorSpace.Type)
                    {
                        case PdfColorSpaceType.Rgb:
                            gs.FillColorSpaceID = "/DeviceRGB";
                            gs.FillColor = new double[3];
                            break;
                        case PdfColorSpaceType.Cmyk:
                            gs.FillColorSpaceID = "/DeviceCMYK";
                            gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            break;
                        case PdfColorSpaceType.Gray:
                            gs.FillColorSpaceID = "/DeviceGray";
                            gs.FillColor = new double[1];
                            break;
                        case PdfColorSpaceType.CalGray:
                        case PdfColorSpaceType.CalRgb:
                        case PdfColorSpaceType.Lab:
                            break;
                        case PdfColorSpaceType.Indexed:
                            (gs.FillColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        case PdfColorSpaceType.Separation:
                            break;
                        case PdfColorSpaceType.DeviceN:
                            break;
                        case PdfColorSpaceType.IccBased:
                            var iccColorSpace = gs.FillColorSpace as PdfIccColorSpace;
                            if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb)
                            {
                                gs.FillColor = new double[3];
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Cmyk)
                            {
                                gs.FillColor = new double[4] { 0, 0, 0, 1 };
                            }
                            else if (iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Gray)
                            {
                                gs.FillColor = new double[1];
                            }

                            break;
                        case PdfColorSpaceType.Pattern:
                            gs.FillPatternColorID = "/Pattern";
                            break;
                    }
                }
            }
            else
            {
                // handle device colour spaces
                if (colorSpaceID.Value == "/Pattern")
                {
                    gs.FillPatternColorID = "/Pattern";
                    gs.FillColorSpace = new PdfPatternColorSpace(null);
                    gs.FillColorSpace.ShowPlugin = colorSpaceID.Value;
                }
                else if (colorSpaceID.Value == "/DeviceRGB")
                {
                    gs.FillColorSpaceID = "/DeviceRGB";
                    gs.FillColorSpace = PdfRgbColorSpace.Instance;
                    gs.FillColor = new double[3];
                }
                else if (colorSpaceID.Value == "/DeviceCMYK")
                {
                    gs.FillColorSpaceID = "/DeviceCMYK";
                    gs.FillColorSpace = PdfCmykColorSpace.Instance;
                    gs.FillColor = new double[4] { 0, 0, 0, 1 };
                }
                else if (colorSpaceID.Value == "/DeviceGray")
                {
                    gs.FillColorSpaceID = "/DeviceGray";
                    gs.FillColorSpace = PdfGrayColorSpace.Instance;
                    gs.FillColor = new double[1];
                }
            }
        }

        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            // An empty pattern ID marks that a plain color, not a pattern, is now selected.
            gs.StrokePatternColorID = "";

            // The length comes from the count in slot 0. For example, operands {3, 0.2, 0.4, 0.6}
            // give StrokeColor {0.2, 0.4, 0.6}, and zero numbers give an empty array.
            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            gs.FillPatternColorID = "";

            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            // Unlike HandleSetStrokeColor, this also switches the stroke space to DeviceRGB. The
            // color length still follows the operand count, so three entries depend on the caller
            // having checked for three numbers.
            gs.StrokeColorSpaceID = "/DeviceRGB";
            gs.StrokeColorSpace = PdfRgbColorSpace.Instance;

            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceRGB";
            gs.FillColorSpace = PdfRgbColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = "/DeviceCMYK";
            gs.StrokeColorSpace = PdfCmykColorSpace.Instance;

            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceCMYK";
            gs.FillColorSpace = PdfCmykColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = "/DeviceGray";
            gs.StrokeColorSpace = PdfGrayColorSpace.Instance;

            gs.StrokeColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.StrokeColor, 0, gs.StrokeColor.Length);
        }

        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceGray";
            gs.FillColorSpace = PdfGrayColorSpace.Instance;

            gs.FillColor = new double[(int)operands[0]];
            Array.Copy(operands, 1, gs.FillColor, 0, gs.FillColor.Length);
        }

        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            // Reads slot 1 without looking at the count, so the caller must confirm that one
            // number is present.
            gs.LineWidth = operands[1];
        }

        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            // The value is truncated to int before the cast, so 1.7 becomes 1; values outside the
            // enum are stored as they are.
            gs.LineCap = (PdfLineCap)((int)operands[1]);
        }

        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            gs.LineJoin = (PdfLineJoin)((int)operands[1]);
        }

        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<PdfCosObject> objectOperands)
        {
            // The phase is taken only when at least one number was given, and the dash array only
            // when an object operand exists; a missing part leaves the previous value. The first
            // object operand must be a PdfCosArray.
            if (operands[0] > 0) gs.DashPhase = operands[1];
            if (objectOperands.Count > 0)
            {
                PdfCosArray dashArray = objectOperands[0] as PdfCosArray;
                double[] pattern = new double[dashArray.Length];
                for (int i = 0; i < pattern.Length; i++)
                {
                    pattern[i] = dashArray.GetElementAsNumber(i);
                }
                gs.DashPattern = pattern;
            }
        }

        protected void HandleBeginText(PdfGraphicsState gs)
        {
            // Both text matrices are replaced with new default-constructed matrices at the start
            // of every text object.
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }

        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3], operands[4], operands[5], operands[6]);
            // Tlm gets a separate PdfMatrix instance built from Tm instead of sharing Tm's
            // reference.
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            // Translates Tm in place by the numbers in slots 1 and 2, then builds Tlm afresh from
            // the result.
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            HandleMoveTextPosition(gs, operands);
            // Leading is the negated vertical offset, so "0 -14 TD" moves down 14 and sets the
            // leading to 14.
            gs.TextLeading = -operands[2];
        }

        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            // Moves by (0, -leading), so a leading of 14 moves the line by (0, -14); a positive
            // leading steps downward.
            gs.Tm.Translate(0, -(gs.TextLeading));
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
            // Converts the percentage operand to a fraction: 100 gives 1.0 and 50 gives 0.5.
            gs.HorizontalScaling = operands[1] / 100;
        }

        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            gs.TextLeading = operands[1];
        }

        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            // Truncated to int and cast with no range check.
            gs.TextRenderingMode = (PdfTextRenderingMode)((int)operands[1]);
        }

        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRise = operands[1];
        }

        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
        {
            // With no dictionary given, reads one through rootLock.ExtractResource, the same call
            // ParseContent uses for one of its operand token kinds.
            if (imageDictionary == null)
            {
                imageDictionary = rootLock.ExtractResource(this.workBuffer, 0, 0);
            }
            // skip whitespace
            int current = rootLock.CloseConnection.Peek();

            // Consumes one whitespace byte after the image-data marker. A CR or space followed by
            // LF also consumes the LF, and space, CR, LF consumes all three. For any other byte
            // nothing is consumed and current holds the peeked value.
            if (current == 0x0D || current == 0x0A || current == 0x20)
            {
                rootLock.CloseConnection.ReadByte();
                int next = rootLock.CloseConnection.Peek();
                if (next == 0x0A && current != 0x0A)
                {
                    current = rootLock.CloseConnection.ReadByte();
                }
                else if (current == 0x20 && next == 0x0D)
                {
                    var dummy = rootLock.CloseConnection.ReadByte();
                    next = rootLock.CloseConnection.Peek();
                    if (next == 0x0A)
                    {
                        current = rootLock.CloseConnection.ReadByte();
                    }
                }
            }
            // Each short key present (CS, W, H, BPC, D, IM, DP, F) is copied to its full name and
            // the short key set to null on the dictionary from GenerateClient. The decoder and the
            // raw-size code below then find the values under full names.
            var imageDictionaryCopy = imageDictionary.GenerateClient();
            if (imageDictionaryCopy[PdfNames.CS] != null)
            {
                imageDictionaryCopy[PdfNames.ColorSpace] = imageDictionaryCopy[PdfNames.CS];
                imageDictionaryCopy[PdfNames.CS] = null;
            }
            // A named color space is replaced by the container's resource of that name when
            // GetColorSpaceResource returns one; otherwise the name is left in place.
            var colourSpace = imageDictionaryCopy[PdfNames.ColorSpace] as PdfCosName;
            if (colourSpace != null)
            {
                var colourSpaceCos = container.GetColorSpaceResource(colourSpace);
                if (colourSpaceCos != null)
                {
                    imageDictionaryCopy[PdfNames.ColorSpace] = colourSpaceCos;
                }
            }

            if (imageDictionaryCopy[PdfNames.W] != null)
            {
                imageDictionaryCopy[PdfNames.Width] = imageDictionaryCopy[PdfNames.W];
                imageDictionaryCopy[PdfNames.W] = null;
            }

            if (imageDictionaryCopy[PdfNames.H] != null)
            {
                imageDictionaryCopy[PdfNames.Height] = imageDictionaryCopy[PdfNames.H];
                imageDictionaryCopy[PdfNames.H] = null;
            }

            if (imageDictionaryCopy["/BPC"] != null)
            {
                imageDictionaryCopy[PdfNames.BitsPerComponent] = imageDictionaryCopy["/BPC"];
                imageDictionaryCopy["/BPC"] = null;
            }

            if (imageDictionaryCopy[PdfNames.D] != null)
            {
                imageDictionaryCopy[PdfNames.Decode] = imageDictionaryCopy[PdfNames.D];
                imageDictionaryCopy[PdfNames.D] = null;
            }

            if (imageDictionaryCopy["/IM"] != null)
            {
                imageDictionaryCopy[PdfNames.ImageMask] = imageDictionaryCopy["/IM"];
                imageDictionaryCopy["/IM"] = null;
            }

            if (imageDictionaryCopy[PdfNames.DP] != null)
            {
                imageDictionaryCopy[PdfNames.DecodeParms] = imageDictionaryCopy[PdfNames.DP];
                imageDictionaryCopy[PdfNames.DP] = null;
            }

            if (imageDictionaryCopy[PdfNames.F] != null)
            {
                imageDictionaryCopy[PdfNames.Filter] = imageDictionaryCopy[PdfNames.F];
                imageDictionaryCopy[PdfNames.F] = null;
            }

            // Holds the byte before current during the EI scan; 0 means no byte has been seen yet.
            int previous = 0;
            PdfVisualImage image = null;
            if (decodeImageData)
            {
                // The decoder reads from rootLock.CloseConnection itself, so comparing the
                // position before and after decoding shows whether it consumed the image data.
                imageDictionaryCopy.InternalStream = rootLock.CloseConnection;
                imageDictionaryCopy.DetachDeployment = true;
                long posBeforeDecoding = rootLock.CloseConnection.Position;
                image = PdfImageDecoder.Decode(imageDictionaryCopy, true, true, false, imageDecoderContext);
                long posAfterDecoding = rootLock.CloseConnection.Position;
                // When the position did not move, it is advanced by the length of
                // image.ImageStream instead, which needs a non-null image.
                if (posBeforeDecoding == posAfterDecoding)
                {
                    // stream filter wasn't decoded
                    rootLock.CloseConnection.Position += image.ImageStream.Length;
                }
                current = rootLock.CloseConnection.Peek();
                // A next byte of 'I' (0x49) means the 'E' was already consumed. Setting current to
                // 'E' and previous to a space lets the scan read the 'I' and test the marker on
                // its first pass.
                if (current == 0x49)
                {
                    current = 0x45;
                    previous = 0x20;
                }
                else if (current == 0x45)
                {
                    // Here the 'E' is consumed, so current, still 0x45, matches the scan's 'E'
                    // test and its next read fetches the 'I'. previous is again a space for the
                    // preceding-byte test.
                    previous = 0x20;
                    int dummy = rootLock.CloseConnection.ReadByte();
                }
            }
            else
            {
                // skip raw image stream data
                if (imageDictionaryCopy[PdfNames.Filter] == null)
                {
                    // no filters defined and image data wasn't decoded (raw data)
                    int width = imageDictionaryCopy.HideIcon(PdfNames.Width, 0);
                    int height = imageDictionaryCopy.HideIcon(PdfNames.Height, 0);
                    int bitsPerComponent = imageDictionaryCopy.HideIcon(PdfNames.BitsPerComponent, 0);
                    // One component is assumed when no color space is given.
                    int componentCount = 1;
                    if (imageDictionaryCopy[PdfNames.ColorSpace] != null)
                    {
                        componentCount = PdfColorSpace.CreateFromCosColorSpace(imageDictionaryCopy[PdfNames.ColorSpace]).ColorComponentCount;
                    }
                    // Only 1 and 8 bits per component are sized. Any other depth, such as 4 or 16,
                    // leaves bytesPerRow at 0, so nothing is skipped and the scan walks the data
                    // byte by byte.
                    int bytesPerRow = 0;
                    switch (bitsPerComponent)
                    {
                        case 1:
                            // Packs pixels eight to a byte, rounding up: width 10 gives (10 + 7) /
                            // 8 = 2 bytes per row. The component count is not applied in this
                            // case.
                            bytesPerRow = (width + 7) / 8;
                            break;
                        case 8:
                            // For example, width 10 in a three-component space gives 30 bytes per
                            // row, and with height 5 the skip below is 150 bytes.
                            bytesPerRow = width * componentCount;
                            break;
                    }

                    rootLock.CloseConnection.Position += height * bytesPerRow;
                    // A space in current becomes previous when the scan reads the first byte after
                    // the skipped data.
                    current = 0x20;
                }
            }

            // Scans for an EI that has a TeltanexQueue.ToggleView byte after it. The byte before E
            // must pass ToggleView and not be 0x0C, or be '>' or '~'. Binary data that happens to
            // contain "EI" is skipped this way. A result of -1 means end of stream.
            while (current != -1)
            {
                // bad practice, but needed to detect end of inline image block
                if (current == 0x45)
                {
                    // Consumes the byte after 'E'; if it is not 'I', that byte becomes previous
                    // and the scan reads on.
                    current = rootLock.CloseConnection.ReadByte();
                    if (current == 0x49)
                    {
                        int next = rootLock.CloseConnection.Peek();
                        // The byte after 'I' is only peeked, so on break the stream sits just past
                        // "EI" and ParseContent's next token starts with that byte.
                        if (TeltanexQueue.ToggleView(next) && next != 0)
                        {
                            if ((TeltanexQueue.ToggleView(previous) && previous != 0x0C) || previous == 0x3E || previous == 0x7E)
                            {
                                break;
                            }
                        }
                    }
                }
                previous = current;
                current = rootLock.CloseConnection.ReadByte();
            }

            // Null unless decodeImageData was true; in both paths the stream has been moved past
            // the EI marker or to its end.
            return image;
        }
        #endregion
    }
}
