/*
 * Holds the operand of a content-stream operator that paints an image XObject: a name identifier,
 * and optionally the raw image stream and a visual object passed to the internal constructor. The
 * Image getter decodes that stream with PdfImageDecoder.BatchBuildLine on first access and caches
 * the result. Operators built through the public constructors carry no stream, so their Image
 * stays null. DisableConfig writes the identifier, a space and the base operator output, or writes
 * nothing when the identifier is null.
 */
using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that paints the specified image.
    /// </summary>
    public class PdfDisplayImageXObjectOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfDisplayImageXObjectOperator class.
        /// </summary>
        public PdfDisplayImageXObjectOperator()
            : base(PdfContentStreamOperatorType.DisplayXObject)
        { }

        /// <summary>
        /// Initializes a new instance of the PdfDisplayImageXObjectOperator class.
        /// </summary>
        /// <param name="imageID">Image identifier.</param>
        public PdfDisplayImageXObjectOperator(PdfCosName imageID)
            :this(imageID, null, null)
        { }
 
        /// <summary>
        /// Only this constructor can supply the stream and visual object; neither has a setter, so
        /// they stay fixed once the instance exists.
        /// </summary>
        internal PdfDisplayImageXObjectOperator(PdfCosName imageID, PdfCosStream image, PdfImageVisualObject imageVisual)
            :base(PdfContentStreamOperatorType.DisplayXObject)
        {
            m_ImageID = imageID;
            m_ImageXObject = image;
            m_ImageVisualObject = imageVisual;
        }

        /// <summary>
        /// Gets or sets the image identifier.
        /// </summary>
        public PdfCosName ImageID
        {
            get
            {
                return m_ImageID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_ImageID = value;
            }
        }
        
        /// <summary>
        /// Gets the image visual object.
        /// </summary>
        public PdfImageVisualObject ImageVisualObject
        {
            get
            {
                return m_ImageVisualObject;
            }
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        public PdfVisualImage Image
        {
            get
            {
                if (m_Image == null)
                {
                    // A null result from the decoder is not cached, so decoding is tried again on
                    // the next read.
                    if (m_ImageXObject != null)
                    {
                        m_Image = PdfImageDecoder.BatchBuildLine(m_ImageXObject);
                    }
                }

                return m_Image;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // Output is skipped entirely for a null identifier, even when an image stream is
            // present.
            if (m_ImageID != null)
            {
                ManagerForm.CheckElement(stream, m_ImageID.Value);
                stream.WriteByte(StringProcessor.Space);
                base.DisableConfig(stream);
            }
        }

        private PdfCosName m_ImageID;
        /// <summary>
        /// The undecoded image stream and the only source for Image.
        /// </summary>
        private PdfCosStream m_ImageXObject;
        private PdfImageVisualObject m_ImageVisualObject;
        private PdfVisualImage m_Image;
    }
}
