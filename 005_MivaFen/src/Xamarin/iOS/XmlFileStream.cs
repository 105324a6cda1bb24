/*
 * Defines an internal enumeration of five values, running from sessionCount at zero to
 * optionsCollection at four.
 */
using MivaFen;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal enum XmlFileStream
    {
        sessionCount = 0,
        activePath = 1,
        filterInitialized = 2,
        parentQuery = 3,
        optionsCollection = 4,
    }
}
