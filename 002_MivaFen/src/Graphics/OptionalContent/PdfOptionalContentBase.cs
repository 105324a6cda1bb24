using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    /// <summary>
    /// Represents the optional content object in optional content properties dictionary.
    /// </summary>
    public abstract class PdfOptionalContentBase
    {
        /// <summary>
        /// Contains PdfCosDictionary.
        /// </summary>
        protected PdfCosDictionary cosOc;

        /// <summary>
        /// Subclasses either fill this dictionary or replace it with a dictionary read from the
        /// document.
        /// </summary>
        internal PdfOptionalContentBase()
        {
            cosOc = new PdfCosDictionaryContainer();
        }

        /// <summary>
        /// Returns the live dictionary itself, which collections store in their arrays, so the same
        /// instance is shared.
        /// </summary>
        internal PdfCosDictionary CosObject
        {
            get
            {
                return cosOc;
            }
        }
    }
}
