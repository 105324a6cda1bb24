using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents checkbox widget.
    /// </summary>
    public class PdfCheckBoxWidget : PdfCheckWidget
    {
        /// <summary>
        /// Creates new instance of PdfCheckBoxWidget class.
        /// </summary>
        public PdfCheckBoxWidget()
        {
        }
        /// <summary>
        /// Passes the dictionary and flag to the base widget unchanged; this type adds no state of
        /// its own.
        /// </summary>
        internal PdfCheckBoxWidget(PdfCosDictionary versionID, bool lastData) : base(versionID, lastData)
        {
        }
    }
}
