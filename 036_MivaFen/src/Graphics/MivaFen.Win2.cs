using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Provides a read-only representation of a <see cref="PdfColorSpace" /> object.
  /// </summary>
  public class PdfColorSpaceCollection : ReadOnlyCollection<PdfColorSpace>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="T:System.Collections.ObjectModel.ReadOnlyCollection`1" /> class that is a read-only wrapper around the specified <see cref="T:System.Collections.Generic.IList`1" />.
    /// </summary>
    /// <param name="list">The <see cref="T:System.Collections.Generic.IList`1" /> to wrap. </param>
    /// <exception cref="T:System.ArgumentNullException">
    ///   <paramref name="list" /> is null.</exception>
    internal PdfColorSpaceCollection(IList<PdfColorSpace> list)
      : base(list)
    {
    }
  }
}
