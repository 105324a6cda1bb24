/*
 * Typed list of XmlFileLayout entries, nesting through each entry's Children.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;

    internal sealed class WindowType : List<XmlFileLayout>
    {
        internal WindowType(ViewHelper owner) : base()
        {

        }
    }
}
