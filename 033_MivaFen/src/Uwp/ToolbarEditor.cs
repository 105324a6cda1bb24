using MivaFen.Core.Cos;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Represents the floating point numeric value of the PDF primitive object.
	/// </summary>
	internal class ToolbarEditor : PdfCosNumber
	{
		/// <summary>
		/// Initializes a new instance of the class with the specified numeric value.
		/// </summary>
		/// <param name="data">The numeric value.</param>
		internal ToolbarEditor(double data)
			: base(data)
		{
		}

		/// <summary>
		/// Writes nothing, so a number of this type adds no bytes to the output stream; the
		/// position argument is ignored.
		/// </summary>
		internal override void DeployGroup(CommandInvoker writer, long position)
		{
		}
	}
}
