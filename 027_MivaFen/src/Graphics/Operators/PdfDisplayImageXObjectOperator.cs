using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents Do content stream operator.
    /// </summary>
    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Source stream for the lazy decode; null when built through the public constructors, and
        /// then Image stays null.
        /// </summary>
        private PdfCosStream imageStream;

        private PdfCosName imageID;

        /// <summary>
        /// Only set by the internal constructor; it has no public setter.
        /// </summary>
        private PdfImageVisualObject imageVisualObject;

        private PdfVisualImage image;

        /// <summary>
        /// Initializes new instance of PdfDisplayImageXObjectOperator class.
        /// </summary>
        public PdfDisplayImageXObjectOperator() : base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }

        /// <summary>
        /// Initializes new instance of PdfDisplayImageXObjectOperator class.
        /// </summary>
        /// <param name="imageID">Image ID.</param>
        public PdfDisplayImageXObjectOperator(PdfCosName imageID) : this(imageID, null, null)
        {
        }

        internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream imageStream, PdfImageVisualObject imageVisualObject)
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            this.imageID = imageID;
            this.imageStream = imageStream;
            this.imageVisualObject = imageVisualObject;
        }

        /// <summary>
        /// Gets or sets image identifier.
        /// </summary>
        /// <value>
        /// <see cref="PdfCosName"/><br/>
        /// The identifier of the image to import.
        /// </value>
        /// <exception cref="ArgumentNullException">Cannot set null value.</exception>
        /// <seealso cref="PdfCosName" />
        public PdfCosName ImageID
        {
            get
            {
                return imageID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(89008));
                }

                imageID = value;
            }
        }

        /// <summary>
        /// Gets visual object for image draw operator.
        /// </summary>
        /// <value>
        /// <see cref="PdfImageVisualObject"/><br/>
        /// Wrapper for Cos stream that represents image.
        /// </value>
        /// <seealso cref="PdfImageVisualObject" />
        /// <seealso cref="PdfCosStream" />
        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return imageVisualObject;
            }
        }

        /// <summary>
        /// Gets decoded image from drawing operator.
        /// </summary>
        /// <value>
        /// <see cref="PdfVisualImage"/><br/>
        /// Decoded PDF visual image.
        /// </value>
        /// <seealso cref="PdfVisualImage" />
        public PdfVisualImage Image
        {
            get
            {
                // Decoded once on the first read and cached; a null result is decoded again on the
                // next read.
                if (image == null && imageStream != null)
                {
                    image = PdfImageDecoder.BatchBuildTeltanex(imageStream);
                }

                return image;
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Without an ID the whole operator is left out of the stream.
            if (imageID != null)
            {
                BookmarkInvoker.CloneDirectory(stream, imageID.Value);
                stream.WriteByte((byte)32);
                base.PublishActivator(stream);
            }
        }
    }


}
