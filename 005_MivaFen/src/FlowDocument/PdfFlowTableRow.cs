using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Xamarin.iOS;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Represents the table row element for PDF documents.
	/// </summary>
	public class PdfFlowTableRow
	{
		#region Fields

		/// <summary>
		/// Stores the logical structure element for the table row element.
		/// </summary>
		protected PdfStructureElement structureElement;

		private PdfFlowTableContent _table;
		private PdfFlowTableCellCollection _cells;
		private PdfBrush _background;
		private double _minHeight;
		private double _maxHeight;
		private bool _canSplit = true;
		private bool _batchBuildTreeNode = false;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableRow class.
		/// </summary>
		public PdfFlowTableRow()
		{
			_cells = new PdfFlowTableCellCollection(this);
			_canSplit = true;
			_batchBuildTreeNode = false;
		}

		/// <summary>
		/// Initializes a new instance of the PdfFlowTableRow class with the specified array of cell contents.
		/// </summary>
		/// <param name="cellContents">Each non-null class instance is converted to the string and corresponds to a new string table cell instance.</param>
		public PdfFlowTableRow(params object[] cellContents):this()
		{
			if (cellContents != null)
			{
				for (int i = 0; i < cellContents.Length; i++)
				{
					if (cellContents[i] != null) _cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
				}
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets the logical structure element for the table row element.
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

		// internal properties

		internal bool ReplaceFile
		{
			get
			{
				bool change = false;
				for (int i = 0; i < _cells.Count; i++)
				{
					// The result is true if any non-null cell reports ReplaceStub. Null cells are
					// skipped.
					if (_cells[i] != null) change = change || _cells[i].ReplaceStub;
				}
				return change;
			}
		}

		#region Table

		/// <summary>
		/// Gets the parent PdfFlowTableContent object that contains the row object.
		/// </summary>
		public PdfFlowTableContent Table
		{
			get
			{
				return _table;
			}
			internal set
			{
				_table = value;
			}
		}

		#endregion Table

		#region Cells


		/// <summary>
		/// Gets the collection of cells in the table row.
		/// </summary>
		public PdfFlowTableCellCollection Cells
		{
			get
			{
				return _cells;
			}
		}

		#endregion Cells

		#region Background

		/// <summary>
		/// Gets or sets the background of the table row.
		/// </summary>
		public PdfBrush Background
		{
			get
			{
				return _background;
			}
			set
			{
				_background = value;
			}
		}

		#endregion Background

		#region MinHeight
		/// <summary>
		/// Gets or sets the minimum height of the row.
		/// </summary>
		public double MinHeight
		{
			get
			{
				// A value of 0 means not set, and the table's MinRowHeight is used instead.
				// Without a table, the result is 0.
				if (_minHeight > 0) return _minHeight;
				if (_table != null) return _table.MinRowHeight;
				return _minHeight;
			}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(139947));
				// A max height of 0 means no upper limit, so any minimum is accepted.
				if (value > _maxHeight && _maxHeight > 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(140016));
				_minHeight = value;
			}
		}
		#endregion MinHeight

		#region MaxHeight
		/// <summary>
		/// Gets or sets the maximum height of the row.
		/// </summary>
		public double MaxHeight
		{
			get
			{
				// A value of 0 means not set, and the table's MaxRowHeight is used instead.
				if (_maxHeight > 0) return _maxHeight;
				if (_table != null) return _table.MaxRowHeight;
				return _maxHeight;
			}
			set
			{
				if (value < 0) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(140101));
				// This compares against the row's own minimum only, not the minimum inherited from
				// the table.
				if (value < _minHeight) throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(140170));
				_maxHeight = value;
			}
		}
		#endregion MaxHeight

		/// <summary>
		/// Gets or sets whether the cells that are located on the different pages can be skipped.
		/// </summary>
		/// <value>
		/// True if the cells from the different pages can be skipped; otherwise, false.
		/// The default value is true.
		/// </value>
		public bool EnableRowSplit
		{
			get
			{
				return _canSplit;
			}
			set
			{
				_canSplit = value;
			}
		}

		internal bool BatchBuildTreeNode
		{
			get
			{
				return _batchBuildTreeNode;
			}
			set
			{
				_batchBuildTreeNode = value;
			}
		}
		#endregion Properties

		// internal methods

		internal virtual PdfFlowTableRow SplitBookmark()
		{
			PdfFlowTableRow row = new PdfFlowTableRow();
			row.EnableRowSplit = _canSplit;
			// Only the row's own minimum is copied, so the copy still falls back to its table's
			// value. The maximum height is not carried over.
			row.MinHeight = _minHeight;
			row.Background = _background;
			row.StructureElement = structureElement;

			for (int i = 0; i < _cells.Count; i++)
			{
				// Null slots are kept so that cell positions still line up with columns.
				if (_cells[i] != null) row.Cells.Add(_cells[i].DetachActivator());
				else row.Cells.Add(null);
			}

			return row;
		}

		internal void UpdateOptions(PdfStructureElement headerLogicalElement)
		{
			// An element is created on demand so that the row always has one to attach under the
			// given parent.
			if (structureElement == null) structureElement = new PdfStructureElement(SelectionResolver.NavigateProcess(140249));
			headerLogicalElement.AppendChild(structureElement);
		}
	}
}
