/*
 * Read-only list of PDF/A exceptions; only this assembly can create one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Core.Exceptions;

namespace MivaFen.Standards
{
	public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
	{
		internal PdfAExceptionCollection(List<PdfAException> list)
			: base(list)
		{
		}
	}
}
