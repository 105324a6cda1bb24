/*
 * Holds the options for displaying measurements. PdfPreferredDisplayUnit groups its units by
 * hundreds: 1–6 are lengths, 101–106 areas and 201–202 angles, so value / 100 gives the kind, as
 * with Acre, where 105 / 100 = 1, an area. That enum has no zero member.
 */
namespace MivaFen.Spatial {
    public enum PdfFractionDisplay
    {
        Decimal = 0,
        Fraction = 1,
        Round = 2,
        Truncate = 3,
    }
    public enum PdfPointDataType
    {
        Latitude = 0,
        Longitude = 1,
        Altitude = 2,
    }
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
        Grad = 202,
    }
}
