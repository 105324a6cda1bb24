using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Holds the rectangles, redaction types, colors and flags of a form stack.
    /// </summary>
    internal class OptionsEventArgs : FormStack
    {
        /// <summary>
        /// The four lists are separate; nothing in this class keeps their lengths in step.
        /// </summary>
        private List<PdfStandardRectangle> m_xmpMetadataAnnotation;
        private List<PdfContentRedactType> m_actionCollection;
        private List<PdfColor> m_outputConfig;
        private List<bool> m_preserveIndirectObjects;
        private bool m_excludeNonPrintableFields;

        /// <summary>
        /// Gets the list of rectangles.
        /// </summary>
        internal List<PdfStandardRectangle> DeployAddin
        {
            get { return m_xmpMetadataAnnotation; }
        }

        /// <summary>
        /// Gets the list of redaction types.
        /// </summary>
        internal List<PdfContentRedactType> SplitTemplate
        {
            get { return m_actionCollection; }
        }

        /// <summary>
        /// Gets or sets a flag.
        /// The default value is false.
        /// </summary>
        internal bool BatchBuildComponent
        {
            get { return m_excludeNonPrintableFields; }
            set { m_excludeNonPrintableFields = value; }
        }

        /// <summary>
        /// Gets the list of colors.
        /// </summary>
        internal List<Graphics.PdfColor> UncheckNetwork
        {
            get { return m_outputConfig; }
        }

        /// <summary>
        /// Gets the list of flags.
        /// </summary>
        internal List<bool> QuoteResource
        {
            get { return m_preserveIndirectObjects; }
        }

        /// <summary>
        /// The lists have no setters and are created only here, so their getters never return null
        /// and callers fill them in place.
        /// </summary>
        internal OptionsEventArgs(PdfCosDictionary dictionary) : base(dictionary)
        {
            m_xmpMetadataAnnotation = new List<PdfStandardRectangle>();
            // UpdateFile belongs to the base type; it starts empty here so instances built from a
            // dictionary have a collection to add to.
            UpdateFile = new PdfEncodingCollection();
            m_actionCollection = new List<PdfContentRedactType>();
            m_preserveIndirectObjects = new List<bool>();
            m_outputConfig = new List<PdfColor>();
        }
    }
}
