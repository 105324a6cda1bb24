/*
 * Holds one table row: its cells, a background, a minimum height that falls back to the table's,
 * and whether the row may split across pages. Rows get their table link from the row collection,
 * and AttachStructureElement adds a TR element under a given parent.
 */
namespace MivaFen.FlowDocument
{
	using MivaFen.Graphics;
	using MivaFen.LogicalStructure;
	using System;

	public class PdfFlowTableRow
	{
		protected PdfStructureElement structureElement;
		private PdfFlowTableContent table;
		private PdfFlowTableCellCollection cells;
		private PdfBrush background;
		private double minHeight;
		private bool enableRowSplit;

		public PdfFlowTableRow() 
		{
			this.cells = new PdfFlowTableCellCollection(this);
			this.enableRowSplit = true;
		}
		
		/// <summary>
		/// Each non-null value becomes a string cell from its ToString text. Nulls are skipped
		/// rather than kept as empty cells, so ("a", null, "b") gives two cells and "b" lands in
		/// the second column.
		/// </summary>
		public PdfFlowTableRow(params object[] cellContents) : this()
		{
			if(cellContents != null)
			{
				for(int i = 0; i < cellContents.Length; i++)
				{
					if(cellContents[i] != null)
					{
						this.cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
					}
				}
			}
		}

		public PdfStructureElement StructureElement
		{
			get
			{
				return this.structureElement;
			}
			set
			{
				this.structureElement = value;
			}
		}
		
		/// <summary>
		/// True if any cell reports HasContent; the image and form XObject cells always report
		/// false.
		/// </summary>
		internal bool HasContent
		{
			get
			{
				bool hasImages = false;

				for(int i = 0; i < this.cells.Count; i++)
				{
					if(this.cells[i] != null)
					{
						hasImages |= this.cells[i].HasContent;
					}
				}

				return hasImages;
			}
		}

		public PdfFlowTableContent Table
		{
			get
			{
				return this.table;
			}
			internal set
			{
				this.table = value;
			}
		}

		public PdfFlowTableCellCollection Cells
		{
			get
			{
				return this.cells;
			}
		}

		public PdfBrush Background
		{
			get
			{
				return this.background;
			}
			set
			{
				this.background = value;
			}
		}

		/// <summary>
		/// Returns its own value when above zero, otherwise the table's MinRowHeight if the row is
		/// attached, otherwise 0.
		/// </summary>
		public double MinHeight
		{
			get
			{
				if(this.minHeight > 0.0)
				{
					return this.minHeight;
				}
				else if(this.table != null)
				{
					return this.table.MinRowHeight;
				}

				return this.minHeight;
			}
			set
			{
				if(value < 0.0)
				{
					throw new ArgumentOutOfRangeException("MinHeight");
				}

				this.minHeight = value;
			}
		}

		public bool EnableRowSplit
		{
			get
			{
				return this.enableRowSplit;
			}
			set
			{
				this.enableRowSplit = value;
			}
		}

		/// <summary>
		/// Copies the stored minimum height, not the resolved one, so the clone falls back to
		/// whichever table it joins. Null cells stay null so the columns keep their positions, and
		/// the table and structure element are not copied.
		/// </summary>
		internal virtual PdfFlowTableRow Clone()
		{
			PdfFlowTableRow row = new PdfFlowTableRow();
			row.EnableRowSplit = this.enableRowSplit;
			row.MinHeight = this.minHeight;
			row.Background = this.background;

			for(int i = 0; i < this.cells.Count; i++)
			{
				if(this.cells[i] != null)
				{
					row.Cells.Add(this.cells[i].Clone());
				}
				else
				{
					row.Cells.Add(null);
				}
			}

			return row;
		}

		/// <summary>
		/// Creates the TR element once and reuses it; each call appends it to the given parent.
		/// </summary>
		internal void AttachStructureElement(PdfStructureElement parentElement)
		{
			if(this.structureElement == null)
			{
				this.structureElement = new PdfStructureElement("TR");
			}

			parentElement.AppendChild(this.structureElement);
		}
	}
}
