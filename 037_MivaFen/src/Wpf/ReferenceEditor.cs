/*
 * Holds shared state for a content-stream pass: the current resources dictionary, caches of
 * DeviceEditor objects and font metrics keyed by font dictionary, an encoding collection and a
 * text extraction context. BookmarkInvoker reads the resources through SaveQueue. CloneDevice
 * empties both caches and drops the resources.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    internal class ReferenceEditor
    {
        private PdfCosDictionary resources;

        private Dictionary<PdfCosDictionary, DeviceEditor> fonts;

        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;

        /// <summary>
        /// The constructor does not set this, so CopyDevice returns null until it is assigned.
        /// </summary>
        private PdfEncodingCollection encodings;

        private PdfTextExtractionContext textExtractionContext;

        internal ReferenceEditor(PdfCosDictionary resources)
        {
            this.resources = resources;
            fonts = new Dictionary<PdfCosDictionary, DeviceEditor>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
            textExtractionContext = new PdfTextExtractionContext();
        }

        internal PdfCosDictionary SaveQueue
        {
            get
            {
                return resources;
            }
            set
            {
                resources = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers add entries to it directly.
        /// </summary>
        internal Dictionary<PdfCosDictionary, DeviceEditor> ToggleAspect
        {
            get
            {
                return fonts;
            }
        }

        internal Dictionary<PdfCosDictionary, PdfFontMetrics> HideDialog
        {
            get
            {
                return fontMetrics;
            }
        }

        internal PdfEncodingCollection CopyDevice
        {
            get
            {
                return encodings;
            }
            set
            {
                encodings = value;
            }
        }

        internal PdfTextExtractionContext ToggleQueue
        {
            get
            {
                return textExtractionContext;
            }
            set
            {
                textExtractionContext = value;
            }
        }

        /// <summary>
        /// Clears both caches and the resources, but keeps the encodings and text extraction
        /// context; SaveQueue returns null afterwards until it is set again.
        /// </summary>
        internal void CloneDevice()
        {
            fonts.Clear();
            fontMetrics.Clear();
            resources = null;
        }
    }
}
