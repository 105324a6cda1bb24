/*
 * Holds a page's resources dictionary together with per-font caches of TemplateStack and
 * font-metrics objects keyed by font dictionary, plus an encoding collection and a text extraction
 * context.
 */
using System.Collections.Generic;
using Core = MivaFen.Core;
using Content = MivaFen.Content;
using Graphics = MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Content;

namespace MivaFen.Uwp
{
    internal class PdfPageInternalResources
    {
        private PdfCosDictionary _resourcesDictionary;
        /// <summary>
        /// Keyed by PdfCosDictionary; created empty in the constructor and never replaced, so it is
        /// never null.
        /// </summary>
        private Dictionary<PdfCosDictionary, TemplateStack> _fontDescriptors;
        private Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> _fontMetrics;
        /// <summary>
        /// The constructor leaves this unset, so it stays null until the Encodings setter assigns
        /// it.
        /// </summary>
        private PdfEncodingCollection _encodings;
        private PdfTextExtractionContext _textExtractionContext;

        internal PdfPageInternalResources(PdfCosDictionary resources)
        {
            _resourcesDictionary = resources;
            _fontDescriptors = new Dictionary<PdfCosDictionary, TemplateStack>();
            _fontMetrics = new Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics>();

            // Each instance starts with its own new context, which the setter can later replace.
            _textExtractionContext = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary ResourcesDictionary { get { return _resourcesDictionary; } set { _resourcesDictionary = value; } }

        internal Dictionary<PdfCosDictionary, TemplateStack> FontDescriptors { get { return _fontDescriptors; } }

        internal Dictionary<PdfCosDictionary, MivaFen.Graphics.PdfFontMetrics> FontMetrics { get { return _fontMetrics; } }

        internal PdfEncodingCollection Encodings { get { return _encodings; } set { _encodings = value; } }

        internal PdfTextExtractionContext TextExtractionContext { get { return _textExtractionContext; } set { _textExtractionContext = value; } }

        /// <summary>
        /// Empties both caches in place and drops the resources dictionary, but leaves Encodings
        /// and TextExtractionContext untouched.
        /// </summary>
        internal void Clear()
        {
            _fontDescriptors.Clear();
            _fontMetrics.Clear();

            _resourcesDictionary = null;
        }
    }
}
