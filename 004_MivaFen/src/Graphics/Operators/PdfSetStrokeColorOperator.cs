/*
 * Holds a stroke color component array and passes it to ActionDictionary.NavigateMenuItem before
 * calling the base FindSolution.
 */
using System;
using MivaFen.Xamarin.Android;
namespace MivaFen.Graphics.Operators
{
	public class PdfSetStrokeColorOperator : PdfContentStreamOperator
	{
		private double[] components;

		public double[] ColorComponents
		{
			get
			{
				return components;
			}
			set
			{
				// Only this setter rejects null. The array-taking constructor stores its argument
				// as given, so components may be null when FindSolution runs.
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(32375));
				}
				components = value;
			}
		}

		public PdfSetStrokeColorOperator()
			: base(PdfContentStreamOperatorType.SetStrokeColor)
		{
		}

		public PdfSetStrokeColorOperator(double[] colorComponents)
			: base(PdfContentStreamOperatorType.SetStrokeColor)
		{
			components = colorComponents;
		}

		internal override void FindSolution(System.IO.Stream stream)
		{
			ActionDictionary.NavigateMenuItem(stream, components);
			base.FindSolution(stream);
		}
	}
}
