/*
 * Holds the redaction settings a content parser reads while rewriting page content: areas, content
 * types, pixel colors and partial-character flags, kept as parallel lists where index i of each
 * list describes the same area, plus one image-duplication flag.
 */
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;


namespace MivaFen.Uwp
{
    class ComponentEditor : ConnectionSet
    {
        private readonly List<PdfStandardRectangle> _redactionAreas;

        private readonly List<PdfContentRedactType> _contentRedactTypes;

        private readonly List<PdfColor> _pixelColors;

        private bool _duplicateImage;

        private readonly List<bool> _includePartialCharacters;

        internal ComponentEditor(PdfCosDictionary contentStreamContainer)
            : base(contentStreamContainer)
        {
            _redactionAreas = new List<PdfStandardRectangle>();
            CleanServer = new PdfEncodingCollection();
            _contentRedactTypes = new List<PdfContentRedactType>();
            _includePartialCharacters = new List<bool>();
            _pixelColors = new List<PdfColor>();
        }

        /// <summary>
        /// Returns the readonly field itself, so callers fill it in place with AddRange and the
        /// list is never replaced.
        /// </summary>
        internal List<PdfStandardRectangle> SelectLine
        {
            get { return _redactionAreas; }
        }
 
        internal List<PdfContentRedactType> BatchBuildDrive
        {
            get { return _contentRedactTypes; }
        }
 
        internal List<PdfColor> UnregisterStub
        {
            get { return _pixelColors; }
        }

        internal List<bool> ReduceComponent
        {
            get { return _includePartialCharacters; }
        }

        /// <summary>
        /// One value covers every area, unlike the per-area lists.
        /// </summary>
        internal bool SortImage
        {
            get { return _duplicateImage; }
            set { _duplicateImage = value; }
        }
    }
}
