/*
 * Base type whose virtual members do nothing by default: CloneVector returns 0 and leaves both ref
 * arguments unchanged.
 */
namespace MivaFen.Render.Mono
{
    internal class TextFileDesigner
    {
        internal virtual int CloneVector (ref double idHeader, ref double windowCount)
        {
            return 0;
        }

        internal virtual void ExtractAssembly (int idHeader)
        {
        }
    }
}
