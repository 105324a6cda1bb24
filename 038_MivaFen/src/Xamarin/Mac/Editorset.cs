/*
 * Number object that stores its value like any number, yet writes nothing on output.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class EditorSet : PdfCosNumber
	{
		internal EditorSet(double addressInstance) : base(addressInstance)
		{
		}

		internal override void UpdateDisk(QueueInvoker addressInstance, long queryHeader)
		{
			//null output
		}
	}
}
