/*
 * Loads a table of length-prefixed UTF-16 strings from an embedded resource once, in the static
 * constructor, through ToolbarToken.PublishAspect. CloseCondition then reads one string at a given
 * byte offset and returns its interned instance, so repeated lookups share one string object.
 */
using System.Runtime.CompilerServices;

namespace Mivoza.Graphics.Win.Gdi
{
 internal class MenuEventArgs
 {
  internal static readonly byte[] stringTable;

  static MenuEventArgs()
  {
   if (stringTable == null)
   {
    // The resource name is stored base64-encoded and turned back into UTF-8 text before the
    // lookup.
    string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
    byte[] nameBytes = System.Convert.FromBase64String(resourceName);
    resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
    System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
    stringTable = ToolbarToken.PublishAspect(0x61, resourceStream);
   }
  }

  internal static string CloseCondition(int offset)
  {
   int labelPointSize = 0;

   // The length prefix is big-endian and variable-width: top bit clear means one byte (0–127);
   // leading bits 10 mean two bytes with 14 bits, e.g. 0x81 0x02 gives 258; leading bits 11 mean
   // four bytes with 30 bits.
   if ((MenuEventArgs.stringTable[offset] & 0x80) == 0)
   {
    labelPointSize = MenuEventArgs.stringTable[offset];
    offset++;
   }
   else if ((MenuEventArgs.stringTable[offset] & 0x40) == 0)
   {
    labelPointSize = (MenuEventArgs.stringTable[offset] & ~0x80) << 8;
    labelPointSize |= MenuEventArgs.stringTable[offset + 1];
    offset += 2;
   }
   else
   {
    labelPointSize = (MenuEventArgs.stringTable[offset] & ~0xC0) << 24;
    labelPointSize |= MenuEventArgs.stringTable[offset + 1] << 16;
    labelPointSize |= MenuEventArgs.stringTable[offset + 2] << 8;
    labelPointSize |= MenuEventArgs.stringTable[offset + 3];
    offset += 4;
   }

   // A zero length returns the empty string without decoding anything.
   if (labelPointSize < 1)
   {
    return string.Empty;
   }

   // The length counts bytes, not characters, so a length of 10 yields five UTF-16 characters.
   string newType = System.Text.Encoding.Unicode.GetString(MenuEventArgs.stringTable, offset, labelPointSize);

   return  string.Intern(newType);
  }
 }
}
