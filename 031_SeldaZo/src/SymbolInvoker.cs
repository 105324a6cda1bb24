/*
 * Base for special-purpose samplers. Every method is a virtual no-op meant to be overridden, and
 * AttachSymbol returns 0 by default.
 */
namespace SeldaZo
{
    // Base class for special purpose samplers
    internal class SymbolInvoker
    {
        public SymbolInvoker()
        {
        }

        internal virtual void SearchDisk(double cx, double cy, int dd)
        {
        }

        internal virtual void TestRegistry(int c)
        {
        }

        internal virtual int AttachSymbol(ref double cx, ref double cy)
        {
            return 0;
        }

        internal virtual void ToggleGroup()
        {
        }
    }
}
