using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents PDF DeviceN color space attributes.
  /// </summary>
  public class PdfDeviceNAttributes
  {
    private PdfCosDictionary cosDictionary;

    /// <summary>
    /// Wraps an existing dictionary, so changes to it are made in the document's own object.
    /// </summary>
    internal PdfDeviceNAttributes(PdfCosDictionary cosDictionary)
    {
      this.cosDictionary = cosDictionary;
    }

    /// <summary>
    /// Creates new instance of the PdfDeviceNAttributes class.
    /// </summary>
    public PdfDeviceNAttributes()
      : this(new PdfCosDictionaryContainer())
    {
    }

    internal PdfCosDictionary CosDictionary
    {
      get
      {
        return cosDictionary;
      }
      set
      {
        cosDictionary = value;
      }
    }
  }
}
