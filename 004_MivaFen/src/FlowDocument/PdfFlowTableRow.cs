using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents a PDF Flow Table row.
	/// </summary>
	public class PdfFlowTableRow
	{
		/// <summary>
		/// <see cref="PdfStructureElement"/> that represents row. Typically used for PDF/UA.
		/// </summary>
		protected PdfStructureElement structureElement;
		private PdfFlowTableContent table;
		private PdfFlowTableCellCollection cells;
		private PdfBrush background;
		private double minHeight;
		private double maxHeight;
		private bool breakAllowed;
		private bool breakBefore;
		/// <summary>
		/// Initializes a new PdfFlowTableRow instance.
		/// </summary>
		public PdfFlowTableRow()
		{
			cells = new PdfFlowTableCellCollection(this);
			breakAllowed = true;
			breakBefore = false;
		}

		/// <summary>
		/// Initializes a new instance of PdfFlowTableRow class.
		/// </summary>
		/// <param name="cellContents">Values of cells.</param>
		public PdfFlowTableRow(params object[] cellContents) : this()
		{
			// Null entries are skipped, so the row can hold fewer cells than arguments. Every
			// other value becomes a string cell through ToString.
			if (cellContents != null)
			{
				for (int i = 0; i < cellContents.Length; i++)
				{
					if (cellContents[i] != null)
					{
						cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="PdfStructureElement"/> that represents row. Typically used for PDF/UA.
		/// </summary>
		public PdfStructureElement StructureElement
		{
			get
			{
				return structureElement;
			}
			set
			{
				structureElement = value;
			}
		}

		/// <summary>
		/// True when any non-null cell reports empty. A row with no cells, or only null cells, is
		/// not empty.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				bool empty = false;
				for (int i = 0; i < cells.Count; i++)
				{
					if (cells[i] != null)
					{
						empty = empty || cells[i].IsEmpty;
					}
				}
				return empty;
			}
		}

		/// <summary>
		/// Gets reference to the PdfFlowTableContent that owns this row.
		/// </summary>
		public PdfFlowTableContent Table
		{
			get
			{
				return table;
			}
			internal set
			{
				table = value;
			}
		}

		/// <summary>
		/// Gets reference to the PdfTableCellCollection that represent cells in this row.
		/// </summary>
		public PdfFlowTableCellCollection Cells
		{
			get
			{
				return cells;
			}
		}

		/// <summary>
		/// Gets or sets a PdfBrush used for fill background of the row.
		/// </summary>
		public PdfBrush Background
		{
			get
			{
				return background;
			}
			set
			{
				background = value;
			}
		}

		/// <summary>
		/// Gets or sets a minimal height of the row.
		/// </summary>
		public double MinHeight
		{
			// Zero means unset and falls back to the owning table's value. A row without a table
			// returns 0.
			get
			{
				if (minHeight > 0)
				{
					return minHeight;
				}
				else if (table != null)
				{
					return table.MinRowHeight;
				}
				return minHeight;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				// Only the row's own maximum is checked. A maximum of 0 sets no limit.
				if (value > maxHeight && maxHeight > 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				minHeight = value;
			}
		}

		/// <summary>
		/// Gets or sets a maximum height of the row.
		/// </summary>
		public double MaxHeight
		{
			get
			{
				if (maxHeight > 0)
				{
					return maxHeight;
				}
				else if (table != null)
				{
					return table.MaxRowHeight;
				}
				return maxHeight;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				// Since 0 is below any set minimum, the maximum cannot be cleared while a row
				// minimum is set.
				if (value < minHeight)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				maxHeight = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether rows allowed to break. Rows containing one cell with PdfFormXObject doesn't break anyway.
		/// </summary>
		public bool EnableRowSplit
		{
			get
			{
				return breakAllowed;
			}
			set
			{
				breakAllowed = value;
			}
		}

		internal bool EnableBreakBefore
		{
			get
			{
				return breakBefore;
			}
			set
			{
				breakBefore = value;
			}
		}

		/// <summary>
		/// Copies only the row's own values and clones each cell deeply. Null slots are kept so
		/// later cells keep their column positions. The clone has no table until it is added to a
		/// collection.
		/// </summary>
		internal virtual PdfFlowTableRow Clone()
		{
			PdfFlowTableRow clone = new PdfFlowTableRow();
			clone.EnableRowSplit = breakAllowed;
			clone.maxHeight = maxHeight;
			clone.MinHeight = minHeight;
			clone.Background = background;
			clone.StructureElement = structureElement;
			for (int i = 0; i < cells.Count; i++)
			{
				if (cells[i] != null)
				{
					clone.Cells.Add(cells[i].Clone());
				}
				else
				{
					clone.Cells.Add(null);
				}
			}
			return clone;
		}

		/// <summary>
		/// The TR element is created once and reused. It is appended to the given parent on every
		/// call.
		/// </summary>
		internal void AttachStructureElement(PdfStructureElement parent)
		{
			if (structureElement == null)
			{
				structureElement = new PdfStructureElement("TR");
			}
			parent.AppendChild(structureElement);
		}
	}
}
