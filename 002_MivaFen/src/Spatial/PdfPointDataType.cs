/*
 * Which coordinate a point value holds, numbered 0 to 2 from latitude.
 */
namespace MivaFen.Spatial
{
  public enum PdfPointDataType
  {
    Latitude = 0,
    Longitude = 1,
    Altitude = 2
  }
}
