namespace MivaFen.Inspector
{
	/// <summary>
	/// The exceptiosn thrown in Filters.
	/// </summary>
	public class ResourceSet : ViewType
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="message">The exception message.</param>
		public ResourceSet(string message)
			: base(message)
		{
		}
	}
}
