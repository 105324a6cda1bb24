/*
 * Wraps a type 1 shading dictionary so that its Function, Domain and Matrix entries can be read
 * and written as .NET objects and arrays. Each property reads from and writes to the dictionary
 * reached through SelectActivator. The function is the exception: it is also cached in a field.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>Function based shading.</summary>
	public class PdfFunctionShading : PdfShading
	{
		/// <summary>
		/// Built from the dictionary by the internal constructor, or replaced through Function; it
		/// stays null when the dictionary has no dictionary-valued Function entry.
		/// </summary>
		private MivaFen.PdfFunctions.PdfFunction _function;
		/// <summary>Creates empty function based shading.</summary>
		public PdfFunctionShading():base()
		{
			SelectActivator[PdfNames.ShadingType] = new PdfCosNumber(1);
		}
		internal PdfFunctionShading(PdfCosDictionary shadingDictionary):base(shadingDictionary)
		{
			// The "as" cast yields null both for a missing entry and for an entry of another COS
			// type, and in either case no function is built.
			PdfCosDictionary funcObject = shadingDictionary[PdfNames.Function] as PdfCosDictionary;
			if (funcObject != null)
			{
				_function = MivaFen.PdfFunctions.PdfFunction.CreateFromCosFunction(funcObject);
			}
		}
		/// <summary>Function object.</summary>
		/// <exception cref="System.ArgumentNullException">Given function cannot be null.</exception>
		public MivaFen.PdfFunctions.PdfFunction Function
		{
			get
			{
				return _function;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80445), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80462));
				}
				_function = value;
				// The cached object and the dictionary entry are both updated here, which keeps
				// the getter and the stored dictionary in step.
				SelectActivator[PdfNames.Function] = _function.SelectActivator;
			}
		}
		/// <summary>Domain.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Array length is not 4.</exception>
		public double[] Domain
		{
			get
			{
				double[] domain = null;				
				PdfCosArray domainObject = SelectActivator[PdfNames.Domain] as PdfCosArray;
				if (domainObject != null)
				{
					domain = domainObject.CloneView();
				}
				return domain;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 4)
					{
						throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(80613), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(81202));
					}
					// Each of the four bounds is clamped into 0..1 inside the caller's own array
					// before it is stored; for example {-1, 0.5, 2, 1} becomes {0, 0.5, 1, 1}.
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
					SelectActivator[PdfNames.Domain] = new PdfCosArray(value);
				}
				else
				{
					// Assigning null stores null under the Domain key instead of an array.
					SelectActivator[PdfNames.Domain] = null;
				}
			}
		}
		/// <summary>Transformation matrix.</summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Array length is not 6.</exception>
		public double[] Matrix
		{
			get
			{
				double[] matrix = null;				
				PdfCosArray matrixObject = SelectActivator[PdfNames.Matrix] as PdfCosArray;
				if (matrixObject != null)
				{
					matrix = matrixObject.CloneView();
				}
				return matrix;
			}
			set
			{
				if (value != null)
				{
					// Only the length is checked; unlike Domain, the six entries are stored
					// without any clamping.
					if (value.Length != 6)
					{
						throw new ArgumentOutOfRangeException(MivaFen.Wpf.MemoryInfo.BatchBuildMethod(34916), MivaFen.Wpf.MemoryInfo.BatchBuildMethod(81271));
					}
					SelectActivator[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					SelectActivator[PdfNames.Matrix] = null;
				}
			}
		}
	}
}
