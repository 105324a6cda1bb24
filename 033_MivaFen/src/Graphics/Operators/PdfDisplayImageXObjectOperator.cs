/*
 * Represents a display-XObject operator for an image, identified by ImageID. When built
 * internally, it also carries the raw image stream and an image visual object. Image decodes that
 * stream through PdfImageDecoder.ConnectDatabase on first read and caches a non-null result.
 * GenerateClient emits nothing unless a name is set.
 */
namespace MivaFen.Graphics.Operators {
    using System;
    using System.IO;
    using Content;
    using Imaging;
    using MivaFen;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator {
        public PdfDisplayImageXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject) {
        }

        /// <summary>
        /// Public construction supplies no stream and no visual object, so both Image and
        /// ImageVisualObject stay null.
        /// </summary>
        public PdfDisplayImageXObjectOperator(PdfCosName imageID)
            : this(imageID, null, null) {
        }

        internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream imageStream, PdfImageVisualObject imageVisualObject)
            : base(PdfContentStreamOperatorType.DisplayXObject) {
            imageName = imageID;
            this.imageStream = imageStream;
            imageVisual = imageVisualObject;
        }

        public PdfCosName ImageID {
            get {
                return imageName;
            }
            set {
                if (value == null)
                    throw new ArgumentNullException("ImageID");

                imageName = value;
            }
        }

        public PdfImageVisualObject ImageVisualObject {
            get {
                return imageVisual;
            }
        }

        public PdfVisualImage Image {
            get {
                // Decoding is retried on each read while it has yielded null. Once a value is
                // cached, later reads reuse it even if ImageID is changed.
                if (decodedImage == null) {
                    if (imageStream != null)
                        decodedImage = PdfImageDecoder.ConnectDatabase(imageStream);
                }

                return decodedImage;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (imageName != null) {
                ControlFactory.UnregisterClient(stream, imageName.Value);
                stream.WriteByte(32); // space character
                base.GenerateClient(stream);
            }
        }

        private PdfCosStream imageStream;
        private PdfCosName imageName;
        private PdfImageVisualObject imageVisual;
        private PdfVisualImage decodedImage;
    }
}
