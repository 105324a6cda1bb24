using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the current nonstroking color space to the specified color space. 
    /// The default nonstroking color space shall be DeviceGray. The operator shall also set the nonstroking color to its initial value.
    /// </summary>
    public class PdfSetFillColorSpaceOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorSpaceOperator class.
        /// </summary>
        public PdfSetFillColorSpaceOperator()
            :base(PdfContentStreamOperatorType.SetFillColorSpace) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorSpaceOperator class.
        /// </summary>
        /// <param name="colorSpaceID">Color space identifier.</param>
        public PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID)
            : base(PdfContentStreamOperatorType.SetFillColorSpace) 
        {
            m_ColorSpaceID = colorSpaceID;
        }

        /// <summary>
        /// A color space passed here does not set the change flag, so it is not added to the
        /// resources when the operator is written.
        /// </summary>
        internal PdfSetFillColorSpaceOperator(PdfCosName colorSpaceID, PdfColorSpace colorSpace)
            : this(colorSpaceID)
        {
            m_ColorSpace = colorSpace;
        }

        /// <summary>
        /// Gets or sets color space identifier.
        /// </summary>
        public PdfCosName ColorSpaceID
        {
            get
            {
                return m_ColorSpaceID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_ColorSpaceID = value;
            }
        }

        /// <summary>
        /// Gets or sets color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return m_ColorSpace;
            }
            set
            {
                // The comparison is by reference; setting the same instance again leaves a
                // pending change in place.
                m_NewDataSetColorSpace = m_NewDataSetColorSpace || value != m_ColorSpace;
                m_ColorSpace = value;
            }
        }

        /// <summary>
        /// The operator text is always written before the resources are touched. With no
        /// identifier, nothing is written and nothing is registered.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            if (m_ColorSpaceID != null)
            {
                ManagerForm.CheckElement(stream, m_ColorSpaceID.Value);
                stream.WriteByte(StringProcessor.Space);
                base.DisableConfig(stream);

                if (m_NewDataSetColorSpace)
                {
                    if (m_ColorSpace != null && Context != null)
                    {
                        // Only the container's own Resources dictionary is used. Unlike the form
                        // lookup, inherited resources are not searched.
                        PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                        if (resources == null)
                        {
                            // A missing Resources or ColorSpace dictionary is created on demand so
                            // that the named entry has somewhere to go.
                            resources = new PdfCosDictionary();
                            Context.ContentStreamContainer[PdfNames.Resources] = resources;
                        }
                        PdfCosDictionary colorSpaceResource = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorSpaceResource == null)
                        {
                            colorSpaceResource = new PdfCosDictionary();
                            resources[PdfNames.ColorSpace] = colorSpaceResource;
                        }
                        // An existing entry with the same name is overwritten.
                        colorSpaceResource[m_ColorSpaceID] = m_ColorSpace.EnableForm;
                    }
                }
            }
        }

        private PdfCosName m_ColorSpaceID;
        private bool m_NewDataSetColorSpace;
        private PdfColorSpace m_ColorSpace;
    }
}
