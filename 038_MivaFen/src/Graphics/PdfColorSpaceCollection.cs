/*
 * Exposes a list of color spaces as a read-only view; the internal constructor wraps the given
 * list, so later changes to that list show through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Pdf color space collection.
    /// </summary>
    public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
    {
        #region Methods		

		internal PdfColorSpaceCollection(IList<PdfColorSpace> colorSpaces) : base(colorSpaces)
		{
		}

        #endregion //Methods
    }
}
