/*
 * Keeps a byte table loaded once from an embedded resource and reads length-prefixed strings from
 * it by offset. The static constructor turns the Base64 resource name into UTF-8 text, opens that
 * resource and builds the table through NetworkToken.EnableCommand. FindDirectory interns each
 * result, so repeated lookups share one instance.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace MivaFen.Render.Mono
{
	internal class TreeNodeInfo
	{
		internal static readonly byte[] parentData;

		static TreeNodeInfo()
		{
			if (parentData == null)
			{
				string resourceName = "WGZpbml1bS5QZGYuUmVuZGVyLk1vbm8k";
				byte[] nameBytes = Convert.FromBase64String(resourceName);
				resourceName = Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				parentData = NetworkToken.EnableCommand(97L, manifestResourceStream);
			}
		}

		/// <summary>
		/// The prefix gives the byte length: one byte if the top bit is clear, two if the top bits
		/// are 10 (14 bits), four if they are 11 (30 bits). For example, 0x85 0x02 gives (0x05
		/// &lt;&lt; 8) | 0x02 = 1282 bytes, decoded as UTF-16.
		/// </summary>
		internal static string FindDirectory(int parentData)
		{
			int length = 0;
			if ((TreeNodeInfo.parentData[parentData] & 0x80) == 0)
			{
				length = TreeNodeInfo.parentData[parentData];
				parentData++;
			}
			else if ((TreeNodeInfo.parentData[parentData] & 0x40) == 0)
			{
				length = (TreeNodeInfo.parentData[parentData] & ~0x80) << 8;
				length |= TreeNodeInfo.parentData[parentData + 1];
				parentData += 2;
			}
			else
			{
				length = (TreeNodeInfo.parentData[parentData] & -193) << 24;
				length |= TreeNodeInfo.parentData[parentData + 1] << 16;
				length |= TreeNodeInfo.parentData[parentData + 2] << 8;
				length |= TreeNodeInfo.parentData[parentData + 3];
				parentData += 4;
			}
			if (length < 1)
			{
				return string.Empty;
			}
			string value = Encoding.Unicode.GetString(TreeNodeInfo.parentData, parentData, length);
			return string.Intern(value);
		}
	}
}
