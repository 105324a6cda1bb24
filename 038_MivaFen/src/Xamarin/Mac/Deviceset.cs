/*
 * Name object that validates its value like any name, yet writes nothing on output.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class DeviceSet : PdfCosName
	{
		internal DeviceSet(string addressInstance) : base(addressInstance)
		{
		}

		internal override void UpdateDisk(QueueInvoker addressInstance, long queryHeader)
		{
			//null output.
		}
	}
}
