/*
 * Defines an internal enumeration of three values, numbered consecutively from zero to two.
 */
using MivaFen;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal enum XmlFileSerializer
    {
        sessionCount = 0,
        activePath = 1,
        filterInitialized = 2,
    }
}
