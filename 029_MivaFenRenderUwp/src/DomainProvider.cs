namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Common render state for all render objects and paths.
	/// </summary>
	internal class DomainProvider
	{
		/// <summary>
		/// Represents current fill opacity.
		/// </summary>
		internal double parentMessage;
		/// <summary>
		/// Represents current stroke opacity.
		/// </summary>
		internal double firstMessage;
		/// <summary>
		/// Represents current line width.
		/// </summary>
		internal double previousUrl;
		/// <summary>
		/// Represents current line cap.
		/// </summary>
		internal double firstLine;
		/// <summary>
		/// Represents current line miter limit.
		/// </summary>
		internal double namesList;

		/// <summary>
		/// Common graphics state constructor.
		/// </summary>
		public DomainProvider()
		{
		}
	}
}
