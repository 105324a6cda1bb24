/*
 * Writes a Do operator for a named image XObject. When built internally with the image's stream,
 * it decodes that stream into a PdfVisualImage the first time Image is read.
 */
using System;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents display image XObject operator.
    /// </summary>
    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes new instance of the PdfDisplayImageXObjectOperator class.
        /// </summary>
        public PdfDisplayImageXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfDisplayImageXObjectOperator class.
        /// </summary>
        /// <param name="imageID">Name of the image XObject.</param>
        public PdfDisplayImageXObjectOperator(Core.Cos.PdfCosName imageID)
            : this(imageID, (Core.Cos.PdfCosStream)null, null)
        {
        }

        /// <summary>
        /// The only constructor that supplies a stream and a visual object. The public constructors
        /// leave both null, so their Image and ImageVisualObject stay null.
        /// </summary>
        internal PdfDisplayImageXObjectOperator(Core.Cos.PdfCosName name, Core.Cos.PdfCosStream stream, PdfImageVisualObject visualObject)
            : base(PdfContentStreamOperatorType.DisplayXObject)
        {
            imageName = name;
            imageStream = stream;
            imageVisualObject = visualObject;
        }

        /// <summary>
        /// Gets or sets image XObject name.
        /// </summary>
        public Core.Cos.PdfCosName ImageID
        {
            get
            {
                return imageName;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException("ImageID");
                }

                // Only the name changes here; imageStream and any cached decodedImage still refer
                // to the earlier image.
                imageName = value;
            }
        }

        /// <summary>
        /// Gets image visual object.
        /// </summary>
        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return imageVisualObject;
            }
        }
        
        /// <summary>
        /// Gets decoded image.
        /// </summary>
        public PdfVisualImage Image
        {
            get
            {
                // Decodes once and caches the result. If decoding yields null, the next read tries
                // again.
                if(decodedImage == null && imageStream != null)
                {
                    decodedImage = PdfImageDecoder.FreeDialog(imageStream);
                }

                return decodedImage;
            }
        }

        internal override void FindSolution(System.IO.Stream stream)
        {
            // Skips all output when there is no name; otherwise it writes the name, a space, then
            // the operator code.
            if (imageName != null)
            {
                ActionDictionary.OpenNode(stream, imageName.Value);
                stream.WriteByte((byte)' ');
                base.FindSolution(stream);
            }
        }

        private Core.Cos.PdfCosStream imageStream;
        private Core.Cos.PdfCosName imageName;
        private PdfImageVisualObject imageVisualObject;
        private PdfVisualImage decodedImage;
    }
}
