/*
 * Holds four independent, mutable margin values for the left, right, top and bottom sides. The
 * parameterless constructor passes 0.0 to the single-value constructor, which copies that value to
 * all four sides. The copy constructor duplicates another instance field by field, so later
 * changes to either object do not affect the other.
 */
using System;

namespace MivaFen.FlowDocument
{
    public class PdfFlowContentMargins
    {
        private double left;

        private double right;

        private double bottom;

        private double top;

        public PdfFlowContentMargins()
            : this(0.0)
        {
        }

        public PdfFlowContentMargins(double margins)
            : this(margins, margins, margins, margins)
        {
        }

        /// <summary>
        /// The argument order is left, right, top, bottom; for example, (1, 2, 3, 4) gives Right 2
        /// and Top 3.
        /// </summary>
        public PdfFlowContentMargins(double left, double right, double top, double bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public PdfFlowContentMargins(PdfFlowContentMargins margins)
        {
            // A null source throws instead of producing zero margins.
            if (margins == null)
            {
                throw new ArgumentNullException("margins");
            }
            left = margins.left;
            right = margins.right;
            top = margins.top;
            bottom = margins.bottom;
        }

        /// <summary>
        /// These setters, like the constructors, store values without any range check, so negative
        /// values are kept exactly as given.
        /// </summary>
        public double Left
        {
            get
            {
                return left;
            }
            set
            {
                left = value;
            }
        }

        public double Right
        {
            get
            {
                return right;
            }
            set
            {
                right = value;
            }
        }

        public double Top
        {
            get
            {
                return top;
            }
            set
            {
                top = value;
            }
        }

        public double Bottom
        {
            get
            {
                return bottom;
            }
            set
            {
                bottom = value;
            }
        }
    }
}
