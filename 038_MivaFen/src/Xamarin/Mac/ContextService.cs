/*
 * Subclass of VectorResolver; PrintStore ignores its argument and returns twice pathMap's Length
 * minus one (4 gives 7), or 0 when pathMap is null.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ContextService : VectorResolver
    {
        internal ContextService() { }

        internal ContextService(char val, int length, byte[] arr)
            : base(val, length, arr)
        {
        }

        internal override double PrintStore(double val)
        {

            double result = 0;

            if (pathMap != null)
                result = (pathMap.Length * 2) - 1;

            return result;
        }
    }

}
