/*
 * On first use of the type, loads an embedded manifest resource whose name is decoded from a
 * Base64 constant. It unpacks the resource with OptionsAttribute.SearchFunction into a static byte
 * table. InsertToolbox then reads length-prefixed UTF-16 strings starting at given offsets in that
 * table, so every caller depends on the table's layout.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class ServerFactory
  {
    internal static byte[] optionsDisposed;

    static ServerFactory()
    {
      if (optionsDisposed == null)
      {
        string assemblyName = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==";
        byte[] assemblyNameData = System.Convert.FromBase64String(assemblyName);
        assemblyName = System.Text.Encoding.UTF8.GetString(assemblyNameData, 0, assemblyNameData.Length);
        System.IO.Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyName);
        optionsDisposed = OptionsAttribute.SearchFunction(97, s);

      }
    }

    /// <summary>
    /// Top bit clear: a one-byte length. Bits "10": 14-bit length over two bytes. Bits "11": 30-bit
    /// length over four bytes. For example, 0x81 0x02 gives (0x01 &lt;&lt; 8) | 0x02 = 258 bytes,
    /// which Encoding.Unicode (UTF-16LE) turns into 129 characters.
    /// </summary>
    internal static string InsertToolbox(int index)
    {
      int length = 0;

      if ((optionsDisposed[index] & 0x80) == 0)
      {
        length = optionsDisposed[index];
        index++;
      }
      else if ((optionsDisposed[index] & 0x40) == 0)
      {
        length = (optionsDisposed[index] & ~0x80) << 8;
        length |= optionsDisposed[index + 1];
        index += 2;
      }
      else
      {
        length = (optionsDisposed[index] & ~0xC0) << 24;
        length |= optionsDisposed[index + 1] << 16;
        length |= optionsDisposed[index + 2] << 8;
        length |= optionsDisposed[index + 3];
        index += 4;
      }

      // A zero length yields an empty string without decoding.
      if (length < 1)
        return "";

      string result = System.Text.Encoding.Unicode.GetString(optionsDisposed, index, length);

      return result;
    }
  }
}
