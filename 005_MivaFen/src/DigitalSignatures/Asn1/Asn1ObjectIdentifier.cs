/*
 * Converts object identifiers between dotted text and DER content bytes in both directions,
 * storing the dotted form in Value and the full encoding in derEncoded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1ObjectIdentifier : Asn1Object
{
    private string value;

    public string Value => value;

    public string FriendlyName => ProcessStream.DisconnectForm(Value);

    internal Asn1ObjectIdentifier(string oid)
    {
        tag = Asn1Tag.ObjectIdentifier;
        value = oid;
        string[] parts = oid.Split('.');
        List<byte> list = new List<byte>();
        // The first two arcs share one byte as 40 * first + second, so 1.2 gives 42 (0x2A).
        list.Add((byte)(40 * int.Parse(parts[0]) + int.Parse(parts[1])));
        for (int i = 2; i < parts.Length; i++)
        {
            int position = list.Count;
            int arc = int.Parse(parts[i]);
            byte continuation = 0;
            // Each later arc is split into 7-bit groups inserted at the same position, so the low
            // group ends up last without the 0x80 flag and higher groups carry it: 113549 gives 86
            // F7 0D.
            for (; arc > 127; arc /= 128)
            {
                list.Insert(position, (byte)(continuation + arc % 128));
                if (continuation == 0)
                {
                    continuation = 128;
                }
            }
            list.Insert(position, (byte)(continuation + arc));
        }
        byte[] lengthBytes = EncodeLength(list.Count);
        // Tag and length go in front only once the content size is known.
        list.Insert(0, (byte)tag);
        list.InsertRange(1, lengthBytes);
        derEncoded = list.ToArray();
        isObjectEncoded = true;
    }

    internal Asn1ObjectIdentifier(byte[] data)
    {
        tag = Asn1Tag.ObjectIdentifier;
        StringBuilder stringBuilder = new StringBuilder();
        if (data != null && data.Length != 0)
        {
            stringBuilder.AppendFormat(SelectionResolver.NavigateProcess(141999), data[0] / 40, data[0] % 40);
            ulong arc = 0uL;
            for (int i = 1; i < data.Length; i++)
            {
                // Adds the low seven bits of each byte and closes the arc at a byte without 0x80:
                // 86 48 becomes 6, then 6 << 7 = 768, plus 72 = 840.
                arc += (ulong)(data[i] & 0x7F);
                if ((data[i] & 0x80) != 128)
                {
                    stringBuilder.AppendFormat(SelectionResolver.NavigateProcess(142014), arc);
                    arc = 0uL;
                }
                arc <<= 7;
            }
        }
        value = stringBuilder.ToString();
        byte[] lengthBytes = EncodeLength(data.Length);
        derEncoded = new byte[1 + lengthBytes.Length + data.Length];
        derEncoded[0] = (byte)tag;
        Buffer.BlockCopy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Buffer.BlockCopy(data, 0, derEncoded, 1 + lengthBytes.Length, data.Length);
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
