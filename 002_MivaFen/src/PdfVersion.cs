/*
 * Encodes PDF versions as ten times their number, so 1.7 is 17 and 2.0 is 20, while Unknown is 0.
 */
namespace MivaFen
{
    public enum PdfVersion
    {
        Unknown = 0,
        Version10 = 10,
        Version11 = 11,
        Version12 = 12,
        Version13 = 13,
        Version14 = 14,
        Version15 = 15,
        Version16 = 16,
        Version17 = 17,
        Version20 = 20
    }
}
