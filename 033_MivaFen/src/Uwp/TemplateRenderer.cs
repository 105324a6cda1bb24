/*
 * Holds several small helpers. MemoryConverter draws lines, filled rectangles and aligned text
 * onto a PdfGraphics. EmulatorHelper and its two subclasses turn byte strings into encoded bytes
 * and report the encoded length. MemoryTable computes a grid that gives each cell a character
 * position and bit number along a diagonal sweep. Each encoder's length method mirrors its
 * encoding loop, so a change to one must be matched in the other.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
	internal class MemoryConverter
	{
		private PdfGraphics graphics;

		internal MemoryConverter()
		{
		}

		/// <summary>
		/// Must be set before any drawing call, since every drawing method uses it directly.
		/// </summary>
		internal PdfGraphics UnregisterClient
		{
			get
			{ return this.graphics; }
			set
			{ this.graphics = value; }
		}

		internal void EnableClient(double x1, double y1, double x2, double y2, PdfColor color)
		{
			// Lines are always drawn with a fixed 0.3 pen width.
			PdfPen pen = new PdfPen(color, 0.3f);

			this.graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		internal void ToggleView(double x, double y, double width, double height, PdfColor color)
		{
			// Zero-width rectangles are skipped; any other width draws a filled rectangle with no
			// outline.
			if (width == 0.0)
			{
				return;
			}

			PdfBrush brush = new PdfBrush(color);

			this.graphics.DrawRectangle(null, brush, x, y, width, height, 0);
		}

		internal void CloseConnection(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			// Defaults the horizontal alignment to center.
			this.CloseConnection(text, font, x, y, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}

		internal void CloseConnection(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			PdfBrush brush = new PdfBrush(textColor);

			PdfBrush backgroundBrush = null;

			if (backgroundColor != null)
			{
				backgroundBrush = new PdfBrush(backgroundColor);
			}

			double fontSize = font.Size;

			// Specify string appearance options.
			PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, brush);

			// Specify string layout options.
			PdfStringLayoutOptions layout = new PdfStringLayoutOptions();

			layout.HorizontalAlign = horizontalAlign;
			layout.VerticalAlign = verticalAlign;

			// The anchor X follows the alignment: the box center, the right edge or the left edge.
			switch (horizontalAlign)
			{
				case PdfStringHorizontalAlign.Center:
					layout.X = x + width / 2.0;
					break;
				case PdfStringHorizontalAlign.Right:
					layout.X = x + width;
					break;
				default:
					layout.X = x;
					break;
			}

			// For top and bottom alignment, a background band textWidth wide and one font size
			// tall is centered on the box and drawn before the text, so the text lands on top;
			// other vertical alignments draw no band and leave layout.Y unset.
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2.0 - textWidth / 2.0, y, textWidth, fontSize, 0);
				layout.Y = y;
			}

			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2.0 - textWidth / 2.0, y + height - fontSize, textWidth, fontSize, 0);
				// The text sits a tenth of the font size above the box bottom, so 10 pt text in a
				// box ending at y 50 is placed at 49.
				layout.Y = y + height - fontSize * 0.1;
			}

			this.graphics.DrawString(text, appearance, layout);
		}
	}

	internal class ToolbarResolver : EmulatorHelper
	{
		// Constructor

		internal ToolbarResolver()
		{
		}

		// Encodes text.

		internal override byte[] ConnectDatabase(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			System.IO.MemoryStream stream = new System.IO.MemoryStream();

			// Bytes below 127 become value plus 1 ('A', 65, becomes 66), two adjacent digits share
			// one byte 0x82 + their value ('42' becomes 0xAC), and bytes of 127 or more become the
			// pair 0xEB, value - 127.
			for (int index = 0; index < data.Length; index++)
			{
				if (data[index] < 127) // regular ANSI
				{
					bool encoded = false;

					if (data[index] >= 48 && data[index] <= 57)
					{
						// Pairing runs greedily from left to right, so '123' becomes one byte for
						// '12' and one for '3'.
						if (index + 1 < data.Length && data[index + 1] >= 48 && data[index + 1] <= 57)
						{
							// encode numbers (2 numbers will take 1 byte)
							byte b = (byte)(0x82 + ((data[index] - '0') * 10) + (data[index + 1] - '0'));
							stream.WriteByte(b);
							index++;
							encoded = true;
						}
					}
					if (!encoded)
					{
						stream.WriteByte((byte)(data[index] + 1));
					}
				}
				else
				{
					stream.WriteByte((byte)0xEB);
					stream.WriteByte((byte)(data[index] - 128 + 1));
				}
			}

			return stream.ToArray();
		}

		// Gets text length.

		internal override int UnregisterClient(byte[] data)
		{
			// Null input falls back to the base value int.MaxValue.
			if (data == null)
			{
				return base.UnregisterClient(data);
			}

			int length = 0;

			// Counts exactly the bytes ConnectDatabase would write: '12A' gives 2, and a byte of
			// 127 or more counts 2.
			for (int index = 0; index < data.Length; index++)
			{
				if (data[index] < 127)
				{
					bool encoded = false;

					if (data[index] >= 48 && data[index] <= 57)
					{
						if (index + 1 < data.Length && data[index + 1] >= 48 && data[index + 1] <= 57)
						{
							// encode numbers (2 numbers will take 1 byte)
							length++;
							index++;
							encoded = true;
						}
					}
					if (!encoded)
					{
						length++;
					}
				}
				else
				{
					length += 2;
				}
			}

			return length;
		}
	}

	internal class ToolbarAttribute : EmulatorHelper
	{
		// Constructor.

		internal ToolbarAttribute()
		{
		}

		// Randomizes a byte based on its position.

		private byte RandomizeByte(int value, int position)
		{
			// Adds 1..255 depending on position and wraps at 256: position 1 gives (149 * 2) % 255
			// + 1 = 44, so 10 becomes 54 and 250 becomes 38.
			int m = ((149 * (position + 1)) % 255) + 1;

			int n = value + m;

			if (n <= 255)
			{
				return (byte)n;
			}
			else
			{
				return (byte)(n - 256);
			}
		}

		// Encodes text.

		internal override byte[] ConnectDatabase(byte[] data)
		{
			if (data == null)
			{
				return null;
			}

			int extraBytes = 1;  // length

			// Lengths up to 249 fit in one byte; longer ones need two.
			if (data.Length > 249)
			{
				extraBytes++;
			}

			byte[] stream = new byte[1 + extraBytes + data.Length];

			// The output is a lead byte of 231, then the length field, then the data unchanged
			// before randomizing.
			stream[0] = (byte)231;

			if (data.Length <= 249)
			{
				stream[1] = (byte)data.Length;
			}
			else
			{
				// A long length splits into len / 250 + 249 and len % 250, so 300 becomes 250 and
				// 50.
				stream[1] = (byte)(data.Length / 250 + 249);
				stream[2] = (byte)(data.Length % 250);
			}

			Array.Copy(data, 0, stream, 1 + extraBytes, data.Length);

			// randomize the encoded bytes
			for (int index = 1; index < stream.Length; index++)
			{
				// Every byte after the lead byte, including the length field, is randomized by its
				// own index.
				stream[index] = this.RandomizeByte(stream[index], index);
			}

			return stream;
		}

		// Gets text length.

		internal override int UnregisterClient(byte[] data)
		{
			if (data == null)
			{
				return base.UnregisterClient(data);
			}

			int extraBytes = 1;  // length

			if (data.Length > 249)
			{
				extraBytes++;
			}

			// Matches the encoded size: 300 bytes give 1 + 2 + 300 = 303.
			return 1 + extraBytes + data.Length;
		}
	}

	/// <summary>
	/// The base encoder yields no output and a length of int.MaxValue, larger than any length the
	/// subclasses return for non-null data.
	/// </summary>
	internal class EmulatorHelper
	{
		public EmulatorHelper()
		{
		}

		internal virtual byte[] ConnectDatabase(byte[] data)
		{
			return null;
		}

		internal virtual int UnregisterClient(byte[] data)
		{
			return int.MaxValue;
		}
	}

	internal class MemoryTable
	{
		private int rows;

		private int columns;

		/// <summary>
		/// One entry per cell in row-major order: 0 means unassigned, 1 a fixed cell, and anything
		/// else 10 * character position + bit number, e.g. 35 for bit 5 of character 3.
		/// </summary>
		private int[] modules;

		internal MemoryTable()
		{
		}

		// Sets the cell.

		private void SetModule(int row, int col, int position, int bit)
		{
			// Coordinates that fall off the top or left wrap to the opposite edge with a shift
			// that depends on the grid size mod 8, e.g. row -1, col 5 in a 10-row grid becomes row
			// 9, col 3.
			if (row < 0)
			{
				row += this.rows;
				col = col + 4 - (this.rows + 4) % 8;
			}

			if (col < 0)
			{
				col += this.columns;
				row = row + 4 - (this.columns + 4) % 8;
			}

			this.modules[row * this.columns + col] = 10 * position + bit;
		}

		// Places the eight bits of a regular symbol character.

		private void PlaceCharacter(int row, int col, int position)
		{
			// The eight bits form a fixed shape whose bottom-right cell is (row, col): two cells
			// on the top row, then three in the middle row and three on the bottom row.
			this.SetModule(row - 2, col - 2, position, 1);
			this.SetModule(row - 2, col - 1, position, 2);
			this.SetModule(row - 1, col - 2, position, 3);
			this.SetModule(row - 1, col - 1, position, 4);
			this.SetModule(row - 1, col, position, 5);
			this.SetModule(row, col - 2, position, 6);
			this.SetModule(row, col - 1, position, 7);
			this.SetModule(row, col, position, 8);
		}

		// Places the first corner character.

		private void PlaceCorner1(int position)
		{
			// Corner characters are used where the diagonal sweep meets the grid edges; their bits
			// are split between the bottom-left and top-right corners.
			this.SetModule(this.rows - 1, 0, position, 1);
			this.SetModule(this.rows - 1, 1, position, 2);
			this.SetModule(this.rows - 1, 2, position, 3);
			this.SetModule(0, columns - 2, position, 4);
			this.SetModule(0, columns - 1, position, 5);
			this.SetModule(1, columns - 1, position, 6);
			this.SetModule(2, columns - 1, position, 7);
			this.SetModule(3, columns - 1, position, 8);
		}

		// Places the second corner character.

		private void PlaceCorner2(int position)
		{
			this.SetModule(this.rows - 3, 0, position, 1);
			this.SetModule(this.rows - 2, 0, position, 2);
			this.SetModule(this.rows - 1, 0, position, 3);
			this.SetModule(0, columns - 4, position, 4);
			this.SetModule(0, columns - 3, position, 5);
			this.SetModule(0, columns - 2, position, 6);
			this.SetModule(0, columns - 1, position, 7);
			this.SetModule(1, columns - 1, position, 8);
		}

		// Places the third corner character.

		private void PlaceCorner3(int position)
		{
			this.SetModule(this.rows - 3, 0, position, 1);
			this.SetModule(this.rows - 2, 0, position, 2);
			this.SetModule(this.rows - 1, 0, position, 3);
			this.SetModule(0, columns - 2, position, 4);
			this.SetModule(0, columns - 1, position, 5);
			this.SetModule(1, columns - 1, position, 6);
			this.SetModule(2, columns - 1, position, 7);
			this.SetModule(3, columns - 1, position, 8);
		}

		// Places the fourth corner character.

		private void PlaceCorner4(int position)
		{
			this.SetModule(this.rows - 1, 0, position, 1);
			this.SetModule(this.rows - 1, columns - 1, position, 2);
			this.SetModule(0, columns - 3, position, 3);
			this.SetModule(0, columns - 2, position, 4);
			this.SetModule(0, columns - 1, position, 5);
			this.SetModule(1, columns - 3, position, 6);
			this.SetModule(1, columns - 2, position, 7);
			this.SetModule(1, columns - 1, position, 8);
		}

		// Builds the table.

		internal int[] RemoveProject(int rows, int columns)
		{
			// Fills the grid and returns the same array the object keeps, so a later call replaces
			// it.
			this.rows = rows;
			this.columns = columns;

			this.modules = new int[rows * columns];

			int row;
			int col;

			for (row = 0; row < rows; row++)
			{
				for (col = 0; col < columns; col++)
				{
					this.modules[row * columns + col] = 0;
				}
			}

			int digit = 1;
			row = 4;
			col = 0;

			// Each outer pass first places any corner character due at this position, which
			// depends on the column count mod 4 or 8, then sweeps up-right and down-left along
			// diagonals two cells apart, numbering characters from 1 in order.
			do
			{
				if (row == rows && col == 0)
				{
					this.PlaceCorner1(digit++);
				}

				if (row == rows - 2 && col == 0 && columns % 4 != 0)
				{
					this.PlaceCorner2(digit++);
				}

				if (row == rows - 2 && col == 0 && columns % 8 == 4)
				{
					this.PlaceCorner3(digit++);
				}

				if (row == rows + 4 && col == 2 && columns % 8 == 0)
				{
					this.PlaceCorner4(digit++);
				}

				do
				{
					// Cells already taken, for example by a corner character, are skipped, as are
					// anchors outside the grid.
					if (row < rows && col >= 0 && this.modules[row * columns + col] == 0)
					{
						this.PlaceCharacter(row, col, digit++);
					}

					row = row - 2;
					col = col + 2;
				}
				while (row >= 0 && col < columns);

				// Moves to the start of the next diagonal before reversing direction.
				row = row + 1;
				col = col + 3;

				do
				{
					if (row >= 0 && col < columns && this.modules[row * columns + col] == 0)
					{
						this.PlaceCharacter(row, col, digit++);
					}

					row = row + 2;
					col = col - 2;
				}
				while (row < rows && col >= 0);

				row = row + 3;
				col = col + 1;
			}
			while (row < rows || col < columns);

			// If the sweep leaves the bottom-right cell empty, that cell and the cell one row up
			// and one column left are set to the fixed value 1.
			if (this.modules[rows * columns - 1] == 0)
			{
				this.modules[rows * columns - 1] = 1;
				this.modules[rows * columns - columns - 2] = 1;
			}

			return this.modules;
		}
	}
}
