/*
 * Collects the images a PDF content stream draws, both image XObjects and inline images, into a
 * list along with each image's corners on the page. The base parser calls HandleOperator for each
 * operator. That method keeps a stack of graphics states through save, restore and matrix
 * concatenation, so the current transformation matrix is correct when an image is met. A form
 * XObject is parsed by a child instance that shares the ancestors set and the work buffer, and the
 * child's images are then appended here. PublishTemplate is read whenever an image is handled, so
 * set it before parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

using MivaFen.Imaging;

using MivaFen.Content;

namespace MivaFen.Win
{
    internal class WindowType : PdfContentParser
    {
        /// <summary>
        /// When false, XObject images are not decoded: only BitsPerComponent, ColorSpace and
        /// ImageMask are read from the stream dictionary. The flag is also handed to child parsers
        /// and to inline image handling.
        /// </summary>
        bool decodeImages;
        /// <summary>
        /// Images in drawing order. A form's images are appended once its nested parse finishes, so
        /// they take the place of the form's Do operator.
        /// </summary>
        List<PdfVisualImage> images;

        internal WindowType(PdfContentStreamContainer container, byte[] buffer)
            : base(container, buffer)
        {
            images = new List<PdfVisualImage>();
        }

        /// <summary>
        /// Used for nested forms, which must start from the graphics state in force where the form
        /// is drawn.
        /// </summary>
        internal WindowType(PdfContentStreamContainer container, PdfGraphicsState initialGraphicsState, byte[] buffer)
            : base(container, initialGraphicsState, buffer)
        {
            images = new List<PdfVisualImage>();
        }

        internal bool PublishTemplate
        {
            get { return decodeImages; }
            set { decodeImages = value; }
        }

        internal List<PdfVisualImage> ReduceCommand
        {
            get { return images; }
        }

        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // Pushes a new state filled from the current top, so changes made after the save
                // are dropped again on restore.
                PdfGraphicsState gsCopy = new PdfGraphicsState();
                gsCopy.UpdateFromGraphicsState(graphicsState.Peek());
                graphicsState.Push(gsCopy);
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                PdfGraphicsState gs = graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                // Operands 1 through 6 form the matrix. Multiplying it into the top state's CTM
                // means later corner transforms include it.
                PdfMatrix matrix = new PdfMatrix(doubleOperands[1], doubleOperands[2], doubleOperands[3], doubleOperands[4], doubleOperands[5], doubleOperands[6]);
                graphicsState.Peek().CTM.Multiply(matrix);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosName xObjectName = objectOperands[0] as PdfCosName;

                // Looks the name up in the XObject resources of the current context. A null
                // result, because the name is missing or is not a stream, makes the operator a
                // no-op.
                PdfCosStream cosStream = PdfContentStreamContainer.AllocateTreeNode(context as PdfCosDictionary, PdfNames.XObject, xObjectName) as PdfCosStream;

                if (cosStream != null)
                {
                    PdfGraphicsState gsCopy = graphicsState.Peek();

                    // An empty default means a stream without this entry matches neither branch
                    // below and is skipped.
                    string subtype = cosStream.FreeProject(TreeNodeStream.RebuildEmulator(1103), "");
                    if (subtype == TreeNodeStream.RebuildEmulator(13389))
                    {
                        PdfVisualImage pdfImage = null;

                        if (decodeImages)
                        {
                            pdfImage = PdfImageDecoder.Decode(cosStream, false, true, false, null);
                        }
                        else
                        {
                            pdfImage = new PdfVisualImage();
                            pdfImage.BitsPerComponent = cosStream.AttachCondition(PdfNames.BitsPerComponent, 0);

                            PdfCosObject colorSpaceObj = cosStream[PdfNames.ColorSpace];

                            if (colorSpaceObj != null)
                            {
                                pdfImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObj);
                            }

                            pdfImage.IsImageMask = cosStream.GetKeyValueAsBool(PdfNames.ImageMask, false);
                        }

                        pdfImage.CosStream = cosStream;

                        pdfImage.ImageID = xObjectName.Value;

                        // Image space is the unit square. Mapping it through the CTM gives the
                        // page-space corners. For example, a CTM scaling by 200 and 100 and
                        // translating by 50,50 gives (50,50), (250,50), (250,150), (50,150).
                        PdfPoint[] corners = { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                        gsCopy.CTM.TransformPoints(corners);
                        pdfImage.ImageCorners = corners;

                        // A missing entry leaves the size at 0.
                        pdfImage.Width = cosStream.AttachCondition(TreeNodeStream.RebuildEmulator(26264), 0);
                        pdfImage.Height = cosStream.AttachCondition(TreeNodeStream.RebuildEmulator(26277), 0);

                        // Pixels per 72 units of display size. For example, 600 pixels shown
                        // across 144 units gives 600*72/144 = 300. A zero display size leaves the
                        // DPI unset and avoids division by zero.
                        if (pdfImage.DisplayWidth != 0)
                        {
                            pdfImage.DpiX = pdfImage.Width * 72 / pdfImage.DisplayWidth;
                        }

                        if (pdfImage.DisplayHeight != 0)
                        {
                            pdfImage.DpiY = pdfImage.Height * 72 / pdfImage.DisplayHeight;
                        }

                        // The mask is given its image's display size, but its DPI comes from the
                        // mask's own pixel dimensions.
                        if (pdfImage.Mask != null)
                        {
                            pdfImage.Mask.DisplayWidth = pdfImage.DisplayWidth;
                            pdfImage.Mask.DisplayHeight = pdfImage.DisplayHeight;

                            pdfImage.ImageCorners = corners;

                            if (pdfImage.Mask.DisplayWidth != 0)
                            {
                                pdfImage.Mask.DpiX = pdfImage.Mask.Width * 72 / pdfImage.Mask.DisplayWidth;
                            }

                            if (pdfImage.Mask.DisplayHeight != 0)
                            {
                                pdfImage.Mask.DpiY = pdfImage.Mask.Height * 72 / pdfImage.Mask.DisplayHeight;
                            }
                        }

                        images.Add(pdfImage);

                    }
                    else if (subtype == TreeNodeStream.RebuildEmulator(14802))
                    {
                        // prevent recursion

                        if (ancestors.Contains(cosStream))
                        {
                            return;
                        }

                        bool dataState = ancestors.Add(cosStream);

                        PdfCosArray formMatrixArray = cosStream[PdfNames.Matrix] as PdfCosArray;
                        PdfMatrix formMatrix;

                        // Without a Matrix entry, the child starts from the current state
                        // unchanged.
                        if (formMatrixArray != null)
                        {
                            formMatrix = new PdfMatrix(formMatrixArray.ShowDevice());
                            gsCopy = PdfGraphicsState.Create(gsCopy);
                            gsCopy.CTM.Multiply(formMatrix);
                        }

                        // The child shares the container and work buffer, and gets the same decode
                        // setting on the next lines.
                        WindowType parser = new WindowType(contentStreamContainer, gsCopy, workBuffer);
                        // Parent points at the enclosing context only for the length of the nested
                        // parse, and is cleared right after it.
                        cosStream[PdfNames.Parent] = context as PdfCosDictionary;

                        parser.Context = cosStream;
                        parser.PublishTemplate = decodeImages;
                        parser.ParseContent(cosStream.DecodedStream, false, true, ancestors);

			            cosStream[PdfNames.Parent] = null;

                        for (int i = 0; i < parser.ReduceCommand.Count; i++)
                        {
                            images.Add(parser.ReduceCommand[i]);
                        }

                        // Removed after the parse, so a later use of the same form elsewhere on
                        // the page is still parsed.
                        ancestors.Remove(cosStream);
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The dictionary returned here supplies the inline image's parameters.
                PdfCosDictionary imageDict = addressID.RemoveContext(workBuffer, 0, 0);

                PdfVisualImage pdfImage = new PdfVisualImage();

                // Inline images have no resource name to record.
                pdfImage.ImageID = null;

                PdfPoint[] corners = { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };

                graphicsState.Peek().CTM.TransformPoints(corners);
                pdfImage.ImageCorners = corners;

                pdfImage.Width = imageDict.AttachCondition(TreeNodeStream.RebuildEmulator(26264), 0);

                // When the first key yields 0, a second key is tried for the same value. The same
                // applies to Height below.
                if (pdfImage.Width == 0)
                {
                    pdfImage.Width = imageDict.AttachCondition(TreeNodeStream.RebuildEmulator(13692), 0);
                }

                pdfImage.Height = imageDict.AttachCondition(TreeNodeStream.RebuildEmulator(26277), 0);

                if (pdfImage.Height == 0)
                {
                    pdfImage.Height = imageDict.AttachCondition(TreeNodeStream.RebuildEmulator(24788), 0);
                }

                if (pdfImage.DisplayWidth != 0)
                {
                    pdfImage.DpiX = pdfImage.Width * 72 / pdfImage.DisplayWidth;
                }

                if (pdfImage.DisplayHeight != 0)
                {
                    pdfImage.DpiY = pdfImage.Height * 72 / pdfImage.DisplayHeight;
                }

                // read after the ID operator till the EI
                if (addressID.CopyEmulator.ReadByte() == 13)
                {                    
                    if (addressID.CopyEmulator.Peek() == 10)
                    {
                        addressID.CopyEmulator.ReadByte();
                    }
                }

                // When the handler returns an image, its stream, color space and bit depth are
                // used. Otherwise those fields are read straight from the dictionary.
                PdfVisualImage inlinedImage = HandleInlineImage(new PdfContentStreamContainer(context as PdfCosDictionaryContainer), imageDict, decodeImages, null);

                if (inlinedImage != null)
                {
                    pdfImage.ImageStream = inlinedImage.ImageStream;
                    pdfImage.ColorSpace = inlinedImage.ColorSpace;
                    pdfImage.BitsPerComponent = inlinedImage.BitsPerComponent;
                }
                else
                {
                    PdfCosObject colorSpaceObj = imageDict[PdfNames.ColorSpace];

                    // Falls back to a second key when the first is absent. If neither is present,
                    // the color space stays unset.
                    if (colorSpaceObj == null)
                    {
                        colorSpaceObj = imageDict[TreeNodeStream.RebuildEmulator(486984)];
                    }

                    if (colorSpaceObj != null)
                    {
                        pdfImage.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObj);
                    }

                    pdfImage.BitsPerComponent = imageDict.AttachCondition(PdfNames.BitsPerComponent, 0);

                    // A 0 result from the first key triggers the same kind of fallback.
                    if (pdfImage.BitsPerComponent == 0)
                    {
                        pdfImage.BitsPerComponent = imageDict.AttachCondition(TreeNodeStream.RebuildEmulator(643927), 0);
                    }
                }

                // Inline images are added even when no image data was produced, so their placement
                // and size are still reported.
                images.Add(pdfImage);
            }
        }
    }
}
