/*
 * Represents ASN.1 NULL as a fixed two-byte encoding, the tag followed by a zero length, so
 * GetEncodedLength is the constant 2.
 */
namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1Null : Asn1Object
{
    internal Asn1Null()
    {
        tag = Asn1Tag.Null;
        derEncoded = new byte[2]
        {
            (byte)tag,
            0
        };
        isObjectEncoded = true;
    }

    internal override int GetEncodedLength()
    {
        return 2;
    }

    public override string ToString()
    {
        return MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(141959);
    }
}
