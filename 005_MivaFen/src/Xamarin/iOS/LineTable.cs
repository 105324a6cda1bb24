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
			// BinaryWriter always writes little-endian, while ExtractDirectory reads big-endian,
			// so writing a record does not reproduce the bytes it was read from. The writers are
			// not flushed or disposed; without buffering, the bytes go straight to the stream.
			new BinaryWriter(stream).Write(firstValue);
			new BinaryWriter(stream).Write(secondValue);
			new BinaryWriter(stream).Write(thirdValue);
			new BinaryWriter(stream).Write(fourthValue);
			new BinaryWriter(stream).Write(fifthValue);
			new BinaryWriter(stream).Write(sixthValue);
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
