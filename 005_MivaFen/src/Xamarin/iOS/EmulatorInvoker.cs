/*
 * Holds five internal 32-bit integer fields and has no methods.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class EmulatorInvoker
	{
        internal Int32 nodeInitialized;
        internal Int32 nextData;
        internal Int32 childId;
        internal Int32 sessionLength;
        internal Int32 containerSet;
    }
}
