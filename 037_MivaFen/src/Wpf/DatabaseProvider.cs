namespace MivaFen.Wpf
{
	using MivaFen.Core.Cos;

	/// <summary>
	/// Represents PDF name object.
	/// </summary>
	internal class DatabaseProvider : PdfCosName
	{
		/// <summary>
		/// Initializes a new instance of the DatabaseProvider class with the specified value.
		/// </summary>
		/// <param name="value">Text name for this Cos Name object.</param>
		public DatabaseProvider(string value)
			: base(value)
		{
		}

		/// <summary>
		/// Writes the name text exactly as stored, skipping the conversion the base class applies.
		/// </summary>
		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			PackageInvoker.BatchBuildMethod(handlerHeader.SelectAssistant, value);
		}
	}
}
