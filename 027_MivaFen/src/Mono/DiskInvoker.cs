/*
 * A PdfCosName subclass whose PublishActivity override has an empty body, so calling it here does
 * nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    internal class DiskInvoker : PdfCosName
    {
        internal DiskInvoker(string value)
            : base(value)
        {

        }

        internal override void PublishActivity(StreamEventArgs stream, long position)
        {
        }

        
    }
}
