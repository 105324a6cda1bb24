/*
 * A list of ViewHelper items whose constructor ignores its ComponentAttribute argument.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal sealed class ActivatorTable : List<ViewHelper>
    {
        internal ActivatorTable(ComponentAttribute context)
        {
        }
    }
}
