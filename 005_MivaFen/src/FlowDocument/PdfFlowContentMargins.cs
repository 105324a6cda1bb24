using System;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Defines flow document content margins.
	/// </summary>
	public class PdfFlowContentMargins
	{
		/// <summary>
		/// Values are not checked, so negative and zero margins are stored as given.
		/// </summary>
		private double left;
		private double right;
		private double top;
		private double bottom;

		/// <summary>
		/// Initialilzes new instance of PdfFlowContentMargins.
		/// </summary>
		public PdfFlowContentMargins() : this(0)
		{
			
		}

		/// <summary>
		/// Initializes new instance of PdfFlowContentMargins with the same value for all 4 sides.
		/// </summary>
		public PdfFlowContentMargins(double margins) : this(margins, margins, margins, margins)
		{
		}

		/// <summary>
		/// Initializes new instance of PdfFlowContentMargins for specific values.
		/// </summary>
		public PdfFlowContentMargins(double left, double right, double top, double bottom)
		{
			// Argument order is left, right, top, bottom. For example, (1, 2, 3, 4) gives Left 1,
			// Right 2, Top 3, Bottom 4.
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		/// <summary>
		/// Initializes new instance of PdfFlowContentMargins as a copy of specifed margins.
		/// </summary>
		public PdfFlowContentMargins(PdfFlowContentMargins margins)
		{
			// Unlike the PdfFlowContentBorders copy constructor, a null source throws
			// ArgumentNullException.
			if (margins == null)
			{
				throw new ArgumentNullException("margins");
			}

			// Copies values, so later changes to the source do not affect this instance.
			left = margins.left;
			right = margins.right;
			top = margins.top;
			bottom = margins.bottom;
		}

		/// <summary>
		/// Gets or sets left margin value.
		/// </summary>
		public double Left
		{
			get { return left; }
			set { left = value; }
		}

		/// <summary>
		/// Gets or sets right margin value.
		/// </summary>
		public double Right
		{
			get { return right; }
			set { right = value; }
		}

		/// <summary>
		/// Gets or sets top margin value.
		/// </summary>
		public double Top
		{
			get { return top; }
			set { top = value; }
		}

		/// <summary>
		/// Gets or sets bottom margin value.
		/// </summary>
		public double Bottom
		{
			get { return bottom; }
			set { bottom = value; }
		}
	}
}
