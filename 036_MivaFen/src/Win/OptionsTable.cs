/*
 * A plain list of SolutionCollection items that adds no members.
 */
using System.Collections.Generic;

using MivaFen.Core.Xml;

namespace MivaFen.Win
{
    internal class OptionsTable : List<SolutionCollection>
    {
        internal OptionsTable()
        {
        }
    }
}
