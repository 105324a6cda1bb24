/*
 * Base for ASN.1 values: each keeps a tag and a cached DER encoding, built lazily by DerEncode,
 * and provides DER length octets and tag ordering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Xamarin.Android;
namespace MivaFen.DigitalSignatures.Asn1
{
  public abstract class Asn1Object : IComparer<Asn1Object>
  {
    protected bool isObjectEncoded;

    protected Asn1Tag tag;

    protected byte[] derEncoded;

    internal Asn1Object()
    {
    }

    public Asn1Tag Tag => tag;

    /// <summary>
    /// Encodes on demand, but unlike RemoveStream it leaves isObjectEncoded unset, so a later call
    /// encodes again.
    /// </summary>
    internal virtual void QuoteSolution(Stream destination)
    {
      if (!isObjectEncoded)
      {
        DerEncode();
      }

      destination.Write(derEncoded, 0, derEncoded.Length);
    }

    /// <summary>
    /// Subclasses return their encoded size; the base reports zero.
    /// </summary>
    internal virtual int OrderMenuItem()
    {
      return 0;
    }

    internal byte[] RemoveStream()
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
    /// Builds DER length octets: short form up to 127, otherwise 0x81-0x83 followed by one to three
    /// big-endian bytes. For example, 300 gives 82 01 2C, because 300 = 1*256 + 44.
    /// </summary>
    internal byte[] SplitTextFile(int length)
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
        // Lengths above three bytes are rejected with an exception.
        if (length > 16777215)
        {
          throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(141968));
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
    /// Orders objects only by numeric tag value, ignoring content.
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
}
