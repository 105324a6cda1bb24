/*
 * Wraps an element that is already DER-encoded, copying the whole array and keeping only the low
 * five tag bits as Tag, and can return just the content after the tag and length.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1EncodedData : Asn1Object
{
    public byte[] Value => derEncoded;

    internal Asn1EncodedData(byte[] encoded)
    {
        tag = (Asn1Tag)(encoded[0] & 0x1Fu);
        derEncoded = new byte[encoded.Length];
        Array.Copy(encoded, 0, derEncoded, 0, encoded.Length);
        isObjectEncoded = true;
    }

    internal override int GetEncodedLength()
    {
        return derEncoded.Length;
    }

    internal byte[] GetContent()
    {
        int offset = 2;
        // A long-form length byte 0x80 | n is followed by n length bytes, so 30 82 01 00 ... gives
        // offset 4.
        if (derEncoded[1] > 127)
        {
            int lengthByteCount = derEncoded[1] & 0x7F;
            offset += lengthByteCount;
        }
        byte[] content = new byte[derEncoded.Length - offset];
        Buffer.BlockCopy(derEncoded, offset, content, 0, content.Length);
        return content;
    }
}
