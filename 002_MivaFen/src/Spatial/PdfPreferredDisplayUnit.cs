/*
 * Preferred display units numbered by kind: lengths are 1 to 6, areas 101 to 106 and angles 201 to
 * 202, and 0 names no unit.
 */
namespace MivaFen.Spatial
{
  public enum PdfPreferredDisplayUnit
  {
    Metre = 1,
    Kilometre = 2,
    Foot = 3,
    USFoot = 4,
    Mile = 5,
    NauticalMile = 6,
    SquareMetre = 101,
    Hectare = 102,
    SquareKilometre = 103,
    SquareUSFoot = 104,
    Acre = 105,
    SquareMile = 106,
    Degree = 201,
    Grad = 202
  }
}
