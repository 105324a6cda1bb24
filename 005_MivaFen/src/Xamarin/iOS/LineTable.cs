using MivaFen;
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class LineTable
	{
		#region Fields

		/// <summary>
		/// Six shorts take 12 bytes, the amount ExtractDirectory reads for each record.
		/// </summary>
		internal static readonly int size;

		internal short thirdValue;

		internal short fourthValue;

		internal short fifthValue;

		internal short secondValue;

		internal short sixthValue;

		internal short firstValue;

		#endregion


		#region Methods

		internal virtual void SplitBookmark(Stream stream)
		{
			// Each short is written big-endian, the order ExtractDirectory reads,
			// so writing a record reproduces the bytes it was read from. The bytes
			// go straight to the stream without buffering.
			WriteBigEndian(stream, firstValue);
			WriteBigEndian(stream, secondValue);
			WriteBigEndian(stream, thirdValue);
			WriteBigEndian(stream, fourthValue);
			WriteBigEndian(stream, fifthValue);
			WriteBigEndian(stream, sixthValue);
		}

		private static void WriteBigEndian(Stream stream, short value)
		{
			stream.WriteByte((byte)((value >> 8) & 0xFF));
			stream.WriteByte((byte)(value & 0xFF));
		}

		#endregion


		#region Constructors

		internal LineTable(short first, short second, short third, short fourth, short fifth, short sixth)
		{
			firstValue = first;
			secondValue = second;
			thirdValue = third;
			fourthValue = fourth;
			fifthValue = fifth;
			sixthValue = sixth;
		}

		static LineTable()
		{
			size = 12;
		}

		#endregion
	}
}
