using System;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents device independent color model based on cyan, magenta, yellow and black.
	/// </summary>
	public class PdfCmykColor : PdfColor
	{
		/// <summary>
		/// Initializes and returns a new instance of the MivaFen.Graphics.PdfCmykColor class.
		/// </summary>
		public PdfCmykColor()
			: base( PdfCmykColorSpace.Instance )
		{
			// The default color is full black: C, M and Y are 0 and K is 1.
			black = 1;
		}

		/// <summary>
		/// Initializes and returns a new instance of the MivaFen.Graphics.PdfCmykColor class.
		/// </summary>
		/// <param name="c">The level of cyan.</param>
		/// <param name="m">The level of magenta.</param>
		/// <param name="y">The level of yellow.</param>
		/// <param name="k">The level of black.</param>
		public PdfCmykColor( double c, double m, double y, double k )
			: this()
		{
			// Assigns the fields directly, so the constructor does not apply the 0..1 range check
			// that the property setters enforce.
			cyan = c;
			magenta = m;
			yellow = y;
			black = k;
		}

        /// <summary>
        /// Gets or sets the level of cyan, a value between 0 and 1.
        /// Throws a System.ArgumentOutOfRangeException if the value is lower than 0 or greater than 1.
        /// </summary>
		public double C
		{
			get
			{
				return cyan;
			}
			set
			{
				if ( value < 0 || value > 1 )
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(33048), MemoryInfo.BatchBuildMethod(34998));
				}

				cyan = value;
			}
		}

        /// <summary>
        /// Gets or sets the level of magenta, a value between 0 and 1.
        /// Throws a System.ArgumentOutOfRangeException if the value is lower than 0 or greater than 1.
        /// </summary>
		public double M
		{
			get
			{
				return magenta;
			}
			set
			{
				if ( value < 0 || value > 1 )
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(31468), MemoryInfo.BatchBuildMethod(34998));
				}

				magenta = value;
			}
		}

        /// <summary>
        /// Gets or sets the level of yellow, a value between 0 and 1.
        /// Throws a System.ArgumentOutOfRangeException if the value is lower than 0 or greater than 1.
        /// </summary>
		public double Y
		{
			get
			{
				return yellow;
			}
			set
			{
				if ( value < 0 || value > 1 )
				{
					throw new ArgumentOutOfRangeException( MemoryInfo.BatchBuildMethod(35057), MemoryInfo.BatchBuildMethod(34998));
				}

				yellow = value;
			}
		}

        /// <summary>
        /// Gets or sets the level of black, a value between 0 and 1.
        /// Throws a System.ArgumentOutOfRangeException if the value is lower than 0 or greater than 1.
        /// </summary>
		public double K
		{
			get
			{
				return black;
			}
			set
			{
				if ( value < 0 || value > 1 )
				{
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35060), MemoryInfo.BatchBuildMethod(34998));
				}

				black = value;
			}
		}

        /// <summary>
        /// Determines whether two CMYK colors have the same level of cyan, the same level of magenta, the same level of yellow and the same level of black.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        public override bool Equals(object obj)
		{
			PdfCmykColor color = obj as PdfCmykColor;
			if ( color == null )
			{
				return false;
			}

			// Compares exactly as doubles, so values that differ only by rounding are not equal.
			if ( color.C == this.cyan )
			{
				if ( color.M == this.magenta )
				{
					if ( color.Y == this.yellow)
					{
						return ( color.K == this.black );
					}
				}
			}

			return false;
		}

        /// <summary>
        /// Returns hash code for the specified MivaFen.Graphics.PdfCmykColor instance.
        /// </summary>
        public override int GetHashCode()
		{
			// Weights the components so equal colors give equal codes; different colors can still
			// collide, for example C 0.01 and M 0.1.
			double x = this.cyan * 1000 + this.magenta * 100 + this.yellow * 10 + this.black;
			return x.GetHashCode();
		}

        /// <summary>
        /// Returns a new instance of MivaFen.Graphics.PdfCmykColor class with the same values as the source instance.
        /// </summary>
        public override PdfColor Copy()
		{
            return new PdfCmykColor(cyan, magenta, yellow, black);
		}

		/// <summary>
		/// Writes four components from offset onward and returns how many were written.
		/// </summary>
		internal override int ToggleAspect( double[] values, int offset )
		{
			values[ offset ] = cyan;
			values[ offset + 1 ] = magenta;
			values[ offset + 2 ] = yellow;
			values[ offset + 3 ] = black;

			return 4;
		}

		private double cyan;
		private double magenta;
		private double yellow;
		private double black;
	}
}
