/*
 * Encodes and decodes UTCTime elements as ASCII text, built from a DateTime with a fixed format
 * string and a fixed suffix, and keeps the given or parsed DateTime in Value.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public class Asn1UtcTime : Asn1Object
{
    private DateTime value;

    public DateTime Value => value;

    internal Asn1UtcTime(DateTime time)
    {
        tag = Asn1Tag.UtcTime;
        value = time;
        // The DateTime is formatted as given with the invariant culture; no time-zone conversion
        // happens here.
        string s = time.ToString(SelectionResolver.NavigateProcess(142023), CultureInfo.InvariantCulture) + SelectionResolver.NavigateProcess(127600);
        byte[] bytes = Encoding.ASCII.GetBytes(s);
        int length = 1 + bytes.Length;
        byte[] lengthBytes = EncodeLength(bytes.Length);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
        derEncoded[0] = (byte)tag;
        Array.Copy(lengthBytes, 0, derEncoded, 1, lengthBytes.Length);
        Array.Copy(bytes, 0, derEncoded, 1 + lengthBytes.Length, bytes.Length);
        isObjectEncoded = true;
    }

    internal Asn1UtcTime(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(SelectionResolver.NavigateProcess(12867));
        }
        tag = Asn1Tag.UtcTime;
        string text = Encoding.ASCII.GetString(data);
        // The suffix that the other constructor appends is stripped before parsing with the same
        // format.
        if (text.EndsWith(SelectionResolver.NavigateProcess(127600)))
        {
            text = text.Substring(0, text.Length - 1);
        }
        // A failed parse does not throw; Value is then DateTime.MinValue, while the original bytes
        // are still kept as the encoding.
        DateTime.TryParseExact(text, SelectionResolver.NavigateProcess(142023), CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
        int length = 1 + data.Length;
        byte[] lengthBytes = EncodeLength(data.Length);
        length += lengthBytes.Length;
        derEncoded = new byte[length];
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
        // Rebuilds the text from Value, so data that failed to parse prints as the minimum date.
        return value.ToString(SelectionResolver.NavigateProcess(142023)) + SelectionResolver.NavigateProcess(127600);
    }
}
