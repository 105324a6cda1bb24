/*
 * Holds three four-element arrays, one of flags and two of integers, plus five integer fields. It
 * has no methods, so callers set every value.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace MivaFen.Xamarin.Android
{
    internal class TextFileEventArgs
    {
        internal Boolean[] handlerID = new Boolean[4];

        internal Int32[] previousReason = new Int32[4];

        internal Int32 wrapperHandle;

        internal Int32[] fontHeader = new Int32[4];

        internal Int32 pathCount;

        internal Int32 idPosition;

        internal Int32 activeOptions;

        internal Int32 sessionDisposed;
    }
}
