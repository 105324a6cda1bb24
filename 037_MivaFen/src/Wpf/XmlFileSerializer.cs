namespace MivaFen.Wpf
{
	using MivaFen.Core.Cos;

	/// <summary>
	/// Represents PDF name object.
	/// </summary>
	internal class XmlFileSerializer : PdfCosName
	{
		/// <summary>
		/// Initializes a new instance of the XmlFileSerializer class with the specified value.
		/// </summary>
		/// <param name="value">Text name for this Cos Name object.</param>
		internal XmlFileSerializer(string value)
			: base(value)
		{
		}

		/// <summary>
		/// Writes nothing, so this name takes no space in the output although it still occupies a
		/// slot.
		/// </summary>
		internal override void ConnectClient(ComponentTable handlerHeader, long timerID)
		{
			// Empty
		}
	}
}
