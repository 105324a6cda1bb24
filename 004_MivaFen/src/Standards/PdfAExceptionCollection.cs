namespace MivaFen.Standards
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Represents a collection of PDF/A exceptions.
	/// </summary>
	public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
	{
		/// <summary>
		/// The collection wraps the given list without copying it, so later changes to that list
		/// show through here.
		/// </summary>
		internal PdfAExceptionCollection(List<PdfAException> list)
			: base(list)
		{
		}
	}
}
