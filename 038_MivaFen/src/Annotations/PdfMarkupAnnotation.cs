using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Xml;
using System.Globalization;
using MivaFen.Core.Xml;
using MivaFen.Core.Owner;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents the root abstract markup annotation in a PDF document.
    /// </summary>
    public class PdfMarkupAnnotation : PdfAnnotation
    {

        #region Fields

        /// <summary>
        /// Internal fields.
        /// </summary>
        PdfAnnotation inReplyTo;

        #endregion

        #region Ctor

        /// <summary>
        /// Protected Costructor
        /// </summary>
        protected PdfMarkupAnnotation()
        {
            // The creation date is taken from local time when the annotation is created. It is not
            // refreshed when the annotation is changed later.
            Dictionary[PdfNames.CreationDate] = new PdfCosString(PdfDate.ToPdfDateString(DateTime.Now));
            // The default subject is the runtime type name, so a subclass such as
            // PdfPolygonAnnotation gets its own name rather than this class's name.
            Subject = this.GetType().Name;
        }

        /// <summary>
        /// Internal Constructor
        /// </summary>
        /// <param name="dict">The <see cref="PdfCosDictionary"/> for <see cref="PdfAnnotation"/>.</param>
        internal PdfMarkupAnnotation(PdfCosDictionary dict) : base(dict, true) { }

        #endregion

        /// <summary>
        /// Gets or sets the annotation opacity.
        /// </summary>
        public virtual double Opacity
        {
            get
            {
                // A missing entry reads as fully opaque (1). A stored value outside the range is
                // clamped on read but left unchanged in the dictionary.
                var result = (double)Dictionary.GetItem(PdfNames.CA, 1d);
                if (result > 1)
                    result = 1;
                if (result < 0)
                    result = 0;
                return result;
            }

            set
            {
                // Comparing against the clamped getter skips writes that would not change the
                // stored value, such as setting 1.5 when the stored value is already 1.
                if (this.Opacity != value)
                {
                    if (value > 1)
                        value = 1;
                    if (value < 0)
                        value = 0;
                    // The value is clamped to the range 0 to 1 before storing, so setting 1.5
                    // stores 1 and setting -0.2 stores 0.
                    Dictionary[PdfNames.CA] = new PdfCosNumber(value);
                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Text label that's displayed in the title bar of the annotation’s pop-up window when open and active.
        /// This entry should identify the entity responsible for adding this note to the document.
        /// </summary>
        public string Author
        {
            get
            {
                var result = (string)Dictionary.GetItem(PdfNames.T, "");
                return result;
            }
            
            set
            {
                if (value != this.Author)
                {
                    Dictionary[PdfNames.T] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Text representing a short description of the subject being addressed by the annotation.
        /// </summary>
        public string Subject
        {
            get
            {
                var result = (string)Dictionary.GetItem(PdfNames.Subj, "");
                return result;
            }

            set
            {
                if (value != this.Subject)
                {
                    Dictionary[PdfNames.Subj] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets an annotation that this one is in reply to.
        /// Setting the value of this property to <see langword="null"/> specifies that this annotation is not in reply to any other annotation.
        /// </summary>
        public PdfAnnotation InReplyTo
        {
            get { return inReplyTo; }
            set
            {
                // Reference comparison is used on purpose, so any overloaded equality on
                // annotations is bypassed.
                if ((object)value != (object)inReplyTo)
                {
                    inReplyTo = value;
                    if (inReplyTo == null)
                    {
                        // Clearing the reply removes both the reply link and the reply type, so no
                        // stale reply type is left behind.
                        Dictionary[PdfNames.IRT] = null;
                        Dictionary[PdfNames.RT] = null;
                    }
                    else
                    {
                        Dictionary[PdfNames.IRT] = (PdfCosObject)value.Dictionary;
                        // An existing reply type is kept. The default R is filled in only when no
                        // type is present.
                        if (Dictionary[PdfNames.RT] == null)
                            Dictionary[PdfNames.RT] = PdfNames.R;
                        // The rectangle of the parent annotation is borrowed only when this
                        // annotation has none.
                        if (Dictionary[PdfNames.Rect] == null)
                            Dictionary[PdfNames.Rect] = inReplyTo.Dictionary[PdfNames.Rect];
                    }
                }
            }
        }

        #region XFDF

        /// <summary>
        /// Called from XML document builder to write XFDF XML element object to output.
        /// </summary>
        /// <param name="xtw">An <see cref="XmlWriter"/> to write element to.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // The attribute is written only when opacity differs from the default of 1. It uses
            // the invariant culture with six decimals, so 0.5 becomes "0.500000".
            if (this.Opacity != 1d) xtw.WriteAttributeString("opacity", string.Format(CultureInfo.InvariantCulture, "{0:N6}", this.Opacity));
            if (!string.IsNullOrEmpty(this.Subject)) xtw.WriteAttributeString("subject", this.Subject);
            if (this.InReplyTo != null) xtw.WriteAttributeString("inreplyto", this.InReplyTo.ID);
        }

        internal override void InsertDatabase(XmlNode node, XmlNameCache interner)
        {
            base.InsertDatabase(node, interner);
            string opacity, subject, inReplyTo;
            if (node.Attributes.TryGetValue(interner.GetName("opacity"), out opacity))
            {
                double result;
                // A value that cannot be parsed is ignored and the current opacity is kept. A
                // value that parses but lies outside 0 to 1 is clamped by the setter.
                if (double.TryParse(opacity, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
                    this.Opacity = result;
            }
            if (node.Attributes.TryGetValue(interner.GetName("subject"), out subject))
            {
                this.Subject = subject;
            }
            if (node.Attributes.TryGetValue(interner.GetName("inreplyto"), out inReplyTo))
            {
                // Only the ID string is stored here. InReplyTo itself stays unset, and the reply
                // link is not built by this method.
                Dictionary["InReplyToAnnotationID"] = new PdfCosString(inReplyTo);
            }
        }
        #endregion
    }
}
