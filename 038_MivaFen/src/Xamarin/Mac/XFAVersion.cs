/*
 * Holds one form field built by XDP.LoadXFAFields: its full joined name in Format, its value as
 * either one string or an array of strings, and six flag numbers. Nothing is computed here, and
 * each property just stores what is assigned.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// PdfXFAVersion.
    /// </summary>
    internal class XFAVersion
    {
        /// <summary>
        /// Initializes a new instance of the PdfXFAVersion class.
        /// </summary>
        internal XFAVersion()
        {
        }

        #region Members.

        internal string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                m_format = value;
            }
        }

        /// <summary>
        /// LoadXFAFields sets this only when the field's V is an array and sets XMLValue otherwise,
        /// so one of the two stays null.
        /// </summary>
        internal string[] XMLValues
        {
            get
            {
                return m_xmlValues;
            }
            set
            {
                m_xmlValues = value;
            }
        }

        internal string XMLValue
        {
            get
            {
                return m_xmlValue;
            }
            set
            {
                m_xmlValue = value;
            }
        }

        internal long Ff
        {
            get
            {
                return m_ff;
            }
            set
            {
                m_ff = value;
            }
        }

        internal long SetFf
        {
            get
            {
                return m_setFf;
            }
            set
            {
                m_setFf = value;
            }
        }

        internal long ClrFf
        {
            get
            {
                return m_clrFf;
            }
            set
            {
                m_clrFf = value;
            }
        }

        internal long F
        {
            get
            {
                return m_f;
            }
            set
            {
                m_f = value;
            }
        }

        internal long SetF
        {
            get
            {
                return m_setF;
            }
            set
            {
                m_setF = value;
            }
        }

        internal long ClrF
        {
            get
            {
                return m_clrF;
            }
            set
            {
                m_clrF = value;
            }
        }

        /// <summary>
        /// LoadXFAFields does not assign this, so the entries it builds keep it null.
        /// </summary>
        internal PdfCosArray Fields
        {
            get
            {
                return m_fields;
            }
            set
            {
                m_fields = value;
            }
        }
        #endregion

        #region Members.

        private string m_format;
        private string m_xmlValue;
        private string[] m_xmlValues;
        /// <summary>
        /// All six flags start at long.MaxValue, which is also the fallback LoadXFAFields passes
        /// for absent keys, so a flag equal to it cannot be told apart from an absent key.
        /// </summary>
        long m_ff = long.MaxValue;
        long m_setFf = long.MaxValue;
        long m_clrFf = long.MaxValue;
        long m_f = long.MaxValue;
        long m_setF = long.MaxValue;
        long m_clrF = long.MaxValue;

        private PdfCosArray m_fields;

        #endregion
    }
}
