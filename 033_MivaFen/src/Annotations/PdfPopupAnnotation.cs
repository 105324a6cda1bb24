/*
 * Represents a popup annotation tied to a parent annotation, with its open state in /Open and a 20
 * by 20 default rectangle. The Parent property keeps the parent's Popup in step. The internal
 * methods set or clear the /Parent link without touching the parent. XFDF output writes a "popup"
 * element with an open flag.
 */
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    public class PdfPopupAnnotation : PdfAnnotation
    {
        private PdfAnnotation parent;

        public PdfPopupAnnotation()
        {
            this.UpdateQueue[PdfNames.Subtype] = PdfNames.Popup;
            this.UpdateQueue[PdfNames.Rect] = new PdfCosArray(new double[]
			{
				0.0,
				0.0,
				20.0,
				20.0
			});
            this.annotationType = PdfAnnotationType.Popup;
        }

        internal PdfPopupAnnotation(PdfCosDictionary dictionary) : base(dictionary, true)
        {
            this.annotationType = PdfAnnotationType.Popup;
        }

        public PdfAnnotation Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                // The old parent's Popup is cleared before switching, and the new parent's Popup
                // is pointed back here, so both sides of the link stay consistent.
                if (this.parent != null)
                {
                    this.parent.Popup = null;
                }
                this.parent = value;
                if (this.parent != null)
                {
                    this.parent.Popup = this;
                }
            }
        }

        public bool Open
        {
            get
            {
                return this.UpdateQueue.GetKeyValueAsBool(PdfNames.Open, false);
            }
            set
            {
                this.UpdateQueue[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Clears the /Parent entry and the field, but leaves the former parent's Popup as it is.
        /// </summary>
        internal void UpdateFunction()
        {
            this.UpdateQueue[PdfNames.Parent] = null;
            this.parent = null;
        }

        /// <summary>
        /// Links to the given annotation's dictionary and object without setting that annotation's
        /// Popup.
        /// </summary>
        internal void ViewAssistant(PdfAnnotation annotation)
        {
            this.UpdateQueue[PdfNames.Parent] = annotation.UpdateQueue;
            this.parent = annotation;
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("popup");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            xtw.WriteAttributeString("open", this.Open ? "yes" : "no");
        }

        internal override void AddConfig(XmlNode node, XmlNameCache nameCache)
        {
            base.AddConfig(node, nameCache);
            string openText;
            if (node.Attributes.TryGetValue(nameCache.GetName("open"), out openText))
            {
                // Only the exact text "yes" opens the popup. Any other value, such as "true", sets
                // Open to false.
                this.Open = (openText == "yes");
            }
        }
    }
}
