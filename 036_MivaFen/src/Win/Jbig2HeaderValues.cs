/*
 * Holds four header fields, an int, a ushort and two bytes, as internal read-write properties with
 * no checks.
 */
namespace MivaFen.Win
{
	class Jbig2HeaderValues
	{
		int intValue;
		ushort shortValue;
		byte firstByte;
		byte secondByte;

		/// <summary>
		/// All fields stay zero until set.
		/// </summary>
		internal Jbig2HeaderValues()
		{
		}

		internal int IntValue { get { return intValue; } set { intValue = value; } }
		internal ushort ShortValue { get { return shortValue; } set { shortValue = value; } }
		internal byte FirstByte { get { return firstByte; } set { firstByte = value; } }
		internal byte SecondByte { get { return secondByte; } set { secondByte = value; } }
	}
}
