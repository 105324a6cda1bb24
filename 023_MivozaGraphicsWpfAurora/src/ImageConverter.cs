/*
 * Loads a byte table once, from an embedded resource whose name is stored Base64-encoded and
 * decoded as UTF-8, filtered through ImageTable.UpdateCondition. ResolveFile then returns interned
 * strings read from that table by offset.
 */
using System;
using System.Text;

namespace Mivoza.Graphics.Wpf.Aurora
{
  internal class ImageConverter
  {
    internal static readonly byte[] stringTable;

    static ImageConverter()
    {
      if (stringTable == null)
      {
        string resourceName = @"WGZpbml1bS5HcmFwaGljcy5XcGYuQXVyb3JhJA==";
        byte[] bytes = Convert.FromBase64String(resourceName);
        resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly()
          .GetManifestResourceStream(resourceName);
        stringTable = ImageTable.UpdateCondition(0x61, stream);
      }
    }

    internal static string ResolveFile(int offset)
    {
      int length = 0;

      // The top bits of the first byte choose the prefix size: a clear top bit gives a 1-byte
      // length up to 127, bits 10 give 14 bits over 2 bytes, and bits 11 give 30 bits over 4
      // bytes; for example, 0x85 0x10 gives length 0x510, which is 1296.
      if ((ImageConverter.stringTable[offset] & 0x80) == 0)
      {
        length = ImageConverter.stringTable[offset];
        offset++;
      }
      else if ((ImageConverter.stringTable[offset] & 0x40) == 0)
      {
        length = ((ImageConverter.stringTable[offset] & 0x7F) << 8);
        length |= ImageConverter.stringTable[offset + 1];
        offset += 2;
      }
      else
      {
        length = ((ImageConverter.stringTable[offset] & 0x3F) << 24);
        length |= (ImageConverter.stringTable[offset + 1] << 16);
        length |= (ImageConverter.stringTable[offset + 2] << 8);
        length |= ImageConverter.stringTable[offset + 3];
        offset += 4;
      }

      if (length < 1)
      {
        return string.Empty;
      }

      // The length counts bytes, not characters, so a length of 6 yields three UTF-16 characters.
      string text = Encoding.Unicode.GetString(ImageConverter.stringTable, offset, length);

      return string.Intern(text);
    }
  }
}
