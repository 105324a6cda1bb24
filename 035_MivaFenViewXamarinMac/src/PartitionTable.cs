/*
 * Loads an embedded resource stream once in the static constructor and passes it through
 * VectorTree.ReplaceSelection. Strings are then served from the resulting byte array by offset,
 * each one a length prefix followed by UTF-16 bytes.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Provides access to string resources.
	/// </summary>
	internal class PartitionTable
	{
		internal static byte[] m_data;

		static PartitionTable()
		{
			if(m_data == null)
			{
				String resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] binName = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(binName, 0, binName.Length);
				Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				m_data = VectorTree.ReplaceSelection(97, stream);
			}
		}

		internal static string RegisterOutline(int offset)
		{
			int strSize = 0;
			// Length prefix: if the high bit is clear, one byte holds 0-127; if the prefix starts
			// 10, two bytes hold 14 bits; if it starts 11, four bytes hold 30 bits. Example: 0x81
			// 0x04 gives (0x01 << 8) | 0x04 = 260 bytes.
			if((m_data[offset] & 0x80) == 0)
			{
				strSize = m_data[offset];
				offset++;
			}
			else if((m_data[offset] & 0x40) == 0)
			{
				strSize = (m_data[offset] & ~0x80) << 8;
				strSize |= m_data[offset+1];
				offset += 2;
			}
			else
			{
				strSize = (m_data[offset] & ~0xC0) << 24;
				strSize |= m_data[offset+1] << 16;
				strSize |= m_data[offset+2] << 8;
				strSize |= m_data[offset+3];
				offset += 4;
			}            
			
			// A zero length returns an empty string without decoding.
			if(strSize<0x01)
				return string.Empty;

			// The length counts bytes, so 260 bytes become 130 UTF-16 characters.
			return Encoding.Unicode.GetString(m_data, offset, strSize);
		}
	}
}
