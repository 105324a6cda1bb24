/*
 * A named list type for FdfField entries, with only an internal constructor.
 */
namespace MivaFen.NetCore
{
    using System.Collections.Generic;

    internal class FdfFieldList : List<FdfField>
    {
        internal FdfFieldList() { }
    }
}
