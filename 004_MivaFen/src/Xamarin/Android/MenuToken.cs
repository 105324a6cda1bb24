/*
 * Walks PDF content-stream operators, keeping a stack of graphics states and the current
 * transformation matrix, and collects each image it meets into the list exposed by ProcessWindow.
 * Images come from image XObjects, from form XObjects that are parsed by a nested parser, and from
 * inline images. For each image it records where the unit square lands under the current matrix,
 * the image's pixel size, and a DPI derived from that size. Nested parsers share the openForms
 * list, which stops a form from being parsed again while it is already open on the chain.
 * CopyPartition chooses full decoding or metadata only and must be set before parsing.
 */
using System.Collections.Generic;
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Android
{
    class MenuToken : MivaFen.Content.PdfContentParser 
    {
        
        /* Fields */
        private bool decodeImages;
        /// <summary>
        /// Filled in parse order; images from a nested form are appended once that form finishes,
        /// at the point where the form was drawn.
        /// </summary>
        private List<PdfVisualImage> images;
        /// <summary>
        /// Stack of form streams currently being parsed across the whole chain of nested parsers;
        /// children receive this same list instance.
        /// </summary>
        private List<PdfCosStream> openForms;

        
        /* Constructors */
        internal MenuToken(PdfContentStreamContainer container, byte[] buffer) : base(container, buffer)
        {
            images = new List<PdfVisualImage>();
            openForms = new List<PdfCosStream>();
        }
        /// <summary>
        /// Used for nested forms, so the child starts from the parent's state, including any form
        /// matrix.
        /// </summary>
        internal MenuToken(PdfContentStreamContainer container, MivaFen.Graphics.PdfGraphicsState initialState, byte[] buffer) : base(container, initialState, buffer)
        {
            images = new List<PdfVisualImage>();
            openForms = new List<PdfCosStream>();
        }

        
        /* Properties */
        internal bool CopyPartition
        {
            get
            {
                return decodeImages;
            }
            set
            {
                decodeImages = value;
            }
        }
        internal List<PdfVisualImage> ProcessWindow
        {
            get
            {
                return images;
            }
        }

        
        /* Methods */
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<MivaFen.Core.Cos.PdfCosObject> objectOperands)
        {
            if ( op == PdfContentStreamOperatorType.SaveGraphicsState) {
                MivaFen.Graphics.PdfGraphicsState newState = new MivaFen.Graphics.PdfGraphicsState();
                // A copy of the top state is pushed, so changes made before the matching restore
                // are discarded when it pops.
                newState.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(newState);
            }
            else if ( op == PdfContentStreamOperatorType.RestoreGraphicsState) {
                graphicsState.Pop();
            }
            else if ( op == PdfContentStreamOperatorType.ConcatenateMatrix) {
                // The six matrix values are read from operand positions 1 through 6.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                MivaFen.Graphics.PdfGraphicsState currentState = graphicsState.Peek();
                // The matrix is multiplied into the top state's CTM, so it stays in effect until
                // that state is popped.
                currentState.CTM.Multiply(matrix);
            }
            else if ( op == PdfContentStreamOperatorType.DisplayXObject) {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // A name that does not resolve to a stream in the current XObject resources leaves
                // this operator without effect.
                PdfCosStream stream = PdfContentStreamContainer.DisconnectEditor(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if ( stream != null) {
                    MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
                    string subtype = stream.ReduceMenuItem(PathLayout.UnregisterTextFile(439), "");
                    if ( subtype == PathLayout.UnregisterTextFile(12840)) {
                        PdfVisualImage image = null;
                        if ( decodeImages) {
                            image = PdfImageDecoder.Decode(stream, false, true, false, null);
                        }
                        else {
                            // Metadata-only path: CosStream keeps the stream so its pixels can
                            // still be decoded later.
                            image = new PdfVisualImage();
                            image.BitsPerComponent = stream.ToggleSymbol(PdfNames.BitsPerComponent, 0);
                            PdfCosObject colorSpace = stream[PdfNames.ColorSpace];
                            if ( colorSpace != null) {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }
                            image.IsImageMask = stream.GetKeyValueAsBool(PdfNames.ImageMask, false);
                            image.CosStream = stream;
                        }
                        image.ImageID = name.Value;
                        // Image space maps onto the unit square, so transforming its four corners
                        // by the CTM gives the image's placement on the page.
                        PdfPoint[] corners = new PdfPoint[]{new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)};
                        state.CTM.TransformPoints(corners);
                        image.ImageCorners = corners;
                        image.Width = stream.ToggleSymbol(PathLayout.UnregisterTextFile(24608), 0);
                        image.Height = stream.ToggleSymbol(PathLayout.UnregisterTextFile(24621), 0);
                        // DPI is pixels times 72 over the display size in points; for example, 300
                        // pixels shown across 144 points gives 300 * 72 / 144 = 150. A zero
                        // display size leaves DPI unset and avoids dividing by zero.
                        if ( image.DisplayWidth != 0) {
                            image.DpiX = image.Width * 72 / image.DisplayWidth;
                        }
                        if ( image.DisplayHeight != 0) {
                            image.DpiY = image.Height * 72 / image.DisplayHeight;
                        }
                        // The mask shares the image's placement, so it takes the image's display
                        // size and corners but computes DPI from its own pixel size.
                        if ( image.Mask != null) {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;
                            image.Mask.ImageCorners = corners;
                            if ( image.Mask.DisplayWidth != 0) {
                                image.Mask.DpiX = image.Mask.Width * 72 / image.Mask.DisplayWidth;
                            }
                            if ( image.Mask.DisplayHeight != 0) {
                                image.Mask.DpiY = image.Mask.Height * 72 / image.Mask.DisplayHeight;
                            }
                        }
                        images.Add(image);
                    }
                    else if ( subtype == PathLayout.UnregisterTextFile(14555) && !IsFormOpen(stream)) {
                        PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
                        if ( matrixArray != null) {
                            MivaFen.Graphics.PdfMatrix formMatrix = new PdfMatrix(matrixArray.DetachDomain());
                            // The state from Create, with the form matrix multiplied in, becomes
                            // the child parser's initial state.
                            state = MivaFen.Graphics.PdfGraphicsState.Create(state);
                            state.CTM.Multiply(formMatrix);
                        }
                        MenuToken formParser = new MenuToken(contentStreamContainer, state, workBuffer);
                        // The stream's Parent entry points at the current context only while the
                        // child parses, and is cleared afterwards.
                        stream[PdfNames.Parent] = context as PdfCosDictionary;
                        formParser.Context = stream;
                        formParser.CopyPartition = decodeImages;
                        formParser.openForms = openForms;
                        openForms.Add(stream);
                        try {
                            formParser.ParseContent(stream.DecodedStream, false, true);
                        }
                        finally {
                            // The finally block pops the form even if parsing throws, so openForms
                            // still matches the open chain for later draw operators.
                            openForms.RemoveAt(openForms.Count - 1);
                        }
                        stream[PdfNames.Parent] = null;
                        for( int i = 0;i < formParser.ProcessWindow.Count; i++) {
                            images.Add(formParser.ProcessWindow[i]);
                        }
                    }
                }
            }
            else if ( op == PdfContentStreamOperatorType.BeginImage) {
                // The inline image dictionary is read from workBuffer through nextReason.
                PdfCosDictionary dictionary = nextReason.EditDrive(workBuffer, 0L, 0);
                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;
                PdfPoint[] corners = new PdfPoint[]{new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1)};
                MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
                state.CTM.TransformPoints(corners);
                image.ImageCorners = corners;
                // If the first key yields 0, a second key name is tried for the same value; height
                // below is handled the same way.
                image.Width = dictionary.ToggleSymbol(PathLayout.UnregisterTextFile(24608), 0);
                if ( image.Width == 0) {
                    image.Width = dictionary.ToggleSymbol(PathLayout.UnregisterTextFile(13143), 0);
                }
                image.Height = dictionary.ToggleSymbol(PathLayout.UnregisterTextFile(24621), 0);
                if ( image.Height == 0) {
                    image.Height = dictionary.ToggleSymbol(PathLayout.UnregisterTextFile(25177), 0);
                }
                if ( image.DisplayWidth != 0) {
                    image.DpiX = image.Width * 72 / image.DisplayWidth;
                }
                if ( image.DisplayHeight != 0) {
                    image.DpiY = image.Height * 72 / image.DisplayHeight;
                }
                // A single separator byte precedes the inline data; CR (13) followed by LF (10) is
                // consumed as a pair so reading resumes at the first data byte.
                int nextByte = nextReason.RegisterNetwork.ReadByte();
                if ( nextByte == 13) {
                    if ( nextReason.RegisterNetwork.Peek() == 10) {
                        nextByte = nextReason.RegisterNetwork.ReadByte();
                    }
                }
                PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), dictionary, decodeImages, null);
                // When HandleInlineImage returns an image, its stream, color space and bits per
                // component are used. Otherwise these are read from the dictionary, each with a
                // fallback key.
                if ( inlineImage != null) {
                    image.ImageStream = inlineImage.ImageStream;
                    image.ColorSpace = inlineImage.ColorSpace;
                    image.BitsPerComponent = inlineImage.BitsPerComponent;
                }
                else {
                    PdfCosObject colorSpace = dictionary[PdfNames.ColorSpace];
                    if ( colorSpace == null) {
                        colorSpace = dictionary[PathLayout.UnregisterTextFile(413994)];
                    }
                    if ( colorSpace != null) {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }
                    image.BitsPerComponent = dictionary.ToggleSymbol(PdfNames.BitsPerComponent, 0);
                    if ( image.BitsPerComponent == 0) {
                        image.BitsPerComponent = dictionary.ToggleSymbol(PathLayout.UnregisterTextFile(584088), 0);
                    }
                }
                images.Add(image);
            }
        }
        private bool IsFormOpen(PdfCosStream stream)
        {
            for( int i = 0;i < openForms.Count; i++) {
                // Reference identity is compared, so only this exact stream object counts as open,
                // not another stream with equal content.
                if ( object.ReferenceEquals(openForms[i], stream)) {
                    return true;
                }
            }
            return false;
        }
    }
}
