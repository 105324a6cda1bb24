#if NET || UWP || MARUI
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class DatabaseHelper
    {
        internal double currentOutput;
        internal double containerEnabled;
        internal double versionHeader;
        internal double activeKeywords;
        internal double outputID;
    }
}
#endif
