/*
 * Encodes a byte block as a marker byte, a one- or two-byte length and the data. Every byte after
 * the marker is then scrambled by a position-dependent offset. ViewDomain returns the encoded size
 * without encoding.
 */
using System;

namespace MivaFen.Wpf
{
	internal class SelectionTree : BuilderType
	{
		internal SelectionTree()
		{
		}

		private byte SearchTextFile(int value, int position)
		{
			// The offset is ((149*(position+1)) mod 255)+1, added modulo 256: value 200 at
			// position 1 gets offset 44, giving 244.
			int v_Shift = ((149*(position + 1))%255) + 1;
			int v_Result = value + v_Shift;
			if (255 >= v_Result)
			{
				return (byte) (v_Result);
			}
			else
			{
				return (byte) (v_Result - 256);
			}
		}

		internal override byte[] OrderMemory(byte[] pData)
		{
			if (null == pData)
			{
				return null;
			}
			
			int v_Size = 1;
			if (pData.Length > 249)
			{
				v_Size++;
			}
			byte[] v_EncodedData = new byte[1 + v_Size + pData.Length];
			v_EncodedData[0] = 231;
			// Lengths up to 249 take one byte and longer ones take two, so 300 is stored as 250
			// and 50.
			if (pData.Length <= 249)
			{
				v_EncodedData[1] = (byte) (pData.Length);
			}
			else
			{
				v_EncodedData[1] = (byte) (pData.Length/250 + 249);
				v_EncodedData[2] = (byte) (pData.Length%250);
			}
			Array.Copy(pData, 0, v_EncodedData, 1 + v_Size, pData.Length);
			for (int v_Index = 1; v_Index < v_EncodedData.Length; v_Index++)
			{
				v_EncodedData[v_Index] = this.SearchTextFile(v_EncodedData[v_Index], v_Index);
			}
			return v_EncodedData;
		}

		internal override int ViewDomain(byte[] pData)
		{
			if (null == pData)
			{
				return base.ViewDomain(pData);
			}

			int v_Size = 1;
			if (pData.Length > 249)
			{
				v_Size++;
			}

			return 1 + v_Size + pData.Length;
		}
	}
}
