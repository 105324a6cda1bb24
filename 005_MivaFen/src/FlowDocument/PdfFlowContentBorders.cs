using MivaFen.Graphics;

namespace MivaFen.FlowDocument
{
	/// <summary>
	/// Defines flow document content borders.
	/// </summary>
	public class PdfFlowContentBorders
	{
		private PdfPen top;
		private bool supportsTop;
		private PdfPen right;
		private bool supportsRight;
		private PdfPen bottom;
		private bool supportsBottom;
		private PdfPen left;
		/// <summary>
		/// A Supports flag becomes true whenever its side's property is assigned, even to null. The
		/// default constructor leaves all pens null and all flags false.
		/// </summary>
		private bool supportsLeft;

		/// <summary>
		/// Initializes new instance of PdfFlowContentBorders.
		/// </summary>
		public PdfFlowContentBorders()
		{
		}

		/// <summary>
		/// Initializes new instance of PdfFlowContentBorders as a copy of specified source.
		/// </summary>
		public PdfFlowContentBorders(PdfFlowContentBorders source)
		{
			// Pens are shared, not cloned. A null source throws NullReferenceException, unlike the
			// margins copy constructor.
			this.top = source.top;
			this.right = source.right;
			this.bottom = source.bottom;
			this.left = source.left;

			this.supportsBottom = source.supportsBottom;
			this.supportsLeft = source.supportsLeft;
			this.supportsRight = source.supportsRight;
			this.supportsTop = source.supportsTop;
		}

		/// <summary>
		/// Initializes new instance of PdfFlowContentBorders with specified border for all 4 sides.
		/// </summary>
		public PdfFlowContentBorders(PdfPen border)
		{
			// Goes through the property setters, so all four Supports flags become true, even when
			// border is null.
			Top = border;
			Right = border;
			Bottom = border;
			Left = border;
		}

		/// <summary>
		/// Gets or sets border for top side.
		/// </summary>
		public PdfPen Top
		{
			get { return top; }
			set
			{
				top = value;
				supportsTop = true;
			}
		}

		internal bool SupportsTop
		{
			get { return supportsTop; }
			set { supportsTop = value; }
		}

		/// <summary>
		/// Gets or sets border for right side.
		/// </summary>
		public PdfPen Right
		{
			get { return right; }
			set
			{
				right = value;
				supportsRight = true;
			}
		}

		internal bool SupportsRight
		{
			get { return supportsRight; }
			set { supportsRight = value; }
		}

		/// <summary>
		/// Gets or sets border for bottom side.
		/// </summary>
		public PdfPen Bottom
		{
			get { return bottom; }
			set
			{
				bottom = value;
				supportsBottom = true;
			}
		}

		internal bool SupportsBottom
		{
			get { return supportsBottom; }
			set { supportsBottom = value; }
		}

		/// <summary>
		/// Gets or sets border for left side.
		/// </summary>
		public PdfPen Left
		{
			get { return left; }
			set
			{
				left = value;
				supportsLeft = true;
			}
		}

		internal bool SupportsLeft
		{
			get { return supportsLeft; }
			set { supportsLeft = value; }
		}
	}
}
