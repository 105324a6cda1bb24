using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Redaction context: three parallel lists that must stay the same length, with one entry per
    /// redaction area.
    /// </summary>
    internal class MenuItemOptions : TextExtractionContext
    {
        private List<PdfStandardRectangle> redactionAreas;

        private List<PdfContentRedactType> redactTypes;

        /// <summary>
        /// Per-area flag choosing which of the two corner tests decides that a glyph is redacted.
        /// </summary>
        private List<bool> partialMatchFlags;

        internal MenuItemOptions(PdfCosDictionary resources)
            : base(resources)
        {
            redactionAreas = new List<PdfStandardRectangle>();
            Encodings = new PdfEncodingCollection();
            redactTypes = new List<PdfContentRedactType>();
            partialMatchFlags = new List<bool>();
        }

        internal List<PdfStandardRectangle> InsertRegistry
        {
            get
            {
                return redactionAreas;
            }
        }

        internal List<PdfContentRedactType> UpdateFile
        {
            get
            {
                return redactTypes;
            }
        }

        internal List<bool> ConnectTemplate
        {
            get
            {
                return partialMatchFlags;
            }
        }
    }
}
