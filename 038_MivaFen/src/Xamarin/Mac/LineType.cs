/*
 * Holds the 512 context bytes used by AssistantProvider's signed-integer decoder, which start at
 * zero.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class LineType
    {
        internal byte[] firstGenerator = new byte[512];

        public LineType()
        {

        }
    }
}
