/*
 * Wraps a PdfCosDictionary and mirrors its F entry as an ActionStack: the constructor builds the
 * stack from a stream under F, and assigning QuotePlugin writes it back.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
    internal class NodeSerializer
    {
        private PdfCosDictionary parentLine;
        private ActionStack childLock;

        internal NodeSerializer()
        {
            this.parentLine = new PdfCosDictionary();
        }

        /// <summary>
        /// A stack is built only when F holds a PdfCosStream; otherwise QuotePlugin stays null.
        /// </summary>
        internal NodeSerializer(PdfCosDictionary parentLine)
        {
            this.parentLine = parentLine;
            var stream = this.parentLine[PdfNames.F] as PdfCosStream;
            if (stream != null)
            {
                childLock = new ActionStack(stream);
            }
        }

        internal PdfCosDictionary CloseEmulator => this.parentLine;

        internal ActionStack QuotePlugin
        {
            get => this.childLock;
            // A non-null stack writes its ConnectView into F; null sets F to null.
            set
            {
                this.childLock = value;
                if (this.childLock != null)
                {
                    this.parentLine[PdfNames.F] = this.childLock.ConnectView;
                }
                else
                {
                    this.parentLine[PdfNames.F] = null;
                }
            }
        }
    }
}
