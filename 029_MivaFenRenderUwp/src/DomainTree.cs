/*
 * Shared numeric constants, some derived from others: TableSize is 2^TableBits and TableMask is
 * TableSize − 1, so ANDing with it gives an index from 0 to 4095. MaxNibble × NibbleScale equals
 * MaxByteValue.
 */
namespace MivaFen.Render.Uwp
{
	internal class DomainTree
	{
		internal const int MinRange = -1048576;
		internal const int MaxRange = 1048576;
		internal const double DoubleEpsilon = 2.220446049250313e-16;
		internal const double Sqrt2 = 1.4142135623730951;
		internal const int BitsPerInt = 32;
		internal const float Pi = 3.1415927f;
		internal const int NibbleScale = 17;
		internal const int MaxNibble = 15;
		internal const int ByteValueCount = 256;
		internal const int BitsPerByte = 8;
		internal const int ColorLevels = 256;
		internal const int MaxByteValue = 255;
		internal const int TableBits = 12;
		internal const int TableSize = 4096;
		internal const int TableMask = 4095;
	}
}
