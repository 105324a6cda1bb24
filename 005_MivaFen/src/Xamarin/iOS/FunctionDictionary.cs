/*
 * Wraps a byte array in a frame made of a 231 marker, a length field and the data, then scrambles
 * every byte after the marker by adding a position-based key modulo 256. CheckConnection returns
 * the frame size UpdateFile would produce.
 */
using System;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class FunctionDictionary: ActivatorConverter
	{
		//	translate caracters
		internal FunctionDictionary()
		{ 
		}

		//	partition simple
		private byte ShiftByte(int value, int position)
		{
			// The key runs from 1 to 255, so no position is left unchanged. For position 1, 149 *
			// 2 = 298 and 298 % 255 = 43, giving a key of 44.
			int partitionKey = (149 * (position + 1)) % 255 + 1;//+1: to be sure that partition != 0, because 0=>+0 
			int partition = value + partitionKey;
			if (partition <= 255)
				return (byte)partition;
			else
				return (byte)(partition - 256);
		}

		//	translate caracters
		internal override byte[] UpdateFile(byte[] data)
		{
			if (data == null)
				return null;

			int dataTypeSize = 1;
			if (data.Length > 249)
				dataTypeSize++;
			
			byte[] realUri = new byte[1 + dataTypeSize + data.Length];
			
			realUri[0] = 231;
			if (data.Length <= 249)
				realUri[1] = (byte)(data.Length);
			else
			{
				// In the two-byte form, 300 bytes of data give 300 / 250 + 249 = 250 and 300 % 250
				// = 50.
				realUri[1] = (byte)(data.Length / 250 + 249);
				realUri[2] = (byte)(data.Length % 250);
			}

			//	copy array data
			System.Array.Copy(data, 0, realUri, 1 + dataTypeSize, data.Length);
	
			// The loop starts at 1 so the 231 marker stays as written.
			for (int i = 1; i < realUri.Length; i++)
			{
				realUri[i] = ShiftByte(realUri[i], i);
			}

			return realUri;
		}

		//	length of the translated data
		internal override int CheckConnection(byte[] data)
		{
			//	check
			if (data == null)
				return base.CheckConnection(data);

			int sizeDataType = 1;
			if (data.Length > 249)
				sizeDataType++;
			
			return (1 + sizeDataType + data.Length);
		}
	}
}
