/*
 * Walks a content stream and collects a record for each image it places, keeping a graphics-state
 * stack so each image's corners reflect the transform in force when it is drawn. HandleOperator
 * keeps that stack in step with save, restore and matrix operators, and turns named XObjects and
 * inline images into PdfVisualImage entries in the list exposed by JoinClient. XObjects that hold
 * nested content are parsed by a child serializer that shares the work buffer and decode flag. Its
 * images are appended after the child finishes. The ancestors set blocks re-entering a stream
 * already on the current nesting path.
 */
namespace MivaFen.Win
{
    using System;
    using System.Collections.Generic;
    using Core;
    using Core.Cos;
    using Content;
    using Graphics;
    using Graphics.Operators;
    using Imaging;

    internal class StoreSerializer : PdfContentParser
    {
        /// <summary>
        /// When true, images are fully decoded; when false, only their metadata is read and no
        /// pixel data is produced.
        /// </summary>
        private bool timerLength;
        /// <summary>
        /// Images in the order they are drawn, including those found inside nested content, which
        /// are appended once the child parse returns.
        /// </summary>
        private List<PdfVisualImage> cancelToken;

        internal StoreSerializer(PdfContentStreamContainer reasonSet, byte[] wrapperSet) : base(reasonSet, wrapperSet)
        {
            this.cancelToken = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Starts from a caller-supplied graphics state, which is how nested content inherits the
        /// transform of the place where it is drawn.
        /// </summary>
        internal StoreSerializer(PdfContentStreamContainer reasonSet, PdfGraphicsState wrapperSet, byte[] queryID) : base(reasonSet, wrapperSet, queryID)
        {
            this.cancelToken = new List<PdfVisualImage>();
        }

        internal bool DisposeBookmark
        {
            get
            {
                return this.timerLength;
            }
            set
            {
                this.timerLength = value;
            }
        }

        internal List<PdfVisualImage> JoinClient
        {
            get
            {
                return this.cancelToken;
            }
        }

        /// <summary>
        /// Only save, restore, matrix, XObject and inline-image operators are handled; every other
        /// operator is ignored.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The current state is copied onto a new top entry so changes made before the
                // matching restore can be undone by popping it.
                PdfGraphicsState nonstrokingColor = new PdfGraphicsState();
                nonstrokingColor.UpdateFromGraphicsState(this.graphicsState.Peek());
                this.graphicsState.Push(nonstrokingColor);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState state2 = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // The six operands become a matrix combined into the current transform, so every
                // later placement in this scope is affected.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                this.graphicsState.Peek().CTM.Multiply(matrix);
            }
            else
            {
                if (op == PdfContentStreamOperatorType.DisplayXObject)
                {
                    PdfCosName name2 = objectOperands[0] as PdfCosName;
                    // The operand name is resolved through the XObject resources of the current
                    // context; a result that is not a stream leaves the operator with no effect.
                    PdfCosStream stream = PdfContentStreamContainer.EditBitmap((this.context as PdfCosDictionary), PdfNames.XObject, name2) as PdfCosStream;
                    if (stream != null)
                    {
                        PdfGraphicsState state = this.graphicsState.Peek();
                        // A string value is read from the stream dictionary, empty if absent, and
                        // compared with two encoded constants: the first builds an image record,
                        // the second parses the stream as nested content.
                        string str = stream.CloneRegistry(ProcessAttribute.JoinLine(0x44f), "");
                        if (str == ProcessAttribute.JoinLine(0x344d))
                        {
                            PdfVisualImage image = null;
                            // Full decoding runs only when the flag is set; otherwise just bit
                            // depth, color space and the mask flag are copied from the dictionary.
                            if (this.timerLength)
                            {
                                image = PdfImageDecoder.Decode(stream, false, true, false, null);
                            }
                            else
                            {
                                image = new PdfVisualImage();
                                image.BitsPerComponent = stream.ConnectFile(PdfNames.BitsPerComponent, 0);
                                PdfCosObject obj1 = stream[PdfNames.ColorSpace];
                                if (obj1 != null)
                                {
                                    image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(obj1);
                                }
                                image.IsImageMask = stream.GetKeyValueAsBool(PdfNames.ImageMask, false);
                            }
                            image.CosStream = stream;
                            image.ImageID = name2.Value;
                            // An image is painted into the unit square of its user space, so
                            // transforming these four corners by the current transform gives where
                            // the image lands.
                            PdfPoint[] points = new PdfPoint[] { new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0) };
                            state.CTM.TransformPoints(points);
                            image.ImageCorners = points;
                            // Width and Height fall back to 0 when their keys are missing.
                            image.Width = stream.ConnectFile(ProcessAttribute.JoinLine(0x6698), 0);
                            image.Height = stream.ConnectFile(ProcessAttribute.JoinLine(0x66a5), 0);
                            if (image.DisplayWidth != 0.0)
                            {
                                // 0x48 is 72, so an image 300 wide shown 216 units wide gives 300
                                // * 72 / 216 = 100 DPI; a zero display size skips this and avoids
                                // dividing by zero.
                                image.DpiX = (image.Width * 0x48) / image.DisplayWidth;
                            }
                            if (image.DisplayHeight != 0.0)
                            {
                                image.DpiY = (image.Height * 0x48) / image.DisplayHeight;
                            }
                            // A decoded mask takes the image's display size and gets its own
                            // resolution from its own dimensions.
                            if (image.Mask != null)
                            {
                                image.Mask.DisplayWidth = image.DisplayWidth;
                                image.Mask.DisplayHeight = image.DisplayHeight;
                                image.ImageCorners = points;
                                if (image.Mask.DisplayWidth != 0.0)
                                {
                                    image.Mask.DpiX = (image.Mask.Width * 0x48) / image.Mask.DisplayWidth;
                                }
                                if (image.Mask.DisplayHeight != 0.0)
                                {
                                    image.Mask.DpiY = (image.Mask.Height * 0x48) / image.Mask.DisplayHeight;
                                }
                            }
                            this.cancelToken.Add(image);
                            return;
                        }
                        if (str == ProcessAttribute.JoinLine(0x39d2))
                        {
                            // If this stream is already being parsed higher up the chain, it is
                            // skipped, which stops a stream that draws itself from recursing
                            // forever.
                            if (ancestors.Contains(stream))
                            {
                                return;
                            }
                            bool flag1 = ancestors.Add(stream);
                            // An optional Matrix entry is applied to a new state from
                            // PdfGraphicsState.Create rather than directly to the state peeked
                            // from the stack.
                            PdfCosArray matrix = stream[PdfNames.Matrix] as PdfCosArray;
                            if (matrix != null)
                            {
                                PdfMatrix matrix1 = new PdfMatrix(matrix.ListPartition());
                                state = PdfGraphicsState.Create(state);
                                state.CTM.Multiply(matrix1);
                            }
                            StoreSerializer serializer = new StoreSerializer(this.contentStreamContainer, state, this.workBuffer);
                            // The Parent link to the current context exists only while the child
                            // parses and is cleared right after, so the stream dictionary is left
                            // without it.
                            stream[PdfNames.Parent] = (this.context as PdfCosDictionary);
                            serializer.Context = stream;
                            serializer.DisposeBookmark = this.timerLength;
                            serializer.ParseContent(stream.DecodedStream, false, true, ancestors);
                            stream[PdfNames.Parent] = null;
                            // Child results are appended after the child finishes, keeping images
                            // in drawing order.
                            for (int i = 0; i < serializer.JoinClient.Count; i++)
                            {
                                this.cancelToken.Add(serializer.JoinClient[i]);
                            }
                            // Removing the stream after parsing lets the same nested content be
                            // drawn again elsewhere; only true cycles are blocked.
                            bool flag2 = ancestors.Remove(stream);
                            return;
                        }
                    }
                }
                else if (op == PdfContentStreamOperatorType.BeginImage)
                {
                    // The inline image dictionary is parsed from the start of the shared work
                    // buffer.
                    PdfCosDictionary dict = base.syncObjectHeader.ProcessResource(this.workBuffer, 0L, 0);
                    PdfVisualImage destination = new PdfVisualImage();
                    // Inline images have no resource name, so a null ID marks them apart from
                    // named XObjects.
                    destination.ImageID = null;
                    PdfPoint[] points = new PdfPoint[] { new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0) };
                    this.graphicsState.Peek().CTM.TransformPoints(points);
                    destination.ImageCorners = points;
                    destination.Width = dict.ConnectFile(ProcessAttribute.JoinLine(0x6698), 0);
                    // A width of 0 from the first key triggers a second encoded key; height below
                    // works the same way.
                    if (destination.Width == 0)
                    {
                        destination.Width = dict.ConnectFile(ProcessAttribute.JoinLine(0x357c), 0);
                    }
                    destination.Height = dict.ConnectFile(ProcessAttribute.JoinLine(0x66a5), 0);
                    if (destination.Height == 0)
                    {
                        destination.Height = dict.ConnectFile(ProcessAttribute.JoinLine(0x60d4), 0);
                    }
                    if (destination.DisplayWidth != 0.0)
                    {
                        destination.DpiX = (destination.Width * 0x48) / destination.DisplayWidth;
                    }
                    if (destination.DisplayHeight != 0.0)
                    {
                        destination.DpiY = (destination.Height * 0x48) / destination.DisplayHeight;
                    }
                    // One byte after the dictionary is always consumed; if it is a carriage return
                    // followed by a line feed, the line feed is consumed too, so CR LF skips two
                    // bytes and a single space skips one.
                    if (base.syncObjectHeader.CloneStore.ReadByte() == 13)
                    {
                        if (base.syncObjectHeader.CloneStore.Peek() == 10)
                        {
                            int num2 = base.syncObjectHeader.CloneStore.ReadByte();
                        }
                    }
                    // When the handler returns an image, its stream, color space and bit depth are
                    // used; otherwise these come from the dictionary, each with an alternate key
                    // tried when the first is missing or 0.
                    PdfVisualImage img = this.HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), dict, this.timerLength, null);
                    if (img != null)
                    {
                        destination.ImageStream = img.ImageStream;
                        destination.ColorSpace = img.ColorSpace;
                        destination.BitsPerComponent = img.BitsPerComponent;
                    }
                    else
                    {
                        PdfCosObject obj2 = dict[PdfNames.ColorSpace];
                        if (obj2 == null)
                        {
                            obj2 = dict[ProcessAttribute.JoinLine(0x76e48)];
                        }
                        if (obj2 != null)
                        {
                            destination.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(obj2);
                        }
                        destination.BitsPerComponent = dict.ConnectFile(PdfNames.BitsPerComponent, 0);
                        if (destination.BitsPerComponent == 0)
                        {
                            destination.BitsPerComponent = dict.ConnectFile(ProcessAttribute.JoinLine(0x9d357), 0);
                        }
                    }
                    this.cancelToken.Add(destination);
                }
            }
        }
    }
}
