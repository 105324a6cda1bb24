/*
 * Loads a byte table once from an embedded resource, decoded by DeploymentOptions.ReadResource.
 * GetString then reads length-prefixed UTF-16 strings from that table by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Android
{
	internal class OutlineSerializer
	{
		internal static byte[] data;

		static OutlineSerializer()
		{
			if (data == null)
			{
				string resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk"));
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				byte[] resourceData = DeploymentOptions.ReadResource(97L, manifestResourceStream);
				data = resourceData;
			}
		}

		internal static string GetString(int offset)
		{
			int length = 0;
			// The prefix is 1, 2 or 4 bytes long. If the top bit is clear, the length has 7 bits;
			// bits 10 give a 14-bit length in two bytes; bits 11 give a 30-bit length in four
			// bytes. For example, the bytes 0x81 0x04 give a length of 260 bytes.
			if ((data[offset] & 128) == 0)
			{
				length = data[offset];
				offset++;
			}
			else if ((data[offset] & 64) == 0)
			{
				length = ((data[offset] & -129) << 8);
				length |= data[offset + 1];
				offset += 2;
			}
			else
			{
				length = ((data[offset] & -193) << 24);
				length |= data[offset + 1] << 16;
				length |= data[offset + 2] << 8;
				length |= data[offset + 3];
				offset += 4;
			}
			// A zero length returns an empty string without decoding anything.
			if (length < 1)
			{
				return string.Empty;
			}
			string text = Encoding.Unicode.GetString(data, offset, length);
			return text;
		}
	}
}
