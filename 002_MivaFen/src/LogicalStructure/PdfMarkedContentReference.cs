/*
 * Builds and edits a marked-content reference dictionary, whose Pg, Stm and MCID entries are
 * written through the Page, Stream and Identifier properties. The Page and Stream fields are set
 * only by their setters. For a reference loaded through the internal constructor, those two
 * properties read as null until they are assigned, even if the dictionary already has Pg or Stm
 * entries.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.LogicalStructure
{
    public class PdfMarkedContentReference : IPdfStructureElementContent
    {
        #region var..
        PdfCosDictionary m_cosDictionary;
        PdfPage m_page;
        PdfFormXObject m_stream;
        #endregion

        #region ..constructors..
        public PdfMarkedContentReference()
        {
            m_cosDictionary = new PdfCosDictionaryContainer();
            m_cosDictionary[PdfNames.Type] = PdfNames.MCR;
        }

        internal PdfMarkedContentReference(PdfCosDictionary cosObject)
        {
            m_cosDictionary = cosObject;
        }
        #endregion

        #region ..properties..
        public PdfCosObject CosContent
        {
            get
            {
                return m_cosDictionary;
            }
        }

        public PdfPage Page
        {
            get
            {
                return m_page;
            }

            set
            {
                m_page = value;
                // Stores the page's dictionary rather than the wrapper; a null page writes null
                // under Pg.
                m_cosDictionary[PdfNames.Pg] = (m_page == null) ? null : m_page.CosDictionary;
            }
        }

        public PdfFormXObject Stream
        {
            get
            {
                return m_stream;
            }

            set
            {
                m_stream = value;
                // A null stream writes null under Stm; otherwise the form XObject's dictionary is
                // stored.
                m_cosDictionary[PdfNames.Stm] = (m_stream == null) ? null : m_stream.CosDictionary;
            }
        }

        public int Identifier
        {
            get
            {
                // A missing MCID entry reads as 0.
                return m_cosDictionary.GetKeyValueAsInteger(PdfNames.MCID, 0);
            }

            set
            {
                m_cosDictionary[PdfNames.MCID] = new PdfCosNumber(value);
            }
        }
        #endregion
    }
}
