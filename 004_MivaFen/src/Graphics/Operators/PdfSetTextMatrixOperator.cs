/*
 * Holds the six numbers of a text matrix: four matrix entries and two offsets, each freely
 * settable. FindSolution passes them as one six-element array to ActionDictionary.NavigateMenuItem
 * before the base FindSolution.
 */
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetTextMatrixOperator : PdfContentStreamOperator
	{
		private double matrixM11;

		private double matrixM12;

		private double matrixM21;

		private double matrixM22;

		private double offsetX;

		private double offsetY;

		public double M11
		{
			get
			{
				return matrixM11;
			}
			set
			{
				matrixM11 = value;
			}
		}

		public double M12
		{
			get
			{
				return matrixM12;
			}
			set
			{
				matrixM12 = value;
			}
		}

		public double M21
		{
			get
			{
				return matrixM21;
			}
			set
			{
				matrixM21 = value;
			}
		}

		public double M22
		{
			get
			{
				return matrixM22;
			}
			set
			{
				matrixM22 = value;
			}
		}

		public double DX
		{
			get
			{
				return offsetX;
			}
			set
			{
				offsetX = value;
			}
		}

		public double DY
		{
			get
			{
				return offsetY;
			}
			set
			{
				offsetY = value;
			}
		}

		/// <summary>
		/// The parameterless constructor leaves all six values at 0.0 unless the properties are set
		/// afterwards.
		/// </summary>
		public PdfSetTextMatrixOperator()
			: base(PdfContentStreamOperatorType.SetTextMatrix)
		{
		}

		public PdfSetTextMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
			: base(PdfContentStreamOperatorType.SetTextMatrix)
		{
			matrixM11 = m11;
			matrixM12 = m12;
			matrixM21 = m21;
			matrixM22 = m22;
			offsetX = dx;
			offsetY = dy;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			// The order is M11, M12, M21, M22, DX, DY. Constructor arguments (1, 0, 0, 1, 10, 20)
			// reach this array unchanged, in that order.
			ActionDictionary.NavigateMenuItem(stream, new double[6] { matrixM11, matrixM12, matrixM21, matrixM22, offsetX, offsetY });
			base.FindSolution(stream);
		}
	}
}
