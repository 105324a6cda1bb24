/*
 * Loads one embedded resource into a static byte array and returns strings read from it at a given
 * offset, each stored as a length prefix followed by UTF-16 text.
 */
namespace Mivoza.Graphics.Wpf.Skia
{
    using System;
    using System.Text;
    using System.Reflection;
    using System.IO;

    internal class ComponentLayout
    {
static internal readonly byte[] stringData;
static ComponentLayout()
{
if (stringData == null)
{
// The resource name is kept as Base64 and decoded to UTF-8 before lookup.
string resourceName = "WGZpbml1bS5HcmFwaGljcy5XcGYuU2tpYSQ=";
byte[] bytes = Convert.FromBase64String(resourceName);
resourceName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
stringData = DirectoryLoader.FormatAssistant(97, stream);
}
}
        static internal string EnableMenuItem(int offset)
        {
        int Count = 0;
// The prefix takes one byte when the high bit is clear, two bytes when the top bits are 10, and
// four bytes otherwise, with the flag bits masked off.
if ((ComponentLayout.stringData[offset] & 0x80) == 0)
{
Count = ComponentLayout.stringData[offset];
offset++;
}
else if ((ComponentLayout.stringData[offset] & 0x40) == 0)
{
// For example, bytes 0x81 0x04 give (0x01 << 8) | 0x04 = 260.
Count = (ComponentLayout.stringData[offset] & ~0x80) << 8;
Count |= ComponentLayout.stringData[offset + 1];
offset += 2;
}
else
{
Count = (ComponentLayout.stringData[offset] & ~0xC0) << 24;
Count |= ComponentLayout.stringData[offset + 1] << 16;
Count |= ComponentLayout.stringData[offset + 2] << 8;
Count |= ComponentLayout.stringData[offset + 3];
offset += 4;
}
if (Count < 1)
{
return string.Empty;
}
// Count is a byte count, so 260 bytes decode to 130 characters.
string text = Encoding.Unicode.GetString(ComponentLayout.stringData, offset, Count);
            return string.Intern(text);
        }
    }
}
