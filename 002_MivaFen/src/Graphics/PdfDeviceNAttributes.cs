using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
  /// <summary>
  /// Represents DeviceN attributes.
  /// </summary>
  public class PdfDeviceNAttributes
  {
    PdfCosDictionary attributesDictionary;

    internal PdfDeviceNAttributes(PdfCosDictionary attributesDictionary)
    {
      this.attributesDictionary = attributesDictionary;
    }

    /// <summary>
    /// Initializes a new instance of the PdfDeviceNAttributes class.
    /// </summary>
    public PdfDeviceNAttributes() : this(new PdfCosDictionaryContainer())
    {
    }

    internal PdfCosDictionary CosDictionary
    {
      get 
    {
        return attributesDictionary;
      }
      set 
    {
        attributesDictionary = value;
      }
    }
  }
}
