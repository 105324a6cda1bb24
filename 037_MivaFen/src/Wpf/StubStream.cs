/*
 * Encodes bytes into a compact byte form, and ViewDomain predicts the encoded length using the
 * same branches, so the two methods must change together. Bytes below 127 are stored plus one,
 * while two consecutive ASCII digits pack into one byte 130+value, so "42" becomes 172. Bytes from
 * 127 up become the marker 235 followed by value-127.
 */
using System.IO;

namespace MivaFen.Wpf
{
	internal class StubStream : BuilderType
	{
		internal StubStream() {}

		internal override byte[] OrderMemory(byte[] pData)
		{
			if (null == pData)
			{
				return null;
			}
			MemoryStream v_Stream = new MemoryStream();
			for (int v_Index = 0; v_Index < pData.Length; v_Index++)
			{
				if (pData[v_Index] < 127)
				{
					bool v_DoubleDigit = false;
					if (pData[v_Index] >= 48 && pData[v_Index] <= 57)
					{
						// A digit that is followed by a non-digit, or that ends the input, takes
						// the single-byte path below.
						if (v_Index + 1 < pData.Length && pData[v_Index + 1] >= 48 && pData[v_Index + 1] <= 57)
						{
							byte v_Byte = (byte) (130 + 10*(pData[v_Index] - 48) + (pData[v_Index + 1] - 48));
							v_Stream.WriteByte(v_Byte);
							v_Index++;
							v_DoubleDigit = true;
						}
					}

					if (!v_DoubleDigit)
					{
						v_Stream.WriteByte((byte) (pData[v_Index] + 1));
					}
				}
				else
				{
					v_Stream.WriteByte(235);
					v_Stream.WriteByte((byte) (pData[v_Index] - 128 + 1));
				}
			}

			return v_Stream.ToArray();
		}

		internal override int ViewDomain(byte[] pData)
		{
			if (null == pData)
			{
				return base.ViewDomain(pData);
			}

			int v_Size = 0;
			for (int v_Index = 0; v_Index < pData.Length; v_Index++)
			{
				if (pData[v_Index] < 127)
				{
					bool v_DoubleDigit = false;
					if (pData[v_Index] >= 48 && pData[v_Index] <= 57)
					{
						if (v_Index + 1 < pData.Length && pData[v_Index + 1] >= 48 && pData[v_Index + 1] <= 57)
						{
							v_Size++;
							v_Index++;
							v_DoubleDigit = true;
						}
					}

					if (!v_DoubleDigit)
					{
						v_Size++;
					}
				}
				else
				{
					v_Size += 2;
				}
			}

			return v_Size;
		}
	}
}
