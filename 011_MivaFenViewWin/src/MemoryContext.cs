/*
 * Holds two string constants: a resource-name prefix and a full name ending in loading.gif.
 */
namespace MivaFen.View.Win;

internal class MemoryContext
{
    internal const string nodeDisposed = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";

    internal const string rootVariable = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";
}
