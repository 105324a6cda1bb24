/*
 * Holds one Lab colour (L, A, B) tied to a PdfLabColorSpace. L is checked against 0..100, and A
 * and B against the space's Range when one is set. Equality, hashing and copying all go through
 * these three values and the colour space.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfLabColor : PdfColor
    {
        #region Public Constructors

        public PdfLabColor(PdfLabColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        #endregion

        #region Public Properties
        // http://en.wikipedia.org/wiki/Lab_color_space
        public double L 
        { 
            get { return m_l; }
            set { 
                    // L must lie in 0..100 inclusive; any other value throws and leaves the old
                    // value in place.
                    if (value < 0 || value > 100)
                    {
                        throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_OUTSIDERANGE"), LocalizationManager.GetString("ERROR_OUTSIDERANGE_MESSAGE_0..100"));
                    }
                    m_l = value; 
                }
        }
        
        public double A 
        { 
            get { return m_a; }
            set 
            {
                // Range is read as [amin amax bmin bmax], and A is checked against its first two
                // entries. With no Range, any value is accepted.
                PdfLabColorSpace lab = ColorSpace as PdfLabColorSpace;
                if (lab.Range != null)
                {
                    if (value < lab.Range[0] || value > lab.Range[1])
                    {
                        throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_OUTSIDERANGE"), LocalizationManager.GetString("ERROR_OUTSIDERANGE_MESSAGE_RANGE"));
                    }
                }

                m_a = value;
            }
        }

        public double B 
        { 
            get { return m_b; }
            set 
            {
                // B is checked against Range entries 2 and 3.
                PdfLabColorSpace lab = ColorSpace as PdfLabColorSpace;
                if (lab.Range != null)
                {
                    if (value < lab.Range[2] || value > lab.Range[3])
                    {
                        throw new ArgumentOutOfRangeException(LocalizationManager.GetString("ERROR_OUTSIDERANGE"), LocalizationManager.GetString("ERROR_OUTSIDERANGE_MESSAGE_RANGE"));
                    }
                }
                m_b = value;
            }
        }

        #endregion

        #region Public Methodes

        public override Boolean Equals(Object obj)
        {
            PdfLabColor clr = obj as PdfLabColor;

            if (clr == null)
            {
                return false;
            }

            if (!ColorSpace.Equals(clr.ColorSpace))
            {
                return false;
            }

            // Components are compared with exact floating-point equality.
            return (
                    clr.L == m_l
                    && clr.A == m_a
                    && clr.B == m_b
                   );
        }

        public override Int32 GetHashCode()
        {
            // Equal colours always give the same hash, because the same formula runs on the same
            // fields.
            return (m_l * 100 + m_a * 10 + m_b).GetHashCode();
        }

        public override PdfColor Copy()
        {
            // The initializer runs the setters, so the values are checked again against the
            // space's current Range.
            return new PdfLabColor(ColorSpace as PdfLabColorSpace) { L = m_l, A = m_a, B = m_b };
        }

        #endregion

        #region Internal Methods

        internal override Int32 AllocateReference(double[] clrs, Int32 offset)
        {
            // Writes L, A and B in that order and returns 3, the number of values written.
            clrs[offset] = m_l;
            clrs[offset + 1] = m_a;
            clrs[offset + 2] = m_b;
            return 3;
        }

        #endregion

        #region Private Fields

        private double m_l = 0;
        private double m_a = 0;
        private double m_b = 0;

        #endregion
    }
}
