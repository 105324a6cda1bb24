/*
 * Converts bytes into one-byte codes. A pair of digits becomes 130 plus its two-digit number,
 * other bytes below 127 become value + 1, and higher bytes become 235 followed by value - 127.
 * CheckConnection counts the output length with the same rules, so the two loops must stay in
 * step.
 */
using System.Linq;
using System.IO;
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	internal class ReferenceLoader: ActivatorConverter
	{
		//	translate caracters
		internal ReferenceLoader()
		{ 
		}
	
		//	translate caracters
		internal override byte[] UpdateFile(byte[] data)
		{
			if (data == null)
				return null;

			MemoryStream memory = new MemoryStream();
			for (int i = 0; i < data.Length; i++)
			{
				//	translate caracter
				if (data[i] < 127)
				{
					//	optimize double digit from 10 to 99
					bool optimized = false;
					// A digit with no digit after it, such as a lone last byte, falls through to
					// value + 1.
					if (data[i] >= '0' && data[i] <= '9' && i + 1 < data.Length)
					{
						if (data[i + 1] >= '0' && data[i + 1] <= '9')
						{							
							// For "42", 130 + 4 * 10 + 2 = 172, and i then skips the second digit.
							byte v = (byte)(130 + (data[i] - '0') * 10 + (data[i + 1] - '0'));
							memory.WriteByte(v);
							i++;
							optimized = true;
						}						
					}
					if (!optimized)
					{
						byte v = (byte)(data[i] + 1);
						memory.WriteByte(v);
					}										
				}
				else
				{
					// For example, byte 200 writes 235 and then 73.
					memory.WriteByte((byte)(235));
					byte v = (byte)((data[i] - 128) + 1);
					memory.WriteByte(v);
				}
			}

			return memory.ToArray();
		}

		//	length of the translated data
		internal override int CheckConnection(byte[] data)
		{
			//	check
			if (data == null)
				return base.CheckConnection(data);

			int countRange = 0;
			for (int i = 0; i < data.Length; i++)
			{
				//	range
				if (data[i] < 127)
				{
					//	optimize double digit from 10 to 99
					bool optimized = false;
					if (data[i] >= '0' && data[i] <= '9' && i + 1 < data.Length)
					{
						//	second char is a digit
						if (data[i + 1] >= '0' && data[i + 1] <= '9')
						{
							countRange++;
							i++;
							optimized = true;
						}
					}
					if (!optimized)
					{
						countRange++;
					}

				}
				else
					countRange += 2;
			}

			return countRange;
		}
	}
}
