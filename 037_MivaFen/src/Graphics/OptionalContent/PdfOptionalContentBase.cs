/*
 * Shared base for optional content groups and sets. Each instance owns one COS dictionary, which
 * this constructor creates empty and subclass constructors may replace.
 */
using MivaFen;
using MivaFen.Core.Cos;


namespace MivaFen.Graphics.OptionalContent
{
    public abstract class PdfOptionalContentBase
    {
        protected PdfCosDictionary cosOc;

        internal PdfOptionalContentBase()
        {
            cosOc = new PdfCosDictionaryContainer();
        }
      
        internal PdfCosDictionary CosObject
        {
            get
            {
                return cosOc;
            }
        }
    }
}
