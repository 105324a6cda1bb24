namespace MivaFen.Inspector {
	/// <summary>
	/// A <see cref="FunctionInvoker"/> is a <see cref="StubSettings"/> configurator which splits the available frame panes into columns along the container window.
	/// </summary>
	public class FunctionInvoker : StubSettings {

		int columns;
		int[] columnWidths;
		int[] rowHeights;

		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionInvoker"/> class with default column settings.
		/// </summary>
		public FunctionInvoker() : this(4) {

		}
		/// <summary>
		/// Initializes a new instance of the <see cref="FunctionInvoker"/> class.
		/// </summary>
		public FunctionInvoker(int columns) {
			// Clamped so that the divisions in ToggleDatabase never divide by zero.
			if (columns <= 0) {
				columns = 1;
			}
			this.columns = columns;
		}

		/// <summary>
		/// Calculates the pane width available for the given pane.
		/// </summary>
		internal override int AttachDrive(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int availableWidth, double scale) {
			int borderWidth = panes[paneIndex].View.ToggleEditor;
			PaneInvoker verticalOptions = panes[paneIndex].DocumentPage.RemoveProcess;

			int[] columnSizings = SelectionCollection.EditSymbol(verticalOptions.QuoteToolbox, verticalOptions.CleanComponent, verticalOptions.SaveMemory * scale, verticalOptions.SaveMemory * scale);
			int frameBorderWidth = (columnSizings[1] - columnSizings[0]);
			// Borders are taken off both sides, then the rest is divided by this pane's sizing
			// span. For example, (300-2*5)/29 = 10.
			int num = (int)((availableWidth - 2 * borderWidth) / (double)frameBorderWidth);
			return num;
		}

		internal override System.Drawing.Size ToggleDatabase(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int spacingX, int spacingY) {
			// Here the local "rows" is the number of panes stacked in each column, and numRows is
			// the number of columns. Panes fill down first, then move across.
			int rows = System.Math.Min(this.columns, panes.Count);
			// Rounds up. With 10 panes and 4 per column this gives 3 columns.
			int numRows = (panes.Count + rows - 1) / rows;

			// widths of columns of windows and heights of rows of frames
			this.columnWidths = new int[numRows];
			this.rowHeights = new int[rows];

			// calculate dimensions of frame rectangles
			for (int index = 0; index < panes.Count; index++) {
				int column = index % rows;
				int row = index / rows;

				if (this.columnWidths[row] < panes[index].ExitImage) {
					this.columnWidths[row] = panes[index].ExitImage;
				}
				if (this.rowHeights[column] < panes[index].AddAspect) {
					this.rowHeights[column] = panes[index].AddAspect;
				}
			}

			// layout frames
			int currentY = 0;
			int currentX = 0;
			int currentColumn = 0;
			for (int index = 0; index < panes.Count; index++) {
				int column = index % rows;
				int row = index / rows;
				// When a new column starts, x moves right by the width of the finished column and
				// y goes back to the top.
				if (currentColumn != row) {
					// Handle differences in dimensions between columns of frames
					currentX += this.columnWidths[currentColumn];
					currentColumn = row;
					currentY = 0;
				}
				panes[index].TestOutline = spacingX + currentX + row * spacingX + (this.columnWidths[row] - panes[index].ExitImage)/2;
				panes[index].ExtractOutline = spacingY + currentY + column * spacingY + (this.rowHeights[column] - panes[index].AddAspect)/2;
				currentY += this.rowHeights[column];
			}

			// calculate minimum frame dimensions
			int minWidth = 0;
			for (int i=0; i < this.columnWidths.Length; i++) {
				minWidth += this.columnWidths[i];
			}
			// Gaps go between columns and on both outer edges.
			minWidth += (numRows + 1) * spacingX;
			int numReturn = 0;
			for (int i=0; i < this.rowHeights.Length; i++) {
				numReturn += this.rowHeights[i];
			}
			numReturn += (rows + 1) * spacingY;
			return new System.Drawing.Size(minWidth, numReturn);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		public override string ToString() {
			if (this.columns == -1) {
				return IconConverterContextEditor.NavigateXmlFile(21550);
			}
			else {
				return IconConverterContextEditor.NavigateXmlFile(21571);
			}
		}
	}
}
