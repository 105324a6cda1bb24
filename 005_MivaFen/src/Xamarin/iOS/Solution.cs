/*
 * A number object holding a double through its base; its HideClient override writes nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class Solution : PdfCosNumber
    {
        internal Solution(double value)
            : base(value)
        {
        }

        internal override void HideClient(MemoryInvoker writer, long key)
        {
        }
    }
}
