/*
 * Holds the markup fields shared by annotation subclasses (opacity, author, subject, creation date
 * and reply link) directly in the annotation's COS dictionary, and moves opacity, subject and
 * reply link to and from XFDF attributes. The property setters write the dictionary only when the
 * value differs from the current one, and the opacity setter also calls ToggleStream(true). On
 * XFDF export the reply link is written as the target's ID. On import that ID is only kept as a
 * string, not turned back into an annotation object.
 */
using System;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    public class PdfMarkupAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Only the InReplyTo setter assigns this field, so an annotation built from an existing
        /// dictionary starts with null here even if that dictionary already has an IRT entry.
        /// </summary>
        private PdfAnnotation m_inReplyTo;
        #region PdfMarkupAnnotation() -> constructor

        /// <overloads>
        /// Initializes a new instance of the PdfMarkupAnnotation class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the PdfMarkupAnnotation class. 
        /// </summary>
        protected PdfMarkupAnnotation()
        {
            // The creation date comes from the local clock at construction, formatted by
            // PdfDateFormatter.UniversalDateTime.
            m_dictionary[PdfNames.CreationDate] = new PdfCosString(PdfDateFormatter.UniversalDateTime(DateTime.Now));
            // GetType() returns the most-derived type, so a subclass instance gets the subclass's
            // name as its default subject, not "PdfMarkupAnnotation".
            Subject = this.GetType().Name;
        }

        #endregion

        #region PdfMarkupAnnotation(PdfCosDictionary annot) -> constructor

        /// <overloads>
        /// Initializes a new instance of the PdfMarkupAnnotation class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the PdfMarkupAnnotation class. 
        /// </summary>
        /// <param name="annot">The annotation dictionary.</param>
        internal PdfMarkupAnnotation(PdfCosDictionary annot)
            : base(annot, true)
        {
        }

        #endregion // PdfMarkupAnnotation(PdfCosDictionary annot) -> constructor

        #region Properties

        public virtual double Opacity
        {
            get
            {
                // A missing CA reads as 1 (fully opaque), and stored values outside 0..1 are
                // clamped on read, so a stored 1.5 reads as 1 and -0.2 reads as 0.
                double result = m_dictionary.GetDouble(PdfNames.CA, 1);
                if (result > 1)
                {
                    result = 1;
                }
                if (result < 0)
                {
                    result = 0;
                }
                return result;
            }
            set
            {
                // The comparison is against the clamped getter, so setting 2 while Opacity is
                // already 1 does nothing. Otherwise the value is clamped the same way before it is
                // stored.
                if (Opacity != value)
                {
                    if (value > 1)
                    {
                        value = 1;
                    }
                    if (value < 0)
                    {
                        value = 0;
                    }
                    m_dictionary[PdfNames.CA] = new PdfCosNumber(value);
                    this.ToggleStream(true);
                }
            }
        }

        public string Author
        {
            get
            {
                return m_dictionary.GetString(PdfNames.T, "");
            }
            set
            {
                // The getter returns "" when T is missing, so assigning "" to an annotation
                // without an author does not create the key.
                if (value != Author)
                {
                    m_dictionary[PdfNames.T] = new PdfCosString(value);
                }
            }
        }

        public string Subject
        {
            get
            {
                return m_dictionary.GetString(PdfNames.Subj, "");
            }
            set
            {
                if (value != Subject)
                {
                    m_dictionary[PdfNames.Subj] = new PdfCosString(value);
                }
            }
        }

        public PdfAnnotation InReplyTo
        {
            get
            {
                return m_inReplyTo;
            }
            set
            {
                if (value != m_inReplyTo)
                {
                    m_inReplyTo = value;
                    // Clearing the reply removes both IRT and RT by assigning null to them.
                    if (m_inReplyTo == null)
                    {
                        m_dictionary[PdfNames.IRT] = null;
                        m_dictionary[PdfNames.RT] = null;
                    }
                    else
                    {
                        m_dictionary[PdfNames.IRT] = value.Dictionary;
                        // An existing RT entry is kept, and the target's Rect is copied only when
                        // this annotation has none of its own.
                        if (m_dictionary[PdfNames.RT] == null)
                        {
                            m_dictionary[PdfNames.RT] = PdfNames.R;
                        }
                        if (m_dictionary[PdfNames.Rect] == null)
                        {
                            m_dictionary[PdfNames.Rect] = m_inReplyTo.Dictionary[PdfNames.Rect];
                        }
                    }
                }
            }
        }

        #endregion // Properties

        #region WriteXFDFAttributes(XmlWriter xtw)

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // Fully opaque annotations get no opacity attribute. The invariant culture keeps '.'
            // as the decimal separator, so 0.5 is written as "0.5" whatever the current locale.
            if (Opacity != 1)
            {
                xtw.WriteAttributeString("opacity", string.Format(CultureInfo.InvariantCulture, "{0}", new object[] { Opacity }));
            }
            if (!string.IsNullOrEmpty(Subject))
            {
                xtw.WriteAttributeString("subject", Subject);
            }
            if (InReplyTo != null)
            {
                // The reply target is written as its ID, which the import side reads back from the
                // "inreplyto" attribute.
                xtw.WriteAttributeString("inreplyto", InReplyTo.ID);
            }
        }

        #endregion // WriteXFDFAttributes(XmlWriter xtw)

        #region ShowSelection(XmlNode annotNode, XmlNameCache names)

        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode parent, XmlNameCache names)
        {
            base.ShowSelection(parent, names);
            string opacityValue;
            if (parent.Attributes.TryGetValue(names.GetName("opacity"), out opacityValue))
            {
                double opacity;
                // If the text cannot be parsed, the current opacity is kept. A parsed value goes
                // through the clamping setter, so "1.7" becomes 1.
                if (double.TryParse(opacityValue, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out opacity))
                {
                    this.Opacity = opacity;
                }
            }
            string subj;
            if (parent.Attributes.TryGetValue(names.GetName("subject"), out subj))
            {
                this.Subject = subj;
            }
            string inReplyToID;
            if (parent.Attributes.TryGetValue(names.GetName("inreplyto"), out inReplyToID))
            {
                // The reply ID is stored raw under "XFA_IRT" instead of being resolved, so
                // InReplyTo stays null after this import.
                m_dictionary["XFA_IRT"] = new PdfCosString(inReplyToID);
            }
        }

        #endregion // ShowSelection(XmlNode annotNode, XmlNameCache names)
    }
}
