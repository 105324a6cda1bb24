/*
 * A name whose OrderTemplate writes nothing, so it produces no output when saved.
 */
using MivaFen.Win;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class AddinConverter : PdfCosName
    {
        internal AddinConverter(string value) : base(value) { }

        internal override void OrderTemplate(MenuItemContext saveContext, long knownObjectNumber)
        { }
    }
}
