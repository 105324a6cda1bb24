using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Internal;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.Android;

namespace MivaFen.Content
{
    /// <summary>
    /// The PdfPageOptionalContent class represents content of the page with optional content.
    /// </summary>
    public class PdfPageOptionalContent : PdfPageContent
    {
        #region internal ctors

        /// <summary>
        /// Wraps a page dictionary, with all behaviour coming from PdfPageContent.
        /// </summary>
        internal PdfPageOptionalContent(PdfCosDictionary pageDict)
            : base(pageDict)
        {
        }
        #endregion // internal ctors
    }
}
