/*
 * Holds one row of a flow table: its cells, background, height limits, split flag and structure
 * element. The height limits fall back to the containing table's MinRowHeight and MaxRowHeight
 * when the row does not set them. That fallback depends on Table, which PdfFlowTableRowCollection
 * assigns. Clone produces a copy with cloned cells, and AddRowToStructElement attaches the row's
 * TR element under a table-level structure element.
 */
using System;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;

namespace MivaFen.FlowDocument
{
    /// <summary>Represents a PdfFlowTable row.</summary>
    public class PdfFlowTableRow
    {
        #region Fields
        /// <summary>
        /// Structure element of the row; AddRowToStructElement creates one if none was set.
        /// </summary>
        protected PdfStructureElement structureElement;
        /// <summary>
        /// Containing table; set and cleared by PdfFlowTableRowCollection.
        /// </summary>
        private PdfFlowTableContent m_parent;
        private PdfFlowTableCellCollection m_cells;
        private PdfBrush m_background;
        /// <summary>
        /// The row's own lower limit; 0 means the table's value is used.
        /// </summary>
        private double m_minHeight;
        /// <summary>
        /// The row's own upper limit; 0 means the table's value is used.
        /// </summary>
        private double m_maxHeight;
        /// <summary>
        /// Splitting is allowed unless turned off.
        /// </summary>
        private bool m_enableSplit;
        private bool m_isContinuation;
        #endregion

        #region Public constructors
        /// <summary>Initializes a new instance of the PdfFlowTableRow class.</summary>
        public PdfFlowTableRow()
        {
            // The cell collection is created with this row as its owner.
            m_cells = new PdfFlowTableCellCollection(this);
            m_enableSplit = true;
            m_isContinuation = false;
        }

        /// <summary>Initializes a new instance of the PdfFlowTableRow class with specified a set of cells.</summary>
        /// <param name="cellContents">Contents of the cells.</param>
        public PdfFlowTableRow(params object[] cellContents) : this()
        {
            // A null array or null entries add nothing, so the row can have fewer cells than
            // arguments. Every other value becomes a string cell from its ToString.
            if (cellContents != null)
            {
                for (int i = 0; i < cellContents.Length; i++)
                {
                    if (cellContents[i] != null)
                    {
                        m_cells.Add(new PdfFlowTableStringCell(cellContents[i].ToString()));
                    }
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets the PdfStructureElement structure element for the Content.</summary>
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
        /// True when any non-null cell asks for virtual path resolution; null cells are skipped.
        /// </summary>
        internal bool IsResolveVirtualPath
        {
            get
            {
                bool result = false;
                int index = 0;
                while (index < m_cells.Count)
                {
                    if (m_cells[index] != null)
                    {
                        result = result || m_cells[index].ResolveVirtualPath;
                    }

                    index++;
                }

                return result;
            }
        }

        /// <summary>Gets PdfFlowTable containing a current row.</summary>
        public PdfFlowTableContent Table
        {
            get
            {
                return m_parent;
            }
            internal set
            {
                m_parent = value;
            }
        }

        /// <summary>Gets a collection of the cells contained in a current row.</summary>
        public PdfFlowTableCellCollection Cells
        {
            get
            {
                return m_cells;
            }
        }

        /// <summary>Gets or sets the background brush.</summary>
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

        /// <summary>Gets or sets the row minimum height.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if value is greater than MaxHeight.</exception>
        public double MinHeight
        {
            get
            {
                // The row's own value wins when positive; otherwise the table's MinRowHeight is
                // used, and without a table the result is 0.
                if (m_minHeight > 0)
                {
                    return m_minHeight;
                }

                if (m_parent != null)
                {
                    return m_parent.MinRowHeight;
                }

                return m_minHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Checked against the row's own maximum only, and only when one is set; the
                // table's maximum is not consulted.
                if (value > m_maxHeight && m_maxHeight > 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_minHeight = value;
            }
        }

        /// <summary>Gets or sets the row maximum height.</summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if negative value was specified.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown if value is less than MinHeight.</exception>
        public double MaxHeight
        {
            get
            {
                if (m_maxHeight > 0)
                {
                    return m_maxHeight;
                }

                if (m_parent != null)
                {
                    return m_parent.MaxRowHeight;
                }

                return m_maxHeight;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compared with the row's own minimum, so setting 0 to fall back to the table
                // throws while the row has a minimum.
                if (value < m_minHeight)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                m_maxHeight = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether a current row enables split.</summary>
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

        internal bool IsContinuationRow
        {
            get
            {
                return m_isContinuation;
            }
            set
            {
                m_isContinuation = value;
            }
        }
        #endregion

        #region Methods
        internal virtual PdfFlowTableRow Clone()
        {
            // The copy gets the split flag, minimum, background, structure element and clones of
            // the cells, and it has no table until it is added to a collection.
            PdfFlowTableRow result = new PdfFlowTableRow();
            result.EnableRowSplit = m_enableSplit;
            // Uses the field rather than the getter, so a minimum inherited from the table is not
            // fixed into the copy.
            result.MinHeight = m_minHeight;
            result.Background = m_background;
            result.StructureElement = structureElement;

            for (int i = 0; i < m_cells.Count; i++)
            {
                if (m_cells[i] != null)
                {
                    result.Cells.Add(m_cells[i].Clone());
                }
                else
                {
                    // Null cells stay null so the positions of later cells are kept.
                    result.Cells.Add(null);
                }
            }

            return result;
        }

        /// <summary>
        /// Appends the row's element under the given parent, creating a TR element first when the
        /// row has none.
        /// </summary>
        internal void AddRowToStructElement(PdfStructureElement structureElemnt)
        {
            if (structureElement == null)
            {
                structureElement = new PdfStructureElement(PdfStructureElementType.TR);
            }

            structureElemnt.AppendChild(structureElement);
        }
        #endregion
    }
}
