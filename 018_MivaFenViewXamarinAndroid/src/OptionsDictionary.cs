/*
 * Loads a byte table once, in the static constructor, from an embedded assembly resource through
 * StoreInfo.ConnectForm. It then reads length-prefixed UTF-16 strings from that table by offset.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Java.Interop;
using Android.Runtime;
using Android.OS;
using Android.Text;
using Android.Text.Style;

namespace MivaFen.View.Xamarin.Android
{
	class OptionsDictionary
	{
		internal static byte[] mapping;

		static OptionsDictionary ()
		{
			if (mapping == null) {
				var resource_name = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
				resource_name = System.Text.Encoding.UTF8.GetString (System.Convert.FromBase64String (resource_name));
				var stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (resource_name);
				mapping = StoreInfo.ConnectForm (97, stream);
			}
		}

		/// <summary>
		/// The prefix is one byte for lengths up to 127, two bytes when the top bits are 10, and
		/// four bytes when they are 11. For example, 0x81 0x04 gives 260 bytes, which is 130
		/// characters. The length counts bytes, not characters.
		/// </summary>
		static internal string ShowDomain (int offset)
		{
			int length;
			if ((mapping [offset] & 0x80) == 0)
			{
				length = mapping [offset];
				offset++;
			}
			else
			{
				if ((mapping [offset] & 0x40) == 0)
				{
					length = (mapping [offset] & ~0x80) << 8;
					length |= (mapping [offset + 1]);
					offset += 2;
				}
				else
				{
					length = (mapping [offset] & ~0xC0) << 24;
					length |= mapping [offset + 1] << 16;
					length |= mapping [offset + 2] << 8;
					length |= mapping [offset + 3];
					offset += 4;
				}
			}

			if (length < 1) return string.Empty;
			var result = System.Text.Encoding.Unicode.GetString (mapping, offset, length);
			return result;
		}
	}
}
