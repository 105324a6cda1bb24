using MivaFen.Core;
using MivaFen.Core.Cos;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal class AssistantStack
    {
        private PdfCosDictionary dictionary;

        private ActivityLoader loader;

        #region Constructors and Destructors

        internal AssistantStack()
        {
            this.dictionary = new PdfCosDictionary();
        }

        internal AssistantStack(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            PdfCosStream stream = this.dictionary[PdfNames.F] as PdfCosStream;

            if (stream != null)
            {
                this.loader = new ActivityLoader(stream);
            }
        }

        #endregion

        #region Properties

        internal PdfCosDictionary BatchBuildSelection
        {
            get
            {
                return this.dictionary;
            }
        }

        internal ActivityLoader PrintStore
        {
            get
            {
                return this.loader;
            }
            set
            {
                this.loader = value;

                if (this.loader != null)
                {
                    this.dictionary[PdfNames.F] = this.loader.InsertToolbox;
                }
                else
                {
                    this.dictionary[PdfNames.F] = null;
                }
            }
        }

        #endregion
    }
}
