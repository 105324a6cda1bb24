/*
 * Holds ASCII text as a DER string element, and each constructor re-encodes it through DerEncode.
 */
using System;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1PrintableString : Asn1Object
{
    private string value;

    public string Value => value;

    internal Asn1PrintableString(string text)
    {
        if (text == null)
        {
            throw new ArgumentNullException(SelectionResolver.NavigateProcess(141916));
        }
        value = text;
        tag = Asn1Tag.PrintableString;
        DerEncode();
    }

    internal Asn1PrintableString(byte[] data)
    {
        // Text decoded from bytes carries the IA5String tag, not PrintableString, so re-encoding
        // writes it back under IA5String.
        tag = Asn1Tag.IA5String;
        if (data == null || data.Length == 0)
        {
            // Null or empty data gives empty text and an encoding with a zero length byte.
            value = "";
        }
        else
        {
            value = Encoding.ASCII.GetString(data);
        }
        DerEncode();
    }

    protected override void DerEncode()
    {
        // Encoding.ASCII turns characters outside 0 to 127 into '?', so such text does not
        // round-trip.
        byte[] bytes = Encoding.ASCII.GetBytes(value);
        int length = 1 + bytes.Length;
        byte[] lengthBytes = EncodeLength(bytes.Length);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);
        isObjectEncoded = true;
    }

    internal override int GetEncodedLength()
    {
        return derEncoded.Length;
    }

    public override string ToString()
    {
        return value;
    }
}
