/*
 * Vertex record: LineDictionary stores position in the first two fields and RGB fractions in the
 * last three.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    internal class TreeNodeStack
    {
        internal double lockHeader;
        internal double lastVariable;
        internal double activeSession;
        internal double session;
        internal double containerDisposed;
    }
}
