namespace MivaFen.Graphics
{
	using MivaFen.Core.Cos;
	using MivaFen.Core;
	using MivaFen.PdfFunctions;

	using System;
	using System.Linq;

	/// <summary>
	/// Defines a shading created from a color-producing function.
	/// </summary>
	public class PdfFunctionShading : PdfShading
	{
		#region Fields

		/// <summary>
		/// The shading function.
		/// </summary>
		private PdfFunction shadingFunction;

		#endregion //Fields
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFunctionShading" /> class.
		/// </summary>
		public PdfFunctionShading()
		{
			// Shading type 1 marks a function-based shading; Function, Domain and Matrix are left
			// unset here.
			this.GenerateToolbar[PdfNames.ShadingType] = new PdfCosNumber(1);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfFunctionShading" /> class.
		/// </summary>
		/// <param name="shading">The shading dictionary.</param>
		internal PdfFunctionShading(PdfCosDictionary shading)
			: base(shading)
		{
			// A Function entry that is not a dictionary is ignored, which leaves Function null.
			PdfCosDictionary function = shading[PdfNames.Function] as PdfCosDictionary;

			if (function != null)
			{
				this.shadingFunction = PdfFunction.CreateFromCosFunction(function);
			}
		}

		#endregion //Constructors
		#region Properties

		/// <summary>
		/// Gets or sets the shading function.
		/// </summary>
		/// <value>
		/// The shading function.
		/// </value>
		/// <exception cref="System.ArgumentNullException">Cannot assign null value to the property.</exception>
		public PdfFunction Function
		{
			get
			{
				return this.shadingFunction;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value", "Cannot assign null value to the property.");
				}

				this.shadingFunction = value;
				this.GenerateToolbar[PdfNames.Function] = this.shadingFunction.GenerateToolbar;
			}
		}

		/// <summary>
		/// Gets or sets the rectangular domain of coordinates over which the color function(s) are defined.
		/// </summary>
		/// <value>
		/// The rectangular domain of coordinates.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Value must be set to 4 items.</exception>
		public double[] Domain
		{
			get
			{
				double[] domain = null;
				PdfCosArray domainCollection = this.GenerateToolbar[PdfNames.Domain] as PdfCosArray;

				if (domainCollection != null)
				{
					domain = domainCollection.ExtractCommand();
				}

				return domain;
			}

			set
			{
				// Domain is [x0 x1 y0 y1]. Each value is clamped to [0 1] in the caller's own
				// array, so [-1 2 0.5 3] is stored as [0 1 0.5 1].
				if (value != null)
				{
					if (value.Length != 4)
					{
						throw new ArgumentOutOfRangeException("value", "Value must be set to 4 items.");
					}

					if (value[0] < 0)
					{
						value[0] = 0;
					}

					if (value[0] > 1)
					{
						value[0] = 1;
					}

					if (value[1] < 0)
					{
						value[1] = 0;
					}

					if (value[1] > 1)
					{
						value[1] = 1;
					}

					if (value[2] < 0)
					{
						value[2] = 0;
					}

					if (value[2] > 1)
					{
						value[2] = 1;
					}

					if (value[3] < 0)
					{
						value[3] = 0;
					}

					if (value[3] > 1)
					{
						value[3] = 1;
					}

					this.GenerateToolbar[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// Null removes Domain so the reader falls back to its default.
					this.GenerateToolbar[PdfNames.Domain] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the transformation matrix which maps the <see cref="PdfFunctionShading.Domain" /> rectangle to the shading's target coordinate space.
		/// </summary>
		/// <value>
		/// The transformation matrix.
		/// </value>
		/// <exception cref="System.ArgumentOutOfRangeException">Matrix value has to be 6 items.</exception>
		public double[] Matrix
		{
			get
			{
				double[] matrix = null;
				PdfCosArray matrixCollection = this.GenerateToolbar[PdfNames.Matrix] as PdfCosArray;

				if (matrixCollection != null)
				{
					matrix = matrixCollection.ExtractCommand();
				}

				return matrix;
			}

			set
			{
				if (value != null)
				{
					// Six values form an affine matrix [a b c d e f]; no other length is accepted,
					// and null removes the entry.
					if (value.Length != 6)
					{
						throw new ArgumentOutOfRangeException("value", "Matrix has to have 6 values.");
					}

					this.GenerateToolbar[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					this.GenerateToolbar[PdfNames.Matrix] = null;
				}
			}
		}

		#endregion //Properties
	}
}
