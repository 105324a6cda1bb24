/*
 * Abstract base for ConditionFactory. It holds the shared ViewTable in nextData, exposes it
 * read-only through DeleteAddin, and declares the three operations that subclasses override.
 */
namespace MivaFen.Xamarin.iOS
{
    internal abstract class PartitionStack
    {
        protected ViewTable nextData;

        public PartitionStack()
        {
        }

        internal ViewTable DeleteAddin => nextData;

        internal abstract bool EditAspect(IconList sequence);

        internal abstract bool DisconnectForm(ComponentCollection context);

        internal abstract bool ResolveServer(int glyph);
    }
}
