/*
 * Declares a flags enum with a single bit, KeywordsSet at 1.
 */
using System;

namespace MivaFen.Uwp
{
    [Flags()]
    internal enum Addin
    {
        KeywordsSet = 1
    }
}
