/*
 * Produces DER BIT STRING encodings, either packing a text of '0' and '1' characters eight bits
 * per byte or wrapping ready-made content bytes. Each constructor builds the whole tag, length and
 * content array at once, so GetEncodedLength and the base WriteTo just use it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1BitString : Asn1Object
{
    private byte[] value;

    public byte[] Value => value;

    internal Asn1BitString(string bits)
    {
        if (bits == null)
        {
            throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(141916));
        }
        tag = Asn1Tag.BitString;
        List<byte> bytes = new List<byte>();
        byte current = 0;
        int remaining = 8;
        int i = 0;
        while (i < bits.Length)
        {
            // Bits fill each byte from the high end: for "101" current becomes 0x80 | 0x20 = 0xA0,
            // and remaining ends at 5, the count of unused trailing bits.
            remaining--;
            if (bits[i] == '1')
            {
                current |= (byte)(1 << remaining);
            }
            if (remaining == 0)
            {
                bytes.Add(current);
                current = 0;
                remaining = 8;
            }
            i++;
        }
        if (remaining < 8)
        {
            bytes.Add(current);
        }
        else
        {
            // A multiple of eight bits leaves no partial byte, so the unused-bit count is 0, not
            // 8.
            remaining = 0;
        }
        value = bytes.ToArray();
        int length = 1 + value.Length + 1;
        // The length also counts the unused-bits octet, hence value.Length + 1; "101" gives length
        // 2 and content 05 A0.
        byte[] lengthBytes = EncodeLength(value.Length + 1);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        derEncoded[1 + lengthBytes.Length] = (byte)remaining;
        Array.Copy(value, 0, derEncoded, 1 + lengthBytes.Length + 1, value.Length);
        isObjectEncoded = true;
    }

    /// <summary>
    /// data is written as the entire content, so its first byte must already be the unused-bits
    /// count.
    /// </summary>
    internal Asn1BitString(byte[] data)
    {
        tag = Asn1Tag.BitString;
        int length = 1 + data.Length;
        byte[] lengthBytes = EncodeLength(data.Length);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);
        isObjectEncoded = true;
        value = data;
    }

    internal override int GetEncodedLength()
    {
        return derEncoded.Length;
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Skips value[0] and prints each later byte as eight digits, highest bit first: {0x00,
        // 0xA0} gives 10100000.
        for (int i = 1; i < value.Length; i++)
        {
            byte b = value[i];
            for (int shift = 7; shift >= 0; shift--)
            {
                stringBuilder.Append(b >> shift & 1);
            }
        }
        return stringBuilder.ToString();
    }
}
