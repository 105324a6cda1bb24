using MivaFen;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a barcode QuietZones.
    /// </summary>
    public class PdfBarcodeQuietZones
	{
        #region Members        

        /// <summary>
        /// Quiet zone sizes are measured in x-dimension units. The barcode multiplies them by the
        /// x-dimension when laying out.
        /// </summary>
        private double left;
        protected double right;
        protected double top;
        protected double bottom;

        #endregion //Members

        #region Methods

        #region Constructor
		
		/// <summary>
        /// Initializes a new instance of the PdfBarcodeQuietZones class.
		/// </summary>
        public PdfBarcodeQuietZones()
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
        /// Gets or sets Left with of the quiet zones.		
		/// </summary>
        public double Left
		{
			get
			{
                return this.left;
			}
			set
			{
                this.left = value;
			}
		}

		/// <summary>
        /// Gets or sets Right width of the quiet zones.		
		/// </summary>
        public double Right
		{
			get
			{
				return this.right;
			}
			set
			{
				this.right = value;
			}
		}

		/// <summary>
        /// Gets or sets Top height of the quiet zones.		
		/// </summary>
        public double Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}
		}

		/// <summary>
        /// Gets or sets Bottom height of the quiet zones.		
		/// </summary>
        public double Bottom
		{
			get
			{
				return this.bottom;
			}
			set
			{
				this.bottom = value;
			}
		}        

		#endregion //Properties        

		#endregion //Methods
	}
}
