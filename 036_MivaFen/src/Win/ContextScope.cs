/*
 * Pairs an unsigned start value with a FormStream and exposes both unchanged through read-only
 * properties.
 */
namespace MivaFen.Win
{
    class ContextScope
    {
        uint start;
        FormStream value;

        internal ContextScope(uint start, FormStream value)
        {
            this.start = start;
            this.value = value;
        }

        internal uint CloseView => this.start;

        internal FormStream CheckPath => this.value;
    }
}
