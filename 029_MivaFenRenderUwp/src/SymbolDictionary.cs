/*
 * One row span: start column, pixel count and offset into the row's coverage data.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class SymbolDictionary
    {
        internal int lockInstance;

        internal int firstCancel;

        internal int childSession;
    }
}
