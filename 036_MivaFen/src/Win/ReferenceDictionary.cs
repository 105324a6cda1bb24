/*
 * Ordered list of ContextConverter field records that ReferenceOptions.TestEmulator appends to.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// @cond NODOC

    class ReferenceDictionary : System.Collections.Generic.List<ContextConverter>
    {
        internal ReferenceDictionary()
        {
        }
    }

    /// @endcond
}
