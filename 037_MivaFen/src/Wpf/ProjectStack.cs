/*
 * Frames a byte array with the marker 231 and a one- or two-byte length, then shifts every byte
 * after the marker by a position-dependent offset; SearchEditor gives that framed length without
 * encoding.
 */
using System;

namespace MivaFen.Wpf
{
	internal class ProjectStack : ControlSite
	{
		internal ProjectStack()
			: base()
		{
		}

		private byte RandomizeByte(int value, int position)
		{
			// The offset is (149 × (position + 1)) mod 255 + 1, in 1..255, with the sum wrapped
			// modulo 256: position 1 gives 44, so 250 becomes 38.
			int r = (149 * (position + 1) % 255) + 1;
			int t = value + r;

			return (t <= 255) ? (byte)t : (byte)(t - 256);
		}

		internal override byte[] QuoteAction(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			int _extraLength = 1;

			if (data.Length > 249)
			{
				_extraLength += 1;
			}

			byte[] _encodedBytes = new byte[1 + _extraLength + data.Length];
			_encodedBytes[0] = 231;

			if (data.Length <= 249)
			{
				_encodedBytes[1] = (byte)data.Length;
			}
			else // extended length
			{
				// Lengths above 249 take two bytes, length / 250 + 249 and length mod 250; 600
				// becomes 251 and 100.
				_encodedBytes[1] = (byte)(data.Length / 250 + 249);
				_encodedBytes[2] = (byte)(data.Length % 250);
			}
			Array.Copy(data, 0, _encodedBytes, 1 + _extraLength, data.Length);

			for (int i = 1; i < _encodedBytes.Length; ++i)
			{
				_encodedBytes[i] = this.RandomizeByte(_encodedBytes[i], i);
			}

			return _encodedBytes;
		}

		internal override int SearchEditor(byte[] data)
		{
			if (data == null)
			{
				return base.SearchEditor(data);
			}
			int _length = 1;

			if (data.Length > 249)
			{
				_length += 1;
			}
			return 1 + _length + data.Length;
		}
	}
}
