/*
 * Loads an embedded manifest resource once, in the static constructor, passes it through
 * ResourceDecoder, and serves strings from the resulting bytes by offset. GetString reads a
 * variable-length size prefix at the offset and decodes that many following bytes as UTF-16.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;

namespace MivaFen.View.Xamarin.Mac
{
  internal class StringResources
  {
    static internal byte[] data;

    static StringResources()
    {
      // initialize embedded resources
      if (data == null)
      {
        // The resource name is stored Base64-encoded and turned back into text as UTF-8 before the
        // lookup.
        string resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
        byte[] resourceNameBytes = Convert.FromBase64String(resourceName);
        resourceName = Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);
        Stream classData = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
        StringResources.data = ResourceDecoder.Decode(97, classData);
      }
    }

    internal static string GetString(int offset)
    {
      int sizeOfString = 0;

      // A clear high bit means a one-byte size. Top bits 10 mean a 14-bit size over two bytes, and
      // 11 a 30-bit size over four. Example: 0x81 0x02 gives 0x102 = 258.
      if ((StringResources.data[offset] & 0x80) == 0)
      {
        // same byte is string size
        sizeOfString = StringResources.data[offset];
        offset += 1;
      }
      else if ((StringResources.data[offset] & 0x40) == 0)
      {
        // 2 bytes are string size
        sizeOfString = ((int)StringResources.data[offset] & ~0x80) << 8;
        sizeOfString |= ((int)StringResources.data[offset + 1]);
        offset += 2;
      }
      else
      {
        // 4 bytes are string size
        sizeOfString = ((int)StringResources.data[offset] & ~0xC0) << 24;
        sizeOfString |= ((int)StringResources.data[offset + 1]) << 16;
        sizeOfString |= ((int)StringResources.data[offset + 2]) << 8;
        sizeOfString |= ((int)StringResources.data[offset + 3]);
        offset += 4;
      }

      if (sizeOfString < 1)
        return string.Empty;

      // The size counts bytes, so 258 bytes yield 129 UTF-16 code units.
      string r = Encoding.Unicode.GetString(StringResources.data, offset, sizeOfString);

      return r;
    }
  }
}
