/*
 * Reads two consecutive doubles from the current stream position into a mutable pair; a positive
 * length only checks that the span fits in the stream.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ToolbarToken : OtfTable
	{
		private double _firstValue;
		private double _secondValue;
		public ToolbarToken()
		{

		}

		public double FirstValue
		{
			get { return this._firstValue; }
			set { this._firstValue = value; }
		}

		public double SecondValue
		{
			get { return this._secondValue; }
			set { this._secondValue = value; }
		}

		public static ToolbarToken Read(Stream stream, int length)
		{
			ToolbarToken table = new ToolbarToken();

			if (length > 0)
			{
				table.IsValid = (stream.Position + length) <= stream.Length;
			}

			// The read order decides which stored value becomes FirstValue, and both reads share
			// the same validity flag.
			table._firstValue = OtfTable.ReadDouble(stream, ref table.isValid);
			table._secondValue = OtfTable.ReadDouble(stream, ref table.isValid);
			return table;
		}
	}
}
