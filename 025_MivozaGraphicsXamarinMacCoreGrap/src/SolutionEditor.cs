/*
 * Loads a byte table once from an embedded resource and reads length-prefixed UTF-16 strings out
 * of it by offset. The static constructor fills activeWindow before PublishPlugin indexes it.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	using System;
	using System.IO;
	using System.Reflection;
	using System.Text;

	internal class SolutionEditor
	{
		internal static byte[] activeWindow;

		static SolutionEditor()
		{
			if (activeWindow == null)
			{
				const string resourcePath = @"" + @"" + @"WGZpbml1bS5HcmFwaGljcy5YYW1hcmluLk1hYy5Db3JlR3JhcGhpY3Mk";

				byte[] resourcePathBuf = Convert.FromBase64String(resourcePath);

				Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Encoding.UTF8.GetString(resourcePathBuf, 0, resourcePathBuf.Length));

				activeWindow = AssistantToken.ChangeBitmap(97L, resourceStream);
			}
		}

		/// <summary>
		/// A first byte below 0x80 is the length itself. A first byte of 10 in the top bits gives
		/// 14 bits over two bytes, so 0x81 0x02 gives 258. A first byte of 11 gives 30 bits over
		/// four bytes. The length counts bytes, and a length of zero returns an empty string.
		/// </summary>
		internal static string PublishPlugin(int index)
		{
			int length = 0;

			if ((activeWindow[index] & 0x80) == 0)
			{
				length = activeWindow[index];
				index += 1;
			}
			else if ((activeWindow[index] & 0x40) == 0)
			{
				length = (activeWindow[index] & ~0x80) << 8;
				length |= activeWindow[index + 1];
				index += 2;
			}
			else
			{
				length = (activeWindow[index] & ~0xC0) << 24;
				length |= activeWindow[index + 1] << 16;
				length |= activeWindow[index + 2] << 8;
				length |= activeWindow[index + 3];
				index += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			string value = Encoding.Unicode.GetString(activeWindow, index, length);

			return value;
		}
	}
}
