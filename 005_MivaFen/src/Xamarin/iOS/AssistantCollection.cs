/*
 * Groups four internal arrays, three of 17 entries and one of 256, with no behaviour.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
    internal class AssistantCollection
    {
        internal Int32[] nodeInitialized = new Int32[17];
        internal Int16[] nextData = new Int16[17];
        internal Int16[] childId = new Int16[17];
        internal Int32[] sessionLength = new Int32[256];
    }
}
