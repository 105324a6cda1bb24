/*
 * Loads an embedded resource once, unpacks it through PluginLoader into a byte table, and reads
 * length-prefixed UTF-16 strings from that table by offset. The static constructor fills the table
 * before OpenNode can index into it.
 */
using System;
using System.Reflection;
using System.Text;
using System.IO;

namespace Mivoza.Graphics.Win.Gdi
{
	internal class PartitionStream
	{
		#region Fields

		/// <summary>
		/// This byte table is shared by every OpenNode call and is set only in the static
		/// constructor.
		/// </summary>
		internal static readonly byte[] nextWrapper;

		#endregion

		#region Constructors

		static PartitionStream()
		{
			if (nextWrapper == null)
			{
				string sd =
					"WGZpbml1bS5HcmFwaGljcy5XaW4uR2RpJA==";
				byte[] dataBytes = Convert.FromBase64String(sd);
				sd = Encoding.UTF8.GetString(dataBytes, 0, dataBytes.Length);
				// The resource name is the Base64 text above, decoded as UTF-8.
				Stream da = Assembly.GetExecutingAssembly().GetManifestResourceStream(sd);
				nextWrapper = PluginLoader.AddDomain(0x00000061, da);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The prefix width comes from the first byte. With the high bit clear, that byte alone is
		/// the length (0–127). With the bits 10, the length spans two bytes, so 0x81 0x02 gives
		/// 0x102, which is 258. Otherwise four bytes are used, with the top two bits masked off.
		/// The length counts bytes, not characters.
		/// </summary>
		internal static string OpenNode(int offset)
		{
			int sl = 0;
			if ((PartitionStream.nextWrapper[offset] & 0x80) == 0)
			{
				sl = PartitionStream.nextWrapper[offset];
				offset += 1;
			}
			else if ((PartitionStream.nextWrapper[offset] & 0x40) == 0)
			{
				sl = (PartitionStream.nextWrapper[offset] & ~0x80) << 8;
				sl |= PartitionStream.nextWrapper[offset + 1];
				offset += 2;
			}
			else
			{
				sl = (PartitionStream.nextWrapper[offset] & ~0xC0) << 24;
				sl |= PartitionStream.nextWrapper[offset + 1] << 16;
				sl |= PartitionStream.nextWrapper[offset + 2] << 8;
				sl |= PartitionStream.nextWrapper[offset + 3];
				offset += 4;
			}

			// A zero length returns the empty string without decoding anything.
			if (sl < 1)
			{
				return string.Empty;
			}

			var s2 = string.Intern(Encoding.Unicode.GetString(PartitionStream.nextWrapper, offset, sl));
			return s2;
		}

		#endregion

	}
}
