/*
 * Walks a content stream and records the images it draws as PdfVisualImage entries. It covers
 * named image resources, images inside nested content streams reached through resources, and
 * inline images. It keeps its own graphics state stack for the save, restore and matrix operators,
 * because the current transformation matrix places each image on the page. The Disconnect flag
 * chooses between decoding image data and reading only dictionary entries. Nested parsers inherit
 * that flag and hand their images back to be appended to CheckIcon.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Resources;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;

namespace MivaFen.Xamarin.Android
{
    internal class TreeNodeEditor : PdfContentParser
    {
        /// <summary>
        /// Images in drawing order. A nested stream's images are appended at the point where that
        /// stream is drawn.
        /// </summary>
        private List<PdfVisualImage> images;
        /// <summary>
        /// When true, named images are decoded with PdfImageDecoder and the flag is also passed to
        /// HandleInlineImage. When false, named images get only their dictionary entries.
        /// </summary>
        private bool decodeImages;

        internal TreeNodeEditor(PdfContentStreamContainer container, byte[] buffer)
            :
            base(container, buffer)
        {
            images = new List<PdfVisualImage>();
        }

        internal TreeNodeEditor(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
            :
            base(container, state, buffer)
        {
            images = new List<PdfVisualImage>();
        }

        internal bool Disconnect
        {
            get
            {
                return this.decodeImages;
            }
            set
            {
                this.decodeImages = value;

            }
        }
        /// <summary>
        /// Returns the list field itself, so callers see and share the collected images.
        /// </summary>
        internal List<PdfVisualImage> CheckIcon
        {
            get
            {
                return images;
            }
        }

        /// <summary>
        /// Operators not listed here are ignored; there is no fallback to a base handler.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // The new state is filled from the current one and pushed, so matrix changes made
                // between save and restore are discarded when the state is popped.
                PdfGraphicsState newGS = new PdfGraphicsState();
                newGS.UpdateFromGraphicsState(this.graphicsState.Peek());
                this.graphicsState.Push(newGS);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState oldGS = this.graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Reads the six matrix operands from indices 1 to 6 and multiplies them into the
                // current state's CTM in place.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                PdfGraphicsState state = this.graphicsState.Peek();
                state.CTM.Multiply(matrix);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName imageName = objectOperands[0] as PdfCosName;
                // The operand names a resource under XObject in the current context dictionary. A
                // name that resolves to no stream is skipped.
                PdfCosStream image = PdfContentStreamContainer.EditImage(this.context as PdfCosDictionary, PdfNames.XObject, imageName) as PdfCosStream;
                if (image != null)
                {
                    PdfGraphicsState state = this.graphicsState.Peek();
                    // The subtype, read with an empty default, decides whether the stream is
                    // recorded as an image or parsed as nested content. Any other value is
                    // ignored.
                    string subtype = image.DetachStub(TextFileStack.ShowDomain(439), string.Empty);
                    if (subtype == TextFileStack.ShowDomain(12840))
                    {
                        PdfVisualImage img = null;

                        // With decoding off, only bits per component, colour space and the
                        // image-mask flag are read. When absent, these stay at 0, no colour space
                        // and false.
                        if (this.decodeImages)
                        {
                            img = PdfImageDecoder.Decode(image, false, true, false, null);
                        }
                        else
                        {
                            img = new PdfVisualImage();
                            img.BitsPerComponent = image.NavigateXmlFile(Core.PdfNames.BitsPerComponent, 0);
                            PdfCosObject colorSpace = image[Core.PdfNames.ColorSpace];
                            if (colorSpace != null)
                            {
                                img.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                            }
                            img.IsImageMask = image.GetKeyValueAsBool(Core.PdfNames.ImageMask, false);
                        }

                        img.CosStream = image;
                        img.ImageID = imageName.Value;
                        // An image fills the unit square of its user space, so transforming the
                        // square's four corners by the CTM gives its corners on the page. For
                        // example, a CTM that scales by 144 and 72 maps (1, 1) to (144, 72).
                        PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                        state.CTM.TransformPoints(corners);
                        img.ImageCorners = corners;
                        img.Width = image.NavigateXmlFile(TextFileStack.ShowDomain(25026), 0);
                        img.Height = image.NavigateXmlFile(TextFileStack.ShowDomain(25039), 0);

                        // DPI is pixels per 72 points of displayed size: a 600-pixel-wide image
                        // shown 144 points wide gives 600 * 72 / 144 = 300. A zero display size is
                        // skipped so the division never uses zero.
                        if (img.DisplayWidth != 0)
                        {
                            img.DpiX = img.Width * 72 / img.DisplayWidth;
                        }

                        if (img.DisplayHeight != 0)
                        {
                            img.DpiY = img.Height * 72 / img.DisplayHeight;
                        }

                        // A mask covers the same area, so it takes the image's display size and
                        // corners, while its DPI comes from its own pixel size.
                        if (img.Mask != null)
                        {
                            img.Mask.DisplayWidth = img.DisplayWidth;
                            img.Mask.DisplayHeight = img.DisplayHeight;
                            img.Mask.ImageCorners = corners;
                            if (img.Mask.DisplayWidth != 0)
                            {
                                img.Mask.DpiX = img.Mask.Width * 72 / img.Mask.DisplayWidth;
                            }

                            if (img.Mask.DisplayHeight != 0)
                            {
                                img.Mask.DpiY = img.Mask.Height * 72 / img.Mask.DisplayHeight;
                            }
                        }

                        this.images.Add(img);
                    }
                    else if (subtype == TextFileStack.ShowDomain(14871))
                    {
                        // A stream already being parsed higher up is skipped. This stops a stream
                        // that draws itself, directly or through other streams, from recursing
                        // without end.
                        if (ancestors.Contains(image))
                        {
                            return;
                        }
                        bool pushed = ancestors.Add(image);

                        // An optional Matrix on the nested stream is multiplied into a state made
                        // with PdfGraphicsState.Create, and that state is what the nested parser
                        // starts with.
                        PdfCosArray matrix = image[Core.PdfNames.Matrix] as PdfCosArray;
                        if (matrix != null)
                        {
                            PdfMatrix m = new PdfMatrix(matrix.RemoveNetwork());
                            state = PdfGraphicsState.Create(state);
                            state.CTM.Multiply(m);
                        }

                        TreeNodeEditor cp = new TreeNodeEditor(this.contentStreamContainer, state, this.workBuffer);
                        // The stream's Parent entry points to the current context only while the
                        // nested parser runs and is cleared afterwards.
                        image[Core.PdfNames.Parent] = this.context as PdfCosDictionary;
                        cp.Context = image;
                        // The nested parser shares the container and work buffer and uses the same
                        // decoding choice.
                        cp.Disconnect = this.decodeImages;
                        cp.ParseContent(image.DecodedStream, false, true, ancestors);
                        image[Core.PdfNames.Parent] = null;

                        for (int i = 0; i < cp.CheckIcon.Count; i++)
                        {
                            this.images.Add(cp.CheckIcon[i]);
                        }

                        // Because the stream is removed after its parse, only cycles are blocked:
                        // the same stream drawn twice by siblings is parsed both times.
                        bool removed = ancestors.Remove(image);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // Reads the inline image dictionary from the work buffer. Inline images have no
                // resource name, so ImageID stays null.
                PdfCosDictionary props = this.valuesEnabled.PrintDockingPane(this.workBuffer, 0L, 0);
                PdfVisualImage img = new PdfVisualImage();
                img.ImageID = null;

                PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                PdfGraphicsState state = this.graphicsState.Peek();
                state.CTM.TransformPoints(corners);
                img.ImageCorners = corners;

                // Width and height fall back to a second key when the first gives 0.
                img.Width = props.NavigateXmlFile(TextFileStack.ShowDomain(25026), 0);
                if (img.Width == 0)
                {
                    img.Width = props.NavigateXmlFile(TextFileStack.ShowDomain(13143), 0);
                }

                img.Height = props.NavigateXmlFile(TextFileStack.ShowDomain(25039), 0);
                if (img.Height == 0)
                {
                    img.Height = props.NavigateXmlFile(TextFileStack.ShowDomain(25777), 0);
                }

                if (img.DisplayWidth != 0)
                {
                    img.DpiX = img.Width * 72 / img.DisplayWidth;
                }

                if (img.DisplayHeight != 0)
                {
                    img.DpiY = img.Height * 72 / img.DisplayHeight;
                }

                // One separator byte after the dictionary is consumed, or both bytes of a CR LF
                // pair (13 then 10), so the next read starts at the image data.
                int ch = this.valuesEnabled.ReduceOutline.ReadByte();
                if (ch == 13 && this.valuesEnabled.ReduceOutline.Peek() == 10)
                {
                    ch = this.valuesEnabled.ReduceOutline.ReadByte();
                }
                // If HandleInlineImage returns an image, its stream, colour space and bits per
                // component are used. Otherwise these come from the dictionary, each with a
                // fallback key, and the recorded image has no stream.
                PdfVisualImage cimg = this.HandleInlineImage(new PdfContentStreamContainer(this.context as PdfCosDictionaryContainer), props, this.decodeImages, null);

                if (cimg != null)
                {
                    img.ImageStream = cimg.ImageStream;
                    img.ColorSpace = cimg.ColorSpace;
                    img.BitsPerComponent = cimg.BitsPerComponent;
                }
                else
                {
                    PdfCosObject colorSpace = props[Core.PdfNames.ColorSpace];
                    if (colorSpace == null)
                    {
                        colorSpace = props[TextFileStack.ShowDomain(452307)];
                    }
                    if (colorSpace != null)
                    {
                        img.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
                    }

                    img.BitsPerComponent = props.NavigateXmlFile(Core.PdfNames.BitsPerComponent, 0);
                    if (img.BitsPerComponent == 0)
                    {
                        img.BitsPerComponent = props.NavigateXmlFile(TextFileStack.ShowDomain(622676), 0);
                    }
                }

                this.images.Add(img);
            }
        }
    }
}
