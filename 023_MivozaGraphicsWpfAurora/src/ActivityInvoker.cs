/*
 * One shading vertex filled by ImageLoader: two coordinates, then red, green and blue.
 */
namespace Mivoza.Graphics.Wpf.Aurora {
    internal class ActivityInvoker {
        internal double valuesEnabled;
        internal double optionsCollection;
        internal double currentMessage;
        internal double currentLog;
        internal double firstId;
    }
}
