/*
 * Serves as the base for the ASN.1 element types: it holds the tag and a cached DER byte array,
 * and encodes lazily through DerEncode while the cache is not marked valid. It also supplies the
 * DER length encoder the subclasses use. Subclasses that encode in their constructor set
 * isObjectEncoded themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.DigitalSignatures.Asn1;

public abstract class Asn1Object : IComparer<Asn1Object>
{
    protected bool isObjectEncoded;

    protected Asn1Tag tag;

    protected byte[] derEncoded;

    public Asn1Tag Tag => tag;

    internal Asn1Object()
    {
    }

    internal virtual void WriteTo(Stream stream)
    {
        if (!isObjectEncoded)
        {
            DerEncode();
        }
        stream.Write(derEncoded, 0, derEncoded.Length);
    }

    /// <summary>
    /// Asn1Sequence sums this over its items to size its length field, so each element type reports
    /// its full encoded size here.
    /// </summary>
    internal virtual int GetEncodedLength()
    {
        return 0;
    }

    /// <summary>
    /// After the first call the cached array is returned as is, so a sequence changed after
    /// GetEncoded keeps its earlier bytes.
    /// </summary>
    internal byte[] GetEncoded()
    {
        if (!isObjectEncoded)
        {
            DerEncode();
            isObjectEncoded = true;
        }
        return derEncoded;
    }

    protected virtual void DerEncode()
    {
    }

    /// <summary>
    /// DER length: up to 127 takes one byte; beyond that, 0x81 to 0x83 is followed by one to three
    /// big-endian bytes, so 300 gives 82 01 2C and 70000 gives 83 01 11 70.
    /// </summary>
    internal byte[] EncodeLength(int length)
    {
        byte[] array = null;
        if (length <= 127)
        {
            array = new byte[1];
            array[0] = (byte)length;
        }
        else if (length <= 255)
        {
            array = new byte[2];
            array[0] = 129;
            array[1] = (byte)length;
        }
        else if (length <= 65535)
        {
            array = new byte[3];
            array[0] = 130;
            array[1] = (byte)(length / 256);
            array[2] = (byte)(length % 256);
        }
        else
        {
            if (length > 16777215)
            {
                throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(141968));
            }
            array = new byte[4];
            array[0] = 131;
            array[1] = (byte)(length / 65536);
            array[2] = (byte)((length - array[1] * 65536) / 256);
            array[3] = (byte)(length % 256);
        }
        return array;
    }

    /// <summary>
    /// Orders elements by numeric tag alone; elements with equal tags compare as 0 whatever their
    /// content.
    /// </summary>
    public int Compare(Asn1Object x, Asn1Object y)
    {
        if ((int)x.tag > (int)y.tag)
        {
            return 1;
        }
        if ((int)x.tag < (int)y.tag)
        {
            return -1;
        }
        return 0;
    }
}
