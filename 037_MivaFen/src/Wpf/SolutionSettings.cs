namespace MivaFen.Wpf
{
	using MivaFen.Core.Cos;

	/// <summary>
	/// Represents a PDF numeric object.
	/// </summary>
	internal class SolutionSettings : PdfCosNumber
	{
		/// <summary>
		/// Initializes a new instance of the SolutionSettings class with the specified value.
		/// </summary>
		/// <param name="value">Number value for this Cos Number object.</param>
		internal SolutionSettings(double value)
			: base(value)
		{
		}

		/// <summary>
		/// Writes nothing, so the value can be kept in the model but omitted from the output.
		/// </summary>
		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// Do nothing
		}
	}
}
