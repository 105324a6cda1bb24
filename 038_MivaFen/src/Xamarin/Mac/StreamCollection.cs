/*
 * Keeps the name string given to the constructor and returns it from ToString, so each subclass is
 * identified by the string it passes to base.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    internal partial class StreamCollection : PaneConverter
    {
        protected string queryHeader;

        internal StreamCollection(string addressInstance)
        {
            queryHeader = addressInstance;
        }

        public override string ToString()
        {
            return queryHeader;
        }
    }
}
