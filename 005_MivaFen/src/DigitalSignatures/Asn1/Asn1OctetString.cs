/*
 * Wraps a byte array as a DER OCTET STRING, copying it into a tag, length and content encoding at
 * construction; null input throws.
 */
using System;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1OctetString : Asn1Object
{
    private byte[] value;

    public byte[] Value => value;

    internal Asn1OctetString(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(SelectionResolver.NavigateProcess(141916));
        }
        tag = Asn1Tag.OctetString;
        int length = 1 + data.Length;
        byte[] lengthBytes = EncodeLength(data.Length);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);
        isObjectEncoded = true;
        // Value keeps the caller's array while derEncoded holds a copy, so later changes to that
        // array show in Value but not in the encoding.
        value = data;
    }

    internal override int GetEncodedLength()
    {
        return derEncoded.Length;
    }

    public override string ToString()
    {
        string text = ConditionTable.DeleteAddin(value);
        if (text != "")
        {
            // Removes the first and last characters of the text from ConditionTable.DeleteAddin
            // when that text is not empty.
            text = text.Substring(1, text.Length - 2);
        }
        return text;
    }
}
