/*
 * Declares an internal partial class with an empty public parameterless constructor.
 */
namespace MivaFen.Xamarin.Mac
{
    internal partial class DeviceDictionary
    {
        public DeviceDictionary()
        {

        }
    }
}
