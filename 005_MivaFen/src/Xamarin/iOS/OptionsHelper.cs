/*
 * Walks a PDF content stream and collects the images it draws as PdfVisualImage entries, each with
 * where it lands on the page. The PdfContentParser base calls HandleOperator for each operator,
 * and it keeps the graphics-state stack in step with save, restore and matrix operators so the
 * current transformation is right when an image is met. Named streams of one subtype become image
 * entries. Streams of another subtype are parsed by a child OptionsHelper that shares the
 * container, current state and ancestors set, and the child's images are appended here. Set
 * IncreaseStub before parsing and read JoinDatabase afterwards.
 */
using MivaFen.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Text;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
    class OptionsHelper : PdfContentParser
    {
        /// <summary>
        /// When true, named images are fully decoded, and inline images are handled in that mode
        /// too; when false, only their metadata is read.
        /// </summary>
        private bool rootWrapper;
        /// <summary>
        /// Images found so far, in the order they are drawn, including those gathered by nested
        /// parsers.
        /// </summary>
        private List<MivaFen.Content.PdfVisualImage> optionsHandle;
        internal OptionsHelper(PdfContentStreamContainer nodeInitialized, byte[] nextData)
            : base(nodeInitialized, nextData)
        {
            optionsHandle = new List<MivaFen.Content.PdfVisualImage>();
        }

        internal OptionsHelper(PdfContentStreamContainer nodeInitialized, PdfGraphicsState nextData, byte[] childId)
            : base(nodeInitialized, nextData, childId)
        {
            optionsHandle = new List<MivaFen.Content.PdfVisualImage>();
        }

        /// <summary>
        /// Must be set before parsing to take effect, and it is copied to every nested parser so
        /// the whole tree uses one mode.
        /// </summary>
        internal bool IncreaseStub
        {
            get
            {
                return this.rootWrapper;
            }

            set
            {
                this.rootWrapper = value;
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a caller can see or change the parser's own
        /// results.
        /// </summary>
        internal List<MivaFen.Content.PdfVisualImage> JoinDatabase
        {
            get
            {
                return optionsHandle; ;
            }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Pushing a copy of the top state means changes made before the matching restore
            // affect only the copy, and the pop then brings back the earlier state.
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(this.graphicsState.Peek());
                this.graphicsState.Push(newState);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState state = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                PdfMatrix newCtm = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                // The top state's CTM is changed in place, so the new matrix affects everything
                // drawn until that state is popped.
                this.graphicsState.Peek().CTM.Multiply(newCtm);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName name = objectOperands[0] as PdfCosName;
                // The name operand is looked up among the current context's resources, and a
                // missing or non-stream entry gives null, so the operator is ignored.
                PdfCosStream image = PdfContentStreamContainer.CheckFunction(this.context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;
                if (image != null)
                {
                    PdfGraphicsState graphicsState = this.graphicsState.Peek();
                    string subType = image.ReplaceContext(SelectionResolver.NavigateProcess(439), "");
                    if (subType == SelectionResolver.NavigateProcess(12840))
                    {
                        PdfVisualImage imageShape = null;
                        // Full decoding is done only when the flag is set; otherwise only bits per
                        // component, colour space and the image-mask flag are read from the stream
                        // dictionary.
                        if (this.rootWrapper)
                        {
                            imageShape = MivaFen.Imaging.PdfImageDecoder.Decode(image, false, true, false, null);
                        }
                        else
                        {
                            imageShape = new PdfVisualImage();
                            imageShape.BitsPerComponent = image.ListActivator(PdfNames.BitsPerComponent, 0);
                            PdfCosObject cs = image[PdfNames.ColorSpace];
                            if (cs != null)
                            {
                                imageShape.ColorSpace = Graphics.PdfColorSpace.CreateFromCosColorSpace(cs);
                            }
                            imageShape.IsImageMask = image.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }
                        imageShape.CosStream = image;
                        imageShape.ImageID = name.Value;
                        // An image fills the unit square in its own space, so mapping the four
                        // corners through the CTM gives its placement; with a CTM that scales by
                        // 200 and 100 and moves by 50,50, the corners become (50,50), (250,50),
                        // (250,150) and (50,150).
                        PdfPoint[] points = new PdfPoint[]{ new PdfPoint(0.0, 0.0),
                                                    new PdfPoint(1.0, 0.0),
                                                    new PdfPoint(1.0, 1.0),
                                                    new PdfPoint(0.0, 1.0) };
                        graphicsState.CTM.TransformPoints(points);
                        imageShape.ImageCorners = points;
                        imageShape.Width = image.ListActivator(SelectionResolver.NavigateProcess(25679), 0);
                        imageShape.Height = image.ListActivator(SelectionResolver.NavigateProcess(25692), 0);
                        // DPI is pixels per 72 display units: 600 pixels across a display width of
                        // 144 gives 600 * 72 / 144 = 300. A zero display size is skipped so the
                        // division cannot fail.
                        if (imageShape.DisplayWidth != 0)
                            imageShape.DpiX = imageShape.Width * 72 / imageShape.DisplayWidth;
                        if (imageShape.DisplayHeight != 0)
                            imageShape.DpiY = imageShape.Height * 72 / imageShape.DisplayHeight;
                        // A mask gets the image's display size and corners, so both line up, and
                        // its DPI comes from its own pixel size.
                        if (imageShape.Mask != null)
                        {
                            imageShape.Mask.DisplayWidth = imageShape.DisplayWidth;
                            imageShape.Mask.DisplayHeight = imageShape.DisplayHeight;
                            imageShape.Mask.ImageCorners = points;
                            if (imageShape.Mask.DisplayWidth != 0)
                                imageShape.Mask.DpiX = imageShape.Mask.Width * 72 / imageShape.Mask.DisplayWidth;
                            if (imageShape.Mask.DisplayHeight != 0)
                                imageShape.Mask.DpiY = imageShape.Mask.Height * 72 / imageShape.Mask.DisplayHeight;
                        }
                        optionsHandle.Add(imageShape);
                    }
                    else if (subType == SelectionResolver.NavigateProcess(14871))
                    {
                        // The ancestors set holds the streams being parsed on the current nesting
                        // path, so a stream that draws itself, directly or through others, is
                        // skipped instead of recursing forever.
                        if (ancestors.Contains(image))
                        {
                            return;
                        }
                        ancestors.Add(image);
                        PdfCosArray matrix = image[PdfNames.Matrix] as PdfCosArray;
                        if (matrix != null)
                        {
                            PdfMatrix mult = new PdfMatrix(matrix.PublishToolbox());
                            // The multiply acts on the state returned by Create, and that state is
                            // handed to the nested parser.
                            graphicsState = PdfGraphicsState.Create(graphicsState);
                            graphicsState.CTM.Multiply(mult);
                        }
                        OptionsHelper parser = new OptionsHelper(this.contentStreamContainer, graphicsState, workBuffer);
                        // The parent link is set only while the nested stream is parsed and is
                        // cleared afterwards.
                        image[PdfNames.Parent] = this.context as PdfCosDictionary;
                        parser.Context = image;
                        parser.IncreaseStub = this.rootWrapper;
                        parser.ParseContent(image.DecodedStream, false, true, ancestors);
                        image[PdfNames.Parent] = null;
                        for (int i = 0; i < parser.JoinDatabase.Count; i++)
                        {
                            optionsHandle.Add(parser.JoinDatabase[i]);
                        }
                        // Removing the stream after its parse lets it be drawn again later at the
                        // same level; only nesting within itself is cut off.
                        bool status = ancestors.Remove(image);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image's dictionary is read from this parser's own input; a missing
                // width or height key is retried under a second key.
                PdfCosDictionary dict = this.cancelDisposed.SplitBookmark(workBuffer, 0L, 0);
                PdfVisualImage resultPath = new PdfVisualImage();
                resultPath.ImageID = null;
                PdfPoint[] points = new PdfPoint[]{ new PdfPoint(0.0, 0.0),
                                                    new PdfPoint(1.0, 0.0),
                                                    new PdfPoint(1.0, 1.0),
                                                    new PdfPoint(0.0, 1.0) };
                graphicsState.Peek().CTM.TransformPoints(points);
                resultPath.ImageCorners = points;
                resultPath.Width = dict.ListActivator(SelectionResolver.NavigateProcess(25679), 0);
                if (resultPath.Width == 0)
                    resultPath.Width = dict.ListActivator(SelectionResolver.NavigateProcess(13143), 0);
                resultPath.Height = dict.ListActivator(SelectionResolver.NavigateProcess(25692), 0);
                if (resultPath.Height == 0)
                    resultPath.Height = dict.ListActivator(SelectionResolver.NavigateProcess(26430), 0);
                if (resultPath.DisplayWidth != 0)
                    resultPath.DpiX = resultPath.Width * 72 / resultPath.DisplayWidth;
                if (resultPath.DisplayHeight != 0)
                    resultPath.DpiY = resultPath.Height * 72 / resultPath.DisplayHeight;
                // A byte is always consumed here; if it is 13 and the next is 10, that one is
                // consumed too, so the image data starts after the full line break.
                if (this.cancelDisposed.ResolveServer.ReadByte() == 13 && this.cancelDisposed.ResolveServer.Peek() == 10)
                    this.cancelDisposed.ResolveServer.ReadByte();
                // When this call returns an image, its stream, colour space and bits per component
                // are used; otherwise those values are read from the dictionary under either of
                // two keys.
                PdfVisualImage newImage = HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), dict, this.rootWrapper, null);
                if (newImage != null)
                {
                    resultPath.ImageStream = newImage.ImageStream;
                    resultPath.ColorSpace = newImage.ColorSpace;
                    resultPath.BitsPerComponent = newImage.BitsPerComponent;
                }
                else
                {
                    PdfCosObject cs = dict[PdfNames.ColorSpace];
                    if (cs == null)
                        cs = dict[SelectionResolver.NavigateProcess(452307)];
                    if (cs != null)
                    {
                        resultPath.ColorSpace = Graphics.PdfColorSpace.CreateFromCosColorSpace(cs);
                    }
                    resultPath.BitsPerComponent = dict.ListActivator(PdfNames.BitsPerComponent, 0);
                    if (resultPath.BitsPerComponent == 0)
                        resultPath.BitsPerComponent = dict.ListActivator(SelectionResolver.NavigateProcess(622697), 0);
                }
                optionsHandle.Add(resultPath);
            }
        }
    }
}
