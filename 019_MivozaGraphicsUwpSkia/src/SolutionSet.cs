/*
 * Version strings kept as constants, two of them visible across the assembly.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class SolutionSet
    {
        private const string productVersion = "14.0.4";
        internal const string wrapperSet = "14.0.4.0";
        internal const string variableHandle = "14.0.4";
    }
}
