using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Annotations
{
    /// <summary>
    /// A 3D node item.
    /// </summary>
    public class Pdf3DNode
    {
        PdfCosDictionary m_Dict;

        /// <summary>
        /// Initializes a new instance of the Pdf3DNode class.
        /// </summary>
        public Pdf3DNode()
        {
            // The node's state lives only in this dictionary; the node collection inserts this
            // same dictionary into its array.
            m_Dict = new PdfCosDictionaryContainer();
            // The setter clamps to the range 0 to 1, so this stores 1 (fully opaque).
            Opacity = 100;
        }

        /// <summary>
        /// Wraps an existing node dictionary without writing any defaults.
        /// </summary>
        internal Pdf3DNode(PdfCosDictionary dict)
        {
            this.m_Dict = dict;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return m_Dict; }
            set { m_Dict = value; }
        }

        /// <summary>
        /// Gets or sets the name of the node.
        /// </summary>
        public string Name
        {
            get
            {
                return m_Dict.GetKeyValueAsString(PdfNames.N);
            }
            set
            {
                // An empty name is rejected as well as null, so the stored name is never an empty
                // string.
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException("value", "Name cannot be null or empty");
                m_Dict[PdfNames.N] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets or sets the opacity of the node.
        /// </summary>
        public double Opacity
        {
            get
            {
                // A node with no O entry is treated as fully opaque.
                return m_Dict.GetKeyValueAsDouble(PdfNames.O, 1);
            }
            set
            {
                // Out-of-range values are clamped rather than rejected; for example, -0.5 stores 0
                // and 2 stores 1.
                if (value < 0) value = 0;
                if (value > 1) value = 1;
                m_Dict[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets whether the node is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                // A node with no V entry is treated as visible.
                return m_Dict.GetKeyValueAsBool(PdfNames.V, true);
            }
            set
            {
                m_Dict[PdfNames.V] = new PdfCosBoolean(value);
            }
        }

        /// <summary>
        /// Gets or sets the impagirary translation in 3d dimension.
        /// 
        /// The matrix must contain 12 double values.
        /// 
        /// Format [r11 r12 r13 r21 r22 r23 r31 r32 r33 ox oy oz]
        /// </summary>
        public double[] Matrix
        {
            get
            {
                double[] value = null;
                PdfCosObject cosItem = m_Dict[PdfNames.M];
                // Returns null when M is absent or is not an array, so callers must handle a
                // missing matrix.
                if (cosItem is PdfCosArray)
                {
                    PdfCosArray cosArray = (PdfCosArray)cosItem;
                    value = cosArray.ToDoubleArray();
                }
                return value;
            }
            set
            {
                if (value != null)
                {
                    // Twelve values are a 3x3 rotation followed by an x, y, z offset; any other
                    // length throws before the dictionary is touched.
                    if (value.Length != 12) throw new ArgumentOutOfRangeException("value", "The matrix must contain 12 double values");
                    PdfCosArray cosArray = new PdfCosArray(value);
                    m_Dict[PdfNames.M] = cosArray;
                }
                else
                {
                    // Assigning null clears the M entry.
                    m_Dict[PdfNames.M] = null;
                }
            }
        }
    }
}
