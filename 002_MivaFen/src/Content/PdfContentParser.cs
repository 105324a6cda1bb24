/*
 * Reads a content stream token by token and turns it into a sequence of operator callbacks.
 * Numbers are gathered into a counted array and every other operand into a list, and both are
 * handed to the overridable HandleOperator when an operator keyword arrives, then cleared.
 * Subclasses do the real work in their overrides, using the protected helpers to check operand
 * counts, find named resources by climbing Parent links, and update a PdfGraphicsState for color,
 * line and text operators. HandleInlineImage reads raw bytes from the same token reader, so it
 * only works while ParseContent is running. Stop can end a parse between tokens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Imaging;
using MivaFen.NetCore;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
    public class PdfContentParser
    {
        /// <summary>
        /// Stack of graphics states. Every constructor leaves exactly one state on it, and
        /// SetInitialGraphicsState replaces the whole stack with a single given state.
        /// </summary>
        protected Stack<PdfGraphicsState> graphicsState;
        /// <summary>
        /// Page or form whose content is parsed. The parameterless constructor leaves it null.
        /// </summary>
        protected PdfContentStreamContainer contentStreamContainer;
        /// <summary>
        /// Only set while ParseContent runs; it is rebuilt for each stream and set to null at the
        /// end. HandleInlineImage reads through it, so it must be called from inside an operator
        /// callback.
        /// </summary>
        internal PdfObjectParser tokenReader;
        /// <summary>
        /// Volatile so that a Stop call from another thread is seen by the loop, which checks it
        /// before each token.
        /// </summary>
        private volatile bool stopRequested;
        /// <summary>
        /// Caller-supplied object exposed through Context. IsFormBeingParsed treats it as the start
        /// of the form ancestry walk when it is a PdfCosStream.
        /// </summary>
        protected object context;
        /// <summary>
        /// Stream offsets that bracket the current operator. The start is the end of the previous
        /// operator, so the range covers the operator's operands as well as its keyword.
        /// </summary>
        protected long operatorStartIndex;
        protected long operatorEndIndex;
        /// <summary>
        /// Non-numeric operands (names, strings, arrays, dictionaries) in the order they appear
        /// before the next operator.
        /// </summary>
        private List<Core.Cos.PdfCosObject> objectOperandsList;
        /// <summary>
        /// Slot 0 holds how many numbers are pending and slots 1..64 hold the numbers. For example,
        /// "10 20 m" gives [2, 10, 20, ...], so handlers read operands starting at index 1.
        /// </summary>
        private double[] doubleOperandsList;
        protected byte[] workBuffer;

        /// <summary>
        /// Builds a parser with no container and one default graphics state.
        /// </summary>
        public PdfContentParser()
        {
            graphicsState = new Stack<PdfGraphicsState>();
            graphicsState.Push(new PdfGraphicsState());
            objectOperandsList = new List<Core.Cos.PdfCosObject>();
            doubleOperandsList = new double[65];
            doubleOperandsList[0] = 0;
            stopRequested = false;
            // A 1,048,576-byte scratch buffer that every token is read into. Each new token
            // overwrites the previous one.
            workBuffer = new byte[1 << 20];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfGraphicsState initialGraphicsState)
            : this(null, initialGraphicsState, null)
        {
        }

        /// <summary>
        /// A parser for the content of the given page or form; a null work buffer gets a 1 MB one,
        /// a given one is used as it is, so parsers can share it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
            : this(contentStreamContainer, new PdfGraphicsState(), workBuffer)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfContentParser(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
        {
            graphicsState = new Stack<PdfGraphicsState>();
            // Pushes a new PdfGraphicsState built from the given one, so the object the caller
            // passed is not itself placed on the stack.
            graphicsState.Push(new PdfGraphicsState(initialGraphicsState));
            objectOperandsList = new List<Core.Cos.PdfCosObject>();
            doubleOperandsList = new double[65];
            doubleOperandsList[0] = 0;
            this.workBuffer = workBuffer ?? new byte[1 << 20];
            this.contentStreamContainer = contentStreamContainer;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Context
        {
            get { return context; }
            set { context = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing)
        {
            // Passes no ancestors, so the four-argument HandleOperator receives null.
            ParseContent(stream, clearOperandsList, notifyEndParsing, null);
        }

        /// <summary>
        /// ancestors holds the dictionaries (forms, patterns) whose content is being parsed around
        /// this stream; it is handed to every HandleOperator call.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ParseContent(PdfStream stream, bool clearOperandsList, bool notifyEndParsing, HashSet<PdfCosDictionary> ancestors)
        {
            int bufferLength = 0;
            bool loop = false;
            // The first operator of each stream gets a start offset of 0.
            operatorStartIndex = operatorEndIndex = 0;
            // When false, operands left pending after an earlier call's last operator stay in
            // place and go to the first operator of this stream.
            if (clearOperandsList)
            {
                objectOperandsList.Clear();
                doubleOperandsList[0] = 0;
            }

            // This local shadows the Context field. It only holds the most recently parsed
            // non-numeric operand.
            Core.Cos.PdfCosObject context = null;

            tokenReader = new PdfObjectParser(stream);
            while (!loop)
            {
                if (stopRequested)
                {
                    break;
                }

                PdfTokenType ot;
                // The token's bytes land in workBuffer and bufferLength is their count. A negative
                // count is treated as a malformed stream.
                bufferLength = tokenReader.Lexer.ReadToken(workBuffer, out ot);
                if (bufferLength < 0)
                {
                    throw new PdfInvalidPageContentException("Invalid token in page content stream.");
                }

                switch (ot)
                {
                    // Both the endstream keyword and the physical end of the data end the loop
                    // normally.
                    case PdfTokenType.EndStream:
                    case PdfTokenType.EndOfStream:
                        loop = true;
                        break;
                    case PdfTokenType.ArrayStart:
                        // Nested arrays and dictionaries are parsed whole here, so each one
                        // becomes a single operand.
                        context = tokenReader.ParseArray(workBuffer, 0, 0);
                        objectOperandsList.Add(context);
                        break;
                    case PdfTokenType.DictionaryStart:
                        context = tokenReader.ParseDictionary(workBuffer, 0, 0);
                        objectOperandsList.Add(context);
                        break;
                    case PdfTokenType.Name:
                        // The name bytes arrive without the leading slash. The slash is added back
                        // so the lookup in PdfNames uses the "/Name" form that the rest of the
                        // code compares against.
                        context = Core.PdfNames.GetMatchingName("/" + WinAnsiEncoding.Instance.GetString(workBuffer, 0, bufferLength));
                        objectOperandsList.Add(context);
                        break;
                    case PdfTokenType.Integer:
                    case PdfTokenType.Real:
                        // Allows at most 64 numbers per operator. With 64 already pending, the
                        // 65th number throws instead of writing past the array.
                        if (doubleOperandsList[0] >= doubleOperandsList.Length - 1)
                        {
                            throw new PdfInvalidPageContentException("Too many operands in page content stream.");
                        }
                        doubleOperandsList[0] = doubleOperandsList[0] + 1;
                        doubleOperandsList[(int)doubleOperandsList[0]] = PdfStreamLiteralValue.ParseNumber(workBuffer, 0, bufferLength);
                        break;
                    case PdfTokenType.String:
                        // The bytes are copied out because workBuffer is overwritten by the very
                        // next token.
                        byte[] stringValue = new byte[bufferLength];
                        Array.Copy(workBuffer, stringValue, bufferLength);
                        context = new PdfCosString();
                        (context as PdfCosString).BinaryValue = stringValue;
                        objectOperandsList.Add(context);
                        break;
                    case PdfTokenType.Keyword:
                        // Operator range: for example, if the previous operator ended at 100 and
                        // "1 0 0 1 5 5 cm" ends at 115, the range becomes 100..115.
                        operatorStartIndex = operatorEndIndex;
                        operatorEndIndex = stream.Position;
                        PdfContentStreamOperatorType operatorType = PdfContentStreamOperator.GetOperatorType(workBuffer, bufferLength);
                        // Operands are cleared after the handler returns, so a handler must copy
                        // any operand it keeps, because the array and list are reused.
                        HandleOperator(operatorType, doubleOperandsList, objectOperandsList, ancestors);
                        objectOperandsList.Clear();
                        doubleOperandsList[0] = 0;
                        break;
                }
            }

            // A stopped parse does not get the end notification, even when one was requested.
            if (notifyEndParsing && !stopRequested)
            {
                HandleEndParsing();
            }

            // Any later call to HandleInlineImage outside a parse has no reader to use.
            tokenReader = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
        {

        }

        /// <summary>
        /// Called for every operator with the ancestors given to ParseContent; by default it calls
        /// the three-argument form, which the library's own parsers override.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            HandleOperator(op, doubleOperands, objectOperands);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void HandleEndParsing()
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Stop()
        {
            // Only sets the flag. The loop ends before the next token, so an operator callback
            // already in progress completes first.
            stopRequested = true;
        }

        internal void SetInitialGraphicsState(PdfGraphicsState initialGraphicsState)
        {
            // The given object becomes the only state and is pushed as is, not copied.
            graphicsState.Clear();
            graphicsState.Push(initialGraphicsState);
        }

        /// <summary>
        /// Checks only operand counts and kinds, not values. An operator type that is not listed in
        /// the switch is reported as valid.
        /// </summary>
        protected bool IsValidOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<Core.Cos.PdfCosObject> objectOperands)
        {
            bool isValid = true;

            switch (op)
            {
                case PdfContentStreamOperatorType.MoveTo:
                case PdfContentStreamOperatorType.LineTo:
                case PdfContentStreamOperatorType.MoveTextPosition:
                case PdfContentStreamOperatorType.MoveTextPositionSetLeading:
                    // Exactly two numbers and no other operand. For example, "10 20 m" passes,
                    // while "10 m" or "/A 10 20 m" fails.
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.CCurveTo:
                case PdfContentStreamOperatorType.ConcatenateMatrix:
                case PdfContentStreamOperatorType.SetTextMatrix:
                    isValid = doubleOperands[0] == 6 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.DisplayXObject:
                case PdfContentStreamOperatorType.SetGraphicsState:
                    // A single name and no numbers, such as "/Im1 Do".
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetCharacterSpacing:
                case PdfContentStreamOperatorType.SetFlatnessTolerance:
                case PdfContentStreamOperatorType.SetGrayFill:
                case PdfContentStreamOperatorType.SetGrayStroke:
                case PdfContentStreamOperatorType.SetLineCap:
                case PdfContentStreamOperatorType.SetLineJoin:
                case PdfContentStreamOperatorType.SetLineWidth:
                case PdfContentStreamOperatorType.SetMiterLimit:
                case PdfContentStreamOperatorType.SetTextHorizontalScaling:
                case PdfContentStreamOperatorType.SetTextRendering:
                case PdfContentStreamOperatorType.SetTextRise:
                case PdfContentStreamOperatorType.SetWordSpacing:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetCmykFill:
                case PdfContentStreamOperatorType.SetCmykStroke:
                case PdfContentStreamOperatorType.VCurveTo:
                case PdfContentStreamOperatorType.YCurveTo:
                case PdfContentStreamOperatorType.Rectangle:
                    isValid = doubleOperands[0] == 4 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetRgbFill:
                case PdfContentStreamOperatorType.SetRgbStroke:
                    isValid = doubleOperands[0] == 3 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.SetFillColorSpace:
                case PdfContentStreamOperatorType.SetShading:
                case PdfContentStreamOperatorType.SetStrokeColorSpace:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextFontAndSize:
                    // The font name plus one size number, such as "/F1 12 Tf".
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 1 && objectOperands[0] is PdfCosName;
                    break;
                case PdfContentStreamOperatorType.SetTextLeading:
                    isValid = doubleOperands[0] == 1 && objectOperands.Count == 0;
                    break;
                case PdfContentStreamOperatorType.ShowText2:
                    // The single array mixes strings and adjustments, so its contents are not
                    // checked here.
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosArray;
                    break;
                case PdfContentStreamOperatorType.ShowText:
                case PdfContentStreamOperatorType.ShowText3:
                    isValid = doubleOperands[0] == 0 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
                case PdfContentStreamOperatorType.ShowText4:
                    // Two numbers followed by one string.
                    isValid = doubleOperands[0] == 2 && objectOperands.Count == 1 && objectOperands[0] is PdfCosString;
                    break;
            }

            return isValid;
        }

        /// <summary>
        /// Climbs from the given dictionary through Parent links and returns the first font entry
        /// found. A level whose Resources or Font dictionary is missing, or whose entry is not a
        /// dictionary, does not stop the climb. The result is null when the chain ends without a
        /// match.
        /// </summary>
        protected PdfCosDictionary FindFontInResources(PdfCosDictionary containerDictionary, PdfCosName fontID)
        {
            PdfCosDictionary fontDictionary = null;

            while (containerDictionary != null)
            {
                var resourcesDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourcesDictionary != null)
                {
                    var fontDictionaries = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
                    if (fontDictionaries != null)
                    {
                        fontDictionary = fontDictionaries[fontID] as PdfCosDictionary;
                    }
                }

                if (fontDictionary != null)
                {
                    break;
                }
                // A page with no font resources of its own, for example, falls back to its
                // parent's Resources.
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return fontDictionary;
        }

        /// <summary>
        /// Resolves a color space name to its resource object by the same Parent climb. Unlike the
        /// other finders, the result may be any COS object, such as a name or an array.
        /// </summary>
        protected PdfCosObject FindColorSpaceInResources(PdfCosDictionary containerDictionary, PdfCosName colorSpaceID)
        {
            PdfCosObject colorSpace = null;

            switch (colorSpaceID.Value)
            {
                // The three device spaces need no resource, so the name itself is returned and
                // serves as the color space object.
                case "/DeviceRGB":
                case "/DeviceCMYK":
                case "/DeviceGray":
                    return colorSpaceID;
            }

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var colorSpaceDictionary = resourceDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
                    if (colorSpaceDictionary != null)
                    {
                        colorSpace = colorSpaceDictionary[colorSpaceID];
                    }
                }

                if (colorSpace != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return colorSpace;
        }

        /// <summary>
        /// Same Parent climb for XObjects. Only stream entries count as a match.
        /// </summary>
        protected PdfCosStream FindXObjectInResources(PdfCosDictionary containerDictionary, PdfCosName xObjectID)
        {
            PdfCosStream xObject = null;

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var xObjectDictionary = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
                    if (xObjectDictionary != null)
                    {
                        xObject = xObjectDictionary[xObjectID] as PdfCosStream;
                    }
                }

                if (xObject != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return xObject;
        }

        /// <summary>
        /// True when the form is already being parsed further up. A nested form gets the context
        /// that draws it as Parent while it is parsed, so the walk goes up through forms only and
        /// stops at the page.
        /// </summary>
        internal bool IsFormBeingParsed(PdfCosStream form)
        {
            // If the context is not a stream, for example a page dictionary, the walk never starts
            // and the answer is false.
            PdfCosStream ancestor = context as PdfCosStream;
            while (ancestor != null)
            {
                // Compares references, so an equal-looking but distinct form is not reported.
                if (ReferenceEquals(ancestor, form))
                {
                    return true;
                }
                ancestor = ancestor[PdfNames.Parent] as PdfCosStream;
            }

            return false;
        }

        /// <summary>
        /// Same Parent climb, for the Shading resources.
        /// </summary>
        protected PdfCosDictionary FindShadingInResources(PdfCosDictionary containerDictionary, PdfCosName shadingID)
        {
            PdfCosDictionary shading = null;

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var shadingDictionary = resourceDictionary[PdfNames.Shading] as PdfCosDictionary;
                    if (shadingDictionary != null)
                    {
                        shading = shadingDictionary[shadingID] as PdfCosDictionary;
                    }
                }

                if (shading != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return shading;
        }

        /// <summary>
        /// Same Parent climb, for the Pattern resources.
        /// </summary>
        protected PdfCosDictionary FindPatternInResources(PdfCosDictionary containerDictionary, PdfCosName patternID)
        {
            PdfCosDictionary pattern = null;

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var patternDictionary = resourceDictionary[PdfNames.Pattern] as PdfCosDictionary;
                    if (patternDictionary != null)
                    {
                        pattern = patternDictionary[patternID] as PdfCosDictionary;
                    }
                }

                if (pattern != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return pattern;
        }

        /// <summary>
        /// Same Parent climb, for ExtGState resources such as those named by "/GS1 gs".
        /// </summary>
        protected PdfCosDictionary FindExtGStateInResources(PdfCosDictionary containerDictionary, PdfCosName gsID)
        {
            PdfCosDictionary gs = null;

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var gsDictionary = resourceDictionary[PdfNames.ExtGState] as PdfCosDictionary;
                    if (gsDictionary != null)
                    {
                        gs = gsDictionary[gsID] as PdfCosDictionary;
                    }
                }

                if (gs != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return gs;
        }

        /// <summary>
        /// Same Parent climb, for the Properties resources.
        /// </summary>
        protected PdfCosDictionary FindPropertyInResources(PdfCosDictionary containerDictionary, PdfCosName propertyID)
        {
            PdfCosDictionary property = null;

            while (containerDictionary != null)
            {
                var resourceDictionary = containerDictionary[PdfNames.Resources] as PdfCosDictionary;
                if (resourceDictionary != null)
                {
                    var propertiesDictionary = resourceDictionary[PdfNames.Properties] as PdfCosDictionary;
                    if (propertiesDictionary != null)
                    {
                        property = propertiesDictionary[propertyID] as PdfCosDictionary;
                    }
                }

                if (property != null)
                {
                    break;
                }
                containerDictionary = containerDictionary[PdfNames.Parent] as PdfCosDictionary;
            }

            return property;
        }

        /// <summary>
        /// Takes the six numbers a b c d e f from slots 1..6 and multiplies them into the state's
        /// current matrix in place.
        /// </summary>
        protected void HandleConcatenateMatrix(PdfGraphicsState gs, double[] doubleOperands)
        {
            var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2],
                                       doubleOperands[3], doubleOperands[4],
                                       doubleOperands[5], doubleOperands[6]);

            gs.CTM.Multiply(matrix);
        }

        /// <summary>
        /// Handles a stroke color space change. The ID is first set to the operand's name. When the
        /// name resolves, a color space object is built and, for device-like families, the ID is
        /// replaced by the device name and the current color is reset. If the name does not resolve
        /// and is not /Pattern, only the ID changes and the previous color space object stays.
        /// </summary>
        protected void HandleSetStrokeColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            gs.StrokeColorSpaceID = colorSpaceID.Value;
            PdfCosObject colorSpaceObject = FindColorSpaceInResources(container, colorSpaceID);
            if (colorSpaceObject != null)
            {
                gs.StrokeColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
                if (gs.StrokeColorSpace != null)
                {
                    gs.StrokeColorSpace.Name = colorSpaceID.Value;
                    // Resets the color to that family's start value. RGB becomes [0,0,0], CMYK
                    // becomes [0,0,0,1] and Gray becomes [0]. Indexed spaces are initialized but
                    // keep the current color.
                    switch (gs.StrokeColorSpace.Type)
                    {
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
                        case PdfColorSpaceType.Indexed:
                            (gs.StrokeColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        // ICC spaces keep their resource name as the ID. The color is reset by the
                        // type of the alternate space, so an ICC space with an RGB alternate gets
                        // [0,0,0].
                        case PdfColorSpaceType.IccBased:
                            PdfIccColorSpace iccColorSpace = gs.StrokeColorSpace as PdfIccColorSpace;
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
                        // Resolved pattern spaces only set the pattern marker and leave the color
                        // unchanged.
                        case PdfColorSpaceType.Pattern:
                            gs.StrokePatternColorID = "/Pattern";
                            break;
                    }
                }

            }
            else if (colorSpaceID.Value == "/Pattern")
            {
                gs.StrokePatternColorID = "/Pattern";
                gs.StrokeColorSpace = new PdfPatternColorSpace((PdfPattern)null);
                gs.StrokeColorSpace.Name = colorSpaceID.Value;
            }
        }

        /// <summary>
        /// Fill-side counterpart of HandleSetStrokeColorSpace, with the same resolution, ID rewrite
        /// and color reset rules applied to the fill fields.
        /// </summary>
        protected void HandleSetFillColorSpace(PdfGraphicsState gs, PdfCosDictionary container, PdfCosName colorSpaceID)
        {
            gs.FillColorSpaceID = colorSpaceID.Value;
            PdfCosObject colorSpaceObject = FindColorSpaceInResources(container, colorSpaceID);
            if (colorSpaceObject != null)
            {
                gs.FillColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
                if (gs.FillColorSpace != null)
                {
                    gs.FillColorSpace.Name = colorSpaceID.Value;
                    // Start colors per family: RGB becomes [0,0,0], CMYK becomes [0,0,0,1], Gray
                    // becomes [0], and Indexed keeps the previous fill color.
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
                        case PdfColorSpaceType.Indexed:
                            (gs.FillColorSpace as PdfIndexedColorSpace).Init();
                            break;
                        case PdfColorSpaceType.IccBased:
                            PdfIccColorSpace iccColorSpace = gs.FillColorSpace as PdfIccColorSpace;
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
            else if (colorSpaceID.Value == "/Pattern")
            {
                gs.FillPatternColorID = "/Pattern";
                gs.FillColorSpace = new PdfPatternColorSpace((PdfPattern)null);
                gs.FillColorSpace.Name = colorSpaceID.Value;
            }
        }

        /// <summary>
        /// The color has as many components as there were numbers. For example, "0.2 0.4 0.6 SC"
        /// gives [0.2, 0.4, 0.6]. Clearing the pattern ID marks the stroke color as a plain color
        /// again.
        /// </summary>
        protected void HandleSetStrokeColor(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokePatternColorID = "";

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.StrokeColor = color;
        }

        /// <summary>
        /// Fill counterpart of HandleSetStrokeColor. No numbers gives an empty color array.
        /// </summary>
        protected void HandleSetFillColor(PdfGraphicsState gs, double[] operands)
        {
            gs.FillPatternColorID = "";

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.FillColor = color;
        }

        /// <summary>
        /// Switches the stroke to a new device RGB space. The color length follows the operand
        /// count, not a fixed three.
        /// </summary>
        protected void HandleSetRgbStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = "/DeviceRGB";
            gs.StrokeColorSpace = new PdfRgbColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.StrokeColor = color;
        }

        /// <summary>
        /// Fill side of the RGB operator. The color space and ID are replaced before the color is
        /// copied.
        /// </summary>
        protected void HandleSetRgbFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceRGB";
            gs.FillColorSpace = new PdfRgbColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.FillColor = color;
        }

        /// <summary>
        /// Switches the stroke to device CMYK and copies all pending numbers as components.
        /// </summary>
        protected void HandleSetCmykStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = "/DeviceCMYK";
            gs.StrokeColorSpace = new PdfCmykColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.StrokeColor = color;
        }

        /// <summary>
        /// Switches the fill to device CMYK and copies all pending numbers as components.
        /// </summary>
        protected void HandleSetCmykFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceCMYK";
            gs.FillColorSpace = new PdfCmykColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.FillColor = color;
        }

        /// <summary>
        /// Switches the stroke to device gray. "0.5 G" gives [0.5].
        /// </summary>
        protected void HandleSetGrayStroke(PdfGraphicsState gs, double[] operands)
        {
            gs.StrokeColorSpaceID = "/DeviceGray";
            gs.StrokeColorSpace = new PdfGrayColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.StrokeColor = color;
        }

        /// <summary>
        /// Switches the fill to device gray. "0.5 g" gives [0.5].
        /// </summary>
        protected void HandleSetGrayFill(PdfGraphicsState gs, double[] operands)
        {
            gs.FillColorSpaceID = "/DeviceGray";
            gs.FillColorSpace = new PdfGrayColorSpace();

            var color = new double[(int)operands[0]];
            Array.Copy(operands, 1, color, 0, color.Length);

            gs.FillColor = color;
        }

        protected void HandleSetLineWidth(PdfGraphicsState gs, double[] operands)
        {
            gs.LineWidth = operands[1];
        }

        protected void HandleSetLineCap(PdfGraphicsState gs, double[] operands)
        {
            // The cast truncates toward zero, so an operand of 1.0 becomes cap value 1.
            gs.LineCap = (PdfLineCap)operands[1];
        }

        protected void HandleSetLineJoin(PdfGraphicsState gs, double[] operands)
        {
            // The cast truncates toward zero, so an operand of 2.0 becomes join value 2.
            gs.LineJoin = (PdfLineJoin)operands[1];
        }

        /// <summary>
        /// For "[3 2] 0 d", the array operand becomes the pattern [3, 2] and the single number
        /// becomes the phase 0. A missing number leaves the phase unchanged, and a missing array
        /// leaves the pattern unchanged.
        /// </summary>
        protected void HandleSetLineDashPattern(PdfGraphicsState gs, double[] operands, List<Core.Cos.PdfCosObject> objectOperands)
        {
            if (operands[0] > 0)
            {
                gs.DashPhase = operands[1];
            }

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
            // Both text matrices start over from the default PdfMatrix at the start of each text
            // object.
            gs.Tm = new PdfMatrix();
            gs.Tlm = new PdfMatrix();
        }

        protected void HandleSetTextMatrix(PdfGraphicsState gs, double[] operands)
        {
            gs.Tm = new PdfMatrix(operands[1], operands[2], operands[3],
                                  operands[4], operands[5], operands[6]);

            // The line matrix gets its own copy, so later in-place moves of Tm do not change it.
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPosition(PdfGraphicsState gs, double[] operands)
        {
            // Translates the current text matrix in place, then copies it into the line matrix so
            // both mark the start of the new line.
            gs.Tm.Translate(operands[1], operands[2]);
            gs.Tlm = new PdfMatrix(gs.Tm);
        }

        protected void HandleMoveTextPositionSetLeading(PdfGraphicsState gs, double[] operands)
        {
            HandleMoveTextPosition(gs, operands);
            // The leading is the negated vertical offset, so "0 -14 TD" moves down 14 and sets a
            // leading of 14.
            gs.TextLeading = -operands[2];
        }

        protected void HandleMoveStartNextTextLine(PdfGraphicsState gs)
        {
            // Moves down by the leading. With a leading of 14, the text matrix shifts by (0, -14).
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
            // The operator gives a percentage, stored as a factor. For example, "90 Tz" stores
            // 0.9.
            gs.HorizontalScaling = operands[1] / 100.0;
        }

        protected void HandleSetTextLeading(PdfGraphicsState gs, double[] operands)
        {
            gs.TextLeading = operands[1];
        }

        protected void HandleSetTextRendering(PdfGraphicsState gs, double[] operands)
        {
            // Truncating cast of the mode number to the enum.
            gs.TextRenderingMode = (PdfTextRenderingMode)operands[1];
        }

        protected void HandleSetTextRise(PdfGraphicsState gs, double[] operands)
        {
            gs.TextRise = operands[1];
        }

        /// <summary>
        /// Reads an inline image that sits in the content stream itself. It takes the key
        /// dictionary, expands the abbreviated keys, then either decodes the data or skips it. In
        /// every case it finally scans forward to the closing EI keyword so the token reader can go
        /// on after it. It returns the decoded image, or null when decodeImageData is false.
        /// </summary>
        protected PdfVisualImage HandleInlineImage(PdfContentStreamContainer container, PdfCosDictionary imageDictionary, bool decodeImageData, PdfImageDecoderContext imageDecoderContext)
        {
            if (imageDictionary == null)
            {
                // Without a given dictionary, the key/value pairs are parsed straight from the
                // token stream. An unparsable one becomes an empty dictionary.
                imageDictionary = tokenReader.ParseDictionary(workBuffer, 0, 0) ?? new PdfCosDictionary();
            }

            int cStrippedByte = tokenReader.Stream.Peek();

            // Skips the single whitespace after the ID keyword, treating CR LF as one separator,
            // so the image data starts on its first real byte.
            if ((cStrippedByte == '\n') || (cStrippedByte == '\r') || (cStrippedByte == ' '))
            {
                cStrippedByte = tokenReader.Stream.ReadByte();

                if ((cStrippedByte == '\r') && (tokenReader.Stream.Peek() == '\n'))
                {
                    cStrippedByte = tokenReader.Stream.ReadByte();
                }
            }

            PdfCosStream inlineImageStream = imageDictionary.ConvertToStream();

            // Each abbreviated key is moved to its full name and the short key is removed, so the
            // decoder sees a normal image stream dictionary. The values, including filter names,
            // are kept as written.
            if (inlineImageStream[PdfNames.CS] != null)
            {
                inlineImageStream[PdfNames.ColorSpace] = inlineImageStream[PdfNames.CS];
                inlineImageStream[PdfNames.CS] = null;
            }

            PdfCosName colorSpaceName = inlineImageStream[PdfNames.ColorSpace] as PdfCosName;

            if (colorSpaceName != null)
            {
                // A color space name that matches a resource of the container is replaced by that
                // resource object. An unknown name stays as a name.
                PdfCosObject imageColorSpace = container.GetColorSpaceResource(colorSpaceName);

                if (imageColorSpace != null)
                {
                    inlineImageStream[PdfNames.ColorSpace] = imageColorSpace;
                }
            }

            if (inlineImageStream[PdfNames.W] != null)
            {
                inlineImageStream[PdfNames.Width] = inlineImageStream[PdfNames.W];
                inlineImageStream[PdfNames.W] = null;
            }

            if (inlineImageStream[PdfNames.H] != null)
            {
                inlineImageStream[PdfNames.Height] = inlineImageStream[PdfNames.H];
                inlineImageStream[PdfNames.H] = null;
            }

            if (inlineImageStream["/BPC"] != null)
            {
                inlineImageStream[PdfNames.BitsPerComponent] = inlineImageStream["/BPC"];
                inlineImageStream["/BPC"] = null;
            }

            if (inlineImageStream[PdfNames.D] != null)
            {
                inlineImageStream[PdfNames.Decode] = inlineImageStream[PdfNames.D];
                inlineImageStream[PdfNames.D] = null;
            }

            if (inlineImageStream["/IM"] != null)
            {
                inlineImageStream[PdfNames.ImageMask] = inlineImageStream["/IM"];
                inlineImageStream["/IM"] = null;
            }

            if (inlineImageStream[PdfNames.DP] != null)
            {
                inlineImageStream[PdfNames.DecodeParms] = inlineImageStream[PdfNames.DP];
                inlineImageStream[PdfNames.DP] = null;
            }

            if (inlineImageStream[PdfNames.F] != null)
            {
                inlineImageStream[PdfNames.Filter] = inlineImageStream[PdfNames.F];
                inlineImageStream[PdfNames.F] = null;
            }

            int nPrevByte = 0;
            PdfVisualImage retImage = null;

            if (decodeImageData)
            {
                // The decoder reads directly from the content stream, starting at the current
                // position.
                inlineImageStream.InternalStream = tokenReader.Stream;
                inlineImageStream.IsInlineImage = true;

                long pos = tokenReader.Stream.Position;

                retImage = PdfImageDecoder.Decode(inlineImageStream, true, false, imageDecoderContext);

                long cNextStart = tokenReader.Stream.Position;

                // If decoding did not move the content stream, it is advanced by the image
                // stream's length to get past the data.
                if (pos == cNextStart)
                {
                    tokenReader.Stream.Position = tokenReader.Stream.Position + retImage.ImageStream.Length;
                }

                cStrippedByte = tokenReader.Stream.Peek();

                // If the next byte is 'I', the preceding 'E' is taken as already read with
                // whitespace before it. The scan then only has to confirm the 'I' and the
                // whitespace after it.
                if (cStrippedByte == 'I')
                {
                    cStrippedByte = 'E';
                    nPrevByte = ' ';
                }
                else if (cStrippedByte == 'E')
                {
                    nPrevByte = ' ';
                    // Consumes the 'E' so that the scan's next read sees the 'I'.
                    int nextByte = tokenReader.Stream.ReadByte();
                }
            }
            else if (inlineImageStream[PdfNames.Filter] == null)
            {
                // For uncompressed data, the raw size is derived from the dictionary so the data
                // can be skipped without decoding it.
                int nWidth = inlineImageStream.GetKeyValueAsInteger(PdfNames.Width, 0);
                int nHeight = inlineImageStream.GetKeyValueAsInteger(PdfNames.Height, 0);
                int nBpc = inlineImageStream.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
                int nComponents = 1;

                if (inlineImageStream[PdfNames.ColorSpace] != null)
                {
                    PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(inlineImageStream[PdfNames.ColorSpace]);
                    nComponents = colorSpace.ColorComponentCount;
                }

                int nImageDataSize = 0;

                switch (nBpc)
                {
                    case 1:

                        // At 1 bit per component, each row is packed into whole bytes. For
                        // example, a width of 10 gives (10+7)/8 = 2 bytes per row.
                        nImageDataSize = (nWidth + 7) / 8;

                        break;

                    case 8:

                        // At 8 bits, each row is width times components. For example, 4 pixels of
                        // RGB give 12 bytes. Other bit depths give 0, so no data is skipped.
                        nImageDataSize = nWidth * nComponents;

                        break;
                }

                // With a height of 5 and 2 bytes per row, 10 bytes are skipped.
                tokenReader.Stream.Position += (nHeight * nImageDataSize);

                // Treated as whitespace, so an EI right after the data is accepted.
                cStrippedByte = ' ';
            }

            // Ends at an 'E','I' pair that is followed by whitespace and preceded by whitespace,
            // '>' or '~'. An 'E','I' pair inside the image data without that spacing is passed
            // over. A byte value of -1 ends the scan at the end of the stream.
            while (cStrippedByte != -1)
            {
                if (cStrippedByte == 'E')
                {
                    cStrippedByte = tokenReader.Stream.ReadByte();

                    if (cStrippedByte == 'I')
                    {
                        if (PdfSyntaxHelper.IsWhiteSpace(tokenReader.Stream.Peek()))
                        {
                            if (PdfSyntaxHelper.IsWhiteSpace(nPrevByte) || nPrevByte == '>' || nPrevByte == '~')
                            {
                                // After the break, the stream is just past 'I'. The whitespace
                                // after it is only peeked at, so it is left for the lexer.
                                break;
                            }
                        }
                    }
                }

                nPrevByte = cStrippedByte;
                cStrippedByte = tokenReader.Stream.ReadByte();
            }

            return retImage;
        }
    }
}
