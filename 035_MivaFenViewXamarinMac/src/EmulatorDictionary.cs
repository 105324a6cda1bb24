using System;
using System.Text;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// For internal use:
	/// Provides access to the embedded string table.
	/// </summary>
	internal class EmulatorDictionary
	{
		/// <summary>
		/// String table data.
		/// </summary>
		internal static byte[] table0 = null;

		/// <summary>
		/// For internal use:
		/// Static typed constructor.
		/// </summary>
		static EmulatorDictionary()
		{
			if(table0 == null)
			{
				string resName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
				byte[] base64Bytes = System.Convert.FromBase64String(resName);
				resName = System.Text.Encoding.UTF8.GetString(base64Bytes, 0, base64Bytes.Length);

				System.IO.Stream resStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resName);
				// The table is loaded once per process, on first use of this class; every
				// ClearVector offset indexes into it.
				table0 = PaneList.OrderNetwork(97, resStream);
			}
		}
		
		/// <summary>
		/// Reads the string stored at the specified offset of the table.
		/// </summary>
		/// <param name="value">String offset</param>
		/// <returns>String value</returns>
		internal static String ClearVector(int value)
		{
			int sSize = 0;

			// Length prefix: top bit clear means one byte of length (0 to 127); bits 10 mean two
			// bytes with 14 bits of length; bits 11 mean four bytes with 30 bits. Example: 0x81
			// 0x02 gives 0x0102 = 258.
			if ((table0[value] & 0x80) == 0)
			{
				sSize = (int)table0[value];
				value += 1;
			}
			else if ((table0[value] & 0x40) == 0)
			{
				sSize = (int)(table0[value] & 0x7F) << 8;
				sSize |= (int)table0[value + 1];
				value += 2;
			}
			else
			{
				sSize = (int)(table0[value] & 0x3F) << 24;
				sSize |= (int)table0[value + 1] << 16;
				sSize |= (int)table0[value + 2] << 8;
				sSize |= (int)table0[value + 3];
				value += 4;
			}

			// The length counts bytes, not characters; UTF-16 uses two bytes per character, so 258
			// bytes give 129 characters.
			if (sSize < 1) return string.Empty;

			return System.Text.Encoding.Unicode.GetString(table0, value, sSize);
		}
	} 
}
