using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Standards
{
	/// <summary>
	/// Represents a read-only collection of PdfAException objects.
	/// </summary>
	public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
	{
		#region Internal Constructors

		/// <summary>
		/// Only this library can construct the collection. Callers get a read-only view over the
		/// list passed in.
		/// </summary>
		internal PdfAExceptionCollection(List<PdfAException> exceptions) : base(exceptions)
		{
		}

		#endregion
	}
}
