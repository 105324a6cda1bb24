using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represent the content stream cs operator.</summary>
    public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
    {
        private PdfCosName m_colorSpaceID;
        private PdfColorSpace m_colorSpace;
        private bool m_isColorSpaceChanged;


        /// <summary>Creates new instance of <see cref="PdfSetFillColorSpaceOperator"/> object.</summary>
        public PdfSetFillColorSpaceOperator() : base(PdfContentStreamOperatorType.SetFillColorSpace) { }

        /// <summary>Creates new instance of <see cref="PdfSetFillColorSpaceOperator"/> object.</summary>
        /// <param name="colorSpaceID">Color space ID.</param>
        public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID) : base(PdfContentStreamOperatorType.SetFillColorSpace)
        {
            m_colorSpaceID = colorSpaceID;
        }

        internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace) : this(colorSpaceID)
        {
            m_colorSpace = colorSpace;
        }

        /// <summary>Gets or sets color space ID.</summary>
        public PdfCosName ColorSpaceID
        {
            get { return m_colorSpaceID; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(89023));
                m_colorSpaceID = value;
            }
        }

        /// <summary>Gets or sets color space.</summary>
        public PdfColorSpace ColorSpace
        {
            get { return m_colorSpace; }
            set
            {
                m_isColorSpaceChanged = !ReferenceEquals(value, m_colorSpace);
                m_colorSpace = value;
            }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            if (m_colorSpaceID != null)
            {
                BookmarkInvoker.CloneDirectory(stream, m_colorSpaceID.Value);
                stream.WriteByte(32);

                base.WriteContentTo(stream);

                if (m_isColorSpaceChanged && (m_colorSpace != null))
                {
                    if (Context != null)
                    {
                        PdfCosDictionary resourcesDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                        if (resourcesDictionary == null)
                        {
                            resourcesDictionary = new PdfCosDictionary();
                            Context.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
                        }
                        PdfCosDictionary colorSpaceDictionary = resourcesDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorSpaceDictionary == null)
                        {
                            colorSpaceDictionary = new PdfCosDictionary();
                            resourcesDictionary[PdfNames.ColorSpace] = colorSpaceDictionary;
                        }
                        colorSpaceDictionary[m_colorSpaceID] = m_colorSpace.AllocateMethod;
                    }
                }
            }
        }
#endif
    }
}
