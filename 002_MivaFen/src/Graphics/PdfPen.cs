/*
 * Describes how lines are stroked: color, width, join, cap and dash settings, all mutable through
 * properties. The main constructor assigns through the properties, so the virtual Color setter
 * checks the color. That is how PdfPatternPen enforces pattern colors while PdfPen refuses them.
 * The copy constructor writes the fields directly and copies the color and the dash array, so the
 * new pen shares neither with its source.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfPen
    {
        public PdfPen(PdfColor color, double width)
        {
            Color = color;
            Width = width;
            LineJoin = PdfLineJoin.Miter;
            LineCap = PdfLineCap.Flat;
            DashOffset = 0;
            DashPattern = null;
        }

        /// <summary>
        /// Default pen: a PdfRgbColor made with its parameterless constructor and a width of 1,
        /// plus the miter join, flat cap and no dashes set by the main constructor.
        /// </summary>
        public PdfPen()
            : this(new PdfRgbColor(), 1)
        {

        }

        public PdfPen(PdfPen pen)
        {
            //copy constructor
            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }
            // Rejected only for a plain pen, whose Color setter would not accept a pattern color.
            if (pen is PdfPatternPen && !(this is PdfPatternPen))
            {
                throw new ArgumentException("A pen cannot created from a pattern pen.");
            }
            // Fields are set directly from here on, bypassing the setters. A null source color
            // leaves color null, and a pattern pen copied into a PdfPatternPen keeps its pattern
            // color without passing through validation.
            if (pen.Color != null)
            {
                color = pen.Color.Copy();
            }
            m_width = pen.Width;
            m_lineJoin = pen.LineJoin;
            m_lineCap = pen.LineCap;
            if (pen.DashPattern != null)
            {
                m_dashes = (double[])pen.DashPattern.Clone();
            }
            m_dashOffset = pen.DashOffset;
        }

        public virtual PdfColor Color
        {
            get
            {
                return color;
            }
            set
            {
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("A pattern color can be used only with a pattern pen.");
                }
                color = value;
            }
        }

        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }

        public PdfLineJoin LineJoin
        {
            get
            {
                return m_lineJoin;
            }
            set
            {
                m_lineJoin = value;
            }
        }

        public PdfLineCap LineCap
        {
            get
            {
                return m_lineCap;
            }
            set
            {
                m_lineCap = value;
            }
        }

        public double DashOffset
        {
            get
            {
                return m_dashOffset;
            }
            set
            {
                m_dashOffset = value;
            }
        }

        public double[] DashPattern
        {
            get
            {
                return m_dashes;
            }
            // The array is stored by reference, so later edits to it change this pen. Setting null
            // also resets the offset to 0, so a dash pattern set afterwards starts at phase 0
            // unless DashOffset is assigned after it.
            set
            {
                m_dashes = value;
                if (m_dashes == null)
                {
                    m_dashOffset = 0.0;
                }
            }
        }

        protected PdfColor color;
        private double m_width;
        private PdfLineJoin m_lineJoin;
        private PdfLineCap m_lineCap;
        private double m_dashOffset;
        private double[] m_dashes;
    }
}
