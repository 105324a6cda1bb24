using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>Collection of PdfTextSearchResult objects.</summary>
	public sealed class PdfTextSearchResultCollection : ReadOnlyCollection<PdfTextSearchResult>
	{
        #region Internal constructors

        /// <summary>Creates instance of PdfTextSearchResultCollection class.</summary>
        internal PdfTextSearchResultCollection(IList<PdfTextSearchResult> results) : base(results)
		{
		}

        #endregion Internal constructors
	}
}
