/*
 * A list of TeltanexStream entries; the constructor does nothing with its owner argument.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal sealed class NodeStack : List<TeltanexStream>
    {
        internal NodeStack(ActivityDesigner owner) { }
    }
}
