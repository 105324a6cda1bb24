/*
 * Flags enum of five single-bit values 1 through 16, plus a mask of 65280 covering bits 8 to 15.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    [Flags]
    internal enum FormLayout
    {
        previousMessage = 1,
        firstColor = 2,
        generatorList = 4,
        queryInstance = 8,
        nextCategory = 16,
        managerCollection = 65280
    }
}
