/*
 * A PdfCosName that writes itself by passing its value and the writer's AllocateDirectory to
 * ServerDesigner.AllocateConnection.
 */
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Win
{
	internal class DriveManager : PdfCosName
	{
		public DriveManager(string name) : base(name)
		{
		}

		internal override void FormatFunction(PluginInvoker writer, long offset)
		{
			ServerDesigner.AllocateConnection(writer.AllocateDirectory, value);
		}
	}
}
