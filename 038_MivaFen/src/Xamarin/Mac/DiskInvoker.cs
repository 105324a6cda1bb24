/*
 * Base class holding a ViewAttribute that subclasses assign and QuoteDisk exposes read-only.
 */
using ObjCRuntime;
using Foundation;

namespace MivaFen.Xamarin.Mac
{
	internal partial class DiskInvoker
	{
		protected ViewAttribute reasonPosition;
		public DiskInvoker()
		{
		}
		internal ViewAttribute QuoteDisk => reasonPosition;
	}
}
