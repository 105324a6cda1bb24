namespace MivaFen.Xamarin.Android
{
    using System.Collections.Generic;

    using Core.Cos;
    using Core.Encodings;
    using Graphics;
    using Redaction;

    internal class MethodScope : BuilderHelper
    {
        /// <summary>
        /// List of bounding boxes in pdf user space.
        /// </summary>
        private List<PdfStandardRectangle> boundingBoxes;

        /// <summary>
        /// List for storing all content redact types that are set.
        /// </summary>
        private List<PdfContentRedactType> redactTypes;

        internal MethodScope(PdfCosDictionary dictionary) : base(dictionary)
        {
            boundingBoxes = new List<PdfStandardRectangle>();
            // ClearXmlFile is assigned but never declared here, so it must be a settable member of
            // BuilderHelper; each instance gets its own empty collection.
            ClearXmlFile = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers add areas to blank directly.
        /// </summary>
        internal List<PdfStandardRectangle> ClearPane
        {
            get { return boundingBoxes; }
        }

        /// <summary>
        /// Like ClearPane, this exposes the backing list itself; changes made by callers persist.
        /// </summary>
        internal List<PdfContentRedactType> HideOptions
        {
            get { return redactTypes; }
        }
    }
}
