/*
 * Holds two long values and one long array behind plain get/set properties, with no checks or
 * derived state. The array is kept by reference, so changing its elements later through a held
 * reference changes what QuoteTemplate returns.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class TreeNodeAttribute
    {
        long deployResource;
        long clearClient;
        long[] quoteTemplate;
        public TreeNodeAttribute()
        {
        }

        internal long DeployResource
        {
            get
            {
                return deployResource;
            }
            set
            {
                deployResource = value;
            }
        }
        internal long ClearClient
        {
            get
            {
                return clearClient;
            }
            set
            {
                clearClient = value;
            }
        }

        internal long[] QuoteTemplate
        {
            get
            {
                return quoteTemplate;
            }
            set
            {
                quoteTemplate = value;
            }
        }
    }
}
