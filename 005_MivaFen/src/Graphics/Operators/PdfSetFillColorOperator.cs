using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Core;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the color to use for nonstroking operations in any color space other than DeviceGray, 
    /// DeviceRGB, DeviceCMYK, or CS/cs operators.
    /// </summary>
    /// <remarks>sc and scn operators.</remarks>
    public class PdfSetFillColorOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorOperator class.
        /// </summary>
        public PdfSetFillColorOperator()
            : base(PdfContentStreamOperatorType.SetFillColor) { }

        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorOperator class.
        /// </summary>
        /// <param name="colorComponents">Color values.</param>
        public PdfSetFillColorOperator(double[] colorComponents)
            : base(PdfContentStreamOperatorType.SetFillColor)
        {
            m_ColorComponents = colorComponents;
        }

        /// <summary>
        /// Gets or sets color values.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return m_ColorComponents;
            }
            // The setter rejects null, but the array constructor and the default constructor do
            // not.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_ColorComponents = value;
            }
        }

        /// <summary>
        /// Writes the array as given. There is no null guard here, so a null array set through a
        /// constructor reaches UpdateForm.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, m_ColorComponents);

            base.DisableConfig(stream);
        }

        private double[] m_ColorComponents;
    }
}
