/*
 * Loads an embedded manifest resource once, in the static constructor, through
 * NodeEditor.FindComponent into a shared byte table, and then reads strings out of that table by
 * offset. Each ConnectActivity call decodes a length prefix at the given offset and returns the
 * UTF-16 text that follows it as an interned string.
 */
using System;
using System.Text;

namespace MivaFen.Win
{
  internal class ActivatorEditor
  {
    internal static readonly byte[] lastFont;

    static ActivatorEditor()
    {
      if(ActivatorEditor.lastFont == null)
      {
        // The resource name is kept as Base64 and turned back into UTF-8 text before the lookup.
        string base64String = "WGZpbml1bS5QZGYuV2luJA==";
        byte[] bytes = Convert.FromBase64String(base64String);
        base64String = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(base64String);
        ActivatorEditor.lastFont = NodeEditor.FindComponent(97L, stream);
      }
    }

    internal static string ConnectActivity(int offset)
    {
      int length = 0;

      // The top bits of the first byte pick the prefix size. 0x bits give one byte (0–127), 10
      // gives two big-endian bytes with 14 usable bits, and 11 gives four bytes with 30 bits. For
      // example, 0x81 0x02 yields (0x01<<8)|0x02 = 258 bytes, which is 129 UTF-16 characters.
      if((ActivatorEditor.lastFont[offset] & 0x80) == 0)
      {
        length = ActivatorEditor.lastFont[offset];
        offset++;
      }
      else
      {
        if((ActivatorEditor.lastFont[offset] & 0x40) == 0)
        {
          length = (ActivatorEditor.lastFont[offset] & ~0x80) << 8;
          length |= ActivatorEditor.lastFont[offset + 1];
          offset += 2;
        }
        else
        {
          length = (ActivatorEditor.lastFont[offset] & ~0xC0) << 24;
          length |= ActivatorEditor.lastFont[offset + 1] << 16;
          length |= ActivatorEditor.lastFont[offset + 2] << 8;
          length |= ActivatorEditor.lastFont[offset + 3];
          offset += 4;
        }
      }

      // A zero length returns the empty string without reading any text bytes.
      if(length < 1)
      {
        return string.Empty;
      }

      string result = Encoding.Unicode.GetString(ActivatorEditor.lastFont, offset, length);

      // Interning makes equal results share one string instance across calls.
      return string.Intern(result);
    }
  }
}
