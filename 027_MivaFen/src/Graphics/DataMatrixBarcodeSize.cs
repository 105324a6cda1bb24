/*
 * Auto is -1; values 0 to 23 list square sizes rising from 10x10 to 144x144, and values 24 to 29
 * list rectangular ones.
 */
namespace MivaFen.Graphics
{
public enum DataMatrixBarcodeSize
{
Auto = -1,
Rows10Columns10 = 0,
Rows12Columns12 = 1,
Rows14Columns14 = 2,
Rows16Columns16 = 3,
Rows18Columns18 = 4,
Rows20Columns20 = 5,
Rows22Columns22 = 6,
Rows24Columns24 = 7,
Rows26Columns26 = 8,
Rows32Columns32 = 9,
Rows36Columns36 = 10,
Rows40Columns40 = 11,
Rows44Columns44 = 12,
Rows48Columns48 = 13,
Rows52Columns52 = 14,
Rows64Columns64 = 15,
Rows72Columns72 = 16,
Rows80Columns80 = 17,
Rows88Columns88 = 18,
Rows96Columns96 = 19,
Rows104Columns104 = 20,
Rows120Columns120 = 21,
Rows132Columns132 = 22,
Rows144Columns144 = 23,
/// <summary>
/// Rectangular sizes start here at 24, and in each of them the rows are fewer than the columns.
/// </summary>
Rows8Columns18 = 24,
Rows8Columns32 = 25,
Rows12Columns26 = 26,
Rows12Columns36 = 27,
Rows16Columns36 = 28,
Rows16Columns48 = 29,
}
}
