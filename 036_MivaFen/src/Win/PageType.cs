using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    /// <summary>
    /// Number that writes nothing when saved.
    /// </summary>
    internal class PageType : PdfCosNumber
    {
        internal PageType(double value) : base(value) { }

        /// <summary>
        /// objectNumber is not used.
        /// </summary>
        internal override void OrderTemplate(MenuItemContext saveContext, long objectNumber)
        {
        }
    }
}
