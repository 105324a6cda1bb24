/*
 * Loads a byte table once, in the static constructor, from an embedded manifest resource whose
 * name is stored as Base64-encoded UTF-8 and passed through ComponentList.DisableDevice.
 * SearchPackage then reads length-prefixed UTF-16 strings from that table by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace SeldaZo
{
	internal class VectorAttribute
	{
		internal static readonly byte[] urlPosition;

		static VectorAttribute()
		{
			if (VectorAttribute.urlPosition == null)
			{
				string str = "WGZpbml1bS5QZGYuUmVuZGVyLldwZiQ=";
				byte[] numArray = Convert.FromBase64String(str);
				str = Encoding.UTF8.GetString(numArray, 0, (int)numArray.Length);
				Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(str);
				VectorAttribute.urlPosition = ComponentList.DisableDevice((long)97, manifestResourceStream);
			}
		}
		public VectorAttribute()
		{
		}
		internal static string SearchPackage(int urlPosition)
		{
			int num = 0;
			// The top bits of the first byte pick the prefix width: bit 7 clear means one byte, 10
			// means two bytes big-endian, 11 means four; e.g. 0x81 0x04 gives 0x104 = 260.
			if ((VectorAttribute.urlPosition[urlPosition] & 128) == 0)
			{
				num = VectorAttribute.urlPosition[urlPosition];
				urlPosition++;
			}
			else if ((VectorAttribute.urlPosition[urlPosition] & 64) == 0)
			{
				num = (int)(VectorAttribute.urlPosition[urlPosition] & -129) << 8;
				num |= VectorAttribute.urlPosition[urlPosition + 1];
				urlPosition += 2;
			}
			else
			{
				num = (int)(VectorAttribute.urlPosition[urlPosition] & -193) << 24;
				num |= VectorAttribute.urlPosition[urlPosition + 1] << 16;
				num |= VectorAttribute.urlPosition[urlPosition + 2] << 8;
				num |= VectorAttribute.urlPosition[urlPosition + 3];
				urlPosition += 4;
			}
			// The length counts bytes, not characters; zero gives an empty string.
			if (num < 1)
			{
				return string.Empty;
			}
			string str = Encoding.Unicode.GetString(VectorAttribute.urlPosition, urlPosition, num);
			// Interning lets repeated lookups of equal text share one instance.
			return string.Intern(str);
		}
	}
}
