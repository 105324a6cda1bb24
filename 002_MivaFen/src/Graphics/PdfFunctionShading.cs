/*
 * Models a function-based (type 1) shading whose Function, Domain and Matrix live in the inherited
 * COS dictionary, with the function object also cached in a field. A new instance sets only the
 * shading type, so Function stays null until it is assigned. A parsed dictionary supplies the
 * function only when its Function entry is a dictionary.
 */
using System.Diagnostics.CodeAnalysis;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.PdfFunctions;

namespace MivaFen.Graphics
{
	public class PdfFunctionShading : PdfShading
	{
		private PdfFunction function;

		public PdfFunctionShading()
		{
			this.CosDictionary[PdfNames.ShadingType] = new PdfCosNumber(1);
		}

		internal PdfFunctionShading(PdfCosDictionary shadingDictionary)
			: base(shadingDictionary)
		{
			PdfCosDictionary functionDictionary = shadingDictionary[PdfNames.Function] as PdfCosDictionary;

			if (functionDictionary != null)
			{
				function = PdfFunction.CreateFromCosFunction(functionDictionary);
			}
		}
				
		public PdfFunction Function
		{
			get
			{
				return function;
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException("Function", "Function cannot be null.");
				}

				function = value;
				// The dictionary's Function entry is replaced with the new function's dictionary
				// alongside the field.
				this.CosDictionary[PdfNames.Function] = function.CosDictionary;
			}
		}

		public double[] Domain
		{
			get
			{
				double[] domain = null;
				PdfCosArray coordsArray = this.CosDictionary[PdfNames.Domain] as PdfCosArray;

				if (coordsArray != null)
				{
					domain = coordsArray.ToDoubleArray();
				}

				return domain;
			}
			set
			{
				if (value != null)
				{
					// Unlike the two-element axial and radial domains, this one needs four values.
					// Each value is clamped into 0..1 inside the caller's array, so {0, 2, -1,
					// 0.5} is stored as {0, 1, 0, 0.5}.
					if (value.Length != 4)
					{
						throw new System.ArgumentOutOfRangeException("Domain", "Domain array must have 4 elements.");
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

					this.CosDictionary[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// A null value assigns null to the Domain entry.
					this.CosDictionary[PdfNames.Domain] = null;
				}
			}
		}

		public double[] Matrix
		{
			get
			{
				double[] matrix = null;
				PdfCosArray matrixArray = this.CosDictionary[PdfNames.Matrix] as PdfCosArray;

				if (matrixArray != null)
				{
					matrix = matrixArray.ToDoubleArray();
				}

				return matrix;
			}
			set
			{
				if (value != null)
				{
					// Exactly six numbers are required, and they are stored as given with no
					// clamping. A null value assigns null to the Matrix entry.
					if (value.Length != 6)
					{
						throw new System.ArgumentOutOfRangeException("Matrix", "Matrix array must have 6 elements.");
					}

					this.CosDictionary[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					this.CosDictionary[PdfNames.Matrix] = null;
				}
			}
		}
	}
}
