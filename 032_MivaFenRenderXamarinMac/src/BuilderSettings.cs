/*
 * Loads a byte table from an embedded assembly resource once, in the static constructor, and
 * returns length-prefixed UTF-16 strings from it by offset. Every HideMenu call reads
 * activeContainer, so the resource must exist and load before any string is requested.
 */
using System;
using System.Text;
using System.Reflection;

namespace MivaFen.Render.Xamarin.Mac
{
  internal class BuilderSettings
  {
    internal static byte[] activeContainer = null;

    static BuilderSettings()
    {
      if (activeContainer == null)
      {

        string name = "WGZpbml1bS5QZGYuUmVuZGVyLlhhbWFyaW4uTWFjJA==";
        // The resource name is stored Base64-encoded and is turned back into UTF-8 text before the
        // manifest lookup.
        var bytes = System.Convert.FromBase64String(name);
        name = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
        var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
        activeContainer = MenuAttribute.ResolveMemory(97, stream);
      }
    }

    internal static string HideMenu(int offset)
      {

        int length = 0;
        // The first byte sets the prefix width. With the top bit clear, it is a one-byte length of
        // 0–127. With 10 in the top two bits, it is a 14-bit length over two bytes, so 0x81 0x02
        // gives 258. With 11, it is a 30-bit length over four bytes.
        if ((BuilderSettings.activeContainer[offset] & 0x80) == 0)
        {

            length = BuilderSettings.activeContainer[offset++];
        }
        else if ((BuilderSettings.activeContainer[offset] & 0x40) == 0)
        {

            length = (BuilderSettings.activeContainer[offset++] & ~0x80) << 8;
          length |= BuilderSettings.activeContainer[offset++];
        }
        else
        {

            length = (BuilderSettings.activeContainer[offset++] & ~0xC0) << 24;
          length |= BuilderSettings.activeContainer[offset++] << 16;
          length |= BuilderSettings.activeContainer[offset++] << 8;
          length |= BuilderSettings.activeContainer[offset++];
        }

        if (length < 1)
          return String.Empty;

        // length counts bytes, not characters, and the text begins right after the prefix.
        var verbatim = Encoding.Unicode.GetString(BuilderSettings.activeContainer, offset, length);
        return verbatim;
      }
    }
}
