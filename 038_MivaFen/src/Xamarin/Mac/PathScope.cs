/*
 * Name object that writes its stored value unchanged on output, skipping the conversion the base
 * name applies.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class PathScope : PdfCosName
	{
		public PathScope(string addressInstance) : base(addressInstance)
		{
		}

		internal override void UpdateDisk(QueueInvoker addressInstance, long queryHeader)
		{
			Resource.DetachQueue(addressInstance.BuildActivity, value);
		}
	}
}
