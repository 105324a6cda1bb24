/*
 * List of RegistryManager entries, one for each leaf form field collected by TextFileToken.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class TreeNodeType : List<RegistryManager>
    {
        internal TreeNodeType()
        {
        }
    }
}
