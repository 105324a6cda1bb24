/*
 * Binds a PdfVisualPage and its page index to a DomainStack kind; BitmapStream fixes the kind to
 * LineConverter.nextLog, so callers give only page and index.
 */
namespace MivaFen.View.Win
{
    class PackageResolver : DomainStack
    {
        protected int nextLog;
        protected PdfVisualPage childGenerator;

        /// <summary>
        /// Kind goes to DomainStack; HideGroup and EnableNetwork later return page and index
        /// unchanged.
        /// </summary>
        internal PackageResolver(LineConverter kind, PdfVisualPage page, int pageIndex)
            : base(kind)
        {
            childGenerator = page;
            nextLog = pageIndex;
        }

        internal int EnableNetwork
        {
            get
            {
                return nextLog;
            }
        }

        internal PdfVisualPage HideGroup
        {
            get
            {
                return childGenerator;
            }
        }

    }

    class BitmapStream : PackageResolver
    {
        internal BitmapStream(PdfVisualPage page, int pageIndex)
            : base(LineConverter.nextLog, page, pageIndex)
        {
        }
    }
}
