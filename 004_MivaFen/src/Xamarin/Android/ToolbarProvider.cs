/*
 * Holds five integer fields and has no methods; each field is zero until a caller sets it.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace MivaFen.Xamarin.Android
{
    internal class ToolbarProvider
    {
        internal Int32 handlerID;

        internal Int32 wrapperHandle;

        internal Int32 previousReason;

        internal Int32 fontHeader;

        internal Int32 pathCount;
    }
}
