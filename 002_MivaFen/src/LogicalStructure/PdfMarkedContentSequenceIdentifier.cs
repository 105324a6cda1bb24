/*
 * Wraps a single COS number used as a marked-content sequence identifier. The Identifier setter
 * changes the value of that same number object rather than replacing it, so any structure that
 * already holds CosContent sees the new value. The parameterless constructor uses PdfCosNumber's
 * default value.
 */
using MivaFen.Core.Cos;

namespace MivaFen.LogicalStructure
{
    public class PdfMarkedContentSequenceIdentifier : IPdfStructureElementContent
    {
        #region var..
        PdfCosNumber m_cosNumber;
        #endregion

        #region ..constructors..
        public PdfMarkedContentSequenceIdentifier()
        {
            m_cosNumber = new PdfCosNumber();
        }

        public PdfMarkedContentSequenceIdentifier(int id)
        {
            m_cosNumber = new PdfCosNumber(id);
        }

        internal PdfMarkedContentSequenceIdentifier(PdfCosNumber cosObject)
        {
            m_cosNumber = cosObject;
        }
        #endregion

        #region ..properties..
        public PdfCosObject CosContent
        {
            get 
            {
                return m_cosNumber; 
            }
        }

        public int Identifier
        {
            get
            {
                // The stored value is converted with an explicit int cast.
                return (int)m_cosNumber.Value;
            }

            set
            {
                m_cosNumber.Value = value;
            }
        }
        #endregion
    }
}
