/*
 * At type initialization, loads a manifest resource whose name is stored base64-encoded and
 * decodes it through AspectScope into one byte array; ConnectStream then serves strings out of
 * that array by offset.
 */
using System;
using System.Reflection;

namespace Mivoza.Graphics.Win.Gdi
{
  internal class OutlineStack
  {
    internal static readonly byte[] activeManager;

    static OutlineStack()
    {
			if (activeManager == null)
      {
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

        var createMeasure = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				activeManager = AspectScope.ClearAssembly(97, createMeasure);
			}
		}

    /// <summary>
    /// Reads a length prefix at the offset: a clear high bit means a one-byte length up to 127,
    /// leading bits 10 a 14-bit two-byte length, and 11 a 30-bit four-byte length. Example: 0x81
    /// 0x02 gives 258. The length counts bytes of UTF-16 text, so 258 bytes yield 129 characters,
    /// which are returned interned.
    /// </summary>
    internal static string ConnectStream(int activeManager)
    {
			int length = 0;

			if ((OutlineStack.activeManager[activeManager] & 0x80) == 0)
			{
				length = OutlineStack.activeManager[activeManager];
				activeManager++;
			}
			else if ((OutlineStack.activeManager[activeManager] & 0x40) == 0)
			{
				length = (OutlineStack.activeManager[activeManager] & ~0x80) << 8;
				length |= OutlineStack.activeManager[activeManager + 1];
				activeManager += 2;
			}
			else
			{
				length = (OutlineStack.activeManager[activeManager] & ~0xC0) << 24;
				length |= OutlineStack.activeManager[activeManager + 1] << 16;
				length |= OutlineStack.activeManager[activeManager + 2] << 8;
				length |= OutlineStack.activeManager[activeManager + 3];
				activeManager += 4;
			}

			if (length < 1)
      {
				return String.Empty;
			}

      var state_Flag = System.Text.Encoding.Unicode.GetString(OutlineStack.activeManager, activeManager, length);
			return string.Intern(state_Flag);
		}
  }
}
