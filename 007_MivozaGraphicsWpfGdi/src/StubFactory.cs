/*
 * On first use the static constructor opens a manifest resource of the executing assembly, unpacks
 * it with DeploymentStream.LoadResource into stringData, and SearchEditor then reads
 * length-prefixed UTF-16 strings from that array at a given offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class StubFactory
	{
		static StubFactory()
		{
			bool flag = StubFactory.stringData == null;
			if (flag)
			{
				string text = "WGZpbml1bS5HcmFwaGljcy5XcGYuR2RpJA==";
				byte[] array = Convert.FromBase64String(text);
				text = Encoding.UTF8.GetString(array, 0, array.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
				StubFactory.stringData = DeploymentStream.LoadResource(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// The length prefix takes 1, 2 or 4 bytes, picked by the first byte's top bits: 0xxxxxxx
		/// gives 0–127 directly, 10xxxxxx joins the next byte into 14 bits, 11xxxxxx joins three
		/// more bytes into 30 bits. For example 0x81 0x02 gives (1 &lt;&lt; 8) | 2 = 258.
		/// </summary>
		internal static string SearchEditor(int offset)
		{
			int num = 0;
			bool flag = (StubFactory.stringData[offset] & 128) == 0;
			if (flag)
			{
				num = (int)StubFactory.stringData[offset];
				offset++;
			}
			else
			{
				bool flag2 = (StubFactory.stringData[offset] & 64) == 0;
				if (flag2)
				{
					num = ((int)(StubFactory.stringData[offset] & 127) << 8);
					num |= (int)StubFactory.stringData[offset + 1];
					offset += 2;
				}
				else
				{
					num = ((int)(StubFactory.stringData[offset] & 63) << 24);
					num |= (int)StubFactory.stringData[offset + 1] << 16;
					num |= (int)StubFactory.stringData[offset + 2] << 8;
					num |= (int)StubFactory.stringData[offset + 3];
					offset += 4;
				}
			}
			bool flag3 = num < 1;
			string result;
			if (flag3)
			{
				result = string.Empty;
			}
			else
			{
				// The length counts bytes, so 258 bytes decode to 129 UTF-16 characters. Interning
				// makes equal strings share one instance.
				string text = Encoding.Unicode.GetString(StubFactory.stringData, offset, num);
				result = string.Intern(text);
			}
			return result;
		}

		internal static readonly byte[] stringData;
	}
}
