namespace MivaFen.Inspector {
	/// <summary>
	/// A <see cref="ProjectManager"/> is a <see cref="StubSettings"/> configurator which splits the available frame panes into pages of rows and columns.
	/// </summary>
	public class ProjectManager : StubSettings {

		int rows;
		int columns;
		int[] columnWidths;
		int[] rowHeights;
		int currentPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectManager"/> class with default row and column settings.
		/// </summary>
		public ProjectManager() : this(4,4) {

		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ProjectManager"/> class.
		/// </summary>
		/// <param name="rows">The number of rows.</param>
		/// <param name="columns">The number of columns.</param>
		public ProjectManager(int rows, int columns) {
			// Non-positive counts are clamped to 1 so that the page size and column divisions
			// later on never divide by zero.
			if (rows <= 0) {
				rows = 1;
			}
			if (columns <= 0) {
				columns = 1;
			}
			this.rows = rows;
			this.columns = columns;
			currentPage = 0;
		}

		/// <summary>
		/// Calculates the pane width available in the row of the given pane.
		/// </summary>
		internal override int AttachDrive(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int availableWidth, double scale) {
			int borderWidth = panes[paneIndex].View.ToggleEditor;
			// Never more columns than panes. With 3 panes and 4 columns, one row holds 3 panes,
			// not 4.
			int rowOptions = System.Math.Min(this.columns, panes.Count);
			// Rows are counted over the whole list, not per page, so this agrees with the page
			// layout only while the page size is a multiple of rowOptions.
			int rowIndex = paneIndex / rowOptions;
			int firstRowPaneIndex = rowIndex * rowOptions;
			int lastRowPaneIndex = System.Math.Min(panes.Count, firstRowPaneIndex + rowOptions);
			// The border total starts at one border width so that the row gets an outer border on top of
			// one border per pane.
			double sizingTotal = 0;
			int borderTotal = borderWidth;
			for (int rowPaneIndex = firstRowPaneIndex; rowPaneIndex < lastRowPaneIndex; rowPaneIndex++) {
				PaneInvoker verticalOptions = panes[rowPaneIndex].DocumentPage.RemoveProcess;
				// Only the span between the two returned sizings counts toward the row's share of
				// the width.
				int[] rowSizings = SelectionCollection.EditSymbol(verticalOptions.QuoteToolbox, verticalOptions.CleanComponent, verticalOptions.SaveMemory * scale, verticalOptions.SaveMemory * scale);
				sizingTotal += (rowSizings[1] - rowSizings[0]);
				borderTotal += borderWidth + 1;
			}
			// Width left after the borders, divided by the summed sizings. For example, 400
			// available, borders totalling 10 and sizing 3 give (400-10)/3 = 130.
			return (int)((availableWidth - borderTotal) / sizingTotal);
		}

		/// <summary>
		/// Obtains the range of panes on the current page.
		/// </summary>
		internal override void EditConfig(System.Collections.Generic.List<ViewerPage> panes, out int firstPaneIndex, out int lastPaneIndex) {
			// One page holds rows*columns panes. With the default 4x4 that is 16, and page 2
			// starts at index 32.
			int pagesPerRow = this.rows * this.columns;
			firstPaneIndex = this.currentPage * pagesPerRow;
			// The last page can be short, so the end is capped at the pane count and is exclusive.
			lastPaneIndex = System.Math.Min(panes.Count, firstPaneIndex + pagesPerRow);
		}

		/// <summary>
		/// Shifts the panes of the current page to their new position.
		/// </summary>
		internal override void RemoveProcess(System.Collections.Generic.List<ViewerPage> panes, int offsetX, int offsetY) {
			// Only panes on the current page are moved, so panes on other pages keep their old
			// positions.
			int pagesPerRow = this.rows * this.columns;
			int firstPaneIndex = this.currentPage * pagesPerRow;
			int lastPaneIndex = System.Math.Min(panes.Count, firstPaneIndex + pagesPerRow);
			for (int index = firstPaneIndex; index < lastPaneIndex; index++) {
				panes[index].X = offsetX + panes[index].TestOutline;
				panes[index].Y = offsetY + panes[index].ExtractOutline;
			}
		}

		/// <summary>
		/// Obtains the minimum window size required for the parent container.
		/// </summary>
		internal override System.Drawing.Size ToggleDatabase(System.Collections.Generic.List<ViewerPage> panes, int paneIndex, int spacingX, int spacingY) {
			// columns for each row of panes.
			int columns = System.Math.Min(this.columns, panes.Count);

			// rows in the matrix
			int rows = System.Math.Min(this.rows, (panes.Count + columns - 1)/ columns);

			// widths and heights of window panes.
			this.columnWidths = new int[columns];
			this.rowHeights = new int[rows];

			// calculate dimensions of pane rectangles
			int pagesPerRow = this.rows * this.columns;
			// Rounds down, as DisposeMethod does: with 16 per page, indexes 0 to 15 give page 0
			// and indexes 16 to 31 give page 1.
			this.currentPage = paneIndex / pagesPerRow;
			int firstPaneIndex = this.currentPage * pagesPerRow;
			int lastPaneIndex = System.Math.Min(panes.Count, firstPaneIndex + pagesPerRow);
			// First pass: each column width and each row height is the largest pane in that column
			// or row on the page.
			for (int index = firstPaneIndex; index < lastPaneIndex; index++) {
				int row = (index - firstPaneIndex) / columns;
				int column = (index - firstPaneIndex) % columns;

				if (this.columnWidths[column] < panes[index].ExitImage) {
					this.columnWidths[column] = panes[index].ExitImage;
				}
				if (this.rowHeights[row] < panes[index].AddAspect) {
					this.rowHeights[row] = panes[index].AddAspect;
				}
			}

			// layout frame panes
			int currentX = 0;
			int currentY = 0;
			int currentRow = 0;
			for (int index = firstPaneIndex; index < lastPaneIndex; index++) {
				int row = (index - firstPaneIndex) / columns;
				int column = (index - firstPaneIndex) % columns;
				// At the start of a new row the y offset moves down by the full height of the
				// previous row and x resets.
				if (currentRow != row) {
					// Handle differences in dimensions between rows of frames panes
					currentY += this.rowHeights[currentRow];
					currentRow = row;
					currentX = 0;
				}
				// A pane narrower than its column is centred in it; odd leftovers round down.
				// Spacing appears once before the first column and once after each column.
				panes[index].TestOutline = spacingX + currentX + column * spacingX + (this.columnWidths[column] - panes[index].ExitImage) / 2;
				panes[index].ExtractOutline = spacingY + currentY + row * spacingY + (this.rowHeights[row] - panes[index].AddAspect) / 2;
				currentX += this.columnWidths[column];
			}

			// calculate minimum dimensions
			int numReturn = 0;
			for (int i=0; i < this.columnWidths.Length; i++) {
				numReturn += this.columnWidths[i];
			}
			// Spacing sits between all columns and on both outer edges, which gives columns + 1
			// gaps.
			numReturn += (columns + 1) * spacingX;
			int minHeight = 0;
			for (int i=0; i < this.rowHeights.Length; i++) {
				minHeight += this.rowHeights[i];
			}
			minHeight += (rows + 1) * spacingY;
			return new System.Drawing.Size(numReturn, minHeight);
		}

		/// <summary>
		/// Determines whether the frame pane belongs to the current page.
		/// </summary>
		internal override bool DisposeMethod(int paneIndex) {
			// Plain integer division, as in ToggleDatabase, so both agree on the page.
			return (this.currentPage == (paneIndex / (this.rows * this.columns)));
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		public override string ToString() {
			// The constructors clamp counts to at least 1, so this branch is reached only if the
			// fields are set elsewhere.
			if (this.rows == -1 && this.columns == -1) {
				return IconConverterContextEditor.NavigateXmlFile(21506);
			}
			else {
				return IconConverterContextEditor.NavigateXmlFile(21529);
			}
		}
	}
}
