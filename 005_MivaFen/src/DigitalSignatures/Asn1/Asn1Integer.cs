/*
 * Encodes DER INTEGER elements from an int, from a hex string or from raw content bytes, building
 * the full encoding at construction. Small values are kept in LongValue and longer byte content in
 * Value. ToString, Equals and GetHashCode each choose between the two by whether Value is null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1Integer : Asn1Object
{
    private long longValue;

    /// <summary>
    /// Set only by the byte constructor for content longer than eight bytes; null otherwise.
    /// </summary>
    private byte[] value;

    public long LongValue => longValue;

    public byte[] Value => value;

    internal Asn1Integer(int number)
    {
        tag = Asn1Tag.Integer;
        longValue = number;
        byte[] bytes = new byte[4]
        {
            (byte)(number >> 24 & 0xFF),
            (byte)(number >> 16 & 0xFF),
            (byte)(number >> 8 & 0xFF),
            (byte)(number & 0xFF)
        };
        int length = 0;
        // Drops leading zero bytes but keeps at least one, so zero encodes as a single 00.
        while (length < bytes.Length - 1 && bytes[length] == 0)
        {
            length++;
        }
        length = 4 - length;
        // A high bit on the first kept byte would read as negative, so one zero byte is kept back:
        // 200 is 00 00 00 C8, cut to C8, then widened to content 00 C8 with length 2.
        if (length < 4 && bytes[bytes.Length - length] > 127)
        {
            length++;
        }
        derEncoded = new byte[2 + length];
        derEncoded[0] = (byte)tag;
        derEncoded[1] = (byte)length;
        Array.Copy(bytes, bytes.Length - length, derEncoded, 2, length);
        isObjectEncoded = true;
    }

    internal Asn1Integer(string hex)
    {
        tag = Asn1Tag.Integer;
        List<byte> list = new List<byte>();
        int i = 0;
        while (i < hex.Length)
        {
            // Reads two hex digits per byte, so the string needs an even, non-zero digit count; an
            // odd count makes Substring throw and an empty string fails at list[0].
            list.Add(byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber));
            i += 2;
        }
        // A leading byte above 0x7F gets a 00 prefix so the value stays positive: "FF01" becomes
        // content 00 FF 01.
        if (list[0] > 127)
        {
            list.Insert(0, 0);
        }
        byte[] bytes = list.ToArray();
        byte[] lengthBytes = EncodeLength(bytes.Length);
        derEncoded = new byte[1 + lengthBytes.Length + bytes.Length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);
        isObjectEncoded = true;
    }

    internal Asn1Integer(byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            throw new ArgumentNullException(SelectionResolver.NavigateProcess(12867));
        }
        tag = Asn1Tag.Integer;
        // Up to eight bytes are folded into LongValue, starting from the first byte as the highest;
        // the raw bytes are still written unchanged.
        if (data.Length <= 8)
        {
            // The first byte is taken as 0 to 255 and is not sign-extended: {0x01, 0x00} gives 256
            // and {0xFF} gives 255.
            longValue = data[0];
            for (int i = 1; i < data.Length; i++)
            {
                longValue = longValue * 256 + data[i];
            }
        }
        else
        {
            value = data;
        }
        byte[] lengthBytes = EncodeLength(data.Length);
        derEncoded = new byte[1 + lengthBytes.Length + data.Length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);
        isObjectEncoded = true;
    }

    internal override int GetEncodedLength()
    {
        return derEncoded.Length;
    }

    public override string ToString()
    {
        if (value == null)
        {
            return longValue.ToString();
        }
        return ConditionTable.DeleteAddin(value).Substring(1, value.Length * 2);
    }

    public override bool Equals(object obj)
    {
        bool result = false;
        if (obj is Asn1Integer asn1Integer)
        {
            // When this integer has no byte value, only LongValue is compared; otherwise both must
            // carry byte arrays of equal length and content.
            if (value == null)
            {
                result = longValue == asn1Integer.LongValue;
            }
            else if (asn1Integer.Value != null && asn1Integer.Value.Length == value.Length)
            {
                result = true;
                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] != asn1Integer.Value[i])
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }

    public override int GetHashCode()
    {
        // Follows the same split as Equals, hashing LongValue or combining the bytes with a 17/31
        // rolling hash.
        if (value == null)
        {
            return longValue.GetHashCode();
        }
        int hash = 17;
        foreach (byte b in value)
        {
            hash = unchecked(hash * 31 + b);
        }
        return hash;
    }
}
