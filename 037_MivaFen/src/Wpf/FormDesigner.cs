/*
 * Named integer constants used by MivaFen.Wpf code; changing one affects every place that uses it.
 */
namespace MivaFen.Wpf
{
    internal static class FormDesigner
    {
        internal const int activeColor = 15;
        internal const int firstCancel = 15;
        internal const int logLength = 0;
        internal const int timerCount = 1;
        internal const int wrapperInstance = 2;
        internal const int windowHeader = -2;
        internal const int activeName = -3;
        internal const int pathToken = -5;
        internal const int firstCaption = 16384;
        internal const int managerToken = 1024;
    }
}
