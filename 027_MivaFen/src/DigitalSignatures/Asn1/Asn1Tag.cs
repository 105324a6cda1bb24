/*
 * Explicit, non-contiguous tag numbers from 0 to 31; casting other numbers yields unnamed values.
 */
namespace MivaFen.DigitalSignatures.Asn1
{
public enum Asn1Tag
{
EndOfContent = 0,
Boolean = 1,
Integer = 2,
BitString = 3,
OctetString = 4,
Null = 5,
ObjectIdentifier = 6,
Utf8String = 12,
Sequence = 16,
Set = 17,
PrintableString = 19,
IA5String = 22,
UtcTime = 23,
GeneralizedTime = 24,
LongFormTag = 31,
}
}
