using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Content
{
	/// <summary>
	/// Collection of PdfVisualObject objects.
	/// </summary>
	public class PdfVisualObjectCollection : ReadOnlyCollection<PdfVisualObject>
	{
        #region Internal constructors

        /// <summary>
        /// Creates instance of PdfVisualObjectCollection class.
        /// </summary>
        internal PdfVisualObjectCollection(IList<PdfVisualObject> objectList) : base(objectList)
		{
		}

        #endregion Internal constructors
	}
}
