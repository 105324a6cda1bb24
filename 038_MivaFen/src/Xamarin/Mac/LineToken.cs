/*
 * Walks a PDF content stream and collects a record for the images it draws, both named XObject
 * images and inline images, with their page-space corners and effective resolution. Save, restore
 * and matrix operators are tracked on the inherited graphics-state stack so the current
 * transformation matrix is correct when an image is reached. A Form XObject is parsed by a child
 * LineToken that shares the ancestors set, and the child's images are appended to this parser's
 * list once it finishes. HideQueue chooses between full decoding of XObject images and reading
 * only their dictionary; it is copied to child parsers and passed to inline-image handling.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
    internal class LineToken : PdfContentParser
    {
        /// <summary>
        /// When true, XObject images are decoded through PdfImageDecoder; when false (the default),
        /// only bit depth, color space and the ImageMask flag are read.
        /// </summary>
        bool userDataInitialized;
        /// <summary>
        /// Images in drawing order; a nested form's images are added after the form has been fully
        /// parsed.
        /// </summary>
        List<PdfVisualImage> filterInitialized;

        internal LineToken(PdfContentStreamContainer addressInstance, byte[] queryHeader) : base(addressInstance, queryHeader)
        {
            filterInitialized = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Lets a nested form's parser start from the calling parser's graphics state.
        /// </summary>
        internal LineToken(PdfContentStreamContainer addressInstance, PdfGraphicsState queryHeader, byte[] currentCategory) : base(addressInstance, queryHeader, currentCategory)
        {
            filterInitialized = new List<PdfVisualImage>();
        }

        internal bool HideQueue
        {
            get { return userDataInitialized; }
            set { userDataInitialized = value; }
        }

        internal List<PdfVisualImage> PrintAssembly
        {
            get { return filterInitialized; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushing a copy means later changes to the top state leave the saved state
                // untouched until it is popped.
                PdfGraphicsState state = new PdfGraphicsState();
                state.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(state);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState state = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Only indices 1 to 6 become matrix components, so at least seven entries are
                // required; shorter or missing operands leave the CTM unchanged.
                if (doubleOperands == null || doubleOperands.Length < 7)
                {
                    return;
                }

                var matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                // The CTM of the top state is modified in place, so the change lasts until the
                // matching restore pops it.
                graphicsState.Peek().CTM.Multiply(matrix);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                if (objectOperands == null || objectOperands.Count < 1)
                {
                    return;
                }

                PdfCosName name = objectOperands[0] as PdfCosName;

                if (name == null)
                {
                    return;
                }

                // The name is resolved under XObject in the current context; if it doesn't resolve
                // to a stream, the operator is ignored.
                PdfCosStream currentForm = PdfContentStreamContainer.DetachConnection(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

                if (currentForm != null)
                {
                    PdfGraphicsState state = graphicsState.Peek();

                    // An empty default means any subtype other than Image or Form is skipped.
                    string subType = currentForm.AddDomain("Subtype", "");

                    if (subType == "Image")
                    {
                        PdfVisualImage image = null;

                        if (userDataInitialized)
                        {
                            image = PdfImageDecoder.Decode(currentForm, false, true, false, null);
                        }
                        else
                        {
                            image = new PdfVisualImage();
                            image.BitsPerComponent = currentForm.OrderStub(PdfNames.BitsPerComponent, 0);

                            var colorSpace = currentForm[PdfNames.ColorSpace];

                            if (colorSpace != null)
                            {
                                image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }

                            image.IsImageMask = currentForm.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }

                        image.CosStream = currentForm;
                        image.ImageID = name.Value;

                        // The unit square mapped through the CTM gives the image's placement on
                        // the page. For example, a CTM scaling by 200 and 100 and translating by
                        // 50,50 yields corners (50,50), (250,50), (250,150), (50,150).
                        PdfPoint[] points = new PdfPoint[] {  new PdfPoint(0, 0),
                                                        new PdfPoint(1, 0),
                                                        new PdfPoint(1, 1),
                                                        new PdfPoint(0, 1) };

                        state.CTM.TransformPoints(points);

                        image.ImageCorners = points;

                        image.Width = currentForm.OrderStub("Width", 0);
                        image.Height = currentForm.OrderStub("Height", 0);

                        // Resolution is pixels times 72 over the displayed size in points; 400
                        // pixels shown across 200 points gives 144. A zero display size leaves the
                        // DPI unset rather than dividing by zero.
                        if (image.DisplayWidth != 0)
                        {
                            image.DpiX = (image.Width * 72) / image.DisplayWidth;
                        }

                        if (image.DisplayHeight != 0)
                        {
                            image.DpiY = (image.Height * 72) / image.DisplayHeight;
                        }

                        // A mask covers the same area as its image, so it takes the image's
                        // display size, but its DPI comes from its own pixel dimensions.
                        if (image.Mask != null)
                        {
                            image.Mask.DisplayWidth = image.DisplayWidth;
                            image.Mask.DisplayHeight = image.DisplayHeight;

                            image.ImageCorners = points;

                            if (image.Mask.DisplayWidth != 0)
                            {
                                image.Mask.DpiX = (image.Mask.Width * 72) / image.Mask.DisplayWidth;
                            }

                            if (image.Mask.DisplayHeight != 0)
                            {
                                image.Mask.DpiY = (image.Mask.Height * 72) / image.Mask.DisplayHeight;
                            }
                        }

                        filterInitialized.Add(image);
                    }
                    else if (subType == "Form")
                    {
                        // A form already on the current nesting chain is skipped, which stops a
                        // form that draws itself, directly or through others, from recursing
                        // forever.
                        if (ancestors.Contains(currentForm))
                        {
                            return;
                        }

                        // The form stays in the set only while it is being parsed and is removed
                        // afterwards, so sibling uses of the same form are still processed.
                        bool added = ancestors.Add(currentForm);

                        // When the form has a Matrix, it is combined into the child's starting
                        // state; without one, the child starts from the current top state.
                        var matrixArray = currentForm[PdfNames.Matrix] as PdfCosArray;

                        if (matrixArray != null)
                        {
                            PdfMatrix matrix = new PdfMatrix(matrixArray.SelectDialog());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(matrix);
                        }

                        // The child shares the container and work buffer, so it reads with the
                        // same resources as this parser.
                        LineToken parser = new LineToken(contentStreamContainer, state, workBuffer);

                        // The Parent link to the calling context exists only while the form is
                        // parsed and is cleared once parsing returns.
                        currentForm[PdfNames.Parent] = context as PdfCosDictionary;
                        parser.Context = currentForm;

                        parser.HideQueue = userDataInitialized;
                        parser.ParseContent(currentForm.DecodedStream, false, true, ancestors);
                        currentForm[PdfNames.Parent] = null;


                        // The child's images are appended after everything this parser collected
                        // before the form was drawn.
                        for (int i = 0; i < parser.PrintAssembly.Count; i++)
                        {
                            filterInitialized.Add(parser.PrintAssembly[i]);
                        }

                        bool removed = ancestors.Remove(currentForm);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The inline image's dictionary is read from the work buffer through lastManager.
                PdfCosDictionary dict = lastManager.ConnectActivity(workBuffer, 0, 0);

                PdfVisualImage image = new PdfVisualImage();
                image.ImageID = null;

                PdfPoint[] points = new PdfPoint[] {  new PdfPoint(0, 0),
                                                      new PdfPoint(1, 0),
                                                      new PdfPoint(1, 1),
                                                      new PdfPoint(0, 1) };

                graphicsState.Peek().CTM.TransformPoints(points);

                image.ImageCorners = points;

                // Inline images may use the short keys W, H, CS and BPC. Each short key is tried
                // only when the full key yields 0 or null.
                image.Width = dict.OrderStub("Width", 0);

                if (image.Width == 0)
                {
                    image.Width = dict.OrderStub("W", 0);
                }

                image.Height = dict.OrderStub("Height", 0);

                if (image.Height == 0)
                {
                    image.Height = dict.OrderStub("H", 0);
                }

                if (image.DisplayWidth != 0)
                {
                    image.DpiX = (image.Width * 72) / image.DisplayWidth;
                }

                if (image.DisplayHeight != 0)
                {
                    image.DpiY = (image.Height * 72) / image.DisplayHeight;
                }

                // One byte after the dictionary is always consumed. If it is CR followed by LF,
                // the LF is consumed too, so the CR-LF pair counts as one separator before the
                // image data.
                if (lastManager.JoinPlugin.ReadByte() == 13)
                {
                    if (lastManager.JoinPlugin.Peek() == 10)
                    {
                        int ch = lastManager.JoinPlugin.ReadByte();
                    }
                }

                // When HandleInlineImage returns a result, its stream, color space and bit depth
                // are used. Otherwise, color space and bit depth come from the dictionary and no
                // image stream is set.
                PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), dict, userDataInitialized, null);

                if (inlineImage != null)
                {
                    image.ImageStream = inlineImage.ImageStream;
                    image.ColorSpace = inlineImage.ColorSpace;
                    image.BitsPerComponent = inlineImage.BitsPerComponent;
                }
                else
                {
                    var colorSpace = dict[PdfNames.ColorSpace];

                    if (colorSpace == null)
                    {
                        colorSpace = dict["CS"];
                    }

                    if (colorSpace != null)
                    {
                        image.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }

                    image.BitsPerComponent = dict.OrderStub(PdfNames.BitsPerComponent, 0);

                    if (image.BitsPerComponent == 0)
                    {
                        image.BitsPerComponent = dict.OrderStub("BPC", 0);
                    }
                }

                // The image is recorded even when HandleInlineImage returned null, with whatever
                // fields could be filled from the dictionary.
                filterInitialized.Add(image);
            }
        }
    }
}
