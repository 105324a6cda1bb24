namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Base class for objects defining properties of a flow table cell.
	/// </summary>

	public abstract class PdfFlowTableCell
	{
	#region Private fields / variables / constants
		protected double widthForCellHeight;
		protected double cellHeight;

		PdfFlowTableRow row;
		MivaFen.Graphics.PdfBrush background;
		PdfFlowContentMargins innerMargins;
		uint rowSpan, colSpan;
		MivaFen.Graphics.PdfGraphicAlign horizontalAlign, verticalAlign;
		bool changeHorizontalAlign, changeVerticalAlign;
		PdfFlowContentBorders borders;

		protected MivaFen.LogicalStructure.PdfStructureElement structureElement;

		object tag;

		bool changedBorders;

		internal bool hasNext;
	#endregion // Private fields / variables / constants

	#region construction
		/// <summary>
		/// Creates a new instance of the <see cref="MivaFen.FlowDocument.PdfFlowTableCell"/> class.
		/// </summary>

		public PdfFlowTableCell ()
		{
			background = null;
			innerMargins = new PdfFlowContentMargins ();
			horizontalAlign = MivaFen.Graphics.PdfGraphicAlign.Near;
			verticalAlign = MivaFen.Graphics.PdfGraphicAlign.Near;
			// A negative width never matches a real layout width, so the first height request
			// always measures the content.
			widthForCellHeight = -1;
			cellHeight = 0;
			rowSpan = 1;
			colSpan = 1;
			hasNext = false;
		}
	#endregion // Construction

	#region Public properties
		/// <summary>
		/// True only for a cell that is not the empty first half produced when a split could not
		/// place any content.
		/// </summary>
		internal virtual bool SplitAssistant
		{
			get
			{
				return !hasNext;
			}
		}

		/// <summary>
		/// Gets the row that contains this cell.
		/// </summary>
		/// 
		/// <value>
		/// The row that contains this cell.
		/// </value>

		public PdfFlowTableRow Row
		{
			get { return row; }

			internal set { row = value; }
		}

		/// <summary>
		/// Gets or sets the color painted inside the cell bounds.
		/// </summary>
		/// 
		/// <value>
		/// The cell's background color.
		/// </value>

		public MivaFen.Graphics.PdfBrush Background
		{
			get
			{ return background; }

			set
			{ background = value; }
		}
		
		/// <summary>
		/// Specifies cell inner margins.
		/// </summary>
		/// 
		/// <value>
		/// The cell inner margins.
		/// </value>

		public PdfFlowContentMargins InnerMargins
		{
			get
			{ return innerMargins; }

			set
			{
				if (value == null)
					throw new System.ArgumentNullException ("InnerMargins");
				innerMargins = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of rows spanned by this cell.
		/// </summary>
		/// 
		/// <value>
		/// The number of rows spanned by this cell.
		/// </value>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// The number of rows spanned by this cell cannot be less than 1.
		/// </exception>

		public uint RowSpan
		{
			get { return rowSpan; }

			set
			{
				if (value < 1)
					throw new System.ArgumentOutOfRangeException ("RowSpan cannot be less than 1.");
				rowSpan = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of columns spanned by this cell.
		/// </summary>
		/// 
		/// <value>
		/// The number of columns spanned by this cell.
		/// </value>
		/// 
		/// <exception cref="ArgumentOutOfRangeException">
		/// The number of columns spanned by this cell cannot be less than 1.
		/// </exception>

		public uint ColSpan
		{
			get { return colSpan; }

			set
			{
				if (value < 1)
					throw new System.ArgumentOutOfRangeException ("ColSpan cannot be less than 1.");
				colSpan = value;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment for the content of this cell.
		/// </summary>
		/// 
		/// <value>
		/// one of the <see cref="MivaFen.Graphics.PdfGraphicAlign"/> values. The default value is MivaFen.Graphics.PdfGraphicAlign.Near.
		/// </value>
		/// 
		/// <remarks>
		/// The table cell alignment overrides row and table column horizontal alignment settings.
		/// </remarks>

		public MivaFen.Graphics.PdfGraphicAlign HorizontalAlign
		{
			get { return horizontalAlign; }

			set
			{
				horizontalAlign = value;
				changeHorizontalAlign = true;
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment for the content of this cell.
		/// </summary>
		/// 
		/// <value>
		/// one of the <see cref="MivaFen.Graphics.PdfGraphicAlign"/> values. The default value is MivaFen.Graphics.PdfGraphicAlign.Near.
		/// </value>
		/// 
		/// <remarks>
		/// The table cell alignment overrides row and table column vertical alignment settings.
		/// </remarks>

		public MivaFen.Graphics.PdfGraphicAlign VerticalAlign
		{
			get { return verticalAlign; }

			set
			{
				verticalAlign = value;
				changeVerticalAlign = true;
			}
		}

		/// <summary>
		/// Mirrors the flag set by the HorizontalAlign setter; clearing it makes RebuildAction fall
		/// back to the column alignment again.
		/// </summary>
		internal bool ChangeComponent
		{
			get
			{ return changeHorizontalAlign; }
			set
			{ changeHorizontalAlign = value; }
		}

		/// <summary>
		/// Mirrors the flag set by the VerticalAlign setter; clearing it makes IncreaseAssistant
		/// fall back to the column alignment again.
		/// </summary>
		internal bool CloneIcon
		{
			get
			{ return changeVerticalAlign; }
			set
			{ changeVerticalAlign = value; }
		}

		/// <summary>
		/// Specifies cell border properties.
		/// </summary>
		/// 
		/// <value>
		/// Cell border properties.
		/// </value>

		public PdfFlowContentBorders Borders
		{
			get
			{ return borders; }

			set
			{
				borders = value;
				changedBorders = true;
			}
		}

		/// <summary>
		/// Gets or sets structure element that represents this logical structure element.
		/// </summary>

		public MivaFen.LogicalStructure.PdfStructureElement StructureElement
		{
			get { return structureElement; }

			set { structureElement = value; }
		}

		/// <summary>
		/// Gets or sets the data you want associated with the specified cell.
		/// </summary>

		public object Tag
		{
			get { return tag; }

			set { tag = value; }
		}
		/// <summary>
		/// True once Borders has been assigned, even to null; a null Borders then suppresses the
		/// table border instead of inheriting it.
		/// </summary>
		internal bool ConnectDrive
		{ 
			get { return changedBorders; }
			set { changedBorders = value; }

		}

		internal bool BatchBuildDatabase
		{
			get
			{ return hasNext; }

			set
			{ hasNext = value; }
		}
	#endregion // Public properties

	#region Private methods

		/// <summary>
		/// The base cell has no content to copy, so it returns null; composite cells return a full
		/// copy.
		/// </summary>
		internal virtual PdfFlowTableCell SortWindow ()
		{
			return null;
		}

		internal virtual PdfFlowTableCell InsertCommand ()
		{
			return null;
		}

		/// <summary>
		/// The base cell keeps whatever height is stored; subclasses recompute it when the width
		/// changes.
		/// </summary>
		internal virtual double ShowContext (double width)
		{
			return cellHeight;
		}

		/// <summary>
		/// Returns the part that fits in the given height followed by the remainder; the base cell
		/// cannot split and returns null.
		/// </summary>
		internal virtual PdfFlowTableCell[] SearchDrive (double width, double height)
		{
			return null;
		}

		internal virtual void CheckIcon (MivaFen.Graphics.PdfGraphics graphics, int colIndex, double x, double y, double width, double height, bool forceClipping)
		{
		}

		/// <summary>
		/// The fill is tagged as an artifact when the cell takes part in the logical structure, so
		/// readers skip it.
		/// </summary>
		internal void DisablePane (MivaFen.Graphics.PdfGraphics graphics, int colIndex, double x, double y, double width, double height)
		{
			MivaFen.Graphics.PdfBrush background = PublishActivity (colIndex);

			if (background != null)
			{
				if (structureElement != null)
					graphics.BeginArtifactMarkedContent ();
				graphics.DrawRectangle (background, x, y, width, height);
				if (structureElement != null)
					graphics.EndMarkedContent ();
			}
		}

		internal void SelectView (MivaFen.Graphics.PdfGraphics graphics, double x, double y, double width, double height)
		{
			MivaFen.Graphics.PdfPen topBorder = EditView ();
			double topBorderWidth = (topBorder != null) ? topBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen rightBorder = CheckEditor ();
			double rightBorderWidth = (rightBorder != null) ? rightBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen bottomBorder = ViewDialog ();
			double bottomBorderWidth = (bottomBorder != null) ? bottomBorder.Width / 2 : 0;

			MivaFen.Graphics.PdfPen leftBorder = RemoveDomain ();
			double leftBorderWidth = (leftBorder != null) ? leftBorder.Width / 2 : 0;

			SelectView (graphics, topBorder, rightBorder, bottomBorder, leftBorder, x, y, width, height);
		}

		/// <summary>
		/// When all four sides use the same pen, one rectangle is stroked so the corners join
		/// instead of overlapping.
		/// </summary>
		internal void SelectView (MivaFen.Graphics.PdfGraphics graphics, MivaFen.Graphics.PdfPen topBorder, MivaFen.Graphics.PdfPen rightBorder, MivaFen.Graphics.PdfPen bottomBorder, MivaFen.Graphics.PdfPen leftBorder, double x, double y, double width, double height)
		{
			if (topBorder != null && topBorder == rightBorder && rightBorder == bottomBorder && bottomBorder == leftBorder && leftBorder == topBorder)
			{
				if (structureElement != null)
					graphics.BeginArtifactMarkedContent ();
				graphics.DrawRectangle (topBorder, x, y, width, height);
				if (structureElement != null)
					graphics.EndMarkedContent ();
			}
			else
			{
				double topOffset;
				double bottomOffset;

				bool containsBorders = (topBorder != null || rightBorder != null || bottomBorder != null || leftBorder != null);

				bool drawUsingMarkedContent = (structureElement != null && containsBorders);
				if (drawUsingMarkedContent)
					graphics.BeginArtifactMarkedContent ();
			/*
			 * Draw cell top border
			 */
				topOffset = 0;
				if (topBorder != null)
				{
					graphics.DrawLine (topBorder, x, y, x + width, y);
					topOffset = topBorder.Width / 2;
				}
			/*
			 * Draw cell bottom border
			 */
				bottomOffset = 0;
				if (bottomBorder != null)
				{
					graphics.DrawLine (bottomBorder, x + width, y + height, x, y + height);
					bottomOffset = bottomBorder.Width / 2;
				}
			/*
			 * Draw cell right border
			 */
				if (rightBorder != null)
				{
					// With butt caps the vertical sides are extended by half the top and bottom
					// pen widths to close the corners; round or square caps already cover them.
					double l = topOffset;
					double r = bottomOffset;
					if (rightBorder.LineCap != MivaFen.Graphics.PdfLineCap.Butt)
					{
						l = 0;
						r = 0;
					}
					graphics.DrawLine (rightBorder, x + width, y - l, x + width, y + height + r);
				}
			/*
			 * Draw cell left border
			 */
				if (leftBorder != null)
				{
					double l = topOffset;
					double r = bottomOffset;
					if (leftBorder.LineCap != MivaFen.Graphics.PdfLineCap.Butt)
					{
						l = 0;
						r = 0;
					}
					graphics.DrawLine (leftBorder, x, y + height + r, x, y - l);
				}
				if (drawUsingMarkedContent)
					graphics.EndMarkedContent ();
			}
		}

		internal int UncheckConnection ()
		{
			return row.Table.JoinForm (this);
		}

		/// <summary>
		/// The cell's own top pen wins; otherwise the table border is used unless borders were
		/// explicitly set and this side was turned off. Note that a null Borders after an explicit
		/// assignment yields no pen.
		/// </summary>
		internal MivaFen.Graphics.PdfPen EditView ()
		{
			MivaFen.Graphics.PdfPen pen = null;

			if (borders != null && borders.Top != null)
				pen = borders.Top;
			else
			if (borders == null && !changedBorders || borders != null && borders.Top == null && borders.Allocate == false)
				if (row != null)
					if (row.Table != null)
						pen = row.Table.Border;

			return pen;
		}

		internal MivaFen.Graphics.PdfPen CheckEditor ()
		{
			MivaFen.Graphics.PdfPen pen = null;

			if (borders != null && borders.Right != null)
				pen = borders.Right;
			else
			if (borders == null && !changedBorders || borders != null && borders.Right == null && borders.RemoveProject == false)
				if (row != null)
					if (row.Table != null)
						pen = row.Table.Border;

			return pen;
		}

		internal MivaFen.Graphics.PdfPen ViewDialog ()
		{
			MivaFen.Graphics.PdfPen pen = null;

			if (borders != null && borders.Bottom != null)
				pen = borders.Bottom;
			else
			if (borders == null && !changedBorders || borders != null && borders.Bottom == null && borders.ClearStub == false)
				if (row != null)
					if (row.Table != null)
						pen = row.Table.Border;

			return pen;
		}

		internal MivaFen.Graphics.PdfPen RemoveDomain ()
		{
			MivaFen.Graphics.PdfPen pen = null;

			if (borders != null && borders.Left != null)
				pen = borders.Left;
			else
			if (borders == null && !changedBorders || borders != null && borders.Left == null && borders.SelectBitmap == false)
				if (row != null)
					if (row.Table != null)
						pen = row.Table.Border;

			return pen;
		}

		/// <summary>
		/// Resolution order is cell, then row, then column; the column lookup assumes the row
		/// belongs to a table with at least colIndex + 1 columns.
		/// </summary>
		internal MivaFen.Graphics.PdfBrush PublishActivity (int colIndex)
		{
			MivaFen.Graphics.PdfBrush brush = background;

			if (brush == null)
				if (row != null)
				{
					brush = row.Background;

					if (brush == null)
						brush = row.Table.Columns[colIndex].Background;
				}

			return brush;
		}

		/// <summary>
		/// An explicitly set cell alignment overrides the column; otherwise the column value is
		/// used, or Near without a table.
		/// </summary>
		internal MivaFen.Graphics.PdfGraphicAlign RebuildAction (int colIndex)
		{
			MivaFen.Graphics.PdfGraphicAlign hAlign = MivaFen.Graphics.PdfGraphicAlign.Near;
		
			if (changeHorizontalAlign)
				hAlign = horizontalAlign;
			else
			if (row != null)
				if (row.Table != null)
					hAlign = row.Table.Columns[colIndex].HorizontalAlign;

			return hAlign;
		}

		internal MivaFen.Graphics.PdfGraphicAlign IncreaseAssistant (int colIndex)
		{
			MivaFen.Graphics.PdfGraphicAlign vAlign = MivaFen.Graphics.PdfGraphicAlign.Near;

			if (changeVerticalAlign)
				vAlign = verticalAlign;
			else
			if (row != null && row.Table != null)
				vAlign = row.Table.Columns[colIndex].VerticalAlign;

			return vAlign;
		}

		/// <summary>
		/// An existing structure element is kept, and the given one is used only when none is set
		/// yet.
		/// </summary>
		internal virtual void AddTextFile (MivaFen.LogicalStructure.PdfStructureElement accessibility, MivaFen.LogicalStructure.PdfStructureElement structureElement, string altText)
		{
			if (this.structureElement == null)
				this.structureElement = structureElement;

			MivaFen.Core.Cos.PdfCosDictionary dictionary = null;

			if (altText != null)
			{
				dictionary = new MivaFen.Core.Cos.PdfCosDictionary ();
				dictionary["/O"] = new MivaFen.Core.Cos.PdfCosName ("/Table");
				dictionary["/Headers"] = new MivaFen.Core.Cos.PdfCosArray (new MivaFen.Core.Cos.PdfCosObject[] { new MivaFen.Core.Cos.PdfCosString (altText) });
			}

			// Spans of 1 are the default and are left out, so the attribute dictionary is created
			// only when something differs.
			if (colSpan > 1 || rowSpan > 1)
			{
				if (dictionary == null)
				{
					dictionary = new MivaFen.Core.Cos.PdfCosDictionary ();
					dictionary["/O"] = new MivaFen.Core.Cos.PdfCosName ("/Table");
				}

				if (colSpan > 1)
					dictionary["/ColSpan"] = new MivaFen.Core.Cos.PdfCosNumber (colSpan);

				if (rowSpan > 1)
					dictionary["/RowSpan"] = new MivaFen.Core.Cos.PdfCosNumber (rowSpan);
			}

			if (dictionary != null)
			{
				// Replaces any earlier attribute collection so repeated tagging does not stack
				// duplicate attributes.
				this.structureElement.Attributes = new MivaFen.LogicalStructure.PdfStructureElementAttributeCollection ();
				MivaFen.LogicalStructure.PdfStructureElementAttribute attribute = new MivaFen.LogicalStructure.PdfStructureElementAttribute (dictionary);
				this.structureElement.Attributes.Add (attribute);
			}

			accessibility.AppendChild (this.structureElement);
		}
	#endregion // Private methods
	}
} // MivaFen.FlowDocument
