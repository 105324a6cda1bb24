/*
 * Lays out items as a grid of 4 to 6 rows and 4 to 6 columns, with a corner cell on each side.
 * OrderAssistant builds a row-major byte array from the base class's AllocateBookmark data. It
 * runs InsertReference row by row and then overwrites marker and checksum cells. NavigateActivity
 * draws one cell for each array value, looked up in windowSet. GenerateBuilder and ReduceOptions
 * report the size the drawing needs, using the same automatic row-height rule as NavigateActivity.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Magic square-based layout scheme.
	/// </summary>
	public class RegistryManager : AssemblyDictionary
	{
		#region Fields

		/// <summary>
		/// Passed to ClearQueue for the left corner cell; nameCount does the same for the right
		/// corner cell.
		/// </summary>
		private static short reasonPosition = 120;
		private static short nameCount = 90;
		/// <summary>
		/// Indexed by each byte of the generated square, so every square value must be below this
		/// array's length or drawing throws IndexOutOfRangeException.
		/// </summary>
		private static short[] windowSet = new short[] { 110, 30, 35, 70, 45, 50, 65, 75, 40, 25, 5, 10, 15, 20, 55, 91, 96, 101, 106, 80, 85, 51, 56, 61, 66, 36, 41, 46, 71, 92, 97, 102, 107, 81, 52, 57, 62, 67, 37, 42, 47, 72, 93, 98, 103, 108, 82, 53, 58, 63, 68, 38, 43, 48, 73, 94, 99, 104, 109, 83, 54, 59, 64, 69, 39, 44, 49, 74, 95, 100, 105, 60, 84, 0, 22, 26, 1, 27, 6, 3, 7, 4, 13, 17, 14, 18, 9, 23, 28, 2, 29, 8, 5, 10, 24, 31, 15, 19, 16, 20, 11, 25, 21, 12, 34, 38, 35, 39, 30, 32, 36, 33, 77, 80, 78, 81, 76, 79 };
		private static string captionCache = "Invalid two dimensional layout size. If only RowsCount is specified, EdgeLength will be selected to fit items; if only ColumnsCount is specified, EdgeLength will be selected to fit items; if both RowsCount and ColumnsCount are specified then EdgeLength must be set.";
		private static string lastUrl = "Invalid two dimensional layout size. If only RowsCount is specified, EdgeLength will be selected to fit items; if only ColumnsCount is specified, EdgeLength will be selected to fit items; if both RowsCount and ColumnsCount are specified then EdgeLength must be set equal to that value.";
		private static byte childContainer = 7;
		private static byte keywordsLength = 19;
		/// <summary>
		/// Markers that OrderAssistant compares against cell values to choose how the middle and
		/// closing cells are filled.
		/// </summary>
		private static byte generatorSet = 20;
		private static byte nextVariable = 16;
		private static byte managerHandle = 13;
		private static byte lastSyncObject = 12;

		#endregion

		#region Members

		/// <summary>
		/// Row and column counts, kept within 4 to 6 by the setters and defaulting to 4.
		/// </summary>
		private int currentCategory;
		private int currentSyncObject;

		#endregion

		#region Constructors

		public RegistryManager()
		      :
		      base()
		{
			this.currentCategory = 4;
			this.currentSyncObject = 4;

			this.ChangePath.ReplaceComponent = this.ChangePath.AttachDrive = 0;
		}

		#endregion

		#region Properties

		public double PublishNode
		{
			get { return this.nextWindow; }
			set { this.nextWindow = value; }
		}

		public int ChangeDevice
		{
			get { return this.currentCategory; }
			set
			{
				// An out-of-range value throws and leaves the stored count unchanged.
				if (value >= 4 && value <= 6)
				{
					this.currentCategory = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("RowsCount", RegistryManager.captionCache);
				}
			}
		}

		public int BatchBuildQueue
		{
			get { return this.currentSyncObject; }
			set
			{
				if (value >= 4 && value <= 6)
				{
					this.currentSyncObject = value;
				}
				else
				{
					throw new ArgumentOutOfRangeException("ColumnsCount", RegistryManager.lastUrl);
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns appropriate cell width for the the control width.
		/// </summary>
		protected override double GenerateBuilder()
		{
			// With 4 columns this is (16 + 8 + 4 + CopyRegistry + AttachReference) × reasonToken,
			// which is 28 units plus the margins.
			return (4 * this.currentSyncObject + 2 * 4 + 2 * 2 + this.CopyRegistry + this.AttachReference) * this.reasonToken;
		}

		/// <summary>
		/// Returns appropriate cell height for the the control height.
		/// </summary>
		protected override double ReduceOptions()
		{
			var height = this.nextWindow;

			if (height == 0)
			{
				// The row height is the larger of 20 × reasonToken and 4 × (columns − 1) + 20. For
				// example, reasonToken 1 with 4 columns gives max(20, 32) = 32.
				height = 20.0 * this.reasonToken > (4.0 * (this.currentSyncObject - 1) + 20.0) ? 20.0 * this.reasonToken : (4.0 * (this.currentSyncObject - 1) + 20.0);
			}

			// Total height is the row height times the row count, plus the top and bottom margins
			// scaled by reasonToken.
			return height * this.currentCategory + (this.CopyMenu + this.IncreaseCommand) * this.reasonToken;
		}

		/// <summary>
		/// Generates magic square of an order of the number of table rows.
		/// </summary>
		private byte[] OrderAssistant()
		{
			// Cell (row, column) lives at row × currentSyncObject + column.
			var squareDim = this.currentCategory * this.currentSyncObject;
			var squareArray = new byte[squareDim];

			// index counts how many entries of nArray have been consumed; all of them must be used
			// by the end.
			var nArray = this.AllocateBookmark();

			var index = 0;

			var currentState = RegistryManager.lastSyncObject;

			var layoutOrder = 4;

			for (int row = 0; row < this.currentCategory; row++)
			{
				squareArray[row * this.currentSyncObject] = this.CopyResource(nArray, index);

				// The state switches to generatorSet only when a row's first cell holds that
				// value; otherwise it keeps the value from earlier rows.
				if (squareArray[row * this.currentSyncObject] == RegistryManager.generatorSet)
				{
					currentState = squareArray[row * this.currentSyncObject];
				}

				// Row 0's middle cell (column count / 2) depends on the state and the row count.
				// In state lastSyncObject with 4 rows it gets 5, and with 5 or 6 rows it gets rows
				// − 1. Later rows get 1 + row.
				if (row == 0)
				{
					if (currentState == RegistryManager.nextVariable)
					{
						squareArray[row * this.currentSyncObject + this.currentSyncObject / 2] = (byte)(this.currentCategory - 1);
					}

					if (currentState == RegistryManager.lastSyncObject || currentState == RegistryManager.managerHandle)
					{
						if (this.currentCategory < 5)
						{
							squareArray[row * this.currentSyncObject + this.currentSyncObject / 2] = (byte)(this.currentCategory + 1);
						}
						else
						{
							squareArray[row * this.currentSyncObject + this.currentSyncObject / 2] = (byte)(this.currentCategory - 1);
						}
					}
				}

				if (row > 0)
				{
					if (currentState == RegistryManager.nextVariable)
					{
						squareArray[row * this.currentSyncObject + this.currentSyncObject / 2] = (byte)(1 + row);
					}

					if (currentState == RegistryManager.lastSyncObject || currentState == RegistryManager.managerHandle)
					{
						squareArray[row * this.currentSyncObject + this.currentSyncObject / 2] = (byte)(1 + row);
					}
				}
				// InsertReference fills the columns-minus-two cells after column 0 and packs its
				// result. The low byte is the number of nArray entries consumed, and the next byte
				// is an order value, so 0x0403 advances index by 3 and sets layoutOrder to 4.
				var iArray = this.InsertReference(currentState, squareArray, row * this.currentSyncObject + 1, this.currentSyncObject - 2, nArray, index);

				index += iArray & 0xFF;

				layoutOrder = (iArray >> 8) & 0xFF;
			}

			// Returning null makes NavigateActivity throw, so a layout that leaves input unused or
			// ends with an order below 4 is never drawn.
			if (index < nArray.Length)
			{
				return null;
			}

			if (layoutOrder < 4)
			{
				return null;
			}

			var sumDiagonalOne = 0;
			var sumDiagonalTwo = 0;

			// Weighted sums over the even indices. For nArray {2, x, 3}, the first sum is 1·2 +
			// 3·3 = 11 and the second is 0·2 + 2·3 = 6, giving rowSum 3 and columnSum 2.
			for (int i = 0; i < nArray.Length; i += 2)
			{
				sumDiagonalOne += (1 + i) * nArray[i];

				sumDiagonalTwo += (i * nArray[i]);
			}

			var rowSum = sumDiagonalOne % 4;
			var columnSum = sumDiagonalTwo % 4;

			currentState = RegistryManager.lastSyncObject;

			// Scans the even positions of the last row, excluding the final two cells. The last
			// marker found decides the state, and the state stays lastSyncObject if no marker is
			// found.
			for (int columnIndex = (this.currentCategory - 1) * this.currentSyncObject; columnIndex < this.currentCategory * this.currentSyncObject - 2; columnIndex += 2)
			{
				if (squareArray[columnIndex] == RegistryManager.lastSyncObject)
				{
					currentState = RegistryManager.lastSyncObject;
				}
				else if (squareArray[columnIndex] == RegistryManager.managerHandle)
				{
					currentState = RegistryManager.managerHandle;
				}
				else if (squareArray[columnIndex] == RegistryManager.nextVariable)
				{
					currentState = RegistryManager.nextVariable;
				}
			}

			// For these states a remainder of 2 or more is reduced by 2 and a smaller one is
			// raised by 4, so 3 becomes 1 and 1 becomes 5. The results go into the third-from-last
			// and last cells.
			if (currentState == RegistryManager.lastSyncObject || currentState == RegistryManager.managerHandle)
			{
				if (rowSum < 2)
				{
					squareArray[this.currentCategory * this.currentSyncObject - 3] = (byte)(4 + rowSum);
				}
				else
				{
					squareArray[this.currentCategory * this.currentSyncObject - 3] = (byte)(rowSum - 2);
				}

				if (columnSum < 2)
				{
					squareArray[this.currentCategory * this.currentSyncObject - 1] = (byte)(4 + columnSum);
				}
				else
				{
					squareArray[this.currentCategory * this.currentSyncObject - 1] = (byte)(columnSum - 2);
				}
			}

			if (currentState == RegistryManager.nextVariable)
			{
				squareArray[this.currentCategory * this.currentSyncObject - 3] = (byte)rowSum;
				squareArray[this.currentCategory * this.currentSyncObject - 1] = (byte)columnSum;
			}

			// Each row's second-to-last cell becomes the sum of its even-column values times
			// (column + 1), taken mod 4. With 4 columns holding 5 and 2 at columns 0 and 2, this
			// gives (5 + 6) % 4 = 3.
			for (int row = 0; row < this.currentCategory; row++)
			{
				var sumCheck = 0;

				for (int column = 0; column < this.currentSyncObject; column += 2)
				{
					sumCheck += squareArray[row * this.currentSyncObject + column] * (1 + column);
				}

				squareArray[row * this.currentSyncObject + this.currentSyncObject - 2] = (byte)(sumCheck % 4);
			}

			return squareArray;
		}

		/// <summary>
		/// Lays out items in rectangular cells using arrangement specified in latin square.
		/// </summary>
		protected internal override void NavigateActivity()
		{
			var squareArray = this.OrderAssistant();

			if (squareArray == null)
			{
				throw new Resource("Invalid latin square arrangement to fit items sresource.");
			}

			double cellWidth = this.reasonToken;
			double cellHeight = this.nextWindow;

			// Uses the same automatic height rule as ReduceOptions, so the drawn grid matches the
			// reported size.
			if (cellHeight == 0)
			{
				cellHeight = 20.0 * this.reasonToken > (4.0 * (this.currentSyncObject - 1) + 20.0) ? 20.0 * this.reasonToken : (4.0 * (this.currentSyncObject - 1) + 20.0);
			}
			double cellHeightOriginal = cellHeight;

			// The background is drawn only when activeWindow is set; the cells are drawn either
			// way.
			if (this.activeWindow != null)
			{
				this.syncObject.RebuildAddin(this.managerSet, this.nextVersion, this.EnableProject, this.UpdateWindow, this.activeWindow);
			}

			// The grid origin is offset by the left and top margins scaled by reasonToken.
			var left = this.managerSet + this.CopyRegistry * this.reasonToken;
			var top = this.nextVersion + this.CopyMenu * this.reasonToken;

			// create cell for the left-top corner
			var leftTopRect = this.UnregisterContext(this.ClearQueue(RegistryManager.reasonPosition, (byte)4, 2, (byte)0), left, top, cellWidth, this.currentCategory * cellHeightOriginal, false);

			// create cell for the right-top corner
			var rightTopRect = this.UnregisterContext(this.ClearQueue(RegistryManager.nameCount, (byte)4, 2, (byte)0), left + 8 * (this.currentSyncObject + 2) * cellWidth, top, cellWidth, this.currentCategory * cellHeightOriginal, false);

			// create row separator lines
			for (int row = 0; row <= this.currentCategory; row++)
			{
				// Inner separators start 4 cell widths in and span 4 × columns cell widths. The
				// first and last lines start at left and are 4 cell widths longer, for example 16
				// versus 20 units with 4 columns and width 1.
				double cellTop = 4 * this.currentSyncObject * cellWidth;

				if (row == 0 || row == this.currentCategory)
				{
					cellTop += 4.0 * cellWidth;

					this.syncObject.SaveLine(left, top + row * cellHeightOriginal, left + cellTop, top + row * cellHeightOriginal, this.cancelSet);
				}
				else
				{
					this.syncObject.SaveLine(left + 4.0 * cellWidth, top + row * cellHeightOriginal, left + 4.0 * cellWidth + cellTop, top + row * cellHeightOriginal, this.cancelSet);
				}
			}

			for (int row = 0; row < this.currentCategory; row++)
			{
				for (int column = 0; column < this.currentSyncObject; column++)
				{
					// Each square value picks its content from windowSet. The cell is placed 4 ×
					// (column + 3) cell widths from left, so column 0 sits 12 widths in.
					var squareValue = squareArray[row * this.currentSyncObject + column];

					var itemRect = this.UnregisterContext(this.ClearQueue(RegistryManager.windowSet[squareValue], (byte)4, 2, (byte)0), left + 4 * (column + 3) * cellWidth, top + row * cellHeightOriginal, cellWidth, cellHeightOriginal, false);
				}
			}
		}

		#endregion
	}
}
