using System;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a Pdf color.
	/// </summary>	
	public abstract class PdfColor      
	{
	    #region Members

	    private PdfColorSpace colorSpace;

	    #endregion //Members

	    #region Methods

		#region Constructors

		/// <summary>
        /// Creates a new instance of the PdfColor class.		
		/// </summary>
		/// <param name="colorSpace">The color space of the color.</param>
        public PdfColor(PdfColorSpace colorSpace)
		{
            // A color cannot exist without a color space, since component count and RGB conversion
            // come from it.
            if(colorSpace == null)
            {
                throw new ArgumentNullException(FileCollection.DetachQueue(32625), FileCollection.DetachQueue(78118));
            }
            
            this.colorSpace = colorSpace;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
        /// Gets the color space of the color.
		/// </summary>
        public PdfColorSpace ColorSpace
		{
			get
			{
                return this.colorSpace;
			}
		}

        #endregion //Properties
        		
		#region Methods

        internal double[] Components
        {
            get
            {                
                // Sized by the color space, so GetComponents overrides must write exactly that
                // many values starting at the offset.
                double[] color = new double[this.colorSpace.ColorComponentCount];
                int offset = this.GetComponents(color, 0);
                return color;
            }
        }

		#region Public Methods

		#region Overridden Methods

        /// <summary>
        ///  Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object. </param>
        ///<returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        ///</returns>
		public override bool Equals(object obj)
		{            
			// The base color is never equal to anything, including itself; subclasses must
			// override for value comparison.
			return false;
		}

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

        #endregion //Overridden Methods

		#endregion //Public Methods

		#region Internal Methods

        internal virtual int GetComponents(double[] components, int offset)
        {
            return 0;
        }

        internal bool CompareComponents(double[] components)
        {
            return false;
        }
        
		#endregion //Internal Methods

        #region Operators

		#endregion //Operators

        #region Private Methods

        #endregion //Private Methods

        #region Protected Methods

        #endregion //Protected Methods
        
        public virtual PdfRgbColor ToRgbColor()
        {            
            // Conversion runs through the color space's shared work buffer, so concurrent calls on
            // the same space overwrite each other's result.
            return this.colorSpace.ConvertToRgbColor(this.Components);
        }

        public virtual PdfColor Copy()
        {
            return null;
        }
        
        #endregion //Methods
        #endregion //Methods
    }
}
