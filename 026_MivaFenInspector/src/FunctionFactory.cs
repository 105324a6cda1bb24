/*
 * A List of MenuAttribute entries that only this assembly can construct.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    class FunctionFactory : System.Collections.Generic.List<MenuAttribute>
    {
        internal FunctionFactory()
        {
        }
    }
}
