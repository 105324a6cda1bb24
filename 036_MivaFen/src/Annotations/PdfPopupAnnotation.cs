using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents popup annotation.
    /// </summary>
    public class PdfPopupAnnotation : PdfAnnotation
    {
        private PdfAnnotation parentAnnotation;

        /// <summary>
        /// Initializes new instance of the PdfPopupAnnotation class.
        /// </summary>
        public PdfPopupAnnotation()
        {
            // A default 20 by 20 rectangle at the origin gives a new popup a valid Rect.
            this.UnregisterOutline[PdfNames.Subtype] = PdfNames.Popup;
            this.UnregisterOutline[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            this.annotationType = PdfAnnotationType.Popup;
        }

        /// <summary>
        /// Initializes new instance of the PdfPopupAnnotation class. This constructor is used while parsing the document.
        /// </summary>
        /// <param name="dictionary">Annotation dictionary.</param>
        internal PdfPopupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            this.annotationType = PdfAnnotationType.Popup;
        }

        /// <summary>
        /// Parent annotation which is linked with this popup annotation.
        /// </summary>
        public PdfAnnotation Parent
        {
            get
            {
                return this.parentAnnotation;
            }
            set
            {
                // The old parent's Popup link is cleared first so two annotations never keep
                // pointing at this popup.
                if (this.parentAnnotation != null)
                {
                    this.parentAnnotation.Popup = null;
                }

                this.parentAnnotation = value;

                if (this.parentAnnotation != null)
                {
                    // This sets the parent's Popup back to this popup so the link goes both ways.
                    this.parentAnnotation.Popup = this;
                }
            }
        }

        /// <summary>
        /// If set to true, indicates, that popup annotation is visible when the document loaded.
        /// </summary>
        public bool Open
        {
            get
            {
                return this.UnregisterOutline.GetKeyValueAsBool(PdfNames.Open, false);
            }
            set
            {
                this.UnregisterOutline[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Removes popup link with parent annotation.
        /// </summary>
        internal void ClearParent()
        {
            // Clears only this side of the link; the parent's Popup is left unchanged.
            this.UnregisterOutline[PdfNames.Parent] = null;
            this.parentAnnotation = null;
        }

        /// <summary>
        /// Links popup annotation with parent one annotation.
        /// </summary>
        /// <param name="parentAnnotation">Parent annotation.</param>
        internal void SetParent(PdfAnnotation parentAnnotation)
        {
            // The Parent entry points to the parent's own dictionary, so it is written as a link
            // to the same object.
            this.UnregisterOutline[PdfNames.Parent] = parentAnnotation.UnregisterOutline;
            this.parentAnnotation = parentAnnotation;
        }

        /// <inheritdoc />
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("popup");
            return true;
        }

        /// <inheritdoc />
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            xtw.WriteAttributeString("open", this.Open ? "yes" : "no");
        }

        internal override void ShowSelection(MivaFen.Core.Xml.XmlNode unregister, MivaFen.Core.Xml.XmlNameCache path)
        {
            base.ShowSelection(unregister, path);
            string attr;
            if (unregister.Attributes.TryGetValue(path.GetName("open"), out attr))
            {
                // Only the exact value "yes" opens the popup; any other value closes it.
                this.Open = attr == "yes";
            }

        }

    }
}
