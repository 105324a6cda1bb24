/*
 * Holds redaction settings tied to a PDF object dictionary that is passed to the base type: lists
 * of rectangles, redaction types, colors and boolean flags, plus a single on/off value. The
 * constructor starts every list empty and sets the base member UnregisterEmulator to a new empty
 * encoding collection. The getters return the lists themselves, so callers fill and change them in
 * place rather than through setters.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Redaction;

namespace MivaFen.Win
{
    internal class PluginLayout : RegistryInvoker
    {
        #region Private Fields

        private System.Collections.Generic.List<PdfStandardRectangle> rectangles;
        private System.Collections.Generic.List<PdfContentRedactType> redactTypes;
        private System.Collections.Generic.List<PdfColor> colors;

        private System.Collections.Generic.List<bool> flags;

        /// <summary>
        /// Stays false until ViewVector is assigned.
        /// </summary>
        private bool enabled;

        #endregion Private Fields

        #region Internal Constructors

        internal PluginLayout(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            rectangles = new System.Collections.Generic.List<PdfStandardRectangle>();
            UnregisterEmulator = new PdfEncodingCollection();
            redactTypes = new System.Collections.Generic.List<PdfContentRedactType>();
            flags = new System.Collections.Generic.List<bool>();
            colors = new System.Collections.Generic.List<PdfColor>();
        }

        #endregion Internal Constructors

        #region Internal Properties

        /// <summary>
        /// There is no setter, so the list created in the constructor is the one every caller reads
        /// and changes.
        /// </summary>
        internal System.Collections.Generic.List<PdfStandardRectangle> BatchBuildWindow
        {
            get { return rectangles; }
        }

        internal System.Collections.Generic.List<bool> ListMethod
        {
            get { return flags; }
        }

        internal System.Collections.Generic.List<PdfContentRedactType> ClearStub
        {
            get { return redactTypes; }
        }

        internal System.Collections.Generic.List<PdfColor> InsertDisk
        {
            get { return colors; }
        }

        internal bool ViewVector
        {
            get { return enabled; }
            set { enabled = value; }
        }
        #endregion Internal Properties
    }
}
