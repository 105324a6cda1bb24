/*
 * Holds a byte table loaded once, in the static constructor, from an embedded resource read
 * through ActivityAttribute.RemovePane, and returns UTF-16 strings stored in it at given offsets.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen;

namespace MivaFen.View.Xamarin.Mac
{ 
	internal class ActivatorDictionary
	{
		internal static byte[] _buffer;

		static ActivatorDictionary()
		{
			if (_buffer == null)
			{
				string resourceName="WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";byte[] resourceNameb = System.Convert.FromBase64String(resourceName);resourceName = System.Text.Encoding.UTF8.GetString(resourceNameb, 0, resourceNameb.Length);Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
				byte[] buffer = ActivityAttribute.RemovePane(97, stream);
				_buffer = buffer;
			}
		}
		
		internal static string DecodeTextString(int offset)
		{
			int valueLength = 0;
			// The byte-count prefix takes one, two or four bytes, chosen by the top two bits: 0x05
			// gives 5, 0x81 0x02 gives 258 from the low 14 bits, and 11 in the top bits keeps 30
			// bits over four bytes.
			if ((_buffer[offset] & 128) == 0)
			{
				valueLength = _buffer[offset];
				offset++;
			}
			else if ((_buffer[offset] & 64) == 0)
			{
				valueLength = (_buffer[offset] & 0x7f) << 8;
				valueLength |= _buffer[offset + 1];
				offset += 2;
			}
			else
			{
				valueLength = (_buffer[offset] & 0x3f) << 24;
				valueLength |= _buffer[offset + 1] << 16;
				valueLength |= _buffer[offset + 2] << 8;
				valueLength |= _buffer[offset + 3];
				offset += 4;
			}

			if (valueLength < 1)
			{
				return String.Empty;
			}

			string value = System.Text.Encoding.Unicode.GetString(_buffer, offset, valueLength);
			return value;
		}
	}
}
