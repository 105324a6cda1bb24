/*
 * Holds the settings that the content redactor passes into content parsing. The redactor's removal
 * step builds one for the page's content container and appends its parallel lists of areas,
 * content types, pixel colors and partial-character flags. It then sets the image-duplication flag
 * and attaches the object as the parse context before any content stream is rewritten.
 */
namespace MivaFen.Xamarin.iOS
{
    using System.Collections.Generic;

    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.Redaction;

    internal class Aspect : TreeNodeSet
    {
        internal Aspect(PdfCosDictionary containerDictionary)
            : base(containerDictionary)
        {
            // All lists start empty. Index i in each list describes the same redaction area, so
            // callers must fill them together to keep them aligned.
            this.redactionAreas = new List<PdfStandardRectangle>();
            this.NavigateForm = new MivaFen.Core.Encodings.PdfEncodingCollection();
            this.redactTypes = new List<PdfContentRedactType>();

            this.includePartialCharacters = new List<bool>();
            this.redactedPixelsColors = new List<PdfColor>();
        }

        private List<PdfStandardRectangle> redactionAreas;
        private List<PdfContentRedactType> redactTypes;

        private List<PdfColor> redactedPixelsColors;
        private List<bool> includePartialCharacters;

        private bool duplicateRedactedImages;

        /// <summary>
        /// Returns the stored list itself, so callers append straight into it.
        /// </summary>
        internal List<PdfStandardRectangle> BuildFile
        {
            get
            {
                return this.redactionAreas;
            }
        }

        internal List<PdfContentRedactType> UpdateGroup
        {
            get
            {
                return this.redactTypes;
            }
        }

        internal List<PdfColor> ExitGroup
        {
            get
            {
                return this.redactedPixelsColors;
            }
        }

        internal List<bool> PrintControl
        {
            get
            {
                return this.includePartialCharacters;
            }
        }

        /// <summary>
        /// One flag covers all areas; the redactor's area path overwrites it on each call, so the
        /// last options given win.
        /// </summary>
        internal bool OrderForm
        {
            get
            {
                return this.duplicateRedactedImages;
            }

            set
            {
                this.duplicateRedactedImages = value;
            }
        }
    }
}
