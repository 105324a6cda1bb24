/*
 * Markup annotations keep their data in the underlying COS dictionary, and each property reads or
 * writes its entry there directly. Opacity is clamped to the 0 to 1 range both when read and when
 * written. The reply parent is held in a field and mirrored into the IRT and RT entries. XFDF
 * output writes opacity, subject and the parent's ID as attributes. XFDF input reads them back,
 * but stores the parent ID as a plain string instead of resolving a parent object.
 */
using System;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Wpf;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Provides base functionality for annotation with text label, a pop-up window for entering and editing text, and markup properties, such as opacity and rich text.
    /// </summary>
    public class PdfMarkupAnnotation : PdfAnnotation
    {
        /// <summary>
        /// Initializes new instance of PdfMarkupAnnotation class.
        /// </summary>
        protected PdfMarkupAnnotation() : base()
        {
            // New annotations get a creation date from local time, and their subject is the
            // runtime type name, so a new PdfPolygonAnnotation gets the subject
            // "PdfPolygonAnnotation".
            CosDictionary[PdfNames.CreationDate] = new PdfCosString(PdfDateFormatter.FormatPdfDate(DateTime.Now));
            Subject = this.GetType().Name;
        }

        internal PdfMarkupAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary, true)
        {
        }

        /// <summary>
        /// Gets or sets annotation opacity.
        /// Valid values are from 0 to 1.
        /// Default value is 1.
        /// </summary>
        public virtual double Opacity
        {
            get
            {
                // A missing CA entry reads as 1.0, and stored values outside the range are
                // clamped, so 1.5 reads as 1.0 and -0.2 reads as 0.
                double result = CosDictionary.AsDouble(PdfNames.CA, 1.0);

                if (result > 1.0d)
                {
                    result = 1.0d;
                }

                if (result < 0.0d)
                {
                    result = 0.0d;
                }

                return result;
            }
            set
            {
                // The check uses the clamped current value and the unclamped input, so setting 1.7
                // while the opacity is 1.0 still passes and writes 1.0 again.
                if (Opacity != value)
                {
                    if (value > 1.0d)
                    {
                        value = 1.0d;
                    }

                    if (value < 0.0d)
                    {
                        value = 0.0d;
                    }

                    CosDictionary[PdfNames.CA] = new PdfCosNumber(value);
                    Modified = true;
                    VisualModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets annotation author name.
        /// </summary>
        public string Author
        {
            get
            {
                return CosDictionary.AsString(PdfNames.T, "");
            }
            set
            {
                // The entry is rewritten only when the text differs from the current value, which
                // is an empty string when the entry is absent.
                if (value != Author)
                {
                    CosDictionary[PdfNames.T] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets subject of annotation.
        /// </summary>
        public string Subject
        {
            get
            {
                return CosDictionary.AsString(PdfNames.Subj, "");
            }
            set
            {
                if (value != Subject)
                {
                    CosDictionary[PdfNames.Subj] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// The getter returns this field and never reads the IRT entry, so a parent stored only in
        /// the dictionary is not seen here.
        /// </summary>
        PdfAnnotation _InReplyTo;

        /// <summary>
        /// Gets or sets parent of this annotation.
        /// </summary>
        public PdfAnnotation InReplyTo
        {
            get
            {
                return _InReplyTo;
            }
            set
            {
                // The casts to object make this a reference comparison, so any overloaded equality
                // on annotations is bypassed.
                if ((object)value != (object)_InReplyTo)
                {
                    _InReplyTo = value;
                    if (_InReplyTo == null)
                    {
                        // Clearing the parent removes both the reference entry and the reply type
                        // entry.
                        CosDictionary[PdfNames.IRT] = null;
                        CosDictionary[PdfNames.RT] = null;
                    }
                    else
                    {
                        CosDictionary[PdfNames.IRT] = _InReplyTo.CosDictionary;
                        // RT gets R only when no reply type is set yet, so an existing reply type
                        // is kept.
                        if (CosDictionary[PdfNames.RT] == null)
                        {
                            CosDictionary[PdfNames.RT] = PdfNames.R;
                        }
                        // A reply without its own Rect takes the parent's Rect entry.
                        if (CosDictionary[PdfNames.Rect] == null)
                        {
                            CosDictionary[PdfNames.Rect] = _InReplyTo.CosDictionary[PdfNames.Rect];
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Writes XFDF annotation attributes.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            // The attribute is written only when opacity is not the default of 1, using G5 with
            // the invariant culture, so 0.333333 becomes "0.33333".
            if (Opacity != 1.0d)
            {
                xtw.WriteAttributeString(Consts._5, string.Format(CultureInfo.InvariantCulture, "{0:G5}", Opacity));
            }

            if (!string.IsNullOrEmpty(Subject))
            {
                xtw.WriteAttributeString(Consts._6, Subject);
            }

            if (InReplyTo != null)
            {
                xtw.WriteAttributeString(Consts._7, InReplyTo.ID);
            }
        }

        /// <summary>
        /// Set additional annotation attributes from XFDF.
        /// </summary>
        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, MivaFen.Core.Xml.XmlNameCache nameCache)
        {
            base.SplitPartition(node, nameCache);

            string opacity;

            if (node.Attributes.TryGetValue(nameCache.GetName(Consts._5), out opacity))
            {
                double _opacity;

                // Values that fail to parse are ignored, and parsed values pass through the
                // Opacity setter, which clamps them.
                if (double.TryParse(opacity, NumberStyles.Number, CultureInfo.InvariantCulture, out _opacity))
                {
                    Opacity = _opacity;
                }
            }

            string subject;

            if (node.Attributes.TryGetValue(nameCache.GetName(Consts._6), out subject))
            {
                Subject = subject;
            }

            string inReplyToID;

            if (node.Attributes.TryGetValue(nameCache.GetName(Consts._7), out inReplyToID))
            {
                // The reply ID is kept as a string under a separate key, and InReplyTo itself is
                // left unchanged.
                CosDictionary[Consts._8] = new PdfCosString(inReplyToID);
            }
        }
    }
}
