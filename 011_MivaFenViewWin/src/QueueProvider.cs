/*
 * Loads a string table once from an embedded resource through DeviceStream.SaveNode. It serves
 * length-prefixed UTF-16 strings from that table by byte offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Internal resources provider class
	/// </summary>
	internal class QueueProvider
	{
		internal static readonly byte[] versionAvailable;

		static QueueProvider()
		{
			if (versionAvailable == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream stream = typeof(QueueProvider).Assembly.GetManifestResourceStream(resourceName);
				QueueProvider.versionAvailable = DeviceStream.SaveNode(0x61, stream);
			}
		}

		internal static string DeployAspect(int offset)
		{
			int length = 0;
			// The prefix size depends on the top bits: a clear top bit means a 1-byte length; 10
			// means a 15-bit length over 2 bytes; 11 means a 30-bit length over 4 bytes. For
			// example, bytes 0x81 0x00 give 256 bytes of text, which is 128 characters.
			if ((QueueProvider.versionAvailable[offset] & 0x80) == 0)
			{
				length = QueueProvider.versionAvailable[offset];
				offset += 1;
			}
			else if ((QueueProvider.versionAvailable[offset] & 0x40) == 0)
			{
				length = (QueueProvider.versionAvailable[offset] & 0x7F) << 8;
				length |= QueueProvider.versionAvailable[offset + 1];
				offset += 2;
			}
			else
			{
				length = (int)((QueueProvider.versionAvailable[offset] & 0x3F) << 24);
				length |= QueueProvider.versionAvailable[offset + 1] << 16;
				length |= (int)QueueProvider.versionAvailable[offset + 2] << 8;
				length |= (int)QueueProvider.versionAvailable[offset + 3];
				offset += 4;
			}

			if (length < 1)
			{
				return string.Empty;
			}

			string text = Encoding.Unicode.GetString(QueueProvider.versionAvailable, offset, length);
			// Interning makes repeated lookups of the same offset return the same string instance.
			return string.Intern(text);
		}
	}
}
