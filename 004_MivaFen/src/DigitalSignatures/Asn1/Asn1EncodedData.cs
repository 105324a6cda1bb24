/*
 * Holds an already DER-encoded ASN.1 element as raw bytes, so it is written out unchanged and can
 * be split into header and content.
 */
using System;

namespace MivaFen.DigitalSignatures.Asn1
{
  public class Asn1EncodedData : Asn1Object
  {
    internal Asn1EncodedData(byte[] encoded)
    {
      // Only the low five bits of the first octet are kept, so class and constructed flags are
      // dropped from the tag.
      tag = (Asn1Tag)(encoded[0] & 0x1F);
      // Copying means later changes to the caller's array do not alter this object.
      derEncoded = new byte[encoded.Length];
      Array.Copy(encoded, 0, derEncoded, 0, encoded.Length);
      isObjectEncoded = true;
    }

    internal override int OrderMenuItem()
    {
      return derEncoded.Length;
    }

    public byte[] Value => derEncoded;

    /// <summary>
    /// Returns the content octets. For a short-form length the header is two bytes; for long form
    /// 0x82 the header grows by two, so 30 82 01 2C gives four.
    /// </summary>
    internal byte[] NavigateRegistry()
    {
      var headerLength = 2;
      if (derEncoded[1] > 127)
      {
        var lengthBytes = derEncoded[1] & 0x7F;
        headerLength += lengthBytes;
      }

      var array = new byte[derEncoded.Length - headerLength];
      Buffer.BlockCopy(derEncoded, headerLength, array, 0, array.Length);
      return array;
    }
  }
}
