/*
 * Integer flag constants; handler's 7 equals keywordsToken, idInitialized and pathAvailable
 * combined (1|2|4).
 */
namespace MivaFen.Uwp
{
    internal class DeviceStream
    {
        internal const int keywordsToken = 1;
        internal const int idInitialized = 2;
        internal const int pathAvailable = 4;
        internal const int handler = 7;

        public DeviceStream()
        {
        }
    }
}
