/*
 * DatabaseContext holds only named integer constants, 0 to 9 in order, plus an empty constructor;
 * parentManager and addressList both hold 7, so a comparison against either one matches both.
 */
namespace MivaFen.Uwp
{
    internal class DatabaseContext
    {
        internal const int nameMap = 0;

        internal const int currentHandler = 1;

        internal const int containerInstance = 2;

        internal const int pathMap = 3;

        internal const int handlerList = 4;

        internal const int timerList = 5;

        internal const int currentOutput = 6;

        internal const int parentManager = 7;

        internal const int addressList = 7;

        internal const int propStore = 8;

        internal const int timerInstance = 9;

        public DatabaseContext()
        {
        }
    }
}
