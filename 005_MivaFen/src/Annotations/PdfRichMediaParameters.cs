/*
 * Wraps a rich media parameters dictionary and exposes its FlashVars entry as a string.
 */
namespace MivaFen.Annotations
{
    public class PdfRichMediaParameters
    {
        private MivaFen.Core.Cos.PdfCosDictionary nodeInitialized;

        public PdfRichMediaParameters()
        {
            // A new dictionary starts with a Type entry, a Background binding and an empty
            // FlashVars string.
            nodeInitialized = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

            nodeInitialized[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.RichMediaParams;

            nodeInitialized[MivaFen.Core.PdfNames.Binding] = MivaFen.Core.PdfNames.Background;

            nodeInitialized[MivaFen.Core.PdfNames.FlashVars] = new MivaFen.Core.Cos.PdfCosString("");
        }

        /// <summary>
        /// Wraps an existing dictionary as it is, adding none of the defaults that the public
        /// constructor writes.
        /// </summary>
        internal PdfRichMediaParameters(MivaFen.Core.Cos.PdfCosDictionary nodeInitialized)
        {
            this.nodeInitialized = nodeInitialized;
        }

        internal MivaFen.Core.Cos.PdfCosDictionary NavigateProcess
        {
            get
            {
                return nodeInitialized;
            }
            set
            {
                nodeInitialized = value;
            }
        }

        public string Variables
        {
            get
            {
                return nodeInitialized.ReplaceContext(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(453437), "");
            }
            set
            {
                // A null value is stored as an empty string, so FlashVars holds a string after any
                // set.
                nodeInitialized[MivaFen.Core.PdfNames.FlashVars] = new MivaFen.Core.Cos.PdfCosString(value ?? "");
            }
        }
    }
}
