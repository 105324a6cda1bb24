using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the <see cref="PluginOptionsAddinService" />.
    /// </summary>
    internal class PluginOptionsAddinService
    {
        /// <summary>
        /// The resource dictionary this holder was built from; the setter can replace it later.
        /// </summary>
        private PdfCosDictionary dictionary;
        /// <summary>
        /// Per-dictionary entries, keyed by dictionary reference; starts empty and is filled by
        /// callers through EditNetwork.
        /// </summary>
        private Dictionary<PdfCosDictionary, ActionFactoryAddinService> actionEntries;
        /// <summary>
        /// Metrics cached per dictionary; starts empty and is filled by callers through ChangeIcon.
        /// </summary>
        private Dictionary<PdfCosDictionary, PdfFontMetrics> fontMetrics;
        /// <summary>
        /// Not set by the constructor, so Unregister reads null until a caller assigns it.
        /// </summary>
        private PdfEncodingCollection encodings;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginOptionsAddinService" />.
        /// </summary>
        internal PluginOptionsAddinService(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
            actionEntries = new Dictionary<PdfCosDictionary, ActionFactoryAddinService>();
            fontMetrics = new Dictionary<PdfCosDictionary, PdfFontMetrics>();
        }

        /// <summary>
        /// Gets or sets the PdfCosDictionary.
        /// </summary>
        internal PdfCosDictionary FormatConfig { get => dictionary; set => dictionary = value; }

        /// <summary>
        /// Gets the ActionFactoryAddinService.
        /// </summary>
        internal Dictionary<PdfCosDictionary, ActionFactoryAddinService> EditNetwork => actionEntries;

        /// <summary>
        /// Gets the Dictionary of PdfCosDictionary and PdfFontMetrics
        /// </summary>
        internal Dictionary<PdfCosDictionary, PdfFontMetrics> ChangeIcon => fontMetrics;

        /// <summary>
        /// Gets or sets the PdfEncodingCollection.
        /// </summary>
        internal PdfEncodingCollection Unregister { get => encodings; set => encodings = value; }
    }
}
