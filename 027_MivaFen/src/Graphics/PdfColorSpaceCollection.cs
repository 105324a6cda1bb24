using MivaFen.Mono;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a collection of the colors.
    /// </summary>
    public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
    {
        internal PdfColorSpaceCollection(IList<PdfColorSpace> colorSpaces) :
            base(colorSpaces)
        {
        }
    }
}
