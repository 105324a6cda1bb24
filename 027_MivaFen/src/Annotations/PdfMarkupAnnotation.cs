/*
 * Keeps a markup annotation's opacity, author, subject and reply link in its COS dictionary, and
 * maps opacity, subject and reply link to XFDF attributes. The property setters write an entry
 * only when the value changes. Opacity is clamped to the 0 to 1 range on both read and write. The
 * reply link lives both in a field and in the IRT and RT entries. The XFDF read and write methods
 * call the base implementation first and then add their own attributes.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Xml;
using System.Xml;
using MivaFen.Core.Cos;
using MivaFen.Mono;
using System.Globalization;
using System.Xml.Serialization;

namespace MivaFen.Annotations
{
    /// <summary>
    ///     Represents a base class for text markup annotations.
    /// </summary>
    public class PdfMarkupAnnotation : PdfAnnotation
    {
        /// <summary>
        ///     Instantiates new instance of the <see cref="PdfMarkupAnnotation"/>.
        /// </summary>
        protected PdfMarkupAnnotation()
        {
            // set creation date
            _cosDictionary[PdfNames.CreationDate] = new PdfCosString(PdfDateConverter.ToPdfDate(DateTime.Now));
            // set subject
            Subject = this.GetType().Name;
        }

        /// <summary>
        ///     Instantiates new instance of the <see cref="PdfMarkupAnnotation"/> with supplied dictionary.
        /// </summary>
        /// <param name="annotationDictionary">Annotation dictionary.</param>
        internal PdfMarkupAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary, true)
        {
        }
        #region properties

        /// <summary>
        ///     Gets or sets annotation opacity.
        /// </summary>
        public virtual double Opacity
        {
            get
            {
                // A missing CA entry reads as fully opaque (1). Stored values are clamped on read,
                // so a loaded entry of 1.5 returns 1.0 and -0.3 returns 0.0.
                var opacity = _cosDictionary.GetValue(PdfNames.CA, 1d);
                // limit opacity
                if (opacity > 1.0)
                    opacity = 1.0;
                if (opacity < 0.0)
                    opacity = 0.0;
                return opacity;
            }
            set
            {
                // The clamped current value is compared with the raw new value, and the new value
                // is clamped only afterwards. For example, -0.2 is stored as 0.0.
                if (Opacity != value)
                {
                    // limit opacity
                    if (value > 1.0)
                        value = 1.0;
                    if (value < 0.0)
                        value = 0.0;
                    _cosDictionary[PdfNames.CA] = new PdfCosNumber(value);
                    // Cached appearance streams are released after every opacity change.
                    ReleaseCachedAppearanceStreams(true);
                }
            }
        }

        /// <summary>
        ///     Gets or sets author of the annotation.
        /// </summary>
        public string Author
        {
            get
            {
                // An annotation with no T entry has an empty author rather than null.
                return _cosDictionary.GetValue(PdfNames.T, "");
            }
            set
            {
                if (value != Author)
                {
                    _cosDictionary[PdfNames.T] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        ///     Gets or sets annotation subject.
        /// </summary>
        public string Subject
        {
            get
            {
                return _cosDictionary.GetValue(PdfNames.Subj, "");
            }
            set
            {
                if (value != Subject)
                {
                    _cosDictionary[PdfNames.Subj] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// The InReplyTo getter returns only this field and never reads IRT. It stays null until
        /// the setter assigns it, even when the dictionary already holds an IRT entry.
        /// </summary>
        private PdfAnnotation inReplyToAnnotation;

        /// <summary>
        ///     gets or sets markup annotation to which annotation is a reply to.
        /// </summary>
        public PdfAnnotation InReplyTo
        {
            get { return inReplyToAnnotation; }
            set
            {
                if (value != inReplyToAnnotation)
                {
                    inReplyToAnnotation = value;
                    // Clearing the reply target removes both the IRT and RT entries.
                    if (inReplyToAnnotation == null)
                    {
                        _cosDictionary[PdfNames.IRT] = null;
                        _cosDictionary[PdfNames.RT] = null;
                    }
                    else
                    {
                        // IRT references the target's own dictionary. RT defaults to R only when
                        // no reply type is present, so an existing type is kept.
                        _cosDictionary[PdfNames.IRT] = value._cosDictionary;
                        if (_cosDictionary[PdfNames.RT] == null)
                            _cosDictionary[PdfNames.RT] = PdfNames.R;

                        // An annotation without its own Rect reuses the target's Rect entry.
                        if (_cosDictionary[PdfNames.Rect] == null)
                        {
                            _cosDictionary[PdfNames.Rect] = inReplyToAnnotation._cosDictionary[PdfNames.Rect];
                        }
                    }
                }
            }
        }
        #endregion

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            // write opacity
            if (Opacity != 1.0)
            {
                // Opacity is written only when it differs from the default 1.0. It is formatted
                // invariantly with at most three decimals, so 0.45678 becomes "0.457".
                xtw.WriteAttributeString("opacity", string.Format(CultureInfo.InvariantCulture, "{0:0.###}", Opacity));
            }
            // subject
            if (!string.IsNullOrEmpty(Subject))
            {
                xtw.WriteAttributeString("subject", Subject);
            }
            // in reply to
            if (InReplyTo != null)
            {
                // The reply is written as the target annotation's ID.
                xtw.WriteAttributeString("inreplyto", InReplyTo.ID);
            }
        }

        internal override void ReadXFDFAttributes(Core.Xml.XmlNode node, XmlNameCache cache)
        {
            base.ReadXFDFAttributes(node, cache);
            // read opacity
            string opacityValue;
            // Attribute names are looked up through the name cache. An opacity value that fails to
            // parse is ignored, and a parsed value passes through the clamping Opacity setter.
            if (node.Attributes.TryGetValue(cache.GetName("opacity"), out opacityValue))
            {
                double opacity;
                if (double.TryParse(opacityValue, NumberStyles.Number, CultureInfo.InvariantCulture, out opacity))
                    Opacity = opacity;
            }
            // read subject
            string subject;
            if (node.Attributes.TryGetValue(cache.GetName("subject"), out subject))
            {
                Subject = subject;
            }
            // read in reply to
            string inReplyTo;
            if (node.Attributes.TryGetValue(cache.GetName("inreplyto"), out inReplyTo))
            {
                // The reply target's ID is stored in IRT as a string, not as a dictionary. The
                // InReplyTo field and the RT entry are left unchanged.
                _cosDictionary[PdfNames.IRT] = new PdfCosString(inReplyTo);
            }
        }
    }
}
