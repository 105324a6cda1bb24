/*
 * Encodes a DER BOOLEAN as three bytes, the tag, length 1 and FF for true or 00 for false, and
 * exposes the value as BuildPage.
 */
using MivaFen.DigitalSignatures.Asn1;

namespace MivaFen.Xamarin.iOS;

internal class DerBoolean : Asn1Object
{
    private bool value;

    public bool BuildPage => value;

    internal DerBoolean(bool value)
    {
        tag = Asn1Tag.Boolean;
        this.value = value;
        byte[] encoded = new byte[3];
        encoded[0] = (byte)tag;
        encoded[1] = 1;
        derEncoded = encoded;
        derEncoded[2] = (value ? ((byte)255) : ((byte)0));
        isObjectEncoded = true;
    }

    internal DerBoolean(byte[] data)
    {
        tag = Asn1Tag.Boolean;
        // Only 0xFF counts as true; any other byte, 0x01 included, decodes as false and re-encodes
        // as 00.
        value = data[0] == byte.MaxValue;
        derEncoded = new byte[3]
        {
            (byte)tag,
            1,
            (byte)(value ? 255 : 0)
        };
        isObjectEncoded = true;
    }

    internal override int GetEncodedLength()
    {
        return 3;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
