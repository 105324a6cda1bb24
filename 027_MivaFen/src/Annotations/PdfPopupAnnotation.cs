using System.Linq;
using MivaFen.Core.Cos;
using MivaFen.Core;
using System.Xml;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core.Filters;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a popup annotation.
    /// </summary>
    /// <remarks>
    /// A popup annotation displays text in a popup window for entry and editing.
    /// It typically is used to display text from a parent markup annotation.
    /// </remarks>
    public class PdfPopupAnnotation : PdfAnnotation
    {
        #region Private fields
        /// <summary>
        /// This reference is kept apart from the Parent key in the dictionary. The Parent setter
        /// here changes only this field and the other annotation's Popup.
        /// </summary>
        private PdfAnnotation parent;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPopupAnnotation"/> class.
        /// </summary>
        public PdfPopupAnnotation()
        {
            DetachIcon[PdfNames.Subtype] = PdfNames.Popup;
            // The popup starts with a 20 by 20 rectangle at the page origin.
            DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
            this.annotationType = PdfAnnotationType.Popup;
        }
        #endregion

        #region Internal constructor
        internal PdfPopupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            this.annotationType = PdfAnnotationType.Popup;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets or sets a parent annotation.
        /// </summary>
        public PdfAnnotation Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                // The old parent is unlinked first, so it does not keep pointing at this popup
                // once a new parent is set.
                if (this.parent != null)
                {
                    this.parent.Popup = null;
                }
                this.parent = value;
                if (this.parent != null)
                {
                    // Setting Popup on the parent links the two objects both ways. That setter is
                    // outside this class and may in turn call DisconnectClient or SelectMethod
                    // here.
                    this.parent.Popup = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether annotation's pop-up window should be initially displayed open.
        /// </summary>
        public bool Open
        {
            get
            {
                // When the Open key is missing, the popup reads as closed.
                return this.DetachIcon.GetKeyValueAsBool(PdfNames.Open, false);
            }
            set
            {
                this.DetachIcon[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }
        #endregion

        #region Internal methods
        internal void DisconnectClient()
        {
            this.DetachIcon[PdfNames.Parent] = null;
            this.parent = null;
        }

        internal void SelectMethod(PdfAnnotation parentAnnotation)
        {
            // Parent in the dictionary points at the parent's dictionary, so the link is saved in
            // the PDF. parentAnnotation must not be null.
            this.DetachIcon[PdfNames.Parent] = parentAnnotation.DetachIcon;
            this.parent = parentAnnotation;
        }
        #endregion

        #region Protected methods
        /// <exclude/>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("popup");

            return true;
        }

        /// <exclude/>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            xtw.WriteAttributeString("open", this.Open ? "yes" : "no");
        }

        /// <exclude/>
        internal override void UnregisterActivator(XmlNode node, XmlNameCache nameCache)
        {
            base.UnregisterActivator(node, nameCache);

            string attributeValue;

            if (node.Attributes.TryGetValue(nameCache.GetName("open"), out attributeValue))
            {
                // Any value other than exactly "yes", including "Yes", sets Open to false.
                this.Open = (attributeValue == "yes");
            }
        }
        #endregion
    }
}
