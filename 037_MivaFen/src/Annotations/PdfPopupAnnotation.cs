using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a popup annotation for entering or editing text associated
    /// with an annotation.
    /// </summary>
    public class PdfPopupAnnotation : PdfAnnotation
    {
        #region FIELDS

        /// <summary>
        /// Parent annotation.
        /// </summary>
        private PdfAnnotation parentAnnotation;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes a new instance of the PdfPopupAnnotation class.
        /// </summary>
        public PdfPopupAnnotation()
        {
            SearchConnection[PdfNames.Subtype] = PdfNames.Popup;
            // The default rectangle is 20 by 20 units.
            SearchConnection[PdfNames.Rect] = new PdfCosArray(0, 0, 20, 20);
            annotationType = PdfAnnotationType.Popup;
        }

        /// <summary>
        /// Constructor for internal use only.
        /// </summary>
        /// <param name="dictionary">Cos dictionary.</param>
        internal PdfPopupAnnotation(PdfCosDictionary dictionary)
            : base(dictionary, true)
        {
            annotationType = PdfAnnotationType.Popup;
        }

        #endregion CONSTRUCTORS

        #region PROPERTIES

        /// <summary>
        /// Gets or sets the parent annotation.
        /// </summary>
        public PdfAnnotation Parent
        {
            get
            {
                return parentAnnotation;
            }

            set
            {
                // The old parent's link to this popup is cleared first, so two annotations never
                // point to the same popup through this setter.
                if (parentAnnotation != null)
                {
                    parentAnnotation.Popup = null;
                }

                parentAnnotation = value;

                if (parentAnnotation != null)
                {
                    // Setting Popup on the parent may in turn call back into this popup.
                    parentAnnotation.Popup = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the annotation is presented
        /// in an open state on screen.
        /// </summary>
        public bool Open
        {
            get
            {
                // A missing Open entry is read as closed.
                return SearchConnection.GetKeyValueAsBool(PdfNames.Open, false);
            }

            set
            {
                SearchConnection[PdfNames.Open] = new PdfCosBoolean(value);
            }
        }

        #endregion PROPERTIES

        #region METHODS

        /// <summary>
        /// Detaches parent annotation.
        /// </summary>
        internal void CopyDisk()
        {
            // Only this side of the link is cleared; the parent's Popup reference is left
            // unchanged.
            SearchConnection[PdfNames.Parent] = null;
            parentAnnotation = null;
        }

        /// <summary>
        /// Sets parent annotation.
        /// </summary>
        /// <param name="parent">Parent annotation.</param>
        internal void SelectDrive(PdfAnnotation parent)
        {
            // The parent's dictionary is stored directly as the Parent entry, and the parent's
            // Popup is not set here.
            SearchConnection[PdfNames.Parent] = parent.SearchConnection;
            parentAnnotation = parent;
        }

        /// <summary>
        /// Writes the start element to an XFDF file.
        /// </summary>
        /// <param name="xtw">An XmlNode object of the document.</param>
        /// <returns>Determines whether the start node should be written.</returns>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement("popup");
            return true;
        }

        /// <summary>
        /// Writes attributes allowed for this element.
        /// </summary>
        /// <param name="xtw">XmlWriter to write attributes.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);
            xtw.WriteAttributeString("open", Open ? "yes" : "no");
        }

        /// <summary>
        /// Loads data from an XFDF file.
        /// </summary>
        /// <param name="node">XmlNode that holds the data.</param>
        /// <param name="nameCache">XmlNameCache to identify namespaces.</param>
        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.SplitPartition(node, nameCache);
            string value;

            if (node.Attributes.TryGetValue(nameCache.GetName("open"), out value))
            {
                // Any value other than exactly "yes", including a different case, is read as
                // closed.
                Open = value == "yes";
            }
        }

        #endregion METHODS
    }
}
