/*
 * Holds one table row: its cells, background, height limits and split setting, plus a link back to
 * the owning table that is set when the row is added to a table's row collection. When the row's
 * own minimum or maximum height is zero, the table's row height limits are used instead.
 * CrossesPageBorders and CloneRow give the layout code a summary of the cells and an independent
 * copy of the row, and AddLogicalStructure attaches a TR element under the table's structure.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>
    /// Represents a table row.
    /// </summary>
    public class PdfFlowTableRow
    {
        /// <summary>
        /// The logical structure element of the row.
        /// </summary>
        protected PdfStructureElement structureElement;
        /// <summary>
        /// Owning table, set by the row collection when the row is inserted and cleared when it is
        /// removed.
        /// </summary>
        private PdfFlowTableContent m_table;
        private PdfFlowTableCellCollection m_cellCollection;
        private PdfBrush m_background;
        /// <summary>
        /// Zero means no row-level limit, so the getters fall back to the table's values.
        /// </summary>
        private double m_minHeight;
        private double m_maxHeight;
        private bool m_enableSplit;
        /// <summary>
        /// Separate from the public EnableRowSplit and set to false in the constructor.
        /// </summary>
        private bool m_internalEnableSplit;

        /// <summary>
        /// Initializes a new instance of a PdfFlowTableRow.
        /// </summary>
        public PdfFlowTableRow()
        {
            m_cellCollection = new PdfFlowTableCellCollection(this);
            m_enableSplit = true;
            m_internalEnableSplit = false;
        }

        /// <summary>
        /// Initializes  a new instance of a PdfFlowTableRow with the specified type cell contents.
        /// </summary>
        /// <param name="cellContents"></param>
        public PdfFlowTableRow(params object[] cellContents) : this()
        {
            // Null entries are skipped rather than added as empty cells, and every other value
            // becomes a string cell via ToString.
            if( cellContents != null)
            {
                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        m_cellCollection.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the logical structure element for it.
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

        internal bool CrossesPageBorders
        {
            get
            {
                bool value = false;

                // True if any non-null cell reports IsOverflow; null cell slots are ignored.
                for(int i = 0; i < m_cellCollection.Count; i++)
                {
                    if(m_cellCollection[i] != null)
                    {
                        value = value || m_cellCollection[i].IsOverflow;
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Gets the PdfFlowTableContent in which it exists.
        /// </summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return m_table;
            }
            internal set
            {
                m_table = value;
            }
        }

        /// <summary>
        /// Returns the collection of cells for this table row.
        /// </summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return m_cellCollection;
            }
        }

        /// <summary>
        /// Gets or sets the background of the row.
        /// </summary>
        public PdfBrush Background
        {
            get
            {
                return m_background;
            }
            set
            {
                m_background = value;
            }
        }

        /// <summary>
        /// Gets or sets the minimal height of the row.
        /// </summary>
        public double MinHeight
        {
            get
            {
                // A positive row value wins; otherwise the table's MinRowHeight is used, or zero
                // when the row has no table.
                if(m_minHeight > 0.0d)
                {
                    return m_minHeight;
                }

                if(m_table != null)
                {
                    return m_table.MinRowHeight;
                }

                return m_minHeight;
            }
            set
            {
                if(value < 0)
                {
                    throw new ArgumentOutOfRangeException("MinHeight cannot be less than zero");
                }

                // The check against the maximum applies only when a row-level maximum is set.
                if(value > m_maxHeight && m_maxHeight > 0)
                {
                    throw new ArgumentOutOfRangeException("MinHeight cannot be greater than MaxHeight");
                }

                m_minHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets the maximum height of the row.
        /// </summary>
        public double MaxHeight
        {
            get
            {
                if(m_maxHeight > 0)
                {
                    return m_maxHeight;
                }

                if(m_table != null)
                {
                    return m_table.MaxRowHeight;
                }

                return m_maxHeight;
            }
            set
            {
                if(value < 0)
                {
                    throw new ArgumentOutOfRangeException("MaxHeight cannot be less than zero");
                }

                // The comparison uses the row's own minimum, not the table fallback.
                if(value < m_minHeight)
                {
                    throw new ArgumentOutOfRangeException("MaxHeight cannot be less than MinHeight");
                }

                m_maxHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets whether it will be split between pages. Default value is True.
        /// </summary>
        public bool EnableRowSplit
        {
            get
            {
                return m_enableSplit;
            }
            set
            {
                m_enableSplit = value;
            }
        }

        internal bool InternalEnableSplit
        {
            get
            {
                return m_internalEnableSplit;
            }
            set
            {
                m_internalEnableSplit = value;
            }
        }

        /// <summary>
        /// Cells are cloned one by one, and null slots stay null so each cell keeps its column
        /// position.
        /// </summary>
        internal virtual PdfFlowTableRow CloneRow()
        {
            PdfFlowTableRow clone = new PdfFlowTableRow();

            clone.EnableRowSplit = m_enableSplit;
            clone.MinHeight = m_minHeight;
            clone.Background = m_background;
            clone.StructureElement = structureElement;

            for (int j = 0; j < m_cellCollection.Count; j++)
            {
                if (m_cellCollection[j] != null)
                {
                    clone.Cells.Add(m_cellCollection[j].CloneCell());
                }
                else
                {
                    clone.Cells.Add(null);
                }
            }


            return clone;
        }

        internal void AddLogicalStructure(PdfStructureElement parent)
        {
            // The TR element is created once and reused, and each call appends it to the given
            // parent.
            if(structureElement == null)
            {
                structureElement = new PdfStructureElement("TR");
            }

            parent.AppendChild(structureElement);
        }
    }
}
