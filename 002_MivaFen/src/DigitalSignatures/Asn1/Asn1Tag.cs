/*
 * Lists ASN.1 universal tag numbers. Each value is the bare tag number, without class or
 * constructed bits, and numbers that are not listed, such as 7 to 11, have no member.
 */
namespace MivaFen.DigitalSignatures.Asn1 {

    public enum Asn1Tag {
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
    }
}
