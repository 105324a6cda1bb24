/*
 * Auto is -1; values 0 to 33 are grouped by column count from 1 to 4, with rows rising within each
 * group.
 */
namespace MivaFen.Graphics
{
public enum Pdf417MicroBarcodeSize
{
Auto = -1,
Rows11Columns1 = 0,
Rows14Columns1 = 1,
Rows17Columns1 = 2,
Rows20Columns1 = 3,
Rows24Columns1 = 4,
Rows28Columns1 = 5,
/// <summary>
/// Two-column sizes begin here at 6.
/// </summary>
Rows8Columns2 = 6,
Rows11Columns2 = 7,
Rows14Columns2 = 8,
Rows17Columns2 = 9,
Rows20Columns2 = 10,
Rows23Columns2 = 11,
Rows26Columns2 = 12,
/// <summary>
/// Three-column sizes begin here at 13.
/// </summary>
Rows6Columns3 = 13,
Rows8Columns3 = 14,
Rows10Columns3 = 15,
Rows12Columns3 = 16,
Rows15Columns3 = 17,
Rows20Columns3 = 18,
Rows26Columns3 = 19,
Rows32Columns3 = 20,
Rows38Columns3 = 21,
Rows44Columns3 = 22,
/// <summary>
/// Four-column sizes run from 23 to 33.
/// </summary>
Rows4Columns4 = 23,
Rows6Columns4 = 24,
Rows8Columns4 = 25,
Rows10Columns4 = 26,
Rows12Columns4 = 27,
Rows15Columns4 = 28,
Rows20Columns4 = 29,
Rows26Columns4 = 30,
Rows32Columns4 = 31,
Rows38Columns4 = 32,
Rows44Columns4 = 33,
}
}
