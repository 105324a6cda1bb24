/*
 * Loads a byte table once from an embedded manifest resource through
 * ComponentConverter.UncheckDisk and serves UTF-16 strings from it by offset. Each string is a
 * length prefix of one, two or four bytes, followed by that many bytes of text.
 */
using System;
using System.Reflection;
using System.Text;
using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
  internal sealed class OptionsAttribute
  {
    internal static byte[] handlerDisposed = null;

    static OptionsAttribute()
    {
      if (OptionsAttribute.handlerDisposed != null)
        return;
      // The resource name is kept Base64-encoded and decoded as UTF-8 before the manifest lookup.
      var encodedName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
      var bytes = Convert.FromBase64String(encodedName);
      var resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
      var manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
      OptionsAttribute.handlerDisposed = ComponentConverter.UncheckDisk(97L, manifestResourceStream);
    }

    internal static string FormatMethod(int offset)
    {
      var length = 0;
      // High bit clear means a one-byte length from 0 to 127.
      if ((OptionsAttribute.handlerDisposed[offset] & 128) == 0)
      {
        length = OptionsAttribute.handlerDisposed[offset];
        ++offset;
      }
      else if ((OptionsAttribute.handlerDisposed[offset] & 64) == 0)
      {
        // Top bits 10 give a two-byte length with bit 7 cleared; for example, 0x81 0x02 gives 258
        // bytes, which is 129 UTF-16 characters.
        length = ((OptionsAttribute.handlerDisposed[offset] & -129) << 8) + OptionsAttribute.handlerDisposed[offset + 1];
        offset += 2;
      }
      else
      {
        // Top bits 11 give a four-byte length with both top bits cleared by the mask -193.
        length = ((OptionsAttribute.handlerDisposed[offset] & -193) << 24) + (OptionsAttribute.handlerDisposed[offset + 1] << 16) + (OptionsAttribute.handlerDisposed[offset + 2] << 8) + OptionsAttribute.handlerDisposed[offset + 3];
        offset += 4;
      }
      // The length counts bytes rather than characters, and a zero length yields an empty string.
      if (length >= 1)
      {
        var text = Encoding.Unicode.GetString(OptionsAttribute.handlerDisposed, offset, length);
        return text;
      }
      else
        return string.Empty;
    }
  }
}
