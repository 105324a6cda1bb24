/*
 * Reads length-prefixed UTF-16 strings from a byte table that the static constructor loads once
 * from a manifest resource, transformed through ImageTree.FormatAssistant with key 97.
 */
using System.Text;

namespace SeldaZo
{
	internal class ProjectAttribute
	{
		internal static readonly byte[] item;

		static ProjectAttribute()
		{
			if (item != null)
				return;

			var strValue = "WGZpbml1bS5QZGYuUmVuZGVyLldwZiQ=";
			var bytes = System.Convert.FromBase64String(strValue);
			strValue = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(strValue);
			item = ImageTree.FormatAssistant(97L, stream);
		}

		public ProjectAttribute()
		{
		}

		/// <summary>
		/// item is a byte offset into the table. The prefix gives the byte count: a clear top bit
		/// means one byte (0 to 127). A top pair of 10 means two bytes with 14 bits. Otherwise four
		/// bytes with 30 bits are used.
		/// </summary>
		internal static string EnableMenuItem(int item)
		{
			int num = 0;
			if ((ProjectAttribute.item[item] & 128) == 0)
			{
				num = ProjectAttribute.item[item];
				item++;
			}
			else if ((ProjectAttribute.item[item] & 64) == 0)
			{
				// The mask is 0x7F, which clears the marker bit. For example, 0x81 0x02 gives (1
				// << 8) | 2 = 258 bytes, which is 129 characters.
				num = (ProjectAttribute.item[item] & unchecked((byte)-129)) << 8;
				num |= ProjectAttribute.item[item + 1];
				item += 2;
			}
			else
			{
				// The mask is 0x3F, which clears both marker bits before the value is shifted into
				// the top byte.
				num = (ProjectAttribute.item[item] & unchecked((byte)-193)) << 24;
				num |= ProjectAttribute.item[item + 1] << 16;
				num |= ProjectAttribute.item[item + 2] << 8;
				num |= ProjectAttribute.item[item + 3];
				item += 4;
			}

			// A zero length gives the empty string without reading the text.
			if (num < 1)
				return string.Empty;

			// num counts bytes, not characters, since Encoding.Unicode uses two bytes per char.
			// Interning makes repeated lookups share one string instance.
			var strBuilder = Encoding.Unicode.GetString(ProjectAttribute.item, item, num);
			return string.Intern(strBuilder);
		}
	}
}
