/*
 * Check box widget adding nothing to its base; it starts empty or wraps an existing widget
 * dictionary.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.NetCore;

namespace MivaFen.Forms
{
    public class PdfCheckBoxWidget : PdfCheckWidget
    {
        #region Ctors

        public PdfCheckBoxWidget()
        {
        }

        internal PdfCheckBoxWidget(PdfCosDictionary dicWidget)
            : base(dicWidget)
        {
        }

        #endregion
    }
}
