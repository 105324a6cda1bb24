/*
 * A list of MethodTable items whose constructor ignores its activity argument and starts empty.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal sealed class PluginProvider : List<MethodTable>
    {
        internal PluginProvider(Activity activity)
        {
        }
    }
}
