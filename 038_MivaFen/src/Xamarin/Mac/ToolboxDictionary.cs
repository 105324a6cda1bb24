/*
 * Five distinct values 0 to 4; childManager and variableDisposed both equal 4.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
    internal enum ToolboxDictionary
    {
        previousFilter = 0,
        firstValues = 1,
        lockHandle = 2,
        nextPath = 3,
        childManager = 4,
        variableDisposed = 4
    }
}
