/*
 * Holds three string constants: one private and two visible to the rest of the assembly.
 */
using MivaFen.Graphics.Colors;

namespace MivaFen.View.Wpf
{
    internal class MethodList
    {
        const string shortVersion = "13.2.3";
        internal const string userDataHeader = "13.2.3.0";
        internal const string variableHandle = "13.2.3";
    }
}
