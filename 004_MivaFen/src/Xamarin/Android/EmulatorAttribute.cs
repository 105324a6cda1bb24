/*
 * Holds four fixed-size arrays, three of 17 elements and one of 256, and has no behavior of its
 * own.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace MivaFen.Xamarin.Android
{
    internal class EmulatorAttribute
    {
        internal Int32[] handlerID = new Int32[17];

        internal Int16[] wrapperHandle = new Int16[17];

        internal Int16[] previousReason = new Int16[17];

        internal Int32[] fontHeader = new Int32[256];
    }
}
