using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Imaging;
using MivaFen.Win;

using MivaFen.Content;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Defines the DisplayImageXObject (Do-Image) operator.
    /// </summary>
    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Set only through the internal constructor. With the public constructors it stays null,
        /// and Image then returns null.
        /// </summary>
        private PdfCosStream imageStream;
        private PdfCosName imageID;
        private PdfImageVisualObject imageVisualObject;
        private PdfVisualImage image;

        /// <summary>
        /// Initializes new PdfDisplayImageXObjectOperator instance.
        /// </summary>
        public PdfDisplayImageXObjectOperator()
            :
            base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }

        /// <summary>
        /// Initializes new PdfDisplayImageXObjectOperator instance.
        /// </summary>
        /// <param name="imageID">The name of the image XObject in the resources.</param>
        public PdfDisplayImageXObjectOperator(PdfCosName imageID)
            :
            this(imageID, null, null)
        {
        }

        /// <summary>
        /// imageStream and imageVisualObject may both be null, as they are when the public
        /// constructor chains here.
        /// </summary>
        internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream imageStream, PdfImageVisualObject imageVisualObject)
            :
            base(PdfContentStreamOperatorType.DisplayXObject)
        {
            this.imageID = imageID;
            this.imageStream = imageStream;
            this.imageVisualObject = imageVisualObject;
        }

        /// <summary>
        /// Gets or sets DisplayImageXObject operator image ID.
        /// </summary>
        public PdfCosName ImageID
        {
            get
            {
                return this.imageID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(89389));
                }
                this.imageID = value;
            }
        }

        /// <summary>
        /// Gets the PdfImageVisualObject that represents the image in the PDF document.
        /// </summary>
        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return this.imageVisualObject;
            }
        }

        /// <summary>
        /// Gets the image decoded from the image XObject stream.
        /// </summary>
        public PdfVisualImage Image
        {
            get
            {
                if (this.image == null)
                {
                    if (this.imageStream != null)
                    {
                        // The image is decoded on first access and cached, so later calls return
                        // the same instance. A null result is not cached and will be decoded
                        // again.
                        this.image = PdfImageDecoder.InsertMethod(this.imageStream);
                    }
                }
                return this.image;
            }
        }

        /// <summary>
        /// With no image ID, this writes nothing at all, as the form variant does. Otherwise it
        /// writes the ID, a space, and then the operator code.
        /// </summary>
        internal override void CloneAction(Stream stream)
        {
            if (this.imageID != null)
            {
                DirectoryInvoker.ConnectActivity(stream, imageID.Value);
                stream.WriteByte(32);
                base.CloneAction(stream);
            }
        }
    }
}
