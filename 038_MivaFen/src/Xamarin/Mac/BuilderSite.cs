/*
 * Flags enum: five single bits from 1 through 16, plus parentManager covering bits 8 to 15
 * (0xFF00).
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    [Flags]
    internal enum BuilderSite
    {
        addressInstance = 1,
        queryHeader = 2,
        currentCategory = 4,
        urlHandle = 8,
        lockHeader = 16,
        parentManager = 65280
    }
}
