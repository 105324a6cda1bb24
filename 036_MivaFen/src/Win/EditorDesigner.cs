/*
 * A plain list of StoreAttribute records with no extra members.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    internal class EditorDesigner : List<StoreAttribute>
    {
        internal EditorDesigner() { }
    }
}
