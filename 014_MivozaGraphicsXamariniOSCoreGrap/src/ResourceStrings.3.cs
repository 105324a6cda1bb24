/*
 * Loads an embedded resource once in the static constructor and decodes it with ResourceDecoder
 * into the shared data array. GetString then reads length-prefixed UTF-16 strings from that array
 * at a given offset.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
  /// <summary>
  /// Helper class to read resources.
  /// </summary>
  class ResourceStrings
  {
    static ResourceStrings()
    {
      //Only once.
      if (data == null)
      {
        string resourceName = "WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLmlPUy5Db3JlR3JhcGhpY3Mk";
        byte[] nameBytes = Convert.FromBase64String(resourceName);
        resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

        Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        data = ResourceDecoder.Decode(97, resourceStream);
      }
    }

    internal static byte[] data;

    /// <summary>
    /// Read string from resources.
    /// </summary>
    /// <param name="offset">Index of the string in the data read.</param>
    internal static string GetString(int offset)
    {
      int length = 0;
      // A clear top bit means a one-byte length of 0 to 127. Top bits 10 mean two bytes with 14
      // length bits, so 0x81 0x04 gives 260. Top bits 11 mean four bytes with 30 length bits.
      if ((data[offset] & 0x80) == 0)
      {
        length = data[offset];
        offset += 1;
      }
      else if ((data[offset] & 0x40) == 0)
      {
        length = (data[offset] & ~0x80) << 8 | data[offset + 1];
        offset += 2;
      }
      else
      {
        length = (data[offset] & ~0x80 & ~0x40) << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        offset += 4;
      }

      if (length < 1)
      {
        return string.Empty;
      }
      // The length counts bytes, not characters.
      string text = Encoding.Unicode.GetString(data, offset, length);

      return text;
    }
  }
}
