/*
 * A name object built from a setting string; HideClient writes value through
 * DialogDesigner.SplitClient to writer.OpenAddin.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class AddinService : PdfCosName
    {
        public AddinService(string setting)
            : base(setting)
        {
        }

        internal override void HideClient(MemoryInvoker writer, long key)
        {
            DialogDesigner.SplitClient(writer.OpenAddin, value);
        }
    }
}
