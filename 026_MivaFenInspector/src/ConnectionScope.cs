/*
 * Abstract base whose RebuildAddin yields null unless a subclass overrides it.
 */
namespace MivaFen.Inspector
{
    public abstract class ConnectionScope
    {
        public ConnectionScope()
        {
        }

        internal virtual OptionsConverter RebuildAddin()
        {
            return null;
        }
    }
}
