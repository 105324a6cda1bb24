/*
 * A PdfCosName whose publishing step writes nothing.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class ServerInvoker : PdfCosName
	{
		internal ServerInvoker(string previousMessage)
			: base(previousMessage)
		{
		}

		internal override void PublishComponent(FileManager previousMessage, long wrapperInitialized)
		{
		}
	}
}
