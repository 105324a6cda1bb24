/*
 * Loads an embedded resource into a byte table on first use, then reads length-prefixed UTF-16
 * strings from it by offset.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ClientEventArgs
	{
		internal static readonly byte[] windowInstance;

		static ClientEventArgs()
		{
			if (windowInstance == null)
			{
				// The resource name is stored as Base64 and decoded to UTF-8 text before lookup.
				string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				System.IO.Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				windowInstance = GroupResolver.InsertPlugin(97, resourceStream);
			}
		}

		/// <summary>
		/// The prefix is one byte if its top bit is clear, two if it starts with bits 10, else
		/// four; 0x81 0x02 gives 258 bytes, 129 characters.
		/// </summary>
		internal static string EnableEmulator(int offset)
		{
			int length = 0;

			if ((ClientEventArgs.windowInstance[offset] & 0x80) == 0)
			{
				length = ClientEventArgs.windowInstance[offset];
				offset ++;
			}
			else if ((ClientEventArgs.windowInstance[offset] & 0x40) == 0)
			{
				length = (ClientEventArgs.windowInstance[offset] & ~0x80) << 8;
				length |= ClientEventArgs.windowInstance[offset + 1];
				offset += 2;
			}
			else
			{
				length = (ClientEventArgs.windowInstance[offset] & ~0xC0) << 24;
				length |= ClientEventArgs.windowInstance[offset + 1] << 16;
				length |= ClientEventArgs.windowInstance[offset + 2] << 8;
				length |= ClientEventArgs.windowInstance[offset + 3];
				offset += 4;
			}

			// Zero length skips decoding.
			if (length < 1)
			{
				return string.Empty;
			}

			string value = Encoding.Unicode.GetString(ClientEventArgs.windowInstance, offset, length);
			return string.Intern(value);
		}
	}
}
