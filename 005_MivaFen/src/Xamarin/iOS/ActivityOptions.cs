/*
 * A plain list of XmlFile field entries gathered while reading FDF fields.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class ActivityOptions : System.Collections.Generic.List<XmlFile>
    {
        internal ActivityOptions()
        {
        }
    }
}
