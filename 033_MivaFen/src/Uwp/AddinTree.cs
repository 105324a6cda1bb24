/*
 * An empty list of MethodScope; the constructor ignores its ActionManager argument.
 */
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal sealed class AddinTree : List<MethodScope>
    {
        internal AddinTree(ActionManager source)
        {
        }
    }
}
