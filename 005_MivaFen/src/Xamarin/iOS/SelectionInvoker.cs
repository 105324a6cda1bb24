/*
 * Frames a byte array with a marker byte and a length prefix, then shifts every byte after the
 * marker by an amount that depends on its position; null input returns null.
 */
using System;

namespace MivaFen.Xamarin.iOS {
	internal class SelectionInvoker : OutlineInvoker {
		internal SelectionInvoker()
		{
		}
		/// <summary>
		/// At position 1 the added amount is (149 × 2) % 255 + 1 = 44, so value 220 wraps to 264 −
		/// 256 = 8.
		/// </summary>
		byte AttachDevice(int value, int position) {
			var inst = (((149 * (position + 1)) % 255) + 1);
			 
			var pos = value + inst;  
			if(pos <=  255)
				return (byte)(pos);
			 
			return (byte)(pos - 256);
		}
	
		internal override byte[] CheckClient(byte[] data) {
			if(data == null)
				return null;
			
			// Lengths up to 249 take one prefix byte and longer ones take two; 300 gives 300 / 250
			// + 249 = 250, then 300 % 250 = 50.
			int lengthSize = 1;
			if(data.Length > 249)
				lengthSize++;
			
			byte[] result = new byte[1 + lengthSize + data.Length];
			
			result[0] = 231;
			if(data.Length <= 249)
				result[1] = (byte)(data.Length);
			else
			{
				result[1] = (byte)(data.Length / 250 + 249);
				result[2] = (byte)(data.Length % 250);
			}
			
			Array.Copy(data, 0, result, 1 + lengthSize, data.Length);
			for (int i = 1; i < result.Length; i++) {
				result[i] = this.AttachDevice(result[i], i);
			}
			return result;
		}
	}
}
