using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Represents the name value of the PDF primitive object.
	/// </summary>
	internal class DialogQueue : PdfCosName
	{
		/// <summary>
		/// Initializes a new instance of the class with the specified name value.
		/// </summary>
		/// <param name="name">The name to set on the Value property.</param>
		public DialogQueue(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Writes the inherited name value through the writer's output stream; the position
		/// argument is not used here.
		/// </summary>
		internal override void DeployGroup(CommandInvoker writer, long position)
		{
			DeviceCollection.LoadDrive(writer.CopyImage, value);
		}
	}
}
