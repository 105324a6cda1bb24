/*
 * Builds and edits a media clip data dictionary, whose N, CT and D entries are set through the
 * Name, ContentType and Data properties. The constructor sets the subtype to MCD and adds a P
 * dictionary holding the TF string "TEMPACCESS". The getters read keys through the literal strings
 * "/N" and "/CT", while the setters use the PdfNames constants. The Data field is set only by its
 * setter, so it reads as null on a new object until it is assigned.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.NetCore
{
    internal class PdfMediaClipData
    {
        #region var..
        PdfCosDictionaryContainer m_cosDictionary;
        FileSpecification m_data;
        #endregion

        #region ..constructors..
        internal PdfMediaClipData()
        {
            m_cosDictionary = new PdfCosDictionaryContainer();
            m_cosDictionary[PdfNames.S] = PdfNames.MCD;

            PdfCosDictionary p = new PdfCosDictionary();

            p[PdfNames.TF] = new PdfCosString("TEMPACCESS");

            m_cosDictionary[PdfNames.P] = p;
        }
        #endregion

        #region ..properties..
        /// <summary>
        /// The setter swaps the whole backing dictionary without touching m_data. The Data getter
        /// then still returns the earlier file specification.
        /// </summary>
        internal PdfCosDictionaryContainer CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

        internal string Name
        {
            get
            {
                // A missing N entry reads as an empty string.
                return m_cosDictionary.GetKeyValueAsString("/N", "");
            }
            set
            {
                m_cosDictionary[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string ContentType
        {
            get
            {
                return m_cosDictionary.GetKeyValueAsString("/CT", "");
            }
            set
            {
                m_cosDictionary[PdfNames.CT] = new PdfCosString(value);
            }
        }

        internal FileSpecification Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;

                if (m_data != null)
                {
                    // Stores the file specification's dictionary under D. A null value writes null
                    // under D instead.
                    m_cosDictionary[PdfNames.D] = m_data.Dictionary;
                }
                else
                {
                    m_cosDictionary[PdfNames.D] = null;
                }
            }
        }
        #endregion
    }
}
