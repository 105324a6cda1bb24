/*
 * An implicitly numbered enum whose members take 0 through 5 in declaration order.
 */
namespace MivaFen.Xamarin.Android
{ 
    internal enum TextFileHelper
    {
        lockHeader,
        lastVariable,
        activeSession,
        session,
        containerDisposed,
        nodeDisposed,
    }
}
