/*
 * Reads a small record from a font stream: one 16-bit value, then a count, then an array whose
 * length is one less than that count.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class BitmapConverter : OtfTable
	{
		#region constructors

		public BitmapConverter()
			: base()
		{
		}

		#endregion

		#region properties

		internal int RemoveVector
		{
			get { return messageColor; }
			set { messageColor = value; }
		}

		internal int[] IncreasePlugin
		{
			get { return colorLength; }
			set { colorLength = value; }
		}

		#endregion

		#region methods

		internal static BitmapConverter ViewToolbox(Stream fontStream)
		{
			BitmapConverter resultingTable = new BitmapConverter();

			resultingTable.messageColor = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort timerTest = PrintBookmark(fontStream, ref resultingTable.isValid);

			// The array holds count minus one entries, so a count of 3 reads 2 values. A count of
			// 0 yields an empty array instead of a negative size.
			resultingTable.colorLength = new int[timerTest > 0 ? timerTest - 1 : 0];
			SearchSelection(fontStream, resultingTable.colorLength, ref resultingTable.isValid);

			return resultingTable;
		}

		#endregion

		private int messageColor;
		private int[] colorLength;
	}
}
