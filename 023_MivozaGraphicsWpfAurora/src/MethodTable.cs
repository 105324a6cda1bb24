/*
 * Groups five internal double fields; the class has no constructor or methods, so each field
 * starts at zero.
 */
#pragma warning disable 1591

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class MethodTable
    {
        internal double activeCancel;
        
        internal double optionsHandle;
        
        internal double handlerToken;
        
        internal double dataCount;
        
        internal double managerDisposed;
    }
}
