/*
 * Describes one tile of a page: its page, row and column, its pixel bounds, and the page rectangle
 * it covers. The packed key built in the constructor identifies tiles in MenuList's dictionary and
 * the tile cache, and RemoveDeployment turns row and column into a rectangle in page units for a
 * rotation, stored in keywordsInitialized.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class RegistryStack
	{
		internal const int userDataCount = 512;

		internal const int previousUserData = 16;

		private BitmapEditor layout;

		private int key;

		private int pageIndex;

		private int row;

		private int column;

		internal bool nextData;

		/// <summary>
		/// reasonHandle and parentMessage are the tile's start pixels on x and y, windowPosition
		/// and currentCaption its end pixels; width and height are taken as their differences.
		/// </summary>
		internal int reasonHandle;

		internal int parentMessage;

		internal int windowPosition;

		internal int currentCaption;

		/// <summary>
		/// Elements 0 and 1 are an origin and 2 and 3 the full rendered width and height in pixels,
		/// which set how much of the page one 512-pixel tile spans.
		/// </summary>
		internal int[] lastVersion;

		internal PdfStandardRectangle variableHandle;

		internal int uriCollection;

		internal PdfStandardRectangle keywordsInitialized;

        internal RegistryStack(BitmapEditor pageLayout, byte middleByte, byte lastByte)
		{
			this.layout = pageLayout;
			this.pageIndex = pageLayout.reasonHandle.GenerateAssistant;
			this.row = middleByte;
			this.column = lastByte;
			// Page index sits from bit 16 up, row in bits 8 to 15, column in bits 0 to 7; page 3,
			// row 2, column 5 gives 196608 + 512 + 5 = 197125.
			this.key = (this.pageIndex << RegistryStack.previousUserData) + (middleByte << 8) + lastByte;
		}

		internal BitmapEditor DisableIcon
		{
			get { return this.layout; }
			set { this.layout = value; }
		}

		internal int DeployClient
		{
			get { return this.key; }
		}

		internal int JoinAspect
		{
			get { return this.pageIndex; }
		}

		internal int EnableLine
		{
			get { return this.row; }
		}

		internal int CheckBookmark
		{
			get { return this.column; }
		}

		/// <summary>
		/// Each tile spans 512 / total pixels of the page along an axis, clamped at the page edge;
		/// with a page 612 units wide and lastVersion[2] 1024, column 1 covers LLX + 306 to LLX +
		/// 612. A rotation not listed keeps the whole variableHandle.
		/// </summary>
		internal void RemoveDeployment(int rotation)
		{
			double num = this.variableHandle.LLX;
			double num2 = this.variableHandle.LLY;
			double num3 = this.variableHandle.URX;
			double num4 = this.variableHandle.URY;
			switch (rotation)
			{
				// Upright, columns run right from LLX and rows down from URY.
				case 0:
				case 360:
					num = this.variableHandle.LLX + (double)this.column * 512.0 / (double)this.lastVersion[2] * this.variableHandle.Width;
					num3 = num + 512.0 / (double)this.lastVersion[2] * this.variableHandle.Width;
					if (num3 > this.variableHandle.URX)
						num3 = this.variableHandle.URX;
					num4 = this.variableHandle.URY - (double)this.row * 512.0 / (double)this.lastVersion[3] * this.variableHandle.Height;
					num2 = num4 - 512.0 / (double)this.lastVersion[3] * this.variableHandle.Height;
					if (num2 < this.variableHandle.LLY)
						num2 = this.variableHandle.LLY;
					break;

				// At 90 degrees rows run along x from LLX and columns up from LLY.
				case 90:
				case -270:
					num = this.variableHandle.LLX + (double)this.row * 512.0 / (double)this.lastVersion[3] * this.variableHandle.Width;
					num3 = num + 512.0 / (double)this.lastVersion[3] * this.variableHandle.Width;
					if (num3 > this.variableHandle.URX)
						num3 = this.variableHandle.URX;
					num2 = this.variableHandle.LLY + (double)this.column * 512.0 / (double)this.lastVersion[2] * this.variableHandle.Height;
					num4 = num2 + 512.0 / (double)this.lastVersion[2] * this.variableHandle.Height;
					if (num4 > this.variableHandle.URY)
						num4 = this.variableHandle.URY;
					break;

				// At 180 degrees columns run left from URX and rows up from LLY.
				case 180:
				case -180:
					num3 = this.variableHandle.URX - (double)this.column * 512.0 / (double)this.lastVersion[2] * this.variableHandle.Width;
					num = num3 - 512.0 / (double)this.lastVersion[2] * this.variableHandle.Width;
					if (num < this.variableHandle.LLX)
						num = this.variableHandle.LLX;
					num2 = this.variableHandle.LLY + (double)this.row * 512.0 / (double)this.lastVersion[3] * this.variableHandle.Height;
					num4 = num2 + 512.0 / (double)this.lastVersion[3] * this.variableHandle.Height;
					if (num4 > this.variableHandle.URY)
						num4 = this.variableHandle.URY;
					break;

				// At 270 degrees columns run down from URY and rows left from URX.
				case 270:
				case -90:
					num4 = this.variableHandle.URY - (double)this.column * 512.0 / (double)this.lastVersion[2] * this.variableHandle.Height;
					num2 = num4 - 512.0 / (double)this.lastVersion[2] * this.variableHandle.Height;
					if (num2 < this.variableHandle.LLY)
						num2 = this.variableHandle.LLY;
					num3 = this.variableHandle.URX - (double)this.row * 512.0 / (double)this.lastVersion[3] * this.variableHandle.Width;
					num = num3 - 512.0 / (double)this.lastVersion[3] * this.variableHandle.Width;
					if (num < this.variableHandle.LLX)
						num = this.variableHandle.LLX;
					break;
			}

			this.keywordsInitialized = new PdfStandardRectangle(num, num2, num3, num4);
		}

		public override string ToString()
		{
			return string.Format(TreeNodeStack.ConnectConfig(301), this.pageIndex, this.row, this.column);
		}
	}
}
