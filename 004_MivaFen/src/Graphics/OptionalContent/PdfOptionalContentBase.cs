using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// class representing the optional content entry.
    /// </summary>
    public abstract class PdfOptionalContentBase
    {
        /// <summary>
        /// Cos dictionary to hold the content
        /// </summary>
        protected PdfCosDictionary cosOc;

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        internal PdfOptionalContentBase()
        {
            // The display tree loader only matches Order entries of type
            // PdfCosDictionaryContainer. Any other dictionary type is skipped there.
            cosOc = new PdfCosDictionaryContainer();
        }

        internal PdfCosDictionary NavigateMenuItem
        {
            // Returns the live dictionary held by this object. Changes made through it change this
            // object.
            get { return cosOc; }
        }
    }
}
