/*
 * Gives each optional content object a backing dictionary, which is empty unless a subclass
 * replaces it, and exposes it internally as Register.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.OptionalContent
{
    public abstract class PdfOptionalContentBase
    {
        protected PdfCosDictionary cosOc;

        internal PdfOptionalContentBase()
        {
            this.cosOc = new PdfCosDictionaryContainer();
        }

        internal PdfCosDictionary Register
        {
            get { return cosOc; }
        }
    }
}
