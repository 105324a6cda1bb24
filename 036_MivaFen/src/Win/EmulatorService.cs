/*
 * Encodes a message of spaces, digits and capital letters as a 230 codeword followed by two bytes
 * for every three characters. The input is first padded with spaces to a multiple of three,
 * GeneratePane gives each character its value, and any other byte raises PdfBarcodeException
 * carrying its index.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	internal class EmulatorService : PackageDictionary
	{
		#region Public methods

		internal EmulatorService()
			: base()
		{
			this.restText = new Dictionary<char, int>();
			this.restText[' '] = 3;
		}

		internal override byte[] HideConnection(byte[] activeMessage)
		{
			if (activeMessage == null)
			{
				return null;
			}
			int modulus = activeMessage.Length % 3;
			byte[] newArray;
			if (modulus != 0)
			{
				// A 4-byte input (modulus 1) gets two spaces and a 5-byte input one; both become 6
				// bytes and yield 5 output bytes.
				newArray = new byte[activeMessage.Length + 3 - modulus];
				Array.Copy(activeMessage, newArray, activeMessage.Length);
				newArray[activeMessage.Length] = (byte)' ';
				if (modulus == 1)
				{
					newArray[activeMessage.Length + 1] = (byte)' ';
				}
				activeMessage = newArray;
			}

			int resultArraySize = ((int)(activeMessage.Length / 3)) * 2;
			byte[] result = new byte[1 + resultArraySize];
			int charIndex = 0;

			// latch to C40
			result[charIndex++] = (byte)230;
			
			for (int i = 0; i < activeMessage.Length; i += 3)
			{
				int sv1 = this.GeneratePane(activeMessage[i]);
				if (sv1 == -1)
				{
					throw new PdfBarcodeException(ImageEditor.HideConnection(28245) + i);
				}
				int sv2 = this.GeneratePane(activeMessage[i + 1]);
				if (sv2 == -1)
				{
					throw new PdfBarcodeException(ImageEditor.HideConnection(28245) + (i + 1));
				}
				int sv3 = this.GeneratePane(activeMessage[i + 2]);
				if (sv3 == -1)
				{
					throw new PdfBarcodeException(ImageEditor.HideConnection(28245) + (i + 2));
				}

				// For "AB1" the values 14, 15 and 5 give 23006, written as 89 and 222; the largest
				// value, 64000, still fits two bytes.
				int value = ((sv1) * 1600 + (sv2) * 40 + (sv3) + 1);
				// encode
				byte high = (byte)(value / 256);
				byte low = (byte)(value % 256);
				result[charIndex++] = high;
				result[charIndex++] = low;
			}

			return result;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Maps space to 3, '0'-'9' to 4-13, 'A'-'Z' to 14-39 and anything else to -1.
		/// </summary>
		private int GeneratePane(byte activeMessage)
		{
			int baseValue = -1;
			if (activeMessage == ' ')
			{
				baseValue = 3;
			}
			else if(activeMessage >= '0' && activeMessage <= '9')
			{
				baseValue = activeMessage - '0' + 4;
			}
			else if (activeMessage >= 'A' && activeMessage <= 'Z')
			{
				baseValue = activeMessage - 'A' + 30 - 16;
			}

			return baseValue;
		}

		#endregion

		#region Private fields
		private Dictionary<char, int> restText;
		#endregion
	}
}
