/*
 * Holds two ushort tables and a bound; UnregisterForm returns the windowEnabled entry at an index,
 * or 0 when the index is above lineSet.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class AddinLayout
    {
        internal uint keywords;
        internal ushort[] valuesInitialized;
        internal ushort[] windowEnabled;
        internal uint lineSet; // bound

        public AddinLayout() { }

        internal ushort UnregisterForm(ushort index)
        {
            ushort weight = 0;

            // The test is inclusive, so windowEnabled needs at least lineSet + 1 entries.
            if (index <= this.lineSet)
            {
                weight = this.windowEnabled[index];
            }

            return weight;
        }
    }
}
