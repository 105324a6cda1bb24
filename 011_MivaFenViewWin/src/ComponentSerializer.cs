/*
 * Describes one 512-pixel tile of a page: its page index, row and column, a packed key, and pixel
 * and page-space geometry that callers fill in. The key is what the tile cache and the job map
 * index by. EnablePlugin maps the tile's row and column to the sub-rectangle of currentReason that
 * the tile covers, taking page rotation into account, and stores it in parentName.
 */
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	class ComponentSerializer
	{
		internal const int outputToken = 0x200; // 512-pixel tile
		internal const int idInstance = 0x10; // bit shift of the page index in the key
		internal ComponentSerializer(ToolboxDictionary inputInstructions, byte rt, byte cl)
		{
			this.tile = inputInstructions;

			this.pageIndex = inputInstructions.syncObject.NavigateDatabase;
			row = rt;
			column = cl;
            // Example: page 3, row 2, column 5 gives 3 << 16 = 196608, plus 512, plus 5 = 197125;
            // row and column are bytes, so each fits its own 8 bits.
            key = (this.pageIndex << idInstance) + (rt << 8) + cl;

		}

		private ToolboxDictionary tile;

		private int key, pageIndex, row, column;

		internal bool captionID;

		/// <summary>
		/// Pixel bounds of the tile: syncObjectCollection - syncObject is the bitmap width and
		/// valuesCollection - valuesInitialized its height.
		/// </summary>
		internal int syncObject, valuesInitialized, syncObjectCollection, valuesCollection;
		internal ToolboxDictionary SelectView
		{
			get { return tile; }
			set { tile = value; }
		}

		internal int JoinDialog { get { return key; } }
		internal int DeployMemory { get { return pageIndex; } }
		internal int QuoteMenu { get { return row; } }
		internal int GenerateResource { get { return column; } }

		/// <summary>
		/// Entries 0 and 1 with widths 2 and 3 form the BoundingBox given to RenderTile; entries 2
		/// and 3 are the full rendered width and height that EnablePlugin divides into tiles.
		/// </summary>
		internal int[] nextFilter;

		/// <summary>
		/// Page-space rectangle split into tiles by EnablePlugin and passed to RenderTile.
		/// </summary>
		internal PdfStandardRectangle currentReason;
		/// <summary>
		/// Passed to RenderTile next to currentReason.
		/// </summary>
		internal int userDataCount;

        internal PdfStandardRectangle parentName;

        /// <summary>
        /// Angle is in degrees, and any value not listed leaves parentName equal to currentReason.
        /// For angle 0 with LLX 0, URX 612, nextFilter[2] 1024 and column 1, LLX becomes
        /// 512/1024*612 = 306 and URX 612. Rows count down from URY.
        /// </summary>
        internal void EnablePlugin(int angle)
        {
            double actLLX = this.currentReason.LLX, actLLY = this.currentReason.LLY, actURX = this.currentReason.URX, actURY = this.currentReason.URY;
            switch (angle)
            {
                case 0:
                case 360:
                    actLLX = this.currentReason.LLX + (column * ComponentSerializer.outputToken) / (double)nextFilter[2] * currentReason.Width;
                    actURX = actLLX + ComponentSerializer.outputToken / (double)nextFilter[2] * currentReason.Width;
                    if (actURX > this.currentReason.URX)
                        actURX = this.currentReason.URX;
                    actURY = this.currentReason.URY - (row * ComponentSerializer.outputToken) / (double)nextFilter[3] * currentReason.Height;
                    actLLY = actURY - ComponentSerializer.outputToken / (double)nextFilter[3] * currentReason.Height;
                    if (actLLY < this.currentReason.LLY)
                        actLLY = this.currentReason.LLY;
                    break;
                // At 90 degrees rows run along X and columns along Y from the bottom, so row steps
                // scale by nextFilter[3] against the page width.
                case -270:
                case 90:
                    actLLX = this.currentReason.LLX + (row * ComponentSerializer.outputToken) / (double)nextFilter[3] * currentReason.Width;
                    actURX = actLLX + ComponentSerializer.outputToken / (double)nextFilter[3] * currentReason.Width;
                    if (actURX > this.currentReason.URX)
                        actURX = this.currentReason.URX;
                    actLLY = this.currentReason.LLY + (column * ComponentSerializer.outputToken) / (double)nextFilter[2] * currentReason.Height;
                    actURY = actLLY + ComponentSerializer.outputToken / (double)nextFilter[2] * currentReason.Height;
                    if (actURY > this.currentReason.URY)
                        actURY = this.currentReason.URY;
                    break;
                // At 180 degrees columns count in from the right edge and rows up from the bottom.
                case 180:
                case -180:
                    actURX = this.currentReason.URX - (column * ComponentSerializer.outputToken) / (double)nextFilter[2] * currentReason.Width;
                    actLLX = actURX - ComponentSerializer.outputToken / (double)nextFilter[2] * currentReason.Width;
                    if (actLLX < this.currentReason.LLX)
                        actLLX = this.currentReason.LLX;
                    actLLY = this.currentReason.LLY + (row * ComponentSerializer.outputToken) / (double)nextFilter[3] * currentReason.Height;
                    actURY = actLLY + ComponentSerializer.outputToken / (double)nextFilter[3] * currentReason.Height;
                    if (actURY > this.currentReason.URY)
                        actURY = this.currentReason.URY;
                    break;
                // At 270 degrees columns count down from the top along Y and rows in from the
                // right along X.
                case -90:
                case 270:
                    actURY = this.currentReason.URY - (column * ComponentSerializer.outputToken) / (double)nextFilter[2] * currentReason.Height;
                    actLLY = actURY - ComponentSerializer.outputToken / (double)nextFilter[2] * currentReason.Height;
                    if (actLLY < this.currentReason.LLY)
                        actLLY = this.currentReason.LLY;
                    actURX = this.currentReason.URX - (row * ComponentSerializer.outputToken) / (double)nextFilter[3] * currentReason.Width;
                    actLLX = actURX - ComponentSerializer.outputToken / (double)nextFilter[3] * currentReason.Width;
                    if (actLLX < this.currentReason.LLX)
                        actLLX = this.currentReason.LLX;
                    break;
            }
            this.parentName = new PdfStandardRectangle(actLLX, actLLY, actURX, actURY);
        }

        /// <summary>
        /// The format string comes from the embedded string table at offset 301 and is filled with
        /// page index, row and column.
        /// </summary>
        public override string ToString()
        {
            return string.Format(DriveResolver.AttachClient(301), this.pageIndex, row, column);
        }
	}
}
