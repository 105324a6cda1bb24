/*
 * Packs a string of ASCII digits into one byte per digit pair, each byte holding the pair's value
 * plus 130; SearchEditor gives the packed length, or Int32.MaxValue when any byte is not a digit.
 */
using System;

namespace MivaFen.Wpf
{
	internal class StoreInfo : ControlSite
	{
		internal StoreInfo()
			: base()
		{
		}

		internal override byte[] QuoteAction(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			byte[] _validChars = data;

			// An odd digit count gets a leading '0' so the digits pair up: "123" becomes "0123",
			// giving 131 and 153.
			if (_validChars.Length % 2 == 1)
			{
				_validChars = new byte[data.Length + 1];
				_validChars[0] = (byte)'0';
				Array.Copy(data, 0, _validChars, 1, data.Length);
			}

			byte[] _encodedBytes = new byte[_validChars.Length / 2];

			for (int i = 0; i < _encodedBytes.Length; ++i)
			{
				if (_validChars[2 * i] < '0' || _validChars[2 * i] > '9')
				{
					// The index appended to the message counts positions in the padded array.
					throw new Graphics.PdfBarcodeException(FunctionContext.SearchEditor(28245) + (2 * i).ToString());
				}

				if (_validChars[2 * i + 1] < '0' || _validChars[2 * i + 1] > '9')
				{
					throw new Graphics.PdfBarcodeException(FunctionContext.SearchEditor(28245) + (2 * i + 1).ToString());
				}

				_encodedBytes[i] = (byte)((_validChars[2 * i] - '0') * 10 + (_validChars[2 * i + 1] - '0') + 130);
			}

			return _encodedBytes;
		}

		internal override int SearchEditor(byte[] data)
		{
			if (data == null)
			{
				return base.SearchEditor(data);
			}

			int _length = (data.Length + 1) / 2;

			for (int i = 0; i < data.Length; ++i)
			{
				if (data[i] < '0' || data[i] > '9')
				{
					_length = Int32.MaxValue;
					break;
				}
			}
			return _length;
		}
	}
}
