/*
 * Gives the partial ContextOptions class an empty public parameterless constructor, with nullable
 * annotations enabled throughout.
 */
#nullable enable

#pragma warning disable CA1822 // Mark members as static
namespace MivaFen.Uwp
{
    internal partial class ContextOptions
    {
        public ContextOptions ()
        {
        }
    }
}
#pragma warning restore CA1822 // Mark members as static
#nullable restore
