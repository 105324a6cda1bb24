/*
 * Holds five double-precision values as plain internal fields, with no behaviour of its own.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ConditionResolver
    {
        internal double activeColor;
        internal double firstCancel;
        internal double logLength;
        internal double timerCount;
        internal double wrapperInstance;
    }
}
