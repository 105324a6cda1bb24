/*
 * ASN.1 BOOLEAN whose three-byte DER encoding (tag, length 1, value) is built in the constructor,
 * so DerEncode is never needed.
 */
using System;
using MivaFen.DigitalSignatures;
using MivaFen.DigitalSignatures.Asn1;
using MivaFen.DigitalSignatures.X509;
namespace MivaFen.Xamarin.Android
{
internal class TemplateList : Asn1Object
{
  private bool value;

  internal TemplateList(bool booleanValue)
  {
    tag = Asn1Tag.Boolean;
    value = booleanValue;
    derEncoded = new byte[3]
    {
      (byte)tag,
      1,
      (byte)(booleanValue ? 255 : 0)
    };
    isObjectEncoded = true;
  }

  internal TemplateList(byte[] content)
  {
    tag = Asn1Tag.Boolean;
    // Only 0xFF counts as true; any other content byte becomes false and is re-encoded as 0x00.
    value = content[0] == 255;
    derEncoded = new byte[3]
    {
      (byte)tag,
      1,
      (byte)(value ? 255 : 0)
    };
    isObjectEncoded = true;
  }

  public bool EnableMenu => value;

  /// <summary>
  /// Matches the fixed three-byte encoding.
  /// </summary>
  internal override int OrderMenuItem()
  {
    return 3;
  }

  public override string ToString()
  {
    return value.ToString();
  }
}
}
