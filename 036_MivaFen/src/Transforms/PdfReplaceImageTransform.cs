/*
 * Filters a page's content-stream operators so that subscribers to ReplaceImage can swap or drop
 * each image drawn through an XObject. For an image-drawing operator, it looks up the operator's
 * name in the Resources/XObject dictionary of Context, optionally decodes that stream, and raises
 * the event. Other operators, and image operators when either dictionary is absent, go to output
 * unchanged. Context must be set before operators arrive, as PdfPageTransformer.ApplyTransform
 * does.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents transform for replace, remove image transformation for <see cref="PdfPageTransformer"/>.
    /// </summary>
    public class PdfReplaceImageTransform : PdfPageTransform
    {
        EventHandler<PdfReplaceImageEventArgs> _ReplaceImage;
        bool _DecodeOldImage;

        /// <summary>
        /// Initializes instance of the <see cref="PdfReplaceImageTransform"/> class.
        /// </summary>
        public PdfReplaceImageTransform() { _DecodeOldImage = false; }

        /// <summary>
        /// Occurs when image should be replaced.
        /// </summary>
        public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage
        {
            add { _ReplaceImage += value; }
            remove { _ReplaceImage -= value; }
        }

        /// <summary>
        /// Gets or sets whether to pass decoded image to the event handler when ReplaceImage event is fired.
        /// </summary>
        public bool DecodeOldImage { get { return _DecodeOldImage; } set { _DecodeOldImage = value; } }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            var imageCmd = input as PdfDisplayImageXObjectOperator;

            if (imageCmd != null)
            {
                var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    var xObject = resources[PdfNames.XObject] as PdfCosDictionary;

                    if (xObject != null)
                    {
                        var img = xObject[imageCmd.ImageID] as PdfCosStream;
                        
                        // A name with no stream behind it clears input, so the operator is dropped
                        // unless a handler asks for a replacement; the event still fires, with a
                        // null decoded image.
                        if(img == null)
                        {
                            input = null;
                        }

                        // Decoding runs only when DecodeOldImage is true, so otherwise handlers
                        // get OldImage as null.
                        PdfVisualImage decodedImage = (img != null && _DecodeOldImage) ? PdfImageDecoder.InsertMethod(img) : null;

                        if (_ReplaceImage != null)
                        {
                            var args = new PdfReplaceImageEventArgs(decodedImage, imageCmd.ImageID);

                            _ReplaceImage(this, args);

                            // Replaced is set by assigning either NewImage or NewImageID. A
                            // handler that sets only NewImageID reaches the else branch and
                            // deletes the image entry and its operator.
                            if (args.Replaced)
                            {
                                if (args.NewImage != null)
                                {
                                    // The replacement is stored under NewImageID, which defaults
                                    // to the old ID, so setting only NewImage overwrites the
                                    // original entry in place.
                                    xObject[args.NewImageID] = args.NewImage.OrderEditor;

                                    input = new PdfDisplayImageXObjectOperator(args.NewImageID);
                                }
                                else
                                {
                                    input = null;
                                    xObject[imageCmd.ImageID] = null;
                                }
                            }
                        }
                    }                    
                }
            }

            if (input != null)
            {
                output.Add(input);
            }
        }
    }
}
