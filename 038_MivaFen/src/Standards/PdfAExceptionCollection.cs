using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Standards
{
	/// <summary>
	/// Represents a strongly typed read-only collection of PdfAExceptions.
	/// </summary>
	public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
	{
		#region Constructors

		/// <summary>
		/// ReadOnlyCollection wraps the given list; changes to that list show through.
		/// </summary>
		internal PdfAExceptionCollection(List<PdfAException> list)
            : base(list)
		{
		}
		
		#endregion
	}
}
