/*
 * Read-only list of colour spaces that only this assembly can create.
 */
namespace MivaFen.Graphics
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
	{
		internal PdfColorSpaceCollection(IList<PdfColorSpace> versionID) : base(versionID)
		{
		}
	}
}
